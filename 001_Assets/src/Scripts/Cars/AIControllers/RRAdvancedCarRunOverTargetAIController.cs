/*
 * Drives a car at a randomly chosen player's bike on every physics step, and teleports it to the
 * road ahead of all players when it falls far behind while off-screen. Scene initialization picks
 * the target and the throttle. FixedUpdate then runs the chase, which may call the warp step. The
 * warp cooldown is static, so it is shared by every instance of this controller.
 */
using BradaNo.Tools;
using System.Collections.ObjectModel;
using UnityEngine;


public class RRAdvancedCarRunOverTargetAIController : RRCarAIController
{
	public UnityEngine.Transform TargetToRunOverTransform {
		get {
			return this.targetToRunOverTransform;
		}
	}

	private void FixedUpdate()
	{
		if(this.AssociatedCar.suspendUpdates)
			return;

		this.RunOverPlayerCarBehavior();
	}

	protected override void AttemptRRInitializeCarAI(RRCar car) {
		base.AttemptRRInitializeCarAI (car);

		car.isAnAdvancedCar = true;
	}


	protected override void AttemptRRInitializeAICarForScene() {
		this.roadData = this.roadData = Manager<RRSceneManager>.Instance.mainRoad;

		this.AssociatedCar.isAnAdvancedCar = true;

		RRRunOverPlayerCar thisCarAsRunOverPlayerCar = this.AssociatedCar.GetComponent<RRRunOverPlayerCar>();
		if(thisCarAsRunOverPlayerCar) {
			// If the component is missing, throttle keeps its default of zero.
			this.throttle = this.AssociatedCar.GetComponent<RRRunOverPlayerCar>().maxSpeedPercentage;
		}
		else {
			Debug.LogError("!!!!RRAdvancedRunOverTarget AI controller given to a car that doesn't have the RRRunOverPlayerCar component!",this.AssociatedCar.gameObject);
		}

		// Random.Range with integer bounds excludes the upper bound, so any player can be picked;
		// at least one player must exist.
		this.targetToRunOverBike = RRGameMode.Current.Players[Random.Range(0, RRGameMode.Current.Players.Count)].actor.Bike;
		this.targetToRunOverTransform = this.targetToRunOverBike.AssociatedActor.VehicleTransform;
	}

	/// <summary>
	/// The override has an empty body, so calls to it do nothing for this car.
	/// </summary>
	public override void DetermineRoadNodesInFrontAndBehindCar(bool whatever = false)
	{

	}

	private void RunOverPlayerCarBehavior()
	{
		// The car's position in the target's local space; a negative z means the car is behind the
		// target.
		Vector3 vectorToRunOverTransform = this.targetToRunOverTransform.InverseTransformPoint(this.AssociatedCar.Transform.position);

		// A warp needs three things: 6 seconds since any instance last warped, more than 300 units
		// of distance (compared squared to avoid a square root), and the car being off camera.
		if(Time.time > RRAdvancedCarRunOverTargetAIController.momentOfMostRecentWarpBack + RRAdvancedCarRunOverTargetAIController.MinTimeBetweenWarpBacks &&
			vectorToRunOverTransform.sqrMagnitude > RRAdvancedCarRunOverTargetAIController.DistanceBehindPlayersToWarpBackInFront * RRAdvancedCarRunOverTargetAIController.DistanceBehindPlayersToWarpBackInFront &&
			RRUtility.IsPointNotOnCamera_Simple(this.AssociatedCar.Transform.position)) {
			RRAdvancedCarRunOverTargetAIController.momentOfMostRecentWarpBack = Time.time;

			this.WarpCarInFrontOfAllPlayers();
		}

		// Once the target is knocked off, steering is straightened but the throttle is left as it
		// was.
		if(this.targetToRunOverBike.IsKnockedOffBike) {
			this.AssociatedCar.steer = 0.0f;

			return;
		}

		if(vectorToRunOverTransform.z < 0.0f) {
			this.AssociatedCar.steer = 0.0f;
			this.AssociatedCar.throttle = 0.0f;

			return;
		}

		this.AssociatedCar.throttle = this.throttle;

		Vector3 vectorToPosition = this.AssociatedCar.Transform.InverseTransformPoint(this.targetToRunOverTransform.position);
		// If the target is less than 1 unit ahead, the car steers fully at 0.65. Otherwise x is
		// clamped to [-1, 1] and scaled by 0.65, so x=3 gives 0.65 and x=-0.4 gives -0.26.
		if(vectorToPosition.z < 1.0f) {
			this.AssociatedCar.steer = RRAdvancedCarRunOverTargetAIController.SteeringAbilityMultiplier;
		}
		else {
			this.AssociatedCar.steer = Mathf.Min(Mathf.Max(vectorToPosition.x, -1.0f), 1.0f) * RRAdvancedCarRunOverTargetAIController.SteeringAbilityMultiplier;
		}
	}

	private void WarpCarInFrontOfAllPlayers()
	{
		int roadNodeIndex = 5;

		int farthestPlayerRoadNodeIndex = 0;
		float farthestPlayerForwardSpeed = 0.0f;

		ReadOnlyCollection<RRPlayer> allPlayers = RRGameMode.Current.Players;
		for(int playerI = 0; playerI < allPlayers.Count; playerI++) {
			int roadNodeIndexOfPlayer = allPlayers[playerI].actor.RoadPosition.NextNodeIndex;
			// The speed is taken only from the player with the highest next node index; ties keep
			// the earlier player.
			if(roadNodeIndexOfPlayer > farthestPlayerRoadNodeIndex) {
				farthestPlayerRoadNodeIndex = roadNodeIndexOfPlayer;

				farthestPlayerForwardSpeed = Mathf.Clamp(allPlayers[playerI].actor.Bike.ForwardSpeed, 1.0f, 100.0f);
			}
		}

		RoadNode[] warpNodes = Manager<RRSceneManager>.Instance.mainRoadWithAltPaths.nodes;

		// With farthest node 40 and speed 50, the extra nodes are ceil(20*50*0.01)=10, so
		// 40+62+10=112, which is then clamped to [6, Length-2].
		roadNodeIndex = Mathf.Clamp(farthestPlayerRoadNodeIndex + RRAdvancedCarRunOverTargetAIController.RoadNodesAheadOfFarthestPlayerToWarpCar + Mathf.CeilToInt(20.0f * farthestPlayerForwardSpeed * 0.01f), 6, warpNodes.Length - 2);

		Vector3 newPosition = warpNodes[roadNodeIndex].position;
		Vector3 dirToTargetFromWarpPosition= this.TargetToRunOverTransform.position - newPosition;

		this.AssociatedCar.Transform.position = newPosition;
		// The car faces the target, with its up direction taken from the node's normal.
		this.AssociatedCar.Transform.rotation = Quaternion.LookRotation(dirToTargetFromWarpPosition, warpNodes[roadNodeIndex].normal);
	}

	private UnityEngine.Transform targetToRunOverTransform;

	private RRBike targetToRunOverBike;

	/// <summary>
	/// Starting at float.MinValue means the first warp is never blocked by the cooldown.
	/// </summary>
	private static float momentOfMostRecentWarpBack = float.MinValue;

	private const float DistanceBehindPlayersToWarpBackInFront = 300.0f;
	private const float MinTimeBetweenWarpBacks = 6.0f;

	private const int RoadNodesAheadOfFarthestPlayerToWarpCar = 62;

	private float throttle;

	private const float SteeringAbilityMultiplier = 0.65f;

	[TooltipAttribute("This variable is set in the ActorAISetupScript on this actor.")]
	public RRParticipant.Allegiance myAllegiance = RRParticipant.Allegiance.AITeamOne;
}
