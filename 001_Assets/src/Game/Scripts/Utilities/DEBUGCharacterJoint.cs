/*
 * Each frame pushes this object's Rigidbody from controller input: the camera axes and steering
 * become forces along local up, forward and right, and gas minus reverse becomes torque about up.
 */
using UnityEngine;

public class DEBUGCharacterJoint : MonoBehaviour {
	
	public RRActorController myInputmanager;
	public float ForceToAdd = 10;
	
	void Update () {
		GetComponent<Rigidbody>().AddForce (myInputmanager.Camera.Vertical.Value * ForceToAdd * transform.up);
		GetComponent<Rigidbody>().AddForce (myInputmanager.Camera.Horizontal.Value * ForceToAdd * transform.forward);
		GetComponent<Rigidbody>().AddForce (myInputmanager.Steering.Value * ForceToAdd * transform.right);
		GetComponent<Rigidbody>().AddTorque (myInputmanager.Gas.Value * ForceToAdd * transform.up);
		GetComponent<Rigidbody>().AddTorque (-myInputmanager.Reverse.Value * ForceToAdd * transform.up);

	}

}
