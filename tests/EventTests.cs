/*
 * Tracked events go to the game server as binary POST bodies and leave the queue or the saved file
 * only once the server answers. LoopbackServer plays the server on TestWorld.ServerPort and keeps
 * each body, Run gives each test a fresh host with no leftover events, and Settle pumps frames
 * while the background requests finish. Sending while no server is listening is how a failed
 * request is made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>A loopback game server for one test: it keeps each POST's body and answers 200.</summary>
sealed class LoopbackServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly List<byte[]> Bodies = new List<byte[]>();

    public LoopbackServer()
    {
        listener.Prefixes.Add("http://127.0.0.1:" + TestWorld.ServerPort + "/");
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    // GetContext blocks until a request arrives; Dispose closes the listener,
                    // which makes it throw one of the two caught exceptions, after which
                    // IsListening is false and the loop ends.
                    HttpListenerContext c = listener.GetContext();
                    var body = new MemoryStream();
                    c.Request.InputStream.CopyTo(body);
                    lock (Bodies) Bodies.Add(body.ToArray());
                    c.Response.StatusCode = 200;
                    c.Response.Close();
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }
        });
    }

    public void Dispose() => listener.Close();
}

public class EventTests
{
    /// <summary>Runs frames until the server controller has no connection left.</summary>
    static void Settle()
    {
        // At least two frames run even when scList starts empty, and at most 500; the 5 ms sleep
        // gives the POST, which runs off the frame loop, time to finish.
        for (int i = 0; i < 500 && (i < 2 || ServerController.scList.Count > 0); i++)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(5);
        }
    }

    static string SavePath(string dir) => Path.Combine(dir, "tracking.txt");

    /// <summary>A new run on the splash screen, its event queue emptied of what earlier tests left.</summary>
    static string Run()
    {
        string dir = TestWorld.Fresh();
        TestWorld.Host(dir);
        EventDataController.eventDataController.saveEvents();
        File.Delete(SavePath(dir));
        return dir;
    }

    [Fact]
    public void MatchResultReachesTheServerFieldByField()
    {
        Run();
        using var server = new LoopbackServer();
        MatchResult.TrackMatchResult(new[] { 1, 4 }, new[] { false, true }, new[] { 2, 1 }, 35, 1);
        EventDataController.eventDataController.sendEvents();
        Settle();
        byte[] b = Assert.Single(server.Bodies);
        var o = new OutputStream(b);
        // Expected body layout: a message type byte, the 40-character device ID at one byte per
        // character, the event type byte, the player bytes 1 and 4, one bool, the ints 2 and 1,
        // the bytes 35 and 1, a Unix time in seconds as a long, then nothing more.
        Assert.Equal((byte)ServerMessageType.Event, o.ReadByte());
        Assert.Equal(DeviceInfo.DeviceID, new string(Enumerable.Range(0, 40).Select(i => (char)o.ReadByte()).ToArray()));
        Assert.Equal((byte)EventData.EventDataType.MatchResult, o.ReadByte());
        Assert.Equal(new byte[] { 1, 4 }, new[] { o.ReadByte(), o.ReadByte() });
        Assert.True(o.ReadBool());
        Assert.Equal(new[] { 2, 1 }, new[] { o.ReadInt(), o.ReadInt() });
        Assert.Equal(new byte[] { 35, 1 }, new[] { o.ReadByte(), o.ReadByte() });
        Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - o.ReadLong(), -1, 60);
        Assert.True(o.EOS());
    }

    [Fact]
    public void FailedSendKeepsTheQueueAndAReplyRemovesOnlyItsEvent()
    {
        Run();
        MatchResult.TrackMatchResult(new[] { 0, 1 }, new[] { false, true }, new[] { 2, 0 }, 0, 0);
        EventDataController.eventDataController.sendEvents();
        Settle();
        // The first send had no server and failed, so the event must still be queued for this send
        // to carry it.
        using var server = new LoopbackServer();
        EventDataController.eventDataController.sendEvents();
        MatchResult.TrackMatchResult(new[] { 2, 3 }, new[] { false, true }, new[] { 0, 2 }, 0, 0);
        Settle();
        // One body means the event tracked while the request was in flight was not part of it; the
        // next send carrying it as a second body shows the reply removed only the event it
        // answered.
        Assert.Single(server.Bodies);
        EventDataController.eventDataController.sendEvents();
        Settle();
        Assert.Equal(2, server.Bodies.Count);
    }

    [Fact]
    public void SavedEventsAreSentAgainAndTheFileGoesOnlyOnAReply()
    {
        string dir = Run();
        MatchResult.TrackMatchResult(new[] { 0, 1 }, new[] { false, true }, new[] { 2, 0 }, 0, 0);
        Engine.Broadcast("OnApplicationPause", true);
        byte[] saved = File.ReadAllBytes(SavePath(dir));
        Engine.Broadcast("OnApplicationPause", false);
        Settle();
        Assert.True(File.Exists(SavePath(dir)));
        using var server = new LoopbackServer();
        Engine.Broadcast("OnApplicationPause", false);
        Settle();
        Assert.False(File.Exists(SavePath(dir)));
        // The file's first four bytes and the body's 41-byte header of type byte and device ID are
        // left out; the rest must match byte for byte.
        Assert.Equal(saved.Skip(4), Assert.Single(server.Bodies).Skip(41));
    }
}
