/*
 * Keeps one TCP connection to a game server, frames outgoing messages and turns incoming data and
 * connection changes into queued events. Connect resets all state and starts an asynchronous
 * connect, whose callback only records its outcome in _connectStatus. The periodic OnTimerHandler
 * turns that outcome into a success or failure event, enforces the connect and reply timeouts, and
 * drains the queue into the dispatcher and the dataInCallBack and netStatuCallBack delegates.
 * After a successful connect with useThread set, a background thread polls the socket and sends a
 * heartbeat, while Send writes frames from the caller's thread under a socket lock. Socket errors
 * on either thread only flag a disconnect, which the next timer tick reports and closes.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using System.Text;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using System.IO;
namespace AlvaNia.Net
{
    /// <summary>
    /// Client for a single server connection, reached through GetIns. The dispatcher, the two
    /// callbacks, disConnectMsg and _netDelay it fills are inherited members.
    /// </summary>
    public class TcpGameClientEx : TcpClientBase
    {
        /// <summary>
        /// Limit in milliseconds for one connect attempt. OnTimerHandler compares it with
        /// _connectTime, which adds up timer deltas scaled by 1000.
        /// </summary>
        const int CONNECT_TIMEOUT = 5000;
        /// <summary>
        /// 15s
        /// </summary>
        const int HEARTBEAT_DELAY = 15000;
        /// <summary>
        /// 消息头大小
        /// 4byte长度+4byte命令号+4byte流水号+1byte玩家ID高字节
        /// </summary>
        public const int HEAD_SIZE = 13;

        /// <summary>
        /// socket连接
        /// </summary>
        private Socket _socket;
        /// <summary>
        /// Used instead of _socket only when useTcpClinet is true. _ns is its stream, taken in
        /// ConnectedCallback once connected, and Close clears both together.
        /// </summary>
        private System.Net.Sockets.TcpClient _tc;
        private NetworkStream _ns;
        private string _ip;
        private int _port;
        /// <summary>
        /// Address actually dialed: the one returned by IPv6SupportMidleware.GetIPType, or _ip when
        /// that returns nothing.
        /// </summary>
        private string _newIp;

        /// <summary>
        /// Polling thread started by ConnectSucceed. Close waits for it and then drops it, so every
        /// connection gets a fresh Thread object.
        /// </summary>
        private Thread _receiveThread;
        /// <summary>
        /// Its handler is OnTimerHandler, which is where status events are raised and the event
        /// queue is drained.
        /// </summary>
        private AlvaNia.Utils.Timer _HandleMsgTimer;
        //连接状态
        private bool _isConnectSuccess;
        // 执行“命令”循环所用的流水号
        private int _stamp = 1;
        // Thread signal.
        private ManualResetEvent _timeoutObject = new ManualResetEvent(false);
        /// <summary>
        /// 消息队列
        /// </summary>
        private Queue<AlvaNia.Events.Event> _eventQueues = new Queue<AlvaNia.Events.Event>();

        /// <summary>
        /// socket消息锁
        /// </summary>
        private object _lockSocket = new object();
        /// <summary>
        /// When false, no receive thread is started and OnTimerHandler polls the socket itself on
        /// each tick.
        /// </summary>
        public bool useThread = true;

        /// <summary>
        /// Serialized empty MessagePack map, used as the body whenever a frame is built with a null
        /// body.
        /// </summary>
        private static byte[] defaultPack = MsgPackSerializeHelp.Serialize<MsgPack.MessagePackObjectDictionary>(new MsgPack.MessagePackObjectDictionary());
        private static int defaultPackLen = defaultPack.Length;
        /// <summary>
        /// Scratch buffer that receives a fresh copy of defaultPack for each null-body frame, so
        /// defaultPack itself is never handed to Encrypt.
        /// </summary>
        private static byte[] defaultPackCopy = new byte[defaultPackLen];

        /// <summary>
        /// Prebuilt frame for command 266 with stamp 0 and the empty-map body. AsynReceive sends it
        /// as the heartbeat.
        /// </summary>
        private static byte[] headPackCopy ;


        private static TcpGameClientEx _ins =  null;
        /// <summary>
        /// The first call creates the shared instance; every later call returns that same object.
        /// </summary>
        public static TcpGameClientEx GetIns()
        {
            if(_ins == null)
            {
                _ins = new TcpGameClientEx();
            }
            return _ins;
        }

        /// <summary>
        /// 消息头对象
        /// </summary>
        private TcpBuffer _dataInBuffer;

        /// <summary>
        /// One status event object reused for every connect, fail and disconnect notice. Init sets
        /// its type and returns it for queuing.
        /// </summary>
        private AlvaNia.Events.NetStatusEvent _nse = new AlvaNia.Events.NetStatusEvent();
        private int _reconnectedNum;
        private bool _reconnecting;

        private string errMsg;

        private bool useTcpClinet = false;
        /// <summary>
        /// Times the wait for incoming data. It starts when a connect begins or a frame is sent,
        /// stops when a data packet is queued, and OnTimerHandler treats more than 15 s as a lost
        /// connection.
        /// </summary>
        Stopwatch sw = new Stopwatch();
        private bool runing = true;
        private bool _exitReceiveThread = true;

        private int _connectStatus = 0;//连接状态。0未打开，1正在连接，2连接回调
        /// <summary>
        /// Milliseconds spent in the current connect attempt; Connecting resets it to 0.
        /// </summary>
        private float _connectTime = 0f;

        /// <summary>
        /// When true, OnTimerHandler skips the 15-second reply timeout.
        /// </summary>
        public bool dotCutNet = false;

        /// <summary>
        /// Set by Disconnect. The next OnTimerHandler tick clears it, queues EVENT_DISCONNECT and
        /// closes the connection.
        /// </summary>
        private bool isNetBreaking;

        /// <summary>
        /// AsynReceive pass counter; every tickNum-th pass sends the heartbeat. With a 24 ms sleep
        /// per pass, 625 passes come to 15000 ms plus receive time, in line with HEARTBEAT_DELAY.
        /// </summary>
        private int count = 0 ;
        private int tickNum = 625;
        public TcpGameClientEx()
        {
            _HandleMsgTimer = new AlvaNia.Utils.Timer(0f, 0);
            _HandleMsgTimer.timerHandler = OnTimerHandler;
            _dataInBuffer = new TcpBuffer(this);
            // The heartbeat frame is built once here. Because headPackCopy is static, each
            // construction replaces it.
            headPackCopy = TransBytes(266, null, 0);
        }


        /// <summary>
        /// Builds one frame: a 13-byte header, then the body after TcpBuffer.Encrypt has processed
        /// it. The header holds a byte-reversed length, command and stamp, followed by a zero byte.
        /// The length field counts everything after itself, so it is bodylen + 9. For example, cmd
        /// 266, stamp 5 and a 20-byte body give a 33-byte array whose length field holds 29.
        /// </summary>
        private byte[] TransBytes(int cmd,byte[] bs,int res)
        {
            // A null body stands for an empty map. The copy resets defaultPackCopy from
            // defaultPack on every such call.
            if (bs == null)
            {
                Array.Copy(defaultPack, defaultPackCopy, defaultPackLen);
                bs = defaultPackCopy;
            }
            int bodylen = bs.Length;
            TcpBuffer.Encrypt(cmd, res, bodylen, bs);
            int datalen = bodylen + HEAD_SIZE;
         
            byte[] dataArr = new byte[datalen];
            Array.Copy(intC2S(bodylen + 9), 0, dataArr, 0, 4);
            Array.Copy(intC2S(cmd), 0, dataArr, 4, 4);
            Array.Copy(intC2S(res), 0, dataArr, 8, 4);
            // Header byte 12 is always written as zero.
            dataArr[12] = 0;
            Array.Copy(bs, 0, dataArr, HEAD_SIZE, bodylen);
            return dataArr;
        }

        private void beat()
        {
            while (runing)
            {

                if (_isConnectSuccess)
                {
                    Sending(headPackCopy,false);
                }
                Thread.Sleep(HEARTBEAT_DELAY);
            }
        }
        /// <summary>
        /// 收集垃圾
        /// </summary>
        ~TcpGameClientEx()
        {
            // Clear closes the socket and empties the queues before the timer is invalidated and
            // the stopwatch stopped.
            Clear();
            _HandleMsgTimer.isValid = false;
            _HandleMsgTimer = null;
            if (sw!=null&&sw.IsRunning)
            {
                sw.Stop();
            }
            runing = false;
        }
       
        /// <summary>
        /// Drains the queue on the caller's thread. Each event goes to listeners through
        /// DispatchEvent first. A data event is then also passed to dataInCallBack and returned to
        /// the object pool. Any other event reports its type to netStatuCallBack with an empty
        /// error string.
        /// </summary>
        private void HandleEvent()
        {
            if (_eventQueues.Count > 0)
            {
                while (_eventQueues.Count > 0)
                {
                    AlvaNia.Events.Event @event;
                    lock (_eventQueues)
                    {
                        @event = _eventQueues.Dequeue();
                    }
                    DispatchEvent(@event);
                    if (@event is AlvaNia.Events.NetDataEvent)
                    {
                        AlvaNia.Events.NetDataEvent evt =  @event as AlvaNia.Events.NetDataEvent;
                        dataInCallBack(evt.cmd,evt.body_str);

                        lock (_eventQueues)
                        {
                            // The pool return is locked because EnqueueEvent takes pooled
                            // instances under the same lock, possibly from the receive thread.
                            Core.ObjectPool.ReturnInstance<AlvaNia.Events.NetDataEvent>(evt);
                        }
                    }
                    else
                    {
                        if (netStatuCallBack != null)
                        {
                            netStatuCallBack(@event.type,string.Empty);
                        }
                    }
                }
            }
        }




        public override bool isConnected { get { return _isConnectSuccess; } }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public override void Close()
        {
            AlvaNia.Utils.Logger.LogWarning("TcpGameClientEx.Close:socket={0},connect={1}", _socket, _isConnectSuccess);
            // Clearing the flag first ends AsynReceive's loop so the Join below can return. The
            // socket is closed only after the receive thread has stopped using it.
            _isConnectSuccess = false;

            if (_receiveThread != null)
            {
                _receiveThread.Join();
                _receiveThread = null;
            }
            if (_socket != null)
            {
                _socket.Close();
                _socket = null;
            }
            if (_tc != null)
            {
                _tc.Close();
                _tc = null;
                _ns = null;
            }
            _timeoutObject.Set();
        }

        public override void Init()
        {
            Clear();
        }

        /// <summary>
        /// Close runs first so the receive thread has stopped before the queue and buffer are
        /// emptied. _stamp goes back to 1, so the first Send afterwards uses stamp 2.
        /// </summary>
        public override void Clear()
        {
            isNetBreaking = false;
            Close();
            _eventQueues.Clear();
            _dataInBuffer.Clear();
            _stamp = 1;
        }

        public override void Connect(string ip, int port)
        {
            // Init runs Clear, so any earlier connection, its queued events and its buffered data
            // are dropped before the new address is stored.
            Init();
            this._ip = ip;
            this._port = port;
            Connecting();
        }


        public void Connecting()
        {
            // A call made while an attempt is in progress (status 1) is ignored. Otherwise status
            // 1 is set and the timeout clock restarted before the connect begins. A synchronous
            // failure in _StartContent is reported at once through ConnectFail, with errMsg
            // holding the exception message.
            if (_connectStatus == 1)
            {
                return;
            }

            _connectStatus = 1;
            _connectTime = 0;
            errMsg = null;

            if (!_StartContent())
            {
                ConnectFail();
            }
        }

        /// <summary>
        /// Recreates the socket, or TcpClient, for the address family GetIPType reports. It then
        /// starts the asynchronous connect with the socket itself as the state object, which is how
        /// ConnectedCallback tells it apart from sockets of earlier attempts. Returns false only
        /// when BeginConnect throws. The Clear at the start closes any previous socket.
        /// </summary>
        private bool _StartContent()
        {
            Clear();
            _newIp = string.Empty;
            AddressFamily addressFamily = AddressFamily.InterNetwork;

            IPv6SupportMidleware.GetIPType(_ip, _port.ToString(), out _newIp, out addressFamily);
            AlvaNia.Utils.Logger.Log("new ip = {0}", _newIp);
            if (string.IsNullOrEmpty(_newIp))
            {
                _newIp = _ip;
                AlvaNia.Utils.Logger.Log("new ip1 = {0}", _newIp);
            }
            AlvaNia.Utils.Logger.LogWarning("LoginProxy.TryConnect :{0} {1} {2}", _newIp, _port,addressFamily);
            if (!useTcpClinet)
            {
                _socket = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Both paths size the receive buffer to TcpBuffer.MAX_RECEIVE.
                _socket.ReceiveBufferSize = TcpBuffer.MAX_RECEIVE;
            }
            else { 
                _tc = new System.Net.Sockets.TcpClient(addressFamily);
                _tc.ReceiveBufferSize = TcpBuffer.MAX_RECEIVE;
            }
            _timeoutObject.Reset();     
             
            try
            {
                if (!useTcpClinet)
                {
                    _socket.BeginConnect(_newIp, _port, ConnectedCallback, _socket);
                }
                else {
                 
                    _tc.BeginConnect(_newIp, _port, ConnectedCallback, _tc.Client);
                }
               
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                _isConnectSuccess = false;
                return false;
            }
            // The stopwatch counts from the connect attempt. If no data packet arrives to stop it,
            // OnTimerHandler disconnects once 15 s have passed and the connection is up.
            if (!sw.IsRunning)
            {
                sw.Reset();
                sw.Start();
            }

            return true;
        }

        /// <summary>
        /// 定时器
        /// </summary>
        /// <param name="delay"></param>
        void OnTimerHandler(float delay)
        {
            //尝试检查连接状态
            if (_connectStatus == 2)
            {
                // Status 2 means ConnectedCallback has finished. Its result is acted on here, on
                // the timer's thread, rather than in the callback.
                if (_isConnectSuccess)
                {
                    ConnectSucceed();
                }
                else
                {
                    ConnectFail();
                }
            }
            else if(_connectStatus == 1)
            {
                //连接中...
                _connectTime += delay * 1000;
                // With delay in seconds, say 0.02 per tick, the total passes 5000 after about 250
                // ticks. The attempt then fails with errMsg set to "timeOut".
                if (_connectTime > CONNECT_TIMEOUT)
                {
                    errMsg = "timeOut";
                    ConnectFail();
                }
            }

            // A disconnect flagged on any thread is reported here and the socket closed. Returning
            // skips dispatch and the reply timeout for this tick.
            if (!_isConnectSuccess && isNetBreaking)
            {
                isNetBreaking = false;
                this.EnqueueEvent(_nse.Init(AlvaNia.Events.NetStatusEvent.EVENT_DISCONNECT));

                //已经掉线
                Close();
                return;
            }
            else {
                if (!useThread)
                {
                    // Without a receive thread the socket is polled here, on the timer's own
                    // thread, just before the queue is drained.
                    if (_isConnectSuccess)
                    {
                        //接收消息
                        Receive();
                    }
                    //处理消息
                    HandleEvent();
                }
                else {

                    // The receive thread enqueues under the queue's lock; HandleEvent takes it for
                    // each dequeue and pool return only, so callbacks run with no lock held and may
                    // close or reconnect.
                    HandleEvent();

                }
            }

            if (!dotCutNet)
            {
                    

                if (sw!=null&&sw.IsRunning)
                {
                    long elapsedMilliseconds = sw.ElapsedMilliseconds;
                    // A running stopwatch means a connect or send is still waiting for incoming
                    // data. Past 15000 ms the connection is treated as lost, and Reset leaves the
                    // stopwatch stopped until the next send.
                    if (elapsedMilliseconds > 15 * 1000)
                    {
                        sw.Reset();
                        Disconnect("timeOut");
                    }
                }
            }

        }
        
        /// <summary>
        /// 掉线
        /// </summary>
        void Disconnect(string errMsg)
        {
            // Only a live connection is affected, so when several failures come in a row the first
            // message is kept. The method just flags the state; the socket is closed on the next
            // timer tick, because Close joins the receive thread and this method can be reached
            // from that thread through Receive or Sending.
            if (_isConnectSuccess)
            {
                disConnectMsg = errMsg;
                isNetBreaking = true;
                _connectStatus = 0;
                _isConnectSuccess = false;
            }
        }

        /// <summary>
        /// 连接失败
        /// </summary>
        void ConnectFail()
        {
            // The reason (a connect error or "timeOut") is read from disConnectMsg.
            disConnectMsg = errMsg ?? string.Empty;
            // Status returns to 0 so a new Connecting call is accepted. Close drops the failed
            // socket before EVENT_CONNECTION_FAIL is queued.
            _connectStatus = 0;
            _isConnectSuccess = false;
            Close();
            this.EnqueueEvent(_nse.Init(AlvaNia.Events.NetStatusEvent.EVENT_CONNECTION_FAIL));
        }

        /// <summary>
        /// 连接成功
        /// </summary>
        void ConnectSucceed()
        {
            // Status 0 keeps the callback result from being handled twice. The receive thread is
            // created only when Close has dropped the previous one, and started only when it is
            // not already running.
            _connectStatus = 0;
            isNetBreaking = false;
            if (useThread)
            {
                _exitReceiveThread = false;
                if (_receiveThread == null)
                {
                    _receiveThread = new Thread(AsynReceive);
                    _receiveThread.IsBackground = true;
                }
                if (!_receiveThread.IsAlive)
                {
                    _receiveThread.Start();
                }
            }
            // The success event is queued, not dispatched, so listeners get it in the HandleEvent
            // call later in the same timer tick.
            this.EnqueueEvent(_nse.Init(AlvaNia.Events.NetStatusEvent.EVENT_CONNECTION_SUCCEED));
        }
        /// <summary>
        /// 连接回调
        /// </summary>
        /// <param name="result"></param>
        private void ConnectedCallback(IAsyncResult result)
        {
            // A connect that timed out, or was replaced by a newer one, has had its socket closed;
            // its late callback is ignored.
            if (_connectStatus != 1 || (result.AsyncState != _socket && (_tc == null || result.AsyncState != _tc.Client)))
            {
                return;
            }
            try
            {
                // Connected gives the outcome of the asynchronous connect. The finally block sets
                // status 2 even when reading it throws, so the timer reports the failure instead
                // of waiting out the timeout.
                if (!useTcpClinet)
                {
                    _isConnectSuccess = _socket.Connected;
                }
                else {
                    _isConnectSuccess = _tc.Connected;
                    if (_isConnectSuccess)
                    {
                        _ns = _tc.GetStream();
                    }
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                _isConnectSuccess = false;
            }
            finally
            { 
                _connectStatus = 2;//连接回调
            }
        }

        /// <summary>
        /// Hands the active socket to _dataInBuffer to pull in whatever data is available. A
        /// SocketException, or an ObjectDisposedException from a socket already closed, becomes a
        /// disconnect; any other exception passes to the caller.
        /// </summary>
        void Receive()
        {
            if (!_isConnectSuccess)
            {
                return;
            }
            try
            {
                _dataInBuffer.TryGetSocketData(!useTcpClinet ? _socket : _tc.Client);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                Disconnect(ex.Message);
            }
            catch (ObjectDisposedException ex)
            {
                Disconnect(ex.Message);
            }
        }
        /// <summary>
        /// Receive-thread loop. It runs until _isConnectSuccess goes false through Disconnect,
        /// ConnectFail or Close, polling about every 24 ms plus receive time. count is not reset
        /// between connections, so the first heartbeat on a new connection can come sooner than 15
        /// s.
        /// </summary>
        private void AsynReceive()
        {
            while (_isConnectSuccess)
            {
                count++;
                Receive();

                if (count%tickNum == 0)
                {
                    Sending(headPackCopy, false);
                }
                Thread.Sleep(24);
            }
        }

        /// <summary>
        /// 加入消息队列
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stamp"></param>
        /// <param name="body"></param>
        public override void EnqueueEvent(int cmd, int stamp  , byte[] body)
        {
            // An incoming packet stops the stopwatch, and the time since the earliest unanswered
            // send becomes _netDelay; this also cancels the 15 s reply timeout. For example, a
            // send at 0 ms answered at 80 ms gives _netDelay 80.
            if (sw.IsRunning)
            {
                sw.Stop();
                _netDelay = (int)sw.ElapsedMilliseconds;
            }
            // The lock matters when a receive thread enqueues while HandleEvent drains. Without a
            // receive thread, receiving and draining both happen on the timer's thread.
            if (useThread)
            {
                lock (_eventQueues)
                {
                    _eventQueues.Enqueue(Core.ObjectPool.GetInstance<AlvaNia.Events.NetDataEvent>().Init(cmd, stamp, body));
                }
            }
            else {
                _eventQueues.Enqueue(Core.ObjectPool.GetInstance<AlvaNia.Events.NetDataEvent>().Init(cmd, stamp, body));
            }
        }
      
        /// <summary>
        /// Status events follow the same locking rule as data events.
        /// </summary>
        public override void EnqueueEvent(AlvaNia.Events.Event evt)
        {
            if (useThread)
            {
                lock (_eventQueues)
                {
                    _eventQueues.Enqueue(evt);
                }
            }
            else
            {
                _eventQueues.Enqueue(evt);
            }
        }

        /// <summary>
        /// The body is the UTF-8 encoding of json; the return value is the stamp chosen by Send.
        /// </summary>
        public override int SendString(int cmd, string json)
        {
            byte[] packData = Encoding.UTF8.GetBytes(json);
            return Send(cmd, packData);
        }

        /// <summary>
        /// A null JsonData is sent as the empty object "{}".
        /// </summary>
        public override int SendJson(int cmd, AlvaNia.Json.JsonData data)
        {
            string json = data != null ? data.ToJson() : "{}";
            return SendString(cmd, json);
        }

        public override int SendBytes(int cmd, byte[] bytes)
        {
            return Send(cmd, bytes);
        }

        public override int Send(int cmd, byte[] bytes)
        {
            // Each frame gets the next stamp, starting at 2 after Clear. The stamp is returned so
            // a caller can match it to a reply, and the frame is written on the caller's thread.
            _stamp++;
            if (_stamp > int.MaxValue)
            {
                _stamp = 1;
            }
            int mStamp = _stamp;
            byte[] packData = TransBytes(cmd, bytes, mStamp);
               
            Sending(packData,true);
            return mStamp;
        }

        /// <summary>
        /// Called from both the main thread (Send) and the receive thread (heartbeat); the socket
        /// lock keeps their frames from interleaving.
        /// </summary>
        private void Sending(byte[] sendBytes,bool mainTherad)
        {
            // When not connected nothing is written, and Disconnect has no effect unless the state
            // still says connected. A send exception also disconnects. The stopwatch starts only
            // if it is not already waiting, so it times from the earliest unanswered send.
            if (_isConnectSuccess)
            {
                try
                {
                    lock (_lockSocket)
                    {
                        if (!sw.IsRunning)
                        {
                            sw.Reset();
                            sw.Start();
                        }

                        if (!useTcpClinet)
                        {
                            _socket.Send(sendBytes);
                        }
                        else {

                            _ns.Write(sendBytes, 0, sendBytes.Length);
                            _ns.Flush();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Disconnect(ex.Message);
                }
            }
            else
            {
                Disconnect("send offlined");
            }
        }
        /// <summary>
        /// Listeners are keyed by the command as uppercase hex with at least four digits, so 266
        /// becomes "010A".
        /// </summary>
        public override void AddDataPacketListener(int cmd, AlvaNia.Events.EventDispatcher.OnEventHandler handler)
        {
            AddEventListener(cmd.ToString("X4"), handler);
        }

        public override void RemoveDataPacketListener(int cmd, AlvaNia.Events.EventDispatcher.OnEventHandler handler)
        {
            RemoveEventListener(cmd.ToString("X4"), handler);
        }


        /// <summary>
        /// BitConverter returns the host's byte order; reversing it gives big-endian on a
        /// little-endian host, so 29 becomes 00 00 00 1D.
        /// </summary>
        private byte[] intC2S(int val)
        {
            byte[] arr = BitConverter.GetBytes(val);
            Array.Reverse(arr);
            return arr;
        }
    }
}
