/*
 * Holds the login form's state and runs the sign-in. InitialLogin is called from either
 * constructor and does one of two things: it schedules an automatic login from saved settings, or
 * it fills the form from those settings and may log in at once. Login_Click checks the fields,
 * calls the login service on a background task and comes back to the UI thread through the
 * dispatcher. There it honours the cancel flag set by Canle_Click, stores the user in AppSession
 * and the settings, and raises IsClose. The RememberPW and AutoLogin setters keep each other
 * consistent: auto-login implies remembering the password, and forgetting the password turns
 * auto-login off.
 */
using MaterialClient.Models;
using BrineNix.Material.Control;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows;
using Caliburn.Micro;
using MaterialClient.Common;
using MaterialClient.Common.Utility;
using BrineNixVVVV.Utility.Security;
using log4net;
using System.Security.Cryptography;
using MaterialClient.Models.ServiceGroup;
using MaterialClient.Models.MessageBankSet;
using MaterialClient.Models.ViewModels;
using MaterialClient.Common.TableSync;

namespace MaterialClient.ViewModels {
    public class LoginViewModel : PropertyChangedBase {

        /// <summary>
        /// Set only after a successful login, to the same object handed to
        /// AppSession.SetCurrentUser.
        /// </summary>
        public UserInfo User;

        /// <summary>
        /// A call with no arguments could match this overload through its default, but C# picks the
        /// parameterless constructor below for new LoginViewModel(); both end in
        /// InitialLogin(true).
        /// </summary>
        public LoginViewModel(bool isNextAutoLogin = true) {
            InitialLogin(isNextAutoLogin);
        }

        public LoginViewModel()
        {
            InitialLogin(true);
        }

        public void InitialLogin(bool isNextAutoLogin)
        {
            #region 检验是否需要自动登录
            if (isNextAutoLogin)
            {
                // The delayed path needs four things: offline mode off, both auto-login flags set,
                // and a user id saved by an earlier successful login (Login_Click writes UserId).
                if (!Properties.Settings.Default.IsOffLine && Properties.Settings.Default.IsAutoLogin && Properties.Settings.Default.NextAutoLogin && Properties.Settings.Default.UserId != Guid.Empty)
                {
                    // Disabling the form also raises IsActive through the IsEnabled setter, so
                    // bindings on IsActive see the busy state during the wait.
                    IsEnabled = false;
                    Task.Factory.StartNew(() =>
                    {
                        // The login starts after a two-second pause on a pool thread.
                        // Dispatcher.Invoke then runs Login_Click on the UI thread because it
                        // changes bound properties and settings.
                        Thread.Sleep(2 * 1000);
                        try
                        {
                            App.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Login_Click();
                            }));
                        }
                        catch { }
                    });
                    return;
                }
            }

            // UserName is set before UserPW because the UserName setter clears UserPW whenever the
            // name changes; in the other order the decrypted password would be wiped.
            UserName = Properties.Settings.Default.UserName;
            if (Properties.Settings.Default.RememberPW)
            {
                EncryptionUtils eu = new EncryptionUtils();

                // The saved user name is the key for decryption, matching the EncryptString call
                // in Login_Click that used the same name.
                UserPW = eu.DecryptString(Properties.Settings.Default.EncryptPW, Properties.Settings.Default.UserName);
                AvatarPath = Common.Constants.UserAvaterPath.GetUserAvaterPath(Properties.Settings.Default.UserId.ToString());
            }
            // RememberPW is assigned first; if IsAutoLogin is true, the AutoLogin setter then
            // forces RememberPW to true. Saved settings with auto-login on and remember off
            // therefore end with both on.
            RememberPW = Properties.Settings.Default.RememberPW;
            AutoLogin = Properties.Settings.Default.IsAutoLogin;

            // This immediate login applies when the delayed path above did not, for example with
            // NextAutoLogin off but IsAutoLogin on and a remembered password.
            if (AutoLogin && UserName.Length > 0 && UserPW.Length > 0)
            {
                this.Login_Click();
            }
            #endregion
        }

        /// <summary>
        /// Set by Canle_Click and read in Login_Click's dispatcher callback; reset to false at the
        /// start of each login so an earlier cancel does not drop the next answer.
        /// </summary>
        private bool isCanle;

        private string userName;
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                // Assigning the same name keeps the password; only a real change clears it, so
                // switching to a different user name empties the password box.
                if (userName != value)
                {
                    UserPW = string.Empty;
                    userName = value;
                    NotifyOfPropertyChange(() => UserName);
                }
            }
        }

        private string userPW;
        public string UserPW
        {
            get
            {
                return userPW;
            }
            set
            {
                userPW = value;
                NotifyOfPropertyChange(() => UserPW);
            }
        }

        private bool isEnabled = true;
        /// <summary>
        /// Also raises IsActive, since IsActive is computed from isEnabled and has no setter of its
        /// own.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                NotifyOfPropertyChange(() => IsEnabled);
                NotifyOfPropertyChange(() => IsActive);
            }
        }

        public bool IsActive
        {
            get
            {
                return !isEnabled;
            }
        }

        private bool rememberPW;
        public bool RememberPW
        {
            get
            {
                return rememberPW;
            }
            set
            {
                rememberPW = value;
                // Turning remember-password off also turns auto-login off. This does not loop with
                // the AutoLogin setter: setting RememberPW to true never touches AutoLogin.
                if (!value)
                {
                    this.AutoLogin = false;
                }
                NotifyOfPropertyChange(() => RememberPW);
            }
        }

        private bool autoLogin;
        public bool AutoLogin
        {
            get
            {
                return autoLogin;
            }
            set
            {
                autoLogin = value;
                // Auto-login needs a stored password, so enabling it enables RememberPW.
                if (value)
                {
                    this.RememberPW = true;
                }
                NotifyOfPropertyChange(() => AutoLogin);
            }
        }

        private bool isClose;
        /// <summary>
        /// Set to true only at the end of a successful login, with change notification for whatever
        /// binds to it.
        /// </summary>
        public bool IsClose
        {
            get
            {
                return isClose;
            }
            set
            {
                isClose = value;
                NotifyOfPropertyChange(() => IsClose);
            }
        }

        private bool errorShow;
        public bool ErrorShow
        {
            get
            {
                return errorShow;
            }
            set
            {
                errorShow = value;
                NotifyOfPropertyChange(() => ErrorShow);
            }
        }

        private string errorText;
        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                errorText = value;
                NotifyOfPropertyChange(() => ErrorText);
            }
        }

        private string avatarPath = string.Empty;
        /// <summary>
        /// Filled only when a password is remembered, from the saved user id.
        /// </summary>
        public string AvatarPath
        {
            get
            {
                return avatarPath;
            }
            set
            {
                avatarPath = value;
                NotifyOfPropertyChange(() => AvatarPath);
            }
        }
        /// <summary>
        /// 处理登录密码框回车登录事件
        /// </summary>
        /// <param name="e"></param>
        public void PWKeyDown(KeyEventArgs e)
        {
            // Enter in the password box runs the same path as the login button, including its
            // empty-field check.
            if (e.Key == Key.Enter)
            {
                this.Login_Click();
            }
        }
        /// <summary>
        /// 远程登录
        /// </summary>
        public void Login_Click()
        {
            // The user name is checked first, so with both fields empty the message asks for the
            // user name. IsEnabled is restored here because the auto-login path may have disabled
            // the form before calling this.
            if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(UserPW))
            {
                ErrorText = string.IsNullOrEmpty(UserName) ? "请输入用户名" : "请输入密码";
                ErrorShow = true;
                IsEnabled = true;
                return;
            }
            // The form stays disabled while the server answers; Canle_Click meanwhile drops the
            // answer.
            IsEnabled = false;
            isCanle = false;
            // The entered values are copied before the background task starts, so edits made while
            // the request runs do not change what is sent or saved.
            string name = UserName;
            string password = UserPW;
            Task.Factory.StartNew(() =>
            {
                UserInfo user = null;
                // Login fills user through the ref argument; result carries success or the error
                // message shown below.
                ClientOptions result = IO.MaterialIO.Login(name, password, ref user);
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The form is re-enabled before the cancel check, so a cancelled attempt also
                    // leaves the form usable.
                    IsEnabled = true;
                    if (isCanle)
                    {
                        return;
                    }
                    if (!result.IsSuccess())
                    {
                        ErrorText = result.GetErrorMessage();
                        ErrorShow = true;
                        return;
                    }
                    // On success the same user object is kept in User and made the session's
                    // current user.
                    User = user;
                    AppSession.SetCurrentUser(user);
                    // The remembered password is kept encrypted under the user name, as InitialLogin
                    // reads it back.
                    Properties.Settings.Default.UserId = user.Id;
                    Properties.Settings.Default.UserName = name;
                    Properties.Settings.Default.RememberPW = RememberPW;
                    Properties.Settings.Default.IsAutoLogin = AutoLogin;
                    // With RememberPW off, an empty string is stored in place of the encrypted
                    // password.
                    Properties.Settings.Default.EncryptPW = RememberPW ? new EncryptionUtils().EncryptString(password, name) : string.Empty;
                    Properties.Settings.Default.Save();
                    // IsClose is raised last, after the settings are saved.
                    IsClose = true;
                }));
            });
        }

        /// <summary>
        /// 取消登录
        /// </summary>
        public void Canle_Click()
        {
            // Does not stop the background request; the flag is only read when its answer reaches
            // the UI thread.
            this.isCanle = true;
        }
        /// <summary>
        /// 找回密码
        /// </summary>
        public void FindPassword_Click()
        {
         
        }

        /// <summary>
        /// Hides the error message; ErrorText keeps its value until the next failed attempt
        /// overwrites it.
        /// </summary>
        public void Return_Click()
        {
            ErrorShow = false;
        }
    }
}
