using System;
using System.Collections;
using System.ComponentModel;
using System.IO;

/// <summary>
/// Licence provider of the program's windows: it reads the licence files in the program's folder
/// and in the folders the settings name, and grants the first licence that verifies and
/// validates. A licence that fails may name a new file or a parent licence to try instead.
/// </summary>
internal class LicenseKey : LicenseProvider
{
	public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
	{
		string message = null;
		foreach (string path in FindLicenseFiles())
		{
			ProtectedLicense license = ValidateFile(path, context, type, instance, allowExceptions, ref message);
			if (license != null)
			{
				return license;
			}
		}
		if (allowExceptions)
		{
			throw new LicenseException(type, instance, message ?? "No licence file was found for " + type.FullName + ".");
		}
		return null;
	}

	internal static ArrayList FindLicenseFiles()
	{
		ArrayList folders = new ArrayList();
		folders.Add(AppDomain.CurrentDomain.BaseDirectory);
		folders.Add(ProtectedLicense.GetLicenseDirectory());
		folders.AddRange(ProtectedLicense.GetSearchPaths());
		folders.Add(ProtectedLicense.GetProgramDataPath());
		ArrayList files = new ArrayList();
		foreach (string folder in folders)
		{
			if (Directory.Exists(folder))
			{
				files.AddRange(Directory.GetFiles(folder, "*.lic"));
			}
		}
		return files;
	}

	internal static ProtectedLicense ValidateFile(string path, LicenseContext context, Type type, object instance, bool allowExceptions, ref string message)
	{
		FileDownloader file;
		try
		{
			file = new FileDownloader(path);
		}
		catch (Exception ex)
		{
			message = ErrorFormatter.Format(ex);
			return null;
		}
		foreach (ProtectedLicense license in file)
		{
			ProtectedLicense granted = Grant(license, context, type, instance, allowExceptions, ref message);
			if (granted != null)
			{
				return granted;
			}
		}
		return null;
	}

	internal static ProtectedLicense Grant(ProtectedLicense license, LicenseContext context, Type type, object instance, bool allowExceptions, ref string message)
	{
		if (!license.GetSerialRecord().VerifyLicense(license))
		{
			license.AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓒᓐᓗᓊᓝᓞᓛᓎ")));
		}
		else if (license.ValidateLicense(context, type, instance, allowExceptions))
		{
			license.SetLicenseChecked(true);
			license.MarkReadOnly();
			license.GetLicenseList().GrantAll(context, type, instance);
			return license.CloneLicense();
		}
		else if (license.GetParentLicense() != null)
		{
			return Grant(license.GetParentLicense(), context, type, instance, allowExceptions, ref message);
		}
		else if (license.GetLicensePath() != null)
		{
			return ValidateFile(license.GetLicensePath(), context, type, instance, allowExceptions, ref message);
		}
		message = license.GetValidationMessage();
		return null;
	}

	/// <summary>
	/// Saves a licence whose settings changed back into its file.
	/// </summary>
	public static void Store(ProtectedLicense license)
	{
		if (license.GetLicenseStorage() != null)
		{
			license.GetLicenseStorage().Save(true);
		}
	}
}
