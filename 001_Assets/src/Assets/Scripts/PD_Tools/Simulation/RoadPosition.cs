/*
 * Tracks where an object sits along an ordered array of road nodes: the two nodes around it, the
 * unnormalised direction between them, and its position projected onto that line. Callers pass
 * UpdatePosition a world position and the index of the closest node. It picks the segment starting
 * at that node, may shift it back one node, and then measures the position against the next node.
 * CompareTo then orders positions by next node index and by squared distance to that node, so the
 * position furthest along the array sorts first.
 */
using System;
using System.Collections.ObjectModel;
using UnityEngine;

using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class RoadPosition : IComparable<RoadPosition>
{
    /// <summary>
    /// This is a read-only wrapper over the same array rather than a copy, so callers can see the
    /// nodes but cannot replace them.
    /// </summary>
    public readonly ReadOnlyCollection<RoadNode> RoadNodes;
    private readonly RoadNode[] roadNodes;

    /// <summary>
    /// Starts on the segment from node 0 to node 1, at the origin.
    /// </summary>
    public RoadPosition(RoadNode[] roadNodes) : this(1, 0, Vector3.zero, roadNodes) { }

    public RoadPosition(int nextNodeIndex, int prevNodeIndex, Vector3 worldPosition, RoadNode[] roadNodes)
    {
        if (roadNodes == null)
        {
			PDLogger.LogError("roadNodes list is null");
			RRUtility.ErrorPause();
        }

        this.roadNodes = roadNodes;
        RoadNodes = Array.AsReadOnly(roadNodes);
        WorldPosition = worldPosition;
        // Stays at MaxValue until the first UpdatePosition, so an unprojected position sorts after
        // projected ones that share its next node.
        SqrDistanceToNextNode = float.MaxValue;
		this.SetNodes (nextNodeIndex, prevNodeIndex);        
    }
	public int NextNodeIndex { get; private set; }

	public int PrevNodeIndex { get; private set; }


	public Vector3 NextNodePosition { get; private set;}

	public Vector3 PrevNodePosition { get; private set;}


	public Vector3 RoadDirection { get; private set; }


	public Vector3 WorldPosition { get; private set; }

	public Vector3 ProjectedPosition { get; private set; }
	public float SqrDistanceToNextNode { get; private set; }
	public void SetNodes (int nextNodeIndex, int prevNodeIndex) {
		// When nextNodeIndex is past the end, every node field is left as it was; prevNodeIndex is
		// not range-checked.
		if (roadNodes.Length <= nextNodeIndex) {
			return;
		}
		PrevNodeIndex = prevNodeIndex;
		NextNodeIndex = nextNodeIndex;
		NextNodePosition = roadNodes[nextNodeIndex].position;
		PrevNodePosition = roadNodes[prevNodeIndex].position;
		// The direction is left unnormalised, so its length is the segment length.
		RoadDirection = NextNodePosition - PrevNodePosition;
	}

	/// <summary>
    /// Projects the given world position onto the road segment around the closest node.
    /// </summary>
    /// <param name="worldPosition"></param>
    /// <param name="facingDirection"></param>
    /// <param name="closestNodeIndex"></param>
	public void UpdatePosition (Vector3 worldPosition, Vector3 facingDirection, int closestNodeIndex, bool isThereAnAIBikeController = false, AIBikeController aiBikeController = null) {
		// If the closest node were the last one, the next index would run off the array, so the
		// segment is taken one node earlier: with 10 nodes, closest 9 gives the 8 to 9 segment.
		if (closestNodeIndex == roadNodes.Length - 1) {
			closestNodeIndex--;
		}

		int nextNodeIndex = closestNodeIndex + 1;
		int prevNodeIndex = closestNodeIndex;

        RoadNode prevRoadNode = roadNodes[prevNodeIndex];
        RoadNode nextRoadNode = roadNodes[nextNodeIndex];
		SetNodes(nextNodeIndex, prevNodeIndex);

		if (isThereAnAIBikeController) {
			// If we are an AI, our road direction is taken from our desired path of travel as a split pathway 
			// will let us go up or down

			if (!aiBikeController.IsDrivingOnAlternateRoute &&
			    !aiBikeController.Actor.IsPlayer) {
				// The controller's behind and ahead nodes are written only for a non-player AI
				// that is on its main route.
				aiBikeController.roadNodeBehindBikeIndexRouteRiderWillTake = prevNodeIndex;
				aiBikeController.roadNodeBehindBikeRouteRiderWillTake = prevRoadNode.position;
				aiBikeController.roadNodeInFrontOfBikeIndexRouteRiderWillTake = nextNodeIndex;
				aiBikeController.roadNodeInFrontOfBikeRouteRiderWillTake = nextRoadNode.position;

				RoadDirection = nextRoadNode.position - prevRoadNode.position;
            }
		} else {
	        // This vector points from the position to the previous node. An angle of at most 90
	        // degrees with the road means the position is level with or behind that node, so the
	        // segment moves back one node unless it already starts at node 0.
	        Vector3 roadToPosition = prevRoadNode.position - worldPosition;
	        RoadDirection = nextRoadNode.position - prevRoadNode.position;

	        // Make sure the ordering is correct
	        if (Vector3.Angle(roadToPosition, RoadDirection) <= 90.0f) {
	            if (prevNodeIndex > 0) {
					nextNodeIndex--;
					prevNodeIndex--;
					prevRoadNode = roadNodes[prevNodeIndex];
					nextRoadNode = roadNodes[nextNodeIndex];
					SetNodes(nextNodeIndex, prevNodeIndex);
					RoadDirection = nextRoadNode.position - prevRoadNode.position;
	            }
	        }

	        if (Vector3.Angle(facingDirection, RoadDirection) > 90f) {
	            int temp = nextNodeIndex;
				nextNodeIndex = prevNodeIndex;
	            prevNodeIndex = temp;
	        }
		}

        // Project the position down to the road
		Vector3 vectorFromNextToPosition = worldPosition - NextNodePosition;
		// Gives the along-road offset from the next node. Example: next node at (10,0,0),
		// direction (10,0,0), position (7,2,0) gives offset (-3,0,0), squared distance 9 and
		// projected position (7,0,0).
		Vector3 projectedPosition = Vector3.Project(vectorFromNextToPosition, RoadDirection);
		SqrDistanceToNextNode = projectedPosition.sqrMagnitude;
		ProjectedPosition = projectedPosition + NextNodePosition;
		WorldPosition = worldPosition;
    }

	public override string ToString ()
	{
        return string.Format("Next: {0}, Prev: {1}, Pos: {2}", NextNodeIndex, PrevNodeIndex, WorldPosition);
	}

    /// <summary>
    /// A position that sorts first in CompareTo counts as greater, meaning further along: next
    /// index 5 is greater than next index 3.
    /// </summary>
    public static bool operator >(RoadPosition lhs, RoadPosition rhs)
    {
        return lhs.CompareTo(rhs) < 0;
    }

    public static bool operator <(RoadPosition lhs, RoadPosition rhs)
    {
        return lhs.CompareTo(rhs) > 0;
    }

    /// <summary>
    /// Example: two positions with next index 3 and distances 4 and 9 put the distance-4 one first.
    /// </summary>
    public int CompareTo(RoadPosition other)
    {
        // The same road position is always equal to itself
        if (ReferenceEquals(this, other)) return 0;

        // Check high-order road node key first
        if (NextNodeIndex > other.NextNodeIndex) return -1;
        if (NextNodeIndex < other.NextNodeIndex) return 1;

        // Check low-order road node key second
        if (SqrDistanceToNextNode < other.SqrDistanceToNextNode) return -1;
        if (SqrDistanceToNextNode > other.SqrDistanceToNextNode) return 1;

        // All keys same, so they are equal
        return 0;
    }

    public void OnGUI(string label)
    {
        GUILayout.BeginVertical("box");

        GUILayout.Label(label);
        GUILayout.Label("NextNodeIndex: " + NextNodeIndex);
        GUILayout.Label("PrevNodeIndex: " + PrevNodeIndex);
        GUILayout.Label("NextNodePosition: " + NextNodePosition);
        GUILayout.Label("PrevNodePosition: " + PrevNodePosition);
        GUILayout.Label("WorldPosition: " + WorldPosition.ToString("0.00000"));
        GUILayout.Label("ProjectedPosition: " + ProjectedPosition.ToString("0.00000"));
        GUILayout.Label("SqrDistanceToNextNode: " + SqrDistanceToNextNode);
        // Dividing fixed time by the fixed step gives the number of physics steps so far, e.g. 2.0
        // / 0.02 = 100.
        GUILayout.Label("Current Physics Step: " + Time.fixedTime / Time.fixedDeltaTime);

        GUILayout.EndVertical();
    }

    public void OnDrawGizmos(bool isPlayer)
    {
        // The large sphere marks the real position and the small one its projection on the road,
        // with a line joining them.
        Gizmos.color = isPlayer ? Color.green : Color.red;
        Gizmos.DrawSphere(WorldPosition, 0.5f);
        Gizmos.DrawSphere(ProjectedPosition, 0.2f);
        Gizmos.DrawLine(WorldPosition, ProjectedPosition);
    }
}
