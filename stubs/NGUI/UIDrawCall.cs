// Stand-in for NGUI's UIDrawCall: the batch a panel renders its widgets with (its render queue and clipping kinds).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip,
    }

    public delegate void OnRenderCallback(Material mat);

    public int renderQueue = 3000;
}
