/*
 * Calls are removed unless DEBUG is defined; the body does nothing.
 */
using System.Diagnostics;

internal sealed class DebugTrace
{
    [Conditional("DEBUG")]
	public static void Trace(string message)
	{
	}
}
