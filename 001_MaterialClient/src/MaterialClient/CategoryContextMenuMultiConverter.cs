/*
 * Applies the same test as the drop converter but yields a Visibility instead. It returns Visible
 * only when values[0] is true and values[1] holds a Guid that is not LOCALCATEGORYID, and
 * Collapsed otherwise, so the bound element is hidden for the local category.
 */
using log4net;
using MaterialClient;
using MaterialClient.ViewModels;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MaterialClient
{
    public sealed class CategoryContextMenuMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length < 2)
                {
                    return Visibility.Collapsed;
                }
                if (values[1] == null || values[0] == null)
                {
                    return Visibility.Collapsed;
                }
                // Collapsed rather than Hidden means the element takes no layout space. A
                // wrong-typed value such as UnsetValue fails these casts and lands in the catch,
                // which logs it and also returns Collapsed.
                bool flag = (bool)values[0];
                Guid guid = (Guid)values[1];
                if (flag)
                {
                    if (guid == MaterialCategoryManagerViewModel.LOCALCATEGORYID)
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            catch (Exception value)
            {
                LogManager.GetLogger(this.GetType()).Error(this, value);
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
