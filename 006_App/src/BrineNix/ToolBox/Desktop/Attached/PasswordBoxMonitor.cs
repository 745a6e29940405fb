/*
 * Attached properties that copy a PasswordBox's password into a readable string property. Setting
 * IsMonitoring to true on a PasswordBox subscribes a shared static handler to PasswordChanged.
 * That handler copies Password into the attached Password property on every change, and setting
 * IsMonitoring to false removes it. The copy runs one way only, so setting the attached Password
 * does not change the box.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrineNix.ToolBox.Desktop.Attached
{
    public class PasswordBoxMonitor : DependencyObject
    {
        public static readonly DependencyProperty IsMonitoringProperty =
            DependencyProperty.RegisterAttached(ResourceStrings.md(1161745685), typeof(bool), typeof(PasswordBoxMonitor), new UIPropertyMetadata(false, OnIsMonitoringChanged));

        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached(ResourceStrings.md(1161745664), typeof(string), typeof(PasswordBoxMonitor), new UIPropertyMetadata(string.Empty));

        public static bool GetIsMonitoring(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMonitoringProperty);
        }

        public static void SetIsMonitoring(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMonitoringProperty, value);
        }

        private static void OnIsMonitoringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Other element types accept the property but get no handler.
            PasswordBox passwordBox = d as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                // The change callback runs only when the value actually changes, so setting true
                // more than once does not subscribe twice.
                passwordBox.PasswordChanged += OnPasswordChanged;
            }
            else
            {
                passwordBox.PasswordChanged -= OnPasswordChanged;
            }
        }

        private static void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                SetPassword(passwordBox, passwordBox.Password);
            }
        }

        public static string GetPassword(DependencyObject obj)
        {
            return (string)obj.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject obj, string value)
        {
            obj.SetValue(PasswordProperty, value);
        }
    }
}
