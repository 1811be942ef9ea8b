/*
 * Caches the shared mesh of each built-in primitive type by creating a temporary primitive once
 * per type and keeping its mesh after that object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PrimitiveUtility {
	static Dictionary<PrimitiveType, Mesh> primitivesDict = new Dictionary<PrimitiveType, Mesh>();

	public static Mesh GetPrimitiveMesh (PrimitiveType type) 
	{
		if (!primitivesDict.ContainsKey (type)) 
		{
			GameObject go = GameObject.CreatePrimitive (type);
			go.hideFlags = HideFlags.DontSave;
			MeshFilter mf = go.GetComponent<MeshFilter>();
			primitivesDict[type] = mf.sharedMesh;
			if (Application.isPlaying)
			{
				Object.Destroy (go);
			}
			else
			{
				Object.DestroyImmediate (go);
			}
		}
		return primitivesDict[type];
	}
}
