/*
 * Edits SIP account settings in a fixed-size dialog that opens either as a wizard step or as a
 * standalone settings window. The constructor builds the controls. It then either shows the form
 * at once (wizard) or relabels its buttons and title. Picking an entry in the provider list maps
 * it to a profile number, reloads the stored values from a current-user registry key and applies
 * the profile. Switching wizard mode hides the credential boxes when a provider is used.
 * Validators run when focus leaves a box and refresh the OK button, and both buttons dispose the
 * form, reporting the outcome only in wizard mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace BRALERIX
{
	[System.Runtime.InteropServices.ComVisible(false)]
	internal partial class SipSettingsForm : System.Windows.Forms.Form
	{
		//core phone
		internal BRALERIX.SIPPhoneForm PhoneForm;		

		//flag to indicate if this form is being displayed from within the wizard
		internal bool FromWizard;

		internal bool PendingSave;

		// skips the first selection change of the profile list
		internal bool SuppressSelectionChange;

		//sip account info
		internal string SavedServer;
		internal string SavedUser;
		internal string SavedProxy;
		internal string SavedRealm;
		internal string SavedDomain;

		/// <summary>
		/// Declared with new, so this field hides the inherited Form.CancelButton property; code in
		/// this class that names CancelButton reaches this button, not the form's property.
		/// </summary>
		internal new System.Windows.Forms.Button CancelButton;
		internal System.Windows.Forms.Button OkButton;
		internal System.Windows.Forms.Panel HeaderPanel;
		internal System.Windows.Forms.Label DomainLabel;
		internal System.Windows.Forms.Label ProxyLabel;
		internal System.Windows.Forms.Label RealmLabel;
		internal System.Windows.Forms.Label UserNameLabel;
		internal System.Windows.Forms.Label ServerLabel;
		internal System.Windows.Forms.Label PasswordLabel;
		internal System.Windows.Forms.Label TitleLabel;
		internal System.Windows.Forms.LinkLabel HelpLinkLabel;
		internal System.Windows.Forms.ErrorProvider ValidationErrors;
		internal System.Windows.Forms.Label ProfileLabel;
		internal System.ComponentModel.Container Components;
		internal TextBox PasswordTextBox;
		internal TextBox UserNameTextBox;
		internal TextBox ServerTextBox;
		internal TextBox ProxyTextBox;
		internal TextBox DomainTextBox;
		internal TextBox RealmTextBox;
		internal System.Windows.Forms.ComboBox ProfileSelector;

		//methods
		internal SipSettingsForm(bool passedFromWizard) 
		{ 
			this.PhoneForm = null;
			// FromWizard starts true here and is replaced by the constructor argument once the
			// controls exist.
			this.FromWizard = true;
			this.PendingSave = false;
			// Starts true so that the first SelectedIndexChanged of the provider list, handled in
			// OnProfileSelected, leaves the prompt entry in the list.
			this.SuppressSelectionChange = true;
			this.SavedServer = StringDecoder.DecodeText("");
			this.SavedUser = StringDecoder.DecodeText("");
			this.SavedProxy = StringDecoder.DecodeText("");
			this.SavedRealm = StringDecoder.DecodeText("");
			this.SavedDomain = StringDecoder.DecodeText("");
			this.Components = null;
			this.ProfileIndex = 0;
			
			// Must run before the lines below, which set properties on the controls it creates.
			this.InitializeComponent();

			//set icon from resource
			this.Icon      = AppResources.AppIcon;
			this.BackgroundImage = AppResources.DialogBackground;

			this.FromWizard = passedFromWizard;
			
			if(this.FromWizard)
			{
				// In wizard mode the form is shown non-modally right away and brought to the
				// front.
				this.Show();
				this.Update();
				this.BringToFront();
			}
			else
			{
				// Outside the wizard, the buttons and title get text that differs from the
				// defaults set in InitializeComponent.
				this.OkButton.Text = StringDecoder.DecodeText("ᒸᒴ");
				this.CancelButton.Text = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ");
				this.TitleLabel.Text = StringDecoder.DecodeText("ᒮᓗᓝᓎᓛᒉᓢᓘᓞᓛᒉᒿᓘᒲᒹᒉᓜᓘᓏᓝᓙᓑᓘᓗᓎᒉᓌᓛᓎᓍᓎᓗᓝᓒᓊᓕᓜᒕᒉᓝᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒸᒴᒗ");
			}

			// Called on every construction in both modes, while the cancel and finish
			// notifications are sent only in wizard mode.
			AppLifecycle.NotifyDialogOpened();
		}
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				// Components stays null unless something assigns it, so this check prevents a null
				// dereference during disposal.
				if(Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates every control, then sets font, position, size, tab order, text and handlers for
		/// each while layout is suspended, and adds them to the form; ResumeLayout(false) applies
		/// everything in one pass. Tab indices place each label just before its box. The OK button
		/// starts disabled. Cancel has CausesValidation off, so clicking it does not fire the
		/// boxes' Validating handlers. The server box starts with placeholder text that
		/// ClearServerPlaceholder removes on entry.
		/// </summary>
		internal void InitializeComponent()
		{
			this.CancelButton  = new Button();
			this.OkButton = new Button();
			this.PasswordTextBox   = new TextBox();
			this.DomainTextBox =new TextBox();
			this.UserNameTextBox = new TextBox();
			this.ServerTextBox = new TextBox();
			this.ProxyTextBox = new TextBox();
			this.RealmTextBox = new TextBox();
			this.DomainLabel = new Label();
			this.ProxyLabel = new Label();
			this.RealmLabel = new Label();
			this.UserNameLabel = new Label();
			this.ServerLabel = new Label();
			this.PasswordLabel = new Label();
			this.HeaderPanel = new Panel();
			this.TitleLabel = new Label();
			this.HelpLinkLabel = new LinkLabel();
			this.ValidationErrors = new ErrorProvider();
			this.ProfileLabel = new Label();
			this.ProfileSelector = new ComboBox();

			this.HeaderPanel.SuspendLayout();
			this.SuspendLayout();

			//cancel button
			this.CancelButton.CausesValidation = false;
			this.CancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelButton.DialogResult = DialogResult.Cancel;
			this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelButton.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.CancelButton.Location = new System.Drawing.Point(328, 264);
			this.CancelButton.Name = StringDecoder.DecodeText("ᒫᓊᓌᓔᒫᓝᓗ");
			this.CancelButton.Size = new System.Drawing.Size(88, 24);
			this.CancelButton.TabIndex = 17;
			this.CancelButton.Text = StringDecoder.DecodeText("ᒥᒉᒫᓊᓌᓔᒉ");
			this.CancelButton.Click += new System.EventHandler(this.OnCancelClick);

			//ok button
			this.OkButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OkButton.DialogResult = DialogResult.OK;
			this.OkButton.Enabled = false;
			this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkButton.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.OkButton.Location = new System.Drawing.Point(448, 264);
			this.OkButton.Name = StringDecoder.DecodeText("ᒷᓎᓡᓝᒫᓝᓗ");
			this.OkButton.Size = new System.Drawing.Size(88, 24);
			this.OkButton.TabIndex = 18;
			this.OkButton.Text = StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᒧ");
			this.OkButton.Click += new System.EventHandler(this.OnOkClick);

			//password
			this.PasswordTextBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.PasswordTextBox.ForeColor = Color.DarkBlue;
			this.PasswordTextBox.Location = new System.Drawing.Point(240, 144);
			this.PasswordTextBox.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᓊᓜᓜᓠᓘᓛᓍ");
			this.PasswordTextBox.Size = new System.Drawing.Size(200, 21);
			this.PasswordTextBox.TabIndex = 9;
			this.PasswordTextBox.Text = StringDecoder.DecodeText("");
			this.PasswordTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatePassword);
			this.PasswordTextBox.TextChanged += new System.EventHandler(this.OnFieldChanged);
			this.PasswordTextBox.Enter += new EventHandler(this.ClearPasswordPlaceholder);

			this.DomainTextBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.DomainTextBox.ForeColor = Color.DarkBlue;
			this.DomainTextBox.Location = new System.Drawing.Point(240, 222);
			this.DomainTextBox.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒸᓞᓝᓋᓘᓞᓗᓍᒹᓛᓘᓡᓢ");
			this.DomainTextBox.Size = new System.Drawing.Size(200, 21);
			this.DomainTextBox.TabIndex = 15;
			this.DomainTextBox.Text = StringDecoder.DecodeText("");

			//user name
			this.UserNameTextBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.UserNameTextBox.ForeColor = Color.DarkBlue;
			this.UserNameTextBox.Location = new System.Drawing.Point(240, 118);
			this.UserNameTextBox.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒾᓜᓎᓛᒷᓊᓖᓎ");
			this.UserNameTextBox.Size = new System.Drawing.Size(200, 21);
			this.UserNameTextBox.TabIndex = 7;
			this.UserNameTextBox.Text = StringDecoder.DecodeText("");
			this.UserNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateUserName);
			this.UserNameTextBox.TextChanged += new System.EventHandler(this.OnFieldChanged);

			//server
			this.ServerTextBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.ServerTextBox.ForeColor = Color.DarkBlue;
			this.ServerTextBox.Location = new System.Drawing.Point(240, 92);
			this.ServerTextBox.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ");
			this.ServerTextBox.Size = new System.Drawing.Size(200, 21);
			this.ServerTextBox.TabIndex = 5;
			this.ServerTextBox.Text = StringDecoder.DecodeText("ᓄᒉᓎᓗᓝᓎᓛᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒉᓆ");
			this.ServerTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateServer);
			this.ServerTextBox.TextChanged += new System.EventHandler(this.OnFieldChanged);
			this.ServerTextBox.Enter += new System.EventHandler(this.ClearServerPlaceholder);

			//proxy
			this.ProxyTextBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.ProxyTextBox.ForeColor = Color.DarkBlue;
			this.ProxyTextBox.Location = new System.Drawing.Point(240, 170);
			this.ProxyTextBox.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒭᓘᓖᓊᓒᓗ");
			this.ProxyTextBox.Size = new System.Drawing.Size(200, 21);
			this.ProxyTextBox.TabIndex = 11;
			this.ProxyTextBox.Text = StringDecoder.DecodeText("");
			this.ProxyTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateProxy);
			this.ProxyTextBox.TextChanged += new System.EventHandler(this.OnFieldChanged);

			//realm
			this.RealmTextBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.RealmTextBox.ForeColor = Color.DarkBlue;
			this.RealmTextBox.Location = new System.Drawing.Point(240, 196);
			this.RealmTextBox.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒼᒲᒹᒹᓛᓘᓡᓢ");
			this.RealmTextBox.Size = new System.Drawing.Size(200, 21);
			this.RealmTextBox.TabIndex = 13;
			this.RealmTextBox.Text = StringDecoder.DecodeText("");
			this.RealmTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateRealm);

			this.DomainLabel.BackColor = System.Drawing.Color.Transparent;
			this.DomainLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.DomainLabel.Location = new System.Drawing.Point(68, 222);
			this.DomainLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒸᓞᓝᓋᓘᓞᓗᓍᒹᓛᓘᓡᓢ");
			this.DomainLabel.Size = new System.Drawing.Size(160, 19);
			this.DomainLabel.TabIndex = 14;
			this.DomainLabel.Text = StringDecoder.DecodeText("ᒸᓞᓝᓋᓘᓞᓗᓍᒉᒹᓛᓘᓡᓢᒉᒣ");
			this.DomainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.ProxyLabel.BackColor = System.Drawing.Color.Transparent;
			this.ProxyLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.ProxyLabel.Location = new System.Drawing.Point(68, 170);
			this.ProxyLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒭᓘᓖᓊᓒᓗᒻᓎᓊᓕᓖ");
			this.ProxyLabel.Size = new System.Drawing.Size(160, 19);
			this.ProxyLabel.TabIndex = 10;
			this.ProxyLabel.Text = StringDecoder.DecodeText("ᒭᓘᓖᓊᓒᓗᒘᒻᓎᓊᓕᓖᒉᒣ");
			this.ProxyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.RealmLabel.BackColor = System.Drawing.Color.Transparent;
			this.RealmLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.RealmLabel.Location = new System.Drawing.Point(68, 196);
			this.RealmLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᒲᒹᒹᓛᓘᓡᓢ");
			this.RealmLabel.Size = new System.Drawing.Size(160, 19);
			this.RealmLabel.TabIndex = 12;
			this.RealmLabel.Text = StringDecoder.DecodeText("ᒼᒲᒹᒉᒹᓛᓘᓡᓢᒉᒣ");
			this.RealmLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.UserNameLabel.BackColor = System.Drawing.Color.Transparent;
			this.UserNameLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.UserNameLabel.Location = new System.Drawing.Point(68, 118);
			this.UserNameLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒾᓜᓎᓛᓗᓊᓖᓎ");
			this.UserNameLabel.Size = new System.Drawing.Size(160, 19);
			this.UserNameLabel.TabIndex = 6;
			this.UserNameLabel.Text = StringDecoder.DecodeText("ᒾᓜᓎᓛᓗᓊᓖᓎᒉᒣ");
			this.UserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.ServerLabel.BackColor = System.Drawing.Color.Transparent;
			this.ServerLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.ServerLabel.Location = new System.Drawing.Point(68, 92);
			this.ServerLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᒪᒵᒹᓑᓘᓗᓎᒷᓞᓖᓋᓎᓛ");
			this.ServerLabel.Size = new System.Drawing.Size(160, 19);
			this.ServerLabel.TabIndex = 4;
			this.ServerLabel.Text = StringDecoder.DecodeText("ᒭᓒᓜᓙᓕᓊᓢᒉᒷᓞᓖᓋᓎᓛᒉᒣ");
			this.ServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.PasswordLabel.BackColor = System.Drawing.Color.Transparent;
			this.PasswordLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.PasswordLabel.Location = new System.Drawing.Point(68, 144);
			this.PasswordLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᓊᓜᓜᓠᓘᓛᓍ");
			this.PasswordLabel.Size = new System.Drawing.Size(160, 19);
			this.PasswordLabel.TabIndex = 8;
			this.PasswordLabel.Text = StringDecoder.DecodeText("ᒹᓊᓜᓜᓠᓘᓛᓍᒉᒣ");
			this.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
			//header panel
			this.HeaderPanel.BackColor = System.Drawing.Color.White;
			this.HeaderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.HeaderPanel.Controls.Add(this.TitleLabel);
			this.HeaderPanel.Location = new System.Drawing.Point(-1, 0);
			this.HeaderPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒽᓒᓝᓕᓎᒫᓊᓛ");
			this.HeaderPanel.Size = new System.Drawing.Size(554, 40);
			this.HeaderPanel.TabIndex = 1;

			//title label
			this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
			this.TitleLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 11.25f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.TitleLabel.ForeColor = Color.Black;
			this.TitleLabel.Location = new System.Drawing.Point(8, 8);
			this.TitleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
			this.TitleLabel.Size = new System.Drawing.Size(536, 24);
			this.TitleLabel.TabIndex = 0;
			this.TitleLabel.Text = StringDecoder.DecodeText("ᒮᓗᓝᓎᓛᒉᓢᓘᓞᓛᒉᒹᒬᒖᓋᓊᓜᓎᓍᒉᒿᓘᒲᒹᒉᓌᓛᓎᓍᓎᓗᓝᓒᓊᓕᓜᒕᒉᓝᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒷᓎᓡᓝᒗ");
			this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			//help link
			this.HelpLinkLabel.BackColor = System.Drawing.Color.Transparent;
			this.HelpLinkLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.HelpLinkLabel.Location = new System.Drawing.Point(484, 66);
			this.HelpLinkLabel.Name = StringDecoder.DecodeText("ᓕᓒᓗᓔᒵᓊᓋᓎᓕᒱᓎᓕᓙ");
			this.HelpLinkLabel.Size = new System.Drawing.Size(36, 16);
			this.HelpLinkLabel.TabIndex = 16;
			this.HelpLinkLabel.TabStop = true;
			this.HelpLinkLabel.Text = StringDecoder.DecodeText("ᒱᓎᓕᓙ");
			this.HelpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHelpLinkClicked);

			this.ValidationErrors.ContainerControl = this;

			//service provider label
			this.ProfileLabel.BackColor = System.Drawing.Color.Transparent;
			this.ProfileLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, FontStyle.Bold,GraphicsUnit.Point, 0);
			this.ProfileLabel.Location = new System.Drawing.Point(68, 60);
			this.ProfileLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᒲᒹᒹᓛᓘᓟᓒᓍᓎᓛ");
			this.ProfileLabel.Size = new System.Drawing.Size(160, 19);
			this.ProfileLabel.TabIndex = 2;
			this.ProfileLabel.Text = StringDecoder.DecodeText("ᒼᓎᓛᓟᓒᓌᓎᒉᒹᓛᓘᓟᓒᓍᓎᓛᒣ");
			this.ProfileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
			//service provider combo
			this.ProfileSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ProfileSelector.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.ProfileSelector.Items.AddRange(new object[] {
														 StringDecoder.DecodeText("ᒑᒼᓎᓕᓎᓌᓝᒉᓢᓘᓞᓛᒉᓜᓎᓛᓟᓒᓌᓎᒒ"),
														 StringDecoder.DecodeText("ᒪᓏᓏᓒᓗᓒᓝᓢ"),
														 StringDecoder.DecodeText("ᒫᓛᓘᓊᓍᒿᓘᓒᓌᓎ"),
														 StringDecoder.DecodeText("ᒯᓛᓎᓎᒭᓒᓐᓒᓝᓜ"),
														 StringDecoder.DecodeText("ᒼᒲᒹᓙᓑᓘᓗᓎᒉᒑᒰᓒᓣᓖᓘᒒ"),
														 StringDecoder.DecodeText("ᒼᓔᓢᓙᓎ"),
														 StringDecoder.DecodeText("ᒽᓊᓕᓔᒹᓊᓛᓊᓍᓎ"),
														 StringDecoder.DecodeText("ᒿᓘᓒᓌᓎᒹᓞᓕᓜᓎ"),
														 StringDecoder.DecodeText("ᒿᓘᓗᓊᓐᓎ"),
														 StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒖᒉᓗᓘᓝᒉᓕᓒᓜᓝᓎᓍ"),
														 StringDecoder.DecodeText("ᒷᓘᓗᓎᒉᒖᒉᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒸᓗᓕᓢ"),
													 });
			this.ProfileSelector.Location = new System.Drawing.Point(240, 60);
			this.ProfileSelector.MaxDropDownItems = 16;
			this.ProfileSelector.Name = StringDecoder.DecodeText("ᓌᓘᓖᓋᓘᒫᓘᓡᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ");
			this.ProfileSelector.Size = new System.Drawing.Size(200, 24);
			this.ProfileSelector.TabIndex = 3;
			this.ProfileSelector.SelectedIndexChanged += new System.EventHandler(this.OnProfileSelected);
			
			//configure myself
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
			this.ClientSize = new System.Drawing.Size(552, 302);
			this.Controls.Add(this.ProfileLabel);
			this.Controls.Add(this.HelpLinkLabel);
			this.Controls.Add(this.HeaderPanel);
			this.Controls.Add(this.PasswordTextBox);
			this.Controls.Add(this.DomainTextBox);
			this.Controls.Add(this.UserNameTextBox);
			this.Controls.Add(this.ServerTextBox);
			this.Controls.Add(this.ProxyTextBox);
			this.Controls.Add(this.RealmTextBox);
			this.Controls.Add(this.DomainLabel);
			this.Controls.Add(this.ProxyLabel);
			this.Controls.Add(this.RealmLabel);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.UserNameLabel);
			this.Controls.Add(this.ServerLabel);
			this.Controls.Add(this.PasswordLabel);
			this.Controls.Add(this.ProfileSelector);
			this.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, FontStyle.Regular,GraphicsUnit.Point, 0);
			this.ForeColor = Color.DarkBlue;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒼᒲᒹᒹᓛᓘᓡᓢ");
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉ㑼ᒉᒿᓘᒲᒹᒉᒼᓘᓏᓝᓙᓑᓘᓗᓎᒉᒬᓛᓎᓍᓎᓗᓝᓒᓊᓕᓜ");
			this.HeaderPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		//methods
		internal void AttachPhoneForm(BRALERIX.SIPPhoneForm phoneForm)
		{
			//core phone
			this.PhoneForm = phoneForm;

			this.RefreshFromPhone();
		}
		
		/// <summary>
		/// Copies stored account values from a current-user registry key into the boxes;
		/// includeAdvanced adds proxy, realm and domain. CreateSubKey opens the key or creates it
		/// when absent. A value that is missing or empty leaves its box and Saved field unchanged,
		/// so earlier text stays. Each chained assignment sets the box and its Saved copy to the
		/// same string.
		/// </summary>
		internal void LoadSettings(bool includeAdvanced)
		{
			// pull from sip account settings ...

			RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
			
			if (settingsKey != null) 
			{	
				if(settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")) != null && settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")).ToString() != StringDecoder.DecodeText(""))
				{
					this.ServerTextBox.Text = this.SavedServer = settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")).ToString();
				}
				if(settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ")) != null && settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ")).ToString() != StringDecoder.DecodeText(""))
				{
					this.UserNameTextBox.Text = this.SavedUser = settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ")).ToString();
				}
				if(settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ")) != null && settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ")).ToString() != StringDecoder.DecodeText(""))
				{
					// The stored password is never copied into the box; a fixed mask string is
					// shown instead, which ClearPasswordPlaceholder removes when the box is
					// entered.
					this.PasswordTextBox.Text = StringDecoder.DecodeText("ᒓᒓᒓᒓᒓᒓᒓᒓ");
				}
				if(includeAdvanced)
				{
					if(settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ")) != null && settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ")).ToString() != StringDecoder.DecodeText(""))
					{
						this.ProxyTextBox.Text = this.SavedProxy = settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ")).ToString();
					}
					if(settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ")) != null && settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ")).ToString() != StringDecoder.DecodeText(""))
					{
						this.RealmTextBox.Text = this.SavedRealm = settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ")).ToString();
					}
					if(settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ")) != null && settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ")).ToString() != StringDecoder.DecodeText(""))
					{
						this.DomainTextBox.Text = this.SavedDomain = settingsKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ")).ToString();
					}
				}	
				settingsKey.Close();
			}
		}
		
		// maps the selected service provider to its profile number, 0 when none matches
		internal void MapProfileIndex(string profile)
		{
			// Holds the same entries as the provider list from its second item on, in the same
			// order, so a match at position i is list item i+1; for example, the third entry here
			// gives ProfileIndex 3.
			string[] profiles = new string[] {
				StringDecoder.DecodeText("ᒪᓏᓏᓒᓗᓒᓝᓢ"),
				StringDecoder.DecodeText("ᒫᓛᓘᓊᓍᒿᓘᓒᓌᓎ"),
				StringDecoder.DecodeText("ᒯᓛᓎᓎᒭᓒᓐᓒᓝᓜ"),
				StringDecoder.DecodeText("ᒼᒲᒹᓙᓑᓘᓗᓎᒉᒑᒰᓒᓣᓖᓘᒒ"),
				StringDecoder.DecodeText("ᒼᓔᓢᓙᓎ"),
				StringDecoder.DecodeText("ᒽᓊᓕᓔᒹᓊᓛᓊᓍᓎ"),
				StringDecoder.DecodeText("ᒿᓘᓒᓌᓎᒹᓞᓕᓜᓎ"),
				StringDecoder.DecodeText("ᒿᓘᓗᓊᓐᓎ"),
				StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒖᒉᓗᓘᓝᒉᓕᓒᓜᓝᓎᓍ"),
				StringDecoder.DecodeText("ᒷᓘᓗᓎᒉᒖᒉᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒸᓗᓕᓢ")
			};

			if(profile != null)
			{
				for(int i = 0; i < profiles.Length; i++)
				{
					if(profile == profiles[i])
					{
						this.ProfileIndex = i + 1;
						return;
					}
				}
			}
			// Reached for null, for any text with no match, and for the prompt entry, which is not
			// in the array.
			this.ProfileIndex = 0;
		}
		
		/// <summary>
		/// Stores the mode as two registry values that are always opposite, then rewrites the
		/// server field and shows or hides the other boxes. With useProvider the server box gets
		/// PhoneClass.phoneDef; without it the placeholder is restored only if the box still holds
		/// that value, so a server the user typed survives the switch.
		/// </summary>
		internal void SetWizardMode(bool useProvider)
		{
			// save the mode, then toggle the labels and the visibility of the boxes
		
			RegistryKey optionsKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"));
			
			if (optionsKey != null) 
			{	
				// save the setting
				optionsKey.SetValue(StringDecoder.DecodeText("ᒾᓜᓎᒼᒲᒹ"), useProvider ? StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ") : StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
				optionsKey.SetValue(StringDecoder.DecodeText("ᒾᓜᓎᒼᓔᓢᓙᓎ"), useProvider ? StringDecoder.DecodeText("ᒽᓛᓞᓎ") : StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ") );
				
				// close it
				optionsKey.Close();
			}
			
			if(useProvider)
			{
				this.ServerLabel.Text = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒲᓗᒉᒷᓞᓖᓋᓎᓛᒉᒣ");
				this.ServerTextBox.Text = BRALERIX.PhoneClass.phoneDef;
			}
			else
			{
				this.ServerLabel.Text = StringDecoder.DecodeText("ᒭᓒᓜᓙᓕᓊᓢᒉᒷᓞᓖᓋᓎᓛᒉᒣ");
				if(this.ServerTextBox.Text == BRALERIX.PhoneClass.phoneDef)
					this.ServerTextBox.Text = StringDecoder.DecodeText("ᓄᒉᓎᓗᓝᓎᓛᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒉᓆ");
			}
			// Only the five credential and advanced labels and their five boxes are toggled; the
			// server and provider controls stay visible.
			this.UserNameLabel.Visible = !useProvider;
			this.PasswordLabel.Visible = !useProvider;
			this.ProxyLabel.Visible = !useProvider;
			this.DomainLabel.Visible = !useProvider;
			this.RealmLabel.Visible = !useProvider;
			this.UserNameTextBox.Visible = !useProvider;
			this.PasswordTextBox.Visible = !useProvider;
			this.ProxyTextBox.Visible = !useProvider;
			this.DomainTextBox.Visible = !useProvider;
			this.RealmTextBox.Visible = !useProvider;
			
		}
		/// <summary>
		/// Runs when focus leaves the user name box. Setting e.Cancel keeps focus in the box until
		/// the text matches the pattern; a match clears the error icon with an empty message and
		/// refreshes the OK button. Password uses this same pattern, proxy and realm share another,
		/// and the domain box has no validator.
		/// </summary>
		internal void ValidateUserName(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// While the prompt entry is still first in the provider list, validation is skipped,
			// so the user can move through the form before picking a provider.
			if(this.ProfileSelector.Items[0].ToString() == StringDecoder.DecodeText("ᒑᒼᓎᓕᓎᓌᓝᒉᓢᓘᓞᓛᒉᓜᓎᓛᓟᓒᓌᓎᒒ"))
			{
				return;
			}
			if(!Regex.IsMatch(this.UserNameTextBox.Text, StringDecoder.DecodeText("ᓇᓄᒗᒩᒓᒌᓅᓠᓆᓤᒜᒕᒛᒝᓦᒍ"))) 
			{
				e.Cancel = true;
				this.ValidationErrors.SetError(this.UserNameTextBox, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒼᒲᒹᒉᒾᓜᓎᓛᓗᓊᓖᓎᒗ"));
			}
			else
			{
				this.ValidationErrors.SetError(this.UserNameTextBox, StringDecoder.DecodeText(""));
				this.UpdateOkButton();
			}
		}
		internal void ValidatePassword(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.ProfileSelector.Items[0].ToString() == StringDecoder.DecodeText("ᒑᒼᓎᓕᓎᓌᓝᒉᓢᓘᓞᓛᒉᓜᓎᓛᓟᓒᓌᓎᒒ"))
			{
				return;
			}
			if(!Regex.IsMatch(this.PasswordTextBox.Text, StringDecoder.DecodeText("ᓇᓄᒗᒩᒓᒌᓅᓠᓆᓤᒜᒕᒛᒝᓦᒍ"))) 
			{
				e.Cancel = true;
				this.ValidationErrors.SetError(this.PasswordTextBox, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒼᒲᒹᒉᒹᓊᓜᓜᓠᓘᓛᓍᒗ"));
			}
			else
			{
				this.ValidationErrors.SetError(this.PasswordTextBox, StringDecoder.DecodeText(""));
				this.UpdateOkButton();
			}
		}
		internal void ValidateProxy(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.ProfileSelector.Items[0].ToString() == StringDecoder.DecodeText("ᒑᒼᓎᓕᓎᓌᓝᒉᓢᓘᓞᓛᒉᓜᓎᓛᓟᓒᓌᓎᒒ"))
			{
				return;
			}
			if(!Regex.IsMatch(this.ProxyTextBox.Text, StringDecoder.DecodeText("ᓇᓅᓠᓤᒚᒕᒛᒙᓦᓅᒗᓅᓠᓤᒚᒕᒛᒙᓦᒗᒓᒍ"))) 
			{
				e.Cancel = true;
				this.ValidationErrors.SetError(this.ProxyTextBox, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒼᒲᒹᒉᒭᓘᓖᓊᓒᓗᒉᓊᓍᓍᓛᓎᓜᓜᒗ"));
			}
			else
			{
				this.ValidationErrors.SetError(this.ProxyTextBox, StringDecoder.DecodeText(""));
				this.UpdateOkButton();
			}
		}
		internal void ValidateRealm(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.ProfileSelector.Items[0].ToString() == StringDecoder.DecodeText("ᒑᒼᓎᓕᓎᓌᓝᒉᓢᓘᓞᓛᒉᓜᓎᓛᓟᓒᓌᓎᒒ"))
			{
				return;
			}
			if(!Regex.IsMatch(this.RealmTextBox.Text, StringDecoder.DecodeText("ᓇᓅᓠᓤᒚᒕᒛᒙᓦᓅᒗᓅᓠᓤᒚᒕᒛᒙᓦᒗᒓᒍ"))) 
			{
				e.Cancel = true;
				this.ValidationErrors.SetError(this.RealmTextBox, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒼᒲᒹᒉᒹᓛᓘᓡᓢᒉᓊᓍᓍᓛᓎᓜᓜᒗ"));
			}
			else
			{
				this.ValidationErrors.SetError(this.RealmTextBox, StringDecoder.DecodeText(""));
				this.UpdateOkButton();
			}
		}
		
		/// <summary>
		/// The first selection change only clears the flag. Later changes remove the prompt entry
		/// if it is still first, so it cannot be chosen again. Each call then maps the chosen text
		/// to ProfileIndex, reloads all stored values including the advanced ones, and calls
		/// ApplyProfile.
		/// </summary>
		internal void OnProfileSelected(object sender, System.EventArgs e)
		{
			if(this.SuppressSelectionChange) 
			{
				this.SuppressSelectionChange = false;
			}else{
				if(this.ProfileSelector.Items[0].ToString() == StringDecoder.DecodeText("ᒑᒼᓎᓕᓎᓌᓝᒉᓢᓘᓞᓛᒉᓜᓎᓛᓟᓒᓌᓎᒒ"))
				{
					this.ProfileSelector.Items.RemoveAt(0);
				}
			}
			this.MapProfileIndex(this.ProfileSelector.Text);
			this.LoadSettings(true);
			this.ApplyProfile();
		}

		/// <summary>
		/// Hooked to Enter, so the placeholder disappears when the box gets focus; any other text
		/// is left as is.
		/// </summary>
		internal void ClearServerPlaceholder(object sender, System.EventArgs e)
		{
			// if they entered a server with the placeholder still loaded, remove it
			if(this.ServerTextBox.Text == StringDecoder.DecodeText("ᓄᒉᓎᓗᓝᓎᓛᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒉᓆ"))
			{
				this.ServerTextBox.Text = StringDecoder.DecodeText("");
			}	
		}
		
		/// <summary>
		/// Clears only the mask that LoadSettings writes, so entering the box means typing the
		/// password anew; a password the user already typed is kept.
		/// </summary>
		internal void ClearPasswordPlaceholder(object sender, System.EventArgs e)
		{
			if(this.PasswordTextBox.Text == StringDecoder.DecodeText("ᒓᒓᒓᒓᒓᒓᒓᒓ"))
			{
				this.PasswordTextBox.Text = StringDecoder.DecodeText("");
			}	
		}
		internal void OnFieldChanged(object sender, System.EventArgs e)
		{
			this.UpdateOkButton();
		}

		/// <summary>
		/// Dispose runs in both modes. Wizard mode first clears the error icons on five boxes,
		/// calls FinishEditing, writes a flag through AppResources.WriteSetting and reports the
		/// cancel.
		/// </summary>
		internal void OnCancelClick(object sender, System.EventArgs e)
		{
			if(this.FromWizard)
			{
				this.ValidationErrors.SetError(this.ServerTextBox, StringDecoder.DecodeText(""));
				this.ValidationErrors.SetError(this.UserNameTextBox, StringDecoder.DecodeText(""));
				this.ValidationErrors.SetError(this.PasswordTextBox, StringDecoder.DecodeText(""));
				this.ValidationErrors.SetError(this.ProxyTextBox, StringDecoder.DecodeText(""));
				this.ValidationErrors.SetError(this.RealmTextBox, StringDecoder.DecodeText(""));
				this.FinishEditing();
				AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
				AppLifecycle.NotifyDialogCancelled();
			}
			this.Dispose();
		}

		/// <summary>
		/// Unlike cancel, FinishEditing runs in both modes; wizard mode then writes the same
		/// setting as cancel with the other value and reports completion before the form is
		/// disposed.
		/// </summary>
		internal void OnOkClick(object sender, System.EventArgs e)
		{
			this.FinishEditing();
			if(this.FromWizard)
			{
				AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
				AppLifecycle.NotifyDialogFinished();
			}
			this.Dispose();
		}

		/// <summary>
		/// Opens one fixed help topic regardless of where the link text was clicked.
		/// </summary>
		internal void OnHelpLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᓈᒼᓎᓝᓝᓒᓗᓐᓜ"));
		}
	}
}
