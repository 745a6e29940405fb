/*
 * Window wrapping a WinForms WebBrowser that BrowserHostWindow supplies; the host is built around
 * DragBorder and reports position changes. The browser opens a fixed address. Links that would
 * open a new browser window are instead passed as an argument to an external process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace App.Views
{
    public sealed partial class BrowserWindow : Window
    {
        private BrowserHostWindow _browserHost;
        private System.Windows.Forms.WebBrowser _browser;
        public Window ParentWindow = null;
        private bool _isFirstPosition = true;

        public BrowserWindow()
        {
            InitializeComponent();
            _browserHost = new BrowserHostWindow(DragBorder);
            _browserHost.AddPositionChanged(CenterOnScreen);
            _browser = _browserHost.GetBrowser();
            _browser.NewWindow += OnNewWindow;
            _browser.Navigate(new Uri(ResourceStrings.md(1161755947)));
        }

        private void OnNewWindow(object sender, CancelEventArgs e)
        {
            // Cancels the browser's own new window and takes the link from an attribute of the
            // focused element; only absolute URIs are passed on.
            e.Cancel = true;
            string link = ((System.Windows.Forms.WebBrowser)sender).Document.ActiveElement.GetAttribute(ResourceStrings.md(1161756406));
            Uri uri;
            if (Uri.TryCreate(link, UriKind.Absolute, out uri))
            {
                Process.Start(ResourceStrings.md(1161747856), uri.AbsoluteUri);
            }
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
            Owner.Activate();
        }

        private void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is not down, and that exception is ignored.
                DragMove();
            }
            catch
            {
            }
        }

        private void OnHideButtonClick(object sender, RoutedEventArgs e)
        {
            // Hides rather than closes, so both windows and the loaded page stay alive.
            _browserHost.Visibility = Visibility.Hidden;
            Visibility = Visibility.Hidden;
        }

        private void CenterOnScreen()
        {
            // Centers only on the first call. For example, a 1920x1080 screen and an 800x600
            // window give Left 560 and Top 240.
            if (_isFirstPosition)
            {
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                Left = (screenWidth - Width) / 2d;
                Top = (screenHeight - Height) / 2d;
                _isFirstPosition = false;
            }
        }
    }
}
