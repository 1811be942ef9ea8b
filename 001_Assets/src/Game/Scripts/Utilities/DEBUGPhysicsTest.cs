/*
 * In Start, times 500,000 writes that move the Rigidbody position one unit up, and adds the real
 * seconds taken to timeElapsed.
 */
using UnityEngine;

public class DEBUGPhysicsTest : MonoBehaviour
{
	
	public int iterations;
	public double timeElapsed;
	Rigidbody rigBody;
	Vector3 vec = Vector3.up;

	void Start()
	{
		rigBody = GetComponent<Rigidbody>();

		double startTime = Time.realtimeSinceStartup;

		for (int i = 0; i < 500000; i++)
		{
			rigBody.position += vec;
		}

		double endTime = Time.realtimeSinceStartup;

		timeElapsed += endTime - startTime;
	}
}
