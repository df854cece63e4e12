/*
 * Rescales an effect by the ratio of a new scale to the previous one. SetParticleScale computes
 * that factor and passes it to the legacy, Shuriken and trail helpers in that order. The trail
 * helper multiplies the start and end widths of each active TrailRenderer on the transform and its
 * children. Start records the initial particleScale as prevScale and switches the shadow flag off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleScalerNew : MonoBehaviour
{
    public bool shadow_On_Off = false;
	public float particleScale = 1.0f;
	public bool alsoScaleGameobject = true;
    private float prevScale;

	void Start() {
        prevScale = particleScale;
        shadow_On_Off = false;
	}

	void Update() {
	}

    public static void SetParticleScale(Transform transform, float particleScale, float prevScale, bool shadow_On_Off = false)
    {
        // Example: particleScale 2 with prevScale 0.5 gives factor 4. A prevScale of 0 gives an
        // infinite factor, because float division does not throw.
        float factor = particleScale / prevScale;
        ScaleLegacySystems(transform, factor, shadow_On_Off);
        ScaleShurikenSystems(transform, factor, shadow_On_Off);
        ScaleTrailRenderers(transform, factor, shadow_On_Off);
    }

	static void ScaleShurikenSystems (Transform transform, float scaleFactor, bool shadow_On_Off = false){
        
    }

    static void ScaleLegacySystems (Transform transform, float scaleFactor, bool shadow_On_Off = false){
        
    }

    static void ScaleTrailRenderers (Transform transform, float scaleFactor, bool shadow_On_Off = false){
        // Inactive children are skipped, since includeInactive defaults to false.
        var trailRenderers = transform.GetComponentsInChildren<TrailRenderer> ();
        foreach (var trailRenderer in trailRenderers){
            // Widths are multiplied in place, so the caller must pass the scale last applied as
            // prevScale, or the changes compound.
            trailRenderer.startWidth *= scaleFactor;
            trailRenderer.endWidth *= scaleFactor;
        }

    }


}
