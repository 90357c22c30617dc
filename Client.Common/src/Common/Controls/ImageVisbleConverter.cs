/*
 * Value converter that shows an element only for a known target file type: any
 * TgtFileTypeForPdfOrImage other than Unkown gives Visible, while Unkown, null or a value of
 * another type gives Collapsed.
 */
using Core.Model;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Client.Common.Controls
{
    public class ImageVisbleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TgtFileTypeForPdfOrImage v)
            {
                return v == TgtFileTypeForPdfOrImage.Unkown ? Visibility.Collapsed : Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back throws.
            throw new NotImplementedException();
        }
    }
}
