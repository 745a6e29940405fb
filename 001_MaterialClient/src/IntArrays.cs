/// <summary>
/// Compares int arrays by value: the same reference or both null gives true, exactly one null gives
/// false, and otherwise the lengths and then every element must match.
/// </summary>
internal static class IntArrays
{
	public static bool AreEqual(int[] first, int[] second)
	{
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}
}
