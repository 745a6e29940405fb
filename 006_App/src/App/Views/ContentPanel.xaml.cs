/*
 * Code-behind for a user control that does nothing beyond loading its XAML.
 */
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class ContentPanel : UserControl
    {
        public ContentPanel()
        {
            InitializeComponent();
        }
    }
}
