/*
 * Gives typed front ends over MessengerInternal for events keyed by string: Messenger<T> for
 * handlers taking one argument and Messenger for handlers taking none. Handlers are registered as
 * Action or Func, and a broadcast fetches the invocation list for the matching delegate type. The
 * Func overloads pass each handler's return value to a returnCall callback. The shorter Broadcast
 * overloads forward MessengerInternal.DEFAULT_MODE, and the mode goes to OnBroadcasting before any
 * handler runs.
 */
using System.Linq;
using System;


static public class Messenger<T>
{

	public static void AddListener(string eventType, Action<T> handler)
    {
        MessengerInternal.AddListener(eventType, handler); 
	}

    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
	{
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {		
        MessengerInternal.RemoveListener(eventType, handler);     
    }

    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
	{		
        MessengerInternal.RemoveListener(eventType, handler);     
    }

    public static void Broadcast(string eventType, T arg1)				
	{
		Broadcast (eventType, arg1, MessengerInternal.DEFAULT_MODE);
	}

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)	
	{
		Broadcast (eventType, arg1, returnCall,  MessengerInternal.DEFAULT_MODE);
	}

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {		
        MessengerInternal.OnBroadcasting(eventType, mode);
		
        var list = MessengerInternal.GetInvocationList<Action<T>>(eventType);

        // Every handler receives the same argument, in the order the list returns them.
        foreach (Action<T> child in list)
		{
			child.Invoke(arg1);
		}		
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
	{
        MessengerInternal.OnBroadcasting(eventType, mode);
				
        var list = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);

        // Select is lazy, so each handler runs just before its result reaches returnCall. With
        // handlers A and B, the order is A, returnCall(A), B, returnCall(B).
        foreach (TReturn child in list.Select(del => del.Invoke(arg1))) {
            returnCall.Invoke(child);
        }
    }
}

static public class Messenger
{

	public static void AddListener(string eventType, Action handler)
    {		
        MessengerInternal.AddListener(eventType, handler);     
	}
	
    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler)
	{
        MessengerInternal.AddListener(eventType, handler);     
    }

    public static void RemoveListener(string eventType, Action handler)
    {		
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler)
	{		
        MessengerInternal.RemoveListener(eventType, handler);     
    }

    public static void Broadcast(string eventType)
	{
		Broadcast (eventType, MessengerInternal.DEFAULT_MODE);
	}

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall)
	{
		Broadcast (eventType, returnCall,  MessengerInternal.DEFAULT_MODE);
	}
	
    public static void Broadcast(string eventType, MessengerMode mode)
    {		
        MessengerInternal.OnBroadcasting(eventType, mode);

        var list = MessengerInternal.GetInvocationList<Action>(eventType);

        foreach (Action child in list)
		{
            child.Invoke();
        }		
    }

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode)
	{
        MessengerInternal.OnBroadcasting(eventType, mode);

        var list = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);

        // As in the one-argument version, each handler's invocation is interleaved with the
        // returnCall for its result.
        foreach (TReturn def in list.Select(del => del.Invoke())) {
            returnCall.Invoke(def);
        }
    }
}
