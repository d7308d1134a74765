/*
 * Creates the speech recognition grammars in two recognition contexts, connects to the Outlook
 * session at startup, starts the SIP phone form and tears the application down. Each of the
 * primary and secondary contexts gets 34 grammars with ids 0 to 33, and the grammar with a given
 * id in one context is always handled together with the same id in the other. GroupGrammars
 * gathers the grammar fields into index-aligned arrays, and GetGrammarIds scans those arrays for
 * null entries, so InitializeGrammars must assign the fields before either runs. The connection
 * path runs from RunRecognitionLoop through TryRecognizeCommand, which uses IdleTimer and
 * ShowRetryPrompt to decide whether to retry, give up or call ShutdownApplication.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 219

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using SpeechLib;
using AxValtaVio;
using ValraVex;
using FenreNia;
using System.Web;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Microsoft.Win32.SafeHandles;
using System.Runtime.Remoting;

namespace BRALERIX
{
    #region Class FormMainBRALERIX

    internal partial class FormMainBRALERIX : Form
    {
		#region Methods

        /// <summary>
        /// Each CreateGrammar id from 0 to 33 is used once per context, so every primary grammar
        /// has one secondary counterpart with the same id (for example GrammarSlot02 and
        /// GrammarSlot36 both use id 1). The builder calls below rely on that pairing. The same
        /// grammarText variable is passed by reference to each builder, so anything one builder
        /// stores in it is what the next one receives. If any grouped grammar is null at the end,
        /// the user is told by voice, the index list is logged, the form is disposed and the method
        /// returns.
        /// </summary>
        internal void InitializeGrammars()
        {
            GrammarSlot01 = PrimaryRecoContext.CreateGrammar(0);
            GrammarSlot02 = PrimaryRecoContext.CreateGrammar(1);
            GrammarSlot10 = PrimaryRecoContext.CreateGrammar(2);
            GrammarSlot11 = PrimaryRecoContext.CreateGrammar(3);
            GrammarSlot09 = PrimaryRecoContext.CreateGrammar(4);
            GrammarSlot03 = PrimaryRecoContext.CreateGrammar(5);
            GrammarSlot04 = PrimaryRecoContext.CreateGrammar(6);
            GrammarSlot07 = PrimaryRecoContext.CreateGrammar(7);
            GrammarSlot12 = PrimaryRecoContext.CreateGrammar(8);
            GrammarSlot14 = PrimaryRecoContext.CreateGrammar(9);
            PrimaryAppointmentGrammar = PrimaryRecoContext.CreateGrammar(10);
            GrammarSlot16 = PrimaryRecoContext.CreateGrammar(11);
            PrimarySumsGrammar = PrimaryRecoContext.CreateGrammar(12);
            PrimaryTimeGrammar = PrimaryRecoContext.CreateGrammar(13);
            PrimaryWeatherGrammar = PrimaryRecoContext.CreateGrammar(14);
            GrammarSlot20 = PrimaryRecoContext.CreateGrammar(15);
            PrimaryItemPairsGrammar = PrimaryRecoContext.CreateGrammar(16);
            GrammarSlot22 = PrimaryRecoContext.CreateGrammar(17);
            GrammarSlot13 = PrimaryRecoContext.CreateGrammar(18);
            GrammarSlot23 = PrimaryRecoContext.CreateGrammar(19);
            GrammarSlot24 = PrimaryRecoContext.CreateGrammar(20);
            GrammarSlot25 = PrimaryRecoContext.CreateGrammar(21);
            CommandGrammar = PrimaryRecoContext.CreateGrammar(22);
            PrimaryReminderGrammar = PrimaryRecoContext.CreateGrammar(23);
            GrammarSlot05 = PrimaryRecoContext.CreateGrammar(24);
            ConfirmGrammar = PrimaryRecoContext.CreateGrammar(25);
            PrimaryPresetsGrammar = PrimaryRecoContext.CreateGrammar(26);
            PrimaryNumberGrammar = PrimaryRecoContext.CreateGrammar(27);
            GrammarSlot08 = PrimaryRecoContext.CreateGrammar(28);
            GrammarSlot30 = PrimaryRecoContext.CreateGrammar(29);
            GrammarSlot31 = PrimaryRecoContext.CreateGrammar(30);
            GrammarSlot32 = PrimaryRecoContext.CreateGrammar(31);
            PrimaryDigitsGrammar = PrimaryRecoContext.CreateGrammar(32);
            GrammarSlot34 = PrimaryRecoContext.CreateGrammar(33);
            GrammarSlot35 = SecondaryRecoContext.CreateGrammar(0);
            GrammarSlot36 = SecondaryRecoContext.CreateGrammar(1);
            GrammarSlot44 = SecondaryRecoContext.CreateGrammar(2);
            GrammarSlot45 = SecondaryRecoContext.CreateGrammar(3);
            GrammarSlot43 = SecondaryRecoContext.CreateGrammar(4);
            GrammarSlot37 = SecondaryRecoContext.CreateGrammar(5);
            ControlGrammar = SecondaryRecoContext.CreateGrammar(6);
            GrammarSlot41 = SecondaryRecoContext.CreateGrammar(7);
            GrammarSlot46 = SecondaryRecoContext.CreateGrammar(8);
            GrammarSlot48 = SecondaryRecoContext.CreateGrammar(9);
            SecondaryAppointmentGrammar = SecondaryRecoContext.CreateGrammar(10);
            GrammarSlot50 = SecondaryRecoContext.CreateGrammar(11);
            SecondarySumsGrammar = SecondaryRecoContext.CreateGrammar(12);
            SecondaryTimeGrammar = SecondaryRecoContext.CreateGrammar(13);
            SecondaryWeatherGrammar = SecondaryRecoContext.CreateGrammar(14);
            GrammarSlot54 = SecondaryRecoContext.CreateGrammar(15);
            SecondaryItemPairsGrammar = SecondaryRecoContext.CreateGrammar(16);
            GrammarSlot56 = SecondaryRecoContext.CreateGrammar(17);
            GrammarSlot47 = SecondaryRecoContext.CreateGrammar(18);
            GrammarSlot57 = SecondaryRecoContext.CreateGrammar(19);
            GrammarSlot58 = SecondaryRecoContext.CreateGrammar(20);
            GrammarSlot59 = SecondaryRecoContext.CreateGrammar(21);
            GrammarSlot60 = SecondaryRecoContext.CreateGrammar(22);
            SecondaryReminderGrammar = SecondaryRecoContext.CreateGrammar(23);
            DictationGrammar = SecondaryRecoContext.CreateGrammar(24);
            GrammarSlot40 = SecondaryRecoContext.CreateGrammar(25);
            SecondaryPresetsGrammar = SecondaryRecoContext.CreateGrammar(26);
            SecondaryNumberGrammar = SecondaryRecoContext.CreateGrammar(27);
            GrammarSlot42 = SecondaryRecoContext.CreateGrammar(28);
            GrammarSlot64 = SecondaryRecoContext.CreateGrammar(29);
            GrammarSlot65 = SecondaryRecoContext.CreateGrammar(30);
            GrammarSlot66 = SecondaryRecoContext.CreateGrammar(31);
            SecondaryDigitsGrammar = SecondaryRecoContext.CreateGrammar(32);
            GrammarSlot68 = SecondaryRecoContext.CreateGrammar(33);
            // Grouping must follow the creation calls above, because the arrays copy whatever the
            // fields hold at this moment.
            GroupGrammars();
            string grammarText = "";
            SpeechGrammarBuilderInstance.BuildNamedRuleGrammar(ref GrammarSlot02, 19800621, ref grammarText, 10, DisplayName, IsLineInFocus, PendingCommand);
            // Each commit gets the primary grammar and its same-id secondary grammar (here both
            // use id 1). The same pattern repeats for ids 29, 31, 0, 7, 28 and 9 below.
            this.TryCommitGrammar(ref GrammarSlot02, ref GrammarSlot36);
            SpeechGrammarBuilderInstance.BuildDirectionGrammar(ref GrammarSlot30, 88402157, ref grammarText, DisplayName);
	        this.TryCommitGrammar(ref GrammarSlot30, ref GrammarSlot64);
            SpeechGrammarBuilderInstance.BuildRecognitionGrammar(ref GrammarSlot32, 4621334, ref grammarText);
            this.TryCommitGrammar(ref GrammarSlot32, ref GrammarSlot66);
            SpeechGrammarBuilderInstance.BuildStartGrammar(ref GrammarSlot01, 19480626, ref grammarText, IsSipLoggedIn);
            this.TryCommitGrammar(ref GrammarSlot01, ref GrammarSlot35);
            SpeechGrammarBuilderInstance.TryAddNamedRule(ref GrammarSlot07, 6261948, ref grammarText, 30, DisplayName);
            this.TryCommitGrammar(ref GrammarSlot07, ref GrammarSlot41);
            SpeechGrammarBuilderInstance.AddCommandRules(ref GrammarSlot08, 6244976, ref grammarText, 40);
            this.TryCommitGrammar(ref GrammarSlot08, ref GrammarSlot42);

			SpeechGrammarBuilderInstance.TryBuildPageGrammar(ref GrammarSlot14, 6211980, ref grammarText, 2700, DisplayName);
            this.TryCommitGrammar(ref GrammarSlot14, ref GrammarSlot48);
			
			// These two loads run before EnableCheck and SourceBox are read further down.
			DataViewHostInstance.LoadToggleState(); DataViewHostInstance.LoadDetailText();
            // The minimal grammar is built in both contexts for the id 19 pair.
            SpeechGrammarBuilderInstance.BuildMinimalGrammar(ref GrammarSlot23);
	        SpeechGrammarBuilderInstance.BuildMinimalGrammar(ref GrammarSlot57);

            // When the check box is ticked, each character of SourceBox.Text is followed by the
            // separator returned by the decoder. For example, "123" becomes three pieces: 1, 2 and
            // 3, each followed by that separator. An unchecked box or empty text leaves cheat
            // empty.
            string cheat = "";
            if (DataViewHostInstance.EnableCheck.Checked)
            {
                string num = DataViewHostInstance.SourceBox.Text;
                for (int count = 0; count < num.Length; count++)
                {
                    cheat += num.Substring(count, 1) + StringDecoder.DecodeText("ᒉ");
                }
            }
            // The same phrase rule is added to the id 17 pair in both contexts, using the same
            // DialedDigits, PendingCommand and cheat values.
            SpeechGrammarBuilderInstance.AddPhraseRule(ref GrammarSlot22, DialedDigits, PendingCommand, cheat);
            SpeechGrammarBuilderInstance.AddPhraseRule(ref GrammarSlot56, DialedDigits, PendingCommand, cheat);
            // The navigation grammar is built for the id 21 pair, again sharing grammarText.
            SpeechGrammarBuilderInstance.TryBuildNavigationGrammar(ref GrammarSlot25, ref grammarText, 5400, DisplayName);
            SpeechGrammarBuilderInstance.TryBuildNavigationGrammar(ref GrammarSlot59, ref grammarText, 5400, DisplayName);
            // The returned string lists positions within a group array, not CreateGrammar ids. For
            // example, a null PrimaryNumberGrammar reports 5, its position in GrammarGroup1. The
            // check runs only after all builder calls above have been made.
            string missingGrammars = GetGrammarIds();
            if (missingGrammars != "")
            {
                PrimaryVoice.Speak(StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓕᓘᓊᓍᓒᓗᓐᒉᓘᓗᓎᒉᓘᓛᒉᓖᓘᓛᓎᒉᓐᓛᓊᓖᓖᓊᓛᓜᒗᒉᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓌᓘᓗᓝᓒᓗᓞᓎᒗ"), SpeakFlagsAlternate);

                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒯᓊᓝᓊᓕᒉᒮᓛᓛᓘᓛᒉᓕᓘᓊᓍᓒᓗᓐᒉᓝᓑᓎᒉᓏᓘᓕᓕᓘᓠᓒᓗᓐᒉᒰᓛᓊᓖᓖᓊᓛᒉᒲᒭᓜᒣᒉ")
					+ missingGrammars);
            
                // After Dispose the method returns at once, so no further setup happens on this
                // form.
                Dispose();
                return;
            }
        }

        /// <summary>
        /// Scans GrammarGroup1, GrammarGroup3, GrammarGroup2 and GrammarGroup4 in that order. For
        /// each null entry it appends the entry's index and the decoded separator. Indices restart
        /// at 0 in each group, so the same number can appear more than once and does not say which
        /// group it came from. GroupGrammars must have run first, since a null group array would
        /// fail when its Length is read.
        /// </summary>
        internal string GetGrammarIds()
        {
            // The groups are boxed into an object array, so the foreach below casts each element
            // back to ISpeechRecoGrammar[].
            var list = new object[] { GrammarGroup1, GrammarGroup3, GrammarGroup2, GrammarGroup4 };
            string retVal = "";
            foreach (SpeechLib.ISpeechRecoGrammar[] oneList in list)
                for (int index = 0; index < oneList.Length; index++)
                    if (oneList[index] == null)
                        retVal += index + StringDecoder.DecodeText("ᒉ");

            return retVal;
        }

        /// <summary>
        /// Builds four index-aligned arrays: position i in GrammarGroup1 and GrammarGroup2 holds
        /// the primary and secondary grammars created with the same id. For example, position 0
        /// holds GrammarSlot23 and GrammarSlot57, both id 19. GrammarGroup3 and GrammarGroup4
        /// follow the same pairing. Together the groups cover all 34 grammars of each context.
        /// </summary>
        internal void GroupGrammars()
        {
            // GrammarGroup1 and GrammarGroup2 have 25 entries each, and GrammarGroup3 and
            // GrammarGroup4 have 9 each. The arrays store the field values at this moment, so a
            // later assignment to a field does not change its array entry.
            GrammarGroup1 = new ISpeechRecoGrammar[] { GrammarSlot23, GrammarSlot30, GrammarSlot32, GrammarSlot20, GrammarSlot01, PrimaryNumberGrammar, GrammarSlot09, GrammarSlot10, PrimarySumsGrammar, PrimaryReminderGrammar, PrimaryDigitsGrammar, GrammarSlot34, PrimaryItemPairsGrammar, PrimaryTimeGrammar, PrimaryPresetsGrammar, GrammarSlot03, GrammarSlot11, GrammarSlot02, PrimaryWeatherGrammar, PrimaryAppointmentGrammar, GrammarSlot04, GrammarSlot05, GrammarSlot16, GrammarSlot12, ConfirmGrammar };
            GrammarGroup2 = new ISpeechRecoGrammar[] { GrammarSlot57, GrammarSlot64, GrammarSlot66, GrammarSlot54, GrammarSlot35, SecondaryNumberGrammar, GrammarSlot43, GrammarSlot44, SecondarySumsGrammar, SecondaryReminderGrammar, SecondaryDigitsGrammar, GrammarSlot68, SecondaryItemPairsGrammar, SecondaryTimeGrammar, SecondaryPresetsGrammar, GrammarSlot37, GrammarSlot45, GrammarSlot36, SecondaryWeatherGrammar, SecondaryAppointmentGrammar, ControlGrammar, DictationGrammar, GrammarSlot50, GrammarSlot46, GrammarSlot40 };
            GrammarGroup3 = new ISpeechRecoGrammar[] { GrammarSlot14, CommandGrammar, GrammarSlot07, GrammarSlot08, GrammarSlot31, GrammarSlot13, GrammarSlot22, GrammarSlot24, GrammarSlot25 };
            GrammarGroup4 = new ISpeechRecoGrammar[] { GrammarSlot48, GrammarSlot60, GrammarSlot41, GrammarSlot42, GrammarSlot65, GrammarSlot47, GrammarSlot56, GrammarSlot58, GrammarSlot59 };

            // GrammarGroup5 is GrammarGroup1 followed by GrammarGroup3, 34 entries in all.
            // GrammarGroup6 below is built the same way from groups 2 and 4, so the two combined
            // arrays stay aligned entry for entry.
            GrammarGroup5 = new ISpeechRecoGrammar[GrammarGroup1.Length + GrammarGroup3.Length];
            Array.Copy(GrammarGroup1, 0, GrammarGroup5, 0, GrammarGroup1.Length);
            Array.Copy(GrammarGroup3, 0, GrammarGroup5, GrammarGroup1.Length, GrammarGroup3.Length);

            GrammarGroup6 = new ISpeechRecoGrammar[GrammarGroup2.Length + GrammarGroup4.Length];
            Array.Copy(GrammarGroup2, 0, GrammarGroup6, 0, GrammarGroup2.Length);
            Array.Copy(GrammarGroup4, 0, GrammarGroup6, GrammarGroup2.Length, GrammarGroup4.Length);
        }

        /// <summary>
        /// Does nothing unless Active is set. It connects to Outlook through TryRecognizeCommand
        /// and clears Active if that fails. On success it subscribes to new-mail and reminder
        /// events and checks the mail folder, where an empty result means success. Inbox watching
        /// starts only when the speaker is active and export is enabled. Any exception clears
        /// Active and disposes IdleTimer.
        /// </summary>
        internal void RunRecognitionLoop()
        {
            if (!Active) return;

            var error = "";
            try
            {
                if (StartupProgressFormInstance != null) StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒼᓎᓗᓍᒘᒻᓎᓌᓎᓒᓟᓎᒉᓒᓗᒉᒹᓛᓘᓐᓛᓎᓜᓜᒗᒗᒗ"), 77);

                if (!TryRecognizeCommand(ref error))
                {
                    Logger.Log(error);
                    PrimaryVoice.Speak(error, SpeakFlagsAlternate);
                    Active = false;
                    return;
                }
                // These handlers are added only after a successful connection. Running this method
                // again would add them a second time, so each event would then call its handler
                // twice.
                OutlookSessionInstance.NewMail += HandleNewMail;
                OutlookSessionInstance.ReminderDue += HandleReminder;

                if (StartupProgressFormInstance != null) StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒉᒮᒖᒶᓊᓒᓕᒗᒗᒗ"), 78);
                error = DataViewHostInstance.CheckMailFolder();

                // An empty string from CheckMailFolder means the check passed. Any other text is
                // treated as the error message and is logged and spoken.
                if (error == "")
                {
                    IsExportEnabled = true;
                    Logger.Log(StringDecoder.DecodeText("ᒮᒖᒶᓊᓒᓕᒉᒼᓎᓝᓞᓙᒉᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍᒉᒬᓘᓛᓛᓎᓌᓝᓕᓢ"));

                    // The offline check runs only after a successful folder check. It only warns
                    // the user by voice and does not stop startup.
                    if (((Outlook._NameSpace)OutlookSession.Application.Session).Offline)
                    {
                        PrimaryVoice.Speak(
                   StringDecoder.DecodeText("ᒱᓎᓢᒉ") +
                   UserName + StringDecoder.DecodeText("ᒕᒉᓓᓞᓜᓝᒉᓜᓘᒉᓢᓘᓞᒉᓔᓗᓘᓠᒕᒉᒸᓞᓝᓕᓘᓘᓔᒉᓒᓜᒉᓜᓎᓝᒉᓝᓘᒉᓀᓘᓛᓔᒉᒸᓏᓏᓕᓒᓗᓎᒗᒉᒉᓂᓘᓞᒉᓌᓊᓗᒉᓌᓑᓊᓗᓐᓎᒉᓝᓑᓒᓜᒉᓞᓜᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒐᓜᒉᒯᓒᓕᓎᒉᓖᓎᓗᓞᒗ"), SpeakFlagsAlternate);
                    }
                }

                else
                {
                    Logger.Log(error);
                    PrimaryVoice.Speak(StringDecoder.DecodeText("ᒉᒕᒉᒗᒉᒉ") + error, SpeakFlagsAlternate);
                }

                // IsExportEnabled is set to true in this method only when the folder check passes.
                // A failed check leaves whatever value it already had.
                if (IsSpeakerActive && IsExportEnabled) OutlookSessionInstance.StartWatchingInbox();
            }
            catch (Exception ex)
            {
                Active = false;
                if (IdleTimer != null)
                {
                    IdleTimer.Stop();
                    IdleTimer.Dispose();
                }
                Logger.Log(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒉᓎᓛᓛᓘᓛᒣᒉ") + ex.ToString());

                // The spoken notice has its own try block, so a failing voice cannot throw out of
                // the outer catch.
                try
                {
                    PrimaryVoice.Speak(StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓒᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒸᓞᓝᓕᓘᓘᓔᒗ"), SpeakFlagsAlternate);
                }
                catch { }
            }
        }

        /// <summary>
        /// Repeats connection attempts while the loop flag and Active both hold. IdleTimer runs
        /// only while Connect is in progress, because it is started just before that call and
        /// stopped after it. Outcomes: success disposes the timer and returns true. Retry loops
        /// again. Ignore clears Active, ending the loop with false. Abort or Cancel disposes the
        /// timer, calls ShutdownApplication and returns false.
        /// </summary>
        internal bool TryRecognizeCommand(ref string error)
        {
            error = "";

            // The tick handler is attached only when not initializing, so the timer cannot reach
            // OnPollTimerTick in that case.
            if (!IsInitializing)
                IdleTimer.Tick += OnPollTimerTick;
            // VolumeLevel is cast to int and used as the interval in milliseconds. A WinForms
            // Timer rejects values below 1 with ArgumentOutOfRangeException.
            IdleTimer.Interval = (int)VolumeLevel;

            bool timedOut = true;

            while (timedOut && Active)
            {
                IdleTimer.Start();
                if (OutlookSessionInstance.Connect(ref error))
                {
                    IdleTimer.Stop();
                    IdleTimer.Dispose();
                    if (StartupProgressFormInstance != null) StartupProgressFormInstance.BringToFront();
                    return true;
                }
                IdleTimer.Stop();

                // After Abort, Active is already false at this point, so ShutdownApplication skips
                // its Outlook release block.
                if (ShowRetryPrompt(error))
                {
                    timedOut = false;
                    IdleTimer.Dispose();
                    ShutdownApplication(true);
                }	
            }

            return false;
        }

        /// <summary>
        /// Shows one of two dialogs, chosen by whether the error text starts with a fixed decoded
        /// prefix. The result is mapped as follows: Retry returns false and leaves Active as it is.
        /// Ignore returns false and clears Active. Abort returns true and clears Active. Cancel
        /// returns true and leaves Active as it is. A true result tells the caller to shut down.
        /// </summary>
        internal bool ShowRetryPrompt(string error)
        {
            DialogResult dialogResult;
            if (error.StartsWith(StringDecoder.DecodeText("ᒷᓘᒉᒸᓞᓝᓕᓘᓘᓔᒉᓙᓛᓘᓏᓒᓕᓎ")))
            {
                dialogResult = MessageBox.Show(StartupProgressFormInstance,
				 	       StringDecoder.DecodeText("ᒉᒉᒉᒉᒉᒉᒉᒹᒪᒵᒉᓌᓊᓗᓗᓘᓝᒉᓍᓎᓝᓎᓌᓝᒉᓊᓗᓢᒉᒸᓞᓝᓕᓘᓘᓔᒉᓙᓛᓘᓏᓒᓕᓎᒗᒉᒉᒉᑳᑳᒉᒉᒉᒉᒉᒉᒉᒹᓕᓎᓊᓜᓎᒉᓌᓑᓘᓘᓜᓎᒉᓘᓗᓎᒉᓘᓏᒉᓝᓑᓎᓜᓎᒉᓘᓙᓝᓒᓘᓗᓜᒣᒉᒉᑳᑳᒉᒉᒉᒉᒉᒉᒉ㒋ᒉᒬᓕᓒᓌᓔᒉᒐᒲᓐᓗᓘᓛᓎᒐᒉᓝᓘᒉᓛᓞᓗᒉᓠᓒᓝᓑᓘᓞᓝᒉᒸᓞᓝᓕᓘᓘᓔᒗᑳᒉᒉᒉᒉᒉᒉᒉ㒋ᒉᒬᓕᓒᓌᓔᒉᒐᒪᓋᓘᓛᓝᒐᒉᓝᓘᒉᓜᓑᓞᓝᒉᓍᓘᓠᓗᒉᒹᒪᒵᒉᓗᓘᓠᒗᑳᒉᒉᒉᒉᒉᒉᒉ㒋ᒉᒾᓜᓎᒉᓝᓑᓎᒉᒶᓊᓒᓕᒉᓌᓘᓗᓝᓛᓘᓕᒉᓙᓊᓗᓎᓕᒉᓝᓘᒉᓌᓛᓎᓊᓝᓎᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᓊᓗᒉᒸᓞᓝᓕᓘᓘᓔᒉᓙᓛᓘᓏᓒᓕᓎᒕᒉᓝᓑᓎᓗᒉᒬᓕᓒᓌᓔᒉᒐᒻᓎᓝᓛᓢᒐᒗᑳ"),
						 StringDecoder.DecodeText("ᒬᓘᓗᓗᓎᓌᓝᓒᓗᓐᒉᓝᓘᒉᒸᓞᓝᓕᓘᓘᓔ"), MessageBoxButtons.AbortRetryIgnore);
            }
            else
            {
                // The owner form is kept on top only while the dialog is open, so the prompt is
                // not hidden behind other windows.
                if (StartupProgressFormInstance != null) StartupProgressFormInstance.TopMost = true;
                dialogResult = MessageBox.Show(StartupProgressFormInstance,
                             StringDecoder.DecodeText("ᒉᒉᒉᒹᒪᒵᒉᓒᓜᒉᓗᓘᓝᒉᓢᓎᓝᒉᓊᓋᓕᓎᒉᓝᓘᒉᓌᓘᓗᓗᓎᓌᓝᒉᓝᓘᒉᒸᓞᓝᓕᓘᓘᓔᒗᒉᒉᒉᑳᒉᒉᒉᒉᒑᒉ")
						     + error
                           + StringDecoder.DecodeText("ᒉᒒᒉᒉᒉᒉᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒹᓕᓎᓊᓜᓎᒉᓖᓊᓔᓎᒉᓜᓞᓛᓎᒉᓢᓘᓞᒉᓑᓊᓟᓎᒉᓕᓘᓐᓐᓎᓍᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᓒᓗᓝᓘᒉᒸᓞᓝᓕᓘᓘᓔᒕᒉᓝᓑᓎᓗᒉᒬᓕᓒᓌᓔᒉᒐᒻᓎᓝᓛᓢᒐᒗᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒸᒻᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒬᓕᓒᓌᓔᒉᒐᒬᓊᓗᓌᓎᓕᒐᒉᓝᓘᒉᓜᓑᓞᓝᒉᓍᓘᓠᓗᒉᒹᒪᒵᒉᓗᓘᓠᒗᑳᑳᒷᓘᓝᓎᒣᒉᒲᓏᒉᓝᓑᓒᓜᒉᓖᓎᓜᓜᓊᓐᓎᒉᓠᓒᓕᓕᒉᓗᓘᓝᒉᓜᓝᓘᓙᒉᓊᓙᓙᓎᓊᓛᓒᓗᓐᒕᑳᓙᓕᓎᓊᓜᓎᒉᓞᓗᓒᓗᓜᓝᓊᓕᓕᒉᓊᓗᓍᒉᓛᓎᒖᓒᓗᓜᓝᓊᓕᓕᒉᒸᓏᓏᓒᓌᓎᒉᓁᒹᒉᓘᓛᒉᒛᒙᒙᒜᒗᑳ"),
                             StringDecoder.DecodeText("ᒬᓘᓗᓗᓎᓌᓝᓒᓗᓐᒉᓝᓘᒉᒸᓞᓝᓕᓘᓘᓔ"), MessageBoxButtons.RetryCancel);
                if (StartupProgressFormInstance != null) StartupProgressFormInstance.TopMost = false;
            }

            if (dialogResult == DialogResult.Abort || dialogResult == DialogResult.Ignore)
                Active = false; 

            return dialogResult == DialogResult.Cancel || dialogResult == DialogResult.Abort;
        }

        /// <summary>
        /// The timer is stopped first so no further ticks arrive while the modal prompt is open. An
        /// empty error is passed, so the prompt uses its general wording rather than the
        /// error-specific one. Stop followed by Start begins a fresh full interval.
        /// </summary>
        internal void OnPollTimerTick(object o, EventArgs e)
        {
            IdleTimer.Stop();

            if (ShowRetryPrompt(""))
            {
                IdleTimer.Dispose();
                ShutdownApplication(true);
                return;
            }

            IdleTimer.Start();
        }

        /// <summary>
        /// Each teardown step has its own try block, so a failure is logged and the later steps
        /// still run. The Outlook session is disconnected and released only when Active and
        /// shutDown are both true. The shutDown flag also picks which of the two log messages is
        /// written. Close is not wrapped, so an exception there skips every step after it.
        /// </summary>
        internal void ShutdownApplication(bool shutDown)
        {
            if (Active)
            {
                try
                {
                    if (OutlookSessionInstance != null)
                    {
                        if (shutDown)
                        {
                            OutlookSessionInstance.Disconnect();

                            try
                            {
                                Marshal.ReleaseComObject(OutlookSessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(StringDecoder.DecodeText("ᒻᓎᓕᓎᓊᓜᓎᒸᓞᓝᓕᓘᓘᓔᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                            }

                            // The field is cleared even if the release above threw, so no later
                            // code uses the released session.
                            OutlookSessionInstance = null;
                        }
                    }
                }
                catch (System.Exception exc)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒬᓕᓘᓜᓎᒸᓞᓝᓕᓘᓘᓔᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
                }
            }

            try
            {
                if (shutDown)
                    Logger.Log(StringDecoder.DecodeText("ᒹᒪᒵᒉᒼᓑᓞᓝᓍᓘᓠᓗᒉᒓᒓᒓᒓᒉᒸᓞᓝᓕᓘᓘᓔᒉᒮᓛᓛᓘᓛᒉᒓᒓᒓᒓ"));
                else Logger.Log(StringDecoder.DecodeText("ᒹᒪᒵᒉᒼᓑᓞᓝᓍᓘᓠᓗᒉᒓᒓᒓᒓᒉᒪᓞᓍᓒᓘᒉᒮᓛᓛᓘᓛᒉᒓᒓᒓᒓ"));

                if (SipPhone != null)
                    SipPhone.ShutdownSip();
            }
            catch (System.Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒼᓑᓞᓝᓍᓘᓠᓗᒼᒲᒹᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }

            try
            {
                CloseLoadingForm();
            }
            catch (System.Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᓞᓙᒯᓘᓛᓖᒬᓕᓘᓜᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }

            Close();

            try
            {
                Dispose();
            }
            catch (System.Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒽᓑᓒᓜᒭᓒᓜᓙᓘᓜᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }

            try
            {
                Marshal.ReleaseComObject(this);
            }
            catch (System.Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒻᓎᓕᓎᓊᓜᓎᒽᓑᓒᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }

            try
            {
                // Only the first matching process is killed. If Kill throws, Application.Exit in
                // the same try block is skipped.
                Process[] ps = Process.GetProcessesByName(StringDecoder.DecodeText("ᒹᒪᒵ"));
                if (ps.Length > 0)
                {
                    //Get the process and kill it
                    Process p = new Process();
                    p = ps[0];
                    p.Kill();
                }
                System.Windows.Forms.Application.Exit();
            }
            catch (System.Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒪᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒮᓡᓒᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing unless IsAutoStart is set. If a phone form already exists, only its
        /// registration status is shown. IsDeviceBusy works as a one-time guard: the first call
        /// without a phone sets it, and a later call while SipPhone is still null shows a restart
        /// message and shuts down or disposes. StatusTimer is created once at the end but is not
        /// started here.
        /// </summary>
        internal void EnsureSipPhone()
        {
            if (!IsAutoStart) return;

            if (SipPhone != null)
            {
                SipPhone.ShowRegistrationStatus(true, StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒉᒲᓗᓝᓒᓝᓒᓊᓕᓒᓣᓎᒉᒼᒲᒹ"));
            }
            else
            {
                if (!IsDeviceBusy)
                {
                    IsDeviceBusy = true;
                }
                else
                {
                    MessageBox.Show(StringDecoder.DecodeText("ᒽᓑᓒᓜᒉᓌᓑᓊᓗᓐᓎᒉᓛᓎᓚᓞᓒᓛᓎᓜᒉᓊᒉᓏᓞᓕᓕᒉᒹᒪᒵᒉᓛᓎᓜᓝᓊᓛᓝᒗᒉᒉᒉᑳᒪᓏᓝᓎᓛᒉᓢᓘᓞᒉᓌᓕᓒᓌᓔᒉᒸᒴᒕᒉᒹᒪᒵᒉᓠᓒᓕᓕᒉᓜᓑᓞᓝᒉᓍᓘᓠᓗᒗᒉᒉᒉᑳᒽᓑᓎᓗᒉᓙᓕᓎᓊᓜᓎᒉᓛᓎᒖᓕᓊᓞᓗᓌᓑᒉᒹᒪᒵᒗᒉᒉᒽᓑᓊᓗᓔᒉᓢᓘᓞᒊᒊ"),
                                    StringDecoder.DecodeText("ᒹᒪᒵᒉᒷᓎᓎᓍᓜᒉᓝᓘᒉᓋᓎᒉᒻᓎᓜᓝᓊᓛᓝᓎᓍ"),
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Information);

                    // ShutdownApplication is used only while Active. Otherwise the form is just
                    // disposed.
                    if (Active)
                        ShutdownApplication(true);
                    else Dispose();
                    return;
                }

                if (StartupProgressFormInstance != null) StartupProgressFormInstance.ReportProgress(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᒼᒲᒹᒉᒹᓑᓘᓗᓎᒗᒗᒗ"), 29);

                SipPhone = new SIPPhoneForm(this);

                MenuAutoAnswerItem.Enabled = true;

                if (SipPhone != null)
                {
                    // A non-empty result from StartPhone counts as failure. The method then logs,
                    // speaks and returns early, which also skips the event hookup and the
                    // StatusTimer creation below.
                    if (SipPhone.StartPhone(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ")).Length > 0)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓒᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᓝᓑᓎᒉᒼᒲᒹᒉᒹᓑᓘᓗᓎ"));
                        PrimaryVoice.Speak(StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓒᓗᓒᓝᓒᓊᓕᓒᓣᓒᓗᓐᒉᓝᓑᓎᒉᒼᒲᒹᒉᒹᓑᓘᓗᓎᒗ"), SpeakFlagsAlternate);
                        return;
                    }

                    SipPhone.SaveUserName(StringDecoder.DecodeText("ᒙ"));

                    // IsDeviceConnected ensures the four line event handlers are attached only
                    // once, even if this code runs again for a new phone form.
                    if (SipPhone.SipControl != null && !IsDeviceConnected)
                    {
                        SipPhone.SipControl.OnNotifyLineInFocus +=
                            this.HandleLineInFocusEvent;
                        SipPhone.SipControl.OnNotifyLineHungUp +=
                            this.HandleLineHungUpEvent;
                        SipPhone.SipControl.OnNotifyLineState +=
                            this.HandleLineStateEvent;
                        SipPhone.SipControl.OnNotifyLineCallerID +=
                            this.HandleCallerIdEvent;

                        IsDeviceConnected = true;
                    }
                }
            }

            // The timer is created and its Tick handler attached only on the first call that
            // reaches this point, so the handler is never added twice.
            if (StatusTimer == null)
            {
                StatusTimer = new System.Windows.Forms.Timer();
                StatusTimer.Tick += OnStatusTimerTick;
            }
        }

        #endregion
    }

	#endregion   
}
