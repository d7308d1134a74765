using System;
using System.IO;
using System.Runtime.Serialization;
using NAudio.Wave;
using NCTAudioFile3Lib;
using SpeechLib;
using Xunit;

namespace BRALERIX.Tests
{
	// The recorder component is COM and can't be created here, so each test drives an AudioRecorder
	// whose recorder is missing, as on a machine where the component fails.
	public class AudioTests
	{
		static AudioRecorder RecorderWithoutDevice()
		{
			return (AudioRecorder)FormatterServices.GetUninitializedObject(typeof(AudioRecorder));
		}

		[Fact]
		public void RecordingWithoutAnInputDeviceAsksForTheWizardAndWritesNoFile()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			AudioRecorder recorder = RecorderWithoutDevice();

			string message = recorder.StartRecording(false, "Microphone", path);

			Assert.StartsWith("Unable to locate input device", message);
			Assert.False(File.Exists(path + ".mp3"));
		}

		[Fact]
		public void StoppingDropsLateAudioAndClosesTheFileEvenWhenTheDeviceCannotStop()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
			AudioRecorder recorder = RecorderWithoutDevice();
			recorder.OutputFile = new AudioFile3Class();
			recorder.OutputFile.SetFormatULAW(8000, 1);
			recorder.OutputFile.CreateFile(path, 10);
			Array block = new short[] { 100, -100, 200 };
			recorder.OutputFile.WriteFile(ref block);
			try
			{
				Assert.StartsWith("Unable to stop recording device", recorder.StopRecording());
				recorder.OnAudioReceived(null);

				string message = recorder.StopAndClose();

				Assert.StartsWith("Unable to stop recording device", message);
				Assert.DoesNotContain("Unable to close file", message);
				using (WaveFileReader written = new WaveFileReader(path))
				{
					Assert.Equal(8000, written.WaveFormat.SampleRate);
					Assert.Equal(6, written.Length);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	
		[Fact]
		public void VoicesAndTheRecognizerMoveOntoThePhoneLineAndBack()
		{
			SpObjectToken speaker = new SpObjectToken("out\\0", "Speaker"), line = new SpObjectToken("out\\2", StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒸᓞᓝ"));
			SpObjectToken microphone = new SpObjectToken("in\\0", "Microphone"), lineIn = new SpObjectToken("in\\1", StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒲᓗ"));
			SipAwareOutputDevice devices = new SipAwareOutputDevice { FirstTtsOutputToken = speaker, TtsOutputToken = line, FirstSreInputToken = microphone, SreInputToken = lineIn };
			SpVoice[] voices = { new SpVoice(), new SpVoice(), new SpVoice(), new SpVoice() };
			SpInprocRecognizerClass recognizer = new SpInprocRecognizerClass();

			Assert.True(devices.ApplyAudioOutputs(ref voices[0], ref voices[1], ref voices[2], ref voices[3], true));
			Assert.True(devices.ApplySreInput(ref recognizer, true));
			Assert.All(voices, voice => Assert.Same(line, voice.AudioOutput));
			Assert.True(devices.CheckSreInput(ref recognizer, AudioRoute.Remote));
			Assert.False(devices.CheckSreInput(ref recognizer, AudioRoute.Local));
			Assert.Equal(line.GetDescription(0), devices.WavePlayerActiveOutputDeviceStr(true, null));

			Assert.True(devices.SetVoiceMode(ref voices[0], AudioRoute.Local));
			Assert.True(devices.ApplySreInput(ref recognizer, false));
			Assert.Same(speaker, voices[0].AudioOutput);
			Assert.True(devices.CheckSreInput(ref recognizer, AudioRoute.Local));
		}

		[Fact]
		public void WithoutThePhoneLineTheVoicesStayOnTheSpeaker()
		{
			SpObjectToken speaker = new SpObjectToken("out\\0", "Speaker");
			SpeechDeviceManager devices = new SpeechDeviceManager { FirstTtsOutputToken = speaker };
			SpVoice voice = new SpVoice { AudioOutput = speaker }, none = null;

			Assert.False(devices.ApplyAudioOutputs(ref voice, ref none, ref none, ref none, true));
			Assert.False(devices.SetVoiceMode(ref voice, AudioRoute.Remote));
			Assert.Same(speaker, voice.AudioOutput);
		}

		[Fact]
		public void PlaybackOfAMissingFileIsRefusedAndTheTranscriptKeepsItsWaveWithoutAnMp3Encoder()
		{
			string wave = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
			WavePlayer player = (WavePlayer)FormatterServices.GetUninitializedObject(typeof(WavePlayer));
			player.SourceFile = new AudioFile3Class();
			Assert.StartsWith("Unable to play " + wave, player.StartPlayback(false, "", wave));
			Assert.False(player.IsActive);

			using (WaveFileWriter writer = new WaveFileWriter(wave, new WaveFormat(16000, 16, 1)))
				writer.Write(new byte[3200], 0, 3200);
			try
			{
				NotSupportedException refused = Assert.Throws<NotSupportedException>(() => player.ConvertToMp3(wave, 16));
				Assert.EndsWith(Path.ChangeExtension(wave, ".mp3"), refused.Message);
				Assert.True(File.Exists(wave));
			}
			finally
			{
				File.Delete(wave);
			}
		}
	}
}
