// Stand-in for MsgPack.Cli's MessagePackObjectDictionary: a MessagePack map; entries are packed in insertion order.
using System.Collections.Generic;

namespace MsgPack
{
    public class MessagePackObjectDictionary : Dictionary<MessagePackObject, MessagePackObject>
    {
    }
}
