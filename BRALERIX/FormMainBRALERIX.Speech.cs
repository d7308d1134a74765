/*
 * Builds the main form's helpers, timers and speech engines at startup, and rebuilds them on a
 * restart. SetUpPanels creates the helper objects and timers while a progress window shows rising
 * percentages. RunStartup re-reads the settings, then CleanUpMemory drops the objects the new
 * switches no longer need. InitSpeechRecognition must run before InitVoices and StartRecognition,
 * because it creates PrimaryVoice and the recognizer pairs they use. Switches are stored as text
 * through AppResources under OptionsKey; ReadOption and WriteOption convert them to and from bool.
 * The remaining handlers respond to setup windows closing, timer ticks and finished sound
 * playback.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Web;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using AxValtaVio;
using SpeechLib;
using FenreNia;
using ValraVex;



namespace BRALERIX
{
    internal partial class FormMainBRALERIX : Form
    {

        internal void SetUpPanels()
        {
            
            // The progress window may already exist, since HideAllWindows creates it the same way;
            // either way it takes EnableLogging as it stands when it is created.
            if (StartupProgressFormInstance == null) { StartupProgressFormInstance = new StartupProgressForm(EnableLogging); }
            // Each step reports a rising percentage, 32 to 52 in this method, so the bar advances
            // as each helper is built.
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᓀᓊᓝᓌᓑᒉᒼᓌᓛᓎᓎᓗᒗᒗᒗ"), 32);

            SpeechTranscriptFormInstance = new SpeechTranscriptForm(this);
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᓀᓎᓊᓝᓑᓎᓛᒗᒗᒗ"), 33);

            WeatherDataProviderInstance = new WeatherDataProvider();
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒽᓛᓊᓏᓏᓒᓌᒗᒗᒗ"), 34);

            ArticleSummarizerInstance = new ArticleSummarizer();
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒬᓞᓛᓛᓎᓗᓌᓢᒗᒗᒗ"), 35);

            CurrencyConverterInstance = new CurrencyConverter();
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒽᓒᓖᓎᒉᓘᓏᒉᒭᓊᓢᒗᒗᒗ"), 36);

            TimeZoneConverterInstance = new TimeZoneConverter();
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒱᓎᓕᓙᒗᒗᒗ"), 37);

            PathResolverInstance = new PathResolver();
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒗᒗᒗ"), 38);

            // No report follows this step, so the bar goes from 38 straight to 39, or to 40 when
            // IsLogEnabled is off.
            SpokenNumberParserInstance = new SpokenNumberParser();

            // The tracer is created only when IsLogEnabled is set. Otherwise DebugTracerInstance
            // keeps whatever value it had, and the 39 report is skipped.
            if (IsLogEnabled)
            {
                
                StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒭᓒᓌᓝᓒᓘᓗᓊᓛᓢᒗᒗᒗ"), 39);
                DebugTracerInstance = new DebugTracer();
            }

            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒻᓎᓐᓎᓡᒗᒗᒗ"), 40);
            ExcelReportProcessorInstance = new ExcelReportProcessor();

            // OutlookSessionInstance gets one of two implementations depending on HighAccuracy, and
            // Initialize runs only when Active is set.
            if (Active)
            {
                
                // Reported at 45, so the bar goes 40, 45, 50 when Active is set, and from 40
                // straight to 50 when it is not.
                StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒪᓝᓝᓊᓌᓑᓒᓗᓐᒉᓝᓘᒉᒸᓞᓝᓕᓘᓘᓔᒉᒗᒗᒗ"), 45);
                if (HighAccuracy)
                {
                    OutlookSessionInstance = new SoundAttachmentCleaner();
                }
                else
                {
                    OutlookSessionInstance = new OutlookSession();
                }
                OutlookSessionInstance.Initialize();
                // OnPollTick is attached only after Initialize, so it is joined to whatever
                // ReminderTimer the session exposes once initialized.
                OutlookSessionInstance.ReminderTimer.Elapsed += OnPollTick;
            }


            // SipPhone may be null here, for example after CleanUpMemory dropped it with
            // IsAutoStart off; only an existing phone reloads its recent numbers.
            if (SipPhone != null) { SipPhone.LoadRecentNumbers(); }

            // Clearing first means CallHistory holds exactly ten zeros after every call, rather
            // than growing by ten each time SetUpPanels runs.
            CallHistory.Clear();
            for (int Index = 0; Index < 10; Index++) { CallHistory.Add(0); }
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒰᓛᓊᓖᓖᓊᓛᒉᒫᓞᓒᓕᓍᓒᓗᓐᒉᒬᓕᓊᓜᓜᒗᒗᒗ"), 50);


            // The grammar builder depends on HighAccuracy alone, unlike the session above, which
            // also needs Active.
            if (HighAccuracy)
            {
                SpeechGrammarBuilderInstance = new DefaultGrammarBuilder();
            }
            else
            {
                SpeechGrammarBuilderInstance = new SpeechGrammarBuilder();
            }
            StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒽᓒᓖᓎᓛᓜᒗᒗᒗ"), 52);


            // Each timer is created and wired only while its field is null, so a second
            // SetUpPanels neither makes another timer nor adds a second Tick handler. None of the
            // three is started here.
            if (BlinkTimer == null)
            {
                BlinkTimer = new System.Windows.Forms.Timer();
                BlinkTimer.Interval = 1000;
                BlinkTimer.Tick += new EventHandler(OnBlinkTimerTick);
            }

            if (RetryTimer == null)
            {
                RetryTimer = new System.Windows.Forms.Timer();
                RetryTimer.Interval = 1000;
                RetryTimer.Tick += new EventHandler(OnRetryTimerTick);
            }


            // PollTimer2 ticks every 100 ms, ten times as often as the two one-second timers
            // above.
            if (PollTimer2 == null)
            {
                PollTimer2 = new System.Windows.Forms.Timer();
                PollTimer2.Interval = 100;
                PollTimer2.Tick += new EventHandler(OnPollTimer2Tick);
            }



            // Unlike the timers, this subscription has no null guard. OnTrayHover runs whenever
            // the start options window is shown or hidden, but acts only on hiding.
            StartupOptionsFormInstance.VisibleChanged += new System.EventHandler(OnTrayHover);

        }

        /// <summary>
        /// Restarts the application under IsBusy and IsInitializing. IsInitializing is cleared
        /// after StartApplication returns; IsBusy is not reset in this method.
        /// </summary>
        internal void RunStartup()
        {
            
            IsBusy = true;
            IsInitializing = true;
            StopTimer();
            // Saving the typed values before the reread stops ReadControlFile from replacing them
            // with older stored ones.
            RefreshGuiFields(true);
            ReadControlFile();
            // This runs after the reread, so switches set by ReadControlFile, such as DisplayOnly
            // and AutoReadAloud, already hold their new values when CleanUpMemory decides what to
            // drop.
            CleanUpMemory();
            StartApplication();
            IsInitializing = false;
        }

        /// <summary>
        /// Hides the main form, the phone window and the transcript window, and clears the menu
        /// checks that track them. The phone and transcript steps are skipped when those forms are
        /// null. The method ends by making sure a progress window exists.
        /// </summary>
        internal void HideAllWindows()
        {
            this.Hide();
            MainMenuItem.Checked = false;
            if (SipPhone != null)
            {
                SipPhone.Hide();
                MenuAutoAnswerItem.Checked = false;
            }
            
            if (SpeechTranscriptFormInstance != null)
            {
                SpeechTranscriptFormInstance.Hide();
                ControlMenuItem.Checked = false;
            }
            if (StartupProgressFormInstance == null) { StartupProgressFormInstance = new StartupProgressForm(EnableLogging); }
        }

        /// <summary>
        /// Each object is released only when the switch that needs it is off, so with every switch
        /// on this keeps everything. If a step throws, the exception is logged and the remaining
        /// steps, including the collection, are skipped.
        /// </summary>
        internal void CleanUpMemory()
        {
            try
            {
                if (!DisplayOnly && SkypeControllerInstance != null)
                {
                    SkypeControllerInstance.ToggleContactsTab(true);
                    SkypeControllerInstance = null;
                }
                // The call state is kept only when DisplayOnly and AutoReadAloud are both on; if
                // either is off, it is dropped.
                if (!DisplayOnly || !AutoReadAloud)
                {
                    ActiveCallStateInstance = null;
                }

                if (!IsAutoAnswer)
                {
                    PhoneDevice = null;
                }

                if (!AdvancedMode)
                {
                    ContactGrammarManagerInstance = null;
                }

                // Without IsAutoStart the phone form is closed and the phone is unlinked from its
                // control before the field is cleared. IsDeviceConnected is cleared only when a
                // phone object existed.
                if (!IsAutoStart)
                {
                    ClosePhoneForm();
                    if (SipPhone != null)
                    {
                        IsDeviceConnected = false;
                        SipPhone.SipControl = null;
                        SipPhone = null;
                    }
                    
                    if (StatusTimer != null)
                    {
                        // The status timer is disposed so it stops firing, then nulled so later
                        // null checks see that it is gone.
                        StatusTimer.Dispose();
                        StatusTimer = null;
                    }
                }
                
                IsCollecting = false;
                // The collection runs after every reference above has been cleared, so the
                // released objects can be reclaimed in this pass.
                GC.Collect();

            }
            catch (Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒭᓒᓜᓙᓘᓜᓎᒾᓗᓞᓜᓎᓍᒹᓑᓘᓗᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }
        }

        /// <summary>
        /// Creates and starts the timer only while PollTimer is null; otherwise the call does
        /// nothing. Its tick goes to OnReadyTimerTick.
        /// </summary>
        internal void StartReadyTimer()
        {
            if (PollTimer == null)
            {
                PollTimer = new System.Windows.Forms.Timer();
                PollTimer.Interval = 1;
                PollTimer.Tick += new EventHandler(OnReadyTimerTick);
                PollTimer.Start();
            }
        }

        internal void OnReadyTimerTick(object sender, System.EventArgs ex)
        {
            // The tray choice recorded by the start options window decides whether the main window
            // hides.
            if (StartupOptionsFormInstance.PreviousTrayChecked)
            {
                HideMainWindow(false);
            }
            // Disposing on the first tick stops the timer, so this handler runs once.
            PollTimer.Dispose();
        }

        /// <summary>
        /// Builds the primary in-process recognizer and its context and hands them to a
        /// SpeechRecognitionSettings loader. It then does the same for the secondary pair with
        /// RegistrySpeechSettings, and finally creates PrimaryVoice. Both contexts start disabled,
        /// so nothing is recognized until StartRecognition enables the primary one. If the primary
        /// pair fails, the user is told, the form is disposed and the method returns before any
        /// later step.
        /// </summary>
        internal void InitSpeechRecognition()
        {
            //Speech Recognition Inproc
            try
            {
                PrimaryRecognizer = new SpInprocRecognizerClass();
                Loader = new SpeechRecognitionSettings();
                PrimaryRecoContext = (SpInProcRecoContext)PrimaryRecognizer.CreateRecoContext();
                PrimaryRecoContext.State = SpeechRecoContextState.SRCS_Disabled;
            }
            catch (Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒉᒲᓗᓒᓝᓒᓊᓕᓒᓣᓊᓝᓒᓘᓗᒉᒮᓛᓛᓘᓛᒉᓒᓗᒉᒰᓎᓝᒉᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᓜᒉᒦᒉ") + ex.ToString());
                MessageBox.Show(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓙᓎᓎᓌᓑᒉᒻᓎᓌᓘᓐᓗᓒᓝᓒᓘᓗᒉᓒᓜᒉᓗᓘᓝᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒗᒉᒉᒉᑳᒽᓑᓒᓜᒉᓖᓊᓢᒉᓋᓎᒉᓌᓊᓞᓜᓎᓍᒉᓋᓢᒉᓊᓗᒉᓒᓗᓌᓘᓖᓙᓕᓎᓝᓎᒉᓒᓗᓜᓝᓊᓕᓕᓊᓝᓒᓘᓗᒉᒉᒉᑳᓘᓏᒉᓝᓑᓎᒉᒼᓙᓎᓎᓌᓑᒉᒪᓍᓍᒖᒲᓗᒉᓏᓘᓛᒉᒲᓗᓝᓎᓛᓗᓎᓝᒉᒮᓡᓙᓕᓘᓛᓎᓛᒕᒉᓘᓛᒉᒉᒉᑳᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒸᓏᓏᓒᓌᓎᒉᒛᒙᒙᒜᒗᒉᑳᑳᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓙᓎᓎᓌᓑᒉᓖᓞᓜᓝᒉᓋᓎᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒉᓝᓘᒉᓛᓞᓗᒉᒹᒪᒵᒗᒉᒉᑳᓀᓎᒉᓊᓙᓘᓕᓘᓐᓒᓣᓎᒉᓏᓘᓛᒉᓝᓑᓒᓜᒉᓒᓗᓌᓘᓗᓟᓎᓗᓒᓎᓗᓌᓎᒗᑳ"), StringDecoder.DecodeText("ᒷᓘᒉᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓙᓎᓎᓌᓑᒉᒻᓎᓌᓘᓐᓗᓒᓝᓒᓘᓗ"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Once the form is disposed, later steps must check IsDisposed, as
                // RunFirstStartSetup and WaitWhileOpen do.
                base.Dispose();
                return;
            }
            // This runs only when the try above succeeded; a failure disposes the form and
            // returns before this point.
            Loader.SetRecognizer(ref PrimaryRecoContext, ref PrimaryRecognizer);

            // Unlike the primary pair, an exception here is not caught in this method and reaches
            // the caller.
            SecondaryRecognizer = new SpInprocRecognizerClass();
            RegistrySpeechSettingsInstance = new RegistrySpeechSettings();
            SecondaryRecoContext = (SpInProcRecoContext)SecondaryRecognizer.CreateRecoContext();
            // The secondary context stays disabled; StartRecognition later sets
            // SecondaryRecognizer inactive with purge instead of enabling this context.
            SecondaryRecoContext.State = SpeechRecoContextState.SRCS_Disabled;
            RegistrySpeechSettingsInstance.SetRecognizer(ref SecondaryRecoContext, ref SecondaryRecognizer);


            ////Speech Voice
            PrimaryVoice = new SpVoiceClass();
           
        }

        /// <summary>
        /// Creates three more voices, lists the speech outputs on the settings page and assigns
        /// channels to all four voices. It then tests PrimaryVoice by speaking a short phrase. The
        /// combo box is copied into a local so it can be passed by reference, then written back to
        /// TargetBox.
        /// </summary>
        internal void InitVoices()
        {
            SecondaryVoice = new SpVoiceClass();
            TertiaryVoice = new SpVoiceClass();
            QuaternaryVoice = new SpVoiceClass();

            ComboBox cmbVoiceVoice = DataViewHostInstance.TargetBox;
            SpeechDeviceManagerInstance.PopulateTtsOutputs(PrimaryVoice, ref cmbVoiceVoice);
            SpeechDeviceManagerInstance.FillSpeechChannels(ref PrimaryVoice, ref SecondaryVoice, ref TertiaryVoice, ref QuaternaryVoice, ref cmbVoiceVoice, true, true);
            DataViewHostInstance.TargetBox = cmbVoiceVoice;

            try
            {
                // A failure in setting event interests or in speaking sends control to the catch,
                // which resets a stored device value and tries again.
                PrimaryVoice.EventInterests = SpeechVoiceEvents.SVEPrivate;
                PrimaryVoice.Speak(StringDecoder.DecodeText("ᒸᓗᓎᒉᓖᓘᓖᓎᓗᓝᒗ"), Flags: SpeakFlagsDefault);
            }
            catch (Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒿᓘᓒᓌᓎᒼᓎᓝᓞᓙᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());


                // CreateSubKey opens the key, or creates it if it is missing; the handle is closed
                // in the finally block.
                RegistryKey MyReg = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"));

                try
                {
                    // The stored value is read before it is reset. If the value is missing,
                    // GetValue returns null and ToString throws, which leads to the inner catch
                    // and its warning instead of the retry.
                    string MensajeError = MyReg.GetValue(StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")).ToString();
                    MyReg.SetValue(StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), StringDecoder.DecodeText(""));

                    // A second attempt with the same arguments; if it or the speech after it
                    // throws, the warning is shown instead of the information box.
                    SpeechDeviceManagerInstance.FillSpeechChannels(ref PrimaryVoice, ref SecondaryVoice, ref TertiaryVoice, ref QuaternaryVoice, ref cmbVoiceVoice, true, true);
                    DataViewHostInstance.TargetBox = cmbVoiceVoice;

                    PrimaryVoice.EventInterests = SpeechVoiceEvents.SVEPrivate;
                    PrimaryVoice.Speak(StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒗᒉᒉᒭᓞᓎᒉᓝᓘᒉᓊᓗᒉᓊᓞᓍᓒᓘᒉᓍᓒᓏᓏᓒᓌᓞᓕᓝᓢᒕᒉᒲᒉᓗᓎᓎᓍᓎᓍᒉᓝᓘᒉᓜᓎᓕᓎᓌᓝᒉᓊᒉᓗᓎᓠᒉᓜᓙᓎᓊᓔᓎᓛᒗᒉᒉᒲᒉᓑᓘᓙᓎᒉᓝᓑᓊᓝᒐᓜᒉᓘᓔᓊᓢᒗᒉᒉᒸᓗᓎᒉᒶᓘᓖᓎᓗᓝᒗ"), Flags: SpeakFlagsAlternate);

                    // The message joins five pieces: text, the old value (MensajeError), a
                    // separator, the value read back from the key after the retry, and a closing
                    // piece.
                    object[] MyMessage = new object[] { StringDecoder.DecodeText("ᒹᓎᓛᓑᓊᓙᓜᒉᓍᓞᓎᒉᓝᓘᒉᓊᒉᓖᓒᓜᓜᓒᓗᓐᒉᓘᓛᒉᓌᓘᓛᓛᓞᓙᓝᓎᓍᒉᓍᓛᓒᓟᓎᓛᒕᒉᒉᒉᒉᑳᒹᒪᒵᒉᓊᓞᓝᓘᓖᓊᓝᓒᓌᓊᓕᓕᓢᒉᓜᓎᓕᓎᓌᓝᓎᓍᒉᓊᒉᓗᓎᓠᒉᓊᓞᓍᓒᓘᒉᓘᓞᓝᓙᓞᓝᒉᓍᓎᓟᓒᓌᓎᒗᒉᒉᒉᑳᑳᒑᒉ"), MensajeError, StringDecoder.DecodeText("ᒉᒖᒖᒧᒉ"), MyReg.GetValue(StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")), StringDecoder.DecodeText("ᒉᒒᒉᒉᒉᑳ") };
                    MessageBox.Show(string.Concat(MyMessage), StringDecoder.DecodeText("ᒷᓎᓠᒉᒼᓙᓎᓊᓔᓎᓛᒉᒼᓎᓕᓎᓌᓝᓎᓍ"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex2)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒿᓘᓒᓌᓎᒻᓎᓝᓛᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex2.ToString());


                    MessageBox.Show(StringDecoder.DecodeText("ᒹᒪᒵᒉᓌᓊᓗᓗᓘᓝᒉᓜᓙᓎᓊᓔᒉᓕᓘᓌᓊᓕᓕᓢᒊᑳᑳᒹᓎᓛᓑᓊᓙᓜᒉᓝᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒉᓜᓘᓞᓗᓍᒉᓌᓊᓛᓍᒕᒉᓘᓛᑳᓝᓑᓎᒉᓜᓎᓕᓎᓌᓝᓎᓍᒉᓟᓘᓒᓌᓎᒉᓖᓒᓐᓑᓝᒉᓗᓘᓝᒉᓋᓎᒉᓌᓘᓖᓙᓊᓝᓊᓋᓕᓎᒗᑳᑳᒹᓕᓎᓊᓜᓎᒉᓌᓑᓎᓌᓔᒉᒹᒪᒵᒉᒸᓙᓝᓒᓘᓗᓜᒉᒘᒉᒰᓎᓗᓎᓛᓊᓕᒉᒼᓎᓝᓝᓒᓗᓐᓜᒕᒉᓘᓛᑳᓝᓑᓎᒉᓀᓒᓗᓍᓘᓠᓜᒉᒼᓘᓞᓗᓍᓜᒉᓊᓗᓍᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒉᓌᓘᓗᓝᓛᓘᓕᒉᓙᓊᓗᓎᓕᒗᒉᒉᒉᒉᑳ"), StringDecoder.DecodeText("ᒹᒪᒵᒉᒬᓊᓗᓗᓘᓝᒉᒼᓙᓎᓊᓔ"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                finally
                {
                    if (MyReg != null)
                    {
                        MyReg.Close();
                    }
                }
            }

        }

        /// <summary>
        /// Sets up input for both recognizers, enables the primary context and grammar slots 01 and
        /// 30, checks the local input, starts the synthesizer, prepares phone audio when needed,
        /// reads the microphone volume and turns listening on. The context step and the grammar
        /// step each have their own try, so a failure in one is logged without skipping the other.
        /// </summary>
        internal void StartRecognition()
        {
            ComboBox cmbVoiceSR = DataViewHostInstance.ActionBox;
            SpeechDeviceManagerInstance.PopulateSreInputs(PrimaryRecognizer, ref cmbVoiceSR);
            ////Speech Recognition Inprocc
            SpeechDeviceManagerInstance.ApplySreInput(ref SecondaryRecognizer, true);
            // The result of this check is not used, unlike the local check further down.
            SpeechDeviceManagerInstance.CheckSreInput(ref SecondaryRecognizer, AudioRoute.Remote);
            // SRSInactiveWithPurge stops the secondary engine and discards the audio it has
            // buffered.
            SecondaryRecognizer.State = SpeechRecognizerState.SRSInactiveWithPurge;
            SpeechDeviceManagerInstance.FillSpeechRecognitionRecognizer(ref PrimaryRecognizer, ref cmbVoiceSR, true, true);
            DataViewHostInstance.ActionBox = cmbVoiceSR;

            try
            {
                PrimaryRecoContext.State = SpeechRecoContextState.SRCS_Enabled;
            }
            catch (Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒿᓘᓒᓌᓎᒮᓟᓎᓗᓝᒲᓗᓝᓎᓛᓎᓜᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }
            try
            {
                // If setting either state throws, including when a slot is null, the catch resets
                // the stored input value and retries.
                GrammarSlot01.State = SpeechGrammarState.SGSEnabled;
                GrammarSlot30.State = SpeechGrammarState.SGSEnabled;
            }
            catch (Exception ex2)
            {
                Logger.Log(StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒰᓛᓊᓖᓖᓊᓛᒼᓝᓊᓝᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex2.ToString());

                RegistryKey MyReg = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"));

                try
                {
                    // Same reset-and-retry pattern as InitVoices, for the input side: the old
                    // value is kept for the message, the value is reset, the recognizer list is
                    // filled again and both grammars are enabled again.
                    string MensajeError = MyReg.GetValue(StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")).ToString();
                    MyReg.SetValue(StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), StringDecoder.DecodeText(""));

                    SpeechDeviceManagerInstance.FillSpeechRecognitionRecognizer(ref PrimaryRecognizer, ref cmbVoiceSR, true, true);

                    DataViewHostInstance.ActionBox = cmbVoiceSR;

                    GrammarSlot01.State = SpeechGrammarState.SGSEnabled;
                    GrammarSlot30.State = SpeechGrammarState.SGSEnabled;

                    PrimaryVoice.EventInterests = SpeechVoiceEvents.SVEPrivate;
                    PrimaryVoice.Speak(StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒗᒉᒉᒭᓞᓎᒉᓝᓘᒉᓊᓗᒉᓊᓞᓍᓒᓘᒉᓍᓒᓏᓏᓒᓌᓞᓕᓝᓢᒕᒉᒲᒉᓗᓎᓎᓍᓎᓍᒉᓝᓘᒉᓜᓎᓕᓎᓌᓝᒉᓊᒉᓗᓎᓠᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒗᒉᒉᒲᒉᓑᓘᓙᓎᒉᓝᓑᓊᓝᒐᓜᒉᓘᓔᓊᓢᒗ"), Flags: SpeakFlagsAlternate);

                    object[] MyMessage = new object[] { StringDecoder.DecodeText("ᒹᓎᓛᓑᓊᓙᓜᒉᓍᓞᓎᒉᓝᓘᒉᓊᒉᓖᓒᓜᓜᓒᓗᓐᒉᓘᓛᒉᓌᓘᓛᓛᓞᓙᓝᓎᓍᒉᓍᓛᓒᓟᓎᓛᒕᒉᒉᒉᒉᑳᒹᒪᒵᒉᓊᓞᓝᓘᓖᓊᓝᓒᓌᓊᓕᓕᓢᒉᓜᓎᓕᓎᓌᓝᓎᓍᒉᓊᒉᓗᓎᓠᒉᓊᓞᓍᓒᓘᒉᓒᓗᓙᓞᓝᒉᓍᓎᓟᓒᓌᓎᒗᒉᒉᒉᑳᑳᒑᒉ"), MensajeError, StringDecoder.DecodeText("ᒉᒖᒖᒧᒉ"), MyReg.GetValue(StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")), StringDecoder.DecodeText("ᒉᒒᒉᒉᒉᑳ") };
                    MessageBox.Show(string.Concat(MyMessage), StringDecoder.DecodeText("ᒷᓎᓠᒉᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒼᓎᓕᓎᓌᓝᓎᓍ"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex3)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒰᓛᓊᓖᓖᓊᓛᒻᓎᓝᓛᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex3.ToString());
                    MessageBox.Show(StringDecoder.DecodeText("ᒹᒪᒵᒉᓌᓊᓗᓗᓘᓝᒉᓑᓎᓊᓛᒉᓕᓘᓌᓊᓕᓕᓢᒊᑳᑳᒹᓎᓛᓑᓊᓙᓜᒉᓝᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒉᓜᓘᓞᓗᓍᒉᓌᓊᓛᓍᒨᑳᑳᒹᓕᓎᓊᓜᓎᒉᓌᓑᓎᓌᓔᒉᒹᒪᒵᒉᒸᓙᓝᓒᓘᓗᓜᒉᒘᒉᒰᓎᓗᓎᓛᓊᓕᒉᒼᓎᓝᓝᓒᓗᓐᓜᒕᒉᓘᓛᑳᓝᓑᓎᒉᓀᓒᓗᓍᓘᓠᓜᒉᒼᓘᓞᓗᓍᓜᒉᓊᓗᓍᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒉᓌᓘᓗᓝᓛᓘᓕᒉᓙᓊᓗᓎᓕᒗᒉᒉᒉᒉᑳ"), StringDecoder.DecodeText("ᒹᒪᒵᒉᒬᓊᓗᓗᓘᓝᒉᒱᓎᓊᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                finally
                {
                    if (MyReg != null)
                    {
                        MyReg.Close();

                    }

                }
            }
            // Runs whether or not the retry above succeeded. A false result is logged and
            // announced by the voice; an exception from that speech is only logged.
            if (!SpeechDeviceManagerInstance.CheckSreInput(ref PrimaryRecognizer, AudioRoute.Local))
            {
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓑᓊᓗᓐᓒᓗᓐᒉᓝᓑᓎᒉᒼᒻᒮᒉᓊᓞᓍᓒᓘᒉᓏᓘᓛᓖᓊᓝᒗ"));

                try
                {
                    PrimaryVoice.Speak(StringDecoder.DecodeText("ᒽᓑᓎᒉᓕᓘᓌᓊᓕᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒕᒉᓞᓜᓎᓍᒉᓋᓎᓏᓘᓛᓎᒕᒉᓖᓊᓢᒉᓑᓊᓟᓎᒉᓋᓎᓎᓗᒉᓛᓎᓖᓘᓟᓎᓍᒗᒉᒉᒬᓑᓎᓌᓔᒉᒸᓙᓝᓒᓘᓗᓜᒣᒉᒰᓎᓗᓎᓛᓊᓕᒉᒼᓎᓝᓝᓒᓗᓐᓜᒗ"), Flags: SpeakFlagsAlternate);

                }
                catch (Exception ex)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᒪᓞᓍᓒᓘᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                }
            }

            SpeechDeviceManagerInstance.InitializeSynthesizer();


            // Phone audio needs both switches. InitPhoneAudio checks HighAccuracy again itself and
            // may clear it.
            if (HighAccuracy && Active)
            {
                InitPhoneAudio();
            }


            try
            {
                // Both the phone and the recognizer must exist. The volume of the recognizer's
                // audio input goes to CurrentVolume and CurrentCallId alike.
                if (SipPhone != null && PrimaryRecognizer != null)
                {
                    CurrentCallId = CurrentVolume = ((ISpeechAudio)PrimaryRecognizer.AudioInputStream).Volume;
                }
            }
            catch (Exception ex)
            {
                // An exception whose message contains the decoded text at a position above 0 only
                // clears IsCallTransferring and logs a fixed line; any other exception is logged
                // with its details.
                if (ex.Message.IndexOf(StringDecoder.DecodeText("ᒙᓡᒡᒙᒙᒝᒞᒙᒙᒚ")) > 0)
                {
                    IsCallTransferring = false;
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒶᓒᓡᓎᓛᒉᒶᓒᓜᓜᓒᓗᓐᒉᒓᒓᒓᒓ"));

                }
                else
                {
                    Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒬᓞᓛᓛᓎᓗᓝᒿᓘᓕᓞᓖᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                }
            }

            // Listening is switched on last, whichever of the steps above failed.
            SetListeningState(true, StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᒉᒪᓞᓍᓒᓘ"));
        }

        /// <summary>
        /// Returns true only when this call creates the WavePlayer. With HighAccuracy off, or with
        /// a player already present, it returns false and only replaces PendingItems.
        /// </summary>
        internal bool InitPhoneAudio()
        {

            // The queue that OnPlaybackEnded plays from is emptied on every call, even when no
            // player is made.
            PendingItems = new ArrayList(0);
            bool Result = false;

            if (HighAccuracy && WavePlayerInstance == null)
            {
                try
                {
                    WavePlayerInstance = new WavePlayer();
                    WavePlayerInstance.FindOutputDevice(SpeechDeviceManagerInstance.GetTtsDeviceName());
                }
                catch (Exception ex)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓀᓊᓟᓎᒹᓕᓊᓢᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                    // OK continues. Cancel shuts the application down only while Active is set;
                    // otherwise startup goes on. If only FindOutputDevice threw,
                    // WavePlayerInstance is already set, so the check below still counts the
                    // player as present.
                    DialogResult ResultOfMetroCanSay = MessageBox.Show(StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᒹᒪᒵᒐᓜᒉᓊᓞᓍᓒᓘᒉᓕᓒᓋᓛᓊᓛᓒᓎᓜᒗᑳᒹᒪᒵᒉᓠᓒᓕᓕᒉᓗᓘᓝᒉᓋᓎᒉᓊᓋᓕᓎᒉᓝᓘᒉᓙᓕᓊᓢᒉᓊᓞᓍᓒᓘᒉᓏᓒᓕᓎᓜᒗᒉᒉᒉᒉᑳᑳᒹᓕᓎᓊᓜᓎᒉᓛᓎᒖᓒᓗᓜᓝᓊᓕᓕᒉᒹᒪᒵᒗᒉᒉᓀᓎᒉᓊᓙᓘᓕᓘᓐᓒᓣᓎᒉᓏᓘᓛᒉᓝᓑᓒᓜᒉᓒᓗᓌᓘᓗᓟᓎᓗᓒᓎᓗᓌᓎᒗᒉᒉᒉ"), StringDecoder.DecodeText("ᒹᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᒪᓞᓍᓒᓘᒉᒵᓒᓋᓛᓊᓛᓒᓎᓜ"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (Active && ResultOfMetroCanSay == DialogResult.Cancel)
                    {
                        ShutdownApplication(false);
                    }
                }

                // A missing player switches HighAccuracy off, which changes the grammar builder
                // and session type chosen in the next SetUpPanels.
                if (WavePlayerInstance == null)
                {
                    HighAccuracy = false;
                }
                else
                {
                    Result = true;

                    // The playback-ended handler is attached only once, because this branch runs
                    // only while WavePlayerInstance was null.
                    WavePlayerInstance.EndedHandler += new WavePlayer.PlaybackEndedHandler(OnPlaybackEnded);
                }
            }

            return Result;

        }

        /// <summary>
        /// The registry key of the program's options (SaveSettingsToRegistry writes there).
        /// </summary>
        internal static readonly string OptionsKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ");

        /// <summary>
        /// The registry key where the setup windows note that they have been through.
        /// </summary>
        internal static readonly string SetupKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ");

        /// <summary>
        /// Reads the options from where the program keeps them: the names and phrases
        /// SaveSettingsToRegistry stores, and the switches set from the menus (or by hand), under
        /// the field's name. The log then follows the logging switches and the export folder.
        /// </summary>
        internal void ReadControlFile()
        {
            DisplayName = (string)AppResources.ReadSetting(OptionsKey, StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ"), 0);
            GreetingPrefix = (string)AppResources.ReadSetting(OptionsKey, StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᓃᓒᓙᒬᓘᓍᓎ"), 0);
            IsCallActive = ReadOption(StringDecoder.DecodeText("ᒾᓜᓎᒬᓊᓕᓕᓒᓗᒼᓎᓌᓞᓛᓒᓝᓢ"), false);
            // DialedDigits and PendingCommand pass through AppResources.euw with false before they
            // are kept.
            DialedDigits = AppResources.euw((string)AppResources.ReadSetting(OptionsKey, StringDecoder.DecodeText("ᒬᓊᓕᓕᓒᓗᒼᓎᓌᓞᓛᓒᓝᓢᒹᓑᓛᓊᓜᓎ"), 0), false);
            IsLineInFocus = ReadOption(StringDecoder.DecodeText("ᒾᓜᓎᓀᓊᓔᓎᓞᓙᒼᓎᓌᓞᓛᓒᓝᓢ"), false);
            PendingCommand = AppResources.euw((string)AppResources.ReadSetting(OptionsKey, StringDecoder.DecodeText("ᓀᓊᓔᓎᓞᓙᒼᓎᓌᓞᓛᓒᓝᓢᒹᓑᓛᓊᓜᓎ"), 0), false);
            IsLineHungUp = ReadOption(StringDecoder.DecodeText("ᒽᓘᓞᓌᓑᒽᓘᓗᓎᒵᓘᓌᓔ"), false);
            // These switches are stored under their own field names, so renaming a field also
            // changes which stored setting it reads.
            Active = ReadOption("Active", false);
            HighAccuracy = ReadOption("HighAccuracy", false);
            // DisplayOnly is forced off while IsAutoStart is set, whatever is stored. IsAutoStart
            // is not read here, so its current value is used.
            DisplayOnly = ReadOption("DisplayOnly", false) && !IsAutoStart;
            AutoReadAloud = ReadOption("AutoReadAloud", false);
            // IsSpeechEnabled is the only switch in this method that defaults to true when nothing
            // is stored.
            IsSpeechEnabled = ReadOption("IsSpeechEnabled", true);
            IsSpeakerActive = ReadOption("IsSpeakerActive", false);
            IsSipLoggedIn = ReadOption("IsSipLoggedIn", false);
            EnableLogging = ReadOption("EnableLogging", false);
            IsLogEnabled = ReadOption("IsLogEnabled", false);
            DebugMode = ReadOption("DebugMode", false);
            IsKioskMode = ReadOption("IsKioskMode", false);
            // VolumeLevel is read from a setting whose name differs from the field, with 30000
            // passed as the default. Text that is not a number makes Convert.ToDecimal throw, and
            // nothing here catches it.
            VolumeLevel = Convert.ToDecimal(AppResources.ReadSetting(OptionsKey, "OutlookTimeout", 30000));
            Logger.Folder = ExportFolder;
            // The log stays on while either switch is set, so turning off EnableLogging alone does
            // not stop it while IsLogEnabled is on.
            Logger.Enabled = EnableLogging || IsLogEnabled;
            MenuLogItem.Checked = EnableLogging;
        }

        internal static bool ReadOption(string name, bool defaultValue)
        {
            string text = (string)AppResources.ReadSetting(OptionsKey, name, 0);
            // An empty stored text gives the default. Any other text is true only when it equals
            // "True" ignoring case: "TRUE" reads as true, while "1" or "yes" read as false. Stored
            // "False" gives false even when the default is true.
            return text == "" ? defaultValue : text.ToUpper() == bool.TrueString.ToUpper();
        }

        internal static void WriteOption(string name, bool value)
        {
            // Stores "True" or "False", which ReadOption reads back as the same value.
            AppResources.WriteSetting(OptionsKey, name, value.ToString());
        }

        /// <summary>
        /// Takes the names and phrases typed into the settings panel; with save they are stored
        /// as well, so a following ReadControlFile keeps them.
        /// </summary>
        internal void RefreshGuiFields(bool save)
        {
            // Text fields are trimmed, so spaces at either end are not kept; the checkbox goes
            // straight to IsLineInFocus.
            DisplayName = DataViewHostInstance.NoteBox.Text.Trim();
            DialedDigits = DataViewHostInstance.PreviewText.Text.Trim();
            IsLineInFocus = DataViewHostInstance.WildcardCheck.Checked;
            PendingCommand = DataViewHostInstance.FilterBox.Text.Trim();
            // Without save the values change only in memory, and the next ReadControlFile replaces
            // them with the stored ones.
            if (save)
            {
                SaveSettingsToRegistry();
            }
        }

        /// <summary>
        /// Joins the recognition handler to both recognition contexts and the end-of-speech
        /// handlers to the voices, and connects to Skype in display-only mode. Runs on the first
        /// start only; a restart keeps the same objects.
        /// </summary>
        internal void AttachSpeechEvents()
        {
            // Both contexts share OnRecognition, so it handles results from either recognizer.
            // Adding these handlers again to the same objects would make each run twice per event.
            PrimaryRecoContext.Recognition += OnRecognition;
            SecondaryRecoContext.Recognition += OnRecognition;
            TertiaryVoice.EndStream += OnSpeechEnded;
            PrimaryVoice.EndStream += OnPromptFinished;
            // The flag is already true when PrepareRecognizer runs.
            IsSpeechEngineReady = true;
            if (DisplayOnly)
            {
                PrepareRecognizer();
            }
        }

        /// <summary>
        /// On the first start the speech device and voice setup windows open, one after the other,
        /// and startup waits for each: finishing it goes on, cancelling ends the program
        /// (OnStartupCancelled).
        /// </summary>
        internal void RunFirstStartSetup()
        {
            // Each window opens only when its stored SetupKey value is empty; any stored text
            // skips it.
            if ((string)AppResources.ReadSetting(SetupKey, StringDecoder.DecodeText("ᒭᓒᓍᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ"), 0) == "")
            {
                SpeechSetupForm setup = new SpeechSetupForm();
                // The recognizer, voice and device manager are passed by reference, so the window
                // can change these fields.
                setup.BindSpeechEngines(ref PrimaryRecognizer, ref PrimaryVoice, ref SpeechDeviceManagerInstance);
                WaitWhileOpen(setup);
            }
            // The second window is skipped if the form was disposed while the first window was
            // open.
            if (!IsDisposed && (string)AppResources.ReadSetting(SetupKey, StringDecoder.DecodeText("ᒭᓒᓍᒽᒽᒼᒿᓘᓒᓌᓎ"), 0) == "")
            {
                VoiceSettingsForm voice = new VoiceSettingsForm();
                voice.AttachVoice(PrimaryVoice);
                WaitWhileOpen(voice);
            }
        }

        /// <summary>
        /// Pumps messages every 20 ms until the window is hidden or disposed, or this form is
        /// disposed. The caller waits without freezing the interface, and other event handlers can
        /// run in between.
        /// </summary>
        internal void WaitWhileOpen(Form form)
        {
            while (!form.IsDisposed && form.Visible && !IsDisposed)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// With Outlook in use, its tab's panel takes the contact commands and its stored choices.
        /// </summary>
        internal void LoadOutlookPanelSettings()
        {
            // CalendarPanelInstance and the settings page must both exist before this runs.
            CalendarPanelInstance.LoadSettings(DataViewHostInstance.ItemList2.Items);
        }

        /// <summary>
        /// The last step of startup: the alarm scheduler's tick is joined to the alarm handler
        /// (once), the program counts as started and the idle count begins.
        /// </summary>
        internal void FinishStartup()
        {
            // The IsStartupComplete check keeps a later call from attaching HandleDictation again.
            // If the scheduler is null on the first call, the handler is never attached, because
            // the flag is set anyway.
            if (!IsStartupComplete && DataViewHostInstance.AlarmSchedulerInstance != null)
            {
                DataViewHostInstance.AlarmSchedulerInstance.alarmTimer.Tick += new EventHandler(HandleDictation);
            }
            IsStartupComplete = true;
            ResetTimestamp();
            // RetryTimer is created in SetUpPanels, so SetUpPanels must run before this method.
            RetryTimer.Start();
        }

        /// <summary>
        /// Once a second: counts the seconds since startup, and the seconds of a connected call
        /// for the connect trial; when the call is over they are spent once (RefreshTitle).
        /// </summary>
        internal void fgi(object sender, EventArgs e)
        {
            ElapsedSeconds++;
            // Example: 5 ticks while connected give CountValue 5; on the first tick after the call
            // ends, RefreshTitle runs and the count goes back to 0.
            if (IsPhoneConnected)
            {
                CountValue++;
            }
            else if (CountValue > 0)
            {
                // RefreshTitle runs while CountValue still holds the count; the reset comes after
                // it.
                RefreshTitle();
                CountValue = 0;
            }
        }

        /// <summary>
        /// A setup window finished: the name the voice window stored goes to the settings page,
        /// which the settings are refreshed from; after startup its settings are taken up by
        /// starting speech again, during startup the name rules are built again.
        /// </summary>
        internal void OnStartupContinued()
        {
            // A setup window may report back after the form was disposed, and then nothing is
            // touched.
            if (IsDisposed)
            {
                return;
            }
            DataViewHostInstance.NoteBox.Text = (string)AppResources.ReadSetting(OptionsKey, StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ"), 0);
            // After startup, a full RunStartup re-reads every setting; during startup only
            // ApplyCommandSettings(false) runs, and startup continues from there.
            if (IsStartupComplete)
            {
                RunStartup();
            }
            else
            {
                ApplyCommandSettings(false);
            }
        }

        /// <summary>A setup window was cancelled: during startup the program ends.</summary>
        internal void OnStartupCancelled()
        {
            // Once startup is complete, cancelling a setup window does nothing. IsExiting is set
            // before ShutdownApplication runs.
            if (!IsStartupComplete && !IsDisposed)
            {
                IsExiting = true;
                ShutdownApplication(true);
            }
        }

        /// <summary>The start options window closed: the window follows its tray choice.</summary>
        internal void OnTrayHover(object sender, EventArgs e)
        {
            // Acts only when the window has been hidden; showing it changes nothing.
            if (!StartupOptionsFormInstance.Visible)
            {
                // A checked tray choice removes the taskbar button; an unchecked one keeps it.
                ShowInTaskbar = !StartupOptionsFormInstance.PreviousTrayChecked;
            }
        }

        /// <summary>A sound attachment finished playing: the next one waiting plays.</summary>
        internal void OnPlaybackEnded()
        {
            // Files play first in, first out, one per finished playback. A null or empty queue
            // ends the chain. WavePlayerInstance must exist whenever items are queued.
            if (PendingItems != null && PendingItems.Count > 0)
            {
                string path = PendingItems[0].ToString();
                PendingItems.RemoveAt(0);
                WavePlayerInstance.StartPlayback(false, "", path);
            }
        }
    }
}
