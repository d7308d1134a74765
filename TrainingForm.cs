/*
 * A WinForms dialog that sets up a speech profile by training SAPI speech recognition over a live
 * phone call. The constructor builds and shows the form at once. StartSession must follow,
 * supplying the recognizer, the voice, the device manager, the phone form and the settings stores
 * that every later handler relies on. The left side creates a profile from a typed name and the
 * right side picks an existing profile, either to train it or to confirm it without training. In
 * auto-start mode, readiness follows the color of a label owned by the phone form.
 * RunTrainingSession prepares audio and phone settings, waits for a call, runs the training
 * wizard, waits for hang-up and then disposes the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BRALERIX;

/// <summary>
/// ComVisible(false) keeps this type out of COM type libraries even when the assembly as a whole is
/// COM-visible.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal class TrainingForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Disabled in the designer; it is enabled either by StartSession's non-auto-start branch or by
    /// ProgressTimerTick once the bar reaches 100.
    /// </summary>
    internal System.Windows.Forms.Button FinishButton;
    internal System.Windows.Forms.TextBox NewNameTextBox;
    internal System.Windows.Forms.Button SaveNameButton;
    internal System.Windows.Forms.ListBox ProfileListBox;
    internal System.Windows.Forms.Panel HeaderPanel;
    internal System.Windows.Forms.Label IntroLabel;
    internal System.Windows.Forms.Label StatusLabel;
    internal System.Windows.Forms.Label NameLabel;
    internal System.Windows.Forms.Label NameHintLabel;
    internal System.Windows.Forms.Label SubtitleLabel;
    internal System.Windows.Forms.Button StartButton;
    internal System.Windows.Forms.Label LeftCaptionLabel;
    internal System.Windows.Forms.Label RightCaptionLabel;
    /// <summary>
    /// The `new` modifier hides Form.CancelButton, so assigning this field never sets the form's
    /// Escape-key button; the form-level property stays unset in the shown code.
    /// </summary>
    internal new System.Windows.Forms.Button CancelButton;
    internal System.Windows.Forms.Button ExitButton;
    internal System.Windows.Forms.Button SelectProfileButton;
    internal System.Windows.Forms.Button ConfirmButton;
    internal System.Windows.Forms.Button ChooseButton;
    internal System.Windows.Forms.ComboBox ProfileComboBox;
    /// <summary>
    /// Ticks once per second from the moment the message loop runs. It is stopped only by
    /// RefreshReadyState when the phone reports ready.
    /// </summary>
    internal System.Windows.Forms.Timer ProgressTimer;
    internal System.Windows.Forms.ProgressBar LoadProgressBar;
    internal System.Windows.Forms.Label ReadyLabel;
    internal System.Windows.Forms.Label StatusIndicatorLabel;

    /// <summary>
    /// Owns the ProgressTimer, because the timer is constructed with this container in
    /// InitializeComponents.
    /// </summary>
    internal System.ComponentModel.IContainer Components;


    /// <summary>
    /// RefreshReadyState treats the form as ready only when StatusIndicatorLabel.ForeColor equals
    /// this value. Color equality also compares how a color was made, so a named color with the
    /// same ARGB value would not match.
    /// </summary>
    internal Color ActiveColor = Color.FromArgb(0, 0, 172);


    /// <summary>
    /// Null until StartSession runs. It is passed by ref to ProfileManager.ApplySreInput, so that
    /// call may replace the instance this field holds.
    /// </summary>
    internal SpeechLib.SpInprocRecognizerClass Recognizer = null;
    /// <summary>
    /// Assigned only in StartSession's auto-start branch. Without auto-start it stays null, and the
    /// Start and Choose buttons are never enabled in the shown code, so only Exit and Finish can be
    /// used.
    /// </summary>
    internal BRALERIX.SIPPhoneForm PhoneForm = null;
    internal SpeechDeviceManager ProfileManager = null;
    internal SpeechRecognitionSettings Store = null;
    internal SpeechLib.SpVoice Voice = null;
    /// <summary>
    /// Captured from the designer text of StatusLabel in the auto-start branch, before
    /// RefreshReadyState first runs. RefreshReadyState puts it back whenever the phone is not
    /// ready.
    /// </summary>
    internal string DefaultStatusText = "";
    internal System.Drawing.Color DefaultStatusColor = System.Drawing.Color.Sienna;
    internal System.Windows.Forms.Form HiddenForm = new System.Windows.Forms.Form();
    /// <summary>
    /// Replaced with the list that Store.LoadProfiles returns, then handed to the registry settings
    /// to pick the active profile.
    /// </summary>
    internal ArrayList ProfileNames = new ArrayList();




    /// <summary>
    /// Initialize the training form and show it
    /// </summary>
    internal TrainingForm()
    {
        // All controls must exist before Show, so the form is fully built when it first paints.
        InitializeComponents();

        this.Icon = AppResources.Icon;
        this.BackgroundImage = AppResources.BackgroundImageSmall;
        // Show, not ShowDialog, so the constructor returns immediately and the form is modeless.
        // Update forces a paint before StartSession starts its slower device work.
        this.Show();
        this.Update();
        this.BringToFront();
        AppLifecycle.NotifyDialogOpened();
    }



    /// <summary>
    /// Generate form elements
    /// </summary>
    internal void InitializeComponents()
    {
        // Every control is constructed before any property is set, because the HeaderPanel block
        // adds StatusLabel to the panel before StatusLabel's own block runs.
        this.Components = new System.ComponentModel.Container();
        this.ExitButton = new System.Windows.Forms.Button();
        this.FinishButton = new System.Windows.Forms.Button();
        this.StartButton = new System.Windows.Forms.Button();
        this.IntroLabel = new System.Windows.Forms.Label();
        this.NewNameTextBox = new System.Windows.Forms.TextBox();
        this.NameLabel = new System.Windows.Forms.Label();
        this.SaveNameButton = new System.Windows.Forms.Button();
        this.CancelButton = new System.Windows.Forms.Button();
        this.NameHintLabel = new System.Windows.Forms.Label();
        this.ProfileComboBox = new System.Windows.Forms.ComboBox();
        this.SelectProfileButton = new System.Windows.Forms.Button();
        this.ProfileListBox = new System.Windows.Forms.ListBox();
        this.HeaderPanel = new System.Windows.Forms.Panel();
        this.StatusLabel = new System.Windows.Forms.Label();
        this.SubtitleLabel = new System.Windows.Forms.Label();
        this.LeftCaptionLabel = new System.Windows.Forms.Label();
        this.RightCaptionLabel = new System.Windows.Forms.Label();
        this.ConfirmButton = new System.Windows.Forms.Button();
        this.ChooseButton = new System.Windows.Forms.Button();
        // Passing Components registers the timer in that container, which then owns it.
        this.ProgressTimer = new System.Windows.Forms.Timer(this.Components);
        this.LoadProgressBar = new System.Windows.Forms.ProgressBar();
        this.ReadyLabel = new System.Windows.Forms.Label();
        this.StatusIndicatorLabel = new System.Windows.Forms.Label();
        // Layout stays suspended on the panel and the form until the matching ResumeLayout calls
        // at the end, so the many property changes do not each trigger a layout pass.
        this.HeaderPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // ExitButton
        // 
        this.ExitButton.BackColor = System.Drawing.Color.Transparent;
        this.ExitButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ExitButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ExitButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.ExitButton.Location = new System.Drawing.Point(328, 264);
        this.ExitButton.Name = StringDecoder.DecodeText("ᒫᓊᓌᓔᒫᓝᓗ");
        this.ExitButton.Size = new System.Drawing.Size(88, 24);
        this.ExitButton.TabIndex = 41;
        this.ExitButton.Text = StringDecoder.DecodeText("ᒥᒉᒫᓊᓌᓔᒉ");
        this.ExitButton.Click += new System.EventHandler(this.ExitButtonClick);
        // 
        // FinishButton
        // 
        this.FinishButton.BackColor = System.Drawing.Color.Transparent;
        this.FinishButton.Cursor = System.Windows.Forms.Cursors.Hand;
        // Stays disabled until startup either finishes or times out; see StartSession and
        // ProgressTimerTick.
        this.FinishButton.Enabled = false;
        this.FinishButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.FinishButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.FinishButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.FinishButton.Location = new System.Drawing.Point(448, 264);
        this.FinishButton.Name = StringDecoder.DecodeText("ᒷᓎᓡᓝᒫᓝᓗ");
        this.FinishButton.Size = new System.Drawing.Size(88, 24);
        this.FinishButton.TabIndex = 42;
        this.FinishButton.Text = StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᒧ");
        this.FinishButton.Click += new System.EventHandler(this.FinishButtonClick);
        // 
        // StartButton
        // 
        this.StartButton.BackColor = System.Drawing.Color.Transparent;
        this.StartButton.Cursor = System.Windows.Forms.Cursors.Hand;
        // Only RefreshReadyState enables this button, when the phone indicator shows ActiveColor.
        this.StartButton.Enabled = false;
        this.StartButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.StartButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.StartButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.StartButton.Location = new System.Drawing.Point(72, 172);
        this.StartButton.Name = StringDecoder.DecodeText("ᒬᓛᓎᓊᓝᓎᒪᓗᓍᒽᓛᓊᓒᓗᒷᓎᓠᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.StartButton.Size = new System.Drawing.Size(148, 56);
        this.StartButton.TabIndex = 11;
        this.StartButton.Text = StringDecoder.DecodeText("ᒉᒉᒉᒬᓛᓎᓊᓝᓎᒉᓊᓗᓍᒉᒽᓛᓊᓒᓗᒉᓊᒉᒉᒉᒉᒷᓎᓠᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎ");
        this.StartButton.Click += new System.EventHandler(this.StartButtonClick);
        // 
        // IntroLabel
        // 
        this.IntroLabel.BackColor = System.Drawing.Color.Transparent;
        this.IntroLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.IntroLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.IntroLabel.Location = new System.Drawing.Point(56, 72);
        this.IntroLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
        this.IntroLabel.Size = new System.Drawing.Size(460, 40);
        this.IntroLabel.TabIndex = 2;
        this.IntroLabel.TabStop = true;
        this.IntroLabel.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᓞᓜᓎᓜᒉᓊᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎᒉᓝᓘᒉᓞᓗᓍᓎᓛᓜᓝᓊᓗᓍᒉᓢᓘᓞᒉᓋᓎᓝᓝᓎᓛᒉᓠᓑᓎᓗᒉᓢᓘᓞᒉᓌᓊᓕᓕᒉᓒᓗᒉᓏᓛᓘᓖᒉᓊᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒗᒉᒉᒽᓘᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎᒉᓢᓘᓞᒉᓜᓑᓘᓞᓕᓍᒉᓑᓊᓟᓎᒉᓊᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓑᓊᓗᓍᓢᒗ");
        // 
        // NewNameTextBox
        // 
        this.NewNameTextBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.NewNameTextBox.ForeColor = System.Drawing.Color.DarkBlue;
        this.NewNameTextBox.Location = new System.Drawing.Point(36, 140);
        this.NewNameTextBox.Name = StringDecoder.DecodeText("ᒹᓛᓘᓏᓒᓕᓎᒷᓊᓖᓎᒽᒫ");
        this.NewNameTextBox.Size = new System.Drawing.Size(216, 21);
        this.NewNameTextBox.TabIndex = 22;
        this.NewNameTextBox.Text = "";
        // Starts hidden along with NameLabel, NameHintLabel, SaveNameButton and CancelButton.
        // ShowNewProfilePanel and ShowStartPanel show and hide these five controls together. They
        // sit over the area used by StartButton, which is hidden while they are shown.
        this.NewNameTextBox.Visible = false;
        // 
        // NameLabel
        // 
        this.NameLabel.BackColor = System.Drawing.Color.Transparent;
        this.NameLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.NameLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.NameLabel.Location = new System.Drawing.Point(40, 160);
        this.NameLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒮᓗᓝᓎᓛᒹᓛᓘᓏᓒᓕᓎᒷᓊᓖᓎ");
        this.NameLabel.Size = new System.Drawing.Size(208, 24);
        this.NameLabel.TabIndex = 20;
        this.NameLabel.Text = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᓗᓊᓖᓎᒉᓏᓘᓛᒉᓝᓑᓒᓜᒉᓙᓛᓘᓏᓒᓕᓎ");
        this.NameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.NameLabel.Visible = false;
        // 
        // SaveNameButton
        // 
        this.SaveNameButton.BackColor = System.Drawing.Color.Transparent;
        this.SaveNameButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.SaveNameButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.SaveNameButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.SaveNameButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.SaveNameButton.Location = new System.Drawing.Point(68, 212);
        this.SaveNameButton.Name = StringDecoder.DecodeText("ᒪᓌᓌᓎᓙᓝᒷᓎᓠᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.SaveNameButton.Size = new System.Drawing.Size(56, 24);
        this.SaveNameButton.TabIndex = 23;
        this.SaveNameButton.Text = StringDecoder.DecodeText("ᒪᓌᓌᓎᓙᓝ");
        this.SaveNameButton.Visible = false;
        this.SaveNameButton.Click += new System.EventHandler(this.SaveNameButtonClick);
        // 
        // CancelButton
        // 
        this.CancelButton.BackColor = System.Drawing.Color.Transparent;
        this.CancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.CancelButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.CancelButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.CancelButton.Location = new System.Drawing.Point(164, 212);
        this.CancelButton.Name = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕᒷᓎᓠᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.CancelButton.Size = new System.Drawing.Size(56, 24);
        this.CancelButton.TabIndex = 24;
        this.CancelButton.Text = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ");
        this.CancelButton.Visible = false;
        this.CancelButton.Click += new System.EventHandler(this.CancelButtonClick);
        // 
        // NameHintLabel
        // 
        this.NameHintLabel.BackColor = System.Drawing.Color.Transparent;
        this.NameHintLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.NameHintLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.NameHintLabel.Location = new System.Drawing.Point(52, 180);
        this.NameHintLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒮᓡᓊᓖᓙᓕᓎᒹᓛᓘᓏᓒᓕᓎᒷᓊᓖᓎ");
        this.NameHintLabel.Size = new System.Drawing.Size(184, 20);
        this.NameHintLabel.TabIndex = 21;
        this.NameHintLabel.Text = StringDecoder.DecodeText("ᒑᓎᒗᓐᒗᒕᒉᒋᒳᓎᓗᓗᓒᓏᓎᓛᒉᓘᓗᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒋᒒ");
        this.NameHintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.NameHintLabel.Visible = false;
        // 
        // ProfileComboBox
        // 
        this.ProfileComboBox.BackColor = System.Drawing.SystemColors.Window;
        // DropDownList style rules out free text entry, so ProfileComboBoxKeyPress supplies prefix
        // matching against the existing items.
        this.ProfileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ProfileComboBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ProfileComboBox.ForeColor = System.Drawing.Color.DarkBlue;
        this.ProfileComboBox.Location = new System.Drawing.Point(288, 140);
        this.ProfileComboBox.Name = StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎᒫᓘᓡ");
        this.ProfileComboBox.Size = new System.Drawing.Size(240, 23);
        // Sorted means the indices returned by FindString and FindStringExact refer to
        // alphabetical order, not to the order in which items were added.
        this.ProfileComboBox.Sorted = true;
        this.ProfileComboBox.TabIndex = 30;
        this.ProfileComboBox.Visible = false;
        this.ProfileComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ProfileComboBoxKeyPress);
        // 
        // SelectProfileButton
        // 
        this.SelectProfileButton.BackColor = System.Drawing.Color.Transparent;
        this.SelectProfileButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.SelectProfileButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.SelectProfileButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.SelectProfileButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.SelectProfileButton.Location = new System.Drawing.Point(288, 176);
        this.SelectProfileButton.Name = StringDecoder.DecodeText("ᒽᓛᓊᓒᓗᒽᓑᓒᓜᒮᓡᓒᓜᓝᓒᓗᓐᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.SelectProfileButton.Size = new System.Drawing.Size(240, 24);
        this.SelectProfileButton.TabIndex = 31;
        this.SelectProfileButton.Text = StringDecoder.DecodeText("ᒉᒽᓛᓊᓒᓗᒉᓝᓑᓎᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎᒉᓜᓑᓘᓠᓗᒉᓊᓋᓘᓟᓎᒉ");
        this.SelectProfileButton.Visible = false;
        this.SelectProfileButton.Click += new System.EventHandler(this.SelectProfileButtonClick);
        // 
        // ProfileListBox
        // 
        this.ProfileListBox.BackColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(234)), ((byte)(237)));
        this.ProfileListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.ProfileListBox.Enabled = false;
        this.ProfileListBox.ForeColor = System.Drawing.Color.DarkBlue;
        this.ProfileListBox.ItemHeight = 14;
        this.ProfileListBox.Location = new System.Drawing.Point(236, 292);
        this.ProfileListBox.Name = StringDecoder.DecodeText("ᓜᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎᒵᓒᓜᓝᒫᓘᓡ");
        this.ProfileListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
        this.ProfileListBox.Size = new System.Drawing.Size(64, 14);
        this.ProfileListBox.Sorted = true;
        this.ProfileListBox.TabIndex = 0;
        this.ProfileListBox.Visible = false;
        // 
        // HeaderPanel
        // 
        this.HeaderPanel.BackColor = System.Drawing.Color.White;
        this.HeaderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        // StatusLabel is a child of the panel, so its location (8,8) is measured from the panel,
        // not from the form.
        this.HeaderPanel.Controls.Add(this.StatusLabel);
        // At x = -1 with width 554, the panel spans -1 to 552 in a 552-pixel-wide client area
        // (columns 0–551). Its left and right single-pixel borders therefore fall just outside the
        // visible area, and only the top and bottom borders show.
        this.HeaderPanel.Location = new System.Drawing.Point(-1, 0);
        this.HeaderPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒽᓒᓝᓕᓎᒫᓊᓛ");
        this.HeaderPanel.Size = new System.Drawing.Size(554, 40);
        this.HeaderPanel.TabIndex = 0;
        // 
        // StatusLabel
        // 
        this.StatusLabel.BackColor = System.Drawing.Color.Transparent;
        this.StatusLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.StatusLabel.ForeColor = System.Drawing.Color.Sienna;
        this.StatusLabel.Location = new System.Drawing.Point(8, 8);
        this.StatusLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
        this.StatusLabel.Size = new System.Drawing.Size(536, 24);
        this.StatusLabel.TabIndex = 1;
        this.StatusLabel.Text = StringDecoder.DecodeText("ᒸᓗᓎᒉᓖᓘᓖᓎᓗᓝᒕᒉᓙᓕᓎᓊᓜᓎᒗᒉᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᓒᓜᒉᓛᓎᓐᓒᓜᓝᓎᓛᓒᓗᓐᒗᒗᒗ");
        this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // SubtitleLabel
        // 
        this.SubtitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.SubtitleLabel.Enabled = false;
        this.SubtitleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.SubtitleLabel.Location = new System.Drawing.Point(156, 48);
        this.SubtitleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᒪᒵᒹᓑᓘᓗᓎᒷᓞᓖᓋᓎᓛ");
        this.SubtitleLabel.Size = new System.Drawing.Size(264, 16);
        this.SubtitleLabel.TabIndex = 3;
        this.SubtitleLabel.Text = StringDecoder.DecodeText("ᓂᓘᓞᓛᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᒷᓞᓖᓋᓎᓛᒉᓒᓜᒉᒣᒉᒉ");
        // 
        // LeftCaptionLabel
        // 
        this.LeftCaptionLabel.BackColor = System.Drawing.Color.Transparent;
        this.LeftCaptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
        this.LeftCaptionLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.LeftCaptionLabel.Location = new System.Drawing.Point(76, 132);
        this.LeftCaptionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒯᓒᓛᓜᓝᒽᓒᓖᓎᒾᓜᓎᓛᓜ");
        this.LeftCaptionLabel.Size = new System.Drawing.Size(140, 20);
        this.LeftCaptionLabel.TabIndex = 10;
        this.LeftCaptionLabel.Text = StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒖᒽᓒᓖᓎᒉᒾᓜᓎᓛᓜ");
        this.LeftCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // RightCaptionLabel
        // 
        this.RightCaptionLabel.BackColor = System.Drawing.Color.Transparent;
        this.RightCaptionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
        this.RightCaptionLabel.Location = new System.Drawing.Point(336, 132);
        this.RightCaptionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒮᓡᓙᓎᓛᓒᓎᓗᓌᓎᓍᒾᓜᓎᓛᓜ");
        this.RightCaptionLabel.Size = new System.Drawing.Size(140, 20);
        this.RightCaptionLabel.TabIndex = 12;
        this.RightCaptionLabel.Text = StringDecoder.DecodeText("ᒮᓡᓙᓎᓛᓒᓎᓗᓌᓎᓍᒉᒾᓜᓎᓛᓜ");
        this.RightCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // ConfirmButton
        // 
        this.ConfirmButton.BackColor = System.Drawing.Color.Transparent;
        this.ConfirmButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.ConfirmButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ConfirmButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ConfirmButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.ConfirmButton.Location = new System.Drawing.Point(288, 212);
        this.ConfirmButton.Name = StringDecoder.DecodeText("ᒳᓞᓜᓝᒼᓎᓕᓎᓌᓝᒮᓡᓒᓜᓝᓒᓗᓐᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.ConfirmButton.Size = new System.Drawing.Size(240, 24);
        this.ConfirmButton.TabIndex = 32;
        this.ConfirmButton.Text = StringDecoder.DecodeText("ᒳᓞᓜᓝᒉᓜᓎᓕᓎᓌᓝᒉᓝᓑᓎᒉᒹᓛᓘᓏᓒᓕᓎᒉᓜᓑᓘᓠᓗᒉᓊᓋᓘᓟᓎᒉ");
        this.ConfirmButton.Visible = false;
        this.ConfirmButton.Click += new System.EventHandler(this.ConfirmButtonClick);
        // 
        // ChooseButton
        // 
        this.ChooseButton.BackColor = System.Drawing.Color.Transparent;
        this.ChooseButton.Cursor = System.Windows.Forms.Cursors.Hand;
        // Enabled later only when at least one profile is loaded: see RefreshReadyState and
        // ShowMainScreen.
        this.ChooseButton.Enabled = false;
        this.ChooseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ChooseButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ChooseButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.ChooseButton.Location = new System.Drawing.Point(332, 172);
        this.ChooseButton.Name = StringDecoder.DecodeText("ᒼᓎᓕᓎᓌᓝᒸᓛᒽᓛᓊᓒᓗᒮᓡᓒᓜᓝᓒᓗᓐᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗ");
        this.ChooseButton.Size = new System.Drawing.Size(148, 56);
        this.ChooseButton.TabIndex = 13;
        this.ChooseButton.Text = StringDecoder.DecodeText("ᒉᒉᒼᓎᓕᓎᓌᓝᒉᓘᓛᒉᒽᓛᓊᓒᓗᒉᓊᓗᒉᒉᒉᒮᓡᓒᓜᓝᓒᓗᓐᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎ");
        this.ChooseButton.Click += new System.EventHandler(this.ChooseButtonClick);
        // 
        // ProgressTimer
        // 
        this.ProgressTimer.Enabled = true;
        this.ProgressTimer.Interval = 1000;
        this.ProgressTimer.Tick += new System.EventHandler(this.ProgressTimerTick);
        // 
        // LoadProgressBar
        // 
        this.LoadProgressBar.Location = new System.Drawing.Point(332, 50);
        this.LoadProgressBar.Name = StringDecoder.DecodeText("ᓙᓛᓘᓐᓛᓎᓜᓜᒫᓊᓛᒻᓎᓐᓒᓜᓝᓎᓛᓒᓗᓐ");
        this.LoadProgressBar.Size = new System.Drawing.Size(100, 12);
        this.LoadProgressBar.TabIndex = 4;
        // 
        // ReadyLabel
        // 
        this.ReadyLabel.BackColor = System.Drawing.Color.Transparent;
        this.ReadyLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.ReadyLabel.ForeColor = System.Drawing.Color.Sienna;
        this.ReadyLabel.Location = new System.Drawing.Point(96, 266);
        this.ReadyLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒻᓎᓝᓛᓢᒻᓎᓐᓒᓜᓝᓎᓛ");
        this.ReadyLabel.Size = new System.Drawing.Size(212, 20);
        this.ReadyLabel.TabIndex = 40;
        this.ReadyLabel.Text = StringDecoder.DecodeText("ᒑᒉᒽᓘᒉᓛᓎᓝᓛᓢᒕᒉᓌᓕᓒᓌᓔᒉᒫᓊᓌᓔᒉᓝᓑᓎᓗᒉᒷᓎᓡᓝᒗᒉᒒ");
        this.ReadyLabel.Visible = false;
        // 
        // StatusIndicatorLabel
        // 
        this.StatusIndicatorLabel.BackColor = System.Drawing.Color.Transparent;
        this.StatusIndicatorLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.StatusIndicatorLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.StatusIndicatorLabel.Location = new System.Drawing.Point(172, 292);
        this.StatusIndicatorLabel.Name = StringDecoder.DecodeText("ᓙᓊᓕᓜᒹᓑᓘᓗᓎᒷᓞᓖᓋᓎᓛᒵᓋᓕ");
        this.StatusIndicatorLabel.Size = new System.Drawing.Size(48, 16);
        this.StatusIndicatorLabel.TabIndex = 0;
        this.StatusIndicatorLabel.Text = StringDecoder.DecodeText("ᒲᓗᓟᓒᓜᓒᓋᓕᓎ");
        this.StatusIndicatorLabel.Visible = false;
        // 
        // TrainingForm
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.FromArgb(((byte)(220)), ((byte)(226)), ((byte)(230)));
        this.ClientSize = new System.Drawing.Size(552, 302);
        // In WinForms, controls added earlier sit in front of those added later, so ReadyLabel is
        // on top and ExitButton at the back.
        this.Controls.Add(this.ReadyLabel);
        this.Controls.Add(this.LoadProgressBar);
        this.Controls.Add(this.ChooseButton);
        this.Controls.Add(this.ConfirmButton);
        this.Controls.Add(this.RightCaptionLabel);
        this.Controls.Add(this.LeftCaptionLabel);
        this.Controls.Add(this.StartButton);
        this.Controls.Add(this.SubtitleLabel);
        this.Controls.Add(this.HeaderPanel);
        this.Controls.Add(this.ProfileListBox);
        this.Controls.Add(this.SelectProfileButton);
        this.Controls.Add(this.ProfileComboBox);
        this.Controls.Add(this.StatusIndicatorLabel);
        this.Controls.Add(this.NameHintLabel);
        this.Controls.Add(this.CancelButton);
        this.Controls.Add(this.SaveNameButton);
        this.Controls.Add(this.NameLabel);
        this.Controls.Add(this.IntroLabel);
        this.Controls.Add(this.NewNameTextBox);
        this.Controls.Add(this.FinishButton);
        this.Controls.Add(this.ExitButton);
        this.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ForeColor = System.Drawing.Color.DarkBlue;
        // A fixed border with the maximize and minimize boxes turned off keeps the client size at
        // 552x302, which the absolute positions above assume.
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ");
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉ㑼ᒉᒻᓎᓖᓘᓝᓎᒉᒼᓙᓎᓎᓌᓑᒉᒽᓛᓊᓒᓗᓒᓗᓐ");
        // ResumeLayout(false) resumes without forcing an immediate layout; the first layout
        // happens when the constructor calls Show.
        this.HeaderPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }


    #region Startup functions

    /// <summary>
    /// Main entry point for the training form
    /// </summary>
    /// <param name="recognizer"></param>
    /// <param name="voice"></param>
    /// <param name="deviceManager"></param>
    /// <param name="phoneForm"></param>
    /// <param name="store"></param>
    /// <param name="registrySettings"></param>
    internal void StartSession(ref SpeechLib.SpInprocRecognizerClass recognizer, ref SpeechLib.SpVoice voice, ref SpeechDeviceManager deviceManager, ref BRALERIX.SIPPhoneForm phoneForm, ref SpeechRecognitionSettings store, ref RegistrySpeechSettings registrySettings)
    {

        // Stores the shared objects for the other handlers. The ref parameters are copied into
        // fields, so later reassignment by the caller is not seen here.
        Recognizer = recognizer;
        Voice = voice;


        Store = store;
        ProfileManager = deviceManager;
        // Passing Voice by ref lets the device manager update the field itself.
        ProfileManager.GetTtsOutputStatus(ref Voice);

        // A null combo is passed by ref to both Populate calls, so this form keeps no device list
        // of its own.
        System.Windows.Forms.ComboBox deviceCombo = null;
        ProfileManager.PopulateTtsOutputs(Voice, ref deviceCombo);
        ProfileManager.PopulateSreInputs(Recognizer, ref deviceCombo);

        // Cleared and then replaced by the next assignment, which points the field at the list
        // that LoadProfiles returns.
        ProfileNames.Clear();

        ProfileComboBox.Tag = StringDecoder.DecodeText("ᒼᓒᓙ");

        // Fills both ProfileListBox and ProfileComboBox and returns the profile names.
        // ProfileComboBox.Tag is set just before this call.
        ProfileNames = store.LoadProfiles(ref ProfileListBox, ref ProfileComboBox, true);

        // Given the combo and the loaded names, this lets the registry settings select the active
        // profile in the combo.
        registrySettings.GetActiveSpeechProfileFromRegistry(ref ProfileComboBox, ProfileNames);


        // With no profiles there is nothing to choose, so Choose stays disabled and focus goes to
        // the Start button.
        if (ProfileComboBox.Items.Count < 1)
        {
            ChooseButton.Enabled = false;
            StartButton.Select();
        }

        // Auto-start path: the form tracks the phone form's connection state and leaves Finish
        // disabled until ProgressTimerTick enables it.
        if (FormMainBRALERIX.IsAutoStart)
        {

            // These must be read before RefreshReadyState runs, because its ready branch
            // overwrites StatusLabel's text and color.
            DefaultStatusText = StatusLabel.Text;
            DefaultStatusColor = StatusLabel.ForeColor;
            PhoneForm = phoneForm;
            // Sends the current output and input device indices to the phone form before training
            // is possible.
            PhoneForm.ApplyAudioLevels(ProfileManager.GetTtsDeviceIndex(), ProfileManager.GetSreDeviceIndex());

            // Needs PhoneForm, which the line above assigns. Calling it earlier would dereference
            // null.
            ShowPhoneForm();

            phoneForm.ShowRegistrationStatus(false, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒉᒻᓎᓖᓘᓝᓎᒉᒽᓛᓊᓒᓗᓒᓗᓐ"));

            // Sleeps on the UI thread for half a second, so the form is unresponsive during this
            // time. RefreshReadyState then reads whatever indicator color the phone form has set.
            System.Threading.Thread.Sleep(500);
            RefreshReadyState();
            return;
        }

        // Non-auto-start path: show the final status, hide the progress bar and let the user
        // finish. Start and Choose stay disabled here.
        StatusLabel.Text = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒹᒪᒵᒉᓖᓞᓜᓝᒉᓛᓞᓗᒉᓒᓗᒉᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒖᒸᓗᓕᓢᒉᓖᓘᓍᓎᒗ");
        StatusLabel.ForeColor = System.Drawing.Color.Black;
        LoadProgressBar.Hide();
        FinishButton.Enabled = true;
        Logger.Log(StringDecoder.DecodeText("ᒹᓊᓜᓜᓎᓍᒾᓜᓎᒼᒲᒹᒉᒯᓊᓕᓜᓎᒕᒉᒶᓒᓌᒉᒸᓗᓕᓢ"));
    }



    /// <summary>
    /// Hand the status indicator to the phone form and follow its color
    /// </summary>
    internal void ShowPhoneForm()
    {
        // Gives StatusIndicatorLabel to the phone form by ref and then listens for its color
        // changes. Every call adds another handler, so calling this twice would run
        // RefreshReadyState twice for each change.
        PhoneForm.SetSuppressRegistration(true);
        PhoneForm.SetTitleLabel(ref StatusIndicatorLabel);
        StatusIndicatorLabel.ForeColorChanged += new System.EventHandler(PhoneFormColorChanged);
    }



    /// <summary>
    /// Read the stored training flag
    /// </summary>
    /// <returns></returns>
    internal bool IsFlagEnabled()
    {
        // ReadSetting's object result is cast to string and compared after ToUpper, so the stored
        // text matches whatever its letter case. The section and key are the same two arguments
        // that ConfirmButtonClick and RunTrainingSession pass to WriteSetting.
        string flag = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), 0);
        return flag.ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
    }
    #endregion



    #region Button events
    /// <summary>
    /// Leave the training form
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void ExitButtonClick(object sender, System.EventArgs e)
    {
        // Reports a cancel, not a finish, to AppLifecycle. Dispose then closes and destroys the
        // form.
        AppLifecycle.NotifyDialogCancelled();
        ReadyLabel.Hide();
        Dispose();
    }



    /// <summary>
    /// Continue startup without training
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void FinishButtonClick(object sender, System.EventArgs e)
    {
        // Leaves without training or selecting a profile; AppLifecycle is told the dialog
        // finished.
        AppLifecycle.NotifyDialogFinished();
        Dispose();
    }



    /// <summary>
    /// Show the existing profile selection
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void ChooseButtonClick(object sender, System.EventArgs e)
    {
        // Only switches the right side to selection mode. Nothing is trained or stored until
        // Select or Confirm is clicked.
        ShowProfileSelection();
    }



    /// <summary>
    /// Train the selected profile
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void SelectProfileButtonClick(object sender, System.EventArgs e)
    {
        try
        {
            // With no selection, a message is shown and nothing else happens.
            if (ProfileComboBox.SelectedItem == null)
            {
                System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᑲᒼᓘᓛᓛᓢᒕᒉᓠᓎᒉᓌᓊᓗᓗᓘᓝᒉᓏᓒᓗᓍᒉᓊᒉᓜᓎᓕᓎᓌᓝᓎᓍᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎᒗᑳᒉᒹᓕᓎᓊᓜᓎᒉᓜᓎᓕᓎᓌᓝᒉᓘᓛᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎᒉᓏᓒᓛᓜᓝᒗ"), StringDecoder.DecodeText("ᒸᒴ"));
                return;
            }
            string profileName = ProfileComboBox.SelectedItem.ToString();
            // Passing false tells RunTrainingSession to set FormMainBRALERIX.IsStartupComplete to
            // false; CreateProfile passes true.
            this.RunTrainingSession(profileName, false);
        }
        catch (Exception err)
        {
            // Any exception is logged and swallowed, and the form stays open.
            Logger.Log(StringDecoder.DecodeText("ᒽᓛᓊᓒᓗᒮᓡᓒᓜᓝᓒᓗᓐᒻᓎᓖᓘᓝᓎᒹᓛᓘᓏᓒᓕᓎᒫᓝᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
        }
    }



    /// <summary>
    /// Use the selected profile without training
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void ConfirmButtonClick(object sender, System.EventArgs e)
    {
        // A click with no selection does nothing and gives the user no message.
        if (ProfileComboBox.SelectedItem == null)
            return;
        // Stores the recognition flag for the chosen profile and writes the same setting as a
        // successful training run, then closes the form as finished.
        Store.StoreRecognitionFlag(ProfileComboBox.SelectedItem.ToString(), true);
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
        AppLifecycle.NotifyDialogFinished();
        Dispose();
    }



    /// <summary>
    /// Begin creating or training a new profile
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void StartButtonClick(object sender, System.EventArgs e)
    {
        ResumeSession();
    }



    /// <summary>
    /// Create a profile with the entered name
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void SaveNameButtonClick(object sender, System.EventArgs e)
    {
        // Only an exactly empty string is rejected, so a name made only of spaces passes this
        // check.
        string profileName = NewNameTextBox.Text;
        if (profileName == "")
        {
            System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᓗᓊᓖᓎᒉᓘᓛᒉᓌᓕᓒᓌᓔᒉᒬᓊᓗᓌᓎᓕ"), StringDecoder.DecodeText("ᒸᒴ"));
            return;
        }
        // A name already present in the store is refused, and focus returns to the text box for
        // another try.
        if (Store.ContainsRegistryValue(profileName))
        {
            System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᓗᓊᓖᓎᒉᓒᓜᒉᓊᓕᓛᓎᓊᓍᓢᒉᓞᓜᓎᓍᒗ"), StringDecoder.DecodeText("ᒸᒴ"));
            NewNameTextBox.Focus();
            return;
        }
        // CreateProfile also runs the training session. ShowStartPanel runs afterwards whether
        // creation or training succeeded, although a successful training run has already disposed
        // the form.
        this.CreateProfile(profileName);
        ShowStartPanel();

    }



    /// <summary>
    /// Return from the new profile panel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void CancelButtonClick(object sender, System.EventArgs e)
    {
        ShowStartPanel();

    }



    /// <summary>
    /// Auto-complete the profile list while typing
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void ProfileComboBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        // Opens the drop-down on every key press, including control keys, so the user sees the
        // list while typing.
        System.Windows.Forms.ComboBox comboChecker = (System.Windows.Forms.ComboBox)sender;
        ((System.Windows.Forms.ComboBox)sender).DroppedDown = true;
        // Control characters such as Backspace or Enter are left to the combo's default handling.
        if (char.IsControl(e.KeyChar))
        {
            return;
        }

        // The search text is what lies before the caret plus the typed character. Example: the
        // text is "Alfred", the caret is at 2 and the user types 'i', which gives "Ali".
        string text = comboChecker.Text.Substring(0, comboChecker.SelectionStart) + e.KeyChar;

        // An exact match is tried first, then a prefix match. FindString ignores case and returns
        // the first hit in sorted order.
        int n = comboChecker.FindStringExact(text);
        if (n == -1)
            n = comboChecker.FindString(text);

        // A key that matches no item is swallowed, so the text never drifts away from the list.
        if (n == -1)
        {
            e.Handled = true;
            return;
        }

        // The matched item is selected and the untyped rest is highlighted. Example: "Ali" matches
        // "Alice", SelectionStart = 3 and SelectionLength = 5 - 3 = 2, which highlights "ce".
        comboChecker.SelectedIndex = n;
        comboChecker.SelectionStart = text.Length;
        comboChecker.SelectionLength = comboChecker.Text.Length - comboChecker.SelectionStart;
        e.Handled = true;
    }
    #endregion



    #region Panels

    /// <summary>
    /// Show the panel for naming a new profile
    /// </summary>
    internal void ShowNewProfilePanel()
    {
        // Swaps the left-side start controls for the name-entry group. Finish and Exit are hidden
        // so the user must Save or Cancel.
        StartButton.Hide();
        LeftCaptionLabel.Hide();
        FinishButton.Hide();
        ExitButton.Hide();

        NameLabel.Show();
        NameHintLabel.Show();
        SaveNameButton.Show();
        CancelButton.Show();

        // Makes Enter in the text box trigger SaveNameButtonClick. ShowStartPanel clears it again.
        AcceptButton = SaveNameButton;
        NewNameTextBox.Text = "";
        NewNameTextBox.Show();
        NewNameTextBox.Focus();

    }



    /// <summary>
    /// Show the start panel
    /// </summary>
    internal void ShowStartPanel()
    {
        // The reverse of ShowNewProfilePanel. Finish and Exit are shared with the right side, so
        // they return here even if the profile selection is still open.
        StartButton.Show();
        StartButton.Select();
        LeftCaptionLabel.Show();
        FinishButton.Show();
        ExitButton.Show();

        NewNameTextBox.Hide();
        NameLabel.Hide();
        NameHintLabel.Hide();
        SaveNameButton.Hide();
        CancelButton.Hide();

        // Enter no longer triggers a button after leaving name entry.
        AcceptButton = null;
    }

    /// <summary>
    /// Show the existing profile selection
    /// </summary>
    internal void ShowProfileSelection()
    {
        // Swaps the Choose button for the combo box plus the Select and Confirm buttons. Finish
        // and Exit are hidden as on the left side.
        ChooseButton.Hide();
        RightCaptionLabel.Hide();
        FinishButton.Hide();
        ExitButton.Hide();

        SelectProfileButton.Show();
        ConfirmButton.Show();

        ProfileComboBox.Show();
        ProfileComboBox.Focus();
    }

    /// <summary>
    /// Show the main screen
    /// </summary>
    internal void ShowMainScreen()
    {
        // Choose is enabled again only if the combo has at least one profile.
        ChooseButton.Show();
        ChooseButton.Enabled = ProfileComboBox.Items.Count > 0;
        RightCaptionLabel.Show();
        FinishButton.Show();
        ExitButton.Show();
        SelectProfileButton.Hide();
        ConfirmButton.Hide();
        ProfileComboBox.Hide();
    }
    #endregion



    #region Training

    /// <summary>
    /// Train a profile over a telephone connection
    /// </summary>
    /// <param name="profileName"></param>
    /// <param name="startupComplete"></param>
    /// <returns></returns>
    internal bool RunTrainingSession(string profileName, bool startupComplete)
    {
        // The result stays true only when a call line became active and the wizard returned no
        // error text. A Cancel, a wizard error or an exception gives false.
        bool result = false;
        try
        {
            Logger.Log(StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒉᒽᓛᓊᓒᓗᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎ"));

            bool doNotDisturb = false;
            System.Windows.Forms.ComboBox profileCombo = null;
            // Selects the profile by name with a null combo, so no control on this form changes.
            Store.SelectProfileByName(profileName, ref profileCombo, false);

            // Phone settings are changed only when a phone form exists. The do-not-disturb state
            // is saved first so the success path can restore it.
            if (PhoneForm != null)
            {
                doNotDisturb = PhoneForm.IsDoNotDisturb;
                PhoneForm.SetDoNotDisturb(false);
                PhoneForm.SetAutoAnswer(false);
                PhoneForm.ApplyAudioLevels(ProfileManager.GetTtsDeviceIndex(), ProfileManager.GetSreDeviceIndex());
            }
            // Switches recognizer input on for training; the matching call with false follows
            // after the training steps.
            ProfileManager.ApplySreInput(ref Recognizer, true);
            ProfileManager.SetVoiceMode(ref Voice, AudioRoute.Remote);

            // A global flag set from the caller: true when coming from CreateProfile, false when
            // coming from SelectProfileButtonClick.
            FormMainBRALERIX.IsStartupComplete = startupComplete;
            result = true;

            // Prompts again and again until PhoneForm reports an active line number of 1 or more
            // after OK, or until the user clicks Cancel. The prompt includes the text from
            // ReadRegistryValue.
            bool waitForCall = true;
            while (waitForCall)
            {
                if (System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒉᒉᒾᓜᓒᓗᓐᒉᓊᓗᓢᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓘᓛᒉᓌᓎᓕᓕᒉᓙᓑᓘᓗᓎᒕᒉᒉᒉᒉᒉᒉᒉᒉᒉᑳᒉᒉᓙᓕᓎᓊᓜᓎᒉᓍᓒᓊᓕᒉᓢᓘᓞᓛᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒉᓗᓘᓠᒣᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉ") + ReadRegistryValue() + StringDecoder.DecodeText("ᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒼᒽᒪᓂᒉᒸᒷᒉᒽᒱᒮᒉᒵᒲᒷᒮᑳᑳᒉᒉᒪᓏᓝᓎᓛᒉᓊᒉᓏᓎᓠᒉᓖᓘᓞᓜᓎᒉᓌᓕᓒᓌᓔᓜᒉᓢᓘᓞᒉᓠᓒᓕᓕᒉᓜᓝᓊᓛᓝᑳᒉᒉᓝᓛᓊᓒᓗᓒᓗᓐᒉᒹᒪᒵᒉᓝᓘᒉᓛᓎᓌᓘᓐᓗᓒᓣᓎᒉᓢᓘᓞᓛᒉᓟᓘᓒᓌᓎᑳᒉᒉᓌᓕᓎᓊᓛᓕᓢᒉᓘᓟᓎᓛᒉᓊᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒗᑳᑳᒉᒉᒉᒬᓕᓒᓌᓔᒉᒸᒴᒉᓊᓏᓝᓎᓛᒉᒹᒪᒵᒉᓊᓗᓜᓠᓎᓛᓜᒕᒉᓊᓗᓍᑳᒉᒉᓝᓑᓎᓗᒉᓏᓘᓕᓕᓘᓠᒉᓝᓑᓎᒉᓠᓛᓒᓝᓝᓎᓗᒉᓒᓗᓜᓝᓛᓞᓌᓝᓒᓘᓗᓜᒗᑳ"), StringDecoder.DecodeText("ᒉᒬᓊᓕᓕᒉᒹᒪᒵᒉᒷᓘᓠ"), System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                {
                    // OK with no active line yet (GetActiveLine below 1) shows the prompt again.
                    waitForCall = PhoneForm.GetActiveLine() < 1;
                }
                else
                {
                    // Cancel ends the wait and skips the wizard, but the flag store and input
                    // reset after the if block still run.
                    waitForCall = false;
                    result = false;
                }
            }
            if (result)
            {
                string errorMsg = "";

                // Runs the training wizard for the remote phone mode with this window's handle and
                // the device manager. An empty string means success; any other text is an error
                // message.
                errorMsg = Store.RunTrainingWizard(SpeechRecognitionSettings.SearchMode.RemotePhone, profileName, true, this.Handle.ToInt32(), ProfileManager);

                // On error the message is shown and the call is left up. Do-not-disturb stays off
                // and the form stays open.
                if (errorMsg.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show(errorMsg, StringDecoder.DecodeText("ᒸᒴ"));
                    result = false;
                }
                else
                {
                    // Records the training setting right away, so it is saved even if the hang-up
                    // steps below fail.
                    AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));

                    // Shows a prompt, hangs up the active line, and waits one second if the line
                    // is still busy. The loop repeats until IsLineBusy returns false.
                    bool lineBusy = true;
                    while (lineBusy)
                    {
                        System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒉᒉᒉᒉᒉᒱᒪᒷᒰᒖᒾᒹᒉᓗᓘᓠᒉᒉᒉᑳᑳᒉᒉᒉᒉᒉᒽᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒐᒸᒴᒐ"), StringDecoder.DecodeText("ᒱᓊᓗᓐᒉᒾᓙ"));

                        // The second argument to HangUpLine is true on every pass of the loop.
                        PhoneForm.HangUpLine(PhoneForm.GetActiveLine(), true);
                        if (PhoneForm.IsLineBusy())
                            System.Threading.Thread.Sleep(1000);
                        lineBusy = PhoneForm.IsLineBusy();
                    }

                    // Puts back the do-not-disturb state saved before training. This happens only
                    // on this success path.
                    PhoneForm.SetDoNotDisturb(doNotDisturb);
                    AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
                    AppLifecycle.NotifyDialogFinished();

                    // Closes the form as finished. The statements after the if block still run on
                    // this disposed instance.
                    Dispose();
                }
            }
            // Runs on every path that throws no exception, including Cancel and wizard errors, and
            // it switches recognizer input off again.
            Store.StoreRecognitionFlag(profileName, true);
            ProfileManager.ApplySreInput(ref Recognizer, false);
        }
        catch (Exception exc)
        {
            Logger.Log(StringDecoder.DecodeText("ᒽᓛᓊᓒᓗᒻᓎᓖᓘᓝᓎᒹᓛᓘᓏᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
        }
        // Exceptions are logged and not rethrown, so callers see only this boolean.
        return result;
    }

    /// <summary>
    /// Create a new profile and train it
    /// </summary>
    /// <param name="profileName"></param>
    /// <returns></returns>
    internal bool CreateProfile(string profileName)
    {
        Logger.Log(StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒬᓛᓎᓊᓝᓎᒉᒷᓎᓠᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎ"));
        string result = "";
        // Store.CreateProfile returns error text. An empty result means the profile now exists.
        result = Store.CreateProfile(profileName, SpeechRecognitionSettings.SearchMode.RemotePhone);
        if (result.Length > 0)
        {
            System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᑲᒼᓘᓛᓛᓢᒕᒉᓠᓎᒉᓠᓎᓛᓎᒉᓞᓗᓊᓋᓕᓎᒉᓝᓘᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᓗᓎᓠᒉᓙᓛᓘᓏᓒᓕᓎᒗᑳᒉᒽᓑᓎᒉᓎᓛᓛᓘᓛᒉᓠᓊᓜᒉ") + result, StringDecoder.DecodeText("ᒸᒴ"));
            return false;
        }
        // Returns true once the profile is created, whatever training result RunTrainingSession
        // returns.
        this.RunTrainingSession(profileName, true);
        return true;
    }

    /// <summary>
    /// Check the devices and start training for the current user
    /// </summary>
    internal void ResumeSession()
    {
        try
        {
            Logger.Log(StringDecoder.DecodeText("ᓀᓒᓣᓊᓛᓍᒉᒼᓝᓊᓛᓝᒉᒻᓎᓖᓘᓝᓎᒉᒽᓛᓊᓒᓗᓒᓗᓐᒉᒹᓛᓘᓌᓎᓜᓜ"));
            // Training needs a recognizer input device and a connecting phone. Each missing
            // condition stops with a message box.
            if (!ProfileManager.HasSreInputToken())
            {
                System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᑲᒼᓘᓛᓛᓢᒕᒉᓠᓎᒉᓌᓊᓗᓗᓘᓝᒉᓏᓒᓗᓍᒉᓝᓑᓎᒉᒼᒲᒹᒉᓊᓞᓍᓒᓘᒉᓒᓗᓙᓞᓝᒉᓍᓎᓟᓒᓌᓎᒉᒉᒦᒉᒻᓎᓖᓘᓝᓎᒹᒪᒵᒗ"), StringDecoder.DecodeText("ᒸᒴ"));
                return;
            }

            if (!PhoneForm.IsConnecting)
            {
                System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᑲᒼᓘᓛᓛᓢᒕᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᓒᓜᒉᓗᓘᓝᒉᓛᓎᓐᓒᓜᓝᓎᓛᓎᓍᒗᑳᒉᓀᓑᓎᓗᒉᓒᓝᒉᓒᓜᒕᒉᓢᓘᓞᒉᓠᓒᓕᓕᒉᓜᓎᓎᒉᓢᓘᓞᓛᒉᓍᓎᓏᓊᓞᓕᓝᒉᓙᓛᓘᓡᓢᒉᓗᓊᓖᓎᒉᓍᓒᓜᓙᓕᓊᓢᓎᓍᒉᓒᓗᒉᓐᓛᓎᓎᓗᒉᓘᓗᒉᓝᓑᓎᒉᓍᓒᓜᓙᓕᓊᓢᒉᓋᓎᓕᓘᓠᒗ"), StringDecoder.DecodeText("ᒸᒴ"));
                return;
            }

            bool found = false;
            string result = "";
            // A default profile name is built from FormMainBRALERIX.UserName plus a fixed suffix.
            // `found` here means that name is not yet in the store.
            if (FormMainBRALERIX.UserName != "")
            {
                result = FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒉᓘᓗᒉᒻᓎᓖᓘᓝᓎ");
                found = !Store.ContainsRegistryValue(result);
                if (!found)
                    result = "";
            }
            // With an empty user name, or when the default name is taken, the user types a name in
            // the name-entry panel.
            if (!found)
            {
                ShowNewProfilePanel();
            }
            else
            {
                // When the default name is free, it is created and trained at once, with no name
                // entry.
                this.CreateProfile(result);
                ShowStartPanel();
            }
        }
        catch (Exception err)
        {
            Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐᒹᓛᓘᓌᓎᓜᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
        }
    }
    #endregion



    #region Status

    /// <summary>
    /// Advance the progress bar while the phone starts
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void ProgressTimerTick(object sender, System.EventArgs e)
    {
        // Adds 2 each second, so the bar goes from 0 to 100 in 50 ticks, about 50 seconds.
        // Increment stops at Maximum, so later ticks rerun the block below every second.
        LoadProgressBar.Increment(2);
        // When the bar is full, startup is treated as done: the final status is shown and Finish
        // is enabled, even if the phone never became ready.
        if (LoadProgressBar.Value == 100)
        {
            StatusLabel.Text = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒹᒪᒵᒉᓖᓞᓜᓝᒉᓛᓞᓗᒉᓒᓗᒉᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒖᒸᓗᓕᓢᒉᓖᓘᓍᓎᒗ");
            StatusLabel.ForeColor = System.Drawing.Color.Black;
            ReadyLabel.Show();
            FinishButton.Enabled = true;
        }
    }

    /// <summary>
    /// Raised by StatusIndicatorLabel's ForeColorChanged after ShowPhoneForm subscribes. Every
    /// color change the phone form makes re-evaluates readiness.
    /// </summary>
    internal void PhoneFormColorChanged(object sender, System.EventArgs e)
    {
        RefreshReadyState();
    }



    /// <summary>
    /// Update the form to the phone's connection state
    /// </summary>
    internal void RefreshReadyState()
    {
        // Ready when the indicator color equals ActiveColor exactly. Any other color counts as not
        // ready.
        if (StatusIndicatorLabel.ForeColor == ActiveColor)
        {
            StatusLabel.Enabled = true;
            StatusLabel.Text = StringDecoder.DecodeText("ᒬᓛᓎᓊᓝᓎᒉᓊᒉᒻᓎᓖᓘᓝᓎᒉᒼᓙᓎᓎᓌᓑᒉᒹᓛᓘᓏᓒᓕᓎᒕᒉᓝᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒷᓎᓡᓝᒗ");
            StatusLabel.ForeColor = System.Drawing.Color.Black;
            ProgressTimer.Stop();
            LoadProgressBar.Hide();
            // The bar is reset only here. Example: readiness arrives at value 40, the bar goes
            // back to 0, and a later loss of readiness restarts the full 50-tick count.
            LoadProgressBar.Value = 0;
            // Choose is enabled only when the combo has at least one profile.
            ChooseButton.Enabled = ProfileComboBox.Items.Count > 0;
            StartButton.Enabled = true;
            StartButton.Select();
            // The subtitle is rebuilt from its fixed prefix and the current text from
            // ReadRegistryValue each time the phone becomes ready.
            SubtitleLabel.Text = StringDecoder.DecodeText("ᓂᓘᓞᓛᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᒷᓞᓖᓋᓎᓛᒉᓒᓜᒉᒣᒉᒉ") + this.ReadRegistryValue();
            SubtitleLabel.Enabled = true;
            RightCaptionLabel.Enabled = true;
            LeftCaptionLabel.Enabled = true;
            return;
        }

        // Not ready: the text captured in StartSession comes back, the timer restarts and both
        // action buttons and the captions are disabled.
        StatusLabel.Text = DefaultStatusText;
        ProgressTimer.Start();
        LoadProgressBar.Show();
        ChooseButton.Enabled = false;
        StartButton.Enabled = false;
        SubtitleLabel.Enabled = false;
        RightCaptionLabel.Enabled = false;
        LeftCaptionLabel.Enabled = false;
    }




    /// <summary>
    /// Read the stored setting shown in the subtitle
    /// </summary>
    /// <returns></returns>
    internal string ReadRegistryValue()
    {
        string locator = "";
        // OpenSubKey with a single argument opens the current user's key read-only. It returns
        // null when the key is missing, and an empty string is returned in that case.
        Microsoft.Win32.RegistryKey rgKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
        if (rgKey != null)
        {
            // A missing value also gives an empty string; a value of another type is turned into
            // its ToString text.
            if (rgKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")) != null)
                locator = rgKey.GetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")).ToString();
            // The key is closed only when it was opened; no exception handling surrounds this, so
            // an exception from GetValue would leave the key unclosed.
            rgKey.Close();
        }
        return locator;
    }

    #endregion
}
