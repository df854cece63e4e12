// Stand-in for NGUI's UIWidget: a rectangle of width x height around its pivot, with a depth inside its panel.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnDimensionsChanged();
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);
    public delegate bool HitCheck(Vector3 worldPos);

    public int width = 100;
    public int height = 100;
    public int depth = 0;
    public Pivot pivot = Pivot.Center;

    /// <summary>
    /// The draw call that renders this widget; null until the widget is drawn (nothing is drawn here).
    /// </summary>
    [System.NonSerialized] public UIDrawCall drawCall;

    /// <summary>
    /// The panel the widget belongs to: the nearest UIPanel on it or above it.
    /// </summary>
    public UIPanel panel
    {
        get { return NGUITools.FindInParents<UIPanel>(gameObject); }
    }

    /// <summary>
    /// Where the pivot sits in the rectangle: x 0 left to 1 right, y 0 bottom to 1 top.
    /// </summary>
    internal static Vector2 GetPivotOffset(Pivot pv)
    {
        float x = (pv == Pivot.TopLeft || pv == Pivot.Left || pv == Pivot.BottomLeft) ? 0f
            : (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) ? 1f : 0.5f;
        float y = (pv == Pivot.BottomLeft || pv == Pivot.Bottom || pv == Pivot.BottomRight) ? 0f
            : (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) ? 1f : 0.5f;
        return new Vector2(x, y);
    }

    /// <summary>
    /// The rectangle in local space as (xMin, yMin, xMax, yMax).
    /// </summary>
    internal Vector4 localRect
    {
        get
        {
            Vector2 po = GetPivotOffset(pivot);
            float x0 = -po.x * width;
            float y0 = -po.y * height;
            return new Vector4(x0, y0, x0 + width, y0 + height);
        }
    }

    public override Vector3[] GetSides(Transform relativeTo)
    {
        Vector4 r = localRect;
        return SidesOf(r.x, r.y, r.z, r.w, relativeTo);
    }
}
