/*
 * Shows a topmost popup with a tool's name and summary next to or below a row of the main window's
 * list. Each Show method derives Left from the main window's position and width, and Top from the
 * row index and scroll offset. It slides Top there with one reused animation, fills the text,
 * shows the window and starts the fade-in. The UnFold flag is shared: BeginFadeIn sets it,
 * RequestHide clears it, and the Show methods read it to choose a 100 ms slide for a popup already
 * visible or 500 ms for a fresh one.
 */
using BrineNix.ToolBox.Model.Entity;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace App.Views
{
    /// <summary>
    /// ToolPopupWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class ToolPopupWindow : Window
    {
        /// <summary>
        /// 构造
        /// </summary>
        public ToolPopupWindow()
        {
            InitializeComponent();
            ShowInTaskbar = false;
        }

        /// <summary>
        /// 根据主窗口的位置设定工具箱提示的位置
        /// </summary>
        /// <param name="Win">主窗口</param>
        /// <param name="tool">工具</param>
        public void ShowBesideItem(MainWindow Win, int itemCount, int itemIndex, double scrollOffset, Tool tool)
        {
            // A main window narrower than 500 moves the popup 345 further left. For example,
            // Win.Left 1000, Width 500 and this Width 300 give Left = 1000 - 0 - 300 + 350 = 1050.
            int shift = 0;
            if (Win.Width < 500)
            {
                shift = 345;
            }
            this.Left = Win.Left - shift - this.Width + 350;////跳转位置调整:在窗体左侧跳转后,定位在窗口边缘位置

            double top = 0;
            // Rows whose index is below itemCount sit 20 higher, and the scroll offset is scaled
            // by 1.035. For example, Top 100, index 2 and scroll 0 give 100 + 220 + 70 - 20 = 370,
            // or 390 when the index is not below the count.
            if (itemCount > itemIndex)
            {
                top = Win.Top + 220 + itemIndex * 35 - 20 - scrollOffset * 1.035;
            }
            else
            {
                top = Win.Top + 220 + itemIndex * 35 - scrollOffset * 1.035;
            }

            // Before the main window is initialized, the target is raised a further 50.
            if (!Win.IsInitialized)
            {
                top = top - 50;
            } 
            if (UnFold)
            {
                SetTop(top, "0:0:00.1");
            }
            else
            {
                SetTop(top, "0:0:00.5");
            }
            ShowTool(tool);

            ShowInTaskbar = false;
            WindowState = WindowState.Normal;
            Topmost = true;
            // Show runs before BeginFadeIn because the style change there needs the window handle,
            // which WPF creates on Show.
            Show();
            BeginFadeIn();
        }

        /// <summary>
        /// 根据主窗口的位置设定工具箱提示的位置
        /// </summary>
        /// <param name="Win">主窗口</param>
        /// <param name="tool">工具</param>
        /// <param name="height">附加的垂直偏移</param>
        public void ShowBesideItemWithOffset(MainWindow Win, int itemCount, int itemIndex, double scrollOffset, Tool tool, float height)
        {
            int shift = 0;
            if (Win.Width < 500)
            {
                shift = 345;
            }
            this.Left = Win.Left - shift - this.Width + 350;////跳转位置调整:在窗体左侧跳转后,定位在窗口边缘位置

            double top = 0;
            if (itemCount > itemIndex)
            {
                // This is the same formula as ShowBesideItem, with height added at the end.
                top = Win.Top + 220 + itemIndex * 35 - 20 - scrollOffset * 1.035 + height;
            }
            else
            {
                top = Win.Top + 220 + itemIndex * 35 - scrollOffset * 1.035 + height;
            }

            if (!Win.IsInitialized)
            {
                top = top - 50;
            }
            if (UnFold)
            {
                SetTop(top, "0:0:00.1");
            }
            else
            {
                SetTop(top, "0:0:00.5");
            }
            ShowTool(tool);

            ShowInTaskbar = false;
            WindowState = WindowState.Normal;
            Topmost = true;
            Show();
            BeginFadeIn();
        }

        /// <summary>
        /// 根据主窗口的位置设定工具箱提示的位置
        /// </summary>
        /// <param name="Win">主窗口</param>
        /// <param name="tool">工具</param>
        public void ShowBelowItem(MainWindow Win, int itemIndex, double scrollOffset, Tool tool)
        {
            int shift = 0;
            if (Win.Width < 500)
            {
                shift = 345;
            }
            this.Left = Win.Left - shift - this.Width + 350;////跳转位置调整:在窗体左侧跳转后,定位在窗口边缘位置

            double top = 0;
            // This layout uses 50 per row with an unscaled offset and no count or initialization
            // adjustment. For example, Top 100, index 3 and scroll 40 give 100 + 220 + 150 - 40 =
            // 430.
            top = Win.Top + 220 + itemIndex * 50 - scrollOffset;

            if (UnFold)
            {
                SetTop(top, "0:0:00.1");
            }
            else
            {
                SetTop(top, "0:0:00.5");
            }
            ShowTool(tool);

            ShowInTaskbar = false;
            WindowState = WindowState.Normal;
            Topmost = true;
            Show();
            BeginFadeIn();
        }



        /// <summary>
        /// 判断是否已经在声明“淡入”动画,防止显示方法不停调用,导致动画不停循环
        /// </summary>
        bool UnFold = false;
        /// <summary>
        /// "淡入"动画
        /// </summary>
        public void BeginFadeIn()
        {
            // Repeated Show calls therefore restart neither the storyboard nor the style change
            // until RequestHide clears the flag.
            if (UnFold) return;////如果动画已经声明,则不再重新声明
            UnFold = true;
            Storyboard _storyboard = (Storyboard)this.FindResource("UnfoldToolTip");
            _storyboard.Begin();
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(this);
            // This reads the value at index -20, ORs in bit 128 and writes it back through the
            // checked setter.
            var exStyle = (int)GetWindowLong(interopHelper.Handle, -20);
            exStyle |= 128;
            SetWindowLongChecked(interopHelper.Handle, -20, new IntPtr(exStyle));
        }



        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Picks SetWindowLong when pointers are 4 bytes and SetWindowLongPtr otherwise, and
        /// returns the previous value.
        /// </summary>
        public static IntPtr SetWindowLongChecked(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            int error = 0;
            IntPtr result = IntPtr.Zero;
            // Win32 SetWindowLong doesn't clear error on success
            SetLastError(0);

            if (IntPtr.Size == 4)
            {
                // use SetWindowLong
                int tempResult = SetWindowLong(hWnd, nIndex, IntPtrToInt32(dwNewLong));
                error = Marshal.GetLastWin32Error();
                result = new IntPtr(tempResult);
            }
            else
            {
                // use SetWindowLongPtr
                result = SetWindowLongPtr(hWnd, nIndex, dwNewLong);
                error = Marshal.GetLastWin32Error();
            }

            // A zero result alone is not a failure, because the previous value may have been zero.
            // Clearing the last error beforehand lets a nonzero code mark a real failure.
            if ((result == IntPtr.Zero) && (error != 0))
            {
                throw new System.ComponentModel.Win32Exception(error);
            }

            return result;
        }

        private static int IntPtrToInt32(IntPtr intPtr)
        {
            // The unchecked cast keeps the low 32 bits without an overflow exception.
            return unchecked((int)intPtr.ToInt64());
        }

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetLastError")]
        public static extern void SetLastError(int dwErrorCode);


        /// <summary>
        /// 声明Y坐标动画
        /// 目的:修复多次调用工具提示时,动画执行不顺畅问题
        /// </summary>
        DoubleAnimation topAnimation = null;
        /// <summary>
        /// 按声明的时间缓动修改Y坐标
        /// </summary>
        /// <param name="y">目标Y坐标</param>
        /// <param name="duration">动画时长</param>
        void SetTop(double y, string duration)
        {
            // The one animation is reused, so each new call replaces the running slide and starts
            // from the current Top.
            if (topAnimation == null)
            {
                topAnimation = new DoubleAnimation();
                topAnimation.Completed += OnTopAnimationCompleted;
            }
            topAnimation.To = y;
            // duration is in TimeSpan format, e.g. "0:0:00.1" is 100 ms.
            topAnimation.Duration = new Duration(TimeSpan.Parse(duration));
            // After it finishes, the animation holds Top at its target, so later direct
            // assignments to Top do not show.
            BeginAnimation(Window.TopProperty, topAnimation);
        }

        private void OnTopAnimationCompleted(object pSender, EventArgs pE)
        {
            
        }

        /// <summary>
        /// 隐藏工具箱提示框
        /// </summary>
        public void RequestHide()
        {
            // Nothing happens unless the popup has faded in. Dispatcher.Invoke runs the hide
            // storyboard on the window's thread, and clearing UnFold makes the next Show slide
            // slowly and fade in again.
            if (!UnFold) return;
            Action _action = () =>
            {
                UnFold = false;
                Storyboard _storyboard = (Storyboard)this.FindResource("PackUpToolTip");
                _storyboard.Begin();
            };
            this.Dispatcher.Invoke(_action);
        }

        /// <summary>
        /// 设置数据源
        /// </summary>
        /// <param name="item">工具分类</param>
        public void ShowCategory(ToolDetails item)
        {
            // Only the summary text is set; NameText keeps whatever it showed before.
            SummaryText.Text = item.Category;////描述
            SummaryText.Text = item.Category;////描述
        }
        /// <summary>
        /// 设置数据源
        /// </summary>
        /// <param name="item">工具</param>
        public void ShowTool(Tool item)
        {
            // A null tool leaves the previous name and summary on screen.
            if (item == null)
                return;
            SummaryText.Text = item.Summary;////描述
            NameText.Text = item.Name;////名称
        }
    }
}
