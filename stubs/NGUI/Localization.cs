// Stand-in for NGUI's Localization: here only its delegate types.
public static class Localization
{
    public delegate byte[] LoadFunction(string path);
    public delegate void OnLocalizeNotification();
}
