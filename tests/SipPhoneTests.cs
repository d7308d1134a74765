using System;
using System.Collections.Generic;
using System.Threading;
using AxValtaVio;
using Microsoft.Win32;
using ValtaVio;
using Xunit;

namespace BRALERIX.Tests
{
	/// <summary>The SIP control on the stand-in stack, hooked up as the phone window hooks it.</summary>
	sealed class Phone : IDisposable
	{
		internal readonly AxCydetecSIPControl Control = new AxCydetecSIPControl();
		internal readonly SipStack Stack;
		readonly string key = "Software\\BRALERIX.Tests\\" + Guid.NewGuid().ToString("N");
		readonly List<string> events = new List<string>();

		internal Phone(string user = "ada", string domain = "example.test")
		{
			if (user != null)
			{
				RegistryKey settings = Registry.CurrentUser.CreateSubKey(key);
				settings.SetValue("general:UserName", user);
				settings.SetValue("general:Domain", domain);
				settings.Close();
			}
			Control.BeginInit();
			Control.OnNotifyConnected += (s, e) => { Add("connected " + e.connected); if (e.connected) Control.RequestAllowSIPRegistration(); };
			Control.OnNotifyRegister += (s, e) => Add("register " + e.registered);
			Control.OnNotifyLineState += (s, e) => Add("state " + e.lineID + " " + e.connectionState);
			Control.OnNotifyLineHungUp += (s, e) => Add("hungup " + e.lineID);
			Control.OnNotifyLineInFocus += (s, e) => Add("focus " + e.lineID);
			Control.OnNotifyLineCallerID += (s, e) => Add("callerid " + e.lineID + " " + e.callerIDName);
			Control.OnNotifyDTMF += (s, e) => Add("dtmf " + e.lineID + " " + e.@event);
			Control.OnNotifyEnableConferencingForLine += (s, e) => Add("conference " + e.lineID);
			Control.EndInit();
			Control.Start(key);
			Stack = SipStack.Current;
		}

		void Add(string e) { lock (events) events.Add(e); }

		internal string[] Events { get { lock (events) return events.ToArray(); } }

		internal void Clear() { lock (events) events.Clear(); }

		internal bool WaitFor(string e, int ms = 5000)
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20))
				if (Array.IndexOf(Events, e) >= 0)
					return true;
			return false;
		}

		/// <summary>Keys the digits, then the send key, as the phone window does.</summary>
		internal void Dial(string digits, bool send = true)
		{
			foreach (char c in digits)
			{
				int code = c == '*' ? 10 : c == '#' ? 11 : c - '0';
				Control.RequestUIEvent(code, true);
				Control.RequestUIEvent(code, false);
			}
			if (send)
				Control.RequestUIEvent(23, true);
		}

		public void Dispose()
		{
			Control.Dispose();
			Registry.CurrentUser.DeleteSubKeyTree(key, false);
		}
	}

	public class SipPhoneTests
	{
		[Fact]
		public void StartingRegistersTheAccountAndFailsWithoutOne()
		{
			using (Phone phone = new Phone())
			{
				Assert.Equal(new[] { "connected True", "register ERegistered" }, phone.Events);
				Assert.Equal("sip:ada@example.test", phone.Stack.Registered);
			}
			using (Phone phone = new Phone(null))
				Assert.Equal(new[] { "connected True", "register ERegisterUnknown" }, phone.Events);
		}

		[Fact]
		public void KeyedNumberTakesTheLowestFreeLineAndConnects()
		{
			using (Phone phone = new Phone())
			{
				phone.Clear();
				phone.Dial("5551234");
				Assert.True(phone.WaitFor("state 1 EEstablished"));
				Assert.Equal(new[] { "state 1 EDialTone", "focus 1", "state 1 EDialToneDigitDialed", "state 1 EConnecting", "state 1 ERinging", "state 1 EEstablished" }, phone.Events);
				Assert.Equal("sip:5551234@example.test", phone.Stack.Remote(1));
				Assert.Equal(SipStack.Line.Established, phone.Stack.State(1));
			}
		}

		[Fact]
		public void DialTimerDialsWhenTheKeysPause()
		{
			using (Phone phone = new Phone())
			{
				phone.Dial("42", false);
				Thread.Sleep(1000);
				Assert.Null(phone.Stack.Remote(1));
				Assert.True(phone.WaitFor("state 1 EEstablished"));
				Assert.Equal("sip:42@example.test", phone.Stack.Remote(1));
			}
		}

		[Fact]
		public void UnregisteredCallIsBusyAndHangsUpThroughTheStack()
		{
			using (Phone phone = new Phone(null))
			{
				phone.Dial("42");
				Assert.True(phone.WaitFor("state 1 EBusy"));
				phone.Clear();
				phone.Control.RequestLineHangup(1);
				Assert.Equal(new[] { "state 1 EHangingUp", "state 1 EHungUp", "hungup 1", "focus -1" }, phone.Events);
			}
		}

		[Fact]
		public void KeysInACallGoOutAsDtmfAndReceivedTonesComeBack()
		{
			using (Phone phone = new Phone())
			{
				phone.Dial("42");
				Assert.True(phone.WaitFor("state 1 EEstablished"));
				phone.Dial("7*#0", false);
				Assert.Equal("7*#0", phone.Stack.DtmfSent(1));
				phone.Stack.ReceiveDtmf(1, 11, 10, 160);
				Assert.Contains("dtmf 1 EDTMF_Hash", phone.Events);
			}
		}

		[Fact]
		public void IncomingCallsTakeTheHighestFreeLineAndAnsweringHoldsTheOther()
		{
			using (Phone phone = new Phone())
			{
				phone.Dial("42");
				Assert.True(phone.WaitFor("state 1 EEstablished"));
				phone.Clear();
				Assert.Equal(3, phone.Stack.Incoming("Grace"));
				Assert.Equal(new[] { "state 3 EPreincoming", "callerid 3 Grace", "state 3 EPreincomingRTPReady", "state 3 EIncoming" }, phone.Events);
				Assert.Equal(2, phone.Stack.Incoming("Alan"));
				Assert.Equal(0, phone.Stack.Incoming("Edsger"));

				phone.Control.RequestLineSelect(3);
				Assert.Contains("state 3 EAnswering", phone.Events);
				Assert.Contains("state 3 EEstablished", phone.Events);
				Assert.Equal(SipStack.Line.Held, phone.Stack.State(1));

				phone.Control.RequestLineSelect(1);
				Assert.Equal(SipStack.Line.Established, phone.Stack.State(1));
				Assert.Equal(SipStack.Line.Held, phone.Stack.State(3));

				// The held line hanging up leaves the call in focus.
				phone.Stack.RemoteHangUp(3);
				Assert.Equal("focus 1", phone.Events[phone.Events.Length - 1]);
			}
		}

		[Fact]
		public void DoNotDisturbTurnsCallsAwayAndAutoAnswerTakesThem()
		{
			using (Phone phone = new Phone())
			{
				phone.Control.RequestDND(true);
				Assert.Equal(0, phone.Stack.Incoming("Grace"));
				phone.Control.RequestDND(false);
				phone.Control.RequestAutoAnswer(true);
				Assert.Equal(3, phone.Stack.Incoming("Grace"));
				Assert.Equal(SipStack.Line.Established, phone.Stack.State(3));
				Assert.Contains("state 3 EEstablished", phone.Events);
			}
		}

		[Fact]
		public void TransferHangsTheLineUpOnlyWhenItSucceeds()
		{
			using (Phone phone = new Phone())
			{
				phone.Dial("42");
				Assert.True(phone.WaitFor("state 1 EEstablished"));
				phone.Clear();
				phone.Control.RequestTransfer(1, "sip:@example.test");
				Assert.Equal(new[] { "state 1 EEstablished" }, phone.Events);
				phone.Control.RequestTransfer(1, "sip:43@example.test");
				Assert.Contains("hungup 1", phone.Events);
				Assert.Equal(SipStack.Line.Idle, phone.Stack.State(1));
			}
		}

		[Fact]
		public void WhenAConferenceLineHangsUpTheOtherLineKeepsTheCall()
		{
			using (Phone phone = new Phone())
			{
				phone.Dial("42");
				Assert.True(phone.WaitFor("state 1 EEstablished"));
				phone.Stack.Incoming("Grace");
				phone.Control.RequestLineSelect(3);
				phone.Clear();
				phone.Control.RequestEnableConferencing(true);
				Assert.Equal(new[] { "conference 1", "conference 3" }, phone.Events);

				phone.Stack.RemoteHangUp(3);
				Assert.Equal("focus 1", phone.Events[phone.Events.Length - 1]);
			}
		}

		[Fact]
		public void GainsAreReportedOnHalfTheLevelScale()
		{
			using (Phone phone = new Phone())
			{
				phone.Control.RequestSpeakerVolumeLevel(160);
				phone.Control.RequestMicrophoneVolumeLevel(40);
				Assert.Equal(80, phone.Control.RequestCurrentSpeakerGain(0));
				Assert.Equal(20, phone.Control.RequestCurrentMicrophoneGain(0));
			}
		}

		[Fact]
		public void DisposingTheControlShutsTheStackDown()
		{
			Phone phone = new Phone();
			SipStack stack = phone.Stack;
			phone.Clear();
			phone.Dispose();
			Assert.False(stack.Running);
			Assert.Null(SipStack.Current);
			Assert.Equal(new[] { "connected False" }, phone.Events);
		}
	}
}
