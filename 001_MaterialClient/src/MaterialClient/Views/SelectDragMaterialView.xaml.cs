/*
 * Code-behind for a BrineNixWindow whose layout comes from its XAML; its only logic closes the
 * window when the corner-radius button is clicked.
 */
using BrineNix.Material.Control;

namespace MaterialClient.Views
{
    /// <summary>
    /// SelectDragMaterialView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class SelectDragMaterialView : BrineNixWindow
    {
        public SelectDragMaterialView()
        {
            InitializeComponent();
        }

        private void CornerRadiusButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}
