using System;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Times as the program speaks and reads them, in the local time zone.
/// </summary>
internal class TimeZoneConverter
{
	/// <summary>Answers the spoken question of the time: the local time and its offset from UTC, as a sentence.</summary>
	internal string ToOffsetText(string question, int key)
	{
		DateTime now = DateTime.Now;
		TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(now);
		return "It is " + now.ToString("h:mm tt", CultureInfo.InvariantCulture) + ", " + (offset.Ticks < 0 ? "U T C minus " : "U T C plus ") + offset.Duration().ToString("h\\:mm") + ".  ";
	}

	/// <summary>
	/// Reads a date as feeds write it (RFC 822, "Tue, 10 Jun 2003 04:00:00 GMT" or with "+0200" or a
	/// US zone name) as local time.
	/// </summary>
	internal DateTime ParseRfcDate(string text)
	{
		string[,] zones = { { "EDT", "-0400" }, { "EST", "-0500" }, { "CDT", "-0500" }, { "CST", "-0600" }, { "MDT", "-0600" }, { "MST", "-0700" }, { "PDT", "-0700" }, { "PST", "-0800" }, { "GMT", "+0000" }, { "UT", "+0000" }, { "Z", "+0000" } };
		text = text.Trim();
		for (int i = 0; i < zones.GetLength(0); i++)
			text = Regex.Replace(text, "\\s" + zones[i, 0] + "$", " " + zones[i, 1]);
		text = Regex.Replace(text, "([+-]\\d\\d)(\\d\\d)$", "$1:$2");
		return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture).LocalDateTime;
	}
}
