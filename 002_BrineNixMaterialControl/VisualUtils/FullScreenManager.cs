/*
 * Hooks a window's message procedure and answers WM_GETMINMAXINFO with the work area of the
 * monitor nearest the window. The hook sees every message but changes only that one. It returns
 * zero and leaves handled false, so Windows still applies its default handling to the updated
 * MINMAXINFO.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace BrineNix.Material.VisualUtils
{
    /// <summary>
    /// A window without the system frame covers the taskbar when it is maximized: this keeps its
    /// maximized size to the work area of the monitor it is on.
    /// </summary>
    public static class FullScreenManager
    {
        private const int WM_GETMINMAXINFO = 0x0024;
        /// <summary>
        /// Picks the nearest monitor even when the window lies off every screen, so
        /// MonitorFromWindow still returns a monitor.
        /// </summary>
        private const int MONITOR_DEFAULTTONEAREST = 2;

        public static void RepairWpfWindowFullScreenBehavior(Window wpfWindow)
        {
            WindowBehaviorHelper.HookWindowProc(wpfWindow, WindowProc);
        }

        private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // GetMonitorInfo requires cbSize to be set to the structure's size before the call.
            var monitorInfo = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
            if (msg == WM_GETMINMAXINFO && GetMonitorInfo(MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST), ref monitorInfo))
            {
                var info = Marshal.PtrToStructure<MINMAXINFO>(lParam);
                RECT work = monitorInfo.rcWork, monitor = monitorInfo.rcMonitor;
                // The maximized position is relative to the monitor's origin. Example: a 1920x1080
                // monitor at 0,0 with a 60-pixel taskbar on the left has a work area from 60,0 to
                // 1920,1080. That gives position 60,0 and size 1860x1080.
                info.ptMaxPosition.X = work.Left - monitor.Left;
                info.ptMaxPosition.Y = work.Top - monitor.Top;
                info.ptMaxSize.X = work.Right - work.Left;
                info.ptMaxSize.Y = work.Bottom - work.Top;
                // Writes the changed structure back into the buffer Windows passed in. The last
                // argument is false because the structure owns no memory that would need freeing.
                Marshal.StructureToPtr(info, lParam, false);
            }
            return IntPtr.Zero;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

        [DllImport("user32.dll")]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO info);

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X, Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MINMAXINFO
        {
            /// <summary>
            /// The field order must match the native MINMAXINFO layout, because the whole structure
            /// is copied to and from lParam.
            /// </summary>
            public POINT ptReserved, ptMaxSize, ptMaxPosition, ptMinTrackSize, ptMaxTrackSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor, rcWork;
            public int dwFlags;
        }
    }
}
