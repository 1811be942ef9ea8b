// Stand-in for the I2 Localization runtime's LocalizationManager: reads the game's language source, the CSV
// text asset "I2Languages" (first column the term, one column a language, the first row their names), and
// answers translations in the current language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public const string SourceAssetName = "I2Languages";

        private static List<string> languages;
        private static Dictionary<string, string[]> terms;
        private static string currentLanguage;

        public static string CurrentLanguage
        {
            get
            {
                LoadSource();
                return currentLanguage;
            }
            set
            {
                LoadSource();
                if (languages.Contains(value))
                {
                    currentLanguage = value;
                }
            }
        }

        /* The translation of the term in the current language; null if the source has none. */
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0)
        {
            LoadSource();
            string[] row;
            if (Term == null || !terms.TryGetValue(Term, out row))
            {
                return null;
            }
            int column = languages.IndexOf(currentLanguage);
            return column >= 0 && column < row.Length && row[column].Length > 0 ? row[column] : null;
        }

        private static void LoadSource()
        {
            if (terms != null)
            {
                return;
            }
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            TextAsset source = Resources.Load<TextAsset>(SourceAssetName);
            if (source == null)
            {
                Debug.LogError("Language source " + SourceAssetName + " not found");
                return;
            }
            List<List<string>> rows = ParseCsv(source.text);
            for (int i = 1; i < rows[0].Count; i++)
            {
                languages.Add(rows[0][i]);
            }
            for (int r = 1; r < rows.Count; r++)
            {
                if (rows[r].Count > 1)
                {
                    terms[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
                }
            }
            currentLanguage = languages.Count > 0 ? languages[0] : null;
        }

        /* RFC 4180 rows: quoted fields may hold commas, doubled quotes and line breaks. */
        private static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                {
                    row.Add(field.ToString().TrimEnd('\r'));
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
