using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using SKYPE4COMLib;
using SpeechLib;
using Xunit;

namespace BRALERIX.Tests
{
	/// <summary>
	/// The main window started with Outlook (Active) and Skype (DisplayOnly) in use, on the test's own
	/// stand-in data; what the voices say is kept in Spoken.
	/// </summary>
	sealed class AssistantWindow : IDisposable
	{
		internal readonly FormMainBRALERIX Form;
		internal readonly string OutlookFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
		internal readonly string SkypeFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
		readonly string[] options;
		readonly StringWriter spoken = new StringWriter();
		readonly TextWriter console = Console.Out;

		internal AssistantWindow(string[] outlook, string[] skype, params string[] options)
		{
			File.WriteAllLines(OutlookFile, outlook);
			File.WriteAllLines(SkypeFile, skype);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\BRALERIX\\Stand-ins"))
			{
				key.SetValue("Outlook", OutlookFile);
				key.SetValue("Skype", SkypeFile);
			}
			this.options = options;
			foreach (string name in options)
				FormMainBRALERIX.WriteOption(name, true);
			Console.SetOut(TextWriter.Synchronized(spoken));
			Form = MainWindowHarness.Start();
		}

		internal string Spoken { get { return spoken.ToString(); } }

		/// <summary>Pumps the window's messages until done holds, for at most ten seconds.</summary>
		internal bool Until(Func<bool> done)
		{
			for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; System.Threading.Thread.Sleep(20))
			{
				Application.DoEvents();
				if (done())
					return true;
			}
			return false;
		}

		/// <summary>A phrase heard by the local microphone's engine; the properties of what it was taken for.</summary>
		internal List<string> Hear(string phrase)
		{
			List<string> values = new List<string>();
			_ISpeechRecoContextEvents_RecognitionEventHandler collect = (stream, position, type, result) =>
			{
				for (int i = 0; i < result.PhraseInfo.Properties.Count; i++)
					values.Add(Convert.ToString(result.PhraseInfo.Properties.Item(i).Value));
			};
			Form.PrimaryRecoContext.Recognition += collect;
			Form.PrimaryRecoContext.EmulateRecognition(phrase);
			Form.PrimaryRecoContext.Recognition -= collect;
			Application.DoEvents();
			return values;
		}

		public void Dispose()
		{
			if (Form.OutlookSessionInstance != null)
				Form.OutlookSessionInstance.Disconnect();
			// The next window attaches to a client of its own, as a new run of the program does.
			if (SkypeController.reconnectTimer != null)
				SkypeController.reconnectTimer.Stop();
			SkypeController.skype = null;
			Form.Dispose();
			// The log follows the shared logging option; the next test opens its own.
			Logger.Enabled = false;
			new Logger().Close();
			Console.SetOut(console);
			foreach (string name in options)
				FormMainBRALERIX.WriteOption(name, false);
			File.Delete(OutlookFile);
			File.Delete(SkypeFile);
		}
	}

	public class ContactTests
	{
		static readonly string[] Outlook = { "Contact\tFirstName=Ada\tLastName=Lovelace\tMobileTelephoneNumber=+44 20 7946 0001\tHome2TelephoneNumber=+44 20 7946 0002\tEmail1Address=ada@example.test" };
		static readonly string[] Friends = { "Friend\tHandle=bob.smith\tDisplayName=Bob Smith\tOnlineStatus=olsOnline", "Friend\tHandle=cy.young\tFullName=Cy Young\tOnlineStatus=olsOnline", "Friend\tHandle=dee.day\tDisplayName=Dee Day" };

		/// <summary>The grammar's own words, given scrambled as the code has them.</summary>
		static string Words(params string[] scrambled)
		{
			return string.Join(" ", Array.ConvertAll(scrambled, StringDecoder.DecodeText));
		}

		static int ContactValue(string name)
		{
			return 200 + ContactGrammarManager.ContactNames.IndexOfKey(name);
		}

		[Fact]
		public void ContactGrammarsHoldTheNamesOfBothSourcesAndAreRebuiltWhenTheFriendsChange()
		{
			using (AssistantWindow window = new AssistantWindow(Outlook, new[] { Friends[0] }, "Active", "DisplayOnly"))
			{
				ISpeechRecoGrammar dial = window.Form.GrammarSlot05;
				int rules = dial.Rules.Count;
				Assert.Contains(ContactValue("Ada Lovelace").ToString(), window.Hear("call Ada Lovelace"));
				Assert.Contains(ContactValue("Bob Smith").ToString(), window.Hear("call Bob Smith"));
				Assert.Empty(window.Hear("call Cy Young"));

				File.WriteAllLines(window.SkypeFile, Friends);
				SkypeController.GetSkype().FriendsChanged();
				Assert.True(window.Until(() => ContactGrammarManager.ContactNames.ContainsKey("Cy Young")));
				Assert.Contains(ContactValue("Cy Young").ToString(), window.Hear("call Cy Young"));
				Assert.Contains(ContactValue("Ada Lovelace").ToString(), window.Hear("call Ada Lovelace"));
				Assert.Equal(rules, dial.Rules.Count);
				Assert.Equal(3610, dial.Rules.FindRule(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒻᓞᓕᓎ")).Id);

				// A new Outlook contact: the refresh is offered, and taken when the prompt is left open.
				window.Form.OutlookSessionInstance.ReminderTimer.Interval = 300;
				Microsoft.Office.Interop.Outlook.ContactItem eve = (Microsoft.Office.Interop.Outlook.ContactItem)OutlookSession.Application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olContactItem);
				eve.FirstName = "Eve";
				eve.LastName = "Ng";
				eve.Save();
				Assert.True(window.Until(() => ContactGrammarManager.ContactNames.ContainsKey("Eve Ng")));
				Assert.Contains(ContactValue("Eve Ng").ToString(), window.Hear("call Eve Ng"));

				// Connecting once more, with the startup window gone, keeps Outlook in use.
				window.Form.RunRecognitionLoop();
				Assert.True(FormMainBRALERIX.Active);
			}
		}

		[Fact]
		public void AContactCalledByVoiceIsDialledThroughSkypeOnItsHandleOrItsNumber()
		{
			using (AssistantWindow window = new AssistantWindow(Outlook, Friends, "Active", "DisplayOnly"))
			{
				SkypeController skype = window.Form.SkypeControllerInstance;
				window.Hear("call Bob Smith");
				Assert.Equal("bob.smith", skype.currentCall.PartnerHandle);
				Assert.Equal(TCallStatus.clsInProgress, skype.currentCall.Status);

				// No number named: the one most likely to reach her, which is said.
				window.Hear("call Ada Lovelace");
				Assert.Equal("442079460001", skype.currentCall.PartnerHandle);
				Assert.Contains(StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᓌᓎᓕᓕᒉᓙᓑᓘᓗᓎᒗ"), window.Spoken);

				// A number kind named after her name: her only number of that kind is the second one.
				window.Hear("call Ada Lovelace " + Words("ᓊᓝ", "ᓑᓎᓛ", "ᓑᓘᓖᓎ", "ᓙᓑᓘᓗᓎ"));
				Assert.Equal("442079460002", skype.currentCall.PartnerHandle);

				// A number field named before her name, whose row in the grammar differs from the reader's number.
				window.Hear("call " + Words("ᓝᓑᓎ", "ᒶᓘᓋᓒᓕᓎᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ", "ᓘᓏ") + " Ada Lovelace");
				Assert.Equal("442079460001", skype.currentCall.PartnerHandle);

				// The message phrase: her address is told, nobody is called.
				Call last = skype.currentCall;
				window.Hear(Words("ᒼᓎᓗᓍ", "ᓊᓗᒉᓎᓖᓊᓒᓕᒉᓝᓘ") + " Ada Lovelace");
				Assert.Contains("example.test", window.Spoken);
				Assert.Same(last, skype.currentCall);
			}
		}

		[Fact]
		public void SkypeCallsToOnlineFriendsAreHeldJoinedAndFinishedAndTheirTonesReachTheKeypadCode()
		{
			string code = StringDecoder.DecodeText("ᒹᓊᓜᓜᓠᓘᓛᓍᒽᓘᓗᓎᓜ");
			string before = (string)AppResources.ReadSetting(FormMainBRALERIX.OptionsKey, code, 0);
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, code, AppResources.EncodeValue("42", false));
			using (AssistantWindow window = new AssistantWindow(new string[0], Friends, "DisplayOnly"))
			try
			{
				SkypeController skype = window.Form.SkypeControllerInstance;
				Assert.True(skype.IsConnected);
				Assert.False(skype.PlaceCall("dee.day", false));
				Assert.Equal(0, skype.activeCalls.Count);

				Assert.True(skype.PlaceCall("bob.smith", false));
				Call first = skype.currentCall;
				Assert.True(skype.PlaceCall("cy.young", true));
				Assert.Equal(TCallStatus.clsInProgress, first.Status);
				Assert.Equal(2, skype.readySkypeCalls.Count);
				Assert.Equal(5, skype.lastSkypeStatus);

				skype.currentCall.KeyTone("4");
				skype.currentCall.KeyTone("2");
				skype.currentCall.KeyTone("D");
				Assert.True(window.Form.CommandActive);
				window.Form.CommandActive = false;
				skype.currentCall.KeyTone("4");
				skype.currentCall.KeyTone("2");
				skype.currentCall.KeyTone("#");
				Assert.True(window.Form.CommandActive);

				Assert.True(skype.HangUpCall());
				first.Finish();
				Assert.Equal(0, skype.readySkypeCalls.Count);
				Assert.False(skype.IsActiveCalls);
			}
			finally
			{
				AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, code, before);
			}
		}
	}
}
