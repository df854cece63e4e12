// Stand-in for MsgPack.Cli's MessagePackObject: one MessagePack value (nil, bool, integer, float, str, bin, array, map).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MsgPack
{
    public struct MessagePackObject : IEquatable<MessagePackObject>
    {
        internal enum Kind { Nil, Boolean, Int, UInt, Float32, Float64, Str, Bin, Array, Map }

        // Signed integers are kept as long; only values above long.MaxValue are kept as ulong (Kind.UInt).
        private readonly Kind _kind;
        private readonly object _value;

        internal MessagePackObject(Kind kind, object value)
        {
            _kind = kind;
            _value = value;
        }

        public MessagePackObject(MessagePackObjectDictionary dictionary)
        {
            _kind = dictionary == null ? Kind.Nil : Kind.Map;
            _value = dictionary;
        }

        internal Kind ValueKind { get { return _kind; } }
        internal object Value { get { return _value; } }

        /// <summary>
        /// Only string and int convert implicitly here, while MsgPack.Cli also converts bool, the
        /// other integer types, float, double and byte[] implicitly.
        /// </summary>
        public static implicit operator MessagePackObject(string value)
        {
            return value == null ? default(MessagePackObject) : new MessagePackObject(Kind.Str, value);
        }

        public static implicit operator MessagePackObject(int value)
        {
            return new MessagePackObject(Kind.Int, (long)value);
        }

        public bool IsNil { get { return _kind == Kind.Nil; } }
        public bool IsArray { get { return _kind == Kind.Array; } }
        public bool IsList { get { return _kind == Kind.Array; } }
        public bool IsMap { get { return _kind == Kind.Map; } }
        public bool IsDictionary { get { return _kind == Kind.Map; } }

        public IList<MessagePackObject> AsList()
        {
            if (_kind != Kind.Array) throw new InvalidOperationException("MessagePackObject is not an array: " + _kind);
            return (IList<MessagePackObject>)_value;
        }

        public MessagePackObjectDictionary AsDictionary()
        {
            if (_kind != Kind.Map) throw new InvalidOperationException("MessagePackObject is not a map: " + _kind);
            return (MessagePackObjectDictionary)_value;
        }

        /// <summary>
        /// The plain .NET value: null, bool, int (or long, or ulong when it does not fit), float, double,
        /// string, byte[], MessagePackObject[] for an array, MessagePackObjectDictionary for a map.
        /// </summary>
        public object ToObject()
        {
            switch (_kind)
            {
                case Kind.Int:
                    long l = (long)_value;
                    if (l >= int.MinValue && l <= int.MaxValue) return (int)l;
                    return l;
                case Kind.Array:
                    var list = (IList<MessagePackObject>)_value;
                    var array = new MessagePackObject[list.Count];
                    list.CopyTo(array, 0);
                    return array;
                default:
                    return _value;
            }
        }

        /// <summary>
        /// Builds a value from a plain .NET value: MessagePackObject, null, bool, the integer types,
        /// float, double, string, byte[], IDictionary (a map) or IEnumerable (an array).
        /// </summary>
        public static MessagePackObject FromObject(object value)
        {
            if (value == null) return default(MessagePackObject);
            if (value is MessagePackObject) return (MessagePackObject)value;
            if (value is MessagePackObjectDictionary) return new MessagePackObject((MessagePackObjectDictionary)value);
            if (value is bool) return new MessagePackObject(Kind.Boolean, value);
            if (value is string) return new MessagePackObject(Kind.Str, value);
            if (value is byte[]) return new MessagePackObject(Kind.Bin, value);
            if (value is float) return new MessagePackObject(Kind.Float32, value);
            if (value is double) return new MessagePackObject(Kind.Float64, value);
            if (value is ulong && (ulong)value > long.MaxValue) return new MessagePackObject(Kind.UInt, value);
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong)
                return new MessagePackObject(Kind.Int, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (value is IDictionary)
            {
                var map = new MessagePackObjectDictionary();
                foreach (DictionaryEntry entry in (IDictionary)value)
                    map.Add(FromObject(entry.Key), FromObject(entry.Value));
                return new MessagePackObject(map);
            }
            if (value is IEnumerable)
            {
                var items = new List<MessagePackObject>();
                foreach (object item in (IEnumerable)value)
                    items.Add(FromObject(item));
                return new MessagePackObject(Kind.Array, items.ToArray());
            }
            throw new ArgumentException("No MessagePack form for " + value.GetType());
        }

        /// <summary>Writes a value (anything FromObject takes) in the MessagePack format.</summary>
        public static byte[] Pack(object value)
        {
            return MessagePackFormat.Pack(FromObject(value));
        }

        /// <summary>Reads the first MessagePack value in data.</summary>
        public static MessagePackObject Unpack(byte[] data)
        {
            return MessagePackFormat.Unpack(data);
        }

        public bool Equals(MessagePackObject other)
        {
            if (_kind == Kind.Nil || other._kind == Kind.Nil) return _kind == other._kind;
            bool thisFloat = _kind == Kind.Float32 || _kind == Kind.Float64;
            bool otherFloat = other._kind == Kind.Float32 || other._kind == Kind.Float64;
            if (thisFloat && otherFloat) return Convert.ToDouble(_value) == Convert.ToDouble(other._value);
            if (_kind != other._kind) return false;
            if (_kind == Kind.Bin)
            {
                var a = (byte[])_value;
                var b = (byte[])other._value;
                if (a.Length != b.Length) return false;
                for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
                return true;
            }
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is MessagePackObject && Equals((MessagePackObject)obj);
        }

        public override int GetHashCode()
        {
            switch (_kind)
            {
                case Kind.Nil: return 0;
                case Kind.Float32:
                case Kind.Float64: return Convert.ToDouble(_value).GetHashCode();
                case Kind.Bin: return ((byte[])_value).Length;
                default: return _value.GetHashCode();
            }
        }

        public static bool operator ==(MessagePackObject left, MessagePackObject right) { return left.Equals(right); }
        public static bool operator !=(MessagePackObject left, MessagePackObject right) { return !left.Equals(right); }

        /// <summary>
        /// A string gives itself; numbers use the invariant culture; nil gives "nil"; bin gives its bytes
        /// in hex; arrays and maps give "[a, b]" and "{k : v}".
        /// </summary>
        public override string ToString()
        {
            switch (_kind)
            {
                case Kind.Nil: return "nil";
                case Kind.Boolean: return (bool)_value ? "true" : "false";
                case Kind.Bin: return BitConverter.ToString((byte[])_value).Replace("-", string.Empty);
                case Kind.Array:
                    var items = new List<string>();
                    foreach (var item in (IList<MessagePackObject>)_value) items.Add(item.ToString());
                    return "[" + string.Join(", ", items) + "]";
                case Kind.Map:
                    var sb = new StringBuilder("{");
                    foreach (var pair in (MessagePackObjectDictionary)_value)
                    {
                        if (sb.Length > 1) sb.Append(", ");
                        sb.Append(pair.Key.ToString()).Append(" : ").Append(pair.Value.ToString());
                    }
                    return sb.Append("}").ToString();
                default:
                    return Convert.ToString(_value, CultureInfo.InvariantCulture);
            }
        }
    }
}
