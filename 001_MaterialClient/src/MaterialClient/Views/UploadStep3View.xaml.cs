/*
 * Code-behind for the third upload step view; its constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace MaterialClient.Views
{
    /// <summary>
    /// UploadStep3View.xaml 的交互逻辑
    /// </summary>
    public sealed partial class UploadStep3View : UserControl
    {
        public UploadStep3View()
        {
            InitializeComponent();
        }
    }
}
