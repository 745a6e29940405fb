/*
 * Code-behind for a download window: checking either button shows one of two lists and hides the
 * other, and a private method asks the view model for more items for the visible list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BrineNix.Material.Control.DownLoad.ViewModels;
using BrineNix.Material.VisualUtils;

namespace BrineNix.Material.Control.DownLoad.Views
{
 public partial class DownloadProgressView : BrineNixWindow
 {
  public DownloadProgressView()
  {
   InitializeComponent();
  }

  private void DownloadingButton_Checked(object sender, RoutedEventArgs e)
  {
   // Named elements can still be null if Checked fires during InitializeComponent, so the handler
   // returns without changing anything.
   if (null == List1 || null == List2 || null == clear) return;
   List1.Visibility = Visibility.Visible;
   List2.Visibility = Visibility.Collapsed;
  }

  private void CompletedButton_Checked(object sender, RoutedEventArgs e)
  {
   if (null == List1 || null == List2 || null == clear) return;
   List1.Visibility = Visibility.Collapsed;
   List2.Visibility = Visibility.Visible;
  }

  private void LowerListLoadPage()
  {
   var data = DataContext as DownloadProgressViewModel;
   // Each call asks for 20 items; the second argument is false while List1 is visible and true
   // otherwise.
   if (List1.Visibility == Visibility.Visible)
    data.LoadListData(20, false, false);
   else
    data.LoadListData(20, true, false);

  }
 }
}
