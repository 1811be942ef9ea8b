using UnityEngine;
using BradaNo.Tools.Logging;

public class DEBUGtrailerDummyPlayerActor : MonoBehaviour { 

	// Put this on an actor to make him a stand-in for the player in a trailer shot: he drives his bike along a waypoint path at a steady speed.
	// Other riders may grab him like they would an AI rider.

	private const float ProximityToCurrentWaypointToMoveTowardNext = 30.0f;
	private const float MaxRadiansAllowedPerUpdate = 0.02f;	// Don't let our bike turn more than this each 1/50th of a second.

	[Tooltip("The bike will try to keep this speed.")]
	public float desiredSpeed = 40.0f;
	[Tooltip("We'll drive to these waypoints, in order.")]
	public DEBUGtrailerWaypointPath pathToFollow;

	private RRActor actor;
	private int indexOfCurrentWayPoint;

	private void Start(){
		actor = GetComponent<RRActor>();
		if (actor == null){
			PDLogger.LogWarning(this, "The trailer dummy player needs to be on an actor. Disabling.");
			enabled = false;
		}
	}

	private void FixedUpdate(){
		if (pathToFollow == null || pathToFollow.waypointPath == null || pathToFollow.waypointPath.Length == 0 || actor.Bike == null || actor.Bike.IsKnockedOffBike){
			return;
		}
		Transform[] wayPointsToFollow = pathToFollow.waypointPath;
		Rigidbody bikeRigidbody = actor.Bike.Rigidbody;

		// Move on to the next waypoint once we're close to this one
		if (indexOfCurrentWayPoint < wayPointsToFollow.Length - 1){
			float distSqrdToCurrentNode = (bikeRigidbody.position - wayPointsToFollow[indexOfCurrentWayPoint].position).sqrMagnitude;
			if (distSqrdToCurrentNode < ProximityToCurrentWaypointToMoveTowardNext*ProximityToCurrentWaypointToMoveTowardNext){
				indexOfCurrentWayPoint++;
			}
		}

		// Turn toward the waypoint (keeping our pitch), and keep our speed along our forward axis
		Vector3 towardWaypoint = (wayPointsToFollow[indexOfCurrentWayPoint].position - bikeRigidbody.position).normalized;
		Vector3 forward = actor.VehicleTransform.forward;
		Vector3 newForward = Vector3.RotateTowards(forward, towardWaypoint, MaxRadiansAllowedPerUpdate, 0);
		newForward = new Vector3(newForward.x, forward.y, newForward.z);
		bikeRigidbody.rotation = Quaternion.LookRotation(newForward);

		Vector3 velocity = bikeRigidbody.velocity;
		bikeRigidbody.velocity = new Vector3(newForward.x * desiredSpeed, velocity.y, newForward.z * desiredSpeed);
	}

	public void ResetWaypointPath(){
		indexOfCurrentWayPoint = 0;
	}
}
