/*
 * Shows an element when the bound value is a non-null MaterialViewModel and collapses it when the
 * value is null. A value of an unrelated type throws on the cast, as there is no catch.
 * ConvertBack returns null.
 */
using MaterialClient.ViewModels;
using System;
using System.Globalization;
using log4net;
using System.Windows.Data;
using System.Windows;

namespace MaterialClient
{
    /// <summary>
    /// 转为可视状态
    /// </summary>
    public sealed class MaterialToVisilibityConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((MaterialViewModel)value) == null ? Visibility.Collapsed : Visibility.Visible; ;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
