/*
 * Inspector-only data for a road: a mesh object, a base width the inspector limits to 0–20, left
 * and right lane offsets, and an optional traffic lane range.
 */
using UnityEngine;
using System;
using BradaNo.Tools;

public class MainRoadReplacement : MonoBehaviour {

    public GameObject roadMeshObject;
	[Range(0,20)]
	public float baseRoadWidth;
	public float[] leftLaneOffsets = new float[0];
	public float[] rightLaneOffsets = new float[0];

	[Tooltip("OPTIONAL: Override what lanes traffic will use.  Also applies to advanced cars.  -1 means no min/max.")]
	public IntRange trafficLaneRangeOverride = new IntRange (-1,-1);
}
