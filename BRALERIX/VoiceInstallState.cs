namespace BRALERIX
{
	/// <summary>
	/// The speech engine the stored voice belongs to (see TTSAudioClass.GetEngineType).
	/// </summary>
	internal enum VoiceInstallState
	{
		TTS_Engine_Microsoft,
		TTS_Engine_ISO,
		TTS_Engine_NeoSpeech
	}
}
