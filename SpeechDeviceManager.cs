using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[ComVisible(false)]
internal partial class SpeechDeviceManager
{
	internal AudioRecorder			Synthesizer;		
	internal int SavedIndex = 0;		//speaker device index
	/// <summary>
	/// Stays -1 until PopulateTtsOutputs runs. After that it is never negative, because a failed
	/// lookup falls back to 0.
	/// </summary>
	internal int TtsDeviceIndex = -1;		//speaker device
	internal int InputIndex = 0;		//microphone device
	/// <summary>
	/// Stays -1 until PopulateSreInputs runs, with the same fallback to 0 as TtsDeviceIndex.
	/// </summary>
	internal int SreDeviceIndex = -1;		//microphone device
	internal string TtsDeviceName = "";	//default speaker device
	internal string SreDeviceName = "";	//default microphone device
    /// <summary>
    /// The local speaker token, set by FindTtsOutputToken. It is never reset there, so a value from
    /// an earlier call survives when no device qualifies.
    /// </summary>
    internal SpeechLib.SpObjectToken FirstTtsOutputToken = null;
    /// <summary>
    /// The remote speaker token, set by PopulateTtsOutputs. While it is null, ApplyAudioOutputs
    /// with useRemote reports failure.
    /// </summary>
    internal SpeechLib.SpObjectToken TtsOutputToken = null;
    internal SpeechLib.SpObjectToken FirstSreInputToken = null;
    internal SpeechLib.SpObjectToken SreInputToken = null;
	internal SafeRunner			DeviceIndexLookup = new SafeRunner();
	internal string		LastOutputPath = "";
	internal string		LastOutputFile = "";
	internal bool		IsBusy = false;
	
	internal SpeechDeviceManager()
	{//start of default constructor
	}
	
	internal void InitializeSynthesizer()	// function name InitializeSynthesizer
	{//start of Method InitializeSynthesizer
		// Creates the recorder only once. If FindInputDevice throws, Synthesizer is already
		// assigned, so later calls will not retry the connection; they only show the warning the
		// first time.
		if (Synthesizer == null)//create new object and connect only if the object does not exist
		{//start of if recorder null
			try 
			{//start of try
				Synthesizer		=	new AudioRecorder();	//create the recorder object
				// Connects using SreDeviceName, so FindSreInputToken should run first or the
				// device name is still empty.
				Synthesizer.FindInputDevice(SreDeviceName);		//connect the recorder object to the recorder
			}//end of try
			catch (Exception e)
			{//start of catch
                Logger.Log(StringDecoder.DecodeText("ᓙᓊᓕᓜᓀᓊᓟᓎᒻᓎᓌᓘᓛᓍᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
				DialogResult result = MessageBox.Show(
                    StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᒹᒪᒵᒐᓜᒉᓊᓞᓍᓒᓘᒉᓕᓒᓋᓛᓊᓛᓒᓎᓜᒗᑳᒹᒪᒵᒉᓠᓒᓕᓕᒉᓗᓘᓝᒉᓋᓎᒉᓊᓋᓕᓎᒉᓝᓘᒉᓛᓎᓌᓘᓛᓍᒉᓊᓞᓍᓒᓘᒉᓏᓒᓕᓎᓜᒗᒉᒉᒉᒉᑳᑳᒹᓕᓎᓊᓜᓎᒉᓛᓎᒖᓒᓗᓜᓝᓊᓕᓕᒉᒹᒪᒵᒗᒉᒉᓀᓎᒉᓊᓙᓘᓕᓘᓐᓒᓣᓎᒉᓏᓘᓛᒉᓝᓑᓒᓜᒉᓒᓗᓌᓘᓗᓟᓎᓗᓒᓎᓗᓌᓎᒗᒉᒉᒉ"),
					StringDecoder.DecodeText("ᒹᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᒪᓞᓍᓒᓘᒉᒵᓒᓋᓛᓊᓛᓒᓎᓜ"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
					);
			}//end of catch
		}//end of if recorder null
	}//end of Method InitializeSynthesizer

	/// <summary>
	/// Fills the combo box with every output except the two remote descriptions and remembers one
	/// remote output in TtsOutputToken. A null comboList is allowed; only the list filling is
	/// skipped.
	/// </summary>
	internal void PopulateTtsOutputs(SpeechLib.SpVoice voice, ref System.Windows.Forms.ComboBox comboList)	// use a combo box to populate the list of valid speakers
	{//start of Method PopulateTtsOutputs
		try 
		{//start of try
            SpeechLib.SpObjectToken selectedAudioOutputToken = null;
            SpeechLib.ISpeechObjectTokens audioOutputTokens = null;
			if (comboList != null)
			{//start of if comboList not null
				comboList.Items.Clear();
			}//end of if comboList not null

			audioOutputTokens = voice.GetAudioOutputs();
			if (audioOutputTokens == null) // could not read the audio output tokens
			{//start of if audioOutputTokens null
                Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒷᒸᒉᒸᒾᒽᒹᒾᒽᒼᒉᒯᒸᒾᒷᒭ"));
				return;
			}//end of if audioOutputTokens null
			
			int	 i;
			string	desc;

			try //to add the names to the combo box
			{//start of try
                for (i = 0; i < audioOutputTokens.Count; i++)
                {
                    selectedAudioOutputToken = audioOutputTokens.Item(i);
                    string audioOutputTokenId = selectedAudioOutputToken.Id;
                    desc = selectedAudioOutputToken.GetDescription(0);
                    // Both sides are upper-cased, so the match ignores case. Both remote
                    // descriptions are kept out of the user's list.
                    if ((comboList != null)
                        && (desc.ToUpper() != StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒸᓞᓝ").ToUpper())
                        && (desc.ToUpper() != StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒸᓞᓝ").ToUpper()))
                    {
                        comboList.Items.Add(desc);
                    }

                    // The loop does not stop at a match, so if several outputs share this
                    // description, the last one wins.
                    if (desc.ToUpper() == StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒸᓞᓝ").ToUpper())
                    {
                        TtsOutputToken = selectedAudioOutputToken;
                    }

                }//end of for
			}//end of try
			catch (Exception e)
			{//start of catch
                Logger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜᒚᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			}//end of catch

            // Without the remote output there is no index lookup and no rerouting, and
            // TtsDeviceIndex keeps its earlier value.
            if (TtsOutputToken == null)
            {//start of if output token null
                Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒷᒸᒉᒼᒲᒹᒉᒸᒾᒽᒹᒾᒽ"));
                return;
            }//end of if output token null

            int	lDefaultSpeakerDeviceIndex = DeviceIndexLookup.TryRunPrimary(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒸᓞᓝ"));
			
			try
			{//start of try
				// A negative lookup result falls back to device 0. The raw value is still logged,
				// so a log showing -1/N means the fallback was used.
				if (lDefaultSpeakerDeviceIndex < 0)
				{//start of if -1
					TtsDeviceIndex = 0;
				}//end of if -1
				else
				{//start of else ne -1
					TtsDeviceIndex	= lDefaultSpeakerDeviceIndex;
				}//end of else ne -1
				Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒼᒲᒹᒉᒸᓞᓝᒉᓝᓘᒉ") + TtsOutputToken.GetDescription(0) + 
                    StringDecoder.DecodeText("ᒉᒑ") +
                     lDefaultSpeakerDeviceIndex + StringDecoder.DecodeText("ᒘ") + audioOutputTokens.Count + StringDecoder.DecodeText("ᒒ"));
				
            }
			catch (Exception e)
			{//start of catch
                Logger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜᒛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			}//end of catch
		}//end of try
		catch (Exception e)
		{//start of catch
            Logger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜᒜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
		}//end of catch

        // Runs after the outer catch as well. It only moves a voice whose current output contains
        // the other remote description onto TtsOutputToken, and any failure is ignored.
        if ((voice.AudioOutput.GetDescription(0).IndexOf(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒸᓞᓝ")) > -1) && (TtsOutputToken != null))
        {//start of if in use remote speaker
            try
            {//start of try
                // Keeps SAPI from changing the voice's audio format to match the new output during
                // this assignment.
                voice.AllowAudioOutputFormatChangesOnNextSet = false;
                voice.AudioOutput = TtsOutputToken;
            }//end of try
            catch
            {
            }
        }//end of if in use remote speaker
	}//end of Method PopulateTtsOutputs

	/// <summary>
	/// Returns a status text and, as a side effect, switches the voice to the remote output when
	/// one is listed. The early returns for a null voice, no output, or an output already not
	/// remote leave the voice untouched.
	/// </summary>
	internal string GetTtsOutputStatus(ref SpeechLib.SpVoice voice)
	{
		string desc = "";

		if (voice == null)
		{
            return StringDecoder.DecodeText("ᒉᒷᓘᒉᓟᓘᓒᓌᓎᒉᓘᓛᒉᓙᓑᓘᓗᓎ");
		}

		if (voice.AudioOutput == null)
		{
            return  StringDecoder.DecodeText("ᒷᓘᒉᓊᓞᓍᓒᓘᒉᓘᓞᓝᓙᓞᓝᒉᓊᓜᓜᓒᓐᓗᓎᓍᒉᓝᓘᒉᓟᓘᓒᓌᓎ");
		}

		// A substring test, not the exact match used below, so any output whose description
		// contains this text counts as remote.
		if (voice.AudioOutput.GetDescription(0).IndexOf(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒸᓞᓝ")) < 0)
		{
            return StringDecoder.DecodeText("ᒷᓘᒉᓗᓎᓎᓍᒉᓝᓘᒉᓌᓑᓊᓗᓐᓎ");
		}
	
		try 
		{//start of try
            SpeechLib.SpObjectToken selectedAudioOutputToken = null;
            SpeechLib.ISpeechObjectTokens audioOutputTokens = null;
			audioOutputTokens = voice.GetAudioOutputs();

			if (audioOutputTokens == null) // could not read the audio output tokens
			{//start of if audioOutputTokens null
                desc = StringDecoder.DecodeText("ᒷᓘᒉᓊᓞᓍᓒᓘᒉᓘᓞᓝᓙᓞᓝᓜᒉᓏᓘᓞᓗᓍ");
				return desc;
			}//end of if audioOutputTokens null
			
			// On success the result is just the output count. The catch blocks overwrite it with
			// an error text.
			desc = StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒸᓞᓝᓙᓞᓝᓜᒣᒉ") + audioOutputTokens.Count.ToString();
			try //to switch the voice to the remote output
			{//start of try
                // Does not break on a match; every matching output is assigned in turn and the
                // last one stays.
                for (int i = 0; i < audioOutputTokens.Count; i++)
                {
                    selectedAudioOutputToken = audioOutputTokens.Item(i);
                    if (selectedAudioOutputToken.GetDescription(0).ToUpper() == StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒸᓞᓝ").ToUpper())
                    {
                        voice.AllowAudioOutputFormatChangesOnNextSet = false;
                        voice.AudioOutput = selectedAudioOutputToken;
                    }
                }//end of for
			}//end of try
			catch (Exception e)
			{//start of catch
                Logger.Log(StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒉᒲᓗᓒᓝᓒᓊᓕᒉᒪᓞᓍᓒᓘᒉᒸᓞᓝᓙᓞᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
				desc = StringDecoder.DecodeText("ᓎᓛᓛᓘᓛᒉᓒᓗᒉᓕᓘᓘᓙ");
			}//end of catch
		}//end of try
		catch (Exception e)
		{//start of catch
            Logger.Log(StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒉᒲᓗᓒᓝᓒᓊᓕᒉᒪᓞᓍᓒᓘᒉᒸᓞᓝᓙᓞᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᒛᒣᒉ") + e.ToString());
			desc = StringDecoder.DecodeText("ᒼᓘᓖᓎᓝᓑᓒᓗᓐᒉᓒᓜᒉᓍᓛᓎᓊᓍᓏᓞᓕᓕᓢᒉᓠᓛᓘᓗᓐᒉᓠᓒᓝᓑᒉᒸᓞᓝᓙᓞᓝᓜᒊ");
		}//end of catch
        
		return desc;
	}//end of Method GetTtsOutputStatus

    internal int GetSavedIndex() // function name GetSavedIndex
	{//start of Method GetSavedIndex
        return SavedIndex;
	}//end of Method GetSavedIndex

    internal string GetTtsDeviceName() // function name GetTtsDeviceName
	{//start of Method GetTtsDeviceName
		return TtsDeviceName;
	}//end of Method GetTtsDeviceName

    internal SpeechLib.SpObjectToken GetOutputToken(bool useRemote) // function name GetOutputToken
	{//start of Method GetOutputToken
		if (useRemote)
		{//start of if remote device
            return TtsOutputToken;
		}//end of if remote device
        else
		{//start of else regular device
            return FirstTtsOutputToken;
		}//end of else regular device
	}//end of Method GetOutputToken

    internal int GetTtsDeviceIndex() // function name GetTtsDeviceIndex
	{//start of Method GetTtsDeviceIndex
        return TtsDeviceIndex;
	}//end of Method GetTtsDeviceIndex

    /// <summary>
    /// Stops current speech on all four voices and then waits briefly. Every voice must be
    /// non-null; a null voice throws, the exception is caught, and the method returns false.
    /// </summary>
    internal bool SkipAndWaitForVoices(ref SpeechLib.SpVoice firstVoice, ref SpeechLib.SpVoice secondVoice, ref SpeechLib.SpVoice thirdVoice, ref SpeechLib.SpVoice fourthVoice)
	{//start of Method SkipAndWaitForVoices
        bool error = false;
		try
		{//start of try
			if (firstVoice.Status.RunningState == SpeechLib.SpeechRunState.SRSEIsSpeaking)
			{//start of if in use 
				// Skips as many sentences as possible, which empties what this voice has queued.
				// Only voices that are speaking at that moment are touched.
				firstVoice.Skip(StringDecoder.DecodeText("ᒼᓎᓗᓝᓎᓗᓌᓎ"), int.MaxValue);
			}//end of if in use 
			
			if (secondVoice.Status.RunningState == SpeechLib.SpeechRunState.SRSEIsSpeaking)
			{//start of if in use 
				secondVoice.Skip(StringDecoder.DecodeText("ᒼᓎᓗᓝᓎᓗᓌᓎ"), int.MaxValue);
			}//end of if in use 
	
			if (thirdVoice.Status.RunningState == SpeechLib.SpeechRunState.SRSEIsSpeaking)
			{//start of if in use 
				thirdVoice.Skip(StringDecoder.DecodeText("ᒼᓎᓗᓝᓎᓗᓌᓎ"), int.MaxValue);
			}//end of if in use 

			if (fourthVoice.Status.RunningState == SpeechLib.SpeechRunState.SRSEIsSpeaking)
			{//start of if in use 
				fourthVoice.Skip(StringDecoder.DecodeText("ᒼᓎᓗᓝᓎᓗᓌᓎ"), int.MaxValue);
			}//end of if in use 
		}//end of try
		catch (Exception e)
		{//start of catch
            Logger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓙᒪᓕᓕᒿᓘᓒᓌᓎᓜᒚᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            error = true;
		}//end of catch

        try
		{//start of try
            // Each wait is capped at 100 ms, so the whole step blocks for at most about 400 ms. A
            // voice that is still speaking after that is not forced to stop.
            firstVoice.WaitUntilDone(100);
			secondVoice.WaitUntilDone(100);
			thirdVoice.WaitUntilDone(100);
			fourthVoice.WaitUntilDone(100);
		}//end of try
		catch (Exception e)
		{//start of catch
            Logger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓙᒪᓕᓕᒿᓘᓒᓌᓎᓜᒛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            error = true;
		}//end of catch

		return !error;	
	}//end of Method SkipAndWaitForVoices

    /// <summary>
    /// Resume is called on all four voices, whether or not they were paused. The first exception
    /// stops the remaining calls, and the method returns false.
    /// </summary>
    internal bool ResumeVoices(ref SpeechLib.SpVoice firstVoice, ref SpeechLib.SpVoice secondVoice, 
        ref SpeechLib.SpVoice thirdVoice, ref SpeechLib.SpVoice fourthVoice)
	{//start of Method ResumeVoices
		try
		{//start of try
			firstVoice.Resume();
			secondVoice.Resume();
			thirdVoice.Resume();
			fourthVoice.Resume();
			return true;
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓜᓞᓖᓎᒪᓕᓕᒿᓘᓒᓌᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			return false;
		}//end of catch
	}//end of Method ResumeVoices

    /// <summary>
    /// Unlike FindTtsOutputToken, this falls back to the system output key only when the stored
    /// value equals one particular decoded marker, not when it is empty.
    /// </summary>
    internal string LoadTtsDeviceName() // function name LoadTtsDeviceName
	{//start of Method LoadTtsDeviceName
		string registryDefault = "";
        Microsoft.Win32.RegistryKey currentuser_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
            (StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"));
		if (currentuser_key == null)
		{//start of if
			return "";
		}//end of if

        if (currentuser_key.GetValue(StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")) != null)
		{//start of if
            registryDefault = currentuser_key.GetValue(StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")).ToString();
		}//end of if

        if (registryDefault == StringDecoder.DecodeText("213EY2Y085el0NC\\"))
        {
            Microsoft.Win32.RegistryKey defaultAudioOutRegistryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
                (StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝ"));
            try
            {//start of try
                if (defaultAudioOutRegistryKey != null)//load the stored speaker suitable for transfers (win 7)
                {//start of if
                    string activeOutput = Convert.ToString(defaultAudioOutRegistryKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ")));
                    // Removing the fixed prefix from the stored token id leaves only its trailing
                    // part, which becomes the returned name.
                    registryDefault = activeOutput.Replace(StringDecoder.DecodeText("ᒱᒴᒮᓂᓈᒵᒸᒬᒪᒵᓈᒶᒪᒬᒱᒲᒷᒮᓅᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝᓅᒽᓘᓔᓎᓗᒮᓗᓞᓖᓜᓅᒶᒶᒪᓞᓍᓒᓘᒸᓞᓝᓅ"), "");
                }//end of if
            }//end of try
            finally
            {//start of finally
                defaultAudioOutRegistryKey.Close();
            }//end of finally
        }//end of if the default was not found
		currentuser_key.Close();
		return registryDefault;
	}//end of Method LoadTtsDeviceName

    /// <summary>
    /// Finds the saved speaker by description, falling back to the system default output. It
    /// returns the last non-remote output seen up to and including the match. Example: with outputs
    /// [A, remote, B, C] and saved name B, the result is B. If nothing matches, the result is C,
    /// the last non-remote output in the list.
    /// </summary>
    internal SpeechLib.SpObjectToken FindTtsOutputToken(ref SpeechLib.SpVoice voice) // function name FindTtsOutputToken
	{//start of Method FindTtsOutputToken
        Microsoft.Win32.RegistryKey currentuser_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
            (StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"));
		if (currentuser_key == null)
		{//start of if
			return null;
		}//end of if

		// Reset so that an absent registry value leads to the fallback below instead of reusing an
		// old name.
		TtsDeviceName = "";
        if (currentuser_key.GetValue(StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")) != null)
		{//start of if
            TtsDeviceName = currentuser_key.GetValue(StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")).ToString().ToUpper();
		}//end of if

		if (TtsDeviceName == "")//if not found in the registry, try to see if win 7 has something that is suitable for the transfer
		{//start of if
            Microsoft.Win32.RegistryKey defaultAudioOutRegistryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
                (StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝ"));
            try
            {//start of try
                if (defaultAudioOutRegistryKey != null)
                {//start of if
                    string activeOutput = Convert.ToString(defaultAudioOutRegistryKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ")));
                    // Upper-cased to match the comparison below. The comparison upper-cases both
                    // sides again anyway.
                    TtsDeviceName = activeOutput.Replace(StringDecoder.DecodeText("ᒱᒴᒮᓂᓈᒵᒸᒬᒪᒵᓈᒶᒪᒬᒱᒲᒷᒮᓅᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒸᓞᓝᓙᓞᓝᓅᒽᓘᓔᓎᓗᒮᓗᓞᓖᓜᓅᒶᒶᒪᓞᓍᓒᓘᒸᓞᓝᓅ"), "").ToUpper();
                }
            }//end of try
            finally
            {//start of finally
                defaultAudioOutRegistryKey.Close();
            }//end of finally
        }
        currentuser_key.Close();

		int		i	=	0;
        int lDefaultSpeakerDeviceIndex = -1;
		bool	bFoundDefault = false;
        SpeechLib.SpObjectToken selectedAudioOutputToken = null;
        SpeechLib.ISpeechObjectTokens audioOutputTokens = null;
		audioOutputTokens = voice.GetAudioOutputs();

		// Stops right after the first output whose description equals TtsDeviceName. An empty name
		// never matches a real description, so the whole list is scanned.
		while(bFoundDefault == false && i < audioOutputTokens.Count) 
		{//start of while
			try
			{//start of try
				selectedAudioOutputToken = audioOutputTokens.Item(i);

				if (selectedAudioOutputToken.GetDescription(0).ToUpper() != StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒸᓞᓝ").ToUpper() 
                    && selectedAudioOutputToken.GetDescription(0).ToUpper() != StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒸᓞᓝ").ToUpper()) 
				{//start of if
					// Counts the non-remote outputs seen so far, starting from -1. The count is
					// not used after the loop.
					lDefaultSpeakerDeviceIndex++;
                    FirstTtsOutputToken = selectedAudioOutputToken;
				}//end of if

				// If the matching output is itself a remote one, FirstTtsOutputToken keeps the
				// previous non-remote output.
				if (	selectedAudioOutputToken.GetDescription(0).ToUpper() == TtsDeviceName.ToUpper()) 
				{//start of if
					bFoundDefault = true;
				}//end of if	
			}//end of try
			catch (Exception e)
			{//start of catch
				Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒵᓘᓌᓊᓕᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
				string txt	=	StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓠᓒᓝᓑᒉᓊᓗᒉᓘᓞᓝᓙᓞᓝᒉᓊᓞᓍᓒᓘᒉᓍᓎᓟᓒᓌᓎᓜᒣᒉ") + e.ToString();
				// Shows a modal box on every failing item, then continues with the next index.
				MessageBox.Show(txt, StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"));						
			}//end of catch
			i++;
			continue;
		}//end of while
		
        return FirstTtsOutputToken;
	}//end of Method FindTtsOutputToken
	
	/// <summary>
	/// Moves all four voices to the remote or the local output and then runs RunAudioRoute for the
	/// same direction. The lock makes concurrent calls on this instance run one at a time. Null
	/// voices are skipped here, but they make the skip and the route steps fail.
	/// </summary>
	internal bool ApplyAudioOutputs(ref SpeechLib.SpVoice firstVoice, ref SpeechLib.SpVoice secondVoice, 
        ref SpeechLib.SpVoice thirdVoice, ref SpeechLib.SpVoice fourthVoice, bool useRemote)
	{//start of Method ApplyAudioOutputs
        lock (this)
        {
            bool error = false;
            // Speech must be stopped before the output token is changed. The result is ignored, so
            // a failed stop does not block the switch.
            SkipAndWaitForVoices(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice);
            if (useRemote)
            {//start of if using remote device
                if (TtsOutputToken == null)
                {//start of if 
                    error = true;
                }//end of if 
                else
                {//start of else ok proceed
                    try
                    {//start of try
                        if (firstVoice != null)
                        {//start of if
                            ApplyTtsOutput(ref firstVoice);
                        }//end of if
                        if (secondVoice != null)
                        {//start of if
                            ApplyTtsOutput(ref secondVoice);
                        }//end of if
                        if (thirdVoice != null)
                        {//start of if
                            ApplyTtsOutput(ref thirdVoice);
                        }//end of if
                        if (fourthVoice != null)
                        {//start of if
                            ApplyTtsOutput(ref fourthVoice);
                        }//end of if

                        Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒽᒽᒼᒉᒸᓞᓝᒉᓝᓘᒉ") + TtsOutputToken.GetDescription(0) +
                            StringDecoder.DecodeText("ᒉᒑᒼᓎᓝᒉᒻᓎᓖᓘᓝᓎᒒ"));
                    }//end of try
                    catch (Exception e)
                    {//start of catch
                        Logger.Log(StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒚᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
                        error = true;
                    }//end of catch
                }//end of else ok proceed
            }//end of if using remote device
            else// use regular speaker  
            {//start of else use regular speaker
                // With no local token, GetTtsOutputStatus is called for each voice, which may
                // switch it to the remote output. The result is still reported as an error.
                if (FirstTtsOutputToken == null)
                {//start of if
                    if (firstVoice != null)
                    {//start of if
                        GetTtsOutputStatus(ref firstVoice);
                    }//end of if
                    if (secondVoice != null)
                    {//start of if
                        GetTtsOutputStatus(ref secondVoice);
                    }//end of if
                    if (thirdVoice != null)
                    {//start of if
                        GetTtsOutputStatus(ref thirdVoice);
                    }//end of if
                    if (fourthVoice != null)
                    {//start of if
                        GetTtsOutputStatus(ref fourthVoice);
                    }//end of if
                    error = true;
                }//end of if
                else
                {//start of else valid device available for transfer
                    try
                    {//start of try
                        if (firstVoice != null)
                        {
                            // Unlike the remote path, format changes are not locked here, so SAPI
                            // may adapt the format to this device.
                            firstVoice.AudioOutput = FirstTtsOutputToken;
                        }
                        if (secondVoice != null)
                        {
                            secondVoice.AudioOutput = FirstTtsOutputToken;
                        }
                        if (thirdVoice != null)
                        {
                            thirdVoice.AudioOutput = FirstTtsOutputToken;
                        }
                        if (fourthVoice != null)
                        {
                            fourthVoice.AudioOutput = FirstTtsOutputToken;
                        }
                        Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒽᒽᒼᒉᒸᓞᓝᒉᓝᓘᒉ") + FirstTtsOutputToken.GetDescription(0) +
                            StringDecoder.DecodeText("ᒉᒑᒼᓎᓝᒉᒵᓘᓌᓊᓕᒒ"));
                    }//end of try
                    catch (Exception e)
                    {//start of catch
                        Logger.Log(StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
                        error = true;
                    }//end of catch
                }//end of else valid device available for transfer
            }//end of else use regular speaker
		
			// The routing step runs even when the output switch above failed. Its own failure is
			// only logged and does not change the returned value.
			if (useRemote)
			{//start of if
				if (!RunAudioRoute(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice, AudioRoute.Remote))//remote device
				{//start of if
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒽᒽᒼᒉᓏᓘᓛᓖᓊᓝᒉᓌᓑᓊᓗᓐᓎᒉᓘᓗᒉᓟᓘᓒᓌᓎᒉᓌᓑᓊᓗᓐᓎᒉᓏᓊᓒᓕᓎᓍ"));
				}//end of if
			}//end of if
			else
			{//start of else
				if (!RunAudioRoute(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice, AudioRoute.Local))//regular device
				{//start of if
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒽᒽᒼᒉᓏᓘᓛᓖᓊᓝᒉᓌᓑᓊᓗᓐᓎᒉᓘᓗᒉᓟᓘᓒᓌᓎᒉᓌᓑᓊᓗᓐᓎᒉᓏᓊᓒᓕᓎᓍ"));
				}//end of if
			}//end of else

		    return !error;
        }
	}//end of Method ApplyAudioOutputs

	internal void ApplyTtsOutput(ref SpeechLib.SpVoice voice)
	{//start of Method ApplyTtsOutput
		try
		{//start of try
			voice.AllowAudioOutputFormatChangesOnNextSet = false;
			voice.AudioOutput = TtsOutputToken;
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log(StringDecoder.DecodeText("ᒼᓎᓝᒻᓎᓖᓘᓝᓎᒽᒽᒼᒸᓞᓝᓙᓞᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
		}//end of catch
	}//end of Method ApplyTtsOutput

	/// <summary>
	/// Switches to remote and then to local, so the voices finish on the local output. Always
	/// returns true; failures appear only in the log.
	/// </summary>
	internal bool ConfigureSipAudio(ref BRALERIX.SIPPhoneForm sipForm, ref SpeechLib.SpVoice firstVoice, ref SpeechLib.SpVoice secondVoice,
		ref SpeechLib.SpVoice thirdVoice, ref SpeechLib.SpVoice fourthVoice)
	{//start of Method ConfigureSipAudio
		if (sipForm != null)
		{//start of if
			sipForm.ApplyAudioLevels(BRALERIX.TTSAudioClass.GetSelectedOutputDeviceId(), BRALERIX.SREAudioClass.AudioInputIndex);
		}//end of if
		if (!ApplyAudioOutputs(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice, true))
		{//start of if
			Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒽᒽᒼᒉᓍᓎᓟᓒᓌᓎᒉᓌᓑᓊᓗᓐᓎᒉᓘᓗᒉᓟᓘᓒᓌᓎᒉᓌᓑᓊᓗᓐᓎᒉᓏᓊᓒᓕᓎᓍ"));
		}//end of if
		if (!ApplyAudioOutputs(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice, false))
		{//start of if
			Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒽᒽᒼᒉᓍᓎᓟᓒᓌᓎᒉᓌᓑᓊᓗᓐᓎᒉᓘᓗᒉᓟᓘᓒᓌᓎᒉᓌᓑᓊᓗᓐᓎᒉᓏᓊᓒᓕᓎᓍ"));
		}//end of if
		if (sipForm != null)
		{//start of if
			// Blocks the calling thread for two seconds before the device indexes are sent to the
			// phone form. On the UI thread this freezes the window.
			System.Threading.Thread.Sleep(2000);
			// Uses the indexes set by PopulateTtsOutputs and PopulateSreInputs. Before those run,
			// both are -1.
			sipForm.ApplyAudioLevels(GetTtsDeviceIndex(), GetSreDeviceIndex());
		}//end of if
		return true;
	}//end of Method ConfigureSipAudio

	/// <summary>
	/// The four routing calls are separate statements, so every voice is attempted even after one
	/// fails. The result is true only if all four succeed.
	/// </summary>
	internal bool RunAudioRoute(ref SpeechLib.SpVoice firstVoice, ref SpeechLib.SpVoice secondVoice,
		ref SpeechLib.SpVoice thirdVoice, ref SpeechLib.SpVoice fourthVoice, AudioRoute route)
	{//start of Method RunAudioRoute
		SkipAndWaitForVoices(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice);
		bool firstDone = SetVoiceMode(ref firstVoice, route);
		bool secondDone = SetVoiceMode(ref secondVoice, route);
		bool thirdDone = SetVoiceMode(ref thirdVoice, route);
		bool fourthDone = SetVoiceMode(ref fourthVoice, route);
		// Resumes all voices whether or not the routing succeeded.
		ResumeVoices(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice);
		if (firstDone && secondDone && thirdDone && fourthDone)
		{//start of if all voices routed
			Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒯᓘᓛᓖᓊᓝᒉᒪᓕᓕᒉᒿᓘᓒᓌᓎᓜᒉᓝᓘᒉ") + route.ToString());
			return true;
		}//end of if all voices routed
		Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒯᓘᓛᓖᓊᓝᒉᒯᓊᓒᓕᓞᓛᓎᒣᒉᒪᓕᓕᒉᒿᓘᓒᓌᓎᓜᒉᓝᓘᒉ") + route.ToString());
		return false;
	}//end of Method RunAudioRoute

	/// <summary>
	/// The microphone counterpart of PopulateTtsOutputs: it hides the two remote inputs from the
	/// list and remembers one of them in SreInputToken.
	/// </summary>
	internal void PopulateSreInputs(SpeechLib.SpInprocRecognizerClass recognizer, ref System.Windows.Forms.ComboBox comboList)	// use a combo box to populate the list of valid microphones
	{//start of Method PopulateSreInputs
		try 
		{//start of try
            SpeechLib.SpObjectToken selectedAudioInputToken = null;
            SpeechLib.ISpeechObjectTokens AudioInputTokens = null;
			if (comboList != null)
			{//start of if comboList not null
				comboList.Items.Clear();
			}//end of if comboList not null

			AudioInputTokens = recognizer.GetAudioInputs();
			if (AudioInputTokens == null) // could not read the audio input tokens
			{//start of if AudioInputTokens null
				Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒷᒸᒉᒲᒷᒹᒾᒽᒼᒉᒯᒸᒾᒷᒭ"));
				return;
			}//end of if AudioInputTokens null
			
			int	 i;
			string	desc;

			try //to add the names to the combo box
			{//start of try
				for (	i = 0; i < AudioInputTokens.Count; i++) 
				{//start of for
					selectedAudioInputToken = AudioInputTokens.Item(i);
					string outId = selectedAudioInputToken.Id;

					desc = selectedAudioInputToken.GetDescription(0);
					if ((comboList != null)
                        && (desc.ToUpper() != StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒲᓗ").ToUpper())
                        && (desc.ToUpper() != StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒲᓗ").ToUpper()))
					{//start of if
						comboList.Items.Add(desc);
					}//end of if
	
					// No break, so the last input with this description is kept.
					if ( desc.ToUpper() == StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒲᓗ").ToUpper())
					{//start of if
						SreInputToken = selectedAudioInputToken;
					}
				}//end of for
			}//end of try
			catch (Exception e)
			{//start of catch
				Logger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜᒚᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			}//end of catch

            if (SreInputToken == null)
            {//start of if input token null
                Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒷᒸᒉᒼᒲᒹᒉᒲᒷᒹᒾᒽ"));
                return;
            }//end of if input token null

            int	lDefaultMicDeviceIndex =	DeviceIndexLookup.TryRunSecondary(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒲᓗ"));
			
			try
			{//start of try
				// A negative lookup result falls back to input 0, as on the output side.
				if (lDefaultMicDeviceIndex < 0)
				{//start of if -1
					SreDeviceIndex = 0;
				}//end of if -1
				else
				{//start of else ne -1
					SreDeviceIndex = lDefaultMicDeviceIndex;
				}//end of else ne -1
                Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒼᒲᒹᒉᒲᓗᒉᓝᓘᒉ") + SreInputToken.GetDescription(0) +
                    StringDecoder.DecodeText("ᒉᒑ") + 
                    lDefaultMicDeviceIndex + StringDecoder.DecodeText("ᒘ") + AudioInputTokens.Count + StringDecoder.DecodeText("ᒒ"));
			}//end of try
			catch (Exception e)
			{//start of catch
                Logger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜᒛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			}//end of catch
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log(StringDecoder.DecodeText("ᒵᓒᓜᓝᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜᒜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
		}//end of catch

	}//end of Method PopulateSreInputs

    internal int GetInputIndex() // function name GetInputIndex
	{//start of Method GetInputIndex
		return InputIndex;
	}//end of Method GetInputIndex

    internal string GetSreDeviceName() // function name GetSreDeviceName
	{//start of Method GetSreDeviceName
		return SreDeviceName;
	}//end of Method GetSreDeviceName

    internal int GetSreDeviceIndex() // function name GetSreDeviceIndex
	{//start of Method GetSreDeviceIndex
        return SreDeviceIndex;
	}//end of Method GetSreDeviceIndex

	internal string LoadSreDeviceName()// function name LoadSreDeviceName
	{//start of Method LoadSreDeviceName
        // Reads the stored value through AppResources, with 0 as the third argument. An empty
        // result triggers the system-default fallback below.
        string registryDefault = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"), StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), 0);
		if (registryDefault == "")
		{//start of if
            Microsoft.Win32.RegistryKey lCurrentuser_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
                (StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝ"));
			try
			{//start of try
				if (lCurrentuser_key != null)//load the stored microphone suitable for transfers (win 7)
				{//start of if
					string activeInput = Convert.ToString(lCurrentuser_key.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ")));
					// Removing the fixed prefix from the system default input id leaves only its
					// trailing part as the name.
					registryDefault = activeInput.Replace(StringDecoder.DecodeText("ᒱᒴᒮᓂᓈᒵᒸᒬᒪᒵᓈᒶᒪᒬᒱᒲᒷᒮᓅᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝᓅᒽᓘᓔᓎᓗᒮᓗᓞᓖᓜᓅᒶᒶᒪᓞᓍᓒᓘᒲᓗᓅ"),"");
				}//end of if			
			}//end of try
			finally
			{//start of finally
				lCurrentuser_key.Close();
			}//end of finally
		}//end of if the default was not found
		return registryDefault;
	}//end of Method LoadSreDeviceName

	/// <summary>
	/// Like FindTtsOutputToken, it returns the last non-remote input seen up to and including the
	/// input whose description matches SreDeviceName. FirstSreInputToken is never reset, so an
	/// earlier value survives when none qualifies.
	/// </summary>
	internal SpeechLib.SpObjectToken FindSreInputToken(ref SpeechLib.SpInprocRecognizerClass recognizer)// function name FindSreInputToken
	{//start of Method FindSreInputToken
        Microsoft.Win32.RegistryKey currentuser_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
            (StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"));
		if (currentuser_key == null)
		{//start of if
			return null;
		}//end of if

		SreDeviceName = "";
        if (currentuser_key.GetValue(StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")) != null)
		{//start of if
            SreDeviceName = currentuser_key.GetValue(StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ")).ToString().ToUpper();
		}//end of if

		if (SreDeviceName == "")//if not found in the registry, try to see if win 7 has something that is suitable for the transfer
		{//start of if

            Microsoft.Win32.RegistryKey defaultAudioInRegistryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
                (StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝ"));
            try
            {//start of try
                if (defaultAudioInRegistryKey != null)
                {//start of if
                    string activeInput = Convert.ToString(defaultAudioInRegistryKey.GetValue(StringDecoder.DecodeText("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗᒲᓍ")));
                    SreDeviceName = activeInput.Replace(StringDecoder.DecodeText("ᒱᒴᒮᓂᓈᒵᒸᒬᒪᒵᓈᒶᒪᒬᒱᒲᒷᒮᓅᒼᒸᒯᒽᓀᒪᒻᒮᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒪᓞᓍᓒᓘᒲᓗᓙᓞᓝᓅᒽᓘᓔᓎᓗᒮᓗᓞᓖᓜᓅᒶᒶᒪᓞᓍᓒᓘᒲᓗᓅ"), "").ToUpper(); ;
                }			
            }//end of try
            finally
            {//start of finally
                defaultAudioInRegistryKey.Close();
            }//end of finally
		}//end of if
        currentuser_key.Close();

		int		i	=	0;
		bool	bFoundDefault = false;
        SpeechLib.SpObjectToken selectedAudioInputToken = null;
        SpeechLib.ISpeechObjectTokens AudioInputTokens = null;
		AudioInputTokens = recognizer.GetAudioInputs();

		// Stops after the first match. With an empty SreDeviceName the whole list is scanned and
		// the last non-remote input wins.
		while(bFoundDefault == false && i < AudioInputTokens.Count) 
		{//start of while
			try
			{//start of try
				selectedAudioInputToken = AudioInputTokens.Item(i);

				if (StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒲᓗ").ToUpper() != selectedAudioInputToken.GetDescription(0).ToUpper() 
                    && StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒲᓗ").ToUpper() != selectedAudioInputToken.GetDescription(0).ToUpper()) 
				{//start of if
					FirstSreInputToken = selectedAudioInputToken;
				}//end of if

				if (	SreDeviceName.ToUpper() == selectedAudioInputToken.GetDescription(0).ToUpper()) 
				{//start of if
					bFoundDefault = true;
				}//end of if	
			}//end of try
			catch (Exception e)
			{//start of catch
				Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒵᓘᓌᓊᓕᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
				string txt = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓐᓎᓝᓝᓒᓗᓐᒉᓝᓑᓎᒉᓕᓘᓌᓊᓕᒉᒼᒻᒮᒉᓊᓞᓍᓒᓘᒉᓍᓎᓟᓒᓌᓎᒣᒉ") + e.ToString();
				MessageBox.Show(txt, StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"));
			}//end of catch
			i++;
			continue;
		}//end of while
		currentuser_key.Close();
		return FirstSreInputToken;
	}//end of Method FindSreInputToken
	
	/// <summary>
	/// Returns false for a null recognizer or on any exception. It is true only after the
	/// recognizer has been reactivated.
	/// </summary>
	internal bool ApplySreInput(ref SpeechLib.SpInprocRecognizerClass recognizer, bool useRemote)//function name ApplySreInput 
	{//start of Method ApplySreInput
		string DeviceDesc = "";
		try
		{//start of try
			if (recognizer != null)
			{//start of if
				// The recognizer is stopped, and its pending audio dropped, before its input is
				// replaced. It is reactivated only after the new input is set.
				recognizer.State = SpeechLib.SpeechRecognizerState.SRSInactiveWithPurge;
				if (useRemote)
				{//start of if use remote audio IN
					// When the remote input is missing, the input is left unchanged. The
					// recognizer is still reactivated and the call reports success.
					if (SreInputToken != null)
					{//start of if
                        recognizer.AudioInput = SreInputToken;
						DeviceDesc = SreInputToken.GetDescription(0);
					}//end of if
				}//end of if use remote audio IN
				else
				{//start of else regular audio IN
					if (FirstSreInputToken != null)
					{//start of if
		                recognizer.AudioInput = FirstSreInputToken;
						DeviceDesc = FirstSreInputToken.GetDescription(0);
					}//end of if
					else
					{//start of else
                        // Looked up on demand when no local input is cached yet. This also
                        // refreshes SreDeviceName from the registry.
                        recognizer.AudioInput = FindSreInputToken(ref recognizer);
						DeviceDesc = recognizer.AudioInput.GetDescription(0);
					}//end of else
				}//end of else regular audio IN
				recognizer.State = SpeechLib.SpeechRecognizerState.SRSActive;
				Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒼᒻᒮᒉᒲᓗᒉᓝᓘᒉ") + DeviceDesc + StringDecoder.DecodeText("ᒉᒑᒬᓑᓊᓗᓐᓎᒒ"));
				return true;
			}//end of if
			else
			{//start of else
				Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒭᓎᓟᓒᓌᓎᒉᒷᒸᒉᒻᒮᒬᒸᒰᒷᒲᓃᒮᒻ"));
				return false;
			}//end of else
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log(StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			return false;
		}//end of catch
	}//end of Method ApplySreInput

    /// <summary>
    /// True only when the stored microphone value is non-empty. The system default is not
    /// consulted.
    /// </summary>
    internal bool HasSavedSreDevice() // function name HasSavedSreDevice
	{//start of Method HasSavedSreDevice
        string registryDefault = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"), StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), 0);
		return (registryDefault != "");
	}//end of Method HasSavedSreDevice

	internal bool HasSreInputToken()// function name HasSreInputToken
	{//start of Method HasSreInputToken
		return (!(SreInputToken == null));
	}//end of Method HasSreInputToken
	
	/// <summary>
	/// Rejects null, blank, and any name containing one of three upper-case markers. Because the
	/// name is upper-cased first, the check ignores case.
	/// </summary>
	internal bool IsUsableVoiceName(string name)//function name IsUsableVoiceName
	{//start of Method IsUsableVoiceName
		if (name == null)
		{//start of if
			return false;
		}//end of if

		if (name.Trim() == "")
		{//start of if
			return false;
		}//end of if

        if (name.ToUpper().IndexOf(StringDecoder.DecodeText("ᒻᒮᒶᒸᒽᒮᒉᒹᒪᒵ")) > -1)
		{//start of if
			return false;
		}//end of if

        if (name.ToUpper().IndexOf(StringDecoder.DecodeText("ᒻᒮᒶᒸᒽᒮᒹᒪᒵ")) > -1)
		{//start of if
			return false;
		}//end of if

        if (name.ToUpper().IndexOf(StringDecoder.DecodeText("ᒶᒸᒭᒮᒶ")) > -1)
		{//start of if
			return false;
		}

		return true;
	}//end of Method IsUsableVoiceName
	
	/// <summary>
	/// Starts recording to a timestamped path under the export folder. On success it returns the
	/// recorder's text; otherwise it returns a message for the user.
	/// </summary>
	internal string SynthesizeToFile(bool manualSelection, System.Windows.Forms.ComboBox outputCombo, System.Windows.Forms.ComboBox inputCombo)//function name SynthesizeToFile
	{//start of Method SynthesizeToFile
		string returnvalue	=	"";
		string microphoneTxt = "";
		// The returned index is not used here.
		_ = BRALERIX.SREAudioClass.AudioInputIndex;

		if (!manualSelection)
		{//start of if auto detect microphone
			// In automatic mode the remote input found by PopulateSreInputs is required; without
			// it recording does not start.
			if (SreInputToken == null)
			{//start of if
				return StringDecoder.DecodeText("ᒽᓑᓎᒉᓛᓎᓌᓘᓛᓍᓒᓗᓐᒉᓠᓊᓜᒉᓗᓘᓝᒉᓜᓝᓊᓛᓝᓎᓍᒤᒉᓊᒉᓛᓎᓖᓘᓝᓎᒉᓊᓞᓍᓒᓘᒉᓍᓎᓟᓒᓌᓎᒉᓠᓊᓜᒉᓗᓘᓝᒉᓏᓘᓞᓗᓍᒗᒉᒹᓕᓎᓊᓜᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᒪᓍᓘᓗᓍᓘᒉᓏᓘᓛᒉᓑᓎᓕᓙᒉᓒᓗᒉᓛᓎᓜᓘᓕᓟᓒᓗᓐᒉᓝᓑᓒᓜᒗ");
			}//end of if
			microphoneTxt  = ((SpeechLib.ISpeechObjectToken)SreInputToken).GetDescription(0);
		}//end of if auto detect microphone
		else//user manual selection
		{//start of else
			// Manual mode takes the combo's current selection as the microphone, so an item must
			// be selected.
			microphoneTxt = inputCombo.SelectedItem.ToString();
		}//end of else user manual selection

        // The path has no extension; FinishSynthesis adds one. It is set before the folder check,
        // so a failed check leaves it set.
        LastOutputPath = BRALERIX.FormMainBRALERIX.ExportFolder + StringDecoder.DecodeText("ᓅ") + System.DateTime.Now.ToString(StringDecoder.DecodeText("ᓢᓢᓢᓢᒖᒶᒶᒖᓍᓍᓈᒱᒱᒖᓖᓖᒖᓜᓜ"));

		if (!AppResources.EnsureFolder(BRALERIX.FormMainBRALERIX.ExportFolder))
		{//start of if
			return StringDecoder.DecodeText("ᒷᓘᒉᒽᓎᓖᓙᒉᓍᓒᓛᓎᓌᓝᓘᓛᓢᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒗ");
		}//end of if
		
		try 
		{//start of try	
			returnvalue = Synthesizer.StartRecording(manualSelection, microphoneTxt, LastOutputPath);
		}//end of try
		catch(Exception e)
		{//start of catch
            Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᓀᓊᓟᓎᒻᓎᓌᓘᓛᓍᓒᓗᓐᒼᒬᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			// Cleared so that a failed start leaves no active path.
			LastOutputPath	=	"";
			returnvalue	=	StringDecoder.DecodeText("ᒽᓑᓎᒉᓛᓎᓌᓘᓛᓍᓒᓗᓐᒉᓠᓊᓜᒉᓗᓘᓝᒉᓜᓝᓊᓛᓝᓎᓍᒤᒉᓝᓑᓎᒉᓎᓛᓛᓘᓛᒉᒦᒉ") + e.ToString() + 
                StringDecoder.DecodeText("ᒉᒹᓕᓎᓊᓜᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᒪᓍᓘᓗᓍᓘᒉᓏᓘᓛᒉᓑᓎᓕᓙᒉᓒᓗᒉᓛᓎᓜᓘᓕᓟᓒᓗᓐᒉᓝᓑᓒᓜᒗ");
		}//end of catch
		return returnvalue;
	}//end of Method SynthesizeToFile

	/// <summary>
	/// Calls StopRecording. An empty string means success; a non-empty string is a message for the
	/// user.
	/// </summary>
	internal string StartSynthesis() // recorder pause
	{//start of Method StartSynthesis
		try
		{//start of try
			Synthesizer.StopRecording();
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log(StringDecoder.DecodeText("ᒹᓊᓞᓜᓎᓀᓊᓟᓎᒻᓎᓌᓘᓛᓍᓒᓗᓐᒼᒬᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			return StringDecoder.DecodeText("ᒽᓑᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉᓠᓑᓒᓕᓎᒉᓙᓊᓞᓜᓒᓗᓐᒉᓝᓑᓎᒉᓟᓘᓒᓌᓎᒉᓛᓎᓌᓘᓛᓍᓎᓛᒗᒉᒹᓕᓎᓊᓜᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᒪᓍᓘᓗᓍᓘᒉᓏᓘᓛᒉᓑᓎᓕᓙᒉᓒᓗᒉᓛᓎᓜᓘᓕᓟᓒᓗᓐᒉᓝᓑᓒᓜᒗ");
		}//end of catch
		return "";
	}//end of Method StartSynthesis

	internal string GetSynthesisOutput(bool manualSelection)// function name GetSynthesisOutput
	{//start of Method GetSynthesisOutput
		string returnvalue	=	"";
		try 
		{//start of try
            returnvalue = Synthesizer.ResumeRecording(manualSelection);
		}//end of try
		catch (Exception e)
		{//start of catch
            Logger.Log(StringDecoder.DecodeText("ᒻᓎᓜᓝᓊᓛᓝᓀᓊᓟᓎᒻᓎᓌᓘᓛᓍᓒᓗᓐᒼᒬᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			returnvalue=	StringDecoder.DecodeText("ᒲᒉᓎᓗᓌᓘᓞᓗᓝᓎᓛᓎᓍᒉᓊᓗᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉᓒᓗᒉᓛᓎᓜᓝᓊᓛᓝᓒᓗᓐᒉᓝᓑᓎᒉᓟᓘᓒᓌᓎᒉᓛᓎᓌᓘᓛᓍᓎᓛᒗ");
		}//end of catch
        return returnvalue;
	}//end of Method GetSynthesisOutput

	/// <summary>
	/// On success the finished file name is the path plus an extension, and the path is cleared. If
	/// StopAndClose throws, both fields keep their previous values.
	/// </summary>
	internal string FinishSynthesis() // recorder stop
	{//start of Method FinishSynthesis
		try 
		{//start of try
			Synthesizer.StopAndClose();
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓙᓀᓊᓟᓎᒻᓎᓌᓘᓛᓍᓒᓗᓐᒼᒬᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			return StringDecoder.DecodeText("ᒽᓑᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉᓠᓑᓒᓕᓎᒉᓜᓝᓘᓙᓙᓒᓗᓐᒉᓝᓑᓎᒉᓟᓘᓒᓌᓎᒉᓛᓎᓌᓘᓛᓍᓎᓛᒗᒉᒹᓕᓎᓊᓜᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᒪᓍᓘᓗᓍᓘᒉᓏᓘᓛᒉᓑᓎᓕᓙᒉᓒᓗᒉᓛᓎᓜᓘᓕᓟᓒᓗᓐᒉᓝᓑᓒᓜᒗ");
		}//end of catch
		LastOutputFile = LastOutputPath + StringDecoder.DecodeText("ᒗᓖᓙᒜ");
		LastOutputPath	=	"";
		return "";
	}//end of Method FinishSynthesis	

	internal string GetLastOutputFile() //function name GetLastOutputFile
	{//start of Method GetLastOutputFile
		return LastOutputFile;
	}//end of Method GetLastOutputFile

    /// <summary>
    /// The base version returns a decoded constant; derived classes can override it.
    /// </summary>
    internal virtual string WavePlayerActiveOutputDeviceStr(bool usingSip, System.Windows.Forms.ComboBox audioOutputComboBox)
    {
        return StringDecoder.DecodeText("");
    }

	/// <summary>
	/// Puts one voice on the phone line's output (Remote) or on the local speaker (Local). False when
	/// the voice or that output is missing, or the output can't be set.
	/// </summary>
	internal bool SetVoiceMode(ref SpeechLib.SpVoice voice, AudioRoute route)
	{//start of Method SetVoiceMode
		SpeechLib.SpObjectToken output = GetOutputToken(route == AudioRoute.Remote);
		if (voice == null || output == null)
		{//start of if
			return false;
		}//end of if
		try
		{//start of try
			// On the phone line the voice keeps its format, as in ApplyTtsOutput.
			voice.AllowAudioOutputFormatChangesOnNextSet = (route == AudioRoute.Local);
			voice.AudioOutput = output;
			return true;
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log("SetVoiceMode " + route.ToString() + " Exception: " + e.ToString());
			return false;
		}//end of catch
	}//end of Method SetVoiceMode

	/// <summary>
	/// True when the recognizer listens on the phone line's input (Remote) or on the local
	/// microphone (Local), as ApplySreInput set them.
	/// </summary>
	internal bool CheckSreInput(ref SpeechLib.SpInprocRecognizerClass recognizer, AudioRoute route)
	{//start of Method CheckSreInput
		SpeechLib.SpObjectToken input = (route == AudioRoute.Remote) ? SreInputToken : FirstSreInputToken;
		return recognizer != null && input != null && recognizer.AudioInput != null && recognizer.AudioInput.Id == input.Id;
	}//end of Method CheckSreInput

	/// <summary>
	/// load: selects in the list the stored speaker, or the one FindTtsOutputToken falls back to.
	/// save: makes the speaker selected in the list the local output, stores its name and moves the
	/// voices onto it. Null voices are skipped.
	/// </summary>
	internal bool FillSpeechChannels(ref SpeechLib.SpVoice firstVoice, ref SpeechLib.SpVoice secondVoice, ref SpeechLib.SpVoice thirdVoice,
		ref SpeechLib.SpVoice fourthVoice, ref System.Windows.Forms.ComboBox comboList, bool save, bool load)
	{//start of Method FillSpeechChannels
		try
		{//start of try
			if (load && FindTtsOutputToken(ref firstVoice) != null && comboList != null)
			{//start of if load
				comboList.SelectedIndex = comboList.FindStringExact(FirstTtsOutputToken.GetDescription(0));
			}//end of if load
			if (save && comboList != null && comboList.SelectedItem != null)
			{//start of if save
				SpeechLib.ISpeechObjectTokens audioOutputTokens = firstVoice.GetAudioOutputs();
				for (int i = 0; i < audioOutputTokens.Count; i++)
				{//start of for
					if (audioOutputTokens.Item(i).GetDescription(0) == comboList.SelectedItem.ToString())
					{
						FirstTtsOutputToken = audioOutputTokens.Item(i);
					}
				}//end of for
				TtsDeviceName = comboList.SelectedItem.ToString().ToUpper();
				AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"), StringDecoder.DecodeText("ᒽᒽᒼᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), comboList.SelectedItem.ToString());
				return ApplyAudioOutputs(ref firstVoice, ref secondVoice, ref thirdVoice, ref fourthVoice, false);
			}//end of if save
			return true;
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log("FillSpeechChannels Exception: " + e.ToString());
			return false;
		}//end of catch
	}//end of Method FillSpeechChannels

	/// <summary>
	/// The microphone counterpart of FillSpeechChannels: load selects the stored input in the list,
	/// save makes the selected input the local one, stores its name and puts the recognizer on it.
	/// </summary>
	internal bool FillSpeechRecognitionRecognizer(ref SpeechLib.SpInprocRecognizerClass recognizer, ref System.Windows.Forms.ComboBox comboList, bool save, bool load)
	{//start of Method FillSpeechRecognitionRecognizer
		try
		{//start of try
			if (load && FindSreInputToken(ref recognizer) != null && comboList != null)
			{//start of if load
				comboList.SelectedIndex = comboList.FindStringExact(FirstSreInputToken.GetDescription(0));
			}//end of if load
			if (save && comboList != null && comboList.SelectedItem != null)
			{//start of if save
				SpeechLib.ISpeechObjectTokens audioInputTokens = recognizer.GetAudioInputs();
				for (int i = 0; i < audioInputTokens.Count; i++)
				{//start of for
					if (audioInputTokens.Item(i).GetDescription(0) == comboList.SelectedItem.ToString())
					{
						FirstSreInputToken = audioInputTokens.Item(i);
					}
				}//end of for
				SreDeviceName = comboList.SelectedItem.ToString().ToUpper();
				AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒪᓞᓍᓒᓘ"), StringDecoder.DecodeText("ᒼᒻᒮᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎ"), comboList.SelectedItem.ToString());
				return ApplySreInput(ref recognizer, false);
			}//end of if save
			return true;
		}//end of try
		catch (Exception e)
		{//start of catch
			Logger.Log("FillSpeechRecognitionRecognizer Exception: " + e.ToString());
			return false;
		}//end of catch
	}//end of Method FillSpeechRecognitionRecognizer

}//end of Class SpeechDeviceManager

/// <summary>
/// Where a voice speaks and a recognizer listens: the local speaker and microphone, or the phone
/// line.
/// </summary>
internal enum AudioRoute
{
	Local = 1,
	Remote = 2
}
