/// <summary>
/// What the licensing windows show about a product.
/// </summary>
internal class ProductInfo
{
	internal string ProductName;
	internal string Version;
	internal string PublisherName;
	internal string Contact;
	internal string Website;
	internal string SupportEmail;
	internal string StyleSheet;
	internal string HeaderStyle;
	internal int DialogWidth;
	internal int DialogHeight;
}
