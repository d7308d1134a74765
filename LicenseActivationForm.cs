/*
 * Shows a modal dialog that collects a name, company, email, serial number and optional extra
 * fields, then activates a license with them. Callers set the public properties and call
 * AddCustomField before showing it. OnLoad then builds one text box per dash-separated part of
 * SerialPattern and sets fieldsLocked. After that, SerialNumber reads and writes those boxes, and
 * later pattern or field changes throw. OnActivateClick validates input, may pick a matching
 * stored license, gathers all values into one collection, sends it to each URL in ServerUrls while
 * OnCancelClick can set cancelRequested, saves any returned license file and closes with
 * DialogResult.OK.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Elrora.Licensing.ExternalLicenseServer;

/// <summary>
/// Modal activation dialog. Its state lives partly in the fields below and partly in the controls'
/// own Text, Visible and Enabled values, which several properties read back directly.
/// </summary>
internal class LicenseActivationForm : System.Windows.Forms.Form
{
    internal System.Windows.Forms.Button ActivateButton;
    internal System.Windows.Forms.GroupBox CustomFieldsGroup;
    internal System.Windows.Forms.Button ToggleDetailsButton;
    internal System.Windows.Forms.Panel InputPanel;
    internal System.Windows.Forms.TextBox EmailTextBox;
    internal System.Windows.Forms.TextBox FirstNameTextBox;
    internal System.Windows.Forms.TextBox CompanyTextBox;
    internal System.Windows.Forms.TextBox LastNameTextBox;
    internal System.Windows.Forms.Button TrialButton;
    internal System.Windows.Forms.Panel ButtonPanel;
    internal System.Windows.Forms.ProgressBar ActivationProgressBar;
    internal System.Windows.Forms.Button CancelButton;
    internal System.Windows.Forms.Panel CustomFieldsPanel;
    internal System.Windows.Forms.LinkLabel PurchaseLink;
    internal System.Windows.Forms.PictureBox LogoPictureBox;
    internal System.Windows.Forms.SaveFileDialog LicenseSaveDialog;
    internal System.Windows.Forms.Label EmailLabel;
    internal System.Windows.Forms.Label FirstNameLabel;
    internal System.Windows.Forms.Label SerialLabel;
    internal System.Windows.Forms.Label HelpLabel;
    internal System.Windows.Forms.LinkLabel ManualActivationLink;
    internal System.Windows.Forms.Panel SerialSegmentsPanel;
    internal System.Windows.Forms.LinkLabel LicenseFileLink;
    internal System.Windows.Forms.Label HeaderLabel;
    internal System.Windows.Forms.Panel HeaderPanel;
    /// <summary>
    /// Backing field for License. At the end of a successful activation it is assigned directly, so
    /// the setter's copying of serial and names into the text boxes does not run again.
    /// </summary>
    internal ProtectedLicense license = null;
    /// <summary>
    /// When true, OnActivateClick refuses an empty serial, needs a ProductType, and treats a
    /// missing license reply from the server as an error.
    /// </summary>
    internal bool serialRequired = false;
    internal bool allowOpenBrowser = true;
    /// <summary>
    /// Filled by callers through the read-only ServerUrls property. When it is empty,
    /// OnActivateClick makes no server call and OnLoad hides the license file link.
    /// </summary>
    internal StringCollection serverUrls = new StringCollection();
    internal string purchaseUrl = null;
    /// <summary>
    /// Base address opened in a browser after activation; when AllowOpenBrowser is true, the
    /// collected values are appended to it as query parameters.
    /// </summary>
    internal string browserUrl = null;
    /// <summary>
    /// Comma-separated field names, lowercased before they are compared with the five built-in
    /// names and with custom field control names.
    /// </summary>
    internal string requiredFields = null;
    internal string licenseFilePath = null;
    internal Type productType = null;
    /// <summary>
    /// Shared between OnCancelClick and the polling loop in OnActivateClick. It is reset to false
    /// before each server round, and once set it stops the wait and makes OnActivateClick return
    /// without closing the dialog.
    /// </summary>
    internal bool cancelRequested = false;
    /// <summary>
    /// True only while OnActivateClick talks to the servers; during that time OnCancelClick
    /// requests a stop instead of closing the dialog.
    /// </summary>
    internal bool activationInProgress = false;
    /// <summary>
    /// Set at the end of OnLoad once the serial boxes exist. It switches SerialNumber from the
    /// serialNumber field to the segment boxes and makes SerialPattern and AddCustomField throw.
    /// </summary>
    internal bool fieldsLocked = false;
    /// <summary>
    /// Set after a license file has been written, either by a server reply or by manual activation,
    /// so that a found stored license is not put in place of the current one.
    /// </summary>
    internal bool skipLicenseStore = false;
    /// <summary>
    /// Dash-separated template whose segment lengths set the number, width and MaxLength of the
    /// serial boxes built in OnLoad.
    /// </summary>
    internal string serialPattern = null;
    internal bool upperCaseSerial = false;
    /// <summary>
    /// Optional regular expression that the whole joined serial must match before activation
    /// proceeds.
    /// </summary>
    internal string validationPattern = null;
    /// <summary>
    /// Holds the serial only until OnLoad locks the fields; OnLoad then pushes it into the segment
    /// boxes, which SerialNumber uses from then on.
    /// </summary>
    internal string serialNumber = null;
    internal Bitmap logoImage = null;

    public LicenseActivationForm()
    {

        //This call is required by the Windows Form Designer.
        InitializeComponents();
        // Loads the logo image from a resource path resolved relative to this class's assembly and
        // shows it through the Logo property.
        logoImage = LicenseLimit.LoadImage(LicenseLimit.ResolveResourcePath(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒖᒵᓘᓐᓘᒗᓐᓒᓏ"), typeof(LicenseActivationForm)), null, new string[0]);
        this.Logo = logoImage;

    }

    protected override void Dispose(bool disposing)
    {
        // The picture box is disposed here explicitly before the base form disposes its other
        // components.
        if (disposing & (LogoPictureBox != null))
        {
            LogoPictureBox.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, sets its layout and wires its handlers. Layout is suspended on each
    /// container until all properties are set, so each container lays out once at the ResumeLayout
    /// calls at the end. The positions assume the custom fields group is showing; UpdateLayoutSize
    /// later shrinks the form when it is hidden.
    /// </summary>
    internal void InitializeComponents()
    {
        LogoPictureBox = new System.Windows.Forms.PictureBox();
        ActivateButton = new System.Windows.Forms.Button();
        CustomFieldsGroup = new System.Windows.Forms.GroupBox();
        CustomFieldsPanel = new System.Windows.Forms.Panel();
        ToggleDetailsButton = new System.Windows.Forms.Button();
        InputPanel = new System.Windows.Forms.Panel();
        SerialSegmentsPanel = new System.Windows.Forms.Panel();
        ManualActivationLink = new System.Windows.Forms.LinkLabel();
        EmailTextBox = new System.Windows.Forms.TextBox();
        EmailLabel = new System.Windows.Forms.Label();
        FirstNameTextBox = new System.Windows.Forms.TextBox();
        FirstNameLabel = new System.Windows.Forms.Label();
        CompanyTextBox = new System.Windows.Forms.TextBox();
        LastNameTextBox = new System.Windows.Forms.TextBox();
        LicenseFileLink = new System.Windows.Forms.LinkLabel();
        SerialLabel = new System.Windows.Forms.Label();
        HelpLabel = new System.Windows.Forms.Label();
        TrialButton = new System.Windows.Forms.Button();
        ButtonPanel = new System.Windows.Forms.Panel();
        PurchaseLink = new System.Windows.Forms.LinkLabel();
        CancelButton = new System.Windows.Forms.Button();
        ActivationProgressBar = new System.Windows.Forms.ProgressBar();
        LicenseSaveDialog = new System.Windows.Forms.SaveFileDialog();
        HeaderLabel = new System.Windows.Forms.Label();
        HeaderPanel = new System.Windows.Forms.Panel();
        CustomFieldsGroup.SuspendLayout();
        InputPanel.SuspendLayout();
        ButtonPanel.SuspendLayout();
        HeaderPanel.SuspendLayout();
        this.SuspendLayout();
        //
        //LogoPictureBox
        //
        LogoPictureBox.Location = new System.Drawing.Point(8, 56);
        LogoPictureBox.Name = StringDecoder.DecodeText("ᓈᓕᓘᓐᓘ");
        LogoPictureBox.Size = new System.Drawing.Size(128, 128);
        LogoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        LogoPictureBox.TabIndex = 0;
        LogoPictureBox.TabStop = false;
        //
        //ActivateButton
        //
        ActivateButton.AccessibleDescription = StringDecoder.DecodeText("ᒬᓕᓒᓌᓔᒉᓑᓎᓛᓎᒉᓒᓏᒉᓢᓘᓞᒉᓠᓒᓜᓑᒉᓝᓘᒉᓛᓎᓐᓒᓜᓝᓎᓛᒉᒹᒪᒵᒗ");
        ActivateButton.AccessibleName = StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒉᒹᒪᒵᒉᒫᓞᓝᓝᓘᓗ");
        ActivateButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        ActivateButton.Location = new System.Drawing.Point(160, 56);
        ActivateButton.Name = StringDecoder.DecodeText("ᓈᓘᓔ");
        ActivateButton.Size = new System.Drawing.Size(112, 24);
        ActivateButton.TabIndex = 0;
        ActivateButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒻᓎᓐᓒᓜᓝᓎᓛ");
        // The only path to activation; the form's AcceptButton also points here, so pressing Enter
        // runs the same handler.
        ActivateButton.Click += new System.EventHandler(this.OnActivateClick);
        //
        //CustomFieldsGroup
        //
        CustomFieldsGroup.Controls.Add(CustomFieldsPanel);
        CustomFieldsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
        CustomFieldsGroup.Location = new System.Drawing.Point(16, 248);
        CustomFieldsGroup.Name = StringDecoder.DecodeText("ᓈᓌᓘᓗᓝᓊᓌᓝᒲᓗᓏᓘ");
        CustomFieldsGroup.Size = new System.Drawing.Size(512, 240);
        CustomFieldsGroup.TabIndex = 2;
        CustomFieldsGroup.TabStop = false;
        CustomFieldsGroup.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒪᓍᓍᓒᓝᓒᓘᓗᓊᓕᒲᓗᓏᓘᓛᓖᓊᓝᓒᓘᓗ");
        // Hidden until OnLoad finds a required custom field, the toggle button is used, or
        // validation needs to show a custom field.
        CustomFieldsGroup.Visible = false;
        //
        //CustomFieldsPanel
        //
        CustomFieldsPanel.AutoScroll = true;
        CustomFieldsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        CustomFieldsPanel.DockPadding.All = 8;
        CustomFieldsPanel.Location = new System.Drawing.Point(3, 16);
        CustomFieldsPanel.Name = StringDecoder.DecodeText("ᓈᓌᓞᓜᓝᓘᓖᒯᓒᓎᓕᓍᓜ");
        CustomFieldsPanel.Size = new System.Drawing.Size(506, 221);
        CustomFieldsPanel.TabIndex = 0;
        //
        //ToggleDetailsButton
        //
        ToggleDetailsButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        ToggleDetailsButton.Location = new System.Drawing.Point(16, 168);
        ToggleDetailsButton.Name = StringDecoder.DecodeText("ᓈᓍᓎᓝᓊᓒᓕᓜ");
        ToggleDetailsButton.Size = new System.Drawing.Size(88, 23);
        ToggleDetailsButton.TabIndex = 1;
        ToggleDetailsButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒶᓘᓛᓎ");
        // Shown only if a caller makes it visible; ToggleDetails then flips the custom fields
        // group.
        ToggleDetailsButton.Visible = false;
        ToggleDetailsButton.Click += new System.EventHandler(this.ToggleDetails);
        //
        //InputPanel
        //
        InputPanel.Controls.Add(SerialSegmentsPanel);
        InputPanel.Controls.Add(ManualActivationLink);
        InputPanel.Controls.Add(EmailTextBox);
        InputPanel.Controls.Add(EmailLabel);
        InputPanel.Controls.Add(FirstNameTextBox);
        InputPanel.Controls.Add(FirstNameLabel);
        InputPanel.Controls.Add(CompanyTextBox);
        InputPanel.Controls.Add(LastNameTextBox);
        InputPanel.Location = new System.Drawing.Point(64, 56);
        InputPanel.Name = StringDecoder.DecodeText("ᓈᓒᓗᓏᓘᒹᓊᓗᓎᓕ");
        InputPanel.Size = new System.Drawing.Size(448, 184);
        InputPanel.TabIndex = 0;
        //
        //SerialSegmentsPanel
        //
        SerialSegmentsPanel.Location = new System.Drawing.Point(104, 144);
        SerialSegmentsPanel.Name = StringDecoder.DecodeText("ᓈᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒹᓊᓗᓎᓕ");
        SerialSegmentsPanel.Size = new System.Drawing.Size(320, 24);
        SerialSegmentsPanel.TabIndex = 18;
        //
        //ManualActivationLink
        //
        ManualActivationLink.Location = new System.Drawing.Point(184, 120);
        ManualActivationLink.Name = StringDecoder.DecodeText("ᓈᓊᓕᓛᓎᓊᓍᓢᒱᓊᓟᓎᒵᓒᓗᓔ");
        ManualActivationLink.Size = new System.Drawing.Size(200, 16);
        ManualActivationLink.TabIndex = 17;
        ManualActivationLink.TabStop = true;
        ManualActivationLink.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒪᓕᓛᓎᓊᓍᓢᒱᓊᓟᓎᒵᓒᓌᓎᓗᓜᓎ");
        ManualActivationLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // Starts hidden and is hidden again in OnLoad when there is no license or no provider
        // license.
        ManualActivationLink.Visible = false;
        ManualActivationLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnManualActivationClicked);
        //
        //EmailTextBox
        //
        EmailTextBox.AccessibleDescription = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓢᓘᓞᓛᒉᓘᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗᒉᒑᓘᓙᓝᓒᓘᓗᓊᓕᒒᒗ");
        EmailTextBox.AccessibleName = StringDecoder.DecodeText("ᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ");
        EmailTextBox.Location = new System.Drawing.Point(80, 72);
        EmailTextBox.Name = StringDecoder.DecodeText("ᓈᓘᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ");
        EmailTextBox.Size = new System.Drawing.Size(368, 20);
        EmailTextBox.TabIndex = 5;
        EmailTextBox.Text = StringDecoder.DecodeText("");
        //
        //EmailLabel
        //
        EmailLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        EmailLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        EmailLabel.ForeColor = System.Drawing.Color.DarkBlue;
        EmailLabel.Location = new System.Drawing.Point(80, 56);
        EmailLabel.Name = StringDecoder.DecodeText("ᓈᓘᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗᒵᓊᓋᓎᓕ");
        EmailLabel.Size = new System.Drawing.Size(176, 23);
        EmailLabel.TabIndex = 4;
        EmailLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ");
        //
        //FirstNameTextBox
        //
        FirstNameTextBox.AccessibleDescription = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓢᓘᓞᓛᒉᓏᓒᓛᓜᓝᒉᓗᓊᓖᓎᒉᒑᓘᓙᓝᓒᓘᓗᓊᓕᒒᒗ");
        FirstNameTextBox.AccessibleName = StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒉᒷᓊᓖᓎ");
        FirstNameTextBox.Location = new System.Drawing.Point(80, 32);
        FirstNameTextBox.Name = StringDecoder.DecodeText("ᓈᓏᓒᓛᓜᓝ");
        FirstNameTextBox.Size = new System.Drawing.Size(112, 20);
        FirstNameTextBox.TabIndex = 1;
        FirstNameTextBox.Text = StringDecoder.DecodeText("");
        //
        //FirstNameLabel
        //
        FirstNameLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        FirstNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        FirstNameLabel.ForeColor = System.Drawing.Color.DarkBlue;
        FirstNameLabel.Location = new System.Drawing.Point(80, 16);
        FirstNameLabel.Name = StringDecoder.DecodeText("ᓈᓗᓊᓖᓎᒵᓊᓋᓎᓕ");
        FirstNameLabel.Size = new System.Drawing.Size(80, 20);
        FirstNameLabel.TabIndex = 0;
        FirstNameLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒷᓊᓖᓎ");
        //
        //CompanyTextBox
        //
        CompanyTextBox.AccessibleDescription = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓢᓘᓞᓛᒉᓖᓒᓍᓍᓕᓎᒉᓒᓗᓝᓒᓊᓕᒉᒑᓘᓙᓝᓒᓘᓗᓊᓕᒒᒗ");
        CompanyTextBox.AccessibleName = StringDecoder.DecodeText("ᒶᓒᓍᓍᓕᓎᒉᒲᓗᓒᓝᓒᓊᓕ");
        CompanyTextBox.Location = new System.Drawing.Point(200, 32);
        CompanyTextBox.Name = StringDecoder.DecodeText("ᓈᓖᓒᓍᓍᓕᓎ");
        CompanyTextBox.Size = new System.Drawing.Size(56, 20);
        CompanyTextBox.TabIndex = 2;
        CompanyTextBox.Text = StringDecoder.DecodeText("");
        //
        //LastNameTextBox
        //
        LastNameTextBox.AccessibleDescription = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓢᓘᓞᓛᒉᓕᓊᓜᓝᒉᓗᓊᓖᓎᒉᒑᓘᓙᓝᓒᓘᓗᓊᓕᒒᒗ");
        LastNameTextBox.AccessibleName = StringDecoder.DecodeText("ᒵᓊᓜᓝᒉᒷᓊᓖᓎ");
        LastNameTextBox.Location = new System.Drawing.Point(264, 32);
        LastNameTextBox.Name = StringDecoder.DecodeText("ᓈᓕᓊᓜᓝ");
        LastNameTextBox.Size = new System.Drawing.Size(184, 20);
        LastNameTextBox.TabIndex = 3;
        LastNameTextBox.Text = StringDecoder.DecodeText("");
        //
        //LicenseFileLink
        //
        LicenseFileLink.AccessibleName = StringDecoder.DecodeText("ᓀᓎᓋᒉᒵᓒᓗᓔ");
        LicenseFileLink.Location = new System.Drawing.Point(440, 32);
        LicenseFileLink.Name = StringDecoder.DecodeText("ᓈᓙᓛᓘᓡᓢᒲᓗᓏᓘ");
        LicenseFileLink.Size = new System.Drawing.Size(56, 16);
        LicenseFileLink.TabIndex = 19;
        LicenseFileLink.TabStop = true;
        LicenseFileLink.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒹᓛᓘᓡᓢᒲᓗᓏᓘ");
        LicenseFileLink.TextAlign = System.Drawing.ContentAlignment.TopRight;
        LicenseFileLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnLicenseFileLinkClicked);
        //
        //SerialLabel
        //
        SerialLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        SerialLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        SerialLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        SerialLabel.ForeColor = System.Drawing.Color.DarkBlue;
        SerialLabel.Location = new System.Drawing.Point(48, 202);
        SerialLabel.Name = StringDecoder.DecodeText("ᓈᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒵᓊᓋᓎᓕ");
        SerialLabel.Size = new System.Drawing.Size(120, 23);
        SerialLabel.TabIndex = 6;
        SerialLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒼᒷ");
        SerialLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        //HelpLabel
        //
        HelpLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        HelpLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        HelpLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        HelpLabel.Location = new System.Drawing.Point(152, 32);
        HelpLabel.Name = StringDecoder.DecodeText("ᓈᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᓀᓊᓛᓗᓒᓗᓐ");
        HelpLabel.Size = new System.Drawing.Size(272, 20);
        HelpLabel.TabIndex = 16;
        HelpLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᓀᓊᓛᓗᓒᓗᓐ");
        HelpLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        //TrialButton
        //
        TrialButton.AccessibleName = StringDecoder.DecodeText("ᒭᓘᓗᒐᓝᒉᒻᓎᓐᓒᓜᓝᓎᓛᒉᒫᓞᓝᓝᓘᓗ");
        // The trial button has no Click handler. Its DialogResult alone ends a modal ShowDialog
        // with Abort, and OnFormClosing does not prompt then because IsRegisterLocked is false
        // while this button is enabled.
        TrialButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
        TrialButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        TrialButton.Location = new System.Drawing.Point(280, 56);
        TrialButton.Name = StringDecoder.DecodeText("ᓈᓛᓎᓖᓒᓗᓍ");
        TrialButton.Size = new System.Drawing.Size(112, 24);
        TrialButton.TabIndex = 1;
        TrialButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒭᓘᓗᓝᒻᓎᓐᓒᓜᓝᓎᓛ");
        //
        //ButtonPanel
        //
        ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
        ButtonPanel.Controls.Add(ActivateButton);
        ButtonPanel.Controls.Add(TrialButton);
        ButtonPanel.Controls.Add(PurchaseLink);
        ButtonPanel.Controls.Add(LicenseFileLink);
        ButtonPanel.Controls.Add(CancelButton);
        ButtonPanel.Controls.Add(HelpLabel);
        ButtonPanel.Location = new System.Drawing.Point(16, 496);
        ButtonPanel.Name = StringDecoder.DecodeText("ᓈᓋᓞᓝᓝᓘᓗᒹᓊᓗᓎᓕ");
        ButtonPanel.Size = new System.Drawing.Size(512, 80);
        ButtonPanel.TabIndex = 3;
        //
        //PurchaseLink
        //
        PurchaseLink.AccessibleName = StringDecoder.DecodeText("ᓀᓎᓋᒉᒵᓒᓗᓔ");
        PurchaseLink.Location = new System.Drawing.Point(8, 58);
        PurchaseLink.Name = StringDecoder.DecodeText("ᓈᓙᓛᓒᓟᓊᓌᓢ");
        PurchaseLink.Size = new System.Drawing.Size(144, 16);
        PurchaseLink.TabIndex = 16;
        PurchaseLink.TabStop = true;
        PurchaseLink.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒹᓛᓒᓟᓊᓌᓢ");
        PurchaseLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        PurchaseLink.Visible = false;
        PurchaseLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnPurchaseLinkClicked);
        //
        //CancelButton
        //
        CancelButton.AccessibleName = StringDecoder.DecodeText("ᒻᓎᓖᓒᓗᓍᒉᒶᓎᒉᒵᓊᓝᓎᓛᒉᒫᓞᓝᓝᓘᓗ");
        CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
        // Besides this preset result, OnCancelClick decides whether a click closes the dialog or
        // only requests a stop while activation is in progress.
        CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        CancelButton.Location = new System.Drawing.Point(400, 56);
        CancelButton.Name = StringDecoder.DecodeText("ᓈᓌᓊᓗᓌᓎᓕ");
        CancelButton.Size = new System.Drawing.Size(112, 24);
        CancelButton.TabIndex = 4;
        CancelButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒻᓎᓖᓒᓗᓍᒶᓎᒵᓊᓝᓎᓛ");
        CancelButton.Click += new System.EventHandler(this.OnCancelClick);
        //
        //ActivationProgressBar
        //
        ActivationProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
        // Placed over the lower part of the button panel; it is shown only during server
        // activation.
        ActivationProgressBar.Location = new System.Drawing.Point(16, 555);
        ActivationProgressBar.Name = StringDecoder.DecodeText("ᓈᓛᓎᓐᓒᓜᓝᓎᓛᓒᓗᓐ");
        ActivationProgressBar.Size = new System.Drawing.Size(152, 17);
        ActivationProgressBar.TabIndex = 14;
        ActivationProgressBar.Visible = false;
        //
        //LicenseSaveDialog
        //
        LicenseSaveDialog.DefaultExt = StringDecoder.DecodeText("ᓕᓒᓌ");
        LicenseSaveDialog.FileName = StringDecoder.DecodeText("ᓍᓘᓌᒚ");
        LicenseSaveDialog.Filter = StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓕᓒᓌᒒᓥᒓᒗᓕᓒᓌᓥᒪᓕᓕᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᒓᒒᓥᒓᒗᒓ");
        //
        //HeaderLabel
        //
        HeaderLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        HeaderLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        HeaderLabel.ForeColor = System.Drawing.Color.Black;
        HeaderLabel.Location = new System.Drawing.Point(40, 8);
        HeaderLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
        HeaderLabel.Size = new System.Drawing.Size(472, 32);
        HeaderLabel.TabIndex = 15;
        HeaderLabel.Text = StringDecoder.DecodeText("ᒷᓘᓝᓎᒣᒉᒉᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒉᓒᓜᒉᓗᓘᓝᒉᓛᓎᓚᓞᓒᓛᓎᓍᒉᓏᓘᓛᒉᒽᓛᓒᓊᓕᒉᓞᓜᓎᒗᒉᒉᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒕᒉᓠᓒᓝᓑᒉᓊᒉᓙᓞᓛᓌᓑᓊᓜᓎᓍᒉᒹᒪᒵᒉᒼᓎᓛᓒᓊᓕᒉᒷᓞᓖᓋᓎᓛᒕᒉᓒᓜᒉᓛᓎᓚᓞᓒᓛᓎᓍᒉᓝᓘᒉᓞᓗᓕᓘᓌᓔᒉᒹᓎᓛᓜᓘᓗᓊᓕᒉᒪᓞᓍᓒᓘᒉᒵᓒᓗᓔᔗᒉᓜᓘᓏᓝᓠᓊᓛᓎᒗ");
        HeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        //
        //HeaderPanel
        //
        HeaderPanel.BackColor = System.Drawing.Color.White;
        HeaderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        HeaderPanel.Controls.Add(HeaderLabel);
        HeaderPanel.Location = new System.Drawing.Point(-7, 0);
        HeaderPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒽᓒᓝᓕᓎᒫᓊᓛ");
        HeaderPanel.Size = new System.Drawing.Size(554, 48);
        HeaderPanel.TabIndex = 16;
        //
        //LicenseActivationForm
        //
        this.AcceptButton = ActivateButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
        // The height 584 equals the expanded height that UpdateLayoutSize computes when the custom
        // fields group is visible: 248 + 240 + 80 + 16.
        this.ClientSize = new System.Drawing.Size(540, 584);
        // With no control box, the dialog is closed through its buttons or a handler that sets
        // DialogResult, and each close still passes OnFormClosing.
        this.ControlBox = false;
        this.Controls.Add(LogoPictureBox);
        this.Controls.Add(SerialLabel);
        this.Controls.Add(ToggleDetailsButton);
        this.Controls.Add(ActivationProgressBar);
        this.Controls.Add(ButtonPanel);
        this.Controls.Add(InputPanel);
        this.Controls.Add(CustomFieldsGroup);
        this.Controls.Add(HeaderPanel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒯᓘᓛᓖ");
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.DecodeText("ᒌᒾᒲᒻᓈᒽᓒᓝᓕᓎ");
        // Lets OnFormClosing ask for confirmation before a locked dialog is left without
        // activating.
        this.Closing += new System.ComponentModel.CancelEventHandler(this.OnFormClosing);
        CustomFieldsGroup.ResumeLayout(false);
        InputPanel.ResumeLayout(false);
        ButtonPanel.ResumeLayout(false);
        HeaderPanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }


    /// <summary>
    /// Reads and writes the picture box image directly; the constructor uses it to show the loaded
    /// logo.
    /// </summary>
    public Image Logo
    {
        get { return LogoPictureBox.Image; }
        set { LogoPictureBox.Image = value; }
    }
    /// <summary>
    /// Assigning a license prefills only fields that are still empty: the serial, the email (taken
    /// from the license's display company) and the three name parts split from its display name.
    /// </summary>
    public ProtectedLicense License
    {
        get { return license; }
        set
        {
            license = value;
            if ((SerialNumber == null || SerialNumber.Length == 0))
            {
                SerialNumber = license.GetSerialNumber();
            }
            if ((Email == null || Email.Length == 0))
            {
                Email = license.GetDisplayCompany();
            }
            if (license.GetDisplayName() != null)
            {
                if ((FirstName == null || FirstName.Length == 0))
                {
                    // First token up to the first space; with display name "one two three" this
                    // gives "one", and with "one" alone the whole string.
                    int separator = license.GetDisplayName().IndexOf(' ');
                    FirstName = (separator > -1 ? license.GetDisplayName().Substring(0, separator) : license.GetDisplayName());
                }
                if ((LastName == null || LastName.Length == 0))
                {
                    // Last token after the final space; "one two three" gives "three", and a name
                    // without a space leaves LastName unchanged.
                    int separator = license.GetDisplayName().LastIndexOf(' ');
                    if (separator > -1)
                    {
                        LastName = license.GetDisplayName().Substring(separator + 1);
                    }
                }
                if ((Company == null || Company.Length == 0))
                {
                    int firstSeparator = license.GetDisplayName().IndexOf(' ');
                    int lastSeparator = license.GetDisplayName().LastIndexOf(' ');
                    // The middle part is taken only when there are two different spaces; "one two
                    // three" gives "two", while "one three" has first and last space equal and
                    // sets nothing.
                    if (firstSeparator > -1 && firstSeparator != lastSeparator)
                    {
                        Company = license.GetDisplayName().Substring(firstSeparator + 1, lastSeparator - firstSeparator - 1);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the explicitly set type if there is one; otherwise it falls back to the licensed
    /// type of License, or null when neither exists.
    /// </summary>
    public Type ProductType
    {
        get
        {
            if ((productType == null))
            {
                if ((License != null))
                {
                    return License.GetLicensedType();
                }
                return null;
            }
            return productType;
        }
        set { productType = value; }
    }
    /// <summary>
    /// The purchase link is visible only while a non-empty URL is set, so OnPurchaseLinkClicked
    /// always has a non-empty value to start.
    /// </summary>
    public string PurchaseUrl
    {
        get { return purchaseUrl; }
        set
        {
            purchaseUrl = value;
            if ((value == null || value.Length == 0))
            {
                PurchaseLink.Visible = false;
                return;
            }
            PurchaseLink.Visible = true;
        }
    }
    /// <summary>
    /// The name, company and email properties store nothing of their own; they read and write the
    /// text boxes.
    /// </summary>
    public string FirstName
    {
        get { return FirstNameTextBox.Text; }
        set { FirstNameTextBox.Text = value; }
    }
    public string LastName
    {
        get { return LastNameTextBox.Text; }
        set { LastNameTextBox.Text = value; }
    }
    public string Company
    {
        get { return CompanyTextBox.Text; }
        set { CompanyTextBox.Text = value; }
    }
    public string Email
    {
        get { return EmailTextBox.Text; }
        set { EmailTextBox.Text = value; }
    }
    public string SerialNumber
    {
        get
        {
            // After OnLoad, the serial is rebuilt from the boxes. Boxes "AB", "CD" and "EF" give
            // "AB-CD-EF". Because a dash is added only once the builder holds text, leading empty
            // boxes add no dash: "", "CD" gives "CD".
            if (fieldsLocked)
            {
                StringBuilder sb = new StringBuilder();
                foreach (TextBox txt in SerialSegmentsPanel.Controls)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('-');
                    }
                    sb.Append(txt.Text);
                }
                return sb.ToString();
            }
            return serialNumber;
        }
        set
        {
            // An empty or null serial hides the trial button through ApplyRegistrationMode, before
            // or after the fields are locked.
            if (value == null || value.Length == 0)
            {
                ApplyRegistrationMode(true);
            }
            if (fieldsLocked)
            {
                if (UpperCaseSerial && value != null)
                {
                    value = value.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
                }
                // The value is split on dashes and spread over the boxes in order; boxes beyond
                // the last part are cleared.
                string[] values = (value != null ? value.Split(('-')) : new string[0]);
                for (int index = 0; index < SerialSegmentsPanel.Controls.Count; index++)
                {
                    if (index < values.Length)
                    {
                        SerialSegmentsPanel.Controls[index].Text = values[index];
                    }
                    else
                    {
                        SerialSegmentsPanel.Controls[index].Text = StringDecoder.DecodeText("");
                    }
                }
                // Parts beyond the box count are attached to the last box. With three boxes and
                // "AB-CD-EF-GH", lastValues is ["GH"] and the last box becomes "EF-GH".
                if (values.Length > ((SerialSegmentsPanel.Controls).Count))
                {
                    int lastIndex = (SerialSegmentsPanel.Controls).Count;
                    string[] lastValues = new String[-lastIndex + values.Length];
                    System.Array.Copy(values, values.Length - lastValues.Length, lastValues, 0, lastValues.Length);
                    System.Windows.Forms.Control ctl = SerialSegmentsPanel.Controls[(SerialSegmentsPanel.Controls).Count - 1];
                    ctl.Text = (ctl.Text + '-' + string.Join(StringDecoder.DecodeText("ᒖ"), lastValues));
                }
            }
            else
            {
                // Before OnLoad there are no boxes yet, so the value is kept until OnLoad copies
                // it in.
                serialNumber = value;
            }
        }
    }

    /// <summary>
    /// Can be changed only before OnLoad builds the boxes; a non-empty value must match the decoded
    /// regular expression or ArgumentOutOfRangeException is thrown.
    /// </summary>
    public string SerialPattern
    {
        get { return serialPattern; }
        set
        {
            if (fieldsLocked)
            {
                throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒬᓊᓗᓗᓘᓝᒬᓑᓊᓗᓐᓎᒶᓊᓜᓔ"));
            }
            if ((value != null && value.Length > 0 && !System.Text.RegularExpressions.Regex.IsMatch(value, StringDecoder.DecodeText("ᓇᒑᓅᒓᒒᓥᒑᒑᓁᒔᒖᒒᒓᓁᒨᒒᒍ"))))
            {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ"));
            }
            serialPattern = value;
        }
    }

    public string ValidationPattern
    {
        get { return validationPattern; }
        set { validationPattern = value; }
    }

    /// <summary>
    /// Turning it on also upper-cases the serial already entered, using the current culture; OnLoad
    /// additionally sets new boxes to upper-case input.
    /// </summary>
    public bool UpperCaseSerial
    {
        get { return upperCaseSerial; }
        set
        {
            upperCaseSerial = value;
            if (value && SerialNumber != null)
            {
                SerialNumber = (SerialNumber).ToUpper(System.Globalization.CultureInfo.CurrentCulture);
            }
        }
    }

    public bool SerialRequired
    {
        get { return serialRequired; }
        set { serialRequired = value; }
    }

    public bool SkipLicenseStore
    {
        get { return skipLicenseStore; }
        set { skipLicenseStore = value; }
    }

    public bool AllowOpenBrowser
    {
        get { return allowOpenBrowser; }
        set { allowOpenBrowser = value; }
    }

    /// <summary>
    /// Exposed read-only; callers add URLs to the collection itself. OnActivateClick tries them in
    /// order, and OnLicenseFileLinkClicked uses the first one.
    /// </summary>
    public StringCollection ServerUrls
    {
        get { return serverUrls; }
    }

    public string BrowserUrl
    {
        get { return browserUrl; }
        set { browserUrl = value; }
    }

    /// <summary>
    /// Showing or hiding the group also resizes and recenters the form through UpdateLayoutSize.
    /// </summary>
    public bool IsDetailsVisible
    {
        get { return CustomFieldsGroup.Visible; }
        set
        {
            CustomFieldsGroup.Visible = value;
            UpdateLayoutSize();
        }
    }

    public bool IsToggleVisible
    {
        get { return ToggleDetailsButton.Visible; }
        set { ToggleDetailsButton.Visible = false; }
    }

    public string RequiredFields
    {
        get { return requiredFields; }
        set { requiredFields = value; }
    }

    /// <summary>
    /// Derived from the trial button's Enabled state, which ApplyRegistrationMode sets; no separate
    /// flag is kept.
    /// </summary>
    public bool IsRegisterLocked
    {
        get { return !(TrialButton.Enabled); }
    }

    /// <summary>
    /// True hides and disables the trial button, moves the activate button into its slot at x = 280
    /// and changes the cancel caption. False restores the trial button with the activate button at
    /// x = 160.
    /// </summary>
    public void ApplyRegistrationMode(bool value)
    {
        if (value)
        {
            CancelButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᓈᒬᓊᓗᓌᓎᓕ"));
            // With BoundsSpecified.Location, only the position is applied and the -1 width and
            // height are ignored.
            ActivateButton.SetBounds(280, 56, -1, -1, System.Windows.Forms.BoundsSpecified.Location);
            TrialButton.Enabled = false;
            TrialButton.Visible = false;
            return;
        }
        CancelButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᒻᓈᒻᓎᓖᓒᓗᓍᒶᓎᒵᓊᓝᓎᓛ"));
        ActivateButton.SetBounds(160, 56, -1, -1, System.Windows.Forms.BoundsSpecified.Location);
        TrialButton.Enabled = true;
        TrialButton.Visible = true;
    }

    public string LicenseFilePath
    {
        get { return licenseFilePath; }
        set { licenseFilePath = value; }
    }

    /// <summary>
    /// Adds one panel to the custom fields group. The panel's Name is the field name, and its first
    /// child is the input control that LoadFromCollection and OnActivateClick read. This must be
    /// called before OnLoad, because it throws once the fields are locked.
    /// </summary>
    public void AddCustomField(string name, string label, Elrora.Licensing.CustomFieldType type)
    {
        if (fieldsLocked)
        {
            throw new LicenseException(StringDecoder.DecodeText("ᒮᒻᓈᒬᓊᓗᓗᓘᓝᒪᓍᓍᒬᓞᓜᓝᓘᓖᒯᓒᓎᓕᓍᒪᓏᓝᓎᓛᒵᓘᓊᓍ"));
        }
        System.Windows.Forms.Panel fieldPanel = new System.Windows.Forms.Panel();
        fieldPanel.Name = name;
        System.Windows.Forms.Label fieldLabel = new System.Windows.Forms.Label();
        System.Windows.Forms.TextBox fieldTextBox = new System.Windows.Forms.TextBox();
        System.Windows.Forms.CheckBox fieldCheckBox = new System.Windows.Forms.CheckBox();
        // An empty or null label falls back to the field name for both the label and the check box
        // caption.
        fieldLabel.Text = label == null || label.Length == 0 ? name : label;
        fieldCheckBox.Text = label == null || label.Length == 0 ? name : label;
        fieldTextBox.Name = name;
        fieldCheckBox.Name = name;
        // Only the case that matches the type adds controls. For other type values the panel stays
        // empty, and code that reads its first child would then fail.
        switch (type)
        {
            case Elrora.Licensing.CustomFieldType.Text:
                // The text box is added first and the label second. WinForms docks controls in
                // reverse z-order, so the label, added last, takes the top and the text box sits
                // below it; Controls[1] stays the label.
                fieldTextBox.Dock = System.Windows.Forms.DockStyle.Top;
                fieldPanel.Controls.Add(fieldTextBox);
                fieldLabel.Dock = System.Windows.Forms.DockStyle.Top;
                fieldLabel.Height = this.Font.Height;
                fieldPanel.Controls.Add(fieldLabel);
                // Panel height is the text box height plus one font line for the label plus 8
                // pixels of spacing.
                fieldPanel.Height = fieldTextBox.Height + fieldLabel.Height + 8;
                break;
            case Elrora.Licensing.CustomFieldType.Password:
                fieldTextBox.Dock = System.Windows.Forms.DockStyle.Top;
                fieldTextBox.PasswordChar = '*';
                fieldPanel.Controls.Add(fieldTextBox);
                fieldLabel.Dock = System.Windows.Forms.DockStyle.Top;
                fieldLabel.Height = this.Font.Height;
                fieldPanel.Controls.Add(fieldLabel);
                fieldPanel.Height = fieldTextBox.Height + fieldLabel.Height + 8;
                break;
            case Elrora.Licensing.CustomFieldType.MultiLine:
                fieldTextBox.Dock = System.Windows.Forms.DockStyle.Top;
                fieldTextBox.Multiline = true;
                fieldTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
                fieldTextBox.AcceptsReturn = true;
                // A multi-line field gets a fixed height of 60 pixels, which the panel height
                // formula then includes.
                fieldTextBox.Height = 60;
                fieldPanel.Controls.Add(fieldTextBox);
                fieldLabel.Dock = System.Windows.Forms.DockStyle.Top;
                fieldLabel.Height = this.Font.Height;
                fieldPanel.Controls.Add(fieldLabel);
                fieldPanel.Height = fieldTextBox.Height + fieldLabel.Height + 8;
                break;
            // The check box is the panel's only child, so a checked state is read from Controls[0]
            // elsewhere.
            case Elrora.Licensing.CustomFieldType.Checkbox:
                fieldCheckBox.Height = this.Font.Height + 8;
                fieldCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
                fieldCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
                fieldPanel.Controls.Add(fieldCheckBox);
                fieldPanel.Height = fieldCheckBox.Height + 8;
                break;
            // A header is a bold auto-sized label with a 2-pixel two-tone bar placed about halfway
            // down the label's line. It has no input control.
            case Elrora.Licensing.CustomFieldType.Header:
                fieldLabel.Font = new System.Drawing.Font(fieldLabel.Font, System.Drawing.FontStyle.Bold);
                fieldLabel.Left = 4;
                fieldLabel.Top = 8;
                fieldLabel.AutoSize = true;
                fieldPanel.Height = fieldLabel.Height + 16;
                fieldPanel.Controls.Add(fieldLabel);
                TwoToneBar separatorBar = new TwoToneBar();
                separatorBar.Width = 500;
                // Example: a 13-pixel font puts the bar at 13 / 2 + 8 = 14 pixels from the panel
                // top.
                separatorBar.Top = fieldLabel.Font.Height / 2 + 8;
                separatorBar.Height = 2;
                fieldPanel.Controls.Add(separatorBar);
                break;
            // The address control sets its own height, and the panel copies it.
            case Elrora.Licensing.CustomFieldType.Address:
                System.Windows.Forms.Control addressPanel = new EntryPanel();
                fieldPanel.Height = addressPanel.Height;
                fieldPanel.Controls.Add(addressPanel);
                break;
            case Elrora.Licensing.CustomFieldType.Custom:
                // For the Custom type, the field name is read as a type name, looked up ignoring
                // case and throwing if it is not found; an instance is created as the panel's only
                // control.
                Type controlType = Type.GetType(name, true, true);
                System.Windows.Forms.Control customControl = Activator.CreateInstance(controlType) as System.Windows.Forms.Control;
                fieldPanel.Height = customControl.Height;
                fieldPanel.Controls.Add(customControl);
                break;
        }
        fieldPanel.Dock = System.Windows.Forms.DockStyle.Top;
        CustomFieldsPanel.Controls.Add(fieldPanel);
        // Each new panel is moved to the front of the z-order so that it docks after the earlier
        // ones; fields therefore appear top to bottom in the order they were added.
        fieldPanel.BringToFront();
        // Localizes the new controls, so labels and captions may show translated text instead of
        // the raw label argument.
        LocalizationManager.Instance.LocalizeControl(fieldPanel);
    }

    /// <summary>
    /// Runs once before the dialog shows. It finishes setup from the properties set so far, builds
    /// the serial boxes, then locks the fields. The order matters: SerialPattern must be read
    /// before fieldsLocked is set, and the stored serial is copied into the boxes only after the
    /// lock.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // With the trial button still available, a missing serial switches to registration mode
        // and hides it.
        if (!IsRegisterLocked)
        {
            if (SerialNumber == null || SerialNumber.Length == 0)
            {
                ApplyRegistrationMode(true);
            }
        }
        // Without custom field panels there is nothing to toggle.
        if (!CustomFieldsPanel.HasChildren)
        {
            IsToggleVisible = false;
        }
        if (RequiredFields != null && RequiredFields.Length > 0)
        {
            foreach (string fieldName in RequiredFields.ToLower(System.Globalization.CultureInfo.InvariantCulture).Split((',')))
            {
                // Any required name other than the five built-in field names refers to a custom
                // field, so the group opens at once and the user can see it.
                if (fieldName != StringDecoder.DecodeText("ᓏᓒᓛᓜᓝᓗᓊᓖᓎ") && fieldName != StringDecoder.DecodeText("ᓕᓊᓜᓝᓗᓊᓖᓎ") && fieldName != StringDecoder.DecodeText("ᓖᓒᓍᓍᓕᓎᓗᓊᓖᓎ") && fieldName != StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᓗᓞᓖᓋᓎᓛ") && fieldName != StringDecoder.DecodeText("ᓘᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ"))
                {
                    CustomFieldsGroup.Visible = true;
                    break;
                }
            }
        }
        if (License == null || !License.HasProviderLicense())
        {
            ManualActivationLink.Visible = false;
        }
        // With no pattern set, a decoded default is used. Later it is compared against the same
        // default to skip the MaxLength limit.
        if (SerialPattern == null || SerialPattern.Length == 0)
        {
            SerialPattern = StringDecoder.DecodeText("ᒓ");
        }
        string[] segments = SerialPattern.Split(('-'));
        int totalLength = 0;
        // Available width leaves 5 pixels between boxes. For a 320-pixel panel and pattern
        // "XXXXX-XXXXX-XXXXX" it is 320 - 2 * 5 = 310, with a total pattern length of 15.
        int availableWidth = SerialSegmentsPanel.Width - (segments.Length - 1) * 5;
        foreach (string segment in segments)
        {
            totalLength += segment.Length;
        }
        int left = 0;
        for (int index = 0; index < segments.Length; index++)
        {
            string segment = segments[index];
            TextBox segmentBox = new TextBox();
            segmentBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒬᓘᓞᓛᓒᓎᓛᒉᒷᓎᓠ"), 10f);
            segmentBox.Left = left;
            segmentBox.AccessibleName = StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒉᒷᓞᓖᓋᓎᓛᒉᒽᓎᓡᓝᒉᒫᓘᓡ");
            segmentBox.AccessibleDescription = StringDecoder.DecodeText("ᒮᓗᓝᓎᓛᒉᓢᓘᓞᓛᒉᒛᒞᒖᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓜᓎᓛᓒᓊᓕᒉᓗᓞᓖᓋᓎᓛᒉᓑᓎᓛᓎᒕᒉᓊᓜᒉᓊᒉᓜᓒᓗᓐᓕᓎᒉᓕᓘᓗᓐᒉᓜᓝᓛᓒᓗᓐᒗᒉᒉᒲᓗᓌᓕᓞᓍᓎᒉᓊᒉᓑᓢᓙᓑᓎᓗᒉᓎᓟᓎᓛᓢᒉᒞᒖᓌᓑᓊᓛᓊᓌᓝᓎᓛᓜᒗ");
            // The last box takes all remaining width so rounding leaves no gap. In the example,
            // the first two boxes get 310 * 5 / 15 = 103 pixels each and the last gets 320 - 216 =
            // 104.
            if (index == segments.Length - 1)
            {
                segmentBox.Width = SerialSegmentsPanel.Width - left;
            }
            else
            {
                // Other boxes are sized in proportion to their segment length, truncated to whole
                // pixels.
                segmentBox.Width = (int)((double)availableWidth * (double)segment.Length / totalLength);
            }
            left += segmentBox.Width + 5;
            SerialSegmentsPanel.Controls.Add(segmentBox);
            // Each box's input length is limited to its segment's length, except when the default
            // pattern is in use.
            if (SerialPattern != StringDecoder.DecodeText("ᒓ"))
            {
                segmentBox.MaxLength = segment.Length;
            }
            if (UpperCaseSerial)
            {
                segmentBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            }
            // Lets a full box move focus to the next one; see OnSerialSegmentTextChanged.
            segmentBox.TextChanged += new System.EventHandler(this.OnSerialSegmentTextChanged);
        }
        // Without servers, the license file link is removed and the help label moves right by the
        // link's width to fill the gap. The help label is hidden too if no browser URL is set.
        if (ServerUrls.Count == 0)
        {
            LicenseFileLink.Visible = false;
            HelpLabel.Left = HelpLabel.Left + LicenseFileLink.Width;
            if (browserUrl == null || browserUrl.Length == 0)
            {
                HelpLabel.Visible = false;
            }
        }
        // Resizes the form to the current visibility of the custom fields group before the lock.
        UpdateLayoutSize();
        FirstNameTextBox.Focus();
        fieldsLocked = true;
        // Now that fieldsLocked is true, this assignment splits the serial held in the field into
        // the boxes.
        SerialNumber = serialNumber;
        FirstNameTextBox.Select();
        // Localizes the whole form after all dynamic controls exist, so the serial boxes and
        // custom fields are included.
        LocalizationManager.Instance.LocalizeControl(this);
        // Appends the product name, read from the product type's assembly, to the localized window
        // title after a decoded separator.
        if (ProductType != null)
        {
            ProductInfo productInfo = AssemblyProductReader.GetProductInfo(ProductType);
            this.Text = string.Concat(this.Text, StringDecoder.DecodeText("ᒉᒖᒉ"), productInfo.ProductName);
        }
    }

    /// <summary>
    /// Sets the client height to just fit the visible parts, moves the bottom-anchored button panel
    /// with it, and updates the toggle caption. Expanded: 248 + 240 + 80 + 16 = 584 pixels.
    /// Collapsed: 56 + 184 + 80 + 12 = 332 pixels. The form is then recentered.
    /// </summary>
    internal void UpdateLayoutSize()
    {
        if (CustomFieldsGroup.Visible)
        {
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, CustomFieldsGroup.Location.Y + CustomFieldsGroup.Height + ButtonPanel.Height + 16);
            ToggleDetailsButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᒻᓈᒵᓎᓜᓜ"));
        }
        else
        {
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, InputPanel.Location.Y + InputPanel.Size.Height + ButtonPanel.Height + 12);
            ToggleDetailsButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᒻᓈᒶᓘᓛᓎ"));
            // Only the collapsed branch returns focus to the first name box, since the custom
            // fields no longer show.
            FirstNameTextBox.Focus();
        }
        this.CenterToScreen();
    }

    /// <summary>
    /// Prefills the form from a collection. The five built-in keys set the matching properties, and
    /// each custom panel is filled by its Name. Keys that are absent leave fields unchanged, and a
    /// null collection does nothing.
    /// </summary>
    public void LoadFromCollection(NameValueCollection values)
    {
        if ((values == null))
        {
            return;
        }
        if (values[StringDecoder.DecodeText("ᓏᓒᓛᓜᓝᓗᓊᓖᓎ")] != null)
        {
            FirstName = values[StringDecoder.DecodeText("ᓏᓒᓛᓜᓝᓗᓊᓖᓎ")];
        }
        if (values[StringDecoder.DecodeText("ᓕᓊᓜᓝᓗᓊᓖᓎ")] != null)
        {
            LastName = values[StringDecoder.DecodeText("ᓕᓊᓜᓝᓗᓊᓖᓎ")];
        }
        if (values[StringDecoder.DecodeText("ᓖᓒᓍᓍᓕᓎᓗᓊᓖᓎ")] != null)
        {
            Company = values[StringDecoder.DecodeText("ᓖᓒᓍᓍᓕᓎᓗᓊᓖᓎ")];
        }
        if (values[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᓗᓞᓖᓋᓎᓛ")] != null)
        {
            // Goes through the SerialNumber setter, so after OnLoad it splits into the boxes and
            // before OnLoad it only stores the value.
            SerialNumber = values[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᓗᓞᓖᓋᓎᓛ")];
        }
        if (values[StringDecoder.DecodeText("ᓘᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")] != null)
        {
            Email = values[StringDecoder.DecodeText("ᓘᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")];
        }
        foreach (System.Windows.Forms.Panel ctl in CustomFieldsPanel.Controls)
        {

            // A field-set control receives the whole collection plus a prefix made from the panel
            // name, and picks its own keys.
            if (ctl.Controls[0] is ILicenseFieldSet)
            {
                ((ILicenseFieldSet)ctl.Controls[0]).InitializeFields(ctl.Name + StringDecoder.DecodeText("ᒗ"), values);
            }
            else if ((ctl.Controls[0] is CheckBox))
            {
                // Check boxes convert the value with Convert.ToBoolean, so it must read as true or
                // false or an exception is thrown.
                if ((values[ctl.Name] != null))
                {
                    ((CheckBox)ctl.Controls[0]).Checked = System.Convert.ToBoolean(values[ctl.Name], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            else if ((values[ctl.Name] != null))
            {
                ((TextBox)ctl.Controls[0]).Text = values[ctl.Name];
            }
        }
    }

    /// <summary>
    /// Flips the custom fields group and resizes the form through UpdateLayoutSize.
    /// </summary>
    internal void ToggleDetails(object sender, System.EventArgs e)
    {
        CustomFieldsGroup.Visible = !(CustomFieldsGroup.Visible);
        UpdateLayoutSize();
    }

    /// <summary>
    /// Validates input, prepares the values and, when servers are configured, registers with them;
    /// it then stores the license and closes with OK. Each validation failure shows a message or
    /// focuses a field and returns, leaving the dialog open. A server failure or a user cancel also
    /// returns before DialogResult is set.
    /// </summary>
    internal void OnActivateClick(object sender, System.EventArgs e)
    {
        // A required serial cannot be checked without a product type; this throws instead of
        // showing a message.
        if (SerialRequired && ProductType == null)
        {
            throw new LicenseException(StringDecoder.DecodeText("ᒮᒻᓈᒶᓞᓜᓝᒼᓎᓝᒵᓒᓌᓎᓗᓜᓎᒽᓢᓙᓎᒽᓘᒰᓎᓝᒵᓒᓌᓎᓗᓜᓎ"));
        }
        // Checks required fields in listed order and stops at the first one that is missing,
        // focusing it and showing its message.
        if ((RequiredFields != null && RequiredFields.Length > 0))
        {
            foreach (string fieldName in RequiredFields.ToLower(System.Globalization.CultureInfo.InvariantCulture).Split((',')))
            {
                string errorMsg = null;
                if (fieldName == StringDecoder.DecodeText("ᓏᓒᓛᓜᓝᓗᓊᓖᓎ"))
                {
                    if (FirstName == null || FirstName.Length == 0)
                    {
                        errorMsg = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒻᓈᒯᓒᓛᓜᓝᒷᓊᓖᓎᒻᓎᓚᓞᓒᓛᓎᓍ"));
                        FirstNameTextBox.Focus();
                    }
                }
                else if (fieldName == StringDecoder.DecodeText("ᓕᓊᓜᓝᓗᓊᓖᓎ"))
                {
                    if (LastName == null || LastName.Length == 0)
                    {
                        errorMsg = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒻᓈᒵᓊᓜᓝᒷᓊᓖᓎᒻᓎᓚᓞᓒᓛᓎᓍ"));
                        LastNameTextBox.Focus();
                    }
                }
                else if (fieldName == StringDecoder.DecodeText("ᓖᓒᓍᓍᓕᓎᓗᓊᓖᓎ"))
                {
                    if (Company == null || Company.Length == 0)
                    {
                        errorMsg = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒻᓈᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎᒻᓎᓚᓞᓒᓛᓎᓍ"));
                        CompanyTextBox.Focus();
                    }
                }
                else if (fieldName == StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᓗᓞᓖᓋᓎᓛ"))
                {
                    if (SerialNumber == null || SerialNumber.Length == 0)
                    {
                        errorMsg = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒻᓈᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒻᓎᓚᓞᓒᓛᓎᓍ"));
                        SerialSegmentsPanel.Focus();
                    }
                }
                else if (fieldName == StringDecoder.DecodeText("ᓘᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ"))
                {
                    if (Email == null || Email.Length == 0)
                    {
                        errorMsg = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒻᓈᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗᒻᓎᓚᓞᓒᓛᓎᓍ"));
                        EmailTextBox.Focus();
                    }
                }
                else
                {
                    // Names outside the built-in five are matched against custom panels. A
                    // field-set control validates the name itself, and one that rejects it opens
                    // the group and returns without a message.
                    foreach (System.Windows.Forms.Panel ctl in CustomFieldsPanel.Controls)
                    {
                        if ((ctl.Controls[0] is ILicenseFieldSet))
                        {
                            if ((((ILicenseFieldSet)ctl.Controls[0]).ValidateField(fieldName)))
                            {
                                continue;
                            }
                            CustomFieldsGroup.Visible = true;
                            UpdateLayoutSize();
                            this.Focus();
                            return;
                        }
                        // Plain controls match when their lowercased Name equals the required
                        // name. A check box must be checked, and a text box must be non-empty.
                        if ((fieldName == ctl.Controls[0].Name.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
                        {
                            if ((ctl.Controls[0] is CheckBox))
                            {
                                if (!((CheckBox)ctl.Controls[0]).Checked)
                                {
                                    errorMsg = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᒻᓈᓂᓘᓞᒶᓞᓜᓝᒼᓎᓕᓎᓌᓝ"), new object[] { ctl.Controls[0].Text });
                                    CustomFieldsGroup.Visible = true;
                                    UpdateLayoutSize();
                                    ctl.Controls[0].Focus();
                                }
                            }
                            else if ((((TextBox)ctl.Controls[0]).Text == null || ((TextBox)ctl.Controls[0]).Text.Length == 0))
                            {
                                // The message uses Controls[1].Text, the label added after the
                                // text box in AddCustomField.
                                errorMsg = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᒻᓈᓂᓘᓞᒶᓞᓜᓝᒮᓗᓝᓎᓛᒪᒿᓊᓕᓞᓎᒯᓘᓛ"), new object[] { ctl.Controls[1].Text });
                                CustomFieldsGroup.Visible = true;
                                UpdateLayoutSize();
                                ctl.Controls[0].Focus();
                            }
                        }
                    }
                }
                if (errorMsg != null)
                {
                    MessageBox.Show(this, errorMsg, StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }
        }
        // Checked again here because SerialRequired applies even when RequiredFields does not list
        // the serial.
        if ((SerialRequired && (SerialNumber == null || SerialNumber.Length == 0)))
        {
            MessageBox.Show(this, LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒻᓈᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒻᓎᓚᓞᓒᓛᓎᓍ")), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            SerialSegmentsPanel.Controls[0].Select();
            this.BringToFront();
            return;
        }
        // The whole joined serial, dashes included, must match ValidationPattern when one is set.
        if (((ValidationPattern != null && ValidationPattern.Length > 0) && !System.Text.RegularExpressions.Regex.IsMatch(SerialNumber, ValidationPattern)))
        {
            MessageBox.Show(this, LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            SerialSegmentsPanel.Controls[0].Select();
            this.BringToFront();
            return;
        }

        ProtectedLicense newLicense = null;

        // When the current license has a serial record, looks in its storage for another
        // registry-backed license that the entered serial belongs to.
        if ((License != null) && (License.GetSerialRecord() != null))
        {
            bool hasCandidates = false;
            newLicense = null;
            foreach (ProtectedLicense candidate in License.GetLicenseStorage())
            {
                // The current license's own serial is skipped; only other registry-backed entries
                // count as candidates.
                if ((!(candidate.GetSerialNumber() == License.GetSerialNumber())) && (candidate.IsRegistryBacked()))
                {
                    hasCandidates = true;
                    // A candidate matches when the serial starts with the candidate's instance id
                    // and the serial record accepts it for that candidate; the first match wins.
                    if ((SerialNumber.StartsWith(candidate.GetInstanceId()) && License.GetSerialRecord().IsValidSerial(candidate, SerialNumber)))
                    {
                        newLicense = candidate;
                        break;
                    }
                }
            }
            // Candidates that exist but do not match block activation, unless there is a provider
            // license and the user chooses to continue.
            if ((hasCandidates && (newLicense == null)))
            {
                if ((License.HasProviderLicense()))
                {
                    if ((MessageBox.Show(this, LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒻᓈᒬᓘᓗᓝᓒᓗᓞᓎᒲᓗᒽᓛᓒᓊᓕ")), LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒻᓈᒬᓘᓗᓝᓒᓗᓞᓎᒲᓗᒽᓛᓒᓊᓕᒽᓒᓝᓕᓎ")), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No))
                    {
                        SerialSegmentsPanel.Controls[0].Select();
                        this.BringToFront();
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(this, LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    SerialSegmentsPanel.Controls[0].Select();
                    this.BringToFront();
                    return;
                }
            }
            // A matched candidate takes the entered data. SerialRequired is cleared so the server
            // call no longer needs a license reply.
            if (newLicense != null)
            {
                SerialRequired = false;
                newLicense.SetSerialNumber(SerialNumber);
                newLicense.SetDisplayCompany(Email);
                // Builds the display name as first, company and last name joined with separator
                // strings that are added only after non-empty parts, then trimmed. This mirrors
                // how the License setter splits it, and Email is stored as the display company,
                // which the setter reads back as Email.
                newLicense.SetDisplayName(string.Concat(new string[]
                {
                    FirstName,
                    FirstName.Length > 0 ? StringDecoder.DecodeText("ᒉ") : StringDecoder.DecodeText(""),
                    Company,
                    Company.Length > 0 ? StringDecoder.DecodeText("ᒉ") : StringDecoder.DecodeText(""),
                    LastName
                }).Trim());
                newLicense.needsPersist = true;
            }
        }

        // Collects every value sent to the server and later used for the browser URL: the built-in
        // fields, each custom field, the machine id and version strings.
        IValueSink nm = new IValueSink();
        nm[StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒷᓊᓖᓎ")] = FirstName;
        nm[StringDecoder.DecodeText("ᒵᓊᓜᓝᒷᓊᓖᓎ")] = LastName;
        nm[StringDecoder.DecodeText("ᒶᓒᓍᓍᓕᓎᒷᓊᓖᓎ")] = Company;
        nm[StringDecoder.DecodeText("ᒸᓛᓐᓊᓗᓒᓣᓊᓝᓒᓘᓗ")] = Email;
        nm[StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")] = SerialNumber;
        // Field-set controls add their own values. Other panels add their first control's Name and
        // Text, or a check box's state formatted with the invariant culture.
        foreach (System.Windows.Forms.Panel ctl in (CustomFieldsPanel.Controls))
        {
            if (ctl.Controls[0] is ILicenseFieldSet)
            {
                ((ILicenseFieldSet)ctl.Controls[0]).AddValues(nm);
            }
            else if (((ctl.Controls[0].Name != null) && ctl.Controls[0].Name.Length > 0))
            {
                if (((ctl.Controls[0] is TextBox)))
                {
                    nm.Add(ctl.Controls[0].Name, ctl.Controls[0].Text);
                }
                else
                {
                    nm.Add(ctl.Controls[0].Name, ((CheckBox)ctl.Controls[0]).Checked.ToString((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture));
                }
            }
        }
        nm.Add(StringDecoder.DecodeText("ᒹᓛᓘᓏᓒᓕᓎᒱᓊᓜᓑ"), ClockSource.GetCurrent().GetMachineId());
        if ((ProductType != null))
        {
            // The assembly version is always sent with a product type. The file version falls back
            // to the informational version, then to the assembly version.
            nm.Add(StringDecoder.DecodeText("ᒪᓜᓜᓎᓖᓋᓕᓢᒿᓎᓛᓜᓒᓘᓗ"), ProductType.Assembly.GetName().Version.ToString());
            System.Reflection.AssemblyFileVersionAttribute fileVersion = Attribute.GetCustomAttribute(ProductType.Assembly, typeof(System.Reflection.AssemblyFileVersionAttribute), false) as System.Reflection.AssemblyFileVersionAttribute;
            if (fileVersion == null)
            {
                System.Reflection.AssemblyInformationalVersionAttribute informationalVersion = Attribute.GetCustomAttribute(ProductType.Assembly, typeof(System.Reflection.AssemblyInformationalVersionAttribute), false) as System.Reflection.AssemblyInformationalVersionAttribute;
                if ((informationalVersion != null))
                {
                    nm.Add(StringDecoder.DecodeText("ᒯᓒᓕᓎᒿᓎᓛᓜᓒᓘᓗ"), informationalVersion.InformationalVersion);
                }
                else
                {
                    nm.Add(StringDecoder.DecodeText("ᒯᓒᓕᓎᒿᓎᓛᓜᓒᓘᓗ"), nm[StringDecoder.DecodeText("ᒪᓜᓜᓎᓖᓋᓕᓢᒿᓎᓛᓜᓒᓘᓗ")]);
                }
            }
            else
            {
                nm.Add(StringDecoder.DecodeText("ᒯᓒᓕᓎᒿᓎᓛᓜᓒᓘᓗ"), fileVersion.Version);
            }
        }

        // Server activation runs on the UI thread. Input is disabled, and the message loop is
        // pumped so that the Cancel button stays usable.
        if (ServerUrls.Count > 0)
        {
            // Remembers the registration mode so the finally block can restore the trial button's
            // state.
            bool wasLocked = IsRegisterLocked;
            InputPanel.Enabled = false;
            ButtonPanel.Enabled = false;
            CustomFieldsGroup.Enabled = false;
            ActivationProgressBar.Visible = true;
            ActivationProgressBar.Value = 0;
            CancelButton.Enabled = true;
            CancelButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᓈᒬᓊᓗᓌᓎᓕ"));
            cancelRequested = false;
            activationInProgress = true;
            this.Cursor = Cursors.AppStarting;
            // Pumps pending messages so the disabled panels and progress bar repaint before the
            // wait starts.
            Application.DoEvents();
            ElroraLicensingServer server = new ElroraLicensingServer();
            try
            {
                try
                {
                    object state = new object();
                    // Each request may take up to 30000 milliseconds before it times out.
                    server.Timeout = 30000;
                    StringBuilder errors = new StringBuilder();
                    bool succeeded = false;
                    string licenseXml = null;
                    // Sends the matched stored license when one was found, otherwise the current
                    // license; a null license is sent as null XML.
                    ProtectedLicense sourceLicense = newLicense == null ? License : newLicense;
                    // Every URL in ServerUrls is tried in order.
                    foreach (string serverUrl in ServerUrls)
                    {
                        bool retry = false;
                        // Repeats a request against the same URL while the proxy prompt after an
                        // error asks to retry; the URL, proxy and culture header are set fresh on
                        // each attempt.
                        do
                        {
                            retry = false;
                            server.Url = serverUrl;
                            server.Proxy = ProtectedLicense.GetWebProxy();
                            server.LicenseCultureSoapHeaderValue = new LicenseCultureSoapHeader();
                            server.LicenseCultureSoapHeaderValue.CultureName = CultureInfo.CurrentUICulture.Name;
                            try
                            {
                                IAsyncResult result = server.BeginRegisterEx(sourceLicense == null ? null : sourceLicense.SerializeToXml(), ProductType != null ? ProductType.Assembly.GetName().Name : null, SerialNumber, SerialRequired, nm.c(), null, state);
                                // Polls the pending request every 100 ms without blocking. Each
                                // pass advances the bar by one and wraps it to 0 at Maximum; with
                                // the default Maximum of 100, one sweep takes about 10 seconds.
                                while (!result.AsyncWaitHandle.WaitOne(0, false) && !cancelRequested)
                                {
                                    ActivationProgressBar.Increment(1);
                                    if (ActivationProgressBar.Value == ActivationProgressBar.Maximum)
                                    {
                                        ActivationProgressBar.Value = 0;
                                    }
                                    ActivationProgressBar.Refresh();
                                    Application.DoEvents();
                                    Thread.Sleep(100);
                                }
                                // After a cancel, EndRegisterEx is not called and the reply, if
                                // any, is ignored.
                                if (!cancelRequested)
                                {
                                    licenseXml = server.EndRegisterEx(result);
                                    succeeded = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed request lets the user adjust proxy settings and retry.
                                // Otherwise the error for that URL is added to the list reported
                                // if no attempt succeeds.
                                retry = ProxyDialog.PromptForProxy(this, ex, serverUrl);
                                if (!retry)
                                {
                                    errors.Append(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᒻᓈᒬᓘᓞᓕᓍᒷᓘᓝᒻᓎᓐᓒᓜᓝᓎᓛ"), new object[] { serverUrl, ErrorFormatter.Format(ex) }));
                                }
                            }
                        } while (retry);
                    }
                    // No successful reply: the collected errors are thrown, caught below and
                    // shown, and the method returns with the dialog open.
                    if (!succeeded)
                    {
                        throw new ApplicationException(errors.ToString());
                    }
                    if (!cancelRequested)
                    {
                        ActivationProgressBar.Value = ActivationProgressBar.Maximum;
                        Application.DoEvents();
                        // A license reply is written to disk. With SerialRequired, a missing reply
                        // is itself an error.
                        if (SerialRequired || licenseXml != null)
                        {
                            if (SerialRequired && licenseXml == null)
                            {
                                throw new LicenseException(StringDecoder.DecodeText("ᒮᒻᓈᒲᓗᓟᓊᓕᓒᓍᒵᓒᓌᓎᓗᓜᓎᒯᓛᓘᓖᒼᓎᓛᓟᓎᓛ"));
                            }
                            FileDownloader downloader = new FileDownloader();
                            downloader.Load(licenseXml);
                            if (LicenseFilePath == null || LicenseFilePath.Length == 0)
                            {
                                // Without a preset path, the file goes to the directory of the
                                // storage's save path, or to the application base directory when
                                // there is none.
                                string directory = License == null || License.GetLicenseStorage() == null || License.GetLicenseStorage().GetSavePath() == null || License.GetLicenseStorage().GetSavePath().Length == 0 ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(License.GetLicenseStorage().GetSavePath());
                                // A file name suggested in the reply is used only if it resolves
                                // inside that directory. Otherwise, for example with a leading
                                // parent-directory step, the name is built from the serial number
                                // instead.
                                if (downloader.b()[StringDecoder.DecodeText("ᒼᓞᓐᓐᓎᓜᓝᓎᓍᒼᓊᓟᓎᒵᓘᓌᓊᓝᓒᓘᓗ")] != null && IsWithinDirectory(directory, Path.Combine(directory, downloader.b()[StringDecoder.DecodeText("ᒼᓞᓐᓐᓎᓜᓝᓎᓍᒼᓊᓟᓎᒵᓘᓌᓊᓝᓒᓘᓗ")])))
                                {
                                    LicenseFilePath = Path.Combine(directory, downloader.b()[StringDecoder.DecodeText("ᒼᓞᓐᓐᓎᓜᓝᓎᓍᒼᓊᓟᓎᒵᓘᓌᓊᓝᓒᓘᓗ")]);
                                }
                                else
                                {
                                    LicenseFilePath = Path.Combine(directory, string.Concat(SerialNumber, StringDecoder.DecodeText("ᒗᓕᓒᓌ")));
                                }
                            }
                            // An existing file is overwritten only after confirmation. Declining
                            // opens a save dialog, and cancelling that returns after the finally
                            // block without closing.
                            if (File.Exists(LicenseFilePath))
                            {
                                if (MessageBox.Show(this, LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒶᒻᓈᒵᓒᓌᓎᓗᓜᓎᒮᓡᓒᓜᓝᓜᒸᓟᓎᓛᓠᓛᓒᓝᓎ"), new object[] { LicenseFilePath }), StringDecoder.DecodeText("ᒸᓟᓎᓛᓠᓛᓒᓝᓎᒨ"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                                {
                                    LicenseSaveDialog.FileName = LicenseFilePath;
                                    if (LicenseSaveDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                                    {
                                        return;
                                    }
                                    LicenseFilePath = LicenseSaveDialog.FileName;
                                }
                            }
                            // Writes the file, overwriting any existing one, and marks that the
                            // stored-license swap below must be skipped.
                            downloader.SaveAs(LicenseFilePath, true);
                            SkipLicenseStore = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // With a license, the error goes to ErrorFormatter.a together with the product
                    // assembly. Without one, a message box shows it, cut to 500 characters.
                    if (License != null)
                    {
                        ErrorFormatter.a(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᒻᓈᒬᓘᓞᓕᓍᒷᓘᓝᒬᓘᓖᓙᓕᓎᓝᓎ")), ex, ProductType != null ? ProductType.Assembly : null);
                    }
                    else
                    {
                        MessageBox.Show(this, LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᒻᓈᒬᓘᓞᓕᓍᒷᓘᓝᒬᓘᓖᓙᓕᓎᓝᓎᒚ"), new object[] { ex.Message.Length > 500 ? ex.Message.Substring(0, 500) : ex.Message }), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    Application.DoEvents();
                    return;
                }
            }
            finally
            {
                // Runs on every exit from the server block, including early returns, and
                // re-enables input. ApplyRegistrationMode(wasLocked) restores the trial button to
                // its earlier state.
                InputPanel.Enabled = true;
                ButtonPanel.Enabled = true;
                CustomFieldsGroup.Enabled = true;
                ActivationProgressBar.Visible = false;
                ApplyRegistrationMode(wasLocked);
                if (!IsRegisterLocked)
                {
                    CancelButton.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᒻᓈᒻᓎᓖᓒᓗᓍᒶᓎᒵᓊᓝᓎᓛ"));
                }
                activationInProgress = false;
                this.Cursor = Cursors.Default;
            }
            // A cancelled activation leaves the dialog open for another attempt.
            if (cancelRequested)
            {
                return;
            }
        }
        // The matched stored license replaces the current one only if no license file was written.
        if (!cancelRequested && newLicense != null && !SkipLicenseStore)
        {
            license = newLicense;
        }

        // Builds a query of every non-empty value, URL-encoded, joined with '&'. It then prefixes
        // BrowserUrl and one of two decoded separators, depending on whether BrowserUrl already
        // holds '?', and appends the UI culture name.
        if ((!cancelRequested && BrowserUrl != null && BrowserUrl.Length > 0))
        {
            StringBuilder url = new StringBuilder();
            if ((AllowOpenBrowser))
            {
                foreach (string name in nm.Keys)
                {
                    string[] values = nm.GetValues(name);
                    for (int index = 0; index < values.Length; index++)
                    {
                        string value = values[index];
                        if ((value != null && value.Length > 0))
                        {
                            if (url.Length > 0)
                            {
                                url.Append('&');
                            }
                            url.Append(name);
                            url.Append('=');
                            url.Append(System.Web.HttpUtility.UrlEncode(value));
                        }
                    }
                }
                url.Insert(0, ((BrowserUrl).IndexOf('?') > -1 ? StringDecoder.DecodeText("ᒏ") : StringDecoder.DecodeText("ᒨ")));
                url.Insert(0, BrowserUrl);
                url.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, StringDecoder.DecodeText("ᒏᓌᓞᓕᓝᓞᓛᓎᒦᓤᒙᓦ"), System.Globalization.CultureInfo.CurrentUICulture.Name);
            }
            // A failure to start the browser is ignored, so activation still completes.
            try
            {
                System.Diagnostics.Process.Start(url.ToString());
            }
            catch
            {
            }
        }
        // Saves the resulting license record, then closes the modal dialog with OK.
        BralerixLicenseClient.SaveLicenseRecord(license);
        this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// During server activation this only requests a stop, which the polling loop notices on its
    /// next pass; otherwise it closes the dialog with Cancel.
    /// </summary>
    internal void OnCancelClick(object sender, System.EventArgs e)
    {
        if (activationInProgress)
        {
            cancelRequested = true;
            return;
        }
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    /// <summary>
    /// A locked dialog left without OK asks for confirmation. No cancels the close, and Yes sets
    /// the result to Cancel. With the trial button available, closing needs no confirmation.
    /// </summary>
    internal void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if ((IsRegisterLocked && this.DialogResult != System.Windows.Forms.DialogResult.OK))
        {
            if ((MessageBox.Show(this, LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒻᓈᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒻᓎᓚᓞᓒᓛᓎᓍ")), LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒻᓈᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗᒻᓎᓚᓞᓒᓛᓎᓍᒽᓒᓝᓕᓎ")), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No))
            {
                e.Cancel = true;
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }

    /// <summary>
    /// Starts the purchase URL with the shell; the link is visible only when PurchaseUrl is
    /// non-empty.
    /// </summary>
    internal void OnPurchaseLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        Process.Start(PurchaseUrl);
    }

    /// <summary>
    /// Offers a separate manual activation form for the current license. On OK, it takes that
    /// license's path, skips the stored-license swap and closes this dialog with OK without the
    /// server steps.
    /// </summary>
    internal void OnManualActivationClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        using (LicenseForm licenseForm = new LicenseForm(License))
        {
            licenseForm.Owner = this;
            if ((licenseForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK))
            {
                SkipLicenseStore = true;
                LicenseFilePath = License.GetLicensePath();
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }

    /// <summary>
    /// Moves focus to the next box once the current one holds at least as many characters as its
    /// pattern segment. The last box never advances.
    /// </summary>
    internal void OnSerialSegmentTextChanged(object sender, System.EventArgs e)
    {
        TextBox txt = sender as TextBox;
        int position = SerialSegmentsPanel.Controls.IndexOf(txt);
        string[] items = SerialPattern.Split(new char[] { '-' });
        // Example: with pattern "XXXXX-XXXXX", typing the fifth character in the first box selects
        // the second box.
        if ((txt.Text.Length >= items[position].Length && position < SerialSegmentsPanel.Controls.Count - 1))
        {
            SerialSegmentsPanel.Controls[position + 1].Select();
        }
    }

    /// <summary>
    /// Opens the proxy settings for the first server URL. The link is hidden in OnLoad when
    /// ServerUrls is empty, so index 0 exists whenever it can be clicked.
    /// </summary>
    internal void OnLicenseFileLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        using (ProxyDialog proxyDialog = new ProxyDialog(new Uri(serverUrls[0])))
        {
            proxyDialog.ShowDialog(this);
        }
    }

    /// <summary>
    /// Tells whether path, after full resolution, lies under directory, ignoring case. An empty
    /// directory means the current directory.
    /// </summary>
    private static bool IsWithinDirectory(string directory, string path)
    {
        string basePath = Path.GetFullPath(directory == null || directory.Length == 0 ? "." : directory);
        // A trailing separator is added so that a sibling with the same prefix does not count as
        // inside: base "/x/lic" becomes "/x/lic/", which "/x/license/f" does not start with.
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            basePath += Path.DirectorySeparatorChar;
        }
        // Resolving first collapses parent steps: "/x/lic/../other/f" becomes "/x/other/f", which
        // falls outside "/x/lic/" and returns false.
        return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }

}
