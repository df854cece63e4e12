/*
 * Spins the object about its own local axes at per-axis speeds in degrees per second.
 */
using UnityEngine;

public class EffectRotateSelf : MonoBehaviour {

	public float rotationSpeedX = 90.0f;
	public float rotationSpeedY = 0.0f;
	public float rotationSpeedZ = 0.0f;
	private Vector3 rotationVector = new Vector3(0.0f,90.0f,0.0f);

    private Transform _transform;


	void Start () {
		// The speeds are read only here, so editing them after Start changes nothing.
		rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
        _transform = transform;
	}

    void Update()
    {
        if (enabled)
        {
            // Scaling by deltaTime keeps the speed independent of frame rate. For example, 90 on X
            // gives a quarter turn per second.
            _transform.Rotate(rotationVector * Time.deltaTime);
        }
    }
	
}
