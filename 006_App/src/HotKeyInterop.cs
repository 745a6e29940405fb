/*
 * P/Invoke declarations for registering system-wide hot keys and global atoms. SetLastError is set
 * so failures can be read through Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

public sealed class HotKeyInterop
{
    [DllImport("user32.dll", EntryPoint = "RegisterHotKey", SetLastError = true)]
    public static extern bool RegisterHotKey(IntPtr hWnd, int id, int modifiers, int virtualKey);

    [DllImport("user32.dll", EntryPoint = "UnregisterHotKey", SetLastError = true)]
    public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

    [DllImport("kernel32", EntryPoint = "GlobalAddAtom", SetLastError = true)]
    public static extern short GlobalAddAtom(string atomName);

    [DllImport("kernel32", EntryPoint = "GlobalDeleteAtom", SetLastError = true)]
    public static extern short GlobalDeleteAtom(short atom);

    /// <summary>
    /// The flag values match RegisterHotKey's modifiers argument and combine with |; for example,
    /// Ctrl | Shift is 6.
    /// </summary>
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Alt = 1,
        Ctrl = 2,
        Shift = 4,
        WindowsKey = 8
    }
}
