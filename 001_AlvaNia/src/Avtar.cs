// The game's avatar cache, emptied by AssetMgr.Clear.
public class Avtar
{
    /// <summary>
    /// Nothing is cached on the C# side, so there is nothing to drop.
    /// </summary>
    public static void Clear()
    {
    }
}
