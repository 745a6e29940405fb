/*
 * Button subclass whose IsSelected dependency property switches its text colour: a highlight brush
 * when true and a dark brush when false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MaterialClient.Controls
{
    /// <summary>
    /// ShareSettingButton.xaml 的交互逻辑
    /// </summary>
    public partial class ShareSettingButton : Button
    {
        public ShareSettingButton()
        {
            InitializeComponent();
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(ShareSettingButton), new PropertyMetadata(false, OnIsSelectedChanged));
        /// <summary>
        /// Reads the new value from the event args. The callback runs only on a real change, so a
        /// button left at the default false keeps whatever Foreground its XAML gives it until
        /// IsSelected first becomes true.
        /// </summary>
        private static void OnIsSelectedChanged(DependencyObject obs, DependencyPropertyChangedEventArgs ev)
        {
            ShareSettingButton shareSettingButton = obs as ShareSettingButton;
            if (shareSettingButton != null)
            {
                if ((bool)ev.NewValue == true)
                {
                    shareSettingButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4695f3"));
                }
                else
                {
                    shareSettingButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#464c50"));
                }
            }
        }
    }
}
