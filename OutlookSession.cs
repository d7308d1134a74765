using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

/// <summary>
/// The main window's Outlook reader: connects to Outlook, counts and reads the unread mail, loads the
/// calendar and tells the next appointment or the reminder that is due, dismisses reminders, reads a
/// contact's numbers, and watches the inbox and the contacts for changes.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
internal class OutlookSession
{
	internal delegate void ItemHandler(object item);

	/// <summary>Outlook itself, shared by every reader, so items found through one can be looked up by the others.</summary>
	internal static Microsoft.Office.Interop.Outlook.Application Application = null;
	internal static Items ContactItems = null;
	/// <summary>Names of the contacts marked for the contact grammars; the contact list checks these.</summary>
	internal static ArrayList ExportedNames = new ArrayList(0);

	/// <summary>Started when the contacts change, so the main window offers to refresh them.</summary>
	internal System.Timers.Timer ReminderTimer = null;
	/// <summary>Raised with the message (a Redemption message item) of each new mail while the inbox is watched.</summary>
	internal event ItemHandler NewMail;
	/// <summary>Raised with the appointment whose reminder has come.</summary>
	internal event ItemHandler ReminderDue;

	internal NameSpace Session = null;
	internal MAPIFolder MailFolder = null;
	internal MAPIFolder CalendarFolder = null;
	internal ArrayList Appointments = new ArrayList(0);
	internal MailItem CurrentMessage = null;
	internal bool IsPaused = false;
	internal Items inboxItems = null;

	internal OutlookSession()
	{
	}

	internal void Initialize()
	{
		ReminderTimer = new System.Timers.Timer(60000);
		ReminderTimer.AutoReset = true;
	}

	/// <summary>
	/// Connects to Outlook and opens the inbox, the calendar and the contacts. On failure error tells
	/// why and the result is false, so the caller can offer to try again.
	/// </summary>
	internal bool Connect(ref string error)
	{
		error = "";
		try
		{
			if (Application == null)
			{
				Application = new ApplicationClass();
			}
			Session = Application.GetNamespace("MAPI");
			CalendarFolder = Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
			if (ContactItems == null)
			{
				ContactItems = Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts).Items;
				ContactItems.ItemAdd += OnContactChanged;
				ContactItems.ItemChange += OnContactChanged;
				ContactItems.ItemRemove += OnContactRemoved;
				Application.Reminder += OnReminder;
			}
			ComboBox noBox = null;
			bool[] noFields = null;
			NameSpace session = Session;
			error = InitialEmailInitialize(Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox), ref noBox, ref noFields, ref noBox, ref noBox, ref noBox, ref noBox, ref session);
		}
		catch (System.Exception ex)
		{
			error = "Outlook could not be opened: " + ex.Message;
			Logger.Log("OutlookSession connect exception: " + ex.ToString());
		}
		return error == "";
	}

	/// <summary>
	/// Sets the folder whose mail is read. The setting boxes are the e-mail page's; a null box is left alone.
	/// Returns "" when the folder can be read, else the reason.
	/// </summary>
	internal virtual string InitialEmailInitialize(MAPIFolder fldEmail, ref ComboBox theFolderList, ref bool[] selectedEmailFields, ref ComboBox EmailSortOrderComboBox, ref ComboBox EmailInterestComboBox, ref ComboBox comboBoxDraftsInclude, ref ComboBox OnHangUpComboBox, ref NameSpace thisNameSpace)
	{
		if (fldEmail == null)
		{
			return "Outlook has no mail folder to read.";
		}
		MailFolder = fldEmail;
		Session = thisNameSpace;
		if (theFolderList != null && !theFolderList.Items.Contains(fldEmail.Name))
		{
			theFolderList.Items.Add(fldEmail.Name);
		}
		return "";
	}

	/// <summary>Starts watching the inbox: each new mail raises NewMail.</summary>
	internal void StartWatchingInbox()
	{
		if (inboxItems == null && MailFolder != null)
		{
			inboxItems = MailFolder.Items;
			inboxItems.ItemAdd += OnMailAdded;
		}
	}

	/// <summary>Stops watching and lets go of Outlook.</summary>
	internal void Disconnect()
	{
		if (ReminderTimer != null)
		{
			ReminderTimer.Stop();
		}
		if (inboxItems != null)
		{
			inboxItems.ItemAdd -= OnMailAdded;
			inboxItems = null;
		}
		if (ContactItems != null)
		{
			ContactItems.ItemAdd -= OnContactChanged;
			ContactItems.ItemChange -= OnContactChanged;
			ContactItems.ItemRemove -= OnContactRemoved;
			ContactItems = null;
		}
		if (Application != null)
		{
			Application.Reminder -= OnReminder;
			if (Session != null)
			{
				Session.Logoff();
			}
			Application = null;
		}
	}

	/// <summary>While paused (the contacts are being reloaded) contact changes do not start the refresh timer.</summary>
	internal void Pause()
	{
		IsPaused = true;
	}

	internal void Resume()
	{
		IsPaused = false;
	}

	internal void OnContactChanged(object item)
	{
		if (!IsPaused && ReminderTimer != null)
		{
			ReminderTimer.Start();
		}
	}

	internal void OnContactRemoved()
	{
		OnContactChanged(null);
	}

	internal void OnMailAdded(object item)
	{
		if (item is MailItem && NewMail != null)
		{
			Redemption.MessageItem message = new Redemption.MessageItem();
			message.Item = item;
			NewMail(message);
		}
	}

	internal void OnReminder(object item)
	{
		if (ReminderDue != null)
		{
			ReminderDue(item);
		}
	}

	internal int GetUnreadCount()
	{
		int count = 0;
		foreach (object item in MailFolder.Items)
		{
			if (item is MailItem && ((MailItem)item).UnRead)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>Tells who a mail is from and what it is about; false when the item is no mail.</summary>
	internal bool TryReadMailItem(object item, ref string description)
	{
		MailItem mail = item as MailItem;
		if (mail == null)
		{
			return false;
		}
		description = mail.SenderName + " about " + mail.Subject;
		return true;
	}

	/// <summary>A sentence on the unread mail; hasMail tells whether there is any.</summary>
	internal string GetMailSummary(ref bool hasMail)
	{
		int count = GetUnreadCount();
		hasMail = count > 0;
		if (count == 0)
		{
			return "You have no new mail.";
		}
		if (count == 1)
		{
			return "You have one new message.";
		}
		return "You have " + count.ToString() + " new messages.";
	}

	/// <summary>Reads the oldest unread message and marks it read; it stays the current message.</summary>
	internal string GetNextMessageText()
	{
		CurrentMessage = null;
		foreach (object item in MailFolder.Items)
		{
			MailItem mail = item as MailItem;
			if (mail != null && mail.UnRead && (CurrentMessage == null || mail.ReceivedTime < CurrentMessage.ReceivedTime))
			{
				CurrentMessage = mail;
			}
		}
		if (CurrentMessage == null)
		{
			return "There are no more new messages.";
		}
		CurrentMessage.UnRead = false;
		CurrentMessage.Save();
		return "Message from " + CurrentMessage.SenderName + ", received " + CurrentMessage.ReceivedTime.ToString("t", CultureInfo.CurrentCulture) + ". The subject is " + CurrentMessage.Subject + ". " + CurrentMessage.Body;
	}

	/// <summary>The sound files of the current message that the reader keeps; this reader keeps none.</summary>
	internal virtual ArrayList ActiveSoundAttachmentFiles()
	{
		return new ArrayList(0);
	}

	internal ArrayList GetSoundAttachmentsList()
	{
		ArrayList files = ActiveSoundAttachmentFiles();
		return files == null ? new ArrayList(0) : files;
	}

	/// <summary>Reads the calendar, ordered by start time.</summary>
	internal void LoadAppointments(int iKey)
	{
		if (iKey != 913609137)
		{
			return;
		}
		Appointments.Clear();
		foreach (object item in CalendarFolder.Items)
		{
			if (item is AppointmentItem)
			{
				int i = 0;
				while (i < Appointments.Count && ((AppointmentItem)Appointments[i]).Start <= ((AppointmentItem)item).Start)
				{
					i++;
				}
				Appointments.Insert(i, item);
			}
		}
	}

	/// <summary>
	/// Describes the next appointment to come (fromNow) or the first one whose reminder is due, and
	/// returns the minutes until it starts (negative once started); 9999 when there is none.
	/// </summary>
	internal int GetNextAppointment(ref string appointmentText, int iKey, bool fromNow)
	{
		if (iKey != 69355012)
		{
			return 9999;
		}
		DateTime now = DateTime.Now;
		foreach (AppointmentItem appointment in Appointments)
		{
			bool due = fromNow ? appointment.Start > now : appointment.ReminderSet && appointment.Start.AddMinutes(-appointment.ReminderMinutesBeforeStart) <= now;
			if (due)
			{
				appointmentText = "Your next appointment is " + appointment.Subject + " at " + appointment.Start.ToString("t", CultureInfo.CurrentCulture);
				if (appointment.Start.Date != now.Date)
				{
					appointmentText += " on " + appointment.Start.ToLongDateString();
				}
				return (int)Math.Round((appointment.Start - now).TotalMinutes);
			}
		}
		appointmentText = "You have no more appointments";
		return 9999;
	}

	/// <summary>Turns off the reminder of every appointment whose subject holds the given text.</summary>
	internal void DismissReminder(string subject)
	{
		foreach (AppointmentItem appointment in Appointments)
		{
			if (appointment.ReminderSet && appointment.Subject.IndexOf(subject) > -1)
			{
				appointment.ReminderSet = false;
				appointment.Save();
			}
		}
	}

	/// <summary>
	/// Reads one number of a contact: entry is the contact's position among the contacts from 0, field
	/// the number's field (3 assistant, 12 car, 15 mobile, 21 company main, 28 home, 44 other, 47 pager,
	/// 55 business). name gets the contact's full name.
	/// </summary>
	internal void ReadEntry(int field, int entry, int kind, ref string number, ref string name, ref string text)
	{
		number = "";
		if (entry < 0 || entry >= ContactItems.Count)
		{
			return;
		}
		ContactItem contact = (ContactItem)ContactItems[entry + 1];
		name = contact.FullName;
		switch (field)
		{
			case 3: number = contact.AssistantTelephoneNumber; break;
			case 12: number = contact.CarTelephoneNumber; break;
			case 15: number = contact.MobileTelephoneNumber; break;
			case 21: number = contact.CompanyMainTelephoneNumber; break;
			case 28: number = contact.HomeTelephoneNumber; break;
			case 44: number = contact.OtherTelephoneNumber; break;
			case 47: number = contact.PagerNumber; break;
			case 55: number = contact.BusinessTelephoneNumber; break;
		}
		if (number == null)
		{
			number = "";
		}
	}
}
