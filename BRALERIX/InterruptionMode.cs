namespace BRALERIX
{
	/// <summary>
	/// How readily speech interrupts the assistant, from any sound to only very clear speech.
	/// </summary>
	internal enum InterruptionMode
	{
		Any,
		VeryLow,
		Low,
		Medium,
		High,
		VeryHigh,
		Strict,
		VeryStrict
	}
}
