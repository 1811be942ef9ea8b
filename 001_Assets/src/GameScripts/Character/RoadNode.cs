using System;
using UnityEngine;

/// <summary>
/// One point of a road's center line, generated from the road's markers.
/// </summary>
[Serializable]
public class RoadNode
{
    public int index;
    public Vector3 position;
    // Unit direction of the road, looking from this node towards the next one.
    public Vector3 direction = Vector3.forward;
    public Vector3 normal = Vector3.up;
    // Length of the road's center line from its first node to this one.
    public float distanceFromStart;
    public bool isOnMainRoad = true;
}
