using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Debug helper that moves one main actor onto authored transforms and sets a group of other actors
/// out in a half circle around it. It also resets each actor's speed, camera and road-node state so
/// the actor carries on from the new spot.
/// </summary>
public class SpawnPointTesterScript : MonoBehaviour {

	[Tooltip("If this is true, we'll always teleport the player 1 actor as our main actor, rather than the actor in the variable slot below.")]
	public bool autoSelectP1Actor;						// Sorry.

	[Tooltip("This is the main actor that we'll be moving around when you press J, G, or H.")]
	public RRActor actorToMoveAround;					// this is the guy driving around. The testing actor.

	[Tooltip("When you press J, all of these actors will move to their starting positions. When you press G or H, they'll teleport around the main actor's teleport location.")]
	public RRActor[] actorsToTeleportWithOurMainActor;	// these are the guys that will be teleporting around with the testing actor. Uncheck all the boxes in their inspectors before the game start if you want these guys to be really far away.

	[Tooltip("Place any transforms in here. Our 'actorToMoveAround' will take on its position and rotation when you press G (go to previous) or H (go to next)")]
	public Transform[] teleportPointSequence;			// these are the transforms that will define our testing spots. We'll cycle through any transforms in this variable.

	[Tooltip("Place any transform here. Our 'actorToMoveAround' will take on its position and rotation when you press J")]
	public Transform specificTeleportPoint;				// this is the teleport point for going to a specific location. Useful for storing teleport locations different from the linear define set we use for timing shots and such.

	[Tooltip("The last place we teleported. This is read only!")]
	public Transform READONLY_mostRecentTeleportPoint;	// keeps track of the most recent place we teleported.

	private int indexOfCurrentTeleportPoint = 0;		// this is our index into what teleport point sequence we're on.

	/// <summary>
	/// Half circle in radians, as 3.14. Each other actor is placed this angle divided by the actor
	/// count further round than the one before.
	/// </summary>
	private float RadiansInASemiCircle = 3.14f; // yep, it's pi.
	/// <summary>
	/// Distance from the centre transform at which each other actor is placed.
	/// </summary>
	private float RadiusOfCircleAroundMainActor = 4.5f;	// this is the radius of the circle that we're going to line up our other actors around our main actor.



	private void Awake(){
		// if we specify a point, record it.
		if (specificTeleportPoint != null){
			RecordSpecificTeleportPoint();
		}
	}


	/// <summary>
	/// Replaces specificTeleportPoint with a fresh object holding the same pose. Moving the
	/// original transform after Awake no longer changes where J teleports to.
	/// </summary>
	private void RecordSpecificTeleportPoint(){
		// we make a teleport point at the current location and rotation of our specific teleport point so we don't lose it.
		GameObject tempTeleportPoint = new GameObject();
		tempTeleportPoint.name = "DEBUGSpecificTeleportPoint";
		tempTeleportPoint.transform.position = specificTeleportPoint.transform.position;
		tempTeleportPoint.transform.rotation = specificTeleportPoint.transform.rotation;
		specificTeleportPoint = tempTeleportPoint.transform;
	}


	

	private void Update () {
	}


	private void TeleportMainActorToPreviousPointInSequence(){
		// With autoSelectP1Actor on, this check passes even with no actor assigned. Player 0 is
		// looked up only when the teleport happens.
		if (actorToMoveAround != null || autoSelectP1Actor){
			// decrement our index of which point we're at now.
			if (indexOfCurrentTeleportPoint - 1 >= 0){
				indexOfCurrentTeleportPoint --;
			}
			else{
				indexOfCurrentTeleportPoint = teleportPointSequence.Length - 1;
			}
			// A null slot is skipped, but the index has already moved, so the next press carries
			// on past it.
			if (teleportPointSequence[indexOfCurrentTeleportPoint] != null){
				TeleportMainActor(teleportPointSequence[indexOfCurrentTeleportPoint]);
				PDLogger.Log(this, "Teleporting actor to point " + READONLY_mostRecentTeleportPoint.name);
				TeleportOtherActorsAroundATransform(teleportPointSequence[indexOfCurrentTeleportPoint]);
			}
		}
		else{
			PDLogger.Log(this, "Can't teleport anything because you forgot to assign an actor to teleport!");
		}
	}


	private void TeleportMainActorToNextPointInSequence(){
		if (actorToMoveAround != null || autoSelectP1Actor){
			// increment our index of which point we're at now.
			if (teleportPointSequence.Length > (indexOfCurrentTeleportPoint + 1)){
				indexOfCurrentTeleportPoint ++;
			}
			else{
				indexOfCurrentTeleportPoint = 0;
			}
			if (teleportPointSequence[indexOfCurrentTeleportPoint] != null){
				TeleportMainActor(teleportPointSequence[indexOfCurrentTeleportPoint]);
				PDLogger.Log(this, "Teleporting actor to point " + READONLY_mostRecentTeleportPoint.name);
				TeleportOtherActorsAroundATransform(teleportPointSequence[indexOfCurrentTeleportPoint]);
			}
		}
		else{
			PDLogger.Log(this, "Can't teleport anything because you forgot to assign an actor to teleport!");
		}
	}


	private void TeleportMainActorToSpecificPoint(){
		if (actorToMoveAround != null || autoSelectP1Actor){
			if (specificTeleportPoint != null){
				TeleportMainActor(specificTeleportPoint);
			}
			else{
				PDLogger.Log(this, "You never defined a specific teleport point to move the actor to!");
			}
		}
		else{
			PDLogger.Log(this, "Can't teleport anything because you forgot to assign an actor to teleport!");
		}
	}


	/// <summary>
	/// Picks which actor to move. A null result, for example when there are no players, is passed
	/// on and only logged by TeleportActor.
	/// </summary>
	private void TeleportMainActor(Transform teleportPoint){
		RRActor localActorToMove;
		if (autoSelectP1Actor){
			var players = RRGameMode.Current.Players;

			if (players.Count > 0){
				localActorToMove = players[0].actor;
			}
			else{
				PDLogger.LogError(this,"No players found");
				localActorToMove = null;
			}
		}
		else{
			localActorToMove = actorToMoveAround;
		}
		TeleportActor(localActorToMove, teleportPoint);
	}


	// similar to TeleportMainActorToSpecificPoint except for other cars that we want to teleport with us.
	private void TeleportOtherActorsToTheirStartLocations(){
		// Teleports each actor onto its own transform. Nothing moves far, but speeds are zeroed,
		// the camera snaps and road nodes are recomputed. READONLY_mostRecentTeleportPoint is also
		// overwritten with that actor's transform.
		foreach(RRActor otherActor in actorsToTeleportWithOurMainActor){
			if (otherActor != null){
				TeleportActor(otherActor, otherActor.transform);
			}
		}	
	}


	/// <summary>
	/// With an empty actor array the angle step divides by zero and gives infinity. The loop then
	/// never runs, so nothing is moved.
	/// </summary>
	private void TeleportOtherActorsAroundATransform(Transform transformToTeleportActorsAround){
		PDLogger.Log("Teleport our other actors around our main actor.");
		// pi/actorsToTeleportWithOurMainActor.Length = amount to move themselves each loop
		float semiCircleAngleToFillDividedByActorCount = (float)(RadiansInASemiCircle/actorsToTeleportWithOurMainActor.Length);
		// -transformToTeleportActorsAround.right; and transformToTeleportActorsAround.right are the points at which we stop our semi circle for our main actor.
		Vector3 vectorToMoveActorsAround = -transformToTeleportActorsAround.right;
		Vector3 semiCircleEndVector = transformToTeleportActorsAround.right;

		// Each actor is placed before the direction is rotated, so actor i sits i steps round from
		// the start. For example, 4 actors give a step of 0.785 rad and sit at 0, 0.785, 1.57 and
		// 2.355 rad. The far end of the half circle is never used.
		for (int i=0; i<actorsToTeleportWithOurMainActor.Length; i++){
			if (actorsToTeleportWithOurMainActor[i] != null){
				if (actorsToTeleportWithOurMainActor[i].VehicleTransform != null){
					// Speeds are cleared before the move so the actor doesn't keep momentum from
					// where it was.
					actorsToTeleportWithOurMainActor[i].Bike.Rigidbody.velocity = Vector3.zero;
					actorsToTeleportWithOurMainActor[i].Bike.Rigidbody.angularVelocity = Vector3.zero;
				
					// start them out at the starting position for our semiCircle. Start our semicircle at the backmost point of the transforms right vector.
					actorsToTeleportWithOurMainActor[i].VehicleTransform.position = transformToTeleportActorsAround.position + (-vectorToMoveActorsAround)*RadiusOfCircleAroundMainActor;
					// make our vector to move our actors around go one semicircles amount around this cycle
					vectorToMoveActorsAround = Vector3.RotateTowards(vectorToMoveActorsAround, semiCircleEndVector, semiCircleAngleToFillDividedByActorCount, 1);
					// next set our rotation so that they're all lined up.
					actorsToTeleportWithOurMainActor[i].VehicleTransform.rotation = transformToTeleportActorsAround.rotation;

					// Road nodes are found again after the move, on both the main and alt paths,
					// so AI progress matches the new position.
					AIBikeController curAIBikeController = actorsToTeleportWithOurMainActor[i].AIBikeController;
					curAIBikeController.DetermineRoadNodesInFrontAndBehindActor(AIBikeController.SearchRadius.All);
					curAIBikeController.DetermineRoadNodesInFrontAndBehindActorAltPath(AIBikeController.SearchRadius.All);
				}
				else{
					PDLogger.Log(actorsToTeleportWithOurMainActor[i], "Can't find actor " + actorsToTeleportWithOurMainActor[i].name + "'s transform. Was this actor actually ever started up?");
				}
			}
		}
	}


	/// <summary>
	/// Moves the actor's UnchangingElements, not VehicleTransform. A missing VehicleTransform is
	/// taken as an actor that was never started, and nothing moves.
	/// </summary>
	private void TeleportActor(RRActor actorToTeleport, Transform teleportPoint){
		if (actorToTeleport != null){
			if (actorToTeleport.VehicleTransform != null){
				actorToTeleport.Bike.Rigidbody.velocity = Vector3.zero;
				actorToTeleport.Bike.Rigidbody.angularVelocity = Vector3.zero;
				actorToTeleport.UnchangingElements.transform.position = teleportPoint.position;
				actorToTeleport.UnchangingElements.transform.rotation = teleportPoint.rotation;

				// Snapped after the move so the pivot is placed from the new pose.
				PlayerCameraPivot cameraPivot = actorToTeleport.UnchangingElements.myCameraPivot;
				if (cameraPivot != null){
					cameraPivot.SnapCameraPivotObjectToStandardPosition();
				}

				// Set only when an actor was actually moved.
				READONLY_mostRecentTeleportPoint = teleportPoint;

				// Determine the road node we're in.
				actorToTeleport.AIBikeController.DetermineRoadNodesInFrontAndBehindActor(AIBikeController.SearchRadius.All);
				actorToTeleport.AIBikeController.DetermineRoadNodesInFrontAndBehindActorAltPath(AIBikeController.SearchRadius.All);

				PDLogger.Log(actorToTeleport, "Teleported actor " + actorToTeleport.name);
			}
			else{
				PDLogger.Log(actorToTeleport, "Can't find actor " + actorToTeleport.name + "'s transform. Was this actor actually ever started up?");
			}	
		}
		else{
			PDLogger.Log("actorToTeleport is null");
		}
	}
}
