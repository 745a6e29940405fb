internal static class IntArrays
{
	/// <summary>
	/// Returns true when both are the same reference, including both null, and false when exactly
	/// one is null.
	/// </summary>
	public static bool AreEqual(int[] e, int[] x)
	{
		if (e == x)
		{
			return true;
		}
		if (e == null || x == null)
		{
			return false;
		}
		if (e.Length != x.Length)
		{
			return false;
		}
		for (int i = 0; i < e.Length; i++)
		{
			if (e[i] != x[i])
			{
				return false;
			}
		}
		return true;
	}
}
