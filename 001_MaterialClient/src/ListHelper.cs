/*
 * Returns the first element of a list, or default(T) when the list is empty, and throws
 * ArgumentNullException for a null list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class ListHelper
{
	internal static T FirstOrDefault<T>(List<T> list)
	{
		if (list == null)
		{
			throw new ArgumentNullException();
		}
		if (list.Count > 0)
		{
			return list[0];
		}
		return default(T);
	}
}
