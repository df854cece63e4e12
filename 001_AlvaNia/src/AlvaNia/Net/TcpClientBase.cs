// The game's TCP client base: what TcpGameClientForLua drives, and the events and callbacks the clients share.
using System;
using AlvaNia.Events;

namespace AlvaNia.Net
{
    public abstract class TcpClientBase : EventDispatcher
    {
        /// <summary>
        /// Called with each received command and its body as JSON text.
        /// </summary>
        public Action<int, string> dataInCallBack;
        /// <summary>
        /// Called with a NetStatusEvent type and an error text.
        /// </summary>
        public Action<string, string> netStatuCallBack;
        /// <summary>
        /// The reason for the last break.
        /// </summary>
        public string disConnectMsg = string.Empty;
        /// <summary>
        /// Milliseconds from a send to the next packet back.
        /// </summary>
        protected int _netDelay;

        public abstract bool isConnected { get; }
        public abstract void Init();
        public abstract void Clear();
        public abstract void Close();
        public abstract void Connect(string ip, int port);
        public abstract void EnqueueEvent(int cmd, int stamp, byte[] body);
        public abstract void EnqueueEvent(Event evt);
        /// <summary>
        /// Each Send returns the stamp it gave the frame.
        /// </summary>
        public abstract int SendString(int cmd, string json);
        public abstract int SendJson(int cmd, AlvaNia.Json.JsonData data);
        public abstract int SendBytes(int cmd, byte[] bytes);
        public abstract int Send(int cmd, byte[] bytes);
        public abstract void AddDataPacketListener(int cmd, EventDispatcher.OnEventHandler handler);
        public abstract void RemoveDataPacketListener(int cmd, EventDispatcher.OnEventHandler handler);
    }
}
