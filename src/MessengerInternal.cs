using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The listener table behind Messenger, Messenger&lt;T&gt;, Messenger&lt;T, U&gt; and
/// Messenger&lt;T, U, V&gt;: each event keeps its listeners in the order they were added.
/// </summary>
static internal class MessengerInternal
{
    readonly public static Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();
    static public readonly MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

    static public void AddListener(string eventType, Delegate callback)
    {
        if (!eventTable.ContainsKey(eventType))
        {
            eventTable.Add(eventType, new List<Delegate>());
        }
        eventTable[eventType].Add(callback);
    }

    static public void RemoveListener(string eventType, Delegate handler)
    {
        if (eventTable.ContainsKey(eventType))
        {
            eventTable[eventType].Remove(handler);
            if (eventTable[eventType].Count == 0)
            {
                eventTable.Remove(eventType);
            }
        }
    }

    /// <summary>
    /// The listeners of the event whose delegate type is T, in order. A copy, so a listener may
    /// add or remove listeners while the broadcast runs.
    /// </summary>
    static public T[] GetInvocationList<T>(string eventType)
    {
        List<Delegate> listeners;
        if (eventTable.TryGetValue(eventType, out listeners))
        {
            return listeners.OfType<T>().ToArray();
        }
        return new T[0];
    }

    static public void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new BroadcastException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }
}

public class BroadcastException : Exception
{
    public BroadcastException(string msg) : base(msg)
    {
    }
}
