using System;
using System.Collections;
using SpeechLib;
using Microsoft.Win32;

namespace BRALERIX
{
  internal partial class SpeechRecognitionSettings
  {
    /// <summary>
    /// What a profile is trained for: the local microphone, or a phone line.
    /// </summary>
    internal enum SearchMode
    {
      Local = 1,
      RemotePhone = 2,
      RemoteCall = 3
    }

    /// <summary>
    /// Lists the recognizer's profiles by name in the list box and the combo box (either may be
    /// null), emptied first when clear is set, and returns the names.
    /// </summary>
    internal ArrayList LoadProfiles(ref System.Windows.Forms.ListBox profileList, ref System.Windows.Forms.ComboBox profileCombo, bool clear)
    {
      ArrayList theseNames = new ArrayList();
      if (clear && profileList != null) profileList.Items.Clear();
      if (clear && profileCombo != null) profileCombo.Items.Clear();
      try
      {
        ISpeechObjectTokens theseTokens = Recognizer.GetProfiles("", "");
        for (int i = 0; i < theseTokens.Count; i++)
        {
          string thisName = theseTokens.Item(i).GetDescription(0);
          theseNames.Add(thisName);
          if (profileList != null) profileList.Items.Add(thisName);
          if (profileCombo != null) profileCombo.Items.Add(thisName);
        }
      }
      catch (System.Exception err)
      {
        Logger.Log("LoadProfiles Exception: " + err.ToString());
      }
      return theseNames;
    }

    /// <summary>
    /// Adds a profile token named profileName: a new key under the user's profile tokens, named
    /// by a new id, whose default value is the name. Returns "" when it was added, otherwise the
    /// reason.
    /// </summary>
    internal string CreateProfile(string profileName, SearchMode mode)
    {
      try
      {
        RegistryKey regKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ") + Guid.NewGuid().ToString("B").ToUpper());
        regKey.SetValue("", profileName);
        regKey.Close();
        Logger.Log("CreateProfile " + mode.ToString() + " " + profileName);
        return "";
      }
      catch (System.Exception err)
      {
        Logger.Log("CreateProfile Exception: " + err.ToString());
        return err.Message;
      }
    }

    /// <summary>
    /// Makes profileName the recognizer's profile, puts the recognizer on the input the mode
    /// trains (the microphone, or the phone line) and opens the engine's training dialog owned by
    /// windowHandle. On a call (RemoteCall, from the Skype host) the host's own audio is switched
    /// by InitializeSpeechHost once the dialog is up. Returns "" when the dialog ran, otherwise a
    /// message for the user.
    /// </summary>
    internal string RunTrainingWizard(SearchMode mode, string profileName, bool saveToRegistry, int windowHandle, SpeechDeviceManager deviceManager)
    {
      System.Windows.Forms.ComboBox noCombo = null;
      SelectProfileByName(profileName, ref noCombo, saveToRegistry);
      if (mode == SearchMode.RemoteCall)
      {
        System.Threading.Thread hostSwitch = new System.Threading.Thread(InitializeSpeechHost);
        hostSwitch.IsBackground = true;
        hostSwitch.Start();
      }
      else if (!deviceManager.ApplySreInput(ref Recognizer, mode != SearchMode.Local))
      {
        return "The recognizer could not be switched to the audio input to train.";
      }
      return ShowRecognizerUI(windowHandle);
    }
  }
}
