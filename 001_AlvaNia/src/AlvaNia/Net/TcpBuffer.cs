// The game's receive buffer: gathers socket bytes into whole frames and hands each to its client; also the body encryption.
using System;
using System.Buffers.Binary;
using System.Net.Sockets;

namespace AlvaNia.Net
{
    /// <summary>
    /// A frame is the layout TcpGameClientEx.TransBytes writes: a 4-byte length counting the
    /// rest of the frame, the 4-byte cmd, the 4-byte stamp (all big-endian), one byte, then the
    /// body. Received bodies are handed on as they arrive.
    /// Body encryption (sent bodies only; Encrypt is its own inverse): a 32-bit key starts as
    /// (uint)cmd * 2654435761 XOR (uint)stamp; for each body byte in turn the key steps to
    /// key * 1103515245 + 12345 (mod 2^32) and the byte is XORed with bits 16..23 of the key.
    /// </summary>
    public class TcpBuffer
    {
        /// <summary>
        /// The socket receive buffer size, and the starting size of this buffer.
        /// </summary>
        public const int MAX_RECEIVE = 64 * 1024;
        private const int HEAD_SIZE = 13;

        private TcpClientBase _client;
        private byte[] _buffer = new byte[MAX_RECEIVE];
        private int _length;

        public TcpBuffer(TcpClientBase client)
        {
            _client = client;
        }

        /// <summary>
        /// Drops the bytes of an unfinished frame.
        /// </summary>
        public void Clear()
        {
            _length = 0;
        }

        /// <summary>
        /// Reads what the socket has without waiting, and enqueues every frame that is complete
        /// (an empty body as null). Throws SocketException when the other side has closed the link.
        /// </summary>
        public void TryGetSocketData(Socket socket)
        {
            int available = socket.Available;
            if (available == 0)
            {
                // Readable with still nothing to read (bytes may land between the two checks) means the
                // other side closed the link.
                if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                return;
            }
            if (_buffer.Length - _length < available)
            {
                Array.Resize(ref _buffer, Math.Max(_buffer.Length * 2, _length + available));
            }
            _length += socket.Receive(_buffer, _length, available, SocketFlags.None);

            int offset = 0;
            while (_length - offset >= 4)
            {
                int size = BinaryPrimitives.ReadInt32BigEndian(_buffer.AsSpan(offset));
                if (_length - offset - 4 < size)
                {
                    break;
                }
                int cmd = BinaryPrimitives.ReadInt32BigEndian(_buffer.AsSpan(offset + 4));
                int stamp = BinaryPrimitives.ReadInt32BigEndian(_buffer.AsSpan(offset + 8));
                byte[] body = null;
                int bodyLen = size + 4 - HEAD_SIZE;
                if (bodyLen > 0)
                {
                    body = new byte[bodyLen];
                    Array.Copy(_buffer, offset + HEAD_SIZE, body, 0, bodyLen);
                }
                offset += 4 + size;
                _client.EnqueueEvent(cmd, stamp, body);
            }
            if (offset > 0)
            {
                Array.Copy(_buffer, offset, _buffer, 0, _length - offset);
                _length -= offset;
            }
        }

        /// <summary>
        /// Encrypts the first len bytes of a body in place, keyed by its cmd and stamp; the game
        /// server inverts it.
        /// </summary>
        public static void Encrypt(int cmd, int stamp, int len, byte[] body)
        {
            uint key = (uint)cmd * 2654435761u ^ (uint)stamp;
            for (int i = 0; i < len; i++)
            {
                key = key * 1103515245u + 12345u;
                body[i] ^= (byte)(key >> 16);
            }
        }
    }
}
