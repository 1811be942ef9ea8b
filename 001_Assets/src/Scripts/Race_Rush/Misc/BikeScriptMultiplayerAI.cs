/*
 * Adds AI driving physics to an online bike through one BikeBehaviorAISupplement call per physics
 * step, after SetupReferences has linked it to its actor and controller. Each step clears an
 * accumulated acceleration, damps sideways and yaw motion, and sets wheel torque. It then steers
 * and strafes by the controller's active algorithm and may add a rubberband pull toward the local
 * player, before applying the accumulated sum once. GetLocalPlayerAndDistance fills the distance
 * and in-front fields that the attraction and combat steering read.
 */
using UnityEngine;

public class BikeScriptMultiplayerAI : MonoBehaviour
{
	private const float HorizontalDragMultiplier = 0.95f;

	[SerializeField]
	[Tooltip("How much a player can steer, based on the forwardspeed of his bike. This has no effect on AI-controlled bikes.")]
	private AnimationCurve playerSteerCurve;

	[SerializeField]
	[Tooltip("How much a player can strafe, based on the forwardspeed of his bike. This has no effect on AI-controlled bikes.")]
	private AnimationCurve playerStrafeCurve;

	[SerializeField]
	private OnlineAiBikeController aiBikeController;

	public bool wasInNitroZone;

	private RRActor associatedActor;

	private RRBike associatedBike;

	private Transform associatedBikeTransform;

	/// <summary>
	/// Strafing and rubberband attraction add acceleration here during one BikeBehaviorAISupplement
	/// call. It is zeroed at the start of that call and applied once near its end.
	/// </summary>
	private Vector3 forceSumToBeAppliedEachUpdate;

	/// <summary>
	/// Forward speed is captured once per supplement call so thrust, brake, curve and attraction
	/// code all read the same value for that step.
	/// </summary>
	private float thisBikeForwardSpeed;

	public float HandBrakeRearTireReverseStrafeMultiplier = 35f;

	private const float AI_DBGHorizontalDragOverride = 0.9f;

	private float AI_playerHorizontalDragMultiplierForCurrentBike = 0.96f;

	private const float FakeRearTireDriveMultiplier = 4f;

	private float AIAngularYAxisDragMultiplier = 2f;

	private const float AutoBrakeThreshold = 4f;

	private const float MaxAISlowDownTorque = 6000f;

	private float maxMotorTorqueForAI = 3000f;

	private float MaxFrontWheelRPM = 8000f;

	private float horizontalEngagementAggression = 1f;

	/// <summary>
	/// Strafe and steering inputs, nominally -1..1. DriveOnPathSteerStrafe clamps and writes both,
	/// CombatAISteerStrafe writes its raw turning value, and AvoidObstaclesSteerStrafe only reads
	/// them.
	/// </summary>
	public float strafingFactorOneToNegativeOne;

	public float turningFactorOneToNegativeOne;

	private bool playerBikeToRight;

	private float angleBetweenBikes;

	private RRBike nearestAIBikeScript;

	private string debugTextOutput;

	private float AIStrafeMultiplierOfCurrentBike = 100f;

	private float MaxForwardSpeedForStrafeAndSteerCurves = 100f;

	private float HandBrakeSteeringMultiplier = 3f;

	private RRBike nearestPlayerOrAllyBikeScript;

	private bool isInFrontOfPlayerOrAlly;

	public float nearestPlayerOrAllyVerticalDistance;

	public float forceSumForBikePushoff;

	private int overrideFullBrakesAndNoGasForThisManyFixedUpdates;

	public float MaxSpeed = 100f;

	/// <summary>
	/// Rubberband strength: 5 when this bike is behind the local player and 20 when in front, reset
	/// each time the attraction runs.
	/// </summary>
	private float blackHoleAttractionMultiplier = 20f;

	/// <summary>
	/// Toggled on every DriveOnPathSteerStrafe call, so the direction to the path target is
	/// recomputed on alternate calls or whenever the cached vector is zero.
	/// </summary>
	private bool onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate = true;

	private Vector2 unitVecTowardTargetForDrivingOnPath = Vector2.zero;

	/// <summary>
	/// These bounds, in seconds, limit the random delay before combat steering may switch to a new
	/// non-zero torque; WaitingOnCombatReactionTime manages the timer, delay and last torque below.
	/// </summary>
	private float minCombatReactionTime = 0.12f;

	private float maxCombatReactionTime = 0.2f;

	private float timeSinceLastCombatSteeringChange;

	private float currentCombatReactionTime;

	private float lastCombatSteeringTorque;

	private const float MaxWorldUnitDistanceBike = 200f;

	private const float MaxWorldUnitDistanceBikeSqr = 40000f;

	private const float MinForwardSpeedForFullStrafe = 20f;

	private const float InAirSteeringMultiplier = 0.5f;

	/// <summary>
	/// When set, braking still applies below forward speed 4, and the front wheel brakes even with
	/// the rear wheel in the air.
	/// </summary>
	[System.NonSerialized]
	public bool allowReverse;

	[System.NonSerialized]
	public bool runAIFixedUpdate;

	/// <summary>
	/// Must run before BikeBehaviorAISupplement. The serialized controller is replaced by the
	/// actor's own, which gets a back-reference to this script before its setup runs.
	/// </summary>
	public void SetupReferences(RRActor actor, RRBike bikeScript)
	{
		associatedActor = actor;
		associatedBike = bikeScript;
		associatedBikeTransform = base.transform;
		aiBikeController = associatedActor.UnchangingElements.myOnlineAIBikeController;
		aiBikeController.bikeScriptAI = this;
		aiBikeController.setup(associatedActor);
	}

	/// <summary>
	/// Helpers add force into the sum before the AddForce below. ApplyAdditionalVelocityPhysics
	/// comes afterwards because it writes velocity directly.
	/// </summary>
	public void BikeBehaviorAISupplement()
	{
		if (RRDebug.ShowAIStates)
		{
			debugTextOutput = string.Empty;
		}
		forceSumToBeAppliedEachUpdate = Vector3.zero;
		thisBikeForwardSpeed = associatedBike.ForwardSpeed;
		ApplyHorizontalLinearDragForce();
		ApplyAngularDragAroundYAxis();
		// Driving, steering and player-collision alignment run only in these two states; in every
		// other state all rigidbody constraints are released.
		if (associatedBike.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL || associatedBike.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT)
		{
			AIActorDrivingTurningAndStrafing();
			AreWeCollidingWithAPlayer();
		}
		else
		{
			associatedBike.Rigidbody.constraints = RigidbodyConstraints.None;
		}
		if (aiBikeController.applyRubberbanding && !aiBikeController.amICloseToTheFinishLine)
		{
			MagnetingPlayerAttraction();
		}
		if (overrideFullBrakesAndNoGasForThisManyFixedUpdates > 0)
		{
			associatedActor.ActorController.AIInputWriter.Reverse.Value = 1f;
			associatedActor.ActorController.AIInputWriter.Gas.Value = 0f;
			overrideFullBrakesAndNoGasForThisManyFixedUpdates--;
		}
		if (forceSumToBeAppliedEachUpdate != Vector3.zero)
		{
			associatedBike.Rigidbody.AddForce(forceSumToBeAppliedEachUpdate, ForceMode.Acceleration);
		}
		ApplyAdditionalVelocityPhysics();
		if (RRDebug.ShowAIStates)
		{
			UpdateBikeAIDebugTextMesh();
		}
	}

	/// <summary>
	/// Acts only when the bike has been airborne for a while in a floating zone and is not fully
	/// stunned. A vertical velocity below AIFloatZoneMaxFallSpeed is raised to it, so a limit of -5
	/// turns a y of -12 into -5. Below forward speed 70, twice the forward vector is also added.
	/// </summary>
	private void ApplyAdditionalVelocityPhysics()
	{
		if (associatedBike.InAirForAwhile && aiBikeController.IsAIInFloatingZone && aiBikeController.Actor.currentCapabilityState != RRActor.CapabilityState.STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE)
		{
			if (associatedBike.Rigidbody.velocity.y < aiBikeController.AIFloatZoneMaxFallSpeed)
			{
				Vector3 velocity = associatedBike.Rigidbody.velocity;
				associatedBike.Rigidbody.velocity = new Vector3(velocity.x, aiBikeController.AIFloatZoneMaxFallSpeed, velocity.z);
			}
			if (associatedBike.ForwardSpeed < 70f)
			{
				associatedBike.Rigidbody.velocity += associatedBike.bikeTransformForward * 2f;
			}
		}
	}

	/// <summary>
	/// For each touching player bike, positions and 10-unit forward segments are flattened to the
	/// ground plane. If the segments cross, this bike turns about its up axis by 53% of the signed
	/// yaw angle to the player's heading, so 20 degrees gives 10.6.
	/// </summary>
	public void AreWeCollidingWithAPlayer()
	{
		foreach (Transform item in associatedBike.bikeTransformsWeAreCurrentlyCollidingWith)
		{
			if (item == null)
			{
				continue;
			}
			RRBike component = item.GetComponent<RRBike>();
			if (!component.AssociatedActor.IsPlayer)
			{
				continue;
			}
			float num = RRUtility.AngleSigned(new Vector3(associatedBike.bikeTransformForward.x, 0f, associatedBike.bikeTransformForward.z), new Vector3(component.bikeTransformForward.x, 0f, component.bikeTransformForward.z), Vector3.up);
			Vector3 a = new Vector3(associatedBike.transform.position.x, 0f, associatedBike.transform.position.z);
			Vector3 vector = a + associatedBike.bikeTransformForward * 10f;
			vector.y = 0f;
			Vector3 b = new Vector3(component.transform.position.x, 0f, component.transform.position.z);
			Vector3 vector2 = b + component.bikeTransformForward * 10f;
			vector2.y = 0f;
			if (Pathfinding.Polygon.Intersects(a, vector, b, vector2))
			{
				float num2 = num * 0.53f;
				associatedBike.Rigidbody.MoveRotation(associatedBike.Rigidbody.rotation * Quaternion.AngleAxis(num2, associatedBike.transform.up));
			}
		}
	}

	private void ApplyHorizontalDragForce()
	{
		float x = associatedBike.localVelocity.x * 0.95f;
		associatedBike.Rigidbody.velocity = associatedBikeTransform.TransformDirection(new Vector3(x, associatedBike.localVelocity.y, associatedBike.localVelocity.z));
	}

	/// <summary>
	/// Keeps 90% of local sideways velocity per call, so 20 becomes 18. The result is stored in
	/// localVelocity and in the world-space velocity, so later code in the step sees it.
	/// </summary>
	private void ApplyHorizontalLinearDragForce()
	{
		AI_playerHorizontalDragMultiplierForCurrentBike = 0.9f;
		float x = associatedBike.localVelocity.x * AI_playerHorizontalDragMultiplierForCurrentBike;
		associatedBike.localVelocity = new Vector3(x, associatedBike.localVelocity.y, associatedBike.localVelocity.z);
		associatedBike.Rigidbody.velocity = associatedBikeTransform.TransformDirection(associatedBike.localVelocity);
	}

	/// <summary>
	/// Quadratic drag on upward local speed while the air timer ticks. With y 4 and multiplier 0.1
	/// the loss is 0.8, leaving 3.2; the Max stops drag from reversing the rise.
	/// </summary>
	private void ApplyVerticalLinearDragForceToBikeInAir()
	{
		if (associatedBike.BikeInAirTimerTicking && associatedBike.localVelocity.y > 0f)
		{
			float num = associatedBike.localVelocity.y * associatedBike.localVelocity.y * 0.5f * associatedBike.PlayerVerticalDragMultiplier;
			associatedBike.localVelocity = new Vector3(associatedBike.localVelocity.x, Mathf.Max(0f, associatedBike.localVelocity.y - num), associatedBike.localVelocity.z);
			associatedBike.Rigidbody.velocity = associatedBikeTransform.TransformDirection(associatedBike.localVelocity);
		}
	}

	/// <summary>
	/// The yaw loss is y squared × 0.5 × multiplier. At multiplier 2, a rate of 0.5 drops to 0.25,
	/// and the clamps stop any rate of 1 or more at zero rather than reversing it.
	/// </summary>
	private void ApplyAngularDragAroundYAxis()
	{
		Vector3 vector = associatedBikeTransform.InverseTransformDirection(associatedBike.Rigidbody.angularVelocity);
		float num = vector.y * vector.y * 0.5f * AIAngularYAxisDragMultiplier;
		float num2;
		if (vector.y > 0f)
		{
			num2 = Mathf.Max(0f, vector.y - num);
		}
		else
		{
			num2 = Mathf.Min(0f, vector.y + num);
		}
		associatedBike.Rigidbody.angularVelocity = associatedBikeTransform.TransformDirection(new Vector3(vector.x, num2, vector.z));
	}

	/// <summary>
	/// Drives the front wheel only, with 3000 × gas, or 4050 whenever nitro is on, and zeroes the
	/// rear torque. ApplyBrakesToAI runs next and may overwrite both.
	/// </summary>
	private void ApplyForwardThrustToAI()
	{
		float num = maxMotorTorqueForAI;
		float num2 = num * associatedActor.ActorController.Gas.Value;
		if (associatedBike.IsNitroOn)
		{
			num2 = num * 1.35f;
		}
		associatedBike.wheelColliderFront.motorTorque = num2;
		associatedBike.wheelColliderRear.motorTorque = 0f;
		if (associatedBike.wheelColliderFront.rpm > MaxFrontWheelRPM)
		{
			associatedBike.wheelColliderFront.motorTorque = 0f;
		}
		if (associatedBike.wheelColliderRear.rpm > MaxFrontWheelRPM)
		{
			associatedBike.wheelColliderFront.motorTorque = 0f;
		}
	}

	/// <summary>
	/// Leaves thrust alone while gas is applied. Otherwise the larger of Brake and Reverse sets
	/// -6000 × strength on the rear wheel, and on the front unless the rear is airborne, so Brake
	/// 0.5 at speed 20 gives -3000.
	/// </summary>
	private void ApplyBrakesToAI()
	{
		float value = associatedActor.ActorController.Gas.Value;
		if (value > 0f)
		{
			return;
		}
		float value2 = associatedActor.ActorController.Reverse.Value;
		// Below speed 4, any reverse input returns without braking unless allowReverse is set; the
		// next check also skips braking under absolute speed 4.
		if (value2 > 0f && thisBikeForwardSpeed < 4f && !allowReverse)
		{
			return;
		}
		float num = Mathf.Max(associatedActor.ActorController.Brake.Value, value2);
		if (!(num <= 0f) && (!(Mathf.Abs(thisBikeForwardSpeed) < 4f) || allowReverse))
		{
			associatedBike.wheelColliderRear.motorTorque = num * -6000f;
			if (associatedBike.RearWheelState != RRBike.WheelStates.IN_AIR || allowReverse)
			{
				associatedBike.wheelColliderFront.motorTorque = num * -6000f;
			}
			else
			{
				associatedBike.wheelColliderFront.motorTorque = 0f;
			}
		}
	}

	/// <summary>
	/// Treats the local player's bike as the nearest. The offset to it is projected on the player's
	/// heading: positive means this bike is behind, negative in front, and zero keeps the old flag.
	/// The absolute value is the along-track distance.
	/// </summary>
	public void GetLocalPlayerAndDistance()
	{
		if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			nearestPlayerOrAllyVerticalDistance = 0f;
			associatedBike.nearestPlayerOrAllySqrDistance = (OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike.bikePosition - associatedBike.bikePosition).sqrMagnitude;
			nearestPlayerOrAllyBikeScript = null;
			nearestPlayerOrAllyBikeScript = OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike;
			associatedBike.isWithin200UnitsOfPlayerOrAlly = false;
			if (nearestPlayerOrAllyBikeScript != null)
			{
				float num = Vector3.Dot(nearestPlayerOrAllyBikeScript.bikePosition - associatedBike.bikePosition, nearestPlayerOrAllyBikeScript.bikeTransformForward);
				if (num > 0f)
				{
					isInFrontOfPlayerOrAlly = false;
				}
				else if (num < 0f)
				{
					isInFrontOfPlayerOrAlly = true;
				}
				nearestPlayerOrAllyVerticalDistance = Mathf.Abs(num);
				if (associatedBike.nearestPlayerOrAllySqrDistance < 40000f)
				{
					associatedBike.isWithin200UnitsOfPlayerOrAlly = true;
				}
			}
		}
	}

	/// <summary>
	/// Thrust must come before brakes because braking overwrites the motor torques.
	/// </summary>
	private void AIActorDrivingTurningAndStrafing()
	{
		horizontalEngagementAggression = 1f;
		ApplyForwardThrustToAI();
		ApplyBrakesToAI();
		if (!associatedBike.InAirForAwhile)
		{
			SteerStrafeForwardGear();
		}
		else if (associatedBike.InAirForAwhile)
		{
			SteerStrafeForwardGear(areWeInTheAir: true);
		}
	}

	/// <summary>
	/// Returns yaw torque for melee combat with the local player and outputs no strafe. It returns
	/// zero when there is no melee weapon or nothing inside the distance trigger.
	/// </summary>
	private float CombatAISteerStrafe(bool areWeInTheAir, out float strafeForce)
	{
		float result = 0f;
		strafeForce = 0f;
		if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			return result;
		}
		// Beyond 200 units, or more than 8 units apart along the player's heading, the controller
		// switches back to DriveOnPath.
		if (!associatedBike.isWithin200UnitsOfPlayerOrAlly || (double)nearestPlayerOrAllyVerticalDistance > 8.0)
		{
			aiBikeController.activeDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.DriveOnPath;
			return result;
		}
		Transform vehicleTransform = OnlineMultiplayerController.Instance.localActorOnThisComputer.VehicleTransform;
		playerBikeToRight = false;
		if (aiBikeController.bestMeleeWeapon == null)
		{
			return result;
		}
		if (aiBikeController.bikeOnBikeTransformsInsideDistanceTrigger.Count == 0)
		{
			return result;
		}
		float num = aiBikeController.bikeWidth * 0.5f;
		float weaponRange = aiBikeController.bestMeleeWeapon.weaponRange;
		Vector3 position = associatedBikeTransform.position;
		float a = Vector3.Dot(vehicleTransform.position - position, aiBikeController.directionToRoadCenterRouteRiderWillTake);
		if (associatedBike.bikeTransform.InverseTransformDirection(vehicleTransform.position - position).x > 0f)
		{
			playerBikeToRight = true;
		}
		// The lateral gap minus half the bike width is clamped to 0..10 and scaled to 0..1. An
		// offset of 6 with width 2 gives gap 5, num2 0.5 and a tolerance of 5 degrees.
		a = Mathf.Clamp(Mathf.Abs(a) - num, 0f, 10f);
		float num2 = a / 10f;
		Vector3 forward = vehicleTransform.forward;
		angleBetweenBikes = RRUtility.AngleSigned(new Vector3(associatedBike.bikeTransformForward.x, 0f, associatedBike.bikeTransformForward.z), new Vector3(forward.x, 0f, forward.z), Vector3.up);
		float num3 = 10f - 10f * num2;
		num3 *= horizontalEngagementAggression;
		// Under 30% of weapon range steers away (±0.07) and over 120% steers toward (±0.1);
		// between them, the heading is matched past one degree. With range 5, the bands split at
		// 1.5 and 6.
		if ((double)a < (double)weaponRange * 0.3)
		{
			if (playerBikeToRight)
			{
				debugTextOutput = "Turning left away from player\n";
				result = -0.07f;
			}
			else
			{
				debugTextOutput = "Turning right away from player\n";
				result = 0.07f;
			}
		}
		else if (weaponRange * 1.2f < a)
		{
			if (playerBikeToRight)
			{
				debugTextOutput = "Turning right toward player to engage\n";
				result = 0.1f;
			}
			else
			{
				debugTextOutput = "Turning left toward player to engage\n";
				result = -0.1f;
			}
		}
		else if (angleBetweenBikes > 1f)
		{
			debugTextOutput = "In sweetspot, maintain balance\n";
			result = 0.1f;
		}
		else if (angleBetweenBikes < -1f)
		{
			debugTextOutput = "In sweetspot, maintain balance\n";
			result = -0.1f;
		}
		float value = vehicleTransform.GetComponent<RRBike>().ActorController.Steering.Value;
		if ((playerBikeToRight && value > -0.01f) || (!playerBikeToRight && value < 0.01f))
		{
			num3 = 5f - 5f * num2;
		}
		if (angleBetweenBikes > num3)
		{
			debugTextOutput = "Turned too hard and rebalancing to the right\n";
			result = 0.4f;
		}
		else if (angleBetweenBikes < 0f - num3)
		{
			debugTextOutput = "Turned too hard and rebalancing to the left\n";
			result = -0.4f;
		}
		turningFactorOneToNegativeOne = result;
		// While a new torque waits out its delay, path following steers instead.
		if (WaitingOnCombatReactionTime(result))
		{
			return DriveOnPathSteerStrafe(areWeInTheAir, out strafeForce);
		}
		if (areWeInTheAir)
		{
			result = result * AIStrafeMultiplierOfCurrentBike * 0.5f;
		}
		else
		{
			// On the ground the torque is 2.5 × 100 × curve: 0.1 with curve 0.8 gives 20. Brake
			// 0.5 adds 20 × 3 × 0.5 = 30, for 50.
			result = 2.5f * result * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerSteerCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
			if (associatedActor.ActorController.AIInputWriter.Brake.Value > 0f)
			{
				result += result * HandBrakeSteeringMultiplier * associatedActor.ActorController.AIInputWriter.Brake.Value;
			}
		}
		return result;
	}

	/// <summary>
	/// Only a non-zero torque that differs from the last accepted one is delayed. The timer grows
	/// by deltaTime per waiting call until it passes the random delay; then the torque is accepted
	/// and a new delay drawn. With 0.15 s and 0.02 s steps, the ninth call accepts it.
	/// </summary>
	private bool WaitingOnCombatReactionTime(float steeringTorque)
	{
		if (steeringTorque != lastCombatSteeringTorque && steeringTorque != 0f)
		{
			if (currentCombatReactionTime == 0f)
			{
				currentCombatReactionTime = UnityEngine.Random.Range(minCombatReactionTime, maxCombatReactionTime);
			}
			if (timeSinceLastCombatSteeringChange > currentCombatReactionTime)
			{
				lastCombatSteeringTorque = steeringTorque;
				timeSinceLastCombatSteeringChange = 0f;
				currentCombatReactionTime = UnityEngine.Random.Range(minCombatReactionTime, maxCombatReactionTime);
			}
			else
			{
				debugTextOutput = "Waiting On Combat Reaction Time";
				timeSinceLastCombatSteeringChange += Time.deltaTime;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the factors as they stand. Ground steering uses 1.5 × 100 × curve, against 2.5 in the
	/// other modes.
	/// </summary>
	private float AvoidObstaclesSteerStrafe(bool areWeInTheAir, out float strafeForce)
	{
		float result = 0f;
		strafeForce = 0f;
		strafeForce = strafingFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerStrafeCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
		if (areWeInTheAir)
		{
			result = turningFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * 0.5f;
		}
		else
		{
			result = 1.5f * turningFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerSteerCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
			if (associatedActor.ActorController.AIInputWriter.Brake.Value > 0f)
			{
				result += result * HandBrakeSteeringMultiplier * associatedActor.ActorController.AIInputWriter.Brake.Value;
			}
		}
		return result;
	}

	/// <summary>
	/// Steering is 3.2 × the sideways part of the normalized local direction to the target, clamped
	/// to ±1. A target 10 degrees right gives about 0.56, and beyond roughly 18 degrees it
	/// saturates.
	/// </summary>
	private float DriveOnPathSteerStrafe(bool areWeInTheAir, out float strafeForce)
	{
		float result = 0f;
		strafeForce = 0f;
		if (onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate || unitVecTowardTargetForDrivingOnPath == Vector2.zero)
		{
			Vector3 vector = associatedBikeTransform.InverseTransformDirection(aiBikeController.targetPositionForDriveOnPath - associatedBikeTransform.position);
			unitVecTowardTargetForDrivingOnPath = new Vector2(vector.x, vector.z);
			unitVecTowardTargetForDrivingOnPath = unitVecTowardTargetForDrivingOnPath.normalized;
		}
		onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate = !onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate;
		if (aiBikeController.IsAIInStayOnRoadZone)
		{
			turningFactorOneToNegativeOne = 3.2f * unitVecTowardTargetForDrivingOnPath.x;
		}
		else
		{
			turningFactorOneToNegativeOne = 3.2f * unitVecTowardTargetForDrivingOnPath.x;
		}
		turningFactorOneToNegativeOne = Mathf.Clamp(turningFactorOneToNegativeOne, -1f, 1f);
		strafingFactorOneToNegativeOne = turningFactorOneToNegativeOne;
		// Within half the maximum drivable radius of road center, strafing is halved.
		if ((double)(aiBikeController.maxDriveableRoadRadius * 0.5f) > (double)aiBikeController.distanceFromCenterOfRoadRouteRiderWillTake)
		{
			strafingFactorOneToNegativeOne = turningFactorOneToNegativeOne * 0.5f;
		}
		if (turningFactorOneToNegativeOne != 0f && strafingFactorOneToNegativeOne != 0f)
		{
			strafeForce = strafingFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerStrafeCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
			// Torque is factor × 100, halved in the air, otherwise × 2.5 × curve: 0.56 with curve
			// 1 gives 140.
			result = turningFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike;
			if (areWeInTheAir)
			{
				result *= 0.5f;
			}
			else
			{
				if (aiBikeController.IsAIInStayOnRoadZone)
				{
					result *= 2.5f * Mathf.Clamp01(playerSteerCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
				}
				else
				{
					result *= 2.5f * Mathf.Clamp01(playerSteerCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
				}
				if (associatedActor.ActorController.AIInputWriter.Brake.Value > 0f)
				{
					result += result * HandBrakeSteeringMultiplier * associatedActor.ActorController.AIInputWriter.Brake.Value;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Picks torque and strafe by algorithm and writes the turning factor as the steering input.
	/// Strafe goes sideways into the force sum, while yaw torque is applied at once.
	/// </summary>
	private void SteerStrafeForwardGear(bool areWeInTheAir = false)
	{
		float result = 0f;
		float strafeForce = 0f;
		Vector3 vector = associatedBike.bikeTransformRight;
		switch (aiBikeController.activeDrivingAlgorithm)
		{
		case AIBikeController.CurrentAIDrivingAlgorithm.DriveOnPath:
			result = DriveOnPathSteerStrafe(areWeInTheAir, out strafeForce);
			break;
		case AIBikeController.CurrentAIDrivingAlgorithm.Combat:
			if (aiBikeController.targetBikeTransformWeAreMagneting != null)
			{
				// Combat copies lane indices from the magneted target's controller, one relative
				// to this bike, then follows the path.
				aiBikeController.setExtendedLaneIndex((aiBikeController.targetParticipantWeAreMagneting as RRActor).Bike.bikeScriptMultiplayerAI.aiBikeController.GetLaneIndexNextToUsAssumingWeAreOnMainRoad(aiBikeController.bikeScript));
				aiBikeController.setLaneIndex((aiBikeController.targetParticipantWeAreMagneting as RRActor).Bike.bikeScriptMultiplayerAI.aiBikeController.GetLaneIndexAssumingWeAreOnMainRoad());
			}
			result = DriveOnPathSteerStrafe(areWeInTheAir, out strafeForce);
			break;
		case AIBikeController.CurrentAIDrivingAlgorithm.AvoidingObstacles:
			result = AvoidObstaclesSteerStrafe(areWeInTheAir, out strafeForce);
			break;
		}
		associatedActor.ActorController.AIInputWriter.Steering.Value = turningFactorOneToNegativeOne;
		if (Mathf.Abs(strafeForce) > 0.001f)
		{
			forceSumToBeAppliedEachUpdate += vector * strafeForce;
		}
		associatedBike.Rigidbody.AddRelativeTorque(Vector3.up * result, ForceMode.Acceleration);
		if (RRDebug.ShowAIStates)
		{
			debugTextOutput = debugTextOutput + "Steering: " + result + "\nStrafe Force: " + strafeForce + "\n";
		}
	}

	private float GetClosestLocalPlayer()
	{
		RRBike localBike = OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike;
		float result = (localBike.bikePosition - associatedBike.bikePosition).sqrMagnitude;
		return result;
	}

	private void UpdateBikeAIDebugTextMesh()
	{
		if (aiBikeController.textMeshToShowAIState != null)
		{
			aiBikeController.textMeshToShowAIState.text = aiBikeController.textToShowAIStateFromAIBikeController;
		}
	}

	/// <summary>
	/// Runs only at speed 30+ within 60 units and not while the player uses nitro. Behind, the bike
	/// is pulled along the player's heading; in front, it is pushed back. Within 25 units, a
	/// speed-matching term is added in 7, 12 and 25 unit bands.
	/// </summary>
	private void MagnetingPlayerAttraction()
	{
		if (!(thisBikeForwardSpeed < 30f))
		{
			float num = 0f;
			num = associatedBike.nearestPlayerOrAllySqrDistance;
			if (!(num > 3600f))
			{
				RRBike rRBike = null;
				bool flag = false;
				rRBike = nearestPlayerOrAllyBikeScript;
				flag = isInFrontOfPlayerOrAlly;
				if (!isInFrontOfPlayerOrAlly)
				{
					blackHoleAttractionMultiplier = 5f;
				}
				else
				{
					blackHoleAttractionMultiplier = 20f;
				}
				if (rRBike != null)
				{
					if (rRBike.IsNitroOn)
					{
						return;
					}
					Vector3 vector = Vector3.zero;
					float num2 = 1f;
					if (!flag)
					{
						vector = rRBike.bikeTransformForward * blackHoleAttractionMultiplier * num2 * 1.2f;
						if (thisBikeForwardSpeed > rRBike.ForwardSpeed * 1.05f)
						{
							float num3;
							if (num < 49f)
							{
								num3 = thisBikeForwardSpeed - rRBike.ForwardSpeed;
								if (num3 > 2f)
								{
									num3 *= 0.4f;
								}
								vector -= associatedBike.bikeTransformForward * 10f * num3;
							}
							else if (num < 144f)
							{
								num3 = thisBikeForwardSpeed - rRBike.ForwardSpeed;
								if (num3 > 2f)
								{
									num3 *= 0.2f;
								}
								vector -= associatedBike.bikeTransformForward * 7f * num3;
							}
							else if (num < 625f)
							{
								num3 = thisBikeForwardSpeed - rRBike.ForwardSpeed;
								if (num3 > 8f)
								{
									num3 *= 0.13f;
								}
								vector -= associatedBike.bikeTransformForward * 3f * num3;
							}
						}
					}
					else
					{
						vector = -rRBike.bikeTransformForward * blackHoleAttractionMultiplier * num2;
						// In front and below 97% of the player's speed, the bike is pushed
						// forward. At 30 squared units, 40 against 50 gives 10 scaled to 4, adding
						// 56 along its heading.
						if (thisBikeForwardSpeed > 30f && thisBikeForwardSpeed < rRBike.ForwardSpeed * 0.97f)
						{
							float num4 = 1f;
							if (num < 49f)
							{
								num4 = rRBike.ForwardSpeed - thisBikeForwardSpeed;
								if (num4 > 2f)
								{
									num4 *= 0.4f;
								}
								vector += associatedBike.bikeTransformForward * 14f * num4;
							}
							else if (num < 144f)
							{
								num4 = rRBike.ForwardSpeed - thisBikeForwardSpeed;
								if (num4 > 5f)
								{
									num4 *= 0.2f;
								}
								vector += associatedBike.bikeTransformForward * 5f * num4;
							}
							else if (num < 625f)
							{
								num4 = rRBike.ForwardSpeed - thisBikeForwardSpeed;
								if (num4 > 8f)
								{
									num4 *= 0.13f;
								}
								vector += associatedBike.bikeTransformForward * 3.25f * num4;
							}
						}
					}
					vector.y = 0f;
					forceSumToBeAppliedEachUpdate += vector;
				}
			}
		}
	}
}
