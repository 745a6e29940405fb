/*
 * Shows a modal prompt window with one to three buttons and reports which one closed it. The
 * static Show builds a fresh window and calls ShowMessageBox. ShowMessageBox sets the title, text
 * and button labels for the chosen layout, records that layout in _promptBoxButton and then blocks
 * in ShowDialog. Each click handler reads the recorded layout to pick the result to store and the
 * event to raise, then closes the window. ShowMessageBox then returns the stored result. Handlers
 * for the events must be attached to an instance before ShowMessageBox is called, because that
 * call does not return until the window has closed.
 */
using System.Windows;
namespace BrineNix.Material.Control
{
    public partial class BrineNixMessageBox : BrineNixWindow
    {
        public BrineNixMessageBox()
        {
            InitializeComponent();
            // Starting at None means a window that closes without any of the three button handlers
            // running reports None.
            _promptBoxResult = PromptBoxResult.None;
        }

        /// <summary>
        /// These events fire from the click handlers before Close, while the dialog is still on
        /// screen. The static Show keeps its instance local, so callers of Show cannot attach
        /// handlers to them.
        /// </summary>
        public delegate void OKHandler();
        public event OKHandler OKEvent;
        public delegate void CancleHandler();
        public event CancleHandler CancleEvent;
        public delegate void YesHandler();
        public event YesHandler YesEvent;
        public delegate void NoHandler();
        public event NoHandler NoEvent;

        /// <summary>
        /// 显示MessageBox
        /// </summary>
        public static PromptBoxResult Show(string promptBoxText, string caption = "", PromptBoxButton button = PromptBoxButton.OK)
        {
            BrineNixMessageBox messageBox = new BrineNixMessageBox();
            messageBox.ShowInTaskbar = false;
            // Returns only after the window closes, because ShowMessageBox waits inside
            // ShowDialog.
            return messageBox.ShowMessageBox(promptBoxText, caption, button);
        }

        private PromptBoxResult _promptBoxResult;
        private PromptBoxButton _promptBoxButton;
        /// <summary>
        /// 显示MessageBox
        /// </summary>
        public PromptBoxResult ShowMessageBox(string promptBoxText, string caption = "", PromptBoxButton button = PromptBoxButton.OK,
            string content1 = "", string content2 = "", string content3 = "")
        {
            this.Title = caption == string.Empty ? "提示" : caption;
            this.tblMessageBoxText.Text = promptBoxText;
            this.Topmost = true;
            this.ResizeMode = ResizeMode.CanMinimize;

            // Stored for the click handlers, which map the same physical button to different
            // results by layout: the first button means OK or Yes, the second means Cancel or No.
            _promptBoxButton = button;
            switch (button)
            {
                case PromptBoxButton.OK:
                    // Only an empty string selects the built-in label; a null label is assigned as
                    // is and leaves the button without content.
                    this.btnContent1.Content = content1 == string.Empty ? "确定" : content1;
                    this.btnContent2.Visibility = Visibility.Collapsed;
                    this.btnContent3.Visibility = Visibility.Collapsed;
                    break;
                case PromptBoxButton.OKCancel:
                    this.btnContent1.Content = content1 == string.Empty ? "确定" : content1;
                    this.btnContent2.Content = content2 == string.Empty ? "取消" : content2;
                    this.btnContent3.Visibility = Visibility.Collapsed;
                    break;
                case PromptBoxButton.YesNo:
                    this.btnContent1.Content = content1 == string.Empty ? "是" : content1;
                    this.btnContent2.Content = content2 == string.Empty ? "否" : content2;
                    this.btnContent3.Visibility = Visibility.Collapsed;
                    break;
                case PromptBoxButton.YesNoCancel:
                    this.btnContent1.Content = content1 == string.Empty ? "是" : content1;
                    this.btnContent2.Content = content2 == string.Empty ? "否" : content2;
                    this.btnContent3.Content = content3 == string.Empty ? "取消" : content3;
                    break;
                // Any value outside the four named layouts gets the single-button look. The click
                // handlers match none of their cases for it, so closing through that button
                // returns None and raises no event.
                default:
                    this.btnContent1.Content = content1 == string.Empty ? "确定" : content1;
                    this.btnContent2.Visibility = Visibility.Collapsed;
                    this.btnContent3.Visibility = Visibility.Collapsed;
                    break;
            }

            this.ShowDialog();
            return _promptBoxResult;
        }

        private void btnContent1_Click(object sender, RoutedEventArgs e)
        {

            if (_promptBoxButton == PromptBoxButton.OK || _promptBoxButton == PromptBoxButton.OKCancel)
            {
                _promptBoxResult = PromptBoxResult.OK;
                if (this.OKEvent != null)
                {
                    this.OKEvent();
                }
            }
            else if (_promptBoxButton == PromptBoxButton.YesNo || _promptBoxButton == PromptBoxButton.YesNoCancel)
            {
                _promptBoxResult = PromptBoxResult.Yes;
                if (this.YesEvent != null)
                {
                    this.YesEvent();
                }
            }

            this.Close();
        }

        private void btnContent2_Click(object sender, RoutedEventArgs e)
        {
            if (_promptBoxButton == PromptBoxButton.OKCancel)
            {
                _promptBoxResult = PromptBoxResult.Cancel;
                if (this.CancleEvent != null)
                {
                    this.CancleEvent();
                }
            }
            else if (_promptBoxButton == PromptBoxButton.YesNo || _promptBoxButton == PromptBoxButton.YesNoCancel)
            {
                _promptBoxResult = PromptBoxResult.No;
                if (this.NoEvent != null)
                {
                    this.NoEvent();
                }
            }

            this.Close();
        }

        private void btnContent3_Click(object sender, RoutedEventArgs e)
        {
            // The third button is only visible in the YesNoCancel layout, and it shares
            // CancleEvent with the second button of OKCancel.
            if (_promptBoxButton == PromptBoxButton.YesNoCancel)
            {
                _promptBoxResult = PromptBoxResult.Cancel;
                if (this.CancleEvent != null)
                {
                    this.CancleEvent();
                }
            }

            this.Close();
        }

    }

}
