/*
 * Checks this user's license state in the registry and keeps a stored license file and a
 * colon-joined key/account setting in step with a licensing web service reached through
 * licenseServer. SaveLicenseSettings copies a license's private settings into the registry, then
 * runs CleanLicenseData and RefreshLicenseStatus and merges their reports into its result.
 * LicenseKey and ServiceAccount are the two halves of one stored setting, so each setter rereads
 * the other half before writing. RefreshLicenseStatus sets the shared FormMainBRALERIX.IsAutoStart
 * flag, which SaveLicenseSettings reads right after calling it. Server calls retry up to six times
 * while the reply is empty.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
internal partial class BralerixLicenseClient
{
	/// <summary>
	/// Web service proxy used for every server call in this class; the constructor gives it a 5000
	/// ms timeout.
	/// </summary>
	internal BRALERIX.ZalberaLicensing.ZalberaLicensingServer licenseServer;
	/// <summary>
	/// Set once the scheduled check has fetched in its target minute, and cleared on any call
	/// outside the target hour, so at most one fetch happens per pass through that hour.
	/// </summary>
	internal bool validationDone = false;
	/// <summary>
	/// Starts true and is updated only by FetchLicenseFromServer. It is true when a non-empty reply
	/// arrived within the first five attempts.
	/// </summary>
	internal bool serverReachable = true;
	internal BralerixLicenseClient()
	{
		licenseServer = new BRALERIX.ZalberaLicensing.ZalberaLicensingServer();
		// Timeout is in milliseconds, so a retry loop whose six calls all time out blocks the
		// calling thread for about 30 seconds.
		licenseServer.Timeout = 5000;
	}
	/// <summary>
	/// Collects problem texts into one string, where empty means no problem, and derives
	/// IsAutoStart from it. Both catches append rather than rethrow, so the final branch always
	/// runs and always sets the flag.
	/// </summary>
	internal string RefreshLicenseStatus(bool isConnected)
	{
		BRALERIX.FormMainBRALERIX.IsAutoStart = false;
		string problems = StringDecoder.DecodeText("");
		try
		{
			// CreateSubKey opens the subkey, or creates it if it is absent.
			RegistryKey key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"));
			try
			{
				// When this returns true, a problem is recorded and the key half of the stored
				// setting is set to a marker that RemoveLicenseSettings later keeps.
				if (SkypeController.GetCurrentUserHandle())
				{
					problems += StringDecoder.DecodeText("ᒉᒼᓔᓢᓙᓎᒉᒪᓌᓝᓒᓟᓎ");
					LicenseKey = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎ");
				}
				else
				{
					key.SetValue(StringDecoder.DecodeText("ᒾᓜᓎᒼᒲᒹ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
					// key now refers to a second subkey, and that key is the one the finally block
					// closes.
					key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
					// By operator precedence this reads (short UserNameText and a missing or short
					// password value) or any of four other values being too short. Example:
					// UserNameText "ab" with no password value adds the problem, while "abcd" with
					// a short password adds nothing from the first part. If one of the four later
					// values is absent, ToString throws, and the catch below adds the same
					// problem.
					if (BRALERIX.FormMainBRALERIX.UserNameText.Length < 3 && (key.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ")) == null || key.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ")).ToString().Length < 6) || (key.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ")).ToString().Length < 6 || key.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ")).ToString().Length < 6 || key.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ")).ToString().Length < 3 || key.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")).ToString().Length < 7))
					{
						problems += StringDecoder.DecodeText("ᒉᒷᓎᓎᓍᒉᓙᓛᓘᓡᓢ");
					}
				}
			}
			catch
			{
				problems += StringDecoder.DecodeText("ᒉᒷᓎᓎᓍᒉᓙᓛᓘᓡᓢ");
			}
			finally
			{
				if (key != null)
				{
					key.Close();
				}
			}
			if (!isConnected)
			{
				problems += StringDecoder.DecodeText("ᒉᒲᓗᓟᓊᓕᓒᓍᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᓕᓒᓌᓎᓗᓜᓎ");
			}
		}
		catch (Exception error)
		{
			// An exception from the outer block, such as CreateSubKey failing, is appended with
			// its message.
			problems = problems + StringDecoder.DecodeText("ᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᓌᓊᓞᓐᓑᓝᒉ") + error.Message;
		}
		// With no problems the result is a fixed success text. Otherwise a fixed prefix is placed
		// before the collected problems.
		if (problems == StringDecoder.DecodeText(""))
		{
			BRALERIX.FormMainBRALERIX.IsAutoStart = true;
			problems = StringDecoder.DecodeText("ᒾᓜᓎᒼᒲᒹᒻᓎᓜᓞᓕᓝᒉᒹᓛᓘᓡᓢᒉᒸᒴ");
		}
		else
		{
			BRALERIX.FormMainBRALERIX.IsAutoStart = false;
			problems = StringDecoder.DecodeText("ᒾᓜᓎᒼᒲᒹᒻᓎᓜᓞᓕᓝ") + problems;
		}
		return problems;
	}
	/// <summary>
	/// The key half is the text before the first ':' in the stored setting, trimmed. If the split
	/// throws, for example because the stored value is null, the empty default is returned.
	/// </summary>
	internal static string LicenseKey
	{
		get
		{
			string stored = (string) AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ"), 0);
			stored = AppResources.euw(stored, true);
			string part = StringDecoder.DecodeText("");
			try
			{
				part = stored.Split(':')[0].Trim();
			}
			catch
			{
			}
			return part;
		}
		// Reads the current account half first so that writing a new key keeps it. Example: stored
		// "K1:acct" set to "K2" writes "K2", the separator, then "acct". With no ':' present,
		// index 1 throws and the account half becomes empty.
		set
		{
			string stored = (string) AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ"), 0);
			stored = AppResources.euw(stored, true);
			string other = StringDecoder.DecodeText("");
			try
			{
				other = stored.Split(':')[1].Trim();
			}
			catch
			{
			}
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ"), (object) AppResources.EncodeValue(value + StringDecoder.DecodeText("ᒉᒣᒉ") + other, true));
		}
	}
	/// <summary>
	/// The account half is the text after the first ':' and before any second one. It is empty when
	/// there is no ':', which makes HasPhone false.
	/// </summary>
	internal static string ServiceAccount
	{
		get
		{
			string stored = (string) AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ"), 0);
			stored = AppResources.euw(stored, true);
			string part = StringDecoder.DecodeText("");
			try
			{
				part = stored.Split(':')[1].Trim();
			}
			catch
			{
			}
			return part;
		}
		// Mirror of the LicenseKey setter: keeps the key half and replaces the account half.
		set
		{
			string stored = (string) AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ"), 0);
			stored = AppResources.euw(stored, true);
			string other = StringDecoder.DecodeText("");
			try
			{
				other = stored.Split(':')[0].Trim();
			}
			catch
			{
			}
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ"), (object) AppResources.EncodeValue(other + StringDecoder.DecodeText("ᒉᒣᒉ") + value, true));
		}
	}
	/// <summary>
	/// Must be called repeatedly. It derives a target hour, minute and second from the first three
	/// characters of UserName, or from a fixed default when the name has 2 characters or fewer, and
	/// fetches once when a call lands in the target minute after the target second.
	/// </summary>
	internal void RunScheduledCheck(ProtectedLicense license)
	{
		string seed = StringDecoder.DecodeText("ᓃᓃᓃ");
		if (BRALERIX.FormMainBRALERIX.UserName.Length > 2)
		{
			seed = BRALERIX.FormMainBRALERIX.UserName;
		}
		// The character code becomes the hour: above 64 it is reduced by 64, and it is capped at
		// 23. Example: 'C' (67) gives 3, while 'a' (97) gives 33, which is capped to 23.
		int hour = Convert.ToInt32(seed[0]);
		if (hour > 64)
		{
			hour -= 64;
		}
		if (hour > 23)
		{
			hour = 23;
		}
		if (DateTime.Now.Hour != hour)
		{
			validationDone = false;
			return;
		}
		int minute;
		int second;
		if (!validationDone)
		{
			// Half the code of the second character, capped at 58. Example: 'd' (100) gives minute
			// 50. The minus-64 step only matters for codes of 130 and above.
			minute = Convert.ToInt32(seed[1]) / 2;
			if (minute > 64)
			{
				minute -= 64;
			}
			if (minute > 58)
			{
				minute = 58;
			}
			if (DateTime.Now.Minute == minute)
			{
				// Half the code of the third character, capped at 45. The fetch fires on the first
				// call in the target minute whose current second is greater than this value.
				second = Convert.ToInt32(seed[2]) / 2;
				if (second > 64)
				{
					second -= 64;
				}
				if (second > 45)
				{
					second = 45;
				}
				if (DateTime.Now.Second > second)
				{
					if (!validationDone)
					{
						this.FetchLicenseFromServer(ref license, StringDecoder.DecodeText("ᒛᒝᒖᒱᓘᓞᓛᒉᒬᓑᓎᓌᓔ"), true);
					}
					validationDone = true;
				}
			}
		}
	}
	/// <summary>
	/// Sets a shared setting on the license to the usage text, then requests the license from the
	/// server. When updateCache is set, the license has no provider license, and the reply is
	/// longer than 30 characters, the reply replaces the caller's license through the ref parameter
	/// and is written into storage.
	/// </summary>
	internal void FetchLicenseFromServer(ref ProtectedLicense license, string usage, bool updateCache)
	{
		// Nothing past this point runs unless FormMainBRALERIX.IsDebugMode is true.
		if (!BRALERIX.FormMainBRALERIX.IsDebugMode)
		{
			Logger.Log(StringDecoder.DecodeText("ᒷᓘᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓝᓘᒉᓐᓎᓝᒉᒹᒪᒵᒉᒮᓍᓒᓝᓒᓘᓗᒉᓊᓗᓍᒉᒼᓎᓛᓟᓒᓌᓎᒗ"));
			return;
		}
		string response = StringDecoder.DecodeText("");
		int attempt = 0;
		license.GetSharedSettings()[StringDecoder.DecodeText("ᒮᓗᓝᓛᓢᒻᓎᓊᓜᓘᓗ")] = usage;
		// Retries while the reply is empty, whether an exception was thrown or the server returned
		// an empty string. Each exception is logged.
		for (; response == StringDecoder.DecodeText("") && attempt < 6; attempt++)
		{
			try
			{
				response = licenseServer.GetBRALERIXEditionAndService(license.SerializeToXml(), ClockSource.GetCurrent().GetMachineId(), StringDecoder.DecodeText("ᒹᒪᒵᒗᓕᓜᓔ"));
			}
			catch (Exception error)
			{
				Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒮᓍᓒᓝᓒᓘᓗᒪᓗᓍᒼᓎᓛᓟᓒᓌᓎᒉᒻᓎᓝᓛᓒᓎᓟᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.ToString());
			}
		}
		serverReachable = attempt < 6;
		if (updateCache && !license.HasProviderLicense() && response.Length > 30)
		{
			license = ProtectedLicense.LoadFromString(response);
			try
			{
				// Finds the stored license with the same serial number and replaces it. Save still
				// runs when no serial matches, and any failure here is only logged.
				FileDownloader storage = (LicenseManager.Validate(typeof(BRALERIX.FormMainBRALERIX), this) as ProtectedLicense).GetLicenseStorage();
				if (storage != null)
				{
					for (int index = 0; index < storage.Count; index++)
					{
						if (storage.GetLicenseAt(index).GetSerialNumber() == license.GetSerialNumber())
						{
							storage.g(index, license);
							break;
						}
					}
					storage.Save(true);
				}
			}
			catch (Exception error)
			{
				Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒮᓍᓒᓝᓒᓘᓗᒪᓗᓍᒼᓎᓛᓟᓒᓌᓎᒉᒼᓊᓟᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.ToString());
			}
		}
	}
	/// <summary>
	/// For each of eight private settings, named prefix plus a fixed suffix, the value is written
	/// to the registry, or an empty string when it is missing so that stale values are overwritten.
	/// Failures land in the result text, and both keys are closed in the finally block.
	/// </summary>
	internal string SaveLicenseSettings(ProtectedLicense license, string prefix)
	{
		string result = StringDecoder.DecodeText("");
		RegistryKey sipKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
		RegistryKey setupKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"));
		try
		{
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")]);
			}
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ")]);
			}
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒪᓞᓝᓑᒷᓊᓖᓎ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒪᓞᓝᓑᓘᓛᓒᓣᓊᓝᓒᓘᓗᒾᓜᓎᓛᓗᓊᓖᓎ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒪᓞᓝᓑᓘᓛᓒᓣᓊᓝᓒᓘᓗᒾᓜᓎᓛᓗᓊᓖᓎ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒪᓞᓝᓑᒷᓊᓖᓎ")]);
			}
			// The password setting goes into FormMainBRALERIX.UserNameText, not the registry, and
			// the stored password value is deleted below.
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒹᓊᓜᓜᓠᓘᓛᓍ")] == null)
			{
				BRALERIX.FormMainBRALERIX.UserNameText = StringDecoder.DecodeText("");
			}
			else
			{
				BRALERIX.FormMainBRALERIX.UserNameText = license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒹᓊᓜᓜᓠᓘᓛᓍ")];
			}
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒹᓛᓘᓡᓢᒭᓘᓖᓊᓒᓗ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒹᓛᓘᓡᓢᒭᓘᓖᓊᓒᓗ")]);
			}
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ")]);
			}
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒸᓞᓝᓋᓘᓞᓗᓍᒹᓛᓘᓡᓢ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒸᓞᓝᓋᓘᓞᓗᓍᒹᓛᓘᓡᓢ")]);
			}
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒱᓘᓜᓝᓜᒸᓋᒹᓛᓘᓡᓢ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓑᓘᓜᓝᓜᒣᒸᓞᓝᒫᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓑᓘᓜᓝᓜᒣᒸᓞᓝᒫᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒱᓘᓜᓝᓜᒸᓋᒹᓛᓘᓡᓢ")]);
			}
			if (license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓏᓎᓛᒶᓘᓍᓎ")] == null)
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒶᓘᓍᓎ"), StringDecoder.DecodeText(""));
			}
			else
			{
				sipKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒶᓘᓍᓎ"), license.GetPrivateSettings()[prefix + StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓏᓎᓛᒶᓘᓍᓎ")]);
			}
			if (sipKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ")) != null)
			{
				sipKey.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ"), false);
			}
			setupKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒼᒲᒹᒼᓎᓛᓟᓒᓌᓎᓜ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
			setupKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
			// The key half is set to a marker and the account half to prefix. The account setter
			// runs second, so it keeps the marker it reads back.
			LicenseKey = StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝ");
			ServiceAccount = prefix;
		}
		catch (Exception error)
		{
			result = StringDecoder.DecodeText("ᒉᒻᓎᓐᓒᓜᓝᓛᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.Message;
		}
		finally
		{
			sipKey.Close();
			setupKey.Close();
		}
		Win32Native native = new Win32Native();
		if (native != null)
		{
			native.MeasureSettingsBroadcast();
		}
		// CleanLicenseData puts a fixed header before its report, and the header is stripped here
		// so only the entries are merged.
		string cacheReport = CleanLicenseData(license);
		result += cacheReport.Replace(StringDecoder.DecodeText("ᒬᓕᓎᓊᓗᒪᓗᓍᒼᓊᓟᓎ"), StringDecoder.DecodeText(""));
		// Passing true means the not-connected problem is never added. IsAutoStart, read next, is
		// the flag this call has just set.
		string status = this.RefreshLicenseStatus(true);
		if (BRALERIX.FormMainBRALERIX.IsAutoStart)
		{
			BRALERIX.FormMainBRALERIX.DisplayOnly = false;
		}
		// The status is appended after a separator unless it equals one fixed text.
		if (status != StringDecoder.DecodeText("ᒹᓊᓜᓜᓎᓍᒾᓜᓎᒼᒲᒹᒉᒪᓕᓕᒉᒽᓎᓜᓝᓜᒉᒼᓞᓌᓌᓎᓎᓍᓎᓍ"))
		{
			result = result + StringDecoder.DecodeText("ᒕᒉ") + status;
		}
		return result;
	}
	/// <summary>
	/// Strips four shared settings from the license, then updates slot 0 of the license file at
	/// SharedStringA plus a fixed name and saves it. Returns a fixed header followed by the report.
	/// </summary>
	internal string CleanLicenseData(ProtectedLicense license)
	{
		string report = StringDecoder.DecodeText("");
		FileDownloader storage = new FileDownloader(BRALERIX.FormMainBRALERIX.SharedStringA + StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒗᓕᓒᓌ"));
		try
		{
			if (license.GetSharedSettings()[StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ")] != null)
			{
				license.GetSharedSettings().Remove(StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ"));
			}
			if (license.GetSharedSettings()[StringDecoder.DecodeText("ᒹᒪᒵᒼᓎᓛᒷᓞᓖ")] != null)
			{
				license.GetSharedSettings().Remove(StringDecoder.DecodeText("ᒹᒪᒵᒼᓎᓛᒷᓞᓖ"));
			}
			if (license.GetSharedSettings()[StringDecoder.DecodeText("ᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ")] != null)
			{
				license.GetSharedSettings().Remove(StringDecoder.DecodeText("ᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ"));
			}
			if (license.GetSharedSettings()[StringDecoder.DecodeText("ᒮᓖᓊᓒᓕᒪᓍᓍᓛᓎᓜᓜ")] != null)
			{
				license.GetSharedSettings().Remove(StringDecoder.DecodeText("ᒮᓖᓊᓒᓕᒪᓍᓍᓛᓎᓜᓜ"));
			}
			report += StringDecoder.DecodeText("ᒉᒶᓎᓝᓊ");
		}
		catch (Exception error)
		{
			report = report + StringDecoder.DecodeText("ᒉᒶᓎᓝᓊᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.Message;
		}
		try
		{
			// With at most four private settings and one private setting differing from a fixed
			// text, the local license is stored as is, without contacting the server. In every
			// other case the server's cleaned copy is stored, and only if a non-empty reply
			// arrives.
			if (license.GetPrivateSettings().Count <= 4 && license.GetPrivateSettings()[StringDecoder.DecodeText("ᒽᓛᓒᓊᓕᒽᓒᓖᓎᒵᓎᓏᓝ")] != StringDecoder.DecodeText("ᒙ"))
			{
				storage.g(0, license);
			}
			else
			{
				string response = StringDecoder.DecodeText("");
				for (int attempt = 0; response == StringDecoder.DecodeText("") && attempt < 6; attempt++)
				{
					try
					{
						response = licenseServer.CleanBRALERIXConnectLicense(license.SerializeToXml(), ClockSource.GetCurrent().GetMachineId(), StringDecoder.DecodeText("ᒹᒪᒵᒗᓕᓜᓔ"));
					}
					catch (Exception error)
					{
						report = report + StringDecoder.DecodeText("ᒉᒬᓕᓎᓊᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.Message;
					}
				}
				if (response != StringDecoder.DecodeText(""))
				{
					storage.g(0, ProtectedLicense.LoadFromString(response));
					report += StringDecoder.DecodeText("ᒉᒿᓊᓕᓞᓎᓜ");
				}
			}
			storage.Save(true);
		}
		catch (Exception error)
		{
			// Replaces the report rather than appending to it, so entries added above are dropped.
			report = StringDecoder.DecodeText("ᒉᒿᓊᓕᓞᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.Message;
		}
		return StringDecoder.DecodeText("ᒬᓕᓎᓊᓗᒪᓗᓍᒼᓊᓟᓎ") + report;
	}
	/// <summary>
	/// Deletes the eight values SaveLicenseSettings writes plus the password value. Passing false
	/// makes a missing value a no-op rather than an exception.
	/// </summary>
	internal string RemoveLicenseSettings()
	{
		string report = StringDecoder.DecodeText("");
		RegistryKey key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
		try
		{
			try
			{
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒪᓞᓝᓑᓘᓛᓒᓣᓊᓝᓒᓘᓗᒾᓜᓎᓛᓗᓊᓖᓎ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓑᓘᓜᓝᓜᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), false);
				key.DeleteValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒶᓘᓍᓎ"), false);
				report += StringDecoder.DecodeText("ᒉᓌᓕᓎᓊᓗᓎᓍᒉᒸᒴ");
			}
			catch (Exception error)
			{
				report = report + StringDecoder.DecodeText("ᒉᓛᓎᓐᓒᓜᓝᓛᓢᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉ") + error.Message;
			}
		}
		finally
		{
			key.Close();
		}
		// Resets the key half to another marker unless it holds the marker set in
		// RefreshLicenseStatus, so that state survives removal.
		if (LicenseKey != StringDecoder.DecodeText("ᒼᓔᓢᓙᓎ"))
		{
			LicenseKey = StringDecoder.DecodeText("ᒷᓘᓗᓎ");
		}
		return StringDecoder.DecodeText("ᒼᒲᒹᒉᒻᓎᓐᓒᓜᓝᓛᓢ") + report;
	}
	/// <summary>
	/// A phone needs the Connect account set up.
	/// </summary>
	internal bool HasPhone
	{
		get { return ServiceAccount.Length > 0; }
	}
	/// <summary>
	/// The licence's product, with its serial number and expiry when asked for.
	/// </summary>
	internal string BuildLicenseMessage(bool withSerial, bool withExpiry, ref BRALERIX.FormMainBRALERIX.ConnectTrialStatus trialStatus, ProtectedLicense license)
	{
		string message = license.GetProductTitle();
		if (withSerial)
		{
			message += " " + license.GetSerialNumber();
		}
		if (withExpiry)
		{
			// The DateTime returned by ExceptionMessages is formatted as a short date in the
			// current culture.
			message += " " + license.ExceptionMessages().ToShortDateString();
		}
		return message;
	}
	internal string GetMessageForLicenseState(ref BRALERIX.FormMainBRALERIX.ConnectTrialStatus trialStatus, string serialNumber, Form owner)
	{
		// Converting the enum to a string gives its member name, so the result is the serial
		// number, a colon and a space, then that name.
		return serialNumber + ": " + trialStatus;
	}
	/// <summary>
	/// Charges pending call seconds to the license's trial-used counter, asks the server to
	/// decrement the trial, rereads the seconds left from slot 0 of the license file, and formats a
	/// status text. Skips all of this except the formatting when secondsLeft is already 0 or below.
	/// </summary>
	internal string UseTrialCredit(ref BRALERIX.FormMainBRALERIX.ConnectTrialStatus trialStatus, ref string statusText, ref int usedSeconds, ref int pendingSeconds, ref int secondsLeft)
	{
		string report = StringDecoder.DecodeText("");
		try
		{
			FileDownloader storage = new FileDownloader(BRALERIX.FormMainBRALERIX.SharedStringA + StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒗᓕᓒᓌ"));
			ProtectedLicense license = LicenseManager.Validate(typeof(BRALERIX.SIPPhoneForm), this) as ProtectedLicense;
			string storedUsage;
			if (secondsLeft > 0)
			{
				try
				{
					storedUsage = license.GetSharedSettings()[StringDecoder.DecodeText("ᒽᓛᓒᓊᓕᒽᓒᓖᓎᒾᓜᓎᓍ")];
					if (storedUsage != null)
					{
						// Example: a stored value of "120" with 30 pending seconds gives 150 used
						// and 0 pending. If the parse throws, both stay unchanged.
						usedSeconds = int.Parse(storedUsage) + pendingSeconds;
					}
					else
					{
						usedSeconds = pendingSeconds;
					}
					// The new count is set only on this in-memory license. It reaches the file
					// only through the server's reply below.
					license.GetSharedSettings()[StringDecoder.DecodeText("ᒽᓛᓒᓊᓕᒽᓒᓖᓎᒾᓜᓎᓍ")] = usedSeconds.ToString();
					pendingSeconds = 0;
				}
				catch (Exception error)
				{
					report = report + StringDecoder.DecodeText("ᒉᓛᓎᓌᓘᓛᓍᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉ") + error.Message;
				}
				string response = StringDecoder.DecodeText("");
				for (int attempt = 0; response == StringDecoder.DecodeText("") && attempt < 6; attempt++)
				{
					try
					{
						response = licenseServer.DecrementBRALERIXConnectTrial(license.SerializeToXml(), ClockSource.GetCurrent().GetMachineId(), StringDecoder.DecodeText("ᒹᒪᒵᒗᓕᓜᓔ"));
					}
					catch (Exception error)
					{
						report = report + StringDecoder.DecodeText("ᒉᓍᓎᓌᓛᓎᓖᓎᓗᓝᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉ") + error.Message;
					}
				}
				if (response != StringDecoder.DecodeText(""))
				{
					storage.g(0, ProtectedLicense.LoadFromString(response));
					storage.Save(true);
				}
				// Read from slot 0 even when no reply arrived, in which case it holds the value
				// already in the file. A null or non-numeric value throws into the outer catch.
				secondsLeft = int.Parse(storage.GetLicenseAt(0).GetPrivateSettings()[StringDecoder.DecodeText("ᒽᓛᓒᓊᓕᒽᓒᓖᓎᒵᓎᓏᓝ")]);
			}
			// Above 99 the time is shown in whole minutes by integer division, so 150 shows 2.
			// Otherwise it is shown in seconds, so 99 shows 99.
			if (secondsLeft > 99)
			{
				statusText = StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᒽᓛᓒᓊᓕᒉᒑᒉ") + (secondsLeft / 60) + StringDecoder.DecodeText("ᒉᓖᓒᓗᒉᒒᒣ");
			}
			else
			{
				statusText = StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᒽᓛᓒᓊᓕᒉᒑᒉ") + secondsLeft + StringDecoder.DecodeText("ᒉᓜᓎᓌᒉᒒᒣ");
			}
			report = report + StringDecoder.DecodeText("ᒉᒾᓜᓎᓍᒦᒉ") + usedSeconds + StringDecoder.DecodeText("ᒉᓜᓎᓌᓜᒉᒵᓎᓏᓝᒦᒉ") + secondsLeft;
		}
		catch (Exception error)
		{
			report = report + StringDecoder.DecodeText("ᒉᓙᓛᓘᓋᓕᓎᓖᒉᓘᓙᓎᓗᓒᓗᓐᒘᓟᓊᓕᓒᓍᓊᓝᓒᓗᓐ") + error.Message;
		}
		return StringDecoder.DecodeText("ᒪᓍᓓᓞᓜᓝᒹᓑᓘᓗᓎᒽᓒᓖᓎᒣ") + report;
	}
}
