/*
 * Keeps the speech grammars of two recognition engines in step, and handles the phone side of the
 * main form. Each SyncGrammar method uses IsPrimaryEngineActive to choose which member of each of
 * its grammar pairs to build. It then hands both members to TryCommitGrammar, which compiles the
 * built rules, loads them into the other member and activates them; a false result is only logged.
 * Phone-control events arrive through the Handle methods, which log, move to the UI thread with
 * Invoke and call the matching Update method. Those set the call flags (IsCallRinging,
 * IsPhoneConnected, SelectedLineIndex) that the dial, key and timer methods read, and timer ticks
 * drive the return to name listening, the idle flag and announcements held back while a call is on
 * the line.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using AxValtaVio;
using ValtaVio;
using SpeechLib;

namespace BRALERIX
{
    internal partial class FormMainBRALERIX : Form
    {
        internal void StopTimer()
        {
            // Other code that locks this form waits here, so for it the stop and the counter reset
            // happen as one step.
            lock (this)
            {
                if (BlinkTimer == null)
                {
                    // Without a timer there is nothing to stop, and the counters are left as they
                    // are.
                    return;
                }
                BlinkTimer.Stop();

                // Zeroing MaxBlinkCount turns off the limit check in OnBlinkTimerTick, which calls
                // ListenForName only while MaxBlinkCount is above 0.
                IsBlinkEnabled = false;
                BlinkCount = 0;
                MaxBlinkCount = 0;

                if (DebugMode)
                {
                    // In debug mode the hidden label shows the reset count, 0.
                    SpeechTranscriptFormInstance.hiddenTagLabel.Text = BlinkCount.ToString();
                }
            }
        }

        internal void SyncGrammarAppointments()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            // When the primary engine is active, the secondary grammar is built and its compiled
            // rules go into the primary one; otherwise the roles swap. Each branch logs its own
            // failure message.
            if (this.IsPrimaryEngineActive())
            {
                // strHiddenChar goes by reference, so the builder may change it; this method does
                // not read it again.
                SpeechGrammarBuilderInstance.BuildAppointmentGrammar(ref SecondaryAppointmentGrammar, 6211980, ref strHiddenChar, 3400);
                if (!this.TryCommitGrammar(ref SecondaryAppointmentGrammar, ref PrimaryAppointmentGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildAppointmentGrammar(ref PrimaryAppointmentGrammar, 6211980, ref strHiddenChar, 3400);
                if (!this.TryCommitGrammar(ref PrimaryAppointmentGrammar, ref SecondaryAppointmentGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarReminders()
        {
            if (this.IsPrimaryEngineActive())
            {
                // The ringing flag goes to the builder, and it also gates the commit below.
                SpeechGrammarBuilderInstance.BuildReminderGrammar(ref SecondaryReminderGrammar, StringDecoder.DecodeText("ᒜᒛᒡᒡᒞᒚᒠᒗᒙᒟᒛᒚᒚᒢᒡᒙ"), 5250, IsCallRinging);
                // The commit runs only while a call rings. When IsCallRinging is false the rules
                // are built but not copied into the other grammar, and nothing is logged.
                if (IsCallRinging && !this.TryCommitGrammar(ref SecondaryReminderGrammar, ref PrimaryReminderGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓌᓊᓕᓕᒉᓋᓊᓌᓔᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildReminderGrammar(ref PrimaryReminderGrammar, StringDecoder.DecodeText("ᒜᒛᒡᒡᒞᒚᒠᒗᒙᒟᒛᒚᒚᒢᒡᒙ"), 5250, IsCallRinging);
                if (IsCallRinging && !this.TryCommitGrammar(ref PrimaryReminderGrammar, ref SecondaryReminderGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓌᓊᓕᓕᒉᓋᓊᓌᓔᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarDigits()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                SpeechGrammarBuilderInstance.BuildDigitsGrammar(ref SecondaryDigitsGrammar, 47110328, ref strHiddenChar, 5270);
                if (!this.TryCommitGrammar(ref SecondaryDigitsGrammar, ref PrimaryDigitsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓛᓎᓌᓝᒉᓍᓒᓊᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildDigitsGrammar(ref PrimaryDigitsGrammar, 47110328, ref strHiddenChar, 5270);
                if (!this.TryCommitGrammar(ref PrimaryDigitsGrammar, ref SecondaryDigitsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓛᓎᓌᓝᒉᓍᓒᓊᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarSums()
        {
            if (this.IsPrimaryEngineActive())
            {
                // This overload takes a decoded string in place of a numeric id and a by-reference
                // string.
                SpeechGrammarBuilderInstance.BuildGrammar(ref SecondarySumsGrammar, StringDecoder.DecodeText("ᒜᒚᒚᒚᒢᒝᒠᒗᒙᒟᒛᒚᒚᒢᒡᒙ"), 3000);
                if (!this.TryCommitGrammar(ref SecondarySumsGrammar, ref PrimarySumsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓌᓊᓕᓌᓞᓕᓊᓝᓘᓛᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildGrammar(ref PrimarySumsGrammar, StringDecoder.DecodeText("ᒜᒚᒚᒚᒢᒝᒠᒗᒙᒟᒛᒚᒚᒢᒡᒙ"), 3000);
                if (!this.TryCommitGrammar(ref PrimarySumsGrammar, ref SecondarySumsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓌᓊᓕᓌᓞᓕᓊᓝᓘᓛᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarItemPairs()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                // Here BuildGrammar is the overload with a numeric id and a by-reference string,
                // not the string form used for sums.
                SpeechGrammarBuilderInstance.BuildGrammar(ref SecondaryItemPairsGrammar, 26061948, ref strHiddenChar, 2900);
                if (!this.TryCommitGrammar(ref SecondaryItemPairsGrammar, ref PrimaryItemPairsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildGrammar(ref PrimaryItemPairsGrammar, 26061948, ref strHiddenChar, 2900);
                if (!this.TryCommitGrammar(ref PrimaryItemPairsGrammar, ref SecondaryItemPairsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarTimes()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                SpeechGrammarBuilderInstance.BuildTimeGrammar(ref SecondaryTimeGrammar, 26194806, ref strHiddenChar, 3100);
                if (!this.TryCommitGrammar(ref SecondaryTimeGrammar, ref PrimaryTimeGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓌᓝᓒᓘᓗᓊᓛᓢᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildTimeGrammar(ref PrimaryTimeGrammar, 26194806, ref strHiddenChar, 3100);
                if (!this.TryCommitGrammar(ref PrimaryTimeGrammar, ref SecondaryTimeGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓌᓝᓒᓘᓗᓊᓛᓢᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarNumbers()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                SpeechGrammarBuilderInstance.BuildNumberGrammar(ref SecondaryNumberGrammar, 44802361, ref strHiddenChar, 2100);
                if (!this.TryCommitGrammar(ref SecondaryNumberGrammar, ref PrimaryNumberGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓑᓎᓕᓙᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildNumberGrammar(ref PrimaryNumberGrammar, 44802361, ref strHiddenChar, 2100);
                if (!this.TryCommitGrammar(ref PrimaryNumberGrammar, ref SecondaryNumberGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓑᓎᓕᓙᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarHistory()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                // The history pair is GrammarSlot68 and GrammarSlot34: while the primary engine is
                // active, slot 68 is built and copied into slot 34.
                SpeechGrammarBuilderInstance.BuildGrammar2(ref GrammarSlot68, 1102352, ref strHiddenChar, 50);
                if (!this.TryCommitGrammar(ref GrammarSlot68, ref GrammarSlot34))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒭᒽᒶᒯᒉᒬᓘᓖᓖᓊᓗᓍᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildGrammar2(ref GrammarSlot34, 1102352, ref strHiddenChar, 50);
                if (!this.TryCommitGrammar(ref GrammarSlot34, ref GrammarSlot68))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒭᒽᒶᒯᒉᒬᓘᓖᓖᓊᓗᓍᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarCallBack()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                // Two independent pairs are synced here; a failed first commit is logged and the
                // second build still runs.
                SpeechGrammarBuilderInstance.AddPhraseRules(ref GrammarSlot50, 19800621, ref strHiddenChar, 3700);
                if (!this.TryCommitGrammar(ref GrammarSlot50, ref GrammarSlot16))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒰᓎᓝᒉᒮᒖᓖᓊᓒᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
                // The command rules also take IsSipLoggedIn, read at the moment of this call.
                SpeechGrammarBuilderInstance.AddCommandRules(ref GrammarSlot65, 19800622, ref strHiddenChar, 3710, IsSipLoggedIn);
                if (!this.TryCommitGrammar(ref GrammarSlot65, ref GrammarSlot31))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒱᓊᓗᓍᓕᓎᒉᒮᒖᓖᓊᓒᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.AddPhraseRules(ref GrammarSlot16, 19800621, ref strHiddenChar, 3700);
                if (!this.TryCommitGrammar(ref GrammarSlot16, ref GrammarSlot50))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒰᓎᓝᒉᒮᒖᓖᓊᓒᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
                SpeechGrammarBuilderInstance.AddCommandRules(ref GrammarSlot31, 19800622, ref strHiddenChar, 3710, IsSipLoggedIn);
                if (!this.TryCommitGrammar(ref GrammarSlot31, ref GrammarSlot65))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒱᓊᓗᓍᓕᓎᒉᒮᒖᓖᓊᓒᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarTransfer()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                // Pairs 46/12 and 47/13 are synced in turn with the same id; as in the call-back
                // sync, one failure does not stop the other.
                SpeechGrammarBuilderInstance.AddSingleRule(ref GrammarSlot46, 6211980, ref strHiddenChar, 3500);
                if (!this.TryCommitGrammar(ref GrammarSlot46, ref GrammarSlot12))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒷᓘᓝᓎᓜᒉᒼᓝᓊᓛᓝᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
                SpeechGrammarBuilderInstance.AddChainRules(ref GrammarSlot47, 6211980, ref strHiddenChar, 4800);
                if (!this.TryCommitGrammar(ref GrammarSlot47, ref GrammarSlot13))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒷᓘᓝᓎᓜᒉᒬᓘᓗᓝᓒᓗᓞᓎᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.AddSingleRule(ref GrammarSlot12, 6211980, ref strHiddenChar, 3500);
                if (!this.TryCommitGrammar(ref GrammarSlot12, ref GrammarSlot46))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒷᓘᓝᓎᓜᒉᒼᓝᓊᓛᓝᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
                SpeechGrammarBuilderInstance.AddChainRules(ref GrammarSlot13, 6211980, ref strHiddenChar, 4800);
                if (!this.TryCommitGrammar(ref GrammarSlot13, ref GrammarSlot47))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒷᓘᓝᓎᓜᒉᒬᓘᓗᓝᓒᓗᓞᓎᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void CheckPendingResults()
        {
            string strReturn = StringDecoder.DecodeText("");
            // CreateMainRule builds straight into CommandGrammar from
            // DataViewHostInstance.FilteredLines, with no engine choice and no TryCommitGrammar
            // step. Its returned text, when not empty, is an error message appended to the log
            // entry.
            strReturn = SpeechGrammarBuilderInstance.CreateMainRule(ref CommandGrammar, DataViewHostInstance.FilteredLines, 5600);
            if (strReturn.Length > 0)
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒮᒖᓖᓊᓒᓕᒉᓊᓞᓍᓒᓘᒉᓗᓘᓝᓎᒉᓐᓛᓊᓖᓖᓊᓛᒉᓎᓛᓛᓘᓛᒉᒦᒉ") + strReturn);

            // The same lines are built a second time into GrammarSlot60. The two builds are
            // independent, so a failure of the first does not skip the second.
            strReturn = SpeechGrammarBuilderInstance.CreateMainRule(ref GrammarSlot60, DataViewHostInstance.FilteredLines, 5600);
            if (strReturn.Length > 0)
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒮᒖᓖᓊᓒᓕᒉᓊᓞᓍᓒᓘᒉᓗᓘᓝᓎᒉᒼᒲᒹᒉᓐᓛᓊᓖᓖᓊᓛᒉᓎᓛᓛᓘᓛᒉᒦᒉ") + strReturn);
        }

        internal void SyncGrammarWeather()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                SpeechGrammarBuilderInstance.BuildWeatherGrammar(ref SecondaryWeatherGrammar, 19470311, ref strHiddenChar, 2800);
                if (!this.TryCommitGrammar(ref SecondaryWeatherGrammar, ref PrimaryWeatherGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                SpeechGrammarBuilderInstance.BuildWeatherGrammar(ref PrimaryWeatherGrammar, 19470311, ref strHiddenChar, 2800);
                if (!this.TryCommitGrammar(ref PrimaryWeatherGrammar, ref SecondaryWeatherGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal void SyncGrammarPresets()
        {
            string strHiddenChar = StringDecoder.DecodeText("");
            if (this.IsPrimaryEngineActive())
            {
                // The presets grammar is built by DataViewHostInstance instead of the speech
                // grammar builder, then committed like the others.
                DataViewHostInstance.BuildGrammar(ref SecondaryPresetsGrammar, 33857742, ref strHiddenChar, 5700);
                if (!this.TryCommitGrammar(ref SecondaryPresetsGrammar, ref PrimaryPresetsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᓐᓛᓊᓖᓖᓊᓛᒉᓏᓛᓘᓖᒉᒼᒲᒹ"));
            }
            else
            {
                DataViewHostInstance.BuildGrammar(ref PrimaryPresetsGrammar, 33857742, ref strHiddenChar, 5700);
                if (!this.TryCommitGrammar(ref PrimaryPresetsGrammar, ref SecondaryPresetsGrammar))
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
            }
        }

        internal string BuildGrammarStatus()
        {
            // ItemList is a field: RunSheetCommand later indexes it by rule id minus 900000, so it
            // must stay as built here while those rules are loaded.
            ItemList = ExcelReportProcessorInstance.GetGrammarRuleNames(PrimaryRecoContext);
            if (ItemList.Count > 0)
            {
                // Each name becomes a rule numbered 900000 plus its place in ItemList, so the
                // third name is 900002. GrammarSlot44 is built only when GrammarSlot10 succeeded.
                if (SpeechGrammarBuilderInstance.BuildCommandRules(ItemList, 900000, GrammarSlot10))
                {
                    SpeechGrammarBuilderInstance.BuildCommandRules(ItemList, 900000, GrammarSlot44);
                }
                return StringDecoder.DecodeText("");
            }
            // With no names from PrimaryRecoContext no rules are built, and the returned message
            // includes UserName.
            return string.Concat(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ"), UserName, StringDecoder.DecodeText("ᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓊᓌᓌᓎᓜᓜᒉᓊᓗᓢᒉᒹᒪᒵᒉᒼᓑᓎᓎᓝᓜᒗ"));
        }

        /// <summary>
        /// The first rule id of the open data sheet's words (its row labels, then its column
        /// headers), on GrammarSlot20 and GrammarSlot54, which nothing else builds: clear of the
        /// sheets' own rules (900000 + their place in ItemList) and of every other rule built, all
        /// below 500000.
        /// </summary>
        internal const int SheetRuleId = 950000;

        /// <summary>
        /// A data-sheet rule: a sheet's name opens it, and its row labels and column headers become
        /// the rules from SheetRuleId on; a row label chooses the row, and a column header then says
        /// that row's cell (GetCellText).
        /// </summary>
        internal void RunSheetCommand(int ruleId)
        {
            // Ids below SheetRuleId are sheet names: 900002 opens ItemList[2].
            if (ruleId < SheetRuleId)
            {
                // Opening a sheet forgets any chosen row, so a column header heard before a new
                // row label says nothing.
                SheetRow = null;
                // ReadColumnHeaders fills the label, header and index lists for the sheet. On
                // false the word grammars are not rebuilt.
                if (ExcelReportProcessorInstance.ReadColumnHeaders((string)ItemList[ruleId - 900000], ref SheetColumns, ref SheetRows, ref SheetColumnIndexes, ref SheetRowIndexes, "ASSIGNS"))
                {
                    // Row labels come first and headers after, which fixes the id ranges: with 3
                    // row labels and 2 headers, rows are 950000 to 950002 and headers are 950003
                    // and 950004.
                    System.Collections.ArrayList words = new System.Collections.ArrayList(SheetRows);
                    words.AddRange(SheetColumns);
                    // GrammarSlot54 is built only when GrammarSlot20 succeeded, the same order
                    // BuildGrammarStatus uses.
                    if (SpeechGrammarBuilderInstance.BuildWordRules(words, SheetRuleId, GrammarSlot20))
                    {
                        SpeechGrammarBuilderInstance.BuildWordRules(words, SheetRuleId, GrammarSlot54);
                    }
                }
            }
            else if (ruleId - SheetRuleId < SheetRows.Count)
            {
                // A row label: id 950001 picks SheetRowIndexes[1], the sheet row of the second
                // label.
                SheetRow = SheetRowIndexes[ruleId - SheetRuleId];
            }
            else if (SheetRow != null)
            {
                // A header: with 3 row labels, id 950004 gives SheetColumnIndexes[1]. The cell
                // text is spoken and kept as LastCommandHeard; with no row chosen, a header does
                // nothing.
                SpeakResponse(LastCommandHeard = ExcelReportProcessorInstance.GetCellText(Convert.ToInt32(SheetRow), Convert.ToInt32(SheetColumnIndexes[ruleId - SheetRuleId - SheetRows.Count]), "234567890"));
            }
        }

        internal bool TryCommitGrammar(ref ISpeechRecoGrammar grammarToLoad, ref ISpeechRecoGrammar grammarToUnload)
        {
            // A missing grammar in either role gives false with no log entry here; the callers log
            // their own failure message.
            if (grammarToLoad == null || grammarToUnload == null)
            {
                return false;
            }

            object rulesCommit = null;
            bool blnReturn;

            try
            {
                ISpeechGrammarRules rules;
                string strReturn = null;

                // Retrieve the source grammar's rules
                rules = grammarToLoad.Rules;
                // Commit the rules and keep the compiled grammar in memory
                rulesCommit = rules.CommitAndSave(out strReturn);
                // Check to make sure no errors occurred
                if (rulesCommit == null)
                {
                    // A null commit result counts as a compile failure, and the text CommitAndSave
                    // put in strReturn is dropped.
                    blnReturn = false;
                    return blnReturn;
                }

                // Load the compiled rules into the other grammar and activate them
                grammarToUnload.CmdLoadFromMemory(rulesCommit, SpeechLoadOption.SLODynamic);
                // After the load, the receiving grammar's rule state is set to SGDSActive, so
                // grammarToUnload is the one the engine then listens with.
                grammarToUnload.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);

                blnReturn = true;
            }
            catch (Exception ex)
            {
                // Any exception from the commit, load or activation is logged with its full text
                // and turned into false. The caller then logs its own message, so one failure
                // gives two entries.
                Logger.Log(StringDecoder.DecodeText("ᒬᓘᓙᓢᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                blnReturn = false;
            }

            return blnReturn;
        }

        internal void ApplyPlaybackState(object sender, string e, bool IsLocal, bool AddToAddressBook)
        {
            // The label takes the controller's status colour only in display-only mode without
            // auto start.
            if (DisplayOnly && !IsAutoStart)
                CallerLabel.ForeColor = SkypeControllerInstance.statusColor;

            // Without AddToAddressBook the label goes bold when a phone device exists. With it, a
            // non-local entry goes bold, a local one goes regular when a phone device exists, and
            // a local one without a device keeps its font.
            if (!AddToAddressBook)
            {
                if (PhoneDevice != null)
                    ApplyCallerLabelStyle(ref CallerLabel, true);
            }
            else
            {
                if (!IsLocal)
                    ApplyCallerLabelStyle(ref CallerLabel, true);
                else if (PhoneDevice != null)
                    ApplyCallerLabelStyle(ref CallerLabel, false);
            }
        }

        /// <summary>
        /// ActiveHost is assigned only when it is still null and RegistrySpeechSettingsInstance exists, so an existing
        /// host is never replaced. The window handle is passed as an Int32.
        /// </summary>
        internal string ProcessDialString(string PhoneNumber, bool strip)
        {
            if (RegistrySpeechSettingsInstance != null && SpeechRecognitionSettings.ActiveHost == null)
                SpeechRecognitionSettings.ActiveHost = SkypeControllerInstance;

            // PrimaryVoice goes by reference, so the call sequence may replace it; its returned
            // string is passed back as is.
            return SkypeControllerInstance.RunCallSequence(ref PrimaryVoice, PhoneNumber, false, strip, Handle.ToInt32());
        }

        internal void HandleCallerIdEvent(object sender, ICydetecSIPControlEvents_OnNotifyLineCallerIDEvent e)
        {
            // The entry is logged before the thread check, so an event raised off the UI thread is
            // logged twice: once here and again when Invoke re-enters.
            Logger.Log(string.Concat(StringDecoder.DecodeText("ᒼᒲᒹᒉᒬᓊᓕᓕᓎᓛᒲᒭᒉᒮᓟᓎᓗᓝᒣᒉ"), e.callerIDName));

            if (this.InvokeRequired)
            {
                // Invoke runs this same handler on the UI thread and waits for it. The return
                // stops this pass from touching form state off that thread.
                CallerIdEventHandler d = new CallerIdEventHandler(this.HandleCallerIdEvent);
                object[] args = new object[] { sender, e };
                Invoke(d, args);
                return;
            }

            // Reached only on the UI thread.
            UpdateCallerId(e);
        }

        internal void HandleLineStateEvent(object sender, ICydetecSIPControlEvents_OnNotifyLineStateEvent e)
        {
            Logger.Log(string.Concat(StringDecoder.DecodeText("ᒼᒲᒹᒵᓒᓗᓎᒼᓝᓊᓝᓎᒉᒮᓟᓎᓗᓝᒣᒉ"), e.connectionState));

            if (this.InvokeRequired)
            {
                LineStateEventHandler d = new LineStateEventHandler(this.HandleLineStateEvent);
                object[] args = new object[] { sender, e };
                Invoke(d, args);
                return;
            }

            // UpdateLineState may rebuild the reminder grammar, and that happens here on the UI
            // thread.
            UpdateLineState(e);
        }

        internal void HandleLineInFocusEvent(object sender, ICydetecSIPControlEvents_OnNotifyLineInFocusEvent e)
        {
            Logger.Log(string.Concat(StringDecoder.DecodeText("ᒼᒲᒹᒵᓒᓗᓎᒯᓘᓌᓞᓜᒉᒮᓟᓎᓗᓝᒣᒉᒵᓒᓗᓎᒉ"), e.lineID));

            if (this.InvokeRequired)
            {
                LineInFocusEventHandler d = new LineInFocusEventHandler(this.HandleLineInFocusEvent);
                object[] args = new object[] { sender, e };
                Invoke(d, args);
                return;
            }

            UpdateLineFocus(e);
        }

        internal void HandleLineHungUpEvent(object sender, ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e)
        {
            Logger.Log(string.Concat(StringDecoder.DecodeText("ᒼᒲᒹᒵᓒᓗᒱᓞᓗᓐᒾᓙᒉᒮᓟᓎᓗᓝᒣᒉᒵᓒᓗᓎᒉ"), e.lineID));

            if (this.InvokeRequired)
            {
                LineHungUpEventHandler d = new LineHungUpEventHandler(this.HandleLineHungUpEvent);
                object[] args = new object[] { sender, e };
                Invoke(d, args);
                return;
            }

            // UpdateLineHungUp ignores hang-ups of lines other than the selected one.
            UpdateLineHungUp(e);
        }

        internal void UpdateCallerId(ICydetecSIPControlEvents_OnNotifyLineCallerIDEvent e)
        {
            // IsReconnecting holds whether DataViewHostInstance knows the caller's ID name, and
            // each caller-ID event replaces it.
            IsReconnecting = DataViewHostInstance.IsKnownCaller(e.callerIDName);
        }

        /// <summary>
        /// The reset order is: clear the flags, restore the loader level to 1.0, reload the
        /// grammars, restart the timer, stop playback, and then report the state. SpeechTranscriptFormInstance
        /// therefore sees the state only after everything else has been reset.
        /// </summary>
        internal void ResetSession()
        {
            IsRecognitionPaused = false;

            IsConferenceActive = false;
            // The form's conference flag and the loader's active flag are both cleared before the
            // loader level is restored.
            Loader.IsActive = false;

            Loader.ApplyLevel(true, 1.0f);
            ResetGrammars();
            // The value StartAutoTimer returns, whether a call is on the line, is not used here.
            StartAutoTimer(0);
            HandleStopRequest(true);

            SpeechTranscriptFormInstance.SetStatusText(true, CurrentCallId, IsAutoStart2);
        }

        internal string StatusText
        {
            get
            {
                // Four results: ready or not, each giving a greeting that includes DisplayName
                // when it differs from the decoded comparison text, and a fixed greeting
                // otherwise.
                if (IsRecognizerReady)
                {
                    if (DisplayName != StringDecoder.DecodeText(""))
                        return string.Concat(StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒗᒉᒉᒽᓑᓒᓜᒉᓒᓜᒉ"), DisplayName, StringDecoder.DecodeText("ᒗᒉᒉ"));
                    else
                        return StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒗᒉᒉᒽᓑᓒᓜᒉᓒᓜᒉᒹᒪᒵᒗᒉᒉ");
                }
                else
                {
                    if (DisplayName != StringDecoder.DecodeText(""))
                        return string.Concat(StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒕᒉᓝᓑᓒᓜᒉᓒᓜᒉ"), DisplayName, StringDecoder.DecodeText("ᒗᒉᒉ"));
                    else
                        return StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒕᒉᓝᓑᓒᓜᒉᓒᓜᒉᒹᒪᒵᒗᒉᒉ");
                }
            }
        }

        /// <summary>
        /// Both timer methods do nothing when StatusTimer is null, and both reset ReconnectAttempts
        /// to 0. StartAutoTimer gives true when a call is on the line: the caller's announcement
        /// then waits, and OnStatusTimerTick says it once the line is free.
        /// </summary>
        internal void StopAutoTimer()
        {
            if (StatusTimer != null)
            {
                StatusTimer.Stop();
                ReconnectAttempts = 0;
            }
        }

        internal bool StartAutoTimer(int Interval)
        {
            if (StatusTimer != null)
            {
                StatusTimer.Interval = Interval;
                StatusTimer.Start();
                ReconnectAttempts = 0;
            }
            // True only with a timer and a call on the line: a timer with no call gives false,
            // although the timer is started in both cases.
            return StatusTimer != null && IsPhoneConnected;
        }

        internal void InitializeAudio()
        {
            if (SipPhone != null)
            {
                // Nothing happens without SipPhone. The status timer starts first, then the thread
                // pauses 50 ms before each of the next two phone calls, blocking the caller for
                // 100 ms in all.
                StartAutoTimer(0);
                System.Threading.Thread.Sleep(50);
                // The output device id comes from TTSAudioClass and the input index from
                // SREAudioClass.
                SipPhone.ApplyAudioLevels(TTSAudioClass.GetSelectedOutputDeviceId(), SREAudioClass.AudioInputIndex);
                System.Threading.Thread.Sleep(50);
                SipPhone.SetKeypadEnabled(true);
                // This sets AudioMode to 2; HandleKeyAction sets it to 0 and 1.
                AudioMode = 2;
            }
        }

        internal void SetTextBoxValue(bool Clear, bool VoiceFormat)
        {
            // VoiceFormat clears LastMessage even when no phone window exists.
            if (VoiceFormat)
                LastMessage = StringDecoder.DecodeText("");

            if (SipPhone != null)
            {
                // Clear set to true keeps the text and moves the caret to its end with nothing
                // selected; false empties the box.
                if (Clear == true)
                    SipPhone.NumberTextBox.Select(SipPhone.NumberTextBox.Text.Length, 0);
                else
                    SipPhone.NumberTextBox.Text = StringDecoder.DecodeText("");
            }
        }

        internal void HandleKeyAction(int KeyCode, bool SelectDevices)
        {
            if (SipPhone == null)
                return;
            // KeyCode is compared with the CallDurationSeconds and MissedCallCount fields. If both
            // hold the same value, only this first branch runs.
            if (KeyCode == CallDurationSeconds)
            {
                AudioMode = 0;
                ResetSession();
                ShowStatus(StringDecoder.DecodeText("ᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒉᒱᓊᓗᓐᓞᓙ"));
                SetCallState(0);
            }
            else if (KeyCode == MissedCallCount)
            {
                SipPhone.SetConferencingState(true, false);
                AudioMode = 1;
                SetCallState(2);
                // The line requested is the one numbered by CallDurationSeconds.
                SipPhone.RequestLine(CallDurationSeconds);
            }

            if (SelectDevices)
                SipPhone.HangUpLine(1, true);

            if (SelectDevices)
                SipPhone.HangUpLine(2, true);
        }

        internal void ReleaseLine()
        {
            if (SipPhone != null)
            {
                // The line hung up is the one numbered by MissedCallCount.
                SipPhone.HangUpLine(MissedCallCount, true);
            }
        }

        internal void ResetLineButtons()
        {
            if (SipPhone != null)
            {
                // The active line is hung up first, then the line numbered by
                // UnreadVoicemailCount. If they are the same line, it is hung up twice.
                SipPhone.HangUpLine(SipPhone.GetActiveLine(), true);
                SipPhone.HangUpLine(UnreadVoicemailCount, true);
            }
        }

        internal void ApplyDialDigits(int Index, int lngSelItem)
        {
            if (SipPhone != null)
            {
                try
                {
                    // Items 0 to 2 only empty the number box; from 3 on, the entry is read.
                    if (lngSelItem < 3)
                        SetTextBoxValue(false, false);
                    else
                    {
                        // ReadEntry fills VoicemailPath, CallerIdText and LineStateText through
                        // ref.
                        OutlookSessionInstance.ReadEntry(lngSelItem, Index, 0, ref VoicemailPath, ref CallerIdText, ref LineStateText);
                        // Only numbers longer than 9 characters are used. A 10-character number is
                        // normalized and stored in the box, LastMessage and VoicemailPath; a
                        // 9-character one leaves the box as it was.
                        if (VoicemailPath.Length > 9)
                            SipPhone.NumberTextBox.Text = LastMessage = VoicemailPath = PhoneNumberFormatter.NormalizePhoneNumber(VoicemailPath);
                    }

                    // The keypad gets focus after either branch.
                    SipPhone.KeypadPanel.Focus();
                }
                catch (Exception e)
                {
                    // Any exception, including one from ReadEntry, is logged and not passed on,
                    // and the keypad then does not get focus.
                    Logger.Log(StringDecoder.DecodeText("ᒭᓒᓜᓙᓕᓊᓢᒸᓞᓝᓕᓘᓘᓔᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
                }
            }
        }

        internal void ApplyDialDigitsOffset(int Index, int lngSelItem)
        {
            if (SipPhone != null)
            {
                try
                {
                    if (lngSelItem < 3)
                        SetTextBoxValue(false, false);
                    else
                    {
                        // This reads the entry one before lngSelItem: item 3 reads entry 2 here,
                        // where ApplyDialDigits reads entry 3. The test against 3 still uses the
                        // unshifted value.
                        OutlookSessionInstance.ReadEntry(lngSelItem - 1, Index, 0, ref VoicemailPath, ref CallerIdText, ref LineStateText);
                        if (VoicemailPath.Length > 9)
                            SipPhone.NumberTextBox.Text = LastMessage = VoicemailPath = PhoneNumberFormatter.NormalizePhoneNumber(VoicemailPath);
                    }
                    SipPhone.KeypadPanel.Focus();
                }
                catch (Exception e)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒭᓒᓜᓙᓕᓊᓢᒸᓞᓝᓕᓘᓘᓔᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
                }
            }
        }

        internal void SetControlsEnabled(bool enabled)
        {
            // All four panels get the same flag, and the stop button's image follows it.
            SpeechCommandPanelInstance.SetEnabled(enabled);
            BrowserPanelInstance.SetButtonsState(enabled);
            CalendarPanelInstance.SetAllEnabled(enabled);
            DataViewHostInstance.StopButton.Enabled = enabled;
            DataViewHostInstance.StopButton.Image = enabled ? AppResources.StopActive : AppResources.StopInactive;
        }

        internal void SetButtonImages(bool enabled)
        {
            CalendarPanelInstance.PreviousButton.Image = enabled ? AppResources.ArrowActive : AppResources.ArrowInactive;
            CalendarPanelInstance.PreviousButton.Enabled = enabled;
            CalendarPanelInstance.NextButton.Image = enabled ? AppResources.ArrowActive : AppResources.ArrowInactive;
            CalendarPanelInstance.NextButton.Enabled = enabled;
            // ActionButton6 changes only when ActionButton1 is enabled and FieldCombo4's text
            // matches the pattern, case ignored; otherwise it keeps its state.
            if (CalendarPanelInstance.ActionButton1.Enabled
                && Regex.IsMatch(CalendarPanelInstance.FieldCombo4.Text, StringDecoder.DecodeText("ᒷᓞᓖᓋᓎᓛᓥᒹᓑᓘᓗᓎ"), RegexOptions.IgnoreCase))
            {
                CalendarPanelInstance.ActionButton6.Image = enabled ? AppResources.StopActive : AppResources.StopInactive;
                CalendarPanelInstance.ActionButton6.Enabled = enabled;
            }
        }

        internal bool IsWithinOperatingHours()
        {
            // Whole hours from 0 to 23, taken from the local clock.
            int hour = DateTime.Now.TimeOfDay.Hours;
            // Begin before end is a same-day window with the end hour excluded: begin 1 and end 5
            // give true for hours 1 to 4.
            if (DataViewHostInstance.NightBeginTime < DataViewHostInstance.NightEndTime
                && hour >= DataViewHostInstance.NightBeginTime
                && hour < DataViewHostInstance.NightEndTime)
            {
                return true;
            }
            else if (DataViewHostInstance.NightBeginTime > DataViewHostInstance.NightEndTime)
            {
                // Begin after end wraps past midnight: begin 22 and end 6 give true at 23 and 3,
                // and false at 6 and 12. Equal times give false at every hour.
                if (hour >= DataViewHostInstance.NightBeginTime || hour < DataViewHostInstance.NightEndTime)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The delegates match the event handlers, so Invoke can call the handlers again on the UI
        /// thread.
        /// </summary>
        internal delegate void CallerIdEventHandler(object sender, ICydetecSIPControlEvents_OnNotifyLineCallerIDEvent e);

        internal delegate void LineStateEventHandler(object sender, ICydetecSIPControlEvents_OnNotifyLineStateEvent e);

        internal delegate void LineInFocusEventHandler(object sender, ICydetecSIPControlEvents_OnNotifyLineInFocusEvent e);

        internal delegate void LineHungUpEventHandler(object sender, ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e);

        /// <summary>
        /// The line's state shows on the status line; a ringing line and an established call are
        /// noted, and so is the time the call started. A line that rings makes the reminder
        /// grammar, with its call-back words, for the engine that listens.
        /// </summary>
        internal void UpdateLineState(ICydetecSIPControlEvents_OnNotifyLineStateEvent e)
        {
            // LineStateText is a field that ApplyDialDigits also fills from contact entries.
            LineStateText = e.connectionState.ToString();
            // IsCallRinging is set before SyncGrammarReminders runs, because that method commits
            // only while the flag is true.
            IsCallRinging = e.connectionState == ESIPConnectionState.ERinging;
            if (IsCallRinging)
                SyncGrammarReminders();
            // IsPhoneConnected still holds the old state here, so LastCallStart is set only on the
            // move into Established, not on repeated Established events.
            if (e.connectionState == ESIPConnectionState.EEstablished && !IsPhoneConnected)
                LastCallStart = DateTime.Now;
            IsPhoneConnected = e.connectionState == ESIPConnectionState.EEstablished;
            ShowStatus(LineStateText);
        }

        internal void UpdateLineFocus(ICydetecSIPControlEvents_OnNotifyLineInFocusEvent e)
        {
            // The focused line is remembered so that UpdateLineHungUp can ignore other lines.
            SelectedLineIndex = e.lineID;
            IsLineSelected = true;
        }

        /// <summary>The line in use hung up: the call's number and flags are cleared.</summary>
        internal void UpdateLineHungUp(ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e)
        {
            // Hang-ups on other lines leave the flags alone.
            if (e.lineID != SelectedLineIndex)
                return;
            IsLineSelected = false;
            IsPhoneConnected = false;
            CommandActive = false;
            ClearPhoneNumber();
        }

        /// <summary>The caller label shows the phone window's status text.</summary>
        internal void UpdateSipDisplay()
        {
            CallerLabel.Text = SipPhone.StatusText;
        }

        internal void FormatCallerLabel(ref Label label)
        {
            // Update repaints the label at once instead of waiting for the next paint message.
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Update();
        }

        internal void ApplyCallerLabelStyle(ref Label label, bool strong)
        {
            // The new font keeps the family and size but replaces the whole style, so italic or
            // underline is dropped.
            label.Font = new Font(label.Font, strong ? FontStyle.Bold : FontStyle.Regular);
        }

        /// <summary>
        /// The phone window placed a call: its start is noted, and the assistant stops speaking and
        /// listening so the call is not taken for commands.
        /// </summary>
        internal void StartDialing()
        {
            LastCallStart = DateTime.Now;
            HandleStopRequest(true);
        }

        /// <summary>
        /// The first kind of number after afterKind that the Outlook contact at contactIndex has, or
        /// Unknown. The two flags the callers pass do not change the answer.
        /// </summary>
        internal NumberType GetNumberType(int contactIndex, int afterKind, bool flagA, bool flagB)
        {
            // A negative contactIndex, as from a name not in the list, gives Unknown without
            // reading.
            if (OutlookSessionInstance != null && SipPhone != null && contactIndex >= 0)
            {
                // Kinds are tried in enum order from afterKind + 1 up to Pager; an afterKind of -1
                // starts at the kind with value 0.
                for (NumberType kind = (NumberType)(afterKind + 1); kind <= NumberType.Pager; kind++)
                {
                    string number = "";
                    string name = "";
                    string label = "";
                    // MapModeToCode turns each kind into the code passed to ReadEntry, and the
                    // first non-empty number wins.
                    OutlookSessionInstance.ReadEntry(SipPhone.MapModeToCode(kind), contactIndex, 0, ref number, ref name, ref label);
                    if (number.Length > 0)
                        return kind;
                }
            }
            return NumberType.Unknown;
        }

        /// <summary>The kind of number of the contact of that name in the command list.</summary>
        internal NumberType fhu(string contactName)
        {
            // IndexOf gives -1 for a name not in the list, and GetNumberType answers that with
            // Unknown.
            return GetNumberType(DataViewHostInstance.ItemList2.Items.IndexOf(contactName), -1, true, true);
        }

        internal bool ShowRegistrationDialog()
        {
            // False without a Profile; otherwise the dialog's own result.
            return Profile != null && Profile.ShowRegistrationDialog(null);
        }

        /// <summary>
        /// Once a second while counting (RestartTimer): after the no-response time, listening goes
        /// back to waiting for the assistant's name.
        /// </summary>
        internal void OnBlinkTimerTick(object sender, EventArgs e)
        {
            BlinkCount++;
            IsBlinkOn = !IsBlinkOn;
            if (DebugMode)
                SpeechTranscriptFormInstance.hiddenTagLabel.Text = BlinkCount.ToString();
            // A MaxBlinkCount of 0 means no limit; with 30, the 30th tick calls ListenForName.
            // That call stops the timer, so the limit is acted on once.
            if (MaxBlinkCount > 0 && BlinkCount >= MaxBlinkCount)
                ListenForName();
        }

        /// <summary>
        /// Listening goes back to waiting for the assistant's name: the grammar stage asleep, as at
        /// startup.
        /// </summary>
        internal void ListenForName()
        {
            StopTimer();
            // GrammarSlot02 serves the primary engine and GrammarSlot36 the other; both flags go
            // to TryActivateGrammar as given.
            TryActivateGrammar(IsPrimaryEngineActive() ? GrammarSlot02 : GrammarSlot36, true, false);
            // Stage 0 is reported after the grammar switch.
            ReportGrammarState(IsPrimaryEngineActive(), 0);
        }

        /// <summary>
        /// Once a second: the assistant counts as idle once nothing was heard for the no-response
        /// time.
        /// </summary>
        internal void OnRetryTimerTick(object sender, EventArgs e)
        {
            // The cast drops the fraction, so 29.9 s gives 29. With 45 s since LastActivityTime
            // and a TimeoutSeconds of 30, IsIdle is true.
            IdleSeconds = (int)(DateTime.Now - LastActivityTime).TotalSeconds;
            IsIdle = IdleSeconds >= Convert.ToInt32(DataViewHostInstance.TimeoutSeconds);
        }

        /// <summary>
        /// Polls until a long answer has been said; the status line then shows ready again.
        /// </summary>
        internal void OnPollTimer2Tick(object sender, EventArgs e)
        {
            // The timer stops itself once IsBusy2 is false, so the indicators are reset only once.
            if (!IsBusy2())
            {
                PollTimer2.Stop();
                UpdateIndicators(IsPrimaryEngineActive(), false, false, false);
            }
        }

        /// <summary>
        /// Status timer tick (phone mode): once no call is on the line, the mail and reminder
        /// announcements that waited for it are said, and the phone's status shows again.
        /// </summary>
        internal void OnStatusTimerTick(object sender, EventArgs e)
        {
            // Every tick is counted, even while a call is on the line.
            ReconnectAttempts++;
            if (IsPhoneConnected)
                return;
            StatusTimer.Stop();
            // The two held texts are said joined, then cleared so that the next stop does not
            // repeat them.
            ShowAndSpeak(FirmwareVersion + PhoneModel, false, true, false);
            FirmwareVersion = PhoneModel = "";
            RefreshVoiceStatus(false);
        }
    }
}
