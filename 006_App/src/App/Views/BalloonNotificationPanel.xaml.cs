/*
 * Shows a notification panel inside a tray icon's custom balloon. Hovering restarts the balloon's
 * auto-close timer. The action button opens the page given at construction, and the open button
 * opens a fixed page. The close and action buttons, and the balloon's own Closed event once
 * SubscribeBalloonClosed has run, hide the panel, close the balloon and dispose the icon.
 */
using Hardcodet.Wpf.TaskbarNotification;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Views
{
  public sealed partial class BalloonNotificationPanel : UserControl
  {
    private MainWindow mainWindow;
    private string targetPage;
    private TaskbarIcon taskbarIcon;

    public BalloonNotificationPanel(MainWindow mainWindow, TaskbarIcon taskbarIcon)
    {
      this.InitializeComponent();
      this.mainWindow = mainWindow;
      this.taskbarIcon = taskbarIcon;
      this.MouseEnter += new MouseEventHandler(this.OnMouseEnter);
    }

    /// <summary>
    /// Unlike the shorter constructor, this one sets the title and message texts and makes the
    /// action button and detail text visible.
    /// </summary>
    public BalloonNotificationPanel(MainWindow mainWindow, string title, string message, string targetPage, TaskbarIcon taskbarIcon)
    {
      this.InitializeComponent();
      this.mainWindow = mainWindow;
      this.targetPage = targetPage;
      this.taskbarIcon = taskbarIcon;
      this.MouseEnter += new MouseEventHandler(this.OnMouseEnter);
      this.MessageText.Text = title;
      this.DetailText.Text = message;
      this.ActionButton.Visibility = Visibility.Visible;
      this.DetailText.Visibility = Visibility.Visible;
    }

    public void SubscribeBalloonClosed()
    {
      // CustomBalloon is read at call time, so call this only after the balloon has been shown on
      // the icon.
      this.taskbarIcon.CustomBalloon.Closed += new EventHandler(this.OnBalloonClosed);
    }

    private void OnBalloonClosed(object sender, EventArgs args)
    {
      this.Visibility = Visibility.Hidden;
      this.taskbarIcon.CloseBalloon();
      // The icon is disposed together with the balloon, so nothing should use it after this.
      this.taskbarIcon.Dispose();
    }

    private void OnMouseEnter(object sender, MouseEventArgs e)
    {
      this.taskbarIcon.ResetBalloonCloseTimer();
    }

    private void OnOpenClick(object sender, RoutedEventArgs e)
    {
      // Unlike the action button, this only hides the panel and leaves the balloon and icon open.
      this.mainWindow.Navigate(ResourceStrings.md(1161748335), true);
      this.Visibility = Visibility.Hidden;
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
      this.Visibility = Visibility.Hidden;
      this.taskbarIcon.CloseBalloon();
      this.taskbarIcon.Dispose();
    }

    private void OnActionClick(object sender, RoutedEventArgs e)
    {
      this.mainWindow.Navigate(this.targetPage, true);
      this.Visibility = Visibility.Hidden;
      this.taskbarIcon.CloseBalloon();
      this.taskbarIcon.Dispose();
    }
  }
}
