/*
 * Code-behind that only loads the report view's XAML, adding no logic.
 */
namespace MaterialClient.Views
{
    /// <summary>
    /// MaterialReportView.xaml 交互逻辑
    /// </summary>
    public sealed partial class MaterialReportView
    {
        public MaterialReportView()
        {
            InitializeComponent();
        }
    }
}
