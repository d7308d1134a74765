using System;

/// <summary>
/// Licence error whose message is a resource key, translated and formatted with its arguments.
/// </summary>
[Serializable]
internal class LicenseException : System.ComponentModel.LicenseException
{
	public LicenseException(string key) : base(null, null, LocalizationManager.Instance.TranslateText(key))
	{
	}

	public LicenseException(string key, params object[] args) : base(null, null, LocalizationManager.Instance.FormatString(key, args))
	{
	}

	public LicenseException(string key, Exception inner, params object[] args) : base(null, null, LocalizationManager.Instance.FormatString(key, args), inner)
	{
	}

	public LicenseException(Type type, object instance, string message) : base(type, instance, message)
	{
	}
}
