/*
 * Shows a read-only transcript in a small tool window beside the main form and offers menu
 * commands to save it, clear it, restyle it, speak it into audio files, or fill it by recognising
 * speech from an audio file. The main form feeds text in through AppendSpokenText,
 * AppendTranscriptText and AppendMessage; each sets the selection formatting before appending, and
 * ApplyTextStyle puts the user's font and colour back afterwards. The menu settings and the font
 * live under one registry key: LoadUserSettings reads each value or seeds a default, and the
 * toggle handlers write changes back. A 500 ms timer that restarts on every move either docks the
 * window at a fixed offset from the main form or snaps it to screen edges. StartSession must run
 * before SetOptionLabels or SetValueLabels, because it fills the arrays those two index into.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Web;
using System.Web.Services;
using System.Drawing;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Threading;

using BRALERIX;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
internal partial class SpeechTranscriptForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Owner form that supplies position, visibility, debug mode, display name, error state and
	/// last command. It is assigned only after InitializeComponents, so it must not be used while
	/// the controls are being built.
	/// </summary>
	internal FormMainBRALERIX mainForm;
	/// <summary>
	/// Value of mainForm.LastCommandHeard at the last AppendSpokenText call. A change in it lets
	/// that method clear the main form's error flag.
	/// </summary>
	internal string lastSourceText;
	/// <summary>
	/// True while the window sits at the main form's location plus (720, 8). When docked the window
	/// is kept off the taskbar, and RestoreAndShowOnTop does nothing.
	/// </summary>
	internal bool isDocked;
	/// <summary>
	/// Debounce timer that is started after a move. It stops itself on its first tick, so each
	/// burst of moves produces one SnapWindowPosition call.
	/// </summary>
	internal System.Windows.Forms.Timer refreshTimer;
	/// <summary>
	/// Filled by SplitConfigLists from four comma-separated lists. The items keep their surrounding
	/// spaces until SetOptionLabels or SetValueLabels trims them.
	/// </summary>
	internal string[] columnOneValues;
	internal string[] columnTwoValues;
	internal string[] columnThreeValues;
	internal string[] columnFourValues;
	/// <summary>
	/// Rows of regex pattern (column 0) and replacement (column 1). AppendSpokenText applies them
	/// in row order, so each row sees the output of the rows before it.
	/// </summary>
	internal string[,] pageReplacements;
	/// <summary>
	/// Font and colour the user chose. ApplyTextStyle applies them to new text and SaveFontSetting
	/// persists them.
	/// </summary>
	internal Font textFont;
	internal Color textColor;
	/// <summary>
	/// Phrases gathered during file recognition. The text is reset when a file starts and rewritten
	/// by OnSpeechPaused when the stream ends.
	/// </summary>
	internal string recognizedText;
	/// <summary>
	/// DateTime ticks of the last Escape press. OnSpeechPaused sets this to a time five seconds
	/// ahead.
	/// </summary>
	internal long lastKeyTicks;
	internal SpeechLib.SpVoice speechSynthesizer;
	/// <summary>
	/// Shared by the synthesis and the recognition paths. Each run replaces the reference, so only
	/// the most recent stream stays reachable through this field.
	/// </summary>
	internal SpeechLib.SpFileStream audioFileStream;
	internal SpeechLib.SpInprocRecognizerClass fileRecognizer;
	internal System.Windows.Forms.RichTextBox transcriptBox;
	internal System.Windows.Forms.ProgressBar progressBar;
	internal System.Windows.Forms.Label redIndicator;
	internal System.Windows.Forms.Label limeIndicator;
	internal System.Windows.Forms.Label yellowIndicator;
	internal System.Windows.Forms.MenuItem timestampItem;
	internal System.Windows.Forms.MenuItem saveItem;
	internal System.Windows.Forms.MenuItem clearItem;
	internal System.Windows.Forms.MenuItem limitMenu;
	internal System.Windows.Forms.MenuItem openFolderItem;
	internal System.Windows.Forms.MenuItem limitLengthItem;
	internal System.Windows.Forms.MenuItem keepAllItem;
	internal System.Windows.Forms.MainMenu mainMenu;
	internal System.Windows.Forms.MenuItem fileMenu;
	internal System.Windows.Forms.MenuItem fileSeparatorItem;
	internal System.Windows.Forms.MenuItem alwaysOnTopItem;
	internal System.Windows.Forms.Label hourLabel;
	internal System.Windows.Forms.Label minuteLabel;
	internal System.Windows.Forms.Label secondLabel;
	internal System.Windows.Forms.Label optionFourLabel;
	internal System.Windows.Forms.Label hiddenTagLabel;
	internal System.Windows.Forms.Label optionOneLabel;
	internal System.Windows.Forms.Label optionTwoLabel;
	internal System.Windows.Forms.Label optionThreeLabel;
	internal System.Windows.Forms.FontDialog fontDialog;
	internal System.Windows.Forms.MenuItem fontItem;
	internal System.Windows.Forms.MenuItem viewSeparatorItem;
	internal System.Windows.Forms.MenuItem logSeparatorItem;
	internal System.Windows.Forms.Label titleLabel;
	internal System.Windows.Forms.Panel bottomPanel;
	internal System.Windows.Forms.Label ellipsisLabel;
	internal System.Windows.Forms.MenuItem optionsMenu;
	internal System.Windows.Forms.MenuItem speechMenu;
	internal System.Windows.Forms.MenuItem enableSpeechItem;
	internal System.Windows.Forms.MenuItem enableDictationItem;
	internal System.Windows.Forms.MenuItem disableSpeechItem;
	internal System.Windows.Forms.MenuItem disableDictationItem;
	internal System.Windows.Forms.MenuItem importMenu;
	internal System.Windows.Forms.MenuItem importSpeakItem;
	internal System.Windows.Forms.MenuItem importPlainItem;
	internal System.Windows.Forms.MenuItem speechSeparatorItem;
	internal System.Windows.Forms.MenuItem viewSeparatorTwoItem;
	internal System.ComponentModel.Container components;
	/// <summary>
	/// Builds the replacement table and the default style first, then the controls, and only then
	/// links the main form and the move timer.
	/// </summary>
	internal SpeechTranscriptForm(FormMainBRALERIX parent)
	{
		this.lastSourceText = "";
		this.isDocked = true;
		// Ten rows of two columns. The array's Length is 20, which is why AppendSpokenText loops
		// Length / 2 = 10 times.
		var replacements = new string[10, 2];
		replacements[0, 0] = StringDecoder.DecodeText("ᔔᔐᔤ");
		replacements[0, 1] = StringDecoder.DecodeText("ᒕᒉ");
		replacements[1, 0] = StringDecoder.DecodeText("ᒸᓗᒖᒶᓞᓝᓎ");
		replacements[1, 1] = StringDecoder.DecodeText("ᒾᓗᒶᓞᓝᓎ");
		replacements[2, 0] = StringDecoder.DecodeText("ᓅᓋᒹᓊᓕᓅᓋ");
		replacements[2, 1] = StringDecoder.DecodeText("ᒹᒪᒵ");
		replacements[3, 0] = StringDecoder.DecodeText("ᓅᓋᒻᓎᓊᒉᓌᓘᓛᓍᒉ");
		replacements[3, 1] = StringDecoder.DecodeText("ᒻᓎᓌᓘᓛᓍᒉ");
		replacements[4, 0] = StringDecoder.DecodeText("ᓅᓋᒑᓅᓠᒔᒒᒉᓍᓘᓝᒉᒑᓌᓘᓖᓥᓘᓛᓐᓥᓗᓎᓝᓥᓎᓍᓞᒒ");
		replacements[4, 1] = StringDecoder.DecodeText("ᒍᒚᒗᒍᒛ");
		replacements[5, 0] = StringDecoder.DecodeText("ᔔᒗᔤ");
		// An empty replacement, so text matching this row's pattern is deleted.
		replacements[5, 1] = "";
		replacements[6, 0] = StringDecoder.DecodeText("ᒥᓙᓛᓘᓗᒉᓜᓢᓖᒦᒐᒑᓀᓥᓠᒒᒉᓒᓑᒉᓗᒉᓍᒉᒑᓜᒒᒨᒐᒘᒧ");
		replacements[6, 1] = StringDecoder.DecodeText("ᒍᒚᓒᓗᓍᒍᒛ");
		replacements[7, 0] = StringDecoder.DecodeText("ᓅᓋᒑᓀᓥᓠᒒᓞᓝᒑᒐᒨᓜᒒᒨᓅᓋ");
		replacements[7, 1] = StringDecoder.DecodeText("ᒍᒚᓑᓊᓝᒍᒛ");
		replacements[8, 0] = StringDecoder.DecodeText("ᒉᒓᒕᒑᒉᒔᒕᒓᒒᒔ");
		replacements[8, 1] = StringDecoder.DecodeText("ᒕᒉ");
		replacements[9, 0] = StringDecoder.DecodeText("ᒉᒓᒑᓅᒗᓥᓅᒨᒒᒑᒉᒓᒕᒓᒉᒔᒒᒔ");
		replacements[9, 1] = StringDecoder.DecodeText("ᒍᒚᒉᒉ");
		this.pageReplacements = replacements;
		// Default style at 8.25 points. LoadUserSettings replaces it when the registry holds a
		// stored font.
		this.textFont = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.textColor = Color.DarkBlue;
		this.recognizedText = "";
		this.lastKeyTicks = 0L;
		this.components = null;
		// Creates transcriptBox and every other control. Nothing that touches a control may run
		// before this call.
		this.InitializeComponents();
		base.Icon = AppResources.akw;
		this.mainForm = parent;
		// The timer is only created here and is not started. HandleLocationChanged starts it, and
		// SnapWindowPosition stops it.
		this.refreshTimer = new System.Windows.Forms.Timer();
		this.refreshTimer.Interval = 500;
		this.refreshTimer.Tick += SnapWindowPosition;
	}

	/// <summary>
	/// Disposes the component container only when one exists. The base call then releases the form
	/// and its child controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Records when Escape was pressed. It returns false without calling the base, so the key is
	/// reported as unhandled and goes on through normal message dispatch.
	/// </summary>
	protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
	{
		if (keyData == Keys.Escape)
		{
			this.lastKeyTicks = System.DateTime.Now.Ticks;
		}
		return false;
	}

	/// <summary>
	/// Creates every control and then sets their properties between SuspendLayout and ResumeLayout,
	/// so that the layout is worked out once at the end instead of after each change.
	/// </summary>
	internal void InitializeComponents()
	{
		this.transcriptBox = new System.Windows.Forms.RichTextBox();
		this.progressBar = new System.Windows.Forms.ProgressBar();
		this.redIndicator = new System.Windows.Forms.Label();
		this.limeIndicator = new System.Windows.Forms.Label();
		this.yellowIndicator = new System.Windows.Forms.Label();
		this.mainMenu = new System.Windows.Forms.MainMenu();
		this.fileMenu = new System.Windows.Forms.MenuItem();
		this.timestampItem = new System.Windows.Forms.MenuItem();
		this.alwaysOnTopItem = new System.Windows.Forms.MenuItem();
		this.fileSeparatorItem = new System.Windows.Forms.MenuItem();
		this.saveItem = new System.Windows.Forms.MenuItem();
		this.clearItem = new System.Windows.Forms.MenuItem();
		this.fontItem = new System.Windows.Forms.MenuItem();
		this.viewSeparatorItem = new System.Windows.Forms.MenuItem();
		this.limitMenu = new System.Windows.Forms.MenuItem();
		this.limitLengthItem = new System.Windows.Forms.MenuItem();
		this.keepAllItem = new System.Windows.Forms.MenuItem();
		this.logSeparatorItem = new System.Windows.Forms.MenuItem();
		this.openFolderItem = new System.Windows.Forms.MenuItem();
		this.optionsMenu = new System.Windows.Forms.MenuItem();
		this.speechMenu = new System.Windows.Forms.MenuItem();
		this.enableSpeechItem = new System.Windows.Forms.MenuItem();
		this.enableDictationItem = new System.Windows.Forms.MenuItem();
		this.speechSeparatorItem = new System.Windows.Forms.MenuItem();
		this.disableSpeechItem = new System.Windows.Forms.MenuItem();
		this.disableDictationItem = new System.Windows.Forms.MenuItem();
		this.viewSeparatorTwoItem = new System.Windows.Forms.MenuItem();
		this.importMenu = new System.Windows.Forms.MenuItem();
		this.importSpeakItem = new System.Windows.Forms.MenuItem();
		this.importPlainItem = new System.Windows.Forms.MenuItem();
		this.hourLabel = new System.Windows.Forms.Label();
		this.minuteLabel = new System.Windows.Forms.Label();
		this.secondLabel = new System.Windows.Forms.Label();
		this.optionFourLabel = new System.Windows.Forms.Label();
		this.hiddenTagLabel = new System.Windows.Forms.Label();
		this.optionOneLabel = new System.Windows.Forms.Label();
		this.optionTwoLabel = new System.Windows.Forms.Label();
		this.optionThreeLabel = new System.Windows.Forms.Label();
		this.fontDialog = new System.Windows.Forms.FontDialog();
		this.titleLabel = new System.Windows.Forms.Label();
		this.bottomPanel = new System.Windows.Forms.Panel();
		this.ellipsisLabel = new System.Windows.Forms.Label();
		this.bottomPanel.SuspendLayout();
		base.SuspendLayout();
		// Off-white background for the transcript. Dock Fill makes the later Location and Size
		// values placeholders, because the layout overrides them.
		this.transcriptBox.BackColor = Color.FromArgb(254, 254, 243);
		this.transcriptBox.BorderStyle = BorderStyle.FixedSingle;
		this.transcriptBox.Dock = DockStyle.Fill;
		this.transcriptBox.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.transcriptBox.ForeColor = Color.Maroon;
		this.transcriptBox.Location = new Point(0, 0);
		this.transcriptBox.Name = StringDecoder.DecodeText("ᓛᓒᓌᓑᒽᓎᓡᓝᒫᓘᓡᓀᓊᓝᓌᓑ");
		this.transcriptBox.ReadOnly = true;
		this.transcriptBox.Size = new Size(242, 465);
		this.transcriptBox.TabIndex = 1;
		this.transcriptBox.Text = "";
		// Anchored to the bottom right, so the bar keeps its distance from those edges when the
		// panel changes size.
		this.progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.progressBar.Location = new Point(130, 14);
		this.progressBar.Name = StringDecoder.DecodeText("ᓙᓛᓘᓐᓛᓎᓜᓜᒫᓊᓛᓀᓊᓝᓌᓑᒿᓘᓕᓞᓖᓎ");
		this.progressBar.Size = new Size(100, 10);
		this.progressBar.TabIndex = 3;
		// The three coloured labels form one strip: yellow covers x 131 to 139, lime 140 to 180
		// and red 180 to 228, all 8 pixels high.
		this.redIndicator.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.redIndicator.BackColor = Color.Red;
		this.redIndicator.Location = new Point(180, 6);
		this.redIndicator.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒻᓎᓍᒿᓘᓕᓞᓖᓎ");
		this.redIndicator.Size = new Size(48, 8);
		this.redIndicator.TabIndex = 3;
		this.limeIndicator.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.limeIndicator.BackColor = Color.Lime;
		this.limeIndicator.Location = new Point(140, 6);
		this.limeIndicator.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒰᓛᓎᓎᓗᒿᓘᓕᓞᓖᓎ");
		this.limeIndicator.Size = new Size(40, 8);
		this.limeIndicator.TabIndex = 4;
		this.yellowIndicator.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.yellowIndicator.BackColor = Color.Yellow;
		this.yellowIndicator.Location = new Point(131, 6);
		this.yellowIndicator.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᓂᓎᓕᓕᓘᓠᒿᓘᓕᓞᓖᓎ");
		this.yellowIndicator.Size = new Size(8, 8);
		this.yellowIndicator.TabIndex = 5;
		// Two top-level menus. Each item's Index below matches its position in the array passed to
		// AddRange.
		mainMenu.MenuItems.AddRange(new MenuItem[] {
			this.fileMenu,
			this.optionsMenu
		});
		this.fileMenu.Index = 0;
		this.fileMenu.MenuItems.AddRange(new MenuItem[] {
			this.timestampItem,
			this.alwaysOnTopItem,
			this.fileSeparatorItem,
			this.saveItem,
			this.clearItem,
			this.fontItem,
			this.viewSeparatorItem,
			this.limitMenu,
			this.logSeparatorItem,
			this.openFolderItem
		});
		this.fileMenu.Text = StringDecoder.DecodeText("ᒸᓙᓝᓒᓘᓗᓜ");
		this.timestampItem.Index = 0;
		this.timestampItem.Text = StringDecoder.DecodeText("ᒼᓑᓘᓠᒉᒹᒪᒵᒉᒻᓎᓜᓙᓘᓗᓜᓎᓜ");
		this.timestampItem.Click += ToggleTimestamps;
		this.alwaysOnTopItem.Index = 1;
		this.alwaysOnTopItem.Text = StringDecoder.DecodeText("ᒴᓎᓎᓙᒉᓀᓒᓗᓍᓘᓠᒉᓘᓗᒉᒽᓘᓙ");
		this.alwaysOnTopItem.Click += ToggleAlwaysOnTop;
		this.fileSeparatorItem.Index = 2;
		this.fileSeparatorItem.Text = StringDecoder.DecodeText("ᒖ");
		this.saveItem.Index = 3;
		this.saveItem.Text = StringDecoder.DecodeText("ᒼᓊᓟᓎᒉᒷᓘᓠᒗᒗᒗ");
		this.saveItem.Click += SaveTranscriptAs;
		this.clearItem.Index = 4;
		this.clearItem.Text = StringDecoder.DecodeText("ᒬᓕᓎᓊᓛᒉᒷᓘᓠ");
		this.clearItem.Click += ConfirmClearTranscript;
		this.fontItem.Index = 5;
		this.fontItem.Text = StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᒯᓘᓗᓝ");
		this.fontItem.Click += ChooseFont;
		this.viewSeparatorItem.Index = 6;
		this.viewSeparatorItem.Text = StringDecoder.DecodeText("ᒖ");
		this.limitMenu.Index = 7;
		this.limitMenu.MenuItems.AddRange(new MenuItem[] {
			this.limitLengthItem,
			this.keepAllItem
		});
		this.limitMenu.Text = StringDecoder.DecodeText("ᒪᓞᓝᓘᓖᓊᓝᓒᓌᓊᓕᓕᓢ");
		this.limitLengthItem.Index = 0;
		// RadioCheck only changes the check mark to a dot. The two-way exclusion is done by
		// ToggleLimitLength and ToggleKeepAll.
		this.limitLengthItem.RadioCheck = true;
		this.limitLengthItem.Text = StringDecoder.DecodeText("ᒼᓊᓟᓎ");
		this.limitLengthItem.Click += ToggleLimitLength;
		this.keepAllItem.Index = 1;
		this.keepAllItem.RadioCheck = true;
		this.keepAllItem.Text = StringDecoder.DecodeText("ᒬᓕᓎᓊᓛ");
		this.keepAllItem.Click += ToggleKeepAll;
		this.logSeparatorItem.Index = 8;
		this.logSeparatorItem.Text = StringDecoder.DecodeText("ᒖ");
		this.openFolderItem.Index = 9;
		this.openFolderItem.Text = StringDecoder.DecodeText("ᒱᓎᓕᓙ");
		this.openFolderItem.Click += OpenDataFolder;
		this.optionsMenu.Index = 1;
		this.optionsMenu.MenuItems.AddRange(new MenuItem[] {
			this.speechMenu,
			this.viewSeparatorTwoItem,
			this.importMenu
		});
		this.optionsMenu.Text = StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒬᓘᓗᓟᓎᓛᓜᓒᓘᓗ");
		this.speechMenu.Index = 0;
		this.speechMenu.MenuItems.AddRange(new MenuItem[] {
			this.enableSpeechItem,
			this.enableDictationItem,
			this.speechSeparatorItem,
			this.disableSpeechItem,
			this.disableDictationItem
		});
		this.speechMenu.Text = StringDecoder.DecodeText("ᒬᓛᓎᓊᓝᓎᒉᒪᓞᓍᓒᓘᒉᓏᓛᓘᓖᒉᓝᓑᓒᓜᒉᓀᓊᓝᓌᓑ");
		this.enableSpeechItem.Index = 0;
		this.enableSpeechItem.Text = StringDecoder.DecodeText("ᒶᒹᒜᒉᒑᒚᒟᒉᓔᒱᓣᒒ");
		this.enableSpeechItem.Click += EnableSpeechRecognition;
		this.enableDictationItem.Index = 1;
		this.enableDictationItem.Text = StringDecoder.DecodeText("ᒶᒹᒜᒉᒑᒝᒡᒉᓔᒱᓣᒒ");
		this.enableDictationItem.Click += EnableDictation;
		this.speechSeparatorItem.Index = 2;
		this.speechSeparatorItem.Text = StringDecoder.DecodeText("ᒖ");
		this.disableSpeechItem.Index = 3;
		this.disableSpeechItem.Text = StringDecoder.DecodeText("ᓀᒪᒿᒉᒑᒚᒟᒉᓔᒱᓣᒒ");
		this.disableSpeechItem.Click += DisableSpeechRecognition;
		this.disableDictationItem.Index = 4;
		this.disableDictationItem.Text = StringDecoder.DecodeText("ᓀᒪᒿᒉᒑᒝᒡᒉᓔᒱᓣᒒ");
		this.disableDictationItem.Click += DisableDictation;
		// Index 1 inside optionsMenu, between the audio submenu and the import submenu.
		this.viewSeparatorTwoItem.Index = 1;
		this.viewSeparatorTwoItem.Text = StringDecoder.DecodeText("ᒖ");
		this.importMenu.Index = 2;
		this.importMenu.MenuItems.AddRange(new MenuItem[] {
			this.importSpeakItem,
			this.importPlainItem
		});
		this.importMenu.Text = StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓌᓛᓒᓋᓎᒉᒽᓎᓡᓝᒉᓏᓛᓘᓖᒉᒪᓞᓍᓒᓘᒉᒯᓒᓕᓎ");
		this.importSpeakItem.Index = 0;
		this.importSpeakItem.Text = StringDecoder.DecodeText("ᒾᓜᓎᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎ");
		this.importSpeakItem.Click += ImportSpeakFile;
		this.importPlainItem.Index = 1;
		this.importPlainItem.Text = StringDecoder.DecodeText("ᒾᓜᓎᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎ");
		this.importPlainItem.Click += ImportPlainFile;
		// The hour, minute and second labels start at a negative y, outside the 28-pixel panel.
		// Because they are anchored to the bottom, they move down into view when
		// SetIndicatorsVisible adds 12 pixels of height.
		this.hourLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.hourLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.hourLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.hourLabel.Location = new Point(112, -12);
		this.hourLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒱᒲᒰᒱ");
		this.hourLabel.Size = new Size(20, 12);
		this.hourLabel.TabIndex = 0;
		this.hourLabel.Text = StringDecoder.DecodeText("ᒡᒙ");
		this.hourLabel.TextAlign = ContentAlignment.TopRight;
		this.hourLabel.Visible = false;
		this.minuteLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.minuteLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.minuteLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.minuteLabel.Location = new Point(136, -12);
		this.minuteLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒷᒻᒶᒵ");
		this.minuteLabel.Size = new Size(20, 12);
		this.minuteLabel.TabIndex = 0;
		this.minuteLabel.Text = StringDecoder.DecodeText("ᒞᒙ");
		this.minuteLabel.TextAlign = ContentAlignment.TopRight;
		this.minuteLabel.Visible = false;
		this.secondLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.secondLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.secondLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.secondLabel.Location = new Point(160, -12);
		this.secondLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒵᒸᓀ");
		this.secondLabel.Size = new Size(20, 12);
		this.secondLabel.TabIndex = 0;
		this.secondLabel.Text = StringDecoder.DecodeText("ᒛᒙ");
		this.secondLabel.TextAlign = ContentAlignment.TopRight;
		this.secondLabel.Visible = false;
		// The option labels use the smaller 6.75-point size. Like the time labels, they stay
		// hidden until debug mode makes them visible.
		this.optionFourLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.optionFourLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.optionFourLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 6.75f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.optionFourLabel.Location = new Point(184, -10);
		this.optionFourLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒬᒸᒷᒯᓈᒽᓂᒹᒮ");
		this.optionFourLabel.Size = new Size(34, 12);
		this.optionFourLabel.TabIndex = 0;
		this.optionFourLabel.Text = StringDecoder.DecodeText("ᒼᓝᓊᓗᓍᓊᓛᓍ");
		this.optionFourLabel.Visible = false;
		this.hiddenTagLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.hiddenTagLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.hiddenTagLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.hiddenTagLabel.Location = new Point(216, -12);
		this.hiddenTagLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒷᓘᒻᓎᓜᓙᓘᓗᓜᓎᒽᓒᓖᓎᓛ");
		this.hiddenTagLabel.Size = new Size(20, 12);
		this.hiddenTagLabel.TabIndex = 0;
		this.hiddenTagLabel.Text = StringDecoder.DecodeText("ᒡᒙ");
		this.hiddenTagLabel.TextAlign = ContentAlignment.TopRight;
		this.hiddenTagLabel.Visible = false;
		this.optionOneLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.optionOneLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.optionOneLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 6.75f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.optionOneLabel.Location = new Point(0, -10);
		this.optionOneLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒪᒬᒽᒲᒿᒲᒽᓂᓈᒽᓂᒹᒮ");
		this.optionOneLabel.Size = new Size(30, 12);
		this.optionOneLabel.TabIndex = 0;
		this.optionOneLabel.Text = StringDecoder.DecodeText("ᒪᓜᓕᓎᓎᓙ");
		this.optionOneLabel.TextAlign = ContentAlignment.TopRight;
		this.optionOneLabel.Visible = false;
		this.optionTwoLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.optionTwoLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.optionTwoLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 6.75f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.optionTwoLabel.Location = new Point(40, -10);
		this.optionTwoLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒵᒲᒼᒽᒮᒷᓈᒽᓂᒹᒮ");
		this.optionTwoLabel.Size = new Size(30, 12);
		this.optionTwoLabel.TabIndex = 0;
		this.optionTwoLabel.Text = StringDecoder.DecodeText("ᒲᓗᓝᓎᓛᓛᓞᓙᓝ");
		this.optionTwoLabel.TextAlign = ContentAlignment.TopCenter;
		this.optionTwoLabel.Visible = false;
		this.optionThreeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.optionThreeLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.optionThreeLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 6.75f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.optionThreeLabel.Location = new Point(80, -10);
		this.optionThreeLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᒲᒹᓈᒬᒪᒵᒵᓈᒼᒽᒪᒽᒮ");
		this.optionThreeLabel.Size = new Size(30, 12);
		this.optionThreeLabel.TabIndex = 0;
		this.optionThreeLabel.Text = StringDecoder.DecodeText("ᒵᓘᓌᓊᓕ");
		this.optionThreeLabel.Visible = false;
		this.fontDialog.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.titleLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.titleLabel.BackColor = Color.FromArgb(231, 233, 237);
		this.titleLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25f, FontStyle.Bold, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.titleLabel.ForeColor = Color.DarkBlue;
		this.titleLabel.Location = new Point(0, 8);
		this.titleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᓀᓊᓝᓌᓑᒶᓘᓍᓎ");
		this.titleLabel.Size = new Size(116, 18);
		this.titleLabel.TabIndex = 2;
		this.titleLabel.Text = StringDecoder.DecodeText("ᒉᒑᒉᓞᓗᓔᓗᓘᓠᓗᒉᒒ");
		this.titleLabel.TextAlign = ContentAlignment.MiddleLeft;
		// Every status control is a child of this panel, so docking the panel moves them together.
		this.bottomPanel.BackColor = Color.FromArgb(231, 233, 237);
		this.bottomPanel.Controls.Add(this.ellipsisLabel);
		this.bottomPanel.Controls.Add(this.hiddenTagLabel);
		this.bottomPanel.Controls.Add(this.hourLabel);
		this.bottomPanel.Controls.Add(this.minuteLabel);
		this.bottomPanel.Controls.Add(this.secondLabel);
		this.bottomPanel.Controls.Add(this.optionFourLabel);
		this.bottomPanel.Controls.Add(this.progressBar);
		this.bottomPanel.Controls.Add(this.optionOneLabel);
		this.bottomPanel.Controls.Add(this.optionTwoLabel);
		this.bottomPanel.Controls.Add(this.optionThreeLabel);
		this.bottomPanel.Controls.Add(this.redIndicator);
		this.bottomPanel.Controls.Add(this.limeIndicator);
		this.bottomPanel.Controls.Add(this.yellowIndicator);
		this.bottomPanel.Controls.Add(this.titleLabel);
		this.bottomPanel.Dock = DockStyle.Bottom;
		this.bottomPanel.Location = new Point(0, 486);
		this.bottomPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᓀᓊᓝᓌᓑᒯᓘᓘᓝᓎᓛ");
		this.bottomPanel.Size = new Size(242, 28);
		this.bottomPanel.TabIndex = 9;
		// This label is not anchored and sits at y 25, low in the 28-pixel panel. It is hidden
		// unless debug mode is on, and SetStatusText writes a count into it.
		this.ellipsisLabel.BackColor = Color.Transparent;
		this.ellipsisLabel.Font = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 6.75f, FontStyle.Regular, GraphicsUnit.Point, System.Convert.ToByte(0));
		this.ellipsisLabel.Location = new Point(100, 25);
		this.ellipsisLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒰᓊᓒᓗ");
		this.ellipsisLabel.Size = new Size(28, 12);
		this.ellipsisLabel.TabIndex = 9;
		this.ellipsisLabel.Text = StringDecoder.DecodeText("ᒢᒢᒢ");
		this.ellipsisLabel.TextAlign = ContentAlignment.MiddleRight;
		this.ellipsisLabel.Visible = false;
		// Legacy autoscale base, used to scale the form for the system font.
		this.AutoScaleBaseSize = new Size(5, 13);
		base.ClientSize = new Size(242, 493);
		// The Fill box is added before the Bottom panel so that the panel takes its strip first
		// and the box fills whatever space is left.
		base.Controls.Add(this.transcriptBox);
		base.Controls.Add(this.bottomPanel);
		// A fixed tool-window border with a minimum size. The user cannot resize the window by its
		// border.
		base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
		base.Menu = mainMenu;
		base.MinimumSize = new Size(250, 540);
		base.Name = StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒯᓘᓛᓖ");
		// Manual start position, so the Location that OnLoadPosition sets is kept.
		base.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒉᒵᒸᒬᒪᒵᒉᒑᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒒ");
		// Closing is routed to a handler that hides the form, so the form object and its
		// transcript survive.
		base.Closing += new System.ComponentModel.CancelEventHandler(this.OnFormClosing);
		base.Load += new System.EventHandler(this.OnLoadPosition);
		// Every move restarts the snap debounce.
		base.LocationChanged += new System.EventHandler(HandleLocationChanged);
		this.bottomPanel.ResumeLayout(false);
		base.ResumeLayout(false);
	}

	/// <summary>
	/// Docks the window only when the main form is visible at load time. For example, a main form
	/// at (100, 50) puts this window at (820, 58). An undocked window appears in the taskbar. The
	/// debug labels follow the main form's DebugMode.
	/// </summary>
	internal void OnLoadPosition(object sender, System.EventArgs e)
	{
		this.isDocked = this.mainForm.Visible;
		if (this.isDocked)
		{
			var mainLocation = this.mainForm.Location;
			base.Location = new Point(mainLocation.X + 720, mainLocation.Y + 8);
		}
		base.ShowInTaskbar = !this.isDocked;
		base.BringToFront();
		this.SetIndicatorsVisible(this.mainForm.DebugMode);
	}

	/// <summary>
	/// Cancels the close and hides the form, then unchecks the main form's menu item so the item
	/// matches what is on screen.
	/// </summary>
	internal void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		e.Cancel = true;
		base.Hide();
		this.mainForm.ControlMenuItem.Checked = false;
	}

	/// <summary>
	/// When the main form's SnapPanels call returns true, no timer is started. Otherwise the timer
	/// restarts, so snapping runs 500 ms after the last move.
	/// </summary>
	internal void HandleLocationChanged(object sender, System.EventArgs e)
	{
		this.refreshTimer.Stop();
		if (!this.mainForm.SnapPanels(true))
		{
			this.refreshTimer.Start();
		}
	}

	/// <summary>
	/// Stops the timer first so that each debounce fires only once. It only acts while the window
	/// is visible.
	/// </summary>
	internal void SnapWindowPosition(object sender, System.EventArgs e)
	{
		this.refreshTimer.Stop();
		if (base.Visible)
		{
			int dockX;
			int dockY;
			// The docking test runs only when SnapPanels returns false and the main form is
			// visible in the normal state. The edge snapping below runs in every case that does
			// not return early.
			if (!this.mainForm.SnapPanels(true))
			{
				dockX = this.mainForm.Location.X + 720;
				dockY = this.mainForm.Location.Y + 8;
				if (this.mainForm.Visible && this.mainForm.WindowState == FormWindowState.Normal)
				{
					// Docks when the Manhattan distance from the dock point is under 20. With the
					// dock point at (820, 58), a window at (830, 65) gives 10 + 7 = 17 and docks,
					// while a window at (840, 58) gives 20 and does not.
					this.isDocked = System.Math.Abs(dockX - base.Location.X) + System.Math.Abs(dockY - base.Location.Y) < 20;
					if (this.isDocked)
					{
						base.Location = new Point(dockX, dockY);
						base.ShowInTaskbar = false;
						this.mainForm.BringToFront();
						return;
					}
				}
			}
			var workHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
			var workWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
			// Snap distance is one two-hundredth of the primary work area's width plus height, in
			// integer division. A 1920 by 1040 area gives 2960 / 200 = 14 pixels.
			var snapDistance = (workHeight + workWidth) / 200;
			var screens = System.Windows.Forms.Screen.AllScreens;
			// Sums the working-area widths of all screens. Two 1920-pixel screens give 3840, which
			// is used as the right-hand limit.
			var totalWidth = 0;
			foreach (var screen in screens)
			{
				totalWidth += screen.WorkingArea.Width;
			}
			// Snaps to x 0 when the window is within snap distance of the left edge or lies wholly
			// left of it. Positions at or below -5000, such as the -32000 Windows gives a
			// minimized window, are left alone.
			if (System.Math.Abs(base.Location.X) < snapDistance || (base.Location.X < -base.Width && base.Location.X > -5000))
			{
				base.Location = new Point(0, base.Location.Y);
			}
			else if (System.Math.Abs(base.Location.X + base.Width - workWidth) < snapDistance)
			{
				base.Location = new Point(workWidth - base.Width, base.Location.Y);
			}
			else if (base.Location.X > totalWidth)
			{
				base.Location = new Point(totalWidth - base.Width, base.Location.Y);
			}
			// Snaps to y 0 when the window is near the top or more than 15 pixels above it. The
			// same -5000 floor applies as for x.
			if (System.Math.Abs(base.Location.Y) < snapDistance || (base.Location.Y < -15 && base.Location.Y > -5000))
			{
				base.Location = new Point(base.Location.X, 0);
			}
			else if (System.Math.Abs(base.Location.Y + base.Height - workHeight) < snapDistance || base.Location.Y > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
			{
				base.Location = new Point(base.Location.X, workHeight - base.Height);
			}
		}
	}

	/// <summary>
	/// Shows or hides all nine debug labels together. The panel is 40 pixels tall with them and 28
	/// without. Because the panel is docked to the bottom, its height matters and the Location
	/// given here is overridden by the layout.
	/// </summary>
	internal void SetIndicatorsVisible(bool visible)
	{
		this.hiddenTagLabel.Visible = visible;
		this.optionThreeLabel.Visible = visible;
		this.optionOneLabel.Visible = visible;
		this.optionTwoLabel.Visible = visible;
		this.optionFourLabel.Visible = visible;
		this.hourLabel.Visible = visible;
		this.minuteLabel.Visible = visible;
		this.secondLabel.Visible = visible;
		this.ellipsisLabel.Visible = visible;
		if (visible)
		{
			this.bottomPanel.Location = new Point(0, 473);
			this.bottomPanel.Size = new Size(242, 40);
		}
		else
		{
			this.bottomPanel.Location = new Point(0, 473);
			this.bottomPanel.Size = new Size(242, 28);
		}
	}

	/// <summary>
	/// Acts only on a visible, undocked window. It forces TopMost and the check mark on, but does
	/// not write the registry, so the stored setting keeps its old value.
	/// </summary>
	internal void RestoreAndShowOnTop()
	{
		if (base.Visible && !this.isDocked)
		{
			base.TopMost = true;
			this.alwaysOnTopItem.Checked = true;
			base.WindowState = FormWindowState.Normal;
			base.ShowInTaskbar = true;
		}
	}

	/// <summary>
	/// CreateSubKey opens the key if it exists or creates it. A missing value is seeded as off and
	/// TopMost is cleared. A present value counts as on only when its upper-cased text equals the
	/// fixed comparison string.
	/// </summary>
	internal void LoadTopMostSetting()
	{
		var key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᓀᓊᓝᓌᓑ"));
		if (key.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᓀᓊᓝᓌᓑᒸᓗᒽᓘᓙ")) != null)
		{
			this.SetTopMost(key.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᓀᓊᓝᓌᓑᒸᓗᒽᓘᓙ")).ToString().ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ"));
		}
		else
		{
			key.SetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᓀᓊᓝᓌᓑᒸᓗᒽᓘᓙ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
			this.SetTopMost(false);
		}
		key.Close();
	}

	/// <summary>
	/// This check mark also gates AppendSpokenText completely. While it is unchecked, spoken text
	/// is not added at all.
	/// </summary>
	internal void ToggleTimestamps(object sender, System.EventArgs e)
	{
		this.timestampItem.Checked = !this.timestampItem.Checked;
		this.SaveTimestampSetting(this.timestampItem.Checked);
	}

	/// <summary>
	/// Writes under the same key path and value name that LoadTopMostSetting and LoadUserSettings
	/// read back.
	/// </summary>
	internal void ToggleAlwaysOnTop(object sender, System.EventArgs e)
	{
		this.alwaysOnTopItem.Checked = !this.alwaysOnTopItem.Checked;
		this.SetTopMost(this.alwaysOnTopItem.Checked);
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᓀᓊᓝᓌᓑ"), StringDecoder.DecodeText("ᒴᓎᓎᓙᓀᓊᓝᓌᓑᒸᓗᒽᓘᓙ"), this.alwaysOnTopItem.Checked);
	}

	/// <summary>
	/// Always shows the save dialog. The automatic, dialog-free save is reached only through
	/// AppendTranscriptText.
	/// </summary>
	internal void SaveTranscriptAs(object sender, System.EventArgs e)
	{
		this.SaveTranscript(true);
	}

	/// <summary>
	/// Clears only on Yes. Re-applying the style afterwards makes the next appended text use the
	/// user's font and colour on the now-empty box.
	/// </summary>
	internal void ConfirmClearTranscript(object sender, System.EventArgs e)
	{
		var answer = MessageBox.Show(StringDecoder.DecodeText("ᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒨᒉᒉᒉ"), StringDecoder.DecodeText("ᒬᓕᓎᓊᓛᒉᓀᓊᓝᓌᓑᒉᒼᓌᓛᓎᓎᓗ"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		if (answer == DialogResult.Yes)
		{
			this.transcriptBox.Clear();
			this.ApplyTextStyle();
		}
	}

	/// <summary>
	/// Hands a fixed topic name to AppResources.ShowHelpTopic.
	/// </summary>
	internal void OpenDataFolder(object sender, System.EventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᓈᒼᓌᓛᓎᓎᓗ"));
	}

	/// <summary>
	/// Checking this item unchecks Keep All on screen but leaves Keep All's stored value as it was.
	/// At load, LoadUserSettings resolves a clash in favour of Keep All.
	/// </summary>
	internal void ToggleLimitLength(object sender, System.EventArgs e)
	{
		this.limitLengthItem.Checked = !this.limitLengthItem.Checked;
		this.SaveLimitSetting(this.limitLengthItem.Checked);
		if (this.limitLengthItem.Checked)
		{
			this.keepAllItem.Checked = false;
		}
	}

	/// <summary>
	/// This is the mirror of ToggleLimitLength. Checking it clears the limit check mark but does
	/// not rewrite the limit's stored value.
	/// </summary>
	internal void ToggleKeepAll(object sender, System.EventArgs e)
	{
		this.keepAllItem.Checked = !this.keepAllItem.Checked;
		this.SaveKeepAllSetting(this.keepAllItem.Checked);
		if (this.keepAllItem.Checked)
		{
			this.limitLengthItem.Checked = false;
		}
	}

	/// <summary>
	/// The dialog result is ignored. On Cancel, the dialog still holds the font and colour loaded
	/// into it just above, so reading them back leaves the style unchanged, and the setting is
	/// saved again anyway.
	/// </summary>
	internal void ChooseFont(object sender, System.EventArgs e)
	{
		this.fontDialog.ShowHelp = true;
		this.fontDialog.ShowColor = true;
		this.fontDialog.FontMustExist = true;
		this.fontDialog.Font = this.textFont;
		this.fontDialog.Color = this.textColor;
		this.fontDialog.ShowDialog();
		this.textFont = this.fontDialog.Font;
		this.textColor = this.fontDialog.Color;
		this.SaveFontSetting();
	}

	/// <summary>
	/// The four audio items share one routine: the flag picks MP3 or wave, and 16 or 48 the rate in
	/// kHz.
	/// </summary>
	internal void EnableSpeechRecognition(object sender, System.EventArgs e)
	{
		this.SpeakTranscriptToFile(true, 16);
	}

	internal void EnableDictation(object sender, System.EventArgs e)
	{
		this.SpeakTranscriptToFile(true, 48);
	}

	internal void DisableSpeechRecognition(object sender, System.EventArgs e)
	{
		this.SpeakTranscriptToFile(false, 16);
	}

	internal void DisableDictation(object sender, System.EventArgs e)
	{
		this.SpeakTranscriptToFile(false, 48);
	}

	/// <summary>
	/// The flag reaches TranscribeAudioFile as localProfile, which decides which stored profile
	/// name is looked up.
	/// </summary>
	internal void ImportSpeakFile(object sender, System.EventArgs e)
	{
		this.ImportTextFile(true);
	}

	internal void ImportPlainFile(object sender, System.EventArgs e)
	{
		this.ImportTextFile(false);
	}

	/// <summary>
	/// Lets the user pick an audio file and transcribes it. Any failure, including a failure in the
	/// dialog, is logged and swallowed.
	/// </summary>
	internal void ImportTextFile(bool speak)
	{
		try
		{
			var filters = new[] {
				StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓠᓊᓟᒤᒓᒗᓖᓙᒜᒒᓥᒓᒗᓠᓊᓟᒤᒓᒗᓖᓙᒜᓥ"),
				StringDecoder.DecodeText("ᓀᒪᒿᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓠᓊᓟᒒᓥᒓᒗᓠᓊᓟᓥ"),
				StringDecoder.DecodeText("ᒶᒹᒮᒰᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓖᓙᒜᒤᒓᒗᓖᓙᒛᒤᒓᒗᓖᓙᒚᒤᒓᒗᓖᓙᓎᓐᒒᓥᒓᒗᓖᓙᒜᒤᒓᒗᓖᓙᒛᒤᒓᒗᓖᓙᒚᒤᒓᒗᓖᓙᓎᓐᓥ"),
				StringDecoder.DecodeText("ᒸᓐᓐᒉᒿᓘᓛᓋᓒᓜᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓘᓐᓐᒒᓥᒓᒗᓘᓐᓐᓥ"),
				StringDecoder.DecodeText("ᒪᒿᒲᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓊᓟᓒᒒᓥᒓᒗᓊᓟᓒᓥ"),
				StringDecoder.DecodeText("ᒰᒠᒛᒚᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓐᒠᒛᒚᒒᓥᒓᒗᓐᒠᒛᒚᓥ"),
				StringDecoder.DecodeText("ᒰᒠᒛᒜᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓐᒠᒛᒜᒒᓥᒓᒗᓐᒠᒛᒜᓥ"),
				StringDecoder.DecodeText("ᒰᒠᒛᒟᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓐᒠᒛᒟᒒᓥᒓᒗᓐᒠᒛᒟᓥ"),
				StringDecoder.DecodeText("ᒰᒠᒛᒢᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓐᒠᒛᒢᒒᓥᒓᒗᓐᒠᒛᒢᓥ"),
				StringDecoder.DecodeText("ᒶᒹᒹᓕᓞᓜᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓖᓙᓌᒤᒓᒗᓖᓙᒔᒒᓥᒓᒗᓖᓙᓌᒤᒓᒗᓖᓙᒔᓥ"),
				StringDecoder.DecodeText("ᒺᓞᓒᓌᓔᒽᓒᓖᓎᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓖᓘᓟᒕᒉᒓᒗᓚᓝᒒᓥᒓᒗᓖᓘᓟᒤᒓᒗᓚᓝ")
			};
			var filter = "";
			int index;
			// The eleven pieces are joined with nothing between them, so each piece must carry its
			// own separators to form a valid Filter string.
			for (index = 0; index < filters.Length; index++)
			{
				filter += filters[index];
			}
			var openDialog = new System.Windows.Forms.OpenFileDialog();
			openDialog.Filter = filter;
			openDialog.RestoreDirectory = true;
			// Cancelling the dialog, or getting an empty name back, ends the method without doing
			// anything.
			if (openDialog.ShowDialog() == DialogResult.OK && openDialog.FileName.Length > 0)
			{
				this.TranscribeAudioFile(openDialog.FileName, speak);
			}
		}
		catch (System.Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒶᓎᓗᓞᒽᓛᓊᓗᓜᓌᓛᓒᓋᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
	}

	/// <summary>
	/// Speaks the transcript into a time-stamped wave file of 16 or 48 kHz in the transcript
	/// folder, and makes an MP3 file of it when asked.
	/// </summary>
	internal void SpeakTranscriptToFile(bool mp3, int sampleRateKhz)
	{
		try
		{
			var folder = FormMainBRALERIX.HelpFolder + StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᓅ");
			// If the folder cannot be made, the method returns quietly and no file is written.
			if (!AppResources.EnsureFolder(folder))
			{
				return;
			}
			// The file is named from the current time through a fixed format string and given a
			// .wav extension.
			var wavePath = folder + System.DateTime.Now.ToString(StringDecoder.DecodeText("ᓢᓢᓢᓢᒖᒶᒶᒖᓍᓍᓈᒱᒱᒗᓖᓖᒗᓜᓜ")) + ".wav";
			this.audioFileStream = new SpeechLib.SpFileStream();
			// Any rate other than 48 falls back to 16 kHz, so a value of 44 would give a 16 kHz
			// file.
			this.audioFileStream.Format.Type = (sampleRateKhz == 48) ? SpeechLib.SpeechAudioFormatType.SAFT48kHz16BitMono : SpeechLib.SpeechAudioFormatType.SAFT16kHz16BitMono;
			this.audioFileStream.Open(wavePath, SpeechLib.SpeechStreamFileMode.SSFMCreateForWrite, false);
			// A fresh voice is created on every call and sends its output into the file stream
			// instead of the speakers.
			this.speechSynthesizer = new SpeechLib.SpVoiceClass();
			this.speechSynthesizer.AudioOutputStream = this.audioFileStream;
			// Spoken synchronously, so the file is complete when it is closed.
			this.speechSynthesizer.Speak(this.transcriptBox.Text, SpeechLib.SpeechVoiceSpeakFlags.SVSFIsNotXML);
			// The stream is closed before the MP3 step, so WavePlayer reads a finished file.
			this.audioFileStream.Close();
			if (mp3)
			{
				// The same rate is passed on, so the MP3 file matches the wave file it comes from.
				new WavePlayer().ConvertToMp3(wavePath, sampleRateKhz);
			}
		}
		catch (System.Exception ex)
		{
			Logger.Log("SpeakTranscriptToFile Exception: " + ex.ToString());
		}
	}

	/// <summary>
	/// Recognises the speech in an audio file into the transcript: the file is first copied to the
	/// wave file the recognizer reads, which then listens to it with the user's local or phone-line
	/// profile. OnSpeechRecognized adds each phrase; OnSpeechPaused hands the text on at the end.
	/// </summary>
	internal void TranscribeAudioFile(string filePath, bool localProfile)
	{
		try
		{
			// recognizedText is reset after this call, so phrases from a previous file do not
			// carry over.
			new WavePlayer().TranscodeFile(filePath);
			this.recognizedText = "";
			this.fileRecognizer = new SpeechLib.SpInprocRecognizerClass();
			// Reads one of two stored profile names from the settings key, depending on the flag,
			// with 0 as the default.
			string profileName = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), localProfile ? StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ") : StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), 0);
			SpeechLib.ISpeechObjectTokens profiles = this.fileRecognizer.GetProfiles("", "");
			// Every profile is compared by its description. If several match, the last one wins;
			// if none match, the recognizer keeps its default profile.
			for (int index = 0; index < profiles.Count; index++)
			{
				if (profiles.Item(index).GetDescription(0) == profileName)
				{
					this.fileRecognizer.Profile = profiles.Item(index);
				}
			}
			this.audioFileStream = new SpeechLib.SpFileStream();
			// Reads from a fixed path under the export folder. This is the file that
			// WavePlayer.TranscodeFile produced above.
			this.audioFileStream.Open(FormMainBRALERIX.ExportFolder + "\\Calwavquest\\request.wav", SpeechLib.SpeechStreamFileMode.SSFMOpenForRead, false);
			this.fileRecognizer.AudioInputStream = this.audioFileStream;
			SpeechLib.SpInProcRecoContext context = this.fileRecognizer.CreateRecoContext();
			// Recognition runs after this method returns. Results arrive through these two
			// handlers, not through a return value.
			context.Recognition += this.OnSpeechRecognized;
			context.EndStream += this.OnSpeechPaused;
			// Grammar 0 with the static dictation topic, made active so that free speech is
			// recognised instead of fixed rules.
			SpeechLib.ISpeechRecoGrammar dictation = context.CreateGrammar(0);
			dictation.DictationLoad("", SpeechLib.SpeechLoadOption.SLOStatic);
			dictation.DictationSetState(SpeechLib.SpeechRuleState.SGDSActive);
		}
		catch (System.Exception ex)
		{
			Logger.Log("TranscribeAudioFile Exception: " + ex.ToString());
		}
	}

	/// <summary>
	/// In debug mode the active engine's rule switches (its check box and three rule lists) are
	/// shown under the transcript, in place of the other engine's.
	/// </summary>
	internal void ShowRuleControls(CheckBox enableCheck, CheckedListBox firstRules, CheckedListBox secondRules, CheckedListBox thirdRules)
	{
		// Walks the collection backwards so that removing an item does not shift the indexes still
		// to be visited. Only CheckBox and CheckedListBox children are removed.
		for (int index = base.Controls.Count - 1; index >= 0; index--)
		{
			if (base.Controls[index] is CheckBox || base.Controls[index] is CheckedListBox)
			{
				base.Controls.RemoveAt(index);
			}
		}
		// Each control is docked to the bottom beside the panel, so the Fill transcript box
		// shrinks to leave room for them.
		foreach (Control ruleControl in new Control[] { thirdRules, secondRules, firstRules, enableCheck })
		{
			ruleControl.Dock = DockStyle.Bottom;
			base.Controls.Add(ruleControl);
		}
	}

	/// <summary>
	/// Splits four fixed lists into lookup arrays. Position 0 of each array is its first item, and
	/// an index given to SetOptionLabels or SetValueLabels picks that position.
	/// </summary>
	internal void SplitConfigLists()
	{
		string firstList = StringDecoder.DecodeText("ᒪᓜᓕᓎᓎᓙᒕᒉᒶᓊᓒᓗᒶᓎᓗᓞᒕᒉᒼᓝᓊᓛᓝᒷᓘᓝᓎᒕᒉᒬᓘᓗᓝᓒᓗᓞᓎᒷᓘᓝᓎᒕᒉᒬᓘᓗᓏᓒᓛᓖᒕᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒕᒉᒬᓘᓗᓝᓊᓌᓝᒕᒉᒭᓒᓊᓕᒸᓞᓝᒕᒉᒼᓎᓗᓍᒶᓜᓐᒕᒉᒮᓖᓊᓒᓕᒕᒉᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒕᒉᒭᓒᓌᓝᓒᓘᓗᓊᓛᓢᒕᒉᓀᓎᓊᓝᓑᓎᓛᒕᒉᒬᓞᓛᓛᓎᓗᓌᓢᒕᒉᒹᒪᒵᒼᓑᓎᓎᓝᒕᒉᒼᓎᓝᓞᓙᒕᒉᒪᓍᓘᓗᓍᓘᒕᒉᒹᒪᒵᓀᓎᓋᒕᒉᒼᓝᓘᓌᓔᒻᓎᓙᓘᓛᓝᒕᒉᒼᓎᓌᓞᓛᓒᓝᓢᒕᒉᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒸᓛᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒕᒉᓀᓊᓟᓎᒹᓕᓊᓢᓎᓛ");
		string secondList = StringDecoder.DecodeText("ᒪᓜᓕᓎᓎᓙᒕᒉᒪᓠᓊᓔᓎᒕᒉᒼᓝᓊᓛᓝᒷᓘᓝᓎᓜᒕᒉᒬᓘᓗᓝᓒᓗᓞᓎᒷᓘᓝᓎᓜᒕᒉᒬᓘᓗᓏᓒᓛᓖᒕᒉᒲᓗᓝᓎᓛᓛᓞᓙᓝᒕᒉᒼᓎᓌᓞᓛᓒᓝᓢᒕᒉᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒸᓛᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎ");
		string thirdList = StringDecoder.DecodeText("ᒲᓍᓕᓎᒕᒉᒻᓎᓌᓎᓒᓟᓎᓍᒬᓊᓕᓕᒕᒉᒽᓛᓢᓒᓗᓐᒸᓞᓝᓐᓘᓒᓗᓐᒬᓊᓕᓕᒕᒉᒵᓘᓌᓊᓕᒹᓕᓊᓌᓎᓍᒬᓊᓕᓕᒕᒉᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒬᓊᓕᓕᒕᒉᒭᓒᓊᓕᓒᓗᓐᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒬᓊᓕᓕᒕᒉᒪᓞᓝᓘᓖᓊᓝᓒᓌᓊᓕᓕᓢᒹᓕᓊᓌᓎᓍᒬᓊᓕᓕᒕᒉᒭᓒᓊᓕᓒᓗᓐᒪᓞᓝᓘᒬᓊᓕᓕᒕᒉᓀᓊᓒᓝᓒᓗᓐᒯᓘᓛᒬᓊᓕᓕᒫᓊᓌᓔ");
		string fourthList = StringDecoder.DecodeText("ᒵᓘᓘᓜᓎᒕᒉᒼᓝᓊᓗᓍᓊᓛᓍᒕᒉᒽᓒᓐᓑᓝᒕᒉᒲᓗᓝᓎᓛᓛᓞᓙᓝᒕᒉᒭᓒᓌᓝᓊᓝᓒᓘᓗ");
		this.columnOneValues = firstList.Split(',');
		this.columnTwoValues = secondList.Split(',');
		this.columnThreeValues = thirdList.Split(',');
		this.columnFourValues = fourthList.Split(',');
	}

	/// <summary>
	/// Loads settings and the lookup lists, then writes a greeting in grey 9.75-point text before
	/// switching the selection to the user's style for everything that follows.
	/// </summary>
	internal void StartSession(string userName)
	{
		this.LoadUserSettings();
		this.SplitConfigLists();
		this.transcriptBox.SelectionColor = Color.FromArgb(66, 66, 66);
		this.transcriptBox.SelectionFont = new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 9.75f, FontStyle.Regular);
		// Only the empty string is replaced by the fixed default. A null name is not replaced and
		// joins the greeting as nothing.
		if (userName == "")
		{
			userName = StringDecoder.DecodeText("ᒹᒪᒵ");
		}
		this.transcriptBox.AppendText(StringDecoder.DecodeText("ᒑᒉ") + System.DateTime.Now.ToShortTimeString() + StringDecoder.DecodeText("ᒉᒒᒣᒉᒱᓎᓕᓕᓘᒗᒉᒉᒽᓑᓒᓜᒉᓒᓜᒉ") + userName + StringDecoder.DecodeText("ᒗᒉᒉ"));
		this.transcriptBox.AppendText(StringDecoder.DecodeText("ᒱᓎᓛᓎᒉᓢᓘᓞᒉᓌᓊᓗᒉᒋᓠᓊᓝᓌᓑᒋᒉᓖᓎᒉᓛᓎᓌᓘᓐᓗᓒᓣᓎᒉᓜᓙᓎᓎᓌᓑᒗᒉᒉᒸᓏᓝᓎᓗᒕᒉᒲᒉᓑᓎᓊᓛᒉᓋᓎᓜᓝᒉᓘᓟᓎᓛᒉᓊᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒗᒉᒉᒽᓛᓢᒉᓒᓝᒊᒉᒉᒻᓎᓖᓎᓖᓋᓎᓛᒕᒉᒲᒉᓛᓎᓜᓙᓘᓗᓍᒉᓘᓗᓕᓢᒉᓝᓘᒉᓙᓛᓎᒖᓙᓛᓘᓐᓛᓊᓖᓖᓎᓍᒉᓌᓘᓖᓖᓊᓗᓍᓜᒗᑳᑳ"));
		this.transcriptBox.SelectionFont = this.textFont;
		this.transcriptBox.SelectionColor = this.textColor;
		this.ApplyTextStyle();
	}

	internal void SaveTimestampSetting(bool enabled)
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᓀᓊᓝᓌᓑ"), StringDecoder.DecodeText("ᒼᓑᓘᓠᒹᒪᒵᒻᓎᓜᓙᓘᓗᓜᓎᓜ"), enabled);
	}

	/// <summary>
	/// Keeps the menu check mark and the window's TopMost in step. Callers use this helper rather
	/// than setting either one alone.
	/// </summary>
	internal void SetTopMost(bool topMost)
	{
		this.alwaysOnTopItem.Checked = topMost;
		base.TopMost = topMost;
	}

	internal void SaveLimitSetting(bool enabled)
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᓀᓊᓝᓌᓑ"), StringDecoder.DecodeText("ᒪᓞᓝᓘᒼᓊᓟᓎᓀᓊᓝᓌᓑ"), enabled);
	}

	internal void SaveKeepAllSetting(bool enabled)
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᓀᓊᓝᓌᓑ"), StringDecoder.DecodeText("ᒪᓞᓝᓘᒬᓕᓎᓊᓛᓀᓊᓝᓌᓑ"), enabled);
	}

	/// <summary>
	/// Stores name, size, style and colour in that order, with the size written in the invariant
	/// culture. Style is written by the enum's ToString, which lists combined flags such as "Bold,
	/// Italic". The colour is a signed ARGB value; DarkBlue, for example, gives -16777077.
	/// </summary>
	internal void SaveFontSetting()
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᓀᓊᓝᓌᓑ"), StringDecoder.DecodeText("ᒼᓊᓟᓎᓍᒯᓘᓗᓝ"), this.textFont.Name + StringDecoder.DecodeText("ᒕ") + this.textFont.Size.ToString(System.Globalization.CultureInfo.InvariantCulture) + StringDecoder.DecodeText("ᒕ") + this.textFont.Style + StringDecoder.DecodeText("ᒕ") + this.textColor.ToArgb());
	}

	/// <summary>
	/// For each setting, reads the stored value if there is one, or else seeds a default. On and
	/// off are decided by comparing the upper-cased text with one fixed string.
	/// </summary>
	internal void LoadUserSettings()
	{
		var key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᓀᓊᓝᓌᓑ"));
		if (key == null)
		{
			return;
		}
		if (key.GetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒹᒪᒵᒻᓎᓜᓙᓘᓗᓜᓎᓜ")) != null)
		{
			this.timestampItem.Checked = key.GetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒹᒪᒵᒻᓎᓜᓙᓘᓗᓜᓎᓜ")).ToString().ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
		}
		else
		{
			key.SetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒹᒪᒵᒻᓎᓜᓙᓘᓗᓜᓎᓜ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
		}
		if (key.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᓀᓊᓝᓌᓑᒸᓗᒽᓘᓙ")) != null)
		{
			this.SetTopMost(key.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᓀᓊᓝᓌᓑᒸᓗᒽᓘᓙ")).ToString().ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ"));
		}
		else
		{
			key.SetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᓀᓊᓝᓌᓑᒸᓗᒽᓘᓙ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
			this.SetTopMost(false);
		}
		if (key.GetValue(StringDecoder.DecodeText("ᒪᓞᓝᓘᒼᓊᓟᓎᓀᓊᓝᓌᓑ")) != null)
		{
			this.limitLengthItem.Checked = key.GetValue(StringDecoder.DecodeText("ᒪᓞᓝᓘᒼᓊᓟᓎᓀᓊᓝᓌᓑ")).ToString().ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
		}
		else
		{
			key.SetValue(StringDecoder.DecodeText("ᒪᓞᓝᓘᒼᓊᓟᓎᓀᓊᓝᓌᓑ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
		}
		if (key.GetValue(StringDecoder.DecodeText("ᒪᓞᓝᓘᒬᓕᓎᓊᓛᓀᓊᓝᓌᓑ")) != null)
		{
			this.keepAllItem.Checked = key.GetValue(StringDecoder.DecodeText("ᒪᓞᓝᓘᒬᓕᓎᓊᓛᓀᓊᓝᓌᓑ")).ToString().ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
		}
		else
		{
			key.SetValue(StringDecoder.DecodeText("ᒪᓞᓝᓘᒬᓕᓎᓊᓛᓀᓊᓝᓌᓑ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
		}
		if (key.GetValue(StringDecoder.DecodeText("ᒼᓊᓟᓎᓍᒯᓘᓗᓝ")) != null)
		{
			try
			{
				string value = key.GetValue(StringDecoder.DecodeText("ᒼᓊᓟᓎᓍᒯᓘᓗᓝ")).ToString();
				string setting = value;
				string[] parts;
				string fontName;
				float fontSize;
				FontStyle style, partStyle;
				int index;
				// Layout after the split: part 0 is the name, part 1 the size, the last part the
				// colour, and every part in between a style name.
				parts = setting.Split(',');
				fontName = parts[0].Trim();
				fontSize = float.Parse(parts[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
				style = FontStyle.Regular;
				// partStyle carries over between parts. A part that matches no name adds Italic if
				// it comes first, or repeats the previous part's style otherwise.
				partStyle = FontStyle.Italic;
				// With five parts, indexes 2 and 3 are read. The first assigns the style and the
				// second adds to it with OR, so two style parts give a combined style. With three
				// parts the loop is skipped and the style stays Regular.
				for (index = 2; index < parts.Length - 1; index++)
				{
					string part = parts[index].Trim();
					if (part == StringDecoder.DecodeText("ᒫᓘᓕᓍ"))
					{
						partStyle = FontStyle.Bold;
					}
					else if (part == StringDecoder.DecodeText("ᒲᓝᓊᓕᓒᓌ"))
					{
						partStyle = FontStyle.Italic;
					}
					else if (part == StringDecoder.DecodeText("ᒻᓎᓐᓞᓕᓊᓛ"))
					{
						partStyle = FontStyle.Regular;
					}
					else if (part == StringDecoder.DecodeText("ᒼᓝᓛᓒᓔᓎᓘᓞᓝ"))
					{
						partStyle = FontStyle.Strikeout;
					}
					else if (part == StringDecoder.DecodeText("ᒾᓗᓍᓎᓛᓕᓒᓗᓎ"))
					{
						partStyle = FontStyle.Underline;
					}
					if (index == 2)
					{
						style = partStyle;
					}
					else
					{
						style |= partStyle;
					}
				}
				this.textFont = new Font(fontName, fontSize, style);
				// int.Parse accepts the negative ARGB values that SaveFontSetting writes.
				this.textColor = Color.FromArgb(int.Parse(parts[parts.Length - 1].Trim()));
			}
			catch (System.Exception ex)
			{
				// A value that cannot be parsed, for example one with no size part, which makes
				// parts[1] throw, is overwritten with the current style and logged.
				this.SaveFontSetting();
				Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᓀᓊᓝᓌᓑᒸᓙᓝᓒᓘᓗᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			}
		}
		else
		{
			this.SaveFontSetting();
		}
		// Re-applies TopMost from the check mark after all values are read. Then Keep All takes
		// priority over the length limit.
		base.TopMost = this.alwaysOnTopItem.Checked;
		if (this.keepAllItem.Checked)
		{
			this.limitLengthItem.Checked = false;
		}
		key.Close();
	}

	/// <summary>
	/// Returns false only when the folder cannot be made or an exception is thrown. Cancelling the
	/// dialog still returns true.
	/// </summary>
	internal bool SaveTranscript(bool askForFile)
	{
		try
		{
			var folder = FormMainBRALERIX.HelpFolder + StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᓅ");
			if (!AppResources.EnsureFolder(folder))
			{
				return false;
			}
			// The name comes from the current time through the same kind of format string used for
			// the audio files, plus a fixed extension.
			var fileName = System.DateTime.Now.ToString(StringDecoder.DecodeText("ᓢᓢᓢᓢᒖᒶᒶᒖᓍᓍᓈᒱᒱᒗᓖᓖᒗᓜᓜ")) + StringDecoder.DecodeText("ᒗᓛᓝᓏ");
			System.Windows.Forms.SaveFileDialog saveDialog;
			if (askForFile)
			{
				saveDialog = new System.Windows.Forms.SaveFileDialog();
				saveDialog.InitialDirectory = folder;
				saveDialog.DefaultExt = StringDecoder.DecodeText("ᒓᒗᓛᓝᓏ");
				saveDialog.FileName = fileName;
				saveDialog.Filter = StringDecoder.DecodeText("ᒻᒽᒯᒉᒯᓒᓕᓎᓜᓥᒓᒗᓛᓝᓏ");
				if (saveDialog.ShowDialog() == DialogResult.OK && saveDialog.FileName.Length > 0)
				{
					this.transcriptBox.SaveFile(saveDialog.FileName, RichTextBoxStreamType.RichText);
				}
			}
			else
			{
				// The automatic path saves straight into the folder with the time-based name and
				// asks nothing.
				this.transcriptBox.SaveFile(folder + fileName, RichTextBoxStreamType.RichText);
			}
			return true;
		}
		catch (System.Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒼᓊᓟᓎᓀᓊᓝᓌᓑᒼᓌᓛᓎᓎᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			return false;
		}
	}

	/// <summary>
	/// With the caret at the end and nothing selected, these selection settings apply to the next
	/// text appended. The indents are 5 pixels left and right, with a 10-pixel hanging indent.
	/// </summary>
	internal void ApplyTextStyle()
	{
		if (this.transcriptBox != null)
		{
			if (base.Visible)
			{
				base.BringToFront();
			}
			this.transcriptBox.SelectionFont = this.textFont;
			this.transcriptBox.SelectionColor = this.textColor;
			this.transcriptBox.SelectionIndent = 5;
			this.transcriptBox.SelectionRightIndent = 5;
			this.transcriptBox.SelectionHangingIndent = 10;
		}
	}

	/// <summary>
	/// Clears without asking. Unlike ConfirmClearTranscript, it does not re-apply the user's style
	/// afterwards.
	/// </summary>
	internal void ClearTranscript()
	{
		this.transcriptBox.Clear();
	}

	/// <summary>
	/// Three states: active and muted, active and not muted, or inactive. The count is shown only
	/// while active and is blanked otherwise; its label is visible only in debug mode.
	/// </summary>
	internal void SetStatusText(bool active, int count, bool muted)
	{
		if (active)
		{
			if (muted)
			{
				this.titleLabel.Text = StringDecoder.DecodeText("ᒉᒵᒸᒬᒪᒵᒉᒑᒉᓖᓞᓝᓎᓍᒉᒒ");
				this.Text = StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒉᒵᒸᒬᒪᒵᒉᒑᒉᓖᓞᓝᓎᓍᒉᒒ");
			}
			else
			{
				this.titleLabel.Text = StringDecoder.DecodeText("ᒉᒵᒸᒬᒪᒵᒉᒑᒉᓖᓒᓌᒉᒒ");
				this.Text = StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒉᒵᒸᒬᒪᒵᒉᒑᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒒ");
			}
			this.ellipsisLabel.Text = count.ToString();
		}
		else
		{
			this.titleLabel.Text = StringDecoder.DecodeText("ᒉᒻᒮᒶᒸᒽᒮᒉᒑᒉᓙᓑᓘᓗᓎᒉᒒ");
			this.Text = StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒉᒻᒮᒶᒸᒽᒮᒉᒑᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᒒ");
			this.ellipsisLabel.Text = "";
		}
	}

	/// <summary>
	/// Writes a header line containing the display name (or a fixed default) and the short time,
	/// then the text. When the main form reports an error, its error text is written in place of
	/// the spoken text.
	/// </summary>
	internal void AppendSpokenText(string text)
	{
		try
		{
			// Nothing happens, not even the error-flag bookkeeping below, unless the timestamp
			// item is checked and the text is not empty.
			if (this.timestampItem.Checked && text != "" && this.transcriptBox != null)
			{
				this.transcriptBox.SelectionColor = Color.FromArgb(66, 66, 66);
				this.transcriptBox.SelectionFont = this.textFont;
				this.transcriptBox.SelectionIndent = 10;
				this.transcriptBox.SelectionRightIndent = 10;
				this.transcriptBox.SelectionHangingIndent = 5;
				int index;
				if (this.mainForm.DisplayName != "")
				{
					this.transcriptBox.AppendText(StringDecoder.DecodeText("ᒉᒉ") + this.mainForm.DisplayName + StringDecoder.DecodeText("ᒉᒑᒉ") + System.DateTime.Now.ToShortTimeString() + StringDecoder.DecodeText("ᒉᒒᒣᒉ"));
				}
				else
				{
					this.transcriptBox.AppendText(StringDecoder.DecodeText("ᒉᒉᒹᒪᒵᒉᒑᒉ") + System.DateTime.Now.ToShortTimeString() + StringDecoder.DecodeText("ᒉᒒᒣᒉ"));
				}
				if (this.mainForm.IsErrorShown)
				{
					this.transcriptBox.AppendText(this.mainForm.LastErrorText + StringDecoder.DecodeText("ᑳᑳ"));
				}
				else
				{
					// Each row is a regular expression, so regex metacharacters in a pattern are
					// not matched literally. The rows run in table order.
					for (index = 0; index < this.pageReplacements.Length / 2; index++)
					{
						text = System.Text.RegularExpressions.Regex.Replace(text, this.pageReplacements[index, 0], this.pageReplacements[index, 1]);
					}
					this.transcriptBox.AppendText(text + StringDecoder.DecodeText("ᑳᑳ"));
				}
				this.ApplyTextStyle();
				// The main form's error flag is cleared when the last command has changed or when
				// none was seen before. For example, going from "A" to "A" leaves the flag set,
				// while going from "A" to "B" clears it.
				if (this.lastSourceText != this.mainForm.LastCommandHeard || this.lastSourceText == "")
				{
					this.mainForm.IsErrorShown = false;
				}
				this.lastSourceText = this.mainForm.LastCommandHeard;
			}
		}
		catch (System.Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒹᒪᒵᓜᒻᓎᓜᓙᓘᓗᓜᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
	}

	/// <summary>
	/// Appends text in the user's style. The text must bring its own line breaks.
	/// </summary>
	internal void AppendTranscriptText(string text)
	{
		try
		{
			if (text != "" && this.transcriptBox != null)
			{
				this.ApplyTextStyle();
				this.transcriptBox.AppendText(text);
				// Past 2000 lines, the transcript is auto-saved and cut to its last 20 lines. With
				// 2001 lines, indexes 1981 to 2000 are kept. The cut happens whatever
				// SaveTranscript returns.
				if (this.limitLengthItem.Checked && this.transcriptBox.Lines.Length > 2000)
				{
					this.SaveTranscript(false);
					string[] lastLines = new string[20];
					for (int index = 0; index < 20; index++)
					{
						lastLines[index] = this.transcriptBox.Lines[this.transcriptBox.Lines.Length - 20 + index];
					}
					this.transcriptBox.Clear();
					// Assigning Lines sets plain text, so the kept lines lose their rich
					// formatting.
					this.transcriptBox.Lines = lastLines;
				}
			}
		}
		catch (System.Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒾᓜᓎᓛᒬᓘᓖᓖᓊᓗᓍᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
	}

	/// <summary>
	/// Writes a grey line with an optional long-time prefix and a fixed suffix, then restores the
	/// user's style for later text.
	/// </summary>
	internal void AppendMessage(string message, bool withTime)
	{
		try
		{
			if (this.transcriptBox != null)
			{
				this.transcriptBox.SelectionColor = Color.FromArgb(66, 66, 66);
				this.transcriptBox.SelectionFont = this.textFont;
				this.transcriptBox.SelectionIndent = 10;
				this.transcriptBox.SelectionRightIndent = 10;
				this.transcriptBox.SelectionHangingIndent = 5;
				if (withTime)
				{
					this.transcriptBox.AppendText(StringDecoder.DecodeText("ᒑᒉ") + System.DateTime.Now.ToLongTimeString() + StringDecoder.DecodeText("ᒉᒒᒣᒉ"));
				}
				this.transcriptBox.AppendText(message + StringDecoder.DecodeText("ᑳ"));
				this.ApplyTextStyle();
			}
		}
		catch (System.Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒪᓍᓍᒽᓘᓀᓊᓝᓌᓑᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
	}

	/// <summary>
	/// The indexes must lie inside the arrays that SplitConfigLists fills. Before StartSession the
	/// arrays are null, and an out-of-range index throws; neither case is caught here.
	/// </summary>
	internal void SetOptionLabels(int first, int second, int third)
	{
		this.optionOneLabel.Text = this.columnOneValues[first].Trim();
		this.optionTwoLabel.Text = this.columnTwoValues[second].Trim();
		this.optionThreeLabel.Text = this.columnThreeValues[third].Trim();
	}

	/// <summary>
	/// The numbers are written without padding, so 5 shows as "5". The option index follows the
	/// same range rule as in SetOptionLabels.
	/// </summary>
	internal void SetValueLabels(int option, int hours, int minutes, int seconds)
	{
		this.optionFourLabel.Text = this.columnFourValues[option].Trim();
		this.hourLabel.Text = hours.ToString();
		this.minuteLabel.Text = minutes.ToString();
		this.secondLabel.Text = seconds.ToString();
	}

	internal void OnSpeechRecognized(int streamNumber, object streamPosition, SpeechLib.SpeechRecognitionType recognitionType, SpeechLib.ISpeechRecoResult result)
	{
		// Elements 0 through -1 take the whole phrase, and the final argument asks for
		// replacements to be applied.
		string phrase = result.PhraseInfo.GetText(0, -1, true);
		this.recognizedText = this.recognizedText + phrase + StringDecoder.DecodeText("ᔐ");
		this.AppendMessage(phrase, false);
	}

	internal void OnSpeechPaused(int streamNumber, object streamPosition, bool paused)
	{
		// Raised when the stream ends. It sets the Escape timestamp 50,000,000 ticks ahead; at 100
		// ns per tick that is five seconds.
		lastKeyTicks = System.DateTime.Now.Ticks + 50000000L;
		// The gathered text is passed through the main form's replacement step and stored back in
		// recognizedText.
		this.recognizedText = this.mainForm.ExcelReportProcessorInstance.ApplyReplacements(this.recognizedText);
	}
}
