/*
 * Before each camera renders the object, including in edit mode, this passes its camera-space
 * position as _Position and its local scale as _Scale to its materials.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleScaler : MonoBehaviour
{
    void OnWillRenderObject()
    {
        if (renderer)
        {
            // _Position is written to the shared material, while _Scale goes to the renderer's own
            // instance through .material.
            renderer.sharedMaterial.SetVector("_Position", Camera.current.worldToCameraMatrix.MultiplyPoint(transform.position));
            // Each axis takes the sign of the world scale. For example, localScale (2,1,1) with a
            // negative lossy x gives (-2,1,1).
            GetComponent<Renderer>().material.SetVector("_Scale", new Vector3
                (
                    transform.localScale.x * ((transform.lossyScale.x < 0.0f) ? -1.0f : 1.0f),
                    transform.localScale.y * ((transform.lossyScale.y < 0.0f) ? -1.0f : 1.0f),
                    transform.localScale.z * ((transform.lossyScale.z < 0.0f) ? -1.0f : 1.0f)
                )
            );
        }
    }
}
