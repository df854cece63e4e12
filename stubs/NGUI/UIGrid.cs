// Stand-in for NGUI's UIGrid: lays its active children out on cells of cellWidth x cellHeight.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>
    /// Cells per row (Horizontal) or per column (Vertical); 0 keeps everything on one line.
    /// </summary>
    public int maxPerLine = 0;

    /// <summary>
    /// Set to lay the children out again on the next Update.
    /// </summary>
    public bool repositionNow = false;

    public OnReposition onReposition;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Places the active children in child order: the first at the origin, then along the line
    /// (x grows right, y grows down), wrapping after maxPerLine cells.
    /// </summary>
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;

            int along = maxPerLine > 0 ? index % maxPerLine : index;
            int across = maxPerLine > 0 ? index / maxPerLine : 0;
            int col = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            float z = child.localPosition.z;
            child.localPosition = new Vector3(col * cellWidth, -row * cellHeight, z);
            ++index;
        }
        if (onReposition != null) onReposition();
    }
}
