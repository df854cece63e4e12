// The game's MessagePack helper: packs values and reads them back through the MsgPack stand-in.
using MsgPack;

public class MsgPackSerializeHelp
{
    public static byte[] Serialize(object obj)
    {
        return MessagePackObject.Pack(obj);
    }

    public static byte[] Serialize<T>(T obj)
    {
        return MessagePackObject.Pack(obj);
    }

    /// <summary>
    /// Reads the first value in data; T is MessagePackObject (or object).
    /// </summary>
    public static T Deserialize<T>(byte[] data)
    {
        return (T)(object)MessagePackObject.Unpack(data);
    }
}
