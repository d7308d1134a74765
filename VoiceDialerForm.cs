/*
 * A Windows Forms dialog for creating or choosing a local speech profile. The constructor builds
 * and shows the form, and the caller must then call AttachSpeechServices to supply the recognizer,
 * the voice, a SpeechDeviceManager and a SpeechRecognitionSettings, which fills the profile combo
 * box. Each half of the form holds two overlapping sets of controls, and the Show* methods swap
 * them. The create path (AutoDetectProfile or OnSaveEntryClick, then AddContact) and the Dial path
 * both end in RegisterNumber. When RegisterNumber succeeds, it writes the auto-start setting,
 * notifies AppLifecycle and disposes the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BRALERIX;
using SpeechLib;

/// <summary>
/// Keeps this form hidden from COM even if the assembly as a whole is exposed to COM.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal class VoiceDialerForm : System.Windows.Forms.Form
{
    #region VARIABLES

    /// <summary>
    /// Controls form two columns. On the left, AutoDetectButton and LeftCaptionLabel share their
    /// area with the hidden new-entry controls. On the right, ShowContactsButton and
    /// RightCaptionLabel share theirs with ContactComboBox, DialButton and ConfirmSelectionButton.
    /// </summary>
    internal System.Windows.Forms.Label TitleLabel;
    internal System.Windows.Forms.TextBox NewEntryTextBox;
    internal System.Windows.Forms.Label PromptLabel;
    internal System.Windows.Forms.Button SaveEntryButton;
    internal System.Windows.Forms.Label HintLabel;
    internal System.Windows.Forms.Label StatusLabel;
    /// <summary>
    /// Stays hidden, disabled and unselectable; its only use here is being passed by ref to
    /// LoadProfiles.
    /// </summary>
    internal ListBox ResultsListBox;
    internal System.Windows.Forms.Button ExitButton;
    internal System.Windows.Forms.Label HeaderLabel;
    internal System.Windows.Forms.Panel HeaderPanel;
    internal System.Windows.Forms.Button CancelEntryButton;
    internal System.Windows.Forms.Label RightCaptionLabel;
    internal System.Windows.Forms.Label LeftCaptionLabel;
    internal System.Windows.Forms.Button AutoDetectButton;
    internal System.Windows.Forms.Button ShowContactsButton;
    internal System.Windows.Forms.Button CloseButton;
    internal System.Windows.Forms.Button DialButton;
    internal System.Windows.Forms.Button ConfirmSelectionButton;
    /// <summary>
    /// The selected item's text is the profile name that the Dial and Confirm handlers act on.
    /// </summary>
    internal System.Windows.Forms.ComboBox ContactComboBox;

    /// <summary>
    /// These four service references stay null until AttachSpeechServices assigns them, and the
    /// handlers use them without null checks, so that call must come before any button is used.
    /// </summary>
    internal SpeechLib.SpInprocRecognizerClass SpeechRecognizer = null;
    internal SpeechDeviceManager PhoneHelper = null;
    internal SpeechRecognitionSettings ProfileManager = null;
    internal SpeechLib.SpVoice Voice = null;

    internal Form HiddenForm = new Form();
    /// <summary>
    /// Holds the list returned by LoadProfiles, which is then handed to
    /// GetActiveSpeechProfileFromRegistry.
    /// </summary>
    internal ArrayList ProfileList = new ArrayList();
    /// <summary>
    /// Nothing here assigns this container, so Dispose skips it while it is null.
    /// </summary>
    internal System.ComponentModel.Container Components = null;
    #endregion


    #region METHODS

    #region Constructors and Destructors
    /// <summary>
    /// The form shows itself, so the creator does not need to call Show; AttachSpeechServices must
    /// still follow.
    /// </summary>
    internal VoiceDialerForm()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponents();

        // Icon and background are set before Show so that the first paint already uses them.
        this.Icon = AppResources.akw;
        this.BackgroundImage = AppResources.akz;
        // Introduce the Form
        //
        this.Show();
        // Update paints pending invalid regions at once, so the window is drawn before
        // BringToFront and the lifecycle notification run.
        this.Update();
        this.BringToFront();
        // Pairs with NotifyDialogCancelled or NotifyDialogFinished, which are called on the close,
        // exit, confirm and successful-training paths.
        AppLifecycle.NotifyDialogOpened();
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Managed components are released only on an explicit Dispose, not from the finalizer path
        // where disposing is false.
        if (disposing)
        {
            if (Components != null) 
            {
                Components.Dispose();
            }
        }
        // The base Form releases the child controls and the window handle.
        base.Dispose(disposing);
    }
    #endregion Constructors and Destructors

    #region Object Creation
    /// <summary>
    /// Builds every control, sets its start visibility and wires its handler. Layout is suspended
    /// during the build so property changes do not trigger repeated layout passes.
    /// </summary>
    internal void InitializeComponents()
    {
        this.TitleLabel = new System.Windows.Forms.Label();
        this.CloseButton = new System.Windows.Forms.Button();
        this.ExitButton = new System.Windows.Forms.Button();
        this.NewEntryTextBox = new System.Windows.Forms.TextBox();
        this.PromptLabel = new System.Windows.Forms.Label();
        this.SaveEntryButton = new System.Windows.Forms.Button();
        this.CancelEntryButton = new System.Windows.Forms.Button();
        this.HintLabel = new System.Windows.Forms.Label();
        this.StatusLabel = new System.Windows.Forms.Label();
        this.ContactComboBox = new System.Windows.Forms.ComboBox();
        this.DialButton = new System.Windows.Forms.Button();
        this.ResultsListBox = new System.Windows.Forms.ListBox();
        this.HeaderPanel = new System.Windows.Forms.Panel();
        this.HeaderLabel = new System.Windows.Forms.Label();
        this.RightCaptionLabel = new System.Windows.Forms.Label();
        this.LeftCaptionLabel = new System.Windows.Forms.Label();
        this.AutoDetectButton = new System.Windows.Forms.Button();
        this.ShowContactsButton = new System.Windows.Forms.Button();
        this.ConfirmSelectionButton = new System.Windows.Forms.Button();
        // The panel is suspended too, because HeaderLabel is added to it before its own properties
        // are set.
        this.HeaderPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // TitleLabel
        // 
        this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
        // Every font in this method is built from this same decoded family name; only size and
        // style differ.
        this.TitleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.TitleLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.TitleLabel.Location = new System.Drawing.Point(76, 52);
        this.TitleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
        this.TitleLabel.Size = new System.Drawing.Size(412, 56);
        this.TitleLabel.TabIndex = 2;
        this.TitleLabel.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᓞᓜᓎᓜᒉᓊᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎᒉᓝᓘᒉᓞᓗᓍᓎᓛᓜᓝᓊᓗᓍᒉᓢᓘᓞᒉᓋᓎᓝᓝᓎᓛᒉᓘᓟᓎᓛᒉᓊᒉᒹᒬᒖᓋᓊᓜᓎᓍᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒗᒉᒉᒫᓎᓏᓘᓛᓎᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓊᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎᒕᒉᓑᓊᓟᓎᒉᓊᒉᓌᓘᓖᓙᓞᓝᓎᓛᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᓛᓎᓊᓍᓢᒉᓊᓗᓍᒉᓝᓑᓎᒉᒹᒬᒉᓜᓙᓎᓊᓔᓎᓛᓜᒉᓝᓞᓛᓗᓎᓍᒉᓘᓗᒗ");
        this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // CloseButton
        // 
        this.CloseButton.BackColor = System.Drawing.Color.Transparent;
        this.CloseButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.CloseButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.CloseButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.CloseButton.Location = new System.Drawing.Point(328, 264);
        this.CloseButton.Name = StringDecoder.DecodeText("ᒫᓊᓌᓔᒫᓝᓗ");
        this.CloseButton.Size = new System.Drawing.Size(88, 24);
        this.CloseButton.TabIndex = 30;
        this.CloseButton.Text = StringDecoder.DecodeText("ᒥᒉᒫᓊᓌᓔᒉ");
        this.CloseButton.Click += new System.EventHandler(this.OnCloseClick);
        // 
        // ExitButton
        // 
        this.ExitButton.BackColor = System.Drawing.Color.Transparent;
        this.ExitButton.Cursor = System.Windows.Forms.Cursors.Hand;
        // ExitButton starts disabled, and ShowMainPanel and ShowMainMenu change only its
        // visibility, never its Enabled state.
        this.ExitButton.Enabled = false;
        this.ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ExitButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ExitButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.ExitButton.Location = new System.Drawing.Point(448, 264);
        this.ExitButton.Name = StringDecoder.DecodeText("ᒷᓎᓡᓝᒫᓝᓗ");
        this.ExitButton.Size = new System.Drawing.Size(88, 24);
        this.ExitButton.TabIndex = 31;
        this.ExitButton.Text = StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᒧ");
        this.ExitButton.Click += new System.EventHandler(this.OnExitClick);
        // 
        // NewEntryTextBox
        // 
        this.NewEntryTextBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.NewEntryTextBox.ForeColor = System.Drawing.Color.DarkBlue;
        this.NewEntryTextBox.Location = new System.Drawing.Point(36, 140);
        this.NewEntryTextBox.Name = StringDecoder.DecodeText("ᒹᓛᓘᓏᓒᓕᓎᒷᓊᓖᓎᒽᒫ");
        this.NewEntryTextBox.Size = new System.Drawing.Size(216, 21);
        this.NewEntryTextBox.TabIndex = 12;
        this.NewEntryTextBox.Text = "";
        // The text box, prompt, hint and Save/Cancel buttons start hidden in the area
        // AutoDetectButton occupies until ShowNewEntryPanel swaps them in.
        this.NewEntryTextBox.Visible = false;
        // 
        // PromptLabel
        // 
        this.PromptLabel.BackColor = System.Drawing.Color.Transparent;
        this.PromptLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.PromptLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.PromptLabel.Location = new System.Drawing.Point(40, 160);
        this.PromptLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒮᓗᓝᓎᓛᒹᓛᓘᓏᓒᓕᓎᒷᓊᓖᓎ");
        this.PromptLabel.Size = new System.Drawing.Size(208, 24);
        this.PromptLabel.TabIndex = 10;
        this.PromptLabel.Text = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᓗᓊᓖᓎᒉᓏᓘᓛᒉᓝᓑᓒᓜᒉᓙᓛᓘᓏᓒᓕᓎ");
        this.PromptLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.PromptLabel.Visible = false;
        // 
        // SaveEntryButton
        // 
        this.SaveEntryButton.BackColor = System.Drawing.Color.Transparent;
        this.SaveEntryButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.SaveEntryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.SaveEntryButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.SaveEntryButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.SaveEntryButton.Location = new System.Drawing.Point(68, 212);
        this.SaveEntryButton.Name = StringDecoder.DecodeText("ᒪᓌᓌᓎᓙᓝᒷᓎᓠᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.SaveEntryButton.Size = new System.Drawing.Size(56, 24);
        this.SaveEntryButton.TabIndex = 13;
        this.SaveEntryButton.Text = StringDecoder.DecodeText("ᒪᓌᓌᓎᓙᓝ");
        this.SaveEntryButton.Visible = false;
        this.SaveEntryButton.Click += new System.EventHandler(this.OnSaveEntryClick);
        // 
        // CancelEntryButton
        // 
        this.CancelEntryButton.BackColor = System.Drawing.Color.Transparent;
        this.CancelEntryButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.CancelEntryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.CancelEntryButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.CancelEntryButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.CancelEntryButton.Location = new System.Drawing.Point(164, 212);
        this.CancelEntryButton.Name = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕᒷᓎᓠᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.CancelEntryButton.Size = new System.Drawing.Size(56, 24);
        this.CancelEntryButton.TabIndex = 14;
        this.CancelEntryButton.Text = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ");
        this.CancelEntryButton.Visible = false;
        this.CancelEntryButton.Click += new System.EventHandler(this.OnCancelEntryClick);
        // 
        // HintLabel
        // 
        this.HintLabel.BackColor = System.Drawing.Color.Transparent;
        this.HintLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.HintLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.HintLabel.Location = new System.Drawing.Point(52, 180);
        this.HintLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒮᓡᓊᓖᓙᓕᓎᒹᓛᓘᓏᓒᓕᓎᒷᓊᓖᓎ");
        this.HintLabel.Size = new System.Drawing.Size(184, 20);
        this.HintLabel.TabIndex = 11;
        this.HintLabel.Text = StringDecoder.DecodeText("ᒑᓎᒗᓐᒗᒕᒉᒋᒮᓛᓒᓌᒉᓘᓗᒉᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒋᒒ");
        this.HintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.HintLabel.Visible = false;
        // 
        // StatusLabel
        // 
        this.StatusLabel.BackColor = System.Drawing.Color.Transparent;
        this.StatusLabel.Location = new System.Drawing.Point(172, 276);
        this.StatusLabel.Name = StringDecoder.DecodeText("ᓙᓊᓕᓜᒹᓑᓘᓗᓎᒷᓞᓖᓋᓎᓛᒵᓋᓕ");
        this.StatusLabel.Size = new System.Drawing.Size(48, 16);
        this.StatusLabel.TabIndex = 0;
        this.StatusLabel.Text = StringDecoder.DecodeText("ᒲᓗᓟᓒᓜᓒᓋᓕᓎ");
        this.StatusLabel.Visible = false;
        // 
        // ContactComboBox
        // 
        this.ContactComboBox.BackColor = System.Drawing.SystemColors.Window;
        // DropDownList allows only list items to be chosen, so a null SelectedItem means no
        // profile is picked.
        this.ContactComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ContactComboBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ContactComboBox.ForeColor = System.Drawing.Color.DarkBlue;
        this.ContactComboBox.Location = new System.Drawing.Point(288, 140);
        this.ContactComboBox.Name = StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎᒫᓘᓡ");
        this.ContactComboBox.Size = new System.Drawing.Size(240, 23);
        // Because the list is sorted, indexes from FindString and FindStringExact refer to sorted
        // order.
        this.ContactComboBox.Sorted = true;
        this.ContactComboBox.TabIndex = 20;
        this.ContactComboBox.Visible = false;
        // Typing in the combo box drives the incremental search in OnContactKeyPress.
        this.ContactComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnContactKeyPress);
        // 
        // DialButton
        // 
        this.DialButton.BackColor = System.Drawing.Color.Transparent;
        this.DialButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.DialButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.DialButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.DialButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.DialButton.Location = new System.Drawing.Point(288, 176);
        this.DialButton.Name = StringDecoder.DecodeText("ᒽᓛᓊᓒᓗᒽᓑᓒᓜᒮᓡᓒᓜᓝᓒᓗᓐᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.DialButton.Size = new System.Drawing.Size(240, 24);
        this.DialButton.TabIndex = 21;
        this.DialButton.Text = StringDecoder.DecodeText("ᒉᒽᓛᓊᓒᓗᒉᓝᓑᓎᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎᒉᓜᓑᓘᓠᓗᒉᓊᓋᓘᓟᓎᒉ");
        this.DialButton.Visible = false;
        this.DialButton.Click += new System.EventHandler(this.OnDialClick);
        // 
        // ResultsListBox
        // 
        this.ResultsListBox.BackColor = System.Drawing.Color.FromArgb(230, 234, 237);
        this.ResultsListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.ResultsListBox.Enabled = false;
        this.ResultsListBox.ForeColor = System.Drawing.Color.DarkBlue;
        this.ResultsListBox.ItemHeight = 14;
        this.ResultsListBox.Location = new System.Drawing.Point(236, 276);
        this.ResultsListBox.Name = StringDecoder.DecodeText("ᓜᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎᒵᓒᓜᓝᒫᓘᓡ");
        // With SelectionMode None and Enabled false, the list cannot be interacted with at all.
        this.ResultsListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
        this.ResultsListBox.Size = new System.Drawing.Size(64, 14);
        this.ResultsListBox.Sorted = true;
        this.ResultsListBox.TabIndex = 0;
        this.ResultsListBox.Visible = false;
        // 
        // HeaderPanel
        // 
        this.HeaderPanel.BackColor = System.Drawing.Color.White;
        this.HeaderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        // HeaderLabel is a child of the panel, so its Location of (8, 8) is relative to the panel,
        // not to the form.
        this.HeaderPanel.Controls.Add(this.HeaderLabel);
        // At x = -1 with width 554 on a 552-wide client area, the panel spans -1 to 553. Its
        // one-pixel border therefore falls just outside both the left and right edges, and only
        // the bottom border shows.
        this.HeaderPanel.Location = new System.Drawing.Point(-1, 0);
        this.HeaderPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒽᓒᓝᓕᓎᒫᓊᓛ");
        this.HeaderPanel.Size = new System.Drawing.Size(554, 40);
        this.HeaderPanel.TabIndex = 0;
        // 
        // HeaderLabel
        // 
        this.HeaderLabel.BackColor = System.Drawing.Color.Transparent;
        this.HeaderLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.HeaderLabel.ForeColor = System.Drawing.Color.Black;
        this.HeaderLabel.Location = new System.Drawing.Point(8, 8);
        this.HeaderLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
        this.HeaderLabel.Size = new System.Drawing.Size(536, 24);
        this.HeaderLabel.TabIndex = 1;
        this.HeaderLabel.Text = StringDecoder.DecodeText("ᒬᓛᓎᓊᓝᓎᒉᓘᓛᒉᒼᓎᓕᓎᓌᓝᒉᓊᒉᒵᓘᓌᓊᓕᒉᒼᓙᓎᓎᓌᓑᒉᒹᓛᓘᓏᓒᓕᓎᒕᒉᓝᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒷᓎᓡᓝᒗ");
        this.HeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // RightCaptionLabel
        // 
        this.RightCaptionLabel.BackColor = System.Drawing.Color.Transparent;
        this.RightCaptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, 0);
        this.RightCaptionLabel.Location = new System.Drawing.Point(336, 132);
        this.RightCaptionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒮᓡᓙᓎᓛᓒᓎᓗᓌᓎᓍᒾᓜᓎᓛᓜ");
        this.RightCaptionLabel.Size = new System.Drawing.Size(140, 20);
        this.RightCaptionLabel.TabIndex = 5;
        this.RightCaptionLabel.Text = StringDecoder.DecodeText("ᒮᓡᓙᓎᓛᓒᓎᓗᓌᓎᓍᒉᒾᓜᓎᓛᓜ");
        this.RightCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // LeftCaptionLabel
        // 
        this.LeftCaptionLabel.BackColor = System.Drawing.Color.Transparent;
        this.LeftCaptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, 0);
        this.LeftCaptionLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.LeftCaptionLabel.Location = new System.Drawing.Point(76, 132);
        this.LeftCaptionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒯᓒᓛᓜᓝᒽᓒᓖᓎᒾᓜᓎᓛᓜ");
        this.LeftCaptionLabel.Size = new System.Drawing.Size(140, 20);
        this.LeftCaptionLabel.TabIndex = 3;
        this.LeftCaptionLabel.Text = StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒖᒽᓒᓖᓎᒉᒾᓜᓎᓛᓜ");
        this.LeftCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // AutoDetectButton
        // 
        this.AutoDetectButton.BackColor = System.Drawing.Color.Transparent;
        this.AutoDetectButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.AutoDetectButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.AutoDetectButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.AutoDetectButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.AutoDetectButton.Location = new System.Drawing.Point(72, 172);
        this.AutoDetectButton.Name = StringDecoder.DecodeText("ᒬᓛᓎᓊᓝᓎᒪᓗᓍᒽᓛᓊᓒᓗᒷᓎᓠᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.AutoDetectButton.Size = new System.Drawing.Size(148, 56);
        this.AutoDetectButton.TabIndex = 4;
        this.AutoDetectButton.Text = StringDecoder.DecodeText("ᒉᒉᒉᒬᓛᓎᓊᓝᓎᒉᓊᓗᓍᒉᒽᓛᓊᓒᓗᒉᓊᒉᒉᒉᒉᒷᓎᓠᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎ");
        this.AutoDetectButton.Click += new System.EventHandler(this.OnAutoDetectClick);
        // 
        // ShowContactsButton
        // 
        this.ShowContactsButton.BackColor = System.Drawing.Color.Transparent;
        this.ShowContactsButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.ShowContactsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ShowContactsButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ShowContactsButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.ShowContactsButton.Location = new System.Drawing.Point(332, 172);
        this.ShowContactsButton.Name = StringDecoder.DecodeText("ᒼᓎᓕᓎᓌᓝᒸᓛᒽᓛᓊᓒᓗᒮᓡᓒᓜᓝᓒᓗᓐᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.ShowContactsButton.Size = new System.Drawing.Size(148, 56);
        this.ShowContactsButton.TabIndex = 6;
        this.ShowContactsButton.Text = StringDecoder.DecodeText("ᒉᒉᒼᓎᓕᓎᓌᓝᒉᓘᓛᒉᒽᓛᓊᓒᓗᒉᓊᓗᒉᒉᒉᒮᓡᓒᓜᓝᓒᓗᓐᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎ");
        this.ShowContactsButton.Click += new System.EventHandler(this.OnShowContactsClick);
        // 
        // ConfirmSelectionButton
        // 
        this.ConfirmSelectionButton.BackColor = System.Drawing.Color.Transparent;
        this.ConfirmSelectionButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.ConfirmSelectionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ConfirmSelectionButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ConfirmSelectionButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.ConfirmSelectionButton.Location = new System.Drawing.Point(288, 212);
        this.ConfirmSelectionButton.Name = StringDecoder.DecodeText("ᒳᓞᓜᓝᒼᓎᓕᓎᓌᓝᒮᓡᓒᓜᓝᓒᓗᓐᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.ConfirmSelectionButton.Size = new System.Drawing.Size(240, 24);
        this.ConfirmSelectionButton.TabIndex = 22;
        this.ConfirmSelectionButton.Text = StringDecoder.DecodeText("ᒳᓞᓜᓝᒉᓜᓎᓕᓎᓌᓝᒉᓝᓑᓎᒉᒹᓛᓘᓏᓒᓕᓎᒉᓜᓑᓘᓠᓗᒉᓊᓋᓘᓟᓎᒉ");
        this.ConfirmSelectionButton.Visible = false;
        this.ConfirmSelectionButton.Click += new System.EventHandler(this.OnConfirmSelectionClick);
        // 
        // VoiceDialerForm
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
        // Fixed client size; ExitButton's right edge at 448 + 88 = 536 leaves a 16-pixel margin.
        this.ClientSize = new System.Drawing.Size(552, 302);
        // Controls added first sit highest in z-order, so ShowContactsButton is frontmost and
        // TitleLabel is at the back.
        this.Controls.Add(this.ShowContactsButton);
        this.Controls.Add(this.DialButton);
        this.Controls.Add(this.ConfirmSelectionButton);
        this.Controls.Add(this.RightCaptionLabel);
        this.Controls.Add(this.LeftCaptionLabel);
        this.Controls.Add(this.AutoDetectButton);
        this.Controls.Add(this.HeaderPanel);
        this.Controls.Add(this.ResultsListBox);
        this.Controls.Add(this.ContactComboBox);
        this.Controls.Add(this.StatusLabel);
        this.Controls.Add(this.HintLabel);
        this.Controls.Add(this.CancelEntryButton);
        this.Controls.Add(this.SaveEntryButton);
        this.Controls.Add(this.PromptLabel);
        this.Controls.Add(this.NewEntryTextBox);
        this.Controls.Add(this.ExitButton);
        this.Controls.Add(this.CloseButton);
        this.Controls.Add(this.TitleLabel);
        this.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ForeColor = System.Drawing.Color.DarkBlue;
        // A fixed border with no maximize or minimize box keeps the hand-placed layout at one
        // size.
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒵᓘᓌᓊᓕᒽᓛᓊᓒᓗᓒᓗᓐ");
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉ㑼ᒉᒵᓘᓌᓊᓕᒉᒼᓙᓎᓎᓌᓑᒉᒽᓛᓊᓒᓗᓒᓗᓐ");
        // Layout resumes without forcing an immediate layout pass, since all positions are
        // absolute.
        this.HeaderPanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion Object Creation

    #region Event Handlers
    /// <summary>
    /// Stores the shared services and loads profiles into the combo box. Only the recognizer,
    /// voice, SpeechDeviceManager and SpeechRecognitionSettings arguments are read here.
    /// </summary>
    internal void AttachSpeechServices(ref SpeechLib.SpInprocRecognizerClass recogProcessing, ref SpeechLib.SpVoice objVoiceProcessing, ref SpeechDeviceManager obj_Speech_Processing, ref BRALERIX.SIPPhoneForm frmSIPPhone, ref SpeechRecognitionSettings objMyCompProcessing, ref RegistrySpeechSettings objLicense)
    {
        SpeechRecognizer = recogProcessing;
        Voice = objVoiceProcessing;
        ProfileManager = objMyCompProcessing;
        PhoneHelper = obj_Speech_Processing;
        // A null local combo box is passed by ref to both Populate calls; whatever they put in it
        // is dropped when this method returns.
        ComboBox cboSpeechLanguage = null;
        PhoneHelper.PopulateTtsOutputs(Voice, ref cboSpeechLanguage);
        PhoneHelper.PopulateSreInputs(SpeechRecognizer, ref cboSpeechLanguage);
        // Clear empties the previous list object before LoadProfiles' result replaces the field,
        // so any other holder of the old list sees it empty.
        ProfileList.Clear();
        // Tag is set before the combo box is handed to LoadProfiles and
        // GetActiveSpeechProfileFromRegistry, so any read of it there sees this value.
        ContactComboBox.Tag = StringDecoder.DecodeText("ᒶᓒᓌ");
        // LoadProfiles receives both list controls by ref and returns the new profile list.
        ProfileList = ProfileManager.LoadProfiles(ref ResultsListBox, ref ContactComboBox, true);
        ProfileManager.GetActiveSpeechProfileFromRegistry(ref ContactComboBox, ProfileList);
        // With no profiles there is nothing to choose, so the right-hand button is disabled and
        // focus moves to the create button; ShowMainMenu applies the same Count rule.
        if (ContactComboBox.Items.Count < 1)
        {
            this.ShowContactsButton.Enabled = false;
            this.AutoDetectButton.Select();
        }
    }
    /// <summary>
    /// Reads the same setting section and value name that RegisterNumber and
    /// OnConfirmSelectionClick write.
    /// </summary>
    internal bool IsAutoStartEnabled()
    {
        string strSetting = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒵᓘᓌᓊᓕᒽᓛᓊᓒᓗᓒᓗᓐ"), 0);
        // ToUpper ignores the stored value's case, but the decoded constant must itself be upper
        // case for a match to be possible.
        return (strSetting.ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ"));
    }

    /// <summary>
    /// Reports cancellation before disposing, so the lifecycle is told while the form still exists.
    /// </summary>
    internal void OnCloseClick(object sender, System.EventArgs e)
    {
        AppLifecycle.NotifyDialogCancelled();
        // Ensure all objects in this module are correctly released
        //
        this.Dispose();
    }
    /// <summary>
    /// Same shape as OnCloseClick but reports a finished dialog instead of a cancelled one.
    /// </summary>
    internal void OnExitClick(object sender, System.EventArgs e)
    {
        AppLifecycle.NotifyDialogFinished();
        // Ensure all objects in this module are correctly released
        //
        this.Dispose();
    }
    internal void OnShowContactsClick(object sender, System.EventArgs e)
    {
        ShowContactSelection();
    }
    /// <summary>
    /// Runs RegisterNumber on the chosen profile, or shows a message when nothing is selected.
    /// </summary>
    internal void OnDialClick(object sender, EventArgs e)
    {
        try
        {
            // Nothing chosen in the DropDownList combo box, so the user is prompted to select or
            // create a profile instead.
            if (this.ContactComboBox.SelectedItem == null)
            {
                String strDoNothing = this.ContactComboBox.SelectedText;
                MessageBox.Show(StringDecoder.DecodeText("ᑲᒼᓘᓛᓛᓢᒕᒉᓠᓎᒉᓌᓊᓗᓗᓘᓝᒉᓏᓒᓗᓍᒉᓊᒉᓜᓎᓕᓎᓌᓝᓎᓍᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎᒗᑳᒉᒹᓕᓎᓊᓜᓎᒉᓜᓎᓕᓎᓌᓝᒉᓘᓛᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎᒉᓏᓒᓛᓜᓝᒗ"), StringDecoder.DecodeText("ᒸᒴ"));
            }
            else
            {
                // RegisterNumber's bool result is ignored, because RegisterNumber shows its own
                // wizard error and logs its own exceptions.
                String strSelectProfile = this.ContactComboBox.SelectedItem.ToString();
                this.RegisterNumber(strSelectProfile);
            }
        }
        catch (System.Exception strOKProfileException)
        {
            // Exceptions are logged and swallowed, so the dialog stays open and the user can
            // retry.
            Logger.Log(StringDecoder.DecodeText("ᒽᓛᓊᓒᓗᒮᓡᓒᓜᓝᓒᓗᓐᒵᓘᓌᓊᓕᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + strOKProfileException.ToString());
        }
    }
        
    /// <summary>
    /// Finishes with the selected profile without running the training wizard, unlike the Dial
    /// path. It requires a selection, because SelectedItem is dereferenced directly.
    /// </summary>
    internal void OnConfirmSelectionClick(object sender, System.EventArgs e)
    {
        // Stores the recognition flag as false for the chosen profile, matching what
        // RegisterNumber stores after its wizard.
        ProfileManager.StoreRecognitionFlag(ContactComboBox.SelectedItem.ToString(), false);
        // Writes the same setting and value that RegisterNumber writes on success.
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒵᓘᓌᓊᓕᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
        AppLifecycle.NotifyDialogFinished();
        // Ensure all objects in this module are correctly released
        //
        this.Dispose();
    }
    internal void OnAutoDetectClick(object sender, EventArgs e)
    {
        AutoDetectProfile();
    }
    /// <summary>
    /// Validates the typed name, creates and trains the profile, then restores the left column.
    /// </summary>
    internal void OnSaveEntryClick(object sender, System.EventArgs e)
    {
        string strNewName = NewEntryTextBox.Text;
        // Only an exactly empty string is rejected; a name of spaces passes through.
        if (strNewName == "")
        {
            MessageBox.Show(StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᓗᓊᓖᓎᒉᓘᓛᒉᓌᓕᓒᓌᓔᒉᒬᓊᓗᓌᓎᓕ"), StringDecoder.DecodeText("ᒸᒴ"));
            return;
        }
        // A name already present in the registry is refused, and focus returns to the text box for
        // editing.
        if (ProfileManager.ContainsRegistryValue(strNewName))
        {
            MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᓗᓊᓖᓎᒉᓒᓜᒉᓊᓕᓛᓎᓊᓍᓢᒉᓞᓜᓎᓍᒗ"), StringDecoder.DecodeText("ᒸᒴ"));
            NewEntryTextBox.Focus();
            return;
        }
        AddContact(strNewName);
        // Runs whatever AddContact returns, including after RegisterNumber's success path has
        // already disposed the form.
        ShowMainPanel();
    }
    internal void OnCancelEntryClick(object sender, System.EventArgs e)
    {
        ShowMainPanel();
    }
    internal void OnContactKeyPress(Object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        // DroppedDown opens the list on every key press, including control keys such as Backspace,
        // which then fall through unhandled.
        ComboBox cmb = (ComboBox)sender;
        ((ComboBox)(sender)).DroppedDown = true;

        // Check if the user pressed a character key. KeyChar is the character value
        // of the string (so unicode).
        if (!Char.IsControl(e.KeyChar))
        {
            // Build up our search string from what is currently displayed, upto the
            // insertion point, plus the pressed character.
            string key = cmb.Text.Substring(0, cmb.SelectionStart) + e.KeyChar;
            // Search for a match in the combobox. First try an exact match so that
            // if the user has "ab" and "abc" and presses b to get "ab" not "abc".
            int n = cmb.FindStringExact(key);
            if (n == -1)
                // If there is no exact match then do a partial match thus allowing the
                // user to progressively search. So pressing "l" then "o" will get
                // "lonely", then "location".
                n = cmb.FindString(key);
            // Marking the event handled keeps a non-matching character from reaching the combo
            // box's default handling.
            if (n == -1)
            {
                // No match at all, flag that we've handled the event so that it isn't 
                // processed further.
                e.Handled = true;
                return;
            }
            else
            {
                // We have a match, so set the selected index that places the correct text
                // in the combobox and navigates to that entry in the list portion of the
                // combobox.
                cmb.SelectedIndex = n;
                // Now highlight the text the user hasn't input, that is the autocompleted
                // text but still selected so that if they type another character it
                // will overwrite.
                cmb.SelectionStart = key.Length;
                // Example: typing 'o' after "l" gives key "lo"; if "lonely" matches,
                // SelectionStart becomes 2 and SelectionLength 6 - 2 = 4, which highlights "nely".
                cmb.SelectionLength = cmb.Text.Length - cmb.SelectionStart;
                e.Handled = true;
            }
        }
    }

    #endregion Event Handlers

    #region Script Methods

    /// <summary>
    /// Swaps the left column to name entry. CloseButton and ExitButton are hidden so the dialog
    /// cannot be left mid-entry.
    /// </summary>
    internal void ShowNewEntryPanel()
    {
        // Code to turn items on and off for new profile
        //
        AutoDetectButton.Hide();
        LeftCaptionLabel.Hide();
        ExitButton.Hide();
        CloseButton.Hide();
        PromptLabel.Show();
        HintLabel.Show();
        SaveEntryButton.Show();
        CancelEntryButton.Show();
        // With AcceptButton set, pressing Enter anywhere on the form clicks SaveEntryButton.
        this.AcceptButton = SaveEntryButton;
        // Clears text left from an earlier attempt before the box is shown.
        NewEntryTextBox.Text = "";
        NewEntryTextBox.Show();
        NewEntryTextBox.Focus();
    }
    /// <summary>
    /// Reverses ShowNewEntryPanel. CloseButton and ExitButton are shared with the right-hand pair
    /// of methods, so whichever restore method runs last leaves them visible.
    /// </summary>
    internal void ShowMainPanel()
    {
        AutoDetectButton.Show();
        // Select gives keyboard focus back to the create button after the focused text box is
        // hidden.
        AutoDetectButton.Select();
        LeftCaptionLabel.Show();
        ExitButton.Show();
        CloseButton.Show();
        NewEntryTextBox.Hide();
        PromptLabel.Hide();
        HintLabel.Hide();
        SaveEntryButton.Hide();
        CancelEntryButton.Hide();
        // Clears AcceptButton so Enter stops triggering Save once the entry controls are hidden.
        this.AcceptButton = null;
    }

    /// <summary>
    /// Swaps the right column to profile choice; ShowMainMenu is its counterpart.
    /// </summary>
    internal void ShowContactSelection()
    {
        // Code to turn items on and off to change profile
        //
        ShowContactsButton.Hide();
        RightCaptionLabel.Hide();
        ExitButton.Hide();
        CloseButton.Hide();
        DialButton.Show();
        ConfirmSelectionButton.Show();
        ContactComboBox.Show();
        // Focusing the combo box sends typed keys to OnContactKeyPress for incremental search.
        ContactComboBox.Focus();
    }
    internal void ShowMainMenu()
    {
        ShowContactsButton.Show();
        // Re-enables the button only when at least one profile is listed, mirroring the check in
        // AttachSpeechServices.
        ShowContactsButton.Enabled = (ContactComboBox.Items.Count > 0);
        RightCaptionLabel.Show();
        ExitButton.Show();
        CloseButton.Show();
        DialButton.Hide();
        ConfirmSelectionButton.Hide();
        ContactComboBox.Hide();
    }

    /// <summary>
    /// Selects the named profile, configures recognizer input and local voice output, then runs the
    /// training wizard. It returns true only when the wizard returns an empty string and no
    /// exception is thrown before the end.
    /// </summary>
    internal bool RegisterNumber(string strNewFolderName)
    {
        bool blnExitCode = false;
        try
        {
            ComboBox cmbMacroName = null;
            // A null combo box is passed by ref, so selection here works from the name alone.
            ProfileManager.SelectProfileByName(strNewFolderName, ref cmbMacroName, false);
            PhoneHelper.ApplySreInput(ref SpeechRecognizer, false);
            // Voice output is routed locally before the wizard starts, and recognizer input is
            // applied again just before that.
            PhoneHelper.SetVoiceMode(ref Voice, AudioRoute.Local);
            blnExitCode = true;
            if (blnExitCode)
            {
                // The window handle is passed as an Int32 with the profile name. An empty result
                // means success; any text is an error message.
                String strAssignResult = ProfileManager.RunTrainingWizard(SpeechRecognitionSettings.SearchMode.Local, strNewFolderName, true, base.Handle.ToInt32(), PhoneHelper);
                if (strAssignResult.Length > 0)
                {
                    // Shows the wizard's message and turns the result into false, but the cleanup
                    // below still runs.
                    MessageBox.Show(strAssignResult, StringDecoder.DecodeText("ᒸᒴ"));
                    blnExitCode = false;
                }
                else
                {
                    // On success, records the setting read by IsAutoStartEnabled, reports a
                    // finished dialog and disposes the form.
                    AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒵᓘᓌᓊᓕᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
                    AppLifecycle.NotifyDialogFinished();
                    // Ensure all objects in this module are correctly released
                    //
                    this.Dispose();
                }
            }
            // Runs on both outcomes, even after the form was disposed, because it touches only the
            // settings and device objects. It stores the flag as false and reapplies recognizer
            // input.
            ProfileManager.StoreRecognitionFlag(strNewFolderName, false);
            PhoneHelper.ApplySreInput(ref SpeechRecognizer, false);
        }
        catch (System.Exception ProfileExceptionOccurred)
        {
            // The return value reflects how far execution got. A throw in SelectProfileByName
            // returns false, while a throw at the flag store after a successful wizard returns
            // true.
            Logger.Log(StringDecoder.DecodeText("ᒽᓛᓊᓒᓗᒵᓘᓌᓊᓕᒹᓛᓘᓏᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ProfileExceptionOccurred.ToString());
        }
        return blnExitCode;
    }

    /// <summary>
    /// Creates the profile, then trains it through RegisterNumber. Returns false only when creation
    /// fails.
    /// </summary>
    internal bool AddContact(string strNewFolderName)
    {
        Logger.Log(StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒬᓛᓎᓊᓝᓎᒉᒷᓎᓠᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎ"));
        string strErrMessageCreateNew = "";
        // CreateProfile reports failure as a non-empty message and success as an empty string.
        strErrMessageCreateNew = ProfileManager.CreateProfile(strNewFolderName, SpeechRecognitionSettings.SearchMode.Local);
        if (strErrMessageCreateNew.Length > 0)
        {
            MessageBox.Show(StringDecoder.DecodeText("ᑲᒼᓘᓛᓛᓢᒕᒉᓠᓎᒉᓠᓎᓛᓎᒉᓞᓗᓊᓋᓕᓎᒉᓝᓘᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᓗᓎᓠᒉᓙᓛᓘᓏᓒᓕᓎᒗᑳᒉᒽᓑᓎᒉᓎᓛᓛᓘᓛᒉᓠᓊᓜᒉ") + strErrMessageCreateNew, StringDecoder.DecodeText("ᒸᒴ"));
            return false;
        }
        else
        {
            // RegisterNumber's result is not checked, so AddContact returns true after a
            // successful creation even if training failed.
            RegisterNumber(strNewFolderName);
        }
        return true;
    }

    /// <summary>
    /// Tries to create a profile named from the current user without asking. It falls back to the
    /// manual name-entry panel when that name is unavailable.
    /// </summary>
    internal void AutoDetectProfile()
    {
        try
        {
            Logger.Log(StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒉᒼᓝᓊᓛᓝᒉᒵᓘᓌᓊᓕᒉᒽᓛᓊᓒᓗᓒᓗᓐᒉᒹᓛᓘᓌᓎᓜᓜ"));
            // Without a saved recognizer input device the process stops at once, before any
            // profile is created.
            if (!PhoneHelper.HasSavedSreDevice())
            {
                MessageBox.Show(StringDecoder.DecodeText("ᑲᒼᓘᓛᓛᓢᒕᒉᓙᓕᓎᓊᓜᓎᒉᓜᓎᓝᓞᓙᒉᓊᒉᓕᓘᓌᓊᓕᒉᓊᓞᓍᓒᓘᒉᓒᓗᓙᓞᓝᒉᓍᓎᓟᓒᓌᓎᒉᒑᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒒᒉᓏᓘᓛᒉᒹᒪᒵᒉᓏᓒᓛᓜᓝᒗ"), StringDecoder.DecodeText("ᒸᒴ"));
                return;
            }
            bool blnNameAvailable = false;

            string strProfName = "";
            // An empty user name leaves blnNameAvailable false, which routes to manual entry.
            if (FormMainBRALERIX.UserName != "")
            {
                // The candidate name is the user name followed by a decoded suffix.
                strProfName = FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒉᓘᓗᒉᒵᓘᓌᓊᓕ");
                // Available only if no registry value already has this name; a taken name resets
                // the candidate and falls back to manual entry.
                blnNameAvailable = !ProfileManager.ContainsRegistryValue(strProfName);
                if (!blnNameAvailable)
                {
                    strProfName = "";
                }
            }
            if (blnNameAvailable)
            {
                // Same create-then-restore sequence as OnSaveEntryClick, but using the generated
                // name.
                AddContact(strProfName);
                ShowMainPanel();
            }
            else
            {
                ShowNewEntryPanel();
            }
        }
        catch (System.Exception AutoDetectException)
        {
            // Any failure, including inside AddContact, is logged here, and the panels stay as
            // they were at the moment of the throw.
            Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒵᓘᓌᓊᓕᒽᓛᓊᓒᓗᓒᓗᓐᒹᓛᓘᓌᓎᓜᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + AutoDetectException.ToString());
        }
    }
    #endregion Script Methods

    #endregion METHODS
}
