/*
 * Builds a one-line update notice from four bound values: two text parts, a DateTime and a status.
 * Convert returns null when a binding is unset or when the status is "200". Otherwise it chooses
 * one of two prefixes by theme name, then appends both text values and the time. ConvertBack
 * splits text on spaces.
 */
#region using

using System;
using System.Windows;
using System.Windows.Data;

#endregion

namespace App.Views
{
    /// <summary>
    /// 提示文本转换器
    /// </summary>
    public sealed class UpdateTitleConverter : IMultiValueConverter
    {
        #region Constructors

        /// <summary>
        /// 构造
        /// </summary>
        public UpdateTitleConverter()
        {
        }
        #endregion

        #region IMultiValueConverter 成员

        /// <summary>
        /// 转换类型，获得日期格式
        /// </summary>
        /// <param name="values">源数值</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">文化</param>
        /// <returns>目标的数值</returns>
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // All four bindings must have resolved, or no text is produced.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue ||
                values[2] == DependencyProperty.UnsetValue || values[3] == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // The status is compared as text, so both an int 200 and the string "200" hide the
            // notice.
            if (values[3].ToString() == "200")
            {
                return null;
            }

            // The cast throws if the third value is not a DateTime.
            DateTime time = (DateTime)values[2];
            // Only this exact theme name selects the alternate prefix.
            if (ThemeManager.GetThemeName() == "1.0.30.1-CTW")
            {
                return "示例资讯：" + values[0] + " " + values[1] + " " + time.ToString("MM-dd HH:mm");
            }

            return "软件更新：" + values[0] + " " + values[1] + " " + time.ToString("MM-dd HH:mm");
        }

        /// <summary>
        /// 反向转换：按空格拆分
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="targetTypes">目标值</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">文化</param>
        /// <returns></returns>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = (string)value;
            // The pieces are split at every space. The first piece therefore holds the prefix
            // together with the first value, and the date and time become separate pieces.
            return text.Split(' ');
        }

        #endregion
    }
}
