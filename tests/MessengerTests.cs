/*
 * Checks the static, string-keyed message bus, where each generic form of Messenger (none, one,
 * two or three argument types) keeps its own listener table per event name. Action listeners are
 * called by the plain Broadcast, and Func listeners only by the overload that takes a callback for
 * their results. Each test removes every listener it added, because the tables are static and
 * would carry over into other tests. The assembly attribute turns off parallel runs for every test
 * class, since they all share this static state and the one game host.
 */
using System;
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MessengerTests
{
    [Fact]
    public void BroadcastReachesTheListenersOfItsOwnTypeInOrderWithReturnValues()
    {
        var heard = new List<string>();
        Action<int, int> first = (a, b) => heard.Add("first " + a + "/" + b);
        Action<int, int> second = (a, b) => heard.Add("second " + a + "/" + b);
        Func<int, int, string> answer = (a, b) => "answer " + (a + b);
        Messenger<int, int>.AddListener("J17_PROGRESS", first);
        Messenger<int, int>.AddListener("J17_PROGRESS", answer);
        Messenger<int, int>.AddListener("J17_PROGRESS", second);

        Messenger<int, int>.Broadcast("J17_PROGRESS", 1, 2);
        Messenger<int, int>.Broadcast<string>("J17_PROGRESS", 3, 4, heard.Add);

        // Actions run in the order they were added; the Func is called only by the second
        // broadcast, giving 3 + 4 = 7.
        Assert.Equal(new[] { "first 1/2", "second 1/2", "answer 7" }, heard);

        heard.Clear();
        Messenger<int, int>.RemoveListener("J17_PROGRESS", first);
        Messenger<int, int>.Broadcast("J17_PROGRESS", 5, 6);
        Assert.Equal(new[] { "second 5/6" }, heard);
        Messenger<int, int>.RemoveListener("J17_PROGRESS", second);
        // The Func is removed through RemoveListener<string>, matching the result type it was
        // added with.
        Messenger<int, int>.RemoveListener<string>("J17_PROGRESS", answer);
    }

    [Fact]
    public void EachArityKeepsItsOwnListenersAndReturnsValues()
    {
        var heard = new List<string>();
        Action started = () => heard.Add("started");
        Func<int> count = () => 2;
        Action<string> named = s => heard.Add(s);
        Func<int, int, int, int> sum = (a, b, c) => a + b + c;
        Messenger.AddListener("J17_STARTED", started);
        Messenger.AddListener("J17_STARTED", count);
        Messenger<string>.AddListener("J17_NAMED", named);
        Messenger<int, int, int>.AddListener("J17_SUM", sum);

        Messenger.Broadcast("J17_STARTED");
        // count returns 2, which the callback turns into "count 2".
        Messenger.Broadcast<int>("J17_STARTED", n => heard.Add("count " + n));
        Messenger<string>.Broadcast("J17_NAMED", "SandBox");
        // sum adds 1 + 2 + 3 = 6 and hands it to the callback.
        Messenger<int, int, int>.Broadcast<int>("J17_SUM", 1, 2, 3, n => heard.Add("sum " + n));

        Assert.Equal(new[] { "started", "count 2", "SandBox", "sum 6" }, heard);
        Messenger.RemoveListener("J17_STARTED", started);
        Messenger.RemoveListener("J17_STARTED", count);
        Messenger<string>.RemoveListener("J17_NAMED", named);
        Messenger<int, int, int>.RemoveListener("J17_SUM", sum);
    }

    [Fact]
    public void ABroadcastThatNeedsAListenerFailsWithoutOne()
    {
        Action started = () => { };
        Messenger.AddListener("J17_ONCE", started);
        Messenger.RemoveListener("J17_ONCE", started);

        // With its only listener removed, the event throws by default, and the same name with two
        // int arguments throws as well.
        Assert.Throws<BroadcastException>(() => Messenger.Broadcast("J17_ONCE"));
        Assert.Throws<BroadcastException>(() => Messenger<int, int>.Broadcast("J17_ONCE", 1, 2));
        // DONT_REQUIRE_LISTENER lets a broadcast with no listener pass without an exception.
        Messenger.Broadcast("J17_ONCE", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
