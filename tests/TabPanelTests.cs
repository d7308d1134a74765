using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BRALERIX.Tests
{
	/// <summary>
	/// The main window's tab panels as it creates them: the presets read aloud, the speech and call
	/// settings, the contact options, the options panel and the hotkeys. The presets file and the
	/// files the panels write go to a folder of the test's own.
	/// </summary>
	public class TabPanelTests : IDisposable
	{
		static readonly string OptionsKey = StringDecoder.DecodeText(DataViewHost.OptionsKey);
		// The settings the panels keep, put back as they were when a test ends.
		readonly Dictionary<string, Dictionary<string, object>> settings = new string[] { OptionsKey, StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒸᓞᓝᓕᓘᓘᓔ") }
			.ToDictionary(key => key, key => { using (RegistryKey open = Registry.CurrentUser.CreateSubKey(key)) return open.GetValueNames().ToDictionary(name => name, name => open.GetValue(name)); });
		readonly string folder = Path.Combine(Path.GetTempPath(), "TabPanelTests" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		readonly string dataFolder = FormMainBRALERIX.SharedStringB;
		readonly TextWriter console = Console.Out;
		readonly StringWriter spoken = new StringWriter();
		FormMainBRALERIX form;
		HttpListener listener;

		public TabPanelTests()
		{
			Directory.CreateDirectory(folder);
			FormMainBRALERIX.SharedStringB = FormMainBRALERIX.ExportFolder = folder;
			// The voices speak to standard output; what they say is kept here.
			Console.SetOut(spoken);
		}

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
			// Message boxes of the tests that follow are theirs to answer.
			MainWindowHarness.dismisser?.Stop();
			if (listener != null)
				listener.Close();
			Console.SetOut(console);
			foreach (KeyValuePair<string, Dictionary<string, object>> key in settings)
				using (RegistryKey open = Registry.CurrentUser.CreateSubKey(key.Key))
				{
					foreach (string name in open.GetValueNames().Where(name => !key.Value.ContainsKey(name)))
						open.DeleteValue(name);
					foreach (KeyValuePair<string, object> value in key.Value)
						open.SetValue(value.Key, value.Value);
				}
			FormMainBRALERIX.SharedStringB = FormMainBRALERIX.ExportFolder = dataFolder;
			Directory.Delete(folder, true);
		}

		FormMainBRALERIX Restart()
		{
			if (form != null)
				form.Dispose();
			MainWindowHarness.dismisser?.Start();
			return form = MainWindowHarness.Start();
		}

		/// <summary>Clicks a button as a user does: its tabs are brought to the front first.</summary>
		static void Click(Button button)
		{
			for (Control control = button; control.Parent != null; control = control.Parent)
				if (control is TabPage)
					((TabControl)control.Parent).SelectedTab = (TabPage)control;
			button.PerformClick();
			Application.DoEvents();
		}

		static Button ButtonOf(Control parent, string text)
		{
			return parent.Controls.OfType<Button>().First(b => b.Text == text);
		}

		/// <summary>Serves the pages named by path on 127.0.0.1 until the test ends; gives the address.</summary>
		string Serve(Dictionary<string, string> pages)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			Thread server = new Thread(delegate ()
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = listener.GetContext();
					}
					catch (HttpListenerException)
					{
						return;
					}
					string page;
					context.Response.StatusCode = pages.TryGetValue(context.Request.Url.AbsolutePath, out page) ? 200 : 404;
					byte[] body = Encoding.UTF8.GetBytes(page ?? "");
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			});
			server.IsBackground = true;
			server.Start();
			return url;
		}

		/// <summary>What the voices said holds the text (a failure doesn't show what they said).</summary>
		void Said(string text, [CallerLineNumber] int line = 0)
		{
			Assert.True(spoken.ToString().Contains(text), "not said, line " + line);
		}

		static string Rss(params string[] titles)
		{
			return "<rss><channel>" + string.Concat(titles.Select(t => "<item><title>" + t + "</title><description>&lt;i&gt;Wire&lt;/i&gt; " + t + "</description></item>")) + "</channel></rss>";
		}

		[Fact]
		public void PresetsLoadIntoTheirListsAndAreReadAloud()
		{
			string site = Serve(new Dictionary<string, string>
			{
				{ "/feed", Rss("Quokka sighted downtown", "Wombat wins chess cup") },
				{ "/empty", Rss() },
				{ "/quote", "<html><body><p>WMBT 42.75 +0.5%</p></body></html>" },
			});
			string document = folder + "marmot.txt";
			File.WriteAllText(document, "Marmot minutes. " + string.Concat(Enumerable.Repeat("The burrow committee met again today. ", 6)));
			string origin = StringDecoder.DecodeText("ᒙᒕᒙ");
			BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
			presets.rssfeed.Rows.Add("Quokka Bulletin", site + "feed", origin);
			presets.rssfeed.Rows.Add("Quokka Silence", site + "empty", origin);
			presets.document.Rows.Add("Marmot Minutes", document, origin);
			presets.stocks.Rows.Add("Wombat Holdings", "WMBT", site + "quote", origin);
			presets.stocks.Rows.Add("Numbat Limited", "NMBT", site + "quote", origin);
			presets.WriteXml(folder + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));

			BrowserPanel panel = Restart().BrowserPanelInstance;
			// Each list holds its presets after the entry that opens its editor, the first selected.
			Assert.Equal(new object[] { "Quokka Bulletin", "Quokka Silence" }, panel.LanguageCombo.Items.Cast<object>().Skip(1));
			Assert.Equal(1, panel.LanguageCombo.SelectedIndex);
			Assert.True(panel.ControlButtons[3].Enabled);
			Assert.False(panel.ControlButtons[0].Enabled);

			// The names are words of the voice grammar: reading a feed by its name is its rule.
			int heard = 0;
			form.PrimaryRecoContext.Recognition += (stream, position, type, result) => heard = result.PhraseInfo.Rule.Id;
			form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒻᓎᓊᓍ") + " " + form.NormalizeText("Quokka Silence"));
			Assert.Equal(5740, heard);

			// An RSS feed: each item is said, and kept as a page in the export folder.
			Click(panel.ControlButtons[3]);
			Said("Quokka sighted downtown. Wire Quokka sighted downtown Wombat wins chess cup.");
			Assert.Equal(folder + StringDecoder.DecodeText("ᓛᓜᓜᒗᓑᓝᓖᓕ"), panel.CurrentUrl);
			Assert.Contains("<h3>Wombat wins chess cup</h3>", File.ReadAllText((string)panel.CurrentUrl));
			// A feed with nothing to read is apologised for.
			panel.LanguageCombo.SelectedIndex = 2;
			Click(panel.ControlButtons[3]);
			Said(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓛᓎᓊᓍᒉᓝᓑᓊᓝᒉᒫᓕᓘᓐᒕᒉᓘᓛᒉᒻᒼᒼᒉᒯᓎᓎᓍᒗ"));
			Assert.Equal(site + "empty", panel.CurrentUrl);

			// A text document is said, and kept in the export folder in lines of at most 83.
			Click(panel.ControlButtons[5]);
			Said("Marmot minutes. The burrow committee met");
			Assert.Equal(folder + StringDecoder.DecodeText("ᓝᓎᓖᓙᒗᓝᓡᓝ"), panel.CurrentUrl);
			string[] lines = File.ReadAllLines((string)panel.CurrentUrl);
			Assert.True(lines.Length > 2 && lines.All(line => line.Length <= 83));

			// A stock is quoted from its page; one the page doesn't show is apologised for.
			Click(panel.ControlButtons[8]);
			Said("Wombat Holdings is at 42.75.");
			panel.FilterCombo.SelectedIndex = 2;
			Click(panel.ControlButtons[8]);
			Said(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᓜᓝᓘᓌᓔᒉᓚᓞᓘᓝᓎᒗ"));
		}

		[Fact]
		public void TheSpeechTabsSettingsComeBackAtTheNextStart()
		{
			DataViewHost panel = Restart().DataViewHostInstance;
			panel.FilteredLines = new string[] { "farewell quokka", "so long wombat" };
			panel.NoteBox.Text = "Quokka Relay";
			// Leaving the name box keeps the name; a new timeout is kept at once.
			panel.HidePrimaryPanel(panel.NoteBox, EventArgs.Empty);
			panel.RepeatUpDown.Value = 45;
			panel.VoiceBox.SelectedIndex = 23;
			panel.CultureBox.SelectedIndex = 6;
			Assert.Equal(23, panel.NightBeginTime);

			panel = Restart().DataViewHostInstance;
			Assert.Equal("Quokka Relay", panel.NoteBox.Text);
			Assert.Equal(45m, panel.RepeatUpDown.Value);
			Assert.Equal(45m, panel.TimeoutSeconds);
			Assert.Equal(new string[] { "farewell quokka", "so long wombat" }, panel.FilteredLines);
			Assert.Equal(23, panel.NightBeginTime);
			Assert.Equal(6, panel.NightEndTime);
			int hour = DateTime.Now.Hour;
			Assert.Equal(hour >= 23 || hour < 6, form.IsWithinOperatingHours());
		}

		[Fact]
		public void TheGridsShowTheScriptsTheAlarmsAndThePresetsOfTheChosenKind()
		{
			Scripts scripts = new Scripts();
			scripts.userScripts.Rows.Add("quokka report", "all quiet in the burrow", null);
			scripts.userScripts.Rows.Add("wombat report", " ", null);
			scripts.WriteXml(folder + StringDecoder.DecodeText("ᒼᓌᓛᓒᓙᓝᓜᒗᓡᓖᓕ"));
			BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
			presets.stocks.Rows.Add("Wombat Holdings", "WMBT", "http://127.0.0.1:9/", StringDecoder.DecodeText("ᒙᒕᒙ"));
			presets.WriteXml(folder + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));

			DataViewHost panel = Restart().DataViewHostInstance;
			// A script without an answer is dropped; the commands of the others are listed.
			Assert.Same(panel.AlarmSchedulerInstance.scripts.userScripts, panel.PhraseTable.DataSource);
			Assert.Same(panel.AlarmSchedulerInstance.scripts.dailyAlarms, panel.AlarmGrid.DataSource);
			Assert.Equal(new object[] { "quokka report" }, panel.ItemList.ToArray());

			// The presets grid shows the kind chosen, and the choice is kept.
			panel.PresetTypeBox.SelectedIndex = 8;
			panel.OnPresetTypeChosen(panel.PresetTypeBox, EventArgs.Empty);
			Assert.Same(form.Presets.stocks, ((System.Data.DataView)panel.ResultTable.DataSource).Table);
			Assert.Equal(1, ((System.Data.DataView)panel.ResultTable.DataSource).Count);
			panel.SelectTypeByName((string)panel.PresetTypeBox.Items[0]);
			panel.LoadTypeSelection();
			Assert.Equal(8, panel.PresetTypeBox.SelectedIndex);
		}

		[Fact]
		public void SpeechProfilesAreMadeAndDeletedFromTheProfilesTab()
		{
			string first = "Quokka Voice " + Guid.NewGuid().ToString("N");
			string second = "Wombat Voice " + Guid.NewGuid().ToString("N");
			DataViewHost panel = Restart().DataViewHostInstance;
			foreach (string name in new string[] { first, second })
			{
				Click(ButtonOf(panel.AdvancedTab, "New"));
				Assert.True(panel.EditTextBox.Visible);
				panel.EditTextBox.Text = name;
				Click(panel.SaveButton);
				Assert.False(panel.EditTextBox.Visible);
			}
			Assert.Contains(first, panel.ListFilterBox.Items.Cast<string>());
			Assert.Equal(second, panel.ListFilterBox.Text);

			// Deleting the chosen profile asks first; another one is chosen in its place.
			MainWindowHarness.dismisser.Stop();
			System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
			answer.Tick += (sender, e) =>
			{
				foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
					if (open.GetType().FullName.Contains("MessageBox"))
						open.DialogResult = DialogResult.Yes;
			};
			answer.Start();
			try
			{
				Click(ButtonOf(panel.AdvancedTab, "Delete"));
			}
			finally
			{
				answer.Dispose();
				MainWindowHarness.dismisser.Start();
			}
			Assert.DoesNotContain(second, panel.ListFilterBox.Items.Cast<string>());
			Assert.Contains(first, panel.ListFilterBox.Items.Cast<string>());
			Assert.NotEqual("", panel.ListFilterBox.Text);
			using (RegistryKey tokens = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ"), true))
				foreach (string id in tokens.GetSubKeyNames())
					using (RegistryKey token = tokens.OpenSubKey(id))
						if (Convert.ToString(token.GetValue("")) == first)
							tokens.DeleteSubKeyTree(id);
		}

		[Fact]
		public void TheStoredCodeLetsACallerGiveCommands()
		{
			DataViewHost panel = Restart().DataViewHostInstance;
			form.AutoReadAloud = true;
			panel.EnableCheck.Checked = true;
			Assert.True(form.IsVoiceTagSaved);
			// A code that is not all digits is refused where it is typed.
			panel.SourceBox.Text = "24a8";
			CancelEventArgs check = new CancelEventArgs();
			panel.ValidateToggleDetailText(panel.SourceBox, check);
			Assert.True(check.Cancel);
			Assert.NotEqual("", panel.Errors.GetError(panel.SourceIcon));
			panel.SourceBox.Text = "2468";
			check = new CancelEventArgs();
			panel.ValidateToggleDetailText(panel.SourceBox, check);
			Assert.False(check.Cancel);
			panel.CommitToggleDetailText(panel.SourceBox, EventArgs.Empty);

			// The code keyed on the phone, ended by key 11, lets the caller give commands; another doesn't.
			foreach (int key in new int[] { 1, 3, 11 })
				form.HandleKeyInput(key);
			Assert.False(form.CommandActive);
			foreach (int key in new int[] { 2, 4, 6, 8, 11 })
				form.HandleKeyInput(key);
			Assert.True(form.CommandActive);
		}

		[Fact]
		public void TheContactOptionsAreKeptAndABadTimeIsRefused()
		{
			FormMainBRALERIX main = Restart();
			main.DataViewHostInstance.ItemList2.Items.AddRange(new object[] { "Quokka Jones", "Wombat Smith" });
			CalendarPanel panel = main.CalendarPanelInstance;
			main.LoadOutlookPanelSettings();
			Assert.Equal(new object[] { "Quokka Jones", "Wombat Smith" }, panel.FieldCombo6.Items.Cast<object>());
			panel.FieldCombo6.SelectedIndex = 1;
			panel.DayCombo.SelectedIndex = 1;
			panel.CodeBox.SelectedIndex = 30;
			string time = panel.CodeBox.Text;

			// A time typed that is not one is refused and the kept one stays.
			panel.CodeBox.Text = "quarter past quokka";
			CancelEventArgs check = new CancelEventArgs();
			panel.ValidateCodeText(panel.CodeBox, check);
			Assert.True(check.Cancel);

			main.LoadOutlookPanelSettings();
			Assert.Equal("Wombat Smith", panel.FieldCombo6.Text);
			Assert.Equal("Wombat Smith", panel.DayCombo.Text);
			Assert.Equal("Quokka Jones", panel.EndCombo.Text);
			// The kept time comes back as typed times are kept: trimmed.
			Assert.Equal(time.Trim(), panel.CodeBox.Text);
		}

		[Fact]
		public void TheOptionsPanelShowsTheSavedNameAndReopensOnItsLastPage()
		{
			FormMainBRALERIX main = Restart();
			main.DataViewHostInstance.NoteBox.Text = "Quokka Relay";
			main.DataViewHostInstance.HidePrimaryPanel(main.DataViewHostInstance.NoteBox, EventArgs.Empty);
			Assert.Equal("Quokka Relay", main.SettingsPanelInstance.HelpLabel.Text);
			main.SettingsPanelInstance.DrawnTabs.SelectedIndex = 1;
			using (SettingsPanel again = new SettingsPanel(main))
				Assert.Equal(1, again.DrawnTabs.SelectedIndex);
			main.SettingsPanelInstance.DrawnTabs.SelectedIndex = 0;
			using (SettingsPanel again = new SettingsPanel(main))
				Assert.Equal(0, again.DrawnTabs.SelectedIndex);
		}

		/// <summary>A hotkey press as the window system delivers it to the hotkey's window.</summary>
		static void Press(HotkeyControl hotkey, int id)
		{
			object window = typeof(HotkeyControl).GetField("HotkeyWindow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hotkey);
			Message press = Message.Create(IntPtr.Zero, 0x0312, (IntPtr)id, IntPtr.Zero);
			typeof(Win32Native.MessageWindow).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { press });
		}

		[Fact]
		public void TheListeningHotkeyTurnsListeningOnAndOff()
		{
			FormMainBRALERIX main = Restart();
			HotkeyControl hotkey = main.DataViewHostInstance.PrimaryHotkey;
			bool listening = main.IsAutoStart2;
			Press(hotkey, hotkey.HotkeyId);
			Assert.Equal(!listening, main.IsAutoStart2);
			Press(hotkey, hotkey.HotkeyId);
			Assert.Equal(listening, main.IsAutoStart2);
			// Another hotkey's press is not this one's.
			Press(hotkey, hotkey.HotkeyId + 1);
			Assert.Equal(listening, main.IsAutoStart2);
		}

		/// <summary>Fills the next window of type T to open, as a user would, once it shows.</summary>
		static void WhenShown<T>(Action<T> fill) where T : Form
		{
			System.Windows.Forms.Timer wait = new System.Windows.Forms.Timer { Interval = 50 };
			wait.Tick += (sender, e) =>
			{
				T shown = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (shown == null)
					return;
				wait.Dispose();
				fill(shown);
			};
			wait.Start();
		}

		[Fact]
		public void NewPresetsAreAddedFromTheEditorEntryOfTheirList()
		{
			BrowserPanel panel = Restart().BrowserPanelInstance;
			// An RSS feed and a weather place, each from the first entry of its list.
			WhenShown<NewFeedDialog>(dialog =>
			{
				dialog.NameBox.Text = "Quokka Bulletin";
				dialog.UrlBox.Text = "http://127.0.0.1:9/feed";
				dialog.OkButton.PerformClick();
			});
			panel.LanguageCombo.SelectedIndex = 0;
			panel.OnPresetChosen(panel.LanguageCombo, EventArgs.Empty);
			WhenShown<WeatherPickerForm>(dialog =>
			{
				dialog.NameBox.Text = "Wombat Flats";
				dialog.UrlBox.Text = "http://127.0.0.1:9/forecast";
				dialog.ExtraBox.Text = "40404";
				dialog.OkButton.PerformClick();
			});
			panel.ChannelComboBox.SelectedIndex = 0;
			panel.OnPresetChosen(panel.ChannelComboBox, EventArgs.Empty);

			Assert.Equal("Quokka Bulletin", panel.LanguageCombo.Items[1]);
			Assert.Equal("Wombat Flats", panel.ChannelComboBox.Items[1]);
			Assert.True(panel.ControlButtons[7].Enabled);
			Assert.Equal("40404", form.Presets.weather[0].zipcode);
			// The presets file holds both, and the web page window adds pages to it while it is open.
			BRALERIX.Data.Presets saved = new BRALERIX.Data.Presets();
			saved.ReadXml(folder + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
			Assert.Equal(1, saved.rssfeed.Rows.Count);
			Assert.Equal(1, saved.weather.Rows.Count);
			panel.SizeCombo.SelectedIndex = 0;
			panel.OnPresetChosen(panel.SizeCombo, EventArgs.Empty);
			ViewerWindow pages = Application.OpenForms.OfType<ViewerWindow>().Single();
			pages.NameBox.Text = "Numbat Page";
			pages.UrlBox.Text = "http://127.0.0.1:9/page";
			pages.ExtraBox.Text = "quokka";
			pages.OkButton.PerformClick();
			Assert.Equal("", pages.NameBox.Text);
			pages.Close();
			Application.DoEvents();
			Assert.Equal("Numbat Page", form.Presets.webpage[0].name);
			Assert.Equal("Numbat Page", panel.SizeCombo.Items[1]);
		}
	}
}
