/*
 * Moves the object along -transform.forward for 300 fixed steps, then back the other way until i
 * reaches 599 and resets.
 */
using UnityEngine;

public class MovePlatform2JetBike : MonoBehaviour {

	public float i;

	void FixedUpdate () {
		
		if(i<300f)
		{
			transform.Translate(-transform.forward * 20f * Time.deltaTime);
			i+=1f;
		}
		else
		{
			transform.Translate(transform.forward * 20f * Time.deltaTime);
			i+=1f;
			if(i==599f)
			{
				i=0f;
			}
		}
		
	}
}
