using System;

using UnityEngine;

using BradaNo.Tools;

/// <summary>
/// A place on a road given by node and lane, and the world position and rotation it comes to.
/// Without a target road, the scene's main road is used.
/// </summary>
[Serializable]
public class RoadPlacement
{
    [NonSerialized]
    public RoadData targetRoad;
    public string roadGUID;
    public int nodeIndex;
    public int laneIndex;

    [Tooltip("Face against the road's direction.")]
    public bool flipDirection;
    [Tooltip("Keep facing the road's direction when the mission drives the road in reverse.")]
    public bool ignoreReversedRoad;
    [Tooltip("Only place on the target road, never on the scene's main road in its stead.")]
    public bool restrictToRoad;
    [NonSerialized]
    public RRMission restrictToMission;
    [Tooltip("Hide the road's lanes when drawing this placement in the editor.")]
    public bool hideLanes = true;

    [NonSerialized]
    public WorldPlacement worldPlacement;

    public RoadPlacement() { }

    public RoadPlacement(RoadData road, int nodeIndex, int laneIndex, UnityEngine.Object context)
    {
        Set(road, nodeIndex, laneIndex, context);
    }

    public void Set(RoadData road, UnityEngine.Object context)
    {
        targetRoad = road;
        roadGUID = road != null ? road.guid : null;
        UpdateWorldPlacement(context);
    }

    public void Set(int nodeIndex, int laneIndex, UnityEngine.Object context)
    {
        this.nodeIndex = nodeIndex;
        this.laneIndex = laneIndex;
        UpdateWorldPlacement(context);
    }

    public void Set(RoadData road, int nodeIndex, int laneIndex, UnityEngine.Object context)
    {
        targetRoad = road;
        roadGUID = road != null ? road.guid : null;
        Set(nodeIndex, laneIndex, context);
    }

    public bool GetRoadNode(out RoadNode node, UnityEngine.Object context)
    {
        node = null;
        RoadData road = ResolveRoad(context);
        if (road == null)
            return false;
        node = road.nodes[Mathf.Clamp(nodeIndex, 0, road.nodes.Length - 1)];
        return true;
    }

    public void UpdateWorldPlacement(UnityEngine.Object context)
    {
        RoadData road = ResolveRoad(context);
        if (road == null)
            return;

        nodeIndex = Mathf.Clamp(nodeIndex, 0, road.nodes.Length - 1);

        RoadNode node = road.nodes[nodeIndex];
        bool reversed = !ignoreReversedRoad && restrictToMission != null && restrictToMission.IsMissionReversed;
        Vector3 facing = flipDirection != reversed ? -node.direction : node.direction;

        worldPlacement.position = road.GetWorldPosition(nodeIndex, laneIndex, context);
        worldPlacement.rotation = Quaternion.LookRotation(facing, node.normal);
    }

    RoadData ResolveRoad(UnityEngine.Object context)
    {
        if (targetRoad == null && !restrictToRoad && Manager<RRSceneManager>.Instance != null)
        {
            targetRoad = Manager<RRSceneManager>.Instance.mainRoad;
            roadGUID = targetRoad != null ? targetRoad.guid : null;
        }
        if (targetRoad == null || targetRoad.nodes == null || targetRoad.nodes.Length == 0)
        {
            Debug.LogErrorFormat(context, "Road placement has no road with nodes to be placed on.\nRoad: '{0}', Object: '{1}'.",
                targetRoad != null ? targetRoad.roadName : roadGUID, context.NullSafeName());
            return null;
        }
        return targetRoad;
    }
}
