/// <summary>
/// Message record with an id, seq, errno and a LuaStringBuffer payload.
/// </summary>
public class MsgPacket
{
    public ushort id;
    public int seq;
    public ushort errno;
    public LuaStringBuffer data;
}
