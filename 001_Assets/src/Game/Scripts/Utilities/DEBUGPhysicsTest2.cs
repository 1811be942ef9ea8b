/*
 * Adds a constant one-unit upward force to the Rigidbody on every physics step.
 */
using UnityEngine;

public class DEBUGPhysicsTest2 : MonoBehaviour
{

	public int iterations;
	public double timeElapsed;
	Rigidbody rigBody;
	Vector3 vec = Vector3.up;

	void Start()
	{
		rigBody = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		rigBody.AddForce(vec);
	}
}
