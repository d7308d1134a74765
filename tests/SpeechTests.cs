using System;
using System.IO;
using System.Windows.Forms;
using BRALERIX;
using SpeechLib;
using Xunit;

namespace BRALERIX.Tests
{
	public class SpeechTests
	{
		[Fact]
		public void SpokenNumbersBecomeValues()
		{
			SpokenNumberParser parser = new SpokenNumberParser();
			string units = "1 2";
			Assert.Equal(12, parser.ParseUnits(ref units));
			Assert.Equal(23, parser.ParseLargeNumber("20 3"));
			Assert.Equal(0.25, parser.ParseFraction("2 5"), 10);
			string error = null;
			Assert.Equal(100, parser.ApplyOperation(50, 200, 10, ref error));
			Assert.Equal("", error);
		}

		[Fact]
		public void DivisionByZeroAnswersWithAMessageNotAValue()
		{
			SpokenNumberParser parser = new SpokenNumberParser();
			string error = null;
			Assert.Equal(0, parser.ApplyOperation(0, 8, 5, ref error));
			Assert.NotEqual("", error);
			Assert.Equal(4, parser.ApplyOperation(2, 8, 5, ref error));
		}

		[Fact]
		public void StoredPrecisionIsClampedAndWrittenBack()
		{
			SpokenNumberParser parser = new SpokenNumberParser();
			parser.SavePrecision(new NumericUpDown { Value = 15 });
			Assert.Equal(9, parser.LoadPrecision());
			Assert.Equal(9, new SpokenNumberParser().LoadPrecision());
		}

		[Fact]
		public void ChosenVoiceAndRateComeBackNextTime()
		{
			VoiceRegistryStore store = new VoiceRegistryStore();
			store.VoiceKeyNames.Add("VoiceA");
			store.VoiceKeyNames.Add("VoiceB");
			ComboBox voices = Combo(2), rates = Combo(21);
			voices.SelectedIndex = 1;
			rates.SelectedIndex = 13;
			store.SaveSelections(ref voices, ref rates);

			VoiceRegistryStore next = new VoiceRegistryStore();
			next.VoiceKeyNames.AddRange(store.VoiceKeyNames);
			ComboBox voices2 = Combo(2), rates2 = Combo(21);
			next.RestoreSelections(ref voices2, ref rates2);
			Assert.Equal(1, voices2.SelectedIndex);
			Assert.Equal("VoiceB", next.SelectedVoiceName);
			Assert.Equal(13, rates2.SelectedIndex);
			Assert.Equal("3", AppResources.ReadSetting("Software\\BRALERIX", "TTSSpeed", 0));
		}

		[Fact]
		public void TheAssistantsNameInTheGrammarBuiltAtStartWakesIt()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				int heard = 0;
				form.PrimaryRecoContext.Recognition += (stream, position, type, result) => heard = result.PhraseInfo.Rule.Id;
				form.GrammarStage = 0;
				string name = form.DisplayName != "" ? form.DisplayName : StringDecoder.DecodeText("ᒹᒪᒵ");
				form.PrimaryRecoContext.EmulateRecognition(name);
				Application.DoEvents();
				Assert.Equal(10, heard);
				// Woken up, it listens for commands.
				Assert.Equal(1, form.GrammarStage);
			}
			finally
			{
				Close(form);
			}
		}

		[Fact]
		public void ANewNameTypedInTheSettingsIsHeardInPlaceOfTheOld()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			string old = form.DataViewHostInstance.NoteBox.Text;
			try
			{
				int heard = 0;
				form.PrimaryRecoContext.Recognition += (stream, position, type, result) => heard = result.PhraseInfo.Rule.Id;
				form.PrimaryRecoContext.FalseRecognition += (stream, position, result) => heard = -1;
				form.DataViewHostInstance.NoteBox.Text = "Orla Quinn";
				form.DataViewHostInstance.HidePrimaryPanel(form.DataViewHostInstance.NoteBox, EventArgs.Empty);
				form.PrimaryRecoContext.EmulateRecognition("Orla Quinn");
				Assert.Equal(10, heard);
				form.PrimaryRecoContext.EmulateRecognition(old != "" ? old : StringDecoder.DecodeText("ᒹᒪᒵ"));
				Assert.Equal(-1, heard);
			}
			finally
			{
				form.DataViewHostInstance.NoteBox.Text = old;
				form.DataViewHostInstance.HidePrimaryPanel(form.DataViewHostInstance.NoteBox, EventArgs.Empty);
				Close(form);
			}
		}

		[Fact]
		public void BuildersRefuseAWrongKeyAndAddNoRule()
		{
			SpInProcRecoContext context = new SpInprocRecognizerClass().CreateRecoContext();
			ISpeechRecoGrammar grammar = context.CreateGrammar(0);
			SpeechGrammarBuilder builder = new SpeechGrammarBuilder();
			string error = "";
			Assert.False(builder.BuildNamedRuleGrammar(ref grammar, 19800620, ref error, 10, "Tessa", false, ""));
			Assert.False(builder.BuildGrammar(ref grammar, "a wrong key", 3000));
			Assert.False(builder.BuildStartGrammar(ref grammar, 19480625, ref error, false));
			Assert.Equal(0, grammar.Rules.Count);
			Assert.True(builder.BuildNamedRuleGrammar(ref grammar, 19800621, ref error, 10, "Tessa", false, ""));
			Assert.Equal(10, grammar.Rules.Item(0).Id);
		}

		[Fact]
		public void SpokenReminderGetsItsTimeOnlyWithTheRightToken()
		{
			ReminderParser parser = new ReminderParser();
			bool success = false;
			DateTime due = DateTime.MinValue;
			string phrase = "90 " + StringDecoder.DecodeText("ᒶᒲᒷᒾᒽᒮᒼ");
			Assert.Equal(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉᓢᓘᓞᒉᓊᓛᓎᒉᓗᓘᓝᒉᓊᓞᓝᓑᓘᓛᓒᓣᓎᓍᒉᓝᓘᒉᓞᓜᓎᒉᓝᓑᓒᓜᒉᓏᓎᓊᓝᓞᓛᓎ"), parser.BuildTimeDescription(phrase, 3288517.06, ref success, ref due));
			Assert.False(success);
			Assert.Equal(DateTime.MinValue, due);

			DateTime before = DateTime.Now;
			string answer = parser.BuildTimeDescription(phrase, 3288517.0621198, ref success, ref due);
			Assert.True(success);
			Assert.InRange(due, before.AddMinutes(90), DateTime.Now.AddMinutes(90));
			Assert.EndsWith(StringDecoder.DecodeText("ᒗᒉᒲᓜᒉᓝᓑᓊᓝᒉᓛᓒᓐᓑᓝᒨ"), answer);

			// A time of the afternoon for tomorrow, said on the 24-hour clock, stays in the afternoon.
			Assert.True(parser.BuildTimeDescription(StringDecoder.DecodeText("ᒽᒸᒶᒸᒻᒻᒸᓀ") + " 14:30", 3288517.0621198, ref success, ref due).Length > 0);
			Assert.True(success);
			Assert.Equal(DateTime.Today.AddDays(1).AddHours(14.5), due);
		}

		[Fact]
		public void AlarmInTheDataFileFiresFromTheSchedulersTimer()
		{
			string file = FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒼᓌᓛᓒᓙᓝᓜᒗᓡᓖᓕ");
			Scripts scripts = new Scripts();
			// This minute and the next, so the check falls due whenever the minute turns.
			foreach (DateTime at in new DateTime[] { DateTime.Now, DateTime.Now.AddMinutes(1) })
				scripts.dailyAlarms.Rows.Add(StringDecoder.DecodeText("ᒸᒷ"), at.ToString("H:mm"), StringDecoder.DecodeText("ᓍᓊᓒᓕᓢ"), "no call", "Water the plants");
			Directory.CreateDirectory(FormMainBRALERIX.SharedStringB);
			scripts.WriteXml(file);
			// The scheduler's tick is joined on the first start in a process, as this one is.
			FormMainBRALERIX.IsStartupComplete = false;
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				Assert.Equal(2, form.DataViewHostInstance.AlarmSchedulerInstance.scripts.dailyAlarms.Count);
				form.DataViewHostInstance.AlarmSchedulerInstance.alarmTimer.Interval = 100;
				for (DateTime end = DateTime.Now.AddSeconds(5); !(form.LastCommandHeard ?? "").Contains("Water the plants") && DateTime.Now < end; )
					Application.DoEvents();
				Assert.Contains("Water the plants", form.LastCommandHeard);
			}
			finally
			{
				Close(form);
				File.Delete(file);
			}
		}

		[Fact]
		public void InterruptionSettingsOfMicrophoneAndPhoneComeBackApart()
		{
			string high = StringDecoder.DecodeText("ᒱᓊᓛᓍᓎᓛ"), veryLow = StringDecoder.DecodeText("ᒮᓊᓜᓒᓎᓜᓝ");
			new SpeechRecognitionSettings().SetInteruptionToRegistry(veryLow);
			RegistrySpeechSettings phone = new RegistrySpeechSettings();
			phone.SetInteruptionToRegistry(high);
			Assert.Equal(InterruptionMode.High, phone.CurrentInterruption);

			ComboBox phoneBox = new ComboBox(), micBox = new ComboBox();
			RegistrySpeechSettings phoneAgain = new RegistrySpeechSettings();
			SpeechRecognitionSettings micAgain = new SpeechRecognitionSettings();
			phoneAgain.GetInterruptionFromRegistry(ref phoneBox);
			micAgain.GetInterruptionFromRegistry(ref micBox);
			Assert.Equal(InterruptionMode.High, phoneAgain.CurrentInterruption);
			Assert.Equal(high, phoneBox.Text);
			Assert.Equal(InterruptionMode.VeryLow, micAgain.CurrentInterruption);
			Assert.Equal(InterruptionMode.Medium, micAgain.ParseInterruptionSetting("louder"));
		}

		[Fact]
		public void LevelFactorScalesTheBaseLevelsWithinTheirBounds()
		{
			SpeechRecognitionSettings settings = new SpeechRecognitionSettings();
			settings.BaseLevels = new int[] { 70, 40, 10 };
			settings.ComputeLevelBounds();
			settings.ApplyLevel(false, 1f);
			Assert.Equal(new int[] { 70, 40, 10 }, settings.PropertyValues);
			settings.ApplyLevel(false, 5f);
			Assert.Equal(new int[] { 90, 60, 30 }, settings.PropertyValues);
			settings.ApplyLevel(false, 0.1f);
			Assert.Equal(new int[] { 50, 20, 1 }, settings.PropertyValues);
		}

		[Fact]
		public void VoiceAndRecognizerTakeTheChosenDevicesButFindNoPhoneLine()
		{
			SpVoice voice = new SpVoiceClass();
			SpInprocRecognizerClass recognizer = new SpInprocRecognizerClass();
			TTSAudioClass.SetSelectedOutputName(voice.GetAudioOutputs().Item(0).GetDescription());
			SREAudioClass.PreferredAudioInput = recognizer.GetAudioInputs().Item(0).GetDescription();
			Assert.True(TTSAudioClass.SetTTSSpVoice(ref voice, 1));
			Assert.True(SREAudioClass.SetRecognitionListening(ref recognizer, 1));
			Assert.Equal(recognizer.GetAudioInputs().Item(0).Id, recognizer.AudioInput.Id);

			Assert.False(TTSAudioClass.SetTTSSpVoice(ref voice, 3));
			Assert.False(SREAudioClass.SetRecognitionListening(ref recognizer, 2));
			Assert.Equal(SpeechRecognizerState.SRSActive, recognizer.State);
		}

		[Fact]
		public void SavedRateReachesEveryVoiceAtStart()
		{
			TTSAudioClass.SetVoiceRate(2);
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				Assert.Equal(2, form.PrimaryVoice.Rate);
				Assert.Equal(2, form.QuaternaryVoice.Rate);
			}
			finally
			{
				Close(form);
				TTSAudioClass.SetVoiceRate(0);
			}
		}

		/// <summary>
		/// Ends a window the harness started, and what it left running for the next tests: the
		/// message-box answering and the open log file.
		/// </summary>
		static void Close(FormMainBRALERIX form)
		{
			form.Dispose();
		}

		static ComboBox Combo(int items)
		{
			ComboBox combo = new ComboBox();
			for (int i = 0; i < items; i++) combo.Items.Add("item " + i);
			return combo;
		}
	}
}
