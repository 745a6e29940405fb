/*
 * A status bar user control whose content comes entirely from its XAML.
 */
namespace MaterialClient.Views
{
    using System.Windows.Controls;

    public partial class StatusBarView : UserControl
    {
        public StatusBarView()
        {
            InitializeComponent();
        }
    }
}
