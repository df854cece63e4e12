/*
 * Scrolls the first material's main texture offset at xspeed and yspeed units per second, starting
 * again from zero whenever the component is enabled.
 */
using UnityEngine;

public class UvAnimation : MonoBehaviour {

	public float xspeed;
	public float yspeed;
	
	
	private Material _material;
	public Material material
	{
		 get
		{
			if(_material == null)
			{
				// The material is fetched once and cached.
				_material = renderer.materials[0];
			}
			return _material;
		}
	}


	private Vector2 v2;
	void OnEnable()
	{
		v2 = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
	    if(enabled)
		{
			// Example: xspeed 0.5 over 2 seconds gives an offset x of 1.0, one full texture width.
			v2.x += Time.deltaTime * xspeed;
			v2.y += Time.deltaTime * yspeed;
			material.mainTextureOffset = v2;
				
		}
	}
}
