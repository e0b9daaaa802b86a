using System;
using System.Linq;

/// <summary>
/// Provides functionality for dispatching events that have two parameters. Messenger is a class for dispatching events with 
/// the ability to transmit data.
/// </summary>
public static class Messenger<T, U>
{
    #region AddListener

    /// <summary>
    /// Adds the listener to receive events.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void AddListener(string eventType, Action<T, U> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Adds the listener to receive events and send returned values.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void AddListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    #endregion

    #region RemoveListener

    /// <summary>
    /// Removes the listener preventing them from receiving anymore events.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener(string eventType, Action<T, U> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener preventing them from receiving anymore events.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    #endregion

    #region Broadcast

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameter to be sent.</param>
    /// <param name="arg2">Second parameter to be sent.</param>
    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent 
    /// and values must be returned.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameter to be sent.</param>
    /// <param name="arg2">Second parameter to be sent.</param>
    /// <param name="returnCall">Callback, which takes a collection of values that have been read on members of the event.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall)
    {
        Broadcast(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent 
    /// in a certain way.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameter to be sent.</param>
    /// <param name="arg2">Second parameter to be sent.</param>
    /// <param name="mode">Indicates the mode of sending the event and 
    /// determines what needs to be done if the receiver of the event was not found.</param>
    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var delegates = MessengerInternal.GetInvocationList<Action<T, U>>(eventType);
        foreach (var del in delegates)
            del(arg1, arg2);
    }

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent 
    /// and values must be returned in a certain way.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameter to be sent.</param>
    /// <param name="arg2">Second parameter to be sent.</param>
    /// <param name="returnCall">Callback, which takes a collection of values that have been read on members of the event.</param>
    /// <param name="mode">Indicates the mode of sending the event and 
    /// determines what needs to be done if the receiver of the event was not found.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var delegates = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>(eventType);
        var values = delegates.Select(del => del(arg1, arg2));
        foreach (var value in values)
            returnCall(value);
    }

    #endregion
}

/// <summary>
/// Provides functionality for dispatching events that have three parameters. Messenger is a class for dispatching events with 
/// the ability to transmit data.
/// </summary>
public static class Messenger<T, U, V>
{
    #region AddListener

    /// <summary>
    /// Adds the listener to receive events.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void AddListener(string eventType, Action<T, U, V> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Adds the listener to receive events and send returned values.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void AddListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    #endregion

    #region RemoveListener

    /// <summary>
    /// Removes the listener preventing them from receiving anymore events.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener(string eventType, Action<T, U, V> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener preventing them from receiving anymore events.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    #endregion

    #region Broadcast

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameters to be sent.</param>
    /// <param name="arg2">Second parameters to be sent.</param>
    /// <param name="arg3">Third parameters to be sent.</param>
    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent 
    /// and values must be returned.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameters to be sent.</param>
    /// <param name="arg2">Second parameters to be sent.</param>
    /// <param name="arg3">Third parameters to be sent.</param>
    /// <param name="returnCall">Callback, which takes a collection of values that have been read on members of the event.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall)
    {
        Broadcast(eventType, arg1, arg2, arg3, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent 
    /// in a certain way.
    /// </summary>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameters to be sent.</param>
    /// <param name="arg2">Second parameters to be sent.</param>
    /// <param name="arg3">Third parameters to be sent.</param>
    /// <param name="mode">Indicates the mode of sending the event and 
    /// determines what needs to be done if the receiver of the event was not found.</param>
    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var delegates = MessengerInternal.GetInvocationList<Action<T, U, V>>(eventType);
        foreach (var del in delegates)
            del(arg1, arg2, arg3);
    }

    /// <summary>
    /// Sends an event to all members of the event who track events of this kind, indicating that parameters must be sent 
    /// and values must be returned in a certain way.
    /// </summary>
    /// <typeparam name="TReturn">Type of returned value.</typeparam>
    /// <param name="eventType">Event.</param>
    /// <param name="arg1">First parameters to be sent.</param>
    /// <param name="arg2">Second parameters to be sent.</param>
    /// <param name="arg3">Third parameters to be sent.</param>
    /// <param name="returnCall">Callback, which takes a collection of values that have been read on members of the event.</param>
    /// <param name="mode">Indicates the mode of sending the event and 
    /// determines what needs to be done if the receiver of the event was not found.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var delegates = MessengerInternal.GetInvocationList<Func<T, U, V, TReturn>>(eventType);
        var values = delegates.Select(del => del(arg1, arg2, arg3));
        foreach (var value in values)
            returnCall(value);
    }

    #endregion
}
