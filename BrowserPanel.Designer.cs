using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using BRALERIX;

/// <summary>
/// The designer part of the presets panel: one list and one read button for each kind of preset,
/// in the order of the Presets tables (podcast, playlist, radio, RSS feed, web page, document,
/// traffic, weather, stocks), and the helpers the reading code calls.
/// </summary>
partial class BrowserPanel : UserControl
{
	internal FormMainBRALERIX MainForm;
	internal ComboBox PlaylistComboBox;
	internal ComboBox ModeCombo;
	internal ComboBox PodcastComboBox;
	internal ComboBox LanguageCombo;
	internal ComboBox SizeCombo;
	internal ComboBox DocumentComboBox;
	internal ComboBox FontCombo;
	internal ComboBox ChannelComboBox;
	internal ComboBox FilterCombo;
	internal ComboBox[] PresetCombos;

	/// <summary>
	/// The kind of preset the main window shows before it reads presets aloud: that list is filled
	/// again from the presets (a kind outside 0 to 8 fills all nine).
	/// </summary>
	internal int ViewIndex
	{
		get { return viewIndex; }
		set { viewIndex = value; ShowItem(value); }
	}

	internal int viewIndex;
	internal Button[] ControlButtons;
	/// <summary>The kind of preset the last read button stood for; -1 for none.</summary>
	internal int SourceKind = -1;
	/// <summary>The address the last preset read from, or the file its text was put in.</summary>
	internal object CurrentUrl = "";
	/// <summary>CurrentUrl of the read before this one.</summary>
	internal object LastResult = "";
	internal string CurrentVolume = "";
	/// <summary>Where the preset's window goes on the screen (its navxy).</summary>
	internal Point ViewLocation;
	internal static readonly string[] KindNames = { "Podcasts", "Playlists", "Radio", "RSS feeds", "Web pages", "Documents", "Traffic", "Weather", "Stocks" };

	internal BrowserPanel(FormMainBRALERIX parent)
	{
		MainForm = parent;
		InitializeComponent();
	}

	internal void InitializeComponent()
	{
		// The read buttons carry the names GetSourceComboText looks up.
		string[] buttonNames = { "ᓋᓞᓝᓝᓘᓗᒹᓕᓊᓢᒹᓘᓍᓌᓊᓜᓝ", "ᓋᓞᓝᓝᓘᓗᒹᓕᓊᓢᒵᓒᓜᓝ", "ᓋᓞᓝᓝᓘᓗᒹᓕᓊᓢᒻᓊᓍᓒᓘ", "ᓋᓞᓝᓝᓘᓗᒻᓎᓊᓍᒻᒼᒼ", "ᓋᓞᓝᓝᓘᓗᒻᓎᓊᓍᓀᓎᓋ", "ᓋᓞᓝᓝᓘᓗᒻᓎᓊᓍᒭᓘᓌ", "ᓋᓞᓝᓝᓘᓗᒰᓎᓝᒽᓛᓊᓏᓏᓒᓌ", "ᓋᓞᓝᓝᓘᓗᒰᓎᓝᓀᓎᓊᓝᓑᓎᓛ", "ᓋᓞᓝᓝᓘᓗᒰᓎᓝᒼᓝᓘᓌᓔᒺᓞᓘᓝᓎ" };
		PresetCombos = new ComboBox[buttonNames.Length];
		ControlButtons = new Button[buttonNames.Length];
		for (int kind = 0; kind < buttonNames.Length; kind++)
		{
			Label label = new Label();
			label.Text = KindNames[kind];
			label.Location = new Point(10, 12 + 40 * kind);
			PresetCombos[kind] = new ComboBox();
			PresetCombos[kind].DropDownStyle = ComboBoxStyle.DropDownList;
			PresetCombos[kind].Location = new Point(110, 10 + 40 * kind);
			PresetCombos[kind].Width = 300;
			PresetCombos[kind].SelectionChangeCommitted += OnPresetChosen;
			ControlButtons[kind] = new Button();
			ControlButtons[kind].Name = StringDecoder.DecodeText(buttonNames[kind]);
			ControlButtons[kind].Text = "Read";
			ControlButtons[kind].Location = new Point(420, 8 + 40 * kind);
			ControlButtons[kind].Click += OnReadClicked;
			Controls.AddRange(new Control[] { label, PresetCombos[kind], ControlButtons[kind] });
		}
		PlaylistComboBox = PresetCombos[0];
		ModeCombo = PresetCombos[1];
		PodcastComboBox = PresetCombos[2];
		LanguageCombo = PresetCombos[3];
		SizeCombo = PresetCombos[4];
		DocumentComboBox = PresetCombos[5];
		FontCombo = PresetCombos[6];
		ChannelComboBox = PresetCombos[7];
		FilterCombo = PresetCombos[8];
	}

	/// <summary>
	/// Whether a kind of preset has an editor; its list then starts with the entry that opens it.
	/// Podcasts and playlists have none.
	/// </summary>
	internal bool HasEditor(int kind)
	{
		return kind >= 2;
	}

	/// <summary>
	/// Fills the list of one kind of preset from Presets; a kind outside 0 to 8 fills all nine.
	/// The first preset is selected.
	/// </summary>
	internal void ShowItem(int kind)
	{
		if (kind < 0 || kind >= PresetCombos.Length)
		{
			for (int each = 0; each < PresetCombos.Length; each++)
			{
				ShowItem(each);
			}
			return;
		}
		ComboBox combo = PresetCombos[kind];
		combo.Items.Clear();
		if (HasEditor(kind))
		{
			combo.Items.Add("-> Add or change " + KindNames[kind]);
		}
		foreach (DataRow row in MainForm.Presets.Tables[kind].Rows)
		{
			if (row.RowState != DataRowState.Deleted && !row.IsNull("name"))
			{
				combo.Items.Add(row["name"]);
			}
		}
		int first = HasEditor(kind) ? 1 : 0;
		combo.SelectedIndex = combo.Items.Count > first ? first : combo.Items.Count - 1;
	}

	/// <summary>
	/// A read button can be used only while its list shows a preset.
	/// </summary>
	internal void ApplyItems()
	{
		for (int kind = 0; kind < PresetCombos.Length; kind++)
		{
			ControlButtons[kind].Enabled = PresetCombos[kind].SelectedIndex >= (HasEditor(kind) ? 1 : 0);
		}
	}

	/// <summary>
	/// Loads the presets file through the main window, which fills every list from it, and gives
	/// the folder the presets are kept in.
	/// </summary>
	internal string LoadPresetLists()
	{
		MainForm.ConfigureDefaultCommands(true);
		return FormMainBRALERIX.SharedStringB;
	}

	/// <summary>
	/// The entry that opens a list's editor runs it; the lists and the grammar then follow the
	/// edited presets.
	/// </summary>
	internal void OnPresetChosen(object sender, EventArgs e)
	{
		int kind = Array.IndexOf(PresetCombos, sender);
		if (HasEditor(kind) && PresetCombos[kind].SelectedIndex == 0)
		{
			switch (kind)
			{
				case 2: EditPodcast(); break;
				case 3: AddRssFeed(); break;
				case 4: ShowViewer(); return;
				case 5: AddDocument(); return;
				case 6: EditItem(); break;
				case 7: EditChannel(); break;
				case 8: EditPlaylist(); break;
			}
			RefreshMainForm(sender, e);
		}
		ApplyItems();
	}

	/// <summary>
	/// Reads the preset of one kind by its name, as a read button or a spoken command asks; gives
	/// the text to say. Podcasts, playlists and radio leave what to play in CurrentUrl.
	/// </summary>
	internal string ReadPreset(int kind, ref string name)
	{
		LastResult = CurrentUrl;
		int count = 0;
		switch (kind)
		{
			case 0: return LoadPodcastEpisodes(ref name, ref count);
			case 1: return SelectPlaylist(ref name);
			case 2: return SelectRadio(ref name);
			case 3: return SelectRssFeed(ref name);
			case 4: return LoadDocument(ref name);
			case 5: return SelectWebPage(ref name);
			case 6: return LookupTraffic(ref name);
			case 7: return FetchWeather(ref name);
			case 8: return LookupStockQuote(ref name);
		}
		return StringDecoder.DecodeText("");
	}

	internal void OnReadClicked(object sender, EventArgs e)
	{
		string name = GetSourceComboText(sender);
		string text = ReadPreset(SourceKind, ref name);
		if (SourceKind <= 2 && CurrentUrl.ToString() != "")
		{
			try
			{
				Process.Start(CurrentUrl.ToString());
			}
			catch (Exception ex)
			{
				Logger.Log("Play " + name + " Exception: " + ex.Message);
			}
		}
		MainForm.SayMessage(text, false);
	}

	/// <summary>
	/// navxy is "x,y", the place of the preset's window.
	/// </summary>
	internal void ParseSizeFields(string navxy)
	{
		string[] parts = navxy.Split(',');
		ViewLocation = new Point(int.Parse(parts[0]), int.Parse(parts[1]));
	}

	/// <summary>
	/// Writes the links as a playlist file the media player opens.
	/// </summary>
	internal void SavePlaylist(ArrayList links, string path)
	{
		StringBuilder playlist = new StringBuilder("<?wpl version=\"1.0\"?>\r\n<smil>\r\n<body>\r\n<seq>\r\n");
		foreach (string link in links)
		{
			playlist.Append("<media src=\"" + System.Security.SecurityElement.Escape(link) + "\"/>\r\n");
		}
		playlist.Append("</seq>\r\n</body>\r\n</smil>\r\n");
		File.WriteAllText(path, playlist.ToString());
	}

	/// <summary>
	/// Reads an RSS feed: the title and text of each item, as text to say and as a page kept in the
	/// export folder.
	/// </summary>
	internal string BuildReportText(string url)
	{
		XmlDocument feed = new XmlDocument();
		feed.Load(url);
		StringBuilder text = new StringBuilder();
		StringBuilder page = new StringBuilder("<html><body>");
		foreach (XmlNode item in feed.SelectNodes("//item"))
		{
			string title = item["title"] == null ? "" : item["title"].InnerText;
			string description = item["description"] == null ? "" : Regex.Replace(item["description"].InnerText, "<[^>]*>", "");
			text.Append(title + ". " + description + " ");
			page.Append("<h3>" + System.Security.SecurityElement.Escape(title) + "</h3><p>" + System.Security.SecurityElement.Escape(description) + "</p>");
		}
		File.WriteAllText(FormMainBRALERIX.ExportFolder + StringDecoder.DecodeText("ᓛᓜᓜᒗᓑᓝᓖᓕ"), page.Append("</body></html>").ToString());
		return text.ToString().Trim();
	}

	/// <summary>
	/// Breaks text into lines of at most width characters, at spaces where it can.
	/// </summary>
	internal string[] SplitIntoLines(string text, int width)
	{
		ArrayList lines = new ArrayList();
		foreach (string paragraph in text.Replace("\r", "").Split('\n'))
		{
			string rest = paragraph;
			while (rest.Length > width)
			{
				int cut = rest.LastIndexOf(' ', width);
				if (cut <= 0)
				{
					cut = width;
				}
				lines.Add(rest.Substring(0, cut));
				rest = rest.Substring(cut).TrimStart();
			}
			lines.Add(rest);
		}
		return (string[])lines.ToArray(typeof(string));
	}

	/// <summary>
	/// The quote of a stock from its page (CurrentUrl): the first number after its symbol.
	/// An empty text when the page shows none.
	/// </summary>
	internal string FetchReport(string symbol, string name)
	{
		string page = DownloadPageText((string)CurrentUrl);
		Match quote = Regex.Match(page, Regex.Escape(symbol) + "\\D{0,80}?(\\d+(\\.\\d+)?)", RegexOptions.IgnoreCase);
		return quote.Success ? name + " is at " + quote.Groups[1].Value + "." : "";
	}

	internal void ReloadPresets(object sender, EventArgs e)
	{
		this.MainForm.Presets.Clear();
		this.MainForm.Presets.ReadXml(BRALERIX.FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
		RefreshMainForm(sender, e);
	}
}
