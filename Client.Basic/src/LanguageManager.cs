using System;
using System.Linq;
using System.Windows;

namespace Client.Basic
{
    /// <summary>
    /// Holds the strings of the current language and loads a language file by culture name.
    /// </summary>
    public static class LanguageManager
    {
        public static LangUnit Lang { get; private set; }

        /// <summary>
        /// Reads /Client.Basic;component/Lang/{name}.xaml, a ResourceDictionary of strings, and
        /// sets each LangUnit property from the key of the same name.
        /// </summary>
        public static void LoadLanguage(string name)
        {
            var uri = new Uri("/Client.Basic;component/Lang/" + name + ".xaml", UriKind.Relative);
            var lang = new LangUnit(uri);
            var dictionary = (ResourceDictionary)Application.LoadComponent(uri);
            foreach (var property in typeof(LangUnit).GetProperties().Where(x => x.PropertyType == typeof(string)))
            {
                if (dictionary.Contains(property.Name))
                {
                    property.SetValue(lang, dictionary[property.Name]);
                }
            }
            Lang = lang;
        }
    }
}
