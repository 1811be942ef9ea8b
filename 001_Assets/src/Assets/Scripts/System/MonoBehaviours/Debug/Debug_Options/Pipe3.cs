/*
 * Follows the same timeline shifted a further 180. At j 540 the renderer and collider switch off
 * and i and j reset; the object then blinks between 120 and 178, turns cyan and solid at 180, and
 * fades toward red from 359.5.
 */
using UnityEngine;


public class Pipe3 : MonoBehaviour {
	
	public float i;
	public float j;
	public float redColor;
	public float greenColor;
	public float blueColor;
	
	void FixedUpdate () {
		
		// i counts the fade from 0; for example, at j 450 it is 90.5, giving red 90.5/255, about
		// 0.35.
		if(j>359f)
		{
			redColor = i;
			greenColor = 255f-i;
			blueColor = 255f-i;
			gameObject.GetComponent<Renderer>().material.color = new Color(redColor/255f,greenColor/255f,blueColor/255f);
			i+=0.5f;
		}
		
		// This check comes before the others, so after the reset they compare against 0 and none
		// fire, and the object stays hidden from 0.5 until 120. On the very first pass nothing
		// touches visibility before 120, so the object keeps its scene state until then.
		if(j==540f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
			i=0f;
			j=0f;			
		}
		
		if(j==120f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==122f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}

		if(j==150f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==155f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}

		if(j==165f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==173f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==175f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==176f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==177f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==178f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}

		if(j==180f)
		{
			gameObject.GetComponent<Renderer>().material.color = new Color(0f,1f,1f);
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}

		j+=0.5f;
		
	}
}
