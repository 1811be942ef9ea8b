// Stand-in for the I2 Localization runtime's LocalizationManager: reads the game's language source, the CSV
// text asset "I2Languages" (first column the term, one column a language, the first row their names, the second
// row their codes), and answers translations, terms and languages in the current language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public const string SourceAssetName = "I2Languages";

        private static List<string> languages;
        private static List<string> codes;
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

        public static string CurrentLanguageCode
        {
            get
            {
                LoadSource();
                int column = languages.IndexOf(currentLanguage);
                return column >= 0 ? codes[column] : null;
            }
        }

        public static List<string> GetAllLanguages()
        {
            LoadSource();
            return new List<string>(languages);
        }

        public static bool HasLanguage(string language)
        {
            LoadSource();
            return languages.Contains(language);
        }

        /* The term with its translations, one a language in the order of GetAllLanguages; null if the source has none. */
        public static TermData GetTermData(string term)
        {
            LoadSource();
            string[] row;
            if (term == null || !terms.TryGetValue(term, out row))
            {
                return null;
            }
            string[] translations = new string[languages.Count];
            for (int i = 0; i < translations.Length; i++)
            {
                translations[i] = i < row.Length ? row[i] : string.Empty;
            }
            return new TermData(term, translations);
        }

        /* Reads the language source again; the current language stays if the source still has it. */
        public static void UpdateSources()
        {
            string previous = currentLanguage;
            terms = null;
            LoadSource();
            if (previous != null && languages.Contains(previous))
            {
                currentLanguage = previous;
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
            codes = new List<string>();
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
                codes.Add(rows.Count > 1 && i < rows[1].Count ? rows[1][i] : string.Empty);
            }
            for (int r = 2; r < rows.Count; r++)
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
