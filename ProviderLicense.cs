using System;

internal class ProviderLicense : UnheldLimit
{
	public ProviderLicense() : base(StringDecoder.DecodeText("ᒽᓛᓒᓊᓕ"))
	{
	}

	/// <summary>
	/// The date sent with the images of this limit: the licence's expiry.
	/// </summary>
	public DateTime m()
	{
		return GetLicense().ExceptionMessages();
	}
}
