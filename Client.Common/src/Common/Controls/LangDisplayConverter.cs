using Client.Modules.Components.LocalHelper;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Client.Common.Controls
{
    /// <summary>
    /// Shows a code by its string in the current language. ConverterParameter picks the kind:
    /// Flag (a language code), DoubleLang (a bilingual layout), TranslateMode or Status.
    /// </summary>
    public class LangDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var code = value.ToString();
            switch (parameter as string)
            {
                case "Flag":
                    return code.ToDisplayFlag();
                case "DoubleLang":
                    return code.ToDisplayDoubleLang();
                case "TranslateMode":
                    return code.ToDisplayTranslateMode();
                case "Status":
                    return LocalHelper.GetTranslateStatusWithName(code);
                default:
                    return code;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
