using System;
using System.Windows;
using System.Windows.Interop;

namespace BrineNix.Material.VisualUtils
{
    /// <summary>
    /// A window without the system frame has no border to resize it by: this gives it one of the
    /// given width, inside its edges, while it can be resized and is not maximized.
    /// </summary>
    public class WindowBehaviorHelper
    {
        private const int WM_NCHITTEST = 0x0084;
        private const int HTLEFT = 10, HTRIGHT = 11, HTTOP = 12, HTTOPLEFT = 13, HTTOPRIGHT = 14, HTBOTTOM = 15, HTBOTTOMLEFT = 16, HTBOTTOMRIGHT = 17;

        private readonly Window window;
        private readonly int borderThickness;

        public WindowBehaviorHelper(Window window, int borderThickness)
        {
            this.window = window;
            this.borderThickness = borderThickness;
        }

        public void RepairBehavior()
        {
            HookWindowProc(window, WindowProc);
        }

        /// <summary>Has the window's messages pass through hook once it has its handle.</summary>
        internal static void HookWindowProc(Window window, HwndSourceHook hook)
        {
            window.SourceInitialized += (sender, e) => HwndSource.FromHwnd(new WindowInteropHelper(window).Handle).AddHook(hook);
        }

        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_NCHITTEST || window.WindowState != WindowState.Normal
                || (window.ResizeMode != ResizeMode.CanResize && window.ResizeMode != ResizeMode.CanResizeWithGrip))
            {
                return IntPtr.Zero;
            }
            // lParam holds the pointer's screen position in device pixels.
            long position = lParam.ToInt64();
            Point point = window.PointFromScreen(new Point((short)(position & 0xFFFF), (short)((position >> 16) & 0xFFFF)));
            bool left = point.X < borderThickness, right = point.X >= window.ActualWidth - borderThickness;
            bool top = point.Y < borderThickness, bottom = point.Y >= window.ActualHeight - borderThickness;
            int hit = top ? (left ? HTTOPLEFT : right ? HTTOPRIGHT : HTTOP)
                : bottom ? (left ? HTBOTTOMLEFT : right ? HTBOTTOMRIGHT : HTBOTTOM)
                : left ? HTLEFT : right ? HTRIGHT : 0;
            if (hit == 0)
            {
                return IntPtr.Zero;
            }
            handled = true;
            return new IntPtr(hit);
        }
    }
}
