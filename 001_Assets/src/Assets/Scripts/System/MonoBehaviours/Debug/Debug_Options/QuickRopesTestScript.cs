/*
 * Held arrow keys push this object's Rigidbody along world Z and X, and pressing H attaches
 * quickRopeAttachObj to myQuickRope.
 */
using UnityEngine;

public class QuickRopesTestScript : MonoBehaviour
{
	public QuickRope2 myQuickRope;
	public Rigidbody quickRopeAttachObj;
	public float pushForce = 5.0f;
	
	void FixedUpdate ()
	{
		if(Input.GetKey(KeyCode.UpArrow))
		{
			// ForceMode.Acceleration ignores mass, so a pushForce of 5 adds 5 units/s² per held
			// key whatever the body weighs.
			GetComponent<Rigidbody>().AddForce(Vector3.forward*pushForce,ForceMode.Acceleration);
		}

		if(Input.GetKey(KeyCode.DownArrow))
		{
			GetComponent<Rigidbody>().AddForce(-Vector3.forward*pushForce,ForceMode.Acceleration);
		}

		if(Input.GetKey(KeyCode.RightArrow))
		{
			GetComponent<Rigidbody>().AddForce(Vector3.right*pushForce,ForceMode.Acceleration);
		}

		if(Input.GetKey(KeyCode.LeftArrow))
		{
			GetComponent<Rigidbody>().AddForce(-Vector3.right*pushForce,ForceMode.Acceleration);
		}
		if(Input.GetKeyDown(KeyCode.H))
		{
			AttachObjToEndOfQuickRope();
		}
	}
	
	void AttachObjToEndOfQuickRope()
	{
		// Count - 1 targets the last entry in Joints.
		myQuickRope.AttachObject(quickRopeAttachObj.gameObject,myQuickRope.Joints.Count-1,false);
	}
}
