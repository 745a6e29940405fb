/*
 * Event handlers for the main window's menus, settings, tool lists, works list and links. Every
 * link handler funnels into Navigate, which hands the window, the target and a flag in one object
 * array to ResourceHost's logger. Hover over tool items is timed by RunHoverLoop, a loop that
 * never returns and so runs off the UI thread, and it shares fields that the enter and leave
 * handlers reset. The scroll handlers record a separate offset for each list. The works list grows
 * in pages of 20 as its end is reached.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace App.Views
{
	public sealed partial class MainWindow : Window, IComponentConnector, IStyleConnector
	{
		/// <summary>
		/// The panel and its mask become visible before ShowMode is called with mode 2 and this
		/// window.
		/// </summary>
		private void OnSettingsClick(object sender, RoutedEventArgs e)
		{
			settingsPanel.Visibility = Visibility.Visible;
			settingsMask.Visibility = Visibility.Visible;
			settingsPanel.ShowMode(2, this);
		}
		/// <summary>
		/// On hover the text turns white. The icon's first child Image gets its source string with
		/// one marker substring swapped for another, but only when the source does not already
		/// contain the target marker, and any failure building the new image is ignored.
		/// </summary>
		private void OnMenuItemMouseMove(object sender, MouseEventArgs e)
		{
			 MenuItem menuItem = sender as MenuItem;
			menuItem.Foreground = new SolidColorBrush(Colors.White);
			 StackPanel stackPanel = menuItem.Icon as StackPanel;
			if (stackPanel != null)
			{
				 Image image = (stackPanel.Children[0] as Image);
				 string text = image.Source.ToString().Replace("\u0012J", "\u0012O");
				try
				{
					if (!image.Source.ToString().Contains("\u0012O"))
					{
						image.Source = new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
					}
				}
				catch (Exception)
				{
				}
			}
		}
		/// <summary>
		/// This reverses the hover handler: the text turns black, and the marker is swapped back
		/// only when the source contains it. Here a failure is rethrown.
		/// </summary>
		private void OnMenuItemMouseLeave(object sender, MouseEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			menuItem.Foreground = new SolidColorBrush(Colors.Black);
			 StackPanel stackPanel = menuItem.Icon as StackPanel;
			if (stackPanel != null)
			{
				 Image image = (stackPanel.Children[0] as Image);
				 string text = image.Source.ToString().Replace("\u0012O", "\u0012J");
				try
				{
					if (image.Source.ToString().Contains("\u0012O"))
					{
						image.Source = new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
					}
				}
				catch (Exception)
				{
					throw;
				}
			}
		}
		private void OnUpdatesTabMouseMove(object sender, MouseEventArgs e)
		{
			 Image image = updatesTabButton.Template.FindName("SysDownImg", updatesTabButton) as Image;
			image.Source = new BitmapImage(new Uri("\u0006ÄÀÆÅÈÇÊÉÌÉÌÉÈÉÌÇÍÉÍÍÄÉÃÉÁÍÀËÆÁÈÊÄÊÅÉÎÊÅÊÈÊÂÈÈÌÄÅÄÈÀÀÀÉÆÅÊÂÏÂÉÆárp.cei", UriKind.Relative));
		}
		/// <summary>
		/// While IsUpdating is set, the tab keeps the image that the hover handler sets; otherwise
		/// a second image is loaded. FindName looks up SysDownImg inside the button's template.
		/// </summary>
		private void OnUpdatesTabMouseLeave(object sender, MouseEventArgs e)
		{
			if (IsUpdating)
			{
				 Image image = updatesTabButton.Template.FindName("SysDownImg", updatesTabButton) as Image;
				image.Source = new BitmapImage(new Uri("\u0006ÄÀÆÅÈÇÊÉÌÉÌÉÈÉÌÇÍÉÍÍÄÉÃÉÁÍÀËÆÁÈÊÄÊÅÉÎÊÅÊÈÊÂÈÈÌÄÅÄÈÀÀÀÉÆÅÊÂÏÂÉÆárp.cei", UriKind.Relative));
			}
			else
			{
				 Image image = updatesTabButton.Template.FindName("SysDownImg", updatesTabButton) as Image;
				image.Source = new BitmapImage(new Uri("\u0006ÄÀÆÅÈÇÊÉÌÉÌÉÈÉÌÇÍÉÍÍÄÉÃÉÁÍÀËÆÁÈÊÄÊÅÉÎÊÅÊÈÊÂÈÈÌÄÅÄÈÀÀÀÉÆÅÊÂÏÂÉÆármèÂçÊÂár", UriKind.Relative));
			}
		}
		/// <summary>
		/// The local works state is synced with false before signing out and restarting. The
		/// switch-account handler repeats these same two steps.
		/// </summary>
		private void OnSignOutClick(object sender, RoutedEventArgs e)
		{
			SyncLocalWorksListState(false);
			settingsPanel.SignOutAndRestart();
		}
		private void OnSwitchAccountClick(object sender, RoutedEventArgs e)
		{
			SyncLocalWorksListState(false);
			settingsPanel.SignOutAndRestart();
		}
		private void OnSearchLinkMouseDown(object sender, MouseButtonEventArgs e)
		{
			Navigate("https://www.baidu.com", true);
		}
		/// <summary>
		/// Five or more favorites push the text below the list, at 30 plus 35 per item, so 5 items
		/// give 205. Fewer items use a fixed 140, so going from 4 to 5 items moves the text from
		/// 140 to 205.
		/// </summary>
		private void UpdateNoFavoritesTextMargin(object sender, RoutedEventArgs e)
		{
			noFavoritesText = (sender as TextBlock);
			if (favoritesListBox.Items.Count >= 5)
			{
				noFavoritesText.Margin = new Thickness(0.0, 30.0 + favoritesListBox.Items.Count * 35, 0.0, 0.0);
			}
			else
			{
				noFavoritesText.Margin = new Thickness(0.0, 140.0, 0.0, 0.0);
			}
		}
		private void OnCloseMenuClick(object sender, RoutedEventArgs e)
		{
			SyncLocalWorksListState(false);
		}
		/// <summary>
		/// The window, url and isExit travel together in one object array, passed with an empty
		/// string and ResourceHost's resource stream to its logger.
		/// </summary>
		public void Navigate(string url, bool isExit)
		{
			object[] array = new object[]
			{
				this,
				url,
				isExit
			};
			ResourceHost.GetLogger().SyncProcessWindowOpenUrl(ResourceHost.GetResourceStream(), "", array);
		}
		private void OnHideDragHintClick(object sender, RoutedEventArgs e)
		{
			BorderDragPanel.Visibility = Visibility.Collapsed;
		}
		/// <summary>
		/// This is the same call as Navigate, but the array carries the sender and event args in
		/// place of a url and flag.
		/// </summary>
		private void OnNavigateMouseDown(object sender, MouseButtonEventArgs e)
		{
			 object[] array = new object[]
			{
				this,
				sender,
				e
			};
			ResourceHost.GetLogger().SyncProcessWindowOpenUrl(ResourceHost.GetResourceStream(), "", array);
		}
		/// <summary>
		/// The count drops by 10 every 10 ms, and only while a hover change is pending. From 140 it
		/// takes 15 steps, about 150 ms, to fall below 0. It then resets to 140, clears the pending
		/// flag, and either raises OnHoverElapsed or asks the popup to hide, depending on whether
		/// the pointer is still over a tool item.
		/// </summary>
		private void RunHoverLoop()
		{
			while (true)
			{
				if (hoverDelay >= 0)
				{
					if (isHoverPending)
					{
						hoverDelay -= 10;
					}
					Thread.Sleep(10);
					continue;
				}
				hoverDelay = 140;
				isHoverPending = false;
				if (isOverToolItem)
				{
					InvokeHoverElapsed();
				}
				else
				{
					toolPopup.RequestHide();
				}
			}
		}
		/// <summary>
		/// Each enter or leave restarts the count at 140, so quick moves between items act only
		/// once the pointer settles.
		/// </summary>
		private void OnToolItemMouseEnter(object sender, MouseEventArgs e)
		{
			isOverToolItem = true;
			hoveredItem = sender;
			hoverDelay = 140;
			isHoverPending = true;
		}
		/// <summary>
		/// Dispatcher.Invoke runs OnHoverElapsed on the UI thread and waits for it to finish.
		/// </summary>
		private void InvokeHoverElapsed()
		{
			Dispatcher.Invoke(new Action(OnHoverElapsed));
		}
		private void OnToolItemMouseLeave(object sender, MouseEventArgs e)
		{
			isOverToolItem = false;
			hoverDelay = 140;
			isHoverPending = true;
		}
		/// <summary>
		/// ScrollChanged bubbles up from nested viewers. OriginalSource is the viewer that actually
		/// scrolled, and its offset goes to developersScrollOffset. The next three handlers do the
		/// same for their own fields.
		/// </summary>
		private void OnFirstListScrolled(object sender, ScrollChangedEventArgs e)
		{
			 ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
			if (scrollViewer != null)
			{
				developersScrollOffset = scrollViewer.VerticalOffset;
			}
		}
		private void OnSecondListScrolled(object sender, ScrollChangedEventArgs e)
		{
			 ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
			if (scrollViewer != null)
			{
				recommendsScrollOffset = scrollViewer.VerticalOffset;
			}
		}
		private void OnThirdListScrolled(object sender, ScrollChangedEventArgs e)
		{
			 ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
			if (scrollViewer != null)
			{
				allToolsScrollOffset = scrollViewer.VerticalOffset;
			}
		}
		private void OnFourthListScrolled(object sender, ScrollChangedEventArgs e)
		{
			 ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
			if (scrollViewer != null)
			{
				favoritesScrollOffset = scrollViewer.VerticalOffset;
			}
		}
		/// <summary>
		/// The step is half the wheel delta in integer division, so one 120 notch moves 60. The
		/// offset is clamped to 0..ScrollableHeight. The event is marked handled only when the
		/// offset changed, so at either end the wheel passes on.
		/// </summary>
		private void OnScrollWheel(object sender, MouseWheelEventArgs e)
		{
			 ScrollViewer viewer = toolsScrollViewer;
			if (viewer != null)
			{
				 double step = Math.Abs(e.Delta / 2);
				 double offset = 0.0;
				if (e.Delta > 0)
				{
					offset = Math.Max(0.0, viewer.VerticalOffset - step);
				}
				else
				{
					offset = Math.Min(viewer.ScrollableHeight, viewer.VerticalOffset + step);
				}
				if (offset != viewer.VerticalOffset)
				{
					viewer.ScrollToVerticalOffset(offset);
					e.Handled = true;
				}
			}
		}
		private void OnListMouseEnter(object sender, MouseEventArgs e)
		{
			isOverToolList = true;
		}
		private void OnListMouseLeave(object sender, MouseEventArgs e)
		{
			isOverToolList = false;
		}
		private void OnFooterMouseDown(object sender, MouseButtonEventArgs e)
		{
			Navigate("http://s.toolportal.example", true);
		}
		/// <summary>
		/// A new panel is built on each call and replaces the one held in balloonPanel.
		/// </summary>
		private void ShowBalloon(string message)
		{
			balloonPanel = new BalloonNotificationPanel(this, trayIcon);
			balloonPanel.MessageText.Text = message;
			trayIcon.ShowCustomBalloon(balloonPanel, PopupAnimation.None, 8000);
		}
		/// <summary>
		/// Dispatcher.Invoke lets worker threads call this method; Show runs on the UI thread while
		/// the caller waits.
		/// </summary>
		private void ShowMessage(string caption, string message, string detail)
		{
			NotifyRequest request = new NotifyRequest();
			request.Caption = caption;
			request.Message = message;
			request.Detail = detail;
			request.Owner = this;
			Dispatcher.Invoke(new Action(request.Show));
		}
		private void OnProfileMouseDown(object sender, MouseButtonEventArgs e)
		{
			// UnionId is appended unchanged to the query string.
			Navigate("https://www.toolportal.example/UnionInformationShare.html?companyId=" + AppConfig.GetInstance().UnionId, true);
		}
		/// <summary>
		/// A Tag that is not a string reaches Navigate as null.
		/// </summary>
		private void OnTaggedItemMouseDown(object sender, MouseButtonEventArgs e)
		{
			 FrameworkElement frameworkElement = sender as FrameworkElement;
			Navigate(frameworkElement.Tag as string, true);
		}
		/// <summary>
		/// Each time the view comes within 10 units of the bottom, away from offset 0, 20 more
		/// items are bound. The end text appears once the shown count reaches the item count plus
		/// 20. With 45 items, loads go 40, 60, 80, and only at 80 (45 + 20 &lt;= 80) is the text
		/// shown. A list too short to scroll stays at offset 0 and never grows.
		/// </summary>
		private void OnWorksScrolled(object sender, ScrollChangedEventArgs e)
		{
			worksScrollViewer = sender as ScrollViewer;
			worksEndText.Visibility = Visibility.Collapsed;
			bool notAtEnd = worksScrollViewer.VerticalOffset == 0.0 || !(worksScrollViewer.VerticalOffset + 10.0 >= worksScrollViewer.ScrollableHeight);
			if (!notAtEnd)
			{
				shownWorksCount += 20;
				if (worksViewResult != null && worksViewResult.Data != null)
				{
					worksListBox.ItemsSource = worksViewResult.Data.Take(shownWorksCount);
					if (worksViewResult.Data.Count + 20 <= shownWorksCount)
					{
						worksEndText.Visibility = Visibility.Visible;
					}
				}
			}
		}
		private void OnSupportMouseDown(object sender, MouseButtonEventArgs e)
		{
			// This is the only link here that passes false for isExit.
			Navigate("https://www.toolportal.example/userguide/usingknowlegde/appfunction/local.html", false);
		}
		/// <summary>
		/// Both views reset to 20 items from the top and bind the same Data. Only IsTrialMode and
		/// the underlines differ from ShowAllWorks.
		/// </summary>
		private void ShowFilteredWorks(object sender, MouseButtonEventArgs e)
		{
			allWorksUnderline.Visibility = Visibility.Collapsed;
			filteredWorksUnderline.Visibility = Visibility.Visible;
			shownWorksCount = 20;
			IsTrialMode = true;
			worksScrollViewer.ScrollToVerticalOffset(0.0);
			if (worksViewResult != null && worksViewResult.Data != null)
			{
				worksListBox.ItemsSource = worksViewResult.Data.Take(shownWorksCount);
			}
		}
		private void ShowAllWorks(object sender, MouseButtonEventArgs e)
		{
			allWorksUnderline.Visibility = Visibility.Visible;
			filteredWorksUnderline.Visibility = Visibility.Collapsed;
			shownWorksCount = 20;
			IsTrialMode = false;
			worksScrollViewer.ScrollToVerticalOffset(0.0);
			if (worksViewResult != null && worksViewResult.Data != null)
			{
				worksListBox.ItemsSource = worksViewResult.Data.Take(shownWorksCount);
			}
		}
		/// <summary>
		/// The Tag is appended as the id query; a null Tag gives an empty id.
		/// </summary>
		private void OnTagLinkMouseDown(object sender, MouseButtonEventArgs e)
		{
			 FrameworkElement frameworkElement = sender as FrameworkElement;
			Navigate("https://www.toolportal.example/workdetail.html?id=" + frameworkElement.Tag, true);
		}
		private void OnHelpMouseDown(object sender, MouseButtonEventArgs e)
		{
			Navigate("https://www.toolportal.example/userguide/index.html", true);
		}
	}
}
