// The game's client-to-server command numbers sent from C#.
public enum UIProtocol
{
    /// <summary>
    /// Leave the game server (sent on switching account while connected).
    /// </summary>
    P_LEAVE_GAME_SERVER = 0x0105,
}
