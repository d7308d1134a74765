// Stands in for NCTAudioFile3Lib, the audio file COM component (AudioFile3Class, IAudioInfo), which can't be had here.
// It reads wave files and writes them as 16-bit PCM at the rate and channels of the last SetFormat call, through NAudio.Core;
// no encoder is served here, so the compressed formats are stored as PCM and MP3 files (format 2) can't be written.
using System;
using NAudio.Wave;

namespace NCTAudioFile3Lib
{
	public interface IAudioInfo
	{
		int SampleRate { get; }
		int Channels { get; }
		int SampleSize { get; }
		float CompressRate { get; }
		long Size { get; }
		long Position { get; }
	}

	public class AudioFile3Class : IAudioInfo
	{
		const int FormatMP3 = 2;
		WaveFileReader reader;
		WaveFileWriter writer;
		int rate = 44100, channels = 2;

		public void Register(string user, string key) { }

		void SetFormat(int sampleRate, int channelCount) { rate = sampleRate; channels = channelCount; }
		public void SetFormatMP3(int sampleRate, int bitRate, int channelCount) { SetFormat(sampleRate, channelCount); }
		public void SetFormatMP2(int sampleRate, int bitRate, int channelCount) { SetFormat(sampleRate, channelCount); }
		public void SetFormatOggVorbis(int sampleRate, int channelCount, int nominalBitRate, int minBitRate, int maxBitRate, int quality) { SetFormat(sampleRate, channelCount); }
		public void SetFormatAC3(int sampleRate, int bitRate, int channelCount) { SetFormat(sampleRate, channelCount); }
		public void SetFormatIMAADPCM(int sampleRate, int channelCount, int bitsPerSample) { SetFormat(sampleRate, channelCount); }
		public void SetFormatMSADPCM(int sampleRate, int channelCount) { SetFormat(sampleRate, channelCount); }
		public void SetFormatGSM(int sampleRate) { SetFormat(sampleRate, 1); }
		public void SetFormatVOX(int sampleRate) { SetFormat(sampleRate, 1); }
		public void SetFormatULAW(int sampleRate, int channelCount) { SetFormat(sampleRate, channelCount); }
		public void SetFormatALAW(int sampleRate, int channelCount) { SetFormat(sampleRate, channelCount); }
		public void SetFormatMPC(int sampleRate, int channelCount, float quality) { SetFormat(sampleRate, channelCount); }
		public void SetFormatG721(int sampleRate) { SetFormat(sampleRate, 1); }
		public void SetFormatG723(int sampleRate, int mode) { SetFormat(sampleRate, 1); }
		public void SetFormatG726(int sampleRate, int mode) { SetFormat(sampleRate, 1); }
		public void SetFormatG729(int sampleRate) { SetFormat(sampleRate, 1); }

		public void OpenFile(string path) { CloseFile(); reader = new WaveFileReader(path); }

		public void CreateFile(string path, int formatCode)
		{
			if (formatCode == FormatMP3)
				throw new NotSupportedException("No MP3 encoder is available to write " + path);
			CloseFile();
			writer = new WaveFileWriter(path, new WaveFormat(rate, 16, channels));
		}

		public void ReadFile(int byteCount, out Array data)
		{
			byte[] buffer = new byte[Math.Max(0, byteCount)];
			int read = reader.Read(buffer, 0, buffer.Length);
			Array.Resize(ref buffer, read);
			data = buffer;
		}

		public void WriteFile(ref Array data)
		{
			byte[] bytes = new byte[Buffer.ByteLength(data)];
			Buffer.BlockCopy(data, 0, bytes, 0, bytes.Length);
			writer.Write(bytes, 0, bytes.Length);
		}

		public void CloseFile()
		{
			if (reader != null) reader.Dispose();
			if (writer != null) writer.Dispose();
			reader = null;
			writer = null;
		}

		public object AudioInfo { get { return this; } }

		WaveFormat Format { get { return reader != null ? reader.WaveFormat : writer.WaveFormat; } }
		int IAudioInfo.SampleRate { get { return Format.SampleRate; } }
		int IAudioInfo.Channels { get { return Format.Channels; } }
		int IAudioInfo.SampleSize { get { return Format.BitsPerSample; } }
		// Uncompressed bytes per second over the file's own, 1 for PCM.
		float IAudioInfo.CompressRate { get { return Format.SampleRate * Format.Channels * Format.BitsPerSample / 8f / Format.AverageBytesPerSecond; } }
		long IAudioInfo.Size { get { return reader != null ? reader.Length : writer.Length; } }
		long IAudioInfo.Position { get { return reader != null ? reader.Position : writer.Position; } }
	}
}
