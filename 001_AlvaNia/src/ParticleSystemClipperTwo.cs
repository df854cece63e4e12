/*
 * Clips renderers and particle systems under a soft-clipping NGUI panel. Every 0.5 s it writes the
 * panel's clip rectangle into each material's _Area vector. Start checks for the panel and its
 * clipping mode, throwing otherwise, and then starts the repeating Clip. CalcClipArea turns the
 * panel region into min/max corners, scales them by the panel's world scale and offsets them by
 * the panel's position relative to UIRoot. OnDestroy stops the repetition.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class ParticleSystemClipperTwo : MonoBehaviour 
{
    private const float ClipInterval = 0.5f;
    private UIPanel m_targetPanel;
	// Use this for initialization
	void Start () 
    {
        m_targetPanel = GetComponent<UIPanel>();
        if(m_targetPanel == null)
        {
			// RequireComponent normally guarantees the panel, so this guards only an unexpected
			// missing component.
			throw new System.ArgumentNullException("Cann't find the right UIPanel");
        }
	    if(m_targetPanel.clipping != UIDrawCall.Clipping.SoftClip)
        {
			// Any other clipping mode throws here, and Clip is then never scheduled.
			throw new System.InvalidOperationException("Don't need to clip");
        }
		// This check stops a second repeating Clip from being scheduled.
		if (!IsInvoking("Clip"))
		{
			InvokeRepeating("Clip", 0, ClipInterval);
		}
    }

    private Vector4 CalcClipArea()
    {
		// The region is read as centre x, centre y, width, height. For example, (0,0,200,100)
		// becomes the corners (-100,-50,100,50).
		Vector4 backupclipReginon = m_targetPanel.finalClipRegion;
		Vector4 clipReginon = new Vector4();
        clipReginon.x = (backupclipReginon.x - backupclipReginon.z/2);
        clipReginon.y = (backupclipReginon.y - backupclipReginon.w/2);
        clipReginon.z = (backupclipReginon.x + backupclipReginon.z/2);
        clipReginon.w = (backupclipReginon.y + backupclipReginon.w/2);

        UIRoot rootUI = NGUITools.FindInParents<UIRoot>(gameObject);
        Vector3 centerOffset = m_targetPanel.transform.position - rootUI.transform.position;
        // The x scale is applied to both axes. With scale 0.0025, the corners above become
        // (-0.25,-0.125,0.25,0.125), plus the centre offset.
        float panelScale = m_targetPanel.transform.lossyScale.x;
        float depthScale = 2;
        float clipScale = panelScale;

        return new Vector4()
        {
            x = centerOffset.x + clipReginon.x * clipScale,
            y = centerOffset.y + clipReginon.y * clipScale,
            z = centerOffset.x + clipReginon.z * clipScale,
            w = centerOffset.y + clipReginon.w * clipScale,
        };


    }

    private void Clip()
    {
        Vector4 clipArea = this.CalcClipArea();
        
        MeshRenderer[] renderer = base.GetComponentsInChildren<MeshRenderer>();
        foreach(var render in renderer)
        {
            // Reading .material creates a per-renderer instance, so each renderer gets its own
            // _Area value.
            Material material = render.renderer.material;
            material.SetVector("_Area",clipArea);
        }
        // Only active particle systems are returned, since includeInactive defaults to false.
        ParticleSystem[] particleSystem = base.GetComponentsInChildren<ParticleSystem>();
        foreach(var system in particleSystem)
        {
            Material material = system.renderer.material;
            material.SetVector("_Area",clipArea);
        }
    }

    void OnDestroy()
    {
		CancelInvoke("Clip");
    }
}
