// Stand-in for the native SIP stack under the SIP control (ResipPhone on reSIProcate, with its handler,
// SipInfo and the Resampler). No network here: the stand-in keeps lines 1..3 itself and answers at once.
// Registration succeeds when the address names an account and a server; a dialled address rings and then
// connects; hold, transfer, hang-up and DTMF take effect on the line and come back through the handler.
// Tests play the far end through SipStack: an incoming call, a hang-up, DTMF received.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>What the stack calls back: the SIP control implements it.</summary>
public unsafe interface ResipPhoneHandler
{
	void OnRunning(bool b);
	void OnRegistered(bool b);
	int RequestFreeLine();
	void OnCallIncoming(int lineID, SipInfo* callerID);
	void OnCallDialing(int lineID);
	void OnCallRinging(int lineID);
	void OnCallEstablished(int lineID);
	void OnCallBusy(int lineID);
	void OnCallHangup(int lineID);
	void OnCallTransfer(int lineID, bool isSuccess);
	void OnDTMF(int id, byte @event, uint volume, uint duration);
}

public unsafe struct SipInfo
{
	private sbyte* mDisplayName;

	public SipInfo(sbyte* displayName)
	{
		mDisplayName = displayName;
	}

	public sbyte* getDisplayName()
	{
		return mDisplayName;
	}
}

public struct Resampler
{
	public bool isDown;

	public Resampler(bool isDown)
	{
		this.isDown = isDown;
	}
}

/// <summary>The phone as the control holds it: unmanaged memory that refers to its SipStack.</summary>
public struct ResipPhone
{
	private IntPtr mStack;

	public ResipPhone(ResipPhoneHandler handler)
	{
		mStack = GCHandle.ToIntPtr(GCHandle.Alloc(new SipStack(handler)));
	}

	private SipStack Stack { get { return (SipStack)GCHandle.FromIntPtr(mStack).Target; } }

	public void run() { Stack.Run(); }
	public void requestCleanup() { Stack.Cleanup(); }
	public void destroyLinephone() { Stack.Destroy(); }
	public void sipRegister(string aor) { Stack.Register(aor); }
	public void sipCall(int line, string uri) { Stack.Call(line, uri); }
	public void sipPickup(int line) { Stack.Pickup(line); }
	public void sipRelease(int line) { Stack.Release(line); }
	public void sipHangUp(int line) { Stack.HangUp(line); }
	public void sipTransfer(int line, string uri) { Stack.Transfer(line, uri); }
	public void sipSendDTMF(int tone, int line, bool b) { Stack.SendDtmf(tone, line); }

	public void Dispose()
	{
		if (mStack != IntPtr.Zero)
		{
			GCHandle.FromIntPtr(mStack).Free();
			mStack = IntPtr.Zero;
		}
	}
}

/// <summary>The stand-in stack behind one ResipPhone; the last one created is Current.</summary>
public class SipStack
{
	public enum Line { Idle, Incoming, Calling, Established, Held }

	public static SipStack Current;

	private readonly ResipPhoneHandler mHandler;
	private readonly Line[] mLines = new Line[4];
	private readonly string[] mDtmfSent = { "", "", "", "" };
	private readonly string[] mRemote = new string[4];

	public bool Running { get; private set; }
	public string Registered { get; private set; }

	public SipStack(ResipPhoneHandler handler)
	{
		mHandler = handler;
		Current = this;
	}

	public Line State(int line) { return mLines[line]; }

	/// <summary>The address a line was last called at.</summary>
	public string Remote(int line) { return mRemote[line]; }

	/// <summary>Tones sent on a line, as digits with * for 10 and # for 11.</summary>
	public string DtmfSent(int line) { return mDtmfSent[line]; }

	internal void Run()
	{
		Running = true;
		mHandler.OnRunning(true);
	}

	internal void Cleanup()
	{
		Running = false;
		mHandler.OnRunning(false);
	}

	internal void Destroy()
	{
		for (int i = 1; i < mLines.Length; i++)
			mLines[i] = Line.Idle;
		Registered = null;
		if (Current == this)
			Current = null;
	}

	/// <summary>True when uri reads sip:user@host with both parts present.</summary>
	private static bool IsAddress(string uri)
	{
		if (uri == null || !uri.StartsWith("sip:"))
			return false;
		int at = uri.IndexOf('@');
		return at > 4 && at < uri.Length - 1;
	}

	internal void Register(string aor)
	{
		Registered = IsAddress(aor) ? aor : null;
		mHandler.OnRegistered(Registered != null);
	}

	/// <summary>Only one line talks at a time: the others that were talking go on hold.</summary>
	private void Activate(int line)
	{
		for (int i = 1; i < mLines.Length; i++)
			if (i != line && mLines[i] == Line.Established)
				mLines[i] = Line.Held;
		mLines[line] = Line.Established;
	}

	internal void Call(int line, string uri)
	{
		mRemote[line] = uri;
		mHandler.OnCallDialing(line);
		if (Registered == null || !IsAddress(uri))
		{
			mLines[line] = Line.Idle;
			mHandler.OnCallBusy(line);
			return;
		}
		mLines[line] = Line.Calling;
		mHandler.OnCallRinging(line);
		Activate(line);
		mHandler.OnCallEstablished(line);
	}

	internal void Pickup(int line)
	{
		if (mLines[line] != Line.Incoming)
			return;
		Activate(line);
		mHandler.OnCallEstablished(line);
	}

	internal void Release(int line)
	{
		if (mLines[line] == Line.Held || mLines[line] == Line.Established)
			Activate(line);
	}

	internal void HangUp(int line)
	{
		mLines[line] = Line.Idle;
		mHandler.OnCallHangup(line);
	}

	internal void Transfer(int line, string uri)
	{
		// The call waits on hold while it is referred; on failure the control releases it.
		bool ok = IsAddress(uri) && (mLines[line] == Line.Established || mLines[line] == Line.Held);
		if (mLines[line] == Line.Established)
			mLines[line] = Line.Held;
		mHandler.OnCallTransfer(line, ok);
	}

	internal void SendDtmf(int tone, int line)
	{
		mDtmfSent[line] += tone == 10 ? "*" : tone == 11 ? "#" : tone.ToString();
	}

	/// <summary>The far end calls: returns the line the control gave it, 0 when none was free.</summary>
	public unsafe int Incoming(string from)
	{
		int line = mHandler.RequestFreeLine();
		if (line == 0)
			return 0;
		mLines[line] = Line.Incoming;
		IntPtr name = Marshal.StringToHGlobalAnsi(from);
		try
		{
			SipInfo info = new SipInfo((sbyte*)name);
			mHandler.OnCallIncoming(line, &info);
		}
		finally
		{
			Marshal.FreeHGlobal(name);
		}
		return line;
	}

	/// <summary>The far end hangs up.</summary>
	public void RemoteHangUp(int line)
	{
		HangUp(line);
	}

	/// <summary>The far end sends a DTMF tone (0..9, 10 = *, 11 = #).</summary>
	public void ReceiveDtmf(int line, int tone, uint volume, uint duration)
	{
		mHandler.OnDTMF(line, (byte)tone, volume, duration);
	}
}
