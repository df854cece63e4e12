// Stand-in for NGUI's UIPanel: owns the widgets below it, their depth order, render queue and clip region.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnGeometryUpdated();
    public delegate void OnClippingMoved(UIPanel panel);

    public int depth = 0;
    public int sortingOrder = 0;
    public int startingRenderQueue = 3000;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

    /// <summary>
    /// Clip area before scrolling: centre in x,y and size in z,w, in the panel's local space.
    /// </summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

    /// <summary>
    /// Shift of the clip area; scrolling moves the panel one way and this the other way.
    /// </summary>
    public Vector2 clipOffset = Vector2.zero;

    /// <summary>
    /// Width of the soft edge on each side, in pixels.
    /// </summary>
    public Vector2 clipSoftness = new Vector2(4f, 4f);

    /// <summary>
    /// The clip area in use: base region moved by clipOffset (centre x,y, size z,w). Without clipping
    /// it is the whole view around the panel's origin.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (clipping != UIDrawCall.Clipping.None)
            {
                return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, size.x, size.y);
            }
            return new Vector4(0f, 0f, size.x, size.y);
        }
    }

    /// <summary>
    /// Size of the visible area: the clip size, or the screen size without clipping.
    /// </summary>
    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None)
        {
            return new Vector2(baseClipRegion.z, baseClipRegion.w);
        }
        return new Vector2(Screen.width, Screen.height);
    }

    public override Vector3[] GetSides(Transform relativeTo)
    {
        Vector4 cr = finalClipRegion;
        float hx = cr.z * 0.5f;
        float hy = cr.w * 0.5f;
        return SidesOf(cr.x - hx, cr.y - hy, cr.x + hx, cr.y + hy, relativeTo);
    }
}
