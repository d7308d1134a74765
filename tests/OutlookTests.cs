using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Xunit;

namespace BRALERIX.Tests
{
	/// <summary>The Outlook reader on the Outlook stand-in, each test with its own data file.</summary>
	public class OutlookTests : IDisposable
	{
		readonly string dataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
		readonly OutlookSession session = new OutlookSession();

		OutlookSession Connect(params string[] lines)
		{
			File.WriteAllLines(dataFile, lines);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\BRALERIX\\Stand-ins"))
				key.SetValue("Outlook", dataFile);
			session.Initialize();
			string error = "";
			Assert.True(session.Connect(ref error), error);
			return session;
		}

		public void Dispose()
		{
			session.Disconnect();
			File.Delete(dataFile);
		}

		static string At(DateTime time) { return time.ToString("yyyy-MM-dd HH:mm:ss"); }

		[Fact]
		public void UnreadMailIsCountedReadOldestFirstAndNewMailIsRaised()
		{
			Connect("Mail\tSenderName=Ada\tSubject=Budget\tBody=See the sheet.\tReceivedTime=" + At(DateTime.Now.AddHours(-1)),
				"Mail\tSenderName=Bob\tSubject=Lunch\tBody=Noon?\tReceivedTime=" + At(DateTime.Now.AddHours(-2)),
				"Mail\tSenderName=Cy\tSubject=Old\tUnRead=False");
			bool hasMail = false;
			Assert.Equal("You have 2 new messages.", session.GetMailSummary(ref hasMail));
			Assert.True(hasMail);

			Assert.StartsWith("Message from Bob", session.GetNextMessageText());
			Assert.EndsWith("The subject is Budget. See the sheet.", session.GetNextMessageText());
			Assert.Equal(0, session.GetUnreadCount());
			Assert.Equal("There are no more new messages.", session.GetNextMessageText());

			List<object> arrived = new List<object>();
			session.NewMail += arrived.Add;
			session.StartWatchingInbox();
			MailItem mail = (MailItem)OutlookSession.Application.CreateItem(OlItemType.olMailItem);
			mail.SenderName = "Dee";
			mail.Subject = "Hello";
			mail.Save();
			Redemption.MessageItem message = (Redemption.MessageItem)Assert.Single(arrived);
			string description = "";
			Assert.True(session.TryReadMailItem(OutlookSession.Application.Session.GetItemFromID(message.EntryID, null), ref description));
			Assert.Equal("Dee about Hello", description);
			Assert.False(session.TryReadMailItem(message, ref description));
		}

		[Fact]
		public void TheNextAppointmentAndTheDueReminderAreToldAndDismissedForGood()
		{
			DateTime soon = DateTime.Now.AddMinutes(10);
			Connect("Appointment\tSubject=Review\tStart=" + At(DateTime.Now.AddHours(3)),
				"Appointment\tSubject=Dentist\tStart=" + At(soon) + "\tReminderSet=True\tReminderMinutesBeforeStart=15",
				"Appointment\tSubject=Standup\tStart=" + At(DateTime.Now.AddHours(-2)));
			session.LoadAppointments(913609137);

			string text = "";
			int minutes = session.GetNextAppointment(ref text, 69355012, true);
			Assert.StartsWith("Your next appointment is Dentist at ", text);
			Assert.InRange(minutes, 9, 10);

			Assert.InRange(session.GetNextAppointment(ref text, 69355012, false), 9, 10);
			session.DismissReminder("Dent");
			Assert.Contains("Subject=Dentist\tStart=" + At(soon) + "\tReminderSet=False", File.ReadAllText(dataFile));
			session.LoadAppointments(913609137);
			Assert.Equal(9999, session.GetNextAppointment(ref text, 69355012, false));
			Assert.Equal("You have no more appointments", text);
		}

		[Fact]
		public void AContactChangeStartsTheRefreshTimerUnlessTheContactsAreBeingReloaded()
		{
			Connect("Contact\tFirstName=Ada\tLastName=Lovelace\tMobileTelephoneNumber=+44 20 7946 0001\tHomeTelephoneNumber=+44 20 7946 0002\tBusinessTelephoneNumber=+44 20 7946 0003");
			ContactItem contact = (ContactItem)OutlookSession.ContactItems[1];

			session.Pause();
			contact.Categories = "Friends";
			contact.Save();
			Assert.False(session.ReminderTimer.Enabled);

			session.Resume();
			contact.Save();
			Assert.True(session.ReminderTimer.Enabled);
		}

		[Fact]
		public void EachNumberTypeReadsItsOwnNumberOfTheContact()
		{
			Connect("Contact\tFirstName=Ada\tLastName=Lovelace\tMobileTelephoneNumber=111\tHomeTelephoneNumber=222\tBusinessTelephoneNumber=333\tCarTelephoneNumber=444\tOtherTelephoneNumber=555\tPagerNumber=666\tCompanyMainTelephoneNumber=777\tAssistantTelephoneNumber=888");
			string number = "", name = "", text = "";
			string[] expected = { "888", "444", "111", "777", "222", "555", "666", "333" };
			int[] fields = { 3, 12, 15, 21, 28, 44, 47, 55 };
			for (int i = 0; i < fields.Length; i++)
			{
				session.ReadEntry(fields[i], 0, 0, ref number, ref name, ref text);
				Assert.Equal(expected[i], number);
			}
			Assert.Equal("Ada Lovelace", name);
			session.ReadEntry(15, 1, 0, ref number, ref name, ref text);
			Assert.Equal("", number);
		}
	}

	/// <summary>The mail and calendar assistant of the main window, with Outlook in use (Active).</summary>
	public class OutlookAssistantTests : IDisposable
	{
		public OutlookAssistantTests()
		{
			// No quiet hours, so announcements are made whatever the time.
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, "NightBegin", 0);
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, "NightEnd", 0);
		}

		public void Dispose()
		{
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, "NightBegin", 22);
			AppResources.WriteSetting(FormMainBRALERIX.OptionsKey, "NightEnd", 7);
		}

		static string At(DateTime time) { return time.ToString("yyyy-MM-dd HH:mm:ss"); }

		static void NewMail(string sender, string subject, string body)
		{
			MailItem mail = (MailItem)OutlookSession.Application.CreateItem(OlItemType.olMailItem);
			mail.SenderName = sender;
			mail.Subject = subject;
			mail.Body = body;
			mail.ReceivedTime = DateTime.Now;
			mail.Save();
		}

		[Fact]
		public void NewMailIsAnnouncedWhileTheInboxIsWatchedAndReadOnRequest()
		{
			using (AssistantWindow window = new AssistantWindow(new string[0], new string[0], "Active", "IsSpeakerActive"))
			{
				NewMail("Dee", "Lunch", "Noon at the cafe.");
				Assert.True(window.Until(() => window.Spoken.Contains("Dee about Lunch")));
				Assert.DoesNotContain("Noon at the cafe.", window.Spoken);

				window.Form.ExecuteCommand(3700, "", null, null);
				Assert.Contains("Noon at the cafe.", window.Spoken);
				Assert.Equal(0, window.Form.OutlookSessionInstance.GetUnreadCount());
			}
		}

		[Fact]
		public void AMailAlertGoesToTheMailServerOnThisMachineWhenTheDestinationIsAnAddress()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
			listener.Start();
			StringBuilder received = new StringBuilder();
			Thread server = new Thread(() =>
			{
				using (TcpClient client = listener.AcceptTcpClient())
				using (StreamReader reader = new StreamReader(client.GetStream()))
				using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
				{
					writer.WriteLine("220 ready");
					for (string line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
					{
						received.AppendLine(line);
						if (line == "DATA")
						{
							writer.WriteLine("354 go on");
							for (line = reader.ReadLine(); line != null && line != "."; line = reader.ReadLine())
								received.AppendLine(line);
						}
						writer.WriteLine("250 ok");
					}
					writer.WriteLine("221 bye");
				}
			});
			server.Start();
			try
			{
				using (AssistantWindow window = new AssistantWindow(new string[0], new string[0], "Active", "IsSpeakerActive"))
				{
					window.Form.PhoneNumberText = "ada@example.test";
					NewMail("Dee", "Lunch", "Noon at the cafe.");
					Assert.True(server.Join(10000));
					Assert.Contains("<ada@example.test>", received.ToString());
					Assert.Contains("Dee about Lunch", received.ToString());
					Assert.Contains("Noon at the cafe.", received.ToString());
					Assert.DoesNotContain("Dee about Lunch", window.Spoken);
				}
			}
			finally
			{
				listener.Stop();
			}
		}

		[Fact]
		public void DueRemindersAreSpokenAndTheWakeUpCallIsDismissed()
		{
			string wakeUp = StringDecoder.DecodeText("ᒹᒪᒵᒉᓀᓊᓔᓎᒉᒾᓙᒉᒬᓊᓕᓕ");
			DateTime soon = DateTime.Now.AddMinutes(5);
			string[] calendar = {
				"Appointment\tSubject=" + wakeUp + "\tStart=" + At(soon) + "\tReminderSet=True\tReminderMinutesBeforeStart=15",
				"Appointment\tSubject=Dentist\tStart=" + At(soon.AddMinutes(1)) + "\tReminderSet=True\tReminderMinutesBeforeStart=15" };
			using (AssistantWindow window = new AssistantWindow(calendar, new string[0], "Active"))
			{
				Assert.True(window.Until(() => window.Spoken.Contains("Dentist")));
				Assert.Contains("Subject=" + wakeUp + "\tStart=" + At(soon) + "\tReminderSet=False", File.ReadAllText(window.OutlookFile));
				Assert.Contains("Subject=Dentist\tStart=" + At(soon.AddMinutes(1)) + "\tReminderSet=True", File.ReadAllText(window.OutlookFile));
			}
		}

		[Fact]
		public void TheDailyBriefingTellsTheNextAppointmentAndTheNewMail()
		{
			string[] store = {
				"Appointment\tSubject=Review\tStart=" + At(DateTime.Now.AddHours(3)),
				"Mail\tSenderName=Bob\tSubject=Budget\tBody=See the sheet.\tReceivedTime=" + At(DateTime.Now.AddHours(-1)) };
			using (AssistantWindow window = new AssistantWindow(store, new string[0], "Active"))
			{
				window.Form.ExecuteCommand(4650, "", null, null);
				Assert.Contains("Review", window.Spoken);
				Assert.Contains("See the sheet.", window.Spoken);
			}
		}
	}
}
