/*
 * Lists the subkeys under VoiceRegistryRoot in HKLM, keeps their key names in VoiceKeyNames and
 * their display names in a combo, and saves the chosen voice as TTSInitiType under SettingsKeyPath
 * in HKCU, which TTSAudioClass.GetEngineType reads. LoadVoiceList must run before the save and
 * restore methods, because they map a combo index straight into VoiceKeyNames. The rate combo and
 * the TTSSpeed setting are kept in step as index minus 10. SaveSelections and RestoreSelections
 * update SelectedVoiceIndex and SelectedVoiceName.
 */
using System;
using Microsoft.Win32;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

[ComVisibleAttribute(false)]
class VoiceRegistryStore
{
    /// <summary>
    /// Same encoded text as the key in TTSAudioClass.GetEngineType, so both classes share one
    /// TTSInitiType value.
    /// </summary>
    internal String SettingsKeyPath = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒿᓘᓒᓌᓎᓜ");
    /// <summary>
    /// Added in front of a voice key name when it is stored, and removed again in
    /// RestoreSelections.
    /// </summary>
    internal String VoicePathPrefix = StringDecoder.DecodeText("ᒱᒴᒮᓂᓈᒵᒸᒬᒪᒵᓈᒶᒪᒬᒱᒲᒷᒮᓅᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒿᓘᓒᓌᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ");
    internal String VoiceRegistryRoot = StringDecoder.DecodeText("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒿᓘᓒᓌᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ");

    internal String SelectedVoiceName = "";
    /// <summary>
    /// Holds key names in the order LoadVoiceList met them; the save and restore methods use a
    /// combo index directly as an index into this list.
    /// </summary>
    internal ArrayList VoiceKeyNames = new ArrayList(0);
    internal int SelectedVoiceIndex = 0;
    /// <summary>
    /// 列出计算机中注册的语音引擎并且存储
    /// </summary>
    internal void LoadVoiceList(ref ComboBox SpeakerComboBox)
    {
        // When the root key is missing or has no subkeys, nothing is cleared, so the previous list
        // remains.
        RegistryKey regLocation = Registry.LocalMachine.OpenSubKey(VoiceRegistryRoot);
        if (regLocation == null)
        {
            return;
        }
        String[] speakers = regLocation.GetSubKeyNames();
        if (speakers != null && speakers.Length > 0)
        {
            SpeakerComboBox.Items.Clear();
            VoiceKeyNames.Clear();

            for (int i = 0; i < speakers.Length; i++)
            {
                RegistryKey regSpeaker = Registry.LocalMachine.OpenSubKey(VoiceRegistryRoot + speakers[i]);
                // Every kept key goes into VoiceKeyNames, but only keys with a non-empty default
                // value reach the combo. Combo index i names VoiceKeyNames[i] only while no kept
                // key lacks that value.
                if (regSpeaker != null &&
                   speakers[i] != "Voices" && speakers[i] != "InprocServer32")
                {
                    VoiceKeyNames.Add(speakers[i]);
                    if (regSpeaker.GetValue("") != null)
                    {
                        String displayName = regSpeaker.GetValue("").ToString();
                        if (displayName != "")
                        {
                            SpeakerComboBox.Items.Add(displayName);
                        }
                    }
                }
            }
        }
        regLocation.Close();
    }

    /// <summary>
    /// 将SpeakerComboBox选中的语音引擎写入注册表，并保存音频源的选择
    /// </summary>
    internal void SaveSelections(ref ComboBox SpeakerComboBox, ref ComboBox FileSourceCombo)
    {
        // CreateSubKey opens or creates the key; if it returns null, the method returns before the
        // rate is saved as well.
        RegistryKey regRealSpeaker = Registry.CurrentUser.CreateSubKey(SettingsKeyPath);
        if (regRealSpeaker == null)
        {
            return;
        }
        if (SpeakerComboBox != null)
        {
            int index = SpeakerComboBox.SelectedIndex;
            if (index >= 0 && index < VoiceKeyNames.Count)
            {
                String speaker = VoiceKeyNames[index].ToString();
                if (speaker != "")
                {
                    speaker = VoicePathPrefix + speaker;
                    regRealSpeaker.SetValue("TTSInitiType", speaker);
                    SelectedVoiceIndex = index;
                    SelectedVoiceName = VoiceKeyNames[index].ToString();
                }
            }
        }
        regRealSpeaker.Close();

        // FileSourceCombo has no null check, unlike SpeakerComboBox, so callers must pass a real
        // combo. It lists the rates -10..10 in order; the rate is kept where TTSAudioClass reads it.
        int iSourceComboIndex = FileSourceCombo.SelectedIndex;
        // Index 0 writes -10 and index 13 writes 3; the bound of 22 also lets index 21 through,
        // which writes 11.
        if (iSourceComboIndex >= 0 && iSourceComboIndex < 22)
        {
            AppResources.WriteSetting("Software\\BRALERIX", "TTSSpeed", iSourceComboIndex - 10);
        }
    }

    /// <summary>
    /// Selects the stored voice in SpeakerComboBox and the stored rate in FileSourceCombo.
    /// </summary>
    internal void RestoreSelections(ref ComboBox SpeakerComboBox, ref ComboBox FileSourceCombo)
    {
        RegistryKey regRealSpeaker = Registry.CurrentUser.CreateSubKey(SettingsKeyPath);
        // Convert.ToString turns a missing value into an empty string, which matches no key unless
        // some key name is empty.
        String speaker = Convert.ToString(regRealSpeaker.GetValue("TTSInitiType"));
        regRealSpeaker.Close();
        // Replace removes the prefix wherever it appears in the stored text.
        int index = VoiceKeyNames.IndexOf(speaker.Replace(VoicePathPrefix, ""));
        if (index >= 0 && index < SpeakerComboBox.Items.Count)
        {
            SpeakerComboBox.SelectedIndex = index;
            SelectedVoiceIndex = index;
            SelectedVoiceName = VoiceKeyNames[index].ToString();
        }
        string rate = (string)AppResources.ReadSetting("Software\\BRALERIX", "TTSSpeed", 0);
        // A stored "3" gives index 13, and an empty value gives 10, rate 0. Convert.ToInt32 needs
        // a whole-number string.
        int rateIndex = rate == "" ? 10 : Convert.ToInt32(rate) + 10;
        if (rateIndex >= 0 && rateIndex < FileSourceCombo.Items.Count)
        {
            FileSourceCombo.SelectedIndex = rateIndex;
        }
    }

    /// <summary>
    /// 将SpeakerComboBox选中的语音引擎写入注册表
    /// </summary>
    internal void SaveVoiceSelection(ref ComboBox SpeakerComboBox, ref ComboBox renew)
    {
        // Writes the voice the same way SaveSelections does, but leaves SelectedVoiceIndex,
        // SelectedVoiceName and the rate untouched.
        RegistryKey regRealSpeaker = Registry.CurrentUser.CreateSubKey(SettingsKeyPath);

        if (regRealSpeaker == null)
        {
            return;
        }
        int index = SpeakerComboBox.SelectedIndex;
        if (index >= 0 && index < VoiceKeyNames.Count)
        {
            String speaker = VoiceKeyNames[index].ToString();
            if (speaker != "")
            {
                speaker = VoicePathPrefix + speaker;
                regRealSpeaker.SetValue("TTSInitiType", speaker);
            }
        }
        regRealSpeaker.Close();
    }

    /// <summary>
    /// 将SelectedVoiceName改变写入注册表
    /// </summary>
    internal void SaveSelectedVoice()
    {
        RegistryKey regRealSpeaker = Registry.CurrentUser.CreateSubKey(SettingsKeyPath);
        if (regRealSpeaker == null)
        {
            return;
        }
        // When SelectedVoiceName is empty, the stored value stays as it was.
        if (SelectedVoiceName != "")
        {
            regRealSpeaker.SetValue("TTSInitiType", VoicePathPrefix + SelectedVoiceName);
        }
        regRealSpeaker.Close();
    }
    /// <summary>
    /// 判断语音驱动程序的选中值是否合法
    /// </summary>
    internal bool IsValidVoiceIndex(int index)
    {
        if (index < 0 || index >= VoiceKeyNames.Count)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 判断音频源的选中值是否合法
    /// </summary>
    internal bool IsWithinOutputLimit(int index)
    {
        // Valid indexes are 0..20, which as index minus 10 are the rates -10..10.
        if (index < 0 || index >= 21)
        {
            return false;
        }

        return true;
    }
}
