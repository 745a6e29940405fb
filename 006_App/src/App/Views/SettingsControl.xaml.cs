using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
	/// <summary>
	/// SettingsControl.xaml 的交互逻辑
	/// </summary>
	public sealed partial class SettingsControl : UserControl
	{
		/// <summary>
		/// The _window
		/// </summary>
		private MainWindow _window;
		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsControl"/> class.
		/// </summary>
		public SettingsControl()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Shows the settings page of the given type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="window">The main window.</param>
		public void ShowMode(int type,  MainWindow window)
		{
			// Reloads from the ini file on every page switch, so unsaved edits from an earlier
			// visit are replaced.
			LoadSettings();
			_window = window;
			// All four panels are hidden first so that only the one picked below is visible.
			BasicPanel.Visibility = Visibility.Collapsed;
			HotKeyPanel.Visibility = Visibility.Collapsed;
			ScreenPanel.Visibility = Visibility.Collapsed;
			AboutPanel.Visibility = Visibility.Collapsed;
			switch (type)
			{
				case 0:
					TitleText.Text = this.FindResource("SettingBasic").ToString();
					BasicPanel.Visibility = Visibility.Visible;
					break;
				case 1:
					TitleText.Text = this.FindResource("SettingSoft").ToString();
					HotKeyPanel.Visibility = Visibility.Visible;
					break;
				case 2:
					TitleText.Text = this.FindResource("SettingScreen").ToString();
					ScreenPanel.Visibility = Visibility.Visible;
					break;
				case 3:
					TitleText.Text = this.FindResource("SettingAbout").ToString();
					AboutPanel.Visibility = Visibility.Visible;
					break;
				default:
					TitleText.Text = this.FindResource("SettingBasic").ToString();
					ScreenPanel.Visibility = Visibility.Visible;
					break;
			}
		}
		/// <summary>
		/// Handles the Click event of the ButtonClose control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ButtonClose_Click(object sender, RoutedEventArgs e)
		{
			_window.ShowSettingsPanel(false);
		}
		/// <summary>
		/// Loads the settings.
		/// </summary>
		void LoadSettings()
		{
			// Defaults are seeded only when the file is missing, and before the reads below, so a
			// first run reads them. No save path is seeded.
			if (!File.Exists(AppConfig.ConfigFile))
			{
				////////////// 写入快捷键初始值/////////////
				IniFileHelper.WriteFileKeyContent("基础设置", "截图快捷键", "false",
					AppConfig.ConfigFile);
				// The hotkey is stored without spaces, e.g. "Ctrl+Shift+Space". The box shows
				// "Ctrl + Shift + Space", and buttonSave_Click strips the spaces again.
				IniFileHelper.WriteFileKeyContent("基础设置", "仪表盘快捷键", "Ctrl+Shift+Space",
					AppConfig.ConfigFile);

				////////////// 写入开机自启动状态/////////////
				IniFileHelper.WriteFileKeyContent("基础设置", "开机自动启动", "false",
					AppConfig.ConfigFile);
				IniFileHelper.WriteFileKeyContent("基础设置", "工具自动展开", "false",
					AppConfig.ConfigFile);
				////////////// 写入软件自动消失状态/////////////
				IniFileHelper.WriteFileKeyContent("基础设置", "软件自动消失", "false",
					AppConfig.ConfigFile);
			}
			////////////// 读取快捷键初始值/////////////
			KeyTextBox.Text =
				IniFileHelper.ReadFileKeyContent("基础设置", "仪表盘快捷键", AppConfig.ConfigFile)
					.Replace("+", " + ");
			////////////// 读取开机自启动状态/////////////
			AutoStartCheckBox.IsChecked =
				IniFileHelper.ReadFileKeyContent("基础设置", "开机自动启动", AppConfig.ConfigFile).ToBool();
			////////////// 读取工具自动展开状态/////////////
			AutoExpandCheckBox.IsChecked =
				IniFileHelper.ReadFileKeyContent("基础设置", "工具自动展开", AppConfig.ConfigFile).ToBool();
			////////////// 读取软件自动消失状态/////////////
			AutoHideCheckBox.IsChecked =
				IniFileHelper.ReadFileKeyContent("基础设置", "软件自动消失", AppConfig.ConfigFile).ToBool();
			////////////// 读取版本号/////////////
			VersionText.Text =
				"当前" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
			PathTextBox.Text = AppConfig.GetSavePath();
		}
		/// <summary>
		/// Handles the Click event of the VisitFeedBackWebsite control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void VisitFeedBackWebsite_Click(object sender, RoutedEventArgs e)
		{
			Process.Start("explorer.exe", "https://feedback.example/");
		}
		/// <summary>
		/// Signs the user out and restarts the login program.
		/// </summary>
		public void SignOutAndRestart()
		{
			// The message comes before the network check, so offline users see it too, but then
			// nothing is signed out.
			Navigator.ShowMessage(NotificationKind.Information, this.FindResource("AddToolLogout").ToString(), "提示");
			if (!Navigator.NetworkStatus) return;////离线状态直接退出
			// The auto-login flag is read before the registry entry is rewritten, so its value
			// carries over.
			bool isAutoLogin = RegistryHelper.GetRegistryValue(RegistryType.CurrentUser, "Login", "IsAutoLogin").ToBool();
			////清除登录状态
			RegistryHelper.WriteRegistry(AppConfig.GetCurrentUser().ID, AppConfig.GetCurrentUser().UserName, isAutoLogin, false, null);

			////退出用户登录状态
			UserRepository.UserSignOut(AppConfig.GetCurrentUser().UserName, AppSession.Items["token"]);

			////程序重启
			var path = AppDomain.CurrentDomain.BaseDirectory + "BrineNixToolBox.Login.exe";
			// The path resolves against the executable's folder, not the current working
			// directory. The login program starts first, because Kill ends this process at once
			// without WPF shutdown or Closing handlers.
			Process.Start(path);
			Process.GetCurrentProcess().Kill();
		}
		/// <summary>
		/// Handles the Click event of the buttonBrowse control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonBrowse_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
			if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				PathTextBox.Text = folderDialog.SelectedPath;
			}
		}

		/// <summary>
		/// Handles the KeyDown event of the TBKey control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
		private void TBKey_KeyDown(object sender, KeyEventArgs e)
		{
			// XAML attaches this to the whole UserControl, so key presses anywhere on the panel
			// land here. KeyTextBox is read-only and changes only through this handler.
			StringBuilder s = new StringBuilder();
			// While Alt is held, WPF reports Key as System and the pressed key in SystemKey.
			string key = e.Key == Key.System ? e.SystemKey.ToString() : e.Key.ToString();
			// Backspace, or a modifier pressed on its own, makes no hotkey: the box keeps its text.
			if (key == "Back" || key == "LeftCtrl" || key == "RightCtrl" || key == "LeftAlt" || key == "RightAlt"
				|| key == "LeftShift" || key == "RightShift" || key == "LWin" || key == "RWin")
			{
				return;
			}
			// Each held modifier adds its name, and the key follows once, e.g. "Ctrl+Shift+Space".
			if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				s.Append("Ctrl+");
			}
			if ((e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
			{
				s.Append("Alt+");
			}
			if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
			{
				s.Append("Shift+");
			}
			if ((e.KeyboardDevice.Modifiers & ModifierKeys.Windows) == ModifierKeys.Windows)
			{
				s.Append("Windows" + '+');

			}
			// With no modifier held nothing is appended, and the box keeps its text.
			if (s.ToString() != string.Empty)
			{
				s.Append(key);
				KeyTextBox.Text = string.Empty;
				KeyTextBox.Text = s.ToString().Replace("+", " + ");
				Console.WriteLine(key);
			}
		}

		/// <summary>
		/// Handles the Click event of the buttonSave control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			// With no config file or an empty path, the panel closes without writing anything.
			bool configExists = File.Exists(AppConfig.ConfigFile);
			if (!configExists)
			{
				_window.ShowSettingsPanel(false);
				return;
			}
			// The path is written first. Any later failed write shows the warning and stops: keys
			// already written stay, and the rest are not written.
			var path = PathTextBox.Text;
			if (path == string.Empty)
			{
				_window.ShowSettingsPanel(false);
				return;
			}
			////保存失败提示
			var pathSaved = IniFileHelper.WriteFileKeyContent("基础设置", "保存路径", path, AppConfig.ConfigFile);
			if (!pathSaved)
			{
				ShowSaveError();
				return;
			}
			AppConfig.GetSavePath();
			// IsChecked.Value throws for the null (indeterminate) state, so these checkboxes must
			// stay two-state. bool.ToString writes "True" or "False".
			var hide = AutoHideCheckBox.IsChecked.Value.ToString();
			IniFileHelper.WriteFileKeyContent("基础设置", "软件自动消失", hide, AppConfig.ConfigFile);
			// Reverses the display spacing, e.g. "Ctrl + Shift + Space" becomes
			// "Ctrl+Shift+Space".
			var hotKey = KeyTextBox.Text.Replace(" + ", "+");
			// An empty hotkey closes the panel after the path and auto-hide flag are already
			// saved, so the startup and auto-expand options are skipped.
			if (hotKey == string.Empty)
			{
				_window.ShowSettingsPanel(false);
				return;
			}
			var hotKeySaved = IniFileHelper.WriteFileKeyContent("基础设置", "仪表盘快捷键", hotKey, AppConfig.ConfigFile);
			if (!hotKeySaved)
			{
				ShowSaveError();
				return;
			}
			var autoStart = AutoStartCheckBox.IsChecked.Value.ToString();
			var autoStartSaved = IniFileHelper.WriteFileKeyContent("基础设置", "开机自动启动", autoStart.ToString(), AppConfig.ConfigFile);
			if (!autoStartSaved)
			{
				ShowSaveError();
				return;
			}
			var autoExpand = AutoExpandCheckBox.IsChecked.Value.ToString();
			var autoExpandSaved = IniFileHelper.WriteFileKeyContent("基础设置", "工具自动展开", autoExpand.ToString(), AppConfig.ConfigFile);
			if (!autoExpandSaved)
			{
				ShowSaveError();
				return;
			}
			_window.ShowSettingsPanel(false);
		}

		/// <summary>
		/// Shows the save failure message.
		/// </summary>
		void ShowSaveError()
		{
			Navigator.ShowMessage(NotificationKind.Warning, this.FindResource("SafetyAddVison").ToString(), null);
		}
	}
}
