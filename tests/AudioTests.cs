using System;
using System.IO;
using System.Runtime.Serialization;
using NAudio.Wave;
using NCTAudioFile3Lib;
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
	}
}
