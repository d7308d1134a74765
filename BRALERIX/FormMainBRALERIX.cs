/*
 * The program's main window, which lives in the system tray. It builds the tray icon and its menu,
 * the main menu, a five-page tab control with one panel per page, and a row of buttons. Menu and
 * button clicks go to small handlers that show or hide this window, the transcript window and the
 * phone window, or open settings dialogs. The constructor's order matters: controls are created
 * first, then given their artwork, then the timers, helpers, options and tab panels are built.
 * Closing only hides the window to the tray unless IsExiting was set by the Exit command or by
 * Windows ending the session.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data.Common;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net.NetworkInformation;
#pragma warning disable 168
#pragma warning disable 219
namespace BRALERIX
{
	[ComVisible(false)]
	[System.ComponentModel.LicenseProvider(typeof(global::LicenseKey))]
	internal partial class FormMainBRALERIX
		: Form
	{
		/// <summary>
		/// Created empty in the constructor.
		/// </summary>
		internal Data.Presets Presets;

		internal bool IsSpeechEnabled;

		/// <summary>
		/// Flipped by OnLoggingClick and stored as the "EnableLogging" option, then reread through
		/// ReadControlFile.
		/// </summary>
		internal bool EnableLogging;

		internal bool DebugMode;

		/// <summary>
		/// SharedStringA, SharedStringB and ExportFolder all start as the same data folder;
		/// OnEmailClick builds the screenshot path by appending a file name to ExportFolder.
		/// </summary>
		internal static string SharedStringA = AppResources.DataFolder;

		internal static string SharedStringB = AppResources.DataFolder;

		internal static string ExportFolder = AppResources.DataFolder;

		internal static string HelpFolder = AppResources.HelpFolder;

		/// <summary>
		/// The folder of the presets file, under the name the preset windows use.
		/// </summary>
		internal static string DataFilePath
		{
			get { return SharedStringB; }
		}

		internal string GreetingPrefix;

		internal string CurrentStatus;

		/// <summary>
		/// Starts empty rather than null, so string operations on it work before any number is set.
		/// </summary>
		internal string PhoneNumberText = "";

		internal string CallerIdText;

		internal string LineStateText;

		internal bool IsCallActive;

		internal string DialedDigits;

		internal string PendingCommand;

		internal bool IsLineInFocus;

		internal bool IsLineHungUp;

		internal static bool IsDebugMode;

		internal static bool IsAutoStart;

		internal static string UserNameText;

		internal static bool IsKioskMode;

		internal static bool IsLogEnabled;

		internal static bool Active;

		internal static int RetryCount;

		internal static int ElapsedSeconds;

		internal static int MaxVoiceRetries;

		internal bool IsExportEnabled;

		internal bool IsGreetingPlayed;

		internal bool IsCallRinging;

		internal static bool IsStartupComplete;

		internal bool IsShownOnce;

		internal string[] VoicePhrases;

		internal string[] VoiceCommands;

		/// <summary>
		/// Set in the constructor to plain asynchronous speaking, so a Speak call returns without
		/// waiting for the phrase to finish.
		/// </summary>
		internal SpeechLib.SpeechVoiceSpeakFlags SpeakFlagsDefault;

		/// <summary>
		/// Asynchronous plus purge-before-speak: a phrase spoken with these flags first drops
		/// whatever the voice is still saying or has queued.
		/// </summary>
		internal SpeechLib.SpeechVoiceSpeakFlags SpeakFlagsAlternate;

		internal SpeechLib.SpVoice PrimaryVoice;

		internal SpeechLib.SpVoice SecondaryVoice;

		internal SpeechLib.SpVoice TertiaryVoice;

		internal SpeechLib.SpVoice QuaternaryVoice;

		internal static bool IsRecognizerReady;

		internal ArrayList EventLog;

		internal bool IsEventLogDirty;

		internal bool IsRecognitionPaused;

		internal static bool IsFirstRun;

		internal bool IsBusy;

		internal static bool IsInitializing;

		internal string LastCommandHeard;

		internal string LastErrorText;

		internal bool IsErrorShown;

		internal string SelectedLanguage;

		internal int SelectedLineIndex;

		internal bool IsLineSelected;

		internal bool IsConfigLoaded;

		internal string ConfigPath;

		internal bool IsConfigDirty;

		internal string ConfigBackupPath;

		internal static Mutex SingleInstanceMutex;

		/// <summary>
		/// Set by OnExitClick and by WndProc on WM_QUERYENDSESSION; OnClosingMainWindow cancels the
		/// close while it is false.
		/// </summary>
		internal bool IsExiting;

		internal bool IsPhoneConnected;

		internal bool IsClickPending;

		internal bool IsActivated;

		internal bool IsAnsweringMachineOn;

		internal bool IsHoldActive;

		internal int RingCount;

		internal bool IsMonitoring;

		internal ArrayList ItemList;

		/// <summary>
		/// The open data sheet (RunSheetCommand): its row labels and column headers with their
		/// indexes, as ReadColumnHeaders gives them, and the index of the row last heard (null
		/// until one is).
		/// </summary>
		internal ArrayList SheetRows = new ArrayList(), SheetRowIndexes = new ArrayList(), SheetColumns = new ArrayList(), SheetColumnIndexes = new ArrayList();

		internal object SheetRow;

		internal ArrayList CallHistory;

		internal bool IsCallTransferring;

		internal bool IsConferenceActive;

		internal int CurrentCallId;

		internal int CurrentVolume;

		internal PopupTooltip PendingTooltip;

		internal static bool IsTrayIconReady;

		internal System.Windows.Forms.Timer PollTimer;

		/// <summary>
		/// OnListeningClick passes the opposite of this value to SetListeningState, so it serves as
		/// the current listening state for the menu item and the Listen button.
		/// </summary>
		internal bool IsAutoStart2;

		internal bool HoldStatus;

		internal System.Drawing.Image OnlineIcon;

		internal System.Drawing.Image OfflineIcon;

		internal System.Windows.Forms.Timer BlinkTimer;

		internal System.Windows.Forms.Timer RetryTimer;

		internal System.Windows.Forms.Timer PollTimer2;

		internal int BlinkCount;

		internal int MaxBlinkCount;

		internal bool IsBlinkOn;

		internal bool IsBlinkEnabled;

		internal Random Randomizer;

		internal int RetryAttempt;

		internal DateTime LastActivityTime;

		internal int IdleSeconds;

		internal bool IsIdle;

		internal bool IsAutoDialing;

		internal bool IsLogging;

		internal bool IsDisposing;

		/// <summary>
		/// Static, yet the constructor assigns a new timer to it, so each new window replaces the
		/// one held here.
		/// </summary>
		internal static System.Windows.Forms.Timer IdleTimer;

		internal decimal VolumeLevel;

		internal System.Windows.Forms.Timer VolumeTimer;

		internal int LastItemCount;

		internal System.Windows.Forms.Timer UpdateTimer;

		internal int WatchdogCount;

		/// <summary>
		/// Static splash form; CloseLoadingForm disposes it and sets it back to null.
		/// </summary>
		internal static StartupProgressForm StartupProgressFormInstance;

		internal ExcelReportProcessor ExcelReportProcessorInstance;

		internal PathResolver PathResolverInstance;

		internal OutlookSession OutlookSessionInstance;

		internal TimeZoneConverter TimeZoneConverterInstance;

		internal ArticleSummarizer ArticleSummarizerInstance;

		internal WeatherDataProvider WeatherDataProviderInstance;

		internal SpokenNumberParser SpokenNumberParserInstance;

		internal CurrencyConverter CurrencyConverterInstance;

		internal Logger Logger;

		internal DebugTracer DebugTracerInstance;

		internal SpeechGrammarBuilder SpeechGrammarBuilderInstance;

		internal RegistrySpeechSettings RegistrySpeechSettingsInstance;

		internal SpeechDeviceManager SpeechDeviceManagerInstance;

		internal SpeechRecognitionSettings Loader;

		internal TrialInfoForm HistoryWindow;

		internal AboutForm AboutFormInstance;

		internal OptionPromptForm ConfirmForm;

		internal OptionPromptForm SecondaryHelper;

		internal StartupOptionsForm StartupOptionsFormInstance;

		internal SpeechTranscriptForm SpeechTranscriptFormInstance;

		internal MortgageCalculatorForm MortgageCalculatorFormInstance;

		internal bool IsHighContrast;

		internal global::ProtectedLicense Profile;

		internal NameValueCollection AppSettingsMap;

		internal string CurrentTitle;

		internal int LastIndex;

		internal int PreviousIndex;

		internal int CountValue;

		internal int RecoTimeoutMs;

		internal int MaxCommandLength;

		internal int MinConfidence;

		internal int SilenceTimeoutMs;

		internal int DigitCount;

		internal int HistoryCount;

		internal bool IsSpeechEngineReady;

		internal bool IsGrammarLoaded;

		internal bool IsInitialized;

		internal DateTime LastRecognitionTime;

		internal BralerixLicenseClient Narration;

		internal bool IsStatusVisible;

		internal bool IsBusyIndicatorOn;

		internal bool IsPromptPlaying;

		/// <summary>
		/// Two in-process recognizers, each with its own context; most named grammar fields below
		/// come in matching Primary and Secondary pairs, one set for each recognizer.
		/// </summary>
		internal SpeechLib.SpInprocRecognizerClass PrimaryRecognizer;

		internal SpeechLib.SpInProcRecoContext PrimaryRecoContext;

		internal SpeechLib.SpInprocRecognizerClass SecondaryRecognizer;

		internal SpeechLib.SpInProcRecoContext SecondaryRecoContext;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot01;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot02;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot03;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot04;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot05;

		internal SpeechLib.ISpeechRecoGrammar ConfirmGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot07;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot08;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot09;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot10;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot11;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot12;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot13;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot14;

		internal SpeechLib.ISpeechRecoGrammar PrimaryAppointmentGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot16;

		internal SpeechLib.ISpeechRecoGrammar PrimarySumsGrammar;

		internal SpeechLib.ISpeechRecoGrammar PrimaryTimeGrammar;

		internal SpeechLib.ISpeechRecoGrammar PrimaryWeatherGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot20;

		internal SpeechLib.ISpeechRecoGrammar PrimaryItemPairsGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot22;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot23;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot24;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot25;

		internal SpeechLib.ISpeechRecoGrammar CommandGrammar;

		internal SpeechLib.ISpeechRecoGrammar PrimaryReminderGrammar;

		internal SpeechLib.ISpeechRecoGrammar PrimaryPresetsGrammar;

		internal SpeechLib.ISpeechRecoGrammar PrimaryNumberGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot30;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot31;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot32;

		internal SpeechLib.ISpeechRecoGrammar PrimaryDigitsGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot34;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot35;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot36;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot37;

		internal SpeechLib.ISpeechRecoGrammar ControlGrammar;

		internal SpeechLib.ISpeechRecoGrammar DictationGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot40;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot41;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot42;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot43;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot44;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot45;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot46;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot47;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot48;

		internal SpeechLib.ISpeechRecoGrammar SecondaryAppointmentGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot50;

		internal SpeechLib.ISpeechRecoGrammar SecondarySumsGrammar;

		internal SpeechLib.ISpeechRecoGrammar SecondaryTimeGrammar;

		internal SpeechLib.ISpeechRecoGrammar SecondaryWeatherGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot54;

		internal SpeechLib.ISpeechRecoGrammar SecondaryItemPairsGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot56;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot57;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot58;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot59;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot60;

		internal SpeechLib.ISpeechRecoGrammar SecondaryReminderGrammar;

		internal SpeechLib.ISpeechRecoGrammar SecondaryPresetsGrammar;

		internal SpeechLib.ISpeechRecoGrammar SecondaryNumberGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot64;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot65;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot66;

		internal SpeechLib.ISpeechRecoGrammar SecondaryDigitsGrammar;

		internal SpeechLib.ISpeechRecoGrammar GrammarSlot68;

		/// <summary>
		/// Arrays that can hold several of the grammar fields at once.
		/// </summary>
		internal SpeechLib.ISpeechRecoGrammar[] GrammarGroup1;

		internal SpeechLib.ISpeechRecoGrammar[] GrammarGroup2;

		internal SpeechLib.ISpeechRecoGrammar[] GrammarGroup3;

		internal SpeechLib.ISpeechRecoGrammar[] GrammarGroup4;

		internal SpeechLib.ISpeechRecoGrammar[] GrammarGroup5;

		internal SpeechLib.ISpeechRecoGrammar[] GrammarGroup6;

		internal string[] CommandPhrases;

		internal string[] DigitPhrases;

		internal static string UserName;

		internal string DisplayName;

		internal string ContactName;

		internal string PhoneModel;

		internal string FirmwareVersion;

		internal bool IsPhoneOnline;

		internal int LineCount;

		/// <summary>
		/// Null until the phone window exists; OnPhoneWindowClick and ClosePhoneForm check for null
		/// before using it.
		/// </summary>
		internal SIPPhoneForm SipPhone;

		internal string LastMessage;

		internal DateTime LastCallStart;

		internal int CallDurationSeconds;

		internal int MissedCallCount;

		internal int UnreadVoicemailCount;

		internal string VoicemailPath;

		internal System.Windows.Forms.Timer StatusTimer;

		internal int ReconnectAttempts;

		internal int ReconnectDelay;

		internal bool IsReconnecting;

		internal bool IsKeypadLocked;

		internal bool IsMicrophoneActive;

		internal bool IsSpeakerActive;

		internal bool IsSipLoggedIn;

		internal int CallWaitingCount;

		internal string CallerName;

		internal bool HighAccuracy;

		internal bool IsDoNotDisturb;

		internal WavePlayer WavePlayerInstance;

		internal ArrayList PendingItems;

		internal static bool IsAutoAnswer;

		internal PhoneClass PhoneDevice;

		internal bool IsDeviceConnected;

		internal bool IsDeviceBusy;

		internal bool IsDeviceReady;

		internal static bool DisplayOnly;

		internal SkypeController SkypeControllerInstance;

		internal bool IsCollecting;

		internal bool IsPhonebookLoaded;

		internal bool AutoReadAloud;

		internal ActiveCallState ActiveCallStateInstance;

		internal string CommandKeys;

		internal bool IsVoiceTagSaved;

		internal bool CommandActive;

		internal bool IsRecordingCall;

		internal bool IsRecordingEnabled;

		internal bool IsExportReady;

		internal System.Windows.Forms.Timer ExportTimer;

		internal System.Windows.Forms.Timer AnnouncementTimer;

		internal bool IsAnnouncementQueued;

		internal bool IsNetworkAvailable;

		internal static bool AdvancedMode;

		internal bool CanUseTrial;

		internal ContactGrammarManager ContactGrammarManagerInstance;

		/// <summary>
		/// The tray icon and its context menu are made in InitializeComponent; double-clicking the
		/// icon opens the main window.
		/// </summary>
		internal System.Windows.Forms.NotifyIcon TrayIcon;

		internal System.Windows.Forms.ContextMenu TrayMenu;

		internal System.Windows.Forms.Button ButtonApply;

		/// <summary>
		/// Owns both NotifyIcons; Dispose disposes it, which also disposes the tray icons it holds.
		/// </summary>
		internal System.ComponentModel.IContainer ComponentContainer;

		internal System.Windows.Forms.Panel MainPanel;

		internal System.Windows.Forms.Label StatusLabel;

		internal System.Windows.Forms.Label CallerLabel;

		internal System.Windows.Forms.Button ButtonCancel;

		internal System.Windows.Forms.MenuItem MenuOpen;

		internal System.Windows.Forms.MenuItem MenuSettings;

		internal System.Windows.Forms.MenuItem MenuExit;

		internal System.Windows.Forms.MenuItem MenuHelp;

		internal System.Windows.Forms.MenuItem MenuSeparator5;

		internal System.Windows.Forms.Button ActionButton;

		internal System.Windows.Forms.Button AnswerButton;

		internal System.Windows.Forms.MenuItem MenuLog;

		internal System.Windows.Forms.TabPage DialTab;

		internal System.Windows.Forms.TabPage HistoryTab;

		internal System.Windows.Forms.TabPage ContactsTab;

		internal System.Windows.Forms.TabPage AdvancedTab;

		internal System.Windows.Forms.TabControl MainTabs;

		internal System.Windows.Forms.TabPage HelpTab;

		internal System.Windows.Forms.MenuItem MenuFileItem;

		internal System.Windows.Forms.MenuItem MenuEditItem;

		internal System.Windows.Forms.MenuItem MenuToolItem2;

		internal System.Windows.Forms.MenuItem MenuToolItem3;

		internal System.Windows.Forms.MenuItem MenuHelpItem;

		internal System.Windows.Forms.MenuItem MenuExitItem;

		internal SettingsPanel SettingsPanelInstance;

		internal BrowserPanel BrowserPanelInstance;

		internal CalendarPanel CalendarPanelInstance;

		internal SpeechCommandPanel SpeechCommandPanelInstance;

		internal DataViewHost DataViewHostInstance;

		internal System.Windows.Forms.MenuItem MainMenuItem;

		internal System.Windows.Forms.MenuItem MenuAutoAnswerItem;

		internal System.Windows.Forms.Button ButtonSave;

		internal System.Windows.Forms.MenuItem MenuLogItem;

		internal System.Windows.Forms.MenuItem MenuLanguageItem;

		internal System.Windows.Forms.MenuItem ControlMenuItem;

		internal System.Windows.Forms.Panel AdvancedDivider;

		internal System.Windows.Forms.Panel BottomPanel;

		internal System.Windows.Forms.Button ButtonHelp;

		internal System.Windows.Forms.MenuItem MenuMuteItem;

		internal System.Windows.Forms.MenuItem MenuDisabled;

		internal System.Windows.Forms.MenuItem MenuSeparator2;

		internal System.Windows.Forms.MenuItem MenuSettingsItem2;

		internal System.Windows.Forms.MenuItem MenuSettingsItem3;

		internal System.Windows.Forms.MenuItem MenuSecurityItem;

		internal System.Windows.Forms.MenuItem MenuNetworkItem;

		internal System.Windows.Forms.NotifyIcon BalloonIcon;

		/// <summary>
		/// Builds the window and the objects the rest of the class reads: the controls and their
		/// artwork, one panel per tab, the timers, the options and the helper objects. Speech, the
		/// panels' settings and the grammars are started later by InitializeServices and
		/// StartApplication.
		/// </summary>
		internal FormMainBRALERIX()
		{
			// InitializeComponent must run first: ApplyImages and BuildTabPages both set images
			// on, or add panels to, the controls it creates, and would meet null fields otherwise.
			InitializeComponent();
			ApplyImages();
			CallHistory = new ArrayList();
			Randomizer = new Random();
			UpdateTimer = new System.Windows.Forms.Timer();
			// IdleTimer is static, so this replaces any timer an earlier window left in it.
			IdleTimer = new System.Windows.Forms.Timer();
			VolumeTimer = new System.Windows.Forms.Timer();
			// OnTimeoutTick is wired to VolumeTimer here, but the timer is not started.
			VolumeTimer.Tick += new EventHandler(OnTimeoutTick);
			// Created once and shown again on each OnStartOptionsClick.
			StartupOptionsFormInstance = new StartupOptionsForm();
			Narration = new BralerixLicenseClient();
			Presets = new Data.Presets();
			SpeakFlagsDefault = SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync;
			SpeakFlagsAlternate = SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechLib.SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak;
			// Reads the options that later code relies on; OnLoggingClick runs it again after
			// changing the logging option.
			ReadControlFile();
			// Adds the tab panels; each panel receives this form in its constructor.
			BuildTabPages();
			// AppLifecycle's events are reached through the type, so they outlive this window;
			// Dispose removes both handlers again.
			AppLifecycle.StartupContinued += new VoidCallback(OnStartupContinued);
			AppLifecycle.StartupCancelled += new VoidCallback(OnStartupCancelled);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate for the same method on the same object counts as equal, so these
				// lines remove the handlers added in the constructor.
				AppLifecycle.StartupContinued -= new VoidCallback(OnStartupContinued);
				AppLifecycle.StartupCancelled -= new VoidCallback(OnStartupCancelled);
				if (ComponentContainer != null)
					ComponentContainer.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The tray icon and its menu, the main menu, the tab control with its five pages and the
		/// buttons under it. Texts the program sets later (title, mute item) start empty here.
		/// </summary>
		internal void InitializeComponent()
		{
			ComponentContainer = new System.ComponentModel.Container();
			TrayIcon = new NotifyIcon(ComponentContainer);
			BalloonIcon = new NotifyIcon(ComponentContainer);
			MenuOpen = new MenuItem("&Open BRALERIX", new EventHandler(OnOpenClick));
			MenuOpen.DefaultItem = true;
			MainMenuItem = new MenuItem("&Main window", new EventHandler(OnMainWindowClick));
			ControlMenuItem = new MenuItem("&Transcript window", new EventHandler(OnTranscriptWindowClick));
			MenuAutoAnswerItem = new MenuItem("&Phone window", new EventHandler(OnPhoneWindowClick));
			MenuAutoAnswerItem.Enabled = false;
			MenuSeparator2 = new MenuItem("-");
			MenuSettings = new MenuItem("", new EventHandler(OnListeningClick));
			MenuMuteItem = new MenuItem("&Stop speaking", new EventHandler(OnStopSpeakingClick));
			MenuExit = new MenuItem("E&xit", new EventHandler(OnExitClick));
			TrayMenu = new ContextMenu(new MenuItem[] { MenuOpen, MainMenuItem, ControlMenuItem, MenuAutoAnswerItem, MenuSeparator2, MenuSettings, MenuMuteItem, MenuExit });
			TrayIcon.ContextMenu = TrayMenu;
			TrayIcon.Text = "BRALERIX";
			TrayIcon.Visible = true;
			TrayIcon.DoubleClick += new EventHandler(OnOpenClick);

			MenuLog = new MenuItem("Open the &log", new EventHandler(OnOpenLogClick));
			MenuLogItem = new MenuItem("&Logging", new EventHandler(OnLoggingClick));
			MenuSeparator5 = new MenuItem("-");
			MenuExitItem = new MenuItem("E&xit", new EventHandler(OnExitClick));
			MenuFileItem = new MenuItem("&File", new MenuItem[] { MenuLog, MenuLogItem, MenuSeparator5, MenuExitItem });
			MenuSettingsItem2 = new MenuItem("Speech &devices...", new EventHandler(OnSpeechDevicesClick));
			MenuLanguageItem = new MenuItem("&Voice...", new EventHandler(OnVoiceClick));
			MenuSettingsItem3 = new MenuItem("Speech &training...", new EventHandler(OnTrainingClick));
			MenuNetworkItem = new MenuItem("&Phone settings...", new EventHandler(OnSettingsClick));
			MenuSecurityItem = new MenuItem("&Licence...", new EventHandler(OnLicenceClick));
			MenuEditItem = new MenuItem("&Settings", new MenuItem[] { MenuSettingsItem2, MenuLanguageItem, MenuSettingsItem3, MenuNetworkItem, MenuSecurityItem, new MenuItem("Start &options...", new EventHandler(OnStartOptionsClick)) });
			MenuToolItem3 = new MenuItem("&Calculator", new EventHandler(ShowHelp));
			MenuToolItem2 = new MenuItem("&Tools", new MenuItem[] { MenuToolItem3, new MenuItem("&E-mail...", new EventHandler(OnEmailClick)), new MenuItem("&Microphone training...", new EventHandler(OnMicrophoneTrainingClick)) });
			MenuHelp = new MenuItem("&Help", new EventHandler(OnHelpClick));
			MenuDisabled = new MenuItem("Version " + Application.ProductVersion);
			MenuDisabled.Enabled = false;
			MenuHelpItem = new MenuItem("&Help", new MenuItem[] { MenuHelp, new MenuItem("&About...", new EventHandler(OnAboutClick)), new MenuItem("&Info...", new EventHandler(OnInfoClick)), new MenuItem("&Trial...", new EventHandler(OnTrialClick)), MenuDisabled });
			Menu = new MainMenu(new MenuItem[] { MenuFileItem, MenuEditItem, MenuToolItem2, MenuHelpItem });

			MainTabs = new TabControl();
			DialTab = new TabPage("Commands");
			HistoryTab = new TabPage("Settings");
			ContactsTab = new TabPage("Web");
			AdvancedTab = new TabPage("Outlook");
			HelpTab = new TabPage("Data");
			MainTabs.Controls.AddRange(new Control[] { DialTab, HistoryTab, ContactsTab, AdvancedTab, HelpTab });
			MainTabs.DrawMode = TabDrawMode.OwnerDrawFixed;
			MainTabs.DrawItem += new DrawItemEventHandler(DrawTabHeader);
			MainTabs.Size = new Size(723, 506);
			MainTabs.Dock = DockStyle.Fill;
			MainPanel = new Panel();
			MainPanel.Size = MainTabs.Size;
			MainPanel.Controls.Add(MainTabs);

			ButtonCancel = NewButton("Listen", 5, new EventHandler(OnListeningClick));
			AnswerButton = NewButton("Phone", 65, new EventHandler(OnPhoneWindowClick));
			ActionButton = NewButton("Transcript", 125, new EventHandler(OnTranscriptWindowClick));
			ButtonSave = NewButton("Stop", 185, new EventHandler(OnStopSpeakingClick));
			ButtonApply = NewButton("Help", 245, new EventHandler(OnHelpClick));
			StatusLabel = new Label();
			StatusLabel.Location = new Point(0, 8);
			StatusLabel.Size = new Size(200, 24);
			CallerLabel = new Label();
			CallerLabel.Location = new Point(200, 8);
			CallerLabel.Size = new Size(150, 24);
			AdvancedDivider = new Panel();
			AdvancedDivider.Dock = DockStyle.Top;
			AdvancedDivider.Height = 2;
			BottomPanel = new Panel();
			BottomPanel.Location = new Point(365, 506);
			BottomPanel.Size = new Size(358, 40);
			BottomPanel.Controls.AddRange(new Control[] { AdvancedDivider, StatusLabel, CallerLabel });

			Text = "BRALERIX";
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			ClientSize = new Size(723, 546);
			Controls.AddRange(new Control[] { MainPanel, BottomPanel, ButtonCancel, AnswerButton, ActionButton, ButtonSave, ButtonApply });
			Closing += new CancelEventHandler(OnClosingMainWindow);
		}

		/// <summary>
		/// Every button sits at y 510 under the tabs and is 55 by 32 pixels; callers step the left
		/// edge by 60, so 5 + 55 = 60 leaves a 5-pixel gap before the next button at 65.
		/// </summary>
		internal Button NewButton(string text, int left, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Location = new Point(left, 510);
			button.Size = new Size(55, 32);
			button.Click += click;
			return button;
		}

		/// <summary>
		/// A plain close hides the window to the tray; only when Windows ends the session (see
		/// WndProc) or the program exits does the window really close.
		/// </summary>
		internal void OnClosingMainWindow(object sender, CancelEventArgs e)
		{
			if (!IsExiting)
			{
				// Cancelling the close keeps the form and its controls alive, so the tray menu can
				// show the same window again later.
				e.Cancel = true;
				HideMainWindow(false);
			}
		}

		internal void ShowMainWindow(bool activate)
		{
			Show();
			// Show alone leaves a minimized window minimized; setting Normal brings it back to
			// full size.
			WindowState = FormWindowState.Normal;
			// Keeps the tray menu's "Main window" check mark in step with whether the window is
			// visible.
			MainMenuItem.Checked = true;
			if (activate)
				Activate();
		}

		/// <summary>
		/// Hides the window to the tray; with notify the tray icon says so in a balloon.
		/// </summary>
		internal void HideMainWindow(bool notify)
		{
			// Unchecks the tray "Main window" item, so OnMainWindowClick shows the window on its
			// next click.
			Hide();
			MainMenuItem.Checked = false;
			if (notify)
				TrayIcon.ShowBalloonTip(3000, Text, "BRALERIX goes on running in the tray.", ToolTipIcon.Info);
		}

		/// <summary>Closes the startup splash; the next start makes a new one.</summary>
		internal void CloseLoadingForm()
		{
			if (StartupProgressFormInstance != null)
			{
				StartupProgressFormInstance.Dispose();
				StartupProgressFormInstance = null;
			}
		}

		internal void SelectTab(TabPage page)
		{
			// A page that is not one of this tab control's pages is ignored and the current tab
			// stays.
			if (MainTabs.TabPages.Contains(page))
				MainTabs.SelectedTab = page;
		}

		/// <summary>
		/// Shows a page of the settings panel's own tabs, on the main window's settings tab.
		/// </summary>
		internal void SelectListTab(TabPage page)
		{
			// The page must sit directly inside a TabControl: a null Parent or a parent of another
			// type throws at the cast below.
			ShowMainWindow(true);
			// HistoryTab is the page captioned "Settings" and holds DataViewHostInstance (see
			// BuildTabPages).
			SelectTab(HistoryTab);
			((TabControl)page.Parent).SelectedTab = page;
		}

		internal void ShowStatus(string text)
		{
			StatusLabel.Text = text;
			// Update repaints the label at once, so the text shows even when the caller keeps the
			// UI thread busy before returning to the message loop.
			StatusLabel.Update();
		}

		internal void SetStatusImage(Image image)
		{
			StatusLabel.Image = image;
			// The image is placed at the left edge, beside the status text.
			StatusLabel.ImageAlign = ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// Docks the phone and transcript windows beside the main window when it is shown. True
		/// when it placed them, so the window that moved leaves its own placing alone.
		/// </summary>
		internal bool SnapPanels(bool transcript)
		{
			// Nothing is placed while this window is hidden or minimized, and false tells the
			// caller so.
			if (!Visible || WindowState == FormWindowState.Minimized)
				return false;
			// The flag picks one window per call. With this window at Left 100, Top 50, the
			// transcript goes to (820, 58); a phone window 300 pixels wide goes to (-200, 58),
			// flush against the left edge.
			if (transcript && SpeechTranscriptFormInstance != null && SpeechTranscriptFormInstance.Visible)
				SpeechTranscriptFormInstance.Location = new Point(Left + 720, Top + 8);
			else if (!transcript && SipPhone != null && SipPhone.Visible)
				SipPhone.Location = new Point(Left - SipPhone.Width, Top + 8);
			else
				return false;
			return true;
		}

		internal void OnOpenClick(object sender, EventArgs e)
		{
			ShowMainWindow(true);
		}

		internal void OnMainWindowClick(object sender, EventArgs e)
		{
			// Toggles on the window's own visibility, not on the menu check mark.
			if (Visible)
				HideMainWindow(false);
			else
				ShowMainWindow(true);
		}

		internal void OnTranscriptWindowClick(object sender, EventArgs e)
		{
			// Until the transcript form exists the menu item and button do nothing.
			if (SpeechTranscriptFormInstance == null)
				return;
			SpeechTranscriptFormInstance.Visible = !SpeechTranscriptFormInstance.Visible;
			// The check mark follows the resulting visibility, not the value before the toggle.
			ControlMenuItem.Checked = SpeechTranscriptFormInstance.Visible;
		}

		internal void OnPhoneWindowClick(object sender, EventArgs e)
		{
			if (SipPhone == null)
				return;
			// The same toggle as the transcript window; the menu item stays disabled until
			// something enables it, and ClosePhoneForm disables it again.
			SipPhone.Visible = !SipPhone.Visible;
			MenuAutoAnswerItem.Checked = SipPhone.Visible;
		}

		internal void OnListeningClick(object sender, EventArgs e)
		{
			SetListeningState(!IsAutoStart2, "Menu");
		}

		internal void OnStopSpeakingClick(object sender, EventArgs e)
		{
			// The same call serves the tray "Stop speaking" item and the Stop button.
			HandleStopRequest(true);
		}

		internal void OnExitClick(object sender, EventArgs e)
		{
			// Set before shutdown starts, so a close that happens during shutdown passes
			// OnClosingMainWindow instead of being turned into a hide.
			IsExiting = true;
			ShutdownApplication(true);
		}

		internal void OnOpenLogClick(object sender, EventArgs e)
		{
			Logger.Flush();
			// Flush is called before the file is opened, and the log's local path is turned into a
			// file URI through Uri.AbsoluteUri before being handed on.
			AppResources.ShowHelpTopic(new Uri(Logger.FilePath).AbsoluteUri);
		}

		internal void OnLoggingClick(object sender, EventArgs e)
		{
			EnableLogging = !EnableLogging;
			WriteOption("EnableLogging", EnableLogging);
			// Rereads the options so the new logging choice goes through the same path as at
			// startup.
			ReadControlFile();
		}

		internal void OnSpeechDevicesClick(object sender, EventArgs e)
		{
			// The recognizer, voice and device manager are passed by ref, so the dialog can
			// replace the objects this form goes on to use.
			new SpeechSetupForm().BindSpeechEngines(ref PrimaryRecognizer, ref PrimaryVoice, ref SpeechDeviceManagerInstance);
		}

		internal void OnVoiceClick(object sender, EventArgs e)
		{
			new VoiceSettingsForm().AttachVoice(PrimaryVoice);
		}

		internal void OnTrainingClick(object sender, EventArgs e)
		{
			// Passes the secondary recognizer, while the other dialogs get the primary one; all
			// six fields are by ref and may be replaced.
			new TrainingForm().StartSession(ref SecondaryRecognizer, ref PrimaryVoice, ref SpeechDeviceManagerInstance, ref SipPhone, ref Loader, ref RegistrySpeechSettingsInstance);
		}

		internal void OnMicrophoneTrainingClick(object sender, EventArgs e)
		{
			new VoiceDialerForm().AttachSpeechServices(ref PrimaryRecognizer, ref PrimaryVoice, ref SpeechDeviceManagerInstance, ref SipPhone, ref Loader, ref RegistrySpeechSettingsInstance);
		}

		/// <summary>
		/// The phone (SIP) settings; the phone window's settings option comes here too.
		/// </summary>
		internal void OnSettingsClick(object sender, EventArgs e)
		{
			// The dialog is modal over this window and is disposed as soon as it closes.
			using (SipSettingsForm form = new SipSettingsForm(false))
			{
				form.AttachPhoneForm(SipPhone);
				form.ShowDialog(this);
			}
		}

		internal void OnLicenceClick(object sender, EventArgs e)
		{
			// Only constructed here; the object is not kept.
			new PurchaseDialog2(false);
		}

		internal void OnTrialClick(object sender, EventArgs e)
		{
			// With no Profile, today's date is passed in place of the value read from it. A new
			// form is made on each click and the field keeps only the latest.
			HistoryWindow = new TrialInfoForm(Profile, bgy, HistoryCount, Profile == null ? DateTime.Today : Profile.ExceptionMessages());
			HistoryWindow.Show();
		}

		internal void OnStartOptionsClick(object sender, EventArgs e)
		{
			// Reuses the form made in the constructor rather than creating a new one each time.
			StartupOptionsFormInstance.Show();
		}

		internal void OnEmailClick(object sender, EventArgs e)
		{
			// The support request attaches a screenshot taken now, where the platform can take one.
			string screenshot = ExportFolder + "Screenshot.jpg";
			// A failed screenshot is only logged; the e-mail dialog still opens with the same
			// path.
			try { new Win32Native().SaveScreenshot(screenshot); } catch (Exception ex) { ErrorLogger.Log("Screenshot: " + ex.Message); }
			new EmailForm(true).ShowEmailDialog(screenshot, Profile);
		}

		internal void OnAboutClick(object sender, EventArgs e)
		{
			// A new About form is created on each click; the field holds the latest.
			AboutFormInstance = new AboutForm(this);
			AboutFormInstance.Show();
		}

		internal void OnInfoClick(object sender, EventArgs e)
		{
			// Only constructed here; the object is not kept.
			new InfoDialog();
		}

		internal void OnHelpClick(object sender, EventArgs e)
		{
			AppResources.ShowHelpTopic("Index");
		}

		
		/// <summary>
		/// Watches for the message Windows sends when it asks whether the session may end.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			const int WM_QUERYENDSESSION = 0x0011;
			if (m.Msg == WM_QUERYENDSESSION)
			{
				// Setting IsExiting lets the close that follows go through instead of being turned
				// into a hide, so the window does not hold up log-off or shut-down.
				IsExiting = true;
			}
			
			// Every message, this one included, still goes to the default handling, which gives
			// Windows its normal reply.
			base.WndProc(ref m);
		}
		
		/// <summary>
		/// Escape stamps the current time onto the transcript form, if that form exists. Every key,
		/// Escape included, then goes on to the normal key processing, so menu shortcuts still work.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape)
				if (SpeechTranscriptFormInstance != null)
					SpeechTranscriptFormInstance.lastKeyTicks = DateTime.Now.Ticks;
			
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		/// <summary>
		/// Hangs up, hides the phone window, disables its tray item, detaches the four SIP line
		/// handlers and shuts SIP down. An exception at any step is logged and swallowed, so the
		/// steps after it are skipped.
		/// </summary>
		internal void ClosePhoneForm()
		{
			if (SipPhone != null)
			{
				try
				{
					// Lines are hung up while the handlers are still attached, so line
					// notifications raised during the hang-up can still reach this form.
					SipPhone.HangUpActiveLines();
					SipPhone.Hide();
					MenuAutoAnswerItem.Checked = false;
					MenuAutoAnswerItem.Enabled = false;
					SipPhone.SipControl.OnNotifyLineInFocus -= this.HandleLineInFocusEvent;
					SipPhone.SipControl.OnNotifyLineHungUp -= this.HandleLineHungUpEvent;
					SipPhone.SipControl.OnNotifyLineState -= this.HandleLineStateEvent;
					SipPhone.SipControl.OnNotifyLineCallerID -= this.HandleCallerIdEvent;
					// SipPhone keeps pointing to the form after shutdown; the null checks in other
					// handlers do not treat it as gone.
					SipPhone.ShutdownSip();
				}
				catch (Exception exception)
				{
					// Joining the text with the exception calls its ToString, so the log gets the
					// type, message and stack trace.
					Logger.Log(StringDecoder.DecodeText("ᒼᒲᒹᒮᓟᓎᓗᓝᒭᓒᓜᓙᓘᓜᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception);
				}
			}
		}
		
		/// <summary>
		/// Needs the controls from InitializeComponent; the constructor calls it straight after
		/// that method.
		/// </summary>
		internal void ApplyImages()
		{
			BalloonIcon.Visible = false;
			base.Icon = AppResources.AppIcon;
			TrayIcon.Icon = AppResources.AppIcon;
			// One background image object is shared by all five tab pages.
			Image tabBackground = AppResources.TabBackground;
			DialTab.BackgroundImage = tabBackground;
			AdvancedTab.BackgroundImage = tabBackground;
			HelpTab.BackgroundImage = tabBackground;
			ContactsTab.BackgroundImage = tabBackground;
			HistoryTab.BackgroundImage = tabBackground;
			// Both images are kept in fields; the Listen button starts with the offline one.
			OnlineIcon = AppResources.GetImage(StringDecoder.DecodeText("ᒾᓗᒶᓞᓝᓎᒗᓋᓖᓙ"));
			OfflineIcon = AppResources.GetImage(StringDecoder.DecodeText("ᒶᓞᓝᓎᒗᓋᓖᓙ"));
			ButtonCancel.Image = OfflineIcon;
			ButtonApply.Image = AppResources.GetImage(StringDecoder.DecodeText("ᒱᓎᓕᓙᒗᓋᓖᓙ"));
			ButtonSave.Image = AppResources.GetImage(StringDecoder.DecodeText("ᒼᓝᓘᓙᒗᓋᓖᓙ"));
			ActionButton.Image = AppResources.GetImage(StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒗᓋᓖᓙ"));
		}
		
		/// <summary>
		/// The panels do not match their page names: settings goes on "Commands", browser on "Web",
		/// calendar on "Outlook", speech commands on "Data" and the data view on "Settings". Each
		/// gets this form, the same grey-blue background, and 715 by 480 pixels at the page's
		/// origin.
		/// </summary>
		internal void BuildTabPages()
		{
			SettingsPanelInstance = new SettingsPanel(this);
			SettingsPanelInstance.BackColor = Color.FromArgb(226, 231, 234);
			SettingsPanelInstance.Location = new Point(0, 0);
			SettingsPanelInstance.Name = StringDecoder.DecodeText("ᓞᓜᓎᓛᒬᓘᓗᓝᓛᓘᓕᒬᓘᓖᓖᓊᓗᓍᓜ");
			SettingsPanelInstance.Size = new Size(715, 480);
			SettingsPanelInstance.TabIndex = 0;
			DialTab.Controls.Add(SettingsPanelInstance);
			BrowserPanelInstance = new BrowserPanel(this);
			BrowserPanelInstance.BackColor = Color.FromArgb(226, 231, 234);
			BrowserPanelInstance.Location = new Point(0, 0);
			BrowserPanelInstance.Name = StringDecoder.DecodeText("ᓞᓜᓎᓛᒬᓘᓗᓝᓛᓘᓕᒹᒪᒵᓀᓎᓋ");
			BrowserPanelInstance.Size = new Size(715, 480);
			BrowserPanelInstance.TabIndex = 0;
			BrowserPanelInstance.TabStop = true;
			ContactsTab.Controls.Add(BrowserPanelInstance);
			CalendarPanelInstance = new CalendarPanel(this);
			CalendarPanelInstance.BackColor = Color.FromArgb(226, 231, 234);
			CalendarPanelInstance.Location = new Point(0, 0);
			CalendarPanelInstance.Name = StringDecoder.DecodeText("ᓞᓜᓎᓛᒬᓘᓗᓝᓛᓘᓕᒹᒪᒵᒸᓞᓝᓕᓘᓘᓔ");
			CalendarPanelInstance.Size = new Size(715, 480);
			CalendarPanelInstance.TabIndex = 0;
			CalendarPanelInstance.TabStop = true;
			AdvancedTab.Controls.Add(CalendarPanelInstance);
			SpeechCommandPanelInstance = new SpeechCommandPanel(this);
			SpeechCommandPanelInstance.BackColor = Color.FromArgb(226, 231, 234);
			SpeechCommandPanelInstance.Location = new Point(0, 0);
			SpeechCommandPanelInstance.Name = StringDecoder.DecodeText("ᓞᓜᓎᓛᒬᓘᓗᓝᓛᓘᓕᒹᒪᒵᒭᓊᓝᓊ");
			SpeechCommandPanelInstance.Size = new Size(715, 480);
			SpeechCommandPanelInstance.TabIndex = 0;
			SpeechCommandPanelInstance.TabStop = true;
			HelpTab.Controls.Add(SpeechCommandPanelInstance);
			DataViewHostInstance = new DataViewHost(this);
			DataViewHostInstance.BackColor = Color.FromArgb(226, 231, 234);
			DataViewHostInstance.Location = new Point(0, 0);
			DataViewHostInstance.Name = StringDecoder.DecodeText("ᓞᓜᓎᓛᒬᓘᓗᓝᓛᓘᓕᒸᓙᓝᓒᓘᓗᓜ");
			DataViewHostInstance.Size = new Size(715, 480);
			DataViewHostInstance.TabIndex = 0;
			DataViewHostInstance.TabStop = true;
			HistoryTab.Controls.Add(DataViewHostInstance);
		}
		
		/// <summary>
		/// Paints one tab header at a time, because the tab control is set to owner-draw in
		/// InitializeComponent.
		/// </summary>
		internal void DrawTabHeader(object sender, DrawItemEventArgs ex)
		{
			Font font;
			Brush brush, textBrush;
			Color color = Color.FromArgb(170, 184, 194);
			// The selected tab gets a bold font, a vertical gradient from white down to grey-blue
			// and dark blue text; the others use the colours the event supplies.
			if (ex.Index == MainTabs.SelectedIndex)
			{
				font = new Font(ex.Font, FontStyle.Bold);
				brush = new System.Drawing.Drawing2D.LinearGradientBrush(ex.Bounds, Color.White, color, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
				textBrush = new SolidBrush(Color.FromArgb(0, 0, 172));
			}
			else
			{
				font = ex.Font;
				brush = new SolidBrush(ex.BackColor);
				textBrush = new SolidBrush(ex.ForeColor);
			}
			string tabText = MainTabs.TabPages[ex.Index].Text;
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			ex.Graphics.FillRectangle(brush, ex.Bounds);
			Rectangle rectangle = ex.Bounds;
			// Moves the text down 3 pixels and shortens the box to match, e.g. bounds (0, 0, 80,
			// 20) become (0, 3, 80, 17); the string format centres it across the width.
			rectangle = new Rectangle(rectangle.X, rectangle.Y + 3, rectangle.Width, rectangle.Height - 3);
			ex.Graphics.DrawString(tabText, font, textBrush, rectangle, stringFormat);
			stringFormat.Dispose();
			// The font is disposed only in the selected case, where it was created here; otherwise
			// it is ex.Font, which belongs to the event.
			if (ex.Index == MainTabs.SelectedIndex)
			{
				font.Dispose();
				brush.Dispose();
			}
			else
			{
				brush.Dispose();
				textBrush.Dispose();
			}
		}
	}
}
