// Stands in for SHDocVw, the Internet Explorer browser control (no rendering, no download): it keeps
// the address and the back/forward history, and raises the control's events (DWebBrowserEvents, by
// DispId as its connection point would) on the object that listens to them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SHDocVw
{
	public class WebBrowser
	{
		static readonly Guid EventsId = new Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D");
		readonly object listener;
		readonly List<string> history = new List<string>();
		int current = -1;

		/// <summary>The listener gets the events through its interface of the control's events.</summary>
		public WebBrowser(object listener)
		{
			this.listener = listener;
		}

		public string LocationURL
		{
			get { return current < 0 ? "" : history[current]; }
			set { Navigate(value); }
		}

		/// <summary>Goes to the address unless the BeforeNavigate2 listener cancels; later history is dropped.</summary>
		public void Navigate(string URL, object Flags = null, object TargetFrameName = null, object PostData = null, object Headers = null)
		{
			object[] before = { this, URL, Flags, TargetFrameName, PostData, Headers, false };
			Raise(250, before);
			if ((bool)before[6])
				return;
			Raise(106);
			history.RemoveRange(current + 1, history.Count - current - 1);
			history.Add(URL);
			current++;
			Arrived();
		}

		public void GoBack()
		{
			Move(-1);
		}

		public void GoForward()
		{
			Move(1);
		}

		public void GoHome()
		{
			Navigate("about:blank");
		}

		public void Refresh()
		{
			Move(0);
		}

		public void Stop()
		{
		}

		/// <summary>Commands (printing and the like) have nothing to act on here.</summary>
		public void ExecWB(object command, object option, object input = null, object output = null)
		{
		}

		void Move(int step)
		{
			if (current + step < 0 || current + step >= history.Count)
				throw new COMException("No page to go to", unchecked((int)0x80004005));
			Raise(106);
			current += step;
			Arrived();
		}

		void Arrived()
		{
			Raise(102, LocationURL);
			Raise(108, 100, 100);
			Raise(105, 1, current < history.Count - 1);
			Raise(105, 2, current > 0);
			Raise(113, LocationURL);
			Raise(104);
		}

		void Raise(int dispId, params object[] args)
		{
			foreach (Type events in listener.GetType().GetInterfaces())
				if (events.GUID == EventsId)
					foreach (MethodInfo method in events.GetMethods())
						foreach (DispIdAttribute id in method.GetCustomAttributes(typeof(DispIdAttribute), false))
							if (id.Value == dispId)
								method.Invoke(listener, args);
		}
	}
}
