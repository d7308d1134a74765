// Stand-in for the Skype client and its COM library (SKYPE4COMLib): attaching, connection and user
// status, the friends list, placing, holding, joining and finishing calls with their status events, and
// the SET AUDIOIN / SET AUDIOOUT commands. The friends come from a small text file whose path the setting
// HKCU\Software\BRALERIX\Stand-ins\Skype names: one friend a line, "Friend" then Property=Value pairs
// (Handle, FullName, DisplayName, OnlineStatus), separated by tabs. The client counts as running while
// that file is there. A call to an online friend is answered at once; any other call fails. Tests play the
// far end: a changed friends file (FriendsChanged) and a tone keyed by the other party (Call.KeyTone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace SKYPE4COMLib
{
	public enum TAttachmentStatus { apiAttachUnknown = -1, apiAttachSuccess = 0, apiAttachPendingAuthorization = 1, apiAttachRefused = 2, apiAttachNotAvailable = 3, apiAttachAvailable = 4 }
	public enum TConnectionStatus { conUnknown = -1, conOffline = 0, conConnecting = 1, conPausing = 2, conOnline = 3 }
	public enum TUserStatus { cusUnknown = -1, cusOffline = 0, cusOnline = 1, cusAway = 2, cusNotAvailable = 3, cusDoNotDisturb = 4, cusInvisible = 5 }
	public enum TOnlineStatus { olsUnknown = -1, olsOffline = 0, olsOnline = 1, olsAway = 2, olsNotAvailable = 3, olsDoNotDisturb = 4 }
	public enum TCallStatus { clsUnknown = -1, clsUnplaced = 0, clsRouting = 1, clsEarlyMedia = 2, clsFailed = 3, clsRinging = 4, clsInProgress = 5, clsOnHold = 6, clsFinished = 7, clsMissed = 8, clsRefused = 9, clsBusy = 10, clsCancelled = 11, clsLocalHold = 12, clsRemoteHold = 13 }
	public enum TGroupType { grpCustomGroup = 0, grpAllUsers = 1, grpAllFriends = 2 }

	public delegate void _ISkypeEvents_ConnectionStatusEventHandler(TConnectionStatus Status);
	public delegate void _ISkypeEvents_AttachmentStatusEventHandler(TAttachmentStatus Status);
	public delegate void _ISkypeEvents_ErrorEventHandler(Command pCommand, int Number, string Description);
	public delegate void _ISkypeEvents_GroupUsersEventHandler(Group pGroup, UserCollection pUsers);
	public delegate void _ISkypeEvents_CallStatusEventHandler(Call pCall, TCallStatus Status);
	public delegate void _ISkypeEvents_CallDtmfReceivedEventHandler(Call pCall, string code);

	/// <summary>The client's events; the client object raises them through this interface, as in the COM library.</summary>
	public interface _ISkypeEvents_Event
	{
		event _ISkypeEvents_ConnectionStatusEventHandler ConnectionStatus;
		event _ISkypeEvents_AttachmentStatusEventHandler AttachmentStatus;
		event _ISkypeEvents_ErrorEventHandler Error;
		event _ISkypeEvents_GroupUsersEventHandler GroupUsers;
		event _ISkypeEvents_CallStatusEventHandler CallStatus;
		event _ISkypeEvents_CallDtmfReceivedEventHandler CallDtmfReceived;
	}

	/// <summary>A command to the client; as in the COM library, "new Command()" makes a CommandClass.</summary>
	[ComImport, Guid("037CE5AD-0965-40C5-B9C2-C1ABA185EAF9"), CoClass(typeof(CommandClass))]
	public interface Command
	{
		int Id { get; set; }
		string Command { get; set; }
		bool Blocking { get; set; }
	}

	public class CommandClass : Command
	{
		public int Id { get; set; }
		public string Command { get; set; }
		public bool Blocking { get; set; }
	}

	public class User
	{
		public string Handle { get; internal set; }
		public string FullName { get; internal set; }
		public string DisplayName { get; internal set; }
		public TOnlineStatus OnlineStatus { get; internal set; }
	}

	/// <summary>Users numbered from 1, as in the COM library.</summary>
	public class UserCollection
	{
		internal readonly List<User> List = new List<User>();
		public int Count { get { return List.Count; } }
		public User this[int Index] { get { return List[Index - 1]; } }
	}

	public class Group
	{
		public TGroupType Type { get; internal set; }
	}

	public class CallCollection
	{
		internal readonly List<Call> List = new List<Call>();
		public int Count { get { return List.Count; } }
	}

	public class Call
	{
		static int lastId;
		internal SkypeClass Client;
		TCallStatus status = TCallStatus.clsUnplaced;
		public int Id { get; internal set; }
		public string PartnerHandle { get; internal set; }

		internal Call(SkypeClass client, string handle)
		{
			Client = client;
			Id = ++lastId;
			PartnerHandle = handle;
		}

		public TCallStatus Status
		{
			get { return status; }
			set
			{
				if (status == value)
					return;
				status = value;
				Client.OnCallStatus(this);
			}
		}

		/// <summary>The far end: the other party keys a tone, which the client reports with CallDtmfReceived.</summary>
		public void KeyTone(string code) { Client.OnDtmf(this, code); }

		public void Hold() { Status = TCallStatus.clsLocalHold; }
		public void Resume() { Status = TCallStatus.clsInProgress; }
		public void Finish() { Status = TCallStatus.clsFinished; }

		/// <summary>Joins the call with the given id into a conference with this one; both go on.</summary>
		public void Join(int Id)
		{
			Resume();
			foreach (Call call in Client.ActiveCalls.List)
				if (call.Id == Id)
					call.Status = TCallStatus.clsInProgress;
		}
	}

	public class Client
	{
		internal bool Running;
		public bool IsRunning { get { return Running || File.Exists(SkypeClass.DataFile ?? ""); } }
		public void Start(bool Minimized, bool Nosplash) { Running = true; }
		public void Shutdown() { Running = false; }
		public void Minimize() { }
		public void OpenContactsTab() { }
	}

	public class Settings
	{
		public string AudioIn { get; internal set; }
		public string AudioOut { get; internal set; }
	}

	public class SkypeClass : _ISkypeEvents_Event
	{
		readonly Client client = new Client();
		readonly Settings settings = new Settings { AudioIn = "", AudioOut = "" };
		readonly CallCollection calls = new CallCollection();
		TConnectionStatus connection = TConnectionStatus.conOffline;

		TAttachmentStatus attachment = TAttachmentStatus.apiAttachUnknown;
		_ISkypeEvents_ConnectionStatusEventHandler connectionStatus;
		_ISkypeEvents_AttachmentStatusEventHandler attachmentStatus;
		_ISkypeEvents_ErrorEventHandler error;
		_ISkypeEvents_GroupUsersEventHandler groupUsers;
		_ISkypeEvents_CallStatusEventHandler callStatus;
		_ISkypeEvents_CallDtmfReceivedEventHandler callDtmfReceived;

		event _ISkypeEvents_ConnectionStatusEventHandler _ISkypeEvents_Event.ConnectionStatus { add { connectionStatus += value; } remove { connectionStatus -= value; } }
		event _ISkypeEvents_AttachmentStatusEventHandler _ISkypeEvents_Event.AttachmentStatus { add { attachmentStatus += value; } remove { attachmentStatus -= value; } }
		event _ISkypeEvents_ErrorEventHandler _ISkypeEvents_Event.Error { add { error += value; } remove { error -= value; } }
		event _ISkypeEvents_GroupUsersEventHandler _ISkypeEvents_Event.GroupUsers { add { groupUsers += value; } remove { groupUsers -= value; } }
		event _ISkypeEvents_CallStatusEventHandler _ISkypeEvents_Event.CallStatus { add { callStatus += value; } remove { callStatus -= value; } }
		event _ISkypeEvents_CallDtmfReceivedEventHandler _ISkypeEvents_Event.CallDtmfReceived { add { callDtmfReceived += value; } remove { callDtmfReceived -= value; } }

		internal static string DataFile
		{
			get
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\BRALERIX\\Stand-ins"))
					return key == null ? null : key.GetValue("Skype") as string;
			}
		}

		public Client Client { get { return client; } }
		public Settings Settings { get { return settings; } }
		public bool Cache { get; set; }
		public TUserStatus CurrentUserStatus { get; private set; }
		public string CurrentUserHandle { get { return Environment.UserName; } }
		public CallCollection ActiveCalls { get { return calls; } }

		public TAttachmentStatus AttachmentStatus { get { return attachment; } }
		public TConnectionStatus ConnectionStatus { get { return connection; } }

		/// <summary>Attaches when the client runs: the client then reports itself online. Events tell only of changes.</summary>
		public void Attach(int Protocol, bool Wait)
		{
			TAttachmentStatus newAttachment = client.IsRunning ? TAttachmentStatus.apiAttachSuccess : TAttachmentStatus.apiAttachNotAvailable;
			TConnectionStatus newConnection = newAttachment == TAttachmentStatus.apiAttachSuccess ? TConnectionStatus.conOnline : TConnectionStatus.conOffline;
			bool attachmentChanged = newAttachment != attachment, connectionChanged = newConnection != connection;
			attachment = newAttachment;
			connection = newConnection;
			if (attachmentChanged && attachmentStatus != null)
				attachmentStatus(attachment);
			if (connectionChanged && connectionStatus != null)
				connectionStatus(connection);
		}

		public void ChangeUserStatus(TUserStatus newVal) { CurrentUserStatus = newVal; }

		public UserCollection Friends
		{
			get
			{
				UserCollection friends = new UserCollection();
				string path = DataFile;
				if (path == null || !File.Exists(path))
					return friends;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split('\t');
					if (parts[0].Trim() != "Friend")
						continue;
					Dictionary<string, string> values = new Dictionary<string, string>();
					for (int i = 1; i < parts.Length; i++)
					{
						int eq = parts[i].IndexOf('=');
						if (eq > 0)
							values[parts[i].Substring(0, eq).Trim()] = parts[i].Substring(eq + 1);
					}
					User user = new User { Handle = Value(values, "Handle"), FullName = Value(values, "FullName"), DisplayName = Value(values, "DisplayName"), OnlineStatus = TOnlineStatus.olsOffline };
					string online = Value(values, "OnlineStatus");
					if (online.Length > 0)
						user.OnlineStatus = (TOnlineStatus)Enum.Parse(typeof(TOnlineStatus), online);
					friends.List.Add(user);
				}
				return friends;
			}
		}

		static string Value(Dictionary<string, string> values, string name)
		{
			string value;
			return values.TryGetValue(name, out value) ? value : "";
		}

		/// <summary>Carries out SET AUDIOIN and SET AUDIOOUT; any other command is answered with the Error event.</summary>
		public void SendCommand(Command pCommand)
		{
			string text = pCommand.Command ?? "";
			if (text.StartsWith("SET AUDIOIN "))
				settings.AudioIn = text.Substring(12);
			else if (text.StartsWith("SET AUDIOOUT "))
				settings.AudioOut = text.Substring(13);
			else if (error != null)
				error(pCommand, 2, "Unknown command");
		}

		/// <summary>Calls a friend; a leading "#" only asks for a hold button. An online friend answers at once, anyone else fails.</summary>
		public Call PlaceCall(string Target, string Target2, string Target3, string Target4)
		{
			string handle = Target.TrimStart('#');
			Call call = new Call(this, handle);
			calls.List.Add(call);
			call.Status = TCallStatus.clsRouting;
			bool online = false;
			UserCollection friends = Friends;
			for (int i = 1; i <= friends.Count; i++)
				online = online || (friends[i].Handle == handle && friends[i].OnlineStatus == TOnlineStatus.olsOnline);
			if (online)
			{
				call.Status = TCallStatus.clsRinging;
				call.Status = TCallStatus.clsInProgress;
			}
			else
				call.Status = TCallStatus.clsFailed;
			return call;
		}

		/// <summary>The far end: the friends file was changed, and the client tells of its all-friends group.</summary>
		public void FriendsChanged()
		{
			if (groupUsers != null)
				groupUsers(new Group { Type = TGroupType.grpAllFriends }, Friends);
		}

		internal void OnDtmf(Call call, string code)
		{
			if (callDtmfReceived != null)
				callDtmfReceived(call, code);
		}

		internal void OnCallStatus(Call call)
		{
			if (call.Status == TCallStatus.clsFinished || call.Status == TCallStatus.clsFailed)
				calls.List.Remove(call);
			if (callStatus != null)
				callStatus(call, call.Status);
		}
	}
}
