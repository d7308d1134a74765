/*
 * Limits licensed use to a list of host patterns and, optionally, one IP address that a matching
 * domain must resolve to. In a web request, Validate and Granted compare the request URL's host
 * against each stored pattern through IsHostMatch; without an HTTP context both pass. Granted
 * records a match in HttpContext.Items under a key built from the serial number and host, and
 * checks that key before matching. The constructors, LoadFromXml, SaveToXml and
 * GetDetailsDescription all go through GetLicense to reach the shared domain list, and changing
 * Address calls ReleaseLicense first.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Web;

internal class DomainLicense : LicenseLimit
{
  /// <summary>
  /// Live list of host patterns; GetLicense returns this instance unless the base license is
  /// read-only.
  /// </summary>
  internal StringCollection DomainList = new StringCollection();
  /// <summary>
  /// IPAddress.None means no address check: Validate then accepts on a host match alone, and
  /// SaveToXml writes no address attribute.
  /// </summary>
  internal IPAddress AllowedAddress = IPAddress.None;
  //up to 5 unresolved lookups are tolerated in Validate
  internal int ResolveFailures = 0;

  //CONSTRUCTOR
  public DomainLicense()
  {
  }
  public DomainLicense(params string[] domains)
  {
    foreach (string d in domains)
    {
      GetLicense().Add(d);
    }
  }
  /// <summary>
  /// Address is set before the domains are added, so ReleaseLicense runs on an empty list.
  /// </summary>
  public DomainLicense(IPAddress ipaddress, params string[] domains)
  {
    Address = ipaddress;
    foreach (string d in domains)
    {
      GetLicense().Add(d);
    }
  }

  #region PROPERTIES
  /// <summary>
  /// When the base license is read-only, callers get a copy, so Add calls on the result leave
  /// DomainList unchanged; otherwise they edit DomainList directly.
  /// </summary>
  public new StringCollection GetLicense()
  {
    //if this is a nested version, then do not return a reference
    if (base.GetLicense()!=null && base.GetLicense().IsReadOnly()==true)
    {
      StringCollection r2 = new StringCollection();
      for (int i = 0; (i < DomainList.Count); i++)
      {
        r2.Add(DomainList[i]);
      }
      return r2;
    }
    else
      return DomainList;
  }

  public IPAddress Address
  {
    get
    {
      return AllowedAddress;
    }
    set
    {
      // ReleaseLicense runs before the new address is stored, including when the value is the
      // same.
      ReleaseLicense();
      AllowedAddress = value;
    }
  }
  #endregion

  #region OVERRIDES
  public override string Description
  {
    get
    {
      return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒭᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
    }
  }
  public override string Name
  {
    get
    {
      return StringDecoder.DecodeText("ᒭᓘᓖᓊᓒᓗᒉᒷᓊᓖᓎ");
    }
  }
  public override bool Validate(LicenseContext context, Type type, object instance)
  {
    //validate against the host in the request's URL

    //if it's a desktop app, pass validation
    if (!ProtectedLicense.IsHttpContextAvailable())
      return true;

    // Only the host part of the URL is compared, so the port and path have no effect.
    string host = HttpContext.Current.Request.Url.Host;
    foreach (string domain in GetLicense())
    {
      //see if the URL matches
      if (IsHostMatch(host, domain))
      {
        //without a fixed IP address there is nothing to resolve
        if (Address == IPAddress.None)
        {
          return true;
        }
        else
        {//fall back to good old reverse lookups
          IPHostEntry host_entry = null;
          try
          {
            // The stored domain pattern is resolved, not the request host, and its addresses are
            // compared with Address.
            host_entry = Dns.Resolve(domain);
          }
          catch
          {
            // A lookup that throws skips to the next pattern without counting toward
            // ResolveFailures.
            continue;
          }
          if (host_entry != null)
          {
            foreach (IPAddress a in host_entry.AddressList)
            {
              if (a.Equals(Address))
              {
                // A confirmed address resets the tolerance counter, so later unresolved lookups
                // get the full allowance again.
                ResolveFailures = 0;
                return true;
              }
            }
          }
          else
          {
            ResolveFailures++;
            if (ResolveFailures <= 5)
              return true;
          }
        }
      }
    }
    //if they got this far, then they're not validated
    base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒭᓘᓖᓊᓒᓗ"), new object[] { HttpContext.Current.Request.Url.Host }));
    // Reached when no pattern matched, or when every matching pattern's lookup threw or returned
    // addresses other than Address.
    return false;
  }
  public override void Granted(LicenseContext context, Type type, object instance)
  {
    //validate against the host in the request's URL

    //if it's a desktop app, pass validation
    if (!ProtectedLicense.IsHttpContextAvailable())
      return;

    string host = HttpContext.Current.Request.Url.Host;

    //the cache only works for a given request
    string cachestring = StringDecoder.DecodeText("ᓁᓑᓎᓘᒗᒵᓒᓌᓎᓗᓜᓒᓗᓐᒗᒭᓘᓖᓊᓒᓗᒵᓒᓖᓒᓝ") + base.GetLicense().GetSerialNumber() + host;

    // A cached value other than the match marker makes Granted throw without running the pattern
    // loop.
    if (ProtectedLicense.IsHttpContextAvailable())
      if (HttpContext.Current.Items[cachestring] != null)
        if ((string)HttpContext.Current.Items[cachestring] != StringDecoder.DecodeText("ᒿᒪᒵᒲᒭ"))
          throw new LicenseException(type, instance, LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒭᓘᓖᓊᓒᓗ"), new object[] { HttpContext.Current.Request.Url.Host }));

    //see if its a match
    foreach (string domain in GetLicense())
    {
      //see if the URL matches
      if (IsHostMatch(host, domain))
      {
        //add this to the cache for the rest of the request
        HttpContext.Current.Items[cachestring] = StringDecoder.DecodeText("ᒿᒪᒵᒲᒭ");
        return;
      }
    }

    //it wasn't granted, so it's invalid
    base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒭᓘᓖᓊᓒᓗ"), new object[] { HttpContext.Current.Request.Url.Host }));
    // Granted checks only host patterns, not Address, and throws with the accumulated validation
    // message.
    throw new LicenseException(type, instance, base.GetLicense().GetValidationMessage());
  }
  #endregion

  /// <summary>
  /// An exact case-insensitive comparison is tried first; for example, host "Shop.Example.com"
  /// equals pattern "shop.example.com".
  /// </summary>
  internal bool IsHostMatch(string target, string search)
  {
    if (string.Compare(target, search, true, CultureInfo.InvariantCulture) == 0)
      return true;

    string expression = null;
    // A pattern starting with '#' is used as a raw regular expression after the '#'. Because the
    // match is not anchored, "#example" accepts any host containing that text. A pattern that is
    // empty and does not equal the host throws at this index.
    if (search[0] == '#')
    {
      expression = search.Substring(1);
    }
    else
    {
      // Other patterns go through two text substitutions before being used as a regular
      // expression.
      expression = search.Replace(StringDecoder.DecodeText("ᒓ"), StringDecoder.DecodeText("ᒑᓄᒖᓈᓅᓍᓅᓠᓆᒓᒨᒒ")).Replace(StringDecoder.DecodeText("ᒨ"), StringDecoder.DecodeText("ᒑᓄᒖᓈᓅᓍᓅᓠᓆᒨᒨᒒ"));
    }

    if (Regex.IsMatch(target, expression, RegexOptions.IgnoreCase))
      return true;
    else
      return false;
  }

  /// <summary>
  /// Returns true for wildcard and '#' patterns without checking their format or resolving them.
  /// </summary>
  public static bool IsValidPattern(string url, bool checkKnownResolutionFailures)
  {
    //make sure it's not null or empty
    if (url == null || url.Length == 0)
      return false;

    //don't validate if it contains wildcards, or its a regex
    if (url.IndexOf('*') > -1 || url.IndexOf('?') > -1 || url[0] == '#')
      return true;

    //make sure this is some kind of valid url
    if (!LicenseLimit.IsValidSerialFormat(url))
      return false;

    //see if the name resolves
    if (checkKnownResolutionFailures)
    {
      // When checkKnownResolutionFailures is set, a name that cannot be resolved is rejected.
      try
      {
        Dns.Resolve(url);
      }
      catch
      {
        return false;
      }
    }

    return true;
  }

  #region XML
  /// <summary>
  /// The type attribute must match exactly, since this comparison is case-sensitive.
  /// </summary>
  public override bool LoadFromXml(XmlNode node)
  {
    if (string.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, StringDecoder.DecodeText("ᒭᓘᓖᓊᓒᓗ"), false, CultureInfo.InvariantCulture) != 0)
      return false;

    foreach (XmlNode n in node.SelectNodes(StringDecoder.DecodeText("ᒭᓘᓖᓊᓒᓗ")))
    {
      // Returning false here leaves any domains added before this child in the list.
      if (n.Attributes[StringDecoder.DecodeText("ᓗᓊᓖᓎ")] == null) return false;
      GetLicense().Add(n.Attributes[StringDecoder.DecodeText("ᓗᓊᓖᓎ")].Value);
    }
    // IPAddress.Parse throws on malformed text, and the Address setter calls ReleaseLicense.
    if (node.Attributes[StringDecoder.DecodeText("ᓒᓙᓊᓍᓍᓛᓎᓜᓜ")] != null)
      Address = IPAddress.Parse(node.Attributes[StringDecoder.DecodeText("ᓒᓙᓊᓍᓍᓛᓎᓜᓜ")].Value);

    return true;
  }

  /// <summary>
  /// Writes the type attribute and the child elements that LoadFromXml reads back.
  /// </summary>
  public override XmlNode SaveToXml(XmlNode parent)
  {
    XmlNode nODE = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ")); ;
    XmlAttribute a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
    a.Value = StringDecoder.DecodeText("ᒭᓘᓖᓊᓒᓗ");
    nODE.Attributes.Append(a);
    foreach (string ed in GetLicense())
    {
      XmlNode e = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒭᓘᓖᓊᓒᓗ"));
      a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓗᓊᓖᓎ"));
      a.Value = ed;
      e.Attributes.Append(a);
      nODE.AppendChild(e);
    }
    // An unset address is omitted, so reloading keeps it at IPAddress.None.
    if (Address != IPAddress.None)
    {
      a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓒᓙᓊᓍᓍᓛᓎᓜᓜ"));
      a.Value = Address.ToString();
      nODE.Attributes.Append(a);
    }
    parent.AppendChild(nODE);
    return nODE;
  }
  #endregion

  public override string GetDetailsDescription()
  {
    StringBuilder description = new StringBuilder();
    foreach (string ed in GetLicense())
    {
      // A separator is added only between entries: the current UI culture's list separator
      // followed by a fixed suffix.
      if (description.Length > 0)
        description.Append(CultureInfo.CurrentUICulture.TextInfo.ListSeparator + StringDecoder.DecodeText("ᒉ"));
      description.Append(ed);
    }
    // A formatted address note is appended after the last domain.
    if (this.Address != IPAddress.None)
      description.Append(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒶᒭᒵᓈᒭᓎᓝᓊᓒᓕᓎᓍᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"), new object[] { Address }));
    return description.ToString();
  }
}
