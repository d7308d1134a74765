using System;
using System.Text;

/// <summary>
/// Checks licence signatures, serial numbers and activation keys against the keys of an
/// application. The program holds no key, so every check refuses and nothing is ever signed.
/// </summary>
internal class LicenseEncoder
{
	/// <summary>
	/// The key set of the named application; none is installed with the program.
	/// </summary>
	public static LicenseEncoder Create(string appId, string name)
	{
		return new LicenseEncoder();
	}

	/// <summary>
	/// The vendor's key string parses into no key set here.
	/// </summary>
	public static LicenseEncoder FromKeys(string keys, string ns)
	{
		return null;
	}

	public bool VerifyLicense(ProtectedLicense license)
	{
		return false;
	}

	public bool IsValidSerial(ProtectedLicense license, string serial)
	{
		return false;
	}

	public bool CheckHash(string value, string hash)
	{
		return false;
	}

	public void Activate(ProtectedLicense license)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// The licence as text for a web page to post back.
	/// </summary>
	public static string Encode(ProtectedLicense license)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(license.SerializeToXml()));
	}

	/// <summary>
	/// The request code of a manual activation: this machine's stamp for the licence's version,
	/// which the vendor answers with a key.
	/// </summary>
	public static string EncodeRequest(ProtectedLicense license)
	{
		return ClockSource.GetCurrent().Stamp(license.GetLicenseVersion());
	}
}
