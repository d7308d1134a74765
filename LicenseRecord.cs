/*
 * Holds one license's contact details, edition, serial, option entries and signature as a single
 * value type.
 */
using System;

/// <summary>
/// The Serializable attribute only helps if PageEntryList is serializable too, because
/// LicenseOptions is serialized along with the strings.
/// </summary>
[Serializable]
internal struct LicenseRecord
{
    internal string Title;
    internal string Description;
    internal string Company;
    internal string Email;
    internal string Address;
    internal string City;
    internal string State;
    internal string Country;
    internal string Zip;
    internal string Phone;
    internal string Fax;
    internal string Website;
    internal string Notes;
    internal string Edition;
    internal string Serial;
    internal PageEntryList LicenseOptions;
    internal string Signature;
}
