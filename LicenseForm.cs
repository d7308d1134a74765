/// <summary>
/// Lets the user pick a license file on disk, copies it into a destination folder and then points
/// the given ProtectedLicense at the copy. The constructor builds the controls, localizes them and
/// fills the side panel with the website, contact and support email read from the license's
/// licensed type. Browse puts the chosen path in the text box. Save then checks that the file
/// exists, picks the destination from the radio buttons and the license state, asks before
/// overwriting, copies the file, calls SetLicensePath and closes the form with OK. Save reads the
/// License field, which only the one-argument constructor sets, so the form must be built through
/// that constructor.
/// </summary>
internal class LicenseForm : System.Windows.Forms.Form
{
	internal System.Windows.Forms.Panel LicensePanel;

	internal System.Windows.Forms.LinkLabel WebsiteLink;

	internal System.Windows.Forms.Label CopyrightLabel;

	internal System.Windows.Forms.LinkLabel SupportEmailLink;

	internal System.Windows.Forms.Label EmailCaptionLabel;

	internal System.Windows.Forms.Label CopyrightCaptionLabel;

	internal System.Windows.Forms.Label WebsiteCaptionLabel;

	internal System.Windows.Forms.LinkLabel HelpLink;

	internal System.Windows.Forms.Button SaveButton;

	internal System.Windows.Forms.Label HeadingLabel;

	internal System.Windows.Forms.Label DescriptionLabel;

	internal System.Windows.Forms.TextBox FilePathTextBox;

	internal System.Windows.Forms.Label FilePathLabel;

	internal System.Windows.Forms.Button BrowseButton;

	/// <summary>
	/// The new modifier hides Form.CancelButton, so inside this class this.CancelButton means this
	/// Button field; the form's own property has to be reached through base, as in
	/// InitializeComponents.
	/// </summary>
	internal new System.Windows.Forms.Button CancelButton;

	internal System.Windows.Forms.RadioButton InstallInAppFolderRadio;

	internal System.Windows.Forms.RadioButton InstallInCustomFolderRadio;

	internal System.Windows.Forms.OpenFileDialog OpenLicenseDialog;

	internal System.Windows.Forms.SaveFileDialog SaveLicenseDialog;

	/// <summary>
	/// Holds the license passed to the constructor; OnSaveClick asks it for the destination folder
	/// and calls SetLicensePath on it after a successful copy.
	/// </summary>
	internal ProtectedLicense License;

	/// <summary>
	/// Disposed in Dispose only when it is non-null.
	/// </summary>
	internal System.ComponentModel.Container Components;

	/// <summary>
	/// Always throws NotSupportedException, so this constructor can never produce a form; callers
	/// must use the overload that takes a license.
	/// </summary>
	public LicenseForm()
	{
		throw new System.NotSupportedException(StringDecoder.DecodeText("ᒷᓘᓝᒉᓜᓞᓙᓙᓘᓛᓝᓎᓍᒗᒉᒾᓜᓎᒉᒼᓎᓕᓎᓌᓝᒮᓡᓒᓜᓝᓒᓗᓐᒵᓒᓌᓎᓗᓜᓎᒯᓘᓛᓖᒑᒉᒽᓢᓙᓎᒉᒒᒉᓒᓗᓜᓝᓎᓊᓍᒗ"));
	}

	public LicenseForm(ProtectedLicense license)
	{
		this.License = null;
		this.Components = null;
		// Every control field stays null until InitializeComponents creates it, so this call must
		// come before the lines below that read LicensePanel, the links and the labels.
		this.InitializeComponents();
		// The side panel's background image is loaded from a resource path resolved against the
		// ProtectedLicense type, and the returned object is cast to Image.
		this.LicensePanel.BackgroundImage = (System.Drawing.Image)LicenseLimit.LoadImage(LicenseLimit.ResolveResourcePath(StringDecoder.DecodeText("ᓊᓌᓝᓒᓟᓊᓝᓒᓘᓗᒗᓓᓙᓐ"), typeof(ProtectedLicense)), null, new string[0]);
		// Localization runs once the controls exist, and before the three product texts below are
		// assigned, so those texts are written after it.
		LocalizationManager.Instance.LocalizeControl(this);
		// The product info is looked up from the license's licensed type. A null license fails
		// here with a NullReferenceException before the License field is ever set.
		ProductInfo productInfo = AssemblyProductReader.GetProductInfo(license.GetLicensedType());
		this.WebsiteLink.Text = productInfo.Website;
		this.CopyrightLabel.Text = productInfo.Contact;
		this.SupportEmailLink.Text = productInfo.SupportEmail;
		// The license is stored only after the UI has been filled; OnSaveClick depends on this
		// field being set.
		this.License = license;
		// When the license reports that it is the default instance, the help link's text is
		// replaced with a different decoded text.
		if (license.IsDefaultInstance())
		{
			this.HelpLink.Text = StringDecoder.DecodeText("");
		}
	}

	/// <summary>
	/// Components is disposed only on the explicit Dispose path (disposing true). The base call
	/// runs in every case, and the base Form then disposes the controls in its Controls collection.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.Components != null)
		{
			this.Components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates every control first and suspends layout on the panel and the form, so that the many
	/// size and location changes do not each trigger a relayout. It then sets the properties, wires
	/// the event handlers, adds the controls to their parents and resumes layout at the end.
	/// </summary>
	internal void InitializeComponents()
	{
		this.LicensePanel = new System.Windows.Forms.Panel();
		this.WebsiteLink = new System.Windows.Forms.LinkLabel();
		this.CopyrightLabel = new System.Windows.Forms.Label();
		this.SupportEmailLink = new System.Windows.Forms.LinkLabel();
		this.EmailCaptionLabel = new System.Windows.Forms.Label();
		this.CopyrightCaptionLabel = new System.Windows.Forms.Label();
		this.WebsiteCaptionLabel = new System.Windows.Forms.Label();
		this.HelpLink = new System.Windows.Forms.LinkLabel();
		this.SaveButton = new System.Windows.Forms.Button();
		this.HeadingLabel = new System.Windows.Forms.Label();
		this.DescriptionLabel = new System.Windows.Forms.Label();
		this.FilePathTextBox = new System.Windows.Forms.TextBox();
		this.FilePathLabel = new System.Windows.Forms.Label();
		this.BrowseButton = new System.Windows.Forms.Button();
		this.CancelButton = new System.Windows.Forms.Button();
		this.InstallInAppFolderRadio = new System.Windows.Forms.RadioButton();
		this.InstallInCustomFolderRadio = new System.Windows.Forms.RadioButton();
		this.OpenLicenseDialog = new System.Windows.Forms.OpenFileDialog();
		this.SaveLicenseDialog = new System.Windows.Forms.SaveFileDialog();
		// These suspensions pair with the ResumeLayout(false) calls at the end of the method;
		// passing false resumes layout without forcing an immediate layout pass.
		this.LicensePanel.SuspendLayout();
		base.SuspendLayout();
		this.LicensePanel.Controls.Add(this.WebsiteLink);
		this.LicensePanel.Controls.Add(this.CopyrightLabel);
		this.LicensePanel.Controls.Add(this.SupportEmailLink);
		this.LicensePanel.Controls.Add(this.EmailCaptionLabel);
		this.LicensePanel.Controls.Add(this.CopyrightCaptionLabel);
		this.LicensePanel.Controls.Add(this.WebsiteCaptionLabel);
		this.LicensePanel.Controls.Add(this.HelpLink);
		// The panel is docked to the left, 176 px wide and as tall as the 350 px client area. The
		// form's other controls start at x = 184, which leaves an 8 px gap to the right of the
		// panel.
		this.LicensePanel.Dock = System.Windows.Forms.DockStyle.Left;
		this.LicensePanel.Location = new System.Drawing.Point(0, 0);
		this.LicensePanel.Name = StringDecoder.DecodeText("ᓈᓜᓒᓍᓎᒹᓊᓗᓎᓕ");
		this.LicensePanel.Size = new System.Drawing.Size(176, 350);
		this.LicensePanel.TabIndex = 10;
		this.WebsiteLink.BackColor = System.Drawing.Color.Transparent;
		this.WebsiteLink.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.WebsiteLink.LinkColor = System.Drawing.Color.White;
		this.WebsiteLink.Location = new System.Drawing.Point(8, 216);
		this.WebsiteLink.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒾᓛᓕ");
		this.WebsiteLink.Size = new System.Drawing.Size(205, 20);
		this.WebsiteLink.TabIndex = 10;
		this.WebsiteLink.TabStop = true;
		// Clicking this link starts a process with the link's own text, which the constructor sets
		// from productInfo.Website.
		this.WebsiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnWebsiteLinkClicked);
		this.CopyrightLabel.BackColor = System.Drawing.Color.Transparent;
		this.CopyrightLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.CopyrightLabel.ForeColor = System.Drawing.Color.White;
		this.CopyrightLabel.Location = new System.Drawing.Point(8, 296);
		this.CopyrightLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒹᓑᓘᓗᓎ");
		this.CopyrightLabel.Size = new System.Drawing.Size(205, 19);
		this.CopyrightLabel.TabIndex = 7;
		this.SupportEmailLink.BackColor = System.Drawing.Color.Transparent;
		this.SupportEmailLink.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.SupportEmailLink.LinkColor = System.Drawing.Color.White;
		this.SupportEmailLink.Location = new System.Drawing.Point(8, 256);
		this.SupportEmailLink.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒮᓖᓊᓒᓕ");
		this.SupportEmailLink.Size = new System.Drawing.Size(205, 23);
		this.SupportEmailLink.TabIndex = 10;
		this.SupportEmailLink.TabStop = true;
		// Clicking this link builds an address from a fixed prefix plus the support email text, in
		// OnSupportEmailLinkClicked.
		this.SupportEmailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSupportEmailLinkClicked);
		this.EmailCaptionLabel.BackColor = System.Drawing.Color.Transparent;
		this.EmailCaptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.EmailCaptionLabel.ForeColor = System.Drawing.Color.White;
		this.EmailCaptionLabel.Location = new System.Drawing.Point(8, 240);
		this.EmailCaptionLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒮᓖᓊᓒᓕᒵᓊᓋᓎᓕ");
		this.EmailCaptionLabel.Size = new System.Drawing.Size(205, 29);
		this.EmailCaptionLabel.TabIndex = 6;
		this.EmailCaptionLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒮ");
		this.CopyrightCaptionLabel.BackColor = System.Drawing.Color.Transparent;
		this.CopyrightCaptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.CopyrightCaptionLabel.ForeColor = System.Drawing.Color.White;
		this.CopyrightCaptionLabel.Location = new System.Drawing.Point(8, 280);
		this.CopyrightCaptionLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒹᓑᓘᓗᓎᒵᓊᓋᓎᓕ");
		this.CopyrightCaptionLabel.Size = new System.Drawing.Size(205, 28);
		this.CopyrightCaptionLabel.TabIndex = 6;
		this.CopyrightCaptionLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒹ");
		this.WebsiteCaptionLabel.BackColor = System.Drawing.Color.Transparent;
		this.WebsiteCaptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.WebsiteCaptionLabel.ForeColor = System.Drawing.Color.White;
		this.WebsiteCaptionLabel.Location = new System.Drawing.Point(8, 200);
		this.WebsiteCaptionLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒾᓛᓕᒵᓊᓋᓎᓕ");
		this.WebsiteCaptionLabel.Size = new System.Drawing.Size(205, 28);
		this.WebsiteCaptionLabel.TabIndex = 6;
		this.WebsiteCaptionLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒾ");
		this.HelpLink.BackColor = System.Drawing.Color.Black;
		// Docked to the bottom of the panel at a height of 24 px, so it sits at y = 350 - 24 =
		// 326, which matches the Location given here.
		this.HelpLink.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.HelpLink.ForeColor = System.Drawing.Color.White;
		// LinkArea(13, 14) makes only 14 characters clickable, starting at zero-based index 13,
		// which is indices 13 through 26 of the help text; the rest of the text shows as plain
		// label text.
		this.HelpLink.LinkArea = new System.Windows.Forms.LinkArea(13, 14);
		this.HelpLink.LinkColor = System.Drawing.Color.Yellow;
		this.HelpLink.Location = new System.Drawing.Point(0, 326);
		this.HelpLink.Name = StringDecoder.DecodeText("ᓈᓕᓒᓗᓔ");
		this.HelpLink.Size = new System.Drawing.Size(176, 24);
		this.HelpLink.TabIndex = 14;
		this.HelpLink.TabStop = true;
		this.HelpLink.Text = StringDecoder.DecodeText("ᒹᓛᓘᓝᓎᓌᓝᓎᓍᒉᒫᓢᒉᓁᒱᒮᒸᓥᒵᓒᓌᓎᓗᓜᓒᓗᓐ");
		this.HelpLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHelpLinkClicked);
		this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		// Save sits at x = 400 and Cancel at x = 496, both 88 px wide. That leaves an 8 px gap
		// between them (400 + 88 = 488), and Cancel ends at 584, which is 16 px from the 600 px
		// right edge.
		this.SaveButton.Location = new System.Drawing.Point(400, 312);
		this.SaveButton.Name = StringDecoder.DecodeText("ᓈᓘᓔ");
		this.SaveButton.Size = new System.Drawing.Size(88, 23);
		this.SaveButton.TabIndex = 11;
		this.SaveButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒸᒴ");
		// Save has no DialogResult of its own, so clicking it does not close the form; only
		// OnSaveClick closes it, by setting DialogResult to OK after a successful copy.
		this.SaveButton.Click += new System.EventHandler(this.OnSaveClick);
		this.HeadingLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.HeadingLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 15.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.HeadingLabel.Location = new System.Drawing.Point(184, 8);
		this.HeadingLabel.Name = StringDecoder.DecodeText("ᓈᓏᓘᓛᓖᒽᓒᓝᓕᓎ");
		this.HeadingLabel.Size = new System.Drawing.Size(266, 28);
		this.HeadingLabel.TabIndex = 12;
		this.HeadingLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒼᓈᒽᓒᓝᓕᓎ");
		this.DescriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.DescriptionLabel.Location = new System.Drawing.Point(184, 40);
		this.DescriptionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒚ");
		this.DescriptionLabel.Size = new System.Drawing.Size(400, 80);
		this.DescriptionLabel.TabIndex = 13;
		this.DescriptionLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒼᓈᒶᓎᓜᓜᓊᓐᓎ");
		this.FilePathTextBox.Location = new System.Drawing.Point(184, 160);
		this.FilePathTextBox.Name = StringDecoder.DecodeText("ᓈᓕᓘᓌᓊᓝᓒᓘᓗ");
		this.FilePathTextBox.Size = new System.Drawing.Size(400, 20);
		this.FilePathTextBox.TabIndex = 14;
		this.FilePathTextBox.Text = StringDecoder.DecodeText("");
		this.FilePathLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.FilePathLabel.Location = new System.Drawing.Point(184, 144);
		this.FilePathLabel.Name = StringDecoder.DecodeText("ᓈᓏᓒᓕᓎᒵᓘᓌᓊᓝᓒᓘᓗᒵᓊᓋᓎᓕ");
		this.FilePathLabel.Size = new System.Drawing.Size(240, 16);
		this.FilePathLabel.TabIndex = 15;
		this.FilePathLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒼᓈᒵᓒᓌᓎᓗᓜᓎᒯᓒᓕᓎᒵᓊᓋᓎᓕ");
		this.BrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.BrowseButton.Location = new System.Drawing.Point(504, 184);
		this.BrowseButton.Name = StringDecoder.DecodeText("ᓈᓋᓛᓘᓠᓜᓎ");
		this.BrowseButton.Size = new System.Drawing.Size(80, 23);
		this.BrowseButton.TabIndex = 16;
		this.BrowseButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒫᓛᓘᓠᓜᓎ");
		// Browse only fills the text box; the file is not read or copied until Save is clicked.
		this.BrowseButton.Click += new System.EventHandler(this.OnBrowseClick);
		this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.CancelButton.Location = new System.Drawing.Point(496, 312);
		this.CancelButton.Name = StringDecoder.DecodeText("ᓈᓌᓊᓗᓌᓎᓕ");
		this.CancelButton.Size = new System.Drawing.Size(88, 23);
		this.CancelButton.TabIndex = 11;
		this.CancelButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒬᓊᓗᓌᓎᓕ");
		// The application-folder option starts checked, so Save uses that branch unless the user
		// switches. Both radio buttons are direct children of the form, so they form one group and
		// checking one unchecks the other.
		this.InstallInAppFolderRadio.Checked = true;
		this.InstallInAppFolderRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.InstallInAppFolderRadio.Location = new System.Drawing.Point(208, 208);
		this.InstallInAppFolderRadio.Name = StringDecoder.DecodeText("ᓈᓝᓑᓒᓜᒪᓙᓙᒸᓗᓕᓢ");
		this.InstallInAppFolderRadio.Size = new System.Drawing.Size(264, 24);
		this.InstallInAppFolderRadio.TabIndex = 17;
		this.InstallInAppFolderRadio.TabStop = true;
		this.InstallInAppFolderRadio.Text = StringDecoder.DecodeText("ᒌᒾᒲᒼᓈᒽᓑᓒᓜᒪᓙᓙ");
		this.InstallInCustomFolderRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.InstallInCustomFolderRadio.Location = new System.Drawing.Point(208, 232);
		this.InstallInCustomFolderRadio.Name = StringDecoder.DecodeText("ᓈᓊᓕᓕᒪᓙᓙᓜ");
		this.InstallInCustomFolderRadio.Size = new System.Drawing.Size(376, 48);
		this.InstallInCustomFolderRadio.TabIndex = 17;
		this.InstallInCustomFolderRadio.Text = StringDecoder.DecodeText("ᒌᒾᒲᒼᓈᒪᓕᓕᒪᓙᓙᓜ");
		this.OpenLicenseDialog.Filter = StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓕᓒᓌᒒᓥᒓᒗᓕᓒᓌᒤᒓᒗᓕᓒᓌᒗᓡᓖᓕᓥᒪᓕᓕᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᒓᒒᓥᒓᒗᒓ");
		this.OpenLicenseDialog.Title = StringDecoder.DecodeText("ᒼᓎᓕᓎᓌᓝᒉᒵᓒᓌᓎᓗᓜᓎ");
		// This dialog appears only when the user answers No to the overwrite prompt, and
		// OnSaveClick first replaces its FileName with the proposed target, so the FileName set
		// here is just an initial value.
		this.SaveLicenseDialog.DefaultExt = StringDecoder.DecodeText("ᓕᓒᓌ");
		this.SaveLicenseDialog.FileName = StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒗᓕᓒᓌ");
		this.SaveLicenseDialog.Filter = StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓕᓒᓌᒒᓥᒓᒗᓕᓒᓌᓥᒪᓕᓕᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᒓᒒᓥᒓᒗᒓ");
		this.SaveLicenseDialog.Title = StringDecoder.DecodeText("ᒼᓊᓟᓎᒉᒵᓒᓌᓎᓗᓜᓎᒉᒪᓜᒗᒗᒗ");
		// Pressing Enter clicks Save and runs OnSaveClick.
		this.AcceptButton = this.SaveButton;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
		// base is required here because this.CancelButton refers to the hiding field, not to the
		// Form property that maps the Escape key.
		base.CancelButton = this.CancelButton;
		base.ClientSize = new System.Drawing.Size(600, 350);
		base.Controls.Add(this.InstallInAppFolderRadio);
		base.Controls.Add(this.BrowseButton);
		base.Controls.Add(this.FilePathLabel);
		base.Controls.Add(this.FilePathTextBox);
		base.Controls.Add(this.DescriptionLabel);
		base.Controls.Add(this.HeadingLabel);
		base.Controls.Add(this.SaveButton);
		base.Controls.Add(this.LicensePanel);
		base.Controls.Add(this.CancelButton);
		base.Controls.Add(this.InstallInCustomFolderRadio);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.Name = StringDecoder.DecodeText("ᒼᓎᓕᓎᓌᓝᒮᓡᓒᓜᓝᓒᓗᓐᒵᓒᓌᓎᓗᓜᓎᒯᓘᓛᓖ");
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = StringDecoder.DecodeText("ᒌᒾᒲᒼᓈᒽᓒᓝᓕᓎ");
		this.LicensePanel.ResumeLayout(false);
		base.ResumeLayout(false);
	}

	protected override void OnLoad(System.EventArgs e)
	{
		base.OnLoad(e);
	}

	/// <summary>
	/// The text box changes only when the dialog returns OK, so cancelling keeps the current path.
	/// The user can also type a path by hand, which is why OnSaveClick checks the path again.
	/// </summary>
	internal void OnBrowseClick(object sender, System.EventArgs e)
	{
		if (this.OpenLicenseDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
		{
			this.FilePathTextBox.Text = this.OpenLicenseDialog.FileName;
		}
	}

	/// <summary>
	/// Checks the source path, builds a destination that keeps the source file name, resolves any
	/// clash with an existing file, copies the file and repoints the license. Every failure shows a
	/// message box and leaves the form open with its DialogResult unchanged.
	/// </summary>
	internal void OnSaveClick(object sender, System.EventArgs e)
	{
		// The null and empty checks short-circuit ahead of File.Exists. File.Exists returns false,
		// without throwing, for a missing file, a directory or a malformed path, so all of these
		// cases show the same error.
		if (this.FilePathTextBox.Text == null || this.FilePathTextBox.Text.Length == 0 || !System.IO.File.Exists(this.FilePathTextBox.Text))
		{
			System.Windows.Forms.MessageBox.Show(this, LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒼᓈᒶᓞᓜᓝᒼᓎᓕᓎᓌᓝᒵᓘᓌᓊᓝᓒᓘᓗ")), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
		}
		else
		{
			string text = null;
			// Only the source file name is kept, and the folder comes from one of three places.
			// For example, with the application option checked and IsLicenseChecked true, a source
			// of C:\Downloads\app.lic and an application base directory of C:\Apps\Tool\ give
			// C:\Apps\Tool\app.lic.
			if (this.InstallInAppFolderRadio.Checked)
			{
				if (this.License.IsLicenseChecked())
				{
					text = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, System.IO.Path.GetFileName(this.FilePathTextBox.Text));
				}
				else
				{
					// GetDirectoryName removes the file name from the storage's save path, so the
					// copy is placed in the same folder as that save path.
					string licenseDirectory = System.IO.Path.GetDirectoryName(this.License.GetLicenseStorage().GetSavePath());
					text = System.IO.Path.Combine(licenseDirectory, System.IO.Path.GetFileName(this.FilePathTextBox.Text));
				}
			}
			else
			{
				// The other option always uses the ProgramData path returned by ProtectedLicense,
				// whatever the license state.
				text = System.IO.Path.Combine(ProtectedLicense.GetProgramDataPath(), System.IO.Path.GetFileName(this.FilePathTextBox.Text));
			}
			// When the target already exists, the prompt offers three choices. Yes matches no case
			// and falls through, so the file is overwritten. No opens the save dialog, prefilled
			// with the target, so the user can pick another name, and gives up if that dialog is
			// not confirmed. Cancel, which closing the prompt also returns, leaves the form open.
			if (System.IO.File.Exists(text))
			{
				switch (System.Windows.Forms.MessageBox.Show(this, LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒶᓈᒵᓒᓌᓎᓗᓜᓎᒮᓡᓒᓜᓝᓜᒸᓟᓎᓛᓠᓛᓒᓝᓎ"), new object[]
				{
					text
				}), LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᓈᒵᓒᓌᓎᓗᓜᓎᒮᓡᓒᓜᓝᓜᒸᓟᓎᓛᓠᓛᓒᓝᓎᒽᓒᓝᓕᓎ")), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question))
				{
				case System.Windows.Forms.DialogResult.Cancel:
					return;
				case System.Windows.Forms.DialogResult.No:
					this.SaveLicenseDialog.FileName = text;
					if (this.SaveLicenseDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
					{
						return;
					}
					// The name picked in the save dialog replaces the target, and the copy below
					// overwrites that file if it exists.
					text = this.SaveLicenseDialog.FileName;
					break;
				}
			}
			try
			{
				// The destination folder may not exist yet, for example a ProgramData subfolder on
				// first use; CreateDirectory creates every missing level of the path.
				if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(text)))
				{
					System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(text));
				}
				// Overwrite must be true because the Yes answer targets an existing file; with
				// false, File.Copy would throw an IOException for that file.
				System.IO.File.Copy(this.FilePathTextBox.Text, text, true);
				// The license is repointed only after the copy has succeeded, so a failed copy
				// leaves its path as it was.
				this.License.SetLicensePath(text);
				// Setting DialogResult on a modal form closes it, so the caller sees OK only when
				// both the copy and SetLicensePath completed without an exception.
				base.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			catch (System.Exception exception)
			{
				System.Windows.Forms.MessageBox.Show(this, LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᒼᓈᒬᓘᓞᓕᓍᒷᓘᓝᒬᓘᓙᓢ"), new object[]
				{
					exception.Message
				}), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}
	}

	internal void OnHelpLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		// Process.Start gets a fixed decoded string rather than an executable path, so the shell
		// opens it with its default handler.
		System.Diagnostics.Process.Start(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓡᓑᓎᓘᒗᓌᓘᓖᒘᓙᓛᓘᓍᓞᓌᓝᓜᒘᓕᓒᓌᓎᓗᓜᓒᓗᓐᒘ"));
	}

	internal void OnWebsiteLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		// The text comes from productInfo.Website, set in the constructor, and is passed to
		// Process.Start unchanged.
		System.Diagnostics.Process.Start(this.WebsiteLink.Text);
	}

	internal void OnSupportEmailLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		// A fixed decoded prefix is joined to the support email shown in the link, which was set
		// from productInfo.SupportEmail, and the result is handed to Process.Start.
		System.Diagnostics.Process.Start(StringDecoder.DecodeText("ᓖᓊᓒᓕᓝᓘᒣ") + this.SupportEmailLink.Text);
	}
}
