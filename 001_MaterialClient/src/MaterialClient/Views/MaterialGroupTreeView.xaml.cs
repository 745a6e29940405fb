/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace MaterialClient.Views
{
	/// <summary>
	/// MaterialGroupTreeView.xaml 的交互逻辑
	/// </summary>
	public sealed partial class MaterialGroupTreeView : UserControl
	{
		public MaterialGroupTreeView()
		{
			InitializeComponent();
		}
	}
}
