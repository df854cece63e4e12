// Stand-in for NGUI's SpringPanel: eases a panel to a local position, shifting its clipOffset so the clip area stays put.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;

    /// <summary>
    /// Starts moving go's panel to the local position pos; strength sets how fast it closes in.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(go);
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();

        // Each frame covers the share 1 - e^(-strength * dt) of the remaining distance, and snaps
        // to the target once closer than 0.1.
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = false;
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            done = true;
            enabled = false;
        }
        transform.localPosition = after;

        if (mPanel != null)
        {
            Vector3 moved = after - before;
            Vector2 offset = mPanel.clipOffset;
            offset.x -= moved.x;
            offset.y -= moved.y;
            mPanel.clipOffset = offset;
        }

        if (done && onFinished != null) onFinished();
    }
}
