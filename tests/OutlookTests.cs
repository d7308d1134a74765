using System;
using System.Collections.Generic;
using System.IO;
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
			Assert.True(session.a(ref error), error);
			return session;
		}

		public void Dispose()
		{
			session.fjy();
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
			session.fkp();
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
}
