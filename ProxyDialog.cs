/*
 * A modal dialog asks for an HTTP proxy address and optional credentials after a network call
 * fails with a proxy-related error. PromptForProxy decides whether to show it. The constructor
 * prefills the fields from ProtectedLicense.GetWebProxy. OnOkClicked builds a WebProxy, or an
 * empty proxy when no address is given, stores it with ProtectedLicense.SetWebProxy and closes
 * with OK. The result is kept in CurrentProxy and read through Proxy().
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using System.Security.Permissions;
using System.Net;

internal class ProxyDialog : System.Windows.Forms.Form {

	/// <summary>
	/// Proxy found at construction, replaced only when OnOkClicked succeeds; null if none existed
	/// and the dialog is cancelled.
	/// </summary>
	internal System.Net.IWebProxy CurrentProxy;

	internal System.Windows.Forms.Label DescriptionLabel;
	internal System.Windows.Forms.Label AddressLabel;
	internal System.Windows.Forms.Label UserNameLabel;
	internal System.Windows.Forms.Label PasswordLabel;
	internal System.Windows.Forms.Button CancelDialogButton;
	internal System.Windows.Forms.Button OkButton;
	internal System.Windows.Forms.TextBox AddressBox;
	internal System.Windows.Forms.TextBox UserNameBox;
	internal System.Windows.Forms.TextBox PasswordBox;
	
	///<summary>
	/// Required designer variable.
	///</summary>
	
	internal System.ComponentModel.Container ComponentContainer = null;

	/// <summary>
	/// url is the destination used to look up the current proxy address and credentials.
	/// </summary>
	public ProxyDialog( Uri url) {
		CurrentProxy = null;

		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

		System.Net.IWebProxy proxy = ProtectedLicense.GetWebProxy();

		if ( proxy != null ) {
			CurrentProxy = proxy;

			Uri proxyUri = proxy.GetProxy(url);
			// GetProxy returns the destination itself when it is bypassed, and the address box
			// then stays empty.
			if ( proxyUri != null && proxyUri != url ) {
				AddressBox.Text = proxyUri.ToString();
			}
			if ( proxy.Credentials != null ) {
				NetworkCredential c = proxy.Credentials.GetCredential(url, null);
				if ( c.Domain == null || c.Domain.Length == 0) {
					UserNameBox.Text = c.UserName;
				} else {
					UserNameBox.Text = String.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\{1}", c.Domain, c.UserName);
				}
				PasswordBox.Text = c.Password;
			}

		}

		// Runs after the fields are filled, so localization applies to the finished form.
		LocalizationManager.Instance.LocalizeControl( this );
	}

	///<summary>
	/// Clean up any resources being used.
	///</summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if( ComponentContainer != null )
				ComponentContainer.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	internal void InitializeComponent() {
		this.DescriptionLabel = new System.Windows.Forms.Label();
		this.AddressLabel = new System.Windows.Forms.Label();
		this.AddressBox = new System.Windows.Forms.TextBox();
		this.UserNameLabel = new System.Windows.Forms.Label();
		this.UserNameBox = new System.Windows.Forms.TextBox();
		this.PasswordBox = new System.Windows.Forms.TextBox();
		this.PasswordLabel = new System.Windows.Forms.Label();
		this.CancelDialogButton = new System.Windows.Forms.Button();
		this.OkButton = new System.Windows.Forms.Button();
		this.SuspendLayout();
	
		//
		// DescriptionLabel
		//
		this.DescriptionLabel.Location = new System.Drawing.Point(8, 8);
		this.DescriptionLabel.Name = "m_lblDescription";
		this.DescriptionLabel.Size = new System.Drawing.Size(352, 40);
		this.DescriptionLabel.TabIndex = 0;
		this.DescriptionLabel.Text = "Your system is not able to communicate directly to the Internet. Please enter you" +
	"r network settings below.";
		//
		// AddressLabel
		//
		this.AddressLabel.Location = new System.Drawing.Point(8, 56);
		this.AddressLabel.Name = "m_lblProxy";
		this.AddressLabel.TabIndex = 1;
		this.AddressLabel.Text = "HTTP Proxy Server:";
		//
		// AddressBox
		//
		this.AddressBox.Location = new System.Drawing.Point(8, 72);
		this.AddressBox.Name = "m_txtProxy";
		this.AddressBox.Size = new System.Drawing.Size(352, 20);
		this.AddressBox.TabIndex = 2;
		this.AddressBox.Text = "";
		//
		// UserNameLabel
		//
		this.UserNameLabel.Location = new System.Drawing.Point(24, 104);
		this.UserNameLabel.Name = "m_lblServer";
		this.UserNameLabel.TabIndex = 3;
		this.UserNameLabel.Text = "Username:";
		//
		// UserNameBox
		//
		this.UserNameBox.Location = new System.Drawing.Point(112, 104);
		this.UserNameBox.Name = "m_txtServerUsername";
		this.UserNameBox.TabIndex = 4;
		this.UserNameBox.Text = "";
		//
		// PasswordBox
		//
		this.PasswordBox.Location = new System.Drawing.Point(112, 128);
		this.PasswordBox.Name = "m_txtServerPassword";
		this.PasswordBox.PasswordChar = '*';
		this.PasswordBox.TabIndex = 4;
		this.PasswordBox.Text = "";
		//
		// PasswordLabel
		//
		this.PasswordLabel.Location = new System.Drawing.Point(24, 128);
		this.PasswordLabel.Name = "m_lblServerUsername";
		this.PasswordLabel.TabIndex = 3;
		this.PasswordLabel.Text = "Password:";
		//
		// CancelDialogButton
		//
		this.CancelDialogButton.DialogResult = DialogResult.Cancel;

		this.CancelDialogButton.FlatStyle = FlatStyle.System;
		this.CancelDialogButton.Location = new System.Drawing.Point(280, 160);
		this.CancelDialogButton.Name = "m_btnCancel";
		this.CancelDialogButton.TabIndex = 5;
		this.CancelDialogButton.Text = "Cancel";
		//
		// OkButton
		//
		this.OkButton.FlatStyle = FlatStyle.System;
		this.OkButton.Location = new System.Drawing.Point(200, 160);
		this.OkButton.Name = "m_btnOk";
		this.OkButton.TabIndex = 5;
		this.OkButton.Text = "OK";
		this.OkButton.Click += new EventHandler(this.OnOkClicked);
		//
		// ProxyDialog
		//
		this.AcceptButton = this.OkButton;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = Color.FromArgb(220, 226, 230);
		this.CancelButton = this.CancelDialogButton;
		this.ClientSize = new System.Drawing.Size(368, 198);
		this.ControlBox = false;
		this.Controls.Add(this.CancelDialogButton);
		this.Controls.Add(this.UserNameBox);
		this.Controls.Add(this.UserNameLabel);
		this.Controls.Add(this.AddressBox);
		this.Controls.Add(this.AddressLabel);
		this.Controls.Add(this.DescriptionLabel);
		this.Controls.Add(this.PasswordBox);
		this.Controls.Add(this.PasswordLabel);
		this.Controls.Add(this.OkButton);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "SDTRegisterDialog";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Network Settings";
		this.ResumeLayout(false);
	}
	#endregion

	[System.Runtime.CompilerServices.SpecialName()]
	public System.Net.IWebProxy Proxy() {
		return CurrentProxy;
	}

	internal void OnOkClicked(object objSender, EventArgs args) {

		try {

			// An empty address means no proxy, but a user name without an address is rejected and
			// the dialog stays open with focus on the address.
			if ( AddressBox.Text.Length == 0 ) {
				// no proxy settings specified, check password fields and/or warn user.
				if ( UserNameBox.Text.Length > 0 ) {
					MessageBox.Show(this, LocalizationManager.Instance.TranslateText("sdt.missing.proxyname"), LocalizationManager.Instance.TranslateText("sdt.error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					AddressBox.Select();
					return;
				}

				// set the empty settings
				CurrentProxy = GlobalProxySelection.GetEmptyWebProxy();
				ProtectedLicense.SetWebProxy( CurrentProxy );
				DialogResult = DialogResult.OK;
				return;
			}

			if ( UserNameBox.Text.Length > 0) {
				String username = null;
				String password = null;
				String domain = null;
				int i = UserNameBox.Text.IndexOf('\\');
				if (i == -1) {
					i = UserNameBox.Text.IndexOf('/');
				}
				if ( i != -1 ) {
					domain = UserNameBox.Text.Substring(0, i);
					username = UserNameBox.Text.Substring(i+1);
				} else {
					username = UserNameBox.Text;
				}
				password = PasswordBox.Text;
				// No local bypass and an empty bypass list; a malformed address makes WebProxy
				// throw, which the catch below reports.
				CurrentProxy = new WebProxy(AddressBox.Text, false, new String[0], new NetworkCredential(username, password, domain));
			} else {
				CurrentProxy = new WebProxy(AddressBox.Text, false);
			}

			ProtectedLicense.SetWebProxy( CurrentProxy );
			DialogResult = DialogResult.OK;
		} catch ( Exception ex ) {
			MessageBox.Show(this, ex.Message, LocalizationManager.Instance.TranslateText("sdt.error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// Shows the dialog only outside an HTTP context and only when the message contains "proxy" in
	/// any case; true only if the user confirms with OK. An invalid url throws from the Uri
	/// constructor.
	/// </summary>
	public static bool PromptForProxy(IWin32Window window, Exception ex, String url ) {
		if ( ex != null && ex.Message != null && !ProtectedLicense.IsHttpContextAvailable() ) {
			String msg = ex.Message.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			if (msg.IndexOf("proxy") > -1) {
				// something proxy-related, check user
				ProxyDialog d = new ProxyDialog(new Uri(url));
				return (d.ShowDialog(window) == DialogResult.OK);
			}
		}

		return false;
	}
}
