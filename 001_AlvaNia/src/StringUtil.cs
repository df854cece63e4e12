// The game's string helper.
public class StringUtil
{
    public static string Append(params string[] parts)
    {
        return string.Concat(parts);
    }
}
