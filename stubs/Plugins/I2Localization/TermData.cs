// Stand-in for the I2 Localization runtime's TermData: a term of the language source with its translations.
namespace I2.Loc
{
    public class TermData
    {
        public TermData(string term, string[] languages)
        {
            Term = term;
            Languages = languages;
        }

        public string Term;

        /* One translation a language, in the order of LocalizationManager.GetAllLanguages. */
        public string[] Languages;
    }
}
