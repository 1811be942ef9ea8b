/*
 * Runs a cycle on j, which gains 0.5 per fixed step and resets after 540. Below 181 the tint fades
 * from cyan toward red, at 180 the renderer and collider switch off, from 300 to 358 the object
 * blinks, and at 360 it returns cyan and solid.
 */
using UnityEngine;

public class Pipe1 : MonoBehaviour {
	
	public float i;
	public float j;
	public float redColor;
	public float greenColor = 255f;
	public float blueColor = 255f;
	
	void FixedUpdate () {
		
		// Starting from 0, i rises with j; for example, at j 90 the color is (90/255, 165/255,
		// 165/255), about (0.35, 0.65, 0.65).
		if(j<181f)
		{
			redColor = i;
			greenColor = 255f-i;
			blueColor = 255f-i;
			// Reading material gives this renderer its own copy, so the tint does not reach other
			// objects that share the material.
			gameObject.GetComponent<Renderer>().material.color = new Color(redColor/255f,greenColor/255f,blueColor/255f);
			i+=0.5f;
		}
		
		// The exact == checks work because steps of 0.5 are exact in float; j must start at a
		// multiple of 0.5 no higher than 540, or milestones are missed and the reset never comes.
		if(j==180f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==300f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==302f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==330f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==335f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==345f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
			
		if(j==353f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==355f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==356f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==357f)
		{
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;
		}
		
		if(j==358f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		if(j==360f)
		{
			gameObject.GetComponent<Renderer>().material.color = new Color(0f,1f,1f);
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Collider>().enabled = true;

		}
		
		if(j==540f)
		{
			i=0f;
			j=0f;
		}
		
		j+=0.5f;
		
	}
}
