/*
 * Code-behind for a BrineNixWindow whose layout comes from its XAML; its one button handler closes
 * the window.
 */
using BrineNix.Material.Control;

namespace MaterialClient.Views
{
    /// <summary>
    /// SetGroupView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class SetGroupView : BrineNixWindow
    {
        public SetGroupView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}
