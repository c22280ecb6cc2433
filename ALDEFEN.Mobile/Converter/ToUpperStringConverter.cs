using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Converter
{
    /// <summary>
    /// Shows a text in capitals; a null text stays null.
    /// </summary>
    public class ToUpperStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as string)?.ToUpper(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
