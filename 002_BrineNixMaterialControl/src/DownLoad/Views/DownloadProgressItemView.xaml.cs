/*
 * Code-behind for a user control that only loads its XAML layout and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BrineNix.Material.VisualUtils;

namespace BrineNix.Material.Control.DownLoad.Views
{
 public partial class DownloadProgressItemView : UserControl
 {
  public DownloadProgressItemView()
  {
   InitializeComponent();
  }
 }
}
