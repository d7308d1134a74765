/*
 * Holds the settings and the live objects of an in-process SAPI recognizer from SpeechLib, and
 * moves values between them and HKEY_CURRENT_USER, partly directly through Registry and partly
 * through AppResources. SetRecognizer has to run first, because almost every method that touches
 * the recognizer reads the Recognizer and RecoContext fields. GetEngineSettingsFromRegistry loads
 * the sensitivity, timeouts and three base levels, pushes two of them to the recognizer through
 * LoadEngineSettings, and then derives bounds in ComputeLevelBounds. ApplyLevel later scales the
 * base levels within those bounds. Profile tokens are selected by description, and their registry
 * subkeys are scanned by value. The static ActiveHost is shared by all instances and used by
 * InitializeSpeechHost after a timed wait.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SpeechLib; // For speech recognition
using Microsoft.Win32;
using System.Threading;
using ErrorTrapper;
using System.Runtime.CompilerServices;

namespace BRALERIX
{
  [ComVisible(false)]
  internal partial class SpeechRecognitionSettings
  {
    //Variables to hold our speech reco objects.
    internal SpeechLib.SpInprocRecognizerClass Recognizer;
    /// <summary>
    /// Both references start null and are filled only by SetRecognizer. StartRecognition,
    /// PauseRecognition, ApplyProfile, LoadEngineSettings and ShowRecognizerUI all dereference
    /// them, so those calls need SetRecognizer first. Only SelectProfileByName and
    /// GetCurrentProfileDescription test Recognizer for null.
    /// </summary>
    internal SpeechLib.SpInProcRecoContext RecoContext;

    internal bool IsActive = true; //Is the recognition active
    /// <summary>
    /// SelectProfileByName sets this to the combo box's SelectedIndex after a direct name match,
    /// and GetSelectedProfileIndex returns it.
    /// </summary>
    internal int SelectedProfileIndex = 0;
    /// <summary>
    /// A stored value replaces this default only when it lies in 1..10000, in
    /// GetEngineSettingsFromRegistry or LoadEngineSettings; otherwise the current value stays, and
    /// it is written back only when the registry value is missing.
    /// </summary>
    internal int PauseTimeout = 150;
    internal int CompleteTimeout = 1000;
    /// <summary>
    /// The registry can set this only to 0 or 1; any other stored number leaves it unchanged.
    /// LoadEngineSettings hands it to the recognizer as a property number.
    /// </summary>
    internal int AutoStartEnabled = 0;
    /// <summary>
    /// The registry can replace this only with a value from 21 to 100, since the test is strictly
    /// greater than 20; for example a stored 20 keeps 75.
    /// </summary>
    internal int Sensitivity = 75;
    /// <summary>
    /// Index 0, 1 and 2 go to the first, second and third property name in
    /// ApplyRecognizerProperties. ApplyLevel fills these from BaseLevels, so they stay zero until
    /// then.
    /// </summary>
    internal int[] PropertyValues = new int[3];
    /// <summary>
    /// ComputeLevelBounds fills this array and UpperBounds; each entry is clamped to 0..100, and
    /// each lower entry is never above its upper entry.
    /// </summary>
    internal int[] LowerBounds = new int[3];
    /// <summary>
    /// GetEngineSettingsFromRegistry fills these from three registry values. A stored value outside
    /// 0..100 is replaced by 70, 40 or 10 for index 0, 1 or 2.
    /// </summary>
    internal int[] BaseLevels = new int[3];
    // The debug view's switches of this engine (a check box and three rule lists), docked under the transcript.
    internal System.Windows.Forms.CheckBox EnableCheck = new System.Windows.Forms.CheckBox();
    internal System.Windows.Forms.CheckedListBox[] RuleLists = { new System.Windows.Forms.CheckedListBox(), new System.Windows.Forms.CheckedListBox(), new System.Windows.Forms.CheckedListBox() };
    internal int[] UpperBounds = new int[3];
    /// <summary>
    /// ComputeLevelBounds sets index 0 to 100 and index 2 to 0. It sets index 1 halfway from
    /// BaseLevels[1] up to 100; for example, 40 gives 70.
    /// </summary>
    internal int[] ThresholdLevels = new int[3];
    internal int InterruptionTrigger = 1;
    /// <summary>
    /// ParseInterruptionSetting sets this through GetInterruptionFromRegistry and
    /// SetInteruptionToRegistry, and it falls back to Medium for null or unknown text.
    /// </summary>
    internal InterruptionMode CurrentInterruption = InterruptionMode.Medium;

    /// <summary>
    /// This is static, so every instance sees the same host object; it is the backing store of
    /// ActiveHost.
    /// </summary>
    internal static SkypeController ActiveHostInstance = null;
    
    /// <summary>
    /// Assigns the same defaults as the field initializers. The five arrays are recreated at length
    /// 3 and filled with zeros, and they stay zero until GetEngineSettingsFromRegistry and
    /// ComputeLevelBounds run.
    /// </summary>
    internal SpeechRecognitionSettings()
    {
      Recognizer = null;
      RecoContext = null;
      
      this.IsActive = true;
      this.SelectedProfileIndex = 0;
      this.PauseTimeout = 150;
      this.CompleteTimeout = 1000;
      this.AutoStartEnabled = 0;     
      this.InterruptionTrigger = 1;
      this.Sensitivity = 75;
      this.CurrentInterruption = InterruptionMode.Medium;
      
      this.PropertyValues = new int[3];
      this.LowerBounds = new int[3];
      this.BaseLevels = new int[3];
      this.UpperBounds = new int[3];
      this.ThresholdLevels = new int[3];
    }

    //Method to set our local variables 
    internal void SetRecognizer(ref SpInProcRecoContext theGrammar, ref SpInprocRecognizerClass theRecognizer)
    {
      // Only the current references are copied into the fields. If the caller later assigns new
      // objects to its own variables, these fields keep the old ones.
      Recognizer = theRecognizer;
      RecoContext = theGrammar;

    }

    /// <summary>
    /// Writes PropertyValues[0..2] to three named numeric recognizer properties, in order. One try
    /// covers all three, so if the first write throws, the other two are skipped and only a log
    /// entry remains.
    /// </summary>
    internal void ApplyRecognizerProperties(ref SpInprocRecognizerClass theRecognizer)
    {
      try
      {
        theRecognizer.SetPropertyNumber(StringDecoder.DecodeText("ᒱᓒᓐᓑᒬᓘᓗᓏᓒᓍᓎᓗᓌᓎᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), this.PropertyValues[0]);
        theRecognizer.SetPropertyNumber(StringDecoder.DecodeText("ᒷᓘᓛᓖᓊᓕᒬᓘᓗᓏᓒᓍᓎᓗᓌᓎᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), this.PropertyValues[1]);
        theRecognizer.SetPropertyNumber(StringDecoder.DecodeText("ᒵᓘᓠᒬᓘᓗᓏᓒᓍᓎᓗᓌᓎᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), this.PropertyValues[2]);
      }
      catch (System.Exception err)
      {
        Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒽᓑᓛᓎᓜᓑᓘᓕᓍᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
      }
    }

    /// <summary>
    /// Sets the three confidence values to their base levels times factor, kept within their
    /// bounds (1.0 gives the base levels back); apply hands them to the recognizer.
    /// </summary>
    internal void ApplyLevel(bool apply, float factor)
    {
      // Each value is the base level times factor, truncated toward zero, then clamped. For
      // example, BaseLevels[1] = 40 with bounds 20..60: factor 1.37 gives 54.8, which becomes 54;
      // factor 2.0 gives 80, which is clamped to 60; factor 0.25 gives 10, which is raised to 20.
      for (int i = 0; i < 3; i++)
      {
        PropertyValues[i] = Math.Min(UpperBounds[i], Math.Max(LowerBounds[i], (int)(BaseLevels[i] * factor)));
      }
      // Passes the Recognizer field itself, so the fields must be set before apply is true.
      if (apply) ApplyRecognizerProperties(ref Recognizer);
    }

    /// <summary>
    /// Returns true only when a profile subkey was deleted after the user chose Yes. A missing key,
    /// a No answer or a caught exception all give false.
    /// </summary>
    internal bool DeleteProfileFromRegistry( string thisProfile )
    {
      
			// The key is opened writable and named directly by thisProfile; null means no subkey
			// has that name, which leads to the search by value below.
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey( StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ") + thisProfile, true );

			try
			{
        if(regKey != null )
        {
          // The name is shown in a Yes/No question box, and only a Yes deletes the key.
          DialogResult iWant2Delete = System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓝᓘᒉᒭᒮᒵᒮᒽᒮᒉᓝᓑᓎᒉᓏᓘᓕᓕᓘᓠᓒᓗᓐᒉᓙᓛᓘᓏᓒᓕᓎᒨᒉᒉᒉᒉᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉ") + thisProfile + StringDecoder.DecodeText("ᑳ"), StringDecoder.DecodeText("ᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒨ"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
          
          if (iWant2Delete == DialogResult.Yes)
          {
            // DeleteSubKeyTree removes the subkey together with all of its children.
            Registry.CurrentUser.DeleteSubKeyTree(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ") + thisProfile);
            return true;
          }
        }
        else
        {
          // Fallback search: no subkey is named thisProfile, so each subkey's default value is
          // compared with it instead.
          regKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ"), true);
          string [] localProfiles = regKey.GetSubKeyNames();

          foreach (string thisKeys in localProfiles)
          {
            regKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ") + thisKeys, true);
            // GetValue("") reads the unnamed default value of the subkey. If the user answers No,
            // the loop goes on and may ask again for a later subkey with the same value.
            if (regKey.GetValue("").ToString() == thisProfile)
            {
              DialogResult iWant2Delete = System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓝᓘᒉᒭᒮᒵᒮᒽᒮᒉᓝᓑᓎᒉᓏᓘᓕᓕᓘᓠᓒᓗᓐᒉᓙᓛᓘᓏᓒᓕᓎᒨᒉᒉᒉᒉᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉ") + thisProfile + StringDecoder.DecodeText("ᑳ"), StringDecoder.DecodeText("ᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒨ"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
              if (iWant2Delete == DialogResult.Yes)
              {
                Registry.CurrentUser.DeleteSubKeyTree(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ") + thisKeys);
                return true;
              }
            }
          }
        }
			}
			catch (Exception err)
			{
				Logger.Log( StringDecoder.DecodeText("ᒭᓎᓕᓎᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString() );
			}
			finally
			{
				if (regKey != null) regKey.Close();
			}
			return false;
    }

    /// <summary>
    /// This method selects the recognizer profile with the given name, or another available one.
    /// </summary>
    /// <param name="profileName">The name of the profile we are looking for to select in the comboBox.</param>
    /// <param name="comboBoxProfiles">The combo box holding the profiles</param>
    /// <param name="saveToRegistry">If the system needs to set the registry value for the profile</param>
    /// <returns></returns>
    internal string SelectProfileByName(string profileName, ref System.Windows.Forms.ComboBox comboBoxProfiles, bool saveToRegistry)
    {
      // This message is returned unchanged when Recognizer is null or when an exception is caught
      // before another message is set.
      string thisReturn = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓌᓑᓊᓗᓐᓎᒉᓝᓑᓎᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᒗ");
      try
      {
        Logger.Log( StringDecoder.DecodeText("ᒼᓌᓊᓗᓗᓒᓗᓐᒉᓏᓘᓛᒉᒹᓛᓘᓏᓒᓕᓎᒉ") + profileName );
        if (Recognizer != null)
      		{
					// Empty attribute strings ask for every profile token the recognizer knows.
					SpeechLib.ISpeechObjectTokens theseTokens = Recognizer.GetProfiles("","");
          Logger.Log( StringDecoder.DecodeText("ᒹᓛᓘᓏᓒᓕᓎᒬᓘᓞᓗᓝᒉ") + theseTokens.Count);

					SpObjectToken thisToken = null;
					string thisName = "";
					bool Found = false;
					// Stops at the first token whose description equals profileName. When a combo
					// box is given, that name must also be one of its items. thisToken and
					// thisName keep the last token examined, even when no match is found.
					for (int i = 0; !Found && i < theseTokens.Count; i++)
					{
						thisToken = (SpObjectToken) theseTokens.Item(i);
						thisName = thisToken.GetDescription(0);
						Found = profileName.CompareTo(thisName) == 0;
            if ( comboBoxProfiles != null ) Found &= comboBoxProfiles.Items.Contains(profileName);
          }
          if ( Found  && thisToken != null)
          {
            // A direct match honours saveToRegistry, while the fallback branch below always saves.
            ApplyProfile(thisToken, saveToRegistry);
            
            if ( comboBoxProfiles != null )
            {
              // The item is selected by text, and the resulting SelectedIndex is stored, so
              // SelectedProfileIndex follows the combo box's order.
              comboBoxProfiles.SelectedItem = thisName;
              this.SelectedProfileIndex = comboBoxProfiles.SelectedIndex;
              comboBoxProfiles.Update();
            }
            thisReturn = StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒉ") + thisName + StringDecoder.DecodeText("ᒗ");
          }
          else if( theseTokens.Count < 1 || (comboBoxProfiles.Items.Count < 1) )
          {
            thisReturn = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓊᓛᓎᒉᓗᓘᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᓜᒗ");
          }
          else
          {
            // Fallback: picks the first token whose description is in the combo box. If none is
            // listed, the loop ends on the last token, which is then applied. For example, an
            // empty profileName from GetActiveSpeechProfileFromRegistry always arrives here when
            // profiles exist.
            for (int i = 0; i < theseTokens.Count; i++)
            {
              thisToken = (SpeechLib.SpObjectToken)theseTokens.Item(i);
              thisName = thisToken.GetDescription(0);
              if (comboBoxProfiles.Items.Contains(thisName)) break;
            }          

            ApplyProfile(thisToken, true);
            
            if (comboBoxProfiles != null) 
            {
              comboBoxProfiles.Text = thisName;
              comboBoxProfiles.Update();
            }
            
            thisReturn = StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒉ") + thisName + StringDecoder.DecodeText("ᒗ");
            // When the applied profile differs from the requested name, an extra message is put in
            // front of the greeting.
            if (profileName != thisName) thisReturn = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓝᓘᒉᓌᓑᓘᓘᓜᓎᒉᓊᒉᓍᓒᓏᓏᓎᓛᓎᓗᓝᒉᓙᓛᓘᓏᓒᓕᓎᒗᒉᒉ") + thisReturn;
          }
      		}

      }
      catch (System.Exception err)
      {
        Logger.Log(StringDecoder.DecodeText("ᒼᓎᓕᓎᓌᓝᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
      }

      Logger.Log (StringDecoder.DecodeText("ᒯᓘᓞᓗᓍᒉᒼᓙᓎᓎᓌᓑᒉᒹᓛᓘᓏᓒᓕᓎᒉ") + thisReturn);
      return thisReturn;
    }

    /// <summary>
    /// Makes the given token the active profile of the speech recognizer
    /// and optionally stores its name in the registry
    /// </summary>
    /// <param name="thisToken"></param>
    /// <param name="saveToRegistry"></param>
    internal void ApplyProfile(SpeechLib.SpObjectToken thisToken, bool saveToRegistry)
    {
      try
      {
        string thisName = thisToken.GetDescription(0);
        Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒼᒻᒹᓛᓘᓏᓒᓕᓎᒉ") + thisName);
        // The recognizer is made inactive with a purge before the token's registry values and the
        // Profile change. ApplyVoiceSettings with true writes its fixed values to the matching
        // token's subkeys, and only then is the recognizer activated again.
        Recognizer.State = SpeechRecognizerState.SRSInactiveWithPurge;
        this.ApplyVoiceSettings(thisName, true, 0, 0 );
        Recognizer.Profile = thisToken;
        if (saveToRegistry) SetActiveSpeechProfileToRegistry(thisName);
        Recognizer.State = SpeechRecognizerState.SRSActive;
      }
      catch
      {
        Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒼᓎᓝᒹᓛᓘᓏᓒᓕᓎᒫᓊᓌᓔᒽᓘᒪᓌᓝᓒᓟᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᒓᒓᒓ"));
        // After any failure only reactivation is tried, so the recognizer is not left inactive
        // from the first step; the profile may or may not have changed.
        try
        {
          Recognizer.State = SpeechRecognizerState.SRSActive;
        }
        catch ( System.Exception err )
        {
          Logger.Log( StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓐᓞᓛᓎᒹᓛᓘᓏᓒᓕᓎᒪᓗᓍᒼᓊᓟᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString() );
        }
      }
    }
    
    internal void StoreRecognitionFlag(string profileName, bool thisState )
    {
      // An empty name writes nothing.
      if (profileName == "" ) return;
      // thisState picks one of two value names, and profileName is stored under it. The false
      // branch uses the same value name that SetActiveSpeechProfileToRegistry writes and
      // GetActiveSpeechProfileFromRegistry reads.
      AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), thisState == true ? StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ") : StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), profileName);
    }
    
    internal string GetCurrentProfileDescription(ref string profileAuthor)
    {
      string thisName = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓒᓍᓎᓗᓝᓒᓏᓢᒉᓝᓑᓎᒉᓊᓌᓝᓒᓟᓎᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎ");
      // The author is cleared first, so it stays empty when Recognizer is null or reading the
      // profile throws; the default message is returned in those cases.
      profileAuthor = "";

      if (Recognizer != null)
      {
        try
        {
          ISpeechObjectToken thisSpeechProfile = Recognizer.Profile;
          profileAuthor = thisSpeechProfile.GetDescription(0).ToString();
          thisName = StringDecoder.DecodeText("ᓂᓘᓞᒐᓛᓎᒉᓞᓜᓒᓗᓐᒉ") + profileAuthor;
        }
        catch (System.Exception err)
        {
          Logger.Log(StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓎᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
        }
      }

      return thisName;
    }

    internal int GetSelectedProfileIndex() { return SelectedProfileIndex; }

    internal virtual void GetActiveSpeechProfileFromRegistry(ref System.Windows.Forms.ComboBox thisBox, System.Collections.ArrayList profileList )
    {
      // Reads the profile name written by SetActiveSpeechProfileToRegistry.
      string thisName = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), 0 );

      // A name of two characters or fewer counts as none, so an empty name goes to
      // SelectProfileByName and its fallback picks a listed profile. Either call passes true, so
      // the chosen name is written back.
      if ( thisName.Length > 2 ) SelectProfileByName(thisName, ref thisBox, true);
      else SelectProfileByName("", ref thisBox, true);

      // Runs after the selection, so the engine values are reloaded even when ApplyProfile already
      // reloaded them through SetActiveSpeechProfileToRegistry.
      GetEngineSettingsFromRegistry();

    }

    internal virtual void SetActiveSpeechProfileToRegistry(string thisName)
    {
      AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒼᓙᓎᓎᓌᓑᒹᓛᓘᓏᓒᓕᓎ"), thisName);
      // Reloading right after saving pushes the stored sensitivity and auto-start value to the
      // recognizer and recomputes the level bounds.
      GetEngineSettingsFromRegistry();
    }

    internal virtual void GetInterruptionFromRegistry(ref System.Windows.Forms.ComboBox comboBoxMicrophoneInterruption)
    {
      
			string thisSetting = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒲᓗᓝᓎᓛᓛᓞᓙᓝᓒᓘᓗ"), 0 );
      // An empty stored setting becomes the same literal that ParseInterruptionSetting maps to
      // Medium; the combo box then shows that text.
      if (thisSetting == "") thisSetting = StringDecoder.DecodeText("ᒶᓎᓍᓒᓞᓖ");
      comboBoxMicrophoneInterruption.Text = thisSetting;
      CurrentInterruption = ParseInterruptionSetting(thisSetting);
    }

    internal virtual void SetInteruptionToRegistry(string thisSetting)
    {
			AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒲᓗᓝᓎᓛᓛᓞᓙᓝᓒᓘᓗ"), thisSetting );
      // Any text not among the parsed literals is stored as given but gives Medium.
      CurrentInterruption = ParseInterruptionSetting(thisSetting);
    }

    /// <summary>
    /// Makes exact, case-sensitive comparisons against eight literals, in order. null and unmatched
    /// text both return Medium.
    /// </summary>
    internal InterruptionMode ParseInterruptionSetting(string thisSetting)
    {
      InterruptionMode thisReturn = InterruptionMode.Medium;

      if (thisSetting == null) return thisReturn;

      if (thisSetting == StringDecoder.DecodeText("ᒪᓗᓢᒼᓘᓞᓗᓍ"))
        thisReturn = InterruptionMode.Any;
      else if (thisSetting == StringDecoder.DecodeText("ᒮᓊᓜᓒᓎᓜᓝ"))
        thisReturn = InterruptionMode.VeryLow;
      else if (thisSetting == StringDecoder.DecodeText("ᒮᓊᓜᓒᓎᓛ"))
        thisReturn = InterruptionMode.Low;
      else if (thisSetting == StringDecoder.DecodeText("ᒶᓎᓍᓒᓞᓖ"))
        thisReturn = InterruptionMode.Medium;
      else if (thisSetting == StringDecoder.DecodeText("ᒱᓊᓛᓍᓎᓛ"))
        thisReturn = InterruptionMode.High;
      else if (thisSetting == StringDecoder.DecodeText("ᒱᓊᓛᓍᓎᓜᓝ"))
        thisReturn = InterruptionMode.VeryHigh;
      else if (thisSetting == StringDecoder.DecodeText("ᒼᓞᓙᓎᓛᒱᓊᓛᓍ"))
        thisReturn = InterruptionMode.Strict;
      else if (thisSetting == StringDecoder.DecodeText("ᒾᓕᓝᓛᓊᒱᓊᓛᓍ"))
        thisReturn = InterruptionMode.VeryStrict;

      return thisReturn;
    }

    internal virtual void GetEngineSettingsFromRegistry()
    {
      string thisValue = "";
      int thisInt = -1;
      // CreateSubKey opens the key writable, creating it if needed, so missing values can be
      // seeded with the current field values or the fixed defaults.
      RegistryKey regKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"));

      try
      {
        if (regKey != null)
        {
          // Each value follows the same pattern: if it is absent, the default is written; if it is
          // present, it is parsed and accepted only inside its range. int.Parse throws on
          // non-numeric text, and the catch then skips every later value, LoadEngineSettings and
          // ComputeLevelBounds.
          if (regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒻᓎᓜᓘᓞᓛᓌᓎᒾᓜᓊᓐᓎ")) == null)
          {
            regKey.SetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒻᓎᓜᓘᓞᓛᓌᓎᒾᓜᓊᓐᓎ"), Sensitivity);
          }
          else
          {
            thisValue = regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒻᓎᓜᓘᓞᓛᓌᓎᒾᓜᓊᓐᓎ")).ToString();
            thisInt = int.Parse(thisValue);
            Sensitivity = ( thisInt > 20 && thisInt <= 100 ) ? thisInt : Sensitivity;
          }

          if (regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒱᓒᓐᓑᒽᓑᓛᓎᓜᓑᓘᓕᓍ")) == null)
          {
            regKey.SetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒱᓒᓐᓑᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), 70);
          }
          else
          {
            thisValue = regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒱᓒᓐᓑᒽᓑᓛᓎᓜᓑᓘᓕᓍ")).ToString();
            thisInt = int.Parse(thisValue);
            BaseLevels[0] = thisInt >= 0 && thisInt <= 100 ? int.Parse(thisValue) : 70;
          }

          if (regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒷᓘᓛᓖᓊᓕᒽᓑᓛᓎᓜᓑᓘᓕᓍ")) == null)
          {
            regKey.SetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒷᓘᓛᓖᓊᓕᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), 40);
          }
          else
          {
            thisValue = regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒷᓘᓛᓖᓊᓕᒽᓑᓛᓎᓜᓑᓘᓕᓍ")).ToString();
            thisInt = int.Parse(thisValue);
            BaseLevels[1] = thisInt >= 0 && thisInt <= 100 ? int.Parse(thisValue) : 40;
          }

          if (regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒵᓘᓠᒽᓑᓛᓎᓜᓑᓘᓕᓍ")) == null)
          {
            regKey.SetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒵᓘᓠᒽᓑᓛᓎᓜᓑᓘᓕᓍ"), 10);
          }
          else
          {
            thisValue = regKey.GetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒵᓘᓠᒽᓑᓛᓎᓜᓑᓘᓕᓍ")).ToString();
            thisInt = int.Parse(thisValue);
            BaseLevels[2] = thisInt >= 0 && thisInt <= 100 ? int.Parse(thisValue) : 10;
          }

          // The auto-start value and the two timeouts are read here and read again by
          // LoadEngineSettings on the same key.
          if (regKey.GetValue(StringDecoder.DecodeText("ᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗᒸᓗ")) == null)
          {
            regKey.SetValue(StringDecoder.DecodeText("ᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗᒸᓗ"), AutoStartEnabled);
          }
          else
          {
            thisValue = regKey.GetValue(StringDecoder.DecodeText("ᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗᒸᓗ")).ToString();
            thisInt = int.Parse(thisValue);
            AutoStartEnabled = thisInt == 0 || thisInt == 1 ? thisInt : AutoStartEnabled;
          }

          if (regKey.GetValue(StringDecoder.DecodeText("ᒬᓘᓖᓙᓕᓎᓡᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")) == null)
          {
            regKey.SetValue(StringDecoder.DecodeText("ᒬᓘᓖᓙᓕᓎᓡᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ"), CompleteTimeout);
          }
          else
          {
            thisValue = regKey.GetValue(StringDecoder.DecodeText("ᒬᓘᓖᓙᓕᓎᓡᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")).ToString();
            thisInt = int.Parse(thisValue);
            CompleteTimeout = ( thisInt > 0 && thisInt <= 10000)? thisInt : CompleteTimeout;
          }

          if (regKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")) == null)
          {
            regKey.SetValue(StringDecoder.DecodeText("ᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ"), PauseTimeout);
          }
          else
          {
            thisValue = regKey.GetValue(StringDecoder.DecodeText("ᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")).ToString();
            thisInt = int.Parse(thisValue);
            PauseTimeout = ( thisInt > 0 && thisInt <= 10000)? thisInt : PauseTimeout;
          }
        }
        
        // LoadEngineSettings pushes the values to the recognizer. ComputeLevelBounds comes last,
        // so it sees the final BaseLevels.
        LoadEngineSettings( regKey );
        ComputeLevelBounds();
      }
      catch (System.Exception err)
      {
        Logger.Log( StringDecoder.DecodeText("ᒰᓎᓝᒮᓗᓐᓒᓗᓎᒼᓎᓝᓝᓒᓗᓐᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString() );
      }
      finally
      {
        regKey.Close();
      }
    }

    /// <summary>
    /// Reads or seeds auto-start and the two timeouts with the same range checks as
    /// GetEngineSettingsFromRegistry. It then sets two recognizer properties, so both thisRegistry
    /// and Recognizer must be non-null; any failure is logged and stops the remaining steps.
    /// </summary>
    internal void LoadEngineSettings(RegistryKey thisRegistry)
    {
      string thisValue = "";
      int thisInt = -1;

      try
      {
        if (thisRegistry.GetValue(StringDecoder.DecodeText("ᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗᒸᓗ")) == null)
        {
          thisRegistry.SetValue(StringDecoder.DecodeText("ᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗᒸᓗ"), AutoStartEnabled);
        }
        else
        {
          thisValue = thisRegistry.GetValue(StringDecoder.DecodeText("ᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗᒸᓗ")).ToString();
          thisInt = int.Parse(thisValue);
          AutoStartEnabled = thisInt == 0 || thisInt == 1 ? thisInt : AutoStartEnabled;
        }

        if (thisRegistry.GetValue(StringDecoder.DecodeText("ᒬᓘᓖᓙᓕᓎᓡᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")) == null)
        {
          thisRegistry.SetValue(StringDecoder.DecodeText("ᒬᓘᓖᓙᓕᓎᓡᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ"), CompleteTimeout);
        }
        else
        {
          thisValue = thisRegistry.GetValue(StringDecoder.DecodeText("ᒬᓘᓖᓙᓕᓎᓡᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")).ToString();
          thisInt = int.Parse(thisValue);
          CompleteTimeout = (thisInt > 0 && thisInt <= 10000) ? thisInt : CompleteTimeout;
        }

        if (thisRegistry.GetValue(StringDecoder.DecodeText("ᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")) == null)
        {
          thisRegistry.SetValue(StringDecoder.DecodeText("ᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ"), PauseTimeout);
        }
        else
        {
          thisValue = thisRegistry.GetValue(StringDecoder.DecodeText("ᒻᓎᓜᓙᓘᓗᓜᓎᒼᓙᓎᓎᓍ")).ToString();
          thisInt = int.Parse(thisValue);
          PauseTimeout = (thisInt > 0 && thisInt <= 10000) ? thisInt : PauseTimeout;
        }

        Recognizer.SetPropertyNumber(StringDecoder.DecodeText("ᒻᓎᓜᓘᓞᓛᓌᓎᒾᓜᓊᓐᓎ"), Sensitivity);
        // The property name is the same literal as the registry value name read above.
        Recognizer.SetPropertyNumber(StringDecoder.DecodeText("ᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗᒸᓗ"), AutoStartEnabled);
      }
      catch (System.Exception err)
      {
        Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒬᓘᓖᓖᓘᓗᒮᓗᓐᓒᓗᓎᒹᓊᓛᓊᓖᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString() );
      }
    }

    internal void ComputeLevelBounds()
    {
      // The bound half-width depends on BaseLevels[1] only. Below 50 it is half of it; from 50 up
      // it is (BaseLevels[1] - 100) / 2, which is zero or negative. The integer division
      // truncates, so 40 gives 20, 80 gives -10, 99 gives 0, and 50 gives -25.
      int subMicLevel = BaseLevels[1] < 50 ? BaseLevels[1] / 2 : (BaseLevels[1] - 100) / 2;

      for (int i = 0; i < 3; i++)
      {
        // Both branches give base minus |subMicLevel| for the lower bound and base plus
        // |subMicLevel| for the upper one. For example, BaseLevels {70, 40, 10} gives 50..90,
        // 20..60 and -10..30, and the clamp below turns the last one into 0..30.
        LowerBounds[i] = subMicLevel > 0 ? BaseLevels[i] - subMicLevel : BaseLevels[i] + subMicLevel;
        UpperBounds[i] = subMicLevel > 0 ? BaseLevels[i] + subMicLevel : BaseLevels[i] - subMicLevel;

        if (LowerBounds[i] < 0) LowerBounds[i] = 0;
        if (UpperBounds[i] < 0) UpperBounds[i] = 0;
        if (LowerBounds[i] > 100) LowerBounds[i] = 100;
        if (UpperBounds[i] > 100) UpperBounds[i] = 100;
      }

      ThresholdLevels[1] = (100 - BaseLevels[1]) / 2 + BaseLevels[1];
      ThresholdLevels[0] = 100;
      ThresholdLevels[2] = 0;

    }

    /// <summary>
    /// Returns the token id stored for the audio output, or an empty string.
    /// </summary>
    /// <returns></returns>
    internal string GetSavedRecognizerName()
    {
      string thisReturn = "";
      
      // The key is opened read-only. A missing key or value returns an empty string, and
      // SaveRecognizerName writes this same path and value name.
      RegistryKey thisKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝ"));
      if (thisKey != null)
      {
        if (thisKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ")) != null) thisReturn = thisKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ")).ToString();
        thisKey.Close();
      }
      return thisReturn;
    }

    /// <summary>
    /// Returns the token id stored for the audio input, or an empty string.
    /// </summary>
    /// <returns></returns>
    internal string GetSavedInputDevice()
    {
      string thisReturn = "";
      
      // Same pattern as GetSavedRecognizerName, on the path that SaveInputDevice writes.
      RegistryKey thisKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝ"));
      if (thisKey != null)
      {
        if (thisKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ")) != null) thisReturn = thisKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ")).ToString();
        thisKey.Close();
      }
      return thisReturn;
    }

    /// <summary>
    /// Writes the token id for the audio output, either as given or under its full token path.
    /// </summary>
    /// <param name="thisAuthor"></param>
    /// <param name="setLastAuthor"></param>
    /// <returns></returns>
    internal bool SaveRecognizerName(string thisAuthor, bool setLastAuthor)
    {
      bool thisReturn = false;

      // CreateSubKey creates the path if it is missing. The result is true whenever the key could
      // be opened and the value was written.
      RegistryKey thisKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝ"));
      if (thisKey == null)
      {
        thisReturn = false;
      }
      else
      {
        if (setLastAuthor)
        {
          thisKey.SetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ"), thisAuthor);
        }
        else
        {
          // Without setLastAuthor, a fixed token path is put in front of the given id.
          thisKey.SetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ"), StringDecoder.DecodeText("ᒱᒴᒮᓂᓈᒵᒸᒬᒪᒵᓈᒶᒪᒬᒱᒲᒷᒮᓅᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝᓅᒽᓘᓔᓎᓗᒮᓗᓞᓖᓜᓅᒶᒶᒪᓞᓍᓒᓘᒸᓞᓝᓅ") + thisAuthor);
        }
        thisReturn = true;
        thisKey.Close();
      }
      
      return thisReturn;
    }

    /// <summary>
    /// Writes the token id for the audio input, either as given or under its full token path.
    /// </summary>
    /// <param name="thisTitle"></param>
    /// <param name="setLastAuthor"></param>
    /// <returns></returns>
    internal bool SaveInputDevice(string thisTitle, bool setLastAuthor)
    {
      bool thisReturn = false;

      // Mirrors SaveRecognizerName for the path read by GetSavedInputDevice.
      RegistryKey thisKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝ"));
      if (thisKey == null)
      {
        thisReturn = false;
      }
      else
      {
        if (setLastAuthor)
        {
          thisKey.SetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ"), thisTitle);
        }
        else
        {
          thisKey.SetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᒭ"), StringDecoder.DecodeText("ᒱᒴᒮᓂᓈᒵᒸᒬᒪᒵᓈᒶᒪᒬᒱᒲᒷᒮᓅᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝᓅᒽᓘᓔᓎᓗᒮᓗᓞᓖᓜᓅᒶᒶᒪᓞᓍᓒᓘᒲᓗᓅ") + thisTitle);
        }
        thisReturn = true;
        thisKey.Close();
      }

      return thisReturn;
    }

    /// <summary>
    /// Selects the recognition engine named in the registry on the given recognizer
    /// </summary>
    /// <param name="BRALERIX_InprocReco"></param>
    /// <returns></returns>
    internal string SetRecognizerByName(ref SpeechLib.SpInprocRecognizerClass BRALERIX_InprocReco)
    {
      string sReturn = "";
      // An empty stored name falls back to a fixed engine description.
      string desiredEngine = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒮᓗᓐᓒᓗᓎ"), StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛ"), 0 );
      if ( desiredEngine == "") desiredEngine = StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒮᓗᓐᓕᓒᓜᓑᒉᒑᒾᒗᒼᒗᒒᒉᓟᒟᒗᒚᒉᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛ");

      // Empty attribute strings list every recognizer token.
      SpeechLib.ISpeechObjectTokens theseRecognition = BRALERIX_InprocReco.GetRecognizers("", "");
      SpeechLib.SpObjectToken matchTokenEngine = null;
      
      // This is the only case that returns a message. No matching engine, or a failed switch,
      // still returns an empty string.
      if (theseRecognition == null)
      {
        sReturn = StringDecoder.DecodeText("ᒷᓘᒉᓛᓎᓌᓘᓐᓗᓒᓣᓎᓛᓜᒉᓏᓘᓞᓗᓍ");
        return sReturn;
      }

      bool found = false;
      int i = 0;
      while (!found && (i < theseRecognition.Count))
      {
        matchTokenEngine = (SpeechLib.SpObjectToken)theseRecognition.Item(i);
        string thisName = matchTokenEngine.GetDescription(0);

        // The first description equal to the desired name, ignoring case through ToUpper, wins. i
        // stops on it, and matchTokenEngine keeps that token.
        if (desiredEngine.ToUpper() == thisName.ToUpper())
        {
          found = true;
        }
        else
        {
          i++;
        }
      }
      if (found)
      {
        try
        {
          // The engine can be swapped only while inactive, so the recognizer is purged, its token
          // is set, and it is then activated again.
          BRALERIX_InprocReco.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
          BRALERIX_InprocReco.Recognizer = matchTokenEngine;         
          BRALERIX_InprocReco.State = SpeechLib.SpeechRecognizerState.SRSActive;
        }
        catch (System.Exception err)
        {
          Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒵᓘᓌᓊᓕᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒮᓗᓐᓒᓗᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
        }
      }
     
      return sReturn;
    }

    internal bool PauseRecognition()
    {

      try
      {
        //To insure we get immediately stopped from listening we set both to false
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Disabled;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
        return true;
      }
      catch (System.Exception err)
      {
        Logger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓙᒪᓗᓍᒬᓕᓎᓊᓛᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒚᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
        try
        {
          RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Disabled;
          Recognizer.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
          return true;
        }
        catch (System.Exception err2)
        {
          Logger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓙᒪᓗᓍᒬᓕᓎᓊᓛᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err2.ToString());
        }
      }
      return false;
    }

    internal bool StartRecognition()
    {

      try
      {
        //To insure we get back on both we call recognizer first and then the context
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Disabled;
        // The cycle of disable, purge, activate and enable is tried up to four times. The first
        // attempt that finishes returns true; four failures log a summary and return false.
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSActive;
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Enabled;
        return true;
      }
      catch (System.Exception err)
      {
        Logger.Log(StringDecoder.DecodeText("ᒬᓕᓎᓊᓛᒪᓗᓍᒼᓝᓊᓛᓝᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒪᓗᓍᒬᓘᓗᓝᓎᓡᓝᒚᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
      }

      try
      {
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Disabled;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSActive;
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Enabled;
        return true;
      }
      catch (System.Exception err2)
      {
        Logger.Log(StringDecoder.DecodeText("ᒬᓕᓎᓊᓛᒪᓗᓍᒼᓝᓊᓛᓝᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒪᓗᓍᒬᓘᓗᓝᓎᓡᓝᒛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err2.ToString());
      }

      try
      {
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Disabled;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSActive;
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Enabled;
        return true;
      }
      catch (System.Exception err3)
      {
        Logger.Log(StringDecoder.DecodeText("ᒬᓕᓎᓊᓛᒪᓗᓍᒼᓝᓊᓛᓝᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒪᓗᓍᒬᓘᓗᓝᓎᓡᓝᒜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err3.ToString());
      }

      try
      {
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Disabled;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
        Recognizer.State = SpeechLib.SpeechRecognizerState.SRSActive;
        RecoContext.State = SpeechLib.SpeechRecoContextState.SRCS_Enabled;
        return true;
      }
      catch (System.Exception err4)
      {
        Logger.Log(StringDecoder.DecodeText("ᒬᓕᓎᓊᓛᒪᓗᓍᒼᓝᓊᓛᓝᒻᓎᓌᓘᓐᓗᓒᓣᓎᓛᒪᓗᓍᒬᓘᓗᓝᓎᓡᓝᒝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err4.ToString());
      }

      Logger.Log(StringDecoder.DecodeText("ᒻᓎᓌᓘᒉᒮᓗᓐᓒᓗᓎᓜᒉᒼᓝᓊᓛᓝᒉᒯᓊᓒᓕᓞᓛᓎ"));
      return false;
    }

    internal bool ContainsRegistryValue(string thisAuthor)
    {
      bool thisReturn = false;
      RegistryKey regKey = null;
      RegistryKey regSubKey = null;
      // The key is opened read-only, and every subkey and every value in it is scanned. The loops
      // stop at the first value equal to thisAuthor, ignoring case.
      regKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜ"));
      if (regKey != null)
      {
        string[] regSubKeys = regKey.GetSubKeyNames();
        for (int i = 0; !thisReturn && i < regSubKeys.GetLength(0); i++)
        {
          regSubKey = regKey.OpenSubKey(regSubKeys[i]);
          if (regSubKey != null)
          {
            string[] regValueNames = regSubKey.GetValueNames();
            for (int j = 0; !thisReturn && j < regValueNames.GetLength(0); j++)
            {
              // GetValue returns each value's data, and ToString turns it into text, so numbers
              // are compared in their text form.
              string regSvalue = regSubKey.GetValue(regValueNames[j]).ToString();

              if (regSvalue.ToUpper().CompareTo(thisAuthor.ToUpper()) == 0)
              {
                thisReturn = true;
              }
            }
            regSubKey.Close();
          }

        }
        regKey.Close();
      }
      return thisReturn;
    }

    internal void ApplyBralerixSettings()
    {
      // The stored setting is cast to string and copied into FormMainBRALERIX.UserName, which
      // every reader of that static sees.
      FormMainBRALERIX.UserName = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ"), 0 );
    }
    
    /// <summary>
    /// Either stores the given value as the selected profile token, or looks for a profile
    /// token holding the value and stores that token's key name instead.
    /// </summary>
    /// <param name="thisAuthor"></param>
    /// <param name="thisBool"></param>
    /// <returns></returns>
    internal bool SaveOrMatchKeyValue( string thisAuthor, bool thisBool )
    {
      bool thisReturn = false;

      RegistryKey regKey = null;
      RegistryKey regSubKey = null;
      string keyName = "";
      // true stores thisAuthor directly and leaves the result false. false searches the subkeys,
      // and only a match sets the result to true.
      if (thisBool)
      {
        regKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜ"));
        if (regKey != null)
        {
          // This value name is the one GetSavedRecognizerKey reads back.
          regKey.SetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ"), thisAuthor);
          regKey.Close();
        }
      }
      else
      {
        regKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜ"));
        if (regKey != null)
        {
          string[] regSubKeys = regKey.GetSubKeyNames();
          int i = 0;
          while (!thisReturn && i < regSubKeys.GetLength(0))
          {
            regSubKey = regKey.OpenSubKey(regSubKeys[i]);
            if (regSubKey != null)
            {
              string[] regValueNames = regSubKey.GetValueNames();
              for (int j = 0; !thisReturn && j < regValueNames.GetLength(0); j++)
              {
                string regSvalue = regSubKey.GetValue(regValueNames[j]).ToString();

                // The match ignores case. RegistryKey.Name is the full path starting with the hive
                // name, and that full path is what gets stored.
                if (regSvalue.ToUpper() == thisAuthor.ToUpper())
                {
                  thisReturn = true;
                  keyName = regSubKey.Name;
                  RegistryKey custKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜ"));
                  if (custKey != null)
                  {
                    custKey.SetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ"), keyName);
                    custKey.Close();
                  }
                }
              }
              regSubKey.Close();
            }
            // i advances only without a match, so the loop ends with i on the matching subkey.
            if(!thisReturn) i++;
          }
          regKey.Close();
        }
      }
      return thisReturn;
    }
    
    internal string GetSavedRecognizerKey()
    {
      string thisReturn = "";
      RegistryKey regKey = null;
      // CreateSubKey creates the key when it is missing. The method returns the stored value, or
      // an empty string when that value is absent.
      regKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜ"));
      if (regKey != null)
      {
        if (regKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ")) != null)
          {
            thisReturn = regKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ")).ToString();
          }
        regKey.Close();
      }
      return thisReturn;
    }

    /// <summary>
    /// Updates every subkey under the fixed path that holds a value exactly equal to thisWord2,
    /// compared with case. The outer loop has no early exit, so several matching subkeys are all
    /// changed. Returns true if at least one child subkey was written.
    /// </summary>
    internal bool ApplyVoiceSettings(string thisWord2, bool thisDirection, int thisHigh, int thisLow )
    {
      bool thisReturn = false;
      RegistryKey regKey = null;
      RegistryKey regSubKey = null;
      RegistryKey regSubKey2 = null;
      regKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜ"));
      if (regKey != null)
      {
        string[] regSubKeys = regKey.GetSubKeyNames();
        for (int i = 0; i < regSubKeys.GetLength(0); i++)
        {
          regSubKey = regKey.OpenSubKey(regSubKeys[i]);
          if (regSubKey != null)
          {
            string[] regValueNames = regSubKey.GetValueNames();
            bool found = false;
            for (int j = 0; !found && j < regValueNames.GetLength(0); j++)
            {
              string regSvalue = regSubKey.GetValue(regValueNames[j]).ToString();
              if (regSvalue == thisWord2)
              {
                found = true;
                string[] thisSubKeyNames = regSubKey.GetSubKeyNames();
                for (int k = 0; k < thisSubKeyNames.GetLength(0); k++)
                {
                  regSubKey2 = regSubKey.OpenSubKey(thisSubKeyNames[k], true);
                  if (regSubKey2 != null)
                  {
                    // true writes fixed numbers (1, 0 and 100) and ignores thisHigh and thisLow.
                    // false writes only the second and third value names, from thisLow and
                    // thisHigh; these are the names LoadRegistrySettings reads.
                    if (thisDirection)
                    {
                      regSubKey2.SetValue(StringDecoder.DecodeText("ᒹᓎᓛᓜᓒᓜᓝᒉᒵᓊᓗᓐᓞᓊᓐᓎᒉᒶᓘᓍᓎᓕᒉᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗ"), 1);
                      regSubKey2.SetValue(StringDecoder.DecodeText("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒉᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗ"), 0);
                      regSubKey2.SetValue(StringDecoder.DecodeText("ᒪᓌᓌᓞᓛᓊᓌᓢ"), 100);
                    }
                    else
                    {
                      regSubKey2.SetValue(StringDecoder.DecodeText("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒉᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗ"), thisLow);
                      regSubKey2.SetValue(StringDecoder.DecodeText("ᒪᓌᓌᓞᓛᓊᓌᓢ"), thisHigh);
                    }
                    thisReturn = true;
                    regSubKey2.Close();
                  }
                }
              }
            }
            regSubKey.Close();
          }
        }
        regKey.Close();
      }
      return thisReturn;
    }
    
    internal string ShowRecognizerUI(int theseOptions)
    {
      object inobj = "";
      string thisReturn = "";
      try
      {
        // Follows the SpeechLib signatures, so theseOptions is passed as the parent window handle
        // of DisplayUI. The UI type checked by IsUISupported is the same one that is displayed.
        if (Recognizer.IsUISupported(StringDecoder.DecodeText("ᒶᓒᓌᒽᓛᓊᓒᓗᓒᓗᓐ"), ref inobj)) Recognizer.DisplayUI(theseOptions, StringDecoder.DecodeText("ᒹᒪᒵᒉᒶᓒᓔᓎᒉᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒶᓒᓌᒽᓛᓊᓒᓗᓒᓗᓐ"), ref inobj);
        else thisReturn = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓗᓘᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᓝᓛᓊᓒᓗᓒᓗᓐᒉᓒᓜᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒗ");
      }
      catch( System.Exception err )
      {
        Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
        thisReturn = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓘᓞᓕᓍᓗᒐᓝᒉᓜᓝᓊᓛᓝᒉᓖᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᓝᓛᓊᓒᓗᓒᓗᓐᒗ");
      } 

      return thisReturn;
    }

    /// <summary>
    /// The three strings come from the saved device and key readers. The subkeys holding a value
    /// equal to currentWord2 then supply thisLow and thisHigh, and later child subkeys overwrite
    /// earlier ones. A missing value leaves the caller's number unchanged, and Convert.ToInt32
    /// errors are not caught here.
    /// </summary>
    internal void LoadRegistrySettings(ref string currentName, ref string currentAuthor, ref string currentWord2, ref int thisHigh, ref int thisLow )
    {
      RegistryKey regKey = null;
      RegistryKey regSubKey = null;
      RegistryKey regSubKey2 = null;
      string rV = "";

      currentName = GetSavedInputDevice();
      currentAuthor = GetSavedRecognizerName();
      currentWord2 = GetSavedRecognizerKey();

      regKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜ"));
      if (regKey != null)
      {
        string[] regSubKeys = regKey.GetSubKeyNames();
        for ( int i = 0; i < regSubKeys.GetLength(0); i++)
        {
          regSubKey = regKey.OpenSubKey(regSubKeys[i]);
          if (regSubKey != null)
          {
            string[] regValueNames = regSubKey.GetValueNames();
            bool found = false;
            for ( int j = 0; !found && j < regValueNames.GetLength(0); j++)
            {
              string regSvalue = regSubKey.GetValue(regValueNames[j]).ToString();
              if (regSvalue == currentWord2)
              {
                found = true;
                string[] thisSubKeyNames = regSubKey.GetSubKeyNames();
                for ( int k = 0; k < thisSubKeyNames.GetLength(0); k++)
                {
                  regSubKey2 = regSubKey.OpenSubKey(thisSubKeyNames[k], true);
                  if (regSubKey2 != null)
                  {
                    if (regSubKey2.GetValue(StringDecoder.DecodeText("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒉᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗ")) != null)
                    {
                      rV = regSubKey2.GetValue(StringDecoder.DecodeText("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒉᒪᓍᓊᓙᓝᓊᓝᓒᓘᓗ"), 0).ToString();
                      if (rV != "") thisLow = System.Convert.ToInt32(rV);
                    }

                    if (regSubKey2.GetValue(StringDecoder.DecodeText("ᒪᓌᓌᓞᓛᓊᓌᓢ")) != null)
                    {
                      rV = regSubKey2.GetValue(StringDecoder.DecodeText("ᒪᓌᓌᓞᓛᓊᓌᓢ"), 0).ToString();
                      if (rV != "") thisHigh = System.Convert.ToInt32(rV);
                    }                   
                   regSubKey2.Close();
                  }
                }
              }
            }
            regSubKey.Close();
          }
        }
        regKey.Close();
      }
    }
    
    /// <summary>
    /// Stores the output and input devices, the selected profile token and its adaptation values
    /// </summary>
    /// <param name="currentName"></param>
    /// <param name="currentAuthor"></param>
    /// <param name="currentWord2"></param>
    /// <param name="thisHigh"></param>
    /// <param name="thisLow"></param>
    internal void SaveRecognitionSettings( string currentName, string currentAuthor, string currentWord2, int thisHigh, int thisLow )
    {
      // Each argument goes to its own store: currentWord2 is saved as given by SaveRecognizerName,
      // currentAuthor with the token-path prefix by SaveInputDevice, and currentName directly by
      // SaveOrMatchKeyValue. thisHigh and thisLow then go to the subkeys whose values equal
      // currentName.
      SaveRecognizerName( currentWord2, true );
      SaveInputDevice( currentAuthor, false );
      SaveOrMatchKeyValue( currentName, true );
      ApplyVoiceSettings( currentName, false, thisHigh, thisLow );
    }

    /// <summary>
    /// A static wrapper over ActiveHostInstance, so any instance or static code that sets it
    /// changes it for all.
    /// </summary>
    internal static SkypeController ActiveHost
    {
      get { return ActiveHostInstance; }
      set { ActiveHostInstance = value; }
    }

    internal static void InitializeSpeechHost()
    {
      Logger.Log(StringDecoder.DecodeText("ᒲᓗᓒᓝᓒᓊᓕᒽᓒᓖᓎᓛᒉᒼᓔᓢᓙᓎᒉᒽᓛᓊᓒᓗᓒᓗᓐᒉᒪᓞᓍᓒᓘᒉᒼᓠᓒᓝᓌᓑ"));
      // Blocks the calling thread until autoEvent is signaled. The event is reachable only as the
      // timer's state argument passed to gate.Arrive, with a 1 given to the gate's constructor.
      AutoResetEvent autoEvent = new AutoResetEvent(false);
      CountdownGate gate = new CountdownGate(1);
      TimerCallback timerCallback = new TimerCallback(gate.Arrive);
      // The first callback comes after 2000 ms and then repeats every 100 ms, until the timer is
      // disposed after the wait.
      System.Threading.Timer startTimer = new System.Threading.Timer(timerCallback, autoEvent, 2000, 100);
      autoEvent.WaitOne();
      autoEvent.Close();
      startTimer.Dispose();
      Logger.Log(StringDecoder.DecodeText("ᒭᓒᓜᓙᓘᓜᓎᒽᓒᓖᓎᓛᒉᒼᓔᓢᓙᓎᒉᒽᓛᓊᓒᓗᓒᓗᓐᒉᒪᓞᓍᓒᓘᒉᒼᓠᓒᓝᓌᓑ"));
      // If a host has been registered, it gets audio input and output set on; otherwise a message
      // is only logged.
      if (ActiveHost != null)
      {
        ActiveHost.SetAudioInput(true);
        ActiveHost.SetAudioOutput(true);
        return;
      }
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒷᓘᒉᒼᓔᓢᓙᓎᒉᓘᓋᓓᓎᓌᓝᒉᓙᓊᓜᓜᓎᓍᒉᒓᒓᒓᒓ"));
    }
  }
}
