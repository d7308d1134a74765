internal class ExpiryLimit : UnheldLimit
{
	public ExpiryLimit() : base(StringDecoder.DecodeText("ᒲᒹ"))
	{
	}
}
