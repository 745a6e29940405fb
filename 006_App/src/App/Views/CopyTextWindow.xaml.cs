/*
 * Small draggable window that shows text handed to it before it loads and copies the box's current
 * contents to the clipboard, with a success or error notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Views
{
  public sealed partial class CopyTextWindow : Window
  {
    private string storedText;

    public CopyTextWindow()
    {
      this.InitializeComponent();
    }

    public string GetStoredText()
    {
      return this.storedText;
    }

    /// <summary>
    /// Call this before the window loads, because OnLoaded copies the stored text into the box only
    /// once and later calls don't update it.
    /// </summary>
    public void SetStoredText(string storedText)
    {
      this.storedText = storedText;
    }

    private void OnCopyClick(object sender, RoutedEventArgs e)
    {
      try
      {
        // An empty box skips the clipboard write and the success notice.
        // SetDataObject can throw if another process holds the clipboard, which leads to the error
        // notice.
        if (string.IsNullOrEmpty(this.CopyTextBox.Text))
          return;
        System.Windows.Clipboard.SetDataObject(this.CopyTextBox.Text);
        Navigator.ShowNotification(NotificationKind.Success, this.FindResource(ResourceStrings.md(1161742830)).ToString(), null);
      }
      catch (Exception ex)
      {
        ErrorLogger.GetInstance().LogException(ex);
        Navigator.ShowNotification(NotificationKind.Error, this.FindResource(ResourceStrings.md(1161742811)).ToString(), null);
      }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // A null or empty stored value leaves the box with whatever text the markup gives it.
      if (string.IsNullOrEmpty(this.GetStoredText()))
        return;
      this.CopyTextBox.Text = this.GetStoredText();
    }

    private void OnTitleBarMouseDown(object sender, MouseEventArgs e)
    {
      if (e.LeftButton != MouseButtonState.Pressed)
        return;
      // DragMove throws if the left button is released before it runs, and the catch ignores that
      // so the click does nothing.
      try
      {
        this.DragMove();
      }
      catch
      {
      }
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}
