/*
 * Holds one language's window strings as dependency-property values, which WPF bindings can
 * observe, plus the Uri it was built from.
 */
using System;

using System.Windows;

namespace Client.Basic
{
    public partial class LangUnit : DependencyObject
    {
        public bool IsZero { get; set; }

        public Uri Source { get; set; }

        public string StringWindow_SetLang
        {
            get => (string)GetValue(StringWindow_SetLangProperty);

            set => SetValue(StringWindow_SetLangProperty, value);
        }

        public string StringWindow_Settings
        {
            get => (string)GetValue(StringWindow_SettingsProperty);

            set => SetValue(StringWindow_SettingsProperty, value);
        }

        /// <summary>
        /// Only Source is set; IsZero stays false and both strings keep their property defaults.
        /// </summary>
        public LangUnit(Uri langUri)
        {
            Source = langUri;
        }
    }
}
