using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The designer part of the panel on the dial tab: its two tab strips, the browser page and the
/// status line the main window writes to.
/// </summary>
internal partial class SettingsPanel : UserControl
{
	internal void InitializeComponent()
	{
		Components = new System.ComponentModel.Container();
		HintToolTip = new ToolTip(Components);
		TitleLabel = new Label();
		TitleLabel.Dock = DockStyle.Top;
		HelpLabel = new Label();
		HelpLabel.Dock = DockStyle.Bottom;
		MainTabs = new TabControl();
		MainTabs.Dock = DockStyle.Fill;
		GeneralTab = new TabPage("General");
		AboutTab = new TabPage("About");
		MainTabs.Controls.AddRange(new Control[] { GeneralTab, AboutTab });
		DrawnTabs = new TabControl();
		DrawnTabs.Dock = DockStyle.Fill;
		BrowserTab = new TabPage("Browser");
		GuideTab = new TabPage("Guide");
		DrawnTabs.Controls.AddRange(new Control[] { BrowserTab, GuideTab });
		// The page shown last is kept, and the constructor shows it again next time.
		DrawnTabs.SelectedIndexChanged += new EventHandler(OnDrawnTabChanged);
		GeneralTab.Controls.Add(DrawnTabs);
		Browser = new AxSHDocVw.AxWebBrowser();
		Browser.Dock = DockStyle.Fill;
		Controls.AddRange(new Control[] { MainTabs, TitleLabel, HelpLabel });
	}

	internal void LoadImages()
	{
		Image tabBackground = AppResources.TabBackground;
		GeneralTab.BackgroundImage = tabBackground;
		AboutTab.BackgroundImage = tabBackground;
		GuideTab.BackgroundImage = tabBackground;
	}

	/// <summary>
	/// Paints a tab header of either tab strip, the selected one bold.
	/// </summary>
	internal void DrawTab(object sender, DrawItemEventArgs e)
	{
		TabControl tabs = (TabControl)sender;
		Font font = e.Index == tabs.SelectedIndex ? new Font(e.Font, FontStyle.Bold) : e.Font;
		e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
		TextRenderer.DrawText(e.Graphics, tabs.TabPages[e.Index].Text, font, e.Bounds, Color.DarkBlue);
	}

	internal void OnDrawnTabChanged(object sender, EventArgs e)
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒬᓞᓛᓛᓎᓗᓝᒬᓘᓖᓖᓊᓗᓍᓜᒽᓊᓋ"), DrawnTabs.SelectedIndex);
	}

	/// <summary>
	/// Shows which part of the program the main window last brought up to date.
	/// </summary>
	internal void SetStatusText(string text)
	{
		TitleLabel.Text = text;
	}

	/// <summary>
	/// Shows the name the program answers to, as just saved.
	/// </summary>
	internal void RefreshStatus()
	{
		HelpLabel.Text = MainForm.DisplayName;
	}
}
