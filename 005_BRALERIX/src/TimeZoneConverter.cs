using System;
using System.Globalization;

/// <summary>
/// Time of day and time zones for the spoken texts: the current time with its zone, and the dates
/// of news feeds (RFC 822, as in "Tue, 10 Jun 2003 04:00:00 GMT") turned into local time.
/// </summary>
internal class TimeZoneConverter
{
	internal TimeZone Zone = new CurrentTimeZoneProxy();

	/// <summary>
	/// The question followed by the current time and the zone's name, for a greeting. Any key
	/// other than the greeting's gives an empty text.
	/// </summary>
	internal string ToOffsetText(string question, int key)
	{
		if (key != 615340)
			return "";
		DateTime now = DateTime.Now;
		string zoneName = Zone.IsDaylightSavingTime(now) ? Zone.DaylightName : Zone.StandardName;
		return question + " It is " + now.ToShortTimeString() + ", " + zoneName + ".  ";
	}

	/// <summary>
	/// An RFC 822 date in local time. The day name is optional; a missing zone counts as GMT.
	/// </summary>
	internal DateTime ParseRfcDate(string text)
	{
		string value = text.Trim();
		int comma = value.IndexOf(',');
		if (comma >= 0)
			value = value.Substring(comma + 1).Trim();
		string[] parts = value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string[] formats = new string[] { "d MMM yyyy H:mm:ss", "d MMM yyyy H:mm", "d MMM yy H:mm:ss", "d MMM yy H:mm" };
		DateTime stamp = DateTime.ParseExact(parts[0] + " " + parts[1] + " " + parts[2] + " " + parts[3], formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
		TimeSpan offset = parts.Length > 4 ? ZoneOffset(parts[4]) : TimeSpan.Zero;
		return Zone.ToLocalTime(DateTime.SpecifyKind(stamp - offset, DateTimeKind.Utc));
	}

	/// <summary>The offset from GMT of a zone written as +hhmm, -hhmm or a US zone name.</summary>
	internal TimeSpan ZoneOffset(string zone)
	{
		if (zone.Length == 5 && (zone[0] == '+' || zone[0] == '-'))
		{
			TimeSpan offset = new TimeSpan(int.Parse(zone.Substring(1, 2)), int.Parse(zone.Substring(3, 2)), 0);
			return zone[0] == '-' ? offset.Negate() : offset;
		}
		switch (zone.ToUpper())
		{
		case "EST": return TimeSpan.FromHours(-5);
		case "EDT": return TimeSpan.FromHours(-4);
		case "CST": return TimeSpan.FromHours(-6);
		case "CDT": return TimeSpan.FromHours(-5);
		case "MST": return TimeSpan.FromHours(-7);
		case "MDT": return TimeSpan.FromHours(-6);
		case "PST": return TimeSpan.FromHours(-8);
		case "PDT": return TimeSpan.FromHours(-7);
		default: return TimeSpan.Zero;
		}
	}
}
