/*
 * Gives the main window its startup sequence and the picture swaps behind its image buttons. Four
 * button handlers move a button's picture among eighteen image resources, and GetButtonState reads
 * the picture back as On, Off or Waiting, so the reported state comes from the picture alone.
 * InitializeServices creates the logger, the shared splash form and the speech device manager.
 * StartApplication then reuses that splash and reports progress on it while it loads voices,
 * panels, grammars and settings. It ends by closing the logger, starting UpdateTimer and showing
 * or hiding the window, and since it calls Logger.Log before any null check, Logger must already
 * be set, as InitializeServices does.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Resources;

using System.Threading;
using System.Net.Sockets;
using System.Data.SqlClient;

namespace BRALERIX
{
	internal partial class FormMainBRALERIX : System.Windows.Forms.Form
	{
		/// <summary>
		/// What a two-state button shows: on, off, or waiting for the change to take.
		/// </summary>
		internal enum ButtonState
		{
			On,
			Off,
			Waiting
		}

		/// <summary>
		/// How far the connect service trial has got, as the licence client reports it.
		/// </summary>
		internal enum ConnectTrialStatus
		{
			/// <summary>
			/// The only member, so it is also the default value (0), which bgy holds until
			/// something assigns it.
			/// </summary>
			ForTryOrPurchase
		}

		/// <summary>
		/// Passed by reference to Narration.UseTrialCredit in RefreshTitle, which can overwrite it
		/// there.
		/// </summary>
		internal ConnectTrialStatus bgy;

		/// <summary>
		/// Swaps each of six base images for its counterpart, and every pair stays in the same On,
		/// Off or Waiting group of GetButtonState, so the reported state does not change. Images
		/// are compared by reference because Image doesn't overload ==, and any other picture is
		/// left as it is. A sender that isn't a Button makes the cast throw.
		/// </summary>
		internal void ToggleButtonImageOn(object sender, System.EventArgs e)
		{
			System.Drawing.Image img = ((Button)sender).Image;
			if (img == AppResources.ale) {
				((Button)sender).Image = AppResources.alg;
			} else if (img == AppResources.ala) {
				((Button)sender).Image = AppResources.alc;
			} else if (img == AppResources.ali) {
				((Button)sender).Image = AppResources.alk;
			} else if (img == AppResources.alq) {
				((Button)sender).Image = AppResources.als;
			} else if (img == AppResources.alm) {
				((Button)sender).Image = AppResources.alo;
			} else if (img == AppResources.alu) {
				((Button)sender).Image = AppResources.alw;
			}
		}

		/// <summary>
		/// Exact inverse of ToggleButtonImageOn: each of its six results goes back to the base
		/// image it came from, e.g. alg back to ale.
		/// </summary>
		internal void ToggleButtonImageOff(object sender, System.EventArgs e)
		{
			System.Drawing.Image img = ((Button)sender).Image;
			if (img == AppResources.alg) {
				((Button)sender).Image = AppResources.ale;
			} else if (img == AppResources.alc) {
				((Button)sender).Image = AppResources.ala;
			} else if (img == AppResources.alk) {
				((Button)sender).Image = AppResources.ali;
			} else if (img == AppResources.als) {
				((Button)sender).Image = AppResources.alq;
			} else if (img == AppResources.alo) {
				((Button)sender).Image = AppResources.alm;
			} else if (img == AppResources.alw) {
				((Button)sender).Image = AppResources.alu;
			}
		}

		/// <summary>
		/// Acts only on the six images that ToggleButtonImageOn produces, moving each to a third
		/// variant in the same state group. A button still showing a base image such as ale is not
		/// changed by a press.
		/// </summary>
		internal void ShowButtonPressed(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Drawing.Image img = ((Button)sender).Image;
			if (img == AppResources.alg) {
				((Button)sender).Image = AppResources.alh;
			} else if (img == AppResources.alc) {
				((Button)sender).Image = AppResources.ald;
			} else if (img == AppResources.alk) {
				((Button)sender).Image = AppResources.all;
			} else if (img == AppResources.als) {
				((Button)sender).Image = AppResources.alt;
			} else if (img == AppResources.alo) {
				((Button)sender).Image = AppResources.alp;
			} else if (img == AppResources.alw) {
				((Button)sender).Image = AppResources.alx;
			}
		}

		/// <summary>
		/// Undoes ShowButtonPressed pair by pair, e.g. alh back to alg, which ToggleButtonImageOff
		/// can then return to ale.
		/// </summary>
		internal void ShowButtonReleased(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Drawing.Image img = ((Button)sender).Image;
			if (img == AppResources.alh) {
				((Button)sender).Image = AppResources.alg;
			} else if (img == AppResources.ald) {
				((Button)sender).Image = AppResources.alc;
			} else if (img == AppResources.all) {
				((Button)sender).Image = AppResources.alk;
			} else if (img == AppResources.alt) {
				((Button)sender).Image = AppResources.als;
			} else if (img == AppResources.alp) {
				((Button)sender).Image = AppResources.alo;
			} else if (img == AppResources.alx) {
				((Button)sender).Image = AppResources.alw;
			}
		}

		internal ButtonState GetButtonState(System.Windows.Forms.Button button)
		{
			System.Drawing.Image img = button.Image;
			// Each group holds one base image of every swap chain plus its two variants, e.g. ale,
			// alg and alh are all On, so swapping and pressing keep the state.
			if ((img == AppResources.ale) || (img == AppResources.alq) || (img == AppResources.alg) || (img == AppResources.alh) || (img == AppResources.als) || (img == AppResources.alt)) {
				return ButtonState.On;
			} else if ((img == AppResources.ala) || (img == AppResources.alm) || (img == AppResources.alc) || (img == AppResources.ald) || (img == AppResources.alo) || (img == AppResources.alp)) {
				return ButtonState.Off;
			} else if ((img == AppResources.ali) || (img == AppResources.alu) || (img == AppResources.alk) || (img == AppResources.all) || (img == AppResources.alw) || (img == AppResources.alx)) {
				return ButtonState.Waiting;
			}
			// A null image or any picture outside the eighteen falls back to Off.
			return ButtonState.Off;
		}

		/// <summary>
		/// Static and shaped like a ThreadExceptionEventHandler, it only passes the exception on to
		/// ErrorTrapper.ErrorHandler.HandleError.
		/// </summary>
		internal static void OnThreadException(object object0, System.Threading.ThreadExceptionEventArgs threadExceptionEventArgs0)
		{
			ErrorTrapper.ErrorHandler.HandleError(threadExceptionEventArgs0.Exception);
		}

		internal void ShowHelp(object sender, System.EventArgs e)
		{
			// The form is created on first use and kept in MortgageCalculatorFormInstance, so
			// later calls show the same instance again.
			if (MortgageCalculatorFormInstance == null) {
				MortgageCalculatorFormInstance = new MortgageCalculatorForm(this);
			}
			MortgageCalculatorFormInstance.Show();
			// The text is kept in LastCommandHeard before it is shown and spoken.
			LastCommandHeard = StringDecoder.DecodeText("ᒻᓎᓊᓍᓢᒉᓠᓒᓝᓑᒉᒽᓘᓞᓌᓑᒽᓘᓗᓎᒉᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒗᒉᒉᒹᓛᓎᓜᓜᒉᓝᓑᓎᒉᓜᓝᓊᓛᒉᓔᓎᓢᒉᓏᓘᓛᒉᓊᓞᓍᓒᓘᒉᓙᓛᓘᓖᓙᓝᓜᒗ");
			this.ShowAndSpeak(LastCommandHeard, true, true, false);
		}

		internal void ClearPhoneNumber()
		{
			// The chained assignment empties both the text box and CurrentStatus in one statement.
			DataViewHostInstance.InputTextBox.Text = CurrentStatus = "";
			DataViewHostInstance.InputTextBox.Enabled = false;
			IsGreetingPlayed = IsCallRinging = false;
		}

		internal void RefreshTitle()
		{
			// UseTrialCredit updates all five fields by reference: the pending seconds (CountValue)
			// are spent and HistoryCount becomes the seconds left.
			string logText = Narration.UseTrialCredit(ref bgy, ref CurrentTitle, ref DigitCount, ref CountValue, ref HistoryCount);
			// Both indices are reset to the freshly updated seconds left.
			PreviousIndex = LastIndex = HistoryCount;
			Logger.Log(logText);
			StatusLabel.Text = CurrentTitle;
		}

		/// <summary>
		/// Deletes files whose lower-cased names pass one of two tests: a first prefix, or a given
		/// suffix without a second prefix. GetFiles lists only the top directory, so subfolders are
		/// untouched, and a missing directory makes it throw.
		/// </summary>
		internal void DeleteOldFiles(string path)
		{
			System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] files = dirInfo.GetFiles();
			foreach (System.IO.FileInfo file in files) {
				// Lower-casing first makes the prefix and suffix tests ignore case.
				string name = file.Name.ToLower();
				if ((name.StartsWith(StringDecoder.DecodeText("ᓙᓊᓕᒗᓎᓡᓎᒗᓕᓒᓌᓎᓗᓜᓎᓜᒗ")) || (name.EndsWith(StringDecoder.DecodeText("ᒗᓕᓒᓌ")) && !name.StartsWith(StringDecoder.DecodeText("ᓙᓊᓕ"))))) {
					// The target is built by plain concatenation, so path must end with a
					// directory separator. The array from GetFiles is a snapshot, so deleting
					// inside the loop does not disturb the iteration.
					System.IO.File.Delete(path + file.Name);
				}
			}
		}

		internal void InitializeServices()
		{
			// A new Logger is made on every call, replacing any earlier one.
			Logger = new Logger();
			// The splash form is shared: whichever of this method and StartApplication runs first
			// creates it, and the other reuses it.
			StartupProgressForm formSplash = StartupProgressFormInstance ?? (StartupProgressFormInstance = new StartupProgressForm(EnableLogging));
			formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒽᓎᓡᓝᒖᓝᓘᒖᒼᓙᓎᓎᓌᓑᒉᒮᓗᓐᓒᓗᓎᓜᒗᒗᒗ"), 20);
			InitSpeechRecognition();
			// A recognizer that can't be created has disposed the window.
			if (IsDisposed) {
				return;
			}
			Loader.ApplyBralerixSettings();
		    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒗᒗᒗ"), 25);
			// Built only when none exists, so a later call keeps the first device type even if
			// HighAccuracy has changed. The type follows HighAccuracy as it stands after
			// ApplyBralerixSettings.
			if (SpeechDeviceManagerInstance == null) {
				SpeechDeviceManagerInstance = (HighAccuracy ? new SipAwareOutputDevice() : new SpeechDeviceManager());
			}
			// Logger is assigned at the start, so the null-conditional never skips the call here.
			Logger?.Flush();
		}

		internal void StartApplication()
		{
			// The main window stays hidden while the splash shows progress, and the end of the
			// method shows or hides it again.
			Hide();
			StartupProgressForm formSplash = StartupProgressFormInstance ?? (StartupProgressFormInstance = new StartupProgressForm(EnableLogging));
			try {
				formSplash.Show();
				// With IsInitializing set, voices, panels and speech events are not set up again.
				if (!IsInitializing) {
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒶᓊᓒᓗᒉᒿᓘᓒᓌᓎᒗᒗᒗ"), 30);
					InitVoices();
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒿᓊᓛᓒᓊᓋᓕᓎᓜᒗᒗᒗ"), 31);
					SetUpPanels();
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒼᓙᓎᓎᓌᓑᒉᒻᓎᓌᓘᓐᓗᓒᓝᓒᓘᓗᒗᒗᒗ"), 57);
					AttachSpeechEvents();
				}
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒾᓜᓎᓛᒉᒸᓙᓝᓒᓘᓗᓜᒗᒗᒗ"), 60);
				ReadControlFile();
				if (SpeechTranscriptFormInstance != null) {
					SpeechTranscriptFormInstance.StartSession(DisplayName);
				}
				if (!IsAutoStart) {
					CleanUpMemory();
				} else if (SipPhone != null) {
					SipPhone.ReloadSettings(DisplayName);
					SipPhone.RebuildRecentMenu(IsInitializing);
				}
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒰᓛᓊᓖᓖᓊᓛᓜᒗᒗᒗ"), 65);
				InitializeGrammars();
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒪᓞᓍᓒᓘᒗᒗᒗ"), 66);
				StartRecognition();
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒬᓘᓗᓝᓛᓘᓕᓜᒗᒗᒗ"), 67);
				DataViewHostInstance.LoadSettings();
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒹᒪᒵᒉᒼᓑᓎᓎᓝᒉᒽᓒᓝᓕᓎᓜᒗᒗᒗ"), 68);
				LastCommandHeard = BuildGrammarStatus();
				if (LastCommandHeard != "") {
					PrimaryVoice.Speak(LastCommandHeard, SpeakFlagsAlternate);
				}
				bool boolean0 = ExcelReportProcessorInstance.LoadReplacementTable();
				// A false result from LoadReplacementTable is spoken to the user and also appended
				// to the progress text below.
				if (!boolean0) {
					LastCommandHeard = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + UserName + StringDecoder.DecodeText("ᒕᒉᒲᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓘᓙᓎᓗᒉᓝᓑᓎᒉᒻᓎᓐᓞᓕᓊᓛᒉᒮᓡᓙᓛᓎᓜᓜᓒᓘᓗᓜᒉᓜᓑᓎᓎᓝᒗ");
					PrimaryVoice.Speak(LastCommandHeard, SpeakFlagsAlternate);
				}
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒻᓎᓐᓎᓡᒉᒵᓘᓊᓍᓎᓍᒉ") + boolean0, 69);
				SpeechCommandPanelInstance.UpdateCommandItems(ItemList);
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒼᓙᓎᓎᓍᒉᒸᓙᓝᓒᓘᓗᓜᒗᒗᒗ"), 70);
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒉᒸᓙᓝᓒᓘᓗᓜᒗᒗᒗ"), 72);
				DataViewHostInstance.LevelUpDown.Value = SpokenNumberParserInstance.LoadPrecision();
				string diretorioConfiguracao = BrowserPanelInstance.LoadPresetLists();
				BrowserPanelInstance.ApplyItems();
				DataViewHostInstance.SetEditMode(false);
				DataViewHostInstance.RefreshSpeechProfiles();
				DataViewHostInstance.SetEditState(true, true);
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒹᒪᒵᒉᓀᓎᓋᒣ") + diretorioConfiguracao, 75);
				if (AutoReadAloud) {
					InitializeTimers();
				}
				// AdvancedMode copies DisplayOnly here and later decides whether
				// ApplyControlSettings runs.
				AdvancedMode = DisplayOnly;
				if (AdvancedMode) {
					ContactGrammarManagerInstance = new ContactGrammarManager();
					// BeginInvoke queues RestartRecognition on the form's own thread, so a
					// contacts change raised elsewhere doesn't touch controls directly.
					ContactGrammarManagerInstance.ContactsChanged += delegate { BeginInvoke(new MethodInvoker(RestartRecognition)); };
				}
				if (Active) {
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒗᒗᒗ"), 76);
					RunRecognitionLoop();
				}
				// Both flags are needed, e.g. DisplayOnly true with Active false gives false.
				CanUseTrial = DisplayOnly && Active;
				if (IsAutoStart) {
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒗᒗᒗ"), 80);
					if (SipPhone == null) {
						EnsureSipPhone();
					}
					RefreshVoiceStatus(false);
				} else {
					// Without auto start and outside display-only mode, the answer button and
					// auto-answer menu item are disabled, and ActionButton moves to (65, 510).
					if (!DisplayOnly) {
						AnswerButton.Hide();
						AnswerButton.Enabled = false;
						MenuAutoAnswerItem.Enabled = false;
						ActionButton.Location = new System.Drawing.Point(65, 510);
					}
				}
				DataViewHostInstance.ConfigureTabs();
			    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒗᒗᒗ"), 82);
				AppResources appResources = new AppResources();
				long long0 = appResources.MeasureNetworkDelay(true);
				// The measured delay picks one of three outcomes. Above 90,000,000 a message is
				// logged and spoken, above 1000 a second message naming UserName is spoken, and
				// otherwise nothing is said. For example, 5000 gives the second message.
				if (long0 > 90000000L) {
					Logger.Log(StringDecoder.DecodeText("ᒷᓘᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒉᓏᓘᓞᓗᓍ"));
					PrimaryVoice.Speak(StringDecoder.DecodeText("ᒲᒐᓖᒉᓗᓘᓝᒉᓊᓋᓕᓎᒉᓝᓘᒉᓌᓘᓗᓗᓎᓌᓝᒉᓝᓘᒉᓝᓑᓎᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓜᓘᒉᓜᓘᓖᓎᒉᓏᓎᓊᓝᓞᓛᓎᓜᒉᓖᓊᓢᒉᓗᓘᓝᒉᓋᓎᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒗ"), SpeakFlagsAlternate);
				} else if (long0 > 1000L) {
					PrimaryVoice.Speak(StringDecoder.DecodeText("ᒱᓎᓢᒉ") + UserName + StringDecoder.DecodeText("ᒗᒉᒉᒽᓑᓎᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᓜᓎᓎᓖᓜᒉᓜᓕᓘᓠᒗᒉᒉᒹᓕᓎᓊᓜᓎᒉᓎᓡᓌᓞᓜᓎᒉᓖᓎᒉᓒᓏᒉᒲᒐᓖᒉᓊᒉᓕᓒᓝᓝᓕᓎᒉᓜᓕᓞᓐᓐᓒᓜᓑᒉᓝᓘᓍᓊᓢᒗ"), SpeakFlagsAlternate);
				}
			} catch (System.Exception exception) {
				// Any failure in the block above is logged and shown in a message box, and startup
				// then goes on with the steps below instead of stopping.
				Logger.Log(StringDecoder.DecodeText("ᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᓠᓑᓎᓗᒉᓒᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᓖᓊᓒᓗᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒣᒉ") + exception.ToString());
				System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᓌᓊᓞᓐᓑᓝᒉᓠᓑᓎᓗᒉᓒᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᓖᓊᓒᓗᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒗᒉᒽᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓖᓊᓢᒉᓗᓘᓝᒉᓛᓞᓗᒉᓌᓘᓛᓛᓎᓌᓝᓕᓢᒗᑶᑳᑶᑳ") + exception.ToString(), StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"));
			}
			formSplash.ReportProgress(StringDecoder.DecodeText("ᒫᓞᓒᓕᓍᓒᓗᓐᒉᓝᓑᓎᒉᒬᓘᓖᓖᓊᓗᓍᒉᒵᓒᓋᓛᓊᓛᓢᒗᒗᒗ"), 83);
			if (!IsInitializing) {
				// First-start setup runs only outside initialization.
				RunFirstStartSetup();
			}
			// A cancelled setup window has ended the program.
			if (IsDisposed) {
				return;
			}
			// The rate chosen in the voice settings goes to every voice, on each start.
			TTSAudioClass.SetVoicesRate(ref PrimaryVoice, ref SecondaryVoice, ref TertiaryVoice, ref QuaternaryVoice, true);
			formSplash.ReportProgress(StringDecoder.DecodeText("ᒿᓘᓒᓌᓎᓜᒉᒼᓎᓝᓞᓙᒉᒬᓘᓖᓙᓕᓎᓝᓎᒗᒗᒗ"), 85);
			// When GrammarSlot02 can't be activated, the user is told both by voice and by message
			// box. If Active, ShutdownApplication(true) runs and the method carries on; otherwise
			// the form is disposed and the method returns.
			if (!this.TryActivateGrammar(GrammarSlot02, true, false)) {
				SpeakText(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓠᓒᓕᓕᒉᓗᓘᓝᒉᓋᓎᒉᓊᓋᓕᓎᒉᓝᓘᒉᓕᓘᓊᓍᒉᓌᓘᓖᓖᓊᓗᓍᓜᒗᒉᒉᒽᓑᓒᓜᒉᓖᓊᓢᒉᓋᓎᒉᓌᓊᓞᓜᓎᓍᒉᓋᓢᒉᓊᒉᓖᓒᓜᓜᓒᓗᓐᒉᓘᓛᒉᓌᓘᓛᓛᓞᓙᓝᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᓍᓛᓒᓟᓎᓛᒗᒉᒉᒹᓕᓎᓊᓜᓎᒉᓌᓑᓎᓌᓔᒉᓀᓒᓗᓍᓘᓠᓜᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒉᓝᓘᒉᓎᓗᓜᓞᓛᓎᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓏᓞᓗᓌᓝᓒᓘᓗᓒᓗᓐᒉᓙᓛᓘᓙᓎᓛᓕᓢᒗᒉᒉᒪᓕᓜᓘᒕᒉᓝᓛᓢᒉᓞᓗᓒᓜᓝᓊᓕᓕᓒᓗᓐᒉᓊᓗᓍᒉᓛᓎᒖᓒᓗᓜᓝᓊᓕᓕᓒᓗᓐᒉᒹᒪᒵᒗᒉᒉᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗᒉᒉᒰᓘᓘᓍᓋᓢᓎᒗ"));
				System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓕᓘᓌᓊᓕᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒕᒉᒉᒉᑳᓙᓎᓛᓑᓊᓙᓜᒉᓍᓞᓎᒉᓝᓘᒉᓊᒉᓖᓒᓜᓜᓒᓗᓐᒉᓘᓛᒉᓌᓘᓛᓛᓞᓙᓝᒉᓍᓛᓒᓟᓎᓛᒗᒉᒉᒉᑳᒹᒪᒵᒉᓖᓞᓜᓝᒉᓜᓑᓞᓝᒉᓍᓘᓠᓗᒉᓗᓘᓠᒗ"), StringDecoder.DecodeText("ᒹᒪᒵᒉᒬᓊᓗᓗᓘᓝᒉᒱᓎᓊᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (Active) {
					ShutdownApplication(true);
				} else {
					Dispose();
					return;
				}
			}
			// Grammar syncs run only with speech enabled. The timer and Outlook-related syncs also
			// need Active, reminders need IsCallRinging and times need IsLogEnabled.
			if (IsSpeechEnabled) {
				if (Active) {
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒉᒬᓘᓗᓝᓊᓌᓝᓜᒗᒗᒗ"), 86);
					this.StartAutoTimer(0);
				}
				if (Active) {
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒗᒗᒗ"), 87);
					OutlookSessionInstance.LoadAppointments(913609137);
					SyncGrammarAppointments();
					formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒉᒶᓊᓒᓕᒗᒗᒗ"), 88);
					SyncGrammarCallBack();
					formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒷᓘᓝᓎᓜᒗᒗᒗ"), 89);
					SyncGrammarTransfer();
					// CheckPendingResults runs only while the speaker is active and CommandGrammar
					// has no rules after the syncs above.
					if (IsSpeakerActive && (CommandGrammar.Rules.Count < 1)) {
						CheckPendingResults();
					}
				}
				if (IsCallRinging) {
				    formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒬᓊᓕᓕᒉᒫᓊᓌᓔᒗᒗᒗ"), 91);
					SyncGrammarReminders();
				}
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒭᓒᓛᓎᓌᓝᒉᒭᓒᓊᓕᒗᒗᒗ"), 92);
				SyncGrammarDigits();
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒗᒗᒗ"), 93);
				SyncGrammarSums();
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒬᓞᓛᓛᓎᓗᓌᓢᒗᒗᒗ"), 94);
				SyncGrammarItemPairs();
				if (IsLogEnabled) {
					formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒭᓒᓌᓝᓒᓘᓗᓊᓛᓢᒗᒗᒗ"), 95);
					SyncGrammarTimes();
				}
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒱᓎᓕᓙᒗᒗᒗ"), 96);
				SyncGrammarNumbers();
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒭᒽᒶᒯᒉᒬᓘᓖᓖᓊᓗᓍᓜᒗᒗᒗ"), 97);
				SyncGrammarHistory();
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᓀᓎᓊᓝᓑᓎᓛᒗᒗᒗ"), 98);
				SyncGrammarWeather();
				formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒹᒪᒵᒉᓀᓎᓋᒗᒗᒗ"), 99);
				SyncGrammarPresets();
			}
			formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒼᓌᓛᓒᓙᓝᓜᒉᓊᓗᓍᒉᒪᓕᓊᓛᓖᓜᒗᒗᒗ"), 100);
			DataViewHostInstance.StartMonitoring();
			formSplash.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒽᓘᓞᓌᓑᒽᓘᓗᓎᒉᒴᓎᓢᓜᒗᒗᒗ"), 105);
			SettingsPanelInstance.RefreshStatus();
			if (Active && !IsInitializing) {
				LoadOutlookPanelSettings();
			} else if (!Active) {
				MainTabs.Controls.Remove(AdvancedTab);
				this.SelectTab(DialTab);
				MainTabs.Padding = new System.Drawing.Point(25, 3);
				DialTab.Text = StringDecoder.DecodeText("ᒉᒉᒬᓘᓖᓖᓊᓗᓍᓜᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉ");
				ContactsTab.Text = StringDecoder.DecodeText("ᒉᒹᒪᒵᒉᓀᓎᓋᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉ");
				HelpTab.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᒭᓊᓝᓊᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉ");
			}
			if (AdvancedMode) {
				System.Windows.Forms.ListBox listBox0 = DataViewHostInstance.ProfilesList;
				System.Windows.Forms.CheckedListBox listBox1 = DataViewHostInstance.ItemList2;
				System.Windows.Forms.ComboBox comboBox0 = CalendarPanelInstance.FieldCombo4;
				// ApplyControlSettings receives locals by reference, so anything it assigns to
				// them changes only the locals, not the members they were read from.
				this.ApplyControlSettings(ref comboBox0, ref listBox0, ref listBox1, Active, DisplayOnly);
			}
			formSplash.ReportProgress(StringDecoder.DecodeText("ᒪᓕᓕᒉᒯᓒᓗᓒᓜᓑᓎᓍ"), 115);
			try {
				// Hours 0–11 pick the first text, 18–23 the second and 12–17 the third. For
				// example, 17:30 gives Hours 17 and so the third.
				int int0 = System.DateTime.Now.TimeOfDay.Hours;
				string string0 = "";
				if (int0 < 12) {
					string0 = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓖᓘᓛᓗᓒᓗᓐᒉ");
				} else if (int0 > 17) {
					string0 = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓎᓟᓎᓗᓒᓗᓐᒉ");
				} else {
					string0 = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓊᓏᓝᓎᓛᓗᓘᓘᓗᒉ");
				}
				string0 = string0 + UserName + StringDecoder.DecodeText("ᒗᒉᒉᒲᒐᓖᒉᓛᓎᓊᓍᓢᒗ");
				this.SpeakText(string0);
			} catch (System.Exception exception) {
				// A failure while speaking the greeting is only logged and reported, and startup
				// continues.
				Logger.Log(StringDecoder.DecodeText("ᒲᓖᒻᓎᓊᓍᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
				System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒹᒪᒵᒉᓌᓊᓗᓗᓘᓝᒉᓜᓙᓎᓊᓔᒉᓕᓘᓌᓊᓕᓕᓢᒊᑳᑳᒹᓎᓛᓑᓊᓙᓜᒉᓝᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒉᓜᓘᓞᓗᓍᒉᓌᓊᓛᓍᒕᒉᓘᓛᑳᓝᓑᓎᒉᓜᓎᓕᓎᓌᓝᓎᓍᒉᓟᓘᓒᓌᓎᒉᓖᓒᓐᓑᓝᒉᓗᓘᓝᒉᓋᓎᒉᓌᓘᓖᓙᓊᓝᓊᓋᓕᓎᒗᑳᑳᒹᓕᓎᓊᓜᓎᒉᓌᓑᓎᓌᓔᒉᒹᒪᒵᒉᒸᓙᓝᓒᓘᓗᓜᒉᒘᒉᒰᓎᓗᓎᓛᓊᓕᒉᒼᓎᓝᓝᓒᓗᓐᓜᒕᒉᓘᓛᑳᓝᓑᓎᒉᓀᓒᓗᓍᓘᓠᓜᒉᒼᓘᓞᓗᓍᓜᒉᓊᓗᓍᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒉᓌᓘᓗᓝᓛᓘᓕᒉᓙᓊᓗᓎᓕᒗᒉᒉᒉᒉᑳ"), StringDecoder.DecodeText("ᒹᒪᒵᒉᒬᓊᓗᓗᓘᓝᒉᒼᓙᓎᓊᓔ"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒹᓛᓘᓌᓎᓜᓜᒉᒬᓘᓖᓙᓕᓎᓝᓎ"));
			// The logger is flushed and closed at this point.
			if (Logger != null) {
				Logger.Flush();
				Logger.Close();
			}
			// UpdateTimer ticks every 1000 ms. fgi is attached only when IsInitializing is false,
			// and += adds another subscription on every such call.
			UpdateTimer.Interval = 1000;
			if (!IsInitializing) {
				UpdateTimer.Tick += fgi;
			}
			UpdateTimer.Start();
			// HoldStatus is true only when the stored setting, upper-cased, equals the constant,
			// so the case of the stored text doesn't matter.
			HoldStatus = ((string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒶᓊᓗᓞᓊᓕᓕᓢᒶᓞᓝᓎᓍ"), 0)).ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
			FinishStartup();
			CloseLoadingForm();
			// An unchecked tray option shows the window and its taskbar entry, and a checked one
			// hides both.
			if ((!StartupOptionsFormInstance.PreviousTrayChecked)) {
				this.ShowMainWindow(true);
				ShowInTaskbar = true;
			} else {
				HideMainWindow(false);
				ShowInTaskbar = false;
			}
			IsBusy = false;
			StartReadyTimer();
			// ApplyItems runs a second time here, after the window has been shown or hidden.
			BrowserPanelInstance.ApplyItems();
		}
	}
}
