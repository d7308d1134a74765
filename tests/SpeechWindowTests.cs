using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NAudio.Wave;
using SpeechLib;
using Xunit;

namespace BRALERIX.Tests
{
	/// <summary>The speech parts the main window hands its speech windows, made as InitSpeechRecognition makes them.</summary>
	class Engine
	{
		internal SpInprocRecognizerClass Recognizer = new SpInprocRecognizerClass();
		internal SpVoice Voice = new SpVoiceClass();
		internal SpeechDeviceManager Devices = new SpeechDeviceManager();
		internal SpeechRecognitionSettings Store = new SpeechRecognitionSettings();
		internal RegistrySpeechSettings Active = new RegistrySpeechSettings();
		internal SIPPhoneForm Phone;

		internal Engine()
		{
			SpInProcRecoContext context = Recognizer.CreateRecoContext();
			Store.SetRecognizer(ref context, ref Recognizer);
			Active.SetRecognizer(ref context, ref Recognizer);
		}

		internal VoiceDialerForm Microphone()
		{
			VoiceDialerForm microphone = new VoiceDialerForm();
			microphone.AttachSpeechServices(ref Recognizer, ref Voice, ref Devices, ref Phone, ref Store, ref Active);
			return microphone;
		}
	}

	/// <summary>The speech windows as the main window opens them, driven through their buttons and menus.</summary>
	public class SpeechWindowTests : IDisposable
	{
		/// <summary>The harness's answering of message boxes ends with each test, as other tests wait for theirs.</summary>
		public void Dispose()
		{
			MainWindowHarness.StopDismissing();
		}

		static readonly string AudioKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ");
		static readonly string TtsDevice = StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), SreDevice = StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ");
		static readonly string DevicesDone = StringDecoder.DecodeText("ᒭᓒᓍᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ"), VoiceDone = StringDecoder.DecodeText("ᒭᓒᓍᒽᒽᒼᒿᓘᓒᓌᓎ");
		static readonly string ProfileKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ");

		static T Open<T>() where T : Form
		{
			foreach (Form open in Application.OpenForms)
				if (open is T && !open.IsDisposed) return (T)open;
			return null;
		}

		/// <summary>
		/// The first start with one setup step not done yet: RunFirstStartSetup opens its window and waits for it while
		/// a timer, as the user, works the window once it is ready.
		/// </summary>
		static T FirstStart<T>(FormMainBRALERIX form, string step, Func<T, bool> ready, Action<T> user) where T : Form
		{
			AppResources.WriteSetting(FormMainBRALERIX.SetupKey, step, "");
			T shown = null;
			Timer clock = new Timer { Interval = 50 };
			clock.Tick += (sender, e) =>
			{
				T window = Open<T>();
				if (window == null || !ready(window)) return;
				clock.Stop();
				user(shown = window);
			};
			clock.Start();
			// As on the first start, where the setup windows open before startup is complete.
			FormMainBRALERIX.IsStartupComplete = false;
			form.RunFirstStartSetup();
			FormMainBRALERIX.IsStartupComplete = true;
			return shown;
		}

		static SpeechSetupForm DeviceWizard(FormMainBRALERIX form, Func<SpeechSetupForm, Button> button)
		{
			return FirstStart<SpeechSetupForm>(form, DevicesDone, wizard => wizard.DeviceList != null, wizard =>
			{
				wizard.VoiceCombo.SelectedIndex = wizard.RecognizerCombo.SelectedIndex = 0;
				button(wizard).PerformClick();
			});
		}

		[Fact]
		public void FirstStartDeviceWizardListsTheDevicesAndNextStoresBothAndGoesOn()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				AppResources.WriteSetting(AudioKey, TtsDevice, "");
				AppResources.WriteSetting(AudioKey, SreDevice, "");
				int continued = 0;
				VoidCallback count = () => continued++;
				AppLifecycle.StartupContinued += count;
				SpeechSetupForm wizard = DeviceWizard(form, shown => shown.CancelButton);
				AppLifecycle.StartupContinued -= count;

				Assert.Single(wizard.VoiceCombo.Items);
				Assert.Single(wizard.RecognizerCombo.Items);
				Assert.Equal(1, continued);
				Assert.False(form.IsDisposed);
				Assert.Equal(form.PrimaryVoice.AudioOutput.GetDescription(0), AppResources.ReadSetting(AudioKey, TtsDevice, 0));
				Assert.Equal(form.PrimaryRecognizer.AudioInput.GetDescription(0), AppResources.ReadSetting(AudioKey, SreDevice, 0));
				Assert.NotEqual("", AppResources.ReadSetting(FormMainBRALERIX.SetupKey, DevicesDone, 0));
			}
			finally
			{
				form.Dispose();
			}
		}

		[Fact]
		public void BackOnTheDeviceWizardCancelsStartup()
		{
			Engine engine = new Engine();
			int cancelled = 0, continued = 0;
			VoidCallback cancel = () => cancelled++, next = () => continued++;
			AppLifecycle.StartupCancelled += cancel;
			AppLifecycle.StartupContinued += next;
			SpeechSetupForm wizard = new SpeechSetupForm();
			wizard.BindSpeechEngines(ref engine.Recognizer, ref engine.Voice, ref engine.Devices);
			wizard.ConfirmButton.PerformClick();
			AppLifecycle.StartupCancelled -= cancel;
			AppLifecycle.StartupContinued -= next;

			Assert.True(wizard.IsDisposed);
			Assert.Equal(1, cancelled);
			Assert.Equal(0, continued);
			Assert.Equal(StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"), AppResources.ReadSetting(FormMainBRALERIX.SetupKey, DevicesDone, 0));
		}

		[Fact]
		public void VoiceWindowSpeaksTheChosenVoiceAndStoresNameVoiceAndRate()
		{
			const string voicesKey = @"SOFTWARE\Microsoft\Speech\Voices\Tokens\";
			Registry.LocalMachine.CreateSubKey(voicesKey + "testvoicea").SetValue("", "Test voice A");
			Registry.LocalMachine.CreateSubKey(voicesKey + "testvoiceb").SetValue("", "Test voice B");
			FormMainBRALERIX form = MainWindowHarness.Start();
			TextWriter console = Console.Out;
			StringWriter spoken = new StringWriter();
			try
			{
				FirstStart<VoiceSettingsForm>(form, VoiceDone, window => window.voiceSelector != null, window =>
				{
					window.VoiceComboBox.SelectedIndex = window.VoiceComboBox.FindStringExact("Test voice B");
					Console.SetOut(spoken);
					window.TestButton.PerformClick();
					Console.SetOut(console);
					window.NameTextBox.Text = "Jarvis";
					window.RateComboBox.SelectedIndex = 15;
					window.OkButton.PerformClick();
				});

				Assert.Contains("Test voice B", spoken.ToString());
				Assert.Equal("Jarvis", AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ"), 0));
				VoiceRegistryStore stored = new VoiceRegistryStore();
				Assert.Equal(stored.VoicePathPrefix + "testvoiceb", Registry.CurrentUser.OpenSubKey(stored.SettingsKeyPath).GetValue("TTSInitiType"));
				Assert.Equal("5", AppResources.ReadSetting("Software\\BRALERIX", "TTSSpeed", 0));
				Assert.NotEqual("", AppResources.ReadSetting(FormMainBRALERIX.SetupKey, VoiceDone, 0));
				Assert.Null(Open<VoiceSettingsForm>());
			}
			finally
			{
				Console.SetOut(console);
				Registry.LocalMachine.DeleteSubKeyTree(voicesKey + "testvoicea");
				Registry.LocalMachine.DeleteSubKeyTree(voicesKey + "testvoiceb");
				form.Dispose();
			}
		}

		[Fact]
		public void ProfileMadeForTrainingIsListedAndPickedOnBothTrainingWindows()
		{
			string profile = "Profile " + Guid.NewGuid().ToString("N");
			Engine engine = new Engine();
			Assert.Equal("", engine.Store.CreateProfile(profile, SpeechRecognitionSettings.SearchMode.Local));
			int continued = 0;
			VoidCallback count = () => continued++;
			AppLifecycle.StartupContinued += count;

			TrainingForm phone = new TrainingForm();
			phone.StartSession(ref engine.Recognizer, ref engine.Voice, ref engine.Devices, ref engine.Phone, ref engine.Store, ref engine.Active);
			// Profiles are picked once the phone line is up: the phone window shows it in this colour.
			phone.StatusIndicatorLabel.ForeColor = phone.ActiveColor;
			phone.RefreshReadyState();
			phone.ChooseButton.PerformClick();
			phone.ProfileComboBox.SelectedItem = profile;
			phone.ConfirmButton.PerformClick();
			Assert.True(phone.IsDisposed);
			Assert.Equal(profile, AppResources.ReadSetting(ProfileKey, StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), 0));

			VoiceDialerForm microphone = engine.Microphone();
			microphone.ShowContactsButton.PerformClick();
			microphone.ContactComboBox.SelectedItem = profile;
			microphone.ConfirmSelectionButton.PerformClick();
			Assert.True(microphone.IsDisposed);
			Assert.Equal(profile, AppResources.ReadSetting(ProfileKey, StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), 0));
			AppLifecycle.StartupContinued -= count;
			Assert.Equal(2, continued);
		}

		[Fact]
		public void ANewProfileNamedLikeOneThereIsInAnyCaseIsRefused()
		{
			string profile = "Profile " + Guid.NewGuid().ToString("N");
			Engine engine = new Engine();
			engine.Store.CreateProfile(profile, SpeechRecognitionSettings.SearchMode.Local);
			VoiceDialerForm microphone = engine.Microphone();
			MainWindowHarness.DismissMessageBoxes();

			microphone.ShowNewEntryPanel();
			microphone.NewEntryTextBox.Text = profile.ToUpper();
			microphone.SaveEntryButton.PerformClick();
			ListBox noList = null;
			ComboBox noCombo = null;

			Assert.Single(engine.Store.LoadProfiles(ref noList, ref noCombo, true).ToArray(), name => string.Equals((string)name, profile, StringComparison.OrdinalIgnoreCase));
			Assert.False(microphone.IsDisposed);
			microphone.Dispose();
		}

		[Fact]
		public void TranscriptShowsSpokenTextWithItsReplacementsAndTheMuteState()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			try
			{
				SpeechTranscriptForm transcript = form.SpeechTranscriptFormInstance;
				if (!transcript.timestampItem.Checked) transcript.timestampItem.PerformClick();
				form.SpeakText("Say " + StringDecoder.DecodeText("ᒸᓗᒖᒶᓞᓝᓎ") + " now");
				Assert.Contains("Say " + StringDecoder.DecodeText("ᒾᓗᒶᓞᓝᓎ") + " now", transcript.transcriptBox.Text);

				form.MenuSettings.PerformClick();
				Assert.Equal(StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒉᒵᒸᒬᒪᒵᒉᒑᒉᓖᓞᓝᓎᓍᒉᒒ"), transcript.Text);
				form.MenuSettings.PerformClick();
				Assert.Equal(StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᒉᒵᒸᒬᒪᒵᒉᒑᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒒ"), transcript.Text);

				// A chosen size with a fraction comes back the same where the decimal separator is a comma.
				System.Drawing.Font font = transcript.textFont;
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				transcript.textFont = new System.Drawing.Font(font.FontFamily, 10.5f);
				transcript.SaveFontSetting();
				transcript.StartSession("");
				Assert.Equal(10.5f, transcript.textFont.Size);
				Assert.Equal(System.Drawing.FontStyle.Regular, transcript.textFont.Style);
				transcript.textFont = font;
				transcript.SaveFontSetting();
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				form.Dispose();
			}
		}

		[Fact]
		public void TranscriptMenuSpeaksItIntoAWaveFileAtTheChosenRate()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			string prefix = FormMainBRALERIX.HelpFolder + StringDecoder.DecodeText("ᓀᓊᓝᓌᓑᓅ");
			string folder = Path.GetDirectoryName(prefix + "x"), pattern = Path.GetFileName(prefix + "*.wav");
			try
			{
				foreach (MenuItem item in new[] { form.SpeechTranscriptFormInstance.disableSpeechItem, form.SpeechTranscriptFormInstance.disableDictationItem })
				{
					foreach (string old in Directory.Exists(folder) ? Directory.GetFiles(folder, pattern) : new string[0]) File.Delete(old);
					item.PerformClick();
					string written = Assert.Single(Directory.GetFiles(folder, pattern));
					using (WaveFileReader wave = new WaveFileReader(written))
					{
						Assert.Equal(item == form.SpeechTranscriptFormInstance.disableSpeechItem ? 16000 : 48000, wave.WaveFormat.SampleRate);
						Assert.True(wave.Length > 0);
					}
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		static readonly string NameValue = StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ");

		/// <summary>The voice window, as the user, picks the first voice, types the new name and presses OK.</summary>
		static void Rename(VoiceSettingsForm window)
		{
			window.VoiceComboBox.SelectedIndex = 0;
			window.NameTextBox.Text = "Quibble";
			window.OkButton.PerformClick();
		}

		/// <summary>What the main window says when the phrase is heard (the voice stand-in speaks to standard output).</summary>
		static string Hear(FormMainBRALERIX form, string phrase)
		{
			return ToolWindowTests.Spoken(() =>
			{
				form.PrimaryRecoContext.EmulateRecognition(phrase);
				Application.DoEvents();
			});
		}

		[Fact]
		public void FirstStartThroughBothWindowsWithANewNameIsWokenByItInTheSameRun()
		{
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, NameValue, "Zorby");
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				AppResources.WriteSetting(FormMainBRALERIX.SetupKey, VoiceDone, "");
				Timer user = new Timer { Interval = 50 };
				user.Tick += (sender, e) =>
				{
					VoiceSettingsForm window = Open<VoiceSettingsForm>();
					if (window == null || window.voiceSelector == null) return;
					user.Stop();
					Rename(window);
				};
				user.Start();
				DeviceWizard(form, wizard => wizard.CancelButton);

				Assert.Equal("Quibble", AppResources.ReadSetting(FormMainBRALERIX.OptionsKey, NameValue, 0));
				Assert.True(Hear(form, "Quibble").Contains(form.StatusText.Trim()));
			}
			finally
			{
				form.Dispose();
			}
		}

		[Fact]
		public void TheVoiceMenusNewNameReplacesTheOldOneAndWakesTheAssistant()
		{
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, NameValue, "Zorby");
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				form.MenuLanguageItem.PerformClick();
				Rename(Open<VoiceSettingsForm>());

				Assert.Equal("Quibble", AppResources.ReadSetting(FormMainBRALERIX.OptionsKey, NameValue, 0));
				Assert.Equal("Quibble", form.DataViewHostInstance.NoteBox.Text);
				Assert.True(Hear(form, "Quibble").Contains(form.StatusText.Trim()));
			}
			finally
			{
				form.Dispose();
			}
		}
	}
}
