namespace BRALERIX
{
	/// <summary>
	/// The prepositions of a contact question ("the mobile number for ..."). Each name, in lower case, is a
	/// word of the grammar; its value is the word's semantic value, starting at 1 without gaps.
	/// </summary>
	internal enum ContactPart
	{
		For = 1,
		Of = 2
	}
}
