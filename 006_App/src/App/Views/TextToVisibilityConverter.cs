/*
 * Maps a bound value to Collapsed when its string form is exactly empty and to Visible otherwise,
 * so whitespace-only text stays Visible; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace App.Views
{
    /// <summary>
    /// 按文本内容转换可见性
    /// </summary>
    public sealed class TextToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value makes this call throw rather than collapse.
            string text = value.ToString();
            if (text == "")
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
