/*
 * Launches the desktop client as a single instance: a named mutex keyed on the entry assembly's
 * full name decides whether this process starts the WPF App or only brings the running window
 * forward. When arguments are given, the first one is decrypted and deserialized into a login
 * request. That request is stored as the current session with external auto-login turned on before
 * App is created.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using MaterialClient;
using Newtonsoft.Json;
using BrineNix.Common.Configurations;
using BrineNix.Material.Control;
using BrineNix.Material.Tools;

public static class AppLauncher
{
	[DllImport("User32.dll")]
	private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

	[DllImport("user32", CharSet = CharSet.Unicode)]
	private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

	[DllImport("user32")]
	private static extern IntPtr SetForegroundWindow(IntPtr hWnd);

	[DllImport("user32")]
	private static extern bool IsIconic(IntPtr hWnd);

	[DllImport("user32")]
	private static extern bool OpenIcon(IntPtr hWnd);

	[STAThread]
	public static void Main(string[] args)
	{
		Configuration.Instance.UseAutofac(null).RegisterCommonComponents();
		bool createdNew;
		// The mutex is never acquired; only the first process to create this name gets createdNew
		// true, and the open handle keeps the name alive until Run returns and finally disposes
		// it.
		Mutex mutex = new Mutex(initiallyOwned: false, Assembly.GetEntryAssembly().FullName, out createdNew);
		try
		{
			if (createdNew)
			{
				if (args != null && args.Length != 0)
				{
					try
					{
						AppSession.SetCurrentSession(JsonConvert.DeserializeObject<LoginRequest>(DES.TKDecryptStr(args[0])));
						// The stored password is lowercased in place, so the session holds the
						// lowercase form from here on.
						AppSession.GetCurrentSession().Password = AppSession.GetCurrentSession().Password.ToLower();
						// Any failure while decrypting, deserializing or reading the session lands
						// in the catch below, which shows a message and returns without creating
						// App.
						AppSession.GetCurrentSession().SetAutoLoginByExternal(true);
					}
					catch
					{
						Console.WriteLine("检测到应用异常退出");
						System.Windows.MessageBox.Show("检测到应用异常退出");
						return;
					}
				}
				App app = new App();
				app.InitializeComponent();
				app.Run();
			}
			else
			{
				VerifyOnly();
			}
		}
		finally
		{
			mutex.Dispose();
		}
	}

	private static void VerifyOnly()
	{
		try
		{
			// The running instance is located by its window title, so this only works while that
			// title is unchanged.
			IntPtr intPtr = FindWindow(null, "素材客户端");
			if (intPtr != IntPtr.Zero)
			{
				SetForegroundWindow(intPtr);
				// A minimized window is restored; a visible one gets the "already running"
				// message. Not finding the window, or any exception, shows the same message.
				if (IsIconic(intPtr))
				{
					OpenIcon(intPtr);
				}
				else
				{
					BrineNixMessageBox.Show("素材客户端已经运行！", string.Empty, PromptBoxButton.OK);
				}
			}
			else
			{
				BrineNixMessageBox.Show("素材客户端已经运行！", string.Empty, PromptBoxButton.OK);
			}
		}
		catch
		{
			BrineNixMessageBox.Show("素材客户端已经运行！", string.Empty, PromptBoxButton.OK);
		}
	}
}
