/*
 * Picks and reports the audio input used for speech recognition. FillAudioInputs lists the SAPI
 * recognizer's inputs in a combo box. PreferredAudioInput reads and writes the chosen input's
 * description in the app settings, and SetRecognitionListening later finds that description among
 * the recognizer's inputs and switches to it. The index properties pass the same stored
 * description to a native library export, while FindAudioInputIndex matches a name against the
 * waveIn device list instead. The stored setting is the state these members share; when it is
 * empty, lookups fall back to the phone input name.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using SpeechLib;

namespace BRALERIX
{
    [ComVisibleAttribute(false)]
    public class SREAudioClass
    {
        /// <summary>
        /// Native export that maps an input description to a device id; the two properties that
        /// call it return -1 if the call throws.
        /// </summary>
        [DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioInDeviceID")]
        internal static extern int AudioInDeviceID(string str);

        [DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioInDeviceStr")]
        internal static extern string AudioInDeviceStr();

        public SREAudioClass()
        {
        }

        /// <summary>
        /// The box is taken by ref, but only its Items are changed; a null box returns before any
        /// recognizer is created.
        /// </summary>
        internal static void FillAudioInputs(ref ComboBox cb)
        {
            // Clear out audio combo box

            if (cb == null)
            {
                return;
            }

            // Enumerate audio input devices

            SpInprocRecognizerClass tr;
            tr = new SpInprocRecognizerClass();
            SpObjectToken temp = null;

            ISpeechObjectTokens st = null;
            try
            {
                // Items are cleared inside the try, so a failure later in enumeration leaves a
                // partly filled or empty list and is only logged.
                cb.Items.Clear();

                st = tr.GetAudioInputs(StringDecoder.DecodeText(""), StringDecoder.DecodeText(""));

                if (st == null)
                {
                    // Debug
                    ErrorLogger.Log(StringDecoder.DecodeText("ᒷᓘᒉᒼᒻᒮᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒉᒯᓘᓞᓗᓍ"));

                    return;
                }

                for (int count = 0; count < st.Count; count++)
                {
                    temp = (SpObjectToken)st.Item(count);

                    string id = temp.Id;

                    // Two descriptions are left out, compared without regard to case through
                    // ToUpper: one fixed decoded name and the local device name reported by
                    // PhoneAudioClass, so neither can be picked from this box.
                    if (temp.GetDescription(0).ToUpper() != StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒲᓗ").ToUpper() &&
                        temp.GetDescription(0).ToUpper() != PhoneAudioClass.LocalInDeviceString().ToUpper())
                    {
                        cb.Items.Add(temp.GetDescription(0));
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒉᒼᒻᒮᒉᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            }
        }

        /// <summary>
        /// Puts the recognizer on the chosen input (mode 1, local) or on the phone line's input
        /// (the other modes), stopped while its input changes. False when the recognizer or that
        /// input is missing, or the input can't be set.
        /// </summary>
        internal static bool SetRecognitionListening(ref SpInprocRecognizerClass recognizer, int mode)
        {
            if (recognizer == null)
            {
                return false;
            }

            // Mode 1 uses the stored preference; any other value, including 0 or a negative one,
            // uses the phone input name.
            string inputName = (mode == 1) ? PreferredAudioInput : PhoneAudioInputName;
            try
            {
                ISpeechObjectTokens inputs = recognizer.GetAudioInputs("", "");
                for (int count = 0; count < inputs.Count; count++)
                {
                    if (inputs.Item(count).GetDescription(0).ToUpper() == inputName.ToUpper())
                    {
                        // Recognition is stopped with a purge of pending audio before AudioInput
                        // is replaced, then restarted; only the first description that matches
                        // without regard to case is used.
                        recognizer.State = SpeechRecognizerState.SRSInactiveWithPurge;
                        recognizer.AudioInput = inputs.Item(count);
                        recognizer.State = SpeechRecognizerState.SRSActive;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.Log("SetRecognitionListening Exception: " + e.ToString());
            }

            // Reached when no description matches, or when enumeration or switching throws; in the
            // throw case the recognizer may be left inactive.
            return false;
        }

        // What is audio will be used to listen on as set in the GUI

        internal static string PreferredAudioInput
        {
            get
            {
                string outputDevice = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"), StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), 0);

                // With nothing saved, the phone input name is used; if that equals the local
                // device name, ignoring case, a decoded fixed name replaces it.
                if (outputDevice.Length < 1)
                {
                    outputDevice = PhoneAudioInputName;

                    if (outputDevice.ToUpper().CompareTo(PhoneAudioClass.LocalInDeviceString().ToUpper()) == 0)
                    {
                        outputDevice = StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒲᓗ");
                    }
                }

                return outputDevice;
            }
            set
            {
                // Writes to the same section and key that the getter and HasPreferredAudioInput
                // read.
                AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"), StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), value);
            }
        }

        // What is the audio input device ID?

        internal static int AudioInputIndex
        {
            get
            {
                // -1 is returned when the native call throws, for example when the library cannot
                // be loaded.
                int ret = -1;

                try
                {
                    ret = AudioInDeviceID(PreferredAudioInput);
                }
                catch( Exception e)
                {
                    // Debug
                    ErrorLogger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒪᓞᓍᓒᓘᒬᒹᒉᒲᓗᓙᓞᓝᒉᒭᓎᓟᓒᓌᓎᒉᒲᓗᓍᓎᓡᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
                }

                return ret;
            }
        }

        // Get selected in GUI Audio Input Name

        internal string GetAudioInDeviceName()
        {
            // Every occurrence of the decoded text is removed from the native string, not only a
            // leading one.
            return AudioInDeviceStr().Replace(StringDecoder.DecodeText("ᒲᓗᓙᓞᓝᒉᓍᓎᓟᓒᓌᓎᒉᓗᓊᓖᓎᒉᒦᒉ"), StringDecoder.DecodeText(""));
        }

        // What is the audio input device ID?

        internal static int FindAudioInputIndex(string deviceStr)
        {
            // Returns the index of the waveIn device whose name, after a regex strips a decoded
            // pattern, is a prefix of deviceStr. The loop does not stop on a match: with device 0
            // named Mic, device 2 named Mic Array and deviceStr Mic Array 1, both names are
            // prefixes (if the regex leaves them unchanged), and 2 is returned.
            uint tapiLines = 0;
            Win32Native.InputDeviceInfo tapiDevice = null;

            try
            {
                int devId = 0;

                tapiLines = Win32Native.waveInGetNumDevs();
                tapiDevice = new Win32Native.InputDeviceInfo();
                
                for (uint count = 0; count < tapiLines; count++)
                {
                    // A nonzero result means the caps query failed for that index, and that device
                    // is skipped.
                    int result = Win32Native.waveInGetDevCaps(count, Win32Native.InputDeviceInfo.GetData(tapiDevice), tapiDevice.Size);
                    
                    if (result == 0)
                    {  
                        string foundName = System.Text.RegularExpressions.Regex.Replace(tapiDevice.Name, StringDecoder.DecodeText("ᒑᓅᒙᒒᒓ"), StringDecoder.DecodeText(""));
                        
                        if (foundName != null && deviceStr.StartsWith(foundName))
                        {
                            devId = (int)count;
                        }
                    }
                }

                // 0 is also the result when nothing matches or an exception is thrown, so those
                // cases look the same as a match on device 0.
                return devId;
            }
            catch (Exception e)
            {
                // Debug
                ErrorLogger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒲᓗᒭᓎᓟᓒᓌᓎᒲᒭᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
                
                return 0;
            }
        }

        // Returns current selected input id
        
        internal static int SelectedInputId
        {
            get
            {
                // Same lookup as AudioInputIndex: the native id of the stored preference, or -1 if
                // the call throws.
                int ret = -1;

                try
                {
                    ret = AudioInDeviceID(PreferredAudioInput);
                }
                catch (Exception e)
                {
                    // Debug
                    ErrorLogger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒪᓞᓍᓒᓘᒬᒹᒉᒲᓗᓙᓞᓝᒉᒭᓎᓟᓒᓌᓎᒉᒲᓗᓍᓎᓡᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
                }

                return ret;
            }
        }

        // What is a phone audio input?

        internal static string PhoneAudioInputName
        {
            get
            {
                // Decoded on each read; FillAudioInputs and PreferredAudioInput pass the same
                // encoded text for their fixed name.
                return StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒲᓗ");
            }
        }

        internal static bool HasPreferredAudioInput()
        {
            string outputDevice = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"), StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), 0);

            // Unlike PreferredAudioInput, no fallback applies here, so this is false whenever
            // nothing was saved, even though the getter still returns a name.
            return (outputDevice.Length > 0);
        }
    }
}
