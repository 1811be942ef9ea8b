/*
 * Follows Pipe1's timeline shifted by 180 in j. The tint fades toward red from j 179.5, the
 * renderer and collider switch off at 360 and blink between 480 and 538, and at 540 the object
 * turns cyan, reappears and restarts with i and j at 0.
 */
using UnityEngine;


public class Pipe2 : MonoBehaviour {
	
	public float i;
	public float j;
	public float redColor;
	public float greenColor;
	public float blueColor;
	
	void FixedUpdate () {
		
		// Below 179.5 the color is left alone, so the first pass shows the material's own color
		// until the fade starts; later passes start from the cyan set at 540.
		if(j>179f)
		{
			redColor = i;
			greenColor = 255f-i;
			blueColor = 255f-i;
			gameObject.GetComponent<Renderer>().material.color = new Color(redColor/255f,greenColor/255f,blueColor/255f);
			i+=0.5f;
		}
		
		if(j==360f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==480f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==482f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}

		if(j==510f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==515f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}

		if(j==525f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}

		if(j==533f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==535f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==536f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==537f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==538f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}

		// The fade above has already run in this step, so this cyan overrides it; the reset lets
		// the trailing j += 0.5 begin the next cycle at 0.5.
		if(j==540f)
		{
			gameObject.GetComponent<Renderer>().material.color = new Color(0f,1f,1f);
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
			i=0f;
			j=0f;
		}

		j+=0.5f;
		
	}
}
