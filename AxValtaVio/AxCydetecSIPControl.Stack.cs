using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace AxValtaVio
{
    /// <summary>
    /// Second part of the control: the start that creates the stack, the requests the phone window
    /// makes, and the call-progress tones and audio devices. The stack calls back through
    /// ResipPhoneHandler, whose members are the On* callbacks in the first part.
    /// </summary>
    public partial class AxCydetecSIPControl : ResipPhoneHandler
    {
        // Buffer constants (RequestChangeBufferConstants)
        private int numberFragments = kDefaultNumberFragments;
        private int fragmentSize = kDefaultFragmentSize;
        private int msDuration = kDefaultMsDuration;

        // Set by RequestDND and RequestAutoAnswer
        private bool mDoNotDisturb;
        private bool mAutoAnswer;

        // Pause after the last digit before the collected number is dialled
        private const int kDialTimeout = 3000;

        // UI event code that dials the collected number at once
        private const int kSendEvent = 23;

        /// <summary>A tone as 16-bit samples at kDefaultSamplingRate, played in a loop.</summary>
        unsafe struct ToneTable
        {
            public short* samples;
            public uint length;
        }

        // DTMF frequency pairs, indexed by ESIPDTMFTones (0..9, Star, Hash)
        private static readonly int[] kDTMFLow = { 941, 697, 697, 697, 770, 770, 770, 852, 852, 852, 941, 941 };
        private static readonly int[] kDTMFHigh = { 1336, 1209, 1336, 1477, 1209, 1336, 1477, 1209, 1336, 1477, 1209, 1477 };

        private static ToneTable sDialtone = MakeTone(350, 440, 1000, 0);
        private static ToneTable sRingback = MakeTone(440, 480, 2000, 4000);
        private static ToneTable sRinging = MakeTone(440, 480, 1000, 2000);
        private static ToneTable[] sDTMF = MakeDTMFTones();

        private static unsafe ToneTable MakeTone(int f1, int f2, int msOn, int msOff)
        {
            int on = kDefaultSamplingRate * msOn / 1000;
            int all = on + kDefaultSamplingRate * msOff / 1000;
            ToneTable t;
            t.samples = (short*)Marshal.AllocHGlobal(all * 2);
            t.length = (uint)all;
            for (int i = 0; i < all; i++)
            {
                double x = 2 * Math.PI * i / kDefaultSamplingRate;
                t.samples[i] = (i < on) ? (short)(4000 * (Math.Sin(f1 * x) + Math.Sin(f2 * x))) : (short)0;
            }
            return t;
        }

        private static ToneTable[] MakeDTMFTones()
        {
            ToneTable[] tones = new ToneTable[kDTMFLow.Length];
            for (int i = 0; i < tones.Length; i++)
                tones[i] = MakeTone(kDTMFLow[i], kDTMFHigh[i], 1000, 0);
            return tones;
        }

        /// <summary>
        /// Creates the stack with this control as its handler. Settings (the account, the domain
        /// the dial timer dials into) are read under HKEY_CURRENT_USER at registryLocation. The
        /// stack reports OnRunning(true), upon which the host allows registration.
        /// </summary>
        public unsafe void Start(string registryLocation)
        {
            WriteToLog("Start() called");
            mRegistryLocation = registryLocation;
            mDialTimer = new System.Threading.Timer(new TimerCallback(DialTimer), null, Timeout.Infinite, Timeout.Infinite);
            mHandlerThunk = new HandlerThunk(this);
            mResipPhone = (ResipPhone*)Marshal.AllocHGlobal(sizeof(ResipPhone));
            *mResipPhone = new ResipPhone(this);
            mResipPhone->run();
        }

        protected override void Dispose(bool disposing)
        {
            unsafe
            {
                if (disposing && mResipPhone != null)
                    Finish();
            }
            base.Dispose(disposing);
        }

        /// <summary>Registers the account stored under general:UserName at general:Domain.</summary>
        public unsafe void RequestAllowSIPRegistration()
        {
            WriteToLog("RequestAllowSIPRegistration() called");
            mResipPhone->sipRegister("sip:" + GetRegistryString("general:UserName") + "@" + GetRegistryString("general:Domain"));
        }

        /// <summary>
        /// Stores a setting under the registry location; the stack and this control read them
        /// from there.
        /// </summary>
        public void RequestSetRegistryKey(ValtaVio.ERegistryValueType type, string key, string value, bool b)
        {
            WriteToLog("RequestSetRegistryKey() called");
            SetRegistryString(key, value);
        }

        public unsafe void RequestCall(int lineID, string uri, int proxyID, string displayName)
        {
            WriteToLog("RequestCall() called");
            WriteToLog("Line " + lineID.ToString());
            mNumberToDial = "";
            mResipPhone->sipCall(lineID, uri);
        }

        public unsafe void RequestTransfer(int lineID, string uri)
        {
            WriteToLog("RequestTransfer() called");
            mResipPhone->sipTransfer(lineID, uri);
        }

        /// <summary>
        /// Keypad from the host: codes 0..9, 10 (*) and 11 (#) are keys, 23 dials the digits
        /// collected at once. A key pressed with no line in focus first takes the lowest free
        /// line off hook. On a line in a call the key goes out as DTMF; on a line with dial tone
        /// it is collected, its tone played, and the number is dialled when the keys pause for
        /// kDialTimeout. Releasing a key ends its tone.
        /// </summary>
        public void RequestUIEvent(int code, bool down)
        {
            WriteToLog("RequestUIEvent() called");
            if (code == kSendEvent)
            {
                if (down && mNumberToDial.Length > 0)
                    mDialTimer.Change(0, Timeout.Infinite);
                return;
            }
            if (code < 0 || code > 11)
                return;

            if (down == false)
            {
                if (mLineWithFocus != -1 && mLineStates[mLineWithFocus] == ValtaVio.ESIPConnectionState.EDialToneDigitDialed)
                    StopAudioTone();
                return;
            }

            if (mLineWithFocus == -1)
            {
                for (int i = AXX_USER_LINE; i <= AXX_USER_LINE_MAX; i++)
                {
                    if ((mLineStates[i] == ValtaVio.ESIPConnectionState.EUnused) || (mLineStates[i] == ValtaVio.ESIPConnectionState.EHungUp))
                    {
                        RequestLineSelect(i);
                        break;
                    }
                }
                if (mLineWithFocus == -1)
                    return;
            }

            int line = mLineWithFocus;
            switch (mLineStates[line])
            {
                case ValtaVio.ESIPConnectionState.EEstablished:
                    RequestDTMF(line, (ValtaVio.ESIPDTMFTones)code, true, false);
                    break;

                case ValtaVio.ESIPConnectionState.EDialTone:
                case ValtaVio.ESIPConnectionState.EDialToneDigitDialed:
                    mNumberToDial += (code == 10) ? "*" : (code == 11) ? "#" : code.ToString();
                    StartAudioDTMF(code);
                    mDialTimer.Change(kDialTimeout, Timeout.Infinite);
                    if (mLineStates[line] == ValtaVio.ESIPConnectionState.EDialTone)
                    {
                        mLineStates[line] = ValtaVio.ESIPConnectionState.EDialToneDigitDialed;
                        if (OnNotifyLineState != null)
                        {
                            ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                            e.lineID = line;
                            e.connectionState = mLineStates[line];
                            OnNotifyLineState(this, e);
                        }
                    }
                    break;
            }
        }

        public void RequestMute(bool b)
        {
            WriteToLog("RequestMute() called");
            mIsMuted = b;
        }

        // Levels run 0..200 with 100 as unity; gains are reported on a 0..100 scale.
        public void RequestSpeakerVolumeLevel(int level)
        {
            WriteToLog("RequestSpeakerVolumeLevel() called");
            mSpeakerScaleFactor = level;
        }

        public void RequestMicrophoneVolumeLevel(int level)
        {
            WriteToLog("RequestMicrophoneVolumeLevel() called");
            mMicrophoneScaleFactor = level;
        }

        public int RequestCurrentSpeakerGain(int device)
        {
            return mSpeakerScaleFactor / 2;
        }

        public int RequestCurrentMicrophoneGain(int device)
        {
            return mMicrophoneScaleFactor / 2;
        }

        /// <summary>Audio from the stack for a line; dropped while the line has no audio path.</summary>
        public unsafe void OnRTPReceive(int lineID, byte* buf, int size)
        {
            WaveLib.FifoStream playerFifo = mLineFifos[lineID].mPlayerFifo;
            if ((mFinishing == false) && (playerFifo != null))
            {
                byte[] data = new byte[size];
                Marshal.Copy((IntPtr)buf, data, 0, size);
                playerFifo.Write(data, 0, size);
            }
        }

        /// <summary>Fills the stack's packet with the line's microphone audio at the microphone level, silence when there is none.</summary>
        public unsafe void OnRTPTransmit(int lineID, byte* buf, int size)
        {
            byte[] data = new byte[size];
            WaveLib.FifoStream recorderFifo = mLineFifos[lineID].mRecorderFifo;
            if (recorderFifo != null)
                recorderFifo.Read(data, 0, size);
            fixed (byte* p = data)
                Scale((short*)p, size / 2, mMicrophoneScaleFactor);
            Marshal.Copy(data, 0, (IntPtr)buf, size);
        }

        private static unsafe uint Scale(short* s, int count, int percent)
        {
            uint total = 0;
            for (int i = 0; i < count; i++)
            {
                int v = s[i] * percent / 100;
                v = Math.Max(short.MinValue, Math.Min(short.MaxValue, v));
                s[i] = (short)v;
                total += (uint)Math.Abs(v);
            }
            return (count > 0) ? total / (uint)count : 0;
        }

        /// <summary>
        /// Opens the player and the recorder if they are not open. Both run at the rates set in
        /// mPlayRate and mRecordRate, with numberFragments buffers of fragmentSize bytes.
        /// </summary>
        private void StartAudio()
        {
            WriteToLog("Starting audio");
            if (mPlayer == null)
            {
                mPlayer = new WaveLib.WaveOutPlayer(-1, new WaveLib.WaveFormat(mPlayRate, 16, 1), fragmentSize, numberFragments, new WaveLib.BufferFillEventHandler(AudioDataRequested));
            }
            if (mRecorder == null)
            {
                mRecorder = new WaveLib.WaveInRecorder(-1, new WaveLib.WaveFormat(mRecordRate, 16, 1), fragmentSize, numberFragments, new WaveLib.BufferDoneEventHandler(AudioDataArrived));
            }
            if (mAudioState == Stopped)
                mAudioState = Idle;
        }

        private unsafe void StartAudioDTMF(int tone)
        {
            StartAudioTone(sDTMF[tone].samples, sDTMF[tone].length);
        }

        private unsafe void StartAudioDialtone()
        {
            StartAudioTone(sDialtone.samples, sDialtone.length);
        }

        private unsafe void StartAudioRingback()
        {
            StartAudioTone(sRingback.samples, sRingback.length);
        }

        private unsafe void StartAudioRinging()
        {
            StartAudioTone(sRinging.samples, sRinging.length);
        }

        /// <summary>
        /// Player callback. Plays the current tone, the focused line's audio (or ringback while
        /// that line waits for early media), or every line mixed in conference; silence
        /// otherwise. The speaker level is applied and the output level kept for OnNotifyLevels.
        /// </summary>
        private unsafe void AudioDataRequested(IntPtr data, int size)
        {
            if ((null == mPlayBuffer) || (mPlayBuffer.Length < size))
                mPlayBuffer = new byte[size];
            Array.Clear(mPlayBuffer, 0, size);

            int line = mLineWithFocus;
            if (mAudioState == Tone && mCurrentToneLength > 0)
            {
                for (int i = 0; i < size; i++)
                {
                    mPlayBuffer[i] = mCurrentTone[mCurrentToneOffset];
                    mCurrentToneOffset = (mCurrentToneOffset + 1) % mCurrentToneLength;
                }
            }
            else if (mAudioState == InCall && line != -1 && mRingbackFlag[line])
            {
                byte* ringback = (byte*)sRingback.samples;
                for (int i = 0; i < size; i++)
                {
                    mPlayBuffer[i] = ringback[mCurrentRingbackOffset];
                    mCurrentRingbackOffset = (int)((mCurrentRingbackOffset + 1) % (sRingback.length * 2));
                }
            }
            else if (mAudioState == InCall && line != -1)
            {
                WaveLib.FifoStream playerFifo = mLineFifos[line].mPlayerFifo;
                if (playerFifo != null)
                    playerFifo.Read(mPlayBuffer, 0, size);
            }
            else if (mAudioState == InConference)
            {
                byte[] lineBuffer = new byte[size];
                fixed (byte* mix = mPlayBuffer, one = lineBuffer)
                {
                    for (int i = AXX_USER_LINE; i <= AXX_USER_LINE_MAX; i++)
                    {
                        WaveLib.FifoStream playerFifo = mLineFifos[i].mPlayerFifo;
                        if (playerFifo == null)
                            continue;
                        int n = playerFifo.Read(lineBuffer, 0, size) / 2;
                        for (int j = 0; j < n; j++)
                            ((short*)mix)[j] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, ((short*)mix)[j] + ((short*)one)[j]));
                    }
                }
            }

            fixed (byte* p = mPlayBuffer)
                mAverageOutputLevel = Scale((short*)p, size / 2, mSpeakerScaleFactor);
            Marshal.Copy(mPlayBuffer, 0, data, size);
        }

        /// <summary>Halves the rate of the 16-bit samples in src into the first num bytes of dst.</summary>
        private unsafe void resampleDown(byte[] dst, int num, byte[] src)
        {
            fixed (byte* d = dst, s = src)
            {
                for (int i = 0; i < num / 2; i++)
                    ((short*)d)[i] = (short)((((short*)s)[2 * i] + ((short*)s)[2 * i + 1]) / 2);
            }
        }

        /// <summary>
        /// Returns "" when no location is set, the key is missing or the value is absent.
        /// </summary>
        private string GetRegistryString(string s)
        {
            if (mRegistryLocation == null)
                return "";

            string result = "";
            Microsoft.Win32.RegistryKey requestedKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(mRegistryLocation);
            if (requestedKey != null)
            {
                object value = requestedKey.GetValue(s);
                if (value != null)
                    result = value.ToString();
                requestedKey.Close();
            }
            return result;
        }
    }
}
