/*
 * Shows an activation dialog that offers three ways forward, all driven by a WebLicense limit:
 * continue the trial, enter a hardware-bound key, or activate online. The constructor enables,
 * disables and preselects these options from the limit's grace period, binding flag and server
 * URL. ConfirmClick then acts on whichever option is checked. Key entry takes two clicks: the
 * first reveals the panel and fills in the request codes, and the second checks the typed key.
 * Online activation runs on the UI thread while a timer cycles the progress bar. Every successful
 * path sets Activated and DialogResult.OK, which closes the modal form.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using System.Globalization;

internal class LicenseDialog : Form
{
	internal Label DaysLeftLabel;
	internal Button ConfirmButton;
	internal LinkLabel SupportLink;
	internal Label ContactLabel;
	internal SaveFileDialog KeySaveDialog;
	internal LinkLabel WebsiteLink;
	internal RadioButton UrlActivationOption;
	internal RadioButton TrialOption;
	internal RadioButton KeyEntryOption;
	internal TextBox RequestCodeBox;
	internal Button CopyButton;
	internal TextBox ResponseCodeBox;
	internal Button CancelEntryButton;
	internal Panel KeyEntryPanel;
	internal LinkLabel PurchaseLink;
	internal Button SendRequestButton;
	internal ProgressBar ActivationProgress;
	internal Timer ProgressTimer;
	internal Label TitleLabel;
	internal Label DescriptionLabel;
	internal Label EntryHeaderLabel;
	internal Label TrialHeaderLabel;
	internal Panel SidebarPanel;
	internal Label SupportHeaderLabel;
	internal Label ContactHeaderLabel;
	internal Label WebsiteHeaderLabel;
	internal Label FooterNoteLabel;
	internal Label ResponseLabel;
	internal Label RequestLabel;
	internal TextBox KeyPart1Box;
	internal Label IntroNoteLabel;
	internal Label KeyLabel;
	internal TextBox KeyPart2Box;
	internal TextBox KeyPart3Box;
	internal TextBox KeyPart4Box;
	internal TextBox KeyPart5Box;
	internal TextBox KeyPart6Box;
	internal TextBox KeyPart7Box;
	internal TextBox KeyPart8Box;
	internal LinkLabel OnlineActivationLink;
	internal IContainer Components;
	/// <summary>
	/// CurrentLicense, CurrentLimit and ProductType are set only by the three-argument constructor,
	/// and the handlers below use them directly, so the dialog must be built that way before it is
	/// shown.
	/// </summary>
	internal ProtectedLicense CurrentLicense = null;
	internal WebLicense CurrentLimit = null;
	internal Type ProductType = null;
	/// <summary>
	/// Becomes true only after a trial continues, a key passes its check, or online activation
	/// succeeds; callers read it through GetActivated.
	/// </summary>
	internal bool Activated = false;

	/// <summary>
	/// Always throws; the dialog must be built with a licence, limit and product type.
	/// </summary>
	public LicenseDialog()
	{
		throw new NotSupportedException(StringDecoder.DecodeText("ᒾᓜᓎᒉᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒯᓘᓛᓖᒑᒉᒮᓡᓝᓎᓗᓍᓎᓍᒵᓒᓌᓎᓗᓜᓎᒕᒉᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒵᓒᓖᓒᓝᒕᒉᒽᓢᓙᓎᒉᒒᒉᓒᓗᓜᓝᓎᓊᓍᒗ"));
	}

	public LicenseDialog(ProtectedLicense license, WebLicense limit, Type type)
	{
		InitializeComponent();
		// Runs after InitializeComponent because it works on the controls that method creates.
		LocalizationManager.Instance.LocalizeControl(this);
		CurrentLicense = license;
		CurrentLimit = limit;
		ProductType = type;
		ProductInfo product = AssemblyProductReader.GetProductInfo(type);
		WebsiteLink.Text = product.Website;
		ContactLabel.Text = product.Contact;
		SupportLink.Text = product.SupportEmail;
		// The cast truncates toward zero, e.g. 2.9 days left shows "2"; a negative span disables
		// the trial option instead.
		TimeSpan remaining = limit.GracePeriodEnd - DateTime.UtcNow;
		if(remaining.TotalDays >= 0) {
			DaysLeftLabel.Text = ((int)remaining.TotalDays).ToString(CultureInfo.InvariantCulture);
		} else {
			DaysLeftLabel.Text = StringDecoder.DecodeText("ᒙ");
			TrialOption.Enabled = false;
		}
		// Keys are checked against the licence's serial record, so the key option stays disabled
		// when the limit does not use hardware binding.
		if(!limit.UseHardwareBinding) {
			KeyEntryOption.Enabled = false;
		}
		// With no server URL, online activation is disabled and the key option, if allowed,
		// becomes the default.
		if(limit.ServerUrl == null || limit.ServerUrl.Length == 0) {
			UrlActivationOption.Enabled = false;
			OnlineActivationLink.Visible = false;
			if(KeyEntryOption.Enabled) {
				KeyEntryOption.Checked = true;
			}
		}
		// The trial is preselected only when it is the sole enabled choice.
		if(!KeyEntryOption.Enabled && !UrlActivationOption.Enabled && TrialOption.Enabled) {
			TrialOption.Checked = true;
		}
		// Cleared first so that the null test below catches both the no-page case and a load that
		// returned null.
		SidebarPanel.BackgroundImage = null;
		if(limit.ActivationPage != null && limit.ActivationPage.Length > 0) {
			SidebarPanel.BackgroundImage = (Image)LicenseLimit.LoadImage(limit.ActivationPage, limit, null);
		}
		// Falls back to the embedded image when no page is configured or loading it returned null.
		if(SidebarPanel.BackgroundImage == null) {
			SidebarPanel.BackgroundImage = (Image)LicenseLimit.LoadImage(LicenseLimit.ResolveResourcePath(StringDecoder.DecodeText("ᓊᓌᓝᓒᓟᓊᓝᓒᓘᓗᒗᓓᓙᓐ"), typeof(ProtectedLicense)), null, new string[0]);
		}
		// The purchase link is hidden for the default licence instance.
		if(license.IsDefaultInstance()) {
			PurchaseLink.Visible = false;
		}
	}

	/// <summary>
	/// Components owns ProgressTimer, so disposing it also stops the timer.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if(disposing && Components != null) {
			Components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds every control and registers ProgressTimer with Components, so that Dispose releases
	/// it. The eight key boxes each take at most 8 characters and share one TextChanged handler.
	/// Their panel tab indexes run 0 to 7 in reading order, which is the order GetNextControl
	/// follows when focus advances. Layout is suspended while the controls are added and resumed
	/// once at the end.
	/// </summary>
	internal void InitializeComponent()
	{
		Components = new System.ComponentModel.Container();
		TitleLabel = new Label();
		DescriptionLabel = new Label();
		UrlActivationOption = new RadioButton();
		ConfirmButton = new Button();
		TrialHeaderLabel = new Label();
		DaysLeftLabel = new Label();
		SidebarPanel = new Panel();
		WebsiteLink = new LinkLabel();
		ContactLabel = new Label();
		SupportLink = new LinkLabel();
		SupportHeaderLabel = new Label();
		ContactHeaderLabel = new Label();
		WebsiteHeaderLabel = new Label();
		PurchaseLink = new LinkLabel();
		TrialOption = new RadioButton();
		FooterNoteLabel = new Label();
		KeySaveDialog = new SaveFileDialog();
		KeyEntryOption = new RadioButton();
		KeyEntryPanel = new Panel();
		KeyPart8Box = new TextBox();
		KeyPart7Box = new TextBox();
		KeyPart6Box = new TextBox();
		KeyPart5Box = new TextBox();
		KeyPart4Box = new TextBox();
		KeyPart3Box = new TextBox();
		KeyPart2Box = new TextBox();
		KeyPart1Box = new TextBox();
		KeyLabel = new Label();
		EntryHeaderLabel = new Label();
		RequestCodeBox = new TextBox();
		ResponseCodeBox = new TextBox();
		ResponseLabel = new Label();
		RequestLabel = new Label();
		CopyButton = new Button();
		CancelEntryButton = new Button();
		SendRequestButton = new Button();
		ActivationProgress = new ProgressBar();
		ProgressTimer = new Timer(Components);
		IntroNoteLabel = new Label();
		OnlineActivationLink = new LinkLabel();
		SidebarPanel.SuspendLayout();
		KeyEntryPanel.SuspendLayout();
		SuspendLayout();
		TitleLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
		TitleLabel.Location = new Point(184, 8);
		TitleLabel.Name = StringDecoder.DecodeText("ᓈᓏᓘᓛᓖᒽᓒᓝᓕᓎ");
		TitleLabel.Size = new Size(266, 28);
		TitleLabel.TabIndex = 10;
		TitleLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒽᓒᓝᓕᓎ");
		DescriptionLabel.Location = new Point(184, 40);
		DescriptionLabel.Name = StringDecoder.DecodeText("ᓈᓠᓎᓕᓌᓘᓖᓎᒶᓎᓜᓜᓊᓐᓎ");
		DescriptionLabel.Size = new Size(408, 60);
		DescriptionLabel.TabIndex = 11;
		DescriptionLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᓀᓎᓕᓌᓘᓖᓎ");
		UrlActivationOption.Checked = true;
		UrlActivationOption.FlatStyle = FlatStyle.System;
		UrlActivationOption.Location = new Point(216, 128);
		UrlActivationOption.Name = StringDecoder.DecodeText("ᓈᓊᓌᓝᓒᓟᓊᓝᓎᒻᓊᓍᓒᓘ");
		UrlActivationOption.Size = new Size(133, 30);
		UrlActivationOption.TabIndex = 0;
		UrlActivationOption.TabStop = true;
		UrlActivationOption.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒸᓗᓕᓒᓗᓎ");
		ConfirmButton.FlatStyle = FlatStyle.System;
		ConfirmButton.Location = new Point(512, 272);
		ConfirmButton.Name = StringDecoder.DecodeText("ᓈᓌᓘᓗᓝᓒᓗᓞᓎ");
		ConfirmButton.Size = new Size(80, 24);
		ConfirmButton.TabIndex = 4;
		ConfirmButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒬᓘᓗᓝᓒᓗᓞᓎ");
		ConfirmButton.Click += new EventHandler(ConfirmClick);
		TrialHeaderLabel.BackColor = Color.Transparent;
		TrialHeaderLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		TrialHeaderLabel.ForeColor = Color.White;
		TrialHeaderLabel.Location = new Point(10, 8);
		TrialHeaderLabel.Name = StringDecoder.DecodeText("ᓈᓍᓊᓢᓜᒵᓎᓏᓝᒵᓊᓋᓎᓕ");
		TrialHeaderLabel.Size = new Size(92, 32);
		TrialHeaderLabel.TabIndex = 7;
		TrialHeaderLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒭᓊᓢᓜ");
		DaysLeftLabel.BackColor = Color.Transparent;
		DaysLeftLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 18F, FontStyle.Regular, GraphicsUnit.Point, 0);
		DaysLeftLabel.ForeColor = Color.Yellow;
		DaysLeftLabel.Location = new Point(10, 39);
		DaysLeftLabel.Name = StringDecoder.DecodeText("ᓈᓍᓊᓢᓜᒵᓎᓏᓝ");
		DaysLeftLabel.Size = new Size(92, 40);
		DaysLeftLabel.TabIndex = 8;
		DaysLeftLabel.Text = StringDecoder.DecodeText("ᒚᒡ");
		SidebarPanel.BackColor = Color.White;
		SidebarPanel.Controls.Add(WebsiteLink);
		SidebarPanel.Controls.Add(ContactLabel);
		SidebarPanel.Controls.Add(SupportLink);
		SidebarPanel.Controls.Add(DaysLeftLabel);
		SidebarPanel.Controls.Add(TrialHeaderLabel);
		SidebarPanel.Controls.Add(SupportHeaderLabel);
		SidebarPanel.Controls.Add(ContactHeaderLabel);
		SidebarPanel.Controls.Add(WebsiteHeaderLabel);
		SidebarPanel.Controls.Add(PurchaseLink);
		SidebarPanel.Dock = DockStyle.Left;
		SidebarPanel.Location = new Point(0, 0);
		SidebarPanel.Name = StringDecoder.DecodeText("ᓈᓜᓒᓍᓎᒹᓊᓗᓎᓕ");
		SidebarPanel.Size = new Size(176, 352);
		SidebarPanel.TabIndex = 9;
		WebsiteLink.BackColor = Color.Transparent;
		WebsiteLink.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
		WebsiteLink.LinkColor = Color.Yellow;
		WebsiteLink.Location = new Point(8, 216);
		WebsiteLink.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒾᓛᓕ");
		WebsiteLink.Size = new Size(205, 20);
		WebsiteLink.TabIndex = 1;
		WebsiteLink.TabStop = true;
		WebsiteLink.LinkClicked += new LinkLabelLinkClickedEventHandler(OpenWebsite);
		ContactLabel.BackColor = Color.Transparent;
		ContactLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
		ContactLabel.ForeColor = Color.Yellow;
		ContactLabel.Location = new Point(8, 296);
		ContactLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒹᓑᓘᓗᓎ");
		ContactLabel.Size = new Size(205, 19);
		ContactLabel.TabIndex = 5;
		SupportLink.BackColor = Color.Transparent;
		SupportLink.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
		SupportLink.LinkColor = Color.Yellow;
		SupportLink.Location = new Point(8, 256);
		SupportLink.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒮᓖᓊᓒᓕ");
		SupportLink.Size = new Size(205, 23);
		SupportLink.TabIndex = 3;
		SupportLink.TabStop = true;
		SupportLink.LinkClicked += new LinkLabelLinkClickedEventHandler(SendSupportMail);
		SupportHeaderLabel.BackColor = Color.Transparent;
		SupportHeaderLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		SupportHeaderLabel.ForeColor = Color.White;
		SupportHeaderLabel.Location = new Point(8, 240);
		SupportHeaderLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒮᓖᓊᓒᓕᒵᓊᓋᓎᓕ");
		SupportHeaderLabel.Size = new Size(205, 29);
		SupportHeaderLabel.TabIndex = 2;
		SupportHeaderLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒮ");
		ContactHeaderLabel.BackColor = Color.Transparent;
		ContactHeaderLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		ContactHeaderLabel.ForeColor = Color.White;
		ContactHeaderLabel.Location = new Point(8, 280);
		ContactHeaderLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒹᓑᓘᓗᓎᒵᓊᓋᓎᓕ");
		ContactHeaderLabel.Size = new Size(205, 28);
		ContactHeaderLabel.TabIndex = 4;
		ContactHeaderLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒹ");
		WebsiteHeaderLabel.BackColor = Color.Transparent;
		WebsiteHeaderLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		WebsiteHeaderLabel.ForeColor = Color.White;
		WebsiteHeaderLabel.Location = new Point(8, 200);
		WebsiteHeaderLabel.Name = StringDecoder.DecodeText("ᓈᓜᓞᓙᓙᓘᓛᓝᒾᓛᓕᒵᓊᓋᓎᓕ");
		WebsiteHeaderLabel.Size = new Size(205, 28);
		WebsiteHeaderLabel.TabIndex = 0;
		WebsiteHeaderLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒾ");
		PurchaseLink.BackColor = Color.Black;
		PurchaseLink.Dock = DockStyle.Bottom;
		PurchaseLink.ForeColor = Color.White;
		PurchaseLink.LinkArea = new LinkArea(13, 14);
		PurchaseLink.LinkColor = Color.Yellow;
		PurchaseLink.Location = new Point(0, 328);
		PurchaseLink.Name = StringDecoder.DecodeText("ᓈᓕᓒᓗᓔ");
		PurchaseLink.Size = new Size(176, 24);
		PurchaseLink.TabIndex = 6;
		PurchaseLink.TabStop = true;
		PurchaseLink.Text = StringDecoder.DecodeText("ᒹᓛᓘᓝᓎᓌᓝᓎᓍᒉᒫᓢᒉᓁᒱᒮᒸᓥᒵᓒᓌᓎᓗᓜᓒᓗᓐ");
		PurchaseLink.TextAlign = ContentAlignment.MiddleCenter;
		PurchaseLink.LinkClicked += new LinkLabelLinkClickedEventHandler(OnPurchaseLinkClicked);
		TrialOption.FlatStyle = FlatStyle.System;
		TrialOption.Location = new Point(216, 160);
		TrialOption.Name = StringDecoder.DecodeText("ᓈᓌᓘᓗᓝᓒᓗᓞᓎᒻᓊᓍᓒᓘ");
		TrialOption.Size = new Size(226, 30);
		TrialOption.TabIndex = 2;
		TrialOption.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒪᒬᓘᓗᓝ");
		FooterNoteLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
		FooterNoteLabel.ForeColor = Color.FromKnownColor(KnownColor.ControlDarkDark);
		FooterNoteLabel.Location = new Point(184, 304);
		FooterNoteLabel.Name = StringDecoder.DecodeText("ᓈᓌᓘᓙᓢᓛᓒᓐᓑᓝᓀᓊᓛᓗᓒᓗᓐ");
		FooterNoteLabel.Size = new Size(408, 56);
		FooterNoteLabel.TabIndex = 13;
		FooterNoteLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᓀᓊᓛᓗᓒᓗᓐ");
		KeySaveDialog.FileName = StringDecoder.DecodeText("ᓍᓘᓌᒚ");
		KeyEntryOption.Enabled = false;
		KeyEntryOption.FlatStyle = FlatStyle.System;
		KeyEntryOption.Location = new Point(216, 160);
		KeyEntryOption.Name = StringDecoder.DecodeText("ᓈᓎᓖᓊᓒᓕᒸᓛᒹᓑᓘᓗᓎᒻᓊᓍᓒᓘ");
		KeyEntryOption.Size = new Size(215, 29);
		KeyEntryOption.TabIndex = 1;
		KeyEntryOption.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒹᓑᓘᓗᓎ");
		KeyEntryOption.Visible = false;
		KeyEntryPanel.Controls.Add(KeyPart8Box);
		KeyEntryPanel.Controls.Add(KeyPart7Box);
		KeyEntryPanel.Controls.Add(KeyPart6Box);
		KeyEntryPanel.Controls.Add(KeyPart5Box);
		KeyEntryPanel.Controls.Add(KeyPart4Box);
		KeyEntryPanel.Controls.Add(KeyPart3Box);
		KeyEntryPanel.Controls.Add(KeyPart2Box);
		KeyEntryPanel.Controls.Add(KeyPart1Box);
		KeyEntryPanel.Controls.Add(KeyLabel);
		KeyEntryPanel.Controls.Add(EntryHeaderLabel);
		KeyEntryPanel.Controls.Add(RequestCodeBox);
		KeyEntryPanel.Controls.Add(ResponseCodeBox);
		KeyEntryPanel.Controls.Add(ResponseLabel);
		KeyEntryPanel.Controls.Add(RequestLabel);
		KeyEntryPanel.Location = new Point(184, 40);
		KeyEntryPanel.Name = StringDecoder.DecodeText("ᓈᓖᓊᓗᓞᓊᓕᒹᓊᓗᓎᓕ");
		KeyEntryPanel.Size = new Size(408, 227);
		KeyEntryPanel.TabIndex = 3;
		KeyEntryPanel.Visible = false;
		KeyPart8Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart8Box.Location = new Point(288, 184);
		KeyPart8Box.MaxLength = 8;
		KeyPart8Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒡ");
		KeyPart8Box.Size = new Size(91, 26);
		KeyPart8Box.TabIndex = 7;
		KeyPart8Box.Text = StringDecoder.DecodeText("");
		KeyPart8Box.WordWrap = false;
		KeyPart8Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart7Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart7Box.Location = new Point(192, 184);
		KeyPart7Box.MaxLength = 8;
		KeyPart7Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒠ");
		KeyPart7Box.Size = new Size(91, 26);
		KeyPart7Box.TabIndex = 6;
		KeyPart7Box.Text = StringDecoder.DecodeText("");
		KeyPart7Box.WordWrap = false;
		KeyPart7Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart6Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart6Box.Location = new Point(96, 184);
		KeyPart6Box.MaxLength = 8;
		KeyPart6Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒟ");
		KeyPart6Box.Size = new Size(91, 26);
		KeyPart6Box.TabIndex = 5;
		KeyPart6Box.Text = StringDecoder.DecodeText("");
		KeyPart6Box.WordWrap = false;
		KeyPart6Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart5Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart5Box.Location = new Point(0, 184);
		KeyPart5Box.MaxLength = 8;
		KeyPart5Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒞ");
		KeyPart5Box.Size = new Size(91, 26);
		KeyPart5Box.TabIndex = 4;
		KeyPart5Box.Text = StringDecoder.DecodeText("");
		KeyPart5Box.WordWrap = false;
		KeyPart5Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart4Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart4Box.Location = new Point(288, 152);
		KeyPart4Box.MaxLength = 8;
		KeyPart4Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒝ");
		KeyPart4Box.Size = new Size(91, 26);
		KeyPart4Box.TabIndex = 3;
		KeyPart4Box.Text = StringDecoder.DecodeText("");
		KeyPart4Box.WordWrap = false;
		KeyPart4Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart3Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart3Box.Location = new Point(192, 152);
		KeyPart3Box.MaxLength = 8;
		KeyPart3Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒜ");
		KeyPart3Box.Size = new Size(91, 26);
		KeyPart3Box.TabIndex = 2;
		KeyPart3Box.Text = StringDecoder.DecodeText("");
		KeyPart3Box.WordWrap = false;
		KeyPart3Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart2Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart2Box.Location = new Point(96, 152);
		KeyPart2Box.MaxLength = 8;
		KeyPart2Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒛ");
		KeyPart2Box.Size = new Size(91, 26);
		KeyPart2Box.TabIndex = 1;
		KeyPart2Box.Text = StringDecoder.DecodeText("");
		KeyPart2Box.WordWrap = false;
		KeyPart2Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart1Box.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		KeyPart1Box.Location = new Point(0, 152);
		KeyPart1Box.MaxLength = 8;
		KeyPart1Box.Name = StringDecoder.DecodeText("ᓈᓞᓌᒚ");
		KeyPart1Box.Size = new Size(91, 26);
		KeyPart1Box.TabIndex = 0;
		KeyPart1Box.Text = StringDecoder.DecodeText("");
		KeyPart1Box.WordWrap = false;
		KeyPart1Box.TextChanged += new EventHandler(OnKeyBoxTextChanged);
		KeyPart1Box.Enter += new EventHandler(OnKeyBoxEnter);
		KeyLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		KeyLabel.Location = new Point(0, 136);
		KeyLabel.Name = StringDecoder.DecodeText("ᓈᓞᓗᓕᓘᓌᓔᒴᓎᓢ");
		KeyLabel.Size = new Size(128, 16);
		KeyLabel.TabIndex = 13;
		KeyLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒴᓎᓢ");
		EntryHeaderLabel.Dock = DockStyle.Top;
		EntryHeaderLabel.Location = new Point(0, 0);
		EntryHeaderLabel.Name = StringDecoder.DecodeText("ᓈᓊᓌᓝᓒᓟᓊᓝᓒᓘᓗᒲᓗᓜᓝᓛᓞᓌᓝᓒᓘᓗᓜ");
		EntryHeaderLabel.Size = new Size(408, 48);
		EntryHeaderLabel.TabIndex = 8;
		EntryHeaderLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒲᓗᓜᓝ");
		RequestCodeBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		RequestCodeBox.BackColor = Color.GhostWhite;
		RequestCodeBox.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
		RequestCodeBox.ForeColor = Color.DarkBlue;
		RequestCodeBox.Location = new Point(0, 64);
		RequestCodeBox.Name = StringDecoder.DecodeText("ᓈᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ");
		RequestCodeBox.ReadOnly = true;
		RequestCodeBox.Size = new Size(405, 22);
		RequestCodeBox.TabIndex = 10;
		RequestCodeBox.TabStop = false;
		RequestCodeBox.Text = StringDecoder.DecodeText("");
		ResponseCodeBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		ResponseCodeBox.BackColor = Color.GhostWhite;
		ResponseCodeBox.Font = new Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
		ResponseCodeBox.ForeColor = Color.DarkBlue;
		ResponseCodeBox.Location = new Point(0, 104);
		ResponseCodeBox.Name = StringDecoder.DecodeText("ᓈᓑᓊᓜᓑ");
		ResponseCodeBox.ReadOnly = true;
		ResponseCodeBox.Size = new Size(405, 22);
		ResponseCodeBox.TabIndex = 12;
		ResponseCodeBox.TabStop = false;
		ResponseCodeBox.Text = StringDecoder.DecodeText("");
		ResponseLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		ResponseLabel.Location = new Point(0, 88);
		ResponseLabel.Name = StringDecoder.DecodeText("ᓈᓊᓌᓝᓒᓟᓊᓝᓒᓘᓗᒴᓎᓢ");
		ResponseLabel.Size = new Size(128, 16);
		ResponseLabel.TabIndex = 11;
		ResponseLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒴᓎᓢ");
		RequestLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		RequestLabel.Location = new Point(0, 48);
		RequestLabel.Name = StringDecoder.DecodeText("ᓈᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒵᓊᓋᓎᓕ");
		RequestLabel.Size = new Size(128, 16);
		RequestLabel.TabIndex = 9;
		RequestLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒷ");
		CopyButton.FlatStyle = FlatStyle.System;
		CopyButton.Location = new Point(184, 272);
		CopyButton.Name = StringDecoder.DecodeText("ᓈᓌᓘᓙᓢᒽᓘ");
		CopyButton.Size = new Size(112, 24);
		CopyButton.TabIndex = 6;
		CopyButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒬᓕᓒᓙᓋᓘᓊᓛᓍ");
		CopyButton.Visible = false;
		CopyButton.Click += new EventHandler(CopyCodesToClipboard);
		CancelEntryButton.FlatStyle = FlatStyle.System;
		CancelEntryButton.Location = new Point(424, 272);
		CancelEntryButton.Name = StringDecoder.DecodeText("ᓈᓋᓊᓌᓔ");
		CancelEntryButton.Size = new Size(80, 24);
		CancelEntryButton.TabIndex = 8;
		CancelEntryButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒫᓊᓌᓔ");
		CancelEntryButton.Visible = false;
		CancelEntryButton.Click += new EventHandler(HideEntryPanel);
		SendRequestButton.FlatStyle = FlatStyle.System;
		SendRequestButton.Location = new Point(304, 272);
		SendRequestButton.Name = StringDecoder.DecodeText("ᓈᓌᓘᓙᓢᒽᓘᒮᓖᓊᓒᓕ");
		SendRequestButton.Size = new Size(112, 24);
		SendRequestButton.TabIndex = 7;
		SendRequestButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒮᓖᓊᓒᓕ");
		SendRequestButton.Visible = false;
		SendRequestButton.Click += new EventHandler(SendRequestByMail);
		ActivationProgress.Location = new Point(184, 276);
		ActivationProgress.Name = StringDecoder.DecodeText("ᓈᓙᓛᓘᓐᓛᓎᓜᓜᓒᓗᓐ");
		ActivationProgress.Size = new Size(320, 17);
		ActivationProgress.TabIndex = 5;
		ActivationProgress.Visible = false;
		ProgressTimer.Tick += new EventHandler(OnProgressTick);
		IntroNoteLabel.Font = new Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
		IntroNoteLabel.ForeColor = Color.FromKnownColor(KnownColor.ControlDarkDark);
		IntroNoteLabel.Location = new Point(184, 88);
		IntroNoteLabel.Name = StringDecoder.DecodeText("ᓈᓖᓊᓌᓑᓒᓗᓎᓀᓊᓛᓗᓒᓗᓐ");
		IntroNoteLabel.Size = new Size(408, 29);
		IntroNoteLabel.TabIndex = 12;
		IntroNoteLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒶᓀᓊᓛᓗᓒᓗᓐ");
		OnlineActivationLink.Location = new Point(400, 272);
		OnlineActivationLink.Name = StringDecoder.DecodeText("ᓈᓙᓛᓘᓡᓢᒲᓗᓏᓘ");
		OnlineActivationLink.Size = new Size(100, 24);
		OnlineActivationLink.TabIndex = 14;
		OnlineActivationLink.TabStop = true;
		OnlineActivationLink.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒹᓛᓘᓡᓢᒲᓗᓏᓘ");
		OnlineActivationLink.TextAlign = ContentAlignment.MiddleRight;
		OnlineActivationLink.LinkClicked += new LinkLabelLinkClickedEventHandler(ShowOnlineActivation);
		AutoScaleBaseSize = new Size(5, 13);
		BackColor = Color.FromArgb(220, 226, 230);
		ClientSize = new Size(602, 352);
		Controls.Add(KeyEntryPanel);
		Controls.Add(ActivationProgress);
		Controls.Add(FooterNoteLabel);
		Controls.Add(SidebarPanel);
		Controls.Add(ConfirmButton);
		Controls.Add(UrlActivationOption);
		Controls.Add(TitleLabel);
		Controls.Add(TrialOption);
		Controls.Add(KeyEntryOption);
		Controls.Add(CopyButton);
		Controls.Add(CancelEntryButton);
		Controls.Add(SendRequestButton);
		Controls.Add(IntroNoteLabel);
		Controls.Add(DescriptionLabel);
		Controls.Add(OnlineActivationLink);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒯᓘᓛᓖ");
		StartPosition = FormStartPosition.CenterScreen;
		Text = StringDecoder.DecodeText("ᒌᒾᒲᒪᓈᒽᓒᓝᓕᓎ");
		SidebarPanel.ResumeLayout(false);
		KeyEntryPanel.ResumeLayout(false);
		ResumeLayout(false);
	}

	/// <summary>
	/// Meant to be read after ShowDialog returns, to tell a real activation apart from a plain
	/// close.
	/// </summary>
	public bool GetActivated()
	{
		return Activated;
	}

	internal void ConfirmClick(object sender, EventArgs e)
	{
		// While an online activation runs, this button's text is switched to a cancel label, so a
		// click here only cancels the running activation and does nothing else.
		if(CurrentLimit.Activating) {
			CurrentLimit.Cancel();
			return;
		}
		if(TrialOption.Checked) {
			// An expired trial does not return here and, since the key option is unchecked, falls
			// through to online activation.
			if(CurrentLimit.GracePeriodEnd > DateTime.UtcNow) {
				base.DialogResult = DialogResult.OK;
				Activated = true;
				return;
			}
		}
		// When the panel is hidden, this click only reveals it. The next click with the panel
		// showing validates the key.
		if(KeyEntryOption.Checked) {
			if(KeyEntryPanel.Visible) {
				// Joins the eight boxes in order with no separator; each box holds at most 8
				// characters, so the key is at most 64.
				String key = KeyPart1Box.Text + KeyPart2Box.Text + KeyPart3Box.Text + KeyPart4Box.Text + KeyPart5Box.Text + KeyPart6Box.Text + KeyPart7Box.Text + KeyPart8Box.Text;
				// The clock stamp is read once to verify the key and again to store it, so both
				// calls must yield the same value for the stored profile to match the key that was
				// checked.
				if(CurrentLicense.GetSerialRecord().CheckHash(ClockSource.GetCurrent().Stamp(CurrentLicense.GetLicenseVersion()), key)) {
					CurrentLimit.ProfileKey = ClockSource.GetCurrent().Stamp(CurrentLicense.GetLicenseVersion());
					CurrentLimit.ProfileHash = key;
					CurrentLicense.SetParentLicense(CurrentLicense);
					CurrentLicense.needsPersist = true;
					base.DialogResult = DialogResult.OK;
					Activated = true;
					return;
				} else {
					MessageBox.Show(this, LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒴᓎᓢ")), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			} else {
				KeyEntryPanel.Visible = true;
				CopyButton.Visible = true;
				SendRequestButton.Visible = true;
				CancelEntryButton.Visible = true;
				// Both code boxes are read-only. Their contents are what the copy and mail
				// handlers send to support.
				RequestCodeBox.Text = CurrentLicense.GetSerialNumber();
				ResponseCodeBox.Text = LicenseEncoder.EncodeRequest(CurrentLicense);
				KeyPart1Box.Select();
			}
		} else {
			ConfirmButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᓈᒬᓊᓗᓌᓎᓕ"));
			ActivationProgress.Visible = true;
			ActivationProgress.Value = 0;
			ProgressTimer.Enabled = true;
			Cursor = Cursors.AppStarting;
			// Lets the progress bar, cursor and button text repaint before the blocking
			// ActivateOnline call below holds the UI thread.
			Application.DoEvents();
			// Only a true result counts as success. On false, the dialog either closes as Cancel
			// or stays open for another try.
			if(CurrentLimit.ActivateOnline(ProductType) == false) {
				// A failed activation with a licence path set closes the dialog as Cancel at once,
				// skipping the UI reset below.
				if(((LicenseLimit)CurrentLimit).GetLicense().GetLicensePath() != null) {
					base.DialogResult = DialogResult.Cancel;
					return;
				} else {
					ActivationProgress.Value = ActivationProgress.Maximum;
					ProgressTimer.Enabled = false;
					// No error box is shown when the failure came from the user cancelling.
					if(CurrentLimit.Cancelled == false) {
						ErrorFormatter.ShowLicenseError(LicenseManager.CurrentContext, ((LicenseLimit)CurrentLimit).GetLicense().GetLicensedType(), null, CurrentLicense.GetValidationMessage());
					}
				}
			} else {
				Activated = true;
				base.DialogResult = DialogResult.OK;
			}
			// Reached after a success or an ordinary failure. On success, DialogResult is already
			// OK, so the form closes once this handler returns. On failure, the reset leaves the
			// dialog ready for another attempt.
			Cursor = Cursors.Default;
			ConfirmButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᓈᒬᓘᓗᓝᓒᓗᓞᓎ"));
			ConfirmButton.Enabled = true;
			ActivationProgress.Visible = false;
			ProgressTimer.Enabled = false;
		}
	}

	/// <summary>
	/// Passing true to SetDataObject keeps the text on the clipboard after the application exits.
	/// </summary>
	internal void CopyCodesToClipboard(object sender, EventArgs e)
	{
		// Request and response codes are placed into one localized format string before copying.
		string codes = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒶᒪᒵᓈᒬᓕᓒᓙᓋᓘᓊᓛᓍ"), RequestCodeBox.Text, ResponseCodeBox.Text);
		Clipboard.SetDataObject(codes, true);
	}

	/// <summary>
	/// Builds a mailto URI addressed to the shown support address. Both codes are URL-encoded so
	/// that spaces or symbols in them cannot break the query. The result matches SendSupportMail
	/// except for one fixed text segment.
	/// </summary>
	internal void SendRequestByMail(object sender, EventArgs e)
	{
		Process.Start(StringDecoder.DecodeText("ᓖᓊᓒᓕᓝᓘᒣ") + SupportLink.Text + StringDecoder.DecodeText("ᒨᓜᓞᓋᓓᓎᓌᓝᒦᒹᓛᓘᓍᓞᓌᓝᒎᒛᒙᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒏᓋᓘᓍᓢᒦᒼᓎᓛᓒᓊᓕᒎᒛᒙᒷᓞᓖᓋᓎᓛᒣᒎᒛᒙ") + HttpUtility.UrlEncode(RequestCodeBox.Text) + StringDecoder.DecodeText("ᒎᒙᒪᒎᒙᒭᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒎᒛᒙᒴᓎᓢᒣᒎᒛᒙ") + HttpUtility.UrlEncode(ResponseCodeBox.Text));
	}

	/// <summary>
	/// Returns to the first key-entry stage. The next Confirm click with the key option shows the
	/// panel again and regenerates both codes.
	/// </summary>
	internal void HideEntryPanel(object sender, EventArgs e)
	{
		KeyEntryPanel.Visible = false;
		CopyButton.Visible = false;
		SendRequestButton.Visible = false;
		CancelEntryButton.Visible = false;
	}

	internal void OnPurchaseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Passes a fixed address to the shell, which opens it with the default handler.
		Process.Start(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓡᓑᓎᓘᒗᓌᓘᓖᒘᓙᓛᓘᓍᓞᓌᓝᓜᒘᓕᓒᓌᓎᓗᓜᓒᓗᓐᒘ"));
	}

	internal void OpenWebsite(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// The link text comes from the product information read in the constructor. The shell
		// opens it with whatever program handles that kind of target.
		Process.Start(WebsiteLink.Text);
	}

	internal void SendSupportMail(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Uses the same URI layout as SendRequestByMail, so the current request and response codes
		// go along with the message.
		Process.Start(StringDecoder.DecodeText("ᓖᓊᓒᓕᓝᓘᒣ") + SupportLink.Text + StringDecoder.DecodeText("ᒨᓜᓞᓋᓓᓎᓌᓝᒦᒹᓛᓘᓍᓞᓌᓝᒎᒛᒙᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒏᓋᓘᓍᓢᒦᒼᓎᓛᓒᓊᓕᒎᒛᒙᒷᓞᓖᓋᓎᓛᒣᒎᒛᒙ") + HttpUtility.UrlEncode(RequestCodeBox.Text) + StringDecoder.DecodeText("ᒎᒙᒪᒎᒙᒭᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒎᒛᒙᒴᓎᓢᒣᒎᒛᒙ") + HttpUtility.UrlEncode(ResponseCodeBox.Text));
	}

	internal void OnProgressTick(object sender, EventArgs e)
	{
		// Wraps to zero at Maximum so the bar keeps cycling for as long as the timer runs.
		ActivationProgress.Increment(1);
		if(ActivationProgress.Value == ActivationProgress.Maximum) {
			ActivationProgress.Value = 0;
		}
	}

	/// <summary>
	/// For example, typing "ab12cd34" into KeyPart1Box: the first pass sees lowercase text, stores
	/// "AB12CD34" and moves the caret to the end. The pass that follows finds 8 uppercase
	/// characters and selects KeyPart2Box, the next control in tab order. KeyPart8Box can move
	/// focus to the next control in the panel only if GetNextControl finds one.
	/// </summary>
	internal void OnKeyBoxTextChanged(object sender, EventArgs e)
	{
		// Only the eight key boxes are wired to this handler, so the sender is always one of them.
		TextBox box = sender as TextBox;
		// Setting Text raises TextChanged again; that second pass sees uppercase text and runs the
		// advance check, so focus moves only after the case is fixed.
		if(box.Text != box.Text.ToUpper(CultureInfo.InvariantCulture)) {
			box.Text = box.Text.ToUpper(CultureInfo.InvariantCulture);
			box.SelectionStart = box.Text.Length;
		} else if(box.Text.Length == 8) {
			Control next = KeyEntryPanel.GetNextControl(box, true);
			if(next != null) {
				next.Select();
			}
		}
	}

	internal void OnKeyBoxEnter(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// The using block disposes the proxy dialog as soon as it is closed. The server URL is passed
	/// to it as a Uri.
	/// </summary>
	internal void ShowOnlineActivation(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// new Uri throws on a null or malformed URL; the link is hidden when the URL is empty.
		using(ProxyDialog dialog = new ProxyDialog(new Uri(CurrentLimit.ServerUrl))) {
			dialog.ShowDialog(this);
		}
	}
}
