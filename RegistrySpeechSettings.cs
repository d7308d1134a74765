using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using BRALERIX;

/// <summary>
/// Registry-backed speech settings. It keeps interruption mode, active profile, sensitivity and
/// three base levels under one current-user key, and reloads engine settings after each profile
/// change.
/// </summary>
[ComVisible(false)]
internal class RegistrySpeechSettings : SpeechRecognitionSettings
{
    internal RegistrySpeechSettings()
    {
    }

    #region "Speech engine settings"

    internal override void GetInterruptionFromRegistry(ref ComboBox comboBoxTelephoneInterruption)
    {
        // An empty stored value falls back to a fixed default name before it is shown and parsed.
        string myInterruptionSetting = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒲᓗᓝᓎᓛᓛᓞᓙᓝᓒᓘᓗ"), 0);
        if (myInterruptionSetting == "")
        {
            myInterruptionSetting = StringDecoder.DecodeText("ᒶᓎᓍᓒᓞᓖ");
        }
        comboBoxTelephoneInterruption.Text = myInterruptionSetting;
        // The combo box text and CurrentInterruption are taken from the same string, so the UI and
        // the parsed state stay in step.
        CurrentInterruption = ParseInterruptionSetting(myInterruptionSetting);
    }//GetInterruptionFromRegistry

    internal override void SetInteruptionToRegistry(string thisSetting)
    {
        // The raw setting is written first and then parsed into CurrentInterruption, so the
        // in-memory mode matches what was saved.
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒲᓗᓝᓎᓛᓛᓞᓙᓝᓒᓘᓗ"), thisSetting);
        CurrentInterruption = ParseInterruptionSetting(thisSetting);
    }

    internal override void GetEngineSettingsFromRegistry()
    {
        string myValue = "";
        int myInt = -1;
        // CreateSubKey opens the key, creating it if absent, so later reads run against an
        // existing key on first use.
        RegistryKey saveCosMyRegistryKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"));
        try
        {
            if (saveCosMyRegistryKey != null)
            {
                // A missing value is seeded with the current Sensitivity, so the next read finds
                // it and the in-memory value stays unchanged.
                if (saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒻᓎᓜᓘᓞᓛᓌᓎᒾᓜᓊᓐᓎ")) == null)
                {
                    saveCosMyRegistryKey.SetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒻᓎᓜᓘᓞᓛᓌᓎᒾᓜᓊᓐᓎ"), Sensitivity);
                }
                else
                {
                    myValue = saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒻᓎᓜᓘᓞᓛᓌᓎᒾᓜᓊᓐᓎ")).ToString();
                    myInt = int.Parse(myValue);
                    // Only 21 to 100 is accepted: a stored 50 becomes Sensitivity, while a stored
                    // 15 or 120 keeps the current value.
                    Sensitivity = (myInt > 20 && myInt <= 100) ? myInt : Sensitivity;
                }

                //Default levels have built-in defaults, but they can be changed by editing the registry.
                if (saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒱᓒᓐᓑᒽᓑᓛᓎᓜᓑᓘᓕᓍ")) == null)
                {
                    // Each base level is seeded with its built-in default when absent; existing
                    // values are checked against the 0 to 100 range.
                    saveCosMyRegistryKey.SetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒱᓒᓐᓑᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), 70);
                }
                else
                {
                    myValue = saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒱᓒᓐᓑᒽᓑᓛᓎᓜᓑᓘᓕᓍ")).ToString();
                    myInt = int.Parse(myValue);
                    // Out-of-range input falls back to the default: a stored 150 gives
                    // BaseLevels[0] = 70, a stored 0 is kept. A non-numeric value makes int.Parse
                    // throw, which jumps to the catch and skips the two calls below.
                    BaseLevels[0] = (myInt >= 0 && myInt <= 100) ? int.Parse(myValue) : 70;
                }

                if (saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒷᓘᓛᓖᓊᓕᒽᓑᓛᓎᓜᓑᓘᓕᓍ")) == null)
                {
                    saveCosMyRegistryKey.SetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒷᓘᓛᓖᓊᓕᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), 40);
                }
                else
                {
                    myValue = saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒷᓘᓛᓖᓊᓕᒽᓑᓛᓎᓜᓑᓘᓕᓍ")).ToString();
                    myInt = int.Parse(myValue);
                    BaseLevels[1] = (myInt >= 0 && myInt <= 100) ? int.Parse(myValue) : 40;
                }

                if (saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒵᓘᓠᒽᓑᓛᓎᓜᓑᓘᓕᓍ")) == null)
                {
                    saveCosMyRegistryKey.SetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒵᓘᓠᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), 10);
                }
                else
                {
                    myValue = saveCosMyRegistryKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒵᓘᓠᒽᓑᓛᓎᓜᓑᓘᓕᓍ")).ToString();
                    myInt = int.Parse(myValue);
                    BaseLevels[2] = (myInt >= 0 && myInt <= 100) ? int.Parse(myValue) : 10;
                }
            }

            // The same open key is passed on, and ComputeLevelBounds runs only after BaseLevels
            // has been filled from the registry.
            LoadEngineSettings(saveCosMyRegistryKey);
            ComputeLevelBounds();

        }//try 

        catch (System.Exception myException)
        {
            ErrorLogger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒮᓗᓐᓒᓗᓎᒼᓎᓝᓝᓒᓗᓐᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + myException.ToString());
        }
        finally
        {
            // The key is closed on both the success and the exception path.
            saveCosMyRegistryKey.Close();
        }
    }//GetEngineSettingsFromRegistry

    internal override void GetActiveSpeechProfileFromRegistry(ref ComboBox thisBox, ArrayList profileList)
    {
        string theActiveProfileName = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), 0);
        // Names of two characters or fewer are treated as absent, and selection is done with an
        // empty name instead.
        if (theActiveProfileName.Length > 2)
        {
            //A value was found in the registry, so attempt to make this the active profile.
            SelectProfileByName(theActiveProfileName, ref thisBox, true);
        }//there was an active profile in the registry
        else
        {
            SelectProfileByName("", ref thisBox, true);
        }//there was no profile name in the registry

        // Engine settings are reloaded after the profile is selected, so the levels read apply to
        // the chosen profile.
        GetEngineSettingsFromRegistry();

    }//GetActiveSpeechProfileFromRegistry

    internal override void SetActiveSpeechProfileToRegistry(string thisName)
    {
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), thisName);
        // Saving a profile name triggers a full engine-settings reload from the registry.
        GetEngineSettingsFromRegistry();
    }

    #endregion
}//RegistrySpeechSettings
