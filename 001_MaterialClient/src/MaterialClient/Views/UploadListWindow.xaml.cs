/*
 * Code-behind for a BrineNixWindow that only loads the layout defined in its XAML.
 */
using BrineNix.Material.Control;

namespace MaterialClient.Views
{
    /// <summary>
    /// UploadListWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class UploadListWindow : BrineNixWindow
    {
        public UploadListWindow()
        {
            InitializeComponent();
        }
    }
}
