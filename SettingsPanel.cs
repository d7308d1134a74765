/*
 * A settings user control that holds several tab pages of combo boxes, labels and pictures, plus a
 * hosted web browser. The constructor creates the tone keys, stores the parent form and calls
 * InitializeComponent and LoadImages. It then switches both tab controls to owner drawing through
 * the one shared DrawTab handler, puts the browser into its tab page, and reselects the DrawnTabs
 * page saved in a stored setting. Dispose releases the Components container before handing off to
 * the base class.
 */
using System;
using System.Windows.Forms;
using BRALERIX;

internal partial class SettingsPanel : UserControl
{
	/// <summary>
	/// The constructor never assigns this, so it stays null until other code sets it.
	/// </summary>
	internal WavePlayer CurrentChannel;
	internal TouchTones ToneKeys;
	/// <summary>
	/// The form passed to the constructor, assigned before InitializeComponent and LoadImages run,
	/// so both calls can already read it.
	/// </summary>
	internal FormMainBRALERIX MainForm;
	internal TabPage GeneralTab;
	internal TabControl MainTabs;
	internal TabPage InfoTab;
	internal Panel ImagePanel;
	internal PictureBox LogoPicture;
	internal Label TitleLabel;
	internal ComboBox LanguageCombo;
	internal ComboBox LanguageIndexCombo;
	internal ComboBox SetupComboBox03;
	internal ComboBox SetupComboBox04;
	internal ComboBox SetupComboBox05;
	internal ComboBox SetupComboBox06;
	internal ComboBox ScaleCombo;
	internal ComboBox SetupComboBox08;
	internal ComboBox SetupComboBox09;
	internal ComboBox SetupComboBox10;
	internal ComboBox LayoutCombo;
	internal ComboBox LayoutTextCombo;
	internal ComboBox DensityCombo;
	internal ComboBox DensityTextCombo;
	internal ComboBox SetupComboBox15;
	internal ComboBox SetupComboBox16;
	internal ComboBox FormatCombo;
	internal ComboBox FormatTextCombo;
	internal ComboBox ColorCombo;
	internal ComboBox ColorTextCombo;
	internal Label SetupLabel01;
	internal Label SetupLabel02;
	internal Label SetupLabel03;
	internal Label SetupLabel04;
	internal Label SetupLabel05;
	internal Label SetupLabel06;
	internal Label SetupLabel07;
	internal Label SetupLabel08;
	internal Label SetupLabel09;
	internal Label SetupLabel10;
	internal Label SetupLabel11;
	internal Button ApplyButton;
	internal Label SetupLabel12;
	internal Label SetupLabel13;
	internal Label SetupLabel14;
	internal Label SetupLabel15;
	internal Label SetupLabel16;
	internal Label SetupLabel17;
	internal Label SetupLabel18;
	internal Label SetupLabel19;
	internal Label SetupLabel20;
	internal Label SetupLabel21;
	internal ComboBox ExtraOptionOneCombo;
	internal ComboBox ExtraOptionTwoCombo;
	internal ComboBox ExtraOptionThreeCombo;
	internal ComboBox ExtraOptionFourCombo;
	internal ComboBox ExtraOptionFiveCombo;
	internal ComboBox ExtraOptionSixCombo;
	internal ComboBox ExtraOptionSevenCombo;
	internal ComboBox ExtraOptionEightCombo;
	internal ComboBox ExtraOptionNineCombo;
	internal ComboBox SecondaryOptionOneCombo;
	internal ComboBox SecondaryOptionTwoCombo;
	internal ComboBox SecondaryOptionThreeCombo;
	internal ComboBox SecondaryOptionFourCombo;
	internal ComboBox SecondaryOptionFiveCombo;
	internal ComboBox SecondaryOptionSixCombo;
	internal ComboBox SecondaryOptionSevenCombo;
	internal ComboBox SecondaryOptionEightCombo;
	internal ComboBox SecondaryOptionNineCombo;
	internal ComboBox SecondaryOptionTenCombo;
	internal ComboBox ExtraOptionTenCombo;
	internal Label ToneLabel01;
	internal Label ToneLabel02;
	internal Label ToneLabel03;
	internal Label ToneLabel04;
	internal Label ToneLabel05;
	internal Label ToneLabel06;
	internal Label ToneLabel07;
	internal Label ToneLabel08;
	internal Label ToneLabel09;
	internal Label ToneLabel10;
	internal Label ToneLabel11;
	internal Label ToneLabel12;
	internal ComboBox PageComboBox01;
	internal ComboBox PageComboBox02;
	internal ComboBox PageComboBox03;
	internal ComboBox PageComboBox04;
	internal ComboBox PageComboBox05;
	internal ComboBox PageComboBox06;
	internal ComboBox PageComboBox07;
	internal ComboBox PageComboBox08;
	internal ComboBox PageComboBox09;
	internal ComboBox PageComboBox10;
	internal ComboBox PageComboBox11;
	internal ComboBox PageComboBox12;
	internal ComboBox PageComboBox13;
	internal ComboBox PageComboBox14;
	internal ComboBox PageComboBox15;
	internal ComboBox PageComboBox16;
	internal ComboBox PageComboBox17;
	internal ComboBox PageComboBox18;
	internal ComboBox PageComboBox19;
	internal ComboBox PageComboBox20;
	internal Label HelpLabel;
	internal LinkLabel WebsiteLink;
	internal Label FooterLabel;
	internal Button CloseButton;
	internal TabPage ExtrasTab;
	internal TabPage AboutTab;
	internal Button CheckUpdateButton;
	internal Label AboutLabel01;
	internal Label AboutLabel02;
	internal Label AboutLabel03;
	internal Label AboutLabel04;
	internal Label AboutLabel05;
	internal Label AboutLabel06;
	internal Label AboutLabel07;
	internal Label AboutLabel08;
	internal Label AboutLabel09;
	internal Label AboutLabel10;
	internal Label AboutLabel11;
	internal Label AboutLabel12;
	internal TabControl DrawnTabs;
	internal ToolTip HintToolTip;
	internal Panel BrowserPanel;
	internal AxSHDocVw.AxWebBrowser Browser;
	internal Label BrowserLabel;
	internal TabPage BrowserTab;
	internal TabPage GuideTab;
	internal Label GuideLabel;
	internal PictureBox FirstPicture;
	internal PictureBox GuidePicture02;
	internal Label GuideLabel01;
	internal Label GuideLabel02;
	internal Label GuideLabel03;
	internal Label GuideLabel04;
	internal Label GuideLabel05;
	internal Label GuideLabel06;
	internal PictureBox FooterPicture;
	internal CheckBox OptionCheckBox;
	internal PictureBox FooterLogo;
	internal Button GuideButton;
	/// <summary>
	/// Container released in Dispose; it may be null, and Dispose checks for that.
	/// </summary>
	internal System.ComponentModel.IContainer Components;

	internal SettingsPanel(FormMainBRALERIX parent)
	{
		// Created first, so ToneKeys is already set when InitializeComponent and LoadImages run.
		ToneKeys = new TouchTones();
		MainForm = parent;
		InitializeComponent();
		LoadImages();
		// With OwnerDrawFixed the control leaves drawing each tab header to the DrawItem handler,
		// and every tab keeps the same fixed size.
		DrawnTabs.DrawMode = TabDrawMode.OwnerDrawFixed;
		DrawnTabs.DrawItem += DrawTab;
		// MainTabs is set up the same way as DrawnTabs, so DrawTab draws the tab headers of both
		// controls.
		MainTabs.DrawMode = TabDrawMode.OwnerDrawFixed;
		MainTabs.DrawItem += DrawTab;
		// Adding Browser here makes it a child of BrowserTab, so it shows only while that page is
		// selected.
		BrowserTab.Controls.Add(Browser);
		// Reads the saved page index for DrawnTabs, with 1 as the default when nothing is stored,
		// so the second page opens first on a fresh setup.
		int num = (int)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒬᓞᓛᓛᓎᓗᓝᒬᓘᓖᓖᓊᓗᓍᓜᒽᓊᓋ"), 1);
		// A saved index can point past the last page, for example after pages are removed. With 4
		// pages, a stored 2 selects page 2, while a stored 6 fails this test and falls through to
		// page 0.
		if (num < DrawnTabs.Controls.Count)
		{
			DrawnTabs.SelectedIndex = num;
			return;
		}
		DrawnTabs.SelectedIndex = 0;
	}
	/// <summary>
	/// This is the standard disposal pattern: managed components are released only on an explicit
	/// Dispose, when disposing is true, and never when the finalizer runs.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && Components != null)
		{
			Components.Dispose();
		}
		// This runs in both cases so the base control always releases its own resources.
		base.Dispose(disposing);
	}
}
