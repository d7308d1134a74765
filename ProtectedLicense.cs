/*
 * Holds one software licence: identity, owner, expiry, usage counters, settings bags and a tree of
 * limit items, read from and written to XML. ReadXml and WriteXml define the XML form. LoadXml,
 * SerializeToXml and the ISerializable members wrap them, and LicenseKey exposes the result.
 * ValidateLicense runs the checks in order: signature key, version, component list, expiry,
 * serial, then the item tree. It finishes with a registry-stored timestamp check and a save.
 * Static members lazily cache process-wide settings such as directories, proxy, hosting mode and
 * default version, guarded by a lock on the type. A reference count on the shared item list
 * decides when Dispose releases item resources.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Xml;
using System.Web;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Runtime.Serialization;
using Elrora.Licensing.ExternalLicenseServer;
using System.Security;
using DayCount = System.Int32;
using ValidationState = System.Object;

[Serializable()]
[SuppressUnmanagedCodeSecurityAttribute()]
[DefaultProperty("AbsoluteSerialNumber")]
internal sealed partial class ProtectedLicense : License, ISerializable {
	/// <summary>
	/// The only licence format versions accepted; GetDefaultVersion and SetLicenseVersion both
	/// restrict values to this range.
	/// </summary>
	internal static readonly Version Version20 = new Version(2, 0);
	internal static readonly Version Version11 = new Version(1, 1);
	internal static readonly Version Version10 = new Version(1, 0);
	internal static readonly Version[] KnownVersions = new Version[] {
		Version10, Version11, Version20
	};

	[Browsable(false)]
	public static readonly Version CurrentVersion = Version20;

	/// <summary>
	/// Component names read from repeated XML elements; version 1.0 licences require the validated
	/// type's full name, or a special entry, to be listed here.
	/// </summary>
	private StringCollection _AssemblyNames = new StringCollection();
	private string _OwnerName = null;
	private string _CustomerName = null;
	private string _CacheKey = null;
	private string _InstanceId = null;
	private string _ProductTitle = null;
	private string _RegistrationCode = null;
	/// <summary>
	/// Field initialisers run for every constructor, so each new instance starts at the configured
	/// default version and inherits any exception GetDefaultVersion throws.
	/// </summary>
	private Version _LicenseVersion = GetDefaultVersion();
	/// <summary>
	/// Defaults to a hundred years ahead, which keeps NeedsRenewal false for licences without
	/// time-sensitive items.
	/// </summary>
	private DateTime _ExpiryDate = DateTime.Today.AddYears(100);
	private string _ContactInfo = null;
	private LicenseItemCollection _LicenseList = null;
	private IValueSink _PrivateSettings = new IValueSink();
	private IValueSink _SharedSettings = new IValueSink();
	private bool _IsReadOnly = false;
	private string _AssemblyFullName = null;
	private bool _RegistryBacked = false;
	private DayCount _ExpirationDays = 10;
	private int _UsageCount = 0;
	/// <summary>
	/// 1073741823 is 2^30-1, the ceiling both usage setters enforce.
	/// </summary>
	private int _UsageLimit = 1073741823;
	private DateTime _LastChecked = DateTime.MinValue;
	private DateTime _LastVerified = DateTime.MinValue;
	/// <summary>
	/// Opaque per-licence state kept for callers; nothing in this class reads it.
	/// </summary>
	private ValidationState _ValidationState = null;
	private FileDownloader _LicenseStorage = null;
	private string _ValidationMessage = null;
	private string _LicensePath = null;
	/// <summary>
	/// Not serialized: ISerializable carries only the XML text, so the validated type must be set
	/// again by ValidateLicense after deserialization.
	/// </summary>
	[NonSerialized()]
	private Type _LicensedType = null;
	private bool _LicenseChecked = false;
	[NonSerialized()]
	internal LicenseEncoder serialRecord = null;
	private ProtectedLicense _ParentLicense = null;
	/// <summary>
	/// Set elsewhere to request a write; SaveLicenseFile writes only when it is true and then
	/// clears it.
	/// </summary>
	internal bool needsPersist = false;

	/// <summary>
	/// Maps a licence's cache key to a CacheEntry whose Items table is shared by every licence
	/// object with that key.
	/// </summary>
	private static Hashtable _CacheTable = new Hashtable();
	private static string _LicenseDirectory = null;
	private static string _SecondaryDirectory = null;
	private static string _LicenseDataSource = null;
	private static XmlConfigSection _SettingsStore = null;
	private static string[] _SearchPaths = null;
	private static bool _IsWebHosted = false;
	private static string _ProgramDataPath = null;
	/// <summary>
	/// Tri-state caches: -1 means not yet computed, 0 false, 1 true.
	/// </summary>
	private static int _ValidationSkipped = -1;
	private static IWebProxy _WebProxy = null;
	private static Version _DefaultVersion = null;
	private static bool _EnvironmentInitialized = false;
	private static int _RemoteSession = -1;
	/// <summary>
	/// State of the background registry walk started by ValidateLicense; the index persists across
	/// runs, so a later walk resumes where an earlier one stopped.
	/// </summary>
	private static StringCollection _RegistryKeyNames = new StringCollection();
	private static int _RegistryScanIndex = 0;
	private static bool _StopRegistryScan = false;
	private static Thread _RegistryScanThread = null;
	private static RegistryKey _RegistryScanRoot = null;

	[DllImport("user32.dll", EntryPoint = "GetSystemMetrics", ExactSpelling = true, CharSet = CharSet.Auto)]
	private static extern int GetSystemMetrics(int index);

	[DllImport("kernel32.dll", EntryPoint = "LoadLibraryExW", SetLastError = true)]
	private static extern IntPtr LoadLibraryEx([MarshalAs(UnmanagedType.LPWStr)] string fileName, IntPtr file, uint flags);

	[DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
	private static extern int FreeLibrary(IntPtr module);

	static ProtectedLicense() {
		InitializeEnvironment();
	}

	/// <summary>
	/// Version 1.1 and earlier keep the GUID's default lower-case text; later versions upper-case
	/// it with the invariant culture. Incrementing Revision registers this object as one holder of
	/// the item list, which Dispose and CloneLicense rely on.
	/// </summary>
	public ProtectedLicense() {
		if(this.GetLicenseVersion() > Version11)
			_InstanceId = Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture);
		else
			_InstanceId = Guid.NewGuid().ToString();
		_LicenseList = new LicenseItemCollection(this);
		_LicenseList.Revision++;
	}
	/// <summary>
	/// Same setup as the parameterless constructor, then ReadXml fills the fields; a false result
	/// from ReadXml is not reported, so an unreadable node leaves a mostly default licence.
	/// </summary>
	public ProtectedLicense(XmlNode node) {
		if(this.GetLicenseVersion() > Version11)
			_InstanceId = Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture);
		else
			_InstanceId = Guid.NewGuid().ToString();
		_LicenseList = new LicenseItemCollection(this);
		_LicenseList.Revision++;
		ReadXml (node);
	}

	/// <summary>
	/// Decrements the shared holder count under a lock on the list. Only the last holder, when
	/// Revision reaches zero or below, disposes the limit items and any disposable private
	/// settings, so clones made by CloneLicense do not free resources still in use.
	/// </summary>
	public override void Dispose() {
		lock(GetLicenseList()) {
			GetLicenseList().Revision--;
			if(GetLicenseList().Revision <= 0) {
				foreach(LicenseLimit k in GetLicenseList())
					k.Dispose();
				foreach(object o in GetPrivateSettings())
					if(o != null && o is IDisposable)
						((IDisposable) o).Dispose();
			}
		}
	}

	public static ProtectedLicense LoadFromString(string xmlStr) {
		ProtectedLicense authObj = new ProtectedLicense();
		authObj.LoadXml(xmlStr);
		return authObj;
	}

	public static ProtectedLicense LoadFromXml(XmlNode node) {
		ProtectedLicense authObj = new ProtectedLicense(node);
		return authObj;
	}

	/// <summary>
	/// Without a storage object the key is the licence's own XML text; with one, the storage
	/// supplies it.
	/// </summary>
	public override string LicenseKey {
		get {
			if(GetLicenseStorage() == null)
				return this.SerializeToXml();
			else
				return GetLicenseStorage().Key;
		}
	}

	/// <summary>
	/// Double-checked lookup: the unlocked read serves the common case, and the locked re-read
	/// stops two threads from creating separate entries for one key. After more than 20 entries
	/// exist, each insert sweeps out entries idle longer than the timeout. The timeout is 60
	/// minutes, or the ASP.NET session timeout if that is larger, e.g. a 90-minute session evicts
	/// entries idle over 90 minutes. Outside a web request the session access throws, the catch
	/// swallows it, and 60 stays.
	/// </summary>
	public Hashtable GetCacheTable() {
		CacheEntry ret = _CacheTable[_CacheKey] as CacheEntry;
		if(ret == null) {
			lock(typeof(ProtectedLicense)) {
				ret = _CacheTable[_CacheKey] as CacheEntry;
				if(ret == null) {
					ret = new CacheEntry();
					_CacheTable[_CacheKey] = ret;
					if(_CacheTable.Count > 20) {
						int timeout = 60;
						try {
							if(HttpContext.Current.Session.Timeout > timeout)
								timeout = HttpContext.Current.Session.Timeout;
						}
						catch {
						}
						ArrayList toBeRemoved = new ArrayList();
						foreach(DictionaryEntry de in _CacheTable) {
							if(((CacheEntry) de.Value).LastUsed.AddMinutes(timeout) < DateTime.UtcNow)
								toBeRemoved.Add(de.Key);
						}
						foreach(object o in toBeRemoved) {
							_CacheTable.Remove(o);
						}
					}
				}
			}
		}
		// Touching LastUsed on every call keeps an actively used entry from being swept.
		ret.LastUsed = DateTime.UtcNow;
		return ret.Items;
	}

	public string GetAssemblyFullName() {
		return _AssemblyFullName;
	}

	public void SetAssemblyFullName(string value) {
		ThrowIfReadOnly ();
		_AssemblyFullName = value;
	}

	public string GetCacheKey() {
		return _CacheKey;
	}

	public void SetCacheKey(string value) {
		ThrowIfReadOnly ();
		_CacheKey = value;
	}

	public Version GetLicenseVersion() {
		return _LicenseVersion;
	}

	/// <summary>
	/// Accepts only 1.0 through CurrentVersion, e.g. 3.0 or 0.9 throws a LicenseException carrying
	/// CurrentVersion.
	/// </summary>
	public void SetLicenseVersion(Version value) {
		ThrowIfReadOnly ();
		if(value < Version10 || value > CurrentVersion)
			throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒿᓎᓛᓜᓒᓘᓗ"), new object[] { CurrentVersion });
		_LicenseVersion = value;
	}

	public FileDownloader GetLicenseStorage() {
		return _LicenseStorage;
	}

	/// <summary>
	/// A read-only licence hands out a copy, so callers cannot change its component list; otherwise
	/// the live collection is returned and edits apply directly.
	/// </summary>
	public StringCollection GetAssemblyNames() {
		if(IsReadOnly()) {
			StringCollection copy = new StringCollection();
			foreach(string s in _AssemblyNames)
				copy.Add(s);
			return copy;
		}
		return _AssemblyNames;
	}

	public LicenseItemCollection GetLicenseList() {
		return _LicenseList;
	}

	public string GetOwnerName() {
		return _OwnerName;
	}

	public void SetOwnerName(string value) {
		ThrowIfReadOnly ();
		_OwnerName = value;
	}

	/// <summary>
	/// For version 2.0 registry-backed licences a non-empty shared-settings entry overrides the
	/// owner name; in every other case, including an empty entry, the owner name is returned.
	/// </summary>
	public string GetDisplayName() {
		if(GetLicenseVersion() < Version20 || !IsRegistryBacked() || GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒾᒼᒮᒻ")] == null || GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒾᒼᒮᒻ")].Length == 0)
			return GetOwnerName();
		return GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒾᒼᒮᒻ")];
	}

	/// <summary>
	/// Setting a value equal to the owner name removes the override rather than storing a
	/// duplicate. Unlike SetOwnerName, the shared-settings branches do not call ThrowIfReadOnly.
	/// </summary>
	public void SetDisplayName(string value) {
		if(GetLicenseVersion() < Version20 || !IsRegistryBacked())
			SetOwnerName(value);
		else if(value == GetOwnerName())
			GetSharedSettings().Remove(StringDecoder.DecodeText("ᓁᒵᓈᒾᒼᒮᒻ"));
		else
			GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒾᒼᒮᒻ")] = value;
	}

	public string GetCustomerName() {
		return _CustomerName;
	}

	/// <summary>
	/// Stores the customer name read back by GetCustomerName, guarded by the read-only check.
	/// </summary>
	public void ConfigReader(string value) {
		ThrowIfReadOnly ();
		_CustomerName = value;
	}

	/// <summary>
	/// Same override rule as GetDisplayName, with the customer name as the fallback.
	/// </summary>
	public string GetDisplayCompany() {
		if(GetLicenseVersion() < Version20 || !IsRegistryBacked() || GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒸᒻᒰᒪᒷᒲᓃᒪᒽᒲᒸᒷ")] == null || GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒸᒻᒰᒪᒷᒲᓃᒪᒽᒲᒸᒷ")].Length == 0)
			return GetCustomerName();
		return GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒸᒻᒰᒪᒷᒲᓃᒪᒽᒲᒸᒷ")];
	}

	public void SetDisplayCompany(string value) {
		if(GetLicenseVersion() < Version20 || !IsRegistryBacked())
			ConfigReader(value);
		else if(value == GetCustomerName())
			GetSharedSettings().Remove(StringDecoder.DecodeText("ᓁᒵᓈᒸᒻᒰᒪᒷᒲᓃᒪᒽᒲᒸᒷ"));
		else
			GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒸᒻᒰᒪᒷᒲᓃᒪᒽᒲᒸᒷ")] = value;
	}

	public int GetUsageCount() {
		return _UsageCount;
	}

	/// <summary>
	/// Keeps count at or below limit by swapping when needed. With limit 5, setting count 8 stores
	/// count 5, then SetUsageLimit(8) stores limit 8. Values above 2^30-1 throw before any change.
	/// </summary>
	public void SetUsageCount(int value) {
		ThrowIfReadOnly ();
		if(value > 1073741823)
			throw new ArgumentOutOfRangeException (StringDecoder.DecodeText("ᒶᓒᓗᓒᓖᓞᓖᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒼᓎᓎᓍ"), value, null);
		if(value > GetUsageLimit()) {
			_UsageCount = GetUsageLimit();
			SetUsageLimit(value);
		}
		else
			_UsageCount = value;
	}

	public int GetUsageLimit() {
		return _UsageLimit;
	}

	/// <summary>
	/// Mirror of SetUsageCount. With count 7, setting limit 3 stores limit 7, then SetUsageCount(3)
	/// stores count 3, so the pair stays ordered.
	/// </summary>
	public void SetUsageLimit(int value) {
		ThrowIfReadOnly ();
		if(value > 1073741823)
			throw new ArgumentOutOfRangeException (StringDecoder.DecodeText("ᒶᓊᓡᓒᓖᓞᓖᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒼᓎᓎᓍ"), value, null);
		if(value < GetUsageCount()) {
			_UsageLimit = GetUsageCount();
			SetUsageCount(value);
		}
		else
			_UsageLimit = value;
	}

	public bool IsRegistryBacked() {
		return _RegistryBacked;
	}

	public void SetRegistryBacked(bool value) {
		ThrowIfReadOnly ();
		_RegistryBacked = value;
	}

	/// <summary>
	/// True only when registry-backed and the effective serial from GetSerialNumber differs from
	/// the instance id.
	/// </summary>
	internal bool IsSerialOverridden() {
		if(!_RegistryBacked)
			return false;
		return GetSerialNumber() != GetInstanceId();
	}

	public DayCount GetExpirationDays() {
		return _ExpirationDays;
	}

	public void SetExpirationDays(DayCount value) {
		ThrowIfReadOnly ();
		_ExpirationDays = value;
	}

	public string GetInstanceId() {
		return _InstanceId;
	}

	public void SetInstanceId(string value) {
		ThrowIfReadOnly ();
		_InstanceId = value;
	}

	/// <summary>
	/// The instance id doubles as the serial unless a version 2.0 registry-backed licence holds a
	/// non-empty serial in shared settings.
	/// </summary>
	public string GetSerialNumber() {
		if(GetLicenseVersion() < Version20 || !IsRegistryBacked() || GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒼᒮᒻᒲᒪᒵᒷᒾᒶᒫᒮᒻ")] == null || GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒼᒮᒻᒲᒪᒵᒷᒾᒶᒫᒮᒻ")].Length == 0)
			return GetInstanceId();
		return GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒼᒮᒻᒲᒪᒵᒷᒾᒶᒫᒮᒻ")];
	}

	/// <summary>
	/// In the registry-backed 2.0 case a serial equal to the instance id clears the stored entry.
	/// An empty value, or one starting with the instance id, is stored, e.g. instance "ABC" accepts
	/// "ABC-123". Anything else throws with the current serial. Older or non-registry licences
	/// simply replace the instance id.
	/// </summary>
	public void SetSerialNumber(string value) {
		if(GetLicenseVersion() < Version20 || !IsRegistryBacked())
			SetInstanceId(value);
		else if(value == GetInstanceId())
			GetSharedSettings().Remove(StringDecoder.DecodeText("ᓁᒵᓈᒼᒮᒻᒲᒪᒵᒷᒾᒶᒫᒮᒻ"));
		else if(value == null || value.Length == 0 || value.StartsWith(GetInstanceId()))
			GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒼᒮᒻᒲᒪᒵᒷᒾᒶᒫᒮᒻ")] = value;
		else
			throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒶᓒᓜᓖᓊᓝᓌᓑ"), new object[] { GetSerialNumber() });
	}

	public IValueSink GetPrivateSettings() {
		return _PrivateSettings;
	}

	public IValueSink GetSharedSettings() {
		return _SharedSettings;
	}

	public DateTime ExceptionMessages() {
		return _ExpiryDate;
	}

	public void SetExpiryDate(DateTime value) {
		ThrowIfReadOnly ();
		_ExpiryDate = value;
	}

	public string GetProductTitle() {
		return _ProductTitle;
	}

	public void SetProductTitle(string value) {
		ThrowIfReadOnly ();
		_ProductTitle = value;
	}

	public string GetContactInfo() {
		return _ContactInfo;
	}

	public void SetContactInfo(string value) {
		ThrowIfReadOnly ();
		_ContactInfo = value;
	}

	public string GetRegistrationCode() {
		return _RegistrationCode;
	}

	public void SetRegistrationCode(string value) {
		ThrowIfReadOnly ();
		_RegistrationCode = value;
	}

	/// <summary>
	/// False unless a serial record is attached and the private setting read here exists and equals
	/// the fixed text compared against.
	/// </summary>
	internal bool IsDefaultInstance() {
		if(serialRecord == null)
			return false;
		if(GetPrivateSettings()[StringDecoder.DecodeText("ᓈᓈᓁᒵᓈᒹᒻᒸ")] == null)
			return false;
		return GetPrivateSettings()[StringDecoder.DecodeText("ᓈᓈᓁᒵᓈᒹᒻᒸ")] == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
	}

	public LicenseEncoder GetSerialRecord() {
		if(serialRecord == null && GetLicenseStorage() != null)
			return GetLicenseStorage().SerialRecord;
		else
			return serialRecord;
	}

	public string GetLicenseXml() {
		return this.SerializeToXml();
	}

	public void SetLicenseXml(string value) {
		this.LoadXml (value);
	}

	public string GetValidationMessage() {
		return _ValidationMessage;
	}

	/// <summary>
	/// Null or empty clears the accumulated message. Each later value is appended after a
	/// separator, so one validation run can report several failures in a single string.
	/// </summary>
	public void AppendValidationMessage(string value) {
		if(value == null || value.Length == 0) {
			_ValidationMessage = null;
			return;
		}
		if(_ValidationMessage != null && _ValidationMessage.Length > 0)
			_ValidationMessage += StringDecoder.DecodeText("ᒉᒖᒖᒧᒉ");
		_ValidationMessage += value;
	}

	public Type GetLicensedType() {
		return _LicensedType;
	}

	public bool IsLicenseChecked() {
		return _LicenseChecked;
	}

	public void SetLicenseChecked(bool value) {
		ThrowIfReadOnly();
		_LicenseChecked = value;
	}

	public string GetLicensePath() {
		return _LicensePath;
	}

	public void SetLicensePath(string value) {
		_LicensePath = value;
	}

	public ProtectedLicense GetParentLicense() {
		return _ParentLicense;
	}

	/// <summary>
	/// Null always clears the parent. Any other value must be accepted by the storage object's
	/// CanParent, otherwise a LicenseException is thrown and the old parent stays.
	/// </summary>
	public void SetParentLicense(ProtectedLicense value) {
		if(value == null || GetLicenseStorage().CanParent(value)) {
			_ParentLicense = value;
			return;
		}
		throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒾᓗᓕᓘᓌᓔᓎᓍᒼᓊᓖᓎᒹᓊᓌᓔ"));
	}

	public bool HasProviderLicense() {
		return FindLicense(typeof(ProviderLicense)) != null;
	}

	public bool ErrorReporter() {
		return FindLicense(typeof(WebLicense)) != null;
	}

	/// <summary>
	/// Expired only when a WebLicense exists, is not activated, and its grace period ended before
	/// the current UTC time; with no WebLicense the result is false.
	/// </summary>
	public bool IsTrialExpired() {
		WebLicense webLicense = FindLicense(typeof(WebLicense)) as WebLicense;
		if(webLicense == null)
			return false;
		return !webLicense.IsActivated && webLicense.GracePeriodEnd < DateTime.UtcNow;
	}

	public bool HasModuleLicense() {
		return FindLicense(typeof(EmailLimit)) != null;
	}

	public bool IsReadOnly() {
		return _IsReadOnly;
	}

	/// <summary>
	/// An expiry within ten years always needs renewal. A farther expiry, such as the hundred-year
	/// default, needs renewal only if some top-level limit item reports itself time-sensitive.
	/// </summary>
	public bool NeedsRenewal() {
		if(ExceptionMessages() > DateTime.Now.AddYears(10)) {
			foreach(LicenseLimit limit in GetLicenseList()) {
				if(limit.IsTimeSensitive)
					return true;
			}
			return false;
		}
		return true;
	}

	internal DateTime GetLastChecked() {
		return _LastChecked;
	}

	internal void SetLastChecked(DateTime value) {
		_LastChecked = value;
	}

	internal DateTime GetLastVerified() {
		return _LastVerified;
	}

	internal void SetLastVerified(DateTime value) {
		_LastVerified = value;
	}

	internal ValidationState GetValidationState() {
		return _ValidationState;
	}

	internal void SetValidationState(ValidationState value) {
		_ValidationState = value;
	}

	public static bool IsWebHosted() {
		return _IsWebHosted;
	}

	/// <summary>
	/// Checks the cached hosting flag first, so HttpContext is consulted only in processes that
	/// InitializeEnvironment judged web-hosted.
	/// </summary>
	public static bool IsHttpContextAvailable() {
		if (!IsWebHosted())
			return false;
		else
			return HttpContext.Current != null;
	}

	/// <summary>
	/// Lazily resolved from configuration relative to the application base; an empty cached value
	/// is re-read on the next call.
	/// </summary>
	public static string GetLicenseDirectory() {
		lock(typeof(ProtectedLicense)) {
			if(_LicenseDirectory == null || _LicenseDirectory.Length == 0)
				_LicenseDirectory = ResolveLicensePath(global::ConfigReader.GetConfigValue(StringDecoder.DecodeText("ᒴᓎᓢᒯᓘᓕᓍᓎᓛ"), StringDecoder.DecodeText("ᒴᓎᓢᓜ"), StringDecoder.DecodeText("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ")));
			return _LicenseDirectory;
		}
	}

	/// <summary>
	/// The field keeps the full path, but the settings store keeps the value as given; null or
	/// empty removes the stored setting and forces a fresh lookup next time.
	/// </summary>
	public static void SetLicenseDirectory(string value) {
		lock(typeof(ProtectedLicense)) {
			_LicenseDirectory = (value == null || value.Length == 0) ? value : System.IO.Path.GetFullPath(value);
			if(value == null || value.Length == 0)
				GetSettingsStore().RemoveValue(StringDecoder.DecodeText("ᒴᓎᓢᒯᓘᓕᓍᓎᓛ"));
			else
				GetSettingsStore().SetValue(StringDecoder.DecodeText("ᒴᓎᓢᒯᓘᓕᓍᓎᓛ"), value);
		}
	}

	/// <summary>
	/// Each configured entry is resolved relative to the application base, and a missing setting
	/// becomes an empty array. Because empty also triggers a reload, configuration is re-read on
	/// every call until some path exists.
	/// </summary>
	public static string[] GetSearchPaths() {
		lock(typeof(ProtectedLicense)) {
			if(_SearchPaths == null || _SearchPaths.Length == 0) {
				_SearchPaths = global::ConfigReader.GetConfigValues(StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒯᓘᓕᓍᓎᓛ"), StringDecoder.DecodeText("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
				if(_SearchPaths == null)
					_SearchPaths = new string[0];
				else {
					for(int pos = 0; pos < _SearchPaths.Length; pos++)
						_SearchPaths[pos] = ResolveLicensePath(_SearchPaths[pos]);
				}
			}
		}
		return _SearchPaths;
	}

	public static void SetSearchPaths(string[] value) {
		lock(typeof(ProtectedLicense)) {
			_SearchPaths = value;
			if(value == null || value.Length == 0)
				GetSettingsStore().RemoveValue(StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒯᓘᓕᓍᓎᓛ"));
			else
				GetSettingsStore().SetValues(StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒯᓘᓕᓍᓎᓛ"), value);
		}
	}

	/// <summary>
	/// Same lazy, resolved lookup as GetLicenseDirectory, for a second directory.
	/// </summary>
	public static string GetSecondaryDirectory() {
		lock(typeof(ProtectedLicense)) {
			if(_SecondaryDirectory == null || _SecondaryDirectory.Length == 0)
				_SecondaryDirectory = ResolveLicensePath(global::ConfigReader.GetConfigValue(StringDecoder.DecodeText("ᒽᓎᓖᓙᓕᓊᓝᓎᒯᓘᓕᓍᓎᓛ"), StringDecoder.DecodeText("ᒽᓎᓖᓙᓕᓊᓝᓎᓜ"), StringDecoder.DecodeText("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ")));
			return _SecondaryDirectory;
		}
	}

	public static void SetSecondaryDirectory(string value) {
		lock(typeof(ProtectedLicense)) {
			_SecondaryDirectory = (value == null || value.Length == 0) ? value : System.IO.Path.GetFullPath(value);
			if(value == null || value.Length == 0)
				GetSettingsStore().RemoveValue(StringDecoder.DecodeText("ᒽᓎᓖᓙᓕᓊᓝᓎᒯᓘᓕᓍᓎᓛ"));
			else
				GetSettingsStore().SetValue(StringDecoder.DecodeText("ᒽᓎᓖᓙᓕᓊᓝᓎᒯᓘᓕᓍᓎᓛ"), value);
		}
	}

	/// <summary>
	/// Read from configuration as given, without path resolution, and cached when non-empty.
	/// </summary>
	public static string GetLicenseDataSource() {
		lock(typeof(ProtectedLicense)) {
			if(_LicenseDataSource == null || _LicenseDataSource.Length == 0)
				_LicenseDataSource = global::ConfigReader.GetConfigValue(StringDecoder.DecodeText("ᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒼᓝᓛᓒᓗᓐ"), null, StringDecoder.DecodeText("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
			return _LicenseDataSource;
		}
	}

	public static void SetLicenseDataSource(string value) {
		lock(typeof(ProtectedLicense)) {
			_LicenseDataSource = value;
			if(value == null || value.Length == 0)
				GetSettingsStore().RemoveValue(StringDecoder.DecodeText("ᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒼᓝᓛᓒᓗᓐ"));
			else
				GetSettingsStore().SetValue(StringDecoder.DecodeText("ᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒼᓝᓛᓒᓗᓐ"), value);
		}
	}

	/// <summary>
	/// Starts from the common program files folder plus a fixed suffix, then a non-empty registry
	/// value replaces it, checked under the current user before the local machine. Errors are
	/// swallowed, so the folder-based path remains if the registry read fails.
	/// </summary>
	public static string GetProgramDataPath() {
		if (_ProgramDataPath == null) {
			lock (typeof(ProtectedLicense)) {
				if (_ProgramDataPath == null) {
					RegistryKey key = null;
					try {
						_ProgramDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + StringDecoder.DecodeText("ᓅᓁᓑᓎᓘᓅᒼᓑᓊᓛᓎᓍᒵᓒᓌᓎᓗᓜᓎᓜ");
						key = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᓁᓑᓎᓘᓅᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
						if (key == null)
							key = Registry.LocalMachine.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᓁᓑᓎᓘᓅᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
						string sharedFolder = null;
						if (key != null)
							sharedFolder = key.GetValue (StringDecoder.DecodeText("ᒼᓑᓊᓛᓎᓍᒵᓒᓌᓎᓗᓜᓎᒯᓘᓕᓍᓎᓛ")) as string;
						if (sharedFolder != null && sharedFolder.Length > 0)
							_ProgramDataPath = sharedFolder;
					}
					catch {
					}
					finally {
						if (key != null)
							key.Close ();
					}
				}
			}
		}
		return _ProgramDataPath;
	}

	/// <summary>
	/// Begins with the system default proxy. Configuration wins over the registry, and the registry
	/// is read only when no proxy address is configured; if neither registry hive has the key, the
	/// default stays. An empty address selects a direct, proxy-less connection. Any exception
	/// leaves whatever proxy was set last.
	/// </summary>
	public static IWebProxy GetWebProxy() {
		if (_WebProxy == null) {
			lock (typeof(ProtectedLicense)) {
				if (_WebProxy == null) {
					_WebProxy = GlobalProxySelection.Select;
					RegistryKey key = null;
					try {
						string specifiedProxy = null;
						string specifiedProxyUsername = null;
						string specifiedProxyPassword = null;
						specifiedProxy = global::ConfigReader.GetConfigValue (StringDecoder.DecodeText ("ᒹᓛᓘᓡᓢᒪᓍᓍᓛᓎᓜᓜ"), null, StringDecoder.DecodeText ("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
						if (specifiedProxy != null) {
							specifiedProxyUsername = global::ConfigReader.GetConfigValue (StringDecoder.DecodeText ("ᒹᓛᓘᓡᓢᒾᓜᓎᓛᓗᓊᓖᓎ"), null, StringDecoder.DecodeText ("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
							specifiedProxyPassword = global::ConfigReader.GetConfigValue (StringDecoder.DecodeText ("ᒹᓛᓘᓡᓢᒹᓊᓜᓜᓠᓘᓛᓍ"), null, StringDecoder.DecodeText ("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
						} else {
							key = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText ("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᓁᓑᓎᓘᓅᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
							if (key == null)
								key = Registry.LocalMachine.OpenSubKey(StringDecoder.DecodeText ("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᓁᓑᓎᓘᓅᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
							if(key == null)
								return _WebProxy;
							if (key != null)
								specifiedProxy = key.GetValue (StringDecoder.DecodeText ("ᒹᓛᓘᓡᓢᒪᓍᓍᓛᓎᓜᓜ")) as string;
							specifiedProxyUsername = key.GetValue (StringDecoder.DecodeText ("ᒹᓛᓘᓡᓢᒾᓜᓎᓛᓗᓊᓖᓎ")) as string;
							specifiedProxyPassword = key.GetValue (StringDecoder.DecodeText ("ᒹᓛᓘᓡᓢᒹᓊᓜᓜᓠᓘᓛᓍ")) as string;
						}
						if (specifiedProxy != null && specifiedProxy.Length == 0)
							_WebProxy = GlobalProxySelection.GetEmptyWebProxy ();
						else if (specifiedProxyUsername != null && specifiedProxyUsername.Length > 0) {
							string justUser = null;
							string domain = null;
							int idx = specifiedProxyUsername.IndexOf ('\\');
							if (idx == -1)
								idx = specifiedProxyUsername.IndexOf ('/');
							if (idx != -1) {
								domain = specifiedProxyUsername.Substring (0, idx);
								justUser = specifiedProxyUsername.Substring (idx + 1);
							}
							else
								justUser = specifiedProxyUsername;
							_WebProxy = new WebProxy (specifiedProxy, false, new string[0], new NetworkCredential (justUser, specifiedProxyPassword, domain));
						}
						else
							_WebProxy = new WebProxy (specifiedProxy, false);
					}
					catch {
					}
					finally {
						if (key != null)
							key.Close ();
					}
				}
			}
		}
		return _WebProxy;
	}

	internal static void SetWebProxy (IWebProxy webProxy) {
		lock (typeof(ProtectedLicense)) {
			_WebProxy = webProxy;
		}
	}

	/// <summary>
	/// Platform values with either low bit set query the Win32 remote-session system metric, e.g.
	/// Win32NT (2) does; others such as Unix (4, since 4 &amp; 3 is 0) are treated as local.
	/// </summary>
	public static bool IsRemoteSession() {
		if (_RemoteSession == -1) {
			lock (typeof(ProtectedLicense)) {
				if (_RemoteSession == -1) {
					if (((int) Environment.OSVersion.Platform & 3) != 0)
						_RemoteSession = GetSystemMetrics(4096) == 0 ? 0 : 1;
					else
						_RemoteSession = 0;
				}
			}
		}
		return _RemoteSession == 1;
	}

	/// <summary>
	/// Computed without the type lock; concurrent first calls may both read configuration, but they
	/// store the same value.
	/// </summary>
	public static bool IsValidationSkipped() {
		if (_ValidationSkipped == -1)
			_ValidationSkipped = global::ConfigReader.GetConfigBool(StringDecoder.DecodeText("ᒭᓒᓜᓊᓋᓕᓎᒽᓛᓒᓊᓕᓜ"), false, StringDecoder.DecodeText("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ")) ? 1 : 0;
		return _ValidationSkipped == 1;
	}

	/// <summary>
	/// Reads the configured default, capping anything above CurrentVersion, e.g. "3.0" becomes 2.0.
	/// The result must equal a known version exactly, so "1.5" or "1.1.0" (a build component of 0
	/// differs from none) throws. The bad value stays cached, so every later call, and therefore
	/// every constructor, throws as well.
	/// </summary>
	public static Version GetDefaultVersion() {
		if (_DefaultVersion == null)
			_DefaultVersion = new Version (global::ConfigReader.GetConfigValue (StringDecoder.DecodeText ("ᒮᓖᓞᓕᓊᓝᓎᒿᓎᓛᓜᓒᓘᓗ"), CurrentVersion.ToString (), StringDecoder.DecodeText ("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ")));
		if (_DefaultVersion > CurrentVersion)
			_DefaultVersion = CurrentVersion;
		foreach (Version v in KnownVersions) {
			if (_DefaultVersion == v)
				return _DefaultVersion;
		}
		throw new LicenseException (StringDecoder.DecodeText ("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒮᓖᓞᓕᓊᓝᓎᒿᓎᓛᓜᓒᓘᓗ"));
	}

	internal static XmlConfigSection GetSettingsStore() {
		if (_SettingsStore == null)
			_SettingsStore = new XmlConfigSection (StringDecoder.DecodeText ("ᓁᓑᓎᓘᒘᒵᓒᓌᓎᓗᓜᓒᓗᓐ"));
		return _SettingsStore;
	}

	/// <summary>
	/// Runs once from the static constructor. A current HTTP context marks the process as
	/// web-hosted immediately. Otherwise it tries to load, and then free, a fixed library from the
	/// runtime directory, retrying the load once; success in both marks web hosting. All errors
	/// leave the flag false.
	/// </summary>
	internal static void InitializeEnvironment () {
		if (_EnvironmentInitialized == false) {
			lock (typeof(ProtectedLicense)) {
				if (_EnvironmentInitialized == false) {
					_EnvironmentInitialized = true;
					_IsWebHosted = false;
					try {
						try {
							if (HttpContext.Current != null) {
								_IsWebHosted = true;
								return;
							}
						}
						catch {
						}
						string libraryPath = RuntimeEnvironment.GetRuntimeDirectory() + StringDecoder.DecodeText("ᓊᓜᓙᓗᓎᓝᓈᓒᓜᓊᓙᓒᒗᓍᓕᓕ");
						if(File.Exists(libraryPath)) {
							IntPtr libHandle = LoadLibraryEx (libraryPath, IntPtr.Zero, 2);
							if (libHandle == IntPtr.Zero)
								libHandle = LoadLibraryEx (libraryPath, IntPtr.Zero, 2);
							if (libHandle != IntPtr.Zero && FreeLibrary (libHandle) != 0)
								_IsWebHosted = true;
						}
					}
					catch {
					}
				}
			}
		}
	}

	/// <summary>
	/// Requires a TrialLicense item, whose dialog is filled from the values. Only an OK result with
	/// a required serial, a skipped store or a registry-backed result saves the dialog's licence,
	/// stores this licence and records the chosen file path; every other outcome returns false.
	/// </summary>
	public bool ShowRegistrationDialog(NameValueCollection values) {
		TrialLicense trial = FindLicense(typeof(TrialLicense)) as TrialLicense;
		if(trial == null)
			return false;
		using(LicenseActivationForm form = trial.CreateDialog()) {
			form.LoadFromCollection(values);
			if(form.ShowDialog() == DialogResult.OK) {
				if(form.SerialRequired || form.SkipLicenseStore || form.License.IsRegistryBacked()) {
					form.License.SaveLicenseFile();
					global::LicenseKey.Store(this);
					this.SetLicensePath(form.LicenseFilePath);
					return true;
				}
			}
			return false;
		}
	}

	public bool PromptForRegistration() {
		return ShowRegistrationDialog(null);
	}

	/// <summary>
	/// Clears earlier messages, then defaults the application name to the short assembly name.
	/// Failure without any name reports a fixed message, otherwise the collected server errors
	/// become the validation message.
	/// </summary>
	public bool RegisterLicense(bool allServers, string applicationName) {
		AppendValidationMessage(null);
		StringBuilder stringErrs = new StringBuilder();
		if(applicationName == null || applicationName.Length == 0)
			applicationName = this.GetAssemblyName();
		if(applicationName == null || applicationName.Length == 0) {
			AppendValidationMessage(StringDecoder.DecodeText("ᒷᓘᒉᓔᓎᓢᓜᒉᓍᓎᓏᓒᓗᓎᓍᒗ"));
			return false;
		}

		bool ret = ValidateLicenseTree(allServers, this.GetLicenseList(), applicationName, stringErrs, false);
		if(!ret)
			this.AppendValidationMessage(stringErrs.ToString());
		return ret;
	}

	/// <summary>
	/// Requires a cache key. Every EmailLimit contacts its primary server and, when allServers is
	/// set, each mirror; groups are searched recursively. Calls continue after a failure so every
	/// error is collected, and any single failure makes the whole result false.
	/// </summary>
	internal bool ValidateLicenseTree(bool allServers, LicenseItemCollection lset, string applicationName, StringBuilder stringErrs, bool isUnregister) {
		bool ret = true;
		if(this.GetCacheKey() == null || this.GetCacheKey().Length == 0) {
			stringErrs.Append(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒵᓒᓌᓎᓗᓜᓎᒷᓘᓝᒼᓒᓐᓗᓎᓍ")));
			return false;
		}
		EmailLimit k;
		foreach(LicenseLimit ele in lset) {
			if(ele is EmailLimit) {
				k = ele as EmailLimit;
				ret &= CallLicenseServer(k.ServerUrl, applicationName, stringErrs, isUnregister);
				if(allServers) {
					foreach(string s in k.MirrorUrls)
						ret &= CallLicenseServer(s, applicationName, stringErrs, isUnregister);
				}
			}
			else if(ele is LicenseGroup) {
				// A failed group forces ret to false; a successful group leaves it unchanged.
				ret &= (ValidateLicenseTree(allServers, ((LicenseGroup) ele).GetLicense(), applicationName, stringErrs, isUnregister)) ? ret : false;
			}
		}
		return ret;
	}

	/// <summary>
	/// Each attempt builds a fresh client configured with the shared proxy and the UI culture
	/// header. On an exception ProxyDialog decides whether to retry, typically after a proxy
	/// change; otherwise the formatted error is appended and false is returned. The finally block
	/// disposes the client on every path, including that early return.
	/// </summary>
	internal bool CallLicenseServer(string serverUrl, string applicationName, StringBuilder stringErrs, bool isUnregister) {
		ElroraLicensingServer license = null;
		bool swtch = false;
		do {
			swtch = false;
			try {
				license = new ElroraLicensingServer();
				license.Url = serverUrl;
				license.Proxy = GetWebProxy();
				license.LicenseCultureSoapHeaderValue = new LicenseCultureSoapHeader();
				license.LicenseCultureSoapHeaderValue.CultureName = Thread.CurrentThread.CurrentUICulture.Name;
				if(isUnregister)
					license.Unregister(this.SerializeToXml(), applicationName);
				else
					license.Register(this.SerializeToXml(), applicationName);
			}
			catch(Exception e) {
				swtch = ProxyDialog.PromptForProxy(null, e, serverUrl);
				if(!swtch) {
					stringErrs.Append(
						LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒯᓊᓒᓕᓎᓍ"), new object[] { serverUrl, ErrorFormatter.Format(e) }));
					return false;
				}
			}
			finally {
				if(license != null)
					license.Dispose();
			}
		} while(swtch);
		return true;
	}

	/// <summary>
	/// Same name defaulting and message handling as RegisterLicense, but for one explicit server
	/// instead of the item tree.
	/// </summary>
	public bool RegisterWithServer(string serverUrl, string applicationName) {
		AppendValidationMessage(null);
		StringBuilder stringErrs = new StringBuilder();
		if(applicationName == null || applicationName.Length == 0)
			applicationName = this.GetAssemblyName();
		if(applicationName == null || applicationName.Length == 0) {
			AppendValidationMessage(StringDecoder.DecodeText("ᒷᓘᒉᓔᓎᓢᓜᒉᓍᓎᓏᓒᓗᓎᓍᒗ"));
			return false;
		}

		bool ret = CallLicenseServer(serverUrl, applicationName, stringErrs, false);
		if(!ret)
			this.AppendValidationMessage(stringErrs.ToString());
		return ret;
	}

	/// <summary>
	/// Walks the same tree as RegisterLicense with the unregister flag, so each server receives an
	/// unregister call.
	/// </summary>
	public bool UnregisterLicense(bool allServers, string applicationName) {
		AppendValidationMessage(null);
		StringBuilder stringErrs = new StringBuilder();
		if(applicationName == null || applicationName.Length == 0)
			applicationName = this.GetAssemblyName();
		if(applicationName == null || applicationName.Length == 0) {
			AppendValidationMessage(StringDecoder.DecodeText("ᒷᓘᒉᓔᓎᓢᓜᒉᓍᓎᓏᓒᓗᓎᓍᒗ"));
			return false;
		}

		bool ret = ValidateLicenseTree(allServers, this.GetLicenseList(), applicationName, stringErrs, true);
		if(!ret)
			this.AppendValidationMessage(stringErrs.ToString());
		return ret;
	}

	/// <summary>
	/// Single-server counterpart of UnregisterLicense.
	/// </summary>
	public bool UnregisterWithServer(string serverUrl, string applicationName) {
		AppendValidationMessage(null);
		StringBuilder stringErrs = new StringBuilder();
		if(applicationName == null || applicationName.Length == 0)
			applicationName = this.GetAssemblyName();
		if(applicationName == null || applicationName.Length == 0) {
			AppendValidationMessage(StringDecoder.DecodeText("ᒷᓘᒉᓔᓎᓢᓜᒉᓍᓎᓏᓒᓗᓎᓍᒗ"));
			return false;
		}

		bool ret = CallLicenseServer(serverUrl, applicationName, stringErrs, true);
		if(!ret)
			this.AppendValidationMessage(stringErrs.ToString());
		return ret;
	}

	/// <summary>
	/// Relative paths are anchored at the web application's root when a request is active, else at
	/// the AppDomain base directory. Path.Combine returns a rooted path unchanged, so absolute
	/// configured paths pass through.
	/// </summary>
	public static string ResolveLicensePath(string path) {
		if(IsHttpContextAvailable())
			return Path.Combine(HttpContext.Current.Request.MapPath(HttpContext.Current.Request.ApplicationPath), path);
		return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
	}

	public bool HasGuiLicenses() {
		return ContainsGuiLicense(GetLicenseList());
	}

	/// <summary>
	/// Depth-first search that stops at the first item, at any nesting level, reporting IsGui.
	/// </summary>
	internal bool ContainsGuiLicense(LicenseItemCollection items) {
		foreach(LicenseLimit item in items) {
			if(item.IsGui)
				return true;
			if(item is LicenseGroup && ContainsGuiLicense(((LicenseGroup) item).GetLicense()))
				return true;
		}
		return false;
	}

	public LicenseLimit FindLicense(Type type) {
		return FindLicenseIn(type, GetLicenseList());
	}

	/// <summary>
	/// Prefers items directly in this collection, then descends into groups in order, so a shallow
	/// match wins over a deeper one. Groups themselves are never returned, and derived types match
	/// through IsAssignableFrom.
	/// </summary>
	internal LicenseLimit FindLicenseIn(Type type, LicenseItemCollection items) {
		foreach(LicenseLimit item in items) {
			if(!(item is LicenseGroup) && type.IsAssignableFrom(item.GetType()))
				return item;
		}
		foreach(LicenseLimit item in items) {
			if(item is LicenseGroup) {
				LicenseLimit found = FindLicenseIn(type, ((LicenseGroup) item).GetLicense());
				if(found != null)
					return found;
			}
		}
		return null;
	}

	public ProviderLicense GetProviderLicense() {
		return FindLicense(typeof(ProviderLicense)) as ProviderLicense;
	}

	/// <summary>
	/// Only a missing entry (null) yields the default; an empty string is returned as stored.
	/// </summary>
	public string GetSettingOrDefault(string name, string defaultValue) {
		string value = GetPrivateSettings()[name];
		if(value != null)
			return value;
		return defaultValue;
	}

	public string GetAssemblyName () {
		if(GetAssemblyFullName() == null || GetAssemblyFullName().Length == 0) {
			if(GetLicensedType() != null)
				SetAssemblyFullName(GetLicensedType().Assembly.FullName);
			else
				return null;
		}
		int idx = GetAssemblyFullName().IndexOf(',');
		if(idx > -1)
			return GetAssemblyFullName().Substring(0, idx);
		else
			return GetAssemblyFullName();
	}

	public LicenseEncoder GetSerialRecordFor(string name) {
		string appId = GetAssemblyName();
		if(appId == null)
			return null;
		return LicenseEncoder.Create(appId, name);
	}

	public LicenseEncoder GetDefaultSerialRecord() {
		return GetSerialRecordFor(null);
	}

	[DebuggerHidden]
	public bool ValidateLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
		// Starts the registry walk thread if none is running and clears its stop flag under the
		// same lock the thread uses, then waits 20 ms before validating. The finally block sets
		// the stop flag on every exit path.
		lock(_RegistryKeyNames) {
			if (_RegistryScanThread == null) {
				_RegistryScanThread = new Thread (new ThreadStart (ScanRegistryKeys));
				_RegistryScanThread.Start ();
			}
			_StopRegistryScan = false;
		}
		Thread.Sleep (20);
		try {
			// Clears results of any previous run before the checks begin.
			SetLicensePath(null);
			SetParentLicense(null);
			_LicensedType = type;
			if (GetCacheKey() == null || GetCacheKey().Length == 0) {
				AppendValidationMessage (LocalizationManager.Instance.TranslateText (StringDecoder.DecodeText ("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓒᓐᓗᓊᓝᓞᓛᓎ")));
				return false;
			}
			if (GetLicenseVersion() > CurrentVersion) {
				AppendValidationMessage (LocalizationManager.Instance.TranslateText (StringDecoder.DecodeText ("ᒮᓈᒵᓊᓝᓎᓛᒿᓎᓛᓜᓒᓘᓗ")));
				return false;
			}
			// Version 1.0 licences must list the validated type's full name, or a special entry,
			// among their component names.
			if (GetLicenseVersion() == Version10 && !GetAssemblyNames().Contains(type.FullName) && !GetAssemblyNames().Contains(StringDecoder.DecodeText("ᒓ"))) {
				AppendValidationMessage (LocalizationManager.Instance.TranslateText (StringDecoder.DecodeText ("ᒮᓈᒶᓒᓜᓜᓒᓗᓐᒬᓘᓖᓙᓘᓗᓎᓗᓝᓜ")));
				return false;
			}
			// Expiry is compared against UTC now, so an expiry earlier than the current moment
			// fails with the date in the message.
			if(ExceptionMessages() < DateTime.UtcNow) {
				AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒵᓒᓌᓎᓗᓜᓎᒮᓡᓙᓒᓛᓎᓍ"), new object[] { ExceptionMessages() }));
				return false;
			}

			// For version 2.0 registry-backed licences a real serial is required. When none is
			// stored, an assembly-level LimitProvider may supply one, and provider errors are
			// ignored. The serial must then be non-null, differ from the instance id and pass the
			// serial record's check. A supplied serial is stored only when the stored one still
			// equals the instance id.
			if(GetLicenseVersion() >= Version20 && IsRegistryBacked()) {
				string s = GetSerialNumber();
				if(s == GetInstanceId()) {
					LimitProvider r = null;
					try {
						r = LimitProvider.GetForAssembly (GetLicensedType().Assembly);
						if(r != null && r.ProvidesSerialNumber)
							s = r.GetSerialNumber (this);
					}
					catch {
					}
				}
				if(s == null || s == GetInstanceId() || !GetSerialRecord().IsValidSerial (this, s)) {
					AppendValidationMessage (LocalizationManager.Instance.TranslateText (StringDecoder.DecodeText ("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒾᓗᓕᓘᓌᓔᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")));
					return false;
				}
				if(GetSerialNumber() == GetInstanceId())
					SetSerialNumber(s);
			}

			// Attaches this licence as the item list's document before validation if no owner has
			// been set.
			if(GetLicenseList().Document == null)
				GetLicenseList().Document = this;
			if(!GetLicenseList().Validate (context, type, instance, allowExceptions))
				return false;
			// LastChecked is updated on every successful item validation, LastVerified only when
			// exceptions were allowed.
			SetLastChecked(DateTime.UtcNow);
			if(allowExceptions)
				SetLastVerified(DateTime.UtcNow);

			// Licences that need renewal must pass the registry timestamp check, which then
			// records the current time, before the licence is saved.
			if(NeedsRenewal()) {
				if(!CheckRegistryDate())
					return false;
				WriteRegistryDate();
			}
			SaveLicenseFile ();
			return true;
		} finally {
			_StopRegistryScan = true;
		}
	}

	/// <summary>
	/// Builds the key list once, from the classes root, or from a current-user subkey if that
	/// fails. It then steps through the names until stopped. With 100 or more names only one key in
	/// seven is opened: the counter starts at 10 and resets after each open, e.g. it opens at 10,
	/// skips 0 through 5, and opens again at 6. Smaller lists open every key. Clearing the thread
	/// field under the lock lets the next ValidateLicense start a new walk.
	/// </summary>
	internal void ScanRegistryKeys() {
		try {
			lock (_RegistryKeyNames) {
				try {
					if (_RegistryKeyNames.Count == 0) {
						_RegistryKeyNames.AddRange (Registry.ClassesRoot.GetSubKeyNames ());
						_RegistryScanRoot = Registry.ClassesRoot;
					}
				} catch {
					if (_RegistryKeyNames.Count == 0) {
						_RegistryScanRoot = Registry.CurrentUser.OpenSubKey (StringDecoder.DecodeText ("ᓜᓘᓏᓝᓠᓊᓛᓎᓅᓌᓕᓊᓜᓜᓎᓜ"));
						_RegistryKeyNames.AddRange (_RegistryScanRoot.GetSubKeyNames ());
					}
				}
			}

			int specialTrap = 10;
			while (_RegistryScanIndex < _RegistryKeyNames.Count && !_StopRegistryScan) {
				if (specialTrap++ > 5 || _RegistryKeyNames.Count < 100) {
					specialTrap = 0;
					try {
						using (RegistryKey k = _RegistryScanRoot.OpenSubKey (_RegistryKeyNames[_RegistryScanIndex], false))
							k.Close ();
					}
					catch {
					}
				}
				Thread.Sleep (1);
				System.Threading.Interlocked.Increment (ref _RegistryScanIndex);
			}
			lock (_RegistryKeyNames) {
				_RegistryScanThread = null;
			}
		}
		finally {
			if (_RegistryScanRoot != null)
				_RegistryScanRoot.Close ();
		}
	}

	/// <summary>
	/// Shared storage is written to the program data path under a name built from the storage file
	/// name, the licensed assembly's name and its major and minor version, so different versions
	/// keep separate copies; otherwise the storage saves in place. The flag is cleared only after
	/// the save returns.
	/// </summary>
	internal void SaveLicenseFile () {
		if(needsPersist) {
			if(GetLicenseStorage().IsShared()) {
				string id = Path.Combine (GetProgramDataPath(), Path.GetFileNameWithoutExtension(GetLicenseStorage().GetSavePath()));
				AssemblyName assemblyInfo = GetLicensedType().Assembly.GetName ();
				id = id + StringDecoder.DecodeText ("ᒗ") + assemblyInfo.Name
					+ StringDecoder.DecodeText ("ᒗ") + assemblyInfo.Version.Major.ToString ()
					+ StringDecoder.DecodeText ("ᒗ") + assemblyInfo.Version.Minor.ToString ()
					+ StringDecoder.DecodeText ("ᒗᓕᓒᓌ");
				GetLicenseStorage().SaveAs (id, true);
			}
			else
				GetLicenseStorage().Save (true);
			needsPersist = false;
		}
	}

	/// <summary>
	/// Missing signature, version or serial data returns false before any field changes. Every
	/// setter checks read-only. Version 1.0 documents need at least one component name, version 1.1
	/// adds the assembly name and both settings bags, and version 2.0 adds the usage element. Any
	/// exception returns false but keeps the fields already assigned, and the item list is reloaded
	/// only after success.
	/// </summary>
	public bool ReadXml(XmlNode node) {
		ThrowIfReadOnly ();
		Version firstVersionOfXelTranslation = Version11;
		try {
			if(node.Attributes[StringDecoder.DecodeText ("ᓜᓒᓐᓗᓊᓝᓞᓛᓎ")] == null
				|| node.Attributes[StringDecoder.DecodeText ("ᓟᓎᓛᓜᓒᓘᓗ")] == null
				|| node[StringDecoder.DecodeText ("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")] == null)
				return false;
			SetCacheKey(node.Attributes[StringDecoder.DecodeText ("ᓜᓒᓐᓗᓊᓝᓞᓛᓎ")].Value);
			SetLicenseVersion(new Version (node.Attributes[StringDecoder.DecodeText ("ᓟᓎᓛᓜᓒᓘᓗ")].Value));
			SetInstanceId(node[StringDecoder.DecodeText ("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")].InnerText);
			if(node[StringDecoder.DecodeText ("ᒾᓜᓎᓛ")] != null)
				SetOwnerName(node[StringDecoder.DecodeText ("ᒾᓜᓎᓛ")].InnerText);
			if(node[StringDecoder.DecodeText ("ᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")] != null)
				ConfigReader(node[StringDecoder.DecodeText ("ᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")].InnerText);
			if(node[StringDecoder.DecodeText ("ᒮᓡᓙᓒᓛᓎᓜ")] != null)
				SetExpiryDate(XmlConvert.ToDateTime(node[StringDecoder.DecodeText ("ᒮᓡᓙᓒᓛᓎᓜ")].InnerText));
			if(node[StringDecoder.DecodeText ("ᒲᓜᓜᓞᓎᓛᒾᓛᓕ")] != null)
				SetProductTitle(node[StringDecoder.DecodeText ("ᒲᓜᓜᓞᓎᓛᒾᓛᓕ")].InnerText);
			if(node[StringDecoder.DecodeText ("ᒽᓊᓐ")] != null)
				SetContactInfo(node[StringDecoder.DecodeText ("ᒽᓊᓐ")].InnerText);
			if(node[StringDecoder.DecodeText ("ᒽᓢᓙᓎ")] != null)
				SetRegistrationCode(node[StringDecoder.DecodeText ("ᒽᓢᓙᓎ")].InnerText);
			GetAssemblyNames().Clear ();
			foreach (XmlNode vendorEle in node.SelectNodes(StringDecoder.DecodeText ("ᒬᓘᓖᓙᓘᓗᓎᓗᓝ"))) {
				GetAssemblyNames().Add (vendorEle.InnerText);
			}
			if(GetLicenseVersion() < firstVersionOfXelTranslation && GetAssemblyNames().Count == 0)
				return false;
			else {
				if(GetLicenseVersion() >= Version11) {
					if (node.Attributes[StringDecoder.DecodeText ("ᓊᓜᓜᓎᓖᓋᓕᓢᒷᓊᓖᓎ")] != null)
						SetAssemblyFullName(node.Attributes[StringDecoder.DecodeText ("ᓊᓜᓜᓎᓖᓋᓕᓢᒷᓊᓖᓎ")].Value);
					XmlNode lic = node.SelectSingleNode(StringDecoder.DecodeText ("ᒿᓊᓕᓞᓎᓜ"));
					if(lic != null)
						GetPrivateSettings().LoadFromXml(lic);
					lic = node.SelectSingleNode(StringDecoder.DecodeText ("ᒶᓎᓝᓊᒘᒿᓊᓕᓞᓎᓜ"));
					if(lic != null)
						GetSharedSettings().LoadFromXml(lic);
					if(GetLicenseVersion() >= Version20 && node[StringDecoder.DecodeText ("ᒾᓗᓕᓘᓌᓔᒫᓢᒼᓎᓛᓒᓊᓕ")] != null) {
						XmlNode usage = node[StringDecoder.DecodeText ("ᒾᓗᓕᓘᓌᓔᒫᓢᒼᓎᓛᓒᓊᓕ")];
						SetRegistryBacked(XmlConvert.ToBoolean(usage.InnerText));
						if(usage.Attributes[StringDecoder.DecodeText ("ᓊᓌᓌᓎᓙᓝᓎᓍᒼᓒᓣᓎᓜ")] != null)
							SetExpirationDays(XmlConvert.ToInt32(usage.Attributes[StringDecoder.DecodeText ("ᓊᓌᓌᓎᓙᓝᓎᓍᒼᓒᓣᓎᓜ")].Value));
						if(usage.Attributes[StringDecoder.DecodeText ("ᓖᓒᓗᓒᓖᓞᓖᒼᓎᓎᓍ")] != null)
							SetUsageCount(XmlConvert.ToInt32(usage.Attributes[StringDecoder.DecodeText ("ᓖᓒᓗᓒᓖᓞᓖᒼᓎᓎᓍ")].Value));
						if(usage.Attributes[StringDecoder.DecodeText ("ᓖᓊᓡᓒᓖᓞᓖᒼᓎᓎᓍ")] != null)
							SetUsageLimit(XmlConvert.ToInt32(usage.Attributes[StringDecoder.DecodeText ("ᓖᓊᓡᓒᓖᓞᓖᒼᓎᓎᓍ")].Value));
					}
				}
			}
		}
		catch
		{
			return false;
		}
		GetLicenseList().Clear();
		GetLicenseList().LoadItems(node[StringDecoder.DecodeText ("ᒵᓒᓖᓒᓝᓜ")]);
		return true;
	}

	/// <summary>
	/// Appends the licence as an element in the form ReadXml reads.
	/// </summary>
	public XmlNode WriteXml(XmlNode parent) {
		XmlDocument doc = parent.OwnerDocument;
		XmlElement node = doc.CreateElement(StringDecoder.DecodeText ("ᒵᓒᓌᓎᓗᓜᓎ"));
		node.SetAttribute(StringDecoder.DecodeText ("ᓜᓒᓐᓗᓊᓝᓞᓛᓎ"), GetCacheKey());
		node.SetAttribute(StringDecoder.DecodeText ("ᓟᓎᓛᓜᓒᓘᓗ"), GetLicenseVersion().ToString());
		if(GetLicenseVersion() >= Version11 && GetAssemblyFullName() != null)
			node.SetAttribute(StringDecoder.DecodeText ("ᓊᓜᓜᓎᓖᓋᓕᓢᒷᓊᓖᓎ"), GetAssemblyFullName());
		// Each name paired with its value; null values are skipped below, so absent fields read
		// back as unset.
		string[,] fields = new string[,] {
			{ StringDecoder.DecodeText ("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ"), GetInstanceId() },
			{ StringDecoder.DecodeText ("ᒾᓜᓎᓛ"), GetOwnerName() },
			{ StringDecoder.DecodeText ("ᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ"), GetCustomerName() },
			{ StringDecoder.DecodeText ("ᒮᓡᓙᓒᓛᓎᓜ"), XmlConvert.ToString(ExceptionMessages(), XmlDateTimeSerializationMode.RoundtripKind) },
			{ StringDecoder.DecodeText ("ᒲᓜᓜᓞᓎᓛᒾᓛᓕ"), GetProductTitle() },
			{ StringDecoder.DecodeText ("ᒽᓊᓐ"), GetContactInfo() },
			{ StringDecoder.DecodeText ("ᒽᓢᓙᓎ"), GetRegistrationCode() } };
		for(int i = 0; i < fields.GetLength(0); i++) {
			if(fields[i, 1] != null)
				node.AppendChild(doc.CreateElement(fields[i, 0])).InnerText = fields[i, 1];
		}
		foreach(string name in GetAssemblyNames())
			node.AppendChild(doc.CreateElement(StringDecoder.DecodeText ("ᒬᓘᓖᓙᓘᓗᓎᓗᓝ"))).InnerText = name;
		// Version-gated sections mirror ReadXml, so a licence written at one version reads back
		// the same fields.
		if(GetLicenseVersion() >= Version11) {
			GetPrivateSettings().WriteXml(node);
			GetSharedSettings().WriteXml(node.AppendChild(doc.CreateElement(StringDecoder.DecodeText ("ᒶᓎᓝᓊ"))));
		}
		if(GetLicenseVersion() >= Version20) {
			XmlElement usage = doc.CreateElement(StringDecoder.DecodeText ("ᒾᓗᓕᓘᓌᓔᒫᓢᒼᓎᓛᓒᓊᓕ"));
			usage.InnerText = XmlConvert.ToString(IsRegistryBacked());
			usage.SetAttribute(StringDecoder.DecodeText ("ᓊᓌᓌᓎᓙᓝᓎᓍᒼᓒᓣᓎᓜ"), XmlConvert.ToString(GetExpirationDays()));
			usage.SetAttribute(StringDecoder.DecodeText ("ᓖᓒᓗᓒᓖᓞᓖᒼᓎᓎᓍ"), XmlConvert.ToString(GetUsageCount()));
			usage.SetAttribute(StringDecoder.DecodeText ("ᓖᓊᓡᓒᓖᓞᓖᒼᓎᓎᓍ"), XmlConvert.ToString(GetUsageLimit()));
			node.AppendChild(usage);
		}
		GetLicenseList().SaveItems(node);
		parent.AppendChild(node);
		return node;
	}

	/// <summary>
	/// Clearing XmlResolver stops the parser from fetching external resources named in the text. A
	/// document without a root element throws instead of returning false.
	/// </summary>
	public void LoadXml(string xmlStr) {
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.AppendChild (xmlDoc.CreateXmlDeclaration (StringDecoder.DecodeText ("ᒚᒗᒙ"), StringDecoder.DecodeText ("ᒾᒽᒯᒖᒡ"), null));
		xmlDoc.LoadXml (xmlStr);
		if (xmlDoc.DocumentElement == null)
			throw new LicenseException (StringDecoder.DecodeText ("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒵᓒᓌᓎᓗᓜᓎ"));
		ReadXml(xmlDoc.DocumentElement);
	}

	/// <summary>
	/// The licence element is written under a temporary root, and only the root's inner XML is
	/// returned, so the text holds the licence element alone with no declaration.
	/// </summary>
	public string SerializeToXml() {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.AppendChild (xmlDoc.CreateXmlDeclaration (StringDecoder.DecodeText ("ᒚᒗᒙ"), StringDecoder.DecodeText ("ᒾᒽᒯᒖᒡ"), null));
		xmlDoc.AppendChild (xmlDoc.CreateElement (StringDecoder.DecodeText ("ᒭᓞᓖᓖᓢ")));
		WriteXml (xmlDoc.DocumentElement);
		return xmlDoc.DocumentElement.InnerXml;
	}

	internal void SetLicenseStorage(FileDownloader storage) {
		_LicenseStorage = storage;
	}

	public string GetAssemblyNamesJoined() {
		string[] ret = new string[GetAssemblyNames().Count];
		GetAssemblyNames().CopyTo (ret, 0);
		return string.Join (StringDecoder.DecodeText ("ᒕ"), ret);
	}

	/// <summary>
	/// Splits on commas and trims each part, e.g. " A, B" gives "A" and "B"; a null argument
	/// throws.
	/// </summary>
	public void SetAssemblyNamesFromText(string names) {
		ThrowIfReadOnly ();
		string[] names2 = names.Split(',');
		GetAssemblyNames().Clear ();
		foreach (string s in names2)
			GetAssemblyNames().Add(s.Trim());
	}

	/// <summary>
	/// The shallow copy shares the item list and settings bags with the original, so the holder
	/// count is raised under the list's lock to keep Dispose from releasing shared items while
	/// either copy lives.
	/// </summary>
	internal ProtectedLicense CloneLicense() {
		ProtectedLicense cc = null;
		lock(GetLicenseList()) {
			cc = base.MemberwiseClone () as ProtectedLicense;
			cc.GetLicenseList().Revision++;
		}
		return cc;
	}

	/// <summary>
	/// Freezes the scalar fields, the item list and the private settings; shared settings stay
	/// writable, so the display and serial overrides can still change.
	/// </summary>
	internal void MarkReadOnly() {
		_IsReadOnly = true;
		GetLicenseList().MakeReadOnly();
		GetPrivateSettings().MakeReadOnly();
	}

	internal void ThrowIfReadOnly() {
		if(IsReadOnly())
			throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒵᓒᓌᓎᓗᓜᓎᒻᓎᓊᓍᒸᓗᓕᓢ"));
	}

	/// <summary>
	/// The registry location combines assembly name, serial and major and minor version, so each
	/// serial and version pair keeps its own timestamp. A missing key gets the current time and
	/// passes. An unreadable or missing value fails, and a stored time more than 20 minutes ahead
	/// of UTC now fails with a message. Other errors are swallowed and the check passes.
	/// </summary>
	internal bool CheckRegistryDate () {
		Version v = GetLicensedType().Assembly.GetName().Version;
		string uniqueSubLocation = GetLicensedType().Assembly.GetName().Name + StringDecoder.DecodeText ("ᒗ") + GetSerialNumber() + StringDecoder.DecodeText ("ᒗ") + v.Major + StringDecoder.DecodeText ("ᒗ") + v.Minor;
		bool wasNotFound = false;
		RegistryKey key = LicenseLimit.OpenOrCreateRegistryKey(uniqueSubLocation, false, out wasNotFound);
		try {
			if(wasNotFound) { // cannot find subkey, write new one
				string keyValue = LicenseLimit.ProtectValue(DateTime.UtcNow.ToString(StringDecoder.DecodeText("ᓜ"), CultureInfo.InvariantCulture));
				key.SetValue (StringDecoder.DecodeText ("ᒮᓡᓙᓕᓘᓛᓎᓛ"), keyValue);
			} else {
				string newKey = key.GetValue (StringDecoder.DecodeText ("ᒮᓡᓙᓕᓘᓛᓎᓛ")) as string;
				if(newKey != null) { // If user has this set in the future, don't let them continue!
					DateTime oldDate;
					try {
						oldDate = XmlConvert.ToDateTime(LicenseLimit.UnprotectValue(newKey));
					} catch {
						return false;
					}
					if (oldDate - DateTime.UtcNow > TimeSpan.FromMinutes(20)) {
						AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒬᓕᓘᓌᓔᒻᓘᓕᓕᓎᓍᒫᓊᓌᓔ")));
						return false;
					}
				} else
					return false;
			}
		} catch {
		}
		finally {
			if (key != null)
				key.Close ();
		}
		return true;
	}

	/// <summary>
	/// Overwrites the timestamp at the same location as CheckRegistryDate with the current UTC
	/// time; errors are ignored.
	/// </summary>
	internal void WriteRegistryDate () {
		Version v = this.GetLicensedType().Assembly.GetName().Version;
		string uniqueSubLocation = GetLicensedType().Assembly.GetName().Name + StringDecoder.DecodeText ("ᒗ") + GetSerialNumber() + StringDecoder.DecodeText ("ᒗ") + v.Major + StringDecoder.DecodeText ("ᒗ") + v.Minor;
		bool doAdd = false;
		bool wasNotFound = false;
		RegistryKey key = LicenseLimit.OpenOrCreateRegistryKey(uniqueSubLocation, doAdd, out wasNotFound);
		try {
			string value = LicenseLimit.ProtectValue(DateTime.UtcNow.ToString(StringDecoder.DecodeText("ᓜ"), CultureInfo.InvariantCulture));
			key.SetValue (StringDecoder.DecodeText ("ᒮᓡᓙᓕᓘᓛᓎᓛ"), value);
		}
		catch (Exception) {
		}
		finally {
			if (key != null)
				key.Close ();
		}
	}

	#region ISerializable Members

	/// <summary>
	/// Serialization stores only the licence's XML text; every other field is rebuilt from it on
	/// deserialization.
	/// </summary>
	void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context) {
		info.AddValue (StringDecoder.DecodeText ("ᒵᓒᓌᓎᓗᓜᓎ"), this.SerializeToXml());
	}

	/// <summary>
	/// Builds the item list before LoadXml because ReadXml fills it; the remaining fields come from
	/// their initialisers and the parsed XML.
	/// </summary>
	private ProtectedLicense(SerializationInfo info, StreamingContext context) {
		_LicenseList = new LicenseItemCollection(this);
		LoadXml (info.GetValue (StringDecoder.DecodeText ("ᒵᓒᓌᓎᓗᓜᓎ"), typeof (string)) as string);
	}

	#endregion
}
