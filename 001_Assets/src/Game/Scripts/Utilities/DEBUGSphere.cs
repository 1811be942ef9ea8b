/*
 * RayTraceHit flashes the material red for two seconds. A second hit during the flash starts
 * another coroutine, and the first one still resets the colour to white.
 */
using UnityEngine;
using System.Collections;

public class DEBUGSphere : MonoBehaviour
{
	private Material myMaterial;

	// Use this for initialization
	void Start()
	{
		myMaterial = GetComponent<MeshRenderer>().material;
	}

	public void RayTraceHit()
	{
		StartCoroutine(ColorChange());
	}

	IEnumerator ColorChange()
	{
		myMaterial.color = Color.red;
		yield return new WaitForSeconds(2.0f);
		myMaterial.color = Color.white;
	}
}
