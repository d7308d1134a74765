/*
 * Hosts a tabbed settings and data panel as a UserControl owned by the main BRALERIX form. The
 * constructor gives its state fields defaults, stores the owning form, then builds the interface
 * in a fixed order: designer layout, images, grids, hotkeys, and finally owner-drawn tab headers
 * painted by DrawTabItem. Most fields are either controls or shared state that other parts of this
 * partial class read and change. Dispose releases the Components container before handing off to
 * the base UserControl.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SpeechLib;

internal partial class DataViewHost : UserControl
{
	/// <summary>
	/// Owning form, passed to the constructor and stored before any of the setup calls run.
	/// </summary>
	internal BRALERIX.FormMainBRALERIX MainForm;
	
	/// <summary>
	/// Untyped ArrayList, so every item read from it must be cast; the constructor creates it
	/// empty.
	/// </summary>
	internal ArrayList ItemList;
	
	internal bool IsRunning;
	
	/// <summary>
	/// Holds ten flags; the constructor sets the first eight to true and the last two to false, so
	/// any index from 10 up throws.
	/// </summary>
	internal bool[] EnabledFlags;
	
	/// <summary>
	/// Starts as an empty array rather than null, so reading Length or looping over it is valid
	/// before any lines are assigned.
	/// </summary>
	internal string[] FilteredLines = new string[0];
	
	/// <summary>
	/// Kept as decimal, the same type NumericUpDown.Value uses; the constructor sets it to 60.
	/// </summary>
	internal decimal TimeoutSeconds;
	
	internal bool IsRecognizing;
	
	internal bool IsPaused;
	
	internal int DefaultWidth;
	
	internal int Spacing;
	
	internal bool IsDirty;
	
	/// <summary>
	/// Null until a timer is created outside the constructor, so any code that stops or reads it
	/// has to allow for null.
	/// </summary>
	internal Timer PollTimer;
	
	internal int CurrentIndex;
	
	internal int LastIndex;
	
	internal bool IsEditing;
	
	internal bool IsSearching;
	
	internal SpeechLib.SpeechGrammarWordType WordType;
	
	internal SpeechLib.SpeechRuleAttributes RuleAttributes;

	internal DataView PodcastView;

	internal DataView PlaylistView;
	
	internal DataView RadioView;
	
	internal DataView RssFeedView;
	
	internal DataView WebPageView;
	
	internal DataView DocumentView;
	
	internal DataView TrafficView;
	
	internal DataView WeatherView;
	
	internal DataView StocksView;
	
	internal AlarmScheduler AlarmSchedulerInstance;
	
	internal VoiceRegistryStore VoiceRegistryStoreInstance;
	
	internal ReminderParser ReminderParserInstance;
	
	internal bool HasMatch;
	
	internal bool EditMode;
	
	internal ItemsGrid PhraseTable;
	
	internal ItemsGrid AlarmGrid;
	
	internal ItemsGrid ResultTable;
	
	internal DataGridTableStyle GridStyle;
	
	internal BindingManagerBase BindingManager;
	
	internal bool RequireMinLength;
	
	internal bool ShowRowNumbers;
	
	internal int ScriptRow;
	
	internal int ScriptColumn;
	
	internal int AlarmRow;
	
	internal int AlarmColumn;
	
	/// <summary>
	/// EditRow and EditColumn start at -1, outside any zero-based row or column index, while the
	/// script and alarm positions start at 0.
	/// </summary>
	internal int EditRow;
	
	internal int EditColumn;
	
	internal int SortIndex;
	
	internal BindingManagerBase ItemBindings;
	
	internal int ItemCount;
	
	internal DataViewHost.TimestampedText Mode;
	
	internal string DisplayText;
	
	internal Panel MainPanel;
	
	internal TabControl ContentTabs;

	internal TabPage GeneralTab;
	
	internal Button StartButton;
	
	internal LinkLabel HelpLink;
	
	internal PictureBox HeaderPicture;
	
	internal PictureBox FooterPicture;
	
	internal PictureBox LogoPicture;
	
	internal ComboBox LanguageBox;
	
	internal Label LanguageLabel;
	
	internal Label CultureLabel;
	
	internal ComboBox CultureBox;
	
	internal ComboBox VoiceBox;
	
	internal Label VoiceLabel;
	
	internal LinkLabel VoiceHelpLink;
	
	internal PictureBox VoiceIcon;
	
	internal PictureBox MicIcon;
	
	internal LinkLabel MicLink;
	
	internal LinkLabel TrainLink;
	
	internal Button TrainButton;
	
	internal ComboBox DeviceBox;
	
	internal Label DeviceLabel;
	
	internal Label LevelLabel;
	
	internal NumericUpDown LevelUpDown;
	
	internal Label TimeoutLabel;
	
	internal TextBox PhraseBox;
	
	internal Label PhraseLabel;
	
	internal TextBox ResponseBox;
	
	internal Label ResponseLabel;
	
	internal TextBox NoteBox;
	
	internal ComboBox ActionBox;
	
	internal ComboBox TargetBox;
	
	internal Label ActionLabel;
	
	internal Label TargetLabel;
	
	internal Label HintLabel;
	
	internal TabPage PhrasesTab;
	
	internal Label PhraseCaption;
	
	internal Label ConfidenceLabel;
	
	internal Label ScoreLabel;
	
	internal Label SourceLabel;
	
	internal PictureBox SourceIcon;
	
	internal TextBox SourceBox;
	
	internal CheckBox EnableCheck;
	
	internal PictureBox PreviewIcon;
	
	internal PictureBox PreviewImage;
	
	internal TextBox PreviewText;
	
	internal TextBox FilterBox;
	
	internal LinkLabel FilterLink;
	
	internal CheckBox CaseCheck;
	
	internal Label CaseLabel;
	
	internal CheckBox WildcardCheck;
	
	internal Label WildcardLabel;
	
	internal Label RepeatLabel;
	
	internal NumericUpDown RepeatUpDown;
	
	internal TabPage RulesTab;
	
	internal Label RuleNameLabel;
	
	internal Label RuleScopeLabel;
	
	internal Label RuleTypeLabel;
	
	internal LinkLabel RuleHelpLink;
	
	internal ComboBox RuleTypeBox;
	
	internal Label RuleActiveLabel;
	
	internal ComboBox RuleActiveBox;
	
	internal Panel RuleEditorPanel;
	
	internal Label RuleDetailLabel;
	
	internal Button AddRuleButton;
	
	internal Button CancelButton;
	
	internal Label EditLabel;
	
	internal TextBox EditTextBox;
	
	internal Button MoveUpButton;
	
	internal Button MoveDownButton;
	
	internal Button AlarmAddButton;
	
	internal Button AlarmRemoveButton;
	
	internal Label RuleStatusLabel;
	
	internal Panel ListPanel;
	
	internal PictureBox ListIcon;
	
	internal PictureBox ListPreview;
	
	internal PictureBox ListBanner;
	
	internal PictureBox ListFooterIcon;
	
	internal Label ListTitleLabel;
	
	internal ComboBox AlarmNameBox;
	
	internal Label ListSourceLabel;
	
	internal ComboBox ListFilterBox;
	
	internal ListBox EntryList;
	
	internal Label EntryCountLabel;
	
	internal TabPage ResultsTab;
	
	internal Button ExportButton;
	
	internal Button ImportButton;
	
	internal LinkLabel ExportLink;
	
	internal Button ClearResultsButton;
	
	internal Button RefreshButton;
	
	internal Button SaveButton;
	
	internal ComboBox FormatBox;
	
	internal Label FormatLabel;
	
	internal Label PathLabel;
	
	internal TabPage AdvancedTab;
	
	internal ComboBox EngineBox;
	
	internal LinkLabel EngineLink;
	
	internal LinkLabel LogLink;
	
	internal Label LogLabel;
	
	internal LinkLabel DebugLink;
	
	internal Label DebugLabel;
	
	internal CheckedListBox ItemList2;
	
	internal ListBox ProfilesList;
	
	internal TabPage AboutTab;
	
	internal LinkLabel AboutLink;
	
	internal ComboBox ThemeBox;
	
	internal Label ThemeLabel;
	
	internal LinkLabel UpdateLink;
	
	internal ComboBox LanguagePickBox;
	
	internal Label VersionLabel;
	
	internal PictureBox AboutLogo;
	
	internal LinkLabel SiteLink;
	
	internal ComboBox AlarmTypeCombo;
	
	internal Label SkinLabel;
	
	internal TextBox NameBox;
	
	internal LinkLabel PrivacyLink;
	
	internal LinkLabel LicenseLink;
	
	internal ComboBox CategoryCombo;
	
	internal Label TimeZoneLabel;
	
	internal Label BuildLabel;
	
	internal ComboBox ColorBox;
	
	internal Label ColorLabel;
	
	internal Label CopyrightLabel;
	
	internal Panel FooterPanel;
	
	internal CheckBox OptionBox1;
	
	internal CheckBox OptionBox6;
	
	internal CheckBox AutoSaveCheck;
	
	internal CheckBox OptionBox0;
	
	internal CheckBox LoggingCheck;
	
	internal CheckBox ConfirmCheck;
	
	internal CheckBox OptionBox3;
	
	internal CheckBox HintsCheck;
	
	internal CheckBox OptionBox9;
	
	internal CheckBox DarkModeCheck;
	
	internal TabPage OptionsTab;

	internal HotkeyControl PrimaryHotkey;

	internal HotkeyControl HotkeyControlInstance;
	
	internal LinkLabel OpenLink;
	
	internal LinkLabel SaveLink;
	
	internal ToolTip Tips;
	
	internal ErrorProvider Errors;
	
	internal Label ErrorLabel;
	
	internal Label WarningLabel;
	
	internal Label InfoLabel;
	
	internal Label HeadingLabel;
	
	internal CheckedListBox ChannelList;
	
	internal Button CloseButton;
	
	internal Label NoteLabel;

	internal Label HelpLabel;
	
	internal Button DetailsButton;
	
	internal LinkLabel ContactLink;
	
	internal Label SubtitleLabel;
	
	internal Label FooterLabel;
	
	internal Button CancelButton2;

	internal PictureBox CloseIcon;
	
	internal Label StatusLabel;
	
	internal Label ProgressLabel;
	
	internal PictureBox ProgressIcon;

	internal TextBox CommentBox;
	
	internal ComboBox ModeBox;
	
	internal Label ModeLabel;
	
	internal TextBox InputTextBox;
	
	internal LinkLabel ScriptLink;
	
	/// <summary>
	/// Container for the components created during layout; Dispose only touches it when it is not
	/// null.
	/// </summary>
	internal IContainer Components;

	internal DataViewHost(BRALERIX.FormMainBRALERIX parent)
	{
		// Most assignments below repeat the runtime defaults of false, 0 and null, but they set
		// the starting state explicitly before layout begins.
		ItemList = new ArrayList();
		IsRunning = false;
		EnabledFlags = new bool[] {
			true,
			true,
			true,
			true,
			true,
			true,
			true,
			true,
			false,
			false
		};
		// Convert.ToDecimal turns the integer 60 into the decimal 60 that TimeoutSeconds needs.
		TimeoutSeconds = Convert.ToDecimal(60);
		IsRecognizing = false;
		IsPaused = false;
		DefaultWidth = 22;
		Spacing = 8;
		IsDirty = false;
		PollTimer = null;
		CurrentIndex = 0;
		LastIndex = 0;
		IsEditing = false;
		IsSearching = false;
		// Grammar words default to the lexical SAPI word type.
		WordType = SpeechGrammarWordType.SGLexical;
		// Combines three SAPI rule flags: the rule is top-level, active by default, and dynamic,
		// so it can be changed at run time.
		RuleAttributes = SpeechRuleAttributes.SRATopLevel | SpeechRuleAttributes.SRADefaultToActive | SpeechRuleAttributes.SRADynamic;
		PodcastView = null;
		PlaylistView = null;
		RadioView = null;
		RssFeedView = null;
		WebPageView = null;
		DocumentView = null;
		TrafficView = null;
		WeatherView = null;
		StocksView = null;
		AlarmSchedulerInstance = null;
		VoiceRegistryStoreInstance = null;
		ReminderParserInstance = null;
		HasMatch = false;
		EditMode = false;
		BindingManager = null;
		RequireMinLength = true;
		ShowRowNumbers = true;
		ScriptRow = 0;
		ScriptColumn = 0;
		AlarmRow = 0;
		AlarmColumn = 0;
		// -1 here keeps the edit position apart from a valid first cell at row 0, column 0.
		EditRow = -1;
		EditColumn = -1;
		SortIndex = 0;
		ItemBindings = null;
		ItemCount = 0;
		DisplayText = StringDecoder.DecodeText("");
		// MainForm is assigned before InitializeComponent and the other setup calls, so it is
		// already set if any of them read it.
		MainForm = parent;
		// InitializeComponent runs first so the controls exist before ApplyImages, BuildGrids and
		// InitializeHotkeys work on them.
		InitializeComponent();
		ApplyImages();
		BuildGrids();
		InitializeHotkeys();
		// OwnerDrawFixed makes the TabControl raise DrawItem for each tab header, which
		// DrawTabItem then paints; ContentTabs must already have been created by the calls above
		// or this line throws.
		ContentTabs.DrawMode = TabDrawMode.OwnerDrawFixed;
		// The handler is attached after DrawMode is set, so DrawTabItem paints every tab header
		// from the first paint onward.
		ContentTabs.DrawItem += this.DrawTabItem;
	}

	protected override void Dispose(bool disposing)
	{
		// Components is disposed only on an explicit Dispose call (disposing true), not when
		// called from a finalizer, and only if it was created.
		if (disposing && Components != null)
		{
			Components.Dispose();
		}
		// The base call always runs, whatever the branch above did, so the UserControl releases
		// its own window handle and child controls.
		base.Dispose(disposing);
	}

}
