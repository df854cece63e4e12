// The game's screen size helper.
using UnityEngine;

public class AspectUtility
{
    public static int screenWidth
    {
        get { return Screen.width; }
    }

    public static int screenHeight
    {
        get { return Screen.height; }
    }
}
