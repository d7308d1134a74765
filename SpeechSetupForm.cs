using System;
using System.Drawing;
using System.Windows.Forms;
using ErrorTrapper;
using System.Runtime.InteropServices;
using System.Web;
using System.Timers;
using System.Web.Services;
using System.ComponentModel;
using System.Runtime.Remoting;
using Microsoft.Win32;

using SpeechLib;
using ValraVex;
using FenreNia;
using NCTAudioFile3Lib;
using AxValtaVio;


/*==============================================================================
  class "SpeechSetupForm" : Voice Setup Dialog
  Defined Members :
	  SpeechSetupForm()
	  BindSpeechEngines(ref SpInprocRecognizerClass, ref SpVoice, ref SpeechDeviceManager)
	  RefreshRecognizers(object, EventArgs)
	  RefreshVoices(object, EventArgs)
	  LoadSpeechLists()
	  PersistSpeechSettings()
	  OnConfirmClick(object, EventArgs)
	  OnCancelClick(object, EventArgs)
	  HandleComboKeyPress(object, KeyPressEventArgs)
	  OnRecognizerSelectionCommitted(object, EventArgs)
	  OnVoiceSelectionCommitted(object, EventArgs)
	  OnHelpLinkClicked(object, LinkLabelLinkClickedEventArgs)
	  InitializeComponent()
	  Dispose(bool)
==============================================================================*/
[ComVisibleAttribute(false)]
internal class SpeechSetupForm : System.Windows.Forms.Form
{
	#region // common variable
	internal System.Windows.Forms.PictureBox RecognizerIcon, VoiceIcon;
	internal System.Windows.Forms.Button ConfirmButton;
	internal new System.Windows.Forms.Button CancelButton;
	internal System.Windows.Forms.ComboBox RecognizerCombo, VoiceCombo;
	internal System.Windows.Forms.Label    RecognizerLabel, DescriptionLabel, VoiceLabel;
	internal System.Windows.Forms.LinkLabel HelpLinkLabel;
	internal SpeechLib.SpInprocRecognizerClass Recognizer = null;		// speech recognizer
	internal SpeechLib.SpVoice Voice = null;							// Text To Speech object
	internal SpeechDeviceManager    DeviceList = null;					// speech device manager
	internal   System.Windows.Forms.Panel HeaderPanel;
	internal   System.Windows.Forms.Label HeaderLabel;
	internal     System.ComponentModel.Container Components = null;	// Required designer variable.
	#endregion

	// -------------------------------------------------------------------------
	//  method "SpeechSetupForm()" : Constructor. Common Initialization.
	// -------------------------------------------------------------------------
	internal SpeechSetupForm()
	{
		InitializeComponent();
		
		this.Icon            = AppResources.akw;
		this.BackgroundImage = AppResources.akz;
		// The form is shown and painted here, before any speech engine is bound, so the window is
		// visible while the lists are still empty.
		this.Show();
		this.Update();
		this.BringToFront();
		AppLifecycle.NotifyDialogOpened();
	}

	// -------------------------------------------------------------------------
	//  method "Dispose" : Override. Clean-up.
	// -------------------------------------------------------------------------
	protected override void Dispose(bool disposing)
	{
		// Components is never assigned in InitializeComponent, so the null check is needed.
		if (disposing == true)
		{
			if (Components != null)  Components.Dispose();
		}
		base.Dispose(disposing);
	}

	// -------------------------------------------------------------------------
	//  method "InitializeComponent" : Designer layout.
	// -------------------------------------------------------------------------
	internal void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SpeechSetupForm));
		this.RecognizerLabel = new System.Windows.Forms.Label();
		this.DescriptionLabel = new System.Windows.Forms.Label();
		this.VoiceLabel = new System.Windows.Forms.Label();
		this.ConfirmButton = new System.Windows.Forms.Button();
		this.CancelButton = new System.Windows.Forms.Button();
		this.RecognizerCombo = new System.Windows.Forms.ComboBox();
		this.VoiceCombo = new System.Windows.Forms.ComboBox();
		this.HelpLinkLabel = new System.Windows.Forms.LinkLabel();
		this.RecognizerIcon = new System.Windows.Forms.PictureBox();
		this.VoiceIcon = new System.Windows.Forms.PictureBox();
		this.HeaderPanel = new System.Windows.Forms.Panel();
		this.HeaderLabel = new System.Windows.Forms.Label();
		this.HeaderPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// RecognizerLabel
		// 
		this.RecognizerLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
		this.RecognizerLabel.BackColor = System.Drawing.Color.Transparent;
		this.RecognizerLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.RecognizerLabel.Location = new System.Drawing.Point(24, 128);
		this.RecognizerLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒵᓘᓌᓊᓕᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝ");
		this.RecognizerLabel.Size = new System.Drawing.Size(256, 24);
		this.RecognizerLabel.TabIndex = 3;
		this.RecognizerLabel.Text = StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒉᒪᓞᓍᓒᓘᒉᒲᓗᓙᓞᓝᒉᒑᓎᒗᓐᒗᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒒᒣ");
		this.RecognizerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// DescriptionLabel
		// 
		this.DescriptionLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
		this.DescriptionLabel.BackColor = System.Drawing.Color.Transparent;
		this.DescriptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.DescriptionLabel.Location = new System.Drawing.Point(48, 56);
		this.DescriptionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
		this.DescriptionLabel.Size = new System.Drawing.Size(496, 40);
		this.DescriptionLabel.TabIndex = 2;
		this.DescriptionLabel.Text = StringDecoder.DecodeText("ᓂᓘᓞᒉᓌᓊᓗᒉᓞᓜᓎᒉᒹᒪᒵᒉᓠᓑᓎᓗᒉᓢᓘᓞᒉᓊᓛᓎᒉᓊᓝᒉᓢᓘᓞᓛᒉᒹᒬᒕᒉᓋᓢᒉᓌᓕᓒᓌᓔᓒᓗᓐᒉᓠᓒᓝᓑᒉᓢᓘᓞᓛᒉᓖᓘᓞᓜᓎᒉᓘᓛᒉᓋᓢᒉᓜᓙᓎᓊᓔᓒᓗᓐᒉᓒᓗᓝᓘᒉᓢᓘᓞᓛᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒗᒉᒉᒹᒪᒵᒉᓠᓒᓕᓕᒉᓛᓎᓜᓙᓘᓗᓍᒉᓝᓑᓛᓘᓞᓐᓑᒉᓢᓘᓞᓛᒉᓕᓘᓌᓊᓕᒉᒹᒬᒉᓜᓙᓎᓊᓔᓎᓛᓜᒗᒉᒉᒽᓑᓎᓜᓎᒉᓕᓘᓌᓊᓕᒉᓊᓞᓍᓒᓘᒉᓜᓎᓝᓝᓒᓗᓐᓜᒉᓑᓊᓟᓎᒉᓗᓘᒉᓒᓖᓙᓊᓌᓝᒉᓠᓑᓎᓗᒉᓌᓊᓕᓕᓒᓗᓐᒉᒹᒪᒵᒉᓏᓛᓘᓖᒉᓊᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒗ");
		this.DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// VoiceLabel
		// 
		this.VoiceLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
		this.VoiceLabel.BackColor = System.Drawing.Color.Transparent;
		this.VoiceLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.VoiceLabel.Location = new System.Drawing.Point(32, 176);
		this.VoiceLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒵᓘᓌᓊᓕᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝ");
		this.VoiceLabel.Size = new System.Drawing.Size(248, 24);
		this.VoiceLabel.TabIndex = 5;
		this.VoiceLabel.Text = StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒉᒪᓞᓍᓒᓘᒉᒸᓞᓝᓙᓞᓝᒉᒑᓎᒗᓐᒗᒉᓜᓙᓎᓊᓔᓎᓛᓜᒒᒣ");
		this.VoiceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// ConfirmButton
		// 
		this.ConfirmButton.AccessibleName = StringDecoder.DecodeText("ᒫᓊᓌᓔᒉᒫᓞᓝᓝᓘᓗ");
		this.ConfirmButton.BackColor = System.Drawing.Color.Transparent;
		this.ConfirmButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.ConfirmButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ConfirmButton.Location = new System.Drawing.Point(328, 264);
		this.ConfirmButton.Name = StringDecoder.DecodeText("ᒫᓊᓌᓔᒫᓝᓗ");
		this.ConfirmButton.Size = new System.Drawing.Size(88, 24);
		this.ConfirmButton.TabIndex = 8;
		this.ConfirmButton.Text = StringDecoder.DecodeText("ᒥᒉᒫᓊᓌᓔᒉ");
		this.ConfirmButton.Click += new System.EventHandler(this.OnConfirmClick);
		// 
		// CancelButton
		// 
		this.CancelButton.AccessibleName = StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᒫᓞᓝᓝᓘᓗ");
		this.CancelButton.BackColor = System.Drawing.Color.Transparent;
		this.CancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.CancelButton.Location = new System.Drawing.Point(448, 264);
		this.CancelButton.Name = StringDecoder.DecodeText("ᒷᓎᓡᓝᒫᓝᓗ");
		this.CancelButton.Size = new System.Drawing.Size(88, 24);
		this.CancelButton.TabIndex = 9;
		this.CancelButton.Text = StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᒧ");
		this.CancelButton.Click += new System.EventHandler(this.OnCancelClick);
		// 
		// RecognizerCombo
		// 
		this.RecognizerCombo.AccessibleDescription = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓜᓎᓕᓎᓌᓝᒉᓝᓑᓎᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᓢᓘᓞᒉᓠᓒᓜᓑᒉᓝᓘᒉᓞᓜᓎᒉᓠᓒᓝᓑᒉᒹᒪᒵᒗ");
		this.RecognizerCombo.AccessibleName = StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒉᒪᓞᓍᓒᓘᒉᒲᓗᓙᓞᓝ");
		this.RecognizerCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.RecognizerCombo.ForeColor = System.Drawing.Color.DarkBlue;
		this.RecognizerCombo.Location = new System.Drawing.Point(296, 128);
		this.RecognizerCombo.Name = StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝᒬᓖᒫ");
		this.RecognizerCombo.Size = new System.Drawing.Size(216, 23);
		this.RecognizerCombo.TabIndex = 4;
		this.RecognizerCombo.DropDown += new System.EventHandler(this.RefreshRecognizers);
		this.RecognizerCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleComboKeyPress);
		this.RecognizerCombo.SelectionChangeCommitted += new System.EventHandler(this.OnRecognizerSelectionCommitted);
		// 
		// VoiceCombo
		// 
		this.VoiceCombo.AccessibleDescription = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓜᓎᓕᓎᓌᓝᒉᓝᓑᓎᒉᓜᓙᓎᓊᓔᓎᓛᓜᒉᓢᓘᓞᒉᓠᓒᓜᓑᒉᓝᓘᒉᓞᓜᓎᒉᓠᓒᓝᓑᒉᒹᒪᒵᒗ");
		this.VoiceCombo.AccessibleName = StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒉᒪᓞᓍᓒᓘᒉᒸᓞᓝᓙᓞᓝ");
		this.VoiceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.VoiceCombo.ForeColor = System.Drawing.Color.DarkBlue;
		this.VoiceCombo.Location = new System.Drawing.Point(296, 176);
		this.VoiceCombo.Name = StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝᒬᓖᒫ");
		this.VoiceCombo.Size = new System.Drawing.Size(216, 23);
		this.VoiceCombo.TabIndex = 6;
		this.VoiceCombo.DropDown += new System.EventHandler(this.RefreshVoices);
		this.VoiceCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleComboKeyPress);
		this.VoiceCombo.SelectionChangeCommitted += new System.EventHandler(this.OnVoiceSelectionCommitted);
		// 
		// HelpLinkLabel
		// 
		this.HelpLinkLabel.AccessibleName = StringDecoder.DecodeText("ᒱᓎᓕᓙᒉᒵᓒᓗᓔ");
		this.HelpLinkLabel.BackColor = System.Drawing.Color.Transparent;
		this.HelpLinkLabel.Location = new System.Drawing.Point(136, 248);
		this.HelpLinkLabel.Name = StringDecoder.DecodeText("ᓕᓒᓗᓔᒵᓊᓋᓎᓕᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒱᓎᓕᓙ");
		this.HelpLinkLabel.Size = new System.Drawing.Size(40, 16);
		this.HelpLinkLabel.TabIndex = 7;
		this.HelpLinkLabel.TabStop = true;
		this.HelpLinkLabel.Text = StringDecoder.DecodeText("ᒱᓎᓕᓙ");
		this.HelpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHelpLinkClicked);
		// 
		// RecognizerIcon
		// 
		this.RecognizerIcon.BackColor = System.Drawing.Color.Transparent;
		this.RecognizerIcon.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒶᓒᓌᒹᓒᓌᒗᒲᓖᓊᓐᓎ"))));
		this.RecognizerIcon.Location = new System.Drawing.Point(32, 128);
		this.RecognizerIcon.Name = StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒶᓒᓌᒹᓒᓌ");
		this.RecognizerIcon.Size = new System.Drawing.Size(20, 20);
		this.RecognizerIcon.TabIndex = 0;
		this.RecognizerIcon.TabStop = false;
		// 
		// VoiceIcon
		// 
		this.VoiceIcon.BackColor = System.Drawing.Color.Transparent;
		this.VoiceIcon.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒼᓙᓔᓛᒹᓒᓌᒗᒲᓖᓊᓐᓎ"))));
		this.VoiceIcon.Location = new System.Drawing.Point(40, 176);
		this.VoiceIcon.Name = StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒼᓙᓔᓛᒹᓒᓌ");
		this.VoiceIcon.Size = new System.Drawing.Size(20, 20);
		this.VoiceIcon.TabIndex = 0;
		this.VoiceIcon.TabStop = false;
		// 
		// HeaderPanel
		// 
		this.HeaderPanel.BackColor = System.Drawing.Color.White;
		this.HeaderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.HeaderPanel.Controls.Add(this.HeaderLabel);
		this.HeaderPanel.Location = new System.Drawing.Point(-1, 0);
		this.HeaderPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒽᓒᓝᓕᓎᒫᓊᓛ");
		this.HeaderPanel.Size = new System.Drawing.Size(554, 40);
		this.HeaderPanel.TabIndex = 0;
		// 
		// HeaderLabel
		// 
		this.HeaderLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
		this.HeaderLabel.BackColor = System.Drawing.Color.Transparent;
		this.HeaderLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.HeaderLabel.ForeColor = System.Drawing.Color.Black;
		this.HeaderLabel.Location = new System.Drawing.Point(8, 8);
		this.HeaderLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
		this.HeaderLabel.Size = new System.Drawing.Size(536, 24);
		this.HeaderLabel.TabIndex = 1;
		this.HeaderLabel.Text = StringDecoder.DecodeText("ᒼᓎᓕᓎᓌᓝᒉᒵᓘᓌᓊᓕᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒕᒉᓝᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒷᓎᓡᓝᒗ");
		this.HeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// SpeechSetupForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
		this.BackColor = System.Drawing.Color.FromArgb(((byte)(220)), ((byte)(226)), ((byte)(230)));
		this.ClientSize = new System.Drawing.Size(552, 302);
		this.Controls.Add(this.HeaderPanel);
		this.Controls.Add(this.VoiceIcon);
		this.Controls.Add(this.RecognizerIcon);
		this.Controls.Add(this.HelpLinkLabel);
		this.Controls.Add(this.VoiceCombo);
		this.Controls.Add(this.RecognizerCombo);
		this.Controls.Add(this.CancelButton);
		this.Controls.Add(this.ConfirmButton);
		this.Controls.Add(this.VoiceLabel);
		this.Controls.Add(this.DescriptionLabel);
		this.Controls.Add(this.RecognizerLabel);
		this.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.ForeColor = System.Drawing.Color.DarkBlue;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ");
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉ㑼ᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜ");
		this.HeaderPanel.ResumeLayout(false);
		this.ResumeLayout(false);

	}

	// -------------------------------------------------------------------------
	//  method "BindSpeechEngines" : Binds the speech engines and fills the lists.
	// -------------------------------------------------------------------------
	internal void BindSpeechEngines(ref SpeechLib.SpInprocRecognizerClass eg, ref SpeechLib.SpVoice ex, ref SpeechDeviceManager et)
	{

		// The fields must be set before the populate calls and LoadSpeechLists, because those read
		// Recognizer, Voice, DeviceList and the combos through the fields.
		this.Recognizer = eg;
		this.Voice = ex;
		this.DeviceList = et;
	
		// The lists are filled first so that LoadSpeechLists can then pick an entry from them.
		DeviceList.PopulateTtsOutputs(ex, ref VoiceCombo);
		DeviceList.PopulateSreInputs(eg, ref RecognizerCombo);
	
		this.LoadSpeechLists();
	}

	// -------------------------------------------------------------------------
	//  method "RefreshRecognizers" : Refreshes the recognizer input list.
	// -------------------------------------------------------------------------
	internal void RefreshRecognizers(object eg, System.EventArgs ex)
	{
		// Repopulating replaces the items, so the current text is kept and put back. That way
		// opening the list does not lose the choice. If the text no longer matches any item,
		// nothing is selected.
		string et = RecognizerCombo.Text;
		DeviceList.PopulateSreInputs(Recognizer, ref RecognizerCombo);
		RecognizerCombo.Text = et;
	}

	// -------------------------------------------------------------------------
	//  method "RefreshVoices" : Refreshes the voice output list.
	// -------------------------------------------------------------------------
	internal void RefreshVoices(object eg, System.EventArgs ex)
	{
		string et = VoiceCombo.Text;
		DeviceList.PopulateTtsOutputs(Voice, ref VoiceCombo);
		VoiceCombo.Text = et;
	}

	// -------------------------------------------------------------------------
	//  method "LoadSpeechLists" : TALK-SYSTEM:初期化.
	// -------------------------------------------------------------------------
	internal void LoadSpeechLists()
	{
		SpeechLib.SpVoice ed = null;
		// One null variable fills all three unused voice slots. Because they are passed by ref,
		// every slot aliases the same variable.
		DeviceList.FillSpeechChannels(ref this.Voice, ref ed, ref ed, ref ed, ref this.VoiceCombo, false, true);
		// These are the same calls as in PersistSpeechSettings, with the two boolean flags the
		// other way round.
		DeviceList.FillSpeechRecognitionRecognizer(ref this.Recognizer, ref this.RecognizerCombo, false, true);
	}

	// -------------------------------------------------------------------------
	//  method "PersistSpeechSettings" : Stores the selected devices.
	// -------------------------------------------------------------------------
	internal void PersistSpeechSettings()
	{
		SpeechLib.SpVoice ed = null;
		DeviceList.FillSpeechChannels(ref Voice, ref ed, ref ed, ref ed, ref VoiceCombo, true, false);
		DeviceList.FillSpeechRecognitionRecognizer(ref Recognizer, ref RecognizerCombo, true, false);
	}

	// -------------------------------------------------------------------------
	//  method "OnConfirmClick" : Confirm button handler.
	// -------------------------------------------------------------------------
	internal void OnConfirmClick(object eg, System.EventArgs ex)
	{

		// Cancel also saves the current selection. The two buttons differ only in the value
		// recorded and the lifecycle step that follows.
		PersistSpeechSettings();

		// This must run before base.Dispose, because the form and its combos are gone afterwards.
		AppResources.WriteSetting( StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
		AppLifecycle.NotifyDialogCancelled();
		// Dispose closes the form, so no member of this form may be used after this line.
		base.Dispose();
	}

	// -------------------------------------------------------------------------
	//  method "OnCancelClick" : Cancel button handler.
	// -------------------------------------------------------------------------
	internal void OnCancelClick(object eg, System.EventArgs ex)
	{
		PersistSpeechSettings();

		AppResources.WriteSetting( StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
		AppLifecycle.NotifyDialogFinished();
		// As with confirm, disposing must come last.
		base.Dispose();
	}

	// -------------------------------------------------------------------------
	//  method "HandleComboKeyPress" : TALK-SYSTEM:キー・プレス.
	// -------------------------------------------------------------------------
	internal void HandleComboKeyPress(object eg, System.Windows.Forms.KeyPressEventArgs ex)
	{
		// This handler is shared by both combos, so the sender is the combo to work on.
		System.Windows.Forms.ComboBox et = (System.Windows.Forms.ComboBox)eg;
		((System.Windows.Forms.ComboBox)eg).DroppedDown = true;
		// Control keys such as Backspace or Enter get the default handling, but the list has
		// already been dropped open.
		if (Char.IsControl(ex.KeyChar)) return;
		// The search prefix is the text before the caret plus the typed key. For example, text
		// "Speakers" with the caret at 2 and key 'e' gives "Spe".
		string eb = et.Text.Substring( 0, et.SelectionStart) + ex.KeyChar;
		int    ec = et.FindStringExact(eb);
		// An exact match is tried first, then the first item that starts with the prefix.
		if( ec == -1)  ec = et.FindString(eb);
		// A key that matches no item is swallowed, so the selection never leaves the list.
		if( ec == -1)  { ex.Handled = true; return; }
        et.SelectedIndex = ec;
		// The rest of the matched item is left selected, so the next key extends the prefix
		// instead of replacing the text.
		et.SelectionStart = eb.Length;
		et.SelectionLength = et.Text.Length - et.SelectionStart;
		// The key is marked handled so the combo's own lookup does not override the match chosen
		// here.
		ex.Handled = true;
		return;
	}

	// -------------------------------------------------------------------------
	//  method "OnRecognizerSelectionCommitted" : Recognizer selection committed.
	// -------------------------------------------------------------------------
	internal void OnRecognizerSelectionCommitted(object eg, System.EventArgs ex)
	{
		// The committed item is copied into Text so that RefreshRecognizers restores it after
		// repopulating. A null selection leaves the text unchanged.
		if(RecognizerCombo.SelectedItem != null) RecognizerCombo.Text = RecognizerCombo.SelectedItem.ToString();
		return;
	}

	// -------------------------------------------------------------------------
	//  method "OnVoiceSelectionCommitted" : Voice selection committed.
	// -------------------------------------------------------------------------
	internal void OnVoiceSelectionCommitted(object eg, System.EventArgs ex)
	{
		// This mirrors the recognizer handler, so RefreshVoices keeps the committed voice.
		if(VoiceCombo.SelectedItem != null) VoiceCombo.Text = VoiceCombo.SelectedItem.ToString();
		return;
	}

	// -------------------------------------------------------------------------
	//  method "OnHelpLinkClicked" : Help link.
	// -------------------------------------------------------------------------
	internal void OnHelpLinkClicked(object eg, System.Windows.Forms.LinkLabelLinkClickedEventArgs ex)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᓈᒪᓞᓍᓒᓘᓈᒭᓎᓟᓒᓌᓎᓜ"));
	}
}
