/*
 * Agreement dialog whose OK handler asks for confirmation. When Navigator.Confirmed is false, it
 * writes the ini key that App2.ContinueStartup reads to decide whether to show this window, and it
 * closes either way.
 */
using System.Windows;
using BrineNix.ToolBox.Common;

namespace App.Views
{
    public sealed partial class AgreementWindow : Window
    {
        public AgreementWindow()
        {
            InitializeComponent();
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            Navigator.ShowDialog(NotificationKind.Confirm, FindResource(ResourceStrings.md(1161745771)).ToString(), null);
            if (!Navigator.Confirmed)
            {
                IniFileHelper.WriteFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745534), ResourceStrings.md(1161745735), AppConfig.AppIniFile);
            }
            Close();
        }
    }
}
