/*
 * Builds a fixed-size tool window that lays a white panel of seven read-only text lines over an
 * embedded browser control, then appends version, serial, machine, settings and trial details
 * after each line's preset caption. The constructor runs InitializeComponent, which creates the
 * controls and sets the captions, and then ApplyLicenseDetails, which appends values with +=, so
 * calling it a second time would add a second copy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AxSHDocVw;


internal partial class TrialInfoForm : Form
{
	internal AxWebBrowser WebBrowser;

	internal Panel InfoPanel;

	internal TextBox InfoLine1;

	internal TextBox InfoLine5;

	internal TextBox InfoLine2;

	internal TextBox InfoLine7;

	internal TextBox InfoLine6;

	internal TextBox InfoLine3;

	internal TextBox InfoLine4;

	/// <summary>
	/// Nothing here assigns it, so it stays null and Dispose skips it.
	/// </summary>
	internal Container Components;

	internal TrialInfoForm(ProtectedLicense bralerixLicense, BRALERIX.FormMainBRALERIX.ConnectTrialStatus bralerixConnectTrialStatus, int trialTimeLeft, DateTime trialExpires)
	{
		this.Components = null;
		this.InitializeComponent();
		base.Icon = AppResources.AppIcon;
		// This must run after InitializeComponent, because it fills in text boxes that are created
		// there.
		this.ApplyLicenseDetails(bralerixLicense, bralerixConnectTrialStatus, trialTimeLeft, trialExpires);
		// Focus goes to the browser rather than the first read-only line.
		this.WebBrowser.Select();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (this.Components != null)
			{
				this.Components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Appends each detail after the caption its line shows. The trial line shows only while trial
	/// time is left.
	/// </summary>
	internal void ApplyLicenseDetails(ProtectedLicense license, BRALERIX.FormMainBRALERIX.ConnectTrialStatus trialStatus, int trialTimeLeft, DateTime trialExpires)
	{
		this.InfoLine1.Text += Application.ProductVersion;
		this.InfoLine2.Text += license.GetSerialNumber();
		this.InfoLine3.Text += ClockSource.GetCurrent().GetMachineId();
		this.InfoLine4.Text += license.GetSharedSettings()[StringDecoder.DecodeText("ᒹᒪᒵᒼᓎᓛᒷᓞᓖ")];
		this.InfoLine5.Text += license.GetSharedSettings()[StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ")];
		this.InfoLine6.Text += trialStatus;
		// For example, 90 seconds left shows "90 s, " followed by the expiry's default text form.
		this.InfoLine7.Text += trialTimeLeft + " s, " + trialExpires;
		// At zero or negative time left, the line stays hidden as InitializeComponent first set
		// it.
		this.InfoLine7.Visible = trialTimeLeft > 0;
	}

	/// <summary>
	/// OcxState has to be set between BeginInit and EndInit, or the ActiveX control will not
	/// restore it.
	/// </summary>
	internal void InitializeComponent()
	{
		System.Resources.ResourceManager @do = new System.Resources.ResourceManager(typeof(TrialInfoForm));
		this.WebBrowser = new AxSHDocVw.AxWebBrowser();
		this.InfoPanel = new Panel();
		this.InfoLine7 = new TextBox();
		this.InfoLine2 = new TextBox();
		this.InfoLine1 = new TextBox();
		this.InfoLine4 = new TextBox();
		this.InfoLine3 = new TextBox();
		this.InfoLine5 = new TextBox();
		this.InfoLine6 = new TextBox();
		this.WebBrowser.BeginInit();
		this.InfoPanel.SuspendLayout();
		base.SuspendLayout();
		this.WebBrowser.Enabled = true;
		this.WebBrowser.Location = new Point(0, 0);
		this.WebBrowser.OcxState = (AxHost.State)@do.GetObject(StringDecoder.DecodeText("ᓊᓡᓀᓎᓋᒫᓛᓘᓠᓜᓎᓛᒪᓋᓘᓞᓝᒹᓊᓐᓎᒗᒸᓌᓡᒼᓝᓊᓝᓎ"));
		this.WebBrowser.Size = new Size(730, 568);
		this.WebBrowser.TabIndex = 0;
		this.WebBrowser.TabStop = false;
		this.InfoPanel.BackColor = Color.White;
		this.InfoPanel.BorderStyle = BorderStyle.FixedSingle;
		this.InfoPanel.Controls.Add(this.InfoLine7);
		this.InfoPanel.Controls.Add(this.InfoLine2);
		this.InfoPanel.Controls.Add(this.InfoLine1);
		this.InfoPanel.Controls.Add(this.InfoLine4);
		this.InfoPanel.Controls.Add(this.InfoLine3);
		this.InfoPanel.Controls.Add(this.InfoLine5);
		this.InfoPanel.Controls.Add(this.InfoLine6);
		this.InfoPanel.Location = new Point(122, 112);
		this.InfoPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒪᓋᓘᓞᓝᒹᓊᓐᓎ");
		this.InfoPanel.Size = new Size(392, 112);
		this.InfoPanel.TabIndex = 0;
		this.InfoLine7.BackColor = Color.White;
		this.InfoLine7.BorderStyle = BorderStyle.None;
		this.InfoLine7.ForeColor = Color.Black;
		this.InfoLine7.Location = new Point(13, 104);
		this.InfoLine7.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒽᓛᓒᓊᓕᒲᓗᓏᓘ");
		this.InfoLine7.ReadOnly = true;
		this.InfoLine7.Size = new Size(368, 13);
		this.InfoLine7.TabIndex = 7;
		this.InfoLine7.Text = StringDecoder.DecodeText("ᒽᓛᓒᓊᓕᒉᒲᓗᓏᓘᒣᒉ");
		this.InfoLine7.Visible = false;
		this.InfoLine2.BackColor = Color.White;
		this.InfoLine2.BorderStyle = BorderStyle.None;
		this.InfoLine2.ForeColor = Color.Black;
		this.InfoLine2.Location = new Point(13, 24);
		this.InfoLine2.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᒪᒵᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ");
		this.InfoLine2.ReadOnly = true;
		this.InfoLine2.Size = new Size(368, 13);
		this.InfoLine2.TabIndex = 2;
		this.InfoLine2.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᒼᓎᓛᓒᓊᓕᒉᒷᓞᓖᓋᓎᓛᒣᒉ");
		this.InfoLine1.BackColor = Color.White;
		this.InfoLine1.BorderStyle = BorderStyle.None;
		this.InfoLine1.ForeColor = Color.Black;
		this.InfoLine1.Location = new Point(13, 8);
		this.InfoLine1.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᒪᒵᒿᓎᓛᓜᓒᓘᓗᒷᓞᓖᓋᓎᓛ");
		this.InfoLine1.ReadOnly = true;
		this.InfoLine1.Size = new Size(368, 13);
		this.InfoLine1.TabIndex = 1;
		this.InfoLine1.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᒿᓎᓛᓜᓒᓘᓗᒉᒷᓞᓖᓋᓎᓛᒣᒉ");
		this.InfoLine4.BackColor = Color.White;
		this.InfoLine4.BorderStyle = BorderStyle.None;
		this.InfoLine4.ForeColor = Color.Black;
		this.InfoLine4.Location = new Point(13, 56);
		this.InfoLine4.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ");
		this.InfoLine4.ReadOnly = true;
		this.InfoLine4.Size = new Size(368, 13);
		this.InfoLine4.TabIndex = 4;
		this.InfoLine4.Text = StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᒼᓎᓛᓒᓊᓕᒉᒷᓞᓖᓋᓎᓛᒣᒉ");
		this.InfoLine3.BackColor = Color.White;
		this.InfoLine3.BorderStyle = BorderStyle.None;
		this.InfoLine3.ForeColor = Color.Black;
		this.InfoLine3.Location = new Point(13, 40);
		this.InfoLine3.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᒬᒱᓊᓜᓑᒬᓘᓍᓎ");
		this.InfoLine3.ReadOnly = true;
		this.InfoLine3.Size = new Size(368, 13);
		this.InfoLine3.TabIndex = 3;
		this.InfoLine3.Text = StringDecoder.DecodeText("ᒹᒬᒉᒱᓊᓜᓑᒉᒬᓘᓍᓎᒣᒉ");
		this.InfoLine5.BackColor = Color.White;
		this.InfoLine5.BorderStyle = BorderStyle.None;
		this.InfoLine5.ForeColor = Color.Black;
		this.InfoLine5.Location = new Point(13, 72);
		this.InfoLine5.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒾᓜᓎᓛᒷᓊᓖᓎ");
		this.InfoLine5.ReadOnly = true;
		this.InfoLine5.Size = new Size(368, 13);
		this.InfoLine5.TabIndex = 5;
		this.InfoLine5.Text = StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᒾᓜᓎᓛᒉᒷᓊᓖᓎᒣᒉ");
		this.InfoLine6.BackColor = Color.White;
		this.InfoLine6.BorderStyle = BorderStyle.None;
		this.InfoLine6.ForeColor = Color.Black;
		this.InfoLine6.Location = new Point(13, 88);
		this.InfoLine6.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒹᓕᓊᓗ");
		this.InfoLine6.ReadOnly = true;
		this.InfoLine6.Size = new Size(368, 13);
		this.InfoLine6.TabIndex = 6;
		this.InfoLine6.Text = StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᒹᓕᓊᓗᒣᒉ");
		this.AutoScaleBaseSize = new Size(5, 13);
		base.ClientSize = new Size(634, 402);
		base.Controls.Add(this.InfoPanel);
		base.Controls.Add(this.WebBrowser);
		this.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
		base.MaximizeBox = false;
		base.Name = StringDecoder.DecodeText("ᒪᓋᓘᓞᓝᒯᓘᓛᓖ");
		this.Text = StringDecoder.DecodeText("ᒪᓋᓘᓞᓝᒉᒪᓍᓘᓗᓍᓘᒉᒹᒪᒵ");
		this.WebBrowser.EndInit();
		this.InfoPanel.ResumeLayout(false);
		base.ResumeLayout(false);
	}
}
