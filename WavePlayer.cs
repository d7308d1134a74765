/*
 * Plays audio files through an output device chunk by chunk, and converts files between formats.
 * StartPlayback opens the file and calls Resume, which starts the device and sends two chunks.
 * After that, the player's RequestOnLoadArray event pulls each further chunk through
 * ReadAndSendChunk, and its EndPlay event leads to StopPlayback, which notifies EndedHandler.
 * IsActive and IsPaused are shared by these methods, and Pause and Resume act only while a file is
 * active. TranscodeFile and ConvertToMp3 copy a source file into a new file with a loop of reads
 * and writes on the calling thread.
 */
using ValraVex;
using NCTAudioFile3Lib;
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal partial class WavePlayer
{

    internal AudioPlayer3Class Player;
    internal AudioFile3Class SourceFile;
    /// <summary>
    /// Number of bytes read per chunk, recomputed from the source file's format on every
    /// ReadAndSendChunk.
    /// </summary>
    internal int ChunkSize;
    /// <summary>
    /// True from the opening of a file until StopPlayback; ReadAndSendChunk, Pause and Resume do
    /// nothing while it is false.
    /// </summary>
    internal bool IsActive;
    /// <summary>
    /// True while the device is stopped but the file stays open; StartPlayback sets it so that
    /// Resume will start the device.
    /// </summary>
    internal bool IsPaused;
    internal event PlaybackEndedHandler EndedHandler;

    /// <summary>
    /// Creates the player component and the source file. The player asks for each next chunk and
    /// reports the end of playback through its events.
    /// </summary>
    internal WavePlayer()
    {
        this.Player = new AudioPlayer3Class();
        this.SourceFile = new AudioFile3Class();
        this.Player.RequestOnLoadArray += new _IAudioPlayer3Events_RequestOnLoadArrayEventHandler(this.RequestChunk);
        this.Player.EndPlay += new _IAudioPlayer3Events_EndPlayEventHandler(this.StopAndNotify);
    }

    /// <summary>
    /// Opens the file and starts playing it on the named output, or on the selected one when the
    /// name is empty. Returns an empty string on success, otherwise a message for the user.
    /// </summary>
    internal string StartPlayback(bool highSampleRate, string deviceName, string filePath)
    {
        try
        {
            // Playback that is already running is stopped without raising EndedHandler, which also
            // closes its file before the new one is opened.
            if (this.IsActive)
            {
                this.StopPlayback(false);
            }
            if (deviceName != "")
            {
                this.FindOutputDevice(deviceName);
            }
            this.SourceFile.OpenFile(filePath);
            this.IsActive = true;
            this.IsPaused = true;
            this.Resume(highSampleRate);
        }
        catch (Exception error)
        {
            Logger.Log("StartPlayback " + error.ToString());
            return "Unable to play " + filePath + " " + error.ToString();
        }
        return "";
    }

    /// <summary>
    /// Uses the same prefix match as the recorder's input search: each pass selects deviceIndex,
    /// the update step compares that device's name with NULs stripped, and the loop stops with the
    /// matching device selected. StartPlayback ignores the result, so playback goes on using
    /// whichever device ends up selected.
    /// </summary>
    internal bool FindOutputDevice(string deviceName)
    {
        bool found = false;
        for (short deviceIndex = 0; !found && deviceIndex <= this.Player.devOutputCount; found = deviceName.ToUpper().StartsWith(this.Player.devOutputName.Replace("\0", "").ToUpper()), deviceIndex++)
        {
            Player.devOutputNum = deviceIndex;
        }
        Player.srcOutputNum = 0;
        return found;
    }

    internal void ReadAndSendChunk()
    {
        // SampleRate times Channels times SampleSize over 8, then divided by CompressRate and
        // truncated. For 8000 Hz, one channel and 16-bit samples this is 8000*1*16/8 = 16000, and
        // with a CompressRate of 4 it becomes 4000.
        this.ChunkSize = ((IAudioInfo)this.SourceFile.AudioInfo).SampleRate * ((IAudioInfo)this.SourceFile.AudioInfo).Channels * ((IAudioInfo)this.SourceFile.AudioInfo).SampleSize / 8;
        this.ChunkSize = (int)(this.ChunkSize / ((IAudioInfo)this.SourceFile.AudioInfo).CompressRate);
        if (!this.IsActive)
        {
            return;
        }
        Array chunk;
        this.SourceFile.ReadFile(this.ChunkSize, out chunk);
        // An empty read is not sent to the player.
        if (chunk.Length > 0)
        {
            this.Player.SendAudioArray(ref chunk);
        }
    }

    internal void StopPlayback(bool notify)
    {
        this.Player.Stop();
        if (this.SourceFile != null)
        {
            this.SourceFile.CloseFile();
        }
        this.IsActive = false;
        this.IsPaused = false;
        // Listeners are told only when notify is true; EndPlay passes true through StopAndNotify,
        // while StartPlayback passes false when it replaces a file.
        if (notify)
        {
            this.OnWavePlayerEnd();
        }
    }

    /// <summary>
    /// Stops the device but keeps the file open and IsActive set, so Resume continues reading from
    /// the file's current position.
    /// </summary>
    internal void Pause()
    {
        if (!this.IsActive)
        {
            return;
        }
        if (!this.IsPaused)
        {
            this.IsPaused = true;
            this.Player.Stop();
        }
    }

    internal void Resume(bool highSampleRate)
    {
        if (!this.IsActive)
        {
            return;
        }
        // Starts the device at 48000 Hz or 8000 Hz, mono, 16-bit, then sends two chunks at once;
        // every later chunk is sent only when the player raises RequestOnLoadArray.
        if (this.IsPaused)
        {
            this.IsPaused = false;
            if (highSampleRate)
            {
                this.Player.Start(48000, 1, 16, 0);
            }
            else
            {
                this.Player.Start(8000, 1, 16, 0);
            }
            this.ReadAndSendChunk();
            this.ReadAndSendChunk();
        }
    }

    /// <summary>
    /// Runs RunBackgroundTask on a new thread, so the file check and the start of playback do not
    /// block the caller.
    /// </summary>
    internal void StartBackgroundWork()
    {
        System.Threading.Thread worker = new System.Threading.Thread(new System.Threading.ThreadStart(this.RunBackgroundTask));
        worker.Start();
    }

    internal void RunBackgroundTask()
    {
        string fileName = "";
        // Picks one of six files by the current second: seconds 0 to 9 give 2, and second 37 gives
        // 37/10 + 2 = 5, that is calwavquest5.wav.
        int fileNumber = DateTime.Now.Second / 10 + 2;
        fileName = "calwavquest" + fileNumber + ".wav";
        // When EnsureDataFile reports false nothing is played; otherwise the file is played at the
        // low rate on the currently selected output, since the device name is empty.
        if (!AppResources.EnsureDataFile(BRALERIX.FormMainBRALERIX.ExportFolder + "\\Calwavquest\\", fileName, "Calwavquest"))
        {
            return;
        }
        this.StartPlayback(false, "", BRALERIX.FormMainBRALERIX.ExportFolder + "\\Calwavquest\\" + fileName);
    }

    internal delegate void PlaybackEndedHandler();
    internal virtual void OnWavePlayerEnd()
    {
        // Copied to a local so the handler cannot become null between the check and the call if it
        // is removed in the meantime.
        var handler = this.EndedHandler;
        if (handler != null)
        {
            handler();
        }
    }

    internal void PumpChunk()
    {
        this.ReadAndSendChunk();
    }

    internal void StopAndNotify()
    {
        this.StopPlayback(true);
    }

    internal void RequestChunk()
    {
        this.ReadAndSendChunk();
    }

    /// <summary>
    /// Copies sourcePath into request.wav in the Calwavquest folder under the export folder. Both
    /// files are registered. The target gets a series of format settings, and the source gets the
    /// VOX, G.721, G.723, G.726 and G.729 settings before it is opened. An empty source is closed
    /// and reported in a message box, and no target is created.
    /// </summary>
    internal void TranscodeFile(string sourcePath)
    {
        AudioFile3Class source = new AudioFile3Class();
        AudioFile3Class target = new AudioFile3Class();
        source.Register("Sample Licensee", "<NCT_LICENSE_KEY>");
        target.Register("Sample Licensee", "<NCT_LICENSE_KEY>");
        int mp2SampleRate = 44100;
        int mp2BitRate = 128;
        int mp2Channels = 2;
        int oggSampleRate = 44100;
        int oggChannels = 2;
        int oggNominalBitRate = 128;
        int oggMinBitRate = 128;
        int oggMaxBitRate = 128;
        int oggQuality = 300;
        int ac3SampleRate = 44100;
        int ac3BitRate = 192;
        int ac3Channels = 2;
        int imaSampleRate = 44100;
        int imaChannels = 2;
        int msAdpcmSampleRate = 48000;
        int msAdpcmChannels = 1;
        int gsmSampleRate = 8000;
        int voxSampleRate = 8000;
        int ulawSampleRate = 8000;
        int ulawChannels = 1;
        int alawSampleRate = 8000;
        int alawChannels = 1;
        int mpcSampleRate = 44100;
        int mpcChannels = 2;
        int mpcQuality = 5;
        int g721SampleRate = 8000;
        int g723SampleRate = 8000;
        int g723Mode = 3;
        int g726SampleRate = 8000;
        int g726Mode = 4;
        int g729SampleRate = 8000;
        target.SetFormatMP3(44100, 128, 2);
        target.SetFormatMP2(mp2SampleRate, mp2BitRate, mp2Channels);
        target.SetFormatOggVorbis(oggSampleRate, oggChannels, oggNominalBitRate, oggMinBitRate, oggMaxBitRate, oggQuality);
        target.SetFormatAC3(ac3SampleRate, ac3BitRate, ac3Channels);
        target.SetFormatIMAADPCM(imaSampleRate, imaChannels, 2);
        target.SetFormatMSADPCM(msAdpcmSampleRate, msAdpcmChannels);
        target.SetFormatGSM(gsmSampleRate);
        source.SetFormatVOX(voxSampleRate);
        target.SetFormatVOX(voxSampleRate);
        target.SetFormatULAW(ulawSampleRate, ulawChannels);
        target.SetFormatALAW(alawSampleRate, alawChannels);
        target.SetFormatMPC(mpcSampleRate, mpcChannels, (float)mpcQuality);
        source.SetFormatG721(g721SampleRate);
        target.SetFormatG721(g721SampleRate);
        source.SetFormatG723(g723SampleRate, g723Mode);
        target.SetFormatG723(g723SampleRate, g723Mode);
        source.SetFormatG726(g726SampleRate, g726Mode);
        target.SetFormatG726(g726SampleRate, g726Mode);
        source.SetFormatG729(g729SampleRate);
        target.SetFormatG729(g729SampleRate);
        source.OpenFile(sourcePath);
        if (Convert.ToInt64(((IAudioInfo)source.AudioInfo).Size) == 0L)
        {
            source.CloseFile();
            MessageBox.Show("" + sourcePath + "", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        target.CreateFile(BRALERIX.FormMainBRALERIX.ExportFolder + "\\Calwavquest\\request.wav", 15);
        // Chunk size follows the same formula as ReadAndSendChunk, taken from the source file's
        // format.
        int chunkSize = ((IAudioInfo)source.AudioInfo).SampleRate * ((IAudioInfo)source.AudioInfo).Channels * ((IAudioInfo)source.AudioInfo).SampleSize / 8;
        chunkSize = (int)(chunkSize / ((IAudioInfo)source.AudioInfo).CompressRate);
        // Reads until Position reaches Size; DoEvents lets the window process messages between
        // chunks, since the copy runs on the calling thread.
        while (Convert.ToInt64(((IAudioInfo)source.AudioInfo).Position) < Convert.ToInt64(((IAudioInfo)source.AudioInfo).Size))
        {
            Array chunk;
            source.ReadFile(chunkSize, out chunk);
            target.WriteFile(ref chunk);
            Application.DoEvents();
        }
        target.CloseFile();
        source.CloseFile();
    }

    /// <summary>
    /// Encodes wavePath into an MP3 of the same name beside it, then deletes the source file. A
    /// value of 48 selects 48000 Hz at 128 with one channel; any other value selects 16000 Hz at 48
    /// with one channel. No exceptions are caught here, so a failure before the delete leaves the
    /// source file in place and passes the exception to the caller.
    /// </summary>
    internal void ConvertToMp3(string wavePath, int sampleRateKhz)
    {
        AudioFile3Class source = new AudioFile3Class();
        AudioFile3Class target = new AudioFile3Class();
        source.Register("Sample Licensee", "<NCT_LICENSE_KEY>");
        target.Register("Sample Licensee", "<NCT_LICENSE_KEY>");
        if (sampleRateKhz == 48)
        {
            target.SetFormatMP3(48000, 128, 1);
        }
        else
        {
            target.SetFormatMP3(16000, 48, 1);
        }
        source.OpenFile(wavePath);
        target.CreateFile(Path.ChangeExtension(wavePath, ".mp3"), 2);
        int chunkSize = ((IAudioInfo)source.AudioInfo).SampleRate * ((IAudioInfo)source.AudioInfo).Channels * ((IAudioInfo)source.AudioInfo).SampleSize / 8;
        chunkSize = (int)(chunkSize / ((IAudioInfo)source.AudioInfo).CompressRate);
        while (Convert.ToInt64(((IAudioInfo)source.AudioInfo).Position) < Convert.ToInt64(((IAudioInfo)source.AudioInfo).Size))
        {
            Array chunk;
            source.ReadFile(chunkSize, out chunk);
            target.WriteFile(ref chunk);
            Application.DoEvents();
        }
        target.CloseFile();
        source.CloseFile();
        File.Delete(wavePath);
    }
}
