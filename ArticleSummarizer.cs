using System;
using System.Net;
using System.Text.RegularExpressions;

/// <summary>
/// Reads web pages aloud in short: the traffic presets' reports are fetched, their text taken out
/// of the page and cut to a few sentences; names are put in the form they are spoken in.
/// </summary>
internal class ArticleSummarizer
{
	internal int MaxSentences = 3;

	/// <summary>
	/// The report for the named place: the first sentences of the page at url that name it, else
	/// the page's first sentences. Any key other than the traffic readers' gives an empty text.
	/// </summary>
	internal string BuildReport(string name, object url, int key)
	{
		if (key != 9968261)
			return "";
		string page;
		using (WebClient client = new WebClient())
			page = client.DownloadString(url.ToString());
		// Headings, paragraphs, list items and line breaks end a sentence as a full stop does.
		string text = Regex.Replace(page, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		text = Regex.Replace(text, "</?(p|div|h[1-6]|li|tr|br)\\b[^>]*>", "\n", RegexOptions.IgnoreCase);
		text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", " "));
		text = Regex.Replace(text, "[ \\t\\r]+", " ");
		string[] sentences = Regex.Split(text, "(?<=[.!?])\\s+|\\s*\n\\s*");
		string summary = "";
		string place = name.ToLower();
		for (int pass = 0; pass < 2 && summary == ""; pass++)
		{
			int taken = 0;
			foreach (string sentence in sentences)
			{
				if (sentence.Trim() != "" && taken < MaxSentences && (pass == 1 || sentence.ToLower().Contains(place)))
				{
					summary += sentence.Trim() + " ";
					taken++;
				}
			}
		}
		return name + ": " + summary.Trim();
	}

	/// <summary>The text without its numbers.</summary>
	internal string RemoveNumbers(string text)
	{
		return Regex.Replace(Regex.Replace(text, "[0-9]+", " "), "\\s+", " ").Trim();
	}

	/// <summary>
	/// The spoken form of a name: letters and numbers apart, dashes and slashes as spaces.
	/// </summary>
	internal string SpokenName(string name)
	{
		string spoken = Regex.Replace(name, "([A-Za-z])([0-9])", "$1 $2");
		spoken = Regex.Replace(spoken, "([0-9])([A-Za-z])", "$1 $2");
		return Regex.Replace(spoken.Replace('-', ' ').Replace('/', ' '), "\\s+", " ").Trim();
	}
}
