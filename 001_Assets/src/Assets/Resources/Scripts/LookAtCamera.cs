/*
 * Turns this object every frame to face the position of cameraToLookAt.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

    public Transform cameraToLookAt;
	
	void Update ()
    {
        transform.LookAt(cameraToLookAt.position);
	}
}
