/*
 * Builds a fixed-size, centered information window with a logo, styled labels, and OK and Cancel
 * buttons. The constructor lays out the controls, applies the shared icon and images from
 * AppResources, and shows the form modelessly straight away. Because it is already visible,
 * calling ShowDialog on the instance afterwards throws InvalidOperationException. TextEventArgs
 * carries a single string for events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data.OleDb;
using System.Web;

using Microsoft.Win32;

using System.Runtime.Versioning;



internal class InfoDialog : System.Windows.Forms.Form
{
    internal System.Windows.Forms.Label TitleLabel;
    internal System.Windows.Forms.Button OkButton;
    internal System.Windows.Forms.PictureBox LogoPictureBox;
    internal System.Windows.Forms.Label VersionLabel, CopyrightLabel, SupportLabel, WebsiteLabel;
    /// <summary>
    /// Hides Form.CancelButton; the button is never assigned to the form's own CancelButton
    /// property, so pressing Escape does not click it.
    /// </summary>
    internal new System.Windows.Forms.Button CancelButton;
    internal System.Windows.Forms.Label PhoneLabel;
    internal System.Windows.Forms.Label EmailLabel;
    /// <summary>
    /// InitializeComponent never creates this container, so it stays null and Dispose skips it.
    /// </summary>
    internal System.ComponentModel.Container components = null;

    internal InfoDialog()
    {
        // Must run first because the lines below use LogoPictureBox, which this method creates.
        InitializeComponent();
        base.Icon = AppResources.AppIcon;
        this.BackgroundImage = AppResources.BackgroundImage;
        LogoPictureBox.Image = AppResources.GetImage(StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒼᓙᓎᓎᓌᓑᒗᓙᓗᓐ"));
        base.ShowInTaskbar = true;
        base.BringToFront();
        // Show and Update make the form visible and painted before the constructor returns.
        base.Show();
        base.Update();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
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
        this.TitleLabel = new System.Windows.Forms.Label();
        this.OkButton = new System.Windows.Forms.Button();
        this.LogoPictureBox = new System.Windows.Forms.PictureBox();
        this.VersionLabel = new System.Windows.Forms.Label();
        this.CopyrightLabel = new System.Windows.Forms.Label();
        this.SupportLabel = new System.Windows.Forms.Label();
        this.EmailLabel = new System.Windows.Forms.Label();
        this.WebsiteLabel = new System.Windows.Forms.Label();
        this.CancelButton = new System.Windows.Forms.Button();
        this.PhoneLabel = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // TitleLabel
        // 
        this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.TitleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, ((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline)), System.Drawing.GraphicsUnit.Point, 0);
        this.TitleLabel.Location = new System.Drawing.Point(384, 40);
        this.TitleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
        this.TitleLabel.Size = new System.Drawing.Size(232, 24);
        this.TitleLabel.TabIndex = 1;
        this.TitleLabel.Text = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓊᓌᓝᓒᓟᓊᓝᓎᒉᒸᓏᓏᓒᓌᓎᒉᒼᓙᓎᓎᓌᓑᒣ");
        this.TitleLabel.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // OkButton
        // 
        this.OkButton.BackColor = System.Drawing.SystemColors.Control;
        this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.OkButton.Location = new System.Drawing.Point(520, 304);
        this.OkButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒸᒴ");
        this.OkButton.Size = new System.Drawing.Size(88, 24);
        this.OkButton.TabIndex = 9;
        this.OkButton.Text = StringDecoder.DecodeText("ᒉᒸᒴᒉ");
        this.OkButton.Click += new System.EventHandler(this.CloseOnClick);
        // 
        // LogoPictureBox
        // 
        this.LogoPictureBox.Location = new System.Drawing.Point(24, 24);
        this.LogoPictureBox.Name = StringDecoder.DecodeText("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒼᓌᓛᓎᓎᓗᒼᓑᓘᓝ");
        this.LogoPictureBox.Size = new System.Drawing.Size(330, 330);
        this.LogoPictureBox.TabIndex = 0;
        this.LogoPictureBox.TabStop = false;
        // 
        // VersionLabel
        // 
        this.VersionLabel.BackColor = System.Drawing.Color.Transparent;
        this.VersionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.VersionLabel.ForeColor = System.Drawing.Color.MediumBlue;
        this.VersionLabel.Location = new System.Drawing.Point(384, 88);
        this.VersionLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓝᓎᓙᒸᓗᓎ");
        this.VersionLabel.Size = new System.Drawing.Size(256, 16);
        this.VersionLabel.TabIndex = 2;
        this.VersionLabel.Text = StringDecoder.DecodeText("ᒚᒗᒉᒉᒸᓙᓎᓗᒉᒶᒼᒉᓀᓘᓛᓍᒗᒉᒉᒉᒰᓘᒉᓝᓘᒉᒽᓘᓘᓕᓜᒉᒘᒉᒼᓙᓎᓎᓌᓑᒗ");
        // 
        // CopyrightLabel
        // 
        this.CopyrightLabel.BackColor = System.Drawing.Color.Transparent;
        this.CopyrightLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
        this.CopyrightLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.CopyrightLabel.Location = new System.Drawing.Point(424, 112);
        this.CopyrightLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓝᓎᓙᒽᓠᓘ");
        this.CopyrightLabel.Size = new System.Drawing.Size(184, 16);
        this.CopyrightLabel.TabIndex = 3;
        this.CopyrightLabel.Text = StringDecoder.DecodeText("ᒑᒉᒲᓏᒉᓒᓗᓜᓝᓛᓞᓌᓝᓎᓍᒕᒉᓒᓗᓜᓎᓛᓝᒉᓝᓑᓎᒉᒬᒭᒉᒒ");
        // 
        // SupportLabel
        // 
        this.SupportLabel.BackColor = System.Drawing.Color.Transparent;
        this.SupportLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.SupportLabel.ForeColor = System.Drawing.Color.MediumBlue;
        this.SupportLabel.Location = new System.Drawing.Point(384, 152);
        this.SupportLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓝᓎᓙᒽᓑᓛᓎᓎ");
        this.SupportLabel.Size = new System.Drawing.Size(240, 16);
        this.SupportLabel.TabIndex = 4;
        this.SupportLabel.Text = StringDecoder.DecodeText("ᒛᒗᒉᒉᒬᓊᓗᓌᓎᓕᒉᓘᓞᓝᒉᓘᓏᒉᓊᓗᓢᒉᒼᓙᓎᓎᓌᓑᒉᒽᓛᓊᓒᓗᓒᓗᓐᒗ");
        // 
        // EmailLabel
        //
        this.EmailLabel.BackColor = System.Drawing.Color.Transparent;
        this.EmailLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.EmailLabel.ForeColor = System.Drawing.Color.MediumBlue;
        this.EmailLabel.Location = new System.Drawing.Point(384, 224);
        this.EmailLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓝᓎᓙᒯᓘᓞᓛ");
        this.EmailLabel.Size = new System.Drawing.Size(240, 16);
        this.EmailLabel.TabIndex = 6;
        this.EmailLabel.Text = StringDecoder.DecodeText("ᒜᒗᒉᒉᒬᓕᓘᓜᓎᒉᒶᒼᒉᓀᓘᓛᓍᒗᒉᒉᒉᒉᒬᓕᓒᓌᓔᒉᒸᒴᒉᓋᓎᓕᓘᓠᒗ");
        // 
        // WebsiteLabel
        // 
        this.WebsiteLabel.BackColor = System.Drawing.Color.Transparent;
        this.WebsiteLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
        this.WebsiteLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.WebsiteLabel.Location = new System.Drawing.Point(416, 176);
        this.WebsiteLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒯᓊᓜᓝᒽᓛᓊᓒᓗᓒᓗᓐ");
        this.WebsiteLabel.Size = new System.Drawing.Size(184, 16);
        this.WebsiteLabel.TabIndex = 5;
        this.WebsiteLabel.Text = StringDecoder.DecodeText("ᒑᒉᒹᒪᒵᒉᓒᓗᓌᓕᓞᓍᓎᓜᒉᓒᓝᓜᒉᓘᓠᓗᒉᓝᓛᓊᓒᓗᓒᓗᓐᒉᒒ");
        // 
        // CancelButton
        // 
        this.CancelButton.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.CancelButton.Location = new System.Drawing.Point(392, 304);
        this.CancelButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒬᓊᓗᓌᓎᓕ");
        this.CancelButton.Size = new System.Drawing.Size(88, 24);
        this.CancelButton.TabIndex = 8;
        this.CancelButton.Text = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ");
        // 
        // PhoneLabel
        //
        this.PhoneLabel.BackColor = System.Drawing.Color.Transparent;
        this.PhoneLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
        this.PhoneLabel.ForeColor = System.Drawing.Color.DarkBlue;
        this.PhoneLabel.Location = new System.Drawing.Point(408, 248);
        this.PhoneLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒬᓊᓗᓌᓎᓕ");
        this.PhoneLabel.Size = new System.Drawing.Size(192, 16);
        this.PhoneLabel.TabIndex = 7;
        this.PhoneLabel.Text = StringDecoder.DecodeText("ᒑᒉᒬᓊᓗᓌᓎᓕᒉᓝᓘᒉᓚᓞᓒᓝᒉᒹᒪᒵᒉᓊᓗᓍᒉᓝᓛᓢᒉᓕᓊᓝᓎᓛᒉᒒ");
        // 
        // InfoDialog
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
        this.ClientSize = new System.Drawing.Size(642, 376);
        this.ControlBox = false;
        this.Controls.Add(this.PhoneLabel);
        this.Controls.Add(this.CancelButton);
        this.Controls.Add(this.WebsiteLabel);
        this.Controls.Add(this.EmailLabel);
        this.Controls.Add(this.SupportLabel);
        this.Controls.Add(this.CopyrightLabel);
        this.Controls.Add(this.VersionLabel);
        this.Controls.Add(this.LogoPictureBox);
        this.Controls.Add(this.OkButton);
        this.Controls.Add(this.TitleLabel);
        this.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.ForeColor = System.Drawing.Color.DarkBlue;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecodeText("ᒹᓒᓌᓝᓞᓛᓎᒯᓘᓛᓖ");
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᒻᓎᓚᓞᓒᓛᓎᓜᒉᒸᓏᓏᓒᓌᓎᒉᒼᓙᓎᓎᓌᓑᒉᓝᓘᒉᓋᓎᒉᒪᓌᓝᓒᓟᓊᓝᓎᓍ");
        this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Wired only to OkButton's Click; Cancel has a DialogResult but no handler.
    /// </summary>
    internal void CloseOnClick(object sender, System.EventArgs e)
    {
        base.Close();
    }
}

/// <summary>
/// Text and Content read and write the same value.
/// </summary>
internal class TextEventArgs : System.EventArgs
{
    internal string Content;
    internal string Text
    {
        get
        {
            return Content;
        }
        set
        {
            Content = value;
        }
    }
}
