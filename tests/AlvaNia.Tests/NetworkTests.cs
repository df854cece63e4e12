/*
 * Tests the TCP clients against an in-process GameServer and against raw sockets that the tests
 * write frames to by hand. The constructor starts the server on a free port and records log lines.
 * Use swaps a singleton client's callbacks for recorders, and Dispose gives them back, clears the
 * static Lua client, stops the server and disposes the extra sockets. Until waits by stepping
 * whole frames or just ticking TickManager. Command ids show up in the records in decimal, so
 * 0x0302 appears as 770.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlvaNia.Events;
using AlvaNia.Net;
using AlvaNia.Utils;
using UnityEngine;
using Xunit;

// Job 6: the TCP client against the game server stand-in, and the framing, encryption, listener keys and status
// machine it rests on.
public class NetworkTests : IDisposable
{
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-net-" + Guid.NewGuid().ToString("N"));
    readonly List<string> _log = new List<string>();
    readonly List<string> _status = new List<string>();
    readonly List<string> _data = new List<string>();
    /// <summary>
    /// Port 0 gives a free port, read back as _server.port.
    /// </summary>
    readonly GameServer _server = new GameServer(0);
    /// <summary>
    /// Raw listeners and sockets made by the tests, disposed in Dispose.
    /// </summary>
    readonly List<IDisposable> _sockets = new List<IDisposable>();
    TcpClientBase _client;
    /// <summary>
    /// The clients are singletons, so their original callbacks are kept and restored for later
    /// tests.
    /// </summary>
    Action<int, string> _savedDataIn;
    Action<string, string> _savedStatus;

    public NetworkTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
        Application.logMessageReceived += OnLog;
        _server.Start();
    }

    public void Dispose()
    {
        // Set only when a test went through Use.
        if (_client != null)
        {
            _client.Clear();
            _client.dataInCallBack = _savedDataIn;
            _client.netStatuCallBack = _savedStatus;
        }
        TcpGameClientForLua.Clear();
        _server.Stop();
        foreach (IDisposable socket in _sockets) socket.Dispose();
        Application.logMessageReceived -= OnLog;
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    /// <summary>
    /// Writes and reads of the log list, here and in Logged, both take its lock.
    /// </summary>
    void OnLog(string condition, string stackTrace, LogType type) { lock (_log) _log.Add(condition); }

    bool Logged(string line) { lock (_log) return _log.Contains(line); }

    // Runs frames (or bare ticks) until the condition holds, for at most 3 s.
    static void Until(Func<bool> done, bool frames = true)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 10000)
        {
            // Bare ticks advance only TickManager by 1/30 s, without the rest of a frame.
            if (frames) PlayerLoop.Step(); else TickManager.GetIns().Update(1f / 30f);
            Thread.Sleep(10);
        }
    }

    // A client used directly, its callbacks recording here (and given back in Dispose).
    T Use<T>(T client) where T : TcpClientBase
    {
        _client = client;
        _savedDataIn = client.dataInCallBack;
        _savedStatus = client.netStatuCallBack;
        // Recorded as "cmd body" with cmd in decimal.
        client.dataInCallBack = (cmd, body) => { lock (_data) _data.Add(cmd + " " + body); };
        client.netStatuCallBack = (statu, err) => { lock (_status) _status.Add(statu); };
        return client;
    }

    [Fact]
    public void LuaSeesStatusRepliesSwitchAccountAndDisconnect()
    {
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        // Boot without running the game, then wait until Main logs false.
        Until(() => Logged("Main\tfalse"));
        TcpGameClientForLua.Init(0);
        TcpGameClientForLua.Connect("127.0.0.1", _server.port);
        // The Lua status handler logs each event it receives.
        Until(() => Logged("SocketClientLua.NetStatuHandler\tevent_connection_succeed\t"));
        Assert.True(TcpGameClientForLua.IsConnected());

        // 0x0201 comes back as 513 with the same JSON.
        TcpGameClientForLua.SendMessage(0x0201, "{\"name\":\"abc\",\"n\":[1,2]}");
        MsgPack.MessagePackObjectDictionary ask = new MsgPack.MessagePackObjectDictionary();
        ask.Add("tsi", "1001");
        // A scene request on 0x0301 is answered on 0x0302, which Lua sees as 770, carrying the
        // tsi.
        TcpGameClientForLua.SendMessage(0x0301, MsgPackSerializeHelp.Serialize(ask));
        SDKHelper.instance._SwitchAccount();
        // The wait ends on the 261 reply, which follows the account switch.
        Until(() => Logged("SocketClientLua.DataIn\t261\t{\"t\":0}"));
        Assert.True(Logged("SocketClientLua.DataIn\t513\t{\"name\":\"abc\",\"n\":[1,2]}"));
        Assert.True(Logged("SocketClientLua.DataIn\t770\t{\"tsi\":\"1001\"}"));

        // When the server closes the link, Lua gets a disconnect event and disConnectMsg is filled
        // in.
        _server.CloseConnections();
        Until(() => Logged("SocketClientLua.NetStatuHandler\tevent_disconnect\t"));
        Assert.False(TcpGameClientForLua.IsConnected());
        Assert.NotEqual(string.Empty, TcpGameClientForLua.disConnectMsg);
    }

    [Fact]
    public void FramesInPiecesOrSharingAReadReachListenersByHexKey()
    {
        // A raw listener lets the test choose exactly which bytes reach the client and when.
        TcpListener raw = new TcpListener(IPAddress.Loopback, 0);
        raw.Start();
        _sockets.Add(raw.Server);
        TcpGameClientEx client = Use(TcpGameClientEx.GetIns());
        client.Connect("127.0.0.1", ((IPEndPoint)raw.LocalEndpoint).Port);
        Socket peer = raw.AcceptSocket();
        _sockets.Add(peer);
        Until(() => client.isConnected && _status.Count > 0, false);

        List<string> heard = new List<string>();
        EventDispatcher.OnEventHandler onScene = e => heard.Add(((NetDataEvent)e).stamp + " " + ((NetDataEvent)e).body_str);
        // Adding the same handler twice still leads to a single call, as heard shows.
        client.AddDataPacketListener(0x0302, onScene);
        client.AddDataPacketListener(0x0302, onScene);
        // A frame with command 0x0302, stamp 7 and a MsgPack body.
        byte[] scene = GameServer.Frame(0x0302, 7, MsgPack.MessagePackObject.Pack(new Dictionary<string, object> { { "tsi", "9" } }));
        byte[] empty = GameServer.Frame(0x0105, 8, new byte[0]);
        // Only the first 5 bytes are sent; a partial frame is not delivered.
        peer.Send(scene, 0, 5, SocketFlags.None);
        Thread.Sleep(100);
        TickManager.GetIns().Update(1f / 30f);
        Assert.Empty(_data);
        // The rest of the first frame and the whole empty frame go out in one send, and both are
        // decoded in order.
        byte[] rest = new byte[scene.Length - 5 + empty.Length];
        Array.Copy(scene, 5, rest, 0, scene.Length - 5);
        Array.Copy(empty, 0, rest, scene.Length - 5, empty.Length);
        peer.Send(rest);
        Until(() => _data.Count == 2, false);

        // An empty body shows up as "{}".
        Assert.Equal(new[] { "770 {\"tsi\":\"9\"}", "261 {}" }, _data);
        // The listener gets the frame's stamp and its body as a string.
        Assert.Equal(new[] { "7 {\"tsi\":\"9\"}" }, heard);

        // After removal the data callback still gets the frame (a third entry), but the listener
        // does not.
        client.RemoveDataPacketListener(0x0302, onScene);
        peer.Send(scene);
        Until(() => _data.Count == 3, false);
        Assert.Single(heard);

        // A handler that removes its object's handlers mid-dispatch: the removed ones don't run, the others do.
        EventDispatcher dispatcher = new EventDispatcher();
        List<AlvaNia.Events.Event> others = new List<AlvaNia.Events.Event>();
        EventDispatcher.OnEventHandler first = e => heard.Add("first");
        dispatcher.AddEventListener("t", others.Add);
        dispatcher.AddEventListener("t", first);
        dispatcher.AddEventListener("t", e => { heard.Add("second"); dispatcher.RemoveEventListener(first.Target); });
        dispatcher.DispatchEvent(new AlvaNia.Events.Event("t"));
        Assert.Equal(new[] { "7 {\"tsi\":\"9\"}", "second" }, heard);
        Assert.Single(others);

        // A data callback that closes the link while the receive thread queues the next frame returns.
        client.dataInCallBack = (cmd, body) => { peer.Send(empty); Thread.Sleep(200); client.Close(); };
        peer.Send(empty);
        // Run in a task with a 5 s limit, so a hang fails the test instead of blocking it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Until(() => !client.isConnected, false)).Wait(5000));
    }

    [Fact]
    public void EncryptedBodiesDecryptOnTheServerAndDependOnCmdAndStamp()
    {
        byte[] plain = MsgPackSerializeHelp.Serialize(new Dictionary<string, object> { { "tsi", "1001" } });
        byte[] body = (byte[])plain.Clone();
        // Encrypt works in place and uses the command and the stamp: the same body with stamp 6
        // comes out different.
        TcpBuffer.Encrypt(0x0301, 5, body.Length, body);
        Assert.NotEqual(plain, body);
        byte[] other = (byte[])plain.Clone();
        TcpBuffer.Encrypt(0x0301, 6, other.Length, other);
        Assert.NotEqual(body, other);

        // The server's Decrypt with the same command and stamp restores the original bytes.
        GameServer.Decrypt(0x0301, 5, body);
        Assert.Equal(plain, body);
    }

    [Fact]
    public void SceneReplyWithoutTsiIsAnErrorForTheThreadedSendClient()
    {
        TcpGameClientX client = Use(TcpGameClientX.GetIns());
        client.Connect("127.0.0.1", _server.port);
        Until(() => _status.Count > 0, false);
        Assert.Equal(new[] { NetStatusEvent.EVENT_CONNECTION_SUCCEED }, _status);

        // The events go back to the pool after dispatch, so the listener keeps what it reads.
        List<string> replies = new List<string>();
        client.AddDataPacketListener(0x0302, e =>
        {
            NetDataEvent reply = (NetDataEvent)e;
            replies.Add(reply.stamp + " " + reply.isError + " " + (reply.isError ? reply.errMsg : (string)reply.body["tsi"]));
        });
        // SendBytes returns the stamp, and the reply carries it back.
        int asked = client.SendBytes(0x0301, MsgPackSerializeHelp.Serialize(new Dictionary<string, object> { { "tsi", "2002" } }));
        // A null body makes the server reply with an error for the missing tsi.
        int empty = client.SendBytes(0x0301, null);
        Until(() => replies.Count == 2, false);

        Assert.Equal(new[] { asked + " False 2002", empty + " True 0x0301 without tsi" }, replies);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RefusedAndUnansweredConnectsFailAndTheNextConnectSucceeds(bool sendThread)
    {
        // The same steps run for the client with a send thread and for the one without.
        TcpClientBase client = sendThread ? Use<TcpClientBase>(TcpGameClientX.GetIns()) : Use<TcpClientBase>(TcpGameClientEx.GetIns());
        int closedPort = _server.port;
        // With the server stopped, its port refuses the connect at once.
        _server.Stop();
        client.Connect("127.0.0.1", closedPort);
        Until(() => _status.Count > 0, false);
        Assert.Equal(new[] { NetStatusEvent.EVENT_CONNECTION_FAIL }, _status);
        Assert.False(client.isConnected);

        // A listener whose backlog is full drops the next handshake, so the connect hangs.
        Socket full = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        _sockets.Add(full);
        full.Bind(new IPEndPoint(IPAddress.Loopback, 0));
        // A backlog of 0, filled by first's connection, so the next handshake is dropped.
        full.Listen(0);
        Socket first = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        _sockets.Add(first);
        first.Connect(full.LocalEndPoint);
        _status.Clear();
        client.Connect("127.0.0.1", ((IPEndPoint)full.LocalEndPoint).Port);
        // After 4 s of ticks there is no failure yet; after 2 more the connect times out and
        // reports a failure.
        TickManager.GetIns().Update(4f);
        Assert.Empty(_status);
        TickManager.GetIns().Update(2f);
        Assert.Equal(NetStatusEvent.EVENT_CONNECTION_FAIL, _status[0]);
        // The dropped connect's own callback comes late and reports no second failure.
        Thread.Sleep(100);
        // The dropped connect's late callback adds no second status.
        TickManager.GetIns().Update(0.1f);
        Assert.Single(_status);

        // A new server on a new free port; the client connects to it after the failures.
        GameServer again = new GameServer(0);
        again.Start();
        try
        {
            _status.Clear();
            client.Connect("127.0.0.1", again.port);
            Until(() => _status.Count > 0, false);
            Assert.Equal(new[] { NetStatusEvent.EVENT_CONNECTION_SUCCEED }, _status);
            Assert.True(client.isConnected);
        }
        finally { again.Stop(); }
    }
}
