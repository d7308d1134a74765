using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

[global::System.Serializable]
internal abstract class LicenseGroup : LicenseLimit
{
	private LicenseItemCollection items = null;

	protected LicenseGroup()
	{}

	/// <summary>
	/// Child limits are disposed only on an explicit Dispose, not from a finalizer, since they may
	/// already have been finalized.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			foreach(LicenseLimit limit in this.GetLicense())
			{
				limit.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The item collection is built lazily over the base license's items. Once the base license is
	/// read-only, this collection is made read-only too, on any later call.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public new LicenseItemCollection GetLicense()
	{
		if(items ==  null)
		{
			items = new LicenseItemCollection(base.GetLicense());
		}
		// The read-only state is checked on every call, not only on creation, because the base
		// license may become read-only after the collection was first built.
		if(base.GetLicense() !=  null && base.GetLicense().IsReadOnly() && !((ICollectionValidation)items).IsReadOnly())
		{
			items.MakeReadOnly();
		}
		return items;
	}

	/// <summary>
	/// A group counts as GUI, remote or time-sensitive if any child does; an empty group reports
	/// false for all three.
	/// </summary>
	public override bool IsGui
	{
		get
		{
			foreach(LicenseLimit limit in this.GetLicense())
			{
				if(limit.IsGui)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override bool IsRemote
	{
		get
		{
			foreach(LicenseLimit limit in this.GetLicense())
			{
				if(limit.IsRemote)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override bool IsTimeSensitive
	{
		get
		{
			foreach(LicenseLimit limit in this.GetLicense())
			{
				if(limit.IsTimeSensitive)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override bool LoadFromXml(XmlNode node)
	{
		return this.LoadChildren(node, Name);
	}

	/// <summary>
	/// Returns false if the node's type does not match, if any child names an unknown type, or if
	/// any child fails to load. Children added before the failure stay in the collection.
	/// </summary>
	protected bool LoadChildren(XmlNode node, string expectedType)
	{
		if(!this.HasAttributeValue(node, expectedType))
		{
			return false;
		}
		foreach(XmlNode childNode in node.SelectNodes(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ")))
		{
			string childtype = null;
			LicenseLimit n = null;
			// The attribute checked here takes precedence; the other type attribute is read only
			// when it is absent, and a child with neither throws a NullReferenceException.
			if(childNode.Attributes[StringDecoder.DecodeText("ᓗᓎᓝᒽᓢᓙᓎ")] ==  null)
			{
				childtype = childNode.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value;
			}
			else
			{
				childtype = childNode.Attributes[StringDecoder.DecodeText("ᓗᓎᓝᒽᓢᓙᓎ")].Value;
			}
			n = LicenseLimit.CreateLimit(childtype);
			if(n !=  null)
			{
				// The new limit gets the owning license before its own XML is loaded, so it can
				// refer to that license while loading.
				n.SetLicense(base.GetLicense());
			}
			if(n ==  null || !n.LoadFromXml(childNode))
			{
				return false;
			}
			this.GetLicense().AddItem(n);
		}
		return true;
	}

	public override XmlNode SaveToXml(XmlNode parent)
	{
		return this.AppendElement(parent, Name);
	}

	/// <summary>
	/// Children from an assembly other than the one defining LicenseLimit get an extra attribute
	/// holding their full type name and assembly name, so they can be recreated on load. Built-in
	/// limits are written without it.
	/// </summary>
	protected new XmlNode AppendElement(XmlNode node, string type)
	{
		XmlNode newNode = base.AppendElement(node, type);
		foreach(LicenseLimit n in this.GetLicense())
		{
			XmlNode childNode = n.SaveToXml(newNode);
			if(n.GetType().Assembly.FullName != typeof(LicenseLimit).Assembly.FullName)
			{
				XmlAttribute a = node.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓗᓎᓝᒽᓢᓙᓎ"));
				a.Value = String.Format(CultureInfo.InvariantCulture, StringDecoder.DecodeText("ᓤᒙᓦᒕᒉᓤᒚᓦ"), n.GetType().FullName, n.GetType().Assembly.GetName().Name);
				childNode.Attributes.Append(a);
			}
		}
		return newNode;
	}
}

internal class CompositeLicense : LicenseGroup
{
	public CompositeLicense() : base()
	{}

	public override string Description
	{
		get
		{
			return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒪᒷᒭᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
		}
	}

	public override string Name
	{
		get
		{
			return StringDecoder.DecodeText("ᒪᓗᓍ");
		}
	}

	public override void Granted(System.ComponentModel.LicenseContext context, System.Type type, object instance)
	{
		foreach(LicenseLimit l in this.GetLicense())
		{
			l.Granted(context, type, instance);
		}
	}

	/// <summary>
	/// Checks run in three passes: plain limits first, then remote limits, then GUI limits, so that
	/// a failing local check stops validation before any shared counter slot is taken or any window
	/// is shown. The first failure returns false at once and later limits are not validated.
	/// </summary>
	public override bool Validate(System.ComponentModel.LicenseContext context, System.Type type, object instance)
	{
		System.Collections.ArrayList guiLicenses = new System.Collections.ArrayList();
		System.Collections.ArrayList remoteLicenses = new System.Collections.ArrayList();
		foreach(LicenseLimit l in this.GetLicense())
		{
			// A child without an owning license inherits this group's license before it is
			// validated, so its validation messages land on the same license.
			if(l.GetLicense() ==  null)
			{
				l.SetLicense(((LicenseLimit)this).GetLicense());
			}
			if(l.IsGui)
			{
				guiLicenses.Add(l);
			}
			else if(l.IsRemote)
			{
				remoteLicenses.Add(l);
			}
			else if(!l.Validate(context, type, instance))
			{
				return false;
			}
		}
		// A limit that is both remote and GUI is moved to the GUI pass here, so it is validated
		// only after every non-GUI remote limit has passed.
		foreach(LicenseLimit l in remoteLicenses)
		{
			if(l.IsGui)
			{
				guiLicenses.Add(l);
			}
			else if(!l.Validate(context, type, instance))
			{
				return false;
			}
		}
		foreach(LicenseLimit l in guiLicenses)
		{
			if(!l.Validate(context, type, instance))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Entries are joined with a separator only between items, so an empty group yields an empty
	/// string.
	/// </summary>
	public override string GetDetailsDescription()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach(LicenseLimit l in this.GetLicense())
		{
			if(sb.Length > 0)
			{
				sb.Append(StringDecoder.DecodeText("ᒕᒉ"));
			}
			sb.AppendFormat(CultureInfo.InvariantCulture, StringDecoder.DecodeText("ᓤᓤᓤᒙᓦᒉᒖᒉᓤᒚᓦᒉᒑᓤᒛᓦᒒᓦᓦ"), l.Name, l.Description, l.GetDetailsDescription());
		}
		return sb.ToString();
	}
}

/// <summary>
/// Limits how many copies run at once through a counter shared over a network port. MaxInstances
/// defaults to 1 and the port to 8937.
/// </summary>
internal class ServerLicense : LicenseLimit
{
	internal int MaxInstances = 1;
	internal int ServerPort = 8937;

	public ServerLicense()
		: base()
	{}

	public ServerLicense(int allowedInstances, int port)
	{
		this.SetMaxInstances(allowedInstances);
		this.SetServerPort(port);
	}

	public ServerLicense(int allowedInstances) : base()
	{
		this.SetMaxInstances(allowedInstances);
	}

	public override string Description
	{
		get
		{
			return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒪᒹᒹᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
		}
	}

	public override string Name
	{
		get
		{
			return StringDecoder.DecodeText("ᒪᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗ");
		}
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public new int GetLicense()
	{
		return MaxInstances;
	}

	/// <summary>
	/// Changing either setting first releases the license held under the old values, so a new count
	/// or port takes effect on the next validation.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public void SetMaxInstances(int value)
	{
		this.ReleaseLicense();
		MaxInstances = value;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public int GetServerPort()
	{
		return ServerPort;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public void SetServerPort(int value)
	{
		this.ReleaseLicense();
		ServerPort = value;
	}

	public override bool IsRemote
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Connects to the counter on the configured port, or hosts it, passing the instance limit.
	/// Outside a web request one static token is created on first use and reused by every instance
	/// in the process.
	/// </summary>
	public override bool Validate(System.ComponentModel.LicenseContext context, System.Type type, object instance)
	{
		SharedLimiter reg = SharedLimiter.ConnectOrHost(this.GetServerPort(), this.GetLicense());
		if(!ProtectedLicense.IsHttpContextAvailable())
		{
			if(ServerKey == null)
			{
				ServerKey = reg.CreateToken();
				// The token is recorded in the static registry so it can be released from the
				// shared counter when the registry is disposed.
				Usage.GetEntries().Add(ServerKey);
			}
			if(!reg.TryAcquire(ServerKey, type.FullName))
			{
				base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒪᓙᓙᒵᓒᓖᓒᓝᒻᓎᓊᓌᓑᓎᓍ"), new object[] { this.GetLicense() }));
				return false;
			}
			return true;
		}
		// Inside a web request the server variable read here is recorded in the registry, once per
		// distinct value.
		string clientKey = System.Web.HttpContext.Current.Request.ServerVariables[StringDecoder.DecodeText("ᒲᒷᒼᒽᒪᒷᒬᒮᓈᒶᒮᒽᒪᓈᒹᒪᒽᒱ")];
		if(!Usage.GetEntries().Contains(clientKey))
		{
			Usage.GetEntries().Add(clientKey);
		}
		if(!reg.TryAcquire(ServerKey, type.FullName))
		{
			base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒪᓙᓙᒵᓒᓖᓒᓝᒻᓎᓊᓌᓑᓎᓍ"), new object[] { this.GetLicense() }));
			return false;
		}
		return true;
	}

	/// <summary>
	/// Fails when the type attribute does not match or the instance count is missing. The port is
	/// optional and keeps its current value when absent. A value that is not a valid integer throws
	/// rather than returning false.
	/// </summary>
	public override bool LoadFromXml(XmlNode node)
	{
		if(string.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, StringDecoder.DecodeText("ᒪᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗ"), false, CultureInfo.InvariantCulture) != 0)
		{
			return false;
		}
		if(node.Attributes[StringDecoder.DecodeText("ᓊᓕᓕᓘᓠᓎᓍᒲᓗᓜᓝᓊᓗᓌᓎᓜ")] ==  null)
		{
			return false;
		}
		this.SetMaxInstances(XmlConvert.ToInt32(node.Attributes[StringDecoder.DecodeText("ᓊᓕᓕᓘᓠᓎᓍᒲᓗᓜᓝᓊᓗᓌᓎᓜ")].Value));
		if(node.Attributes[StringDecoder.DecodeText("ᓙᓘᓛᓝ")] !=  null)
		{
			this.SetServerPort(XmlConvert.ToInt32(node.Attributes[StringDecoder.DecodeText("ᓙᓘᓛᓝ")].Value));
		}
		return true;
	}

	/// <summary>
	/// The port is always written, even when it equals the default, so a saved limit reloads with
	/// the same port.
	/// </summary>
	public override XmlNode SaveToXml(XmlNode parent)
	{
		XmlNode node = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
		XmlAttribute a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
		a.Value = StringDecoder.DecodeText("ᒪᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗ");
		node.Attributes.Append(a);
		a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓊᓕᓕᓘᓠᓎᓍᒲᓗᓜᓝᓊᓗᓌᓎᓜ"));
		a.Value = XmlConvert.ToString(this.GetLicense());
		node.Attributes.Append(a);
		a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓙᓘᓛᓝ"));
		a.Value = XmlConvert.ToString(this.GetServerPort());
		node.Attributes.Append(a);
		parent.AppendChild(node);
		return node;
	}

	public override string GetDetailsDescription()
	{
		LocalizationManager loc = LocalizationManager.Instance;
		string format = StringDecoder.DecodeText("ᒶᒪᒹᒹᒵᓈᒭᓎᓝᓊᓒᓕᓎᓍᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
		object[] args = new object[2];
		args[0] = this.GetLicense();
		args[1] = this.GetServerPort();
		return loc.FormatString(format, args);
	}

	internal static string ServerKey = null;
	internal static int DefaultPort = 8937;
	private static UsageRegistry Usage = new UsageRegistry();

	/// <summary>
	/// Holds every key used with the shared counter in this process and releases each of them on
	/// Dispose.
	/// </summary>
	private sealed class UsageRegistry : global::System.IDisposable
	{
		public void Dispose()
		{
			this.Flush(true);
			global::System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releasing needs the managed connection, so the finalizer path does nothing. If no
		/// counter answers on the default port, nothing is released.
		/// </summary>
		internal void Flush(bool disposing)
		{
			if(disposing)
			{
				// The default port is used here, not a per-instance port.
				SharedLimiter byy = SharedLimiter.Connect(ServerLicense.DefaultPort, -1, false);
				if(byy !=  null)
				{
					foreach(string key in this.GetEntries())
					{
						byy.ReleaseEverywhere(key);
					}
				}
			}
		}

		~UsageRegistry()
		{
			this.Flush(false);
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public global::System.Collections.Specialized.StringCollection GetEntries()
		{
			return PendingEntries;
		}
		internal global::System.Collections.Specialized.StringCollection PendingEntries = new global::System.Collections.Specialized.StringCollection();
	}
}

/// <summary>
/// Notice window with read-only text, an OK button and an optional information link. When the text
/// starts with one of the checked prefixes, it is shown in the embedded browser view instead.
/// </summary>
internal class NoticeForm2 : Form
{
	internal TextBox MessageText;

	internal Button OkButton;

	internal string InfoUrl;
	internal LinkLabel InfoLink;
	internal Timer StartupTimer;
	internal WebBrowserHost HelpView;
	internal System.ComponentModel.IContainer Components = null;

	public NoticeForm2()
	{
	}

	public NoticeForm2(string text, string infoUrl)
	{
		InfoUrl = null;
		this.InitializeComponents();
		LocalizationManager.Instance.LocalizeControl(this);
		this.MessageText.Text = text;
		this.MessageText.SelectionLength = 0;
		this.MessageText.ReadOnly = true;
		this.MessageText.BackColor = Color.FromKnownColor(KnownColor.Window);
		// A null or empty link hides the link label, leaving InfoUrl null.
		if (infoUrl != null && infoUrl.Length > 0)
		{
			this.InfoUrl = infoUrl;
		}
		else
		{
			this.InfoLink.Visible = false;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing && Components !=  null)
		{
			Components.Dispose();
		}
		base.Dispose(disposing);
	}

	internal void InitializeComponents()
	{
		Components = new System.ComponentModel.Container();
		this.MessageText = new TextBox();
		this.OkButton = new Button();
		this.InfoLink = new LinkLabel();
		StartupTimer = new Timer(Components);
		HelpView = new WebBrowserHost();
		((System.ComponentModel.ISupportInitialize)(this.HelpView)).BeginInit();
		this.SuspendLayout();
		this.MessageText.Location = new System.Drawing.Point(8, 8);
		this.MessageText.Multiline = true;
		this.MessageText.Name = StringDecoder.DecodeText("ᓈᓝᓎᓡᓝ");
		this.MessageText.Size = new System.Drawing.Size(440, 240);
		this.MessageText.TabIndex = 0;
		this.MessageText.Text = "";
		this.OkButton.DialogResult = DialogResult.OK;
		this.OkButton.FlatStyle = FlatStyle.System;
		this.OkButton.Location = new System.Drawing.Point(344, 256);
		this.OkButton.Name = StringDecoder.DecodeText("ᓈᓘᓔ");
		this.OkButton.Size = new System.Drawing.Size(104, 23);
		this.OkButton.TabIndex = 1;
		this.OkButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒸᒴ");
		this.InfoLink.Location = new System.Drawing.Point(8, 256);
		this.InfoLink.Name = StringDecoder.DecodeText("ᓈᓕᓒᓗᓔ");
		this.InfoLink.Size = new System.Drawing.Size(312, 32);
		this.InfoLink.TabIndex = 2;
		this.InfoLink.TabStop = true;
		this.InfoLink.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᒲᓈᒸᓗᓕᓒᓗᓎ");
		this.InfoLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OpenInfoLink);
		this.StartupTimer.Enabled = true;
		this.StartupTimer.Tick += new EventHandler(this.OnStartupTick);
		this.HelpView.Enabled = true;
		this.HelpView.Location = new System.Drawing.Point(8, 8);
		this.HelpView.Name = StringDecoder.DecodeText("ᓈᓋᓛᓘᓠᓜᓎᓛ");
		this.HelpView.Size = new System.Drawing.Size(440, 240);
		this.HelpView.TabIndex = 3;
		this.HelpView.Visible = false;
		this.AcceptButton = this.OkButton;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(226)), ((System.Byte)(230)));
		this.ClientSize = new System.Drawing.Size(456, 296);
		this.Controls.AddRange(new System.Windows.Forms.Control[] {this.HelpView,
																	 this.InfoLink,
																	 this.OkButton,
																	 this.MessageText});
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringDecoder.DecodeText("ᒲᓗᓏᓘᒯᓘᓛᓖ");
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᒲᓈᒽᓒᓝᓕᓎ");
		((System.ComponentModel.ISupportInitialize)(this.HelpView)).EndInit();
		this.ResumeLayout(false);
	}

	internal void OpenInfoLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		System.Diagnostics.Process.Start(new System.Uri(this.InfoUrl).ToString());
	}

	/// <summary>
	/// Show, BringToFront and Activate make the dialog come up in front of other windows when it is
	/// opened during validation.
	/// </summary>
	protected override void OnLoad(System.EventArgs e)
	{
		base.OnLoad(e);
		this.Show();
		this.BringToFront();
		this.Activate();
	}

	/// <summary>
	/// The timer fires once, after the form is shown, and disables itself first so the navigation
	/// runs only a single time.
	/// </summary>
	internal void OnStartupTick(object sender, System.EventArgs e)
	{
		StartupTimer.Enabled = false;
		// The prefix test uses lowercased text, but the browser navigates to the original text, so
		// the case of the address is kept.
		string text = this.MessageText.Text.ToLower(CultureInfo.InvariantCulture);
		if (text != null && (text.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘ")) || text.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᓜᒣᒘᒘ")) || text.StartsWith(StringDecoder.DecodeText("ᓏᓒᓕᓎᒣᒘᒘ"))))
		{
			this.HelpView.Visible = true;
			this.HelpView.Navigate(this.MessageText.Text);
		}
	}
}

internal class ExpiryForm : NoticeForm2
{
	internal Label MessageLabel;
	internal System.ComponentModel.IContainer Components2 = null;

	public ExpiryForm()
	{
		this.InitializeComponents();
	}

	/// <summary>
	/// The update URL from the license becomes the notice text, and the link is hidden because an
	/// empty link address is passed.
	/// </summary>
	public ExpiryForm(ExpiringLicense license) : base(license.GetLicense(), StringDecoder.DecodeText(""))
	{
		this.InitializeComponents();
		this.MessageLabel.Text = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒫᓎᓝᓊᒮᓡᓙᓒᓛᓎᓍ"), new object[] { license.GetLicense() });
		this.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒫᒵᓈᒫᓎᓝᓊᒮᓡᓙᓒᓛᓎᓍ"));
		// Extra height makes room for the label placed below the text box.
		base.Height += 20;
	}

	protected override void Dispose(bool disposing)
	{
		if( disposing && Components2 !=  null)
		{
			Components2.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Adds only the message label. It hides the base method, so the base constructor still builds
	/// the base controls.
	/// </summary>
	internal new void InitializeComponents()
	{
		this.MessageLabel = new Label();
		this.SuspendLayout();
		this.MessageLabel.Location = new System.Drawing.Point(8, 256);
		this.MessageLabel.Name = StringDecoder.DecodeText("ᓈᓗᓘᓝᓒᓌᓎ");
		this.MessageLabel.Size = new System.Drawing.Size(312, 48);
		this.MessageLabel.TabIndex = 3;
		this.Controls.AddRange(new System.Windows.Forms.Control[] {this.MessageLabel});
		this.ResumeLayout(false);
	}
}

[global::System.Serializable]
internal class ExpiringLicense : LicenseLimit
{
	private string updateUrl = null;
	/// <summary>
	/// With no expiry date given, the limit expires 30 days after the day the object is created.
	/// </summary>
	private System.DateTime expires = (System.DateTime.Today.AddDays(30d));
	private bool allowUserInteraction = true;
	private bool showExpiryForm = true;

	public ExpiringLicense() : base()
	{}

	public ExpiringLicense(string updateUrl, System.DateTime expires) : base()
	{
		this.updateUrl = updateUrl;
		this.expires = expires;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public new string GetLicense()
	{
		return updateUrl;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public void SetUpdateUrl(string value)
	{
		base.ReleaseLicense();
		updateUrl = value;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::System.DateTime GetExpiryDate()
	{
		return expires;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public void SetExpiryDate(global::System.DateTime value)
	{
		base.ReleaseLicense();
		expires = value;
	}

	/// <summary>
	/// Despite its name, this returns the show-expiry-form flag.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public new bool ReleaseLicense()
	{
		return showExpiryForm;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public void SetShowExpiryForm(bool value)
	{
		showExpiryForm = value;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool GetAllowUserInteraction()
	{
		return allowUserInteraction;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public void SetAllowUserInteraction(bool value)
	{
		allowUserInteraction = value;
	}

	public override string Description
	{
		get
		{
			return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒫᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
		}
	}

	public override string Name
	{
		get
		{
			return StringDecoder.DecodeText("ᒫᓎᓝᓊ");
		}
	}

	public override bool IsTimeSensitive
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Valid strictly before the expiry moment; at or after it, the limit fails. A window is shown
	/// only outside a web request and only when user interaction is allowed; a validation message
	/// is added either way.
	/// </summary>
	public override bool Validate(System.ComponentModel.LicenseContext context, System.Type type, object instance)
	{
		if(System.DateTime.UtcNow < expires)
		{
			return true;
		}

		if(!ProtectedLicense.IsHttpContextAvailable() && allowUserInteraction)
		{
			if(showExpiryForm)
			{
				using(ExpiryForm frm = new ExpiryForm(this)){ frm.ShowDialog(); }
			}
			else
			{
				NoticeForm2 frm = new NoticeForm2(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒫᓎᓝᓊᒮᓡᓙᓒᓛᓎᓍ"), new object[] { updateUrl }), updateUrl);
				try { frm.ShowDialog(); }
				finally { if (frm !=  null) { frm.Dispose(); }}
			}
		}
		base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒫᓎᓝᓊᒮᓡᓙᓒᓛᓎᓍ"), new object[] { updateUrl }));
		return false;
	}

	/// <summary>
	/// Mirrors Validate without showing a window: expired limits report that they need the user
	/// when interaction is allowed, and invalid otherwise.
	/// </summary>
	public override Elrora.Licensing.PeekResult Peek(System.ComponentModel.LicenseContext context, System.Type type, object instance)
	{
		if(System.DateTime.UtcNow >= expires)
		{
			return allowUserInteraction ? Elrora.Licensing.PeekResult.NeedsUser : Elrora.Licensing.PeekResult.Invalid;
		}
		return Elrora.Licensing.PeekResult.Valid;
	}

	/// <summary>
	/// The update URL attribute is required and is trimmed. The expiry date and the two flags are
	/// optional and keep their defaults when absent.
	/// </summary>
	public override bool LoadFromXml(XmlNode node)
	{
		if(!this.HasAttributeValue(node, StringDecoder.DecodeText("ᒫᓎᓝᓊ")))
		{
			return false;
		}
		if(node.Attributes[StringDecoder.DecodeText("ᓞᓙᓍᓊᓝᓎᒾᓛᓕ")] ==  null)
		{
			return false;
		}
		updateUrl = node.Attributes[StringDecoder.DecodeText("ᓞᓙᓍᓊᓝᓎᒾᓛᓕ")].Value.Trim();
		if(node.Attributes[StringDecoder.DecodeText("ᓎᓡᓙᓒᓛᓎᓜ")] !=  null)
		{
			expires = XmlConvert.ToDateTime(node.Attributes[StringDecoder.DecodeText("ᓎᓡᓙᓒᓛᓎᓜ")].Value);
		}
		if(node.Attributes[StringDecoder.DecodeText("ᓋᓛᓘᓠᓜᓎᒾᓙᓍᓊᓝᓎ")] !=  null)
		{
			showExpiryForm = XmlConvert.ToBoolean(node.Attributes[StringDecoder.DecodeText("ᓋᓛᓘᓠᓜᓎᒾᓙᓍᓊᓝᓎ")].Value);
		}
		if(node.Attributes[StringDecoder.DecodeText("ᓞᓜᓎᒰᓞᓒ")] !=  null)
		{
			allowUserInteraction = XmlConvert.ToBoolean(node.Attributes[StringDecoder.DecodeText("ᓞᓜᓎᒰᓞᓒ")].Value);
		}
		return true;
	}

	public override XmlNode SaveToXml(XmlNode parent)
	{
		XmlNode node = this.AppendElement(parent, StringDecoder.DecodeText("ᒫᓎᓝᓊ"));
		XmlAttribute a = null;
		a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓞᓙᓍᓊᓝᓎᒾᓛᓕ"));
		a.Value = updateUrl == null ? null : updateUrl.ToString();
		node.Attributes.Append(a);
		a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓎᓡᓙᓒᓛᓎᓜ"));
		// The expiry date is written in a culture-invariant format so it parses the same way on
		// any machine.
		a.Value = expires.ToString(StringDecoder.DecodeText("ᓜ"), CultureInfo.InvariantCulture);
		node.Attributes.Append(a);
		// The flags are written only when false, since true is the default on load, so omitting
		// them keeps the same value.
		if(!showExpiryForm)
		{
			a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓋᓛᓘᓠᓜᓎᒾᓙᓍᓊᓝᓎ"));
			a.Value = XmlConvert.ToString(showExpiryForm);
			node.Attributes.Append(a);
		}
		if(!allowUserInteraction)
		{
			a = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓞᓜᓎᒰᓞᓒ"));
			a.Value = XmlConvert.ToString(allowUserInteraction);
			node.Attributes.Append(a);
		}
		return node;
	}

	public override string GetDetailsDescription()
	{
		LocalizationManager loc = LocalizationManager.Instance;
		string format = StringDecoder.DecodeText("ᒶᒫᒵᓈᒭᓎᓝᓊᓒᓕᓎᓍᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
		object[] args = new object[2];
		args[0] = expires;
		args[1] = updateUrl;
		return loc.FormatString(format, args);
	}
}
