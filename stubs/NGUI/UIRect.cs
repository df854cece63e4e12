// Stand-in for NGUI's UIRect: base of widgets and panels, with its parent rect, its sides and anchor points.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// One edge of an anchor: a point on the target's sides (relative, 0 = left/bottom, 1 = right/top)
    /// plus an offset in pixels (absolute).
    /// </summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;
        [System.NonSerialized] public UIRect rect;
        [System.NonSerialized] public Camera targetCam;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }

        /// <summary>
        /// Anchors to the left/bottom (0), centre (0.5) or right/top (1), whichever needs the smallest offset.
        /// </summary>
        public void SetToNearest(float abs0, float abs1, float abs2)
        {
            SetToNearest(0f, 0.5f, 1f, abs0, abs1, abs2);
        }

        /// <summary>
        /// Keeps the pair (rel, abs) whose abs is smallest in magnitude.
        /// </summary>
        public void SetToNearest(float rel0, float rel1, float rel2, float abs0, float abs1, float abs2)
        {
            float a0 = Mathf.Abs(abs0), a1 = Mathf.Abs(abs1), a2 = Mathf.Abs(abs2);
            if (a0 <= a1 && a0 <= a2) Set(rel0, abs0);
            else if (a1 <= a2) Set(rel1, abs1);
            else Set(rel2, abs2);
        }

        /// <summary>
        /// Sets absolute so that the anchor lands on x = localPos in parent's space.
        /// </summary>
        public void SetHorizontal(Transform parent, float localPos)
        {
            Vector3[] sides = GetSides(parent);
            float anchorPos = sides != null
                ? Mathf.Lerp(sides[0].x, sides[2].x, relative)
                : TargetPosition(parent).x;
            absolute = Mathf.FloorToInt(localPos - anchorPos + 0.5f);
        }

        /// <summary>
        /// Sets absolute so that the anchor lands on y = localPos in parent's space.
        /// </summary>
        public void SetVertical(Transform parent, float localPos)
        {
            Vector3[] sides = GetSides(parent);
            float anchorPos = sides != null
                ? Mathf.Lerp(sides[3].y, sides[1].y, relative)
                : TargetPosition(parent).y;
            absolute = Mathf.FloorToInt(localPos - anchorPos + 0.5f);
        }

        /// <summary>
        /// The target's left, top, right and bottom side centres in relativeTo's space; null when the
        /// target is neither a UIRect nor a camera.
        /// </summary>
        public Vector3[] GetSides(Transform relativeTo)
        {
            if (target == null) return null;
            UIRect r = rect != null ? rect : target.GetComponent<UIRect>();
            if (r != null) return r.GetSides(relativeTo);
            Camera cam = targetCam != null ? targetCam : target.GetComponent<Camera>();
            if (cam != null) return CameraSides(cam, relativeTo);
            return null;
        }

        Vector3 TargetPosition(Transform parent)
        {
            if (target == null) return Vector3.zero;
            return parent != null ? parent.InverseTransformPoint(target.position) : target.position;
        }

        static Vector3[] CameraSides(Camera cam, Transform relativeTo)
        {
            float depth = Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f);
            Vector3[] sides = new Vector3[]
            {
                cam.ViewportToWorldPoint(new Vector3(0f, 0.5f, depth)),
                cam.ViewportToWorldPoint(new Vector3(0.5f, 1f, depth)),
                cam.ViewportToWorldPoint(new Vector3(1f, 0.5f, depth)),
                cam.ViewportToWorldPoint(new Vector3(0.5f, 0f, depth)),
            };
            if (relativeTo != null)
            {
                for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
            }
            return sides;
        }
    }

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }

    /// <summary>
    /// The nearest UIRect above this one in the hierarchy, or null.
    /// </summary>
    public UIRect parent
    {
        get
        {
            Transform p = transform.parent;
            return p != null ? NGUITools.FindInParents<UIRect>(p.gameObject) : null;
        }
    }

    /// <summary>
    /// Left, top, right and bottom side centres in relativeTo's space (world space when null).
    /// </summary>
    public abstract Vector3[] GetSides(Transform relativeTo);

    /// <summary>
    /// Side centres of the local rectangle (x0, y0)-(x1, y1), moved into relativeTo's space.
    /// </summary>
    protected Vector3[] SidesOf(float x0, float y0, float x1, float y1, Transform relativeTo)
    {
        float cx = (x0 + x1) * 0.5f;
        float cy = (y0 + y1) * 0.5f;
        Vector3[] sides = new Vector3[]
        {
            new Vector3(x0, cy, 0f),
            new Vector3(cx, y1, 0f),
            new Vector3(x1, cy, 0f),
            new Vector3(cx, y0, 0f),
        };
        for (int i = 0; i < 4; ++i)
        {
            sides[i] = transform.TransformPoint(sides[i]);
            if (relativeTo != null) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        }
        return sides;
    }
}
