/*
 * Tints its renderer magenta while RRUtility reports the position as off camera, and white
 * otherwise, through a per-renderer material instance from Renderer.material.
 */
using UnityEngine;

public class DEBUGOnCameraTest : MonoBehaviour
{
	
	public MeshRenderer myRenderer;
	private Material myMaterial;
	
	void Start()
	{
		myMaterial = myRenderer.material;
	}
	
	void Update()
	{
		if(RRUtility.IsPointNotOnCamera_Simple(transform.position))
		{
			myMaterial.color = Color.magenta;
		}
		else
		{
			myMaterial.color = Color.white;
		}
	}
	
}
