internal class FeatureLimit : UnheldLimit
{
	public FeatureLimit() : base(StringDecoder.DecodeText("ᒿᓎᓛᓜᓒᓘᓗ"))
	{
	}
}
