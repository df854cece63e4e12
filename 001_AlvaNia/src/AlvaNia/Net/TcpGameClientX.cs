/*
 * Keeps one TCP connection to a game server, with all socket reads and writes done by one
 * background thread. Connect resets state and starts an asynchronous connect, whose callback
 * records the outcome in _connectStatus for the periodic OnTimerHandler to turn into a success or
 * failure event. Send does not touch the socket: it wraps the message in a SendPackData and queues
 * it. After each poll, AsynReceive writes everything queued, in order, then adds a heartbeat every
 * tickNum passes. Incoming packets and status changes go through a locked event queue that
 * OnTimerHandler drains into the dispatcher and the dataInCallBack and netStatuCallBack delegates.
 * Errors only flag a disconnect, which the next tick reports and closes.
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
    /// Client for a single server connection, reached through GetIns. It uses the same inherited
    /// dispatcher, callbacks, disConnectMsg and _netDelay as TcpGameClientEx.
    /// </summary>
    public class TcpGameClientX : TcpClientBase
    {
        /// <summary>
        /// Limit in milliseconds for one connect attempt, compared with _connectTime, which adds up
        /// timer deltas scaled by 1000.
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
        /// Used instead of _socket only when useTcpClinet is true. _ns is its stream, taken once
        /// connected and cleared with it in Close.
        /// </summary>
        private System.Net.Sockets.TcpClient _tc;
        private NetworkStream _ns;
        private string _ip;
        private int _port;
        /// <summary>
        /// Address actually dialed: the one GetIPType returns, or _ip when it returns nothing.
        /// </summary>
        private string _newIp;

        /// <summary>
        /// Single reader and writer of the socket. ConnectSucceed creates it and Close joins and
        /// drops it, so each connection gets a new Thread object.
        /// </summary>
        private Thread _receiveThread;

        /// <summary>
        /// Its handler is OnTimerHandler, where status events are raised and the event queue is
        /// drained.
        /// </summary>
        private AlvaNia.Utils.Timer _HandleMsgTimer;
        //连接状态
        private volatile bool _isConnectSuccess;
        // 执行“命令”循环所用的流水号
        private int _stamp = 1;




        /// <summary>
        /// Outgoing message held until the receive thread writes it. ToByte builds the frame on its
        /// first call and caches it, so a packet's body goes through Encrypt once and the heartbeat
        /// in headPack is encoded once and reused.
        /// </summary>
        private class SendPackData
        {
            public int cmd;
            public int stamp;
            public byte[] data;
            private byte[] transData;

            public byte[] ToByte() { 
                if(transData == null)
                {
                    // ToByte is called only from AsynReceive, so the encoding and its shared
                    // scratch buffer are used on the receive thread.
                    transData = TransBytes(cmd, data, stamp);
                }

                return transData;
            }
        }

        /// <summary>
        /// Heartbeat message: command 266, stamp 0 and a null body, which becomes the empty map. It
        /// is static and replaced by each constructor.
        /// </summary>
        private static SendPackData headPack;

        /// <summary>
        /// Thread signal.
        /// </summary>
        private ManualResetEvent _timeoutObject = new ManualResetEvent(false);
        /// <summary>
        /// 消息队列
        /// </summary>
        private Queue<AlvaNia.Events.Event> _eventQueues = new Queue<AlvaNia.Events.Event>();

        /// <summary>
        /// 消息头对象
        /// </summary>
        private TcpBuffer _dataInBuffer;

        /// <summary>
        /// socket消息锁
        /// </summary>
        private object _lockSocket = new object();
        private int _reconnectedNum;
        private bool _reconnecting;
        
        /// <summary>
        /// One status event object reused for every connect, fail and disconnect notice; Init sets
        /// its type and returns it.
        /// </summary>
        private AlvaNia.Events.NetStatusEvent _nse = new AlvaNia.Events.NetStatusEvent();
        /// <summary>
        /// Only when true does ConnectSucceed start AsynReceive, which is where both reading and
        /// queued sends happen.
        /// </summary>
        public bool useThread = true;

        private string errMsg;
        private bool useTcpClinet = false;
        /// <summary>
        /// Times the wait for incoming data. It starts at connect time and when a frame is written,
        /// stops when a data packet is queued, and OnTimerHandler disconnects once it passes 15 s.
        /// </summary>
        Stopwatch sw = new Stopwatch();
        private bool runing = true;

        /// <summary>
        /// Serialized empty MessagePack map, substituted for null bodies. defaultPackCopy receives
        /// a fresh copy of it for each such frame, so defaultPack is never passed to Encrypt.
        /// </summary>
        private static byte[] defaultPack = MsgPackSerializeHelp.Serialize<MsgPack.MessagePackObjectDictionary>(new MsgPack.MessagePackObjectDictionary());
        private static int defaultPackLen = defaultPack.Length;
        private static byte[] defaultPackCopy = new byte[defaultPackLen];

        private int _connectStatus = 0;//连接状态。0未打开，1正在连接，2连接回调
        private float _connectTime = 0f;

        /// <summary>
        /// When true, OnTimerHandler skips the 15-second reply timeout.
        /// </summary>
        public bool dotCutNet = false;

        /// <summary>
        /// Set by Disconnect; the next OnTimerHandler tick clears it, queues EVENT_DISCONNECT and
        /// closes the connection.
        /// </summary>
        private bool isNetBreaking;

        /// <summary>
        /// Sends waiting for the receive thread. It is locked on itself because Send adds from the
        /// caller's thread while AsynReceive removes.
        /// </summary>
        private Queue<SendPackData> sendPacketList = new Queue<SendPackData>();

        /// <summary>
        /// AsynReceive pass counter; every tickNum-th pass sends the heartbeat, about 625 × 24 ms =
        /// 15000 ms apart.
        /// </summary>
        private int count = 0 ;
        private int tickNum = 625;

        private static TcpGameClientX _ins =  null;

        public TcpGameClientX()
        {
            headPack = new SendPackData();
            headPack.cmd = 266;
            headPack.stamp = 0;
            headPack.data = null;

            _HandleMsgTimer = new AlvaNia.Utils.Timer(0f, 0);
            _HandleMsgTimer.timerHandler = OnTimerHandler;
            _dataInBuffer = new TcpBuffer(this);
        }
      


        /// <summary>
        /// The first call creates the shared instance; every later call returns that same object.
        /// </summary>
        public static TcpGameClientX GetIns()
        {
            if(_ins == null)
            {
                _ins = new TcpGameClientX();
            }
            return _ins;
        }






        /// <summary>
        /// 收集垃圾
        /// </summary>
        ~TcpGameClientX()
        {
            _HandleMsgTimer.isValid = false;
            _HandleMsgTimer = null;
            // Clear closes the socket and empties both queues; the timer is invalidated just
            // before.
            Clear();
            if (sw!=null&&sw.IsRunning)
            {
                sw.Stop();
            }
            runing = false;
        }
        /// <summary>
        /// 处理消息
        /// </summary>
        private void HandleEvent()
        {
            
            // Drains the queue until GetMsgEvent returns null. Each event goes to DispatchEvent
            // first. A data event is then also passed to dataInCallBack and returned to the pool,
            // while any other event reports its type to netStatuCallBack with an empty error
            // string. No lock is held during the callbacks, so they can enqueue, close or
            // reconnect.
            while (true)
            {
                AlvaNia.Events.Event @event = GetMsgEvent();
                if (@event == null)
                {
                    break;
                }
                  
                DispatchEvent(@event);
                if (@event is AlvaNia.Events.NetDataEvent)
                {
                    AlvaNia.Events.NetDataEvent evt = @event as AlvaNia.Events.NetDataEvent;
                    dataInCallBack(evt.cmd, evt.body_str);
                    // The pool return is locked because EnqueueEvent takes pooled instances under
                    // the same lock on the receive thread.
                    lock (_eventQueues)
                    {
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

        AlvaNia.Events.Event GetMsgEvent()
        {
            // Checks and dequeues under one lock, so a concurrent enqueue cannot slip in between
            // the check and the dequeue. Null means the queue is empty.
            lock (_eventQueues)
            {
                if (_eventQueues.Count > 0)
                {
                    AlvaNia.Events.Event @event = _eventQueues.Dequeue();
                    
                    return @event;
                }
            }
            return null;
        }



        public override bool isConnected { get { return _isConnectSuccess; } }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public override void Close()
        {
            AlvaNia.Utils.Logger.LogWarning("TcpGameClientX.Close:socket={0},connect={1}", _socket, _isConnectSuccess);
            // Clearing the flag first ends AsynReceive's loop so the Join below can return. The
            // socket is closed only after that thread has stopped using it.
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
        /// 清理
        /// </summary>
        public override void Clear()
        {
            // Close stops the receive thread first. The event and send queues are then emptied
            // under their locks, so sends queued for the old connection are dropped and never
            // written to the next one. _stamp goes back to 1.
            isNetBreaking = false;
            Close();
            lock (_eventQueues)
            {
                _eventQueues.Clear();
            }
            _dataInBuffer.Clear() ;
            lock (sendPacketList)
            {
                sendPacketList.Clear();
            }
            _stamp = 1;
        }

        /// <summary>
        /// 连接服务器
        /// </summary>
        public override void Connect(string ip, int port)
        {
            // Init runs Clear, so the previous connection and both queues are dropped before the
            // new address is stored.
            Init();
            this._ip = ip;
            this._port = port;
            Connecting();
        }


        /// <summary>
        /// 连接服务器
        /// </summary>
        public void Connecting()
        {
            // A call made while an attempt is in progress (status 1) is ignored. Otherwise the
            // timeout clock restarts, and a synchronous failure in _StartContent goes straight to
            // ConnectFail with errMsg set.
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
        /// Recreates the socket or TcpClient for the address family GetIPType reports and starts
        /// the asynchronous connect. The socket itself is the state object, which lets
        /// ConnectedCallback ignore callbacks from earlier sockets. Returns false only when
        /// BeginConnect throws.
        /// </summary>
        private bool _StartContent()
        {
            Clear();
            _newIp = string.Empty;
            AddressFamily addressFamily = AddressFamily.InterNetwork;

            IPv6SupportMidleware.GetIPType(_ip, _port.ToString(), out _newIp, out addressFamily);
            if (string.IsNullOrEmpty(_newIp))
            {
                _newIp = _ip;
            }
            AlvaNia.Utils.Logger.LogWarning("LoginProxy.TryConnect :{0} {1}", _newIp, _port);
            if (!useTcpClinet)
            {
                _socket = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
                _socket.ReceiveBufferSize = TcpBuffer.MAX_RECEIVE;
            }
            else {
                _tc = new System.Net.Sockets.TcpClient(addressFamily);
                _tc.ReceiveBufferSize = TcpBuffer.MAX_RECEIVE;
            }
            _timeoutObject.Reset();

            try
            {
                if (!useTcpClinet) {
                    _socket.BeginConnect(_newIp, _port, ConnectedCallback, _socket);
                }
                else
                {
                        _tc.BeginConnect(_newIp, _port, ConnectedCallback, _tc.Client);
                }
             
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                _isConnectSuccess = false;
                return false;
            }
            // The stopwatch counts from the connect attempt. If no data packet stops it, the
            // connection is dropped 15 s later, once it is up.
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
                // Status 2 means ConnectedCallback has finished. Its result is turned into events
                // here, on the timer's thread.
                if (_isConnectSuccess)
                {
                    ConnectSucceed();
                }
                else
                {
                    ConnectFail();
                }
            }
            else if (_connectStatus == 1)
            {
                //连接中...
                _connectTime += delay * 1000;
                // With delay in seconds, say 0.02 per tick, the total passes 5000 after about 250
                // ticks. The attempt then fails with errMsg "timeOut".
                if (_connectTime > CONNECT_TIMEOUT)
                {
                    errMsg = "timeOut";
                    ConnectFail();
                }
            }

            // A disconnect flagged on the receive thread is reported and the socket closed here,
            // and this tick skips dispatch. This handler never reads from the socket; it only
            // drains what the receive thread queued.
            if (!_isConnectSuccess && isNetBreaking)
            {
                isNetBreaking = false;

                this.EnqueueEvent(_nse.Init(AlvaNia.Events.NetStatusEvent.EVENT_DISCONNECT));
           
                //已经掉线
                Close();
                return;
            }
            else {

                //处理消息
                HandleEvent();
            }

            if (!dotCutNet)
            {

                if (sw != null && sw.IsRunning)
                {
                    long elapsedMilliseconds = sw.ElapsedMilliseconds;
                    // Over 15000 ms without incoming data after a send counts as a lost
                    // connection. Reset leaves the stopwatch stopped until the next write.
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
            // Only a live connection is affected, so the first failure's message is kept. Closing
            // is left to the next timer tick, because Close joins the receive thread and this
            // method is reached from that thread through Receive and Sending.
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
            // Status returns to 0 so a new Connecting call is accepted. The failed socket is
            // closed before EVENT_CONNECTION_FAIL is queued.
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
            // created only if Close dropped the previous one, and started only if not already
            // running.
            _connectStatus = 0;
            isNetBreaking = false;
            if (useThread)
            {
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
            // Queued rather than dispatched, so listeners get it in HandleEvent later in the same
            // tick.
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
                // The finally block sets status 2 even when reading Connected throws, so a failure
                // is reported on the next tick instead of after the timeout.
                if (!useTcpClinet)
                {
                    _isConnectSuccess = _socket.Connected;
                }
                else
                {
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
        /// A SocketException or an ObjectDisposedException ends the connection. Any other exception
        /// is only logged, and the connection stays up.
        /// </summary>
        void Receive()
        {
            if (!_isConnectSuccess)
            {
                return;
            }
            try
            {
                _dataInBuffer.TryGetSocketData(!useTcpClinet?_socket:_tc.Client);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                Disconnect(ex.Message);
            }
            catch (ObjectDisposedException ex)
            {
                Disconnect(ex.Message);
            }catch(Exception ex)
            {
                UnityEngine.Debug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Each pass reads the available data, then writes every queued send in order while still
        /// connected, and on every tickNum-th pass writes the heartbeat. Being the only caller of
        /// Sending, this thread is the only one that writes to the socket, so writes need no lock.
        /// The loop ends once _isConnectSuccess goes false, and count carries over between
        /// connections.
        /// </summary>
        private void AsynReceive()
        {


            while (_isConnectSuccess)
            {
                count++;
                Receive();
                SendPackData sendPack;
                // The connection check stops the drain as soon as a failed write calls Disconnect;
                // packets left over stay queued until Clear.
                while (_isConnectSuccess && (sendPack = PopSendPacket()) != null)
                {
                    Sending(sendPack.ToByte(), false);
                }
                if (count % tickNum == 0)
                {
                    Sending(headPack.ToByte(), false);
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
        public override void EnqueueEvent(int cmd, int stamp, byte[] body)
        {
            // An incoming packet stops the stopwatch, and the time since the earliest unanswered
            // write becomes _netDelay, which also cancels the reply timeout. For example, a write
            // at 0 ms answered at 80 ms gives 80.
            if (sw.IsRunning)
            {
                sw.Stop();
                _netDelay = (int)sw.ElapsedMilliseconds;
            }
            // The lock matters because the receive thread enqueues while HandleEvent drains on the
            // timer's thread.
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


        public override void EnqueueEvent(AlvaNia.Events.Event evt)
        {
            // Status events follow the same locking rule as data events.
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

        public override int SendString(int cmd, string json)
        {
            // The body is the UTF-8 encoding of json; the return value is the stamp from Send.
            byte[] packData = Encoding.UTF8.GetBytes(json);
            return Send(cmd, packData);
        }

        public override int SendJson(int cmd, AlvaNia.Json.JsonData data)
        {
            // A null JsonData is sent as the empty object "{}".
            string json = data != null ? data.ToJson() : "{}";
            return SendString(cmd, json);
        }

        public override int SendBytes(int cmd, byte[] bytes)
        {
            return Send(cmd, bytes);
        }
        public override int Send(int cmd, byte[] bytes)
        {
            // While connected, this takes the next stamp (2 after Clear) and queues the message,
            // so the socket write happens later on the receive thread. When not connected nothing
            // is queued and the unchanged _stamp is returned, for example 1 right after Clear.
            if (_isConnectSuccess) {
                _stamp++;
                if (_stamp > int.MaxValue)
                {
                    _stamp = 1;
                }
                SendPackData data = new SendPackData();
                data.cmd = cmd;
                data.stamp = _stamp;
                data.data = bytes;
                SendPack(data, true);
            }
           
            return _stamp;
        }

        private void Sending(byte[] sendBytes, bool mainTherad)
        {
            // A write exception flags a disconnect, and so does being called while not connected,
            // though Disconnect only acts on a live connection. The stopwatch starts only when not
            // already waiting, so it times from the earliest unanswered write.
            if (_isConnectSuccess)
            {
                try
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
                    else
                    {

                        _ns.Write(sendBytes, 0, sendBytes.Length);
                        _ns.Flush();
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
        public override void AddDataPacketListener(int cmd, AlvaNia.Events.EventDispatcher.OnEventHandler handler)
        {
            // Listeners are keyed by the command as uppercase hex with at least four digits, so
            // 266 becomes "010A".
            AddEventListener(cmd.ToString("X4"), handler);
        }

        public override void RemoveDataPacketListener(int cmd, AlvaNia.Events.EventDispatcher.OnEventHandler handler)
        {
            RemoveEventListener(cmd.ToString("X4"), handler);
        }



        private static byte[] intC2S(int val)
        {
            // Reversing BitConverter's host-order bytes gives big-endian on a little-endian host,
            // so 266 becomes 00 00 01 0A.
            byte[] arr = BitConverter.GetBytes(val);
            Array.Reverse(arr);
            return arr;
        }


        /// <summary>
        /// Static so SendPackData can call it. It builds a 13-byte header of byte-reversed length,
        /// command and stamp plus a zero byte, then the body after Encrypt. The length field counts
        /// everything after itself, so a 20-byte body gives 29 in that field and a 33-byte frame.
        /// </summary>
        private static byte[] TransBytes(int cmd, byte[] bs, int res)
        {
            // A null body stands for an empty map; defaultPackCopy is refreshed from defaultPack
            // on every such call.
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


        private SendPackData PopSendPacket()
        {
            // Returns the oldest queued send, or null when there is none; the check and the
            // dequeue share one lock.
            lock (sendPacketList)
            {
                if (sendPacketList.Count > 0)
                {
                    return sendPacketList.Dequeue();
                }
            }
            return null;
        }
        private void SendPack(SendPackData pack, bool mainTherad)
        {
            // Queues only while connected; a message offered after a disconnect is dropped.
            if (_isConnectSuccess)
            {
                lock (sendPacketList)
                {
                    sendPacketList.Enqueue(pack);
                }
            }

        }
       
    }
}
