/*
 * Shows or hides an element by file count. With the converter parameter "Left" it is visible only
 * above 1 file; with any other string it is visible at 1 file or fewer. So 3 files shows the
 * "Left" element and hides the other. ConvertBack returns null.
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
    /// 素材文件数量转可视状态
    /// </summary>
    public sealed class MaterialMainFileNumToVisilibityConverter : IValueConverter
    {
        #region 初始化

        public MaterialMainFileNumToVisilibityConverter()
        {

        }

        #endregion

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (((string)parameter).Equals("Left"))
                {
                    return (int)value > 1 ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    return (int)value > 1 ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(GetType()).Error(this, ex);
                // Reached when parameter is null or not a string. This falls back to the non-Left
                // rule; if value is not an int, the inner catch collapses the element.
                try
                {
                    return (int)value > 1 ? Visibility.Collapsed : Visibility.Visible;
                }
                catch (Exception fallbackEx)
                {
                    LogManager.GetLogger(GetType()).Error(this, fallbackEx);
                    return Visibility.Collapsed;
                }

            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
