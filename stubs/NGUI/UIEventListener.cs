// Stand-in for NGUI's UIEventListener: forwards the object's click to a delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>
    /// go's listener, added when go has none.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.AddMissingComponent<UIEventListener>(go);
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}
