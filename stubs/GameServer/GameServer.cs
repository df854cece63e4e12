// Stand-in for the game's TCP server (the real one is not part of this code): it listens on 127.0.0.1, reads the
// client's frames (4-byte length of the rest, cmd, stamp, one byte, body; big-endian, as TcpGameClientEx writes
// them), decrypts each body (the TcpBuffer scheme), and answers: heartbeat 266 with an empty map, 0x0301 with 0x0302
// carrying the "tsi" that was asked, any other cmd with its own body (a JSON text body comes back as the same value
// in MessagePack). Answers are plain MessagePack bodies with the stamp of the request. It can be told to close its
// connections or to fall silent (read and answer nothing).
using System;
using System.Collections.Generic;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MsgPack;
using Newtonsoft.Json.Linq;

public class GameServer
{
    public const int CMD_HEARTBEAT = 266;
    public const int CMD_GOTO_SCENE = 0x0301;
    public const int CMD_SCENE_REPLY = 0x0302;

    // Usage: GameServer PORT; then lines on standard input: close | silent | talk | quit
    public static int Main(string[] args)
    {
        GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 0);
        server.log = Console.WriteLine;
        server.Start();
        Console.WriteLine("GameServer: listening on 127.0.0.1:" + server.port);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            switch (line.Trim())
            {
                case "close": server.CloseConnections(); break;
                case "silent": server.silent = true; break;
                case "talk": server.silent = false; break;
                default: Console.WriteLine("GameServer: commands are close, silent, talk, quit"); break;
            }
        }
        if (line == null)
        {
            Thread.Sleep(Timeout.Infinite);
        }
        server.Stop();
        return 0;
    }

    /// <summary>
    /// While true, frames are read and dropped and nothing is answered.
    /// </summary>
    public volatile bool silent;
    public Action<string> log;

    private TcpListener _listener;
    private readonly List<TcpClient> _clients = new List<TcpClient>();

    public GameServer(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
    }

    /// <summary>
    /// The port listened on (the free one chosen when 0 was given).
    /// </summary>
    public int port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

    public void Start()
    {
        _listener.Start();
        Thread accept = new Thread(AcceptLoop);
        accept.IsBackground = true;
        accept.Start();
    }

    public void Stop()
    {
        _listener.Stop();
        CloseConnections();
    }

    public void CloseConnections()
    {
        lock (_clients)
        {
            foreach (TcpClient client in _clients)
            {
                client.Close();
            }
            _clients.Clear();
        }
    }

    private void AcceptLoop()
    {
        try
        {
            while (true)
            {
                TcpClient client = _listener.AcceptTcpClient();
                lock (_clients)
                {
                    _clients.Add(client);
                }
                Log("accepted " + client.Client.RemoteEndPoint);
                Thread reader = new Thread(() => Serve(client));
                reader.IsBackground = true;
                reader.Start();
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    private void Serve(TcpClient client)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            byte[] lengthBytes = new byte[4];
            while (true)
            {
                stream.ReadExactly(lengthBytes, 0, 4);
                byte[] rest = new byte[BinaryPrimitives.ReadInt32BigEndian(lengthBytes)];
                stream.ReadExactly(rest, 0, rest.Length);
                int cmd = BinaryPrimitives.ReadInt32BigEndian(rest);
                int stamp = BinaryPrimitives.ReadInt32BigEndian(rest.AsSpan(4));
                byte[] body = new byte[rest.Length - 9];
                Array.Copy(rest, 9, body, 0, body.Length);
                Decrypt(cmd, stamp, body);
                Log("recv cmd=0x" + cmd.ToString("X4") + " stamp=" + stamp + " body=" + Describe(body) + (silent ? " (silent)" : ""));
                if (silent)
                {
                    continue;
                }
                byte[] answer = Answer(cmd, body, out int answerCmd);
                stream.Write(Frame(answerCmd, stamp, answer));
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException)
        {
            Log("closed (" + e.GetType().Name + ")");
        }
        finally
        {
            lock (_clients)
            {
                _clients.Remove(client);
            }
            client.Close();
        }
    }

    private static byte[] Answer(int cmd, byte[] body, out int answerCmd)
    {
        answerCmd = cmd;
        if (cmd == CMD_HEARTBEAT)
        {
            return MessagePackObject.Pack(new MessagePackObjectDictionary());
        }
        if (cmd == CMD_GOTO_SCENE)
        {
            answerCmd = CMD_SCENE_REPLY;
            MessagePackObjectDictionary reply = new MessagePackObjectDictionary();
            MessagePackObject request = body.Length > 0 ? MessagePackObject.Unpack(body) : default(MessagePackObject);
            MessagePackObject tsi;
            if (request.IsMap && request.AsDictionary().TryGetValue("tsi", out tsi))
            {
                reply.Add("tsi", tsi);
            }
            else
            {
                reply.Add("errMsg", "0x0301 without tsi");
            }
            return MessagePackObject.Pack(reply);
        }
        JToken json = Json(body);
        return json != null ? MessagePackObject.Pack(Plain(json)) : body;
    }

    /// <summary>
    /// The body read as JSON when it is a JSON object or array (what the client's SendString sends), else null.
    /// </summary>
    private static JToken Json(byte[] body)
    {
        string text = Encoding.UTF8.GetString(body).Trim();
        if (!text.StartsWith("{") && !text.StartsWith("["))
        {
            return null;
        }
        try
        {
            return JToken.Parse(text);
        }
        catch (Newtonsoft.Json.JsonReaderException)
        {
            return null;
        }
    }

    private static object Plain(JToken token)
    {
        if (token is JObject)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            foreach (JProperty property in ((JObject)token).Properties())
            {
                map.Add(property.Name, Plain(property.Value));
            }
            return map;
        }
        if (token is JArray)
        {
            List<object> list = new List<object>();
            foreach (JToken item in (JArray)token)
            {
                list.Add(Plain(item));
            }
            return list;
        }
        return ((JValue)token).Value;
    }

    private static string Describe(byte[] body)
    {
        JToken json = Json(body);
        if (json != null)
        {
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }
        try
        {
            return MessagePackObject.Unpack(body).ToString();
        }
        catch (Exception)
        {
            return body.Length + " bytes";
        }
    }

    /// <summary>
    /// The inverse of the client's TcpBuffer.Encrypt (the same XOR stream): a 32-bit key starts as
    /// cmd * 2654435761 XOR stamp; per byte it steps to key * 1103515245 + 12345 and bits 16..23 are XORed in.
    /// </summary>
    public static void Decrypt(int cmd, int stamp, byte[] body)
    {
        uint key = (uint)cmd * 2654435761u ^ (uint)stamp;
        for (int i = 0; i < body.Length; i++)
        {
            key = key * 1103515245u + 12345u;
            body[i] ^= (byte)(key >> 16);
        }
    }

    /// <summary>
    /// A frame as the client reads it: length of the rest (9 + body), cmd, stamp, a zero byte, the plain body.
    /// </summary>
    public static byte[] Frame(int cmd, int stamp, byte[] body)
    {
        byte[] frame = new byte[13 + body.Length];
        BinaryPrimitives.WriteInt32BigEndian(frame, 9 + body.Length);
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(4), cmd);
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(8), stamp);
        Array.Copy(body, 0, frame, 13, body.Length);
        return frame;
    }

    private void Log(string line)
    {
        if (log != null)
        {
            log("GameServer: " + line);
        }
    }
}
