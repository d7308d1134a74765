/*
 * Lets processes on one machine share a cap on how many distinct callers may hold each named lock
 * at once. Connect and ConnectOrHost keep one proxy per process. Each connects to a TCP remoting
 * singleton that is already running, or hosts that singleton if none answers, then sets its cap
 * once. Callers then pass their identity to TryAcquire for each lock name and drop every hold with
 * ReleaseEverywhere.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Globalization;
using System.Security.Policy;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

[Serializable()]
		
class SharedLimiter : MarshalByRefObject, ISerializable {
	
    /// <summary>
    /// Maps each lock name to the collection of identities holding it. It is not serialized, so a
    /// deserialized copy starts with an empty table.
    /// </summary>
    [NonSerialized()]
		Hashtable m_htLocks = new Hashtable();
    /// <summary>
    /// The per-name holder cap; -1 means it has not been set yet.
    /// </summary>
    [NonSerialized()]
		int m_iGoodLocksTimeout = -1;
		
	public SharedLimiter () {
	}

	void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) 
	{
    info.AddValue(StringDecoder.DecodeText("ᒲᓗᓜᓝᓊᓗᓌᓎᓜ"), m_iGoodLocksTimeout);
	}

	private SharedLimiter(SerializationInfo info,StreamingContext context) 
	{
    m_iGoodLocksTimeout = info.GetInt32(StringDecoder.DecodeText("ᒲᓗᓜᓝᓊᓗᓌᓎᓜ"));
	}

	public int GetLimit() 
	{
    return m_iGoodLocksTimeout;
	}

	/// <summary>
	/// Can be called only once, while the cap is still -1. A process that joins an already-running
	/// server gets no SetLimit call from Connect.
	/// </summary>
	public void SetLimit(int i) 
	{
    if (m_iGoodLocksTimeout != -1) {
      throw new InvalidOperationException(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒪᓕᓕᓘᓠᓎᓍᒪᓕᓛᓎᓊᓍᓢᒼᓎᓝ")));
    }
    m_iGoodLocksTimeout = i;
	}

	public string CreateToken() 
	{
    return Guid.NewGuid().ToString(StringDecoder.DecodeText("ᒫ"), System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The first caller for a new name is always admitted, even when the cap is 0 or -1. With a cap
	/// of 2 and holders A and B, C is refused, while A asking again still gets true.
	/// </summary>
	public bool TryAcquire(string uniqueName, string strLockName) 
	{
    lock(this) {
      StringCollection colGoodLocks = m_htLocks[strLockName] as StringCollection;
      if (colGoodLocks == null) {
        colGoodLocks = new StringCollection();
        colGoodLocks.Add(uniqueName);
        m_htLocks[strLockName] = colGoodLocks;
        return true;
      } else {
        if (! colGoodLocks.Contains(uniqueName)) {
          if (colGoodLocks.Count < GetLimit()) {
            colGoodLocks.Add(uniqueName);
            return true;
          } else {
            return false;
          }
        } else {
          return true;
        }
      }
    }
	}

	/// <summary>
	/// Removes the identity from every name's holder list; names it never held are left unchanged.
	/// </summary>
	public void ReleaseEverywhere(string uniqueName) 
	{
    lock(this) {
      foreach (StringCollection col in m_htLocks.Values) {
        col.Remove(uniqueName);
      }
    }
	}

	public int CountFor(string strLockName) 
	{
    StringCollection col = m_htLocks[strLockName] as StringCollection;
    if (col == null) return 0;
    return col.Count;
	}

	public void Ping() 
	{
	}

	/// <summary>
	/// A null lease keeps the remoting singleton alive indefinitely instead of letting it expire.
	/// </summary>
	public override object InitializeLifetimeService() 
	{
    return null;
	}

	static public SharedLimiter Connect(int portnum, int goodLocksTimeout, bool bStartServer) 
	{
    // This check skips the lock once a proxy is cached; it is repeated inside the lock so two
    // threads cannot both set up the proxy.
    if (m_mysr != null) return m_mysr;
    lock(typeof(SharedLimiter)) {
      if (m_mysr != null) return m_mysr;
      AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(ResolveCoreAssembly); 
      m_mysr = Activator.GetObject(typeof(SharedLimiter),
        string.Format(System.Globalization.CultureInfo.InvariantCulture, StringDecoder.DecodeText("ᓝᓌᓙᒣᒘᒘᓕᓘᓌᓊᓕᓑᓘᓜᓝᒣᓤᒙᓦᒘᒫᓛᓘᓔᓎᓛ"), portnum)) as SharedLimiter;
      if (m_mysr != null) {
        try {
          // Creating the proxy does not contact the server; this round trip confirms that a server
          // is actually listening.
          m_mysr.Ping();
        } catch {
          m_mysr = null;
        }
        if (m_mysr != null) return m_mysr;
      }
      if (bStartServer) {
        TcpServerChannel tcpsc = ChannelServices.GetChannel(StringDecoder.DecodeText("ᒲᓗᓜᓝᓊᓗᓌᓎᒫᓛᓘᓔᓎᓛ")) as TcpServerChannel;
        if (tcpsc == null) {
          Hashtable channelProperties = new Hashtable();
          channelProperties["name"] = StringDecoder.DecodeText("ᒲᓗᓜᓝᓊᓗᓌᓎᒫᓛᓘᓔᓎᓛ");
          channelProperties["port"] = portnum;
          // Only requests from the local machine are accepted on this channel.
          channelProperties["rejectRemoteRequests"] = true;
          tcpsc = new TcpServerChannel(channelProperties, null);
          ChannelServices.RegisterChannel(tcpsc);
        }
        RemotingConfiguration.RegisterWellKnownServiceType(typeof(SharedLimiter), StringDecoder.DecodeText("ᒫᓛᓘᓔᓎᓛ"), WellKnownObjectMode.Singleton);
        m_mysr = Activator.GetObject(typeof(SharedLimiter),
            string.Format(System.Globalization.CultureInfo.InvariantCulture, StringDecoder.DecodeText("ᓝᓌᓙᒣᒘᒘᓕᓘᓌᓊᓕᓑᓘᓜᓝᒣᓤᒙᓦᒘᒫᓛᓘᓔᓎᓛ"), portnum)) as SharedLimiter;
        if (m_mysr == null) {
          throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒬᓘᓞᓕᓍᒷᓘᓝᒬᓛᓎᓊᓝᓎᒲᓗᓜᓝᓊᓗᓌᓎᒫᓛᓘᓔᓎᓛ"));
        }
        m_mysr.SetLimit(goodLocksTimeout);
        return m_mysr;
      }
    }
    // This is reached when no server answered and hosting was not requested.
    return null;
	}

	static public SharedLimiter ConnectOrHost(int portnum, int goodLocksTimeout) 
	{
    return Connect(portnum, goodLocksTimeout, true);
	}

	[NonSerialized()]
	static private SharedLimiter m_mysr = null;
 
	internal static Assembly ResolveCoreAssembly(object sender, ResolveEventArgs e) 
	{ 
    Type t = typeof(object);
    // Answers failed loads of the core library's own assembly by returning it, and leaves every
    // other name to normal resolution.
    if (e.Name.StartsWith(t.Assembly.FullName))
      return t.Assembly; 
    return null; 
	} 
}
