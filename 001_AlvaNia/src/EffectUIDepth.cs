/*
 * Forces every renderer under an object, inactive ones included, onto one render queue, 4001 by
 * default. Start applies this to the component's own object.
 */
using UnityEngine;

public class EffectUIDepth : MonoBehaviour 
{
	private const int RENDERQUEUE = 4001;

    public static void SetEffectTop(GameObject effectGO , int depth = RENDERQUEUE)
    {
        if (effectGO != null)
        {
            Renderer[] renders = effectGO.GetComponentsInChildren<Renderer>(true);
            if(renders != null)
            {
                for(int i = 0 ; i < renders.Length ; i++)
                {
                    // Reading .material gives each renderer its own material instance, so the
                    // shared asset's queue is left unchanged.
                    renders[i].material.renderQueue = depth;
                }
            }
        }
    }

	void Start () 
	{
        SetEffectTop(gameObject, RENDERQUEUE);
	}

}
