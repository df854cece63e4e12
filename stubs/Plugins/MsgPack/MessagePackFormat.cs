// Stand-in for MsgPack.Cli's packer and unpacker: writes and reads the MessagePack format (nil, bool, int, float, str, bin, array, map).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MsgPack
{
    /// <summary>
    /// Integers take the smallest form (fixint, then uint 8/16/32/64 for non-negative and int 8/16/32/64
    /// for negative values); strings are UTF-8 (fixstr, str 8/16/32); bin 8/16/32; fixarray, array 16/32;
    /// fixmap, map 16/32; float 32 and float 64. Every multi-byte number is big-endian. Ext types are
    /// not read.
    /// </summary>
    internal static class MessagePackFormat
    {
        public static byte[] Pack(MessagePackObject value)
        {
            var stream = new MemoryStream();
            Write(stream, value);
            return stream.ToArray();
        }

        public static MessagePackObject Unpack(byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");
            int offset = 0;
            return Read(data, ref offset);
        }

        private static void Write(MemoryStream s, MessagePackObject value)
        {
            switch (value.ValueKind)
            {
                case MessagePackObject.Kind.Nil:
                    s.WriteByte(0xc0);
                    break;
                case MessagePackObject.Kind.Boolean:
                    s.WriteByte((bool)value.Value ? (byte)0xc3 : (byte)0xc2);
                    break;
                case MessagePackObject.Kind.Int:
                    WriteInt(s, (long)value.Value);
                    break;
                case MessagePackObject.Kind.UInt:
                    // A UInt always takes the 9-byte uint 64 form here. MsgPack.Cli packs unsigned
                    // values in their smallest form.
                    s.WriteByte(0xcf);
                    WriteBig(s, (ulong)value.Value, 8);
                    break;
                case MessagePackObject.Kind.Float32:
                    s.WriteByte(0xca);
                    WriteBig(s, (uint)BitConverter.SingleToInt32Bits((float)value.Value), 4);
                    break;
                case MessagePackObject.Kind.Float64:
                    s.WriteByte(0xcb);
                    WriteBig(s, (ulong)BitConverter.DoubleToInt64Bits((double)value.Value), 8);
                    break;
                case MessagePackObject.Kind.Str:
                    byte[] str = Encoding.UTF8.GetBytes((string)value.Value);
                    if (str.Length < 32) s.WriteByte((byte)(0xa0 | str.Length));
                    else WriteHeader(s, str.Length, 0xd9, 0xda, 0xdb);
                    s.Write(str, 0, str.Length);
                    break;
                case MessagePackObject.Kind.Bin:
                    byte[] bin = (byte[])value.Value;
                    WriteHeader(s, bin.Length, 0xc4, 0xc5, 0xc6);
                    s.Write(bin, 0, bin.Length);
                    break;
                case MessagePackObject.Kind.Array:
                    var list = (IList<MessagePackObject>)value.Value;
                    if (list.Count < 16) s.WriteByte((byte)(0x90 | list.Count));
                    else WriteHeader(s, list.Count, 0, 0xdc, 0xdd);
                    foreach (var item in list) Write(s, item);
                    break;
                case MessagePackObject.Kind.Map:
                    var map = (MessagePackObjectDictionary)value.Value;
                    if (map.Count < 16) s.WriteByte((byte)(0x80 | map.Count));
                    else WriteHeader(s, map.Count, 0, 0xde, 0xdf);
                    foreach (var pair in map)
                    {
                        Write(s, pair.Key);
                        Write(s, pair.Value);
                    }
                    break;
            }
        }

        private static void WriteInt(MemoryStream s, long v)
        {
            if (v >= 0)
            {
                if (v < 128) s.WriteByte((byte)v);
                else if (v <= byte.MaxValue) { s.WriteByte(0xcc); WriteBig(s, (ulong)v, 1); }
                else if (v <= ushort.MaxValue) { s.WriteByte(0xcd); WriteBig(s, (ulong)v, 2); }
                else if (v <= uint.MaxValue) { s.WriteByte(0xce); WriteBig(s, (ulong)v, 4); }
                else { s.WriteByte(0xcf); WriteBig(s, (ulong)v, 8); }
            }
            else
            {
                if (v >= -32) s.WriteByte((byte)(sbyte)v);
                else if (v >= sbyte.MinValue) { s.WriteByte(0xd0); WriteBig(s, (ulong)v, 1); }
                else if (v >= short.MinValue) { s.WriteByte(0xd1); WriteBig(s, (ulong)v, 2); }
                else if (v >= int.MinValue) { s.WriteByte(0xd2); WriteBig(s, (ulong)v, 4); }
                else { s.WriteByte(0xd3); WriteBig(s, (ulong)v, 8); }
            }
        }

        // A header code of 0 means the form has no 8-bit length.
        private static void WriteHeader(MemoryStream s, int length, byte code8, byte code16, byte code32)
        {
            if (code8 != 0 && length <= byte.MaxValue) { s.WriteByte(code8); WriteBig(s, (ulong)length, 1); }
            else if (length <= ushort.MaxValue) { s.WriteByte(code16); WriteBig(s, (ulong)length, 2); }
            else { s.WriteByte(code32); WriteBig(s, (ulong)length, 4); }
        }

        // Writes the low `size` bytes of v, most significant first.
        private static void WriteBig(MemoryStream s, ulong v, int size)
        {
            for (int i = size - 1; i >= 0; i--) s.WriteByte((byte)(v >> (8 * i)));
        }

        private static ulong ReadBig(byte[] d, ref int offset, int size)
        {
            if (offset + size > d.Length) throw new EndOfStreamException("MessagePack data ends inside a value.");
            ulong v = 0;
            for (int i = 0; i < size; i++) v = (v << 8) | d[offset++];
            return v;
        }

        private static byte[] ReadBytes(byte[] d, ref int offset, long length)
        {
            if (offset + length > d.Length) throw new EndOfStreamException("MessagePack data ends inside a value.");
            var bytes = new byte[length];
            Buffer.BlockCopy(d, offset, bytes, 0, (int)length);
            offset += (int)length;
            return bytes;
        }

        private static MessagePackObject Read(byte[] d, ref int offset)
        {
            byte code = (byte)ReadBig(d, ref offset, 1);
            if (code <= 0x7f) return Int(code);
            if (code >= 0xe0) return Int((sbyte)code);
            if (code >= 0xa0 && code <= 0xbf) return Str(d, ref offset, code & 0x1f);
            if (code >= 0x90 && code <= 0x9f) return Array(d, ref offset, code & 0x0f);
            if (code >= 0x80 && code <= 0x8f) return Map(d, ref offset, code & 0x0f);
            switch (code)
            {
                case 0xc0: return default(MessagePackObject);
                case 0xc2: return new MessagePackObject(MessagePackObject.Kind.Boolean, false);
                case 0xc3: return new MessagePackObject(MessagePackObject.Kind.Boolean, true);
                case 0xc4: return Bin(d, ref offset, (long)ReadBig(d, ref offset, 1));
                case 0xc5: return Bin(d, ref offset, (long)ReadBig(d, ref offset, 2));
                case 0xc6: return Bin(d, ref offset, (long)ReadBig(d, ref offset, 4));
                case 0xca: return new MessagePackObject(MessagePackObject.Kind.Float32, BitConverter.Int32BitsToSingle((int)ReadBig(d, ref offset, 4)));
                case 0xcb: return new MessagePackObject(MessagePackObject.Kind.Float64, BitConverter.Int64BitsToDouble((long)ReadBig(d, ref offset, 8)));
                case 0xcc: return Int((long)ReadBig(d, ref offset, 1));
                case 0xcd: return Int((long)ReadBig(d, ref offset, 2));
                case 0xce: return Int((long)ReadBig(d, ref offset, 4));
                case 0xcf:
                    ulong u = ReadBig(d, ref offset, 8);
                    return u > long.MaxValue ? new MessagePackObject(MessagePackObject.Kind.UInt, u) : Int((long)u);
                case 0xd0: return Int((sbyte)ReadBig(d, ref offset, 1));
                case 0xd1: return Int((short)ReadBig(d, ref offset, 2));
                case 0xd2: return Int((int)ReadBig(d, ref offset, 4));
                case 0xd3: return Int((long)ReadBig(d, ref offset, 8));
                case 0xd9: return Str(d, ref offset, (long)ReadBig(d, ref offset, 1));
                case 0xda: return Str(d, ref offset, (long)ReadBig(d, ref offset, 2));
                case 0xdb: return Str(d, ref offset, (long)ReadBig(d, ref offset, 4));
                case 0xdc: return Array(d, ref offset, (long)ReadBig(d, ref offset, 2));
                case 0xdd: return Array(d, ref offset, (long)ReadBig(d, ref offset, 4));
                case 0xde: return Map(d, ref offset, (long)ReadBig(d, ref offset, 2));
                case 0xdf: return Map(d, ref offset, (long)ReadBig(d, ref offset, 4));
            }
            // The ext codes (fixext and ext 8/16/32) end up here and throw. MsgPack.Cli reads them
            // as extended-type objects.
            throw new InvalidDataException(string.Format("Unsupported MessagePack type code 0x{0:x2}.", code));
        }

        private static MessagePackObject Int(long v)
        {
            return new MessagePackObject(MessagePackObject.Kind.Int, v);
        }

        private static MessagePackObject Str(byte[] d, ref int offset, long length)
        {
            return new MessagePackObject(MessagePackObject.Kind.Str, Encoding.UTF8.GetString(ReadBytes(d, ref offset, length)));
        }

        private static MessagePackObject Bin(byte[] d, ref int offset, long length)
        {
            return new MessagePackObject(MessagePackObject.Kind.Bin, ReadBytes(d, ref offset, length));
        }

        private static MessagePackObject Array(byte[] d, ref int offset, long count)
        {
            var items = new List<MessagePackObject>();
            for (long i = 0; i < count; i++) items.Add(Read(d, ref offset));
            return new MessagePackObject(MessagePackObject.Kind.Array, items.ToArray());
        }

        private static MessagePackObject Map(byte[] d, ref int offset, long count)
        {
            var map = new MessagePackObjectDictionary();
            for (long i = 0; i < count; i++)
            {
                MessagePackObject key = Read(d, ref offset);
                map[key] = Read(d, ref offset);
            }
            return new MessagePackObject(map);
        }
    }
}
