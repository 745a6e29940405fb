/*
 * Code-behind of the login window. It keeps the password box and the view model's UserPW in step
 * in both directions, and closes the window when the view model sets IsClose. Before a login goes
 * ahead, it checks for an empty user name or password and shows the hint in one shared popup,
 * whose target and text change with each message. Focus handlers recolour the field borders and
 * warn about Caps Lock. The view subscribes to PropertyChanged only in Window_DataContextChanged,
 * so changes of UserPW in the model reach the box only after a LoginViewModel has been set as
 * DataContext.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using log4net;
using MaterialClient.ViewModels;

namespace MaterialClient.Views
{
    /// <summary>
    /// 登录视图
    /// </summary>
    public partial class LoginView
    {
        /// <summary>
        /// Focus starts in the user name box once the XAML is loaded.
        /// </summary>
        public LoginView()
        {
            InitializeComponent();
            DataContextChanged += Window_DataContextChanged;
            UserTB.Focus();
        }

        /// <summary>
        /// 绑定事件处理:绑定数据变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler is added for each LoginViewModel that becomes the DataContext, and a
            // context of another type is ignored.
            var model = DataContext as LoginViewModel;
            if (model != null) model.PropertyChanged += Model_PropertyChanged;
            // PasswordBox.Password cannot be bound: a password the view model already holds (a
            // remembered one) is put into the box here and on each change of UserPW.
            if (model != null) passwodBox.Password = model.UserPW;
        }

        /// <summary>
        /// 绑定事件处理:监听属性变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = sender as LoginViewModel;
            // IsClose closes the window only when it turns true; a change to false does nothing.
            if (e.PropertyName == @"IsClose" && model.IsClose)
            {
                Close();
            }
            else if (e.PropertyName == @"UserPW" && passwodBox.Password != model.UserPW)
            {
                // The inequality test stops a loop: writing Password raises PasswordChanged, which
                // writes UserPW back and raises this event again, and on that second pass the
                // values match so nothing is written.
                passwodBox.Password = model.UserPW;
            }
        }

        /// <summary>
        /// Hands the typed password to the view model.
        /// </summary>
        private void passwodBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // This runs on every change in the box, so UserPW holds the current text; with no
            // LoginViewModel as context the text stays only in the box.
            var model = DataContext as LoginViewModel;
            if (model != null) model.UserPW = passwodBox.Password;
        }

        #region Window event

        /// <summary>
        /// 最小化按钮触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MinBtn_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭窗体触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseBtn_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region event method

        /// <summary>
        /// The user name border takes one brush while focused and another once focus leaves; the
        /// password border below uses the same pair.
        /// </summary>
        private void UserTB_OnGotFocus(object sender, RoutedEventArgs e)
        {
            UserBorder.BorderBrush =
                (System.Windows.Media.Brush) new System.Windows.Media.BrushConverter().ConvertFromString("#339658");
        }

        private void UserTB_OnLostFocus(object sender, RoutedEventArgs e)
        {
            UserBorder.BorderBrush =
                (System.Windows.Media.Brush) new System.Windows.Media.BrushConverter().ConvertFromString("#649B82");
            // Leaving the field also hides the shared hint popup, whichever message it holds.
            HintPopup.IsOpen = false;
        }

        private void PasswodBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            PasswordBorder.BorderBrush =
                (System.Windows.Media.Brush) new System.Windows.Media.BrushConverter().ConvertFromString("#339658");

            // On entering the password box with Caps Lock on, the shared popup moves to the box
            // and shows the Caps Lock warning.
            if (Console.CapsLock)
            {
                HintPopup.PlacementTarget = passwodBox;
                HintTB.Text = "Caps Lock 处于打开状态";
                HintPopup.IsOpen = true;

                e.Handled = true;
            }
        }

        private void PasswodBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            PasswordBorder.BorderBrush =
                (System.Windows.Media.Brush) new System.Windows.Media.BrushConverter().ConvertFromString("#649B82");
            HintPopup.IsOpen = false;
        }

        private void UserBorder_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UserTB.Focus();
        }

        private void PasswordBorder_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            passwodBox.Focus();
        }

        private void Body_KeyDown(object sender, KeyEventArgs e)
        {
            // On Enter, the user name is checked first and then the password; the first empty one
            // gets focus and a hint, and the key is marked handled. When both are filled, the key
            // is left unhandled.
            if (e.Key == Key.Return)
            {
                if (UserTB.Text == null || UserTB.Text == string.Empty)
                {
                    HintPopup.PlacementTarget = UserTB;
                    HintTB.Text = "请输入用户名";
                    UserTB.Focus();
                    HintPopup.IsOpen = true;

                    e.Handled = true;
                }
                else if (passwodBox.Password == null || passwodBox.Password == string.Empty)
                {
                    HintPopup.PlacementTarget = passwodBox;
                    HintTB.Text = "请输入密码";
                    passwodBox.Focus();
                    HintPopup.IsOpen = true;

                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Capital) // Caps Lock 键按下
            {
                // Caps Lock shows the warning when Console.CapsLock reports it on and otherwise
                // closes the popup, which also hides a name or password hint.
                if (Console.CapsLock)
                {
                    HintPopup.PlacementTarget = passwodBox;
                    HintTB.Text = "Caps Lock 处于打开状态";
                    HintPopup.IsOpen = true;

                    e.Handled = true;
                }
                else
                {
                    HintPopup.IsOpen = false;
                }
            }
        }

        private void passwodBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter with an empty user name shows the hint but leaves focus in the password
                // box. Otherwise focus moves on and the key is marked handled; the password itself
                // is not checked here.
                if (e.Key == Key.Return)
                {
                    if (UserTB.Text == null || UserTB.Text == string.Empty)
                    {
                        HintPopup.PlacementTarget = UserTB;
                        HintTB.Text = "请输入用户名";
                        HintPopup.IsOpen = true;

                        e.Handled = true;
                    }
                    else
                    {
                        // A Next request moves focus as Tab would, from whichever element has
                        // keyboard focus.
                        var move = new TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next);
                        var uie = Keyboard.FocusedElement as UIElement;
                        uie?.MoveFocus(move);

                        e.Handled = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception here is logged and not rethrown.
                LogManager.GetLogger(typeof(LoginView)).Error("passwordBox KeyDown Event Error", exception);
            }
        }

        private void LoginBut_OnClick(object sender, RoutedEventArgs e)
        {
            // These are the same two checks as Enter in Body_KeyDown; when both fields are filled,
            // the click is left unhandled.
            if (UserTB.Text == null || UserTB.Text == string.Empty)
            {
                HintPopup.PlacementTarget = UserTB;
                HintTB.Text = "请输入用户名";
                UserTB.Focus();
                HintPopup.IsOpen = true;

                e.Handled = true;
            }
            else if (passwodBox.Password == null || passwodBox.Password == string.Empty)
            {
                HintPopup.PlacementTarget = passwodBox;
                HintTB.Text = "请输入密码";
                passwodBox.Focus();
                HintPopup.IsOpen = true;

                e.Handled = true;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        #endregion
    }
}
