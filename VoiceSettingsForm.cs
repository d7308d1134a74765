using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SpeechLib;

/// <summary>
/// Lets the user name the assistant and choose its voice and speaking speed.
/// </summary>
[ComVisibleAttribute(false)]
internal class VoiceSettingsForm : Form
{

	internal Button CancelButton;
	internal Button OkButton;
	internal Button TestButton;
	internal Panel HeaderPanel;
	internal TextBox NameTextBox;
	internal System.Windows.Forms.ErrorProvider ErrorProvider;
	internal Label VoiceLabel;
	internal Label NameLabel;
	internal LinkLabel HelpLink;
	internal Label TitleLabel;
	internal Label DescriptionLabel;
	internal ComboBox VoiceComboBox;
	internal ComboBox RateComboBox;
	internal Label RateLabel;

	internal SpVoice voice = null;
	internal ArrayList ItemList = new ArrayList(0);
	internal VoiceRegistryStore voiceSelector = null;

	internal System.ComponentModel.Container components = null;

	internal VoiceSettingsForm()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
		this.Icon = AppResources.formIcon;
		this.BackgroundImage = AppResources.backImage;
		Show();
		Update();
		BringToFront();
		AppLifecycle.playSoundBRALERIX_DialogQuestion();
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	 {
		if (disposing)
		{
			if (!(components == null))
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	internal void InitializeComponent()
	{
		this.VoiceLabel = new System.Windows.Forms.Label();
		this.CancelButton = new System.Windows.Forms.Button();
		this.OkButton = new System.Windows.Forms.Button();
		this.VoiceComboBox = new System.Windows.Forms.ComboBox();
		this.TestButton = new System.Windows.Forms.Button();
		this.NameTextBox = new System.Windows.Forms.TextBox();
		this.NameLabel = new System.Windows.Forms.Label();
		this.HelpLink = new System.Windows.Forms.LinkLabel();
		this.HeaderPanel = new System.Windows.Forms.Panel();
		this.TitleLabel = new System.Windows.Forms.Label();
		this.DescriptionLabel = new System.Windows.Forms.Label();
		this.ErrorProvider = new System.Windows.Forms.ErrorProvider();
		this.RateComboBox = new System.Windows.Forms.ComboBox();
		this.RateLabel = new System.Windows.Forms.Label();
		this.HeaderPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// VoiceLabel
		// 
		this.VoiceLabel.BackColor = System.Drawing.Color.Transparent;
		this.VoiceLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.VoiceLabel.ForeColor = System.Drawing.Color.DarkBlue;
		this.VoiceLabel.Location = new System.Drawing.Point(24, 160);
		this.VoiceLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒿᓘᓒᓌᓎᓜ");
		this.VoiceLabel.Size = new System.Drawing.Size(200, 24);
		this.VoiceLabel.TabIndex = 5;
		this.VoiceLabel.Text = StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᒉᒿᓘᓒᓌᓎᓜᒉᒣ");
		this.VoiceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// CancelButton
		// 
		this.CancelButton.BackColor = System.Drawing.Color.Transparent;
		this.CancelButton.CausesValidation = false;
		this.CancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.CancelButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.CancelButton.ForeColor = System.Drawing.Color.DarkBlue;
		this.CancelButton.Location = new System.Drawing.Point(328, 264);
		this.CancelButton.Name = StringDecoder.DecodeText("ᒫᓊᓌᓔᒫᓝᓗ");
		this.CancelButton.Size = new System.Drawing.Size(88, 24);
		this.CancelButton.TabIndex = 11;
		this.CancelButton.Text = StringDecoder.DecodeText("ᒥᒉᒫᓊᓌᓔᒉ");
		this.CancelButton.Click += new System.EventHandler(this.OnCancelClick);
		// 
		// OkButton
		// 
		this.OkButton.BackColor = System.Drawing.Color.Transparent;
		this.OkButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.OkButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.OkButton.ForeColor = System.Drawing.Color.DarkBlue;
		this.OkButton.Location = new System.Drawing.Point(448, 264);
		this.OkButton.Name = StringDecoder.DecodeText("ᒷᓎᓡᓝᒫᓝᓗ");
		this.OkButton.Size = new System.Drawing.Size(88, 24);
		this.OkButton.TabIndex = 12;
		this.OkButton.Text = StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᒧ");
		this.OkButton.Click += new System.EventHandler(this.OnOkClick);
		// 
		// VoiceComboBox
		// 
		this.VoiceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.VoiceComboBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.VoiceComboBox.ForeColor = System.Drawing.Color.DarkBlue;
		this.VoiceComboBox.Location = new System.Drawing.Point(232, 160);
		this.VoiceComboBox.Name = StringDecoder.DecodeText("ᓌᓘᓖᓋᓘᒫᓘᓡᒿᓘᓒᓌᓎᓜ");
		this.VoiceComboBox.Size = new System.Drawing.Size(216, 23);
		this.VoiceComboBox.TabIndex = 6;
		this.VoiceComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnComboKeyPress);
		this.VoiceComboBox.SelectionChangeCommitted += new System.EventHandler(this.SyncRateToVoice);
		// 
		// TestButton
		// 
		this.TestButton.BackColor = System.Drawing.Color.Transparent;
		this.TestButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.TestButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.TestButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.TestButton.ForeColor = System.Drawing.Color.DarkBlue;
		this.TestButton.Location = new System.Drawing.Point(472, 184);
		this.TestButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒼᓙᓎᓊᓔᒿᓘᓒᓌᓎ");
		this.TestButton.Size = new System.Drawing.Size(60, 24);
		this.TestButton.TabIndex = 9;
		this.TestButton.Text = StringDecoder.DecodeText("ᒹᓛᓎᓟᓒᓎᓠ");
		this.TestButton.Click += new System.EventHandler(this.OnTestClick);
		// 
		// NameTextBox
		// 
		this.NameTextBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.NameTextBox.ForeColor = System.Drawing.Color.DarkBlue;
		this.NameTextBox.Location = new System.Drawing.Point(232, 120);
		this.NameTextBox.Name = StringDecoder.DecodeText("ᒹᒪᒵᒷᓊᓖᓎᒫᓘᓡ");
		this.NameTextBox.Size = new System.Drawing.Size(216, 21);
		this.NameTextBox.TabIndex = 4;
		this.NameTextBox.Text = StringDecoder.DecodeText("ᒹᒪᒵ");
		this.NameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateName);
		// 
		// NameLabel
		// 
		this.NameLabel.BackColor = System.Drawing.Color.Transparent;
		this.NameLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.NameLabel.Location = new System.Drawing.Point(32, 120);
		this.NameLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᒪᒵᒷᓊᓖᓎ");
		this.NameLabel.Size = new System.Drawing.Size(192, 24);
		this.NameLabel.TabIndex = 3;
		this.NameLabel.Text = StringDecoder.DecodeText("ᒽᓑᓎᒉᓗᓊᓖᓎᒉᓢᓘᓞᒉᓠᓒᓕᓕᒉᓞᓜᓎᒉᓏᓘᓛᒉᒹᒪᒵᒉᒣᒉ");
		this.NameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// HelpLink
		// 
		this.HelpLink.BackColor = System.Drawing.Color.Transparent;
		this.HelpLink.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.HelpLink.Location = new System.Drawing.Point(488, 136);
		this.HelpLink.Name = StringDecoder.DecodeText("ᓕᓒᓗᓔᒵᓊᓋᓎᓕᒱᓎᓕᓙ");
		this.HelpLink.Size = new System.Drawing.Size(32, 24);
		this.HelpLink.TabIndex = 10;
		this.HelpLink.TabStop = true;
		this.HelpLink.Text = StringDecoder.DecodeText("ᒱᓎᓕᓙ");
		this.HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHelpLinkClicked);
		// 
		// HeaderPanel
		// 
		this.HeaderPanel.BackColor = System.Drawing.Color.White;
		this.HeaderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.HeaderPanel.Controls.Add(this.TitleLabel);
		this.HeaderPanel.Location = new System.Drawing.Point(-1, 0);
		this.HeaderPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒽᓒᓝᓕᓎᒫᓊᓛ");
		this.HeaderPanel.Size = new System.Drawing.Size(554, 40);
		this.HeaderPanel.TabIndex = 0;
		// 
		// TitleLabel
		// 
		this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
		this.TitleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.TitleLabel.ForeColor = System.Drawing.Color.Black;
		this.TitleLabel.Location = new System.Drawing.Point(8, 8);
		this.TitleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
		this.TitleLabel.Size = new System.Drawing.Size(536, 24);
		this.TitleLabel.TabIndex = 1;
		this.TitleLabel.Text = StringDecoder.DecodeText("ᒬᓑᓘᓘᓜᓎᒉᓊᒉᓗᓎᓠᒉᒷᓊᓖᓎᒉᓊᓗᓍᒉᒿᓘᓒᓌᓎᒉᓏᓘᓛᒉᒹᒪᒵᒕᒉᓝᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒷᓎᓡᓝᒗᒉ");
		this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// DescriptionLabel
		// 
		this.DescriptionLabel.BackColor = System.Drawing.Color.Transparent;
		this.DescriptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.DescriptionLabel.ForeColor = System.Drawing.Color.DarkBlue;
		this.DescriptionLabel.Location = new System.Drawing.Point(64, 56);
		this.DescriptionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
		this.DescriptionLabel.Size = new System.Drawing.Size(448, 40);
		this.DescriptionLabel.TabIndex = 2;
		this.DescriptionLabel.TabStop = true;
		this.DescriptionLabel.Text = StringDecoder.DecodeText("ᓂᓘᓞᒉᓌᓊᓗᒉᓐᓒᓟᓎᒉᒹᒪᒵᒉᓊᓗᓢᒉᓗᓊᓖᓎᒉᓢᓘᓞᒉᓕᓒᓔᓎᒗᒉᒉᒲᓏᒉᓢᓘᓞᒉᓛᓎᓗᓊᓖᓎᒉᒹᒪᒵᒉᓒᓝᒉᓠᓒᓕᓕᒉᓛᓎᓜᓙᓘᓗᓍᒉᓝᓘᒉᓒᓝᓜᒉᓗᓎᓠᒉᓗᓊᓖᓎᒉᓒᓗᓜᓝᓎᓊᓍᒉᓘᓏᒉᒹᒪᒵᒗᒉᒉᒪᓕᓜᓘᒕᒉᓢᓘᓞᒉᓌᓊᓗᒉᓌᓑᓊᓗᓐᓎᒉᒹᒪᒵᒐᓜᒉᓟᓘᓒᓌᓎᒗ");
		this.DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// ErrorProvider
		// 
		this.ErrorProvider.ContainerControl = this;
		// 
		// RateComboBox
		// 
		this.RateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.RateComboBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.RateComboBox.ForeColor = System.Drawing.Color.DarkBlue;
		this.RateComboBox.Items.AddRange(new object[] {
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓜᓝᒉᒖᒚᒙ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒢ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒡ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒠ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒟ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒞ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒝ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒜ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒛ"),
			StringDecoder.DecodeText("ᒼᓕᓘᓠᓎᓛᒉᒖᒚ"),
			StringDecoder.DecodeText("ᒷᓘᓛᓖᓊᓕ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒚ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒛ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒜ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒝ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒞ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒟ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒠ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒡ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓛᒉᒔᒢ"),
			StringDecoder.DecodeText("ᒯᓊᓜᓝᓎᓜᓝᒉᒔᒚᒙ")});
		this.RateComboBox.Location = new System.Drawing.Point(232, 208);
		this.RateComboBox.Name = StringDecoder.DecodeText("ᓌᓘᓖᓋᓘᒫᓘᓡᒼᓙᓎᓎᓍ");
		this.RateComboBox.Size = new System.Drawing.Size(216, 23);
		this.RateComboBox.TabIndex = 8;
		this.RateComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnComboKeyPress);
		// 
		// RateLabel
		// 
		this.RateLabel.BackColor = System.Drawing.Color.Transparent;
		this.RateLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.RateLabel.ForeColor = System.Drawing.Color.DarkBlue;
		this.RateLabel.Location = new System.Drawing.Point(24, 208);
		this.RateLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓙᓎᓎᓍ");
		this.RateLabel.Size = new System.Drawing.Size(200, 24);
		this.RateLabel.TabIndex = 7;
		this.RateLabel.Text = StringDecoder.DecodeText("ᒼᓙᓎᓊᓔᓒᓗᓐᒉᒼᓙᓎᓎᓍᒉᒣ");
		this.RateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// VoiceSettingsForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
		this.ClientSize = new System.Drawing.Size(552, 302);
		this.Controls.Add(this.RateComboBox);
		this.Controls.Add(this.RateLabel);
		this.Controls.Add(this.DescriptionLabel);
		this.Controls.Add(this.HeaderPanel);
		this.Controls.Add(this.HelpLink);
		this.Controls.Add(this.NameTextBox);
		this.Controls.Add(this.NameLabel);
		this.Controls.Add(this.TestButton);
		this.Controls.Add(this.VoiceComboBox);
		this.Controls.Add(this.OkButton);
		this.Controls.Add(this.CancelButton);
		this.Controls.Add(this.VoiceLabel);
		this.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.ForeColor = System.Drawing.Color.DarkBlue;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒽᒽᒼᒿᓘᓒᓌᓎ");
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉ㑼ᒉᒹᒪᒵᒉᒷᓊᓖᓎᒉᓊᓗᓍᒉᒿᓘᓒᓌᓎ");
		this.HeaderPanel.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

	internal void AttachVoice(SpVoice speechVoice)
	{
		voice = speechVoice;
		LoadName();
		voiceSelector = new VoiceRegistryStore();
		voiceSelector.LoadVoiceList(ref VoiceComboBox);
		voiceSelector.RestoreSelections(ref VoiceComboBox, ref RateComboBox);
		SyncRateToVoice(null, null);
	}

	internal void LoadName()
	{
		NameTextBox.Text = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ"), 0);

		if (NameTextBox.Text == "") NameTextBox.Text = StringDecoder.DecodeText("ᒹᒪᒵ");
	}

	internal void SaveName()
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ"), NameTextBox.Text);
	}

	internal void ValidateName(object sender, System.ComponentModel.CancelEventArgs e)
	{
		if (NameTextBox.Text == "")
		{
			e.Cancel = true;
			ErrorProvider.SetError(NameTextBox, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒷᓊᓖᓎᒗ"));
		}
		else
		{
			ErrorProvider.SetError(NameTextBox, "");
		}
	}

	internal void OnCancelClick(object sender, System.EventArgs e)
	{
		SaveName();
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒽᒽᒼᒿᓘᓒᓌᓎ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
		AppLifecycle.NotifyDialogFinished();
		Dispose();
	}

	internal void OnOkClick(object sender, System.EventArgs e)
	{
		SaveName();
		voiceSelector.SaveSelections(ref VoiceComboBox, ref RateComboBox);
		int selectedIndex = VoiceComboBox.SelectedIndex;
		if (!voiceSelector.IsValidVoiceIndex(selectedIndex))
		{
			MessageBox.Show(StringDecoder.DecodeText("ᑲᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒿᓘᓒᓌᓎᒉᓏᓘᓛᒉᒹᒪᒵᒉᓝᓘᒉᓞᓜᓎᒗᒉᒉᒉ"), StringDecoder.DecodeText("ᒹᒪᒵᒐᓜᒉᒿᓘᓒᓌᓎ"));
			return;
		}
		selectedIndex = RateComboBox.SelectedIndex;
		if (!voiceSelector.IsWithinOutputLimit(selectedIndex))
		{
			MessageBox.Show(StringDecoder.DecodeText("ᑲᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒼᓙᓎᓊᓔᓒᓗᓐᒉᒼᓙᓎᓎᓍᒉᓏᓘᓛᒉᒹᒪᒵᒉᓝᓘᒉᓞᓜᓎᒗᒉᒉᒉ"), StringDecoder.DecodeText("ᒼᓙᓎᓊᓔᓒᓗᓐᒉᒼᓙᓎᓎᓍ"));
			return;
		}
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒽᒽᒼᒿᓘᓒᓌᓎ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
		AppLifecycle.NotifyDialogFinished();
		Dispose();
	}

	internal void OnTestClick(object sender, System.EventArgs e)
	{
		if (voice != null)
		{
			voiceSelector.SaveVoiceSelection(ref VoiceComboBox, ref RateComboBox);
			string phrase = VoiceComboBox.SelectedItem.ToString();
			// The test speaks through a voice of its own set to the chosen one, on the output the
			// assistant's voice uses; the assistant's voice is left as it is.
			SpVoice testVoice = new SpVoiceClass();
			testVoice.AudioOutput = voice.AudioOutput;
			ISpeechObjectTokens voices = testVoice.GetVoices("", "");
			for (int i = 0; i < voices.Count; i++)
			{
				if (voices.Item(i).GetDescription(0) == phrase) testVoice.Voice = voices.Item(i);
			}
			if (phrase != "")
			{
				if (BRALERIX.FormMainBRALERIX.IsRecognizerReady)
				{
					phrase = StringDecoder.DecodeText("ᒋᒧᒱᓎᓕᓕᓘᒗᒉᒉᒽᓑᓒᓜᒉᓒᓜᒉ") + phrase;
				}
				else
				{
					phrase = StringDecoder.DecodeText("ᒋᒧᒱᓎᓕᓕᓘᒕᒉᓝᓑᓒᓜᒉᓒᓜᒉ") + phrase;
				}
				testVoice.Speak(string.Concat(StringDecoder.DecodeText("ᒥᓛᓊᓝᓎᒉᓜᓙᓎᓎᓍᒦᒋ"), RateComboBox.SelectedIndex - 10, phrase, StringDecoder.DecodeText("ᒗᒥᒘᓛᓊᓝᓎᒧ")), SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
			}
			voiceSelector.SaveSelectedVoice();
		}
	}

	internal void OnComboKeyPress(object sender, KeyPressEventArgs e)
	{
		ComboBox comboBox = (ComboBox)sender;
		comboBox.DroppedDown = true;
		if (char.IsControl(e.KeyChar)) return;

		string typed = comboBox.Text.Substring(0, comboBox.SelectionStart) + e.KeyChar;
		int index = comboBox.FindStringExact(typed);
		if (index == -1) index = comboBox.FindString(typed);
		if (index == -1)
		{
			e.Handled = true;
			return;
		}
		comboBox.SelectedIndex = index;
		comboBox.SelectionStart = typed.Length;
		comboBox.SelectionLength = comboBox.Text.Length - comboBox.SelectionStart;
		e.Handled = true;
	}

	internal void SyncRateToVoice(object sender, System.EventArgs e)
	{
		if (VoiceComboBox.SelectedItem != null)
		{
			VoiceComboBox.Text = VoiceComboBox.SelectedItem.ToString();
			VoiceComboBox.DroppedDown = false;
			int rateIndex = 10;
			string voiceName = VoiceComboBox.Text.Trim().ToUpper();
			if (voiceName.Length > 14) voiceName = voiceName.Substring(0, 14).Trim();

			if (voiceName == StringDecoder.DecodeText("ᒿᓀᒉᒴᒪᒽᒮ")) rateIndex = 11;
			else if (voiceName == StringDecoder.DecodeText("ᒵᒱᒉᒶᒲᒬᒱᒪᒮᒵ")) rateIndex = 12;
			else if (voiceName == StringDecoder.DecodeText("ᒵᒱᒉᒶᒲᒬᒱᒮᒵᒵᒮ")) rateIndex = 12;
			else if (voiceName == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒪᒷᒷᒪ")) rateIndex = 9;
			else if (voiceName == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒶᒪᒻᓂ")) rateIndex = 10;
			else if (voiceName == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒶᒲᒴᒮ")) rateIndex = 10;
			else if (voiceName == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒼᒪᒶ")) rateIndex = 11;

			RateComboBox.SelectedIndex = rateIndex;
		}
	}

	internal void OnHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒷᓊᓖᓎᓜ"));
	}
}	// End of Form VoiceSettingsForm
