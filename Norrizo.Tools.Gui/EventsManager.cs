using System;
using System.Collections.Generic;
using System.Reflection;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Hooks handlers to events named by their name and remembers them, so that they can be
	/// unhooked one by one, per event, or all at once by Dispose.
	/// </summary>
	public class EventsManager : IDisposable
	{
		private class Registration
		{
			public object Target;
			public EventInfo Event;
			public Delegate Handler;
		}

		private readonly List<Registration> registrations = new List<Registration>();

		public void Register(object target, string eventName, Delegate handler)
		{
			EventInfo eventInfo = target.GetType().GetEvent(eventName);
			if (eventInfo == null)
				throw new ArgumentException("No event '" + eventName + "' on " + target.GetType().FullName, "eventName");
			eventInfo.AddEventHandler(target, handler);
			Registration registration = new Registration();
			registration.Target = target;
			registration.Event = eventInfo;
			registration.Handler = handler;
			registrations.Add(registration);
		}

		/// <summary>
		/// Unhooks every handler registered here on that event of the target.
		/// </summary>
		public void Unregister(object target, string eventName)
		{
			unregister(target, eventName, null);
		}

		public void Unregister(object target, string eventName, Delegate handler)
		{
			unregister(target, eventName, handler);
		}

		private void unregister(object target, string eventName, Delegate handler)
		{
			registrations.RemoveAll(delegate(Registration r)
			{
				if (!ReferenceEquals(r.Target, target) || r.Event.Name != eventName || (handler != null && !r.Handler.Equals(handler)))
					return false;
				r.Event.RemoveEventHandler(r.Target, r.Handler);
				return true;
			});
		}

		public void Dispose()
		{
			foreach (Registration r in registrations)
				r.Event.RemoveEventHandler(r.Target, r.Handler);
			registrations.Clear();
		}
	}
}
