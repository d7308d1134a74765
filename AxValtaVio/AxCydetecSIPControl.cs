/*
 * Bridges a host UI and a native SIP phone stack reached through the unmanaged mResipPhone
 * pointer, tracking up to three user lines as indexes 1 to 3 of four-slot arrays. The host drives
 * it through the Request methods, which change the per-line state in mLineStates, raise
 * notification delegates and call into the stack. The stack reports back through the On methods,
 * which update the same state array and raise the matching notifications. Audio follows one state
 * value plus the line with focus: call, tone and conference setup create per-line FIFO streams and
 * start devices, while StopAudio disposes the devices and drops every FIFO. BeginInit must run
 * before any other member, and Finish waits for OnRunning(false) before freeing the phone.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxValtaVio
{
    public partial class AxCydetecSIPControl : Control, ISupportInitialize
    {
        // Events
        public ICydetecSIPControlEvents_OnNotifyEnableConferencingForLineEventHandler OnNotifyEnableConferencingForLine;
        /// <summary>
        /// These are public delegate fields, not C# events, so any holder can assign or invoke
        /// them; every raise site below tests for null first, so an unset notification is skipped.
        /// </summary>
        public ICydetecSIPControlEvents_OnNotifyRegisterEventHandler OnNotifyRegister;
        public ICydetecSIPControlEvents_OnNotifyLevelsEventHandler OnNotifyLevels;
        public ICydetecSIPControlEvents_OnNotifyLineInFocusEventHandler OnNotifyLineInFocus;
        public ICydetecSIPControlEvents_OnNotifyLineMessageEventHandler OnNotifyLineMessage;
        public ICydetecSIPControlEvents_OnNotifyLineHungUpEventHandler OnNotifyLineHungUp;
        public ICydetecSIPControlEvents_OnNotifyConnectedEventHandler OnNotifyConnected;
        public ICydetecSIPControlEvents_OnNotifyAddDiagnosticInformationEventHandler OnNotifyAddDiagnosticInformation;
        public ICydetecSIPControlEvents_OnNotifyAudioStateEventHandler OnNotifyAudioState;
        public ICydetecSIPControlEvents_OnNotifyEnableConferencingEventHandler OnNotifyEnableConferencing;
        public ICydetecSIPControlEvents_OnNotifyLineCallerIDEventHandler OnNotifyLineCallerID;
        public ICydetecSIPControlEvents_OnNotifyLineStateEventHandler OnNotifyLineState;
        public ICydetecSIPControlEvents_OnNotifyUsingCodecEventHandler OnNotifyUsingCodec;
        public ICydetecSIPControlEvents_OnNotifyCallRequestedEventHandler OnNotifyCallRequested;
        public ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEventHandler OnNotifyRegisterForProxyID;
        public ICydetecSIPControlEvents_OnNotifyRequestLineSelectEventHandler OnNotifyRequestLineSelect;
        public ICydetecSIPControlEvents_OnNotifyCalibrateAudioCompleteEventHandler OnNotifyCalibrateAudioComplete;
        public ICydetecSIPControlEvents_OnNotifyNATModeEventHandler OnNotifyNATMode;
        public ICydetecSIPControlEvents_OnNotifyXTunnelsEventHandler OnNotifyXTunnels;
        public ICydetecSIPControlEvents_OnNotifySecureModeEventHandler OnNotifySecureMode;
        public ICydetecSIPControlEvents_OnNotifyDTMFEventHandler OnNotifyDTMF;
        /// <summary>
        /// Where these plain EventHandler notifications are raised (off hook, on hook), the
        /// EventArgs argument is null, so handlers must not read it.
        /// </summary>
        public EventHandler OnNotifyRequestAudioTuningWizard;
        public EventHandler OnNotifyProtocolShutdownOk;
        public EventHandler OnNotifyRequestProvisioningDialog;
        public EventHandler OnNotifyOffHook;
        public EventHandler OnNotifyOnHook;
        public EventHandler OnNotifyRequestSettingsDialog;
        public AxHost.State OcxState;

        // Line and audio constants
        private const int AXX_MAX_LINES = 4;
        /// <summary>
        /// Arrays are sized AXX_MAX_LINES (4) so line IDs 1 to 3 index them directly; slot 0 is
        /// never chosen by RequestFreeLine and the user-line loops skip it.
        /// </summary>
        private const int AXX_USER_LINE = 1;
        private const int AXX_USER_LINE_MAX = 3;
        /// <summary>
        /// The rate the line FIFOs carry; AudioDataArrived resamples capture data only when
        /// mRecordRate differs from it.
        /// </summary>
        private const int kDefaultSamplingRate = 8000;
        /// <summary>
        /// Defaults restored by RequestChangeBufferConstants whenever the matching argument is zero
        /// or negative.
        /// </summary>
        private const int kDefaultNumberFragments = 4;
        private const int kDefaultFragmentSize = 256;
        private const int kDefaultMsDuration = 100;

        // Private data
        private bool mLoggingEnabled;
        /// <summary>
        /// Filled only by native stack callback plumbing; BeginInit sets it to null.
        /// </summary>
        private HandlerThunk mHandlerThunk;
        /// <summary>
        /// Points at unmanaged memory that Finish disposes and releases with Marshal.FreeHGlobal;
        /// every stack call dereferences it, so it must be set before those calls.
        /// </summary>
        private unsafe ResipPhone* mResipPhone;
        /// <summary>
        /// Set by OnRunning and polled by Finish's spin loop; volatile makes each pass of that loop
        /// reread it, so a change made by a stack callback is seen.
        /// </summary>
        private volatile bool mResipPhoneActive;
        /// <summary>
        /// True only inside Finish; most stack callbacks return early while it is set, so no
        /// notifications are raised during teardown.
        /// </summary>
        private bool mFinishing;

        /// <summary>
        /// Not read or written by any method of this class.
        /// </summary>
        private bool mAudioRunning;

        /// <summary>
        /// -1 means no line has focus; otherwise it is the line whose recorder FIFO receives
        /// microphone data in AudioDataArrived.
        /// </summary>
        private int mLineWithFocus;

        // scale factors for adjusting volume
        private int mSpeakerScaleFactor;
        /// <summary>
        /// Both scale factors start at 100 in BeginInit.
        /// </summary>
        private int mMicrophoneScaleFactor;

        // Microphone mute flag
        private bool mIsMuted;

        // Resampler
        unsafe private Resampler* mUpResampler;
        /// <summary>
        /// BeginInit places both resamplers in AllocHGlobal memory: the false constructor argument
        /// builds mUpResampler and true builds mDownResampler.
        /// </summary>
        unsafe private Resampler* mDownResampler;
        /// <summary>
        /// Scratch buffers kept across audio callbacks and regrown only when a larger block
        /// arrives.
        /// </summary>
        private byte[] mPlayResampleBuffer;		// play resample buffer
        private byte[] mRecordResampleBuffer;	// record resample buffer
        /// <summary>
        /// Both rates start at kDefaultSamplingRate in BeginInit.
        /// </summary>
        private int mPlayRate;			// sample rate that player device is running at
        private int mRecordRate;		// sample rate that recorder device is running at

        // Number to dial out (when user first takes off hook and wants dialtone)
        private string mNumberToDial;
        /// <summary>
        /// DialTimer has the TimerCallback shape; it reads mNumberToDial, which focus changes and
        /// hangups reset to empty.
        /// </summary>
        private System.Threading.Timer mDialTimer;

        // Registry location
        private string mRegistryLocation;

        // Audio players and recorder
        private WaveLib.WaveOutPlayer mPlayer;
        /// <summary>
        /// StopAudio disposes the player and recorder and sets both fields to null, so null means
        /// no device is open.
        /// </summary>
        private WaveLib.WaveInRecorder mRecorder;

        /// <summary>
        /// Current connection state of each line, indexed by line ID; the Request and On methods
        /// are the only writers shown.
        /// </summary>
        ValtaVio.ESIPConnectionState[] mLineStates;
        private bool[] mRingbackFlag;
        private int mCurrentRingbackOffset;

        /// <summary>
        /// Pair of per-line audio streams; a null member means that direction has no audio path for
        /// the line.
        /// </summary>
        class LineFifos
        {
            public WaveLib.FifoStream mPlayerFifo;
            public WaveLib.FifoStream mRecorderFifo;
        };
        /// <summary>
        /// One entry per slot, created once in BeginInit; StopAudio nulls the streams inside each
        /// entry but keeps the entries.
        /// </summary>
        LineFifos[] mLineFifos;

        // Player/Recorder callback variables
        private byte[] mPlayBuffer;
        /// <summary>
        /// Grows to the largest capture block seen and is reused, so a steady block size allocates
        /// once.
        /// </summary>
        private byte[] mRecordBuffer;
        /// <summary>
        /// Last reported mean absolute sample levels; only mAverageInputLevel is updated by
        /// AudioDataArrived.
        /// </summary>
        private uint mAverageOutputLevel;
        private uint mAverageInputLevel;

        // What audio state are we in?
        private const int Stopped = 0;
        /// <summary>
        /// Values of mAudioState: Stopped means devices disposed, Idle is set by StopAudioTone with
        /// devices left open, and only InCall lets AudioDataArrived forward microphone data.
        /// </summary>
        private const int Idle = 1;
        private const int Tone = 2;
        private const int InCall = 3;
        private const int InConference = 4;
        /// <summary>
        /// Starts as Stopped in BeginInit; StopAudio returns it to Stopped.
        /// </summary>
        private int mAudioState;

        // Current audio tone variables
        unsafe private byte* mCurrentTone;
        /// <summary>
        /// Tone length in bytes, not samples: StartAudioTone doubles the 16-bit sample count, so a
        /// 400-sample tone gives 800.
        /// </summary>
        private uint mCurrentToneLength;
        /// <summary>
        /// Byte position within the current tone, reset to 0 each time a tone starts.
        /// </summary>
        private uint mCurrentToneOffset;

        // Ctor
        public AxCydetecSIPControl()
        {
        }

        /// <summary>
        /// Resets every line to EUnused with no ringback or FIFOs, clears focus to -1, sets audio
        /// Stopped, both rates to 8000 Hz, scale factors to 100, logging off and mResipPhone to
        /// null.
        /// </summary>
        public virtual unsafe void BeginInit()
        {
            WriteToLog("BeginInit() called");

            //
            // Initialize object
            //
            mLineStates = new ValtaVio.ESIPConnectionState[AXX_MAX_LINES];
            int i;
            mRingbackFlag = new bool[AXX_MAX_LINES];	// Initialize to false
            mLineFifos = new LineFifos[AXX_MAX_LINES];

            // Each slot gets its own LineFifos object so later code can assign streams without
            // null-checking the entry itself.
            for (i = 0; i < AXX_MAX_LINES; i++)
            {
                mLineStates[i] = ValtaVio.ESIPConnectionState.EUnused; // Line idle
                mLineFifos[i] = new LineFifos();
                mLineFifos[i].mPlayerFifo = null;
                mLineFifos[i].mRecorderFifo = null;
                mRingbackFlag[i] = false;
            }
            mCurrentRingbackOffset = 0;
            mAudioState = Stopped;
            mLineWithFocus = -1;// No line has focus
            // AllocHGlobal returns raw memory of the struct's size; the assignment through the
            // pointer then writes a fully constructed Resampler into it.
            mUpResampler = (Resampler*)Marshal.AllocHGlobal(sizeof(Resampler));
            *mUpResampler = new Resampler(false); // Upsample
            mDownResampler = (Resampler*)Marshal.AllocHGlobal(sizeof(Resampler));
            *mDownResampler = new Resampler(true); // Downsample
            mPlayRate = kDefaultSamplingRate;
            mRecordRate = kDefaultSamplingRate;
            mSpeakerScaleFactor = 100;
            mMicrophoneScaleFactor = 100;

            // Set data
            mAverageInputLevel = 0;
            mAverageOutputLevel = 0;
            mLoggingEnabled = false;
            mNumberToDial = "";

            mHandlerThunk = null;
            mResipPhone = null;
        }

        /// <summary>
        /// Only logs; all setup is done in BeginInit.
        /// </summary>
        public virtual void EndInit()
        {
            WriteToLog("EndInit() called");
        }

        /// <summary>
        /// Teardown order matters: audio devices stop first, mFinishing is set so stack callbacks
        /// arriving meanwhile return early, and the stack is asked to clean up before it is
        /// destroyed.
        /// </summary>
        public unsafe void Finish()
        {
            WriteToLog("Finishing");

            StopAudio();

            mFinishing = true;
            // After this request the empty loop that follows spins on the calling thread until
            // OnRunning(false) clears mResipPhoneActive.
            mResipPhone->requestCleanup();

            while (mResipPhoneActive) ;

            mResipPhone->destroyLinephone();
            // Disposes the native phone struct, frees its HGlobal block and clears the field so
            // later code sees null.
            ResipPhone* phone = mResipPhone;
            if (phone != null)
            {
                phone->Dispose();
                Marshal.FreeHGlobal((IntPtr)phone);
                mResipPhone = null;
            }
            // Cleared before OnRunning(false) because OnRunning suppresses OnNotifyConnected while
            // mFinishing is true; this way hosts receive connected = false.
            mFinishing = false;

            OnRunning(false);
        }

        // Change buffer constants (e.g. numberFragments)
        public void RequestChangeBufferConstants(int nf, int fs, int mbd)
        {
            WriteToLog("RequestChangeBufferConstants() called");

            // Each argument replaces its setting only when positive; zero or negative restores the
            // default, so (0, 512, -1) yields 4 fragments of 512 with a 100 ms duration.
            if (nf > 0)
                numberFragments = nf;
            else
                numberFragments = kDefaultNumberFragments;

            if (fs > 0)
                fragmentSize = fs;
            else
                fragmentSize = kDefaultFragmentSize;

            if (mbd > 0)
                msDuration = mbd;
            else
                msDuration = kDefaultMsDuration;
        }

        // Request monitored transfer
        public void RequestMonitoredTransfer(int line1, int line2)
        {
            WriteToLog("RequestMonitoredTransfer() called");
            WriteToLog("Line1 " + line1.ToString());
            WriteToLog("Line2 " + line2.ToString());
        }

        public void RequestShowHeadless(bool b)
        {
            WriteToLog("RequestShowHeadless() called");
        }

        /// <summary>
        /// With b2 true a local DTMF tone for the digit is started; otherwise call audio for the
        /// line is (re)started. Either way the digit is then sent to the stack with b1 passed
        /// through unchanged.
        /// </summary>
        public unsafe void RequestDTMF(int line, ValtaVio.ESIPDTMFTones type, bool b1, bool b2)
        {
            WriteToLog("RequestDTMF() called");

            if (b2 == true)
            {
                StartAudioDTMF((int)type);
            }
            else
            {
                StartAudioCall(line);
            }
            mResipPhone->sipSendDTMF((int)type, line, b1);
        }

        // Request auto conferecing
        public void RequestAutoConference(bool doIt)
        {
            WriteToLog("RequestAutoConference() called");
        }

        // Request line hangup
        public unsafe void RequestLineHangup(int lineID)
        {
            WriteToLog("RequestLineHangup() called");
            WriteToLog("Line " + lineID.ToString());
            if ((lineID >= AXX_USER_LINE) && (lineID <= AXX_USER_LINE_MAX))
            {
                // Lines with no call yet, or already hanging up or hung up, go straight to EHungUp
                // without a stack request; every other state, including values not listed, becomes
                // EHangingUp and is handed to the stack.
                switch (mLineStates[lineID])
                {
                    case ValtaVio.ESIPConnectionState.EUnused:
                    case ValtaVio.ESIPConnectionState.EDialTone:
                    case ValtaVio.ESIPConnectionState.EHangingUp:
                    case ValtaVio.ESIPConnectionState.EHungUp:
                        mLineStates[lineID] = ValtaVio.ESIPConnectionState.EHungUp;
                        break;

                    case ValtaVio.ESIPConnectionState.EDialToneDigitDialed:
                    case ValtaVio.ESIPConnectionState.EPreincoming:
                    case ValtaVio.ESIPConnectionState.EPreincomingRTPReady:
                    case ValtaVio.ESIPConnectionState.EIncoming:
                    case ValtaVio.ESIPConnectionState.EPredial:
                    case ValtaVio.ESIPConnectionState.EPredialRTPReady:
                    case ValtaVio.ESIPConnectionState.EConnecting:
                    case ValtaVio.ESIPConnectionState.ETrying:
                    case ValtaVio.ESIPConnectionState.ETryingSessionProgress:
                    case ValtaVio.ESIPConnectionState.ERinging:
                    case ValtaVio.ESIPConnectionState.EForwarding:
                    case ValtaVio.ESIPConnectionState.EQueued:
                    case ValtaVio.ESIPConnectionState.EAnswering:
                    case ValtaVio.ESIPConnectionState.EReestablishing:
                    case ValtaVio.ESIPConnectionState.EEstablished:
                    case ValtaVio.ESIPConnectionState.EPlacingOnHold:
                    case ValtaVio.ESIPConnectionState.EOnHold:
                    case ValtaVio.ESIPConnectionState.EForwardingToAnsweringMachine:
                    case ValtaVio.ESIPConnectionState.EBusy:
                    case ValtaVio.ESIPConnectionState.EReorder:
                    case ValtaVio.ESIPConnectionState.EBusyHangingUp:
                    default:
                    mLineStates[lineID] = ValtaVio.ESIPConnectionState.EHangingUp;
                        break;
                }

                // The state event is raised before the stack call, so listeners see EHangingUp or
                // EHungUp before anything happens at the SIP side.
                if (OnNotifyLineState != null)
                {
                    ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                    e.lineID = lineID;
                    e.connectionState = mLineStates[lineID];
                    OnNotifyLineState(this, e);
                }

                if (mLineStates[lineID] == ValtaVio.ESIPConnectionState.EHangingUp)
                {
                    mResipPhone->sipHangUp(lineID);
                }
                else if (mLineStates[lineID] == ValtaVio.ESIPConnectionState.EHungUp)
                {
                    if (OnNotifyLineHungUp != null)
                    {
                        ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e = new ICydetecSIPControlEvents_OnNotifyLineHungUpEvent();
                        e.lineID = lineID;
                        OnNotifyLineHungUp(this, e);
                    }

                    // Update audio
                    if (mLineWithFocus == lineID)
                    {
                        mLineWithFocus = -1;
                        mNumberToDial = "";
                        StopAudio();
                    }

                    if (mAudioState == InConference)
                    {
                        // Check if there are more than one line in call after this line has hung up
                        int i;
                        for (i = AXX_USER_LINE; i <= AXX_USER_LINE_MAX; i++)
                            if (mLineStates[i] == ValtaVio.ESIPConnectionState.EEstablished)
                                break;

                        // Yes - more in conference
                        if (i >= AXX_USER_LINE && i <= AXX_USER_LINE_MAX)
                        {
                            StartAudioCall(i);
                        }
                    }
                }
            }
        }

        // Request line select
        public unsafe void RequestLineSelect(int lineID)
        {
            WriteToLog("RequestLineSelect() called");
            WriteToLog("Line " + lineID.ToString());
            // Reselecting the focused line is a no-op: no events, no state change.
            if (lineID == mLineWithFocus)
            {
                WriteToLog("Requesting line select for current line with focus - ignoring");
                return;
            }

            if (OnNotifyRequestLineSelect != null)
            {
                ICydetecSIPControlEvents_OnNotifyRequestLineSelectEvent e = new ICydetecSIPControlEvents_OnNotifyRequestLineSelectEvent();
                e.lineID = lineID;
                // The request event always reports requestFromRemoteControl as true.
                e.requestFromRemoteControl = true;
                OnNotifyRequestLineSelect(this, e);
            }

            // Moving from no focus to a line is treated as going off hook, so OnNotifyOffHook is
            // raised only on that first selection.
            if (mLineWithFocus == -1)	// Line wasn't away before
            {
                if (OnNotifyOffHook != null)
                {
                    WriteToLog("Taking phone off hook");
                    OnNotifyOffHook(this, null);
                }
            }

            mLineWithFocus = lineID;
            mNumberToDial = "";

            // An incoming call is answered by marking EAnswering here and calling sipPickup after
            // listeners are told; an established call gets its audio and a stack release; a
            // connecting line is left as is.
            switch (mLineStates[lineID])
            {
                case ValtaVio.ESIPConnectionState.EIncoming:		// Line select on answer
                    mLineStates[lineID] = ValtaVio.ESIPConnectionState.EAnswering;
                    break;

                case ValtaVio.ESIPConnectionState.EConnecting:
                    break;

                case ValtaVio.ESIPConnectionState.EEstablished:
                    StartAudioCall(lineID);
                    mResipPhone->sipRelease(lineID);
                    mLineStates[lineID] = ValtaVio.ESIPConnectionState.EEstablished;
                    break;

                // Any other state, including EUnused, EHungUp and EOnHold, is treated as going off
                // hook on that line: it gets dial tone.
                default:
                    mLineStates[lineID] = ValtaVio.ESIPConnectionState.EDialTone;
                    StartAudioDialtone();
                    break;
            }

            // No state event is raised for an established line, since its state is unchanged;
            // listeners still get the focus event below.
            if (OnNotifyLineState != null && mLineStates[lineID] != ValtaVio.ESIPConnectionState.EEstablished)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = lineID;
                e.connectionState = mLineStates[lineID];
                OnNotifyLineState(this, e);
            }

            if (mLineStates[lineID] == ValtaVio.ESIPConnectionState.EAnswering)
            {
                mResipPhone->sipPickup(lineID);
            }

            // Raised last, after any answer request, carrying the newly focused line ID.
            if (OnNotifyLineInFocus != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineInFocusEvent e = new ICydetecSIPControlEvents_OnNotifyLineInFocusEvent();
                e.lineID = mLineWithFocus;
                OnNotifyLineInFocus(this, e);
            }
                
        }

        // Talk button pushed/released
        public void RequestTalkPushed(bool b)
        {
            WriteToLog("RequestTalkPushed() called");
        }

        // Dial a digit on a line
        public void RequestDigitDialed(int line, bool b)
        {
            WriteToLog("RequestDigitDialed() called");
        }

        public void RequestSilenceDetectionLevel(int val)
        {
            WriteToLog("RequestSilenceDetectionLevel() called");
        }

        public void RequestAllowCodec(int val, bool b)
        {
            WriteToLog("RequestAllowCodec() called");
        }

        /// <summary>
        /// StopAudio runs first, so every line FIFO is null and the devices are closed before the
        /// conference set is built.
        /// </summary>
        public unsafe void RequestEnableConferencing(bool b)
        {
            WriteToLog("RequestEnableConferencing() called");

            StopAudio();

            int i;
            int count = 0;
            for (i = AXX_USER_LINE; i <= AXX_USER_LINE_MAX; i++)
            {
                WriteToLog("Found line " + i.ToString());
                // Both established and held lines count toward the conference; each one gets its
                // own enable notification.
                if (mLineStates[i] == ValtaVio.ESIPConnectionState.EEstablished ||
                    mLineStates[i] == ValtaVio.ESIPConnectionState.EOnHold)
                {
                    count += 1;
                    if (OnNotifyEnableConferencingForLine != null)
                    {
                        ICydetecSIPControlEvents_OnNotifyEnableConferencingForLineEvent e = new ICydetecSIPControlEvents_OnNotifyEnableConferencingForLineEvent();
                        e.lineID = i;
                        e.enable = true;
                        OnNotifyEnableConferencingForLine(this, e);
                    }
                }
            }
            WriteToLog("Number of lines to conference: " + count.ToString());

            WriteToLog("Starting audio conference...");
            if (mAudioState != Stopped)
            {
                WriteToLog("WARNING: audio was already running; what if BRALERIX changed the audio device?");
            }

            // Held lines are released back to EEstablished, and each established line gets a
            // player FIFO; recorder FIFOs are not created here, and AudioDataArrived only writes
            // while InCall.
            for (i = AXX_USER_LINE; i <= AXX_USER_LINE_MAX; i++)
            {
                mRingbackFlag[i] = false;
                if (mLineStates[i] == ValtaVio.ESIPConnectionState.EOnHold)
                {
                    WriteToLog("Changing from EOnHold to EEstablished on line:" + i.ToString());
                    mResipPhone->sipRelease(i);
                    mLineStates[i] = ValtaVio.ESIPConnectionState.EEstablished;
                }

                if ((mLineStates[i] == ValtaVio.ESIPConnectionState.EEstablished) && 
                    (mLineFifos[i].mPlayerFifo == null))
                {
                    // Create new player now - resetting is not fast enough?
                    mLineFifos[i].mPlayerFifo = new WaveLib.FifoStream();
                }
            }

            mAudioState = InConference;
        }

        public void RequestDurationUntilForwardToVoiceMail(int val)
        {
            WriteToLog("RequestDurationUntilForwardToVoiceMail() called");
        }

        public void RequestDND(bool b)
        {
            WriteToLog("RequestDND() called");
            // Read by RequestFreeLine, which then refuses every incoming call.
            mDoNotDisturb = b;
        }

        public void RequestAutoAnswer(bool b)
        {
            WriteToLog("RequestAutoAnswer() called");
            // Read by OnCallIncoming, which selects the ringing line and thereby answers it.
            mAutoAnswer = b;
        }

        public unsafe void RequestIgnore(int val)
        {
            WriteToLog("RequestIgnore() called");
            // Hangs up the given line at the stack without changing mLineStates or raising events
            // here.
            mResipPhone->sipHangUp(val);
        }

        public void RequestSendToVoiceMail(int val)
        {
            WriteToLog("RequestSendToVoiceMail() called");
        }

        public void RequestSecureLine(int line, bool b)
        {
            WriteToLog("RequestSecureLine() called");
        }

        public void RequestProvisioningAccountCreate(string s)
        {
            WriteToLog("RequestProvisioningAccountCreate() called");
        }

        public void NotifySettingsChanged()
        {
            WriteToLog("NotifySettingsChanged() called");
        }

        public void NotifyApplicationClose()
        {
            WriteToLog("NotifyApplicationClose() called");
        }

        public void RequestReloadSettings(ValtaVio.EReloadSettingsType type)
        {
            WriteToLog("RequestReloadSettings() called");

            // Each listed type is logged as ignored; any other value leaves the switch without a
            // log line.
            switch (type)
            {
                case ValtaVio.EReloadSettingsType.EGeneral:
                    WriteToLog("RequestReloadSettings() for EGeneral ignored");
                    break;

                case ValtaVio.EReloadSettingsType.EProxy:
                    WriteToLog("RequestReloadSettings() for EProxy ignored");
                    break;

                case ValtaVio.EReloadSettingsType.EXTunnels:
                    WriteToLog("RequestReloadSettings() for EXTunnels ignored");
                    break;

                case ValtaVio.EReloadSettingsType.EMenu:
                    WriteToLog("RequestReloadSettings() for EMenu ignored");
                    break;

                case ValtaVio.EReloadSettingsType.EXVox:
                    WriteToLog("RequestReloadSettings() for EXVox ignored");
                    break;

            }
        }

        // Further from API callbacks
        public void SetRingbackOnLine(int line)
        {
            mRingbackFlag[line] = true;
        }

        /// <summary>
        /// Called by the stack for an incoming call. The search runs from line 3 down to line 1 and
        /// takes the first line that is EUnused or EHungUp, so the highest-numbered free line is
        /// chosen. Returns 0 while finishing, in do-not-disturb or when all three lines are busy.
        /// </summary>
        public int RequestFreeLine()
        {
            if (mFinishing == true || mDoNotDisturb)
                return 0;

            int i;
            int j = 0;
            for (i = AXX_MAX_LINES - 1; (i > 0) && (j == 0); i--)
            {
                if ((mLineStates[i] == ValtaVio.ESIPConnectionState.EUnused) || (mLineStates[i] == ValtaVio.ESIPConnectionState.EHungUp))
                {
                    j = i;
                }
            }

            if (j == 0)
                return 0;

            // The chosen line is marked EPreincoming and announced to listeners.
            if (OnNotifyLineState != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = j;
                mLineStates[j] = ValtaVio.ESIPConnectionState.EPreincoming;
                e.connectionState = ValtaVio.ESIPConnectionState.EPreincoming;
                OnNotifyLineState(this, e);
            }

            return j;
        }

        public void OnEnableConferencingForLine()
        {
        }

        /// <summary>
        /// Ignored while finishing; otherwise both registration notifications carry the same
        /// result.
        /// </summary>
        public void OnRegistered(bool b)
        {
            if (mFinishing == true)
                return;

            // In case anyone uses the ERegisterResult object, just mark as registered
            if (OnNotifyRegisterForProxyID != null)
            {
                ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEvent e = new ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEvent();
                // proxyID is always 0, and false maps to ERegisterUnknown rather than an explicit
                // failure value.
                e.proxyID = 0;
                if (b == true)
                    e.registered = ValtaVio.ERegistration.ERegistered;
                else
                    e.registered = ValtaVio.ERegistration.ERegisterUnknown;
                OnNotifyRegisterForProxyID(this, e);
            }

            if (OnNotifyRegister != null)
            {
                ICydetecSIPControlEvents_OnNotifyRegisterEvent e = new ICydetecSIPControlEvents_OnNotifyRegisterEvent();
                if (b == true)
                    e.registered = ValtaVio.ERegistration.ERegistered;
                else
                    e.registered = ValtaVio.ERegistration.ERegisterUnknown;
                OnNotifyRegister(this, e);
            }
        }

        /// <summary>
        /// Ignored while finishing; the codec is always reported with codecMagicNumber 0.
        /// </summary>
        public void OnCallEstablished(int lineID)
        {
            if (mFinishing == true)
                return;

            WriteToLog("OnCallEstablished");

            if (OnNotifyUsingCodec != null)
            {
                ICydetecSIPControlEvents_OnNotifyUsingCodecEvent e = new ICydetecSIPControlEvents_OnNotifyUsingCodecEvent();
                e.lineID = lineID;
                e.codecMagicNumber = 0;
                OnNotifyUsingCodec(this, e);
            }

            // StopAudio must run before StartAudioCall because StartAudioCall does nothing while
            // audio is already InCall; the full restart also drops any ringback or tone devices
            // and recreates FIFOs for this line only.
            mLineStates[lineID] = ValtaVio.ESIPConnectionState.EEstablished;

            StopAudio();
            StartAudioCall(lineID);

            if (OnNotifyLineState != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = lineID;
                e.proxyID = 0;
                e.connectionState = mLineStates[lineID];
                e.popToTop = false;
                OnNotifyLineState(this, e);
            }
        }

        /// <summary>
        /// Marks the line EConnecting, a state RequestLineSelect leaves unchanged when the line is
        /// selected.
        /// </summary>
        public void OnCallDialing(int lineID)
        {
            if (OnNotifyLineState != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = lineID;
                mLineStates[lineID] = ValtaVio.ESIPConnectionState.EConnecting;
                e.connectionState = ValtaVio.ESIPConnectionState.EConnecting;
                OnNotifyLineState(this, e);
            }
        }

        public void OnCallRinging(int lineID)
        {
            if (mFinishing == true)
                return;

            // Ringback audio starts before listeners are told the line is ringing.
            StartAudioRingback();

            if (OnNotifyLineState != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = lineID;
                e.proxyID = 0;
                mLineStates[lineID] = ValtaVio.ESIPConnectionState.ERinging;
                e.connectionState = ValtaVio.ESIPConnectionState.ERinging;
                e.popToTop = false;
                OnNotifyLineState(this, e);
            }
        }

        /// <summary>
        /// Listeners hear EBusy first; all audio is stopped afterwards.
        /// </summary>
        public void OnCallBusy(int lineID)
        {
            if (mFinishing == true)
                return;

            if (OnNotifyLineState != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = lineID;
                e.proxyID = 0;
                mLineStates[lineID] = ValtaVio.ESIPConnectionState.EBusy;
                e.connectionState = ValtaVio.ESIPConnectionState.EBusy;
                e.popToTop = false;
                OnNotifyLineState(this, e);
            }

            StopAudio();
        }

        /// <summary>
        /// Event order is line message, state EHungUp, line hung up, then on hook. Focus is cleared
        /// unless another line's call is in focus.
        /// </summary>
        public void OnCallHangup(int lineID)
        {
            if (mFinishing == true)
                return;

            if (OnNotifyLineMessage != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineMessageEvent e = new ICydetecSIPControlEvents_OnNotifyLineMessageEvent();
                e.lineID = lineID;
                e.lineMessage = ValtaVio.ELineMessage.EMessageHungUp;
                OnNotifyLineMessage(this, e);
            }

            if (OnNotifyLineState != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = lineID;
                e.proxyID = 0;
                mLineStates[lineID] = ValtaVio.ESIPConnectionState.EHungUp;
                e.connectionState = ValtaVio.ESIPConnectionState.EHungUp;
                e.popToTop = false;
                OnNotifyLineState(this, e);
            }

            if (OnNotifyLineHungUp != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e = new ICydetecSIPControlEvents_OnNotifyLineHungUpEvent();
                e.lineID = lineID;
                OnNotifyLineHungUp(this, e);
            }

            if (OnNotifyOnHook != null)
            {
                OnNotifyOnHook(this, null);
            }

            // Captured before StopAudio, which resets mAudioState to Stopped and would otherwise
            // hide that a conference was running.
            bool wasInConference = (mAudioState == InConference);

            // A line hanging up in the background leaves the call in focus and its audio alone.
            if (mAudioState != InCall || mLineWithFocus == lineID)
            {
                mLineWithFocus = -1;
                StopAudio();
            }

            if (wasInConference)
            {
                // Check if there are more than one line in call after this line has hung up
                int i;
                // Finds the first remaining established line; with none the loop ends at i = 4 and
                // the range test fails.
                for (i = AXX_USER_LINE; i <= AXX_USER_LINE_MAX; i++)
                    if (mLineStates[i] == ValtaVio.ESIPConnectionState.EEstablished)
                        break;

                // Yes - more in conference
                if (i >= AXX_USER_LINE && i <= AXX_USER_LINE_MAX)
                {
                    // The surviving line takes focus and gets regular call audio.
                    mLineWithFocus = i;
                    StartAudioCall(i);
                }
            }

            // Reports the resulting focus, which is -1 when no line is left in a call.
            if (OnNotifyLineInFocus != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineInFocusEvent e = new ICydetecSIPControlEvents_OnNotifyLineInFocusEvent();
                e.lineID = mLineWithFocus;
                OnNotifyLineInFocus(this, e);
            }
        }

        public unsafe void OnCallIncoming(int lineID, SipInfo* callerID)
        {
            int i;
            // Any pending ringback on every user line is cancelled when a call arrives.
            for (i = AXX_USER_LINE; i <= AXX_USER_LINE_MAX; i++)
            {
                mRingbackFlag[i] = false;
            }

            if (OnNotifyUsingCodec != null)
            {
                ICydetecSIPControlEvents_OnNotifyUsingCodecEvent e = new ICydetecSIPControlEvents_OnNotifyUsingCodecEvent();
                e.lineID = lineID;
                e.codecMagicNumber = 0;
                OnNotifyUsingCodec(this, e);
            }

            // Ringing audio starts before caller ID and state notifications are raised.
            StartAudioRinging();

            if (OnNotifyLineCallerID != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineCallerIDEvent e = new ICydetecSIPControlEvents_OnNotifyLineCallerIDEvent();
                e.lineID = lineID;
                // new string(char*) copies the native text up to its terminating null character.
                e.callerIDName = new string(callerID->getDisplayName());
                e.callerIDSIPURL = new string(callerID->getDisplayName());
                OnNotifyLineCallerID(this, e);
            }

            // Two state events are raised back to back with the same event object,
            // EPreincomingRTPReady then EIncoming; a listener that keeps the object will later see
            // EIncoming in it.
            if (OnNotifyLineState != null)
            {
                ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                e.lineID = lineID;
                mLineStates[lineID] = ValtaVio.ESIPConnectionState.EPreincomingRTPReady;
                e.connectionState = ValtaVio.ESIPConnectionState.EPreincomingRTPReady;
                OnNotifyLineState(this, e);

                mLineStates[lineID] = ValtaVio.ESIPConnectionState.EIncoming;
                e.connectionState = ValtaVio.ESIPConnectionState.EIncoming;
                OnNotifyLineState(this, e);
            }

            // Auto-answer selects the ringing line, which answers it.
            if (mAutoAnswer)
                RequestLineSelect(lineID);
        }

        /// <summary>
        /// Ignored while finishing. A successful transfer goes through the normal hangup path for
        /// the line; a failed one releases the line at the stack and marks it EEstablished again.
        /// </summary>
        public unsafe void OnCallTransfer(int lineID, bool isSuccess)
        {
            if (mFinishing == true)
                return;

            if (isSuccess == true)
            {
                WriteToLog("Transfer successful");
                RequestLineHangup(lineID);
            }
            else
            {
                WriteToLog("Transfer failed");
                mResipPhone->sipRelease(lineID);
                mLineStates[lineID] = ValtaVio.ESIPConnectionState.EEstablished;

                if (OnNotifyLineState != null)
                {
                    ICydetecSIPControlEvents_OnNotifyLineStateEvent e = new ICydetecSIPControlEvents_OnNotifyLineStateEvent();
                    e.lineID = lineID;
                    e.connectionState = mLineStates[lineID];
                    OnNotifyLineState(this, e);
                }
            }
        }

        public unsafe void OnLineMessage(SipInfo* m)
        {
        }

        /// <summary>
        /// Sets the flag Finish polls; OnNotifyConnected is suppressed while finishing, so hosts
        /// only hear about start and stop outside teardown.
        /// </summary>
        public void OnRunning(bool b)
        {
            if (b == true)
            {
                WriteToLog("OnRunning: started");
            }
            else
            {
                WriteToLog("OnRunning: stopped");
            }

            mResipPhoneActive = b;

            if ((mFinishing == false) && (OnNotifyConnected != null))
            {
                ICydetecSIPControlEvents_OnNotifyConnectedEvent e = new ICydetecSIPControlEvents_OnNotifyConnectedEvent();
                e.connected = b;
                OnNotifyConnected(this, e);
            }
        }

        public void OnAddDiagnosticInformation()
        {
        }

        public void OnUsingCodec()
        {
        }

        /// <summary>
        /// Ignored while finishing or without a listener; discoveringNAT is always false in the
        /// event.
        /// </summary>
        public void OnNATMode(int type, bool preservePort)
        {
            if ((mFinishing == false) && (OnNotifyNATMode != null))
            {
                ICydetecSIPControlEvents_OnNotifyNATModeEvent e = new ICydetecSIPControlEvents_OnNotifyNATModeEvent();
                e.discoveringNAT = false;

                // Stack codes 2 to 8 map to named NAT modes; any other code is reported as
                // ENotDiscoveredNAT.
                switch (type)
                {
                    case 2:
                        e.nATMode = ValtaVio.ENATMode.EOpenIP;
                        break;

                    case 3:
                        e.nATMode = ValtaVio.ENATMode.EBlockedNAT;
                        break;

                    case 4:
                        e.nATMode = ValtaVio.ENATMode.EFullConeNAT;
                        break;

                    case 5:
                        e.nATMode = ValtaVio.ENATMode.ERestrictedConeNAT;
                        break;

                    case 6:
                        e.nATMode = ValtaVio.ENATMode.EPortRestrictedConeNAT;
                        break;

                    case 7:
                        e.nATMode = ValtaVio.ENATMode.ESymmetricNAT;
                        break;

                    case 8:
                        e.nATMode = ValtaVio.ENATMode.ESymmetricFirewall;
                        break;
                    default:
                        e.nATMode = ValtaVio.ENATMode.ENotDiscoveredNAT;
                        break;
                }
                OnNotifyNATMode(this, e);
            }
        }

        public void OnXTunnels(bool b)
        {
            if (mFinishing == true)
                return;

            ICydetecSIPControlEvents_OnNotifyXTunnelsEvent e = new ICydetecSIPControlEvents_OnNotifyXTunnelsEvent();
            // false maps to EXTunnelsNotEngaged and true to EXTunnelsConnected.
            e.xTunnels = (b == false) ? ValtaVio.EXTunnelsConnect.EXTunnelsNotEngaged : ValtaVio.EXTunnelsConnect.EXTunnelsConnected;
            if (OnNotifyXTunnels != null)
            {
                OnNotifyXTunnels(this, e);
            }
        }

        public void OnDTMF(int id, byte @event, uint volume, uint duration)
        {
            if (mFinishing == true)
                return;

            if (OnNotifyDTMF != null)
            {
                ICydetecSIPControlEvents_OnNotifyDTMFEvent e = new ICydetecSIPControlEvents_OnNotifyDTMFEvent();
                e.lineID = id;
                // The byte is cast to the tone enum as is, so a code outside the enum's named
                // values passes through unchanged.
                e.@event = (ValtaVio.ESIPDTMFTones)@event;
                e.volume = volume;
                e.duration = duration;
                OnNotifyDTMF(this, e);
            }
        }

        /// <summary>
        /// Does nothing when no registry location is set; otherwise writes under HKEY_CURRENT_USER,
        /// creating the subkey when it cannot be opened for writing.
        /// </summary>
        private void SetRegistryString(string s1, string s2)
        {
            if (mRegistryLocation != null)
            {
                Microsoft.Win32.RegistryKey requestedKey;
                Microsoft.Win32.RegistryKey requestedNewKey;
                Microsoft.Win32.RegistryKey cuKey = Microsoft.Win32.Registry.CurrentUser;

                requestedKey = cuKey.OpenSubKey(mRegistryLocation, true);	// Open for writing
                if (requestedKey == null)
                {
                    requestedNewKey = cuKey.CreateSubKey(mRegistryLocation);
                    if (requestedNewKey != null)
                    {
                        requestedNewKey.SetValue(s1, s2);
                        requestedNewKey.Close();
                    }
                }
                else
                {
                    requestedKey.SetValue(s1, s2);
                }

                if (requestedKey != null)
                    requestedKey.Close();

                if (cuKey != null)
                    cuKey.Close();
            }
        }

        /// <summary>
        /// Returns -1 when no location is set, the subkey is missing or the value is absent; the
        /// value goes through ToString, so DWORD and numeric string values both parse, and a
        /// non-numeric string makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private int GetRegistryInt32(string s)
        {
            if (mRegistryLocation == null)
                return -1;

            int result = -1;
            Microsoft.Win32.RegistryKey requestedKey;
            Microsoft.Win32.RegistryKey cuKey = Microsoft.Win32.Registry.CurrentUser;

            requestedKey = cuKey.OpenSubKey(mRegistryLocation);
            if (requestedKey != null)
            {
                object value = requestedKey.GetValue(s);
                if (value != null)
                    result = Convert.ToInt32(value.ToString());
                requestedKey.Close();
            }

            if (cuKey != null)
                cuKey.Close();

            return result;
        }

        /// <summary>
        /// Capture callback: forwards microphone data only while InCall, a line has focus and the
        /// microphone is not muted; any other state drops the block.
        /// </summary>
        private unsafe void AudioDataArrived(System.IntPtr data, int size)
        {
            if ((mAudioState == InCall) && (mLineWithFocus != -1) && (mIsMuted == false))
            {
                int j;

                // The recorder FIFO is null after StopAudio, so a block arriving after audio was
                // torn down is dropped here.
                WaveLib.FifoStream recorderFifo = mLineFifos[mLineWithFocus].mRecorderFifo;
                if (recorderFifo == null)
                {
                    // Player have (probably) been closed
                    return;
                }

                // Copy audio data to processing buffer if it's sufficiently large
                if ((null == mRecordBuffer) || (mRecordBuffer.Length < size)) 
			    {
				    mRecordBuffer = new byte[size];
                    for (int z = 0; z < size; z++)
                    {
                        mRecordBuffer[z] = 0;
                    }
			    }
		
                // Calculate average level
                if (OnNotifyLevels != null)
                {
                    uint curTotal;
                    uint curLevel;
                    int val;
                    // The block is read as 16-bit signed samples, so size / 2 samples are
                    // averaged.
                    short* data_pointer = (short*)data.ToPointer();

                    curTotal = 0;

                    int count = size / 2;
                    // Mean absolute amplitude: samples 100 and -300 total 400 and give a level of
                    // 200.
                    for (j = 0; j < count; j++)
                    {
                        val = data_pointer[j];
                        if (val < 0) { val = -val; }
                        curTotal += (uint)val;
                    }
                    curLevel = curTotal / (uint)count;

                    // Masking off the low 6 bits groups levels into buckets of 64, so a move from
                    // 130 to 150 raises nothing while 130 to 200 raises an event.
                    if ((mAverageInputLevel != curLevel) && ((mAverageInputLevel & 0xFFFFFFC0) != (curLevel & 0xFFFFFFC0)))
                    {
                        mAverageInputLevel = curLevel;

                        ICydetecSIPControlEvents_OnNotifyLevelsEvent e = new ICydetecSIPControlEvents_OnNotifyLevelsEvent();
                        uint g;
                        // Levels are divided by 5 and capped at 1000, so any mean above 5000
                        // reports the maximum; the full 16-bit peak of 32767 would give 6553
                        // before the cap.
                        g = mAverageOutputLevel / 5;
                        if (g > 1000) { g = 1000; }
                        e.playbackLevel = (int)g;
                        g = mAverageInputLevel / 5;
                        if (g > 1000) { g = 1000; }
                        e.recordLevel = (int)g;
                        OnNotifyLevels(this, e);
                    }
                }

                /* 
                    From MSDN:
                    The runtime marshals Size bytes from the managed Byte array starting at offset StartIndex to the unmanaged memory area pointed to by Destination. 
                    The memory must be large enough to contain the requested number of bytes. If the destination is a Type array, it must be large enough to contain
                    the requested number of bytes; otherwise, it must be large enough to hold the requested number of Type elements. 
                */
                // Copy data to managed array
                System.Runtime.InteropServices.Marshal.Copy(data, mRecordBuffer, 0, size);

                if (mRecordRate != kDefaultSamplingRate)
                {
                    // Resample (back) - result is guaranteed to be below or equal to size
                    int num = size / 2;
                    if ((null == mRecordResampleBuffer) || (mRecordResampleBuffer.Length < num))
                    {
                        mRecordResampleBuffer = new byte[num];
                        for (int z=0; z < num; z++)
                        {
                            mRecordResampleBuffer[z] = 0;
                        }
                    }
                    resampleDown(mRecordResampleBuffer, num, mRecordBuffer);

                    // Update client
                    recorderFifo.Write(mRecordResampleBuffer, 0, num);
                }
                else
                {
                    // At 8000 Hz the captured bytes go to the FIFO unchanged.
                    recorderFifo.Write(mRecordBuffer, 0, size);
                }
            }
        }

        /// <summary>
        /// Does nothing when audio is already InCall, so switching lines in a call does not create
        /// streams for the new line; otherwise it creates any missing FIFOs for the line, starts
        /// devices, flushes both streams and sets InCall.
        /// </summary>
        private void StartAudioCall(int lineID)
        {
            WriteToLog("Starting audio call...");
            if (mAudioState != InCall)
            {
                if (mAudioState != Stopped)
                {
                    WriteToLog("WARNING: audio was already running; what if BRALERIX changed the audio device?");
                }

                // Create new players now - resetting is not fast enough?
                if (mLineFifos[lineID].mPlayerFifo == null)
                {
                    mLineFifos[lineID].mPlayerFifo = new WaveLib.FifoStream();
                }
                if (mLineFifos[lineID].mRecorderFifo == null)
                {
                    mLineFifos[lineID].mRecorderFifo = new WaveLib.FifoStream();
                }

                StartAudio();

                if ((mLineFifos[lineID].mPlayerFifo != null) && (mLineFifos[lineID].mRecorderFifo != null))
                {
                    mLineFifos[lineID].mPlayerFifo.Flush();
                    mLineFifos[lineID].mRecorderFifo.Flush();

                    // Set state
                    mAudioState = InCall;
                }
            }
        }

        /// <summary>
        /// Stores the caller's pointer rather than copying the samples, so the tone memory must
        /// stay valid while it plays; length is given in 16-bit samples.
        /// </summary>
        unsafe private void StartAudioTone(short *tone, uint length)
        {
            mCurrentTone = (byte*)tone;
            mCurrentToneLength = length*2;
            mCurrentToneOffset = 0;
		    StartAudio();
		    mAudioState = Tone;
        }

        /// <summary>
        /// Leaves devices running and only moves the state to Idle, so a later tone or call can
        /// reuse them.
        /// </summary>
        private void StopAudioTone()
        {
            WriteToLog("Stopping audio tone...");
            // Don't really stop the audio - it might use it - set to new state
            mAudioState = Idle;
        }

        /// <summary>
        /// Safe to repeat: null checks skip already disposed devices, and every slot's FIFOs, slot
        /// 0 included, are set to null.
        /// </summary>
        private void StopAudio()
        {
            WriteToLog("Stopping Audio");
            if (mPlayer != null)
            {
                // Destroy
                mPlayer.Dispose();
                mPlayer = null;
            }

            if (mRecorder != null)
            {
                // Destroy
                mRecorder.Dispose();
                mRecorder = null;
            }

            for (int i = 0; i < AXX_MAX_LINES; i++)
            {
                mLineFifos[i].mPlayerFifo = null;
                mLineFifos[i].mRecorderFifo = null;
            }
            mAudioState = Stopped;
        }

        /// <summary>
        /// Builds the dial string as "sip:" + number + "@" + domain, e.g. number 1234 gives
        /// "sip:1234@" followed by the domain read from the registry; it dials only when a line has
        /// focus.
        /// </summary>
        private void DialTimer(object state)
        {
            string domain = GetRegistryString("general:Domain");
            string dialString;
            dialString = "sip:" + mNumberToDial + "@" + domain;

            if (mLineWithFocus != -1)
            {
                RequestCall(mLineWithFocus, dialString, 0, dialString);
            }
        }

        /// <summary>
        /// Prints only when logging is enabled, which BeginInit turns off; the prefix is
        /// milliseconds since DateTime's zero point in local time, from Ticks /
        /// TicksPerMillisecond.
        /// </summary>
        private void WriteToLog(int val)
        {
            if (mLoggingEnabled == true)
            {
                long ticks;
                DateTime dt;
                dt = DateTime.Now;
                ticks = dt.Ticks / TimeSpan.TicksPerMillisecond;
                string s = ticks.ToString();
                Console.Write(s + ": ");
                Console.WriteLine(val);
            }
        }

        /// <summary>
        /// Same format as the int overload, except the separator after the time is ":" with no
        /// space.
        /// </summary>
        private void WriteToLog(string @string)
        {
            if (mLoggingEnabled == true)
            {
                long ticks;
                DateTime dt;
                dt = DateTime.Now;
                ticks = dt.Ticks / TimeSpan.TicksPerMillisecond;
                string s = ticks.ToString();
                Console.Write(s + ":");
                Console.WriteLine(@string);
            }
        }
    }
}
