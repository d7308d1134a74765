using System;
using System.Globalization;

/// <summary>
/// This machine's profile: a hash of each of a few machine traits, joined with '-'. Two profiles
/// are compared part by part, so a profile tolerates a few changed traits.
/// </summary>
internal class ClockSource
{
	internal string[] Parts;

	public ClockSource()
	{
		string[] traits = new string[] { Environment.MachineName, Environment.UserDomainName, Environment.OSVersion.Platform.ToString(), Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture), Environment.SystemDirectory };
		Parts = new string[traits.Length];
		for (int index = 0; index < traits.Length; index++)
		{
			Parts[index] = LicenseLimit.ComputeHash(traits[index]).ToString("X8", CultureInfo.InvariantCulture);
		}
	}

	public static ClockSource GetCurrent()
	{
		return new ClockSource();
	}

	public string GetMachineId()
	{
		return string.Join("-", Parts);
	}

	/// <summary>
	/// The profile that stored profiles are compared with.
	/// </summary>
	public string GetEarliestDate()
	{
		return GetMachineId();
	}

	/// <summary>
	/// The profile for a licence of the given version, the text an activation key signs.
	/// </summary>
	public string Stamp(Version version)
	{
		return version.ToString(2) + "-" + GetMachineId();
	}

	/// <summary>
	/// How many parts of two profiles differ; parts missing from either count as differing.
	/// </summary>
	public static int GetDayDifference(string profile, string current)
	{
		string[] left = profile.Split('-');
		string[] right = current.Split('-');
		int differences = Math.Abs(left.Length - right.Length);
		for (int index = 0; index < Math.Min(left.Length, right.Length); index++)
		{
			if (left[index] != right[index])
			{
				differences++;
			}
		}
		return differences;
	}
}
