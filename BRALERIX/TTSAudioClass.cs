/*
 * Manages the text-to-speech output side: it fills a combo with audio outputs, binds SpVoice
 * objects to the saved output or to the phone line's output, applies a saved speaking rate, and
 * stops or resumes speech. The chosen output name and rate live under Software\\BRALERIX as
 * TTSAudioCard and TTSSpeed. GetSelectedOutputName and GetVoiceRate read them, and their setters
 * write them. PopulateAudioOutputs and SetTTSSpVoice compare device descriptions with these names,
 * ignoring case through ToUpper. Device ids come from BRALERIX_Lib.dll, and GetEngineType reads
 * the TTSInitiType value that VoiceRegistryStore writes.
 */
using System;
using System.Runtime.InteropServices;
using SpeechLib;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace BRALERIX
{
    #region 语音合成
    [ComVisibleAttribute(false)]
    public partial class TTSAudioClass
    {
        /// <summary>
        /// Native lookup of an output device id by name; both callers below turn any exception from
        /// it into -1.
        /// </summary>
        [DllImport("BRALERIX_Lib.dll")]
        internal static extern int AudioOutDeviceID(string pOutDeviceName);

        [DllImport("BRALERIX_Lib.dll")]
        internal static extern string AudioOutDeviceStr();

        /// <summary>
        /// Refills the combo with each output except the one described as "无" and the local output
        /// device, and selects the entry that matches the saved TTS output. If no entry matches,
        /// the combo stays unselected after Clear; if several match, the last one wins.
        /// </summary>
        internal static void PopulateAudioOutputs(ref ComboBox outputCombo)
        {
            if (outputCombo == null)
            {
                return;
            }
            outputCombo.Items.Clear();

            SpVoice spv = new SpVoiceClass();
            SpObjectToken objOutputDevice = null;
            ISpeechObjectTokens objOutputDevices = null;
            try
            {
                // Empty attribute filters return every registered output. An exception here or in
                // the loop is logged, and the combo keeps whatever was added before it.
                objOutputDevices = spv.GetAudioOutputs("", "");
                if (objOutputDevices == null)
                {
                    ErrorLogger.Log("当前PC计算机无音频输出设备");
                    return;
                }

                for (int i = 0; i < objOutputDevices.Count; i++)
                {
                    objOutputDevice = objOutputDevices.Item(i);
                    // GetDescription(0) asks for the description in the default language; every
                    // comparison in this class uses that same call on the device side.
                    if (objOutputDevice.GetDescription(0).ToUpper().CompareTo("无".ToUpper()) != 0
                        && objOutputDevice.GetDescription(0).ToUpper().CompareTo(PhoneAudioClass.LocalOutDeviceString().ToUpper()) != 0)
                    {
                        outputCombo.Items.Add(objOutputDevice.GetDescription(0));

                        if (objOutputDevice.GetDescription(0).ToUpper().CompareTo(TTSAudioClass.GetSelectedOutputName().ToUpper()) == 0)
                        {
                            outputCombo.SelectedIndex = outputCombo.Items.Count - 1;
                        }
                    }
                }
            }
            catch (Exception eee)
            {
                ErrorLogger.Log("当前PC计算机无音频输出设备" + eee.ToString());
            }
        }

        /// <summary>
        /// Tells whether a voice is the one wanted; AllVoicesMatch asks it of each voice.
        /// </summary>
        internal delegate bool VoiceSelector(SpVoice voice);

        /// <summary>
        /// A null voice counts as no match, and the selector is never called on it.
        /// </summary>
        internal static bool IsVoiceMatch(ref SpVoice voice, VoiceSelector selector)
        {
            return voice != null && selector(voice);
        }

        /// <summary>
        /// Any null voice makes the result false. Because &amp;&amp; short-circuits, the selector
        /// is not asked of the voices after the first one that fails.
        /// </summary>
        internal static bool AllVoicesMatch(ref SpVoice spInitialTTS, ref SpVoice spTTS, ref SpVoice spConference, ref SpVoice spAudio, VoiceSelector selector)
        {
            if (IsVoiceMatch(ref spInitialTTS, selector) && IsVoiceMatch(ref spTTS, selector)
               && IsVoiceMatch(ref spConference, selector) && IsVoiceMatch(ref spAudio, selector))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Unlike AllVoicesMatch, this skips null voices. With useSavedRate false every voice gets
        /// rate 0, SAPI's normal speed; with true every voice gets the saved rate, which
        /// GetVoiceRate has already clamped to -3..3.
        /// </summary>
        internal static void SetVoicesRate(ref SpVoice spInitialTTS, ref SpVoice spTTS, ref SpVoice spConference, ref SpVoice spAudio, bool useSavedRate)
        {
            int iRate = 0;
            if (useSavedRate)
            {
                iRate = GetVoiceRate();
            }

            if (spInitialTTS != null) spInitialTTS.Rate = iRate;
            if (spTTS != null) spTTS.Rate = iRate;
            if (spConference != null) spConference.Rate = iRate;
            if (spAudio != null) spAudio.Rate = iRate;
        }

        /// <summary>
        /// Puts the voice on the chosen output (mode 1, local) or on the phone line's output (the
        /// other modes; a Skype call passes 3). False when the voice or that output is missing, or
        /// the output can't be set.
        /// </summary>
        internal static bool SetTTSSpVoice(ref SpVoice voice, int mode)
        {
            if (voice == null)
            {
                return false;
            }

            // Mode 1 uses the saved TTS output name from GetSelectedOutputName; every other mode
            // uses one fixed decoded device name.
            string outputName = (mode == 1) ? GetSelectedOutputName() : StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒸᓞᓝ");
            try
            {
                ISpeechObjectTokens outputs = voice.GetAudioOutputs("", "");
                // Only the first output whose description matches is used; if none matches, the
                // loop ends and the method returns false.
                for (int i = 0; i < outputs.Count; i++)
                {
                    if (outputs.Item(i).GetDescription(0).ToUpper().CompareTo(outputName.ToUpper()) == 0)
                    {
                        // On the phone line the voice keeps its format.
                        voice.AllowAudioOutputFormatChangesOnNextSet = (mode == 1);
                        // An exception thrown while setting the output is logged, and the method
                        // returns false.
                        voice.AudioOutput = outputs.Item(i);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Log("SetTTSSpVoice" + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// The same for the four voices; null voices are skipped, and every voice is tried even
        /// after one fails.
        /// </summary>
        internal static bool SetTTSSpVoice(ref SpVoice spTTS, ref SpVoice spWaveIn, ref SpVoice spWaveOut, ref SpVoice spTapeOut, int mode)
        {
            // A null voice counts as done, so four null voices give true.
            bool done = spTTS == null || SetTTSSpVoice(ref spTTS, mode);
            done &= spWaveIn == null || SetTTSSpVoice(ref spWaveIn, mode);
            done &= spWaveOut == null || SetTTSSpVoice(ref spWaveOut, mode);
            done &= spTapeOut == null || SetTTSSpVoice(ref spTapeOut, mode);
            return done;
        }

        /// <summary>
        /// Skip with int.MaxValue sentences drops everything left in the voice's queue.
        /// WaitUntilDone then waits at most 100 ms, and the method does not report whether speech
        /// really ended.
        /// </summary>
        internal static void WaitForSpeechDone(ref SpVoice voice)
        {
            if (voice == null)
            {
                return;
            }

            try
            {
                if (voice.Status.RunningState == SpeechRunState.SRSEIsSpeaking)
                {
                    voice.Skip("Sentence", int.MaxValue);
                }

                voice.WaitUntilDone(100);
            }
            catch (Exception ex)
            {
                ErrorLogger.Log("TTSPause" + ex.ToString());
            }
        }

        /// <summary>
        /// 恢复暂停的TTS
        /// </summary>
        internal static void ResumeVoice(ref SpVoice spTTS)
        {
            if (spTTS == null)
            {
                return;
            }

            try
            {
                spTTS.Resume();
            }
            catch (Exception ex)
            {
                ErrorLogger.Log("SpeakTTSResume" + ex.ToString());
            }
        }

        /// <summary>
        /// When TTSAudioCard is empty, the fallback is "无"; if it equals the local device name it
        /// is set to "无" again. Either way an empty setting yields "无".
        /// </summary>
        internal static string GetSelectedOutputName()
        {
            string outputName = (string)AppResources.ReadSetting("Software\\BRALERIX", "TTSAudioCard", 0);

            if (outputName.Length < 1)
            {
                outputName = GetFallbackOutputName();
                if (outputName.ToUpper().CompareTo(PhoneAudioClass.LocalOutDeviceString().ToUpper()) == 0)
                {
                    outputName = "无";
                }
            }

            return outputName;
        }

        /// <summary>
        /// PopulateAudioOutputs and mode 1 of SetTTSSpVoice match this value against device
        /// descriptions, so it must be stored as the combo shows it.
        /// </summary>
        internal static void SetSelectedOutputName(string outputName)
        {
            AppResources.WriteSetting("Software\\BRALERIX", "TTSAudioCard", outputName);
        }

        /// <summary>
        /// Returns the index of the last waveOut device whose product name, with every "ATI"
        /// removed, is a prefix of deviceName. No match returns 0, the same as device 0, and an
        /// exception (a null deviceName included) also returns 0.
        /// </summary>
        internal static int FindMatchingOutputIndex(string deviceName)
        {
            uint deviceCount = 0;
            Win32Native.OutputDeviceInfo deviceInfo = null;
            try
            {
                int matchIndex = 0;
                deviceCount = Win32Native.waveOutGetNumDevs();
                deviceInfo = new Win32Native.OutputDeviceInfo();
                for (uint deviceIndex = 0; deviceIndex < deviceCount; deviceIndex++)
                {
                    // A result of 0 is MMSYSERR_NOERROR; devices whose capabilities can't be read
                    // are skipped.
                    int result = Win32Native.waveOutGetDevCaps(deviceIndex, Win32Native.OutputDeviceInfo.GetData(deviceInfo), deviceInfo.Size);
                    if (result == 0)
                    {
                        string productName = Regex.Replace(deviceInfo.Name, "((ATI))", "");

                        // A product name that is empty after the Replace is a prefix of any
                        // deviceName and so always matches.
                        if (productName != null && deviceName.StartsWith(productName))
                        {
                            matchIndex = (int)deviceIndex;
                        }
                    }
                }
                return matchIndex;
            }
            catch (Exception exc)
            {
                ErrorLogger.Log("TTS没有有效的音频设备" + exc.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Gives -1 if the native call throws, for example DllNotFoundException when the library
        /// can't be loaded; otherwise it gives whatever the library returns.
        /// </summary>
        internal static int GetSelectedOutputDeviceId()
        {
            int deviceId = -1;
            try
            {
                deviceId = AudioOutDeviceID(TTSAudioClass.GetSelectedOutputName());
            }
            catch (Exception er)
            {
                ErrorLogger.Log(er.ToString() + "调用PAL_Lib.dll中的AudioOutDeviceID方法时出现异常");
            }

            return deviceId;
        }

        /// <summary>
        /// Returns the same value every time; GetSelectedOutputName and GetFallbackOutputDeviceId
        /// rely on it.
        /// </summary>
        internal static string GetFallbackOutputName()
        {
            return "无";
        }

        internal static int GetFallbackOutputDeviceId()
        {
            int deviceId = -1;
            try
            {
                deviceId = AudioOutDeviceID(TTSAudioClass.GetFallbackOutputName());
            }
            catch (Exception er)
            {
                ErrorLogger.Log(er.ToString() + "调用PAL_Lib.dll中的AudioOutDeviceID方法时出现异常");
            }

            return deviceId;
        }

        internal static string GetAudioOutputDisplayName()
        {
            // Removes every occurrence of two double quotes followed by a comma from the native
            // device string.
            return AudioOutDeviceStr().Replace("\"\",", "");
        }

        /// <summary>
        /// Clamps the stored speed to -3..3. "5" gives 3, an empty string gives 0, and "-2.7" stays
        /// -2.7 after Max, then the cast truncates it toward zero to -2. VoiceRegistryStore writes
        /// values from -10 upward, so a stored 7 plays at 3.
        /// </summary>
        internal static int GetVoiceRate()
        {
            int nTtsSpeed = 0;
            string speedText;

            speedText = (string)AppResources.ReadSetting("Software\\BRALERIX", "TTSSpeed", 0);
            if (speedText != "")
            {
                decimal speedValue = Convert.ToDecimal(speedText.Trim());
                nTtsSpeed = (int)(Math.Max(-3, speedValue));
                nTtsSpeed = Math.Min(3, nTtsSpeed);
            }

            return nTtsSpeed;
        }

        internal static void SetVoiceRate(int rate)
        {
            AppResources.WriteSetting("Software\\BRALERIX", "TTSSpeed", rate);
        }

        /// <summary>
        /// The key path is the same encoded text as VoiceRegistryStore.SettingsKeyPath, whose
        /// TTSInitiType holds VoicePathPrefix plus a voice key name. CreateSubKey creates the key
        /// if it is absent, and Microsoft is the default state.
        /// </summary>
        internal static VoiceInstallState GetEngineType()
        {
            RegistryKey speechKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒿᓘᓒᓌᓎᓜ"));
            if (speechKey == null)
            {
                return VoiceInstallState.TTS_Engine_Microsoft;
            }

            if (speechKey.GetValue("TTSInitiType") == null)
            {
                return VoiceInstallState.TTS_Engine_Microsoft;
            }

            // IndexOf > 0 needs the text to appear after the first character, so a match at
            // position 0 does not count. When both texts appear, this first check wins.
            if (speechKey.GetValue("TTSInitiType").ToString().IndexOf(StringDecoder.DecodeText("ᒽᓘᓔᓎᓗᓜᓅᒿᓀ")) > 0)
            {
                speechKey.Close();
                return VoiceInstallState.TTS_Engine_ISO;
            }

            if (speechKey.GetValue("TTSInitiType").ToString().IndexOf(StringDecoder.DecodeText("ᒽᓘᓔᓎᓗᓜᓅᒬᓎᓙᓜᓝᓛᓊᓕ")) > 0)
            {
                speechKey.Close();
                return VoiceInstallState.TTS_Engine_NeoSpeech;
            }
            speechKey.Close();

            return VoiceInstallState.TTS_Engine_Microsoft;
        }
    }
    #endregion
}
