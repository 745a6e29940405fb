/*
 * Code-behind that only loads the info-change view's XAML, adding no logic.
 */
namespace MaterialClient.Views
{
    /// <summary>
    /// MaterialChangeInfoView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class MaterialChangeInfoView
    {
        public MaterialChangeInfoView()
        {
            InitializeComponent();
        }
    }
}
