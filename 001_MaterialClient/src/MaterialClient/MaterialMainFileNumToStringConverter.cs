/*
 * Turns a bound file count into a short label for WPF: 0 gives "0 文件", 1 to 9 give the number with
 * " 文件", and anything above 9 gives " 10+ 文件". ConvertBack returns null.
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
    /// 素材文件数量转字符串
    /// </summary>
    public sealed class MaterialMainFileNumToStringConverter : IValueConverter
    {
        #region 初始化

        public MaterialMainFileNumToStringConverter()
        {

        }

        #endregion

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boxed int; null or another type throws on the cast, is logged, and
            // yields null. Negative counts take the second branch, so -2 shows as "-2 文件".
            try
            {
                //素材总数
                if ((int)value == 0)
                {
                    return "0 文件";
                }
                else if ((int)value <= 9)
                {
                    return value.ToString() + " 文件";
                }
                else
                {
                    return " 10+ 文件";
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(GetType()).Error(this, ex);

                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
