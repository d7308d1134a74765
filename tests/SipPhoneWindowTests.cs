using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ValtaVio;
using Xunit;

namespace BRALERIX.Tests
{
	/// <summary>
	/// The phone window as the main window creates it in EnsureSipPhone: on the running main window,
	/// started with StartPhone on the account key, shown from the tray menu. The program gets there only when
	/// the licence client allows the phone, which a refused licence never does, so the test creates it.
	/// </summary>
	sealed class PhoneWindow : IDisposable
	{
		internal static readonly string AccountKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ");
		internal static readonly string OptionsKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ");
		internal readonly FormMainBRALERIX Main;
		internal readonly SIPPhoneForm Phone;

		internal PhoneWindow(bool account = true, string connectAccount = "", FormMainBRALERIX main = null)
		{
			Registry.CurrentUser.DeleteSubKeyTree(AccountKey, false);
			Registry.CurrentUser.DeleteSubKeyTree(OptionsKey, false);
			Main = main ?? MainWindowHarness.Start();
			// The phone's own licence is asked for only with a Connect account.
			BralerixLicenseClient.ServiceAccount = connectAccount;
			Main.SipPhone = Phone = new SIPPhoneForm(Main);
			if (account)
				SaveAccount("ada", "example.test");
			if (Phone.SipControl == null)
				return;
			Assert.Equal("", Phone.StartPhone(AccountKey));
			// The main window follows the calls as EnsureSipPhone has it do.
			Phone.SipControl.OnNotifyLineInFocus += Main.HandleLineInFocusEvent;
			Phone.SipControl.OnNotifyLineHungUp += Main.HandleLineHungUpEvent;
			Phone.SipControl.OnNotifyLineState += Main.HandleLineStateEvent;
			Phone.SipControl.OnNotifyLineCallerID += Main.HandleCallerIdEvent;
			Main.MenuAutoAnswerItem.PerformClick();
			if (account)
				Until(() => Phone.KeypadPanel.Enabled);
		}

		internal SipStack Stack { get { return SipStack.Current; } }

		internal void SaveAccount(string user, string domain)
		{
			Phone.SaveAccountSettings("Ada Lovelace", user, domain, "proxy." + domain, "out." + domain);
		}

		internal void Until(Func<bool> done)
		{
			for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(10))
				Application.DoEvents();
			Assert.True(done());
		}

		internal Button Key(char digit)
		{
			return Phone.KeypadPanel.Controls.OfType<Button>().First(b => digit.ToString().Equals(b.Tag));
		}

		/// <summary>A click on a label, as the user's mouse gives it.</summary>
		internal void Click(Control label)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty });
		}

		/// <summary>A call comes in on the line the control gives it and is answered there by a click on that line's caption.</summary>
		internal int Answer(string from)
		{
			int line = Stack.Incoming(from);
			Click(new[] { Phone.Line1Caption, Phone.Line2Caption, Phone.Line3Caption }[line - 1]);
			Until(() => Stack.State(line) == SipStack.Line.Established && Phone.SpeakerVolumeTrack.Enabled);
			return line;
		}

		public void Dispose()
		{
			// Closed as the main window's ClosePhoneForm closes it: lines hung up, window hidden, the
			// SIP control shut down. The form is not disposed: Mono keeps throwing on a paint it has
			// queued for a disposed form.
			if (Phone.SipControl != null)
			{
				Phone.HangUpActiveLines();
				Phone.SipControl.Dispose();
			}
			Phone.Hide();
			Main.Dispose();
			BralerixLicenseClient.ServiceAccount = "";
			Registry.CurrentUser.DeleteSubKeyTree(AccountKey, false);
			Registry.CurrentUser.DeleteSubKeyTree(OptionsKey, false);
		}
	}

	public class SipPhoneWindowTests
	{
		[Fact]
		public void PhoneWaitsToReconnectWithoutAnAccountAndRegistersOnceOneIsSaved()
		{
			using (PhoneWindow w = new PhoneWindow(false))
			{
				w.Until(() => w.Phone.ReconnectTimer.Enabled);
				Assert.False(w.Phone.KeypadPanel.Enabled);
				Assert.Equal(StringDecoder.DecodeText("ᒬᓊᓗᓗᓘᓝᒉᒬᓘᓗᓗᓎᓌᓝ"), w.Main.CallerLabel.Text);

				w.SaveAccount("ada", "example.test");
				w.Phone.ReconnectTimer.Interval = 100;
				w.Until(() => w.Phone.KeypadPanel.Enabled);
				Assert.False(w.Phone.ReconnectTimer.Enabled);
				Assert.Equal("sip:ada@example.test", w.Stack.Registered);
				Assert.Equal(string.Format(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒉᒖᒉᓤᒙᓦ"), ERegistration.ERegistered), w.Phone.StatusLabel.Text);
			}
		}

		[Fact]
		public void WithAConnectAccountTheRefusedPhoneLicenceLeavesThePhoneWithoutItsControl()
		{
			using (PhoneWindow w = new PhoneWindow(true, "ada"))
			{
				Assert.Null(w.Phone.SipControl);
				Assert.NotEqual("", w.Phone.StartPhone(PhoneWindow.AccountKey));
			}
		}

		[Fact]
		public void CallsGoOutFromTheKeypadAndTheRecentNumbers()
		{
			using (PhoneWindow w = new PhoneWindow())
			{
				foreach (char digit in "2125551234")
					w.Key(digit).PerformClick();
				w.Phone.CallButton.PerformClick();
				w.Until(() => w.Stack.State(1) == SipStack.Line.Established);
				Assert.Equal("sip:12125551234@example.test", w.Stack.Remote(1));
				Assert.Equal(Color.Chartreuse, w.Phone.Line1Indicator.BackColor);
				MenuItem recent = Assert.Single(w.Phone.RecentNumbersMenu.MenuItems.Cast<MenuItem>());

				w.Phone.AltActionButton.PerformClick();
				Assert.Equal(SipStack.Line.Idle, w.Stack.State(1));
				Assert.False(w.Phone.IsLineBusy());

				recent.PerformClick();
				w.Phone.CallButton.PerformClick();
				w.Until(() => w.Stack.State(1) == SipStack.Line.Established);
				Assert.Equal("sip:12125551234@example.test", w.Stack.Remote(1));
				Assert.Single(w.Phone.RecentNumbersMenu.MenuItems);
			}
		}

		[Fact]
		public void AContactInTheListDialsTheNumberOfTheKindChosen()
		{
			string data = Path.GetTempFileName();
			using (PhoneWindow w = new PhoneWindow())
			{
				File.WriteAllText(data, "Contact\tFirstName=Grace\tLastName=Hopper\tMobileTelephoneNumber=212 555 0101\tBusinessTelephoneNumber=212 555 0202\n");
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\BRALERIX\\Stand-ins"))
					key.SetValue("Outlook", data);
				string error = "";
				w.Main.OutlookSessionInstance = new OutlookSession();
				w.Main.OutlookSessionInstance.Initialize();
				Assert.True(w.Main.OutlookSessionInstance.Connect(ref error), error);
				w.Phone.ContactListBox.Items.Add("Grace Hopper");

				w.Phone.ContactListBox.SelectedIndex = 0;
				Assert.True(w.Phone.SecondModeRadio.Checked);
				Assert.Equal("12125550101", w.Phone.NumberTextBox.Text);

				w.Phone.ThirdModeRadio.PerformClick();
				w.Phone.CallButton.PerformClick();
				w.Until(() => w.Stack.State(1) == SipStack.Line.Established);
				Assert.Equal("sip:12125550202@example.test", w.Stack.Remote(1));
				w.Main.OutlookSessionInstance.Disconnect();
			}
			File.Delete(data);
		}

		/// <summary>
		/// Calls answered on the line captions; an Outlook contact called by voice during a call asks the
		/// transfer question, whose answers (the grammar's own words) call nobody, transfer the call in use
		/// or call the contact into a conference.
		/// </summary>
		[Fact]
		public void IncomingCallsAreAnsweredHeldResumedTransferredConferencedAndHungUp()
		{
			string[] ada = { "Contact\tFirstName=Ada\tLastName=Lovelace\tMobileTelephoneNumber=212 555 0303" };
			using (AssistantWindow a = new AssistantWindow(ada, new string[0], "Active", "DisplayOnly"))
			using (PhoneWindow w = new PhoneWindow(main: a.Form))
			{
				Assert.Equal(3, w.Answer("Grace"));
				Assert.Equal(Color.Chartreuse, w.Phone.Line3Indicator.BackColor);
				Assert.Equal(2, w.Answer("Alan"));
				Assert.Equal(SipStack.Line.Held, w.Stack.State(3));

				w.Click(w.Phone.Line3Caption);
				Assert.Equal(SipStack.Line.Established, w.Stack.State(3));
				Assert.Equal(SipStack.Line.Held, w.Stack.State(2));

				a.Hear("call Ada Lovelace");
				a.Hear(StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ"));
				Assert.Equal(SipStack.Line.Idle, w.Stack.State(1));
				Assert.Equal(SipStack.Line.Established, w.Stack.State(3));

				a.Hear("call Ada Lovelace");
				a.Hear(StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓏᓎᓛ"));
				Assert.Equal(SipStack.Line.Idle, w.Stack.State(3));
				Assert.Equal(SipStack.Line.Idle, w.Stack.State(1));

				List<int> joined = new List<int>();
				w.Phone.SipControl.OnNotifyEnableConferencingForLine += (sender, e) => joined.Add(e.lineID);
				w.Click(w.Phone.Line2Caption);
				a.Hear("call Ada Lovelace");
				a.Hear(StringDecoder.DecodeText("ᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎ"));
				w.Until(() => joined.Count == 2);
				Assert.Equal("sip:2125550303@example.test", w.Stack.Remote(1));
				Assert.Equal(new[] { 1, 2 }, joined);

				w.Phone.AltActionButton.PerformClick();
				Assert.Equal(SipStack.Line.Idle, w.Stack.State(2));
				w.Until(() => !w.Phone.SpeakerVolumeTrack.Enabled);
			}
		}

		[Fact]
		public void ARingingLineIsAnsweredAndHungUpByTheStartGrammarsPhonePhrases()
		{
			FormMainBRALERIX.WriteOption("IsSipLoggedIn", true);
			using (PhoneWindow w = new PhoneWindow())
			{
				FormMainBRALERIX.WriteOption("IsSipLoggedIn", false);
				int gone = w.Stack.Incoming("Alan");
				w.Stack.RemoteHangUp(gone);
				w.Main.PrimaryRecoContext.EmulateRecognition("answer the phone");
				Assert.False(w.Phone.IsLineBusy());

				int line = w.Stack.Incoming("Grace");
				w.Main.PrimaryRecoContext.EmulateRecognition("answer the phone");
				Assert.Equal(SipStack.Line.Established, w.Stack.State(line));
				w.Main.PrimaryRecoContext.EmulateRecognition("hang up");
				Assert.Equal(SipStack.Line.Idle, w.Stack.State(line));
				Assert.False(w.Phone.IsLineBusy());
			}
		}

		[Fact]
		public void MuteDoNotDisturbAndAutoAnswerThroughTheWindow()
		{
			using (PhoneWindow w = new PhoneWindow())
			{
				w.Answer("Grace");
				w.Phone.ToggleMuteButton.PerformClick();
				Assert.True(w.Phone.MuteBanner.Visible);
				w.Phone.AltActionButton.PerformClick();
				w.Until(() => !w.Phone.MuteBanner.Visible);

				w.Phone.SetDoNotDisturb(true);
				Assert.Equal(0, w.Stack.Incoming("Alan"));
				w.Phone.SetDoNotDisturb(false);

				w.Phone.AutoAnswerMenuItem.PerformClick();
				int line = w.Stack.Incoming("Edsger");
				Assert.Equal(SipStack.Line.Established, w.Stack.State(line));
				Assert.Equal(bool.TrueString, AppResources.ReadSetting(PhoneWindow.OptionsKey, StringDecoder.DecodeText("ᒼᓑᓘᓠᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᓜᒸᓗᓕᓢ"), 0));
			}
		}

		[Fact]
		public void KeysInACallGoOutAsTonesAndReceivedTonesReachTheMainWindow()
		{
			using (PhoneWindow w = new PhoneWindow())
			{
				int line = w.Answer("Grace");
				w.Key('5').PerformClick();
				w.Key('#').PerformClick();
				Assert.Equal("5#", w.Stack.DtmfSent(line));

				w.Main.CommandKeys = "";
				w.Stack.ReceiveDtmf(line, 4, 10, 160);
				w.Until(() => w.Main.CommandKeys == "4");
				w.Stack.ReceiveDtmf(line, 7, 1, 160);
				w.Stack.ReceiveDtmf(line, 2, 10, 40);
				w.Stack.ReceiveDtmf(line, 2, 10, 160);
				w.Until(() => w.Main.CommandKeys == "42");
			}
		}

		[Fact]
		public void ACallTakesTheSavedVolumesAndGivesTheEarlierOnesBackAfter()
		{
			using (PhoneWindow w = new PhoneWindow())
			{
				w.Phone.SetSpeakerVolume(120);
				w.Phone.SaveSpeakerVolume(160, false);
				w.Answer("Grace");
				Assert.Equal(80, w.Phone.SipControl.RequestCurrentSpeakerGain(0));
				Assert.Equal(160, w.Phone.SpeakerVolumeTrack.Value);

				w.Phone.SpeakerVolumeTrack.Value = 40;
				w.Phone.OnSpeakerVolumeScroll(w.Phone.SpeakerVolumeTrack, EventArgs.Empty);
				Assert.Equal(20, w.Phone.SipControl.RequestCurrentSpeakerGain(0));

				w.Phone.AltActionButton.PerformClick();
				w.Until(() => !w.Phone.SpeakerVolumeTrack.Enabled);
				Assert.Equal(60, w.Phone.SipControl.RequestCurrentSpeakerGain(0));
				TrackBar none = null;
				Assert.Equal(40, w.Phone.LoadSpeakerVolume(false, ref none));
			}
		}

		[Fact]
		public void AudioDevicesGoToThePhoneSettingsAndMinusOneKeepsThem()
		{
			using (PhoneWindow w = new PhoneWindow())
			{
				w.Phone.ApplyAudioLevels(2, 1);
				w.Phone.ApplyAudioLevels(-1, -1);
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PhoneWindow.AccountKey))
				{
					Assert.Equal("1", key.GetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒲᒭ")));
					Assert.Equal("2", key.GetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒼᓙᓎᓊᓔᓎᓛᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒲᒭ")));
					Assert.Equal("2", key.GetValue(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐᓜᒣᒻᓒᓗᓐᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᒲᒭ")));
				}
			}
		}

		[Fact]
		public void AccountDialogLoadsValidatesAndSavesTheAccountThePhoneRegistersWith()
		{
			using (PhoneWindow w = new PhoneWindow())
			{
				string[] loaded = null;
				bool badNameValid = true;
				System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer { Interval = 100 };
				driver.Tick += delegate
				{
					SipSettingsForm dialog = Application.OpenForms.OfType<SipSettingsForm>().FirstOrDefault();
					if (dialog == null)
						return;
					driver.Stop();
					loaded = new[] { dialog.ServerTextBox.Text, dialog.UserNameTextBox.Text, dialog.ProxyTextBox.Text, dialog.RealmTextBox.Text, dialog.DomainTextBox.Text };
					dialog.ProfileSelector.SelectedIndex = 1;
					dialog.ProfileSelector.SelectedIndex = 2;
					dialog.PasswordTextBox.Text = "secret";
					dialog.UserNameTextBox.Text = "grace hopper";
					badNameValid = dialog.ValidateChildren();
					dialog.UserNameTextBox.Text = "grace";
					dialog.ProxyTextBox.Text = "example.org";
					dialog.ValidateChildren();
					dialog.OkButton.PerformClick();
				};
				driver.Start();
				w.Phone.ThirdOptionMenuItem.PerformClick();
				driver.Dispose();

				Assert.Equal(new[] { "Ada Lovelace", "ada", "example.test", "proxy.example.test", "out.example.test" }, loaded);
				Assert.False(badNameValid);
				w.Until(() => w.Stack.Registered == "sip:grace@example.org");
			}
		}
	}
}
