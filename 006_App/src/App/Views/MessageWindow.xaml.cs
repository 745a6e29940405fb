#region using

using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

#endregion

namespace App.Views
{
    /// <summary>
    /// MessageWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class MessageWindow : Window
    {
        #region Instance Fields

        /// <summary>
        /// 当用户点击确认或取消时发生的事件
        /// </summary>
        public event ConfirmEventHandler CloseEvent;

        /// <summary>
        /// 计时器，用于关闭窗口
        /// </summary>
        private DispatcherTimer _closeTimer = new DispatcherTimer();

        /// <summary>
        /// 消息文本
        /// </summary>
        private string _message;

        /// <summary>
        /// 链接文本
        /// </summary>
        private string _linkText;

        /// <summary>
        /// 链接地址
        /// </summary>
        private string _linkUrl;

        /// <summary>
        /// 消息类型
        /// </summary>
        private NotificationKind _type;

        /// <summary>
        /// 任务ID
        /// </summary>
        private int _taskId;
        #endregion

        #region Constructors

        /// <summary>
        /// 弹出消息窗口构造
        /// </summary>
        public MessageWindow()
        {
            // InitializeComponent runs first, because FrameBorder exists only after it.
            InitializeComponent();
            // The window has no title bar, so dragging anywhere on the border moves it.
            FrameBorder.MouseMove += TitleDownButtonMouseMove;
            // Content is applied in Loaded, so the setters must be called before Show.
            this.Loaded += Window_Loaded;
        }
        #endregion
        #region Get/Set Methods

        /// <summary>
        /// 返回消息文本
        /// </summary>
        /// <returns>string，消息文本</returns>
        public string GetMessage()
        {
            return this._message;
        }

        /// <summary>
        /// 设置消息文本
        /// </summary>
        /// <param name="value">string，消息文本</param>
        public void SetMessage(string value)
        {
            this._message = value;
        }

        /// <summary>
        /// 返回链接文本
        /// </summary>
        /// <returns>string，链接文本</returns>
        public string GetLinkText()
        {
            return this._linkText;
        }

        /// <summary>
        /// 设置链接文本
        /// </summary>
        /// <param name="value">string，链接文本</param>
        public void SetLinkText(string value)
        {
            this._linkText = value;
        }

        /// <summary>
        /// 返回链接地址
        /// </summary>
        /// <returns>string，链接地址</returns>
        public string GetLinkUrl()
        {
            return this._linkUrl;
        }

        /// <summary>
        /// 设置链接地址
        /// </summary>
        /// <param name="value">string，链接地址</param>
        public void SetLinkUrl(string value)
        {
            this._linkUrl = value;
        }

        /// <summary>
        /// 获得模式
        /// </summary>
        /// <returns>消息模式，确认模式，隐藏模式，自动关闭等</returns>
        public NotificationKind GetMessageType()
        {
            return this._type;
        }

        /// <summary>
        /// 设置模式
        /// </summary>
        /// <param name="value">模式</param>
        public void SetMessageType(NotificationKind value)
        {
            this._type = value;
        }

        /// <summary>
        /// 获得任务ID
        /// </summary>
        /// <returns>任务ID</returns>
        public int GetTaskId()
        {
            return this._taskId;
        }

        /// <summary>
        /// 设置任务ID
        /// </summary>
        /// <param name="value">任务ID</param>
        public void SetTaskId(int value)
        {
            this._taskId = value;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// 弹出窗口 窗口加载事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The link row starts hidden and is shown below only when link text is set.
            LinkRow.Visibility = System.Windows.Visibility.Collapsed;

            // Task id 0 selects App_DownLoadProc, and any other id selects App_HavingWeixin.
            // FindResource throws if the key is not found.
            if (this.GetTaskId() == 0)
            {
                lbl_Proc.Text = this.FindResource("App_DownLoadProc").ToString();
            }
            else
            {
                lbl_Proc.Text = this.FindResource("App_HavingWeixin").ToString();
            }

            // 如果文本不空
            if (!string.IsNullOrEmpty(this.GetMessage()))
            {
                // 显示消息
                this.MessageText.Text = this.GetMessage();

                // 如果包含特定关键字，则显示说明
                if (this.GetMessage().Contains("示例产品"))
                {
                    // Only messages containing 示例产品 get this line. An empty message leaves
                    // PromotionText as it was.
                    PromotionText.Text = "专业APP开发推广服务";
                }
                else
                {
                    this.PromotionText.Text = string.Empty;
                }
            }

            // 如果链接字符串不空的话
            if (!string.IsNullOrEmpty(this.GetLinkText()))
            {
                // The link text is appended to the message. With an empty message, MessageText holds
                // only the link part.
                this.MessageText.Text += "【链接：" + this.GetLinkText() + "】";

                // 则显示链接
                this.LinkRow.Visibility = System.Windows.Visibility.Visible;
            }

            // 判断模式
            switch (this.GetMessageType())
            {
                // 如果是 消息模式
                case NotificationKind.Message:
                    // tkButton is wired to CancelButtonClick, so this single button raises Cancel.
                    this.tkButton.Content = this.FindResource("Balloon_Confirm").ToString(); // 默认按钮
                    this.tkButton.Visibility = Visibility.Visible; // 默认按钮
                    this.CancelButton.Visibility = Visibility.Collapsed; // 取消按钮
                    break;

                // 如果是 确认模式
                case NotificationKind.Confirm:
                    // Only CancelButton remains, which XAML wires to OKButtonClick; the margin
                    // shifts it right.
                    this.tkButton.Visibility = Visibility.Collapsed; // 默认按钮
                    this.CancelButton.Margin = new Thickness(80, 0, 10, 0); // 取消按钮
                    break;

                // 如果是 隐藏模式
                case NotificationKind.Hidden:
                    // The XAML defaults stay, with CancelButton and tkButton both visible.
                    break;

                case NotificationKind.Purchase:
                    this.tkButton.Visibility = Visibility.Collapsed; // 默认按钮
                    this.CancelButton.Visibility = Visibility.Collapsed; // 取消按钮

                    // These are wired to OKButtonClick and CancelButtonClick like the other pair.
                    this.buyBtn1.Visibility = Visibility.Visible;
                    this.buyBtn2.Visibility = Visibility.Visible;
                    break;

                // 如果是 自动关闭
                case NotificationKind.AutoClose:
                    // No buttons are shown here, only the × in the title row. A timer close raises
                    // no CloseEvent.
                    this.ButtonPanel.Visibility = Visibility.Collapsed;
                    this.PopOutUpdate();
                    break;
            }
        }

        /// <summary>
        /// 弹出窗口 计时器事件，用于自动关闭窗口
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before Close so a later tick cannot close the window again.
            this._closeTimer.Stop();
            this.Close();
        }

        /// <summary>
        /// 窗口 鼠标移动事件，用于拖着窗口走
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void TitleDownButtonMouseMove(object sender, MouseEventArgs e)
        {
            // 判断是否被按下
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    // DragMove throws InvalidOperationException if the left button is no longer
                    // down; the empty catch swallows that.
                    this.DragMove();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 窗口 确认按钮点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void OKButtonClick(object sender, RoutedEventArgs e)
        {
            // CloseEvent fires before Close, so subscribers still see the window open.
            this.Confirm(Status.Confirm);
            this.Close();
        }

        /// <summary>
        /// 窗口 取消按钮点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.Confirm(Status.Cancel);
            this.Close();
        }

        /// <summary>
        /// 关闭按钮单击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件发生之后的参数</param>
        private void CloseCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // The × counts as Cancel in every mode.
            this.Confirm(Status.Cancel);
            this.Close();
        }

        /// <summary>
        /// 触发确认或取消事件
        /// </summary>
        /// <param name="status">用户选择的状态</param>
        private void Confirm(Status status)
        {
            FlagChangedEventArgs e = new FlagChangedEventArgs();
            // Retryable gets true only for Confirm, and Final gets true only in AutoClose mode.
            e.Retryable(status == Status.Confirm ? true : false);
            e.Final(this.GetMessageType() == NotificationKind.AutoClose ? true : false);

            // 判断是否有订阅者
            if (this.CloseEvent != null)
            {
                // 事件触发
                this.CloseEvent(this, e);
            }
        }

        /// <summary>
        /// 执行动画
        /// </summary>
        private void PopOutUpdate()
        {
            // 退出动画
            DoubleAnimation topAnimation = new DoubleAnimation();
            // The window slides up 100 units over 1 s while opacity falls from 1 to 0.005 over 2
            // s.
            topAnimation.From = this.Top;
            topAnimation.To = this.Top - 100;
            topAnimation.Duration = new Duration(TimeSpan.Parse("0:0:1"));
            this.BeginAnimation(Window.TopProperty, topAnimation);

            DoubleAnimation OpacityAnimation = new DoubleAnimation();
            OpacityAnimation.From = 1.0;
            OpacityAnimation.To = 0.005;
            OpacityAnimation.Duration = new Duration(TimeSpan.Parse("0:0:2"));
            this.BeginAnimation(Window.OpacityProperty, OpacityAnimation);

            // 定时关闭窗体
            this._closeTimer.Tick += new EventHandler(Timer_Tick);
            // The timer closes after 1 s. The slide is done by then, but the fade is about
            // halfway, at opacity near 0.5.
            this._closeTimer.Interval = new TimeSpan(0, 0, 1);
            this._closeTimer.Start();
        }

        /// <summary>
        /// 打开链接地址
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Uri uri;
            // Only absolute http or https links open; a null, relative or other-scheme address
            // does nothing.
            if (Uri.TryCreate(this.GetLinkUrl(), UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }

        /// <summary>
        /// 访问推广链接
        /// </summary>
        private void PromotionMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://ads.example/apu/index.html");
        }
        #endregion

        /// <summary>
        /// 确认事件委托
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        public delegate void ConfirmEventHandler(object sender, FlagChangedEventArgs e);
    }
}
