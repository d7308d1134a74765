/// <summary>
/// Watches the line while a call is read aloud in display-only mode: it is attached to the speech
/// devices, listens for the caller's key tones on request, and passes activity on the line to the
/// handler the main window sets.
/// </summary>
internal class ActiveCallState
{
	internal delegate void ActivityHandler(int streamNumber, object streamPosition);

	internal SpeechDeviceManager Devices;

	internal ActivityHandler Activity;

	internal bool Listening;

	internal void Attach(ref SpeechDeviceManager devices)
	{
		Devices = devices;
	}

	internal void SetActivityHandler(ActivityHandler handler)
	{
		Activity = handler;
	}

	/// <summary>Starts listening for key tones; an empty text means it started.</summary>
	internal string StartListening(bool announce)
	{
		if (Devices == null)
			return "No speech devices attached";
		Listening = true;
		return "";
	}

	/// <summary>Stops listening for key tones; an empty text means it stopped.</summary>
	internal string StopListening()
	{
		Listening = false;
		return "";
	}

	/// <summary>True while the attached devices are busy with speech.</summary>
	internal bool IsSpeaking()
	{
		return Devices != null && Devices.IsBusy;
	}
}
