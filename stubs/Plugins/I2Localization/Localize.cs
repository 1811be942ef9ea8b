// Stand-in for the I2 Localization runtime's Localize component: puts the translation of its term, in the current
// language, into the text of the text component on its object (any component with a writable string "text":
// a label, a UI text, a text mesh).
using System.Reflection;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        /* The term to show; set where the object is built. */
        public string Term;

        private string localizedLanguage;

        private void Start()
        {
            OnLocalize(false);
        }

        /* Unless forced, does nothing when the text is already in the current language. */
        public void OnLocalize(bool Force = false)
        {
            string language = LocalizationManager.CurrentLanguage;
            if (!Force && language == localizedLanguage)
            {
                return;
            }
            string translation = LocalizationManager.GetTermTranslation(Term);
            if (translation == null)
            {
                return;
            }
            foreach (Component component in GetComponents<Component>())
            {
                PropertyInfo property = component.GetType().GetProperty("text", typeof(string));
                FieldInfo field = component.GetType().GetField("text");
                if (property != null && property.CanWrite)
                {
                    property.SetValue(component, translation);
                }
                else if (field != null && field.FieldType == typeof(string))
                {
                    field.SetValue(component, translation);
                }
                else
                {
                    continue;
                }
                localizedLanguage = language;
                return;
            }
        }
    }
}
