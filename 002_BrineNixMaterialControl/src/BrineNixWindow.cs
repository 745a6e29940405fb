using System.Windows;

namespace BrineNix.Material.Control
{
    /// <summary>
    /// The library's window: its own frame from Themes/Generic.xaml, whose title bar ShowTitle
    /// hides.
    /// </summary>
    public class BrineNixWindow : Window
    {
        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle", typeof(bool), typeof(BrineNixWindow), new PropertyMetadata(true));

        static BrineNixWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BrineNixWindow), new FrameworkPropertyMetadata(typeof(BrineNixWindow)));
        }

        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
    }
}
