using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Binds the opposite of a bool, e.g. a button enabled while the view model is not busy.
    /// </summary>
    public class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
