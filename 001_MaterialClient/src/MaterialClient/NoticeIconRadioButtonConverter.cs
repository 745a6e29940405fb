/*
 * A WPF binding converter that passes a bool through when the parameter is "0" and inverts it
 * otherwise. ConvertBack returns null, so nothing converts back.
 */
using System;
using System.Windows.Data;

namespace MaterialClient
{
    public sealed class NoticeIconRadioButtonConverter : IValueConverter
    {

        public object Convert(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // Example: with value true, parameter "0" gives true and "1" gives false. A null
            // parameter also inverts. A parameter that is not a string, or a value that is not a
            // bool, throws InvalidCastException.
            if ((string)parameter == "0")
                return (bool)value;
            else
                return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            return null;
        }
    }
}
