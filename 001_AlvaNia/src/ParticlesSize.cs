/*
 * On Start, collects every ParticleSystem under the object, inactive ones included, and allocates
 * four float arrays with one slot per system.
 */
using UnityEngine;

public class ParticlesSize : MonoBehaviour
{
	/// <summary>
	/// These fields are static, so all instances share them and the last Start to run replaces
	/// them.
	/// </summary>
	static ParticleSystem[] particles;
	int particlesLength;
	static float[] oldSize;
	static float[] oldSpeed;
	static float[] oldRotation;
	static float[] oldGravityModifier;
	
	// Use this for initialization
	void Start ()
	{	
		particles=GetComponentsInChildren<ParticleSystem>(true);
		particlesLength=particles.Length;
		// With no particle systems, Start returns before allocating, leaving the arrays as they
		// were.
		if(particlesLength<=0)
			return;
		oldSize=new float[particlesLength];
		oldSpeed=new float[particlesLength];
		oldRotation=new float[particlesLength];
		oldGravityModifier=new float[particlesLength];	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
