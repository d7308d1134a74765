/*
 * A fixed-size About dialog with read-only text boxes, a logo and two buttons, each of which asks
 * the owning main form to switch its list to a tab. The constructor builds the controls, sets the
 * icon and logo, then stores the parent that both click handlers use. Displayed text and control
 * names come from StringDecoder.DecodeText.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

internal class AboutForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Assigned last in the constructor and read on every button click.
    /// </summary>
    internal BRALERIX.FormMainBRALERIX MainBralerix;

    #region << Forms Components>> 

    internal RichTextBox HeaderBox;
    internal System.Windows.Forms.RichTextBox DetailsBox;
    internal System.Windows.Forms.RichTextBox TitleBox;
    internal System.Windows.Forms.PictureBox LogoPictureBox;
    internal System.Windows.Forms.Button FirstButton;
    internal System.Windows.Forms.Button SecondButton;

    internal System.ComponentModel.Container components = null;

    /// <summary>
    /// Needs a non-null parent, because both button handlers dereference MainBralerix with no null
    /// check.
    /// </summary>
    internal AboutForm(BRALERIX.FormMainBRALERIX parent)
    {
        InitializeComponent();
        // Runs after InitializeComponent, since LogoPictureBox only exists once that call has
        // created it.
        base.Icon = AppResources.ApplicationIcon;
        LogoPictureBox.Image = AppResources.GetImage(StringDecoder.DecodeText("ᒹᒪᒵᒶᓞᓝᓎᓍᒗᓓᓙᓐ"));
        MainBralerix = parent;
   }
	
    /// <summary>
    /// Releases components only on an explicit dispose, not on finalization, before the base form
    /// releases its controls.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if (disposing)
        {
            if (components != null) 
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Layout uses absolute pixel positions on a fixed 602x536 client area, and the manual start
    /// position puts the form at 10,10.
    /// </summary>
    internal void InitializeComponent()
    {
        this.HeaderBox = new System.Windows.Forms.RichTextBox();
        this.DetailsBox = new System.Windows.Forms.RichTextBox();
        this.LogoPictureBox = new System.Windows.Forms.PictureBox();
        this.TitleBox = new System.Windows.Forms.RichTextBox();
        this.FirstButton = new System.Windows.Forms.Button();
        this.SecondButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // HeaderBox
        // 
        this.HeaderBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.HeaderBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.HeaderBox.Location = new System.Drawing.Point(13, 52);
        this.HeaderBox.Name = StringDecoder.DecodeText("ᓛᓒᓌᓑᒽᓎᓡᓝᒫᓘᓡᒚ");
        this.HeaderBox.ReadOnly = true;
        this.HeaderBox.Size = new System.Drawing.Size(587, 43);
        this.HeaderBox.TabIndex = 2;
        this.HeaderBox.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᓑᓊᓜᒉᓍᓎᓝᓎᓌᓝᓎᓍᒉᓜᓒᓐᓗᓒᓏᓒᓌᓊᓗᓝᒉᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒉᓗᓘᓒᓜᓎᒉᓝᓑᓛᓘᓞᓐᓑᒉᓝᓑᓎᒉᓕᓘᓌᓊᓕᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᓊᓗᓍᒉᓑᓊᓜᒉᓖᓞᓝᓎᓍᒉᓒᓝᓜᓎᓕᓏᒗᒉᒉᒑᒉᒹᒪᒵᒉᓗᓘᒉᓕᓘᓗᓐᓎᓛᒉᓒᓜᒉᓕᓒᓜᓝᓎᓗᓒᓗᓐᒉᓝᓑᓛᓘᓞᓐᓑᒉᓝᓑᓎᒉᓕᓘᓌᓊᓕᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒗᒉᒒ");
        // 
        // DetailsBox
        // 
        this.DetailsBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.DetailsBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.DetailsBox.Location = new System.Drawing.Point(13, 95);
        this.DetailsBox.Name = StringDecoder.DecodeText("ᓛᓒᓌᓑᒽᓎᓡᓝᒫᓘᓡᒛ");
        this.DetailsBox.ReadOnly = true;
        this.DetailsBox.Size = new System.Drawing.Size(587, 49);
        this.DetailsBox.TabIndex = 3;
        this.DetailsBox.Text = StringDecoder.DecodeText("ᒽᓘᒉᓞᓗᒖᓖᓞᓝᓎᒉᒹᒪᒵᒕᒉᓌᓕᓒᓌᓔᒉᓝᓑᓎᒉᓞᓗᒖᓖᓞᓝᓎᒉᓒᓌᓘᓗᒉᓊᓝᒉᓝᓑᓎᒉᓋᓘᓝᓝᓘᓖᒉᓘᓏᒉᓝᓑᓎᒉᒹᒪᒵᒉᓒᓗᓝᓎᓛᓏᓊᓌᓎᒕᒉᓊᓜᒉᓜᓑᓘᓠᓗᒉᓋᓎᓕᓘᓠᒗᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒑᒉᒶᓞᓝᓒᓗᓐᒉᓍᓘᓎᓜᒉᓗᓘᓝᒉᓒᓖᓙᓊᓌᓝᒉᒹᒪᒵᒐᓜᒉᓊᓋᓒᓕᓒᓝᓢᒉᓝᓘᒉᓑᓎᓊᓛᒉᓠᓑᓎᓗᒉᓢᓘᓞᒉᓌᓊᓕᓕᒉᓏᓛᓘᓖᒉᓊᒉᓝᓎᓕᓎᓕᓙᓑᓘᓗᓎᒗᒉᒒ");
        // 
        // LogoPictureBox
        // 
        this.LogoPictureBox.Location = new System.Drawing.Point(120, 152);
        this.LogoPictureBox.Name = StringDecoder.DecodeText("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒹᒪᒵᒶᓞᓝᓎᓍ");
        this.LogoPictureBox.Size = new System.Drawing.Size(360, 292);
        this.LogoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.LogoPictureBox.TabIndex = 3;
        this.LogoPictureBox.TabStop = false;
        // 
        // TitleBox
        // 
        this.TitleBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.TitleBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.TitleBox.Location = new System.Drawing.Point(16, 16);
        this.TitleBox.Name = StringDecoder.DecodeText("ᓛᓒᓌᓑᒽᓎᓡᓝᒫᓘᓡᒜ");
        this.TitleBox.ReadOnly = true;
        this.TitleBox.Size = new System.Drawing.Size(288, 19);
        this.TitleBox.TabIndex = 1;
        this.TitleBox.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᒱᓊᓜᒉᒶᓞᓝᓎᓍᒉᒲᓝᓜᓎᓕᓏᒉᒪᓞᓝᓘᓖᓊᓝᓒᓌᓊᓕᓕᓢ");
        // 
        // FirstButton
        // 
        this.FirstButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.FirstButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.FirstButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.FirstButton.Location = new System.Drawing.Point(24, 480);
        this.FirstButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒬᓑᓊᓗᓐᓎᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ");
        this.FirstButton.Size = new System.Drawing.Size(264, 40);
        this.FirstButton.TabIndex = 4;
        this.FirstButton.Text = StringDecoder.DecodeText("ᒽᓊᓔᓎᒉᓖᓎᒉᓝᓘᒉᒹᒪᒵᒉᒸᓙᓝᓒᓘᓗᓜᒉᒘᒉᒰᓎᓗᓎᓛᓊᓕᒉᒼᓎᓝᓝᓒᓗᓐᓜᑳᓜᓘᒉᓝᓑᓊᓝᒉᒲᒉᓌᓊᓗᒉᒬᓑᓊᓗᓐᓎᒉᒵᓘᓌᓊᓕᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜ");
        this.FirstButton.Click += new System.EventHandler(this.OnFirstButtonClick);
        // 
        // SecondButton
        // 
        this.SecondButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.SecondButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.SecondButton.ForeColor = System.Drawing.Color.DarkBlue;
        this.SecondButton.Location = new System.Drawing.Point(312, 480);
        this.SecondButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒬᓛᓎᓊᓝᓎᒵᓘᓌᓊᓕᒹᓛᓘᓏᓒᓕᓎ");
        this.SecondButton.Size = new System.Drawing.Size(264, 40);
        this.SecondButton.TabIndex = 5;
        this.SecondButton.Text = StringDecoder.DecodeText("ᒽᓊᓔᓎᒉᓖᓎᒉᓝᓘᒉᒹᒪᒵᒉᒸᓙᓝᓒᓘᓗᓜᒉᒘᒉᒼᓙᓎᓎᓌᓑᒉᒹᓛᓘᓏᓒᓕᓎᓜᑳᓜᓘᒉᓝᓑᓊᓝᒉᒲᒉᓌᓊᓗᒉᒬᓛᓎᓊᓝᓎᒉᓘᓛᒉᒽᓛᓊᓒᓗᒉᓊᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎ");
        this.SecondButton.Click += new System.EventHandler(this.OnSecondButtonClick);
        // 
        // AboutForm
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(602, 536);
        this.Controls.Add(this.SecondButton);
        this.Controls.Add(this.FirstButton);
        this.Controls.Add(this.TitleBox);
        this.Controls.Add(this.LogoPictureBox);
        this.Controls.Add(this.DetailsBox);
        this.Controls.Add(this.HeaderBox);
        this.ForeColor = System.Drawing.Color.Black;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Location = new System.Drawing.Point(10, 10);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecodeText("ᒪᓞᓝᓘᒱᓎᓕᓙᒯᓘᓛᓖ");
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringDecoder.DecodeText("ᒪᓞᓝᓘᒉᒶᓞᓝᓎ");
        this.ResumeLayout(false);
    }

    internal void OnFirstButtonClick(object sender, System.EventArgs e)
    {
        // Switches the parent's list to its options tab; this dialog stays open.
        MainBralerix.SelectListTab(MainBralerix.DataViewHostInstance.OptionsTab);
    }
    internal void OnSecondButtonClick(object sender, System.EventArgs e)
    {
        // Works like the first handler but selects the advanced tab.
        MainBralerix.SelectListTab(MainBralerix.DataViewHostInstance.AdvancedTab);
    }
    #endregion
    #endregion
}
