/*
 * Keeps an effect's render queue just above the draw call of its nearest parent NGUI widget. The
 * queue is re-applied every 30 frames, so it follows the widget's queue when batching changes.
 * AddAnchor attaches the component or reuses an existing one and sets the offset.
 */
using UnityEngine;

public class EffectUIDepthAnchor : MonoBehaviour
{
    /// <summary>
    /// Added to the base queue. For example, a draw call at 3005 with offset 1 gives 3006.
    /// </summary>
    public int offset = 1;
    private UIWidget parentWidget;
    private Renderer[] renderers;
    private int frameCount;

    public static void AddAnchor(GameObject go, int offset)
    {
        EffectUIDepthAnchor anchor = NGUITools.AddMissingComponent<EffectUIDepthAnchor>(go);
        anchor.offset = offset;
    }

    void Start()
    {
        parentWidget = transform.GetComponentInParent<UIWidget>();
        renderers = gameObject.GetComponentsInChildren<Renderer>(true);
    }

    void Update()
    {
        frameCount++;
        // Throttle: the queue is recomputed only once every 30 Update calls.
        if (frameCount < 30)
        {
            return;
        }
        int queue = offset;
        if(parentWidget != null && parentWidget.drawCall)
        {
            queue += parentWidget.drawCall.renderQueue;
        }
        else
        {
            // Base of 3000 is used when there is no parent widget or it has no draw call yet.
            queue += 3000;
        }

        if(renderers != null)
        {
            for(int i = 0 ; i < renderers.Length ; i++)
            {
                // In the editor the code writes per-renderer material instances. In builds it
                // writes sharedMaterial, which changes every renderer using that material.
                if(Application.isEditor)
                {
                    if(renderers[i].material != null)
                        renderers[i].material.renderQueue = queue;
                }
                else
                {
                    if (renderers[i].sharedMaterial != null)
                        renderers[i].sharedMaterial.renderQueue = queue;
                }
            }
        }

        frameCount = 0;
    }

    void OnEnable()
    {
        // Starting at 30 makes the first Update after enabling count to 31 and apply the queue at
        // once.
        frameCount = 30;
    }
}
