/*
 * Hosts a SIP softphone window built around an ActiveX SIP control: the constructor creates and
 * wires the control, builds the keypad, contact list, menus and volume controls, and prepares
 * three timers. User actions such as keypad presses, number entry, menu items and line captions
 * turn into request calls on the control. Control callbacks update status text, audio levels,
 * registration, NAT and DTMF state, and the registration callbacks are marshalled onto the main
 * form's thread with Invoke. Window preferences, recent numbers and volume levels are kept under
 * the current user's registry and reapplied on load. The window docks beside the main form or
 * snaps to screen edges, and shutdown notifies the control, waits on IsRunning, then lets a
 * five-second timer dispose the control and the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using AxValtaVio;
using ValtaVio;
using Microsoft.Win32;

#pragma warning disable 1591 
namespace BRALERIX
{
	[ComVisible(false)]
	[LicenseProvider(typeof(LicenseKey))]
	internal partial class SIPPhoneForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Assigned in the constructor only after InitializeControls has run; most handlers
		/// dereference it without a null check, so they assume construction got that far.
		/// </summary>
		internal FormMainBRALERIX MainForm;
		/// <summary>
		/// Debounce timer for window moves: every move stops and restarts it, so its 500 ms tick
		/// runs once, after the last move.
		/// </summary>
		internal System.Windows.Forms.Timer PositionTimer;
		/// <summary>
		/// Released and cleared in Dispose after the base form has been disposed.
		/// </summary>
		internal System.ComponentModel.License LicenseInfo;
		internal Label ParentLabel;
		/// <summary>
		/// Index of the last entry in RecentNumbers, so it is -1 when the list is empty;
		/// recalculated after every load or add.
		/// </summary>
		internal int LastRecentIndex;
		/// <summary>
		/// Type-ahead state for the contact list: the prefix typed so far (null before the first
		/// key) and the time of the last key, which starts a new prefix when more than 3 seconds
		/// old.
		/// </summary>
		internal TypeAheadState TypeAhead;
		/// <summary>
		/// Restarted on each accepted DTMF notification, so its Elapsed event fires only 200 ms
		/// after the last tone of a run; being a System.Timers.Timer, it raises Elapsed on a
		/// thread-pool thread.
		/// </summary>
		internal System.Timers.Timer DtmfTimer;

		#region UI Fields
		internal MenuItem ExitMenuItem;
		internal MenuItem PhoneMenu;
		internal MenuItem AlwaysOnTopMenuItem;
		internal ProgressBar PlaybackLevelBar;
		internal ProgressBar RecordLevelBar;
		internal Label StatusLabel;
		internal Panel KeypadPanel;
		internal PictureBox BackPicture;
		internal PictureBox RightArrow;
		internal PictureBox LeftArrow;
		internal Button BackButton;
		internal TextBox NumberTextBox;
		internal Button DialKeyRow2Col3;
		internal Button DialKeyRow3Col2;
		internal Button DialKeyRow3Col1;
		internal Button DialKeyRow2Col3Alt;
		internal Button DialKeyRow2Col2;
		internal Button DialKeyRow2Col1;
		internal Button DialKeyRow1Col3;
		internal Button DialKeyRow1Col2;
		internal Button DialKeyRow1Col1;
		internal Button DialKeyRow4Col2;
		internal Button DialKeyRow4Col1;
		internal Button DialKeyRow4Col3;
		internal Label Line1Indicator;
		internal Label Line2Indicator;
		internal Label Line3Indicator;
		internal Label SpeakerVolumeLabel;
		internal Label MicrophoneVolumeLabel;
		internal Label VolumeLegendLabel;
		internal TrackBar MicrophoneVolumeTrack;
		internal TrackBar SpeakerVolumeTrack;
		internal Label MuteBanner;
		internal Label ConferenceBanner;
		/// <summary>
		/// Created in CreateSipControl and set back to null by OnShutdownTimerTick, which is why
		/// most request wrappers below check it for null first.
		/// </summary>
		internal AxCydetecSIPControl SipControl;
		internal MainMenu MenuBar;
		internal RadioButton SecondModeRadio;
		internal RadioButton ThirdModeRadio;
		internal RadioButton FourthModeRadio;
		internal RadioButton FifthModeRadio;
		internal Button AltActionButton;
		internal Button CallButton;
		internal Button PlaceholderButton;
		internal Button ToggleMuteButton;
		internal MenuItem AutoAnswerMenuItem;
		internal MenuItem RecentNumbersMenu;
		internal MenuItem FirstSeparator;
		internal MenuItem HiddenSeparator;
		internal MenuItem LastSeparator;
		internal MenuItem FirstOptionMenuItem;
		internal ComboBox ContactComboBox;
		internal ListBox ContactListBox;
		internal Panel ContactPanel;
		internal MenuItem DisabledMenuItem;
		internal MenuItem CompactViewMenuItem;
		internal RadioButton FirstModeRadio;
		internal MenuItem SecondOptionMenuItem;
		internal MenuItem ThemeMenuItem;
		internal MenuItem ThirdOptionMenuItem;
		internal Label Line3Caption;
		internal Label Line2Caption;
		internal Label Line1Caption;
		#endregion

		internal Color BrandColor=Color.FromArgb(0,0,172);
		internal Color ButtonBackColor=Color.FromArgb(220,226,230);
		internal Color PanelBackColor=Color.FromArgb(220,226,230);
		internal Color TextColor=Color.Black;
		internal Color LightTextColor = Color.White;

		/// <summary>
		/// True while the window sits against the main form's left edge; recalculated by
		/// SyncWithParent and OnPositionTimerTick, and it decides ShowInTaskbar and whether
		/// EnsureVisibleAndTopMost acts.
		/// </summary>
		internal bool IsDockedToMain=true;
		/// <summary>
		/// Either of these two flags lets SendDigits, OnSipConnected and HandleRegistrationEvent
		/// write StatusText; IsLogEnabled starts true, so those updates happen by default.
		/// </summary>
		internal bool IsDebugMode=false;
		internal bool IsLogEnabled=true;
		internal System.Collections.ArrayList CachedEntries = null;
		internal System.Collections.ArrayList CachedResults = null;
		internal bool IsDoNotDisturb=false;
		/// <summary>
		/// Started by BeginConnectWait; each elapse calls ShowRegistrationStatus on the main form's
		/// thread.
		/// </summary>
		internal System.Timers.Timer ReconnectTimer=null;
		internal string ParentLabelText=StringDecoder.DecodeText("");
		internal bool IsConnecting=false;
		/// <summary>
		/// While true, OnSipConnected and HandleRegistrationEvent leave StatusText alone; set
		/// through SetSuppressRegistration and cleared by ResetCallState.
		/// </summary>
		internal bool SuppressRegistration=false;
		/// <summary>
		/// Polled by ShutdownSip's wait loop; OnProtocolShutdown and OnShutdownTimerTick clear it
		/// to end the wait.
		/// </summary>
		internal bool IsRunning=true;
		internal System.Windows.Forms.Timer ShutdownTimer=null;
		/// <summary>
		/// Sorted, duplicate-free list of recent numbers; LoadRecentNumbers and AddRecentNumber
		/// keep it at no more than 20 entries.
		/// </summary>
		internal System.Collections.ArrayList RecentNumbers=new System.Collections.ArrayList();
		internal System.Collections.ArrayList PendingNumbers=new System.Collections.ArrayList();
		/// <summary>
		/// Text of the contact last selected by type-ahead, used to keep the selection while a
		/// longer prefix still matches it.
		/// </summary>
		internal string LastMatchedItem=StringDecoder.DecodeText("");
		/// <summary>
		/// Set whenever Delete or Backspace truncates the number box.
		/// </summary>
		internal bool IsDeleting=false;
		/// <summary>
		/// One-shot flag: when true, the next SelectedIndexChanged of the contact list is swallowed
		/// and the flag is cleared.
		/// </summary>
		internal bool SuppressSelection=false;
		/// <summary>
		/// True after SetNatMode(-1); it keeps OnNatModeNotified from calling SetNatMode(-1) again
		/// for the same kinds of NAT report unless the forced setting demands it.
		/// </summary>
		internal bool IsNatRecovering=false;
		/// <summary>
		/// Starts true and is set again by BeginConnectWait; HandleRegistrationEvent logs the raw
		/// event whenever this is false.
		/// </summary>
		internal bool IsRegistering=true;
		/// <summary>
		/// Total duration of repeated notifications of the same DTMF event; the first notification
		/// of a run is recorded in LastDtmfEvent but its duration is not added.
		/// </summary>
		internal int DtmfDuration=0;
		internal string LastDtmfEvent=StringDecoder.DecodeText("");
		/// <summary>
		/// True between SetCallVolumeMode(true) and SetCallVolumeMode(false), so the saved gains
		/// are restored only once per call.
		/// </summary>
		internal bool IsVolumeOverridden=false;
		/// <summary>
		/// Latest levels reported by OnLevelsNotified; both are forced to 0 when call controls are
		/// disabled and reset by ApplyAudioLevels.
		/// </summary>
		internal int PlaybackLevel=0;
		internal int RecordLevel=0;
		/// <summary>
		/// Gains read from the control when a call starts; SetCallVolumeMode doubles them when
		/// restoring, so a saved 50 is sent back as level 100.
		/// </summary>
		internal int SavedMicrophoneGain=50;
		internal int SavedSpeakerGain=50;
		internal string StatusText=StringDecoder.DecodeText("");
		internal System.ComponentModel.Container Components=null;

		/// <summary>
		/// Static, so shared by every instance: BeginDial stores the number here and ContinueDial
		/// sends it later when dialing waited for speech.
		/// </summary>
		internal static bool IsTtsPending=false;
		internal static string PendingSpeechText=StringDecoder.DecodeText("");

		/// <summary>
		/// Builds the form in a fixed order: optional license check, SIP control, NAT setting,
		/// controls, then images, prompt text and timers. Any exception is logged and swallowed,
		/// and the steps after the failing one do not run, so members created later, such as the
		/// timers, stay null.
		/// </summary>
		internal SIPPhoneForm(FormMainBRALERIX parent)
		{
			try
			{
				// The license is validated only when the parent reports a phone;
				// LicenseManager.Validate throws on an invalid license, which ends up in the catch
				// below.
				if (parent.Narration.HasPhone)
				{
					LicenseManager.Validate(typeof(SIPPhoneForm), this);
				}
				// The SIP control is created and its nine events wired before any other control
				// exists.
				CreateSipControl();
				// Writes 0 as the NAT mode setting and clears IsNatRecovering on every start, so
				// NAT recovery from an earlier run is not carried over.
				SetNatMode(0);
				InitializeControls();
				// Everything from here on uses controls that InitializeControls has just created.
				this.Icon=AppResources.MainIcon;
				this.BackgroundImage=AppResources.MainBackground;
				MainForm = parent;
				// Must follow InitializeControls because it writes to NumberTextBox.
				InitNumberText();
				LeftArrow.Image=AppResources.GetImage(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒭᓒᓊᓕᒗᓐᓒᓏ"));
				RightArrow.Image=AppResources.GetImage(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒬᓕᓎᓊᓛᒗᓐᓒᓏ"));
				BackPicture.Image=AppResources.GetImage(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒻᓎᓏᓛᓎᓜᓑᒗᓐᓒᓏ"));

				// Elapsed is handled by OnDtmfTimerElapsed.
				DtmfTimer = new System.Timers.Timer();
				DtmfTimer.Interval=200;
				DtmfTimer.Elapsed+=new System.Timers.ElapsedEventHandler(OnDtmfTimerElapsed);

				// Retries registration every 30 s while the phone cannot connect.
				ReconnectTimer = new System.Timers.Timer();
				ReconnectTimer.Interval=30000;
				ReconnectTimer.Elapsed+=new System.Timers.ElapsedEventHandler(OnReconnectTimerElapsed);

				// A Windows Forms timer, so its Tick runs on the UI thread and can move the window
				// directly.
				PositionTimer=new System.Windows.Forms.Timer();
				PositionTimer.Interval=500;
				PositionTimer.Tick+=new System.EventHandler(this.OnPositionTimerTick);
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒹᒬᒵᓒᓌᓎᓗᓜᓎᒿᓊᓕᓒᓍᓊᓝᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
			}
		}

		/// <summary>
		/// Notifies the SIP control that the application is closing and finishes it; any failure
		/// there is logged and ignored, so the components and the base form are still disposed.
		/// After OnShutdownTimerTick has run, SipControl is null and this first step is skipped.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (SipControl!=null)
				{
					SipControl.NotifyApplicationClose();
					SipControl.Finish();
				}
			}
			catch
			{
				Logger.Log(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒭᓒᓜᓙᓘᓜᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᒸᒴ"));
			}
			if (disposing && Components!=null)
			{
				Components.Dispose();
			}
			base.Dispose(disposing);
			if (LicenseInfo!=null)
			{
				LicenseInfo.Dispose();
				LicenseInfo=null;
			}
		}

		#region Initialization
		/// <summary>
		/// Designer-style setup: creates every control, suspends layout on the panels and the form,
		/// assigns properties and handlers, then resumes layout without forcing an immediate pass.
		/// The BeginInit and EndInit calls around the two track bars let their Maximum and Value be
		/// set in any order.
		/// </summary>
		internal void InitializeControls()
		{
			this.MenuBar = new MainMenu();
			this.PhoneMenu = new MenuItem();
			this.FirstOptionMenuItem = new MenuItem();
			this.SecondOptionMenuItem = new MenuItem();
			this.ThirdOptionMenuItem = new MenuItem();
			this.FirstSeparator = new MenuItem();
			this.AlwaysOnTopMenuItem = new MenuItem();
			this.ThemeMenuItem = new MenuItem();
			this.CompactViewMenuItem = new MenuItem();
			this.HiddenSeparator = new MenuItem();
			this.DisabledMenuItem = new MenuItem();
			this.AutoAnswerMenuItem = new MenuItem();
			this.LastSeparator = new MenuItem();
			this.ExitMenuItem = new MenuItem();
			this.RecentNumbersMenu = new MenuItem();
			this.PlaybackLevelBar = new ProgressBar();
			this.RecordLevelBar = new ProgressBar();
			this.StatusLabel = new Label();
			this.KeypadPanel = new Panel();
			this.Line1Caption = new Label();
			this.Line2Caption = new Label();
			this.Line3Caption = new Label();
			this.LeftArrow = new PictureBox();
			this.RightArrow = new PictureBox();
			this.NumberTextBox = new TextBox();
			this.AltActionButton = new Button();
			this.CallButton = new Button();
			this.DialKeyRow1Col1 = new Button();
			this.DialKeyRow1Col2 = new Button();
			this.DialKeyRow1Col3 = new Button();
			this.DialKeyRow2Col1 = new Button();
			this.DialKeyRow2Col2 = new Button();
			this.DialKeyRow2Col3Alt = new Button();
			this.DialKeyRow3Col1 = new Button();
			this.DialKeyRow3Col2 = new Button();
			this.DialKeyRow2Col3 = new Button();
			this.DialKeyRow4Col2 = new Button();
			this.DialKeyRow4Col1 = new Button();
			this.DialKeyRow4Col3 = new Button();
			this.Line1Indicator = new Label();
			this.Line2Indicator = new Label();
			this.Line3Indicator = new Label();
			this.BackPicture = new PictureBox();
			this.BackButton = new Button();
			this.SpeakerVolumeLabel = new Label();
			this.MicrophoneVolumeLabel = new Label();
			this.VolumeLegendLabel = new Label();
			this.MicrophoneVolumeTrack = new TrackBar();
			this.SpeakerVolumeTrack = new TrackBar();
			this.PlaceholderButton = new Button();
			this.ToggleMuteButton = new Button();
			this.MuteBanner = new Label();
			this.ConferenceBanner = new Label();
			this.ContactComboBox = new ComboBox();
			this.SecondModeRadio = new RadioButton();
			this.ThirdModeRadio = new RadioButton();
			this.FourthModeRadio = new RadioButton();
			this.FifthModeRadio = new RadioButton();
			this.ContactListBox = new ListBox();
			this.ContactPanel = new Panel();
			this.FirstModeRadio = new RadioButton();
			this.KeypadPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MicrophoneVolumeTrack)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SpeakerVolumeTrack)).BeginInit();
			this.ContactPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// MenuBar
			// 
			this.MenuBar.MenuItems.AddRange(new MenuItem[] {
				this.PhoneMenu,
				this.RecentNumbersMenu});
			// 
			// PhoneMenu
			// 
			this.PhoneMenu.Index = 0;
			// The Index values given below (0 to 11) follow the order of this AddRange.
			this.PhoneMenu.MenuItems.AddRange(new MenuItem[] {
				this.FirstOptionMenuItem,
				this.SecondOptionMenuItem,
				this.ThirdOptionMenuItem,
				this.FirstSeparator,
				this.AlwaysOnTopMenuItem,
				this.ThemeMenuItem,
				this.CompactViewMenuItem,
				this.HiddenSeparator,
				this.DisabledMenuItem,
				this.AutoAnswerMenuItem,
				this.LastSeparator,
				this.ExitMenuItem});
			this.PhoneMenu.Text = StringDecoder.DecodeText("ᒸᓙᓝᓒᓘᓗᓜ");
			// 
			// FirstOptionMenuItem
			// 
			this.FirstOptionMenuItem.Checked = true;
			this.FirstOptionMenuItem.Index = 0;
			this.FirstOptionMenuItem.RadioCheck = true;
			this.FirstOptionMenuItem.Text = StringDecoder.DecodeText("ᒫᓞᓢᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝ㖋ᒉᒼᒲᒹᒉᒼᓎᓛᓟᓒᓌᓎ");
			this.FirstOptionMenuItem.Click += new EventHandler(this.OnFirstOptionClick);
			// 
			// SecondOptionMenuItem
			// 
			this.SecondOptionMenuItem.Index = 1;
			this.SecondOptionMenuItem.Text = StringDecoder.DecodeText("ᒪᓞᓝᓘᒖᒹᓛᓘᓟᓒᓜᓒᓘᓗᒉᒼᒲᒹᒉᒹᓛᓘᓡᓢ");
			this.SecondOptionMenuItem.Click += new EventHandler(this.OnSecondOptionClick);
			// 
			// ThirdOptionMenuItem
			// 
			this.ThirdOptionMenuItem.Index = 2;
			this.ThirdOptionMenuItem.Text = StringDecoder.DecodeText("ᒶᓊᓗᓞᓊᓕᓕᓢᒉᒬᓘᓗᓏᓒᓐᓞᓛᓎᒉᒼᒲᒹᒉᒹᓛᓘᓡᓢ");
			this.ThirdOptionMenuItem.Click += new EventHandler(this.OnThirdOptionClick);
			// 
			// FirstSeparator
			// 
			this.FirstSeparator.Index = 3;
			this.FirstSeparator.Text = StringDecoder.DecodeText("ᒖ");
			// 
			// AlwaysOnTopMenuItem
			// 
			this.AlwaysOnTopMenuItem.Index = 4;
			this.AlwaysOnTopMenuItem.Text = StringDecoder.DecodeText("ᒴᓎᓎᓙᒉᓀᓒᓗᓍᓘᓠᒉᓘᓗᒉᒽᓘᓙ");
			this.AlwaysOnTopMenuItem.Click += new EventHandler(this.OnAlwaysOnTopClick);
			// 
			// ThemeMenuItem
			// 
			this.ThemeMenuItem.Index = 5;
			this.ThemeMenuItem.Text = StringDecoder.DecodeText("ᒋᒭᓒᓊᓕᒋᒉᒫᓞᓝᓝᓘᓗᒉᓘᓗᒉᒻᓒᓐᓑᓝᒉᒼᓒᓍᓎ");
			this.ThemeMenuItem.Click += new EventHandler(this.OnThemeClick);
			// 
			// CompactViewMenuItem
			// 
			this.CompactViewMenuItem.Index = 6;
			this.CompactViewMenuItem.Text = StringDecoder.DecodeText("ᒾᓜᓎᒉᒼᓖᓊᓕᓕᒉᒯᓘᓗᓝ");
			this.CompactViewMenuItem.Click += new EventHandler(this.OnCompactViewClick);
			// 
			// HiddenSeparator
			// 
			this.HiddenSeparator.Index = 7;
			this.HiddenSeparator.Text = StringDecoder.DecodeText("ᒖ");
			// Hidden and, for the two items below, disabled at start; AutoAnswerMenuItem still
			// gets a click handler, and LoadSettings sets its Checked state.
			this.HiddenSeparator.Visible = false;
			// 
			// DisabledMenuItem
			// 
			this.DisabledMenuItem.Enabled = false;
			this.DisabledMenuItem.Index = 8;
			this.DisabledMenuItem.Text = StringDecoder.DecodeText("ᒪᓞᓝᓘᒖᒱᓒᓍᓎᒉᒬᓘᓗᓝᓛᓘᓕᓜ");
			this.DisabledMenuItem.Visible = false;
			// 
			// AutoAnswerMenuItem
			// 
			this.AutoAnswerMenuItem.Enabled = false;
			this.AutoAnswerMenuItem.Index = 9;
			this.AutoAnswerMenuItem.Text = StringDecoder.DecodeText("ᒼᓑᓘᓠᒉᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜᒉᒸᓗᓕᓢ");
			this.AutoAnswerMenuItem.Visible = false;
			this.AutoAnswerMenuItem.Click += new EventHandler(this.OnAutoAnswerClick);
			// 
			// LastSeparator
			// 
			this.LastSeparator.Index = 10;
			this.LastSeparator.Text = StringDecoder.DecodeText("ᒖ");
			// 
			// ExitMenuItem
			// 
			this.ExitMenuItem.Index = 11;
			this.ExitMenuItem.Text = StringDecoder.DecodeText("ᒱᓎᓕᓙ");
			this.ExitMenuItem.Click += new EventHandler(this.OnExitClick);
			// 
			// RecentNumbersMenu
			// 
			this.RecentNumbersMenu.Index = 1;
			this.RecentNumbersMenu.Text = StringDecoder.DecodeText("ᒻᓎᓌᓎᓗᓝᒉᒷᓞᓖᓋᓎᓛᓜ");
			// 
			// PlaybackLevelBar
			// 
			this.PlaybackLevelBar.ForeColor = Color.LightGreen;
			this.PlaybackLevelBar.Location = new Point(144, 414);
			// Both level bars run from 0 to 1000 in steps of 50; ApplyAudioLevels resets their
			// Value to 0.
			this.PlaybackLevelBar.Maximum = 1000;
			this.PlaybackLevelBar.Name = StringDecoder.DecodeText("ᓙᓛᓘᓐᓛᓎᓜᓜᒫᓊᓛᒼᓙᓎᓊᓔᓎᓛ");
			this.PlaybackLevelBar.Size = new Size(72, 10);
			this.PlaybackLevelBar.Step = 50;
			this.PlaybackLevelBar.TabIndex = 66;
			// 
			// RecordLevelBar
			// 
			this.RecordLevelBar.ForeColor = Color.LightGreen;
			this.RecordLevelBar.Location = new Point(28, 414);
			this.RecordLevelBar.Maximum = 1000;
			this.RecordLevelBar.Name = StringDecoder.DecodeText("ᓙᓛᓘᓐᓛᓎᓜᓜᒫᓊᓛᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎ");
			this.RecordLevelBar.Size = new Size(72, 10);
			this.RecordLevelBar.Step = 50;
			this.RecordLevelBar.TabIndex = 67;
			// 
			// StatusLabel
			// 
			this.StatusLabel.BackColor = Color.Transparent;
			this.StatusLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.StatusLabel.ForeColor = Color.DarkBlue;
			this.StatusLabel.Location = new Point(36, 500);
			this.StatusLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᓑᓘᓗᓎᒼᓝᓊᓝᓞᓜ");
			this.StatusLabel.Size = new Size(215, 15);
			this.StatusLabel.TabIndex = 33;
			this.StatusLabel.Text = StringDecoder.DecodeText("ᒽᓛᓢᓒᓗᓐᒉᓝᓘᒉᒬᓘᓗᓗᓎᓌᓝᒗᒗᒗ");
			// 
			// KeypadPanel
			// 
			this.KeypadPanel.BackColor = Color.Transparent;
			this.KeypadPanel.Controls.Add(this.Line1Caption);
			this.KeypadPanel.Controls.Add(this.Line2Caption);
			this.KeypadPanel.Controls.Add(this.Line3Caption);
			this.KeypadPanel.Controls.Add(this.LeftArrow);
			this.KeypadPanel.Controls.Add(this.RightArrow);
			this.KeypadPanel.Controls.Add(this.NumberTextBox);
			this.KeypadPanel.Controls.Add(this.AltActionButton);
			this.KeypadPanel.Controls.Add(this.CallButton);
			this.KeypadPanel.Controls.Add(this.DialKeyRow1Col1);
			this.KeypadPanel.Controls.Add(this.DialKeyRow1Col2);
			this.KeypadPanel.Controls.Add(this.DialKeyRow1Col3);
			this.KeypadPanel.Controls.Add(this.DialKeyRow2Col1);
			this.KeypadPanel.Controls.Add(this.DialKeyRow2Col2);
			this.KeypadPanel.Controls.Add(this.DialKeyRow2Col3Alt);
			this.KeypadPanel.Controls.Add(this.DialKeyRow3Col1);
			this.KeypadPanel.Controls.Add(this.DialKeyRow3Col2);
			this.KeypadPanel.Controls.Add(this.DialKeyRow2Col3);
			this.KeypadPanel.Controls.Add(this.DialKeyRow4Col2);
			this.KeypadPanel.Controls.Add(this.DialKeyRow4Col1);
			this.KeypadPanel.Controls.Add(this.DialKeyRow4Col3);
			this.KeypadPanel.Controls.Add(this.Line1Indicator);
			this.KeypadPanel.Controls.Add(this.Line2Indicator);
			this.KeypadPanel.Controls.Add(this.Line3Indicator);
			this.KeypadPanel.Controls.Add(this.BackPicture);
			this.KeypadPanel.Controls.Add(this.BackButton);
			this.KeypadPanel.Location = new Point(24, 168);
			this.KeypadPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒹᒪᒵᒹᓑᓘᓗᓎ");
			this.KeypadPanel.Size = new Size(196, 244);
			this.KeypadPanel.TabIndex = 70;
			// 
			// Line1Caption
			// 
			this.Line1Caption.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Line1Caption.ForeColor = Color.DarkGray;
			this.Line1Caption.Location = new Point(30, 187);
			this.Line1Caption.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒵᓒᓗᓎᒚ");
			this.Line1Caption.Size = new Size(32, 12);
			this.Line1Caption.TabIndex = 20;
			this.Line1Caption.Text = StringDecoder.DecodeText("ᒵᓒᓗᓎᒉᒚ");
			this.Line1Caption.Click += new EventHandler(this.OnLineCaptionClick);
			// 
			// Line2Caption
			// 
			this.Line2Caption.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Line2Caption.ForeColor = Color.DarkGray;
			this.Line2Caption.Location = new Point(84, 187);
			this.Line2Caption.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒵᓒᓗᓎᒛ");
			this.Line2Caption.Size = new Size(32, 12);
			this.Line2Caption.TabIndex = 22;
			this.Line2Caption.Text = StringDecoder.DecodeText("ᒵᓒᓗᓎᒉᒛ");
			this.Line2Caption.Click += new EventHandler(this.OnLineCaptionClick);
			// 
			// Line3Caption
			// 
			this.Line3Caption.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Line3Caption.ForeColor = Color.DarkGray;
			this.Line3Caption.Location = new Point(138, 187);
			this.Line3Caption.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒵᓒᓗᓎᒜ");
			this.Line3Caption.Size = new Size(32, 12);
			this.Line3Caption.TabIndex = 24;
			this.Line3Caption.Text = StringDecoder.DecodeText("ᒵᓒᓗᓎᒉᒜ");
			this.Line3Caption.Click += new EventHandler(this.OnLineCaptionClick);
			// 
			// LeftArrow
			// 
			this.LeftArrow.Cursor = Cursors.Hand;
			this.LeftArrow.Enabled = false;
			this.LeftArrow.Location = new Point(16, 216);
			this.LeftArrow.Name = StringDecoder.DecodeText("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒭᓒᓊᓕ");
			this.LeftArrow.Size = new Size(13, 11);
			this.LeftArrow.SizeMode = PictureBoxSizeMode.StretchImage;
			this.LeftArrow.TabIndex = 60;
			this.LeftArrow.TabStop = false;
			// 
			// RightArrow
			// 
			this.RightArrow.Cursor = Cursors.Hand;
			this.RightArrow.Enabled = false;
			this.RightArrow.Location = new Point(132, 217);
			this.RightArrow.Name = StringDecoder.DecodeText("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒱᓊᓗᓐᒾᓙ");
			this.RightArrow.Size = new Size(13, 9);
			this.RightArrow.SizeMode = PictureBoxSizeMode.StretchImage;
			this.RightArrow.TabIndex = 61;
			this.RightArrow.TabStop = false;
			// 
			// NumberTextBox
			// 
			this.NumberTextBox.BackColor = Color.FromArgb(233,239,233);
			this.NumberTextBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.NumberTextBox.ForeColor = Color.DimGray;
			this.NumberTextBox.Location = new Point(13, 8);
			// Starts at 25 characters; LimitNumberLength lowers it to 15 on the first click or key
			// press.
			this.NumberTextBox.MaxLength = 25;
			this.NumberTextBox.Name = StringDecoder.DecodeText("ᓝᓎᓡᓝᒫᓘᓡᒹᓑᓘᓗᓎᒷᓞᓖᓋᓎᓛᒽᓘᒭᓒᓊᓕ");
			this.NumberTextBox.Size = new Size(170, 26);
			this.NumberTextBox.TabIndex = 7;
			// Overwritten by InitNumberText and BeginConnectWait.
			this.NumberTextBox.Text = StringDecoder.DecodeText("ᒮᓗᓝᓎᓛᒉᒷᓊᓖᓎᒉᓘᓛᒉᒷᓞᓖᓋᓎᓛ");
			this.NumberTextBox.TextAlign = HorizontalAlignment.Center;
			this.NumberTextBox.KeyDown += new KeyEventHandler(this.OnNumberBoxKeyDown);
			this.NumberTextBox.KeyPress += new KeyPressEventHandler(this.OnNumberBoxKeyPress);
			this.NumberTextBox.TextChanged += new EventHandler(this.OnNumberBoxTextChanged);
			this.NumberTextBox.Click += new EventHandler(this.OnNumberBoxClick);
			// 
			// AltActionButton
			// 
			this.AltActionButton.BackColor = Color.Transparent;
			this.AltActionButton.Cursor = Cursors.Hand;
			this.AltActionButton.FlatStyle = FlatStyle.System;
			this.AltActionButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold);
			this.AltActionButton.ForeColor = Color.Transparent;
			this.AltActionButton.Location = new Point(120, 210);
			this.AltActionButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒱᓊᓗᓐᒾᓙ");
			this.AltActionButton.Size = new Size(72, 24);
			this.AltActionButton.TabIndex = 27;
			this.AltActionButton.Text = StringDecoder.DecodeText("ᒉᒉᒉᒉᒉᒉᒬᓕᓎᓊᓛ");
			this.AltActionButton.Click += new EventHandler(this.OnAltActionClick);
			// 
			// CallButton
			// 
			this.CallButton.BackColor = Color.Transparent;
			this.CallButton.Cursor = Cursors.Hand;
			// Starts disabled; UpdateCallButtonState enables it once the number box holds a number
			// of a valid length.
			this.CallButton.Enabled = false;
			this.CallButton.FlatStyle = FlatStyle.System;
			this.CallButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.CallButton.ForeColor = Color.Transparent;
			this.CallButton.Location = new Point(4, 210);
			this.CallButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒭᓒᓊᓕ");
			this.CallButton.Size = new Size(72, 24);
			this.CallButton.TabIndex = 26;
			this.CallButton.Text = StringDecoder.DecodeText("ᒉᒉᒉᒉᒉᒉᒭᓒᓊᓕ");
			this.CallButton.Click += new EventHandler(this.OnCallClick);
			// 
			// DialKeyRow1Col1
			// 
			this.DialKeyRow1Col1.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow1Col1.Cursor = Cursors.Hand;
			this.DialKeyRow1Col1.FlatStyle = FlatStyle.System;
			this.DialKeyRow1Col1.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.DialKeyRow1Col1.ForeColor = Color.DarkBlue;
			this.DialKeyRow1Col1.Location = new Point(15, 44);
			this.DialKeyRow1Col1.Name = StringDecoder.DecodeText("ᓋᓝᓗᒚ");
			this.DialKeyRow1Col1.Size = new Size(48, 25);
			this.DialKeyRow1Col1.TabIndex = 0;
			// Every keypad key carries its character in both Tag and Text and shares
			// OnDialKeyClick.
			this.DialKeyRow1Col1.Tag = StringDecoder.DecodeText("ᒚ");
			this.DialKeyRow1Col1.Text = StringDecoder.DecodeText("ᒚ");
			this.DialKeyRow1Col1.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow1Col2
			// 
			this.DialKeyRow1Col2.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow1Col2.Cursor = Cursors.Hand;
			this.DialKeyRow1Col2.FlatStyle = FlatStyle.System;
			this.DialKeyRow1Col2.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold);
			this.DialKeyRow1Col2.ForeColor = Color.DarkBlue;
			this.DialKeyRow1Col2.Location = new Point(75, 44);
			this.DialKeyRow1Col2.Name = StringDecoder.DecodeText("ᓋᓝᓗᒛ");
			this.DialKeyRow1Col2.Size = new Size(48, 25);
			this.DialKeyRow1Col2.TabIndex = 0;
			this.DialKeyRow1Col2.Tag = StringDecoder.DecodeText("ᒛ");
			this.DialKeyRow1Col2.Text = StringDecoder.DecodeText("ᒉᒉᒉᒉᒉᒛᒉᒉᒉᒉᒉᒉᒉᒪᒫᒬ");
			this.DialKeyRow1Col2.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow1Col2.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow1Col3
			// 
			this.DialKeyRow1Col3.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow1Col3.Cursor = Cursors.Hand;
			this.DialKeyRow1Col3.FlatStyle = FlatStyle.System;
			this.DialKeyRow1Col3.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold);
			this.DialKeyRow1Col3.ForeColor = Color.DarkBlue;
			this.DialKeyRow1Col3.Location = new Point(135, 44);
			this.DialKeyRow1Col3.Name = StringDecoder.DecodeText("ᓋᓝᓗᒜ");
			this.DialKeyRow1Col3.Size = new Size(48, 25);
			this.DialKeyRow1Col3.TabIndex = 0;
			this.DialKeyRow1Col3.Tag = StringDecoder.DecodeText("ᒜ");
			this.DialKeyRow1Col3.Text = StringDecoder.DecodeText("ᒉᒉᒉᒜᒉᒉᒉᒉᒉᒭᒮᒯ");
			this.DialKeyRow1Col3.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow1Col3.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow2Col1
			// 
			this.DialKeyRow2Col1.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow2Col1.Cursor = Cursors.Hand;
			this.DialKeyRow2Col1.FlatStyle = FlatStyle.System;
			this.DialKeyRow2Col1.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold);
			this.DialKeyRow2Col1.ForeColor = Color.DarkBlue;
			this.DialKeyRow2Col1.Location = new Point(13, 76);
			this.DialKeyRow2Col1.Name = StringDecoder.DecodeText("ᓋᓝᓗᒝ");
			this.DialKeyRow2Col1.Size = new Size(48, 25);
			this.DialKeyRow2Col1.TabIndex = 0;
			this.DialKeyRow2Col1.Tag = StringDecoder.DecodeText("ᒝ");
			this.DialKeyRow2Col1.Text = StringDecoder.DecodeText("ᒉᒉᒉᒉᒝᒉᒉᒉᒉᒉᒉᒰᒱᒲ");
			this.DialKeyRow2Col1.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow2Col1.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow2Col2
			// 
			this.DialKeyRow2Col2.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow2Col2.Cursor = Cursors.Hand;
			this.DialKeyRow2Col2.FlatStyle = FlatStyle.System;
			this.DialKeyRow2Col2.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold);
			this.DialKeyRow2Col2.ForeColor = Color.DarkBlue;
			this.DialKeyRow2Col2.Location = new Point(75, 76);
			this.DialKeyRow2Col2.Name = StringDecoder.DecodeText("ᓋᓝᓗᒞ");
			this.DialKeyRow2Col2.Size = new Size(48, 25);
			this.DialKeyRow2Col2.TabIndex = 0;
			this.DialKeyRow2Col2.Tag = StringDecoder.DecodeText("ᒞ");
			this.DialKeyRow2Col2.Text = StringDecoder.DecodeText("ᒉᒉᒉᒉᒞᒉᒉᒉᒉᒉᒉᒳᒴᒵ");
			this.DialKeyRow2Col2.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow2Col2.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow2Col3Alt
			// 
			this.DialKeyRow2Col3Alt.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow2Col3Alt.Cursor = Cursors.Hand;
			this.DialKeyRow2Col3Alt.FlatStyle = FlatStyle.System;
			this.DialKeyRow2Col3Alt.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold);
			this.DialKeyRow2Col3Alt.ForeColor = Color.DarkBlue;
			this.DialKeyRow2Col3Alt.Location = new Point(135, 76);
			this.DialKeyRow2Col3Alt.Name = StringDecoder.DecodeText("ᓋᓝᓗᒟ");
			this.DialKeyRow2Col3Alt.Size = new Size(48, 25);
			this.DialKeyRow2Col3Alt.TabIndex = 0;
			this.DialKeyRow2Col3Alt.Tag = StringDecoder.DecodeText("ᒟ");
			this.DialKeyRow2Col3Alt.Text = StringDecoder.DecodeText("ᒉᒉᒟᒉᒉᒉᒉᒶᒷᒸ");
			this.DialKeyRow2Col3Alt.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow2Col3Alt.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow3Col1
			// 
			this.DialKeyRow3Col1.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow3Col1.Cursor = Cursors.Hand;
			this.DialKeyRow3Col1.FlatStyle = FlatStyle.System;
			this.DialKeyRow3Col1.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold);
			this.DialKeyRow3Col1.ForeColor = Color.DarkBlue;
			this.DialKeyRow3Col1.Location = new Point(13, 108);
			this.DialKeyRow3Col1.Name = StringDecoder.DecodeText("ᓋᓝᓗᒠ");
			this.DialKeyRow3Col1.Size = new Size(48, 25);
			this.DialKeyRow3Col1.TabIndex = 0;
			this.DialKeyRow3Col1.Tag = StringDecoder.DecodeText("ᒠ");
			this.DialKeyRow3Col1.Text = StringDecoder.DecodeText("ᒉᒉᒠᒉᒉᒉᒹᒺᒻᒼ");
			this.DialKeyRow3Col1.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow3Col1.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow3Col2
			// 
			this.DialKeyRow3Col2.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow3Col2.Cursor = Cursors.Hand;
			this.DialKeyRow3Col2.FlatStyle = FlatStyle.System;
			this.DialKeyRow3Col2.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold);
			this.DialKeyRow3Col2.ForeColor = Color.DarkBlue;
			this.DialKeyRow3Col2.Location = new Point(75, 108);
			this.DialKeyRow3Col2.Name = StringDecoder.DecodeText("ᓋᓝᓗᒡ");
			this.DialKeyRow3Col2.Size = new Size(48, 25);
			this.DialKeyRow3Col2.TabIndex = 0;
			this.DialKeyRow3Col2.Tag = StringDecoder.DecodeText("ᒡ");
			this.DialKeyRow3Col2.Text = StringDecoder.DecodeText("ᒉᒉᒉᒡᒉᒉᒉᒉᒉᒽᒾᒿ");
			this.DialKeyRow3Col2.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow3Col2.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow2Col3
			// 
			this.DialKeyRow2Col3.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow2Col3.Cursor = Cursors.Hand;
			this.DialKeyRow2Col3.FlatStyle = FlatStyle.System;
			this.DialKeyRow2Col3.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.DialKeyRow2Col3.ForeColor = Color.DarkBlue;
			this.DialKeyRow2Col3.Location = new Point(135, 108);
			this.DialKeyRow2Col3.Name = StringDecoder.DecodeText("ᓋᓝᓗᒢ");
			this.DialKeyRow2Col3.Size = new Size(48, 25);
			this.DialKeyRow2Col3.TabIndex = 0;
			this.DialKeyRow2Col3.Tag = StringDecoder.DecodeText("ᒢ");
			// Despite its field name, this key is placed in the third row at y=108, below
			// DialKeyRow2Col3Alt at y=76.
			this.DialKeyRow2Col3.Text = StringDecoder.DecodeText("ᒉᒉᒢᒉᒉᒉᓀᓁᓂᓃ");
			this.DialKeyRow2Col3.TextAlign = ContentAlignment.BottomCenter;
			this.DialKeyRow2Col3.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow4Col2
			// 
			this.DialKeyRow4Col2.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow4Col2.Cursor = Cursors.Hand;
			this.DialKeyRow4Col2.FlatStyle = FlatStyle.System;
			this.DialKeyRow4Col2.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.DialKeyRow4Col2.ForeColor = Color.DarkBlue;
			this.DialKeyRow4Col2.Location = new Point(75, 140);
			this.DialKeyRow4Col2.Name = StringDecoder.DecodeText("ᓋᓝᓗᒙ");
			this.DialKeyRow4Col2.Size = new Size(48, 25);
			this.DialKeyRow4Col2.TabIndex = 0;
			this.DialKeyRow4Col2.Tag = StringDecoder.DecodeText("ᒙ");
			this.DialKeyRow4Col2.Text = StringDecoder.DecodeText("ᒙ");
			this.DialKeyRow4Col2.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow4Col1
			// 
			this.DialKeyRow4Col1.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow4Col1.Cursor = Cursors.Hand;
			this.DialKeyRow4Col1.FlatStyle = FlatStyle.System;
			this.DialKeyRow4Col1.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.DialKeyRow4Col1.ForeColor = Color.DarkBlue;
			this.DialKeyRow4Col1.Location = new Point(13, 140);
			this.DialKeyRow4Col1.Name = StringDecoder.DecodeText("ᓋᓝᓗᒼᓝᓊᓛ");
			this.DialKeyRow4Col1.Size = new Size(48, 25);
			this.DialKeyRow4Col1.TabIndex = 0;
			// Its tag character is one of the two that SendDigits turns into a two-digit event
			// code instead of converting directly.
			this.DialKeyRow4Col1.Tag = StringDecoder.DecodeText("ᒓ");
			this.DialKeyRow4Col1.Text = StringDecoder.DecodeText("ᒓ");
			this.DialKeyRow4Col1.TextAlign = ContentAlignment.TopCenter;
			this.DialKeyRow4Col1.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// DialKeyRow4Col3
			// 
			this.DialKeyRow4Col3.BackColor = Color.FromArgb(220,226,230);
			this.DialKeyRow4Col3.Cursor = Cursors.Hand;
			this.DialKeyRow4Col3.FlatStyle = FlatStyle.System;
			this.DialKeyRow4Col3.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.DialKeyRow4Col3.ForeColor = Color.DarkBlue;
			this.DialKeyRow4Col3.Location = new Point(135, 140);
			this.DialKeyRow4Col3.Name = StringDecoder.DecodeText("ᓋᓝᓗᒹᓘᓞᓗᓍ");
			this.DialKeyRow4Col3.Size = new Size(48, 25);
			this.DialKeyRow4Col3.TabIndex = 0;
			// The other character that SendDigits maps to a two-digit event code.
			this.DialKeyRow4Col3.Tag = StringDecoder.DecodeText("ᒌ");
			this.DialKeyRow4Col3.Text = StringDecoder.DecodeText("ᒌ");
			this.DialKeyRow4Col3.Click += new EventHandler(this.OnDialKeyClick);
			// 
			// Line1Indicator
			// 
			this.Line1Indicator.BackColor = Color.FromArgb(231, 233, 237);
			this.Line1Indicator.BorderStyle = BorderStyle.FixedSingle;
			this.Line1Indicator.Enabled = false;
			this.Line1Indicator.ForeColor = Color.LightGray;
			this.Line1Indicator.Location = new Point(32, 177);
			this.Line1Indicator.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᓑᓘᓗᓎᒵᓒᓗᓎᒚ");
			this.Line1Indicator.Size = new Size(24, 8);
			this.Line1Indicator.TabIndex = 21;
			// 
			// Line2Indicator
			// 
			this.Line2Indicator.BackColor = Color.FromArgb(231, 233, 237);
			this.Line2Indicator.BorderStyle = BorderStyle.FixedSingle;
			this.Line2Indicator.Enabled = false;
			this.Line2Indicator.ForeColor = Color.LightGray;
			this.Line2Indicator.Location = new Point(86, 177);
			this.Line2Indicator.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᓑᓘᓗᓎᒵᓒᓗᓎᒛ");
			this.Line2Indicator.Size = new Size(24, 8);
			this.Line2Indicator.TabIndex = 23;
			// 
			// Line3Indicator
			// 
			this.Line3Indicator.BackColor = Color.FromArgb(231, 233, 237);
			this.Line3Indicator.BorderStyle = BorderStyle.FixedSingle;
			this.Line3Indicator.Enabled = false;
			this.Line3Indicator.ForeColor = Color.LightGray;
			this.Line3Indicator.Location = new Point(140, 177);
			this.Line3Indicator.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᓑᓘᓗᓎᒵᓒᓗᓎᒜ");
			this.Line3Indicator.Size = new Size(24, 8);
			this.Line3Indicator.TabIndex = 25;
			// 
			// BackPicture
			// 
			this.BackPicture.Cursor = Cursors.Hand;
			this.BackPicture.Enabled = false;
			this.BackPicture.Location = new Point(86, 262);
			this.BackPicture.Name = StringDecoder.DecodeText("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒻᓎᓏᓛᓎᓜᓑ");
			this.BackPicture.Size = new Size(11, 12);
			this.BackPicture.SizeMode = PictureBoxSizeMode.StretchImage;
			this.BackPicture.TabIndex = 62;
			this.BackPicture.TabStop = false;
			this.BackPicture.Visible = false;
			this.BackPicture.Click += new EventHandler(this.OnBackClick);
			// 
			// BackButton
			// 
			this.BackButton.BackColor = Color.Transparent;
			this.BackButton.Cursor = Cursors.Hand;
			this.BackButton.Enabled = false;
			this.BackButton.FlatStyle = FlatStyle.System;
			this.BackButton.ForeColor = Color.Transparent;
			this.BackButton.Location = new Point(80, 256);
			this.BackButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒪᓞᓝᓘᒹᓛᓘᓟᓒᓜᓒᓘᓗ");
			this.BackButton.Size = new Size(25, 24);
			this.BackButton.TabIndex = 0;
			this.BackButton.Visible = false;
			this.BackButton.Click += new EventHandler(this.OnBackClick);
			// 
			// SpeakerVolumeLabel
			// 
			this.SpeakerVolumeLabel.BackColor = Color.Transparent;
			this.SpeakerVolumeLabel.Enabled = false;
			this.SpeakerVolumeLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.SpeakerVolumeLabel.ForeColor = Color.Navy;
			this.SpeakerVolumeLabel.Location = new Point(132, 451);
			this.SpeakerVolumeLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓙᓔᓛᒿᓘᓕᓞᓖᓎ");
			this.SpeakerVolumeLabel.Size = new Size(96, 16);
			this.SpeakerVolumeLabel.TabIndex = 30;
			this.SpeakerVolumeLabel.Text = StringDecoder.DecodeText("ᒼᓙᓎᓊᓔᓎᓛᒉᒿᓘᓕᓞᓖᓎ");
			this.SpeakerVolumeLabel.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// MicrophoneVolumeLabel
			// 
			this.MicrophoneVolumeLabel.BackColor = Color.Transparent;
			this.MicrophoneVolumeLabel.Enabled = false;
			this.MicrophoneVolumeLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.MicrophoneVolumeLabel.ForeColor = Color.Navy;
			this.MicrophoneVolumeLabel.Location = new Point(16, 451);
			this.MicrophoneVolumeLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒶᓒᓌᒿᓘᓕᓞᓖᓎ");
			this.MicrophoneVolumeLabel.Size = new Size(96, 16);
			this.MicrophoneVolumeLabel.TabIndex = 28;
			this.MicrophoneVolumeLabel.Text = StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒰᓊᓒᓗ");
			this.MicrophoneVolumeLabel.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// VolumeLegendLabel
			// 
			this.VolumeLegendLabel.BackColor = Color.Transparent;
			this.VolumeLegendLabel.Enabled = false;
			this.VolumeLegendLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.VolumeLegendLabel.ForeColor = Color.Navy;
			this.VolumeLegendLabel.Location = new Point(0, 500);
			this.VolumeLegendLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒼᓝᓊᓝᓞᓜ");
			this.VolumeLegendLabel.Size = new Size(34, 15);
			this.VolumeLegendLabel.TabIndex = 32;
			this.VolumeLegendLabel.Text = StringDecoder.DecodeText("ᒼᓝᓊᓝᓞᓜᒣ");
			this.VolumeLegendLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// MicrophoneVolumeTrack
			// 
			this.MicrophoneVolumeTrack.AutoSize = false;
			this.MicrophoneVolumeTrack.BackColor = Color.FromArgb(251,252,252);
			this.MicrophoneVolumeTrack.Cursor = Cursors.Hand;
			this.MicrophoneVolumeTrack.Enabled = false;
			this.MicrophoneVolumeTrack.LargeChange = 50;
			this.MicrophoneVolumeTrack.Location = new Point(22, 418);
			// Both volume tracks span 0 to 200 and start at 100, the same range LoadSpeakerVolume
			// and LoadMicrophoneVolume clamp stored levels into.
			this.MicrophoneVolumeTrack.Maximum = 200;
			this.MicrophoneVolumeTrack.Name = StringDecoder.DecodeText("ᓝᓛᓊᓌᓔᒫᓊᓛᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎ");
			this.MicrophoneVolumeTrack.Size = new Size(84, 34);
			this.MicrophoneVolumeTrack.SmallChange = 20;
			this.MicrophoneVolumeTrack.TabIndex = 29;
			this.MicrophoneVolumeTrack.TickFrequency = 20;
			this.MicrophoneVolumeTrack.TickStyle = TickStyle.TopLeft;
			this.MicrophoneVolumeTrack.Value = 100;
			this.MicrophoneVolumeTrack.Scroll += new EventHandler(this.OnMicrophoneVolumeScroll);
			// 
			// SpeakerVolumeTrack
			// 
			this.SpeakerVolumeTrack.AutoSize = false;
			this.SpeakerVolumeTrack.BackColor = Color.FromArgb(251,252,252);
			this.SpeakerVolumeTrack.Cursor = Cursors.Hand;
			this.SpeakerVolumeTrack.Enabled = false;
			this.SpeakerVolumeTrack.LargeChange = 50;
			this.SpeakerVolumeTrack.Location = new Point(138, 418);
			this.SpeakerVolumeTrack.Maximum = 200;
			this.SpeakerVolumeTrack.Name = StringDecoder.DecodeText("ᓝᓛᓊᓌᓔᒫᓊᓛᒼᓙᓎᓊᓔᓎᓛ");
			this.SpeakerVolumeTrack.Size = new Size(84, 34);
			this.SpeakerVolumeTrack.SmallChange = 20;
			this.SpeakerVolumeTrack.TabIndex = 31;
			this.SpeakerVolumeTrack.TickFrequency = 20;
			this.SpeakerVolumeTrack.TickStyle = TickStyle.TopLeft;
			this.SpeakerVolumeTrack.Value = 100;
			this.SpeakerVolumeTrack.Scroll += new EventHandler(this.OnSpeakerVolumeScroll);
			// 
			// PlaceholderButton
			// 
			this.PlaceholderButton.BackColor = Color.FromArgb(220,226,230);
			this.PlaceholderButton.Cursor = Cursors.Hand;
			this.PlaceholderButton.Enabled = false;
			this.PlaceholderButton.FlatStyle = FlatStyle.System;
			this.PlaceholderButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Bold);
			this.PlaceholderButton.ForeColor = Color.DarkBlue;
			this.PlaceholderButton.Location = new Point(144, 476);
			this.PlaceholderButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎ");
			this.PlaceholderButton.Size = new Size(72, 20);
			this.PlaceholderButton.TabIndex = 0;
			this.PlaceholderButton.Text = StringDecoder.DecodeText("ᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎ");
			this.PlaceholderButton.Visible = false;
			this.PlaceholderButton.Click += new EventHandler(this.OnPlaceholderClick);
			// 
			// ToggleMuteButton
			// 
			this.ToggleMuteButton.BackColor = Color.FromArgb(220,226,230);
			this.ToggleMuteButton.Cursor = Cursors.Hand;
			this.ToggleMuteButton.Enabled = false;
			this.ToggleMuteButton.FlatStyle = FlatStyle.System;
			this.ToggleMuteButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 6.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.ToggleMuteButton.ForeColor = Color.DarkBlue;
			this.ToggleMuteButton.Location = new Point(50, 472);
			this.ToggleMuteButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒶᓞᓝᓎ");
			this.ToggleMuteButton.Size = new Size(144, 20);
			this.ToggleMuteButton.TabIndex = 32;
			this.ToggleMuteButton.Text = StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒉᒶᓞᓝᓎᒉᒑᒉᓖᓒᓌᒉᓘᓗᓕᓢᒉᒒ");
			this.ToggleMuteButton.Click += new EventHandler(this.OnToggleMuteClick);
			// 
			// MuteBanner
			// 
			this.MuteBanner.BackColor = Color.DarkBlue;
			this.MuteBanner.Enabled = false;
			this.MuteBanner.Location = new Point(48, 470);
			this.MuteBanner.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᓑᓘᓗᓎᒶᓞᓝᓎ");
			this.MuteBanner.Size = new Size(148, 24);
			this.MuteBanner.TabIndex = 74;
			this.MuteBanner.Visible = false;
			// 
			// ConferenceBanner
			// 
			this.ConferenceBanner.BackColor = Color.DarkBlue;
			this.ConferenceBanner.Enabled = false;
			this.ConferenceBanner.Location = new Point(142, 474);
			this.ConferenceBanner.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒹᓑᓘᓗᓎᒬᓘᓗᓏ");
			this.ConferenceBanner.Size = new Size(76, 24);
			this.ConferenceBanner.TabIndex = 75;
			this.ConferenceBanner.Visible = false;
			// 
			// ContactComboBox
			// 
			this.ContactComboBox.Enabled = false;
			this.ContactComboBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ContactComboBox.ForeColor = Color.DarkBlue;
			this.ContactComboBox.Location = new Point(22, 118);
			this.ContactComboBox.Name = StringDecoder.DecodeText("ᓌᓘᓖᓋᓘᒫᓘᓡᒹᓑᓘᓗᓎᒽᓢᓙᓎ");
			this.ContactComboBox.Size = new Size(204, 22);
			this.ContactComboBox.TabIndex = 79;
			this.ContactComboBox.Text = StringDecoder.DecodeText("ᒬᓑᓛᓒᓜᓝᓘᓙᓑᓎᓛᒉᒶᓌᒬᓘᓗᓗᓎᓕᓕ");
			// The combo box is created hidden and disabled.
			this.ContactComboBox.Visible = false;
			// 
			// SecondModeRadio
			// 
			this.SecondModeRadio.BackColor = Color.Transparent;
			this.SecondModeRadio.Enabled = false;
			this.SecondModeRadio.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.SecondModeRadio.Location = new Point(55, 152);
			this.SecondModeRadio.Name = StringDecoder.DecodeText("ᓛᓊᓍᓒᓘᒫᓞᓝᓝᓘᓗᒬᓎᓕᓕ");
			this.SecondModeRadio.Size = new Size(38, 16);
			this.SecondModeRadio.TabIndex = 3;
			this.SecondModeRadio.Text = StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᒉ");
			this.SecondModeRadio.TextAlign = ContentAlignment.TopLeft;
			// All five call-mode radios share OnCallModeRadioClick, which tells them apart by
			// their trimmed Text, so padding added to a label does not change the mapping.
			this.SecondModeRadio.Click += new EventHandler(this.OnCallModeRadioClick);
			// 
			// ThirdModeRadio
			// 
			this.ThirdModeRadio.BackColor = Color.Transparent;
			this.ThirdModeRadio.Enabled = false;
			this.ThirdModeRadio.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ThirdModeRadio.Location = new Point(148, 152);
			this.ThirdModeRadio.Name = StringDecoder.DecodeText("ᓛᓊᓍᓒᓘᒫᓞᓝᓝᓘᓗᓀᓘᓛᓔ");
			this.ThirdModeRadio.Size = new Size(44, 16);
			this.ThirdModeRadio.TabIndex = 5;
			this.ThirdModeRadio.Text = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒉ");
			this.ThirdModeRadio.TextAlign = ContentAlignment.TopLeft;
			this.ThirdModeRadio.Click += new EventHandler(this.OnCallModeRadioClick);
			// 
			// FourthModeRadio
			// 
			this.FourthModeRadio.BackColor = Color.Transparent;
			this.FourthModeRadio.Enabled = false;
			this.FourthModeRadio.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FourthModeRadio.Location = new Point(196, 152);
			this.FourthModeRadio.Name = StringDecoder.DecodeText("ᓛᓊᓍᓒᓘᒫᓞᓝᓝᓘᓗᒸᓝᓑᓎᓛ");
			this.FourthModeRadio.Size = new Size(55, 16);
			this.FourthModeRadio.TabIndex = 6;
			this.FourthModeRadio.Text = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒉ");
			this.FourthModeRadio.TextAlign = ContentAlignment.TopLeft;
			this.FourthModeRadio.Click += new EventHandler(this.OnCallModeRadioClick);
			// 
			// FifthModeRadio
			// 
			this.FifthModeRadio.BackColor = Color.Transparent;
			this.FifthModeRadio.Enabled = false;
			this.FifthModeRadio.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FifthModeRadio.Location = new Point(100, 152);
			this.FifthModeRadio.Name = StringDecoder.DecodeText("ᓛᓊᓍᓒᓘᒫᓞᓝᓝᓘᓗᒱᓘᓖᓎ");
			this.FifthModeRadio.Size = new Size(46, 16);
			this.FifthModeRadio.TabIndex = 4;
			this.FifthModeRadio.Text = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒉ");
			this.FifthModeRadio.TextAlign = ContentAlignment.TopLeft;
			this.FifthModeRadio.Click += new EventHandler(this.OnCallModeRadioClick);
			// 
			// ContactListBox
			// 
			this.ContactListBox.BackColor = Color.FromArgb(233,239,233);
			this.ContactListBox.BorderStyle = BorderStyle.None;
			// Column width 78 and an 8.25-point font are the compact values that
			// SetCompactView(true) also applies.
			this.ContactListBox.ColumnWidth = 78;
			this.ContactListBox.Cursor = Cursors.Hand;
			this.ContactListBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ContactListBox.ForeColor = Color.Black;
			this.ContactListBox.HorizontalScrollbar = true;
			this.ContactListBox.IntegralHeight = false;
			this.ContactListBox.ItemHeight = 15;
			this.ContactListBox.Location = new Point(4, 0);
			this.ContactListBox.MultiColumn = true;
			this.ContactListBox.Name = StringDecoder.DecodeText("ᓕᓒᓜᓝᒫᓘᓡᒸᓞᓝᓕᓘᓘᓔᒷᓊᓖᓎᓜ");
			this.ContactListBox.Size = new Size(234, 140);
			this.ContactListBox.TabIndex = 1;
			this.ContactListBox.KeyPress += new KeyPressEventHandler(this.OnContactListKeyPress);
			this.ContactListBox.SelectedIndexChanged += new EventHandler(this.OnContactSelectionChanged);
			// 
			// ContactPanel
			// 
			this.ContactPanel.BackColor = Color.FromArgb(231, 233, 237);
			this.ContactPanel.BorderStyle = BorderStyle.Fixed3D;
			this.ContactPanel.Controls.Add(this.ContactListBox);
			this.ContactPanel.Location = new Point(-1, 0);
			this.ContactPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒸᓞᓝᓕᓘᓘᓔᒷᓊᓖᓎᓜ");
			this.ContactPanel.Size = new Size(247, 144);
			this.ContactPanel.TabIndex = 86;
			// 
			// FirstModeRadio
			// 
			this.FirstModeRadio.BackColor = Color.Transparent;
			this.FirstModeRadio.Enabled = false;
			this.FirstModeRadio.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FirstModeRadio.Location = new Point(10, 152);
			this.FirstModeRadio.Name = StringDecoder.DecodeText("ᓛᓊᓍᓒᓘᒫᓞᓝᓝᓘᓗᒪᓜᓜᓝ");
			this.FirstModeRadio.Size = new Size(40, 16);
			this.FirstModeRadio.TabIndex = 2;
			this.FirstModeRadio.Text = StringDecoder.DecodeText("ᒪᓜᓜᓝᒉ");
			this.FirstModeRadio.TextAlign = ContentAlignment.TopLeft;
			this.FirstModeRadio.Click += new EventHandler(this.OnCallModeRadioClick);
			// 
			// SIPPhoneForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = Color.FromArgb(233, 239, 233);
			this.ClientSize = new Size(244, 536);
			this.Controls.Add(this.FirstModeRadio);
			this.Controls.Add(this.ContactPanel);
			this.Controls.Add(this.SpeakerVolumeLabel);
			this.Controls.Add(this.MicrophoneVolumeLabel);
			this.Controls.Add(this.FourthModeRadio);
			this.Controls.Add(this.FifthModeRadio);
			this.Controls.Add(this.ThirdModeRadio);
			this.Controls.Add(this.SecondModeRadio);
			this.Controls.Add(this.StatusLabel);
			this.Controls.Add(this.ContactComboBox);
			this.Controls.Add(this.RecordLevelBar);
			this.Controls.Add(this.PlaybackLevelBar);
			this.Controls.Add(this.KeypadPanel);
			this.Controls.Add(this.VolumeLegendLabel);
			this.Controls.Add(this.MicrophoneVolumeTrack);
			this.Controls.Add(this.SpeakerVolumeTrack);
			this.Controls.Add(this.PlaceholderButton);
			this.Controls.Add(this.ToggleMuteButton);
			this.Controls.Add(this.MuteBanner);
			this.Controls.Add(this.ConferenceBanner);
			this.ForeColor = Color.Black;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			// Equal minimum and maximum sizes fix the window at 250 by 560.
			this.MaximumSize = new Size(250, 560);
			this.Menu = this.MenuBar;
			this.MinimumSize = new Size(250, 560);
			this.Name = StringDecoder.DecodeText("ᒼᒲᒹᒹᓑᓘᓗᓎᒯᓘᓛᓖ");
			this.SizeGripStyle = SizeGripStyle.Hide;
			// Manual placement lets SyncWithParent choose the location when the form loads.
			this.StartPosition = FormStartPosition.Manual;
			this.Text = StringDecoder.DecodeText("ᒹᓑᓘᓗᓎ");
			// Closing is cancelled in HideOnClosing, so the window is only hidden and the SIP
			// control stays alive.
			this.Closing += new System.ComponentModel.CancelEventHandler(this.HideOnClosing);
			this.Load += new EventHandler(this.SyncWithParent);
			// Subscribed to this window's own LocationChanged, so it fires when the phone window
			// moves.
			this.LocationChanged += new EventHandler(this.OnParentLocationChanged);
			this.KeypadPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.MicrophoneVolumeTrack)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SpeakerVolumeTrack)).EndInit();
			this.ContactPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Creates the ActiveX SIP control hidden at 16 by 16 pixels, wires its nine notification
		/// events to this form's handlers and adds it to the form's controls, all between BeginInit
		/// and EndInit.
		/// </summary>
		internal void CreateSipControl()
		{
			SipControl = new AxCydetecSIPControl();
			SipControl.BeginInit();
			SipControl.Enabled = true;
			SipControl.Location = new Point(210, 500);
			SipControl.Name = StringDecoder.DecodeText("ᓙᓊᓕᒼᒲᒹᒬᓘᓗᓝᓛᓘᓕ");
			SipControl.Size = new Size(16, 16);
			SipControl.TabIndex = 0;
			SipControl.Visible = false;
			SipControl.OnNotifyConnected += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyConnectedEventHandler(this.OnSipConnected);
			SipControl.OnNotifyDTMF += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyDTMFEventHandler(this.OnDtmfNotified);
			SipControl.OnNotifyLevels += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyLevelsEventHandler(this.OnLevelsNotified);
			SipControl.OnNotifyLineHungUp += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyLineHungUpEventHandler(this.OnLineHungUpNotified);
			SipControl.OnNotifyLineState += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyLineStateEventHandler(this.OnLineStateNotified);
			SipControl.OnNotifyNATMode += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyNATModeEventHandler(this.OnNatModeNotified);
			SipControl.OnNotifyProtocolShutdownOk += new System.EventHandler(this.OnProtocolShutdown);
			SipControl.OnNotifyRegister += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyRegisterEventHandler(this.OnRegisterNotified);
			SipControl.OnNotifyRegisterForProxyID += new AxValtaVio.ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEventHandler(this.OnProxyIdNotified);
			this.Controls.Add(this.SipControl);
			SipControl.EndInit();
		}
		#endregion

		#region Window placement
		/// <summary>
		/// Runs on Load: when the main form is visible, the phone docks against its left edge, 8
		/// pixels lower; for example, a main form at (500, 100) and a width of 250 give (250, 108).
		/// Only an undocked window appears in the taskbar.
		/// </summary>
		internal void SyncWithParent(object sender,EventArgs e)
		{
			IsDockedToMain=MainForm.Visible;
			if (IsDockedToMain)
			{
				Point loc=MainForm.Location;
				this.Location=new Point(loc.X-this.Width,loc.Y+8);
			}
			this.ShowInTaskbar=!IsDockedToMain;
			this.BringToFront();
		}

		/// <summary>
		/// Cancels the close and hides the window instead, and unchecks the main form's auto-answer
		/// menu item.
		/// </summary>
		internal void HideOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel=true;
			this.Hide();
			MainForm.MenuAutoAnswerItem.Checked=false;
		}

		/// <summary>
		/// Each move stops the position timer; it is restarted only when MainForm.SnapPanels(false)
		/// returns false, so OnPositionTimerTick runs 500 ms after the last move that the main form
		/// did not handle.
		/// </summary>
		internal void OnParentLocationChanged(object sender,EventArgs e)
		{
			PositionTimer.Stop();
			if (!MainForm.SnapPanels(false))
			{
				PositionTimer.Start();
			}
		}

		/// <summary>
		/// After a move settles: if SnapPanels declines and the main form is visible and in normal
		/// state, a window close to the docking spot is docked there. Otherwise the window is
		/// snapped to the nearest edge of the primary screen's working area, or pulled back when it
		/// lies beyond all screens.
		/// </summary>
		internal void OnPositionTimerTick(object sender, System.EventArgs e)
		{
			PositionTimer.Stop();
			if (this.Visible)
			{
				int locationX;int locationY;
				if(!MainForm.SnapPanels(false))
				{
					locationX=MainForm.Location.X-this.Width;
					locationY=MainForm.Location.Y+8;
					if (MainForm.Visible && MainForm.WindowState==FormWindowState.Normal)
					{
						// Docks when the Manhattan distance to the docking spot is under 20
						// pixels; for a spot at (250, 108) and a window at (262, 103), 12 + 5 =
						// 17, so it docks.
						IsDockedToMain=Math.Abs(locationX-Location.X)+Math.Abs(locationY-Location.Y)<20;
						if(IsDockedToMain)
						{
							this.Location=new Point(locationX,locationY);
							this.ShowInTaskbar=false;
							MainForm.BringToFront();
							return;
						}
					}
				}
				int screenHeight=Screen.PrimaryScreen.WorkingArea.Height;
				int screenWidth=Screen.PrimaryScreen.WorkingArea.Width;
				// Snap distance scales with the working area; a 1920 by 1040 area gives (1040 +
				// 1920) / 200 = 14 pixels.
				int snapDistance=(screenHeight+screenWidth)/200;
				Screen[] screens=Screen.AllScreens;
				// Sum of the working-area widths of all screens, used as the right-hand limit.
				int screenCountWidth=0;
				foreach (Screen screenInfo in screens)
				{
					screenCountWidth+=screenInfo.WorkingArea.Width;
				}
				// Snaps to x = 0 when the left edge is within snap distance, or when the window
				// lies entirely left of the screen but above -5000; positions at or below -5000
				// are left alone.
				if (Math.Abs(Location.X)<snapDistance || (Location.X<(-this.Width) && Location.X>-5000))
				{
					Location=new Point(0,Location.Y);
				}
				else if (Math.Abs(Location.X+this.Width-screenWidth)<snapDistance)
				{
					// Right edge within snap distance of the primary working area's right edge.
					Location=new Point(screenWidth-this.Width,Location.Y);
				}
				else if(Location.X>screenCountWidth)
				{
					// Past the combined width of all screens: the window is pulled back so its
					// right edge meets that width.
					Location=new Point(screenCountWidth-this.Width,Location.Y);
				}
				// Same rule for the top edge, with anything between -5000 and -15 moved to y = 0.
				if (Math.Abs(Location.Y)<snapDistance || (Location.Y<-15 && Location.Y>-5000))
				{
					Location=new Point(Location.X,0);
				}
				else if(Math.Abs(Location.Y+this.Height-screenHeight)<snapDistance || 
					Location.Y>System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height )
				{
					Location=new Point(Location.X,screenHeight-this.Height);
				}
			}
		}

		/// <summary>
		/// Acts only on a visible, undocked window: keeps it on top, checks the menu item, restores
		/// it from minimized and shows it in the taskbar. The setting is not written to the
		/// registry here.
		/// </summary>
		internal void EnsureVisibleAndTopMost()
		{
			if (this.Visible && !IsDockedToMain)
			{
				this.TopMost=true;
				AlwaysOnTopMenuItem.Checked=true;
				this.WindowState=FormWindowState.Normal;
				this.ShowInTaskbar=true;
			}
		}
		#endregion

		#region Persistence of settings in the registry
		/// <summary>
		/// CreateSubKey opens the key, creating it if needed. A stored value is upper-cased and
		/// compared with a fixed text to decide TopMost; a missing value is written with a default
		/// text and TopMost is turned off.
		/// </summary>
		internal void LoadTopMostSetting()
		{
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"));
			if (myRegKey.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᒹᓑᓘᓗᓎᒸᓗᒽᓘᓙ"))!=null)
			{
				SetTopMost(myRegKey.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᒹᓑᓘᓗᓎᒸᓗᒽᓘᓙ")).ToString().ToUpper()==StringDecoder.DecodeText("ᒽᒻᒾᒮ"));
			}
			else
			{
				myRegKey.SetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᒹᓑᓘᓗᓎᒸᓗᒽᓘᓙ"),StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
				SetTopMost(false);
			}
			myRegKey.Close();
		}

		/// <summary>
		/// The source argument is ignored; all settings are reloaded.
		/// </summary>
		internal void ReloadSettings(string source)
		{
			LoadSettings();
		}

		/// <summary>
		/// Turns off auto-answer on the control and clears SuppressRegistration. With apply false,
		/// SyncVolumeTracks only reads the stored levels and neither sends them nor moves the
		/// tracks. Then the registration status is shown and both banners are hidden.
		/// </summary>
		internal void ResetCallState(bool resetValue)
		{
			SetAutoAnswer(false);
			SetSuppressRegistration(false);
			SyncVolumeTracks(ref SpeakerVolumeTrack, ref MicrophoneVolumeTrack, false);
			ShowRegistrationStatus(resetValue, StringDecoder.DecodeText("ᒯᓒᓗᓒᓜᓑᒉᒹᓑᓘᓗᓎᒉᒼᓎᓝᓞᓙ"));
			MuteBanner.Hide();
			ConferenceBanner.Hide();
		}

		/// <summary>
		/// Disabling also disables the call controls; enabling leaves them unchanged, since
		/// SetCallVolumeMode enables them when a call starts.
		/// </summary>
		internal void SetKeypadEnabled(bool enabled)
		{
			KeypadPanel.Enabled=enabled;
			RecordLevelBar.Enabled=enabled;
			PlaybackLevelBar.Enabled=enabled;
			if(!enabled)
			{
				SetCallControlsEnabled(false);
			}
		}

		internal void SetCallControlsEnabled(bool enabled)
		{
			SpeakerVolumeTrack.Enabled=enabled;
			MicrophoneVolumeTrack.Enabled=enabled;
			SpeakerVolumeLabel.Enabled=enabled;
			MicrophoneVolumeLabel.Enabled=enabled;
			MuteBanner.Enabled=enabled;
			ToggleMuteButton.Enabled=enabled;
			PlaceholderButton.Enabled=enabled;
		}

		/// <summary>
		/// Reads four window settings from the same registry key. For each one, a present value is
		/// applied; a missing value is written back with a default and the default is applied, so
		/// after the first run all four values exist.
		/// </summary>
		internal void LoadSettings()
		{
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"));
			if (myRegKey==null)
			{
				return;
			}
			if (myRegKey.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᒹᓑᓘᓗᓎᒸᓗᒽᓘᓙ"))!=null)
			{
				SetTopMost(myRegKey.GetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᒹᓑᓘᓗᓎᒸᓗᒽᓘᓙ")).ToString().ToUpper()==StringDecoder.DecodeText("ᒽᒻᒾᒮ"));
			}
			else
			{
				myRegKey.SetValue(StringDecoder.DecodeText("ᒴᓎᓎᓙᒹᓑᓘᓗᓎᒸᓗᒽᓘᓙ"),StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
				SetTopMost(false);
			}
			if (myRegKey.GetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᓜᒸᓗᓕᓢ"))!=null)
			{
				SetAutoAnswerMenu(myRegKey.GetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᓜᒸᓗᓕᓢ")).ToString().ToUpper()==StringDecoder.DecodeText("ᒽᒻᒾᒮ"));
			}
			else
			{
				myRegKey.SetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᓜᒸᓗᓕᓢ"),StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
				SetAutoAnswerMenu(false);
			}
			if (myRegKey.GetValue(StringDecoder.DecodeText("ᒭᓒᓊᓕᒫᓞᓝᓝᓘᓗᒼᓒᓍᓎ"))!=null)
			{
				// Lower-cased here; SetButtonLayout lower-cases it again, so the comparison does
				// not depend on case.
				SetButtonLayout(myRegKey.GetValue(StringDecoder.DecodeText("ᒭᓒᓊᓕᒫᓞᓝᓝᓘᓗᒼᓒᓍᓎ")).ToString().ToLower());
			}
			else
			{
				myRegKey.SetValue(StringDecoder.DecodeText("ᒭᓒᓊᓕᒫᓞᓝᓝᓘᓗᒼᓒᓍᓎ"),StringDecoder.DecodeText("ᒵᓎᓏᓝ"));
				SetButtonLayout(StringDecoder.DecodeText("ᒵᓎᓏᓝ"));
			}
			if (myRegKey.GetValue(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒯᓘᓗᓝᒼᓒᓣᓎ"))!=null)
			{
				// Compact view is on only when the upper-cased stored text equals a fixed text;
				// the default written below leaves it off.
				SetCompactView(myRegKey.GetValue(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒯᓘᓗᓝᒼᓒᓣᓎ")).ToString().ToUpper()==StringDecoder.DecodeText("ᒼᒶᒪᒵᒵ"));
			}
			else
			{
				myRegKey.SetValue(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒯᓘᓗᓝᒼᓒᓣᓎ"),StringDecoder.DecodeText("ᒵᓊᓛᓐᓎ"));
				SetCompactView(false);
			}
			myRegKey.Close();
		}

		internal void SetAutoAnswerMenu(bool isChecked)
		{
			AutoAnswerMenuItem.Checked=isChecked;
		}

		internal void SetTopMost(bool topMost)
		{
			AlwaysOnTopMenuItem.Checked=topMost;
			TopMost = topMost;
		}

		/// <summary>
		/// Compact view uses 78-pixel columns with an 8.25-point font; the normal view uses
		/// 117-pixel columns with a 12-point font. A new Font is created on each call.
		/// </summary>
		internal void SetCompactView(bool compact)
		{
			CompactViewMenuItem.Checked=compact;
			if (compact)
			{
				ContactListBox.ColumnWidth=78;
				ContactListBox.Font=new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
				return;
			}
			ContactListBox.ColumnWidth=117;
			ContactListBox.Font=new Font(StringDecoder.DecodeText("ᒪᓛᓒᓊᓕᒉᒷᓊᓛᓛᓘᓠ"), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
		}

		/// <summary>
		/// A side matching a fixed text after lower-casing puts CallButton at the left (x = 4) with
		/// AltActionButton at x = 120 and the arrows to match; any other text gives the mirrored
		/// layout.
		/// </summary>
		internal void SetButtonLayout(string side)
		{
			if (side.ToLower()==StringDecoder.DecodeText("ᓕᓎᓏᓝ"))
			{
				AltActionButton.Location=new Point(120, 210);
				CallButton.Location=new Point(4, 210);
				LeftArrow.Location=new Point(16, 216);
				RightArrow.Location=new Point(132, 217);
				return;
			}
			AltActionButton.Location=new Point(4, 210);
			CallButton.Location=new Point(120, 210);
			LeftArrow.Location=new Point(132, 216);
			RightArrow.Location=new Point(16, 217);
		}
		#endregion

		#region Buttons and menu handlers
		/// <summary>
		/// Places the call, then tells the main form that dialing has started.
		/// </summary>
		internal void OnCallClick(object sender, System.EventArgs e)
		{
			PlaceCall();
			MainForm.StartDialing();
		}

		internal void OnBackClick(object sender, System.EventArgs e)
		{
			MainForm.ShowMainWindow(true);
		}

		internal void RequestLine(int line)
		{
			try
			{
				if (SipControl!=null && line>0 && line<4)
				{
					SipControl.RequestLineSelect(line);
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓎᓕᓎᓌᓝᒪᒵᓒᓗᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		/// <summary>
		/// The setting is cast to string, so a stored value of another type throws
		/// InvalidCastException.
		/// </summary>
		internal string GetStoredUser()
		{
			return (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"), 0);
		}

		/// <summary>
		/// The mute banner's visibility is the mute state: a visible banner means muted, so each
		/// click flips both the banner and the control.
		/// </summary>
		internal void OnToggleMuteClick(object sender, System.EventArgs e)
		{
			if (MuteBanner.Visible)
			{
				MuteBanner.Hide();
				SetMute(false);
				return;
			}
			MuteBanner.Show();
			SetMute(true);
		}

		/// <summary>
		/// A line's caption selects that line: a ringing line is answered, a call on hold is taken
		/// back, and the call in use waits on hold.
		/// </summary>
		internal void OnLineCaptionClick(object sender, System.EventArgs e)
		{
			RequestLine(Array.IndexOf(new Label[] { Line1Caption, Line2Caption, Line3Caption }, sender)+1);
		}

		internal void OnPlaceholderClick(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// With force, the given state is applied; without it, conferencing is toggled from the
		/// conference banner's visibility. The banner itself is not changed here.
		/// </summary>
		internal void SetConferencingState(bool force, bool enabled)
		{
			if (force)
			{
				SetConferencing(enabled);
				return;
			}
			SetConferencing(!ConferenceBanner.Visible);
		}

		internal void SetMute(bool mute)
		{
			try
			{
				if (SipControl!=null)
				{
					SipControl.RequestMute(mute);
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒶᓞᓝᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		internal void SetConferencing(bool enabled)
		{
			try
			{
				if (SipControl!=null)
				{
					SipControl.RequestEnableConferencing(enabled);
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		/// <summary>
		/// The flag and the stored setting change only when the control exists and RequestDND did
		/// not throw.
		/// </summary>
		internal void SetDoNotDisturb(bool enabled)
		{
			try
			{
				if (SipControl!=null)
				{
					SipControl.RequestDND(enabled);
					IsDoNotDisturb=enabled;
					SaveDoNotDisturb(enabled);
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒭᓘᒷᓘᓝᒭᓒᓜᓝᓞᓛᓋᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		/// <summary>
		/// Stores one of two fixed texts for the boolean.
		/// </summary>
		internal void SaveDoNotDisturb(bool enabled)
		{
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᒭᓘᒷᓘᓝᒭᓒᓜᓝᓞᓛᓋ"), enabled ? StringDecoder.DecodeText("ᒽᓛᓞᓎ") : StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
		}

		/// <summary>
		/// Remembers the label and its current text; the window title is a fixed prefix plus the
		/// main form's caller label text, not the passed label's text.
		/// </summary>
		internal void SetTitleLabel(ref Label label)
		{
			ParentLabel=label;
			ParentLabelText=label.Text;
			if (MainForm!=null)
			{
				this.Text=StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒉᒉ")+MainForm.CallerLabel.Text;
			}
		}

		internal void OnNumberBoxClick(object sender, System.EventArgs e)
		{
			LimitNumberLength();
			UpdateCallButtonState();
		}

		/// <summary>
		/// Any text longer than 15 characters, such as a prompt, is cleared before the 15-character
		/// limit is set.
		/// </summary>
		internal void LimitNumberLength()
		{
			if (NumberTextBox.Text.Length>15)
			{
				NumberTextBox.Text=StringDecoder.DecodeText("");
			}
			NumberTextBox.MaxLength=15;
		}

		/// <summary>
		/// Clears the box first, then shows one of two prompts depending on the static
		/// FormMainBRALERIX.Active.
		/// </summary>
		internal void InitNumberText()
		{
			NumberTextBox.Text=StringDecoder.DecodeText("");
			// Which prompt text is shown depends on FormMainBRALERIX.Active.
			if (FormMainBRALERIX.Active)
			{
				NumberTextBox.Text=StringDecoder.DecodeText("ᒮᓗᓝᓎᓛᒉᒷᓊᓖᓎᒉᓘᓛᒉᒷᓞᓖᓋᓎᓛ");
				return;
			}
			NumberTextBox.Text=StringDecoder.DecodeText("ᒮᓗᓝᓎᓛᒉᒚᒙᒖᒭᓒᓐᓒᓝᒉᒷᓞᓖᓋᓎᓛ");
		}

		/// <summary>
		/// Acts only when the window title starts with a fixed text (IndexOf returns 0). With the
		/// main form's speech engine ready it opens the registration dialog, otherwise it hands a
		/// fixed target to Process.Start; errors are logged.
		/// </summary>
		internal void OnFirstOptionClick(object sender, System.EventArgs e)
		{
			try
			{
				if (this.Text.IndexOf(StringDecoder.DecodeText("ᒬᓕᓒᓌᓔᒉᒱᓎᓛᓎ"), 0)==0)
				{
					if (MainForm.IsSpeechEngineReady)
					{
						MainForm.ShowRegistrationDialog();
					}
					else
					{
						System.Diagnostics.Process.Start(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓊᓍᓘᓗᓍᓘᒗᓗᓎᓝᒘᓍᓎᓏᓊᓞᓕᓝᒗᓊᓜᓙᓡ"));
					}
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᒲᒹᒹᓑᓘᓗᓎᒵᓊᓋᓎᓕᒬᓕᓒᓌᓔᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		internal void OnThirdOptionClick(object sender, System.EventArgs e)
		{
			MainForm.OnSettingsClick(null, null);
		}

		internal void OnSecondOptionClick(object sender, System.EventArgs e)
		{
			MainForm.ShowMainWindow(true);
		}

		/// <summary>
		/// Flips the menu check, applies it, and stores the boolean, which LoadSettings later reads
		/// back as upper-cased text.
		/// </summary>
		internal void OnAlwaysOnTopClick(object sender, System.EventArgs e)
		{
			AlwaysOnTopMenuItem.Checked=!AlwaysOnTopMenuItem.Checked;
			SetTopMost(AlwaysOnTopMenuItem.Checked);
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒴᓎᓎᓙᒹᓑᓘᓗᓎᒸᓗᒽᓘᓙ"), AlwaysOnTopMenuItem.Checked);
		}

		/// <summary>
		/// The menu text names the side the buttons are not on. If the first side's word is found
		/// past position 0, it is swapped for the other word and the layout uses the first side;
		/// otherwise the swap goes the other way. A match at position 0 also takes the second
		/// branch.
		/// </summary>
		internal void OnThemeClick(object sender, System.EventArgs e)
		{
			string side=StringDecoder.DecodeText("ᒵᓎᓏᓝ");
			if (ThemeMenuItem.Text.IndexOf(StringDecoder.DecodeText("ᒵᓎᓏᓝ"))>0)
			{
				ThemeMenuItem.Text=ThemeMenuItem.Text.Replace(StringDecoder.DecodeText("ᒵᓎᓏᓝ"), StringDecoder.DecodeText("ᒻᓒᓐᓑᓝ"));
			}
			else
			{
				ThemeMenuItem.Text=ThemeMenuItem.Text.Replace(StringDecoder.DecodeText("ᒻᓒᓐᓑᓝ"), StringDecoder.DecodeText("ᒵᓎᓏᓝ"));
				side=StringDecoder.DecodeText("ᒻᓒᓐᓑᓝ");
			}
			SetButtonLayout(side);
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒭᓒᓊᓕᒫᓞᓝᓝᓘᓗᒼᓒᓍᓎ"), side);
		}

		/// <summary>
		/// Stores one of two fixed texts, which LoadSettings compares in upper case to restore the
		/// view.
		/// </summary>
		internal void OnCompactViewClick(object sender, System.EventArgs e)
		{
			CompactViewMenuItem.Checked=!CompactViewMenuItem.Checked;
			SetCompactView(CompactViewMenuItem.Checked);
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒯᓘᓗᓝᒼᓒᓣᓎ"), CompactViewMenuItem.Checked ? StringDecoder.DecodeText("ᒼᓖᓊᓕᓕ") : StringDecoder.DecodeText("ᒵᓊᓛᓐᓎ"));
		}

		/// <summary>
		/// Same toggle, apply and store pattern as always-on-top, applied to the control's
		/// auto-answer.
		/// </summary>
		internal void OnAutoAnswerClick(object sender, System.EventArgs e)
		{
			AutoAnswerMenuItem.Checked=!AutoAnswerMenuItem.Checked;
			SetAutoAnswer(AutoAnswerMenuItem.Checked);
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒼᓑᓘᓠᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᓜᒸᓗᓕᓢ"), AutoAnswerMenuItem.Checked);
		}

		/// <summary>
		/// Shows a help topic through AppResources.ShowHelpTopic; the window is neither closed nor
		/// hidden.
		/// </summary>
		internal void OnExitClick(object sender, System.EventArgs e)
		{
			AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒹᒪᒵᓈᒽᓎᓕᓎᓙᓑᓘᓗᓎ"));
		}

		/// <summary>
		/// Only menu texts longer than 10 characters are normalized and copied into both the number
		/// box and MainForm.LastMessage; shorter entries are ignored.
		/// </summary>
		internal void OnRecentNumberClick(object sender, System.EventArgs e)
		{
			string number=((MenuItem)sender).Text;
			try
			{
				if (number.Length>10)
				{
					number=PhoneNumberFormatter.NormalizePhoneNumber(number);
					NumberTextBox.Text=MainForm.LastMessage=number;
					UpdateCallButtonState();
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒫᓘᓡᒻᓎᓌᓎᓗᓝᒷᓞᓖᓋᓎᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}
		#endregion

		#region Number entry and contact list
		/// <summary>
		/// Type-ahead search for the contact list. Control characters pass through untouched; every
		/// other key is consumed and either starts a new prefix, extends it, or restarts it when
		/// the same key is pressed again.
		/// </summary>
		internal void OnContactListKeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar))
			{
				return;
			}
			e.Handled=true;
			bool keepSelection=false;
			ListBox list=(ListBox)sender;
			// A new prefix starts on the first key or when the last key is more than 3 seconds
			// old.
			if (TypeAhead.TypedPrefix==null || TypeAhead.LastKeyTime.AddSeconds(3)<DateTime.Now)
			{
				// The list's name equals the name given to ContactListBox in InitializeControls;
				// there a leading digit moves focus to the number box, replaces its text with that
				// digit and puts the caret after it.
				if (list.Name==StringDecoder.DecodeText("ᓕᓒᓜᓝᒫᓘᓡᒸᓞᓝᓕᓘᓘᓔᒷᓊᓖᓎᓜ") && char.IsNumber(e.KeyChar))
				{
					NumberTextBox.Focus();
					NumberTextBox.Text=new string(e.KeyChar, 1);
					NumberTextBox.Select(1, 0);
					return;
				}
				TypeAhead.TypedPrefix=new string(e.KeyChar, 1);
			}
			else
			{
				// Checks whether every character typed so far equals the new key.
				bool sameChar=true;
				string prefix=TypeAhead.TypedPrefix;
				for (int i=0; i<prefix.Length; i++)
				{
					if (!prefix[i].Equals(e.KeyChar))
					{
						sameChar=false;
						break;
					}
				}
				// Repeating one letter keeps the prefix at that single letter, so each press moves
				// on to the next item starting with it.
				if (sameChar)
				{
					TypeAhead.TypedPrefix=new string(e.KeyChar, 1);
				}
				else
				{
					TypeAhead.TypedPrefix=TypeAhead.TypedPrefix+e.KeyChar;
					// The stored item is lower-cased but the prefix is not, so the current
					// selection is kept only when the typed prefix matches it in lower case.
					if (LastMatchedItem.ToLower().StartsWith(TypeAhead.TypedPrefix))
					{
						keepSelection=true;
					}
				}
			}
			TypeAhead.LastKeyTime=DateTime.Now;
			int startIndex=-1;
			// The search starts after the current item unless it is the last one, in which case -1
			// searches from the top.
			if (list.SelectedIndex<list.Items.Count-1)
			{
				startIndex=list.SelectedIndex;
			}
			if (!keepSelection)
			{
				// FindString ignores case and wraps past the end. With Adams, Allen and Baker and
				// Adams selected, pressing 'a' again gives prefix "a", searched after index 0,
				// which selects Allen.
				int found=list.FindString(TypeAhead.TypedPrefix, startIndex);
				if (found>-1)
				{
					list.SelectedIndex=found;
					LastMatchedItem=list.Items[found].ToString();
				}
			}
		}

		/// <summary>
		/// Unless suppressed once, asks the main form for the type of the selected contact's number
		/// and applies it.
		/// </summary>
		internal void OnContactSelectionChanged(object sender, System.EventArgs e)
		{
			if (SuppressSelection)
			{
				SuppressSelection=false;
				return;
			}
			NumberType type=MainForm.GetNumberType(ContactListBox.SelectedIndex, -1, false, false);
			ApplyNumberType(type);
		}

		/// <summary>
		/// Uses index 0 when no contact is selected. The radio's trimmed text is matched against
		/// eight fixed labels to pick a NumberType, anything else stays Unknown, and the type is
		/// converted with MapModeToCode before the main form applies the digits.
		/// </summary>
		internal void OnCallModeRadioClick(object sender, System.EventArgs e)
		{
			int selectedIndex=0;
			if (ContactListBox.SelectedItem!=null)
			{
				selectedIndex=ContactListBox.SelectedIndex;
			}
			NumberType type=NumberType.Unknown;
			string text=((RadioButton)sender).Text.Trim();
			if (text==StringDecoder.DecodeText("ᒪᓜᓜᓝ"))
			{
				type=NumberType.Assistant;
			}
			else if (text==StringDecoder.DecodeText("ᒬᓊᓛ"))
			{
				type=NumberType.Car;
			}
			else if (text==StringDecoder.DecodeText("ᒬᓎᓕᓕ"))
			{
				type=NumberType.Cell;
			}
			else if (text==StringDecoder.DecodeText("ᒱᓘᓖᓎ"))
			{
				type=NumberType.Home;
			}
			else if (text==StringDecoder.DecodeText("ᓀᓘᓛᓔ"))
			{
				type=NumberType.Work;
			}
			else if (text==StringDecoder.DecodeText("ᒸᓝᓑᓎᓛ"))
			{
				type=NumberType.Other;
			}
			else if (text==StringDecoder.DecodeText("ᒶᓊᓒᓗ"))
			{
				type=NumberType.Main;
			}
			else if (text==StringDecoder.DecodeText("ᒹᓊᓐᓎᓛ"))
			{
				type=NumberType.Pager;
			}
			MainForm.ApplyDialDigits(selectedIndex, MapModeToCode(type));
		}

		/// <summary>
		/// KeyValue 46 is the Delete key. With the caret past the start, a caret at the end removes
		/// the last character, while a caret inside cuts everything from the caret on: "5551234"
		/// with the caret at 3 becomes "555", and at 7 becomes "555123". The caret then moves to
		/// the end.
		/// </summary>
		internal void OnNumberBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyValue==46 && NumberTextBox.SelectionStart>0)
			{
				IsDeleting=true;
				if (NumberTextBox.SelectionStart==NumberTextBox.Text.Length)
				{
					NumberTextBox.Text=NumberTextBox.Text.Substring(0, NumberTextBox.SelectionStart-1);
				}
				else
				{
					NumberTextBox.Text=NumberTextBox.Text.Substring(0, NumberTextBox.SelectionStart);
				}
				NumberTextBox.Select(NumberTextBox.Text.Length, 0);
			}
		}

		/// <summary>
		/// Enforces the 15-character limit, then handles keys: digits are passed through, Escape
		/// (27) hands back to the main form, Enter places the call when CallButton is enabled,
		/// Backspace (8) truncates like Delete, and a letter jumps to the contact list and selects
		/// the first match. Other keys are discarded.
		/// </summary>
		internal void OnNumberBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			if (NumberTextBox.MaxLength!=15)
			{
				LimitNumberLength();
			}
			if (!char.IsNumber(e.KeyChar))
			{
				e.Handled=true;
				if (e.KeyChar==27)
				{
					MainForm.SetTextBoxValue(false, false);
					return;
				}
				if (e.KeyChar=='\r' && CallButton.Enabled)
				{
					PlaceCall();
					return;
				}
				if (e.KeyChar==8 && NumberTextBox.SelectionStart>0)
				{
					IsDeleting=true;
					if (NumberTextBox.SelectionStart==NumberTextBox.Text.Length)
					{
						NumberTextBox.Text=NumberTextBox.Text.Substring(0, NumberTextBox.SelectionStart-1);
					}
					else
					{
						NumberTextBox.Text=NumberTextBox.Text.Substring(0, NumberTextBox.SelectionStart);
					}
					NumberTextBox.Select(NumberTextBox.Text.Length, 0);
					return;
				}
				if (char.IsLetter(e.KeyChar))
				{
					ContactListBox.Focus();
					// The letter starts a fresh type-ahead prefix, so OnContactListKeyPress
					// continues from it.
					TypeAhead.TypedPrefix=new string(e.KeyChar, 1);
					TypeAhead.LastKeyTime=DateTime.Now;
					int found=ContactListBox.FindString(TypeAhead.TypedPrefix);
					if (found>-1)
					{
						ContactListBox.SelectedIndex=found;
						return;
					}
				}
			}
			else
			{
				// KeyPress fires before the character is inserted, so this check sees the text
				// without the new digit.
				UpdateCallButtonState();
			}
		}

		/// <summary>
		/// Enabled for exactly 10 characters that start with neither of two fixed characters, or
		/// for exactly 11 characters that start with the second of them; every other length keeps
		/// the button disabled.
		/// </summary>
		internal void UpdateCallButtonState()
		{
			CallButton.Enabled=(NumberTextBox.Text.Length==10 && !NumberTextBox.Text.StartsWith(StringDecoder.DecodeText("ᒙ")) && !NumberTextBox.Text.StartsWith(StringDecoder.DecodeText("ᒚ")))
				|| (NumberTextBox.Text.Length==11 && NumberTextBox.Text.StartsWith(StringDecoder.DecodeText("ᒚ")));
		}

		internal void ResetCallButton()
		{
			this.Cursor=Cursors.Default;
			CallButton.Enabled=false;
			CallButton.Update();
		}

		/// <summary>
		/// Disables and hides all five call-mode radios and resets the labels of two of them.
		/// </summary>
		internal void HideCallModes()
		{
			FirstModeRadio.Enabled=false;
			SecondModeRadio.Enabled=false;
			FifthModeRadio.Enabled=false;
			FourthModeRadio.Enabled=false;
			ThirdModeRadio.Enabled=false;
			FirstModeRadio.Hide();
			SecondModeRadio.Hide();
			FifthModeRadio.Hide();
			FourthModeRadio.Hide();
			ThirdModeRadio.Hide();
			FirstModeRadio.Text=StringDecoder.DecodeText("ᒪᓜᓜᓝᒉ");
			FourthModeRadio.Text=StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉ");
		}

		/// <summary>
		/// Maps a numeric code to a NumberType: for example 28 gives Home and 55 gives Work; any
		/// code not listed gives Unknown.
		/// </summary>
		internal NumberType MapCodeToMode(int code)
		{
			NumberType type=NumberType.Unknown;
			switch (code)
			{
				case 3: type=NumberType.Assistant; break;
				case 12: type=NumberType.Car; break;
				case 15: type=NumberType.Cell; break;
				case 21: type=NumberType.Main; break;
				case 28: type=NumberType.Home; break;
				case 44: type=NumberType.Other; break;
				case 47: type=NumberType.Pager; break;
				case 55: type=NumberType.Work; break;
			}
			return type;
		}
		#endregion

		#region Recent numbers
		/// <summary>
		/// Reads up to 20 stored numbers, named by a fixed prefix plus 20 down to 1. Text from an
		/// '@' onward is dropped only when the '@' is at index 2 or later, so "5551234567@host"
		/// becomes "5551234567". Each number is formatted and trimmed, empty results and duplicates
		/// are skipped, and the list is sorted.
		/// </summary>
		internal void LoadRecentNumbers()
		{
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"));
			if (myRegKey==null)
			{
				return;
			}
			string number;
			string formatted=StringDecoder.DecodeText("");
			for (int i=20; i>0; i--)
			{
				if (myRegKey.GetValue(StringDecoder.DecodeText("ᓍᓒᓊᓕᓎᓍᒷᓞᓖ")+i)!=null)
				{
					number=myRegKey.GetValue(StringDecoder.DecodeText("ᓍᓒᓊᓕᓎᓍᒷᓞᓖ")+i).ToString().Trim();
					int atIndex=number.IndexOf('@');
					if (atIndex>1)
					{
						number=number.Substring(0, atIndex);
					}
					number=PhoneNumberFormatter.FormatPhoneNumber(number, false, ref formatted);
					number=number.Trim();
					if (number.Length>0 && !RecentNumbers.Contains(number))
					{
						RecentNumbers.Add(number);
					}
				}
			}
			RecentNumbers.Sort();
			LastRecentIndex=RecentNumbers.Count-1;
			myRegKey.Close();
		}

		/// <summary>
		/// Replaces any equal entry, appends and re-sorts. With 21 entries, items 1 to 20 shift
		/// down one place, dropping the first in sort order, and the now-duplicated last slot is
		/// removed, leaving 20.
		/// </summary>
		internal void AddRecentNumber(string number)
		{
			for (int i=0; i<RecentNumbers.Count; i++)
			{
				if (RecentNumbers[i].ToString()==number)
				{
					RecentNumbers.RemoveAt(i);
				}
			}
			RecentNumbers.Add(number);
			RecentNumbers.Sort();
			if (RecentNumbers.Count>20)
			{
				for (int i=0; i<20; i++)
				{
					RecentNumbers[i]=RecentNumbers[i+1];
				}
				RecentNumbers.RemoveAt(20);
			}
			LastRecentIndex=RecentNumbers.Count-1;
		}

		/// <summary>
		/// Rebuilds the recent-numbers menu and rewrites the registry values from the sorted list.
		/// A fresh delegate can detach the old handler because delegates compare equal by target
		/// and method.
		/// </summary>
		internal void RebuildRecentMenu(bool detachHandlers)
		{
			if (detachHandlers)
			{
				foreach (MenuItem item in RecentNumbersMenu.MenuItems)
				{
					item.Click-=new EventHandler(OnRecentNumberClick);
				}
			}
			int lastIndex=RecentNumbers.Count-1;
			RecentNumbersMenu.MenuItems.Clear();
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"));
			if (myRegKey!=null)
			{
				RecentNumbers.Sort();
				// The sorted item at lastIndex - i is stored under i + 1. With [a, b, c], a goes
				// to 3, b to 2 and c to 1, while the menu lists a, b, c. Stored values above the
				// current count are left in place.
				for (int i=19; i>-1; i--)
				{
					if (i<=lastIndex)
					{
						string number=RecentNumbers[lastIndex-i].ToString();
						myRegKey.SetValue(StringDecoder.DecodeText("ᓍᓒᓊᓕᓎᓍᒷᓞᓖ")+(i+1), number);
						RecentNumbersMenu.MenuItems.Add(number);
					}
				}
			}
			// Handlers are attached to every item; if the registry key could not be opened, the
			// menu stays empty.
			foreach (MenuItem item in RecentNumbersMenu.MenuItems)
			{
				item.Click+=new EventHandler(OnRecentNumberClick);
			}
		}
		#endregion

		#region Volume and audio devices
		/// <summary>
		/// Returns the stored speaker level: 200 when the value is missing, empty or unparsable,
		/// otherwise clamped to 0 to 200, so "250" gives 200 and "-5" gives 0. If the key cannot be
		/// opened the result is 0. With apply, the level goes to the control and to the track when
		/// one is given.
		/// </summary>
		internal int LoadSpeakerVolume(bool apply, ref TrackBar track)
		{
			int level=0;
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
			if (myRegKey!=null)
			{
				if (myRegKey.GetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒼᓙᓎᓊᓔᓎᓛᒵᓎᓟᓎᓕ"))==null)
				{
					level=200;
				}
				else
				{
					try
					{
						string value=myRegKey.GetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒼᓙᓎᓊᓔᓎᓛᒵᓎᓟᓎᓕ")).ToString().Trim();
						if (value==StringDecoder.DecodeText(""))
						{
							level=200;
						}
						else
						{
							level=Convert.ToInt32(value);
							if (level>=200)
							{
								level=200;
							}
							if (level<0)
							{
								level=0;
							}
						}
					}
					catch (Exception err)
					{
						Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒼᓙᓎᓊᓔᓎᓛᒼᓎᓝᓝᓒᓗᓐᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
						level=200;
					}
				}
				myRegKey.Close();
			}
			if (apply)
			{
				SetSpeakerVolume(level);
				if (track!=null)
				{
					track.Value=level;
				}
			}
			return level;
		}

		/// <summary>
		/// Same as LoadSpeakerVolume, except that a missing, empty or unparsable value gives 100
		/// instead of 200.
		/// </summary>
		internal int LoadMicrophoneVolume(bool apply, ref TrackBar track)
		{
			int level=0;
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
			if (myRegKey!=null)
			{
				if (myRegKey.GetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒵᓎᓟᓎᓕ"))==null)
				{
					level=100;
				}
				else
				{
					try
					{
						string value=myRegKey.GetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒵᓎᓟᓎᓕ")).ToString().Trim();
						if (value==StringDecoder.DecodeText(""))
						{
							level=100;
						}
						else
						{
							level=Convert.ToInt32(value);
							if (level>=200)
							{
								level=200;
							}
							if (level<0)
							{
								level=0;
							}
						}
					}
					catch (Exception err)
					{
						Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒼᓎᓝᓝᓒᓗᓐᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
						level=100;
					}
				}
				myRegKey.Close();
			}
			if (apply)
			{
				SetMicrophoneVolume(level);
				if (track!=null)
				{
					track.Value=level;
				}
			}
			return level;
		}

		/// <summary>
		/// Persists the level, and with apply also sends it to the control.
		/// </summary>
		internal void SaveSpeakerVolume(int level, bool apply)
		{
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒼᓙᓎᓊᓔᓎᓛᒵᓎᓟᓎᓕ"), level);
			if (apply)
			{
				SetSpeakerVolume(level);
			}
		}

		internal void SaveMicrophoneVolume(int level, bool apply)
		{
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒵᓎᓟᓎᓕ"), level);
			if (apply)
			{
				SetMicrophoneVolume(level);
			}
		}

		/// <summary>
		/// Every scroll step is written to the registry and applied at once.
		/// </summary>
		internal void OnMicrophoneVolumeScroll(object sender, System.EventArgs e)
		{
			SaveMicrophoneVolume(MicrophoneVolumeTrack.Value, true);
		}

		internal void OnSpeakerVolumeScroll(object sender, System.EventArgs e)
		{
			SaveSpeakerVolume(SpeakerVolumeTrack.Value, true);
		}

		/// <summary>
		/// Starting a call saves the control's current gains for the selected output and input
		/// devices, then applies the stored levels to the control and the tracks. Ending a call
		/// restores the saved gains doubled, but only when they were saved. Both cases switch the
		/// call controls, flip the main form's controls the other way, hide the mute banner and
		/// unmute.
		/// </summary>
		internal void SetCallVolumeMode(bool inCall)
		{
			if (inCall)
			{
				SavedSpeakerGain=SipControl.RequestCurrentSpeakerGain(TTSAudioClass.GetSelectedOutputDeviceId());
				SavedMicrophoneGain=SipControl.RequestCurrentMicrophoneGain(SREAudioClass.AudioInputIndex);
				SyncVolumeTracks(ref SpeakerVolumeTrack, ref MicrophoneVolumeTrack, true);
				IsVolumeOverridden=true;
			}
			else if (IsVolumeOverridden)
			{
				SetSpeakerVolume(SavedSpeakerGain*2);
				SetMicrophoneVolume(SavedMicrophoneGain*2);
				IsVolumeOverridden=false;
			}
			SetCallControlsEnabled(inCall);
			MainForm.SetControlsEnabled(!inCall);
			MuteBanner.Hide();
			SetMute(false);
		}

		/// <summary>
		/// Fields are passed by ref so a loader can set a track's Value; the microphone is loaded
		/// before the speaker.
		/// </summary>
		internal void SyncVolumeTracks(ref TrackBar speakerTrack, ref TrackBar microphoneTrack, bool apply)
		{
			LoadMicrophoneVolume(apply, ref microphoneTrack);
			LoadSpeakerVolume(apply, ref speakerTrack);
		}

		internal void SetSpeakerVolume(int level)
		{
			try
			{
				if (SipControl!=null)
				{
					SipControl.RequestSpeakerVolumeLevel(level);
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒪᓍᓓᓞᓜᓝᒼᓙᓎᓊᓔᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		internal void SetMicrophoneVolume(int level)
		{
			try
			{
				if (SipControl!=null)
				{
					SipControl.RequestMicrophoneVolumeLevel(level);
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒪᓍᓓᓞᓜᓝᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		/// <summary>
		/// A negative device index skips that device. The speaker index is written to two control
		/// keys, and both level bars and level fields are reset to 0.
		/// </summary>
		internal void ApplyAudioLevels(int speakerDevice, int microphoneDevice)
		{
			Logger.Log(StringDecoder.DecodeText("ᒼᒲᒹᒉᒪᓞᓍᓒᓘᒉᓝᓘᒉᒸᓞᓝᒉ")+speakerDevice+StringDecoder.DecodeText("ᒉᒘᒉᒲᓗᒉ")+microphoneDevice);
			if (microphoneDevice>=0)
			{
				SipControl.RequestSetRegistryKey(ERegistryValueType.EDWORD, StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒲᒭ"), microphoneDevice.ToString(), false);
			}
			if (speakerDevice>=0)
			{
				SipControl.RequestSetRegistryKey(ERegistryValueType.EDWORD, StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒼᓙᓎᓊᓔᓎᓛᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒲᒭ"), speakerDevice.ToString(), false);
				SipControl.RequestSetRegistryKey(ERegistryValueType.EDWORD, StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒻᓒᓗᓐᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒲᒭ"), speakerDevice.ToString(), false);
			}
			PlaybackLevelBar.Value=PlaybackLevel=0;
			RecordLevelBar.Value=RecordLevel=0;
		}

		/// <summary>
		/// Writes the audio sample rates, 16000 for the speaker and microphoneRate for the
		/// microphone, first to the registry and then to the control. If the settings key cannot be
		/// opened the method returns early, the finally block still closes the key, and the control
		/// is not updated.
		/// </summary>
		internal void ConfigureAudioFormat()
		{
			int microphoneRate=8000;
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒿᓘᓒᓌᓎᓜ"));
			try
			{
				try
				{
					if (myRegKey!=null && myRegKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ"))!=null)
					{
						string voiceToken=myRegKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ")).ToString();
						if (voiceToken.IndexOf(StringDecoder.DecodeText("ᒽᓘᓔᓎᓗᓜᓅᒿᓀ"))>0 || voiceToken.IndexOf(StringDecoder.DecodeText("ᒽᓘᓔᓎᓗᓜᓅᒬᓎᓙᓜᓝᓛᓊᓕ"))>0 || voiceToken.IndexOf(StringDecoder.DecodeText("ᒽᓘᓔᓎᓗᓜᓅᒶᒼᒖᒪᓗᓗᓊ"))>0)
						{
							microphoneRate=8000;
						}
					}
					myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
					if (myRegKey==null)
					{
						return;
					}
					myRegKey.SetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒯᓘᓛᓌᓎᒼᓙᓎᓊᓔᓎᓛᒱᓣᒻᓊᓝᓎ"), 16000);
					myRegKey.SetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒯᓘᓛᓌᓎᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒱᓣᒻᓊᓝᓎ"), microphoneRate);
				}
				catch (Exception err)
				{
					Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒪᓞᓍᓒᓘᒯᓛᓎᓚᓞᓎᓗᓌᓒᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
				}
			}
			finally
			{
				if (myRegKey!=null)
				{
					myRegKey.Close();
				}
			}
			if (SipControl!=null)
			{
				SipControl.RequestSetRegistryKey(ERegistryValueType.EDWORD, StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒯᓘᓛᓌᓎᒼᓙᓎᓊᓔᓎᓛᒱᓣᒻᓊᓝᓎ"), 16000.ToString(), false);
				SipControl.RequestSetRegistryKey(ERegistryValueType.EDWORD, StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒯᓘᓛᓌᓎᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒱᓣᒻᓊᓝᓎ"), microphoneRate.ToString(), false);
				Logger.Log(StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒼᓎᓝᓝᓒᓗᓐᒉᒶᓒᓌᒣᒉ")+microphoneRate.ToString()+StringDecoder.DecodeText("ᒕᒉᒼᓙᓔᓛᒣᒉ")+16000.ToString());
			}
		}
		#endregion

		#region Dialing
		/// <summary>
		/// Sends each character as a key press and release with 150 ms held and 20 ms after,
		/// blocking the calling thread, so ten digits take about 1.7 seconds. The two special
		/// characters map to two-digit codes; any other non-digit makes Convert.ToInt32 throw,
		/// which is logged, ends the loop and returns false.
		/// </summary>
		internal bool SendDigits(string digits)
		{
			for (int i=0; i<digits.Length; i++)
			{
				try
				{
					string digit=digits[i].ToString();
					if (digit.IndexOf(StringDecoder.DecodeText("ᒓ"))>-1)
					{
						digit=StringDecoder.DecodeText("ᒚᒙ");
					}
					else if (digit.IndexOf(StringDecoder.DecodeText("ᒌ"))>-1)
					{
						digit=StringDecoder.DecodeText("ᒚᒚ");
					}
					int code=Convert.ToInt32(digit);
					if (IsDebugMode || IsLogEnabled)
					{
						StatusText=StringDecoder.DecodeText("ᒹᒪᒵᒉᒖᒉᒭᓒᓊᓕᓒᓗᓐᒉᒭᓒᓐᓒᓝᒉ")+code.ToString()+StringDecoder.DecodeText("ᒗᒗᒗ");
					}
					SipControl.RequestUIEvent(code, true);
					System.Threading.Thread.Sleep(150);
					SipControl.RequestUIEvent(code, false);
					System.Threading.Thread.Sleep(20);
				}
				catch (Exception err)
				{
					Logger.Log(StringDecoder.DecodeText("ᒭᓒᓊᓕᒽᓑᓎᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Clears error and stores the number. When SetPlaceholder returns less than 1, an error
		/// text is set and false is returned. Otherwise the buffer constants are set; without
		/// waitForSpeech, after a one-second pause the digits are sent followed by a press and
		/// release of event 23. With waitForSpeech, that last step is left to ContinueDial. True is
		/// returned even if sending the digits failed.
		/// </summary>
		internal bool BeginDial(string number, ref string error, bool waitForSpeech)
		{
			error=StringDecoder.DecodeText("");
			PendingSpeechText=number;
			if (waitForSpeech)
			{
				IsTtsPending=true;
			}
			if (SetPlaceholder(waitForSpeech)<1)
			{
				error=StringDecoder.DecodeText("ᒾᓗᓊᓋᓕᓎᒉᓝᓘᒉᓏᓒᓗᓍᒉᓊᓗᒉᓎᓖᓙᓝᓢᒉᓕᓒᓗᓎᒗ");
				return false;
			}
			SipControl.RequestChangeBufferConstants(4, 160, 100);
			if (!waitForSpeech)
			{
				System.Threading.Thread.Sleep(1000);
				if (SendDigits(PendingSpeechText))
				{
					if (IsDebugMode)
					{
						StatusText=StringDecoder.DecodeText("ᒹᒪᒵᒉᒖᒉᒭᓒᓊᓕᓒᓗᓐᒉᒹᓑᓘᓗᓎᒗᒗᒗ");
					}
					SipControl.RequestUIEvent(23, true);
					System.Threading.Thread.Sleep(10);
					SipControl.RequestUIEvent(23, false);
				}
			}
			return true;
		}

		/// <summary>
		/// Finishes a dial begun with waitForSpeech: after a one-second pause it clears
		/// IsTtsPending, sends the stored digits and, if they all went out, sends event 23; it
		/// always returns true.
		/// </summary>
		internal bool ContinueDial()
		{
			System.Threading.Thread.Sleep(1000);
			IsTtsPending=false;
			if (SendDigits(PendingSpeechText))
			{
				if (IsDebugMode)
				{
					StatusText=StringDecoder.DecodeText("ᒹᒪᒵᒉᒖᒉᒭᓒᓊᓕᓒᓗᓐᒉᒹᓑᓘᓗᓎᒗᒗᒗ");
				}
				SipControl.RequestUIEvent(23, true);
				System.Threading.Thread.Sleep(10);
				SipControl.RequestUIEvent(23, false);
			}
			return true;
		}

		internal void SetAutoAnswer(bool enabled)
		{
			if (SipControl!=null)
			{
				SipControl.RequestAutoAnswer(enabled);
			}
		}

		/// <summary>
		/// Builds the transfer target from a fixed prefix, the number, a fixed separator and the
		/// stored domain. Returns true only when the request reached the control without an
		/// exception.
		/// </summary>
		internal bool TransferCall(string number, int line)
		{
			bool transferred=false;
			try
			{
				string domain=(string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ"), 0);
				if (SipControl!=null)
				{
					SipControl.RequestTransfer(line, StringDecoder.DecodeText("ᓜᓒᓙᒣ")+number+StringDecoder.DecodeText("ᒩ")+domain);
					transferred=true;
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓏᓎᓛᒪᒬᓊᓕᓕᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
			return transferred;
		}
		#endregion

		#region Line indicators
		/// <summary>
		/// Lights the chosen line's indicator in Chartreuse, the colour HangUpActiveLines looks
		/// for, and with hangUpOthers hangs up the other two lines. Line numbers outside 1 to 3
		/// only trigger a repaint.
		/// </summary>
		internal void SetLineActiveIndicator(int line, bool hangUpOthers)
		{
			try
			{
				switch (line)
				{
					case 1:
						Line1Indicator.BackColor=Color.Chartreuse;
						Line1Caption.ForeColor=Color.DimGray;
						if (hangUpOthers)
						{
							HangUpLine(2, true);
						}
						if (hangUpOthers)
						{
							HangUpLine(3, true);
						}
						break;
					case 2:
						Line2Indicator.BackColor=Color.Chartreuse;
						Line2Caption.ForeColor=Color.DimGray;
						if (hangUpOthers)
						{
							HangUpLine(1, true);
						}
						if (hangUpOthers)
						{
							HangUpLine(3, true);
						}
						break;
					case 3:
						Line3Indicator.BackColor=Color.Chartreuse;
						Line3Caption.ForeColor=Color.DimGray;
						if (hangUpOthers)
						{
							HangUpLine(1, true);
						}
						if (hangUpOthers)
						{
							HangUpLine(2, true);
						}
						break;
				}
				RefreshLineIndicators();
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒹᓒᓌᓔᓞᓙᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		/// <summary>
		/// Hangs up only when hangUp is true and the line is 1 to 3, but resets the line's colours
		/// either way; nothing happens when SipControl is null. The lock is re-entrant, so calls
		/// from HangUpActiveLines can take it again.
		/// </summary>
		internal void HangUpLine(int line, bool hangUp)
		{
			lock (this)
			{
				try
				{
					if (SipControl!=null)
					{
						if (hangUp && line>0 && line<4)
						{
							SipControl.RequestLineHangup(line);
						}
						switch (line)
						{
							case 1:
								Line1Indicator.BackColor=Color.FromArgb(231, 233, 237);
								Line1Caption.ForeColor=Color.DarkGray;
								break;
							case 2:
								Line2Indicator.BackColor=Color.FromArgb(231, 233, 237);
								Line2Caption.ForeColor=Color.DarkGray;
								break;
							case 3:
								Line3Indicator.BackColor=Color.FromArgb(231, 233, 237);
								Line3Caption.ForeColor=Color.DarkGray;
								break;
						}
						RefreshLineIndicators();
					}
				}
				catch (Exception err)
				{
					Logger.Log(StringDecoder.DecodeText("ᒱᓊᓗᓐᓞᓙᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
				}
			}
		}

		/// <summary>
		/// Active lines are recognised only by the Chartreuse indicator colour set in
		/// SetLineActiveIndicator.
		/// </summary>
		internal void HangUpActiveLines()
		{
			lock (this)
			{
				if (Line1Indicator.BackColor==Color.Chartreuse)
				{
					HangUpLine(1, true);
				}
				if (Line2Indicator.BackColor==Color.Chartreuse)
				{
					HangUpLine(2, true);
				}
				if (Line3Indicator.BackColor==Color.Chartreuse)
				{
					HangUpLine(3, true);
				}
			}
		}

		/// <summary>
		/// Update repaints each caption and indicator at once instead of waiting for the next paint
		/// message.
		/// </summary>
		internal void RefreshLineIndicators()
		{
			Line1Caption.Update();
			Line2Caption.Update();
			Line3Caption.Update();
			Line1Indicator.Update();
			Line2Indicator.Update();
			Line3Indicator.Update();
		}
		#endregion

		#region Account settings
		internal void SetSuppressRegistration(bool suppress)
		{
			SuppressRegistration=suppress;
		}

		/// <summary>
		/// Does nothing when the static user name text is empty; two fixed user values are treated
		/// as an empty user. The value is written as a password-type key whose name is a fixed
		/// prefix followed by the user.
		/// </summary>
		internal void SaveUserName(string user)
		{
			if (FormMainBRALERIX.UserNameText.Length<1)
			{
				return;
			}
			if (user==StringDecoder.DecodeText("ᒙ") || user==StringDecoder.DecodeText("ᒖᒚ"))
			{
				user=StringDecoder.DecodeText("");
			}
			if (SipControl!=null)
			{
				SipControl.RequestSetRegistryKey(ERegistryValueType.EPassword, StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ")+user, FormMainBRALERIX.UserNameText, false);
			}
		}

		/// <summary>
		/// The five account values are written to the registry only when the control exists; only
		/// the domain is pushed to the control. The key is closed in the finally block.
		/// </summary>
		internal void SaveAccountSettings(string displayName, string userName, string domain, string proxyServer, string outboundProxy)
		{
			RegistryKey myRegKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
			try
			{
				try
				{
					if (SipControl!=null)
					{
						if (myRegKey!=null)
						{
							myRegKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"), displayName);
							myRegKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ"), userName);
							myRegKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ"), domain);
							myRegKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ"), proxyServer);
							myRegKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ"), outboundProxy);
						}
						SipControl.RequestSetRegistryKey(ERegistryValueType.EString, StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ"), domain, false);
					}
				}
				catch (Exception err)
				{
					Logger.Log(StringDecoder.DecodeText("ᒻᓎᓕᓘᓊᓍᒹᓛᓘᓡᓢᒼᓎᓝᓝᓒᓗᓐᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
				}
			}
			finally
			{
				if (myRegKey!=null)
				{
					myRegKey.Close();
				}
			}
		}
		#endregion

		#region SIP Control core routines
		/// <summary>
		/// Marks registration as in progress, disables the keypad and, through SetKeypadEnabled,
		/// the call controls, shows a fixed message in Sienna in both the number box and the main
		/// form's caller label, and starts the reconnect timer.
		/// </summary>
		internal void BeginConnectWait()
		{
			if (SipControl==null)
			{
				return;
			}
			IsRegistering=true;
			SetKeypadEnabled(false);
			MainForm.SetButtonImages(false);
			NumberTextBox.ForeColor = Color.Sienna;
			NumberTextBox.Text = StringDecoder.DecodeText("ᒬᓊᓗᓗᓘᓝᒉᒬᓘᓗᓗᓎᓌᓝ");
			NumberTextBox.Select(0, 0);
			MainForm.CallerLabel.Text = StringDecoder.DecodeText("ᒬᓊᓗᓗᓘᓝᒉᒬᓘᓗᓗᓎᓌᓝ");
			MainForm.CallerLabel.ForeColor = Color.Sienna;
			ReconnectTimer.Start();
		}

		/// <summary>
		/// Runs on a thread-pool thread, so when the main form needs it, ShowRegistrationStatus is
		/// run on the UI thread through Invoke, which blocks until it finishes.
		/// </summary>
		internal void OnReconnectTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				if(MainForm.InvokeRequired)
				{
					MainForm.Invoke(new ForceRefreshHandler(ShowRegistrationStatus),new object[]{false,StringDecoder.DecodeText("ᒽᓒᓖᓎᓛᒉᒲᓗᓟᓘᓔᓎᓍ")});
				}
				else
				{
					ShowRegistrationStatus(false,StringDecoder.DecodeText("ᒽᓒᓖᓎᓛᒉᒷᓘᒉᒲᓗᓟᓘᓔᓎ"));
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒽᓒᓖᓎᓛᒻᓎᓛᓎᓐᓒᓜᓝᓎᓛᒮᓕᓊᓙᓜᓎᓍᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		/// <summary>
		/// Creates the five-second shutdown timer on first use and starts it, notifies the control,
		/// then polls IsRunning up to 20 times at 100 ms, about 2 seconds. The loop ends early when
		/// OnProtocolShutdown clears the flag.
		/// </summary>
		internal void ShutdownSip()
		{
			if(ShutdownTimer==null)
			{
				ShutdownTimer=new System.Windows.Forms.Timer();
				ShutdownTimer.Interval=5000;
				ShutdownTimer.Tick+=new EventHandler(OnShutdownTimerTick);
			}
			ShutdownTimer.Start();
			IsRunning=true;
			int waitStepsLeft=20;
			try
			{
				if (SipControl!=null)
				{
					SipControl.NotifyApplicationClose();
				}
				while(IsRunning && waitStepsLeft>0)
				{
					System.Threading.Thread.Sleep(100);
					waitStepsLeft--;
				}
			}
			catch (Exception err)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓑᓞᓝᓍᓘᓠᓗᒼᒲᒹᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+err.ToString());
			}
		}

		/// <summary>
		/// Ends shutdown: clears IsRunning, disposes the control, marks the main form's device as
		/// disconnected, and sets SipControl to null so Dispose skips the control. It then disposes
		/// its own timer and the form.
		/// </summary>
		internal void OnShutdownTimerTick(object sender,System.EventArgs e)
		{
			IsRunning=false;
			if (SipControl!=null)
			{
				SipControl.Dispose();
				MainForm.IsDeviceConnected=false;
				SipControl=null;
			}
			ShutdownTimer.Stop();
			ShutdownTimer.Dispose();
			base.Dispose();
		}
		#endregion

		#region Callback handlers from the SIP control
		/// <summary>
		/// Sets the status text unless suppressed; on a connected report it allows SIP registration
		/// to start, and it always logs the sender.
		/// </summary>
		internal void OnSipConnected(object sender, AxValtaVio.ICydetecSIPControlEvents_OnNotifyConnectedEvent e)
		{
			if(!SuppressRegistration)
			{
				if (IsDebugMode || IsLogEnabled)
				{
					StatusText=string.Format(StringDecoder.DecodeText("ᒬᓘᓗᓗᓎᓌᓝᓎᓍᒉᒖᒉᓤᒙᓦ"), e.connected);
				}
			}
			if (e.connected)
			{
				SipControl.RequestAllowSIPRegistration();
			}
			Logger.Log(StringDecoder.DecodeText("ᒼᒲᒹᒬᓘᓗᓗᓎᓌᓝᓎᓍᒉ")+sender.ToString());
		}

		/// <summary>
		/// Levels are kept only while SpeakerVolumeTrack is enabled, which SetCallControlsEnabled
		/// turns on during a call; otherwise both are zeroed.
		/// </summary>
		internal void OnLevelsNotified(object sender, AxValtaVio.ICydetecSIPControlEvents_OnNotifyLevelsEvent e)
		{
			if (SpeakerVolumeTrack.Enabled)
			{
				PlaybackLevel=e.playbackLevel;
				RecordLevel=e.recordLevel;
				return;
			}
			PlaybackLevel=0;
			RecordLevel=0;
		}

		/// <summary>
		/// Clearing IsRunning ends the wait loop in ShutdownSip.
		/// </summary>
		internal void OnProtocolShutdown(object sender, System.EventArgs e)
		{
			IsRunning=false;
			Logger.Log(StringDecoder.DecodeText("ᒼᒲᒹᒉᒼᓑᓞᓝᒭᓘᓠᓗ"));
		}

		/// <summary>
		/// Runs HandleRegistrationEvent on the main form's thread, using Invoke when called from
		/// another thread.
		/// </summary>
		internal void OnRegisterNotified(object sender, AxValtaVio.ICydetecSIPControlEvents_OnNotifyRegisterEvent e)
		{
			if (MainForm.InvokeRequired)
			{
				MainForm.Invoke(new RegisterHandler(HandleRegistrationEvent), new object[] { e });
				return;
			}
			HandleRegistrationEvent(e);
		}

		/// <summary>
		/// Under the form's lock: logs the raw event when not registering or when the main form is
		/// busy, but processes it either way, then applies the resulting state. The final log is
		/// written only when the reconnect timer is absent or stopped.
		/// </summary>
		internal void HandleRegistrationEvent(AxValtaVio.ICydetecSIPControlEvents_OnNotifyRegisterEvent e)
		{
			lock (this)
			{
				if (!IsRegistering || MainForm.IsBusy)
				{
					Logger.Log(StringDecoder.DecodeText("ᒼᒲᒹᒉᒻᓎᓐᓒᓜᓝᓎᓛᒉᒮᓟᓎᓗᓝᒣᒉ")+e.registered.ToString());
				}
				bool registered=true;
				// The three failures and an unknown state (what the control reports when
				// registration did not succeed) count as unregistered. Every other result,
				// including any value added to the enum later, is treated as registered.
				if(e.registered==ERegistration.ERegisterFailedTimeout
					|| e.registered==ERegistration.ERegisterFailedError
					|| e.registered==ERegistration.ERegisterFailedProxyNotFound
					|| e.registered==ERegistration.ERegisterUnknown)
				{
					registered=false;
				}
				else
				{
					registered=true;
				}
				if (!SuppressRegistration)
				{
					if (IsDebugMode || IsLogEnabled)
					{
						StatusText=string.Format(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒉᒖᒉᓤᒙᓦ"), e.registered);
					}
				}
				ApplyRegistrationState(registered);
				if(ReconnectTimer==null || !ReconnectTimer.Enabled)
				{
					Logger.Log(StringDecoder.DecodeText("ᒼᒲᒹᒉᒻᓎᓐᓒᓜᓝᓎᓛᒉ")+registered);
				}
			}
		}

		/// <summary>
		/// Same marshalling as OnRegisterNotified, for proxy ID registration events.
		/// </summary>
		internal void OnProxyIdNotified(object sender, AxValtaVio.ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEvent e)
		{
			if (MainForm.InvokeRequired)
			{
				MainForm.Invoke(new ProxyRegisterHandler(HandleProxyIdEvent), new object[] { e });
				return;
			}
			HandleProxyIdEvent(e);
		}

		/// <summary>
		/// Maps the reported NAT mode to a display name, keeping a fixed default for values not
		/// listed. SetNatMode(-1) is called when not already recovering and the name is the one
		/// given for EBlockedNAT or ESymmetricNAT, or whenever the stored force setting,
		/// upper-cased, equals a fixed text. An empty setting is treated as a fixed default text.
		/// </summary>
		internal void OnNatModeNotified(object sender, AxValtaVio.ICydetecSIPControlEvents_OnNotifyNATModeEvent e)
		{
			string natMode=StringDecoder.DecodeText("ᓞᓗᓔᓗᓘᓠᓗ");
			switch(e.nATMode)
			{
				case ENATMode.EBlockedNAT: natMode=StringDecoder.DecodeText("ᒫᓕᓘᓌᓔᓎᓍᒷᒪᒽ"); break;
				case ENATMode.EFullConeNAT: natMode=StringDecoder.DecodeText("ᒯᓞᓕᓕᒬᓘᓗᓎᒷᒪᒽ"); break;
				case ENATMode.ENotDiscoveredNAT: natMode=StringDecoder.DecodeText("ᒷᓘᓝᒭᓒᓜᓌᓘᓟᓎᓛᓎᓍᒷᒪᒽ"); break;
				case ENATMode.EOpenIP: natMode=StringDecoder.DecodeText("ᒸᓙᓎᓗᒲᒹ"); break;
				case ENATMode.EPortRestrictedConeNAT: natMode=StringDecoder.DecodeText("ᒹᓘᓛᓝᒻᓎᓜᓝᓛᓒᓌᓝᓎᓍᒬᓘᓗᓎᒷᒪᒽ"); break;
				case ENATMode.EPortRestrictedSingleMappedPortSymmetricFirewall: natMode=StringDecoder.DecodeText("ᒹᓘᓛᓝᒻᓎᓜᓝᓛᓒᓌᓝᓎᓍᒼᓒᓗᓐᓕᓎᒶᓊᓙᓙᓎᓍᒹᓘᓛᓝᒼᓢᓖᓖᓎᓝᓛᓒᓌᒯᓒᓛᓎᓠᓊᓕᓕ"); break;
				case ENATMode.EPortRestrictedSingleMappedPortSymmetricNAT: natMode=StringDecoder.DecodeText("ᒹᓘᓛᓝᒻᓎᓜᓝᓛᓒᓌᓝᓎᓍᒼᓒᓗᓐᓕᓎᒶᓊᓙᓙᓎᓍᒹᓘᓛᓝᒼᓢᓖᓖᓎᓝᓛᓒᓌᒷᒪᒽ"); break;
				case ENATMode.ERestrictedConeNAT: natMode=StringDecoder.DecodeText("ᒻᓎᓜᓝᓛᓒᓌᓝᓎᓍᒬᓘᓗᓎᒷᒪᒽ"); break;
				case ENATMode.ERestrictedFirewall: natMode=StringDecoder.DecodeText("ᒻᓎᓜᓝᓛᓒᓌᓝᓎᓍᒯᓒᓛᓎᓠᓊᓕᓕ"); break;
				case ENATMode.ESingleMappedPortSymmetricFirewall: natMode=StringDecoder.DecodeText("ᒼᓒᓗᓐᓕᓎᒶᓊᓙᓙᓎᓍᒹᓘᓛᓝᒼᓢᓖᓖᓎᓝᓛᓒᓌᒯᓒᓛᓎᓠᓊᓕᓕ"); break;
				case ENATMode.ESingleMappedPortSymmetricNAT: natMode=StringDecoder.DecodeText("ᒼᓒᓗᓐᓕᓎᒶᓊᓙᓙᓎᓍᒹᓘᓛᓝᒼᓢᓖᓖᓎᓝᓛᓒᓌᒷᒪᒽ"); break;
				case ENATMode.ESymmetricFirewall: natMode=StringDecoder.DecodeText("ᒼᓢᓖᓖᓎᓝᓛᓒᓌᒯᓒᓛᓎᓠᓊᓕᓕ"); break;
				case ENATMode.ESymmetricNAT: natMode=StringDecoder.DecodeText("ᒼᓢᓖᓖᓎᓝᓛᓒᓌᒷᒪᒽ"); break;
				case ENATMode.EXTunnelsWithoutRTP: natMode=StringDecoder.DecodeText("ᓁᒽᓞᓗᓗᓎᓕᓜᓀᓒᓝᓑᓘᓞᓝᒻᒽᒹ"); break;
				case ENATMode.EXTunnelsWithRTP: natMode=StringDecoder.DecodeText("ᓁᒽᓞᓗᓗᓎᓕᓜᓀᓒᓝᓑᒻᒽᒹ"); break;
			}
			string forceTunnels=(string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓡᓝᓞᓗᓗᓎᓕᓜᒣᒯᓘᓛᓌᓎᒸᓗ"), 0);
			if(forceTunnels==StringDecoder.DecodeText(""))
			{
				forceTunnels=StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ");
			}
			if ((!IsNatRecovering && (natMode==StringDecoder.DecodeText("ᒫᓕᓘᓌᓔᓎᓍᒷᒪᒽ") || natMode==StringDecoder.DecodeText("ᒼᓢᓖᓖᓎᓝᓛᓒᓌᒷᒪᒽ"))) || forceTunnels.ToUpper()==StringDecoder.DecodeText("ᒽᒻᒾᒮ"))
			{
				SetNatMode(-1);
			}
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓙᓘᓛᓝᓎᓍᒉᒷᒪᒽᒉ")+natMode);
		}

		/// <summary>
		/// Stores the boxed mode in the settings and sets IsNatRecovering when it is -1. The
		/// unboxing cast needs a boxed int; any other type throws InvalidCastException.
		/// </summary>
		internal void SetNatMode(object mode)
		{
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓡᓝᓞᓗᓗᓎᓕᓜᒣᒾᓜᓎᓁᒽᓞᓗᓗᓎᓕᓜ"), mode);
			IsNatRecovering=(int)mode==-1;
			Logger.Log(StringDecoder.DecodeText("ᓁᓝᓞᓗᓗᓎᓕᓜᒉᒼᓎᓝᒉ")+(IsNatRecovering ? StringDecoder.DecodeText("ᒭᒮᒯᒪᒾᒵᒽ") : StringDecoder.DecodeText("ᒷᒮᒿᒮᒻ")));
		}

		/// <summary>
		/// Ignores notifications with volume below 2 or duration below 100. A repeat of the last
		/// event adds its duration; a different event is recorded only while the timer is stopped.
		/// For two notifications of one event, 120 then 150, the first records the event and the
		/// second adds 150. Every accepted notification restarts the timer and sets
		/// FormMainBRALERIX.IsFirstRun.
		/// </summary>
		internal void OnDtmfNotified(object sender, AxValtaVio.ICydetecSIPControlEvents_OnNotifyDTMFEvent e)
		{
			if (e.volume<2 || e.duration<100)
			{
				return;
			}
			if (e.@event.ToString()==LastDtmfEvent)
			{
				DtmfTimer.Stop();
				DtmfDuration+=(int)e.duration;
			}
			else if (!DtmfTimer.Enabled)
			{
				LastDtmfEvent=e.@event.ToString();
			}
			DtmfTimer.Start();
			FormMainBRALERIX.IsFirstRun=true;
		}
		#endregion

		/// <summary>
		/// A struct held in a field, so TypeAhead.TypedPrefix and TypeAhead.LastKeyTime are changed
		/// in place.
		/// </summary>
		internal struct TypeAheadState
		{
			internal DateTime LastKeyTime;
			internal string TypedPrefix;
		}

		/// <summary>
		/// Delegate types for Invoke calls; each signature must match its target, for example
		/// ShowRegistrationStatus(bool, string).
		/// </summary>
		private delegate void ForceRefreshHandler(bool forceIt, string fromWhere);
		private delegate void RegisterHandler(AxValtaVio.ICydetecSIPControlEvents_OnNotifyRegisterEvent e);
		private delegate void ProxyRegisterHandler(AxValtaVio.ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEvent e);
		private delegate void DigitHandler(int theDigit, bool dtmfTone);
	}
}
