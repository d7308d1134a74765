internal class UsageLimit : UnheldLimit
{
	public UsageLimit() : base(StringDecoder.DecodeText("ᒫᓛᓊᓗᓍᓎᓍ"))
	{
	}
}
