using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BRALERIX;

/// <summary>
/// The designer part of the speech and call settings panel: the controls the other parts look up,
/// wired to their handlers, and the members the main window calls.
/// </summary>
internal partial class DataViewHost : UserControl
{
	internal static int dbq;

	internal Button StopButton;

	internal ComboBox PresetTypeBox;

	internal bool IsLoaded;

	internal const string OptionsKey = "ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ";

	/// <summary>
	/// Night hours, whole hours from 0 to 23, read by the main window's operating-hours check:
	/// the hours the profile takes from its two hour lists (VoiceBox, CultureBox).
	/// </summary>
	internal int NightBeginTime
	{
		get { return DefaultWidth; }
	}

	internal int NightEndTime
	{
		get { return Spacing; }
	}

	internal void InitializeComponent()
	{
		Components = new System.ComponentModel.Container();
		Tips = new ToolTip(Components);
		Errors = new ErrorProvider();
		ContentTabs = new TabControl();
		GeneralTab = new TabPage("Speech");
		PhrasesTab = new TabPage("Scripts");
		RulesTab = new TabPage("Alarms");
		ResultsTab = new TabPage("Presets");
		AdvancedTab = new TabPage("Profiles");
		OptionsTab = new TabPage("Options");
		AboutTab = new TabPage("Help");
		ContentTabs.Controls.AddRange(new Control[] { GeneralTab, AdvancedTab, OptionsTab, PhrasesTab, RulesTab, ResultsTab, AboutTab });
		ContentTabs.Dock = DockStyle.Fill;
		Controls.Add(ContentTabs);

		// The speech tab: the names, numbers and addresses the program uses, each with the picture
		// that marks it while it is edited, and the recognizer, voice and rate.
		NoteBox = EditBox(GeneralTab, 10, OnKeyPressEscapeUndo, ShowPrimaryPanel, ValidatePrimaryText, HidePrimaryPanel, out LogoPicture);
		ResponseBox = EditBox(GeneralTab, 40, OnSecondaryKeyPressEscapeUndo, ShowSecondaryPanel, ValidateSecondaryText, ApplySecondaryText, out FooterPicture);
		PhraseBox = EditBox(GeneralTab, 70, OnTertiaryKeyPressEscapeUndo, ShowTertiaryPanel, ValidateTertiaryPattern, CommitTertiaryValue, out HeaderPicture);
		InputTextBox = EditBox(GeneralTab, 100, OnQuaternaryKeyPressEscapeUndo, ShowQuaternaryPanel, ValidateQuaternaryText, ApplyQuaternaryText, out ProgressIcon);
		CommentBox = EditBox(GeneralTab, 130, OnQuinaryKeyPressEscapeUndo, ShowQuinaryPanel, ValidateQuinaryPattern, HideQuinaryPanel, out CloseIcon);
		ActionBox = (ComboBox)Place(GeneralTab, new ComboBox(), 10, 170, 250);
		ActionBox.DropDown += OnFirstBrowseClicked;
		ActionBox.SelectionChangeCommitted += OnFirstComboDropdownClosed;
		TargetBox = (ComboBox)Place(GeneralTab, new ComboBox(), 10, 200, 250);
		TargetBox.DropDown += OnSecondBrowseClicked;
		TargetBox.SelectionChangeCommitted += OnSecondComboDropdownClosed;
		DeviceBox = (ComboBox)Place(GeneralTab, new ComboBox(), 10, 230, 250);
		DeviceBox.DropDown += OnThirdBrowseClicked;
		DeviceBox.SelectionChangeCommitted += OnVoiceComboChanged;
		// The rates -10 to 10 in order, so an index less 10 is the rate.
		LanguageBox = (ComboBox)Place(GeneralTab, new ComboBox(), 270, 230, 60);
		LanguageBox.DropDownStyle = ComboBoxStyle.DropDownList;
		for (int rate = -10; rate <= 10; rate++)
		{
			LanguageBox.Items.Add(rate.ToString());
		}
		LanguageBox.SelectionChangeCommitted += OnVoiceOptionChanged;
		TrainButton = (Button)Place(GeneralTab, new Button(), 340, 230, 90);
		TrainButton.Text = "Test voice";
		TrainButton.Click += OnSpeakRequested;
		StartButton = (Button)Place(GeneralTab, new Button(), 270, 170, 90);
		StartButton.Text = "Train";
		StartButton.Click += HandleAddToQueueClick;
		StopButton = (Button)Place(GeneralTab, new Button(), 370, 170, 60);
		StopButton.Click += OnStopClicked;
		LevelUpDown = (NumericUpDown)Place(GeneralTab, new NumericUpDown(), 10, 270, 60);
		LevelUpDown.ValueChanged += OnNumericChanged;
		RepeatUpDown = (NumericUpDown)Place(GeneralTab, new NumericUpDown(), 80, 270, 60);
		RepeatUpDown.Maximum = 3600;
		RepeatUpDown.ValueChanged += OnSpinnerValueChanged;
		RepeatUpDown.KeyUp += OnSpinnerKeyUp;

		// The profiles tab: local and telephone speech profiles, their training, the name editor,
		// the interruption levels and the contact lists the main window fills.
		ListFilterBox = (ComboBox)Place(AdvancedTab, new ComboBox(), 10, 10, 200);
		AlarmNameBox = (ComboBox)Place(AdvancedTab, new ComboBox(), 10, 40, 200);
		ListFilterBox.DropDownStyle = AlarmNameBox.DropDownStyle = ComboBoxStyle.DropDownList;
		ListFilterBox.SelectionChangeCommitted += OnLocalProfileChosen;
		AlarmNameBox.SelectionChangeCommitted += OnRemoteProfileChosen;
		AddButton(AdvancedTab, "New", 220, 10, HandleStandardModeClick);
		AddButton(AdvancedTab, "Delete", 290, 10, HandlePrimaryNavigation);
		AddButton(AdvancedTab, "New", 220, 40, HandleSecondaryModeClick);
		AddButton(AdvancedTab, "Delete", 290, 40, HandleSecondaryNavigation);
		AddButton(AdvancedTab, "Train", 360, 40, HandleAddToPlaylistClick);
		EditTextBox = (TextBox)Place(AdvancedTab, new TextBox(), 10, 70, 200);
		SaveButton = AddButton(AdvancedTab, "Add", 220, 70, HandleAddNameClick);
		CancelButton = AddButton(AdvancedTab, "Cancel", 290, 70, HandleCancelClick);
		RuleTypeBox = (ComboBox)Place(AdvancedTab, new ComboBox(), 10, 100, 120);
		RuleActiveBox = (ComboBox)Place(AdvancedTab, new ComboBox(), 140, 100, 120);
		// The interruption levels in the order SpeechRecognitionSettings reads them, "any sound" first.
		foreach (string level in new string[] { "ᒪᓗᓢᒼᓘᓞᓗᓍ", "ᒮᓊᓜᓒᓎᓜᓝ", "ᒮᓊᓜᓒᓎᓛ", "ᒶᓎᓍᓒᓞᓖ", "ᒱᓊᓛᓍᓎᓛ", "ᒱᓊᓛᓍᓎᓜᓝ", "ᒼᓞᓙᓎᓛᒱᓊᓛᓍ", "ᒾᓕᓝᓛᓊᒱᓊᓛᓍ" })
		{
			RuleTypeBox.Items.Add(StringDecoder.DecodeText(level));
			RuleActiveBox.Items.Add(StringDecoder.DecodeText(level));
		}
		RuleTypeBox.SelectionChangeCommitted += OnInterruptionChosen;
		RuleActiveBox.SelectionChangeCommitted += OnInterruptionChosen;
		EntryList = (ListBox)Place(AdvancedTab, new ListBox(), 440, 10, 150);
		ProfilesList = (ListBox)Place(AdvancedTab, new ListBox(), 10, 130, 200);
		ItemList2 = (CheckedListBox)Place(AdvancedTab, new CheckedListBox(), 220, 130, 200);
		ModeBox = (ComboBox)Place(AdvancedTab, new ComboBox(), 440, 130, 150);
		ModeBox.SelectedIndexChanged += OnFirstComboSelected;
		// The night hours, 0 to 23, so an index is the hour.
		VoiceBox = (ComboBox)Place(AdvancedTab, new ComboBox(), 440, 160, 150);
		CultureBox = (ComboBox)Place(AdvancedTab, new ComboBox(), 440, 190, 150);
		VoiceBox.DropDownStyle = CultureBox.DropDownStyle = ComboBoxStyle.DropDownList;
		for (int hour = 0; hour < 24; hour++)
		{
			VoiceBox.Items.Add(hour.ToString());
			CultureBox.Items.Add(hour.ToString());
		}
		VoiceBox.SelectedIndexChanged += OnSecondComboSelected;
		CultureBox.SelectedIndexChanged += OnThirdComboSelected;
		VoiceBox.SelectedIndexChanged += OnNightHoursChanged;
		CultureBox.SelectedIndexChanged += OnNightHoursChanged;
		ErrorLabel = (Label)Place(AdvancedTab, new Label(), 10, 300, 400);

		// The options tab: the digit and wildcard phrases, the stored code and the hotkeys.
		CaseCheck = (CheckBox)Place(OptionsTab, new CheckBox(), 10, 10, 20);
		CaseLabel = (Label)Place(OptionsTab, new Label(), 30, 12, 100);
		PreviewText = EditBox(OptionsTab, 10, OnSecondFieldKeyPressEscapeUndo, ShowSecondFieldPanel, null, HideSecondFieldPanel, out PreviewIcon);
		WildcardCheck = (CheckBox)Place(OptionsTab, new CheckBox(), 10, 40, 20);
		WildcardLabel = (Label)Place(OptionsTab, new Label(), 30, 42, 100);
		FilterBox = EditBox(OptionsTab, 40, OnFirstFieldKeyPressEscapeUndo, ShowFirstFieldPanel, null, HideFirstFieldPanel, out PreviewImage);
		EnableCheck = (CheckBox)Place(OptionsTab, new CheckBox(), 10, 70, 20);
		EnableCheck.CheckedChanged += OnToggleCheckedChanged;
		SourceBox = EditBox(OptionsTab, 70, OnToggleKeyPressEscapeUndo, ShowToggleDetailPanel, ValidateToggleDetailText, CommitToggleDetailText, out SourceIcon);

		// The scripts, alarms and presets grids.
		PhraseTable = (ItemsGrid)Place(PhrasesTab, new ItemsGrid(), 0, 0, 700);
		AlarmGrid = (ItemsGrid)Place(RulesTab, new ItemsGrid(), 0, 0, 700);
		PresetTypeBox = (ComboBox)Place(ResultsTab, new ComboBox(), 10, 5, 150);
		PresetTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
		PresetTypeBox.SelectionChangeCommitted += OnPresetTypeChosen;
		ResultTable = (ItemsGrid)Place(ResultsTab, new ItemsGrid(), 0, 35, 700);
		PhraseTable.Height = AlarmGrid.Height = 420;
		ResultTable.Height = 390;

		LinkLabelLinkClickedEventHandler[] helpTopics = { OnLinkLabel01Clicked, OnLinkLabel03Clicked, OnLinkLabel04Clicked, OnLinkLabel05Clicked, OnLinkLabel06Clicked, OnLinkLabel07Clicked, OnLinkLabel08Clicked, OnLinkLabel09Clicked, OnLinkLabel10Clicked, OnLinkLabel11Clicked, OnLinkLabel12Clicked, OnLinkLabel13Clicked, OnLinkLabel14Clicked, OnLinkLabel15Clicked, OnLinkLabel16Clicked, OnWebsiteLinkClicked };
		for (int index = 0; index < helpTopics.Length; index++)
		{
			LinkLabel link = (LinkLabel)Place(AboutTab, new LinkLabel(), 10, 10 + 25 * index, 200);
			link.Text = index + 1 < helpTopics.Length ? "Help " + (index + 1) : "Website";
			link.LinkClicked += helpTopics[index];
		}
		// The microphone set-up opens when asked for.
		AddButton(GeneralTab, "Mic set-up", 440, 230, OnFormShown).Width = 90;
	}

	internal Control Place(Control parent, Control control, int x, int y, int width)
	{
		control.Location = new Point(x, y);
		control.Width = width;
		parent.Controls.Add(control);
		return control;
	}

	internal Button AddButton(Control parent, string text, int x, int y, EventHandler click)
	{
		Button button = (Button)Place(parent, new Button(), x, y, 65);
		button.Text = text;
		button.Click += click;
		return button;
	}

	/// <summary>
	/// A text box with the picture beside it that shows while the box is edited; Escape undoes, a
	/// null validating handler leaves the box unchecked, and the last handler runs once it is left.
	/// </summary>
	internal TextBox EditBox(Control parent, int y, KeyPressEventHandler escape, EventHandler enter, System.ComponentModel.CancelEventHandler validating, EventHandler validated, out PictureBox picture)
	{
		TextBox box = (TextBox)Place(parent, new TextBox(), 140, y, 250);
		picture = (PictureBox)Place(parent, new PictureBox(), 395, y, 16);
		picture.Visible = false;
		box.KeyPress += escape;
		box.Enter += enter;
		if (validating != null)
		{
			box.Validating += validating;
		}
		box.Validated += validated;
		return box;
	}

	internal void ApplyImages()
	{
		foreach (PictureBox picture in new PictureBox[] { LogoPicture, FooterPicture, HeaderPicture, ProgressIcon, CloseIcon, PreviewIcon, PreviewImage, SourceIcon })
		{
			picture.Image = AppResources.ArrowActive;
		}
		StopButton.Image = AppResources.StopActive;
	}

	/// <summary>
	/// Creates the objects behind the grids, the voice list and the phone number lists, and fills
	/// the preset types. The grids are bound when the data loads (StartMonitoring, BindGrid).
	/// </summary>
	internal void BuildGrids()
	{
		AlarmSchedulerInstance = new AlarmScheduler();
		VoiceRegistryStoreInstance = new VoiceRegistryStore();
		ReminderParserInstance = new ReminderParser();
		foreach (string table in new string[] { "podcast", "playlist", "radio", "rssfeed", "webpage", "document", "traffic", "weather", "stocks" })
		{
			PresetTypeBox.Items.Add(table);
		}
		PresetTypeBox.SelectedIndex = 0;
	}

	/// <summary>
	/// Creates the two hotkeys with their stored keys: by default Ctrl+Alt+M for the first and
	/// Ctrl+Alt+L for the second.
	/// </summary>
	internal void InitializeHotkeys()
	{
		PrimaryHotkey = new HotkeyControl(MainForm, StringDecoder.DecodeText("ᒶᓞᓝᓎᒾᓗᒶᓞᓝᓎᒱᓘᓝᒴᓎᓢ"));
		HotkeyControlInstance = new HotkeyControl(MainForm, StringDecoder.DecodeText("ᒲᓗᓝᓎᓛᓛᓞᓙᓝᒱᓘᓝᒴᓎᓢ"));
		PrimaryHotkey.LoadFromRegistry((int)(Keys.Control | Keys.Alt | Keys.M), PrimaryHotkey.RegistryName);
		HotkeyControlInstance.LoadFromRegistry((int)(Keys.Control | Keys.Alt | Keys.L), HotkeyControlInstance.RegistryName);
		Place(OptionsTab, PrimaryHotkey, 10, 150, 100);
		Place(OptionsTab, HotkeyControlInstance, 120, 150, 100);
		PrimaryHotkey.RegisterHotkey();
		HotkeyControlInstance.RegisterHotkey();
	}

	/// <summary>
	/// Paints a tab header like the main window's tabs: the selected one bold.
	/// </summary>
	internal void DrawTabItem(object sender, DrawItemEventArgs e)
	{
		TabControl tabs = (TabControl)sender;
		Font font = e.Index == tabs.SelectedIndex ? new Font(e.Font, FontStyle.Bold) : e.Font;
		e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
		TextRenderer.DrawText(e.Graphics, tabs.TabPages[e.Index].Text, font, e.Bounds, Color.DarkBlue);
	}

	/// <summary>
	/// Shows the profile name editor while a new profile is named, and hides it again.
	/// </summary>
	internal void SetEditMode(bool editing)
	{
		EditTextBox.Text = "";
		EditTextBox.Visible = SaveButton.Visible = CancelButton.Visible = editing;
		if (editing)
		{
			EditTextBox.Focus();
		}
	}

	/// <summary>
	/// The mail settings handed to the Outlook reader once it is connected: "" when its mail folder
	/// can be read, else the reason.
	/// </summary>
	internal string CheckMailFolder()
	{
		OutlookSession reader = MainForm.OutlookSessionInstance;
		ComboBox noBox = null;
		bool[] noFields = null;
		Microsoft.Office.Interop.Outlook.NameSpace session = reader.Session;
		return reader.InitialEmailInitialize(reader.MailFolder, ref noBox, ref noFields, ref noBox, ref noBox, ref noBox, ref noBox, ref session);
	}

	internal void RefreshSpeechProfiles()
	{
		ArrayList names = MainForm.Loader.LoadProfiles(ref EntryList, ref ListFilterBox, true);
		MainForm.Loader.GetActiveSpeechProfileFromRegistry(ref ListFilterBox, names);
		names = MainForm.RegistrySpeechSettingsInstance.LoadProfiles(ref EntryList, ref AlarmNameBox, true);
		MainForm.RegistrySpeechSettingsInstance.GetActiveSpeechProfileFromRegistry(ref AlarmNameBox, names);
	}

	/// <summary>
	/// A profile just made is trained at once when one of the two new-profile buttons asked for it.
	/// </summary>
	internal void AddProfile(string profileName, SpeechRecognitionSettings.SearchMode mode, bool train)
	{
		Logger.Log("New speech profile " + profileName + " (" + mode + ")");
		if (train)
		{
			if (mode == SpeechRecognitionSettings.SearchMode.Local)
				HandleAddToQueueClick(this, EventArgs.Empty);
			else
				HandleAddToPlaylistClick(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Keeps the cell phone number just entered and saves the settings.
	/// </summary>
	internal void AddItem(string number, bool announce)
	{
		MainForm.SaveSettingsToRegistry();
		if (announce)
		{
			MainForm.PrimaryVoice.Speak(number, MainForm.SpeakFlagsAlternate);
		}
	}

	internal void OnLocalProfileChosen(object sender, EventArgs e)
	{
		MainForm.Loader.SelectProfileByName(ListFilterBox.Text, ref ListFilterBox, true);
	}

	internal void OnRemoteProfileChosen(object sender, EventArgs e)
	{
		MainForm.RegistrySpeechSettingsInstance.SelectProfileByName(AlarmNameBox.Text, ref AlarmNameBox, true);
	}

	internal void OnInterruptionChosen(object sender, EventArgs e)
	{
		if (sender == RuleTypeBox)
			MainForm.Loader.SetInteruptionToRegistry(RuleTypeBox.Text);
		else
			MainForm.RegistrySpeechSettingsInstance.SetInteruptionToRegistry(RuleActiveBox.Text);
	}

	internal void OnNightHoursChanged(object sender, EventArgs e)
	{
		if (IsLoaded)
		{
			AppResources.WriteSetting(StringDecoder.DecodeText(OptionsKey), "NightBegin", NightBeginTime);
			AppResources.WriteSetting(StringDecoder.DecodeText(OptionsKey), "NightEnd", NightEndTime);
		}
	}

	internal void OnStopClicked(object sender, EventArgs e)
	{
		MainForm.HandleStopRequest(true);
	}

	internal void OnPresetTypeChosen(object sender, EventArgs e)
	{
		AppResources.WriteSetting(StringDecoder.DecodeText(OptionsKey), "PresetType", PresetTypeBox.Text);
		BindGrid();
	}

	/// <summary>
	/// Fills the panel from the settings the main window keeps (SaveSettingsToRegistry writes them),
	/// the voice lists, the profiles and the night hours. The change handlers of the check boxes are
	/// attached after the first load, so restoring a value does not apply it again.
	/// </summary>
	internal void LoadSettings()
	{
		string key = StringDecoder.DecodeText(OptionsKey);
		NoteBox.Text = MainForm.DisplayName;
		ResponseBox.Text = FormMainBRALERIX.UserName;
		PhraseBox.Text = MainForm.GreetingPrefix;
		InputTextBox.Text = MainForm.CurrentStatus;
		CommentBox.Text = MainForm.PhoneNumberText;
		PreviewText.Text = MainForm.DialedDigits;
		FilterBox.Text = MainForm.PendingCommand;
		CaseCheck.Checked = PreviewText.Enabled = CaseLabel.Enabled = MainForm.IsCallActive;
		WildcardCheck.Checked = FilterBox.Enabled = WildcardLabel.Enabled = MainForm.IsLineInFocus;
		// The lines are in place before the timeout box, whose change saves them with the rest.
		string[] lines = AppResources.ReadSetting(key, StringDecoder.DecodeText("ᒹᓎᓛᓜᓘᓗᓊᓕᓒᓣᓎᓍᒬᓕᓘᓜᓒᓗᓐ"), 1) as string[];
		FilteredLines = lines ?? FilteredLines ?? new string[0];
		TimeoutSeconds = Convert.ToDecimal(AppResources.ReadSetting(key, StringDecoder.DecodeText("ᒷᓘᒻᓎᓜᓙᓘᓗᓜᓎᒽᓒᓖᓎᒸᓞᓝ"), 60));
		RepeatUpDown.Value = Math.Min(TimeoutSeconds, RepeatUpDown.Maximum);
		VoiceBox.SelectedIndex = Convert.ToInt32(AppResources.ReadSetting(key, "NightBegin", NightBeginTime));
		CultureBox.SelectedIndex = Convert.ToInt32(AppResources.ReadSetting(key, "NightEnd", NightEndTime));
		OnFirstBrowseClicked(this, EventArgs.Empty);
		OnSecondBrowseClicked(this, EventArgs.Empty);
		VoiceRegistryStoreInstance.LoadVoiceList(ref DeviceBox);
		VoiceRegistryStoreInstance.RestoreSelections(ref DeviceBox, ref LanguageBox);
		MainForm.Loader.GetInterruptionFromRegistry(ref RuleTypeBox);
		MainForm.RegistrySpeechSettingsInstance.GetInterruptionFromRegistry(ref RuleActiveBox);
		if (!IsLoaded)
		{
			CaseCheck.CheckedChanged += OnFirstCheckChanged;
			WildcardCheck.CheckedChanged += OnSecondCheckChanged;
			IsLoaded = true;
		}
	}

	/// <summary>
	/// Loads the scripts and alarms into their grids and starts the alarm check.
	/// </summary>
	internal void StartMonitoring()
	{
		string error = AlarmSchedulerInstance.RefreshAlarms(ref ItemList, ref PhraseTable, ref AlarmGrid, true, StringDecoder.DecodeText(""));
		if (error != StringDecoder.DecodeText(""))
		{
			Logger.Log(error);
		}
	}

	/// <summary>
	/// The telephone profile only counts where a phone line exists: Skype in display-only mode, the
	/// SIP phone otherwise.
	/// </summary>
	internal void ConfigureTabs()
	{
		AlarmNameBox.Enabled = FormMainBRALERIX.DisplayOnly ? MainForm.SkypeControllerInstance != null : MainForm.SipPhone != null;
		ContentTabs.SelectedTab = GeneralTab;
	}

	/// <summary>
	/// True when the caller's name is one of the contacts the main window listed.
	/// </summary>
	internal bool IsKnownCaller(string callerName)
	{
		foreach (object item in ItemList2.Items)
		{
			if (string.Compare(item.ToString().Trim(), callerName.Trim(), true) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the presets of the chosen type in the presets grid.
	/// </summary>
	internal void BindGrid()
	{
		DataView[] views = { PodcastView, PlaylistView, RadioView, RssFeedView, WebPageView, DocumentView, TrafficView, WeatherView, StocksView };
		ResultTable.DataSource = PresetTypeBox.SelectedIndex < 0 ? null : views[PresetTypeBox.SelectedIndex];
	}

	internal void SelectTypeByName(string typeName)
	{
		int index = PresetTypeBox.FindStringExact(typeName);
		if (index >= 0)
		{
			PresetTypeBox.SelectedIndex = index;
			BindGrid();
		}
	}

	internal void LoadTypeSelection()
	{
		SelectTypeByName((string)AppResources.ReadSetting(StringDecoder.DecodeText(OptionsKey), "PresetType", 0));
	}

	/// <summary>
	/// Marks whether presets are being edited, and whether the presets grid only shows them.
	/// </summary>
	internal void SetEditState(bool editing, bool readOnly)
	{
		IsEditing = editing;
		ResultTable.ReadOnly = readOnly;
	}
}
