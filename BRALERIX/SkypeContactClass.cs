/*
 * Loads the Skype client's friend list into a sorted name-to-entry table and a flat name list,
 * marks matching entries in a checked list box, and relays friend-list change notifications to
 * subscribers. LoadContacts must run first, since CheckContactItems reads the contactNames list it
 * fills. Change events flow from the client's GroupUsers event through the controller to
 * HandleContactsChanged, then to the handlers kept in ChangedHandlers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace BRALERIX
{
	[ComVisibleAttribute(false)]
	public class SkypeContactClass
	{
        internal SkypeController skypeInstance = new SkypeController();
        /// <summary>
        /// Static, so the last loaded friend collection is shared by every instance.
        /// </summary>
        internal static SKYPE4COMLib.UserCollection Friends = null;
        internal ArrayList contactNames = new ArrayList(0);
        internal delegate void ContactsChangedHandler(object sender);
        internal ContactsChangedHandler ChangedHandlers;

        public SkypeContactClass()
        {
        }

		/// <summary>
		/// Returns false if the client is missing, the friend list can't be read or is empty, or
		/// any single friend throws; entries added before a failure stay in contacts.
		/// </summary>
		internal bool LoadContacts(ref SortedList contacts, ref string longestName)
		{
			if (SkypeController.GetSkype() == null) {
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᒼᓔᓢᓙᓎᒉᓙᓑᓘᓗᓎᒉᓏᓘᓞᓗᓍᒉᓏᓘᓛᒉᒼᓔᓢᓙᓎᒉᒬᓘᓗᓝᓊᓌᓝᓜ"));
				return false;
			}
			
			try {
				Friends = SkypeController.GetSkype().Friends;
			} catch (Exception exc) {
				Logger.Log(StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᒯᓒᓕᓕᒷᓊᓖᓎᒵᓒᓜᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
				return false;
			}
			
			if (Friends == null || Friends.Count < 1) {
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓊᓛᓎᒉᓗᓘᒉᓌᓘᓗᓝᓊᓌᓝᓜᒉᓏᓘᓛᒉᒼᓔᓢᓙᓎᒉ"));
				return false;
			}
			
			contactNames.Clear();
            ContactGrammarManager.ResultStatus oCO = new ContactGrammarManager.ResultStatus();
            oCO.Kind = 1;
			
			SKYPE4COMLib.User oSkypeUser;
			string sTemp = StringDecoder.DecodeText("");
			
			int i;
			// The friend collection is indexed from 1 through Count inclusive.
			for (i = 1; i <= Friends.Count; i++) {
				try {
					oSkypeUser = Friends[i];
					sTemp = StringDecoder.DecodeText("");
					
					// The name source is DisplayName, then FullName, then Handle, each passed
					// through the same regex removal.
					if (oSkypeUser.DisplayName.Length > 0) {
						sTemp = Regex.Replace(oSkypeUser.DisplayName, StringDecoder.DecodeText("ᓄᓇᓅᓠᓅᒗᓅᓡᒛᒙᓆ"), StringDecoder.DecodeText(""));
					} else if (oSkypeUser.FullName.Length > 0) {
						sTemp = Regex.Replace(oSkypeUser.FullName, StringDecoder.DecodeText("ᓄᓇᓅᓠᓅᒗᓅᓡᒛᒙᓆ"), StringDecoder.DecodeText(""));
					} else {
						sTemp = Regex.Replace(oSkypeUser.Handle, StringDecoder.DecodeText("ᓄᓇᓅᓠᓅᒗᓅᓡᒛᒙᓆ"), StringDecoder.DecodeText(""));
					}
					
					// A friend whose cleaned name is empty is skipped entirely.
					if (sTemp.Length > 0) {
						oCO.Name = sTemp;
						oCO.Index = i;                       //save the Skype user index number
                        // On a duplicate name, contacts keeps the first friend's index, while
                        // contactNames still records every occurrence.
                        if (!contacts.ContainsKey(oCO.Name)) {
							contacts.Add(oCO.Name, oCO);
						}
						contactNames.Add(oCO.Name);
						// The comparison is strict, so with "Ann" then "Bob" the longest name
						// stays "Ann".
						if (oCO.Name.Length > longestName.Length) {
							longestName = oCO.Name;    //Longest string so far
						}
					}
				}
				catch (Exception exc) {
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒼᓔᓢᓙᓎᒉᒬᓘᓗᓝᓊᓌᓝᒉᒯᓒᓕᓕᒉᒷᓊᓖᓎᒉᒵᓒᓜᓝᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉ") + exc.ToString());
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Checks each item whose text exactly matches a loaded name; it never unchecks the other
		/// items.
		/// </summary>
		internal void CheckContactItems(ref CheckedListBox contactList)
		{
			if (!(contactNames.Count > 0 && contactList != null)) {
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓕᓒᓜᓝᒉᓘᓏᒉᓌᓘᓗᓝᓊᓌᓝᒉᓏᓛᓒᓎᓗᓍᓕᓢᒉᓗᓊᓖᓎᓜᒉᓏᓘᓛᒉᒼᓔᓢᓙᓎᒗ"));
				return;
			}
			
			try {
				int i;
				for (i = 0; i < contactList.Items.Count; i++) {
					if (contactNames.Contains(contactList.Items[i].ToString())) {
						// The item is cleared first, then set, so its final state is Checked.
						contactList.SetItemChecked(i, false);
						contactList.SetItemCheckState(i, CheckState.Checked);
					}
				}
			} catch (Exception exc) {
				Logger.Log(StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᒣᒉ") + exc.ToString());
			}
		}


        /// <summary>
        /// Subscribes to changes of the friends list, which the controller reports when a group of the
        /// client changes.
        /// </summary>
        internal void AddContactsChangedHandler(ContactsChangedHandler handler)
        {
            // Every call also adds another controller subscription and, when a client exists,
            // another GroupUsers subscription.
            SkypeContactsChanged += handler;
            skypeInstance.ContactsChanged += new SkypeController.ContactsChangedHandler(HandleContactsChanged);
            if (SkypeController.GetSkype() != null)
            {
                ((SKYPE4COMLib._ISkypeEvents_Event)SkypeController.GetSkype()).GroupUsers += skypeInstance.OnSkypeGroupUpdated;
            }
        }

        internal void HandleContactsChanged(Object sender)
        {
            OnSkypeContactsChanged();
        }

        internal virtual void OnSkypeContactsChanged()
        {
            // Event will be null if there are no subscribers
            if (ChangedHandlers != null)
            {
                // Passes this instance as the sender.
                ChangedHandlers(this);
            }
        }

        internal event ContactsChangedHandler SkypeContactsChanged
        {
            // Synchronized accessors lock the instance, so concurrent add and remove calls on
            // ChangedHandlers are serialized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ChangedHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ChangedHandlers -= value; }
        }
		
		internal bool IsOnline(SKYPE4COMLib.User oUser)
		{
			// Only olsOnline counts; every other status returns false.
			return (oUser.OnlineStatus == SKYPE4COMLib.TOnlineStatus.olsOnline);
		}



	}
}
