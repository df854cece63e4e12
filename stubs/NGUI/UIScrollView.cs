// Stand-in for NGUI's UIScrollView: scrolls the content of its panel by moving the panel against its clipOffset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    /// <summary>
    /// Which corner or edge of the content ResetPosition lines up with the same one of the view.
    /// </summary>
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    /// <summary>
    /// Called when a drag of the content ends.
    /// </summary>
    public OnDragNotification onDragFinished;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>
    /// Scrolls back to the start: the contentPivot point of the active widgets' bounds is put on
    /// the same point of the clip area, along the axes the scroll view moves on. Nothing moves when
    /// there is no content.
    /// </summary>
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null) return;

        bool found = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
            Vector4 r = w.localRect;
            Vector3[] corners =
            {
                new Vector3(r.x, r.y, 0f), new Vector3(r.x, r.w, 0f),
                new Vector3(r.z, r.w, 0f), new Vector3(r.z, r.y, 0f),
            };
            for (int c = 0; c < 4; ++c)
            {
                Vector3 v = p.transform.InverseTransformPoint(w.transform.TransformPoint(corners[c]));
                if (!found) { min = v; max = v; found = true; }
                else { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            }
        }
        if (!found) return;

        Vector2 po = UIWidget.GetPivotOffset(contentPivot);
        Vector4 clip = p.finalClipRegion;
        float viewX = clip.x - clip.z * 0.5f + clip.z * po.x;
        float viewY = clip.y - clip.w * 0.5f + clip.w * po.y;
        float dx = viewX - Mathf.Lerp(min.x, max.x, po.x);
        float dy = viewY - Mathf.Lerp(min.y, max.y, po.y);
        if (movement == Movement.Horizontal) dy = 0f;
        else if (movement == Movement.Vertical) dx = 0f;

        // The content moves with the panel; the clip area is kept in place by the opposite offset.
        Vector3 pos = p.transform.localPosition;
        p.transform.localPosition = new Vector3(pos.x + dx, pos.y + dy, pos.z);
        Vector2 offset = p.clipOffset;
        p.clipOffset = new Vector2(offset.x - dx, offset.y - dy);
    }
}
