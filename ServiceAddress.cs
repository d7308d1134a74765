using System.Configuration;

/// <summary>
/// Where the web services the tools read (stock quotes, weather, traffic pages, the support mail
/// server) are asked: the host (or host:port) of appSettings key ServiceHost, this machine when the
/// key is missing, in place of the host the code names; an empty value keeps the code's hosts.
/// </summary>
internal static class ServiceAddress
{
	internal static string Host = ConfigurationManager.AppSettings["ServiceHost"] ?? "127.0.0.1";

	/// <summary>The address with its host replaced: "http://quotes.example/q?s=X" becomes "http://127.0.0.1/q?s=X".</summary>
	internal static string Resolve(string address)
	{
		if (Host.Length == 0)
			return address;
		int start = address.IndexOf("://") < 0 ? 0 : address.IndexOf("://") + 3;
		int end = address.IndexOfAny(new char[] { '/', '?' }, start);
		return address.Substring(0, start) + Host + (end < 0 ? "" : address.Substring(end));
	}
}
