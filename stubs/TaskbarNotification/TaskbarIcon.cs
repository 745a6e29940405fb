// Plain stand-in for the tray icon control that 006 places in its main window (the library is not
// served). It holds only the members 006 calls: a custom balloon shown as a popup at the bottom right
// of the work area, closed by its timeout or by CloseBalloon.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        private readonly DispatcherTimer balloonCloseTimer = new DispatcherTimer();

        public TaskbarIcon()
        {
            Visibility = Visibility.Collapsed;
            balloonCloseTimer.Tick += (sender, e) => CloseBalloon();
        }

        /// <summary>The popup of the balloon that is showing, or null.</summary>
        public Popup CustomBalloon { get; private set; }

        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            CloseBalloon();
            CustomBalloon = new Popup();
            CustomBalloon.Child = balloon;
            CustomBalloon.PopupAnimation = animation;
            CustomBalloon.AllowsTransparency = true;
            CustomBalloon.Placement = PlacementMode.AbsolutePoint;
            balloon.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            CustomBalloon.HorizontalOffset = SystemParameters.WorkArea.Right - balloon.DesiredSize.Width;
            CustomBalloon.VerticalOffset = SystemParameters.WorkArea.Bottom - balloon.DesiredSize.Height;
            CustomBalloon.IsOpen = true;
            if (timeout.HasValue)
            {
                balloonCloseTimer.Interval = TimeSpan.FromMilliseconds(timeout.Value);
                balloonCloseTimer.Start();
            }
        }

        /// <summary>Starts the close countdown of the showing balloon again.</summary>
        public void ResetBalloonCloseTimer()
        {
            if (balloonCloseTimer.IsEnabled)
            {
                balloonCloseTimer.Stop();
                balloonCloseTimer.Start();
            }
        }

        public void CloseBalloon()
        {
            balloonCloseTimer.Stop();
            Popup balloon = CustomBalloon;
            CustomBalloon = null;
            if (balloon != null)
            {
                balloon.IsOpen = false;
                balloon.Child = null;
            }
        }

        public void Dispose()
        {
            CloseBalloon();
        }
    }
}
