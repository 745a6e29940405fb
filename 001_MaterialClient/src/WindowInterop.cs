using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// handle and childHandles are public and mutable, shared by every call made on one instance.
/// </summary>
public sealed class WindowInterop
{
	/// <summary>
	/// Carries the result list and the owning instance into the enumeration callback, which itself
	/// receives only a handle and an int.
	/// </summary>
	private sealed class SearchState
	{
		public List<WindowInfo> results;

		public WindowInterop owner;
	}

	/// <summary>
	/// Returning false stops EnumWindows before it reaches the remaining windows.
	/// </summary>
	private delegate bool EnumWindowsProc(nint p0, int p1);

	/// <summary>
	/// Handle stays meaningful only while that window exists; once it closes, the same value may
	/// later name another window.
	/// </summary>
	public struct WindowInfo
	{
		public nint Handle;

		public string Title;

		public string ClassName;
	}

	[DllImport("user32.dll", EntryPoint = "EnumWindows")]
	private static extern bool EnumWindows(EnumWindowsProc p0, int p1);

	/// <summary>
	/// Copies at most p2 - 1 characters plus a terminator, so the buffer's capacity must be at
	/// least p2.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "GetWindowTextW")]
	private static extern int GetWindowTextW(nint p0, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder p1, int p2);

	[DllImport("user32.dll", EntryPoint = "GetClassNameW")]
	private static extern int GetClassNameW(nint p0, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder p1, int p2);

	[DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
	private static extern int FindWindow(string p0, string p1);

	[DllImport("user32.dll", EntryPoint = "FindWindowEx")]
	private static extern int FindWindowEx(int p0, int p1, string p2, string p3);

	[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
	private static extern int GetClassName([In] nint p0, [In] StringBuilder p1, [In] int p2);

	/// <summary>
	/// This overload passes p3 as a pointer to text, for messages whose lParam is a string.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "SendMessage")]
	public static extern int SendMessage(nint p0, int p1, int p2, string p3);

	[DllImport("user32.dll", EntryPoint = "SendMessage")]
	public static extern int SendMessage([In] nint p0, [In] int p1, [In] int p2, [In] int p3);

	/// <summary>
	/// Starts as IntPtr.Zero, which is never a valid window handle.
	/// </summary>
	public nint handle = IntPtr.Zero;

	public List<nint> childHandles = new List<nint>();

	public void ReadWindowText(nint e, StringBuilder x, int y)
	{
		object[] args = new object[4] { this, e, x, y };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "%G\\%`YHG\"/", args);
	}

	public WindowInfo[] GetWindows()
	{
		object[] args = new object[1] { this };
		return (WindowInfo[])ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "J1dq%YHG\"/", args);
	}

	public void SetWindowText([In] nint e, [In] string x)
	{
		object[] y = new object[3] { this, e, x };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "ga9,$YHG\"/", y);
	}

	public void CloseWindow(nint e)
	{
		object[] x = new object[2] { this, e };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "LH;N8YHG\"/", x);
	}

	public void ShowWindow(nint e)
	{
		object[] x = new object[2] { this, e };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "CGMuiYHG\"/", x);
	}

	public void SelectWindow(string e)
	{
		object[] x = new object[2] { this, e };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "V$O0$YHG\"/", x);
	}

	public void SetOwner(string e, nint x)
	{
		object[] y = new object[3] { this, e, x };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "K`\\?SYHG\"/", y);
	}
}
