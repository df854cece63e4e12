// The game's screen component that UIUtil.GetUI puts on every loaded screen.
using UnityEngine;

public class LuaPanel : MonoBehaviour
{
    /// <summary>
    /// Whether UIUtil.RecycleUI may keep the screen in Resourcer's pool.
    /// </summary>
    public bool canPool;

    /// <summary>
    /// Called by UIUtil.RecycleUI before the screen is handed back.
    /// </summary>
    public void OnRecycle()
    {
    }
}
