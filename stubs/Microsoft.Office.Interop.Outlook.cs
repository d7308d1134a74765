// Stand-in for Microsoft Outlook and its COM interop (Microsoft.Office.Interop.Outlook): one mail store of
// contacts, appointments and mail, read at logon from a small text file whose path the setting
// HKCU\Software\BRALERIX\Stand-ins\Outlook names. Each line is one item: its kind (Contact, Appointment
// or Mail), then Property=Value pairs, all separated by tabs; lines starting with # are skipped.
// Saving an item writes the file back. Only the members the program calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2 }

	public enum OlDefaultFolders { olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10 }

	public delegate void ApplicationEvents_11_ReminderEventHandler(object Item);
	public delegate void ItemsEvents_ItemAddEventHandler(object Item);
	public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
	public delegate void ItemsEvents_ItemRemoveEventHandler();

	/// <summary>The store all Outlook objects share, as one running Outlook does.</summary>
	internal static class Store
	{
		internal const string SettingKey = "Software\\BRALERIX\\Stand-ins";
		internal static readonly MAPIFolder Inbox = new MAPIFolder("Inbox");
		internal static readonly MAPIFolder Calendar = new MAPIFolder("Calendar");
		internal static readonly MAPIFolder Contacts = new MAPIFolder("Contacts");
		static string loadedPath;
		static int nextId;

		internal static string DataFile
		{
			get
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingKey))
					return key == null ? null : key.GetValue("Outlook") as string;
			}
		}

		/// <summary>Reads the data file at logon (GetNamespace) whenever the setting names another one.</summary>
		internal static void Load()
		{
			lock (Inbox)
			{
				string path = DataFile;
				if (path == loadedPath)
					return;
				loadedPath = path;
				Inbox.Items.List.Clear();
				Calendar.Items.List.Clear();
				Contacts.Items.List.Clear();
				if (path == null || !File.Exists(path))
					return;
				foreach (string line in File.ReadAllLines(path))
				{
					if (line.Trim().Length == 0 || line.StartsWith("#"))
						continue;
					string[] parts = line.Split('\t');
					OutlookItem item = Create(parts[0].Trim());
					if (item == null)
						continue;
					for (int i = 1; i < parts.Length; i++)
					{
						int eq = parts[i].IndexOf('=');
						if (eq > 0)
							item.Values[parts[i].Substring(0, eq).Trim()] = parts[i].Substring(eq + 1);
					}
					item.Folder.Items.List.Add(item);
				}
			}
		}

		internal static OutlookItem Create(string kind)
		{
			OutlookItem item = kind == "Contact" ? new ContactItem() : kind == "Appointment" ? new AppointmentItem() : kind == "Mail" ? (OutlookItem)new MailItem() : null;
			if (item != null && !item.Values.ContainsKey("EntryID"))
				item.Values["EntryID"] = (++nextId).ToString("X8");
			return item;
		}

		internal static void Save()
		{
			string path = loadedPath;
			if (path == null)
				return;
			StringBuilder text = new StringBuilder();
			foreach (MAPIFolder folder in new MAPIFolder[] { Contacts, Calendar, Inbox })
				foreach (OutlookItem item in folder.Items.List)
				{
					text.Append(item.Kind);
					foreach (KeyValuePair<string, string> pair in item.Values)
						text.Append('\t').Append(pair.Key).Append('=').Append(pair.Value);
					text.AppendLine();
				}
			File.WriteAllText(path, text.ToString());
		}

		internal static object Find(string entryId)
		{
			foreach (MAPIFolder folder in new MAPIFolder[] { Inbox, Calendar, Contacts })
				foreach (OutlookItem item in folder.Items.List)
					if (item.EntryID == entryId)
						return item;
			return null;
		}
	}

	/// <summary>What every item keeps: its properties by name, as text.</summary>
	public abstract class OutlookItem
	{
		internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
		internal abstract string Kind { get; }
		internal abstract MAPIFolder Folder { get; }

		internal string Get(string name)
		{
			string value;
			return Values.TryGetValue(name, out value) ? value : "";
		}

		internal void Set(string name, string value) { Values[name] = value ?? ""; }

		/// <summary>Outlook's "none" date is 1 January 4501.</summary>
		internal DateTime GetDate(string name)
		{
			string value = Get(name);
			return value.Length == 0 ? new DateTime(4501, 1, 1) : DateTime.Parse(value, CultureInfo.InvariantCulture);
		}

		internal void SetDate(string name, DateTime value) { Set(name, value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)); }

		public string EntryID { get { return Get("EntryID"); } }
		public string Subject { get { return Get("Subject"); } set { Set("Subject", value); } }
		public string Body { get { return Get("Body"); } set { Set("Body", value); } }
		public string Categories { get { return Get("Categories"); } set { Set("Categories", value); } }

		/// <summary>Keeps the item in its folder and writes the store back to the file.</summary>
		public void Save()
		{
			Items items = Folder.Items;
			bool added = !items.List.Contains(this);
			if (added)
				items.List.Add(this);
			Store.Save();
			items.Changed(this, added);
		}
	}

	public class ContactItem : OutlookItem
	{
		internal override string Kind { get { return "Contact"; } }
		internal override MAPIFolder Folder { get { return Store.Contacts; } }
		public string FirstName { get { return Get("FirstName"); } set { Set("FirstName", value); } }
		public string LastName { get { return Get("LastName"); } set { Set("LastName", value); } }
		public string NickName { get { return Get("NickName"); } set { Set("NickName", value); } }
		public string Title { get { return Get("Title"); } set { Set("Title", value); } }
		public string CompanyName { get { return Get("CompanyName"); } set { Set("CompanyName", value); } }
		public string FullName { get { return (FirstName + " " + LastName).Trim(); } }
		public DateTime Anniversary { get { return GetDate("Anniversary"); } }
		public DateTime Birthday { get { return GetDate("Birthday"); } }
		public string AssistantName { get { return Get("AssistantName"); } }
		public string AssistantTelephoneNumber { get { return Get("AssistantTelephoneNumber"); } }
		public string BusinessAddress { get { return Get("BusinessAddress"); } }
		public string BusinessFaxNumber { get { return Get("BusinessFaxNumber"); } }
		public string BusinessTelephoneNumber { get { return Get("BusinessTelephoneNumber"); } }
		public string Business2TelephoneNumber { get { return Get("Business2TelephoneNumber"); } }
		public string CarTelephoneNumber { get { return Get("CarTelephoneNumber"); } }
		public string CompanyMainTelephoneNumber { get { return Get("CompanyMainTelephoneNumber"); } }
		public string MobileTelephoneNumber { get { return Get("MobileTelephoneNumber"); } }
		public string HomeAddress { get { return Get("HomeAddress"); } }
		public string HomeFaxNumber { get { return Get("HomeFaxNumber"); } }
		public string HomeTelephoneNumber { get { return Get("HomeTelephoneNumber"); } }
		public string Home2TelephoneNumber { get { return Get("Home2TelephoneNumber"); } }
		public string JobTitle { get { return Get("JobTitle"); } }
		public string OtherAddress { get { return Get("OtherAddress"); } }
		public string OtherFaxNumber { get { return Get("OtherFaxNumber"); } }
		public string OtherTelephoneNumber { get { return Get("OtherTelephoneNumber"); } }
		public string PagerNumber { get { return Get("PagerNumber"); } }
		public string Profession { get { return Get("Profession"); } }
		public string Spouse { get { return Get("Spouse"); } }
		public string Email1Address { get { return Get("Email1Address"); } }
		public string Email2Address { get { return Get("Email2Address"); } }
		public string Email3Address { get { return Get("Email3Address"); } }
		public string Email1DisplayName { get { return Get("Email1DisplayName"); } }
		public string Email2DisplayName { get { return Get("Email2DisplayName"); } }
		public string Email3DisplayName { get { return Get("Email3DisplayName"); } }
	}

	public class AppointmentItem : OutlookItem
	{
		internal override string Kind { get { return "Appointment"; } }
		internal override MAPIFolder Folder { get { return Store.Calendar; } }
		public string Location { get { return Get("Location"); } set { Set("Location", value); } }
		public DateTime Start { get { return GetDate("Start"); } set { SetDate("Start", value); } }
		public DateTime End { get { return GetDate("End"); } set { SetDate("End", value); } }
		public bool ReminderSet { get { return Get("ReminderSet") == "True"; } set { Set("ReminderSet", value.ToString()); } }
		public int ReminderMinutesBeforeStart
		{
			get { return Get("ReminderMinutesBeforeStart").Length == 0 ? 0 : int.Parse(Get("ReminderMinutesBeforeStart")); }
			set { Set("ReminderMinutesBeforeStart", value.ToString()); }
		}
	}

	public class MailItem : OutlookItem
	{
		internal override string Kind { get { return "Mail"; } }
		internal override MAPIFolder Folder { get { return Store.Inbox; } }
		public string SenderName { get { return Get("SenderName"); } set { Set("SenderName", value); } }
		public DateTime ReceivedTime { get { return GetDate("ReceivedTime"); } set { SetDate("ReceivedTime", value); } }
		public bool UnRead { get { return Get("UnRead") != "False"; } set { Set("UnRead", value.ToString()); } }
	}

	public class MAPIFolder
	{
		readonly Items items;
		internal MAPIFolder(string name) { Name = name; items = new Items(); }
		public string Name { get; private set; }
		public Items Items { get { return items; } }
	}

	/// <summary>A folder's items, numbered from 1 as in Outlook.</summary>
	public class Items : IEnumerable
	{
		internal readonly List<OutlookItem> List = new List<OutlookItem>();
		public event ItemsEvents_ItemAddEventHandler ItemAdd;
		public event ItemsEvents_ItemChangeEventHandler ItemChange;
		public event ItemsEvents_ItemRemoveEventHandler ItemRemove;
		public int Count { get { return List.Count; } }
		public object this[object index] { get { return List[Convert.ToInt32(index) - 1]; } }
		public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

		internal void Changed(OutlookItem item, bool added)
		{
			if (added && ItemAdd != null)
				ItemAdd(item);
			else if (!added && ItemChange != null)
				ItemChange(item);
		}
	}

	public interface _NameSpace
	{
		bool Offline { get; }
	}

	public class NameSpace : _NameSpace
	{
		/// <summary>The stand-in is online whenever its data file is there.</summary>
		public bool Offline { get { return Store.DataFile == null || !File.Exists(Store.DataFile); } }

		public void Logoff() { }

		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
		{
			return FolderType == OlDefaultFolders.olFolderInbox ? Store.Inbox : FolderType == OlDefaultFolders.olFolderCalendar ? Store.Calendar : Store.Contacts;
		}

		public object GetItemFromID(string EntryIDItem, object EntryIDStore)
		{
			object item = Store.Find(EntryIDItem);
			if (item == null)
				throw new ArgumentException("The item could not be found: " + EntryIDItem);
			return item;
		}
	}

	public class Application
	{
		static readonly NameSpace session = new NameSpace();
		System.Windows.Forms.Timer reminderClock;
		readonly List<AppointmentItem> reminded = new List<AppointmentItem>();
		ApplicationEvents_11_ReminderEventHandler reminder;

		/// <summary>
		/// Raised for each appointment whose reminder time has come; checked every second while subscribed.
		/// As Outlook's events do, it reaches the thread that subscribed, through that thread's message loop.
		/// </summary>
		public event ApplicationEvents_11_ReminderEventHandler Reminder
		{
			add
			{
				reminder += value;
				if (reminderClock == null)
				{
					reminderClock = new System.Windows.Forms.Timer { Interval = 1000 };
					reminderClock.Tick += delegate { RaiseDueReminders(); };
					reminderClock.Start();
				}
			}
			remove
			{
				reminder -= value;
				if (reminder == null && reminderClock != null)
				{
					reminderClock.Dispose();
					reminderClock = null;
				}
			}
		}

		public NameSpace Session { get { return session; } }

		public NameSpace GetNamespace(string Type)
		{
			Store.Load();
			return session;
		}

		public object CreateItem(OlItemType ItemType)
		{
			return Store.Create(ItemType == OlItemType.olContactItem ? "Contact" : ItemType == OlItemType.olAppointmentItem ? "Appointment" : "Mail");
		}

		internal void RaiseDueReminders()
		{
			List<AppointmentItem> due = new List<AppointmentItem>();
			foreach (AppointmentItem item in Store.Calendar.Items)
				if (item.ReminderSet && !reminded.Contains(item) && item.Start.AddMinutes(-item.ReminderMinutesBeforeStart) <= DateTime.Now)
				{
					reminded.Add(item);
					due.Add(item);
				}
			// One at a time and in order: the first reminder's handler may dismiss it before the next is read.
			foreach (AppointmentItem item in due)
				if (reminder != null)
					reminder(item);
		}
	}

	public class ApplicationClass : Application
	{
	}
}
