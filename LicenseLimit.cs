/*
 * Provides the shared base for licence limits: each subclass supplies a name, a description,
 * validation and XML load and save, while this base holds the owning ProtectedLicense and offers
 * helpers. CreateLimit maps a short name through a lazily built table to a built-in limit, or
 * otherwise resolves a type name by reflection or through a LimitProvider, and keeps the name it
 * was given. Trial windows come from f. It uses OpenOrCreateRegistryKey to find or create a
 * registry record for a type and licence serial, and stores the start date with ProtectValue.
 * Other static helpers check formats with regular expressions, apply a browser's preferred UI
 * culture, pack IPv4 addresses into numbers, and load images from a URL with a one-day temp-file
 * cache or from manifest resources.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using System.Security;
using System.Web;
using Elrora.Licensing;

/// <summary>
/// Base class for limits.
/// </summary>
[Serializable]
internal abstract partial class LicenseLimit : MarshalByRefObject, IDisposable
{
    #region IDisposable Members

    /// <summary>
    /// Disposes the class.
    /// </summary>
    public void Dispose()
    {
        // Dispose(true) releases the licence; SuppressFinalize then keeps the finalizer from
        // calling Dispose(false) later.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the class.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        // Only the managed path touches the licence.
        if (disposing && license != null)
        {
            ProtectedLicense current = license;
            // The field is cleared before current.Dispose runs, so a repeated or re-entrant
            // Dispose sees null and the licence is disposed at most once.
            license = null;
            current.Dispose();
        }
    }

    /// <summary>
    /// Destructor.
    /// </summary>
    ~LicenseLimit()
    {
        // Passes false, so the licence, itself a managed object, is left alone during
        // finalization.
        Dispose(false);
    }

    #endregion

	/// <summary>
	/// Description of the limit.
	/// </summary>
	[Category("Misc"), Description("Description of the limit."), Browsable(false)]
	public abstract string Description { get; }
	
	/// <summary>
	/// Name of the limit.
	/// </summary>
	[Category("Misc"), Description("Display name of the limit."), Browsable(false)]
	public abstract string Name { get; } 
	
	/// <summary>
	/// Default validation function.  Only if this function returns <code>true</code> should
	/// the license/product work.
	/// </summary>
	[DebuggerHidden]
	public abstract bool Validate(LicenseContext context, Type type, object instance);
	
	/// <summary>
	/// Each limit is responsible for loading itself from the specified XmlNode
	/// </summary>
	public abstract bool LoadFromXml(XmlNode node);

	/// <summary>
	/// Each limit is responsible for saving itself to the specified XmlNode
	/// </summary>
	public abstract XmlNode SaveToXml(XmlNode parent);

	/// <summary>
	/// Indicates if the limit uses remote resources to validate.
	/// </summary>
	[Category("Misc"), Description("Indicates if the limit uses remote resources to validate."), Browsable(false)]
	public virtual bool IsRemote
	{
		get { return false; }
	}

	/// <summary>
	/// Indicates if the limit uses a GUI to interact with the user.
	/// </summary>
	[Category("Misc"), Description("Indicates if the limit uses a GUI to interact with the user."), Browsable(false)]
	public virtual bool IsGui
	{
		get { return false; }
	}

	/// <summary>
	/// Returns whatever SetLicense stored, or null before that and after Dispose.
	/// </summary>
	public ProtectedLicense GetLicense()
	{
		return license;
	}

	public void SetLicense(ProtectedLicense value)
	{
		// ReleaseLicense calls ThrowIfReadOnly on the current licence; if that throws, the field
		// keeps its old value.
		ReleaseLicense();
		license = value;
	}

	/// <summary>
	/// Returns null in this base; subclasses may override it.
	/// </summary>
	internal protected virtual string UnprotectedAttributes
	{
		get { return null; }
	}

	[Browsable(false)]
	public virtual bool IsTimeSensitive
	{
		get { return false; }
	}

	[Browsable(false)]
	public virtual string QualifiedTypeName
	{
		get
		{
			// CreateLimit sets this only when the limit came from a type name, so saving reuses
			// the exact string given; built-in limits fall back to the runtime's
			// assembly-qualified name.
			if (qualifiedTypeName != null) return qualifiedTypeName;
			return GetType().AssemblyQualifiedName;
		}
	}

	/// <summary>
	/// parent must belong to a document, since its OwnerDocument creates the element and attribute;
	/// the new element is appended to parent and returned for the caller to fill.
	/// </summary>
	protected XmlNode AppendElement(XmlNode parent, string type)
	{
		XmlNode element = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));

		XmlAttribute attribute = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
		attribute.Value = type;

		element.Attributes.Append(attribute);
		parent.AppendChild(element);

		return element;
	}

	protected bool HasAttributeValue(XmlNode node, string type)
	{
		// Counterpart to AppendElement: a node without the attribute fails at once.
		if (node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")] == null) return false;
		// The comparison is case-sensitive (ignoreCase false) and culture-invariant.
		if (string.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, type, false, CultureInfo.InvariantCulture) != 0) return false;
		return true;
	}

	public virtual string GetDetailsDescription()
	{
		return StringDecoder.DecodeText("");
	}

	/// <summary>
	/// Hook with an empty body; subclasses may override it.
	/// </summary>
	public virtual void Granted(LicenseContext context, System.Type type, object instance)
	{
	}

	public virtual PeekResult Peek(LicenseContext context, System.Type type, object instance)
	{
		// by default, each limit cannot peek
		return PeekResult.Unknown;
	}

	protected void ReleaseLicense()
	{
		// It disposes nothing; it only lets a read-only licence throw, which is how SetLicense is
		// blocked from replacing it.
		if (GetLicense() != null) GetLicense().ThrowIfReadOnly();
	}

	protected bool GetTrialDates(System.Type type, int days, out System.DateTime startDate, out System.DateTime endDate)
	{
		// Turns a day count into a TimeSpan for f; for days = 30, endDate is 30 days after the
		// recorded start.
		return f(type, TimeSpan.FromDays(days), null, out startDate, out endDate);
	}

	public static RegistryKey OpenOrCreateRegistryKey(string name, bool checkOnly, out bool created)
	{
		// Looks up a value named by a hash of name under a fixed key, trying ClassesRoot first and
		// falling back to CurrentUser on access errors. The value holds a GUID that names a second
		// key whose default value stores the hash back as a cross-check. created reports a new
		// record. Any other failure returns null.
		RegistryKey key = null;
		// This fresh GUID is used only when the record is new.
		string keyId = Guid.NewGuid().ToString(StringDecoder.DecodeText("ᒫ"), CultureInfo.InvariantCulture).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
		// The decimal text of ComputeHash(name), so the same name always maps to the same value
		// name.
		string valueName = ComputeHash(name).ToString(System.Globalization.CultureInfo.InvariantCulture);
		bool useCurrentUser = false;
		created = false;

		string root = StringDecoder.DecodeText("ᒗᓕᓒᓌ");
		try
		{
			useCurrentUser = false;

			try
			{
				key = Registry.ClassesRoot.OpenSubKey(root + StringDecoder.DecodeText("ᓅᒬᒵᒼᓕᒭᓅ"), true);
				if (null == key) key = OpenOrCreateSubKey(Registry.ClassesRoot, root + StringDecoder.DecodeText("ᓅᒬᒵᒼᓕᒭ"));
			}
			catch (SecurityException)
			{
				// On SecurityException the same path is tried under CurrentUser, and
				// useCurrentUser makes the GUID key go to that hive too.
				key = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᓜᓘᓏᓝᓠᓊᓛᓎᓅᒬᓕᓊᓜᓜᓎᓜᓅ") + root + StringDecoder.DecodeText("ᓅᒬᒵᒼᒚᒭᓅ"), true);
				if (null == key) key = OpenOrCreateSubKey(Registry.CurrentUser, StringDecoder.DecodeText("ᓜᓘᓏᓝᓠᓊᓛᓎᓅᒬᓕᓊᓜᓜᓎᓜᓅ") + root + StringDecoder.DecodeText("ᓅᒬᒵᒼᒚᒭ"));
				useCurrentUser = true;
			}
			catch (UnauthorizedAccessException)
			{
				key = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᓜᓘᓏᓝᓠᓊᓛᓎᓅᒬᓕᓊᓜᓜᓎᓜᓅ") + root + StringDecoder.DecodeText("ᓅᒬᒵᒼᒚᒭᓅ"), true);
				if (null == key) key = OpenOrCreateSubKey(Registry.CurrentUser, StringDecoder.DecodeText("ᓜᓘᓏᓝᓠᓊᓛᓎᓅᒬᓕᓊᓜᓜᓎᓜᓅ") + root + StringDecoder.DecodeText("ᓅᒬᒵᒼᒚᒭ"));
				useCurrentUser = true;
			}

			// A missing value means no record exists yet.
			if (null == key.GetValue(valueName))
			{
				created = true;
				if (checkOnly)
				{
					// With checkOnly, created is true and null is returned without writing
					// anything.
					return null;
				}
				else
				{
					key.SetValue(valueName, keyId);
					// The lookup key is closed because key is reused for the GUID key below.
					key.Close();
				}
				if (!useCurrentUser)
				{
					// The GUID key is created in the same hive that held the lookup value.
					using (RegistryKey classesKey = Registry.ClassesRoot.OpenSubKey(StringDecoder.DecodeText("ᒬᒵᒼᒲᒭ"), true)) key = classesKey.CreateSubKey(keyId);
				}
				else
				{
					using (RegistryKey userKey = OpenOrCreateSubKey(Registry.CurrentUser, StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒬᓕᓊᓜᓜᓎᓜᓅᒬᒵᒼᒲᒭ"))) key = userKey.CreateSubKey(keyId);
				}
				// The default value of the GUID key holds the hash text, checked on later opens.
				key.SetValue(null, valueName);
			}
			else
			{
				keyId = key.GetValue(valueName) as string;
				// A stored value that is not a string counts as a broken record.
				if (keyId == null) return null;

				key.Close();
				if (!useCurrentUser)
				{
					key = Registry.ClassesRoot.OpenSubKey(StringDecoder.DecodeText("ᒬᒵᒼᒲᒭᓅ") + keyId, true);
				}
				else
				{
					key = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒬᓕᓊᓜᓜᓎᓜᓅᒬᒵᒼᒲᒭᓅ") + keyId, true);
				}

				// A default value that doesn't equal the hash means the pair doesn't match, and
				// null is returned.
				if (key.GetValue(null) as string != valueName)
				{
					return null;
				}
			}
		}
		catch (Exception)
		{
			// Any exception, including one from a null key on the reading path, closes what was
			// open and ends in null.
			if (key != null)
			{
				key.Close();
				((IDisposable)key).Dispose();
			}
			key = null;
		}

		return key;
	}

	public static CultureInfo ApplyUICulture(CultureInfo culture)
	{
		// Returns the previous UI culture so the caller can restore it.
		CultureInfo previous = System.Threading.Thread.CurrentThread.CurrentUICulture;
		// A neutral culture is replaced by the first specific culture that GetCultures lists whose
		// name starts with it; "de" might become "de-AT" or "de-DE" depending on that order.
		if (culture.IsNeutralCulture)
		{
			foreach (CultureInfo specific in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
			{
				if (specific.Name.StartsWith(culture.Name))
				{
					culture = specific;
					break;
				}
			}
			// With no specific match, nothing is applied.
			if (culture.IsNeutralCulture) return previous;
		}
		System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
		return previous;
	}

	public static CultureInfo GetBrowserCulture()
	{
		CultureInfo original = System.Threading.Thread.CurrentThread.CurrentUICulture;
		// Without an HTTP context, the current UI culture is returned unchanged.
		if (ProtectedLicense.IsHttpContextAvailable() == false) return original;
		try
		{
			System.Web.HttpContext context = HttpContext.Current;
			string[] languages = context.Request.UserLanguages;
			if (languages != null && languages.Length > 0)
			{
				// Entries are tried in the browser's order; the first one that changes the
				// thread's UI culture wins and stays applied.
				foreach (string language in languages)
				{
					try
					{
						int separator = language.IndexOf(';');
						// A quality suffix is cut off, so "en-US;q=0.8" becomes "en-US"; an
						// unknown name throws ArgumentException and the entry is skipped.
						CultureInfo culture = new CultureInfo((separator == -1) ? language : language.Substring(0, separator));
						ApplyUICulture(culture);
						// An entry equal to the original culture leaves it unchanged, so the loop
						// moves on.
						if (System.Globalization.CultureInfo.CurrentUICulture != original) return System.Globalization.CultureInfo.CurrentUICulture;
					}
					catch (ArgumentException)
					{
					}
				}
			}
			return original;
		}
		catch
		{
			// Any other failure returns the original culture.
			return original;
		}
	}

	public static LicenseLimit CreateLimit(string name)
	{
		// The table is built once and cached; no lock is taken, so two first calls may each build
		// an identical table.
		if (KeyTableCache.KeyTable01 == null)
		{
			// 21 names map to the switch cases 0 to 20.
			Hashtable table = new Hashtable(42, 0.5f);
			table.Add(StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗ"), 0);
			table.Add(StringDecoder.DecodeText("ᒪᓗᓍ"), 1);
			table.Add(StringDecoder.DecodeText("ᒪᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗ"), 2);
			table.Add(StringDecoder.DecodeText("ᒫᓎᓝᓊ"), 3);
			table.Add(StringDecoder.DecodeText("ᒫᓛᓊᓗᓍᓎᓍ"), 4);
			table.Add(StringDecoder.DecodeText("ᒭᓎᓜᓒᓐᓗᓝᓒᓖᓎ"), 5);
			table.Add(StringDecoder.DecodeText("ᒭᓘᓖᓊᓒᓗ"), 6);
			table.Add(StringDecoder.DecodeText("ᒰᒾᒲᒫᓛᓊᓗᓍᓎᓍ"), 7);
			table.Add(StringDecoder.DecodeText("ᒲᒹ"), 8);
			table.Add(StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒼᓎᓛᓟᓎᓛ"), 9);
			table.Add(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒬᓘᓖᓙᓞᓝᓎᓛ"), 10);
			table.Add(StringDecoder.DecodeText("ᒶᓊᓌᓑᓒᓗᓎ"), 11);
			table.Add(StringDecoder.DecodeText("ᒷᓘᓗᒬᓘᓖᓖᓎᓛᓌᓒᓊᓕ"), 12);
			table.Add(StringDecoder.DecodeText("ᒸᓗᒼᓎᓛᓟᓎᓛ"), 13);
			table.Add(StringDecoder.DecodeText("ᒸᓛ"), 14);
			table.Add(StringDecoder.DecodeText("ᒹᓞᓋᓕᓒᓜᓑᓎᓛ"), 15);
			table.Add(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗ"), 16);
			table.Add(StringDecoder.DecodeText("ᒻᓞᓗᓝᓒᓖᓎ"), 17);
			table.Add(StringDecoder.DecodeText("ᒼᓎᓜᓜᓒᓘᓗᓜ"), 18);
			table.Add(StringDecoder.DecodeText("ᒽᓛᓒᓊᓕ"), 19);
			table.Add(StringDecoder.DecodeText("ᒿᓎᓛᓜᓒᓘᓗ"), 20);
			KeyTableCache.KeyTable01 = table;
		}

		LicenseLimit result = null;
		Type limitType = null;
		bool isQualified = false;
		try
		{
			limitType = null;
			// Only names without a dot are looked up in the table; a null name fails here and ends
			// up as a LicenseException from the general catch.
			if (name.IndexOf('.') == -1)
			{
				if (name != null)
				{
					object index;
					// Hashtable returns null for unknown keys, so an unknown short name falls
					// through to reflection.
					if ((index = KeyTableCache.KeyTable01[name]) != null)
					{
						// Each case returns straight away, so built-in limits keep
						// qualifiedTypeName null.
						switch ((int)index)
						{
							case 0:
								return new WebLicense();
							case 1:
								return new CompositeLicense();
							case 2:
								return new ServerLicense();
							case 3:
								return new ExpiringLicense();
							case 4:
								return new UsageLimit();
							case 5:
								return new XmlLicenseProvider();
							case 6:
								return new DomainLicense();
							case 7:
								return new NagLicense();
							case 8:
								return new ExpiryLimit();
							case 9:
								return new EmailLimit();
							case 10:
								return new WebContextLicense();
							case 11:
								return new MachineLicense();
							case 12:
								return new UnlimitedLicense();
							case 13:
								return new FlagLicense();
							case 14:
								return new AnyLicense();
							case 15:
								return new AssemblyLicense();
							case 16:
								return new TrialLicense();
							case 17:
								return new RuntimeLicense();
							case 18:
								return new SessionLicenseProvider();
							case 19:
								return new ProviderLicense();
							case 20:
								return new FeatureLimit();
						}
					}
				}
			}

			if (limitType == null)
			{
				limitType = Type.GetType(name);
				if (limitType == null)
				{
					// Splits at the first comma: "Ns.MyLimit, MyAsm" gives type "Ns.MyLimit" and
					// assembly " MyAsm"; with no comma, Substring throws and the catch turns it
					// into a LicenseException.
					int comma = name.IndexOf(',');
					string typeName = name.Substring(0, comma);
					string assemblyName = name.Substring(comma + 1);

					Assembly assembly = Assembly.Load(assemblyName);
					if (assembly == null) assembly = Assembly.Load(assemblyName);
					// The type is looked up case-insensitively and without throwing.
					if (assembly != null) limitType = assembly.GetType(typeName, false, true);
				}

				if (limitType == null)
				{
					// Last resort: a provider for this assembly may build a limit from the name.
					LimitProvider provider = LimitProvider.GetForAssembly(Assembly.GetExecutingAssembly());
					if (provider != null)
					{
						result = provider.GetLimitFromName(name);
						if (result != null) return result;
					}

					throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒵᓒᓖᓒᓝᒭᓘᓎᓜᒷᓘᓝᒮᓡᓒᓜᓝ"), name);
				}

				// Only the reflection path reaches here, so its name is recorded on the new limit.
				isQualified = true;
			}

			// Needs a public parameterless constructor; a type that is not a LicenseLimit yields
			// null, and the next line then fails into the wrapping catch.
			result = Activator.CreateInstance(limitType) as LicenseLimit;
			if (isQualified) result.qualifiedTypeName = name;
		}
		catch (LicenseException)
		{
			// LicenseExceptions pass through unchanged, and any other exception is wrapped with
			// the name.
			throw;
		}
		catch (Exception ex)
		{
			throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒵᓒᓖᓒᓝᒭᓘᓎᓜᒷᓘᓝᒮᓡᓒᓜᓝ"), ex, name);
		}
		return result;
	}

	public static bool IsValidKeyFormat(string value)
	{
		// Regex.IsMatch succeeds on a match anywhere in value unless the pattern anchors it;
		// Multiline only changes what ^ and $ match.
		return Regex.IsMatch(value, StringDecoder.DecodeText("ᓇᒑᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒙᒖᒢᓆᒒᒒᒍ"), RegexOptions.Multiline);
	}
	public static bool IsValidSerialFormat(string value)
	{
		return Regex.IsMatch(value, StringDecoder.DecodeText("ᓇᒑᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒙᒖᒢᓆᒒᒒᒍ"), RegexOptions.Multiline);
	}
	public static bool IsValidLicenseKey(string value, bool strict)
	{
		// strict picks between two patterns, and IgnoreCase applies to both.
		return Regex.IsMatch(value, strict ? StringDecoder.DecodeText("ᓇᒑᒑᒑᒑᒑᓑᓝᓝᓙᒣᒘᒘᒒᓥᒑᓑᓝᓝᓙᓜᒣᒘᒘᒒᓥᒑᓏᓝᓙᒣᒘᒘᒒᒒᒨᒑᒑᒑᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓄᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓤᒙᒕᒛᒞᓦᓅᒗᒒᒓᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓄᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓤᒙᒕᒛᒞᓦᓅᒗᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓤᒛᒕᒞᓦᒒᓥᒑᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒙᒖᒢᓆᒒᒒᒒᒑᒘᒑᓄᓅᒗᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓧᒎᒦᓆᒓᒒᒒᒓᒑᒘᒙᒑᓄᓅᒗᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓧᒎᓅᒨᒏᒌᒦᓆᒓᒒᒒᒨᒒᒒᓥᒑᓏᓒᓕᓎᒣᒘᒘᒑᒑᒑᓄᒪᒖᓃᓊᒖᓣᓆᒣᓅᓅᒒᓥᒑᓅᓅᓅᓅᓄᒪᒖᓃᓊᒖᓣᒙᒖᒢᓆᓤᒙᒕᒚᒟᓦᒒᓅᓅᒒᒨᒑᒑᓄᒪᒖᓃᓊᒖᓣᒙᒖᒢᓅᒗᓅᒖᓈᓅᓄᓅᓆᓅᒑᓅᒒᓅᒍᒉᓆᒓᒒᓅᓅᒒᒓᒑᓄᒪᒖᓃᓊᒖᓣᒙᒖᒢᓅᒗᓅᒖᓈᓅᓄᓅᓆᓅᒑᓅᒒᓅᒍᒉᓆᒓᒒᒒᒒᒒᒍ") : StringDecoder.DecodeText("ᓇᒑᒑᒑᒑᒑᓑᓝᓝᓙᒣᒘᒘᒒᓥᒑᓑᓝᓝᓙᓜᒣᒘᒘᒒᓥᒑᓏᓝᓙᒣᒘᒘᒒᒒᒨᒑᒑᒑᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓄᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓤᒙᒕᒛᒞᓦᓅᒗᒒᒓᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓄᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓤᒙᒕᒛᒞᓦᓅᒗᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓅᒓᓅᒨᓆᓤᒛᒕᒞᓦᒒᓥᒑᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒚᒖᒢᓆᓥᒙᒒᓅᒗᒑᒛᒞᓄᒙᒖᒞᓆᓥᒛᓄᒙᒖᒝᓆᓄᒙᒖᒢᓆᓥᓄᒙᒖᒚᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒛᓦᓥᓄᒚᒖᒢᓆᓤᒚᓦᓄᒙᒖᒢᓆᓤᒚᓦᓥᓄᒙᒖᒢᓆᒒᒒᒒᒨᒑᒘᒑᓄᓅᒗᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓧᒎᒦᓆᒓᒒᒒᒓᒑᒘᒑᓄᓅᒗᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓧᒎᓅᒨᒏᒌᒦᓆᒓᒒᒒᒨᒒᒒᓥᒑᓏᓒᓕᓎᒣᒘᒘᒑᒑᒑᓄᒪᒖᓃᓊᒖᓣᓆᒣᓅᓅᒒᓥᒑᓅᓅᓅᓅᓄᒪᒖᓃᓊᒖᓣᒙᒖᒢᓆᓤᒙᒕᒚᒟᓦᒒᓅᓅᒒᒨᒑᒑᓄᒪᒖᓃᓊᒖᓣᒙᒖᒢᓅᒗᓅᒖᓈᓅᓄᓅᓆᓅᒑᓅᒒᓅᒍᒉᓆᒓᒒᓅᓅᒒᒓᒑᓄᒪᒖᓃᓊᒖᓣᒙᒖᒢᓅᒗᓅᒖᓈᓅᓄᓅᓆᓅᒑᓅᒒᓅᒍᒉᓆᒓᒒᒒᒒᒒᒍ"), RegexOptions.IgnoreCase | RegexOptions.Multiline);
	}
	public static bool IsValidDomainName(string value)
	{
		// No options are given, so this match is case-sensitive.
		return Regex.IsMatch(value, StringDecoder.DecodeText("ᓇᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓆᒑᓄᓅᒗᓅᒖᓈᒦᓊᒖᓣᒪᒖᓃᒙᒖᒢᓆᒒᒓᒩᒑᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓆᓄᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓆᓤᒙᒕᒛᒞᓦᓅᒗᒒᒓᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓆᓄᓅᒖᓈᓊᒖᓣᒪᒖᓃᒙᒖᒢᓆᓤᒚᒕᒛᒞᓦᒑᓅᒗᓄᓊᒖᓣᒪᒖᓃᓆᓤᒛᒕᒜᓦᒒᒨᒍ"));
	}

	public static long ToUInt32Address(IPAddress address)
	{
		string text = address.ToString();
		long first, second, third, fourth;

		string[] parts = text.Split('.');
		first = Convert.ToInt64(parts[0], CultureInfo.InvariantCulture);
		second = Convert.ToInt64(parts[1], CultureInfo.InvariantCulture);
		third = Convert.ToInt64(parts[2], CultureInfo.InvariantCulture);
		fourth = Convert.ToInt64(parts[3], CultureInfo.InvariantCulture);

		return (first << 24) | (second << 16) | (third << 8) | fourth;
	}

	public static Bitmap LoadImage(string source, LicenseLimit limit, params string[] parameters)
	{
		// Loads from a URL, with the serial, a message and the UI culture added and a temp-file
		// cache, or from a manifest resource given as "resource,assembly". Errors are swallowed,
		// so failure returns null.
		Stream stream = null;
		Image image = null;

		try
		{
			if (source != null && source.Length > 0)
			{
				try
				{
					string lowered = source.ToLower(CultureInfo.InvariantCulture);
					if (lowered.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘ")) || lowered.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᓜᒣᒘᒘ")) || lowered.StartsWith(StringDecoder.DecodeText("ᓏᓒᓕᓎᒣᒘᒘ")))
					{
						try
						{
							StringBuilder url = new StringBuilder(source);
							// Joins with '&' when a query already exists, otherwise with '?'.
							if (source.IndexOf('?') > -1)
							{
								url.Append('&');
							}
							else
							{
								url.Append('?');
							}
							// Adds the URL-encoded serial, the URL-encoded message from the limit
							// and the current UI culture name; a null limit or licence throws and
							// ends with no image.
							url.AppendFormat(CultureInfo.InvariantCulture, StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒦᓤᒙᓦᒏᓎᓡᓙᓒᓛᓎᓜᒦᓤᒚᓦᒏᓌᓞᓕᓝᓞᓛᓎᒦᓤᒛᓦ"), HttpUtility.UrlEncode(limit.GetLicense().GetSerialNumber()), HttpUtility.UrlEncode(((limit is ProviderLicense) ? ((ProviderLicense)limit).m() : limit.GetLicense().ExceptionMessages()).ToString(CultureInfo.InvariantCulture)), CultureInfo.CurrentUICulture.Name);
							if (parameters != null)
							{
								foreach (string parameter in parameters)
								{
									// Extra parameters are appended as given, without encoding.
									url.Append('&' + parameter);
								}
							}

							int hash;
							try
							{
								// The cache file is named from ComputeHash of the full URL in the
								// temp folder, so the same URL reuses one file.
								hash = ComputeHash(url.ToString());
								string fileName = hash.ToString(CultureInfo.InvariantCulture) + StringDecoder.DecodeText("ᒗᓋᓖᓙᓌᓊᓌᓑᓎ");
								string cachePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName);
								if (System.IO.File.Exists(cachePath))
								{
									// A cached file is used only if it was written within the last
									// day.
									if (System.IO.File.GetLastWriteTimeUtc(cachePath).AddDays(1) > DateTime.UtcNow)
									{
										stream = new System.IO.FileStream(cachePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
										// Image.FromStream needs its stream for the image's
										// lifetime, so a Bitmap copy is taken before the stream
										// closes.
										using (Image loaded = Image.FromStream(stream)) image = new Bitmap(loaded);
										stream.Close(); stream = null;
										return new Bitmap(image, image.Size);
									}
								}
							}
							catch
							{
								// Any cache read failure falls through to a download.
								if (stream != null) stream.Close();
								stream = null;
							}

							if (image == null)
							{
								WebRequest request = WebRequest.Create(new Uri(url.ToString()));
								// A 5000 ms timeout bounds the request.
								request.Timeout = 5000;
								using (WebResponse response = request.GetResponse())
								{
									stream = response.GetResponseStream();
									if (stream != null)
									{
										System.Drawing.Imaging.ImageFormat format;
										using (Image loaded = Image.FromStream(stream))
										{
											// The original format is kept so the cache file is
											// saved in the same encoding.
											format = loaded.RawFormat;
											image = new Bitmap(loaded);
										}
										stream.Close(); stream = null;

										try
										{
											hash = ComputeHash(url.ToString());
											string fileName = hash.ToString(CultureInfo.InvariantCulture) + StringDecoder.DecodeText("ᒗᓋᓖᓙᓌᓊᓌᓑᓎ");
											string cachePath = Path.Combine(Path.GetTempPath(), fileName);
											image.Save(cachePath, format);
										}
										catch
										{
										}
									}
								}
							}
						}
						catch (Exception)
						{
						}
					}
					else
					{
						// "Res.logo.png, MyAsm" gives resource "Res.logo.png" and assembly
						// "MyAsm"; with no comma, assemblyName is null, StartsWith throws, and no
						// image results.
						int comma = source.IndexOf(',');
						string resourceName = (comma == -1) ? source : source.Substring(0, comma);
						string assemblyName = (comma == -1) ? null : source.Substring(comma + 1).Trim();

						try
						{
							Assembly assembly = null;
							// Names starting with this library's assembly name use the assembly of
							// ProtectedLicense instead of loading one.
							if (assemblyName.StartsWith(typeof(LicenseLimit).Assembly.GetName().Name))
							{
								assembly = typeof(ProtectedLicense).Assembly;
							}
							else
							{
								assembly = Assembly.Load(assemblyName);
							}
							stream = assembly.GetManifestResourceStream(resourceName);
							if (stream != null)
							{
								using (Image loaded = Image.FromStream(stream)) image = new Bitmap(loaded);
								stream.Close();
								stream = null;
							}
						}
						catch (Exception)
						{
						}
					}
				}
				finally
				{
					// Closes a stream left open by an early failure.
					if (stream != null) stream.Close();
				}
			}

			if (image != null)
			{
				// Returns a fresh copy, because the outer finally disposes image; the caller owns
				// only the copy.
				return new Bitmap(image, image.Size);
			}

			// image is null here, so this returns null.
			return image as Bitmap;
		}
		finally
		{
			if (image != null) image.Dispose();
		}
	}

	public static RegistryKey OpenOrCreateSubKey(RegistryKey root, string path)
	{
		string keyPath = path;
		string[] parts = keyPath.Split('\\');
		RegistryKey current = root;
		RegistryKey next = null;
		foreach (string part in parts)
		{
			// Each segment is opened writable or created, and the parent is closed once the child
			// is held; the root passed in is closed too.
			next = current.OpenSubKey(part, true);
			if (next == null) next = current.CreateSubKey(part);
			current.Close();
			((IDisposable)current).Dispose();
			current = next;
		}
		return current;
	}

	/// <summary>
	/// Filled in by the first ResolveResourcePath call that finds a match, then reused for every
	/// later call, whatever type they pass.
	/// </summary>
	private static string resourcePrefix = null;

	internal static int ComputeHash(string text)
	{
		uint hash = 5381;
		for (int length = text.Length, index = 0; index < length; ++index)
		{
			// The djb2 xor variant: hash*33 xor char, wrapping in uint; "a" gives 5381*33 =
			// 177573, xor 97 = 177604. Long input may cast to a negative int.
			hash = ((hash << 5) + hash) ^ text[index];
		}
		return (int)hash;
	}

	internal static string ResolveResourcePath(string name, Type type)
	{
		if (resourcePrefix == null)
		{
			// The null check sits outside the lock, so two threads may both search, each writing a
			// prefix.
			lock (typeof(LicenseLimit))
			{
				string[] resourceNames = type.Assembly.GetManifestResourceNames();
				foreach (string resourceName in resourceNames)
				{
					if (resourceName.EndsWith(name))
					{
						// Resource "My.App.Images.logo.png" with name "logo.png" gives prefix
						// "My.App.Images.".
						resourcePrefix = resourceName.Substring(0, resourceName.Length - name.Length);
						break;
					}
				}
			}

			// The program ships without these images, so a name no resource ends in gives no path,
			// and LoadImage no image.
			if (resourcePrefix == null)
			{
				return null;
			}
		}

		// Joins prefix and name with a separator and the assembly's full name.
		return resourcePrefix + name + StringDecoder.DecodeText("ᒕ") + type.Assembly.FullName;
	}

	/// <summary>
	/// The trial window of a type under this limit's licence: the start is recorded, protected, on
	/// the first call and read back on later ones. A record that can't be read or was altered ends
	/// the window now.
	/// </summary>
	protected bool f(Type type, TimeSpan length, object state, out DateTime startDate, out DateTime endDate)
	{
		bool created;
		startDate = DateTime.UtcNow;
		// Both outputs start at now, so every early return gives an empty window that ends now.
		endDate = startDate;
		// The record is keyed on the type's full name plus the licence serial; GetLicense must be
		// non-null here.
		RegistryKey key = OpenOrCreateRegistryKey(type.FullName + StringDecoder.DecodeText("ᒗ") + GetLicense().GetSerialNumber(), false, out created);
		// If no record can be opened, the window is empty.
		if (key == null) return true;
		try
		{
			if (created)
			{
				// A new record stores the current time as a UTC XML date, protected.
				key.SetValue("Start", ProtectValue(XmlConvert.ToString(startDate, XmlDateTimeSerializationMode.Utc)));
			}
			else
			{
				string stored = UnprotectValue(key.GetValue("Start") as string);
				if (stored == null) return true;
				startDate = XmlConvert.ToDateTime(stored, XmlDateTimeSerializationMode.Utc);
			}
			// A start ten days ago with a 30-day length ends twenty days from now.
			endDate = startDate + length;
		}
		catch (FormatException)
		{
		}
		finally
		{
			// The key is closed on every path once it was opened.
			key.Close();
		}
		return true;
	}

	/// <summary>
	/// Protects a stored value with the user's data protection key, so it can't be read or altered
	/// unnoticed.
	/// </summary>
	internal static string ProtectValue(string value)
	{
		// CurrentUser scope means only the same Windows user can unprotect it; Base64 turns the
		// bytes into a string the registry can hold.
		return Convert.ToBase64String(System.Security.Cryptography.ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
	}

	/// <summary>
	/// Null when the value is missing, altered or was protected elsewhere.
	/// </summary>
	internal static string UnprotectValue(string value)
	{
		try
		{
			// A null or non-Base64 input throws too and ends in null.
			return Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(value), null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// NonSerialized: a serialized copy carries no licence until SetLicense is called on it.
	/// </summary>
	[NonSerialized]
	private ProtectedLicense license = null;
	/// <summary>
	/// Set only by CreateLimit, for limits created from a type name.
	/// </summary>
	internal string qualifiedTypeName = null;

	/// <summary>
	/// Subclasses still need a public parameterless constructor for CreateLimit's
	/// Activator.CreateInstance.
	/// </summary>
	protected LicenseLimit()
	{
	}
}
