/*
 * Turns the object toward the main camera each frame.
 */
using UnityEngine;

public class LookAtMainCamera : MonoBehaviour
{
    public bool LookMode = false;
    void Update()
    {
        Vector3 camPos = Camera.main.transform.position;
        Vector3 selfPos = transform.position;

        Vector3 lookAtVector = camPos - selfPos;

        // The two cross products give the horizontal direction to the camera when the object's up
        // is world up. The object then turns only about the vertical axis, and the result is
        // written as a local rotation.
        if (LookMode)
        {
            Vector3 crossLeft = Vector3.Cross(Vector3.up, lookAtVector);
            Vector3 faceUp = Vector3.Cross(transform.up, crossLeft);

            transform.localRotation = Quaternion.LookRotation(-faceUp, Vector3.up);
        }
        else
        {
            // Default mode aims the forward axis straight at the camera.
            transform.LookAt(camPos, Vector3.up);
        }
    }
}
