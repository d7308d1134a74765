/*
 * Limits a license to a number of concurrent web sessions. Validate keeps a Hashtable in the
 * license's cache table that maps each session ID to its last access time in UTC. A session not
 * yet in the table is admitted only while the count is below MaxSessions, or after one entry idle
 * longer than Timeout seconds has been evicted. Granted turns a failed validation into a
 * LicenseException, and LoadFromXml and SaveToXml read and write the limit and timeout as XML
 * attributes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Globalization;

/*
 * Limits the number of concurrent sessions to the number of sessions allowed
 */

internal class SessionLicenseProvider: LicenseLimit
{
	/// <summary>
	/// With the parameterless constructor the limit stays 0, so every new session is refused: Count
	/// &gt;= 0 always holds and there is nothing to evict.
	/// </summary>
	internal int SessionLimit = 0;
	/// <summary>
	/// Seconds a tracked session may go without access before it can be evicted to make room;
	/// LoadFromXml falls back to the same 60.
	/// </summary>
	internal int TimeoutSeconds = 60;

	public SessionLicenseProvider()
	{
	}

	public SessionLicenseProvider(int allowed, int timeout)
	{
		this.MaxSessions = allowed;
		this.Timeout = timeout;
	}

	public int MaxSessions
	{
		get
		{
			return SessionLimit;
		}
		set
		{
			// ReleaseLicense runs before the new value is stored, here and in the Timeout setter,
			// so the two-argument constructor and LoadFromXml both trigger it.
			this.ReleaseLicense();
			SessionLimit = value;
		}
	}

	public int Timeout
	{
		get
		{
			return TimeoutSeconds;
		}
		set
		{
			this.ReleaseLicense();
			TimeoutSeconds = value;
		}
	}

	public override string Description
	{
		get
		{
			return LocalizationManager.Instance.TranslateText( StringDecoder.DecodeText("ᒶᒼᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ") );
		}
	}

	public override string Name
	{
		get
		{
			return StringDecoder.DecodeText("ᒼᓎᓜᓜᓒᓘᓗᓜ");
		}
	}

	public override bool Validate(LicenseContext context, Type type, object instance)
	{
		HttpSessionState s = null;
		if(instance != null)
		{
			// A page or web control with no HTTP context fails with a message, while any other
			// instance without a context is approved a few lines below.
			if(instance is System.Web.UI.Page || instance is System.Web.UI.Control)
			{
				if (! ProtectedLicense.IsHttpContextAvailable())
				{
					base.GetLicense().AppendValidationMessage( LocalizationManager.Instance.TranslateText( StringDecoder.DecodeText("ᒮᓈᒶᓒᓜᓜᓒᓗᓐᒬᓘᓗᓝᓎᓡᓝᒸᓛᒼᓎᓜᓜᓒᓘᓗ") ) );
					return false;
				}
			}
		}

		HttpContext context2 = HttpContext.Current;
		// running as non-web just approve it
		if (! ProtectedLicense.IsHttpContextAvailable())
		{
			return true;
		}
		if(context2 == null || context2.Session == null)
		{
			base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒶᓒᓜᓜᓒᓗᓐᒬᓘᓗᓝᓎᓡᓝᒸᓛᒼᓎᓜᓜᓒᓘᓗ")));
			return false;
		}
		s = context2.Session;
		if(s == null)
		{
			if( HttpContext.Current.Handler is System.Web.UI.Page)
			{
				s = ((System.Web.UI.Page)HttpContext.Current.Handler).Session;
			}
		}
		if(s == null)
		{
			base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒶᓒᓜᓜᓒᓗᓐᒬᓘᓗᓝᓎᓡᓝᒸᓛᒼᓎᓜᓜᓒᓘᓗ")));
			return false;
		}

		//listSessions = Hashtable[sessionId] == accessTime
		Hashtable listSessions = base.GetLicense().GetCacheTable()[StringDecoder.DecodeText("ᒼᓎᓜᓜᓒᓘᓗᓜ")] as Hashtable;
		// The table is created on first use and stored in the license cache, so later validations
		// share it.
		if( listSessions == null ) 
		{
			listSessions = new Hashtable();
			base.GetLicense().GetCacheTable()[StringDecoder.DecodeText("ᒼᓎᓜᓜᓒᓘᓗᓜ")] = listSessions;
		}

		if( listSessions[s.SessionID] == null )
		{
			// does not contain the session, create it
			if( listSessions.Count >= MaxSessions )
			{
				// Only the first expired entry found is removed, and the break also ends the
				// enumeration before the modified Hashtable is enumerated further. Example:
				// MaxSessions 2, Timeout 60, entries last seen 100 s and 10 s ago; the 100 s one
				// is dropped, Count becomes 1 and the new session is admitted. Had both been seen
				// within 60 s, nothing is removed and the session is refused.
				foreach( string key in listSessions.Keys )
				{
					if( ((DateTime)listSessions[key]).AddSeconds(Timeout) < DateTime.UtcNow )
					{
						listSessions.Remove( key );
						break;
					}
				}
				if( listSessions.Count >= MaxSessions )
				{
					base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString( StringDecoder.DecodeText("ᒮᓈᒶᓊᓡᒼᓎᓜᓜᓒᓘᓗᓜᒻᓎᓊᓌᓑᓎᓍ") , MaxSessions ) );
					return false;
				}
			}
			// Admission records the session's first access time, which later calls keep
			// refreshing.
			listSessions[s.SessionID] = DateTime.UtcNow;
			return true;
		}
		else
		{
			// contains the session, only update it
			listSessions[s.SessionID] = DateTime.UtcNow;
			// A known session is always accepted, even if the limit has since been lowered below
			// the current count.
			return true;
		}
	}

	public override void Granted(LicenseContext context, Type type, object instance)
	{
		// The exception always carries the "limit reached" message, whichever check failed in
		// Validate.
		if( ! Validate(context, type, instance ) )
		{
			throw new LicenseException(type, instance, LocalizationManager.Instance.FormatString( StringDecoder.DecodeText("ᒮᓈᒶᓊᓡᒼᓎᓜᓜᓒᓘᓗᓜᒻᓎᓊᓌᓑᓎᓍ") , MaxSessions ));
		}
	}

	public override bool LoadFromXml(XmlNode node)
	{
		// The type check is case-sensitive. A missing "allowed" attribute rejects the node before
		// anything changes. The timeout is applied before the limit, so if the limit's int.Parse
		// throws, the timeout has already changed.
		if( String.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value , StringDecoder.DecodeText("ᒼᓎᓜᓜᓒᓘᓗᓜ"), false, CultureInfo.InvariantCulture ) != 0 ) return false;
		if( node.Attributes[StringDecoder.DecodeText("ᓊᓕᓕᓘᓠᓎᓍ")] == null ) return false;
		if( node.Attributes[StringDecoder.DecodeText("ᓝᓒᓖᓎᓘᓞᓝ")] == null ) this.Timeout = 60;
		else this.Timeout = int.Parse( node.Attributes[StringDecoder.DecodeText("ᓝᓒᓖᓎᓘᓞᓝ")].Value , CultureInfo.InvariantCulture);
		
		this.MaxSessions = int.Parse( node.Attributes[StringDecoder.DecodeText("ᓊᓕᓕᓘᓠᓎᓍ")].Value, CultureInfo.InvariantCulture );
		return true;
	}

	public override XmlNode SaveToXml(XmlNode parent)
	{
		// Writes the same three attributes LoadFromXml reads; XmlConvert keeps the integers
		// culture-independent.
		XmlNode node = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
		XmlAttribute xa = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
		xa.Value = StringDecoder.DecodeText("ᒼᓎᓜᓜᓒᓘᓗᓜ");
		node.Attributes.Append(xa);
		xa = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓊᓕᓕᓘᓠᓎᓍ"));
		xa.Value = XmlConvert.ToString( this.MaxSessions );
		node.Attributes.Append(xa);
		xa = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓒᓖᓎᓘᓞᓝ"));
		xa.Value = XmlConvert.ToString(this.Timeout );
		node.Attributes.Append(xa);
		parent.AppendChild(node);
		return node;
	}

	public override string GetDetailsDescription()
	{
		// The timeout is shown as a TimeSpan, so 90 seconds formats as 00:01:30.
		return LocalizationManager.Instance.FormatString( StringDecoder.DecodeText("ᒶᒼᒵᓈᒭᓎᓝᓊᓒᓕᓎᓍᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ") , MaxSessions , TimeSpan.FromSeconds( Timeout ) );
	}
}
