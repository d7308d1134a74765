/*
 * Hosts a web browser control through AxHost and drives it only by late-bound InvokeMember calls
 * on the control's runtime type. AttachInterfaces stores the control and its type. CreateSink then
 * connects this host as the IBrowserEvents sink and navigates to any URL remembered while the
 * control did not yet exist. On platforms other than Win32NT, CreateHandle builds an
 * SHDocVw.WebBrowser object instead, and visibility and the containing control are left untouched.
 * Each IBrowserEvents callback is forwarded to a delegate field, and those fields are changed only
 * through synchronized Add and Remove methods.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

[AxHost.ClsidAttribute("{8856f961-340a-11d0-a96b-00c04fd705a2}")]
internal partial class WebBrowserHost : AxHost, IBrowserEvents
{
	/// <summary>
	/// Null until AttachInterfaces or the non-Windows CreateHandle sets it. Url and Navigate test
	/// OcxType for null to decide whether the control exists yet.
	/// </summary>
	internal object OcxInstance = null;
	internal Type OcxType = null;
	/// <summary>
	/// Set by Navigate or the Url setter before the control exists, and replayed by CreateSink or
	/// CreateHandle. It is never cleared, so a later sink creation navigates there again.
	/// </summary>
	internal string PendingUrl = null;
	/// <summary>
	/// Connection to the control's event source; DetachSink expects CreateSink to have set it.
	/// </summary>
	internal AxHost.ConnectionPointCookie SinkCookie = null;

	public WebBrowserHost() : base(StringDecoder.DecodeText("ᒡᒡᒞᒟᓏᒢᒟᒚᒖᒜᒝᒙᓊᒖᒚᒚᓍᒙᒖᓊᒢᒟᓋᒖᒙᒙᓌᒙᒝᓏᓍᒠᒙᒞᓊᒛ")){}

	public Uri Url
	{
		get
		{
			// Before the control exists this returns null. Otherwise it reads the location
			// property by name, and new Uri throws if that text is not an absolute URI.
			if(OcxType == null) return null;
			string str = OcxType.InvokeMember(StringDecoder.DecodeText("ᒵᓘᓌᓊᓝᓒᓘᓗᒾᒻᒵ"),
				System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
				null, OcxInstance, new object[0] ) as String;
			return new Uri(str);
		}
		set
		{
			// Before creation, the value, or a fixed default when it is null, is only stored for
			// the later navigation.
			if(OcxType == null)
			{
				// if the web browser is not yet initialized, then set the url in next create()
				if( value != null ) PendingUrl = value.ToString();
				else PendingUrl = StringDecoder.DecodeText("ᓊᓋᓘᓞᓝᒣᓋᓕᓊᓗᓔ");
				return;
			}
			string str = (value == null)? StringDecoder.DecodeText("") : value.ToString();
			OcxType.InvokeMember(StringDecoder.DecodeText("ᒵᓘᓌᓊᓝᓒᓘᓗᒾᒻᒵ"), 
				System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
				null, OcxInstance, new object[] { str });
		}
	}

	#region AxHost
	protected override void AttachInterfaces()
	{
		// AxHost calls this once the control is created; throwing on a null object keeps every
		// later InvokeMember from targeting nothing.
		OcxInstance = base.GetOcx();
		if(OcxInstance == null) throw new NotSupportedException();
		OcxType = OcxInstance.GetType();
	}

	protected override void CreateSink()
	{
		// This depends on AttachInterfaces having already run, because the cookie and the replayed
		// navigation both use OcxInstance.
		SinkCookie = new AxHost.ConnectionPointCookie(OcxInstance, this, typeof(IBrowserEvents));
		if(PendingUrl != null) this.Navigate(PendingUrl);
	}

	/// <summary>
	/// Where no ActiveX control can be hosted (not on Windows), the browser stand-in is attached in
	/// its place, with this host listening to its events; the host then has no window of its own.
	/// </summary>
	protected override void CreateHandle()
	{
		if(Environment.OSVersion.Platform == PlatformID.Win32NT)
		{
			base.CreateHandle();
			return;
		}
		// A second handle creation keeps the existing object, and the pending URL is replayed only
		// on the first.
		if(OcxType != null) return;
		OcxInstance = new SHDocVw.WebBrowser(this);
		OcxType = OcxInstance.GetType();
		if(PendingUrl != null) this.Navigate(PendingUrl);
	}

	/// <summary>
	/// Without a window of its own (not on Windows) the host is neither shown nor hidden.
	/// </summary>
	protected override void SetVisibleCore(bool value)
	{
		if(Environment.OSVersion.Platform == PlatformID.Win32NT) base.SetVisibleCore(value);
	}

	/// <summary>
	/// Only an ActiveX control (on Windows) is sited in a containing control.
	/// </summary>
	public new ContainerControl ContainingControl
	{
		get { return Environment.OSVersion.Platform == PlatformID.Win32NT ? base.ContainingControl : null; }
		set { if(Environment.OSVersion.Platform == PlatformID.Win32NT) base.ContainingControl = value; }
	}

	protected override void DetachSink()
	{
		// Disconnecting stops event callbacks from reaching this host.
		SinkCookie.Disconnect();
	}
	#endregion

	/// <summary>
	/// Navigates to a resource identified by a URL
	/// </summary>
	public void Navigate(string url)
	{
		// Calls made before creation overwrite any earlier pending URL, so only the last one is
		// navigated.
		if(OcxType == null)
		{
			// if the web browser is not yet initialized, then set the url in next create()
			PendingUrl = url;
			return;
		}
		// The four trailing optional arguments are passed as Type.Missing so the control treats
		// them as omitted.
		object[] param = new object[] { url, Type.Missing, Type.Missing, Type.Missing, Type.Missing };
		OcxType.InvokeMember(StringDecoder.DecodeText("ᒷᓊᓟᓒᓐᓊᓝᓎ"),
			System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
			null, OcxInstance, param );
	}

	public void GoBack()
	{
		// Unlike GoForward, GoHome and Stop, which discard any exception (including the null
		// reference raised before the control exists), GoBack lets failures reach the caller.
		OcxType.InvokeMember(StringDecoder.DecodeText("ᒻᓎᓏᓛᓎᓜᓑ"),
			System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
			null, OcxInstance, new object[0] );
	}

	public void GoForward()
	{
		try
		{
			OcxType.InvokeMember(StringDecoder.DecodeText("ᒰᓘᒫᓊᓌᓔ"),
				System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
				null, OcxInstance, new object[0] );
		}
		catch{}
	}

	public void GoHome()
	{
		try
		{
			OcxType.InvokeMember(StringDecoder.DecodeText("ᒰᓘᒯᓘᓛᓠᓊᓛᓍ"),
				System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
				null, OcxInstance, new object[0] );
		}
		catch{}
	}

	/// <summary>
	/// Cancels any pending navigation and stops any dynamic page elements, such as background sounds and animations, 
	/// </summary>
	public void Stop()
	{
		try
		{
			OcxType.InvokeMember(StringDecoder.DecodeText("ᒼᓝᓘᓙ"),
				System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
				null, OcxInstance, new object[0] );
		}
		catch{}
	}

	public void ShowPrintDialog(bool visible)
	{
		// The visible flag maps to value 1 when true and 2 when false for command 6. Print uses
		// false.
		int prop = 6;
		int val;
		if( visible )
		{
			val = 1;
		}
		else
		{
			val = 2;
		}
		// BrowserUrl and NavigateFlags declare no members, so the casts only carry the integers
		// through. For example, visible true sends command 6 with option 1.
		this.NavigateTo((BrowserUrl)prop, (NavigateFlags)val);
	}

	public void Print()
	{
		// Sends command 6 with option 2.
		this.ShowPrintDialog(false);
	}

	/// <summary>
	/// Runs one of the control's commands (its numbers are those of OLECMDID, the options those of
	/// OLECMDEXECOPT).
	/// </summary>
	public void NavigateTo( BrowserUrl nDialog, NavigateFlags nOptions )
	{
		// The command and option come first, and the two optional in/out values are left as
		// Type.Missing.
		object[] param = new object[] { nDialog, nOptions, Type.Missing, Type.Missing};
		OcxType.InvokeMember( StringDecoder.DecodeText("ᒮᓡᓎᓌᓀᒫ"),
			System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
			null, OcxInstance, param );
	}

	/// <summary>
	/// Every handler field starts null, and each IBrowserEvents method checks for null before
	/// invoking, so events with no subscriber are ignored.
	/// </summary>
	internal StatusTextHandler2 StatusTextHandler;
	internal ProgressHandler2 ProgressHandler;
	internal EventHandler DownloadCompleteHandler;
	internal EventHandler DownloadBeginHandler;
	internal StatusTextHandler2 TitleChangeHandler;
	internal StatusTextHandler2 PropertyChangeHandler;
	internal BeforeNavigateHandler BeforeNavigateHandlerField;
	internal CommandStateHandler CommandStateHandlerField;
	internal SecureLockHandler SecureLockHandlerField;

	/// <summary>
	/// Synchronized instance methods lock on this host, so concurrent adds and removes cannot lose
	/// a combined delegate; the event methods invoke without that lock.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddStatusTextChanged(StatusTextHandler2 handler)
	{
		StatusTextHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveStatusTextChanged(StatusTextHandler2 handler)
	{
		StatusTextHandler -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddProgressChanged(ProgressHandler2 handler)
	{
		ProgressHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveProgressChanged(ProgressHandler2 handler)
	{
		ProgressHandler -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCommandStateChanged(CommandStateHandler handler)
	{
		CommandStateHandlerField += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCommandStateChanged(CommandStateHandler handler)
	{
		CommandStateHandlerField -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddDownloadCompleted(EventHandler handler)
	{
		DownloadCompleteHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveDownloadCompleted(EventHandler handler)
	{
		DownloadCompleteHandler -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddDownloadBegun(EventHandler handler)
	{
		DownloadBeginHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveDownloadBegun(EventHandler handler)
	{
		DownloadBeginHandler -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddTitleChanged(StatusTextHandler2 handler)
	{
		TitleChangeHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveTitleChanged(StatusTextHandler2 handler)
	{
		TitleChangeHandler -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPropertyChanged(StatusTextHandler2 handler)
	{
		PropertyChangeHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePropertyChanged(StatusTextHandler2 handler)
	{
		PropertyChangeHandler -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSecureLockIconChanged(SecureLockHandler handler)
	{
		SecureLockHandlerField += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSecureLockIconChanged(SecureLockHandler handler)
	{
		SecureLockHandlerField -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddBeforeNavigate(BeforeNavigateHandler handler)
	{
		BeforeNavigateHandlerField += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveBeforeNavigate(BeforeNavigateHandler handler)
	{
		BeforeNavigateHandlerField -= handler;
	}

	#region IBrowserEvents Members

	void IBrowserEvents.StatusTextChange(string Text)
	{
		if(StatusTextHandler != null) StatusTextHandler(this, Text);
	}

	void IBrowserEvents.ProgressChange(int Progress, int ProgressMax)
	{
		if(ProgressHandler != null) ProgressHandler(this, Progress, ProgressMax);
	}

	void IBrowserEvents.CommandStateChange(int Command, bool Enable)
	{
		if(CommandStateHandlerField != null) CommandStateHandlerField(this, Command, Enable);
	}

	void IBrowserEvents.DownloadBegin()
	{
		if(DownloadBeginHandler != null) DownloadBeginHandler(this, EventArgs.Empty);
	}

	void IBrowserEvents.DownloadComplete()
	{
		if(DownloadCompleteHandler != null) DownloadCompleteHandler(this, EventArgs.Empty);
	}

	void IBrowserEvents.TitleChange(String Text)
	{
		if(TitleChangeHandler != null) TitleChangeHandler(this, Text);
	}

	void IBrowserEvents.PropertyChange(String szProperty)
	{
		if(PropertyChangeHandler != null) PropertyChangeHandler(this, szProperty);
	}

	void IBrowserEvents.BeforeNavigate2(object pDisp, ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers, ref bool Cancel)
	{
		if( BeforeNavigateHandlerField != null )
		{
			// URL, frame and headers that are not strings, and post data that is not a byte array,
			// reach the handler as null. With several handlers subscribed, only the last one's
			// return value decides. Changes to the ref arguments are not written back.
			if( BeforeNavigateHandlerField(this, URL as string, TargetFrameName as string, PostData as byte[], Headers as string) )
			{
				// A true result stops the control and sets Cancel so the navigation is abandoned.
				this.Stop();
				Cancel = true;
			}
		}
	}

	void IBrowserEvents.SetSecureLockIcon(int secureLockIcon)
	{
		if(SecureLockHandlerField != null) SecureLockHandlerField(this, secureLockIcon);
	}

	#endregion

	#region "delegates"
	public delegate void StatusTextHandler2(object sender, string text);
	public delegate void ProgressHandler2(object sender, int progress, int max);
	public delegate void CommandStateHandler(object sender, int command, bool enable);
	public delegate void SecureLockHandler(object sender, int secureLockIcon);
	/// <summary>
	/// With no members, any integer can be cast into these enums and passed to NavigateTo
	/// unchanged.
	/// </summary>
	public enum BrowserUrl { }
	public enum NavigateFlags { }
	public delegate bool BeforeNavigateHandler(object sender, string url, string targetFrame, byte[] postData, string headers);
	#endregion
}
