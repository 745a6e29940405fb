/*
 * Code-behind for a WPF user control that loads its XAML layout and shows the MaterialMore element
 * only between a pointer enter and leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MaterialClient.Views
{
	/// <summary>
	/// MaterialView.xaml 的交互逻辑
	/// </summary>
	public sealed partial class MaterialView : UserControl
	{
		public MaterialView()
		{
			InitializeComponent();
		}
		private void Border_MouseEnter(object sender, MouseEventArgs e)
		{
			MaterialMore.Visibility = Visibility.Visible;
		}

		private void Border_MouseLeave(object sender, MouseEventArgs e)
		{
			// Collapsed rather than Hidden, so the element also gives up its layout space while
			// not shown.
			MaterialMore.Visibility = Visibility.Collapsed;
		}
	}
}
