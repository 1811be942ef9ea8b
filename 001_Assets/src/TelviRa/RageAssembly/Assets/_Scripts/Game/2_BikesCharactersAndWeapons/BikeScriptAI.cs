/*
 * Runs the per-physics-step driving for an AI-controlled bike. It damps sideways drift and yaw
 * spin, sets wheel motor torque for thrust or braking, and picks steering and strafe from the
 * controller's active driving algorithm. It can also add rubber-band speed matching toward a
 * nearby rider. BikeBehaviorAISupplement is the entry point: it clears
 * forceSumToBeAppliedEachUpdate, lets the steering and attraction methods add to it, then applies
 * the total once as a velocity change. SetupReferences must run first, because nearly every method
 * reads the bike, actor and controller it stores. The attraction code reads the nearest-player
 * fields as GetNearestPlayerOrAlly last left them.
 */
using System;
using UnityEngine;
using Pathfinding;
using Game.SaveData;

/// <summary>
/// SetupReferences links this component and its AIBikeController both ways, so the controller can
/// reach this instance through bikeScriptAI.
/// </summary>
public class BikeScriptAI : MonoBehaviour {

#region Class_Stuff
	/// <summary>
	/// Sideways velocity multiplier used by ApplyHorizontalDragForce; the Easy aggression level
	/// also uses this value.
	/// </summary>
	private const float HorizontalDragMultiplier = 0.95f;
	/// <summary>
	/// Overwrites the per-bike sideways drag on every call of ApplyHorizontalLinearDragForce, so
	/// 10% of sideways speed is removed each step. The VeryEasy aggression level also uses this
	/// value.
	/// </summary>
	private const float AI_DBGHorizontalDragOverride = 0.9f;
	private const float FakeRearTireDriveMultiplier = 4.0f;
	/// <summary>
	/// Forward speed below which brake or reverse input applies no negative torque, unless
	/// allowReverse is set.
	/// </summary>
	private const float AutoBrakeThreshold = 4.0f;
	/// <summary>
	/// Negative motor torque at full brake or reverse input; an input of 0.5 gives -3000 on each
	/// driven wheel.
	/// </summary>
	private const float MaxAISlowDownTorque = 6000.0f;
	/// <summary>
	/// Only used as the attraction multiplier (20) when an enemy AI is ahead of its target.
	/// </summary>
	private const float MinForwardSpeedForFullStrafe = 20.0f;
	/// <summary>
	/// Halves steering torque while airborne, compared with the plain 100x strafe multiplier.
	/// </summary>
	private const float InAirSteeringMultiplier = 0.5f;


	public float HandBrakeRearTireReverseStrafeMultiplier = 35.0f;
	/// <summary>
	/// Replaced by AI_DBGHorizontalDragOverride on every drag pass, so this starting value is never
	/// used in the math.
	/// </summary>
	private float AI_playerHorizontalDragMultiplierForCurrentBike = 0.96f;
	/// <summary>
	/// With 2.0, yaw drag per step equals the square of the local yaw rate (see
	/// ApplyAngularDragAroundYAxis).
	/// </summary>
	private float AIAngularYAxisDragMultiplier = 2.0f;
	/// <summary>
	/// Front-wheel torque at full gas; nitro replaces it with 1.35x, which is 4050, whatever the
	/// gas input.
	/// </summary>
	private float maxMotorTorqueForAI = 3000.0f;
	/// <summary>
	/// RPM limit checked on both wheels; if either wheel is above it, front torque is cut to zero
	/// for that step.
	/// </summary>
	private float MaxFrontWheelRPM = 8000;
    /// <summary>
    /// Scales the combat angle tolerance; it is 0.9 to 1.1 depending on mission difficulty, and 1.0
    /// when the mission value is unrecognised.
    /// </summary>
    private float horizontalEngagementAggression = 1.0f;


    /// <summary>
    /// Evaluated at forward speed / 100 and clamped to 0..1 to scale ground steering in all three
    /// steering methods.
    /// </summary>
    [SerializeField]
	[Tooltip("How much a player can steer, based on the forwardspeed of his bike. This has no effect on AI-controlled bikes.")]
	private AnimationCurve playerSteerCurve;

	/// <summary>
	/// Evaluated at forward speed / 100 and clamped to 0..1 to scale strafe force in the obstacle
	/// and path methods.
	/// </summary>
	[SerializeField]
	[Tooltip("How much a player can strafe, based on the forwardspeed of his bike. This has no effect on AI-controlled bikes.")]
	private AnimationCurve playerStrafeCurve;

	/// <summary>
	/// Common scale for both turn torque and strafe force; a factor of 1.0 becomes 100 before the
	/// curve and air multipliers.
	/// </summary>
	private float AIStrafeMultiplierOfCurrentBike = 100.0f;
	/// <summary>
	/// Divisor that maps forward speed to the 0..1 input of both curves; at speeds above 100 the
	/// curve is sampled past its end.
	/// </summary>
	private float MaxForwardSpeedForStrafeAndSteerCurves = 100.0f;
	/// <summary>
	/// With brake input b, the turn becomes turn * (1 + 3b), so a full brake quadruples it.
	/// </summary>
	private float HandBrakeSteeringMultiplier = 3.0f;
	public float MaxSpeed = 100.0f; //Should match the MaxForwardSpeed of the fastest bike the level will support.
	/// <summary>
	/// Along-track push strength in MagnetingPlayerAttraction. Enemy AI set it to 5 when behind and
	/// 20 when ahead. Cops and allies keep its last value, which starts at 20.
	/// </summary>
	private float blackHoleAttractionMultiplier = 20f;
	/// <summary>
	/// Flipped on every DriveOnPathSteerStrafe call, so the direction to the path target is
	/// recomputed on every other call.
	/// </summary>
	private bool onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate = true;
	/// <summary>
	/// Cached, normalized local XZ direction to the path target. A zero value forces a recompute on
	/// the next call.
	/// </summary>
	private Vector2 unitVecTowardTargetForDrivingOnPath = Vector2.zero;

    /// <summary>
    /// The combat reaction delay is drawn uniformly from this range, in seconds.
    /// </summary>
    private float minCombatReactionTime = 0.12f;
    private float maxCombatReactionTime = 0.2f;

	/// <summary>
	/// Serialized, but SetupReferences overwrites it with the actor's own controller.
	/// </summary>
	[SerializeField] private AIBikeController aiBikeController;
	/// <summary>
	/// Nitro-zone state from the previous check, so SetNitro is only called when the state changes.
	/// </summary>
	public bool wasInNitroZone = false;
	#endregion

	#region PrivateVars

 		private RRActor associatedActor;
		private RRBike associatedBike;
		private Transform associatedBikeTransform;

		/// <summary>
		/// Holds strafe and attraction velocity changes until one AddForce at the end of the step;
		/// it is cleared at the start of every step.
		/// </summary>
		private Vector3 forceSumToBeAppliedEachUpdate = Vector3.zero;
		private bool firstFixedUpdateRun = false;
	
		/// <summary>
		/// Forward speed captured once per step so that drag, braking, steering curves and
		/// attraction all use the same value.
		/// </summary>
		private float thisBikeForwardSpeed;
		private ActorAISettings actorAISetupScript; //contains the engage and retreat triggers for desired engagement radius and speed up triggers
	
	#region inTheZone
	/// <summary>
	/// Strafe input in about -1..1; DriveOnPathSteerStrafe sets it from the turning factor, and
	/// AvoidObstaclesSteerStrafe reads it as it was left.
	/// </summary>
	public float strafingFactorOneToNegativeOne = 0.0f;
	/// <summary>
	/// Turn input in about -1..1; it is written to the AI steering input every time
	/// SteerStrafeForwardGear runs.
	/// </summary>
	public float turningFactorOneToNegativeOne = 0.0f;
	#endregion

	#region combatVars
		/// <summary>
		/// True when the combat target lies on positive local x (to the right) of this bike.
		/// </summary>
		private bool playerBikeToRight;
		/// <summary>
		/// Signed yaw angle in degrees between this bike's heading and the target's heading, both
		/// flattened onto the XZ plane.
		/// </summary>
		private float angleBetweenBikes;
	#endregion

	/// <summary>
	/// Nearest AI bike from the controller's detector, refreshed by GetClosestAIBike.
	/// </summary>
	private RRBike nearestAIBikeScript;
	private string debugTextOutput = string.Empty;
	/// <summary>
	/// Null when no other living player or ally exists; the attraction code then has no target to
	/// use.
	/// </summary>
	private RRBike nearestPlayerOrAllyBikeScript = null;
	/// <summary>
	/// Keeps its previous value when the dot-product check is exactly zero.
	/// </summary>
	private bool isInFrontOfPlayerOrAlly = false;
	private bool isInFrontOfClosestAIBiker = false;

	/// <summary>
	/// Absolute distance along the nearest player's or ally's forward axis, not height.
	/// </summary>
	public float nearestPlayerOrAllyVerticalDistance = 0.0f;
	public float forceSumForBikePushoff = 0.0f;
	/// <summary>
	/// Countdown in steps; while it is positive, the supplement forces full reverse and zero gas on
	/// the AI input writer.
	/// </summary>
	private int overrideFullBrakesAndNoGasForThisManyFixedUpdates;

	/// <summary>
	/// Lets brake and reverse input apply negative torque at speeds below AutoBrakeThreshold.
	/// </summary>
	[NonSerialized]
	public bool allowReverse = false;

	/// <summary>
	/// Set once by CheckIfBikeScriptAIIsReady.
	/// </summary>
	[NonSerialized]
	public bool runAIFixedUpdate = false;

    /// <summary>
    /// Grows by Time.deltaTime only while a new combat steering value is waiting to be accepted.
    /// </summary>
    private float timeSinceLastCombatSteeringChange = 0.0f;
    private float currentCombatReactionTime = 0.0f;
    private float lastCombatSteeringTorque = 0.0f;
    /// <summary>
    /// Reset when combat starts or after 1.55 s. DriveOnPathSteerStrafe only allows
    /// handbrake-boosted steering while it is under 1.6.
    /// </summary>
    public float timeSinceLaneChange = 0.0f;


    #endregion

	#region Methods

	#region SetupMethods() 
		/// <summary>
		/// Must run before any other method; the controller comes from the actor's
		/// UnchangingElements, not from the inspector.
		/// </summary>
		public void SetupReferences(RRActor actor, RRBike bikeScript) {
			associatedActor = actor;
			associatedBike = bikeScript;
            actorAISetupScript = associatedActor.GetComponent<ActorAISettings>();
            associatedBikeTransform = transform;
			aiBikeController = associatedActor.UnchangingElements.myAIBikeController;
			aiBikeController.bikeScriptAI = this;
		}

		/// <summary>
		/// Calls SetNitro only on a change: true when the bike enters the zone, false when it
		/// leaves. Steady states cost nothing.
		/// </summary>
		public void CheckIfWeShouldShowNitroGraphics() {
			if ( aiBikeController.inNitroZone ) {
				if ( !wasInNitroZone ){
					associatedBike.SetNitro(true);
				}
			}
			else {
				if ( wasInNitroZone ){
					associatedBike.SetNitro(false);
				}
			}
			wasInNitroZone = aiBikeController.inNitroZone;
		}



		/// <summary>
		/// The first call clears reverse gear and sets the ready flag; later calls do nothing.
		/// </summary>
		public void CheckIfBikeScriptAIIsReady() {
			if ( !runAIFixedUpdate ) {
				associatedBike.isInReverseGear = false;
				runAIFixedUpdate = true;
			}
		}

        // Check if bike is currently colliding with actors.  If we're running into a player AI
        // will adapt controls to cover only half of the bike of the player.
        public void AreWeCollidingWithAPlayer()
        {
            // For each bike this one is touching that belongs to a player, if both 10-unit forward
            // lines on the ground plane cross, this bike is rotated toward part of the heading
            // difference.
            for (int i = 0; i < associatedBike.bikeTransformsWeAreCurrentlyCollidingWith.Count; i++)
            {
                Transform transform = associatedBike.bikeTransformsWeAreCurrentlyCollidingWith[i];
                // Expects every transform in the collision list to carry an RRBike.
                RRBike bike = transform.GetComponent<RRBike>();
                if (bike.AssociatedActor.IsPlayer)
                {

                    // Both forwards are flattened to XZ so pitch does not affect the yaw angle.
                    float angle = RRUtility.AngleSigned(
                            new Vector3(associatedBike.bikeTransformForward.x, 0, associatedBike.bikeTransformForward.z),
                            new Vector3(bike.bikeTransformForward.x, 0, bike.bikeTransformForward.z), Vector3.up);

                    Vector3 bikeIPos = new Vector3(associatedBike.transform.position.x, 0.0f, associatedBike.transform.position.z);
                    // The y value is zeroed after adding forward, because a pitched bike's forward
                    // has a y part.
                    Vector3 bikeIEndLine = bikeIPos + (associatedBike.bikeTransformForward * 10.0f);
                    bikeIEndLine.y = 0;

                    Vector3 bikePos = new Vector3(bike.transform.position.x, 0.0f, bike.transform.position.z);
                    Vector3 bikeEndLine = bikePos + (bike.bikeTransformForward * 10.0f);
                    bikeEndLine.y = 0;

                    // Segment test on the XZ plane; the rotation below only happens when the two
                    // projected heading lines cross within 10 units.
                    bool bDraw = Pathfinding.Polygon.Intersects(bikeIPos, bikeIEndLine, bikePos, bikeEndLine);
                    if (bDraw)
                    {
                        // Rotates by 53% of the signed heading difference in a single step; a 20
                        // degree difference gives a 10.6 degree MoveRotation about this bike's up
                        // axis.
                        float torqueAmountForBothBikes = angle * 0.53f;

                        associatedBike.Rigidbody.MoveRotation(associatedBike.Rigidbody.rotation * Quaternion.AngleAxis(torqueAmountForBothBikes, associatedBike.transform.up));
                    }

                }
            }
        }

        
		/// <summary>
		/// Order matters: clear the accumulator, cache speed, apply drag, steer, apply the brake
		/// override, add attraction, apply the accumulated force once, then apply float-zone
		/// limits.
		/// </summary>
		public void BikeBehaviorAISupplement() {
			// In online mode nothing here runs: no drag, no steering and no forces.
			if ( OnlineMultiplayerController.onlineModeOn ) {
				return;
			}

			if ( RRDebug.ShowAIStates ) {
				debugTextOutput = string.Empty;
			}
			if(!firstFixedUpdateRun && this.enabled) {
				firstFixedUpdateRun = true;
			}

			#region ExternalForceSummation
			// Must happen before any steering or attraction code adds to it, or the previous
			// step's force would be applied again.
			forceSumToBeAppliedEachUpdate = Vector3.zero; // clear it out, all things below add to it
			#endregion
			
			#region QuickAssignments
			thisBikeForwardSpeed = associatedBike.ForwardSpeed;
			#endregion		
			
			#region Drag
			// Drag rewrites the rigidbody velocity directly, so it runs before the strafe and
			// attraction forces are added.
			ApplyHorizontalLinearDragForce();
			ApplyAngularDragAroundYAxis();
			#endregion
			
			
			#region MovementForces
            // Only the NORMAL and STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT states steer; every
            // other state only releases the rigidbody constraints.
            if (associatedBike.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL || associatedBike.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT)
            {
                AIActorDrivingTurningAndStrafing();
                AreWeCollidingWithAPlayer();
            }
            else
            {
                associatedBike.Rigidbody.constraints = RigidbodyConstraints.None;
            }
            // Speed matching only runs while the controller asks for rubber-banding and the bike
            // is not near the finish line.
            if ( aiBikeController.applyRubberbanding && !aiBikeController.amICloseToTheFinishLine) {
				MagnetingPlayerAttraction();
			}

			// Runs after thrust and braking have already read the controller this step; it only
			// writes the AI input writer.
			if ( overrideFullBrakesAndNoGasForThisManyFixedUpdates > 0 ) {
				associatedActor.ActorController.AIInputWriter.Reverse.Value = 1f;
				associatedActor.ActorController.AIInputWriter.Gas.Value = 0f;
				--overrideFullBrakesAndNoGasForThisManyFixedUpdates;
			}

			CheckIfWeShouldShowNitroGraphics();
			
			// VelocityChange ignores mass, so each unit of the sum adds one unit of speed this
			// step.
			if(forceSumToBeAppliedEachUpdate != Vector3.zero) {
				associatedBike.Rigidbody.AddForce(forceSumToBeAppliedEachUpdate, ForceMode.VelocityChange);
			}

			ApplyAdditionalVelocityPhysics();
			
			#endregion
			
			if ( RRDebug.ShowAIStates ) {
				UpdateBikeAIDebugTextMesh();
			}
		}

		/// <summary>
		/// Runs only in a floating zone, after a while airborne, and when the actor can still
		/// drive. It raises a steeper fall to AIFloatZoneMaxFallSpeed: with a limit of -10, a y of
		/// -25 becomes -10. Below forward speed 70 it adds 2 units of speed along the bike's
		/// forward each step.
		/// </summary>
		private void ApplyAdditionalVelocityPhysics() {
			if ( associatedBike.InAirForAwhile && aiBikeController.IsAIInFloatingZone && aiBikeController.Actor.currentCapabilityState != RRActor.CapabilityState.STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE) {
				if ( associatedBike.Rigidbody.velocity.y < aiBikeController.AIFloatZoneMaxFallSpeed ) {
					var clampedVelocity = associatedBike.Rigidbody.velocity;
					associatedBike.Rigidbody.velocity = new Vector3(clampedVelocity.x, aiBikeController.AIFloatZoneMaxFallSpeed, clampedVelocity.z);
				}

				if ( associatedBike.ForwardSpeed < 70.0f ) {
					associatedBike.Rigidbody.velocity += associatedBike.bikeTransformForward * 2.0f;
				}
			}
		}

		/// <summary>
		/// Scans every actuated player and ally except this actor and the dead. It keeps the
		/// smallest squared distance on the bike, then works out whether this bike is ahead of that
		/// rider and whether it is within 200 units.
		/// </summary>
		public void GetNearestPlayerOrAlly() {

			nearestPlayerOrAllyVerticalDistance = 0;
			associatedBike.nearestPlayerOrAllySqrDistance = float.MaxValue;
			nearestPlayerOrAllyBikeScript = null;

			var actorsWePlayWith = RRActor.AllActuatedPlayersAndAllies;
			for ( int i = 0; i < actorsWePlayWith.Count; ++i ) {
				if ( actorsWePlayWith[i] != associatedActor && actorsWePlayWith[i].HealthTracker.isAlive ) {
					var thePlayerOrAlliesTransform = actorsWePlayWith[i].VehicleTransform;
					var sqrDistance = (thePlayerOrAlliesTransform.position - associatedBike.bikePosition).sqrMagnitude;
					// Uses a strict comparison, so on a tie the earlier actor in the list is kept.
					if ( associatedBike.nearestPlayerOrAllySqrDistance > sqrDistance ) {
						associatedBike.nearestPlayerOrAllySqrDistance = sqrDistance;
						nearestPlayerOrAllyBikeScript = actorsWePlayWith[i].Bike;
					}
				}
			}

			associatedBike.isWithin200UnitsOfPlayerOrAlly = false;
			if ( nearestPlayerOrAllyBikeScript != null ) {
				// Projects the offset to the other rider onto that rider's forward. A positive
				// value means the rider is ahead of this bike, so this bike is behind. Zero leaves
				// isInFrontOfPlayerOrAlly unchanged.
				var positionCheck = Vector3.Dot(nearestPlayerOrAllyBikeScript.bikePosition - associatedBike.bikePosition, nearestPlayerOrAllyBikeScript.bikeTransformForward);
				if (positionCheck > 0.0f) {
					isInFrontOfPlayerOrAlly = false;
				} else if (positionCheck < 0.0f) {
					isInFrontOfPlayerOrAlly = true;
				}

				nearestPlayerOrAllyVerticalDistance = Mathf.Abs(positionCheck);
				// Compares against 40000, because the stored distance is squared.
				if (associatedBike.nearestPlayerOrAllySqrDistance < (200 * 200)) {
					associatedBike.isWithin200UnitsOfPlayerOrAlly = true;
				}
			}
		}

        /// <summary>
        /// Scales local sideways velocity by 0.95 and writes the world velocity, but leaves
        /// associatedBike.localVelocity as it was.
        /// </summary>
        private void ApplyHorizontalDragForce()
        {
            // A local variable of the current Velocity.x multiplied by the drag combined with the (Transformed back to WorldSpace) current velocity.y and velocity.z
            //. This is used as the current bikes velocity.
            var clampedMomentum = (associatedBike.localVelocity.x * HorizontalDragMultiplier);
            associatedBike.Rigidbody.velocity = associatedBikeTransform.TransformDirection(new Vector3(clampedMomentum, associatedBike.localVelocity.y, associatedBike.localVelocity.z));
        }

        /// <summary>
        /// A sideways local speed of 5 becomes 4.5. localVelocity is written back so that later
        /// reads in this step see the damped value.
        /// </summary>
        private void ApplyHorizontalLinearDragForce()
        {
            // A local variable of the current Velocity.x multiplied by the drag combined with the (Transformed back to WorldSpace) current velocity.y and velocity.z
            //. This is used as the current bikes velocity.
            AI_playerHorizontalDragMultiplierForCurrentBike = AI_DBGHorizontalDragOverride;

            var clampedMomentum = (associatedBike.localVelocity.x * AI_playerHorizontalDragMultiplierForCurrentBike);

            associatedBike.localVelocity = new Vector3(clampedMomentum, associatedBike.localVelocity.y, associatedBike.localVelocity.z);
            associatedBike.Rigidbody.velocity = associatedBikeTransform.TransformDirection(associatedBike.localVelocity);
        }

        /// <summary>
        /// Only while the airborne timer is ticking and the bike is rising. The drag is quadratic
        /// in upward speed and clamped so it can stop the rise but never reverse it. At y = 4 and a
        /// multiplier of 0.1, drag is 0.8, leaving 3.2.
        /// </summary>
        private void ApplyVerticalLinearDragForceToBikeInAir() {
			
			if(associatedBike.BikeInAirTimerTicking && associatedBike.localVelocity.y > 0.0f) {

				/// Linear Drag is the Proper Speed Drag Formula
				/// DragForce = SpeedOfBike * SpeedOfBike * 0.5f * VerticalDragMultiplier

				var dragFormulaForSpeedOfBikeInAir = associatedBike.localVelocity.y * associatedBike.localVelocity.y * 0.5f * associatedBike.PlayerVerticalDragMultiplier;
				
				associatedBike.localVelocity = new Vector3(associatedBike.localVelocity.x, Mathf.Max(0.0f, associatedBike.localVelocity.y - dragFormulaForSpeedOfBikeInAir), associatedBike.localVelocity.z);
				associatedBike.Rigidbody.velocity = associatedBikeTransform.TransformDirection(associatedBike.localVelocity);
			}
		}


		/// <summary>
		/// Quadratic yaw drag that keeps the sign and never overshoots past zero. With the
		/// multiplier at 2, a rate of 0.3 becomes 0.21 and 0.5 becomes 0.25, the largest value
		/// kept. Any rate of 1 or more drops to 0 in one step.
		/// </summary>
		private void ApplyAngularDragAroundYAxis() {
			// AngularDrag = SpeedOfBike * SpeedOfBike * Multiplier

			Vector3 bikeAngularMomentum = associatedBikeTransform.InverseTransformDirection(this.associatedBike.Rigidbody.angularVelocity);
			float dragFormulaForTurningOfBike = bikeAngularMomentum.y * bikeAngularMomentum.y * 0.5f * AIAngularYAxisDragMultiplier;
			float clampedMomentum;
			if (bikeAngularMomentum.y > 0f)
			{
				// The two branches make the clamp stop at zero from either side instead of
				// flipping the spin direction.
				clampedMomentum = Mathf.Max(0f, bikeAngularMomentum.y - dragFormulaForTurningOfBike);
			}
			else
			{
				clampedMomentum = Mathf.Min(0f, bikeAngularMomentum.y + dragFormulaForTurningOfBike);
			}

			this.associatedBike.Rigidbody.angularVelocity = this.associatedBikeTransform.TransformDirection(new Vector3(bikeAngularMomentum.x, clampedMomentum, bikeAngularMomentum.z));
		}

		/// <summary>
		/// Drives only the front wheel; the rear motor torque is zeroed here and may then be set
		/// negative by ApplyBrakesToAI in the same step.
		/// </summary>
		private void ApplyForwardThrustToAI() {
			var realMotorTorqueBaseForBike = maxMotorTorqueForAI;
			var totalMotorTorque = realMotorTorqueBaseForBike * associatedActor.ActorController.Gas.Value;

			if ( associatedBike.IsNitroOn ) {
				// Nitro ignores the gas input entirely.
				totalMotorTorque = realMotorTorqueBaseForBike * 1.35f;
			}

				associatedBike.wheelColliderFront.motorTorque = totalMotorTorque;
				associatedBike.wheelColliderRear.motorTorque = 0;
            if ( associatedBike.wheelColliderFront.rpm > MaxFrontWheelRPM ){
				associatedBike.wheelColliderFront.motorTorque = 0;
			}

			// A spinning rear wheel also cuts front torque, so wheel spin at either end stops
			// acceleration for that step.
			if ( associatedBike.wheelColliderRear.rpm > MaxFrontWheelRPM ) {
				associatedBike.wheelColliderFront.motorTorque = 0;
			}
        }

        /// <summary>
        /// Runs after the thrust step, so any negative torque it writes replaces the thrust
        /// torques. Positive gas leaves them in place.
        /// </summary>
        private void ApplyBrakesToAI()
        {
            var theControllerGasValue = associatedActor.ActorController.Gas.Value;

            if (theControllerGasValue > 0.0f)
            {
                return;
            }

            var theControllerReverseValue = associatedActor.ActorController.Reverse.Value;

            // Reverse input near standstill applies no torque at all unless allowReverse is set.
            if (theControllerReverseValue > 0.0f && thisBikeForwardSpeed < AutoBrakeThreshold && allowReverse == false)
            {
                return;
            }

            // Brake and reverse are not added together; the larger of the two sets the torque.
            var largestBrakeReverseValueFromController = Mathf.Max(associatedActor.ActorController.Brake.Value, theControllerReverseValue);
            
            if ( largestBrakeReverseValueFromController > 0.0f )
            {
                if (Mathf.Abs(thisBikeForwardSpeed) < AutoBrakeThreshold && allowReverse == false)
                {
                    return;
                }
                // Example: a brake of 0.5 and a reverse of 0.2 give -3000 on the rear wheel.
                associatedBike.wheelColliderRear.motorTorque = (largestBrakeReverseValueFromController * -MaxAISlowDownTorque);
                // The front wheel only gets braking torque while the rear wheel touches the
                // ground, or when reverse is allowed.
                if ( associatedBike.RearWheelState != RRBike.WheelStates.IN_AIR ||allowReverse ) {
                    associatedBike.wheelColliderFront.motorTorque = (largestBrakeReverseValueFromController * -MaxAISlowDownTorque);
                } else {
                    associatedBike.wheelColliderFront.motorTorque = 0;
                }
            }
		}


		/// <summary>
		/// Sets the combat aggression from the current mission, then applies thrust, braking and
		/// steering in that order. With no mission, the last aggression value stays in effect.
		/// </summary>
		private void AIActorDrivingTurningAndStrafing() {
			var theCurrentMission = RRGameMode.Current.CurrentMission;
			if ( theCurrentMission ) {
				switch ( theCurrentMission.AIBikeHorizontalEngagementAggression ) {
					case RRMission.AIHorizontalEngagementAggression.VeryEasy: {
						horizontalEngagementAggression = AI_DBGHorizontalDragOverride;
						break;
					}
					case RRMission.AIHorizontalEngagementAggression.Easy: {
						horizontalEngagementAggression = HorizontalDragMultiplier;
						break;
					}
					case RRMission.AIHorizontalEngagementAggression.Hard: {
						horizontalEngagementAggression = 1.05f;
						break;
					}
					case RRMission.AIHorizontalEngagementAggression.VeryHard: {
						horizontalEngagementAggression = 1.10f;
						break;
					}
					default: {
						horizontalEngagementAggression = 1.00f;
						break;
					}
				}
			}


			ApplyForwardThrustToAI();
			ApplyBrakesToAI();

			// required so that combat driving controls don't inhibit turning in air.  Also
			// allows the AI to maintain a rotation in the air based on where combat wants him to go.
			if (associatedBike.InAirForAwhile == false)
            {
                // Grounded bikes always steer. Airborne bikes only steer with air multipliers once
                // 1.35 s have passed since the last kick, or if there has been no kick, when
                // momentWhenKickedLast is 0.
                SteerStrafeForwardGear();
            }
            else if (associatedBike.InAirForAwhile == true)
            {

                if (associatedBike.momentWhenKickedLast == 0 || Time.time > associatedBike.momentWhenKickedLast + 1.35f)
                {
                    SteerStrafeForwardGear(true);
                }
            }
		}


		/// <summary>
		/// Keeps a lateral spacing from the magnet target based on melee range. It turns away when
		/// closer than 30% of the range, toward the target when beyond 120%, and otherwise matches
		/// heading. Without a target it switches the controller to DriveOnPath and returns 0.
		/// </summary>
		private float CombatAISteerStrafe(bool areWeInTheAir, out float strafeForce) {
			float turnAmount = 0.0f;
			strafeForce = 0.0f;

			if ( aiBikeController.isMagnetingATarget && aiBikeController.targetBikeTransformWeAreMagneting != null) {
				//Target biketransform is in order of the nearest bikes.. nearest bike first.
				var adjustingForBikeAndPlayerRadius = aiBikeController.targetBikeTransformWeAreMagneting;
                

                playerBikeToRight = false;
				if( aiBikeController.bestMeleeWeapon == null ) {
					return turnAmount;
				}

				if(aiBikeController.bikeOnBikeTransformsInsideDistanceTrigger.Count == 0) {
					return turnAmount;
				}

				float bikeRadius = aiBikeController.bikeWidth * 0.5f;

				float radiusOfAISweetSpotFromMeleeRange = aiBikeController.bestMeleeWeapon.weaponRange;

				Vector3 headOnCenterOfPlayerLane = associatedBikeTransform.position;
    
				// Lateral offset measured along the controller's road-center direction, not along
				// this bike's right axis.
				float colliderRadiusMinusDistanceFromAIToHisTarget = Vector3.Dot(adjustingForBikeAndPlayerRadius.position - headOnCenterOfPlayerLane, aiBikeController.directionToRoadCenterRouteRiderWillTake);

				Vector3 theClosestBikesLocalPos = associatedBike.bikeTransform.InverseTransformDirection(adjustingForBikeAndPlayerRadius.position - headOnCenterOfPlayerLane);


				if(theClosestBikesLocalPos.x > 0 ) {
                    playerBikeToRight = true;
                }


				// Offset minus half the bike width, clamped to 0..10. An offset of 6 with width 2
				// gives 5, and a pointer value of 0.5.
				float distanceFromHeadOnCenterOfPlayerLaneAIIsTryingToReach = Mathf.Clamp(Mathf.Abs(colliderRadiusMinusDistanceFromAIToHisTarget) - bikeRadius, 0.0f, 10.0f);
				float distanceFromSweetZonePointer = (distanceFromHeadOnCenterOfPlayerLaneAIIsTryingToReach / 10.0f);

				#region The Sweetspot Circle
				var unitVectorTowardsAI = adjustingForBikeAndPlayerRadius.forward;
				angleBetweenBikes = RRUtility.AngleSigned(new Vector3(associatedBike.bikeTransformForward.x , 0, associatedBike.bikeTransformForward.z), new Vector3(unitVectorTowardsAI.x, 0, unitVectorTowardsAI.z), Vector3.up);

				// The tolerance shrinks linearly with the pointer: a pointer of 0.5 gives 5
				// degrees, and 1.0 gives 0 degrees, before aggression scaling.
				var ensurePlayerIsAlwaysLessThanToomuch = 10.0f - (10.0f * distanceFromSweetZonePointer); // This allows an AIBike to reduce overcorrecting when farther away.

                ensurePlayerIsAlwaysLessThanToomuch *= horizontalEngagementAggression;

				// Example: with a weapon range of 4, a distance under 1.2 turns away and a
				// distance over 4.8 turns toward the target.
				if (distanceFromHeadOnCenterOfPlayerLaneAIIsTryingToReach < radiusOfAISweetSpotFromMeleeRange * 0.30 ) {
					if( playerBikeToRight ) {
						debugTextOutput =  "Turning left away from player\n";
						turnAmount = -0.07f;
					} else {
						debugTextOutput =  "Turning right away from player\n";
						turnAmount = 0.07f;
					}
					//AI IS TOO CLOSE, TURN TO SPACE OUT MORE
				} else if ( radiusOfAISweetSpotFromMeleeRange * 1.2f < distanceFromHeadOnCenterOfPlayerLaneAIIsTryingToReach ) {
                    if ( playerBikeToRight ) {
						debugTextOutput =  "Turning right toward player to engage\n";
						turnAmount = 0.1f;
					} else {
						debugTextOutput =  "Turning left toward player to engage\n";
						turnAmount = -0.1f;
					}
					 //AI IS TOO FAR, TURN TO GET CLOSER
				} else if (angleBetweenBikes > 1) {
                    turnAmount = (0.1f);
                    debugTextOutput =  "In sweetspot, maintain balance\n";
				} else if( angleBetweenBikes < -1) {
                    turnAmount = (-0.1f);
                    debugTextOutput =  "In sweetspot, maintain balance\n";
				}


                float playerTurnAmount = aiBikeController.targetBikeTransformWeAreMagneting.GetComponent<RRBike>().ActorController.Steering.Value;
                // && binds tighter than ||. The tolerance is halved when the target is to the
                // right and not steering left, or to the left and not steering right.
                if ( playerBikeToRight == true && playerTurnAmount > -0.01f || playerBikeToRight == false && playerTurnAmount < 0.01f) {
                    ensurePlayerIsAlwaysLessThanToomuch = 5.0f - (5.0f * distanceFromSweetZonePointer);
                }

                // A heading gap beyond the tolerance replaces every choice above with a ±0.4
                // rebalance.
                if ( angleBetweenBikes > ensurePlayerIsAlwaysLessThanToomuch ) {
					debugTextOutput =  "Turned too hard and rebalancing to the right\n";
					turnAmount = 0.4f;
				} else if( angleBetweenBikes < -ensurePlayerIsAlwaysLessThanToomuch ) {
					debugTextOutput = "Turned too hard and rebalancing to the left\n";
					turnAmount = -0.4f;
				}

				turningFactorOneToNegativeOne = turnAmount;
				// Called for its timing and debug-text side effects; turnAmount is not changed by
				// the result.
				if ( WaitingOnCombatReactionTime(turnAmount) ) {
					//Not ready to change, AI is waiting for combat reaction time to pass.
				} 
				#endregion


				if(areWeInTheAir) {
					turnAmount = turnAmount * AIStrafeMultiplierOfCurrentBike * InAirSteeringMultiplier;
				} else {
						// Ground scaling: 2.5 * 100 * curve. A turn of 0.1 with a curve value of
						// 0.8 gives 20.
						turnAmount = 2.5f * turnAmount * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerSteerCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
						if ( associatedActor.ActorController.AIInputWriter.Brake.Value > 0.0f ) {
							turnAmount += turnAmount * HandBrakeSteeringMultiplier * associatedActor.ActorController.AIInputWriter.Brake.Value;
						}
				}
				// Strafe is always three times the final turn amount.
				strafeForce = 10.0f * 0.3f * turnAmount;
			} else {
				aiBikeController.activeDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.DriveOnPath;
			}

			return turnAmount;
		}

        /// <summary>
        /// Returns false for zero or for an unchanged value. A new value is held back until the
        /// accumulated time passes a random 0.12 to 0.2 s delay; then it is accepted, the timer
        /// resets and a new delay is drawn.
        /// </summary>
        private bool WaitingOnCombatReactionTime(float steeringTorque)
        {
            if (steeringTorque == lastCombatSteeringTorque || steeringTorque == 0)
                return false;

            // The first delay is drawn lazily, because the field starts at zero.
            if ( currentCombatReactionTime == 0.0f ) {
                currentCombatReactionTime = UnityEngine.Random.Range(minCombatReactionTime, maxCombatReactionTime);
            }

            if (timeSinceLastCombatSteeringChange > currentCombatReactionTime)
            {
                lastCombatSteeringTorque = steeringTorque;
                timeSinceLastCombatSteeringChange = 0.0f;
                currentCombatReactionTime = UnityEngine.Random.Range(minCombatReactionTime, maxCombatReactionTime);
            }
            else
            {
    		    debugTextOutput = "Waiting On Combat Reaction Time";
                timeSinceLastCombatSteeringChange += Time.deltaTime;
                return true;
            }
            return false;
        }


		/// <summary>
		/// Uses the turning and strafing factors as they were left by other code, since this method
		/// does not set them. Strafe does not depend on whether the bike is airborne; turning does.
		/// </summary>
		private float AvoidObstaclesSteerStrafe(bool areWeInTheAir, out float strafeForce) {
			float turnAmount = 0.0f;
			strafeForce = 0.0f;

			strafeForce = strafingFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerStrafeCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
			if ( areWeInTheAir ) {
				turnAmount = turningFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * InAirSteeringMultiplier;
			} else {
				turnAmount = 1.5f * turningFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerSteerCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
				// Within 1.25 s of a kick, ground steering drops to 20%.
				if ( associatedBike.momentWhenKickedLast != 0 && Time.time <= associatedBike.momentWhenKickedLast + 1.25f ) {
					turnAmount *= 0.2f;
				}

				// A full brake input multiplies the turn by 4 (1 + 3 * 1).
				if ( associatedActor.ActorController.AIInputWriter.Brake.Value > 0.0f ) {
					turnAmount += turnAmount * HandBrakeSteeringMultiplier * associatedActor.ActorController.AIInputWriter.Brake.Value;
				}
			}

			return turnAmount;
		}

		/// <summary>
		/// Steers toward the controller's path target. The local x of the normalized direction,
		/// times 3.2, becomes the turning factor, clamped to ±1 normally or ±0.2 shortly after a
		/// kick. Strafe follows the same factor.
		/// </summary>
		private float DriveOnPathSteerStrafe(bool areWeInTheAir, out float strafeForce) {
			float turnAmount = 0.0f;
			strafeForce = 0.0f;


			// The direction is refreshed on alternate calls through the toggle below, or whenever
			// the cache is zero; otherwise last call's value is reused.
			if ( onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate || unitVecTowardTargetForDrivingOnPath == Vector2.zero ) {
				Vector3 driveTowardsBikePosLocalSpace = associatedBikeTransform.InverseTransformDirection(aiBikeController.targetPositionForDriveOnPath - associatedBikeTransform.position);
				unitVecTowardTargetForDrivingOnPath = new Vector2(driveTowardsBikePosLocalSpace.x , driveTowardsBikePosLocalSpace.z);
				// A target directly at the bike's position normalizes to zero, which forces a
				// refresh on the next call.
				unitVecTowardTargetForDrivingOnPath = unitVecTowardTargetForDrivingOnPath.normalized;
			}

			onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate = !onlyUpdateUnitVecTowardTargetForDrivingOnPathEveryOtherFixedUpdate;

			// Example: a target 45 degrees to the right gives x ≈ 0.707 and a factor of 2.26,
			// which the clamp then limits to 1.
			turningFactorOneToNegativeOne = 3.2f * unitVecTowardTargetForDrivingOnPath.x;

			if ( associatedBike.momentWhenKickedLast == 0 || Time.time > (associatedBike.momentWhenKickedLast + 1.25f) ) { 
				turningFactorOneToNegativeOne = Mathf.Clamp(turningFactorOneToNegativeOne, -1.0f, 1.0f);;
			} else {
				turningFactorOneToNegativeOne =  Mathf.Clamp(turningFactorOneToNegativeOne, -0.2f, 0.2f);
			}

			strafingFactorOneToNegativeOne = turningFactorOneToNegativeOne;
			// Strafe is halved while the rider is within half the drivable road radius of the road
			// center.
			if ( aiBikeController.maxDriveableRoadRadius * 0.5f > aiBikeController.distanceFromCenterOfRoadRouteRiderWillTake ) {
				strafingFactorOneToNegativeOne = turningFactorOneToNegativeOne * 0.5f;
			}

			// A zero factor leaves both the turn and the strafe at zero.
			if ( turningFactorOneToNegativeOne != 0 && strafingFactorOneToNegativeOne != 0 ) {
				strafeForce = strafingFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike * Mathf.Clamp01(playerStrafeCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
				turnAmount = turningFactorOneToNegativeOne * AIStrafeMultiplierOfCurrentBike;
				if ( areWeInTheAir ) {
					turnAmount *= InAirSteeringMultiplier;
				} else {
					// On the ground, a factor of 1 with a curve value of 1 gives 250 before the
					// handbrake boost.
					turnAmount *= 2.5f * Mathf.Clamp01(playerSteerCurve.Evaluate(thisBikeForwardSpeed / MaxForwardSpeedForStrafeAndSteerCurves));
					if ( associatedActor.ActorController.AIInputWriter.Brake.Value > 0.0f && timeSinceLaneChange < 1.6f ) {
						turnAmount += turnAmount * HandBrakeSteeringMultiplier * associatedActor.ActorController.AIInputWriter.Brake.Value;
					}
				}
			}

			aiBikeController.turnAmountDebug = turnAmount;
			return turnAmount;
		}

		/// <summary>
		/// Chooses steering by the controller's algorithm. Combat first updates lane indices from
		/// the target, then steers with the path method toward those lanes. Finally it writes the
		/// steering input, adds strafe along the bike's right axis, and applies the yaw change.
		/// </summary>
		private void SteerStrafeForwardGear(bool areWeInTheAir = false) {
			float turnAmount = 0.0f;
			float strafeForce = 0.0f;
			Vector3 forceAppliedPoint = associatedBike.bikeTransformRight; //this has to be computed here, bike transform isn't correct in starting fixed updates.

			switch ( aiBikeController.activeDrivingAlgorithm ) {
				case AIBikeController.CurrentAIDrivingAlgorithm.DriveOnPath: {
					// Leaving combat clears the last algorithm and the spacing interval, so the
					// next combat entry starts fresh.
					if ( aiBikeController.lastActiveDrivingAlgorithm == AIBikeController.CurrentAIDrivingAlgorithm.Combat ) {
						aiBikeController.lastActiveDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.None;
						aiBikeController.timeIntervalForChoosingSpacingNextToPlayer = 0.0f;
					}
					turnAmount = DriveOnPathSteerStrafe(areWeInTheAir, out strafeForce);
					break;
				}
				case AIBikeController.CurrentAIDrivingAlgorithm.Combat: {
					// Entering combat from any other algorithm restarts the lane-change timer.
					if ( aiBikeController.lastActiveDrivingAlgorithm != AIBikeController.CurrentAIDrivingAlgorithm.Combat ) {
						timeSinceLaneChange = 0.0f;
					}

					if ( aiBikeController.targetBikeTransformWeAreMagneting != null ) {
						// Both lane indices are taken from the target's own controller, relative
						// to this bike.
						aiBikeController.setExtendedLaneIndex(((RRActor)aiBikeController.targetParticipantWeAreMagneting).Bike.AIBikeController.GetLaneIndexNextToUsAssumingWeAreOnMainRoad(this.aiBikeController.bikeScript));
						aiBikeController.setLaneIndex(((RRActor)aiBikeController.targetParticipantWeAreMagneting).Bike.AIBikeController.GetLaneIndexAssumingWeAreOnMainRoad());

						if ( timeSinceLaneChange > 1.55f ) {
							timeSinceLaneChange = 0.0f;
						}
					}

					turnAmount = DriveOnPathSteerStrafe(areWeInTheAir, out strafeForce);
					break;
				}
				case AIBikeController.CurrentAIDrivingAlgorithm.AvoidingObstacles: {
					if ( aiBikeController.lastActiveDrivingAlgorithm == AIBikeController.CurrentAIDrivingAlgorithm.Combat ) {
						aiBikeController.lastActiveDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.None;
						aiBikeController.timeIntervalForChoosingSpacingNextToPlayer = 0.0f;
					}
					turnAmount = AvoidObstaclesSteerStrafe(areWeInTheAir, out strafeForce);
					break;
				}
				case AIBikeController.CurrentAIDrivingAlgorithm.None: {
					break;
				}
				default: {
					break;
				}
			}



			// In AvoidingObstacles and None, this writes whatever turning factor was left from
			// earlier steps.
			associatedActor.ActorController.AIInputWriter.Steering.Value = turningFactorOneToNegativeOne;

			// Strafe values of 0.001 or less are dropped instead of being added to the
			// accumulator.
			if ( Mathf.Abs(strafeForce) > 0.001f ) {
				forceSumToBeAppliedEachUpdate = forceSumToBeAppliedEachUpdate + forceAppliedPoint * strafeForce;
			}



                // Applied on every call, including a zero turn. VelocityChange makes it an
                // immediate yaw change, which the next step's yaw drag then damps.
                associatedBike.Rigidbody.AddRelativeTorque(Vector3.up * turnAmount, ForceMode.VelocityChange);



            if (RRDebug.ShowAIStates ) {
				debugTextOutput += "Steering: " +turnAmount + "\nStrafe Force: " + strafeForce + "\n";
			}
		}

		/// <summary>
		/// Finds the nearest AI bike in detector range. The ahead or behind flag is only refreshed
		/// when that bike is closer than the nearest player or ally. The squared distance is
		/// returned either way.
		/// </summary>
		private float GetClosestAIBike() {
			float sqrDistanceToClosestBike;
			nearestAIBikeScript = RRUtility.GetNearestBike(aiBikeController.nearbyAIBikeDetectorScript.AIBikesInRange, associatedBike.bikePosition, out sqrDistanceToClosestBike); 

			if( sqrDistanceToClosestBike < associatedBike.nearestPlayerOrAllySqrDistance ) {
				if ( nearestAIBikeScript != null ) {
					// Same projection as in GetNearestPlayerOrAlly: positive means the other AI
					// bike is ahead of this one.
					var positionCheck = Vector3.Dot(nearestAIBikeScript.bikePosition - associatedBike.bikePosition, nearestAIBikeScript.bikeTransformForward);
					if (positionCheck > 0.0f) {
						isInFrontOfClosestAIBiker = false;
					} else if (positionCheck < 0.0f) {
						isInFrontOfClosestAIBiker = true;
					}
				}
			} else {
				//AI does not need to check, the player or Ally is closer.
			}

			return sqrDistanceToClosestBike;
		}
	
		/// <summary>
		/// Shows the controller's state text; this class's own debugTextOutput is not displayed
		/// here.
		/// </summary>
		private void UpdateBikeAIDebugTextMesh() {
			if ( aiBikeController.textMeshToShowAIState != null ) {
				aiBikeController.textMeshToShowAIState.text = aiBikeController.textToShowAIStateFromAIBikeController; 
			}
		}

		/// <summary>
		/// Attraction is skipped entirely below this forward speed.
		/// </summary>
		private const float MinForwardSpeedForCombat = 30.0f;

		/// <summary>
		/// Rubber-bands this bike against one chosen rider within 60 units, with forces kept on the
		/// XZ plane. Enemies use the nearest player or ally. Non-ally cops use that rider only if
		/// it is nearer than the nearest AI bike; allies always use the nearest AI bike.
		/// </summary>
		private void MagnetingPlayerAttraction() {
			if ( thisBikeForwardSpeed < MinForwardSpeedForCombat ) {
				return;
			}

			float sqrDistanceToClosestBike = GetClosestAIBike();

			// Both distances are squared, so 3600 is 60 units.
			if ( associatedBike.nearestPlayerOrAllySqrDistance > 60.0f * 60.0f && sqrDistanceToClosestBike > 60.0f * 60.0f) {
				return;
			}

			RRBike bikeToModifySpeedFor = null;
			bool isInFrontOfTargetToModifySpeedFor = false;
			float sqrDistanceToTargetBikToModifySpeedFor = 0.0f;

			// Enemy AI: only a player or ally within 60 units counts. The push is weaker (5) when
			// this bike is behind, and stronger (20) when it is ahead.
			if ( !associatedActor.isThisACop && !associatedActor.IsAllyOfPlayer ) {
				//Use Player or Closest to Player
				if ( associatedBike.nearestPlayerOrAllySqrDistance > 60.0f * 60.0f ) {
					return;
				} else {
					bikeToModifySpeedFor = nearestPlayerOrAllyBikeScript;
					isInFrontOfTargetToModifySpeedFor = isInFrontOfPlayerOrAlly;
					sqrDistanceToTargetBikToModifySpeedFor = associatedBike.nearestPlayerOrAllySqrDistance;
					if ( isInFrontOfPlayerOrAlly == false ) {
						blackHoleAttractionMultiplier = 5.0f;
					} else {
						blackHoleAttractionMultiplier = MinForwardSpeedForFullStrafe;
					}
				}
			} else if ( associatedActor.isThisACop || associatedActor.IsAllyOfPlayer || associatedActor.allegiance == RRParticipant.Allegiance.Assassin ) {
				//Use AI Closest to Player and Closest to diff. AI

				if ( associatedActor.IsAllyOfPlayer == false && associatedBike.nearestPlayerOrAllySqrDistance < sqrDistanceToClosestBike ) {
					bikeToModifySpeedFor = nearestPlayerOrAllyBikeScript;
					isInFrontOfTargetToModifySpeedFor = isInFrontOfPlayerOrAlly;
					sqrDistanceToTargetBikToModifySpeedFor = associatedBike.nearestPlayerOrAllySqrDistance;
				} else {
					bikeToModifySpeedFor = nearestAIBikeScript;
					isInFrontOfTargetToModifySpeedFor = isInFrontOfClosestAIBiker;
					sqrDistanceToTargetBikToModifySpeedFor = sqrDistanceToClosestBike;
				}
			}

			if(bikeToModifySpeedFor != null) {
				// No speed matching while the chosen rider has nitro on.
				if ( bikeToModifySpeedFor.IsNitroOn == true ) {
					return;
				}

				Vector3 downhillForce = Vector3.zero;
				float speedOfBikeAddToSpeed = 1;

				// When this bike is behind, it is pushed along the target's forward by 1.2 *
				// multiplier (5 * 1.2 = 6). If it is more than 5% faster than the target, a
				// backward brake is also applied; it gets stronger as the target gets closer, in
				// bands at 7, 12 and 25 units.
				if( isInFrontOfTargetToModifySpeedFor == false ) {
					//Player needs to slow down in front of AI
					downhillForce = bikeToModifySpeedFor.bikeTransformForward * blackHoleAttractionMultiplier * speedOfBikeAddToSpeed * 1.2f;
					if ( thisBikeForwardSpeed > bikeToModifySpeedFor.ForwardSpeed * 1.05f ) {
						if( sqrDistanceToTargetBikToModifySpeedFor < 7.0f * 7.0f) {
							var speedDifference = thisBikeForwardSpeed - bikeToModifySpeedFor.ForwardSpeed;

							if(speedDifference > 2) {
								speedDifference *= 0.4f;
							}

							// Example: at speeds of 60 against 50 within 7 units, the difference
							// of 10 is scaled to 4, giving a backward push of 40 against the
							// forward push of 6.
							downhillForce = downhillForce - associatedBike.bikeTransformForward * 10.0f * speedDifference;

						} else if( sqrDistanceToTargetBikToModifySpeedFor < (12 * 12)) {
							var speedDifference = thisBikeForwardSpeed - bikeToModifySpeedFor.ForwardSpeed;

							if(speedDifference > 2) {
								speedDifference *= 0.2f;
							}
							downhillForce = downhillForce - associatedBike.bikeTransformForward * 7.0f * speedDifference;
						} else if( sqrDistanceToTargetBikToModifySpeedFor < (25 * 25)) {
							var speedDifference = thisBikeForwardSpeed - bikeToModifySpeedFor.ForwardSpeed;

							if(speedDifference > 8) {
								speedDifference *= 0.13f;
							}
							// In the 25-unit band, differences over 8 are cut to 13%; a difference
							// of 10 gives 1.3 * 3 = 3.9.
							downhillForce = downhillForce - associatedBike.bikeTransformForward * 3.0f * speedDifference;
						}
					}
				} else {
					//AI needs to slow down because player in front.
					downhillForce = -bikeToModifySpeedFor.bikeTransformForward * blackHoleAttractionMultiplier * speedOfBikeAddToSpeed;
					if ( thisBikeForwardSpeed > 30.0f && thisBikeForwardSpeed < bikeToModifySpeedFor.ForwardSpeed * 0.97f ) {
						var speedDifference = 1.0f;

						if( sqrDistanceToTargetBikToModifySpeedFor < (7 * 7)) {
							speedDifference = bikeToModifySpeedFor.ForwardSpeed - thisBikeForwardSpeed;
							if( speedDifference > 2) {
								speedDifference *= 0.4f;
							}
							// Example: at 40 against 50 within 7 units, the gap of 10 becomes 4,
							// and 14 * 4 = 56 forward against the backward push of 20.
							downhillForce = downhillForce + associatedBike.bikeTransformForward * 14.0f * speedDifference;
						} else if( sqrDistanceToTargetBikToModifySpeedFor < (12 * 12)) {
							speedDifference = bikeToModifySpeedFor.ForwardSpeed - thisBikeForwardSpeed;
							if( speedDifference > 5) {
								speedDifference *= 0.2f;
							}
							downhillForce = downhillForce + associatedBike.bikeTransformForward * 5.0f * speedDifference;
						} else if( sqrDistanceToTargetBikToModifySpeedFor < (25 * 25)) {
							speedDifference = bikeToModifySpeedFor.ForwardSpeed - thisBikeForwardSpeed;
							if( speedDifference > 8) {
								speedDifference *= 0.13f;
							}
							downhillForce = downhillForce + associatedBike.bikeTransformForward * 3.25f * speedDifference;
						}
					}
				}
				// The y part is zeroed so speed matching never lifts the bike or presses it down.
				downhillForce.y = 0.0f;
				// Applied later as a single VelocityChange together with the strafe forces.
				forceSumToBeAppliedEachUpdate = forceSumToBeAppliedEachUpdate + downhillForce;
			}
		}
	#endregion

	#endregion

}
