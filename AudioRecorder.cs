/*
 * Records mono audio from a named input device straight into an MP3 file. StartRecording selects
 * the device, sets the file format, opens the file and then starts the device. Each block the
 * device finishes arrives in OnAudioReceived and is appended to the file until IsStopped is set.
 * StopRecording and ResumeRecording halt and restart the device around the same open file, and
 * StopAndClose stops the device and closes the file. Each of these steps returns an empty string
 * on success, or a message for the user with the exception also logged.
 */
using FenreNia;
using NCTAudioFile3Lib;
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal class AudioRecorder
{
    internal AudioFile3Class OutputFile;
    internal AudioRecord3Class Recorder;
    /// <summary>
    /// Set before the device is stopped and cleared before it starts, so blocks that arrive while
    /// stopped are dropped rather than written.
    /// </summary>
    internal bool IsStopped;
    /// <summary>
    /// Path without extension; StartRecording appends ".mp3" when it creates the file.
    /// </summary>
    internal string OutputPath;

    /// <summary>
    /// Creates the recorder component and the output file; every block the recorder finishes is
    /// written by OnAudioReceived.
    /// </summary>
    internal AudioRecorder()
    {
        this.Recorder = new AudioRecord3Class();
        this.OutputFile = new AudioFile3Class();
        this.Recorder.EndArrayRecord += new _IAudioRecord3Events_EndArrayRecordEventHandler(this.OnAudioReceived);
    }

    /// <summary>
    /// Selects the first input device whose name, with NUL characters removed, is a
    /// case-insensitive prefix of deviceName, then selects source 0 on it. Each pass sets
    /// devInputNum, and the loop's update step reads that device's name before advancing the index,
    /// so a match leaves the matching device selected: if device 0 matches, the index moves to 1
    /// and the loop ends with devInputNum still 0. With no match the last index tried stays
    /// selected and false is returned.
    /// </summary>
    internal bool FindInputDevice(string deviceName)
    {
        bool found = false;
        short deviceIndex = 0;
        try
        {
            for (; !found && deviceIndex <= this.Recorder.devInputCount; found = deviceName.ToUpper().StartsWith(this.Recorder.devInputName.Replace("\0", "").ToUpper()), deviceIndex++)
            {
                this.Recorder.devInputNum = deviceIndex;
            }
            string selectedName = this.Recorder.devInputName;
            this.Recorder.srcInputNum = 0;
        }
        catch (Exception error)
        {
            Logger.Log("gia" + error.ToString());
        }
        return found;
    }

    internal void OnAudioReceived(object sender)
    {
        if (this.IsStopped)
        {
            return;
        }
        Array audio = null;
        // The finished block is taken from the recorder and written at the current end of the open
        // output file.
        this.Recorder.ReceiveAudioArray(out audio);
        this.OutputFile.WriteFile(ref audio);
    }

    internal string StartRecording(bool highSampleRate, string deviceName, string outputPath)
    {
        string message = "";
        try
        {
            if (!this.FindInputDevice(deviceName))
            {
                message = "Unable to locate input device please exit and start the records wizard";
                return message;
            }
            // Cleared before Start so that OnAudioReceived does not discard the first finished
            // blocks.
            this.IsStopped = false;
            // The file format is set before CreateFile, and the device rate matches it: 48000 Hz
            // when highSampleRate is true, else 16000 Hz, mono, with 16-bit samples.
            if (highSampleRate)
            {
                this.OutputFile.SetFormatMP3(48000, 48, 1);
            }
            else
            {
                this.OutputFile.SetFormatMP3(16000, 48, 1);
            }
            this.OutputPath = outputPath;
            this.OutputFile.CreateFile(this.OutputPath + ".mp3", 2);
            this.Recorder.Start(highSampleRate ? 48000 : 16000, 1, 16);
        }
        catch (Exception error)
        {
            Logger.Log("gie" + error.ToString());
            message = "Unable to create file " + error.ToString() + "please exit and start the records wizard";
        }
        return message;
    }

    internal string StopRecording()
    {
        string message = "";
        try
        {
            // Set before Stop so that any block the device still reports is ignored; the file
            // stays open for ResumeRecording or StopAndClose.
            this.IsStopped = true;
            this.Recorder.Stop();
        }
        catch (Exception error)
        {
            Logger.Log("gif" + error.ToString());
            message = "Unable to stop recording device " + error.ToString() + "please exit and start the records wizard";
        }
        return message;
    }

    /// <summary>
    /// Starts the device again after StopRecording; the file is still open, so recording goes on
    /// at its end.
    /// </summary>
    internal string ResumeRecording(bool highSampleRate)
    {
        string message = "";
        try
        {
            this.IsStopped = false;
            this.Recorder.Start(highSampleRate ? 48000 : 16000, 1, 16);
        }
        catch (Exception error)
        {
            Logger.Log("ResumeRecording " + error.ToString());
            message = "Unable to restart recording device " + error.ToString() + "please exit and start the records wizard";
        }
        return message;
    }

    /// <summary>
    /// Stops the device and closes the file in two separate tries, so a failed stop still lets the
    /// close run; both failure messages are joined into the result.
    /// </summary>
    internal string StopAndClose()
    {
        string message = "";
        try
        {
            this.Recorder.Stop();
        }
        catch (Exception error)
        {
            Logger.Log("gil" + error.ToString());
            message = "Unable to stop recording device " + error.ToString() + "please exit and start the records wizard";
        }
        try
        {
            this.OutputFile.CloseFile();
        }
        catch (Exception closeError)
        {
            Logger.Log("gim" + closeError.ToString());
            message = message + "Unable to close file " + closeError.ToString() + "please exit and start the records wizard";
        }
        return message;
    }

}
