// Stand-in for Redemption, the library that reads Outlook items without Outlook's security prompts: its
// safe contact item, its MAPI table over a folder's items and its message item, all over the same data
// as the Outlook stand-in (Microsoft.Office.Interop.Outlook.cs). Only the members the program calls are here.
using System;
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
	/// <summary>Reads the fields of the Outlook contact put into Item.</summary>
	public class SafeContactItem
	{
		public string AuthKey { get; set; }
		public object Item { get; set; }
		ContactItem Contact { get { return (ContactItem)Item; } }
		public string Email1Address { get { return Contact.Email1Address; } }
		public string Email2Address { get { return Contact.Email2Address; } }
		public string Email3Address { get { return Contact.Email3Address; } }
		public string Email1DisplayName { get { return Contact.Email1DisplayName; } }
		public string Email2DisplayName { get { return Contact.Email2DisplayName; } }
		public string Email3DisplayName { get { return Contact.Email3DisplayName; } }
		public string Body { get { return Contact.Body; } }
	}

	/// <summary>
	/// A table with one row per item of the Items put into Item and one column per property tag in Columns.
	/// A property the item lacks comes back as null.
	/// </summary>
	public class MAPITable
	{
		int row;
		public object Item { get; set; }
		public object Columns { get; set; }
		public int RowCount { get { return ((Items)Item).Count; } }
		public void GoToFirst() { row = 0; }

		public object GetRow()
		{
			if (row >= RowCount)
				return null;
			OutlookItem item = (OutlookItem)((Items)Item)[++row];
			long[] tags = (long[])Columns;
			object[] values = new object[tags.Length];
			for (int i = 0; i < tags.Length; i++)
			{
				string value = item.Get(PropertyName(tags[i]));
				values[i] = value.Length == 0 ? null : value;
			}
			return values;
		}

		/// <summary>The Outlook property each MAPI property tag stands for.</summary>
		static string PropertyName(long tag)
		{
			switch (tag)
			{
				case 0x3A45001E: return "Title";
				case 0x3A06001E: return "FirstName";
				case 0x3A11001E: return "LastName";
				case 0x3A4F001E: return "NickName";
				case 0x3A16001E: return "CompanyName";
				default: throw new ArgumentException("Unknown property tag " + tag.ToString("X8"));
			}
		}
	}

	/// <summary>A message read through MAPI: the Outlook mail item put into Item.</summary>
	public class MessageItem
	{
		public object Item { get; set; }
		MailItem Mail { get { return (MailItem)Item; } }
		public string EntryID { get { return Mail.EntryID; } }
		public string Subject { get { return Mail.Subject; } }
		public string Body { get { return Mail.Body; } }
	}
}
