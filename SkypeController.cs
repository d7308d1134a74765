/*
 * Wraps one shared client object for the app, attaching to the running client, turning its
 * attachment and connection states into status messages, placing, holding, joining and hanging up
 * calls, and switching the client's audio devices around speech sessions. TryConnect must run
 * first: it builds the call lists and the static client and timer, and hooks the client's events.
 * Those callbacks keep two SortedLists of calls keyed by call id and re-raise what they hear as
 * this controller's own events. Status text is passed through lastStatusMessage, which is set,
 * then raised and cleared by OnSkypeGeneralStatusChanged. The audio setters save the client's
 * device on a call with true and restore it on a call with false, so the two must be called in
 * that order.
 */
using System;

using System.IO;


using System.Collections;

using System.Drawing;

using System.Windows.Forms;

using Microsoft.Win32;

using SKYPE4COMLib;

using System.Runtime.InteropServices;

using SpeechLib;

using BRALERIX;

 

 [ComVisibleAttribute(false)]

	internal partial class SkypeController

	{

  /// <summary>
  /// Carries the status text together with the online and attached flags, both read live from the
  /// client when the event is raised.
  /// </summary>
  internal delegate void GeneralStatusHandler(object sender, string thisEventStr, bool weAreOnline, bool weAreAttached);

  /// <summary>
  /// The digit arrives as a number: 0 to 9 for digit keys, 10 for "*" or "E", 11 for "#" or "D".
  /// </summary>
  internal delegate void DtmfReceivedHandler(object sender, int thisDigit);

  internal delegate void ContactsChangedHandler(object sender);

  /// <summary>
  /// thisStatus is lastSkypeStatus, either a TCallStatus value cast to int or the fixed 5 that
  /// PlaceCall reports after a join.
  /// </summary>
  internal delegate void CallStatusHandler(object sender, int thisStatus);

  internal int lastSkypeStatus = 0;

  /// <summary>
  /// Static, so every instance shares it; TryConnect creates it once and hooks its Tick once. Being
  /// a Windows Forms timer, its ticks run on the UI thread.
  /// </summary>
  internal static Timer reconnectTimer = null;

  internal Color statusColor = Color.FromArgb(0x00, 0x75, 0x00);

  /// <summary>
  /// Gates OnReconnectTimerTick. It is true only while a reattach started by
  /// OnConnectionStatusChanged is waiting for its 10-second check.
  /// </summary>
  internal bool autoReconnect = true;

  /// <summary>
  /// Handoff buffer for status text: a method sets it, then OnSkypeGeneralStatusChanged logs and
  /// raises it and empties it. An empty value raises nothing.
  /// </summary>
  internal string lastStatusMessage = "";

  /// <summary>
  /// The call most recently placed by PlaceCall; HangUpCall finishes this one only.
  /// </summary>
  internal Call currentCall = null;

  /// <summary>
  /// Static and shared by all instances. Some members check it for null and return false; others
  /// use it directly.
  /// </summary>
  internal static SkypeClass skype = null;

  /// <summary>
  /// Set by StartSkype; ShutdownSkype only shuts the client down when this is true.
  /// </summary>
  internal bool skypeStartedByApp = false;

  internal bool callPending = false;

  internal bool isMuted = false;

  /// <summary>
  /// Tracks what ToggleContactsTab last did; it is not read back from the client.
  /// </summary>
  internal bool contactsTabOpen = false;

  /// <summary>
  /// The input device the client used before SetAudioInput(true) switched it; SetAudioInput(false)
  /// restores it. While empty there is nothing to restore and the restore is skipped.
  /// </summary>
  internal string audioInDevice = "";

  /// <summary>
  /// Output counterpart of audioInDevice, saved and restored by SetAudioOutput.
  /// </summary>
  internal string audioOutDevice = "";

  /// <summary>
  /// Supplied by TryConnect; RunCallSequence runs its training wizard.
  /// </summary>
  internal RegistrySpeechSettings ttsSession;

  /// <summary>
  /// Supplied by TryConnect and passed by reference to SREAudioClass whenever listening is
  /// switched.
  /// </summary>
  internal SpInprocRecognizerClass speechRecognizer = null;

  /// <summary>
  /// Calls the client has reported in progress, keyed by call id. PlaceCall holds the one at index
  /// 0 to build a conference.
  /// </summary>
  internal SortedList readySkypeCalls;

  /// <summary>
  /// Calls placed by this controller, keyed by call id. A call leaves both lists when
  /// OnSkypeCallStatus sees it end.
  /// </summary>
  internal SortedList activeCalls;

  

  

  #region " Class constructors "



  /// <summary>
  /// Does nothing; TryConnect does the setup, and members that touch the call lists or the timer
  /// need it to have run.
  /// </summary>
  internal SkypeController()

  {

  }



  /// <summary>
  /// Starts the controller: the client object, the call lists and the reconnect timer are made, the
  /// client's events hooked and the speech objects kept, then it attaches to the client. False when the
  /// client can't be attached.
  /// </summary>
  internal bool TryConnect(ref RegistrySpeechSettings speechSettings, ref SpInprocRecognizerClass recognizer)

  {

   ttsSession = speechSettings;

   speechRecognizer = recognizer;

   // New lists on every call, so calls tracked before a reconnect are forgotten.
   readySkypeCalls = new SortedList();

   activeCalls = new SortedList();

   // The timer and its handler are made once, even if TryConnect is called again.
   if(reconnectTimer == null)

   {

    reconnectTimer = new Timer();

    reconnectTimer.Tick += new EventHandler(OnReconnectTimerTick);

   }

   if(skype == null)

   {

    skype = new SkypeClass();

   }

   // The client's events are subscribed through this event interface.
   _ISkypeEvents_Event skypeEvents = skype;

   skypeEvents.ConnectionStatus += new _ISkypeEvents_ConnectionStatusEventHandler(OnConnectionStatusChanged);

   skypeEvents.Error += new _ISkypeEvents_ErrorEventHandler(OnSkypeCommandError);

   skypeEvents.GroupUsers += new _ISkypeEvents_GroupUsersEventHandler(OnSkypeGroupUpdated);

   skypeEvents.CallDtmfReceived += new _ISkypeEvents_CallDtmfReceivedEventHandler(OnSkypeDtmfInput);

   skypeEvents.CallStatus += new _ISkypeEvents_CallStatusEventHandler(OnSkypeCallStatus);

   try

   {

    // The second argument false makes Attach return without waiting, so the status read below may
    // still be pending or unknown.
    skype.Attach(5, false);

   }

   catch(Exception err)

   {

    Logger.Log("TryConnect() - Attach() raised an exception: " + err.ToString());

    return false;

   }

   // True when the client reports attached or available to attach; the other states give false and
   // a status message.
   return UpdateAttachmentStatus();

  }



  #endregion



  /// <summary>
  /// Starts the client only if it isn't running, and marks that this app started it so
  /// ShutdownSkype will stop it later.
  /// </summary>
  internal void StartSkype()

  {

   if(!skype.Client.IsRunning)

   {

    Logger.Log("Attempting to start Skype");

    skype.Client.Start(true, false);

    skypeStartedByApp = true;

   }

  }



  /// <summary>
  /// When the app started the client, shuts it down and ignores errors. When another process
  /// started it, the client keeps running and only the shared reference is dropped, so members that
  /// check skype for null then treat the client as absent.
  /// </summary>
  internal void ShutdownSkype()

  {

   if(skype.Client.IsRunning)

   {

    if(skypeStartedByApp)

    {

     Logger.Log("Disconnecting from Skype");

     try

     {

      skype.Client.Shutdown();

      skypeStartedByApp = false;

     }

     catch

     {

     }

    }

    else

    {

     skype = null;

    }

   }

  }





  /// <summary>
  /// With true, saves the client's current input and switches to the local device; with false, puts
  /// the saved device back. The command is sent without blocking, then Settings.AudioIn is polled
  /// every 10 ms, up to 500 times (about 5 seconds), until it matches exactly. For example, a match
  /// on the 37th poll returns true after about 370 ms; no match returns false after j reaches 500.
  /// </summary>
  internal bool SetAudioInput(bool ignorePhoneAudio)

  {

   if(ignorePhoneAudio)

   {

    audioInDevice = skype.Settings.AudioIn;

   }



   int j = 0;

   string audioDevice = "";



   if(ignorePhoneAudio)

   {

    audioDevice = PhoneAudioClass.LocalInDeviceString();

   }

   else

   {

    if(audioInDevice.Length > 0)

    {

     audioDevice = audioInDevice;

    }

   }



   // No device to set, for example a restore before anything was saved, counts as success.
   if(audioDevice.Length < 1)

   {

    return true;

   }



   try

   {

    Command c = new Command();

    c.Command = "SET AUDIOIN " + audioDevice;

    c.Blocking = false;

    c.Id = 11;



    skype.SendCommand(c);

    // With the cache off, each read of Settings.AudioIn in the loop asks the client again instead
    // of returning a stored value.
    skype.Cache = false;



    while((j < 500) && (skype.Settings.AudioIn.CompareTo(audioDevice) != 0))

    {

        System.Threading.Thread.Sleep(10);



      j++;

    }



    if(j < 500)

    {

     Logger.Log("Restored SkypeIn audio device to [" + audioDevice);

    }

    else

    {

     Logger.Log("Failed to restore SkypeIn audio device to [" + audioDevice + "] Gave up after " + j.ToString());

    }

   }

   catch(Exception err)

   {

    Logger.Log("Exception occurred while restoring SkypeIn audio device: " + err.ToString());

    return false;

   }

   // An exception returns false from the catch; otherwise the result is whether the poll matched
   // before 500 tries.
   return j < 500;

  }








  /// <summary>
  /// Same save, switch, poll and restore steps as SetAudioInput, applied to the output device
  /// through SET AUDIOOUT and Settings.AudioOut.
  /// </summary>
  internal bool SetAudioOutput(bool ignorePhoneAudio)

  {

   if(ignorePhoneAudio)

   {

    audioOutDevice = skype.Settings.AudioOut;

   }



   int j = 0;

   string audioDevice = "";



   if(ignorePhoneAudio)

   {

    audioDevice = PhoneAudioClass.LocalOutDeviceString();

   }

   else

   {

    if(audioOutDevice.Length > 0)

    {

     audioDevice = audioOutDevice;

    }

   }



   if(audioDevice.Length < 1)

   {

    return true;

   }

  

   try

   {

    Command c = new Command();

    c.Command = "SET AUDIOOUT " + audioDevice;

    c.Blocking = false;



    skype.SendCommand(c);

    skype.Cache = false;



    while((j < 500) && (skype.Settings.AudioOut.CompareTo(audioDevice) != 0))

    {

        System.Threading.Thread.Sleep(10);



      j++;

    }



    if(j < 500)

    {

     Logger.Log("Restored SkypeOut audio device to [" + audioDevice);

    }

    else

    {

     Logger.Log("Failed to restore SkypeOut audio to [" + audioDevice + "] Gave up after " + j.ToString());

    }

   }

   catch(Exception err)

   {

    Logger.Log("Exception occurred while restoring SkypeOut audio device: " + err.ToString());

    return false;

   }

   return j < 500;

  }




/// <summary>
/// Moves audio into phone mode: applies the form's levels, sets the recognizer and voices to mode 3
/// (ResetAudio uses 1), then saves and switches the client's devices. phoneAudioOnly limits the
/// change to the speech voice alone. Failures are only logged; the result is always true.
/// </summary>
internal bool setupAudio(ref SIPPhoneForm f, ref SpVoice ttsVoice, ref SpVoice waveIn, ref SpVoice waveOut, ref SpVoice tapeOut, bool phoneAudioOnly)

  {

   if(f != null)

   {

    f.ApplyAudioLevels(TTSAudioClass.GetSelectedOutputDeviceId(), SREAudioClass.AudioInputIndex);

   }



   if(!SREAudioClass.SetRecognitionListening(ref speechRecognizer, 3))

   {

    Logger.Log("setupAudio() - phone.SetRecognitionListeningEx() returned err");

   }



   if(phoneAudioOnly)

   {

    if(!TTSAudioClass.SetTTSSpVoice(ref ttsVoice, 3))

    {

     Logger.Log("setupAudio() - SetTTSSpVoice.SetSpVoiceEx() returned err");

    }

   }

   else

   {

    if(!TTSAudioClass.SetTTSSpVoice(ref ttsVoice, ref waveIn, ref waveOut, ref tapeOut, 3))

    {

     Logger.Log("setupAudio() - SetTTSSpVoice.SetSpVoiceEx() returned err");

    }

   }

   // Must come after any earlier restore, because a call with true overwrites the saved device
   // with the client's current one.
   SetAudioInput(true);

   SetAudioOutput(true);



   return true;

  }





  /// <summary>
  /// Undoes setupAudio in reverse order: the client's saved devices come back first, then the
  /// voices and recognizer go to mode 1. Levels are applied before and after. Always returns true.
  /// </summary>
  internal bool ResetAudio(ref SIPPhoneForm f, ref SpVoice ttsVoice, ref SpVoice waveIn, ref SpVoice waveOut, ref SpVoice tapeOut, bool phoneAudioOnly)

  {

   if(f != null)

   {

    f.ApplyAudioLevels(TTSAudioClass.GetSelectedOutputDeviceId(), SREAudioClass.AudioInputIndex);

   }



   SetAudioInput(false);

   SetAudioOutput(false);



   if(phoneAudioOnly)

   {

    if(!TTSAudioClass.SetTTSSpVoice(ref ttsVoice, 1))

    {

     Logger.Log("restoreOriginalAudio() - SetTTSSpVoiceEx() returned err");

    }

   }

   else

   {

    if(!TTSAudioClass.SetTTSSpVoice(ref ttsVoice, ref waveIn, ref waveOut, ref tapeOut, 1))

    {

     Logger.Log("restoreOriginalAudio() - SetTTSSpVoice() returned err");

    }

   }



   if(!SREAudioClass.SetRecognitionListening(ref speechRecognizer, 1))

   {

    Logger.Log("restoreOriginalAudio() - SetRecognitionListeningEx() returned err");

   }



   if(f != null)

   {

    f.ApplyAudioLevels(TTSAudioClass.GetSelectedOutputDeviceId(), SREAudioClass.AudioInputIndex);

   }



   return true;

  }





  /// <summary>
  /// Restores the client's original devices, asking Retry or Cancel on each failure. It then
  /// optionally moves the voice and recognizer to mode 3 and waits until the client has no active
  /// calls. Then it switches the devices to local ones and runs the training wizard in RemoteCall
  /// mode. Returns an empty string or a message, which is also logged.
  /// </summary>
  internal string RunCallSequence(ref SpVoice ttsVoice, string searchStr, bool alwaysInteract, bool interactDone, int soundToPlayAfterWindowHasClosed)

  {

   String returnStr = "";

   bool earlyReturn = false;



   bool repeatFlag = true;

   // The loop repeats only while the user picks Retry. Input must succeed before output is tried,
   // so retrying a failed output sends the input command again.
   while(repeatFlag)

   {

    if(SetAudioInput(false))

    {

     if(SetAudioOutput(false))

     {

      repeatFlag = false;

     }

     else

     {

      repeatFlag = MessageBox.Show("Failed to restore original audio out to your Skype external sound device\r\nSelect Cancel to continue without audio, OK to try again.", "Skype Software", MessageBoxButtons.RetryCancel) == DialogResult.Retry;

      if(!repeatFlag)

      {

       Logger.Log("Failed to restore original audio out to your Skype external sound device");

       earlyReturn = true;

      }

     }

    }

    else

    {

     repeatFlag = MessageBox.Show("Failed to restore original audio in to your Skype external sound device\r\nSelect Cancel to continue without audio, OK to try again.", "Skype Software", MessageBoxButtons.RetryCancel) == DialogResult.Retry;

     if(!repeatFlag)

     {

      returnStr = "Failed to restore original audio in to your Skype external sound device";

      earlyReturn = true;

     }

    }

   }



   // Cancelling either restore ends here with this fixed message, skipping the wizard.
   if(earlyReturn)

   {

    return StringDecoder.DecodeText("ᒽᓛᓊᓒᓗᓒᓗᓐᒉᓠᓊᓜᒉᓊᓋᓘᓛᓝᓎᓍᒉᓋᓎᓌᓊᓞᓜᓎᒉᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᒼᓔᓢᓙᓎᒉᓊᓞᓍᓒᓘᒉᓍᓎᓟᓒᓌᓎᒉᓙᓛᓘᓋᓕᓎᓖᒉᓒᓗᒉᓜᓠᓒᓝᓌᓑᓒᓗᓐᒉᓝᓘᒉᓕᓘᓌᓊᓕ");

   }



   if(alwaysInteract)

   {

    if(!TTSAudioClass.SetTTSSpVoice(ref ttsVoice, 3))

    {

     Logger.Log("syncToSkype() - SetTTSSpVoiceEx() returned err");

    }



    if(!SREAudioClass.SetRecognitionListening(ref this.speechRecognizer, 3))

    {

     Logger.Log("syncToSkype() - RestoreOriginalAudio() returned err");

    }

   }



   // Continues only if the user confirmed the prompt while no calls were active; cancelling gives
   // the message below.
   if(WaitForSkypeRunning())

   {

    repeatFlag = true;

    while(repeatFlag)

    {

     if(SetAudioInput(true))

     {

      if(SetAudioOutput(true))

      {

       // The wizard's result becomes the return value, then WaitBeforeRetry holds until the
       // client's calls end, or for up to 10 prompts.
       returnStr = ttsSession.RunTrainingWizard(SpeechRecognitionSettings.SearchMode.RemoteCall, searchStr, interactDone, soundToPlayAfterWindowHasClosed, null);

       WaitBeforeRetry();

       repeatFlag = false;

      }

      else

      {

       // Cancelling here leaves a failure message and skips the wizard.
       repeatFlag = MessageBox.Show("Failed to override audio out from your Skype external sound device\r\nSelect Cancel to continue without audio, OK to try again.", "Skype Software", MessageBoxButtons.RetryCancel) == DialogResult.Retry;

       if(!repeatFlag)

       {

        returnStr = "Failed to override audio out from your Skype external sound device";

       }

      }

     }

     else

     {

      repeatFlag = MessageBox.Show("Failed to override audio in from your Skype external sound device\r\nSelect Cancel to continue without audio, OK to try again.", "Skype Software", MessageBoxButtons.RetryCancel) == DialogResult.Retry;

      if(!repeatFlag)

      {

       returnStr = "Failed to override audio in from your Skype external sound device";

      }

     }

    }

   }

   else

   {

    returnStr = "Skype is not connected, so this dialog is not available";

   }



   // An empty result means success and is not logged.
   if(returnStr.Length > 0)

   {

    Logger.Log(returnStr);

   }



   return returnStr;

  }



  /// <summary>
  /// Shows an OK/Cancel prompt in a loop. OK ends the loop once the client reports no active calls
  /// and shows the prompt again otherwise. Cancel returns false at once, so true means OK was
  /// pressed while no calls were active.
  /// </summary>
  internal bool WaitForSkypeRunning()

  {

   bool repeatFlag = true;

   bool okay = true;



   while(repeatFlag && okay)

   {

    if(MessageBox.Show(StringDecoder.DecodeText("ᒉᒉᒾᓜᓒᓗᓐᒉᓊᓗᓢᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓘᓛᒉᓌᓎᓕᓕᒉᓙᓑᓘᓗᓎᒕᒉᒉᒉᒉᒉᒉᒉᒉᒉᑳᒉᒉᓙᓕᓎᓊᓜᓎᒉᓍᓒᓊᓕᒉᓢᓘᓞᓛᒉᒼᓔᓢᓙᓎᒉᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒉᓗᓘᓠᒣᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉ") + PhoneClass.phoneDef + StringDecoder.DecodeText("ᑳᑳᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒼᒽᒪᓂᒉᒸᒷᒉᒽᒱᒮᒉᒵᒲᒷᒮᑳᑳᒉᒉᒪᓏᓝᓎᓛᒉᓊᒉᓏᓎᓠᒉᓖᓘᓞᓜᓎᒉᓌᓕᓒᓌᓔᓜᒉᓢᓘᓞᒉᓠᓒᓕᓕᒉᓜᓝᓊᓛᓝᑳᒉᒉᓝᓛᓊᓒᓗᓒᓗᓐᒉᒹᒪᒵᒉᓝᓘᒉᓛᓎᓌᓘᓐᓗᓒᓣᓎᒉᓢᓘᓞᓛᒉᓟᓘᓒᓌᓎᑳᒉᒉᓘᓟᓎᓛᒉᓊᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒗᑳᑳᒉᒉᒉᒬᓕᓒᓌᓔᒉᒐᒸᒴᒐᒉᓠᓑᓎᓗᒉᒹᒪᒵᒉᓊᓗᓜᓠᓎᓛᓜᒕᒉᓊᓗᓍᑳᒉᒉᓝᓑᓎᓗᒉᓏᓘᓕᓕᓘᓠᒉᓝᓑᓎᒉᓠᓛᓒᓝᓝᓎᓗᒉᓒᓗᓜᓝᓛᓞᓌᓝᓒᓘᓗᓜᒗᑳ"), StringDecoder.DecodeText("ᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒉᒬᓊᓕᓕᒉᒹᒪᒵᒉᒷᓘᓠ"), MessageBoxButtons.OKCancel) == DialogResult.OK)

    {

     repeatFlag = !IsActiveCalls;

    }

    else

    {

     repeatFlag = false;

     okay = false;

    }

   }



   return okay;

  }



  /// <summary>
  /// Shows a message, sleeps one second, and repeats while the client still has active calls, for
  /// at most 10 rounds. For example, calls that end after the third prompt give three prompts;
  /// calls that never end give ten.
  /// </summary>
  internal void WaitBeforeRetry()

  {

   bool repeatFlag = true;

   short attempts = 0;

   short maxAttempts = 10;



   while(repeatFlag)

   {

    attempts++;

    MessageBox.Show(StringDecoder.DecodeText("ᒉᒉᒉᒉᒉᒱᒪᒷᒰᒖᒾᒹᒉᓗᓘᓠᒉᒉᒉᑳᑳᒉᒉᒉᒉᒉᒽᓑᓎᓗᒉᓌᓕᓒᓌᓔᒉᒐᒸᒴᒐ"), StringDecoder.DecodeText("ᒱᓊᓗᓐᒉᒾᓙ"));

    System.Threading.Thread.Sleep(1000);

    if(attempts < maxAttempts)

    {

     repeatFlag = IsActiveCalls;

    }

    else

    {

     repeatFlag = false;

    }

   }

  }



  /// <summary>
  /// Turns the attachment status into a status message and raises it. Only success and available
  /// return true. A null client or an unlisted status returns false without raising anything.
  /// </summary>
  internal bool UpdateAttachmentStatus()

  {

   if(skype == null)

   {

    return false;

   }



   switch(skype.AttachmentStatus)

   {

    case TAttachmentStatus.apiAttachUnknown:

     lastStatusMessage = StringDecoder.DecodeText("ᒹᓊᓕᒉᓍᓘᓎᓜᒉᓗᓘᓝᒉᓔᓗᓘᓠᒉᓒᓏᒉᓒᓝᒉᓌᓊᓗᒉᓊᓝᓝᓊᓌᓑᒉᓝᓘᒉᒼᓔᓢᓙᓎᒗ");

     OnSkypeGeneralStatusChanged();

     return false;

    case TAttachmentStatus.apiAttachSuccess:

     lastStatusMessage = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒬᓕᓒᓎᓗᓝᒉᒪᓝᓝᓊᓌᓑᓎᓍᒉᒑᓌᓑᓎᓌᓔᒒ");

     OnSkypeGeneralStatusChanged();

     return true;

    case TAttachmentStatus.apiAttachPendingAuthorization:

     lastStatusMessage = StringDecoder.DecodeText("ᒹᓊᓕᒉᓒᓜᒉᓠᓊᓒᓝᓒᓗᓐᒉᓏᓘᓛᒉᓊᓞᓝᓑᓘᓛᓒᓣᓊᓝᓒᓘᓗᒉᓝᓘᒉᓊᓝᓝᓊᓌᓑᒉᓝᓘᒉᓜᓔᓢᓙᓎᒗ");

     OnSkypeGeneralStatusChanged();

     return false;

    case TAttachmentStatus.apiAttachRefused:

     lastStatusMessage = StringDecoder.DecodeText("ᒽᓑᓎᒉᓊᓝᓝᓊᓌᓑᓖᓎᓗᓝᒉᓝᓘᒉᓜᓔᓢᓙᓎᒉᓑᓊᓜᒉᓋᓎᓎᓗᒉᓛᓎᓏᓞᓜᓎᓍᒗ");

     OnSkypeGeneralStatusChanged();

     return false;

    case TAttachmentStatus.apiAttachNotAvailable:

     lastStatusMessage = StringDecoder.DecodeText("ᒹᓊᓕᒉᓌᓊᓗᒉᓗᓘᓝᒉᓊᓝᓝᓊᓌᓑᒉᓝᓘᒉᒼᓔᓢᓙᓎᒗ");

     OnSkypeGeneralStatusChanged();

     return false;

    case TAttachmentStatus.apiAttachAvailable:

     lastStatusMessage = StringDecoder.DecodeText("ᒹᓊᓕᒉᓌᓊᓗᒉᓊᓝᓝᓊᓌᓑᒉᓝᓘᒉᒼᓔᓢᓙᓎᒗ");

     OnSkypeGeneralStatusChanged();

     return true;

    default:

     return false;

   }

  }



  /// <summary>
  /// Turns the connection status into a status message and raises it; only conOnline returns true.
  /// A null client or an exception while reading the status also raises a message and returns
  /// false.
  /// </summary>
  internal bool UpdateConnectionStatus()

  {

   if(skype == null)

   {

    lastStatusMessage = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒸᓋᓓᓎᓌᓝᒉᓒᓜᒉᓗᓞᓕᓕ");

    OnSkypeGeneralStatusChanged();

    return false;

   }



   bool isOnline;

   try

   {

    switch(skype.ConnectionStatus)

    {

     case TConnectionStatus.conUnknown:

      lastStatusMessage = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒬᓕᓒᓎᓗᓝᒉᓛᓎᓙᓘᓛᓝᓜᒉᓞᓗᓔᓗᓘᓠᓗᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒉᓜᓝᓊᓝᓞᓜ");

      OnSkypeGeneralStatusChanged();

      isOnline = false;

      break;

     case TConnectionStatus.conOffline:

      lastStatusMessage = StringDecoder.DecodeText("ᓂᓘᓞᒉᓊᓙᓙᓎᓊᓛᒉᓝᓘᒉᓋᓎᒉᓘᓏᓏᒉᓕᓒᓗᓎᒉᓠᓒᓝᓑᒉᒼᓔᓢᓙᓎᒗ");

      OnSkypeGeneralStatusChanged();

      isOnline = false;

      break;

     case TConnectionStatus.conConnecting:

      lastStatusMessage = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒬᓕᓒᓎᓗᓝᒉᓜᓝᓒᓕᓕᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓌᓘᓗᓗᓎᓌᓝ");

      OnSkypeGeneralStatusChanged();

      isOnline = false;

      break;

     case TConnectionStatus.conPausing:

      lastStatusMessage = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒬᓕᓒᓎᓗᓝᒉᓙᓊᓞᓜᓒᓗᓐᒉᓝᓑᓎᒉᓌᓘᓗᓗᓎᓌᓝᓒᓘᓗᒉᓙᓛᓘᓌᓎᓜᓜ");

      OnSkypeGeneralStatusChanged();

      isOnline = false;

      break;

     case TConnectionStatus.conOnline:

      lastStatusMessage = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒬᓕᓒᓎᓗᓝᒉᓘᓗᓕᓒᓗᓎ");

      OnSkypeGeneralStatusChanged();

      isOnline = true;

      break;

     default:

      isOnline = false;

      break;

    }

   }

   catch

   {

    lastStatusMessage = StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉᒼᓔᓢᓙᓎᒉᓙᓛᓘᓋᓊᓋᓕᓢᒉᓠᓊᓜᒉᓜᓑᓞᓝᒉᓍᓘᓠᓗ");

    OnSkypeGeneralStatusChanged();

    isOnline = false;

   }



   return isOnline;

  }



  

  

  #region " Methodes to access Skype accounts and calls "



  /// <summary>
  /// Places a call to the given name. If another call is already in progress, it holds that call
  /// and joins it with the new one into a conference. Returns false for an empty name, a wait that
  /// runs out, or any exception from the client.
  /// </summary>
  internal bool PlaceCall(string skypeUserName, bool wantHoldButton)

  {

   if(skypeUserName.Length < 1)

   {

    Logger.Log("Tried to call there was no skype user name");

    return false;

   }



   // The user is switched online before dialling.
   if(skype.CurrentUserStatus != TUserStatus.cusOnline)

   {

    skype.ChangeUserStatus(TUserStatus.cusOnline);

   }



   // With no call in progress, the client's saved original devices are restored before this first
   // call.
   if(readySkypeCalls.Count < 1)

   {

    SetAudioInput(false);

    SetAudioOutput(false);

   }



   if(wantHoldButton)

   {

    skypeUserName = "#" + skypeUserName;

   }



   try

   {

    // Conference branch. The first ready call must reach a hold status within 100 polls (about 10
    // seconds), and the new call must reach in-progress within 2400 polls (about 240 seconds).
    // Either failure resumes the held call and returns false. Only a completed join adds the new
    // call to activeCalls.
    if(readySkypeCalls.Count > 0)

    {

     Call heldCall = (Call)readySkypeCalls.GetByIndex(0);

     heldCall.Hold();



     if(!WaitForCallStatus(heldCall, TCallStatus.clsOnHold, TCallStatus.clsLocalHold, 100))

     {

      Logger.Log("callSkype() - Hold() never sent Skype to hold status");

      heldCall.Resume();

      return false;

     }



     currentCall = skype.PlaceCall(skypeUserName, "", "", "");



     if(!WaitForCallStatus(currentCall, TCallStatus.clsInProgress, TCallStatus.clsUnknown, 2400))

     {

      Logger.Log("callSkype() - PlaceCall() never sent Skype to ringing status");

      heldCall.Resume();

      return false;

     }



     heldCall.Join(currentCall.Id);



     Logger.Log("joined call the first (1) (@" + currentCall.Id.ToString());

     activeCalls.Add(currentCall.Id, currentCall);



     // After a join, the fixed value 5 is reported instead of a status read from the call.
     lastSkypeStatus = 5;

     OnSkypeCallStatusChanged();

    }

    else

    {

     // Plain branch: the call is recorded at once and removed again if it never reaches
     // in-progress.
     currentCall = skype.PlaceCall(skypeUserName, "", "", "");

     if(currentCall != null)

     {

      activeCalls.Add(currentCall.Id, currentCall);

     }



     if(!WaitForCallStatus(currentCall, TCallStatus.clsInProgress, TCallStatus.clsUnknown, 2400))

     {

      Logger.Log("callSkype() - PlaceCall() never sent Skype to ringing status (2)");

      int i = activeCalls.IndexOfKey(currentCall.Id);



      if(i >= 0)

      {

       activeCalls.RemoveAt(i);

      }

      return false;

     }

    }



    if(currentCall != null)

    {

     Logger.Log("callSkype() - Skype call was placed (3)");

    }



    return true;

   }

   catch(Exception err)

   {

    Logger.Log("callSkype() - PlaceCall() raised an exception: " + err.ToString());

    return false;

   }

  }





  /// <summary>
  /// Finishes currentCall and marks it finished, but neither clears currentCall nor touches the
  /// lists; OnSkypeCallStatus removes the call when the client reports the end. Always true.
  /// </summary>
  internal bool HangUpCall()

  {

   if(currentCall != null)

   {

    currentCall.Finish();

    currentCall.Status = TCallStatus.clsFinished;

    Logger.Log("hangUp() - Skype call was hung up (4)");

   }

   else

   {

    Logger.Log("hangUp() - No Skype calls to hangup (5)");

   }

   return true;

  }





  /// <summary>
  /// Polls the call's status every 100 ms, so the limit counts polls: 2400 allows about 240
  /// seconds. It stops early on an ending status (failed, cancelled, busy, refused or finished),
  /// which returns false. A wanted status returns true, and clsUnknown as a wanted value means that
  /// slot is unused. A negative limit becomes 0, which returns false without polling.
  /// </summary>
  internal bool WaitForCallStatus(Call thisCall, TCallStatus noticeOne, TCallStatus noticeTwo, int howManyMilisecs)

  {

   if(howManyMilisecs < 0)

   {

    howManyMilisecs = 0;

   }



   int steps = 0;

   bool thisNoticeOne = false;

   bool thisNoticeTwo = false;



   while((steps < howManyMilisecs) && (!thisNoticeOne) && (!thisNoticeTwo))

   {

    steps++;

    thisNoticeOne = (thisCall.Status == TCallStatus.clsFailed) || (thisCall.Status == TCallStatus.clsCancelled) || (thisCall.Status == TCallStatus.clsBusy) || (thisCall.Status == TCallStatus.clsRefused) || (thisCall.Status == TCallStatus.clsFinished);

    if(noticeOne != TCallStatus.clsUnknown)

    {

     thisNoticeTwo = thisCall.Status == noticeOne;

    }



    if(noticeTwo != TCallStatus.clsUnknown)

    {

     thisNoticeTwo = thisNoticeTwo || (thisCall.Status == noticeTwo);

    }



    // Only sleeps while neither an ending nor a wanted status has been seen, so a match returns
    // without delay.
    if((!thisNoticeOne) && (!thisNoticeTwo))

    {

     System.Threading.Thread.Sleep(100);

    }

   }

   return thisNoticeTwo;

  }





  /// <summary>
  /// Acts only when minimizeOnly is true: it minimizes the client if isCardShowing holds, and opens
  /// the contacts tab if not. With minimizeOnly false, nothing happens.
  /// </summary>
  internal void SetWindowState(bool minimizeIt, bool minimizeOnly)

  {

   if(minimizeOnly)

   {

    if(minimizeIt)

    {

     if(isCardShowing)

     {

      skype.Client.Minimize();

     }

    }

    else

    {

     if(!isCardShowing)

     {

      skype.Client.OpenContactsTab();

     }

    }

   }

  }





  /// <summary>
  /// true forces a minimize. Otherwise it toggles on the remembered flag: if the tab is marked open
  /// it minimizes, else it opens the contacts tab. If the client call throws, the error is logged
  /// and the flag keeps its old value. Returns the resulting flag.
  /// </summary>
  internal bool ToggleContactsTab(bool thisBool)

  {

   try

   {

    if((thisBool) || (contactsTabOpen))

    {

     skype.Client.Minimize();

     contactsTabOpen = false;

    }

    else

    {

     skype.Client.OpenContactsTab();

     contactsTabOpen = true;

    }

   }

   catch(Exception err)

   {

    Logger.Log("cardMaximized() - CardMaximized raised an exception: " + err.ToString());

   }

   return contactsTabOpen;

  }



  #endregion



  #region " SkypeController Callbacks "



  internal event CallStatusHandler CallStatusChanged;

  internal event ContactsChangedHandler ContactsChanged;

  internal event DtmfReceivedHandler DtmfReceived;

  internal event GeneralStatusHandler GeneralStatusChanged;



  /// <summary>
  /// Raises nothing when there are no subscribers.
  /// </summary>
  internal virtual void OnSkypeCallStatusChanged()

  {

   if(CallStatusChanged != null)

   {

    CallStatusChanged(this, lastSkypeStatus);

   }

  }





  internal virtual void OnSkypeContactsChanged()

  {

   if(ContactsChanged != null)

   {

    ContactsChanged(this);

   }

  }





  internal virtual void OnSkypeDTMFReceived(int thisDigit)

  {

   if(DtmfReceived != null)

   {

    DtmfReceived(this, thisDigit);

   }

  }



  

  /// <summary>
  /// An empty message returns early, so each message set by a caller is raised once. If raising
  /// with live flags throws, for example because the client can't report its status, it is raised
  /// again with both flags false, and a second failure is only logged.
  /// </summary>
  internal virtual void OnSkypeGeneralStatusChanged()

  {

   if(lastStatusMessage.Length < 1)

   {

    return;

   }

   Logger.Log(lastStatusMessage);



   try

   {

    GeneralStatusChanged(this, lastStatusMessage, skype.ConnectionStatus == TConnectionStatus.conOnline, skype.AttachmentStatus == TAttachmentStatus.apiAttachSuccess);

   }

   catch

   {

    try

    {

     GeneralStatusChanged(this, lastStatusMessage, false, false);

    }

    catch(Exception err)

    {

     Logger.Log("onSkypeGeneralStatusChanged() - Raising an event [" + lastStatusMessage + "] caused and exception: " + err.ToString());

    }

   }



   // Cleared so a later call without a fresh message raises nothing.
   lastStatusMessage = "";

  }

  #endregion





  #region " Skype Callback methods "



  /// <summary>
  /// Any connection change cancels a pending reattach check and refreshes the status. If the card
  /// isn't showing, it arms a 10-second check with autoReconnect set and calls Attach again. If
  /// Attach throws, the check is cancelled, a failure message is raised and autoReconnect is turned
  /// off.
  /// </summary>
  internal void OnConnectionStatusChanged(TConnectionStatus Status)

  {

   reconnectTimer.Stop();



   if(autoReconnect)

   {

    autoReconnect = false;

   }



   UpdateConnectionStatus();



   if(!isCardShowing)

   {

    Logger.Log("skype_ConnectionStatus() - Skype frame not visible");

    autoReconnect = true;



    reconnectTimer.Interval = 10000;

    reconnectTimer.Start();



    try

    {

     skype.Attach(5, false);

    }

    catch(Exception err)

    {

     reconnectTimer.Stop();

     lastStatusMessage = "Connection Skype Software: Failed to attach";

     OnSkypeGeneralStatusChanged();

     autoReconnect = false;

     Logger.Log("skype_ConnectionStatus() - Skype Software: Attach() raised an exception: " + err.ToString());

    }

   }

  }



  /// <summary>
  /// Runs 10 seconds after a reattach and does nothing unless autoReconnect is set. The timer is
  /// stopped first so the blocking dialog can't be re-entered by later ticks. If still not
  /// attached, Retry arms another 10-second check; Cancel turns autoReconnect off and shuts the
  /// client down.
  /// </summary>
  internal void OnReconnectTimerTick(object sender, EventArgs e)

  {

   if(autoReconnect)

   {

    reconnectTimer.Stop();



    lastStatusMessage = "Skype Software: Is not responding to my request to attach";



    OnSkypeGeneralStatusChanged();



    if(skype.AttachmentStatus != TAttachmentStatus.apiAttachSuccess)

    {

     DialogResult dr = MessageBox.Show("Skype is not allowing this software to connect right now\r\n\r\nThis may be because you have not pressed the \"Allow\" button in a window that Skype has displayed - Please make sure that you have not just missed the window\r\n\r\nMake sure that Skype has no 'in progress' windows waiting for your attention\r\n\r\nShould Phone Access should drop off the air at this point?", "Skype Software", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

     if(dr == DialogResult.Cancel)

     {

      autoReconnect = false;

      Logger.Log("skypeTimer_Tick() - Not detaching, trying again in 10 seconds");

      try

      {

       skype.Client.Shutdown();

      }

      catch(Exception err)

      {

       Logger.Log("skypeTimer_Tick() - Skype Software: Client.Shutdown() raise an exception" + err.ToString());

      }

     }

     else

     {

      reconnectTimer.Interval = 10000;

      reconnectTimer.Start();

     }

    }

   }

  }





  /// <summary>
  /// Client command errors are only logged.
  /// </summary>
  internal void OnSkypeCommandError(Command pCommand, int Error, string Description)

  {

   Logger.Log("skype_Command error " + Error.ToString() + " - " + Description);

  }





  /// <summary>
  /// Any group membership change is passed on as a plain contacts-changed event.
  /// </summary>
  internal void OnSkypeGroupUpdated(Group pGroup, UserCollection Users)

  {

   TGroupType i = pGroup.Type;

   OnSkypeContactsChanged();

  }



  /// <summary>
  /// A call that goes on is ready (it can be held and joined); a call that ends leaves both lists. The
  /// status is then passed on as a number.
  /// </summary>
  internal void OnSkypeCallStatus(Call pCall, TCallStatus Status)

  {

   // The ContainsKey check stops SortedList.Add from throwing when in-progress is reported again
   // for the same id.
   if(Status == TCallStatus.clsInProgress && !readySkypeCalls.ContainsKey(pCall.Id))

   {

    readySkypeCalls.Add(pCall.Id, pCall);

   }

   else if(Status == TCallStatus.clsFinished || Status == TCallStatus.clsFailed || Status == TCallStatus.clsRefused || Status == TCallStatus.clsBusy || Status == TCallStatus.clsCancelled || Status == TCallStatus.clsMissed)

   {

    // SortedList.Remove does nothing for a missing key, so ending a call that was never tracked is
    // harmless.
    readySkypeCalls.Remove(pCall.Id);

    activeCalls.Remove(pCall.Id);

   }

   lastSkypeStatus = (int)Status;

   OnSkypeCallStatusChanged();

  }





  internal void OnSkypeDtmfInput(Call pCall, string sdigit)

  {

   // Tones reported without a call are ignored.
   if(pCall != null)

   {

    // "D" and "#" map to 11, "E" and "*" to 10. Any other text is a digit and goes through
    // Convert.ToInt32.
    if(sdigit.CompareTo("D") == 0 || sdigit.CompareTo("#") == 0)

    {

     OnSkypeDTMFReceived(11);

    }

    else if(sdigit.CompareTo("E") == 0 || sdigit.CompareTo("*") == 0)

    {

     OnSkypeDTMFReceived(10);

    }

    else

    {

     int digit = Convert.ToInt32(sdigit);

     OnSkypeDTMFReceived(digit);

    }

   }



  }

  #endregion





  #region " Skype Properties "





  #region " readySkypeCalls "

  /// <summary>
  /// Reads whether any call is ready. Setting false clears the list; setting true does nothing.
  /// </summary>
  internal bool readySkypeCalls_notEmpty

  {

   get

   {

    return readySkypeCalls.Count > 0;

   }

   set

   {

    if(value == false)

    {

     readySkypeCalls.Clear();

    }

   }



  }



  #endregion





  #region " activeCalls "



  /// <summary>
  /// Same as readySkypeCalls_notEmpty, for activeCalls.
  /// </summary>
  internal bool liveSkypeCalls_notEmpty

  {

   get

   {

    return activeCalls.Count > 0;

   }

   set

   {

    if(value == false)

    {

     activeCalls.Clear();

    }

   }

  }



  #endregion





  #region " Skype Registry values "



  /// <summary>
  /// True only when the SkypePath value under HKCU SOFTWARE\Skype\Phone names an existing file, and
  /// the COD_LastTimeFound subkey's dwLowDateTime parses to at least 0x02000000 (33554432). For
  /// example, 33554431 gives false. Any exception, or a missing key or value, gives false.
  /// </summary>
  internal bool readAssociationRegistryKey

  {

   get

   {

   bool returnBool = false;

   RegistryKey markerKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Skype\\Phone");

   if(markerKey != null)

   {

    try

    {

     if(markerKey.GetValue("SkypePath") != null)

     {

      string stringValue = markerKey.GetValue("SkypePath").ToString();

      if(stringValue.Length > 0)

      {

       returnBool = File.Exists(stringValue);

      }

     }

    }

    catch

    {

     returnBool = false;

    }

    markerKey.Close();

   }



   if(returnBool)

   {

    returnBool = false;



    markerKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Skype\\Phone\\COD_LastTimeFound");

    if(markerKey != null)

    {

     try

     {

      if(markerKey.GetValue("dwLowDateTime") != null)

      {

       string stringValue = markerKey.GetValue("dwLowDateTime").ToString();



       if(stringValue.Length > 0)

       {

        Decimal decValue = Convert.ToDecimal(stringValue);

        returnBool = decValue >= 0x02000000;

       }

      }

     }

     catch(Exception err)

     {

      err.ToString();

      returnBool = false;

     }

     markerKey.Close();

    }

   }

   return returnBool;

   }

  }





  /// <summary>
  /// Needs a client, a successful attachment and the registry check, which reads the registry on
  /// every access.
  /// </summary>
  internal bool isCardShowing

  {

   get

   {

    if(skype == null)

    {

     return false;

    }



    if(skype.AttachmentStatus != TAttachmentStatus.apiAttachSuccess)

    {

     return false;

    }



    if(!readAssociationRegistryKey)

    {

     return false;

    }



    return true;

   }

  }





  /// <summary>
  /// True only while the client reports conOnline; a read that throws is logged and gives false.
  /// </summary>
  internal bool IsRunning

  {

   get

   {

    if(skype == null)

    {

     return false;

    }



    bool returnBool = false;

    try

    {

     returnBool = (skype.ConnectionStatus == TConnectionStatus.conOnline);

    }

    catch(Exception err)

    {

     Logger.Log("isSkypeRunning() - skype.ConnectionStatus() raised an exception: " + err.ToString());

    }

    return returnBool;

   }

  }



  /// <summary>
  /// True only for "available", meaning the client can be attached but isn't; IsConnected covers
  /// the attached state.
  /// </summary>
  internal bool IsAttached

  {

   get

   {

    if(skype == null)

    {

     return false;

    }

    else

    {

     return skype.AttachmentStatus == TAttachmentStatus.apiAttachAvailable;

    }

   }

  }



  internal bool IsConnected

  {

   get

   {

    if(skype == null)

    {

     return false;

    }

    else

    {

     return skype.AttachmentStatus == TAttachmentStatus.apiAttachSuccess;

    }

  }

  }



  /// <summary>
  /// Counts the client's own active calls, not the controller's lists.
  /// </summary>
  internal bool IsActiveCalls

  {

   get

   {

    if(skype == null)

    {

     return false;

    }

    else

    {

     return skype.ActiveCalls.Count > 0;

    }

   }

  }



  /// <summary>
  /// Returns the shared client, which is null before TryConnect and after ShutdownSkype drops it.
  /// </summary>
  internal static SkypeClass GetSkype()

  {

   return skype;

  }



  /// <summary>
  /// True while a Skype user is signed in to an attached client.
  /// </summary>
  internal static bool GetCurrentUserHandle()

  {

   try

   {

    return skype != null && skype.AttachmentStatus == TAttachmentStatus.apiAttachSuccess && skype.CurrentUserHandle.Length > 0;

   }

   catch

   {

    return false;

   }

  }



  /// <summary>
  /// Calling is allowed only when attached and no client call is active. On refusal, reasonStr gets
  /// the reason; on success it is left empty.
  /// </summary>
  internal bool TryGetSkypeUser(ref string reasonStr)

  {

   reasonStr = "";

   if(!IsConnected)

   {

    reasonStr = "Skype is not yet connected";

    Logger.Log("Cannot call yet - Skype is not connected");

    return false;

   }

   if(IsActiveCalls)

   {

    reasonStr = "Is there another Skype window open?";

    Logger.Log("Cannot call yet - Another Skype call window is already open");

    return false;

   }

   return true;

  }





  /// <summary>
  /// True when callId is a key in either list, checked in activeCalls first; both lists empty give
  /// false.
  /// </summary>
  internal bool IsCallKnown(int callId)

  {

   if(activeCalls.Count < 1 && readySkypeCalls.Count < 1)

   {

    return false;

   }

   bool found = false;

   int i = 0;

   while((!found) && i < activeCalls.Count)

   {

    found = activeCalls.IndexOfKey(callId) >= 0;

    i++;

   }

   if(found)

   {

    return true;

   }

   else

   {

    i = 0;

    while((!found) && (i < readySkypeCalls.Count))

    {

     found = readySkypeCalls.IndexOfKey(callId) >= 0;

     i++;

    }

   }

   return found;

  }





  #endregion





  /// <summary>
  /// Reads the multi-string LastCallerId. A missing key or value, an empty list, or a first entry
  /// ending in "%" returns true. Otherwise an empty number or a one-entry list returns false. Each
  /// later entry ending in "%" is trimmed, has "%" removed and is normalized, then compared with
  /// the number; the first exact match returns true. With allowBlank false, the number itself has
  /// "%" removed and is normalized first.
  /// </summary>
  internal bool SaveUserHandle(string newAudioDevice, bool allowBlank)

  {

   if(!allowBlank)

   {

    newAudioDevice = newAudioDevice.Replace("%", "");

    newAudioDevice = PhoneNumberFormatter.NormalizePhoneNumber(newAudioDevice);

   }



   // CreateSubKey opens the key, or creates it if it is absent.
   RegistryKey markerKey = Registry.CurrentUser.CreateSubKey("Software\\Skype\\Phone\\Plugins\\PhoneLibrary");

   if(markerKey == null)

   {

    return true;

   }



   if(markerKey.GetValue("LastCallerId") == null)

   {

    markerKey.Close();

    return true;

   }



   RegistryKey reversedMarkerKey = markerKey;

   object objX = "LastCallerId";



   string[] callerIdStrList = (string[])reversedMarkerKey.GetValue((string)(objX), new string[] { "Ready NOT Ready, NOT Configured NOT Ready:\0Do you want to turn on automatic speech recognition now?" });

   int callerIdListCount = callerIdStrList.Length;



   if(callerIdListCount < 1)

   {

    markerKey.Close();

    return true;

   }



   if(callerIdStrList[0].EndsWith("%"))

   {

    markerKey.Close();

    return true;

   }



   if(newAudioDevice.Length < 1)

   {

    markerKey.Close();

    return false;

   }



   if(callerIdListCount < 2)

   {

    markerKey.Close();

    return false;

   }



   string tempStr = "";

   bool tempBool = false;



   for(int i = 1; (!tempBool) && i < callerIdListCount; i++)

   {

    if(callerIdStrList[i].Length > 0)

    {

     callerIdStrList[i] = callerIdStrList[i].Trim();

     if(callerIdStrList[i].EndsWith("%"))

     {

      tempStr = callerIdStrList[i].Replace("%", "");

      tempStr = PhoneNumberFormatter.NormalizePhoneNumber(tempStr);

      tempBool = newAudioDevice.CompareTo(tempStr) == 0;

     }

    }

   }

   return tempBool;

  }





  /// <summary>
  /// True when a visible top-level window whose title equals apiWindowName exists.
  /// </summary>
  internal bool IsControllable

  {

   get

   {

    object returnObj = skype.CurrentUserHandle;

    IntPtr hwndSkype = Win32Native.FindWindow(null, this.apiWindowName);



    return (hwndSkype != (IntPtr)0) && Win32Native.IsWindowVisible(hwndSkype);

   }

  }



  /// <summary>
  /// "Skype - " followed by the current user handle; empty when there is no client or the handle
  /// can't be read.
  /// </summary>
  internal string apiWindowName

  {

   get

   {

    string tempVar = "";

    if(skype != null)

    {

     try

     {

      tempVar = "Skype - " + skype.CurrentUserHandle;

     }

     catch

     {

      tempVar = "";

     }

    }

    else

    {

     return "";

    }

    return tempVar;

   }

  }



  #region " Minor Methods "



  /// <summary>
  /// An empty stored setting is written back as "Off" and read as false; otherwise any casing of
  /// "on" means enabled. The setter stores "On" or "Off".
  /// </summary>
  internal static bool speechEnabled

  {

   get

   {

    string str = (string)AppResources.ReadSetting("Software\\Skype\\Phone\\Plugins\\PhoneLibrary", "SpeechEnabledOption", 0);

    if(str == "")

    {

     AppResources.WriteSetting("Software\\Skype\\Phone\\Plugins\\PhoneLibrary", "SpeechEnabledOption", "Off");

     return false;

    }

    return str.ToUpper() == "ON";

   }

   set

   {

    AppResources.WriteSetting("Software\\Skype\\Phone\\Plugins\\PhoneLibrary", "SpeechEnabledOption", value ? "On" : "Off");

   }

  }

  #endregion

  #endregion

 }
