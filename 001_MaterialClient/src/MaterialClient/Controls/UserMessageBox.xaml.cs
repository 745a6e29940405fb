/*
 * Shows a modal prompt window with one, two or three buttons and reports which button the user
 * pressed. A caller can use the static Show, which builds a fresh window with the default button
 * captions. Alternatively, a caller creates an instance, registers callbacks through the
 * Add/Remove methods, sets Payload and calls ShowWithOptions. ShowWithOptions uses the
 * ButtonLayout to choose button captions, which buttons are visible and which of two text panels
 * holds the message, then blocks in ShowDialog. Each click handler records a UserChoice, runs its
 * callback list with Payload and closes the window, and ShowWithOptions returns that recorded
 * choice.
 */
using BrineNix.Material.Control;
using System.Windows;
using System.Windows.Controls;

namespace MaterialClient.Controls
{
    /// <summary>
    /// 系统信息提示窗
    /// </summary>
    public sealed partial class UserMessageBox : BrineNixWindow
    {
        /// <summary>
        /// Value returned by ShowWithOptions. It starts as None, so closing the window without
        /// pressing a button returns None.
        /// </summary>
        private UserChoice userMessageState;
        /// <summary>
        /// Layout stored by ShowWithOptions. The click handlers check it, so a choice is recorded
        /// only for a button that the layout uses.
        /// </summary>
        private ButtonLayout clickType;
        /// <summary>
        /// Passed unchanged as the argument to whichever callback list fires. It stays null unless
        /// the caller sets it before showing the window.
        /// </summary>
        public object Payload;

        public UserMessageBox()
        {
            this.InitializeComponent();
            this.userMessageState = UserChoice.None;
        }
        public delegate void PrimaryActionHandler(object obj = null);
        /// <summary>
        /// The callback lists are private. Callers attach or detach through the Add/Remove methods
        /// below, and each list runs only from its own button's click handler.
        /// </summary>
        private event PrimaryActionHandler YesHandle;
        public delegate void SecondaryActionHandler(object obj = null);
        private event SecondaryActionHandler NoHandle;
        public delegate void TertiaryActionHandler(object obj = null);
        private event TertiaryActionHandler CancelHandle;

        public void AddPrimaryActionHandler(PrimaryActionHandler handler)
        {
            YesHandle += handler;
        }

        public void RemovePrimaryActionHandler(PrimaryActionHandler handler)
        {
            YesHandle -= handler;
        }

        public void AddSecondaryActionHandler(SecondaryActionHandler handler)
        {
            NoHandle += handler;
        }

        public void RemoveSecondaryActionHandler(SecondaryActionHandler handler)
        {
            NoHandle -= handler;
        }

        public void AddTertiaryActionHandler(TertiaryActionHandler handler)
        {
            CancelHandle += handler;
        }

        public void RemoveTertiaryActionHandler(TertiaryActionHandler handler)
        {
            CancelHandle -= handler;
        }

        /// <summary>
        /// 出现一个按钮的弹出框
        /// </summary>
        public static UserChoice Show(string strContent, ButtonLayout msg, string strTitle)
        {
            UserMessageBox message = new UserMessageBox();
            message.ShowInTaskbar = false;
            // Empty strings make every button fall back to its default caption, and the title bar
            // is shown.
            return message.ShowWithOptions(strContent, msg, strTitle, string.Empty, string.Empty, string.Empty, true);
        }

        /// <summary>
        /// 显示信息提示框
        /// </summary>
        public UserChoice ShowWithOptions(string strContent, ButtonLayout strMsg, string strTitle, string strBtnYes,
            string strBtnNo, string strBtnCancel, bool showTitle)
        {
            this.Title = strTitle;
            this.Topmost = true;
            this.ResizeMode = ResizeMode.CanMinimize;
            this.ShowTitle = showTitle;
            this.clickType = strMsg;

            // A caption equal to string.Empty selects the default label. A null caption does not
            // equal string.Empty, so it is assigned as it is.
            switch (strMsg)
            {
                case ButtonLayout.YesOnly:
                    // For example, with YesOnly and an empty strBtnYes, the single button reads 确定
                    // and the message goes in primaryTextBlock. YesOnlyWithShortContent differs
                    // only in using secondaryTextBlock and its panel.
                    primaryButton.Content = strBtnYes == string.Empty ? "确定" : strBtnYes;
                    secondaryButton.Visibility = System.Windows.Visibility.Collapsed;
                    tertiaryButton.Visibility = System.Windows.Visibility.Collapsed;
                    primaryTextBlock.Text = strContent;
                    primaryTextPanel.Visibility = System.Windows.Visibility.Visible;
                    secondaryTextPanel.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case ButtonLayout.YesOnlyWithShortContent:
                    primaryButton.Content = strBtnYes == string.Empty ? "确定" : strBtnYes;
                    secondaryButton.Visibility = System.Windows.Visibility.Collapsed;
                    tertiaryButton.Visibility = System.Windows.Visibility.Collapsed;
                    secondaryTextBlock.Text = strContent;
                    primaryTextPanel.Visibility = System.Windows.Visibility.Collapsed;
                    secondaryTextPanel.Visibility = System.Windows.Visibility.Visible;
                    break;
                case ButtonLayout.YesNo:
                    primaryButton.Content = strBtnYes == string.Empty ? "是(Y)" : strBtnYes;
                    secondaryButton.Content = strBtnNo == string.Empty ? "否(N)" : strBtnNo;
                    tertiaryButton.Visibility = System.Windows.Visibility.Collapsed;
                    secondaryTextBlock.Text = strContent;
                    primaryTextPanel.Visibility = System.Windows.Visibility.Collapsed;
                    secondaryTextPanel.Visibility = System.Windows.Visibility.Visible;
                    break;
                case ButtonLayout.YesNoCancel:
                    primaryButton.Content = strBtnYes == string.Empty ? "是(Y)" : strBtnYes;
                    secondaryButton.Content = strBtnNo == string.Empty ? "否(N)" : strBtnNo;
                    tertiaryButton.Content = strBtnCancel == string.Empty ? "取消" : strBtnCancel;
                    secondaryTextBlock.Text = strContent;
                    primaryTextPanel.Visibility = System.Windows.Visibility.Collapsed;
                    secondaryTextPanel.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
            // Blocks until the window closes. The value returned afterwards is whatever a click
            // handler stored, or None if no button set it.
            this.ShowDialog();

            return this.userMessageState;
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // Every layout that shows this button records Yes and runs the primary callbacks with
            // Payload. The three branches do the same work.
            if (this.clickType == ButtonLayout.YesOnly)
            {
                this.userMessageState = UserChoice.Yes;
                if (YesHandle != null)
                {
                    YesHandle(this.Payload);
                }
            }
            else if (this.clickType == ButtonLayout.YesNo || this.clickType == ButtonLayout.YesOnlyWithShortContent)
            {
                this.userMessageState = UserChoice.Yes;
                if (YesHandle != null)
                {
                    YesHandle(this.Payload);
                }
            }
            else if (this.clickType == ButtonLayout.YesNoCancel)
            {
                this.userMessageState = UserChoice.Yes;
                if (YesHandle != null)
                {
                    YesHandle(this.Payload);
                }
            }
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            // Only YesNo and YesNoCancel record No and run the secondary callbacks. In any other
            // layout the window simply closes and the stored choice stays as it was.
            if (this.clickType == ButtonLayout.YesNo)
            {
                this.userMessageState = UserChoice.No;
                if (NoHandle != null)
                {
                    NoHandle(this.Payload);
                }
            }
            else if (this.clickType == ButtonLayout.YesNoCancel)
            {
                this.userMessageState = UserChoice.No;
                if (NoHandle != null)
                {
                    NoHandle(this.Payload);
                }
            }

            this.Close();
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel is recorded, and the tertiary callbacks run, only in the YesNoCancel layout.
            // In any other layout the window just closes.
            if (this.clickType == ButtonLayout.YesNoCancel)
            {
                this.userMessageState = UserChoice.Cancel;
                if (CancelHandle != null)
                {
                    CancelHandle(this.Payload);
                }
            }

            this.Close();
        }
    }
}
