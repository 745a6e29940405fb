/*
 * Declares user32.dll functions for enumerating windows, reading titles and class names, finding
 * windows and sending messages. None of the instance methods calls these directly. Each one packs
 * the instance and its arguments into an object array and passes it to ResourceProvider's shared
 * store with a resource stream and a string key. Methods that return nothing use Run, while
 * GetWindows uses Invoke and casts the result. Because the instance always comes first in the
 * array, the handle and childHandles fields travel with every call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

public sealed class WindowInterop
{
	/// <summary>
	/// Keeps a result list of WindowInfo together with the WindowInterop it belongs to, so both can
	/// be passed as one object.
	/// </summary>
	private sealed class SearchState
	{
		public List<WindowInfo> results;

		public WindowInterop owner;
	}

	/// <summary>
	/// Follows the EnumWindows callback contract: it is called once per top-level window, and
	/// returning false stops the enumeration early.
	/// </summary>
	private delegate bool EnumWindowsProc(nint hWnd, int lParam);

	/// <summary>
	/// A struct, so each element of a WindowInfo[] is an independent copy of a handle, title and
	/// class name.
	/// </summary>
	public struct WindowInfo
	{
		public nint Handle;

		public string Title;

		public string ClassName;
	}

	/// <summary>
	/// Returns once the callback has seen every top-level window or has returned false; lParam
	/// reaches each callback unchanged.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "EnumWindows")]
	private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);

	/// <summary>
	/// Copies at most nMaxCount - 1 characters plus a terminator, so the buffer's capacity must be
	/// at least nMaxCount.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "GetWindowTextW")]
	private static extern int GetWindowTextW(nint hWnd, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpString, int nMaxCount);

	/// <summary>
	/// The buffer must hold nMaxCount characters; the return is the number of characters copied, or
	/// zero on failure.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "GetClassNameW")]
	private static extern int GetClassNameW(nint hWnd, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpClassName, int nMaxCount);

	/// <summary>
	/// A null argument matches any class or title; zero means no match, and the Win32 last error
	/// gives the reason because SetLastError is set.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
	private static extern int FindWindow(string lpClassName, string lpWindowName);

	/// <summary>
	/// Searches the children of hwndParent after hwndChildAfter; zero for hwndChildAfter starts at
	/// the first child.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "FindWindowEx")]
	private static extern int FindWindowEx(int hwndParent, int hwndChildAfter, string lpszClass, string lpszWindow);

	[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
	private static extern int GetClassName([In] nint hWnd, [In] StringBuilder lpClassName, [In] int nMaxCount);

	/// <summary>
	/// This overload passes lParam as a pointer to text, for messages whose lParam is a string.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "SendMessage")]
	public static extern int SendMessage(nint hWnd, int Msg, int wParam, string lParam);

	/// <summary>
	/// Overload for messages whose lParam is a plain number.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "SendMessage")]
	public static extern int SendMessage([In] nint hWnd, [In] int Msg, [In] int wParam, [In] int lParam);

	/// <summary>
	/// Zero is the null window handle, and the field keeps that value until it is assigned.
	/// </summary>
	public nint handle = IntPtr.Zero;

	/// <summary>
	/// Starts empty for each instance.
	/// </summary>
	public List<nint> childHandles = new List<nint>();

	public void ReadWindowText(nint windowHandle, StringBuilder text, int maxCount)
	{
		// The StringBuilder is a reference inside the array, so anything written to it is visible
		// to the caller afterwards.
		object[] args = new object[4] { this, windowHandle, text, maxCount };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "%G\\%`YHG\"/", args);
	}

	public WindowInfo[] GetWindows()
	{
		object[] args = new object[1] { this };
		// The cast throws if Invoke returns anything other than a WindowInfo[]; a null result
		// passes through as null.
		return (WindowInfo[])ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "J1dq%YHG\"/", args);
	}

	public void SetWindowText([In] nint windowHandle, [In] string text)
	{
		object[] args = new object[3] { this, windowHandle, text };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "ga9,$YHG\"/", args);
	}

	public void CloseWindow(nint windowHandle)
	{
		object[] args = new object[2] { this, windowHandle };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "LH;N8YHG\"/", args);
	}

	public void ShowWindow(nint windowHandle)
	{
		object[] args = new object[2] { this, windowHandle };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "CGMuiYHG\"/", args);
	}

	public void SelectWindow(string e)
	{
		// The string e is passed as the second argument, after the instance.
		object[] args = new object[2] { this, e };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "V$O0$YHG\"/", args);
	}

	public void SetOwner(string e, nint windowHandle)
	{
		// The argument order is the instance, then e, then windowHandle.
		object[] args = new object[3] { this, e, windowHandle };
		ResourceProvider.GetSharedStore().Run(ResourceProvider.GetResourceStream(), "K`\\?SYHG\"/", args);
	}
}
