/*
 * Multi-binding converter that returns true only when values[0] is true and values[1] is a Guid
 * other than MaterialCategoryManagerViewModel.LOCALCATEGORYID; every other input yields false.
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
    public sealed class CategoryAllowDropConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Fewer than two values, or a null in either slot, returns false, so a binding
                // that has not resolved yet disallows dropping.
                if (values.Length < 2)
                {
                    return false;
                }
                if (values[1] == null || values[0] == null)
                {
                    return false;
                }
                // A non-null value of the wrong type, such as DependencyProperty.UnsetValue, makes
                // these casts throw; the catch logs it and returns false.
                bool flag = (bool)values[0];
                Guid guid = (Guid)values[1];
                if (flag)
                {
                    if (guid == MaterialCategoryManagerViewModel.LOCALCATEGORYID)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception value)
            {
                LogManager.GetLogger(this.GetType()).Error(this, value);
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
