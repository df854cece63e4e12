// Stand-in for NGUI's NGUIDebug: on-screen debug text; here it goes to the log.
using UnityEngine;

public static class NGUIDebug
{
    public static void Log(string text)
    {
        Debug.Log(text);
    }
}
