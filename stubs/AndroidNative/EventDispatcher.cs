// Stand-in for the Android native plugin's event dispatcher: named listeners, with or without the event object, called in the order they were added.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
	public delegate void DataEventHandlerFunction(CEvent e);

	public class EventDispatcher : MonoBehaviour
	{
		// One list per event name, holding both kinds of handler in the order they were added.
		private Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

		public void addEventListener(string eventName, EventHandlerFunction handler)
		{
			AddListener(eventName, handler);
		}

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			AddListener(eventName, handler);
		}

		public void removeEventListener(string eventName, EventHandlerFunction handler)
		{
			RemoveListener(eventName, handler);
		}

		public void removeEventListener(string eventName, DataEventHandlerFunction handler)
		{
			RemoveListener(eventName, handler);
		}

		public void dispatch(string eventName)
		{
			dispatch(eventName, null);
		}

		public void dispatch(string eventName, object data)
		{
			List<Delegate> list;
			if (!_listeners.TryGetValue(eventName, out list) || list.Count == 0)
			{
				return;
			}

			// Handlers may add or remove listeners while the event runs: the ones registered when it
			// was dispatched are called.
			Delegate[] handlers = list.ToArray();
			CEvent e = new CEvent(data, this);
			foreach (Delegate handler in handlers)
			{
				EventHandlerFunction plain = handler as EventHandlerFunction;
				if (plain != null)
				{
					plain();
				}
				else
				{
					((DataEventHandlerFunction)handler)(e);
				}
			}
		}

		private void AddListener(string eventName, Delegate handler)
		{
			if (handler == null)
			{
				return;
			}
			List<Delegate> list;
			if (!_listeners.TryGetValue(eventName, out list))
			{
				list = new List<Delegate>();
				_listeners[eventName] = list;
			}
			list.Add(handler);
		}

		private void RemoveListener(string eventName, Delegate handler)
		{
			List<Delegate> list;
			if (handler == null || !_listeners.TryGetValue(eventName, out list))
			{
				return;
			}
			// Delegates made from the same method on the same object compare equal.
			int index = list.IndexOf(handler);
			if (index >= 0)
			{
				list.RemoveAt(index);
			}
		}
	}
}
