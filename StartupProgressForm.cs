/*
 * A startup splash form that shows itself as soon as it is built and then takes status text and
 * progress values from the caller through ReportProgress. ShowStartupPrompt measures the network
 * delay and asks the user, in a loop, whether to retry, continue or stop. A checkbox controls a
 * WavePlayer that is created on first enable, then paused and resumed, and stopped when the form
 * is disposed; the checkbox state is saved to the app settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using Microsoft.Win32;

[ComVisible(false)]
internal class StartupProgressForm : Form
{
    internal System.Windows.Forms.Timer RefreshTimer;
    internal AppResources Settings;
    internal WavePlayer BackgroundPlayer;
    internal ProgressBar LoadProgress;
    internal Label TitleLabel;
    internal Label StatusLabel;
    internal PictureBox SidePicture;
    internal CheckBox PlaybackCheckBox;
    internal Label HighlightLabel;
    internal PictureBox ExtraPicture;
    /// <summary>
    /// Starts true, but this class creates the player only in the checkbox handler, so
    /// StartPlayback and StopPlayback do nothing before that handler runs.
    /// </summary>
    internal bool PlaybackEnabled = true;
    internal bool DebugLogging = false;
    internal System.ComponentModel.Container Components = null;

    internal StartupProgressForm(bool passedDebugUsingLog)
    {
        // Must run first, because the image assignments below use ExtraPicture and SidePicture.
        InitializeComponent();

        // Set form icon & background image

        Icon = AppResources.AppIcon;
        BackgroundImage = AppResources.GetImage(StringDecoder.DecodeText("ᒵᓊᓞᓗᓌᓑᒗᓓᓙᓐ"));

        ExtraPicture.Image = AppResources.GetImage(StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒗᓐᓒᓏ"));

        // Seconds run from 0 to 59, so the side image is set only for starts at seconds 40 to 59,
        // about one in three.
        if (DateTime.Now.Second > 39)
        {
            SidePicture.Image = AppResources.GetImage(StringDecoder.DecodeText("ᒵᓊᓞᓗᓌᓑᒫᒗᓓᓙᓐ"));
        }

        // Set form show up and be visible

        Show();
        // Show and Update paint the form at once, so it appears before the caller continues.
        Update();

        // Are we debugging Recognizer with log files

        DebugLogging = passedDebugUsingLog;
    }

    // Dispose Form item

    protected override void Dispose(bool disposing)
    {
        // Playback is stopped before base disposal, on both the disposing and the finalizer path.
        if (BackgroundPlayer != null)
        {
            BackgroundPlayer.StopPlayback(false);
        }

        if (disposing && Components != null)
        {
            Components.Dispose();
        }

        base.Dispose(disposing);
    }

    // Required method for Designer support - do not modify
    // the contents of this method with the code editor.

    internal void InitializeComponent()
    {
        LoadProgress = new ProgressBar();
        TitleLabel = new Label();
        StatusLabel = new Label();
        SidePicture = new PictureBox();
        PlaybackCheckBox = new CheckBox();
        HighlightLabel = new Label();
        ExtraPicture = new PictureBox();
        SuspendLayout();
        // 
        // LoadProgress
        // 
        LoadProgress.Location = new Point(248, 122);
        LoadProgress.Maximum = 120;
        LoadProgress.Name = StringDecoder.DecodeText("ᓙᓛᓘᓐᓛᓎᓜᓜᒫᓊᓛᒼᓝᓊᓛᓝᓞᓙ");
        LoadProgress.Size = new Size(224, 13);
        LoadProgress.TabIndex = 2;
        LoadProgress.Value = 2;
        // 
        // TitleLabel
        // 
        TitleLabel.BackColor = Color.Transparent;
        TitleLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        TitleLabel.ForeColor = Color.FromArgb(51, 102, 153);
        TitleLabel.Location = new Point(250, 98);
        TitleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓝᓊᓛᓝᓞᓙᓀᓊᓒᓝ");
        TitleLabel.Size = new Size(217, 18);
        TitleLabel.TabIndex = 1;
        TitleLabel.Text = StringDecoder.DecodeText("ᒉᒹᓕᓎᓊᓜᓎᒉᓠᓊᓒᓝᒉᓠᓑᓒᓕᓎᒉᒹᒪᒵᒉᓒᓗᓒᓝᓒᓊᓕᓒᓣᓎᓜᒗᒗᒗᒗᒉ");
        TitleLabel.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // StatusLabel
        // 
        StatusLabel.BackColor = Color.Transparent;
        StatusLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        StatusLabel.ForeColor = Color.FromArgb(51, 102, 153);
        StatusLabel.Location = new Point(184, 140);
        StatusLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓝᓊᓛᓝᓞᓙᒼᓝᓊᓝᓞᓜ");
        StatusLabel.Size = new Size(354, 16);
        StatusLabel.TabIndex = 3;
        StatusLabel.Text = StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᓒᓗᓐᒉᒼᓢᓜᓝᓎᓖᒗᒗᒗ");
        StatusLabel.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // SidePicture
        // 
        SidePicture.BackColor = Color.Transparent;
        SidePicture.Location = new Point(0, 0);
        SidePicture.Name = StringDecoder.DecodeText("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒵᓊᓞᓗᓌᓑᒫ");
        SidePicture.Size = new Size(140, 254);
        SidePicture.TabIndex = 26;
        SidePicture.TabStop = false;
        // 
        // PlaybackCheckBox
        // 
        PlaybackCheckBox.BackColor = Color.Transparent;
        PlaybackCheckBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        PlaybackCheckBox.ForeColor = Color.FromArgb(51, 102, 153);
        PlaybackCheckBox.Location = new Point(481, 4);
        PlaybackCheckBox.Name = StringDecoder.DecodeText("ᓌᓑᓎᓌᓔᒫᓘᓡᒹᓕᓊᓢᒭᓛᓞᓖᓜ");
        PlaybackCheckBox.Size = new Size(112, 16);
        PlaybackCheckBox.TabIndex = 5;
        PlaybackCheckBox.Text = StringDecoder.DecodeText("ᒹᓕᓊᓢᒉᓊᓍᓘᓗᓍᓘᒉᓍᓛᓞᓖᓜ");
        PlaybackCheckBox.CheckedChanged += new EventHandler(OnPlaybackToggled);
        // 
        // HighlightLabel
        // 
        HighlightLabel.BackColor = Color.Transparent;
        HighlightLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
        HighlightLabel.ForeColor = Color.FromArgb(153, 51, 51);
        HighlightLabel.Location = new Point(480, 72);
        HighlightLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒿᓎᓛᓜᓒᓘᓗ");
        HighlightLabel.Size = new Size(96, 24);
        HighlightLabel.TabIndex = 4;
        HighlightLabel.Text = StringDecoder.DecodeText("ᒿᓎᓛᓜᓒᓘᓗᒉᒚᒗᒚ");
        HighlightLabel.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // ExtraPicture
        // 
        ExtraPicture.BackColor = Color.Transparent;
        ExtraPicture.Location = new Point(516, 97);
        ExtraPicture.Name = StringDecoder.DecodeText("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒼᓔᓢᓙᓎ");
        ExtraPicture.Size = new Size(54, 24);
        ExtraPicture.TabIndex = 27;
        ExtraPicture.TabStop = false;
        ExtraPicture.Visible = false;
        // 
        // StartupProgressForm
        // 
        AutoScaleBaseSize = new Size(5, 13);
        BackColor = Color.White;
        ClientSize = new Size(589, 252);
        ControlBox = false;
        Controls.Add(ExtraPicture);
        Controls.Add(HighlightLabel);
        Controls.Add(PlaybackCheckBox);
        Controls.Add(SidePicture);
        Controls.Add(StatusLabel);
        Controls.Add(TitleLabel);
        Controls.Add(LoadProgress);
        Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        ForeColor = Color.DarkBlue;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        Name = StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᓞᓙᒯᓘᓛᓖ");
        StartPosition = FormStartPosition.CenterScreen;
        Text = StringDecoder.DecodeText("ᓀᓎᓕᓌᓘᓖᓎᒉ㑼ᒉᒪᓍᓘᓗᓍᓘᒉᒹᓎᓛᓜᓘᓗᓊᓕᒉᒪᓞᓍᓒᓘᒉᒵᓒᓗᓔ");
        ResumeLayout(false);
    }

    /// <summary>
    /// Returns false only when the user picks Abort. Retry measures again and repeats the prompt,
    /// while Ignore and Cancel end with true. In debug mode the loop is skipped after the first
    /// measurement, and the result is true.
    /// </summary>
    internal bool ShowStartupPrompt()
    {
        bool result = false;
        
        Settings.MeasureNetworkDelay(true);

        while (result == false && BRALERIX.FormMainBRALERIX.IsDebugMode == false)
        {
            DialogResult dr;

            object reason = StringDecoder.DecodeText("");
            object outputDeviceEx = StringDecoder.DecodeText("");

            // CreateSubKey opens the key under the current user and creates it if it is missing;
            // when it returns null, the decoded literals above stay as defaults.
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"));

            if (rk != null)
            {
                reason = rk.GetValue(StringDecoder.DecodeText("ᒭᓒᓍᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
                outputDeviceEx = rk.GetValue(StringDecoder.DecodeText("ᒭᓘᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
            }

            // Both stored values are uppercased and compared with decoded constants; only when
            // both differ is the two-button Retry/Cancel prompt shown, otherwise the
            // Abort/Retry/Ignore one.
            if (reason.ToString().ToUpper() != StringDecoder.DecodeText("ᒽᒻᒾᒮ") && outputDeviceEx.ToString().ToUpper() != StringDecoder.DecodeText("ᒯᒪᒵᒼᒮ"))
            {
                dr = MessageBox.Show(StringDecoder.DecodeText("ᒹᒪᒵᒉᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉᓛᓎᓚᓞᓒᓛᓎᓜᒉᓊᓗᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒗᒉᒉᒉᑳᒽᓘᒉᓌᓑᓎᓌᓔᒉᓢᓘᓞᓛᒉᒹᒬᒐᓜᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒕᒉᓝᓛᓢᒉᓕᓊᓞᓗᓌᓑᓒᓗᓐᒉᒉᒉᒉᑳᒲᓗᓝᓎᓛᓗᓎᓝᒉᒮᓡᓙᓕᓘᓛᓎᓛᒗᒉᒉᒽᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒻᓎᓝᓛᓢᒗᑳ"), StringDecoder.DecodeText("ᒷᓘᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗ"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
            }
            else
            {
                dr = MessageBox.Show(StringDecoder.DecodeText("ᒹᒪᒵᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓗᓍᒉᓊᓗᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒗᒉᑳᑳᒽᓘᒉᓌᓑᓎᓌᓔᒉᓢᓘᓞᓛᒉᒹᒬᒐᓜᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒕᒉᓝᓛᓢᒉᓕᓊᓞᓗᓌᓑᓒᓗᓐᒉᒉᒉᒉᑳᒲᓗᓝᓎᓛᓗᓎᓝᒉᒮᓡᓙᓕᓘᓛᓎᓛᒗᒉᒉᒽᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒻᓎᓝᓛᓢᒗᑳᑳᓂᓘᓞᓛᒉᓙᓎᓛᓜᓘᓗᓊᓕᒉᓏᓒᓛᓎᓠᓊᓕᓕᒉᓖᓊᓢᒉᓋᓎᒉᓋᓕᓘᓌᓔᓒᓗᓐᒉᒹᒪᒵᒉᓜᓙᓎᓌᓒᓏᓒᓌᓊᓕᓕᓢᒗᒉᒉᒉᒉᑳᒬᓑᓎᓌᓔᒉᓊᓍᓟᓊᓗᓌᓎᓍᒉᓜᓎᓝᓝᓒᓗᓐᓜᒉᓞᓗᓍᓎᓛᒉᒋᒯᓒᓛᓎᓠᓊᓕᓕᒗᒋᑳᑳᒹᒪᒵᒉᓌᓊᓗᒉᓛᓞᓗᒉᓠᓒᓝᓑᓘᓞᓝᒉᓊᓗᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒤᒉᓑᓘᓠᓎᓟᓎᓛᒕᒉᒉᒉᒉᑳᓘᓗᒖᓕᓒᓗᓎᒉᓛᓎᓜᓘᓞᓛᓌᓎᓜᒉᓊᓗᓍᒉᓍᓘᓌᓞᓖᓎᓗᓝᓊᓝᓒᓘᓗᒉᓠᓒᓕᓕᒉᓗᓘᓝᒉᓋᓎᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒗᒉᒉᒉᒉᑳᒪᓕᓜᓘᒕᒉᓊᓕᓕᒉᓘᓗᒖᓕᓒᓗᓎᒉᓏᓞᓗᓌᓝᓒᓘᓗᓜᒉᓠᓒᓕᓕᒉᓋᓎᒉᓍᓒᓜᓊᓋᓕᓎᓍᒗᑳᑳᒽᓘᒉᓌᓘᓗᓝᓒᓗᓞᓎᒉᓕᓊᓞᓗᓌᓑᓒᓗᓐᒉᒹᒪᒵᒉᓊᓗᓢᓠᓊᓢᒕᒉᓌᓕᓒᓌᓔᒉᒲᓐᓗᓘᓛᓎᒗ"), StringDecoder.DecodeText("ᒷᓘᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗ"), MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
            }

            // Cancel can only come from the first prompt, and Abort and Ignore only from the
            // second.
            switch (dr)
            {
                case DialogResult.Abort:

                    result = true;

                    return false;

                case DialogResult.Retry:

                    Settings.MeasureNetworkDelay(true);

                    result = false;

                    break;

                case DialogResult.Ignore:

                    BRALERIX.FormMainBRALERIX.IsDebugMode = false;

                    result = true;

                    break;

                case DialogResult.Cancel:

                    result = true;

                    break;
            }
        }
        
        return true;
    }

    internal void ReportProgress(string str, int progress)
    {
        // The message queue is pumped ten times, with any exception swallowed, so pending input
        // and paint events run before the bar moves.
        for (int i = 0; i < 10; i++)
        {
            try
            {
                Application.DoEvents();
            }
            catch
            {
            }

        }

        // progress must stay within 0 to 120, the bar's range, or setting Value throws
        // ArgumentOutOfRangeException, which nothing here catches.
        if (DebugLogging)
        {
            Logger.Log(str);
        }

        // Set progress bar value

        LoadProgress.Value = progress;

        // Set the label text

        StatusLabel.Text = str;

        // Update the UI

        Update();
    }

    // Fix mouse cursor

    internal void ResetCursor(object sender, EventArgs e)
    {
        this.Cursor = Cursors.Default;

        Update();
    }

    internal void OnPlaybackToggled(object sender, EventArgs e)
    {
        try
        {
            // Checking the box creates the player on first use, resumes one that is already active
            // and otherwise starts its background work; unchecking only pauses an existing player.
            PlaybackEnabled = PlaybackCheckBox.Checked;

            if (PlaybackEnabled)
            {
                if (BackgroundPlayer == null)
                {
                    BackgroundPlayer = new WavePlayer();
                }

                if (BackgroundPlayer.IsActive)
                {
                    BackgroundPlayer.Resume(true);
                }
                else
                {
                    BackgroundPlayer.StartBackgroundWork();
                }
            }
            else
            {
                if (BackgroundPlayer != null)
                {
                    BackgroundPlayer.Pause();
                }
            }

            // The state is saved as one of two decoded values only after the player call succeeds,
            // so a failed start is logged and the setting is not written.
            AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒼᓝᓊᓛᓝᓞᓙᒼᓑᓞᓝᓍᓘᓠᓗ"), StringDecoder.DecodeText("ᒵᓊᓞᓗᓌᓑᒺᓞᓒᓎᓝᓕᓢ"), PlaybackEnabled ? StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ") : StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
        }
        catch (Exception exception1)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒫᓘᓡᒹᓕᓊᓢᒭᓛᓞᓖᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception1.ToString());
        }
    }

    /// <summary>
    /// Pause keeps the player object, so StartPlayback can resume it later; both methods do nothing
    /// when no player exists.
    /// </summary>
    internal void StopPlayback()
    {
        if (BackgroundPlayer != null)
        { 
            BackgroundPlayer.Pause();
        }
    }

    internal void StartPlayback()
    {
        if (BackgroundPlayer != null)
        {
            BackgroundPlayer.Resume(true);
        }
    }
}
