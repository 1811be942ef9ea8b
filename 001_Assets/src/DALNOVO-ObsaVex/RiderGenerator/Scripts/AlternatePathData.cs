/*
 * Describes a branch road that leaves a target road at one node and rejoins it at a later node.
 * Before generation, both endpoints are bound to the target road and their node indices are
 * checked against each other and the road length. Marker generation then surrounds the branch's
 * own child markers with the two endpoints and two holding points placed on the target road.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;

using BradaNo.Tools;

[Serializable]
public class AlternatePathData : RoadData
{
    /// <summary>
    /// Not serialized, so it must be assigned before ValidateAbleToGenerateNodes runs, which binds
    /// both endpoints to it.
    /// </summary>
    [NonSerialized]
    public RoadData targetRoad;
    public RoadPlacement startPoint = new RoadPlacement();
    public RoadPlacement endPoint = new RoadPlacement();

    public enum PathDirection
    {
        BothDirections,
        ForwardOnly,
        ReverseOnly
    }
    public PathDirection direction;

    public override bool ValidateAbleToGenerateNodes(UnityEngine.Object context)
    {
        // Both endpoints are bound to the target road and restricted to it before base validation
        // runs.
        startPoint.Set(targetRoad, context);
        startPoint.restrictToRoad = true;
        endPoint.Set(targetRoad, context);
        endPoint.restrictToRoad = true;

        if (!base.ValidateAbleToGenerateNodes(context))
            return false;

        // Example: start 5 and end 7 differ by 2, so the path is refused. Start 5 and end 8 pass
        // this check.
        if (endPoint.nodeIndex - startPoint.nodeIndex < 3)
        {
            Debug.LogErrorFormat(
                context, "End node must be at least 3 nodes past the start node." +
                "\nStart: {0}, End: {1}, Road: '{2}', Object: '{3}'.",
                startPoint.nodeIndex, endPoint.nodeIndex, roadName,
                context.NullSafeName());

            return false;
        }

        // The range checks follow the spacing check, so a spacing error is reported first even
        // when an index is also out of range.
        if (startPoint.nodeIndex >= targetRoad.nodes.Length)
        {
            Debug.LogErrorFormat(
                context, "Start node is out of range." +
                "\nStart: {0}, Road: '{1}', Object: '{2}'.",
                startPoint.nodeIndex, roadName, context.NullSafeName());

            return false;
        }

        if (endPoint.nodeIndex >= targetRoad.nodes.Length)
        {
            Debug.LogErrorFormat(
                context, "End node is out of range." +
                "\nEnd: {0}, Road: '{1}', Object: '{2}'.",
                endPoint.nodeIndex, roadName, context.NullSafeName());

            return false;
        }

        return true;
    }

    protected override bool GenerateMarkerPositions(UnityEngine.Object context)
    {
        // Layout: [0] is the start point and [1] is a holding point after it. [2 .. childCount+1]
        // are the child markers in order. [Length-2] is a holding point before the end, and
        // [Length-1] is the end point.
        Array.Resize(ref markerPositions, markersParent.childCount + 4);

        // Copy existing markers to the list.
        for (int i = 0; i < markersParent.childCount; ++i)
        {
            // Make room for our two temporary connectors.
            markerPositions[i + 2] = markersParent.GetChild(i).position;
        }

        int maintainedNodesCount = 4;

        // Start point
        markerPositions[0] = startPoint.worldPlacement.position;
        // The target is 4 nodes past the start, capped so it stays before the end's holding
        // region. Example: start 10, end 30 gives Clamp(14, 10, 25) = 14. Start 10, end 14 gives
        // Clamp(14, 10, 10) = 10.
        int idx = Mathf.Clamp(startPoint.nodeIndex + maintainedNodesCount,
                              startPoint.nodeIndex,
                              Mathf.Max(startPoint.nodeIndex, 1, endPoint.nodeIndex - maintainedNodesCount - 1));
        RoadPlacement holdingPos = new RoadPlacement(startPoint.targetRoad, idx, startPoint.laneIndex, context);
        markerPositions[1] = holdingPos.worldPlacement.position;

        // End point
        idx = Mathf.Clamp(endPoint.nodeIndex - maintainedNodesCount,
                          Mathf.Min(endPoint.nodeIndex - 1, startPoint.nodeIndex + maintainedNodesCount + 1),
                          endPoint.nodeIndex);
        holdingPos = new RoadPlacement(endPoint.targetRoad, idx, endPoint.laneIndex, context);
        markerPositions[markerPositions.Length - 2] = holdingPos.worldPlacement.position;
        markerPositions[markerPositions.Length - 1] = endPoint.worldPlacement.position;

        return true;
    }
}
