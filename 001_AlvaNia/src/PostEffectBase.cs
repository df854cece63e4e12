/*
 * Base for camera post-processing components. It holds a shader and builds a material from it the
 * first time _Material is read.
 */
using UnityEngine;

/// <summary>
/// 后期特效基类
/// </summary>
 [ExecuteInEditMode]
 [RequireComponent (typeof(Camera))]
public class PostEffectBase : MonoBehaviour {

	public Shader shader;
    private Material _material;
    public Material _Material
	 {
        get{
            // While the result is null, every read tries again. A missing or unsupported shader
            // gives null, so callers must check.
            if(_material == null)
            {
                _material = this.GenerateMaterial(shader);
            }
            return _material;
        }
    }

	protected Material GenerateMaterial(Shader shader)
	{
		if(shader == null)
			return null;
		if(!shader.isSupported)
			return null;
		Material temMaterial = new Material(shader);
		// DontSave keeps this runtime-created material out of saved scenes.
		temMaterial.hideFlags = HideFlags.DontSave;
		if(temMaterial)
			return temMaterial;
        else
            return null;
	}
}
