namespace BRALERIX
{
	/// <summary>Which of a contact's numbers is dialled; SIPPhoneForm maps each to its contact-field code.</summary>
	internal enum NumberType
	{
		Unknown,
		Assistant,
		Car,
		Cell,
		Home,
		Work,
		Other,
		Main,
		Pager
	}
}
