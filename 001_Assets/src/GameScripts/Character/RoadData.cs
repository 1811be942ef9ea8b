using System;
using System.Collections.Generic;

using UnityEngine;

using BradaNo.Tools;

/// <summary>
/// A road of the level: its width, lanes and the nodes of its center line, generated from the markers placed along it.
/// Lanes are numbered from the left edge to the right edge, looking along the road: 1 to leftLaneOffsets.Length are
/// left of the center line, the rest right of it. Lane 0 is the center line itself.
/// </summary>
[Serializable]
public class RoadData
{
    public string roadName;
    public string guid = Guid.NewGuid().ToString();

    [Tooltip("Parent of the markers placed along the road's center line, in driving order.")]
    public Transform markersParent;
    [Tooltip("Distance between two generated road nodes.")]
    public float nodeSpacing = 4f;

    [Range(0, 20)]
    public float baseRoadWidth = 10f;
    // Distance of each lane's center from the road's center line, innermost lane first.
    public float[] leftLaneOffsets = new float[0];
    public float[] rightLaneOffsets = new float[0];

    [Tooltip("OPTIONAL: Override what lanes traffic will use.  Also applies to advanced cars.  -1 means no min/max.")]
    public IntRange trafficLaneRangeOverride = new IntRange(-1, -1);

    [HideInInspector]
    public RoadNode[] nodes = new RoadNode[0];

    [NonSerialized]
    protected Vector3[] markerPositions = new Vector3[0];

    [NonSerialized]
    private float[] leftExtendedLaneOffsets;
    [NonSerialized]
    private float[] rightExtendedLaneOffsets;

    public int NumberOfLanes { get { return leftLaneOffsets.Length + rightLaneOffsets.Length; } }

    #region Node generation
    public virtual bool ValidateAbleToGenerateNodes(UnityEngine.Object context)
    {
        if (markersParent == null)
        {
            Debug.LogErrorFormat(context, "Road '{0}' has no markers parent.\nObject: '{1}'.", roadName, context.NullSafeName());
            return false;
        }
        if (nodeSpacing <= 0f)
        {
            Debug.LogErrorFormat(context, "Road '{0}' needs a node spacing above 0.\nObject: '{1}'.", roadName, context.NullSafeName());
            return false;
        }
        return true;
    }

    protected virtual bool GenerateMarkerPositions(UnityEngine.Object context)
    {
        if (markersParent.childCount < 2)
        {
            Debug.LogErrorFormat(context, "Road '{0}' needs at least 2 markers, it has {1}.\nObject: '{2}'.",
                roadName, markersParent.childCount, context.NullSafeName());
            return false;
        }
        markerPositions = new Vector3[markersParent.childCount];
        for (int i = 0; i < markerPositions.Length; ++i)
        {
            markerPositions[i] = markersParent.GetChild(i).position;
        }
        return true;
    }

    /// <summary>
    /// Builds the road's nodes: a smooth curve through the markers, cut into pieces of nodeSpacing.
    /// </summary>
    public bool GenerateNodes(UnityEngine.Object context)
    {
        if (!ValidateAbleToGenerateNodes(context) || !GenerateMarkerPositions(context))
            return false;

        const int samplesPerMarker = 8;
        List<Vector3> curve = new List<Vector3>();
        for (int i = 0; i < markerPositions.Length - 1; ++i)
        {
            Vector3 p0 = markerPositions[Mathf.Max(i - 1, 0)];
            Vector3 p1 = markerPositions[i];
            Vector3 p2 = markerPositions[i + 1];
            Vector3 p3 = markerPositions[Mathf.Min(i + 2, markerPositions.Length - 1)];
            for (int s = 0; s < samplesPerMarker; ++s)
            {
                curve.Add(CatmullRom(p0, p1, p2, p3, s / (float)samplesPerMarker));
            }
        }
        curve.Add(markerPositions[markerPositions.Length - 1]);

        List<Vector3> positions = new List<Vector3> { curve[0] };
        float untilNextNode = nodeSpacing;
        for (int i = 1; i < curve.Count; ++i)
        {
            Vector3 from = curve[i - 1];
            float length = Vector3.Distance(from, curve[i]);
            float travelled = 0f;
            while (length - travelled >= untilNextNode)
            {
                travelled += untilNextNode;
                positions.Add(Vector3.Lerp(from, curve[i], travelled / length));
                untilNextNode = nodeSpacing;
            }
            untilNextNode -= length - travelled;
        }
        if (untilNextNode < nodeSpacing * 0.99f)
            positions.Add(curve[curve.Count - 1]);

        bool isMainRoad = GetType() == typeof(RoadData);
        nodes = new RoadNode[positions.Count];
        float distanceFromStart = 0f;
        for (int i = 0; i < positions.Count; ++i)
        {
            if (i > 0)
                distanceFromStart += Vector3.Distance(positions[i - 1], positions[i]);

            Vector3 direction = i < positions.Count - 1 ? positions[i + 1] - positions[i] : positions[i] - positions[i - 1];
            direction.Normalize();
            Vector3 right = RightOf(direction);
            nodes[i] = new RoadNode {
                index = i,
                position = positions[i],
                direction = direction,
                normal = right == Vector3.zero ? Vector3.up : Vector3.Cross(direction, right).normalized,
                distanceFromStart = distanceFromStart,
                isOnMainRoad = isMainRoad
            };
        }
        return true;
    }

    static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }
    #endregion

    #region Lanes and positions
    /// <summary>
    /// Sideways distance of the lane's center from the road's center line: positive to the right, looking along the road.
    /// </summary>
    public float GetLaneOffsetSigned(int laneIndex, UnityEngine.Object context)
    {
        return SignedOffset(leftLaneOffsets, rightLaneOffsets, laneIndex, context);
    }

    /// <summary>
    /// World position of a lane at a node. The extended lanes are the AI's combat lanes: each lane split in four
    /// (a quarter, half, three quarters and all of its offset).
    /// </summary>
    public Vector3 GetWorldPosition(int nodeIndex, int laneIndex, UnityEngine.Object context = null, bool useExtendedLanes = false)
    {
        float offset;
        if (useExtendedLanes)
        {
            if (leftExtendedLaneOffsets == null || leftExtendedLaneOffsets.Length != leftLaneOffsets.Length * 4)
                leftExtendedLaneOffsets = Extend(leftLaneOffsets);
            if (rightExtendedLaneOffsets == null || rightExtendedLaneOffsets.Length != rightLaneOffsets.Length * 4)
                rightExtendedLaneOffsets = Extend(rightLaneOffsets);
            offset = SignedOffset(leftExtendedLaneOffsets, rightExtendedLaneOffsets, laneIndex, context);
        }
        else
        {
            offset = SignedOffset(leftLaneOffsets, rightLaneOffsets, laneIndex, context);
        }
        RoadNode node = nodes[Mathf.Clamp(nodeIndex, 0, nodes.Length - 1)];
        return node.position + RightOf(node.direction) * offset;
    }

    /// <summary>
    /// Where a rider at the given offset from the road's center line would be at the node, put down on the ground
    /// below. distanceFromRightOfRoad is signed (positive to the right), as Pathfinding.Mathfx.getDistanceFromRightOfRoadCenter
    /// gives it; without a right direction, the unsigned distance and the direction to the center are used.
    /// </summary>
    public Vector3 GetWorldPositionFromRoadCenterOffset(int nodeIndex, float distanceFromCenterOfRoad, Vector3 directionToRoadCenter,
        bool toRightOfRoad, float distanceFromRightOfRoad, Vector3 directionToRightOfRoadCenter)
    {
        RoadNode node = nodes[Mathf.Clamp(nodeIndex, 0, nodes.Length - 1)];
        Vector3 position;
        if (directionToRightOfRoadCenter != Vector3.zero)
        {
            Vector3 right = RightOf(node.direction);
            position = node.position + (right != Vector3.zero ? right : directionToRightOfRoadCenter) * distanceFromRightOfRoad;
        }
        else if (directionToRoadCenter != Vector3.zero)
        {
            position = node.position - directionToRoadCenter * distanceFromCenterOfRoad;
        }
        else
        {
            position = node.position + RightOf(node.direction) * (toRightOfRoad ? distanceFromCenterOfRoad : -distanceFromCenterOfRoad);
        }

        // Only the ground counts, not the vehicles driving on it.
        RaycastHit groundHit;
        if (Physics.Raycast(position + node.normal * 10f, -node.normal, out groundHit, 30f)
            && groundHit.rigidbody == null && !groundHit.collider.isTrigger)
        {
            position = groundHit.point;
        }
        return position;
    }

    // The road's right, level with the ground: the same direction Pathfinding.Mathfx measures sideways offsets along.
    static Vector3 RightOf(Vector3 roadDirection)
    {
        return Vector3.Cross(Vector3.up, new Vector3(roadDirection.x, 0f, roadDirection.z)).normalized;
    }

    static float[] Extend(float[] laneOffsets)
    {
        float[] extended = new float[laneOffsets.Length * 4];
        for (int i = 0; i < laneOffsets.Length; ++i)
        {
            extended[i * 4] = laneOffsets[i] * 0.25f;
            extended[i * 4 + 1] = laneOffsets[i] * 0.5f;
            extended[i * 4 + 2] = laneOffsets[i] * 0.75f;
            extended[i * 4 + 3] = laneOffsets[i];
        }
        return extended;
    }

    float SignedOffset(float[] left, float[] right, int laneIndex, UnityEngine.Object context)
    {
        if (laneIndex == 0)
            return 0f;
        if (laneIndex < 0 || laneIndex > left.Length + right.Length)
        {
            Debug.LogErrorFormat(context, "Lane {0} is out of range for road '{1}', which has {2} lanes.\nObject: '{3}'.",
                laneIndex, roadName, left.Length + right.Length, context.NullSafeName());
            return 0f;
        }
        if (laneIndex <= left.Length)
            return -left[left.Length - laneIndex];
        return right[laneIndex - left.Length - 1];
    }
    #endregion
}
