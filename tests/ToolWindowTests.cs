using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace BRALERIX.Tests
{
	public class ToolWindowTests : IDisposable
	{
		/// <summary>The main window's message boxes are answered only during the test that started it.</summary>
		public void Dispose()
		{
			MainWindowHarness.StopDismissing();
		}

		/// <summary>
		/// Serves one page on 127.0.0.1 for each request (a null page answers 500), until disposed; Url is its
		/// address, Host its host and port, Asked the addresses requested.
		/// </summary>
		internal sealed class PageServer : IDisposable
		{
			readonly HttpListener listener = new HttpListener();
			internal readonly string Url;
			internal int Requests;
			internal readonly System.Collections.Generic.List<string> Asked = new System.Collections.Generic.List<string>();
			internal string Host { get { return Url.Substring(7).TrimEnd('/'); } }

			internal PageServer(string page)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
				listener.Prefixes.Add(Url);
				listener.Start();
				new Thread(() =>
				{
					try
					{
						while (true)
						{
							HttpListenerContext context = listener.GetContext();
							Requests++;
							Asked.Add(context.Request.RawUrl);
							if (page == null)
								context.Response.StatusCode = 500;
							byte[] body = Encoding.UTF8.GetBytes(page ?? "");
							context.Response.OutputStream.Write(body, 0, body.Length);
							context.Response.Close();
						}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
			}

			public void Dispose()
			{
				listener.Close();
			}
		}

		static string Table(int rows, int columns)
		{
			StringBuilder page = new StringBuilder("<html><body><p>Quotes</p><table>");
			for (int r = 1; r <= rows; r++)
			{
				page.Append("<tr>");
				for (int c = 1; c <= columns; c++)
					page.Append(r == 1 ? "<th>" : "<td>").Append(new string((char)('a' + r), 5) + c).Append(r == 1 ? "</th>" : "</td>");
				page.Append("</tr>");
			}
			return page.Append("</table></body></html>").ToString();
		}

		[Fact]
		public void WebTableRangesPastColumnZAreReadFromTheirColumn()
		{
			using (PageServer server = new PageServer(Table(4, 28)))
			{
				WebTableScraper scraper = new WebTableScraper();
				string text = scraper.ExtractTables(server.Url, "AB2:AB4");
				Assert.Contains("ccccc28", text);
				Assert.Contains("eeeee28", text);
				Assert.DoesNotContain("ddddd27", text);
				Assert.DoesNotContain("bbbbb28", text);
			}
			// A page that can't be had gives the message, not tables read from no page.
			Assert.True(new WebTableScraper().ExtractTables("http://127.0.0.1:1/", "A1:A2") == StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓖᓙᓒᓕᓒᓗᓐᒉᓝᓑᓎᒉᓜᓌᓛᓒᓙᓝᒗ"));
		}
	
		[Fact]
		public void WithoutRangesTheTextColumnOfThePageIsRead()
		{
			StringBuilder page = new StringBuilder("<table>");
			for (int r = 0; r < 14; r++)
				page.Append("<tr><td>" + r + "</td><td>Headline " + new string((char)('a' + r), 24) + "</td></tr>");
			using (PageServer server = new PageServer(page.Append("</table>").ToString()))
			{
				string text = new WebTableScraper().ExtractTables(server.Url, "");
				Assert.Contains("Headline aaaa", text);
				Assert.Contains("Headline nnnn", text);
				Assert.DoesNotContain("13", text);
			}
		}
	
		[Fact]
		public void TheBrowserNavigatesAndReportsItsHistoryAndCancellations()
		{
			using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
			{
				WebBrowserHost browser = new WebBrowserHost();
				form.Controls.Add(browser);
				browser.Navigate("http://127.0.0.1:1/first");
				System.Collections.Generic.List<string> states = new System.Collections.Generic.List<string>();
				browser.AddCommandStateChanged((sender, command, enable) => states.Add(command + "=" + enable));
				browser.AddBeforeNavigate((sender, url, frame, data, headers) => url.EndsWith("/licence.lic"));
				form.Show();
				Assert.Equal("http://127.0.0.1:1/first", browser.Url.ToString());

				browser.Navigate("http://127.0.0.1:1/second");
				Assert.Contains("2=True", states);
				browser.Navigate("http://127.0.0.1:1/licence.lic");
				Assert.Equal("http://127.0.0.1:1/second", browser.Url.ToString());

				browser.GoForward();
				Assert.Equal("http://127.0.0.1:1/first", browser.Url.ToString());
				Assert.Equal("1=True", states[states.Count - 2]);
				browser.ShowPrintDialog(false);
			}
		}
	
		[Fact]
		public void FeedEntriesSortNewestFirstAcrossTimeZones()
		{
			PageEntryList entries = new PageEntryList();
			foreach (string date in new string[] { "Tue, 10 Jun 2003 09:00:00 +0200", "Tue, 10 Jun 2003 04:00:00 EST", "Tue, 10 Jun 2003 08:30:00 GMT" })
				entries.AddEntry(new ProductInfo2 { Phone = date, Key = date.Substring(26) });
			entries.SortEntries(new PageEntryComparer());
			Assert.Equal(new[] { "EST", "GMT", "+0200" }, new[] { entries.GetItem(0).Key, entries.GetItem(1).Key, entries.GetItem(2).Key });
		}

		/// <summary>What the voices say while the action runs (the SAPI stand-in speaks to standard output).</summary>
		internal static string Spoken(Action action)
		{
			System.IO.TextWriter console = Console.Out;
			System.IO.StringWriter spoken = new System.IO.StringWriter();
			Console.SetOut(spoken);
			try { action(); }
			finally { Console.SetOut(console); }
			return spoken.ToString();
		}

		/// <summary>Keys a number on the calculator's keypad (nothing for ""), then presses a Compute button.</summary>
		static void Key(MortgageCalculatorForm calculator, string number, System.Windows.Forms.Button compute)
		{
			System.Windows.Forms.Button[] keys = { calculator.KeyPad0, calculator.KeyPad1, calculator.KeyPad2, calculator.KeyPad3, calculator.KeyPad4,
				calculator.KeyPad5, calculator.KeyPad6, calculator.KeyPad7, calculator.KeyPad8, calculator.KeyPad9 };
			foreach (char digit in number)
				keys[digit - '0'].PerformClick();
			if (compute != null)
				compute.PerformClick();
		}

		[Fact]
		public void TheCalculatorKeyedFromTheMenuSpeaksPaymentLoanAndTerm()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				form.MenuToolItem3.PerformClick();
				MortgageCalculatorForm c = form.MortgageCalculatorFormInstance;
				string said = Spoken(() => { Key(c, "100000", c.ModeButton6); Key(c, "360", c.ModeButton6); Key(c, "6", c.ModeButton6); });
				Assert.Equal("599.55", c.LoanAmountBox.Text);
				Assert.Contains("The monthly payment is 599.55", said);

				// Values not keyed again stay as shown: the payment, months and rate give the loan amount back.
				said = Spoken(() => { Key(c, "", c.ModeButton4); Key(c, "", c.ModeButton4); Key(c, "", c.ModeButton4); });
				Assert.Contains("The loan amount is 99999.91", said);

				said = Spoken(() => { Key(c, "100000", c.ModeButton5); Key(c, "700", c.ModeButton5); Key(c, "", c.ModeButton5); });
				Assert.Equal("251.18", c.TermMonthsBox.Text);
				Assert.Contains("The number of months is 251.18", said);
			}
			finally
			{
				form.Dispose();
			}
		}

		[Fact]
		public void ATermThePaymentNeverReachesIsRefusedAndThreeZerosReset()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				form.MenuToolItem3.PerformClick();
				MortgageCalculatorForm c = form.MortgageCalculatorFormInstance;
				// 400 a month does not cover the 500 interest on 100000 at 6%: no term, the months stay.
				Key(c, "100000", c.ModeButton5);
				Key(c, "400", c.ModeButton5);
				Key(c, "", c.ModeButton5);
				Assert.Equal("360", c.TermMonthsBox.Text);
				Assert.StartsWith("Cannot solve n", c.StatusBox.Text);

				// A 0 keyed alone is taken back and arms the reset; the next 0 zeroes the amounts.
				Key(c, "00", null);
				Assert.Equal("100000", c.RemainingBox.Text);
				Key(c, "0", null);
				Assert.Equal("0", c.RemainingBox.Text);
				Assert.Equal("", c.EntryBox.Text);

				// A lone decimal point left in the total is no number: the total is taken as it was.
				int fields = c.FieldOrder.Count;
				c.TotalAmountBox.Text = ".";
				c.RecalculateFromTotal(c.TotalAmountBox, EventArgs.Empty);
				Assert.Equal(fields, c.FieldOrder.Count);
			}
			finally
			{
				form.Dispose();
			}
		}

		/// <summary>Runs the action on the window of type T once the code has shown it (as a modal dialog is).</summary>
		static void WhenShown<T>(Action<T> action) where T : System.Windows.Forms.Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				foreach (System.Windows.Forms.Form open in System.Windows.Forms.Application.OpenForms)
					if (open is T && open.Visible)
					{
						timer.Dispose();
						action((T)open);
						return;
					}
			};
			timer.Start();
		}

		[Fact]
		public void ImportedStockCodesAreKeptUnlessTheQuoteServiceKnowsThemNot()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			string host = ServiceAddress.Host;
			using (PageServer server = new PageServer(null))
			{
				try
				{
					ServiceAddress.Host = server.Host;
					BrowserPanel panel = form.BrowserPanelInstance;
					panel.ShowItem(8);
					panel.FilterCombo.SelectedIndex = 0;
					WhenShown<StockImportForm>(dialog =>
					{
						dialog.InputTextBox.Text = "ibm msft";
						dialog.ConfirmButton.PerformClick();
					});
					panel.OnPresetChosen(panel.FilterCombo, EventArgs.Empty);

					// One request asks for every code; with no answer each code is kept under its own name.
					Assert.Equal(1, server.Requests);
					Assert.Contains("IBM", server.Asked[0]);
					Assert.Contains("MSFT", server.Asked[0]);
					Assert.Equal(2, form.Presets.stocks.Count);
					Assert.Equal("MSFT", form.Presets.stocks[1].symbol);
					Assert.EndsWith("MSFT", form.Presets.stocks[1].url);
					Assert.Contains("IBM", panel.FilterCombo.Items.Cast<object>());

					// A service that answers without a code drops it (the box naming it is answered), and a
					// new import replaces the stocks kept before.
					using (PageServer quotes = new PageServer("<html><body>No such symbol</body></html>"))
					{
						ServiceAddress.Host = quotes.Host;
						panel.FilterCombo.SelectedIndex = 0;
						WhenShown<StockImportForm>(dialog =>
						{
							dialog.InputTextBox.Text = "zzzz";
							dialog.ConfirmButton.PerformClick();
						});
						panel.OnPresetChosen(panel.FilterCombo, EventArgs.Empty);
						Assert.Contains("ZZZZ", quotes.Asked[0]);
						Assert.Equal(0, form.Presets.stocks.Count);
					}
				}
				finally
				{
					ServiceAddress.Host = host;
					form.Dispose();
				}
			}
		}

		/// <summary>An element of a name the code scrambles, around a text.</summary>
		static string Element(string scrambledName, string text)
		{
			string name = StringDecoder.DecodeText(scrambledName);
			return "<" + name + ">" + text + "</" + name + ">";
		}

		[Fact]
		public void TheSpokenWeatherIsFetchedForTheZipCodeOnceAnHour()
		{
			foreach (string cached in System.IO.Directory.GetFiles(FormMainBRALERIX.ExportFolder, "12345_*"))
				System.IO.File.Delete(cached);
			string item = Element("ᓝᓒᓝᓕᓎ", "Monday") + Element("ᓍᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ", "Sunny and mild");
			FormMainBRALERIX form = MainWindowHarness.Start();
			string host = ServiceAddress.Host;
			using (PageServer server = new PageServer("<rss><channel>" + Element("ᓒᓝᓎᓖ", item) + "</channel></rss>"))
			{
				try
				{
					ServiceAddress.Host = server.Host;
					string said = Spoken(() => form.ExecuteCommand(2800, "", new string[] { "12345" }, null));
					Assert.Contains("Monday", said);
					Assert.Contains("Sunny and mild", said);
					Assert.Contains("12345", server.Asked[0]);

					// Within the hour the forecast comes from the cache.
					Assert.Contains("Sunny and mild", Spoken(() => form.ExecuteCommand(2800, "", new string[] { "12345" }, null)));
					Assert.Equal(1, server.Requests);

					// A forecast cached over an hour ago is deleted and fetched again.
					string cache = System.IO.Directory.GetFiles(FormMainBRALERIX.ExportFolder, "12345_*")[0];
					string old = FormMainBRALERIX.ExportFolder + "12345_" + DateTime.Now.AddHours(-2).Ticks + cache.Substring(cache.LastIndexOf('_'));
					System.IO.File.Move(cache, old);
					Spoken(() => form.ExecuteCommand(2800, "", new string[] { "12345" }, null));
					Assert.Equal(2, server.Requests);
					Assert.False(System.IO.File.Exists(old));
				}
				finally
				{
					ServiceAddress.Host = host;
					form.Dispose();
				}
			}
		}

		[Fact]
		public void TickedStationsBecomeTheRadioPresets()
		{
			System.IO.Directory.CreateDirectory(FormMainBRALERIX.DataFilePath);
			BRALERIX.Data.AvailableStations stations = new BRALERIX.Data.AvailableStations();
			stations.station.AddstationRow(false, "Springfield", "KAAA", "Jazz", "", "http://127.0.0.1:1/kaaa");
			stations.WriteXml(FormMainBRALERIX.DataFilePath + StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᒗᓡᓖᓕ"));
			BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
			presets.radio.Rows.Add("Old", "KBBB", "http://127.0.0.1:1/kbbb", "80", "0,0");
			presets.WriteXml(FormMainBRALERIX.DataFilePath + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				BrowserPanel panel = form.BrowserPanelInstance;
				panel.ShowItem(2);
				panel.PodcastComboBox.SelectedIndex = 0;
				int rows = 0;
				WhenShown<StationSelectionForm>(dialog =>
				{
					// The listed station and the preset of an unlisted one, ticked; tick the first, untick the second.
					rows = dialog.stationView.Count;
					dialog.stationGrid[0, 0] = true;
					dialog.stationGrid[0, 4] = "Jazz One";
					dialog.stationGrid[1, 0] = false;
					dialog.okButton.PerformClick();
				});
				panel.OnPresetChosen(panel.PodcastComboBox, EventArgs.Empty);

				Assert.Equal(2, rows);
				Assert.Equal(1, form.Presets.radio.Count);
				Assert.Equal("Jazz One", form.Presets.radio[0].name);
				Assert.Equal("KAAA", form.Presets.radio[0].call);
				Assert.Contains("Jazz One", panel.PodcastComboBox.Items.Cast<object>());
				Assert.DoesNotContain("Old", panel.PodcastComboBox.Items.Cast<object>());

				// A station saved with two names shows both when the list is opened again, and keeps both.
				string names = null;
				foreach (Action<StationSelectionForm> step in new Action<StationSelectionForm>[] { dialog => dialog.stationGrid[0, 4] = "Jazz One, Smooth", dialog => names = (string)dialog.stationGrid[0, 4] })
				{
					panel.PodcastComboBox.SelectedIndex = 0;
					WhenShown<StationSelectionForm>(dialog => { step(dialog); dialog.okButton.PerformClick(); });
					panel.OnPresetChosen(panel.PodcastComboBox, EventArgs.Empty);
				}
				Assert.Equal("Jazz One, Smooth", names);
				Assert.Equal(2, form.Presets.radio.Count);
			}
			finally
			{
				form.Dispose();
			}
		}

		/// <summary>Takes one mail on 127.0.0.1 as an SMTP server would; Host is its host and port, Text what the client sent.</summary>
		internal sealed class MailServer
		{
			readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			readonly StringBuilder text = new StringBuilder();
			readonly Thread thread;
			internal string Host { get { return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

			internal MailServer()
			{
				listener.Start();
				thread = new Thread(() =>
				{
					using (TcpClient client = listener.AcceptTcpClient())
					using (System.IO.StreamReader reader = new System.IO.StreamReader(client.GetStream()))
					using (System.IO.StreamWriter writer = new System.IO.StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
					{
						writer.WriteLine("220 ready");
						for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
						{
							text.AppendLine(line);
							string command = line.ToUpperInvariant();
							if (command == "DATA")
							{
								writer.WriteLine("354 go on");
								for (line = reader.ReadLine(); line != null && line != "."; line = reader.ReadLine())
									text.AppendLine(line);
							}
							writer.WriteLine(command == "DATA" ? "250 taken" : command == "QUIT" ? "221 bye" : "250 ok");
							if (command == "QUIT")
								break;
						}
					}
					listener.Stop();
				}) { IsBackground = true };
				thread.Start();
			}

			internal string Text { get { thread.Join(5000); return text.ToString(); } }
		}

		[Fact]
		public void TheSupportRequestFromTheMenuIsMailedWithTheLog()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			string host = ServiceAddress.Host;
			MailServer server = new MailServer();
			try
			{
				ServiceAddress.Host = server.Host;
				WhenShown<EmailForm>(dialog =>
				{
					dialog.EmailTextBox.Text = "user@example.test";
					dialog.BodyTextBox.Text = "The test request";
					dialog.ValidateChildren();
					dialog.SendButton.PerformClick();
				});
				form.MenuToolItem2.MenuItems[1].PerformClick();
				string mail = server.Text;
				Assert.Contains("user@example.test", mail);
				Assert.Contains("The test request", mail);
				Assert.Contains("Log.txt", mail);
				Assert.DoesNotContain("Manual.txt", mail);
			}
			finally
			{
				ServiceAddress.Host = host;
				form.Dispose();
			}
		}

		[Fact]
		public void AnAddressTheLicenceServerDoesNotVerifyIsHeldBack()
		{
			using (EmailForm form = new EmailForm(true))
			{
				form.Show();
				form.EmailTextBox.Text = "user@example.test";
				Assert.True(form.SendButton.Enabled);
				Assert.False(form.ValidateChildren());
				Assert.NotEqual("", form.ValidationErrors.GetError(form.EmailTextBox));
			}
		}

		[Fact]
		public void AProxyAskedForAfterAProxyFailureServesTheNextCall()
		{
			const string url = "http://licence.example/server.asmx";
			try
			{
				WhenShown<ProxyDialog>(dialog =>
				{
					dialog.AddressBox.Text = "http://127.0.0.1:3128/";
					dialog.UserNameBox.Text = "OFFICE\\ann";
					dialog.PasswordBox.Text = "secret";
					dialog.OkButton.PerformClick();
				});
				Assert.True(ProxyDialog.PromptForProxy(null, new WebException("(407) Proxy Authentication Required."), url));
				WebProxy proxy = (WebProxy)ProtectedLicense.GetWebProxy();
				Assert.Equal(new Uri("http://127.0.0.1:3128/"), proxy.Address);
				NetworkCredential user = proxy.Credentials.GetCredential(new Uri(url), null);
				Assert.Equal("OFFICE", user.Domain);
				Assert.Equal("ann", user.UserName);

				// The next time the dialog shows the stored proxy; emptied, no proxy is used.
				string shown = null;
				WhenShown<ProxyDialog>(dialog =>
				{
					shown = dialog.AddressBox.Text + " " + dialog.UserNameBox.Text;
					dialog.AddressBox.Text = dialog.UserNameBox.Text = "";
					dialog.OkButton.PerformClick();
				});
				Assert.True(ProxyDialog.PromptForProxy(null, new WebException("Proxy refused"), url));
				Assert.Equal("http://127.0.0.1:3128/ OFFICE\\ann", shown);
				Assert.Equal(new Uri(url), ProtectedLicense.GetWebProxy().GetProxy(new Uri(url)));

				// Other failures ask nothing.
				Assert.False(ProxyDialog.PromptForProxy(null, new WebException("The licence server refused the request."), url));
			}
			finally
			{
				ProtectedLicense.SetWebProxy(null);
			}
		}

		[Fact]
		public void SheetRulesRewriteWhatIsSpokenInOrderUpToTheFirstBlankRow()
		{
			ExcelReportProcessor rules = new ExcelReportProcessor();
			Assert.Equal("colour red", rules.ApplyReplacements("colour red"));

			// As LoadReplacementTable reads the process sheet: a header row, then pattern and replacement pairs.
			rules.replacementTable = new string[,] { { "red", "green" }, { "colour", "color" }, { "color (\\w+)", "$1 LOAD" }, { "", "" }, { "red", "blue" } };
			rules.rowCount = 5;
			rules.columnCount = 2;
			Assert.Equal("red Load", rules.ApplyReplacements("colour red"));

			// A sheet whose first pair is blank leaves the words as they were.
			rules.replacementTable = new string[,] { { "red", "green" }, { "", "" }, { "red", "blue" } };
			rules.rowCount = 3;
			Assert.Equal("colour red", rules.ApplyReplacements("colour red"));
		}

		[Fact]
		public void TheSplashLogsEachStartupStepAndAboutsButtonsOpenTheirSettings()
		{
			FormMainBRALERIX.WriteOption("EnableLogging", true);
			long logged = System.IO.File.Exists(Logger.FilePath) ? new System.IO.FileInfo(Logger.FilePath).Length : 0;
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				form.Logger.Flush();
				string log;
				using (System.IO.FileStream file = new System.IO.FileStream(Logger.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
				{
					file.Seek(logged, System.IO.SeekOrigin.Begin);
					log = new System.IO.StreamReader(file).ReadToEnd();
				}
				// The first step and the last (past 100: the bar holds it); the splash is closed after it.
				Assert.Contains(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒽᓎᓡᓝᒖᓝᓘᒖᒼᓙᓎᓎᓌᓑᒉᒮᓗᓐᓒᓗᓎᓜᒗᒗᒗ"), log);
				Assert.Contains(StringDecoder.DecodeText("ᒪᓕᓕᒉᒯᓒᓗᓒᓜᓑᓎᓍ"), log);
				Assert.Null(FormMainBRALERIX.StartupProgressFormInstance);

				form.MenuHelpItem.MenuItems[1].PerformClick();
				form.AboutFormInstance.FirstButton.PerformClick();
				Assert.Same(form.HistoryTab, form.MainTabs.SelectedTab);
				Assert.Same(form.DataViewHostInstance.OptionsTab, ((System.Windows.Forms.TabControl)form.DataViewHostInstance.OptionsTab.Parent).SelectedTab);
				form.AboutFormInstance.SecondButton.PerformClick();
				Assert.Same(form.DataViewHostInstance.AdvancedTab, ((System.Windows.Forms.TabControl)form.DataViewHostInstance.AdvancedTab.Parent).SelectedTab);
			}
			finally
			{
				form.Dispose();
				FormMainBRALERIX.WriteOption("EnableLogging", false);
				Logger.Enabled = false;
				form.Logger.Close();
			}
		}
	}
}
