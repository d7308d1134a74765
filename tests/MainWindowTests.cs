using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using AxValtaVio;
using Microsoft.Win32;
using SpeechLib;
using ValtaVio;
using Xunit;

// Texts are compared with Assert.True, so that a failure prints no decoded text.
#pragma warning disable xUnit2009

namespace BRALERIX.Tests
{
	public class MainWindowTests
	{
		/// <summary>Serves one page on 127.0.0.1 and gives its address.</summary>
		static string ServeOnce(string html)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = "http://127.0.0.1:" + port + "/traffic/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			new Thread(delegate ()
			{
				HttpListenerContext context = listener.GetContext();
				byte[] body = Encoding.UTF8.GetBytes(html);
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}).Start();
			return url;
		}

		/// <summary>Lets the window's timers and events run for a while.</summary>
		static void Pump(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Runs a test on the main window started with the assistant's name and the user's name set; what the
		/// voices say is collected in spoken (the voice stand-in speaks to standard output).
		/// </summary>
		internal static void Run(Action<FormMainBRALERIX, StringWriter> test)
		{
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ"), "Zorby");
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, StringDecoder.DecodeText("ᒾᓜᓎᓀᓊᓔᓎᓞᓙᒼᓎᓌᓞᓛᓒᓝᓢ"), bool.FalseString);
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ"), "Tess");
			TextWriter standard = Console.Out;
			StringWriter spoken = new StringWriter();
			Console.SetOut(spoken);
			FormMainBRALERIX form = null;
			try
			{
				form = MainWindowHarness.Start();
				test(form, spoken);
			}
			finally
			{
				Console.SetOut(standard);
				if (form != null)
					form.Dispose();
			}
		}

		[Fact]
		public void TrafficReportKeepsTheSentencesNamingThePlace()
		{
			string url = ServeOnce("<html><head><style>p { color: red; }</style></head><body><h1>Traffic</h1>"
				+ "<p>Heavy delays on the M25 near exit 10. Main Street is clear.</p><p>The M25 reopens at noon &amp; later.</p></body></html>");
			ArticleSummarizer summarizer = new ArticleSummarizer();

			Assert.Equal("M25: Heavy delays on the M25 near exit 10. The M25 reopens at noon & later.", summarizer.BuildReport("M25", url, 9968261));
			Assert.Equal("", summarizer.BuildReport("M25", url, 1));
			Assert.Equal("I 95 N", summarizer.SpokenName("I95-N"));
			Assert.Equal("Route north", summarizer.RemoveNumbers("Route 66 north"));
		}

		[Fact]
		public void StartupBuildsTheGrammarsListensForTheNameAndGreets()
		{
			Run((form, spoken) =>
			{
				Assert.Equal("", form.GetGrammarIds());
				Assert.NotNull(form.GrammarSlot02.Rules.FindRule(10));
				Assert.Equal(SpeechGrammarState.SGSEnabled, form.GrammarSlot02.State);
				Assert.Equal(SpeechGrammarState.SGSDisabled, form.GrammarSlot25.State);
				Assert.Equal(SpeechRecoContextState.SRCS_Enabled, form.PrimaryRecoContext.State);
				Assert.True(spoken.ToString().Contains("Tess" + StringDecoder.DecodeText("ᒗᒉᒉᒲᒐᓖᒉᓛᓎᓊᓍᓢᒗ")));
				Assert.True(form.Visible);
			});
		}

		[Fact]
		public void TheNameWakesTheCommandsAndSilenceSendsThemBackToSleep()
		{
			Run((form, spoken) =>
			{
				form.DataViewHostInstance.TimeoutSeconds = 1;
				int said = spoken.ToString().Length;
				form.PrimaryRecoContext.EmulateRecognition("Zorby");
				Application.DoEvents();

				Assert.True(spoken.ToString().Substring(said).Contains(form.StatusText.Trim()));
				Assert.Equal(SpeechGrammarState.SGSEnabled, form.GrammarSlot30.State);
				Assert.False(form.IsAutoStart2);
				Assert.True(form.BlinkTimer.Enabled);

				Pump(1600);
				Assert.Equal(SpeechGrammarState.SGSDisabled, form.GrammarSlot30.State);
				Assert.Equal(SpeechGrammarState.SGSEnabled, form.GrammarSlot02.State);
				Assert.Equal(0, form.GrammarStage);
				Assert.False(form.BlinkTimer.Enabled);
			});
		}

		[Fact]
		public void ASpokenPresetIsReadFromItsPageRepeatedOnRequestAndGoodbyeEndsTheCommands()
		{
			Run((form, spoken) =>
			{
				form.Presets.webpage.Clear();
				form.Presets.webpage.Rows.Add("Zorbnews", ServeOnce("<html><body><p>Quiet day in Zorbtown.</p></body></html>"), "", "0,0");
				form.BrowserPanelInstance.RefreshMainForm(null, EventArgs.Empty);
				form.PrimaryRecoContext.EmulateRecognition("Zorby");
				form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒻᓎᓊᓍ") + " Zorbnews");
				Application.DoEvents();
				Assert.True(spoken.ToString().Contains("Zorbtown"));
				Assert.Same(form.ContactsTab, form.MainTabs.SelectedTab);

				int said = spoken.ToString().Length;
				form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒻᓎᓙᓎᓊᓝ"));
				Assert.True(spoken.ToString().Substring(said).Contains("Zorbtown"));

				form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒰᓘᓘᓍᓋᓢᓎ"));
				Assert.Equal(SpeechGrammarState.SGSDisabled, form.GrammarSlot30.State);
				Assert.Equal(0, form.GrammarStage);
			});
		}

		[Fact]
		public void WithoutOutlookTheMailCommandSaysThereIsNoAccount()
		{
			Run((form, spoken) =>
			{
				form.ExecuteCommand(3700, "", null, null);

				Assert.Null(form.OutlookSessionInstance);
				Assert.True(form.LastCommandHeard.StartsWith(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + "Tess"));
				Assert.True(spoken.ToString().Contains(form.LastCommandHeard));
				Assert.Equal(1, form.BrowserPanelInstance.ViewIndex);
			});
		}

		[Fact]
		public void TheRightKeyCodeHandsTheCommandsToTheCallerAndAWrongOneAsksAgain()
		{
			Run((form, spoken) =>
			{
				form.DataViewHostInstance.WriteStoredText("47");
				form.HandleKeyInput(4);
				form.HandleKeyInput(7);
				form.HandleKeyInput(11);
				Assert.False(form.IsPrimaryEngineActive());
				Assert.Equal("", form.CommandKeys);
				form.SpeechDeviceManagerInstance.ApplySreInput(ref form.SecondaryRecognizer, true);
				form.SecondaryRecoContext.EmulateRecognition("Zorby");
				Assert.Equal("Zorby", form.StatusLabel.Text);

				int said = spoken.ToString().Length;
				form.HandleKeyInput(5);
				form.HandleKeyInput(11);
				Assert.True(spoken.ToString().Substring(said).Contains(StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗ")));
				Assert.Equal("", form.CommandKeys);
			});
		}

		[Fact]
		public void ListeningIsSwitchedOffAndOnFromTheMenuTheInterruptAndStopAndOnlyTheLocalEngineSwitchesItOn()
		{
			Run((form, spoken) =>
			{
				form.MenuSettings.PerformClick();
				Assert.True(form.IsAutoStart2);
				Assert.Same(form.OnlineIcon, form.ButtonCancel.Image);
				Assert.False(form.BlinkTimer.Enabled);

				form.MenuSettings.PerformClick();
				Assert.False(form.IsAutoStart2);
				Assert.Same(form.OfflineIcon, form.ButtonCancel.Image);
				Assert.True(form.BlinkTimer.Enabled);

				form.MenuSettings.PerformClick();
				form.QueueAction(30, true, "Test");
				Assert.True(form.IsAutoStart2);
				Application.DoEvents();
				Assert.False(form.IsAutoStart2);
				form.ButtonCancel.PerformClick();
				form.ButtonSave.PerformClick();
				Assert.False(form.IsAutoStart2);

				form.SetListeningState(true, "Test");
				form.CommandActive = true;
				form.SetListeningState(false, "Test");
				Assert.True(form.IsAutoStart2);
			});
		}

		[Fact]
		public void StartingInTheTrayIsChosenInTheStartOptionsAndTakenWhenASetupWindowRestartsSpeech()
		{
			Run((form, spoken) =>
			{
				form.MenuEditItem.MenuItems[5].PerformClick();
				form.StartupOptionsFormInstance.TrayCheck.Checked = true;
				try
				{
					form.StartupOptionsFormInstance.OkButton.PerformClick();
					Assert.False(form.StartupOptionsFormInstance.Visible);
					AppLifecycle.NotifyDialogFinished();
					Assert.False(form.Visible);
					Assert.False(form.ShowInTaskbar);
				}
				finally
				{
					FormMainBRALERIX.WriteOption("StartInTray", false);
				}
			});
		}

		/// <summary>
		/// The calculator, e-mail, About and trial items are opened by the tests of their windows.
		/// </summary>
		[Fact]
		public void EachMenuItemOpensItsWindowTheButtonsShowTheirsAndExitEndsTheProgram()
		{
			Run((form, spoken) =>
			{
				Dictionary<MenuItem, Type> windows = new Dictionary<MenuItem, Type>
				{
					{ form.MenuSettingsItem2, typeof(SpeechSetupForm) },
					{ form.MenuToolItem2.MenuItems[2], typeof(VoiceDialerForm) },
					{ form.MenuLanguageItem, typeof(VoiceSettingsForm) },
					{ form.MenuSettingsItem3, typeof(TrainingForm) },
					{ form.MenuNetworkItem, typeof(SipSettingsForm) },
					{ form.MenuSecurityItem, typeof(PurchaseDialog2) },
					{ form.MenuEditItem.MenuItems[5], typeof(StartupOptionsForm) },
					{ form.MenuHelpItem.MenuItems[2], typeof(InfoDialog) },
				};
				List<Type> opened = new List<Type>();
				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
				answer.Tick += (sender, e) =>
				{
					foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
						if (open.Visible && !opened.Contains(open.GetType()))
						{
							opened.Add(open.GetType());
							if (open.Modal)
								open.DialogResult = DialogResult.Cancel;
						}
				};
				answer.Start();
				try
				{
					foreach (KeyValuePair<MenuItem, Type> item in windows)
					{
						item.Key.PerformClick();
						Pump(200);
						Assert.True(opened.Contains(item.Value), item.Value.Name);
					}
				}
				finally
				{
					answer.Dispose();
					foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
						if (windows.ContainsValue(open.GetType()))
							open.Dispose();
				}

				bool transcript = form.SpeechTranscriptFormInstance.Visible;
				form.ActionButton.PerformClick();
				Assert.NotEqual(transcript, form.SpeechTranscriptFormInstance.Visible);
				form.ControlMenuItem.PerformClick();
				Assert.Equal(transcript, form.SpeechTranscriptFormInstance.Visible);
				form.MainMenuItem.PerformClick();
				Assert.False(form.Visible);
				form.MenuOpen.PerformClick();
				Assert.True(form.Visible);
				Assert.False(form.AnswerButton.Visible);

				form.MenuExit.PerformClick();
				Application.DoEvents();
				Assert.True(form.IsDisposed);
			});
		}

		[Fact]
		public void CancellingTheFirstStartsSetupEndsTheProgramButNotOnceItRuns()
		{
			Run((form, spoken) =>
			{
				AppLifecycle.NotifyDialogCancelled();
				Assert.False(form.IsDisposed);

				AppResources.WriteSetting(FormMainBRALERIX.SetupKey, StringDecoder.DecodeText("ᒭᓒᓍᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ"), "");
				System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
				user.Tick += (sender, e) =>
				{
					SpeechSetupForm wizard = Application.OpenForms.OfType<SpeechSetupForm>().FirstOrDefault();
					if (wizard == null || wizard.DeviceList == null)
						return;
					user.Stop();
					wizard.ConfirmButton.PerformClick();
				};
				user.Start();
				FormMainBRALERIX.IsStartupComplete = false;
				form.RunFirstStartSetup();
				user.Dispose();
				Assert.True(form.IsDisposed);
			});
		}

		[Fact]
		public void AReminderSpokenWhileALineRingsSaysItsTimeAndIsSavedInOutlook()
		{
			string calendar = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(calendar, "");
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\BRALERIX\\Stand-ins"))
				key.SetValue("Outlook", calendar);
			Run((form, spoken) =>
			{
				// Nothing rings yet: the reminder is not listened for.
				Assert.Null(form.PrimaryReminderGrammar.Rules.FindRule(5250));
				// Two lines ring one after the other, so the grammar is made twice.
				for (int line = 1; line <= 2; line++)
					form.HandleLineStateEvent(null, new ICydetecSIPControlEvents_OnNotifyLineStateEvent { lineID = line, connectionState = ESIPConnectionState.ERinging });
				form.PrimaryRecoContext.EmulateRecognition("Zorby");
				form.PrimaryRecoContext.EmulateRecognition("remind me to call back in 90 " + StringDecoder.DecodeText("ᒶᒲᒷᒾᒽᒮᒼ"));
				Application.DoEvents();

				string saved = File.ReadAllText(calendar);
				Assert.True(saved.StartsWith("Appointment\t"));
				DateTime start = DateTime.Parse(Regex.Match(saved, "\tStart=([^\t]*)").Groups[1].Value, CultureInfo.InvariantCulture);
				Assert.InRange(start, DateTime.Now.AddMinutes(88), DateTime.Now.AddMinutes(90));
				Assert.True(spoken.ToString().Contains(start.ToString(StringDecoder.DecodeText("ᓑᓑᒣᓖᓖ"))));
			});
			File.Delete(calendar);
		}

		[Fact]
		public void TheBottomButtonsLieInsideTheClientArea()
		{
			Run((form, spoken) =>
			{
				foreach (Button button in new Button[] { form.ButtonCancel, form.ActionButton, form.ButtonSave, form.ButtonApply })
					Assert.True(button.Bottom <= form.ClientSize.Height, button.Text);
			});
		}

		[Fact]
		public void TheWeatherIsToldForAZipCodeSaidRightAfterThePhrase()
		{
			Run((form, spoken) =>
			{
				form.PrimaryRecoContext.EmulateRecognition("Zorby");
				form.LastCommandHeard = null;
				string digits = string.Join(" ", StringDecoder.DecodeText("ᒝ"), StringDecoder.DecodeText("ᒜ"), StringDecoder.DecodeText("ᒛ"), StringDecoder.DecodeText("ᒚ"), StringDecoder.DecodeText("ᒙ"));
				form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛ") + " " + digits);
				Assert.NotNull(form.LastCommandHeard);
			});
		}

		[Fact]
		public void SayThatAgainRepeatsTheWeatherAnswer()
		{
			Run((form, spoken) =>
			{
				form.PrimaryRecoContext.EmulateRecognition("Zorby");
				int said = spoken.ToString().Length;
				form.ExecuteCommand(2800, "", new string[] { "54321" }, null);
				string answer = spoken.ToString().Substring(said);
				said = spoken.ToString().Length;
				form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒻᓎᓙᓎᓊᓝ"));
				Assert.True(answer.Length > 0 && spoken.ToString().Substring(said) == answer);
			});
		}

		[Fact]
		public void ARadioPresetIsNoLongerHeardOnceAllRadioPresetsAreGone()
		{
			Directory.CreateDirectory(FormMainBRALERIX.DataFilePath);
			BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
			presets.radio.Rows.Add("Jazz One", "KAAA", "http://127.0.0.1:1/kaaa", "80", "0,0");
			presets.WriteXml(FormMainBRALERIX.DataFilePath + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
			try
			{
				Run((form, spoken) =>
				{
					string phrase = StringDecoder.DecodeText("ᒹᓕᓊᓢ") + " " + form.NormalizeText("Jazz One");
					form.PrimaryRecoContext.EmulateRecognition("Zorby");
					form.LastCommandHeard = null;
					form.PrimaryRecoContext.EmulateRecognition(phrase);
					Assert.NotNull(form.LastCommandHeard);

					form.Presets.radio.Clear();
					form.ResetRecognitionState();
					form.PrimaryRecoContext.EmulateRecognition("Zorby");
					form.LastCommandHeard = null;
					form.PrimaryRecoContext.EmulateRecognition(phrase);
					Assert.Null(form.LastCommandHeard);
				});
			}
			finally
			{
				File.Delete(FormMainBRALERIX.DataFilePath + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
			}
		}

		/// <summary>The program builds the navigation grammar but never switches it on; the test does.</summary>
		[Fact]
		public void NavigationPhrasesSetTheOutlookPanelsItemButton()
		{
			Run((form, spoken) =>
			{
				form.GrammarSlot08.State = SpeechGrammarState.SGSEnabled;
				form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒷᓎᓡᓝ"));
				Assert.Equal(System.Drawing.Color.Maroon, form.CalendarPanelInstance.FieldLabel13.ForeColor);
				form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒰᓘᒉᓋᓊᓌᓔ"));
				Assert.Equal(System.Drawing.Color.FromArgb(200, 160, 160), form.CalendarPanelInstance.FieldLabel13.ForeColor);
			});
		}
	}
}
