/*
 * Turns its GameObject and all children off in Start and schedules DelayFunc to turn them back on
 * after delayTime seconds.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
	public float delayTime = 1f;
	// Use this for initialization
	void Start ()
    {
        this.gameObject.SetActiveRecursively(false);

        Invoke("DelayFunc", delayTime);
	}

    void DelayFunc()
    {
        this.gameObject.SetActiveRecursively(true);
    }
}
