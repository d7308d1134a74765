using System;

/// <summary>
/// Compares two texts by their edit distance (the characters inserted, removed or changed to turn
/// one into the other), counted against the longer text.
/// </summary>
internal class TextSimilarity
{
	/// <summary>
	/// True when the texts differ in less than the given share of the longer one's characters: at
	/// 0.3, "Total 1200" and "Total 1250" are similar, "" and any text are not.
	/// </summary>
	internal bool AreSimilar(string first, string second, double threshold)
	{
		int longer = Math.Max(first.Length, second.Length);
		if (longer == 0)
			return true;
		int[] previous = new int[second.Length + 1];
		int[] current = new int[second.Length + 1];
		for (int j = 0; j <= second.Length; j++)
			previous[j] = j;
		for (int i = 1; i <= first.Length; i++)
		{
			current[0] = i;
			for (int j = 1; j <= second.Length; j++)
				current[j] = Math.Min(Math.Min(current[j - 1], previous[j]) + 1, previous[j - 1] + (first[i - 1] == second[j - 1] ? 0 : 1));
			int[] swap = previous;
			previous = current;
			current = swap;
		}
		return previous[second.Length] < threshold * longer;
	}
}
