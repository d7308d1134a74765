using System.Collections.Specialized;

/// <summary>
/// The licence servers a licence is registered with: the main one and its mirrors.
/// </summary>
internal class EmailLimit : UnheldLimit
{
	internal string ServerUrl = null;
	internal StringCollection MirrorUrls = new StringCollection();

	public EmailLimit() : base(StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒼᓎᓛᓟᓎᓛ"))
	{
	}

	public override bool IsRemote
	{
		get { return true; }
	}
}
