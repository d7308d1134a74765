using System;
using System.Reflection;

/// <summary>
/// An assembly's own source of limits and serial numbers: the first concrete subclass the
/// assembly declares, if any.
/// </summary>
internal abstract class LimitProvider
{
	public static LimitProvider GetForAssembly(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes())
		{
			if (type.IsSubclassOf(typeof(LimitProvider)) && !type.IsAbstract)
			{
				return Activator.CreateInstance(type) as LimitProvider;
			}
		}
		return null;
	}

	public abstract LicenseLimit GetLimitFromName(string name);

	public virtual bool ProvidesSerialNumber
	{
		get { return false; }
	}

	public virtual string GetSerialNumber(ProtectedLicense license)
	{
		return null;
	}
}
