using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// The registration details the licensing windows fill from and save to the registry.
/// </summary>
internal partial class BralerixLicenseClient
{
	/// <summary>
	/// Sends the owner name, organization and serial number to the caller's parameters. Values
	/// already saved under the current-user key take priority over the machine-wide registration
	/// values. Missing saved values are created from the machine values on first use.
	/// </summary>
	internal static string FillLicenseParameters(ref NameValueCollection parameters)
	{
		string report = StringDecoder.DecodeText("");
		string firstName = StringDecoder.DecodeText("");
		string middleName = StringDecoder.DecodeText("");
		string lastName = StringDecoder.DecodeText("");
		string organization = StringDecoder.DecodeText("");
		// OpenSubKey returns null when the key is missing. The try block below then reports the
		// failure, and the names stay empty.
		RegistryKey key = Registry.LocalMachine.OpenSubKey(StringDecoder.DecodeText("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᓀᓒᓗᓍᓘᓠᓜᒉᒷᒽᓅᒬᓞᓛᓛᓎᓗᓝᒿᓎᓛᓜᓒᓘᓗ"));
		string owner;
		try
		{
			owner = key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᓎᓍᒸᓠᓗᓎᓛ")).ToString();
			organization = key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᓎᓍᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")).ToString();
			SplitLicenseString(owner, ref firstName, ref middleName, ref lastName);
			report += StringDecoder.DecodeText("ᒉᓠᓒᓗᒸᒴ");
		}
		catch (Exception error)
		{
			report = report + StringDecoder.DecodeText("ᒉᓠᓒᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.Message;
		}
		string storedFirstName = firstName;
		string storedMiddleName = middleName;
		string storedLastName = lastName;
		string storedOrganization = organization;
		string serialNumber = StringDecoder.DecodeText("");
		key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵ"));
		try
		{
			if (key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒯᓒᓛᓜᓝᒷᓊᓖᓎ")) != null)
			{
				storedFirstName = key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒯᓒᓛᓜᓝᒷᓊᓖᓎ")).ToString();
			}
			else
			{
				key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒯᓒᓛᓜᓝᒷᓊᓖᓎ"), firstName);
			}
			if (key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎ")) != null)
			{
				storedMiddleName = key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎ")).ToString();
			}
			else
			{
				key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎ"), middleName);
			}
			if (key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒵᓊᓜᓝᒷᓊᓖᓎ")) != null)
			{
				storedLastName = key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒵᓊᓜᓝᒷᓊᓖᓎ")).ToString();
			}
			else
			{
				key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒵᓊᓜᓝᒷᓊᓖᓎ"), lastName);
			}
			if (key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")) != null)
			{
				storedOrganization = key.GetValue(StringDecoder.DecodeText("ᒻᓎᓐᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")).ToString();
			}
			else
			{
				key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ"), organization);
			}
			if (key.GetValue(StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")) != null)
			{
				serialNumber = key.GetValue(StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")).ToString();
			}
			// Empty values are never set, so any entry the caller already put in parameters is
			// kept.
			if (storedFirstName != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒷᓊᓖᓎ"), storedFirstName);
			}
			else if (firstName != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒷᓊᓖᓎ"), firstName);
			}
			if (storedMiddleName != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎ"), storedMiddleName);
			}
			else if (middleName != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎ"), middleName);
			}
			if (storedLastName != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒵᓊᓜᓝᒷᓊᓖᓎ"), storedLastName);
			}
			else if (lastName != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒵᓊᓜᓝᒷᓊᓖᓎ"), lastName);
			}
			if (storedOrganization != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ"), storedOrganization);
			}
			else if (organization != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ"), organization);
			}
			if (serialNumber != StringDecoder.DecodeText(""))
			{
				parameters.Set(StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ"), serialNumber);
			}
			report += StringDecoder.DecodeText("ᒉᓙᓊᓕᒸᒴ");
		}
		catch (Exception error)
		{
			report = report + StringDecoder.DecodeText("ᒉᓙᓊᓕᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.Message;
		}
		// If CreateSubKey throws above, this line is never reached and the exception goes to the
		// caller.
		key.Close();
		return StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᒉᒾᓜᓎᓛᒉᒿᓊᓕᓞᓎᓜᒉ") + report;
	}
	/// <summary>
	/// Overwrites all four name fields on every call, clearing any field the license leaves empty.
	/// The serial number is written only when it is present.
	/// </summary>
	internal static void SaveLicenseRecord(ProtectedLicense license)
	{
		RegistryKey key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵ"));
		try
		{
			string firstName = StringDecoder.DecodeText("");
			string middleName = StringDecoder.DecodeText("");
			string lastName = StringDecoder.DecodeText("");
			string organization = StringDecoder.DecodeText("");
			if (license.GetDisplayName() != null && license.GetDisplayName().Length > 0)
			{
				SplitLicenseString(license.GetDisplayName(), ref firstName, ref middleName, ref lastName);
			}
			if (license.GetDisplayCompany() != null && license.GetDisplayCompany().Length > 0)
			{
				organization = license.GetDisplayCompany();
			}
			key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒯᓒᓛᓜᓝᒷᓊᓖᓎ"), firstName);
			key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎ"), middleName);
			key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒵᓊᓜᓝᒷᓊᓖᓎ"), lastName);
			key.SetValue(StringDecoder.DecodeText("ᒻᓎᓐᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ"), organization);
			if (license.GetSerialNumber() != null && license.GetSerialNumber().Length > 0)
			{
				key.SetValue(StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ"), license.GetSerialNumber());
			}
			key.SetValue(StringDecoder.DecodeText("ᒿᓎᓛᓜᓒᓘᓗ"), StringDecoder.DecodeText("ᒫᓞᓒᓕᓍᒉ") + Application.ProductVersion.ToString());
		}
		catch (Exception error)
		{
			Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒲᓗᓒᓝᓒᓊᓕᓟᓊᓕᓞᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.ToString());
		}
		key.Close();
	}
	/// <summary>
	/// Splits on the first two separators only: one word goes entirely to firstName, two words give
	/// first and last, and anything after the second separator stays in lastName. A separator at
	/// index 0 counts as "none found", so the whole string becomes firstName. Fields for parts that
	/// are not found keep their incoming values, so callers pass in empty strings.
	/// </summary>
	internal static void SplitLicenseString(string fullName, ref string firstName, ref string middleName, ref string lastName)
	{
		int[] positions = new int[2];
		positions[0] = fullName.IndexOf(StringDecoder.DecodeText("ᒉ"), 0);
		if (positions[0] < 1)
		{
			firstName = fullName;
			return;
		}
		firstName = fullName.Substring(0, positions[0]);
		positions[1] = fullName.IndexOf(StringDecoder.DecodeText("ᒉ"), positions[0] + 1);
		// positions[1] is always at least positions[0] + 1, and positions[0] is at least 1 here,
		// so a second separator gives 2 or more and only -1 takes this branch.
		if (positions[1] < 2)
		{
			lastName = fullName.Substring(positions[0] + 1);
			return;
		}
		middleName = fullName.Substring(positions[0] + 1, positions[1] - positions[0] - 1);
		lastName = fullName.Substring(positions[1] + 1);
	}
}
