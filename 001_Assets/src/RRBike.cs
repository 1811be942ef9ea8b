using UnityEngine;

using BradaNo.Tools.Logging;
using BradaNo.Tools;
using System.Linq;
using UnityEngine.Networking;
using System.Collections.Generic;

using AssemblyCSharp;
using System.Xml.Serialization;

public partial class RRBike : MonoBehaviour{

    // This function analyzes a given WheelCollider and determines in which state the given wheel is in.
    // Because there are so many factors in determining which wheel state, there is a hierarchy of variables to consider in determining the result of this function. Here is the decision hierachy (item at the top is the most important):
    // 1) If the wheel collider is not enabled, set to DISABLED
    // 2) If we do not have contact with the ground, set wheel state to IN_AIR
    // 3) If all of the above has failed, set wheel state based on what kind of surface we are touching.
    void AnalyzeGroundUnderWheelCollider(ref WheelHit wheelHitData, WheelCollider wheelCollider, ref WheelStates myWheelState){

        if (!wheelCollider.enabled){ 
            myWheelState = WheelStates.DISABLED;
            return;
        }
        if (wheelCollider.GetGroundHit(out wheelHitData))
        {
            // For bikes that are neither player nor flagged, a ground hit returns with the state
            // left at whatever the caller passed in. A collider with neither surface tag leaves
            // ON_DONT_TILT_CONFORM_SURFACE.
            if ( AssociatedActor.IsPlayer || onlyUpdateGroundUnderWheelColliderEveryOtherFixedUpdate){
                myWheelState = WheelStates.ON_DONT_TILT_CONFORM_SURFACE;
                Collider myCollider = wheelHitData.collider;
                if (myCollider != null)
                {
                    if (myCollider.GetComponent<TAGSubstanceRoad>() != null)
                    {
                        myWheelState = WheelStates.ON_SMOOTH_ROAD_SURFACE;
                        return;
                    }
                    else if (myCollider.GetComponent<TAGSubstanceTerrain>() != null)
                    {
                        // fixes raytracing under the wheels not registering the shortcut collider box
                        if (inShortcutTriggerBoxCount > 0)
                        {
                            myWheelState = WheelStates.ON_SMOOTH_ROAD_SURFACE;
                            return;
                        }
                        myWheelState = WheelStates.ON_BUMPY_TERRAIN_SURFACE;
                        return;

                    }
                }
            }
            return;
        }
            // else, wheel is being held up by Anchor Tether
        else if (wheelCollider.isGrounded)
        {
            myWheelState = WheelStates.ON_DONT_TILT_CONFORM_SURFACE;
            return;
        }
        
        // else, we are sure IN_AIR goddammit
        myWheelState = WheelStates.IN_AIR;
    }

	public bool InAirForAwhile{ get; private set;}
	public bool BikeInAirTimerTicking { get; private set;}
	void KeepTrackOfBikeInAir(){

		// if both wheels are not grounded, keep track of being in the air
		if ( frontWheelState == WheelStates.IN_AIR && 
			(rearWheelState == WheelStates.IN_AIR || rearWheelState == WheelStates.DISABLED) ){
			
			// if first frame this is happening, record the time that we are in the air
			if (!BikeInAirTimerTicking){
				momentWhenBikeLastLeftGround = Time.time;
				BikeInAirTimerTicking = true;
			}
			
			// long-term consequences of being in the air for a while aka doing a jump:
			// Stand on the Bike;
			if (Time.time > momentWhenBikeLastLeftGround + 0.2f){
				// Short hops under 0.2 s never count as being in the air for a while.
				InAirForAwhile = true;
			}
			// Standing is requested only in the NORMAL capability state. Every other airborne tick
			// explicitly turns it off.
			if ( Time.time > momentWhenBikeLastLeftGround + TimeOffGroundUntilRiderStandup && AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL){
				AssociatedActor.RiderAnim.ToggleStandOnBike(true);
			}
			else {
				AssociatedActor.RiderAnim.ToggleStandOnBike(false);
			}
			
			
			// keep track of the fact that we are falling down, so we can animate the proper stuff when we land on the ground
			float yVelocity = Rigidbody.velocity.y;
			// momentWhenInAirYVelocityTurnedNegative is set once per descent. Rising again clears
			// the flag, so falling time is measured from the last apex.
			if (yVelocity < 0){
				if (!inAirYVelocityIsNegative){
					inAirYVelocityIsNegative = true;
					momentWhenInAirYVelocityTurnedNegative = Time.time;
				}
			}
			else{
				inAirYVelocityIsNegative = false;
			}
		}
		else { // we were in the air but now we are not...

			// The landing is handled exactly once per airborne period. LandingEffects runs while
			// InAirForAwhile is still true.
			if (BikeInAirTimerTicking){
				BikeInAirTimerTicking = false;
				LandingEffects();
				InAirForAwhile = false;
			}
		}
	}

	// Combine combat move landing special effects and "you are landing so fast that you smashed into the ground" special effects
	void LandingEffects(){

		// Only a landing made while descending plays the bounce sound, shake and landing
		// animation. The standing pose is dropped in every case.
		if (inAirYVelocityIsNegative){
			inAirYVelocityIsNegative = false;

			// For example, apex at 10.0 s and touchdown at 11.2 s gives a fallingTime of 1.2 s.
			float fallingTime = (Time.time - momentWhenInAirYVelocityTurnedNegative);

			// player sounds

			PlaySuspensionAudioSource(RRUtility.ChooseRandomAudioSource(audiosSuspensionBounce), fallingTime);

			// player camera shake
			if (fallingTime > 0.2f){
				// Shake applies only to the locally viewed rider: the offline player, or online
				// the rider this computer controls that is not online AI.
				if ( (AssociatedActor.IsPlayer && OnlineMultiplayerController.onlineModeOn == false) ||
					//MULTIPLAYER STUFF
					(OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && AssociatedActor.IsOnlineAI == false) ){

					CameraShakeScriptNoCoroutines cameraShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
					if (cameraShake != null){
						// A 1 s fall gives Clamp01(0.5), half of MaxCameraShakeOnLanding. Falls of
						// 2 s or more give the full amount.
						float myMagnitude = Mathf.Clamp01(fallingTime/2) * MaxCameraShakeOnLanding;
						cameraShake.DoShakeSimple(3, new Vector3(0.3f,1,1), myMagnitude, 67.3f, (float)TimeOffGroundUntilRiderStandup);
					}


				}
			}

			if (AssociatedActor.UnchangingElements.myMeleeCombatScript.currentlyPerformingMeleeWeaponAttack == false){
				// The hard threshold is tested first, so it must exceed the normal threshold for
				// both animations to be reachable.
				if (fallingTime > FallingTimeThresholdForHardLandingAnimation){
					AssociatedActor.RiderAnim.JostleForwardInSeat();
				}
				else if (fallingTime > FallingTimeThresholdForNormalLandingAnimation){
					AssociatedActor.RiderAnim.LandFromJump ();
				}	
			}

		}
		AssociatedActor.RiderAnim.ToggleStandOnBike(false);
	}

	void PlaySuspensionAudioSource(AudioSource chosenAudioSource, float fallingTime){
		if (chosenAudioSource == null) return;
		
		if (chosenAudioSource.isPlaying == false){
			// Volume is set only on a fresh start. A clip already playing is restarted at its old
			// volume.
			chosenAudioSource.volume = Mathf.Clamp01(fallingTime/ FallingTimeForMaxSuspensionVolume);
			chosenAudioSource.RRPlay(true);
		}
		else{
			chosenAudioSource.RRPlay(true);
		}		
	}



    public Vector3 LocalNormal { get; private set; }

	void KeepBikeUpright(){

        if (frontWheelState == WheelStates.ON_SMOOTH_ROAD_SURFACE || frontWheelState == WheelStates.ON_BUMPY_TERRAIN_SURFACE)
        {
            // A hit normal with zero y keeps the previous LocalNormal instead of using a sideways
            // normal.
            if (frontWheelHitCollisionData.normal.y != 0)
            {
                LocalNormal = bikeTransform.InverseTransformDirection(frontWheelHitCollisionData.normal);
            }
        }
        else if (rearWheelState == WheelStates.ON_SMOOTH_ROAD_SURFACE || rearWheelState == WheelStates.ON_BUMPY_TERRAIN_SURFACE)
        {
            if (rearWheelHitCollisionData.normal.y != 0)
            {
                LocalNormal = bikeTransform.InverseTransformDirection(rearWheelHitCollisionData.normal);
            }
        }
        else if (frontWheelState == WheelStates.IN_AIR && rearWheelState == WheelStates.IN_AIR){
            // Any other mix, such as a wheel on a don't-tilt surface, keeps LocalNormal from the
            // previous call.
            LocalNormal = bikeTransform.InverseTransformDirection(Vector3.up);
        }
        
		localTiltGoal = LocalNormal;
		// Only roll in the bike's local x-y plane matters here, so the forward component is
		// dropped.
		localTiltGoal.z = 0;
		if (LocalNormal.z > 0.05f){
			// solution, from http://forum.unity3d.com/threads/165041-Keep-a-vehicle-up-when-flipping-over-using-Rigidbody-AddTorque
			localTiltGoal = localTiltGoal.normalized;
		}


		// detect whether or not we are wipeout or not, aka detect if the bike is more than a certain amount "perpendicularly up" to the ground.
		if (localTiltGoal.y <= 0)
		{
			// A goal at or below the bike's horizontal plane cannot give a meaningful angle, so
			// the last angle is reused.
			angleDifferenceFromBike = previousAngleDifferenceFromBike;
		}
		else{
            // magic number 90 = 360 degrees / 4
			angleDifferenceFromBike = 90 - Mathf.Abs(Mathf.Atan2(localTiltGoal.y, localTiltGoal.x) * Mathf.Rad2Deg);
		}

        if (rearWheelState != WheelStates.IN_AIR || frontWheelState != WheelStates.IN_AIR)
        {
            // avoid ridiculous jumps in the angle difference between it last FixedUpdate and the current FixedUpdate. (solves heavy flipping bug)
            float diff = Mathf.Abs(previousAngleDifferenceFromBike - angleDifferenceFromBike);
            // Only while a wheel touches down, a jump of more than 70 degrees between calls is
            // rejected and the previous angle is kept.
            if (diff > 70)
            {
                angleDifferenceFromBike = previousAngleDifferenceFromBike;
            }
        }

		previousAngleDifferenceFromBike = angleDifferenceFromBike;

		// 0.005555 is about 1/180, so a 90 degree difference gives t = 0.5 and half of
		// MaxBikeUprightTorque. Lerp clamps t to 0..1.
		float tiltTorqueJustificationBasedOnInclination = Mathf.Lerp (0, MaxBikeUprightTorque,  Mathf.Abs(angleDifferenceFromBike * 0.005555f));
		
		// The sign of the goal's x picks the roll direction. Mathf.Sign(0) returns 1, so an
		// exactly centred goal still rolls one way, scaled by a torque of 0 at difference 0.
		Rigidbody.AddRelativeTorque (KeepBikeUprightMathHolder * tiltTorqueJustificationBasedOnInclination 
		                             * Mathf.Sign(localTiltGoal.x) * -1);
	}

	void KeepFrontWheelOnGround(){
		// A DISABLED rear wheel does not count as support, so no pitch-down torque is applied
		// then.
		if (frontWheelState == WheelStates.IN_AIR && rearWheelState != WheelStates.IN_AIR && rearWheelState != WheelStates.DISABLED )
		{
			Rigidbody.AddRelativeTorque( new Vector3(KeepFrontWheelOnGroundForce,0,0), ForceMode.Acceleration);
		}
	}

	void KeepRearWheelOnGround(){
		if (frontWheelState != WheelStates.IN_AIR && frontWheelState != WheelStates.DISABLED && rearWheelState == WheelStates.IN_AIR)
		{
			// The same magnitude as the front-wheel torque is used, with the opposite sign to
			// pitch the rear down.
			Rigidbody.AddRelativeTorque( -KeepFrontWheelOnGroundForce * Vector3.right, ForceMode.Acceleration);
		}
	}

	void AngleBikeDownWhenInTheAir(){

		if (AssociatedActor.IsPlayer){
			if (frontWheelState == WheelStates.IN_AIR && 
				rearWheelState == WheelStates.IN_AIR &&
				Physics.Raycast(Rigidbody.position, Vector3.down, out raycastHitDataForAnglingDownInAir_playerOnly, 25f, (int)angleDownWhenInAirLayerMask))
			{
				
				// CODE TAKEN FROM http://www.gamedev.net/topic/592635-how-calculate-projection-of-a-vector-on-a-plane/

				// grab raycast normal; get dot product with raycast normal cross bike right and raycast normal
				Vector3 hitNormal = raycastHitDataForAnglingDownInAir_playerOnly.normal;
				float dot = Vector3.Dot(hitNormal, bikeTransform.right);
				// This removes the normal's component along the bike's right axis, projecting it
				// onto the bike's pitch plane.
				Vector3 projectedVector = raycastHitDataForAnglingDownInAir_playerOnly.normal - bikeTransform.right * dot;
				float angle = Vector3.Angle(projectedVector, bikeTransform.up);

				// A dead zone of 1 degree avoids torque jitter when the bike already matches the
				// ground slope below.
				if (angle > 1.0f){
				// angle between projectedVector and vector up
				// find which direction we're looking
				float isLookingDown = Vector3.Dot(bikeTransform.forward, projectedVector);
				if (isLookingDown > 0){
					Rigidbody.AddRelativeTorque( AngleBikeDownWhenInAirForce * Vector3.right, ForceMode.Acceleration);
				}
				else{ // player is facing up
					// Pitching back up uses one third of the force used for pitching down.
					Rigidbody.AddRelativeTorque( -AngleBikeDownWhenInAirForce * 0.33f * Vector3.right, ForceMode.Acceleration);
				}
				}
			}	
		}
		else{// AI
			if ( frontWheelState == WheelStates.IN_AIR && 
			     rearWheelState == WheelStates.IN_AIR)
			{

                // eulerAngles.x is in 0..360, so <=5 covers nearly level and >=220 covers nose-up
                // pitch wrapped past 360.
                if (bikeTransform.eulerAngles.x <= 5 || bikeTransform.eulerAngles.x >= 220)
                {
				Rigidbody.AddRelativeTorque( AngleBikeDownWhenInAirForce * Vector3.right, ForceMode.Acceleration);
                }
			}
		}
	}

    public bool SuspendVerticalDragForceBecauseOfJumpJets { private get; set; }
	void ApplyVerticalLinearDragForceToBikeInAir(){

		if (BikeInAirTimerTicking){

			Vector3 PV = Rigidbody.velocity;

			if (Rigidbody.velocity.y > 0){
				// Drag is quadratic in upward speed. For example, PV.y 10 with multiplier 0.01
				// gives drag 0.5 and a new y of 9.5. Max(0) stops the drag from reversing the
				// motion.
				float drag = PV.y * PV.y * 0.5f * PlayerVerticalDragMultiplier;
				Rigidbody.velocity = new Vector3(PV.x, Mathf.Max(0f, PV.y - drag), PV.z);
			}
		}
	}

    public void CheckForApplyOffRoadPhysics_playerOnly()
    {
        if (frontWheelState == WheelStates.ON_BUMPY_TERRAIN_SURFACE || rearWheelState == WheelStates.ON_BUMPY_TERRAIN_SURFACE)
        {
            if (offRoadPhysicsOn_playerOnly == false)
            {
                // The flag makes the 0.7 cut apply once per off-road stint. It and the /0.7 below
                // must stay paired, for example 50 to 35 and back to 50.
                offRoadPhysicsOn_playerOnly = true;
                momentWhenPlayerFirstWentOffroad_playerOnly = Time.time;
                // slow down the player as long as the player is not yet completely off the track
                playerMaxSpeed = playerMaxSpeed * 0.7f;
                
                if (DEBUG_OffRoadDrag)
                {
                    Rigidbody.drag = initialDrag * 7.0f;
                }
            }
        }
        else {

            if (offRoadPhysicsOn_playerOnly)
            {
                offRoadPhysicsOn_playerOnly = false;
                // Drag is always reset here, even though it is raised only when DEBUG_OffRoadDrag
                // is set.
                Rigidbody.drag = initialDrag;
                playerMaxSpeed = playerMaxSpeed / 0.7f;
            }
        }
    }

    void AlterForwardWheelFrictionAndThrottleForceAllowedBasedOnTilt_playerOnly()
    {
        if (offRoadPhysicsOn_playerOnly)
        {
            float rotationGoalX = bikeTransform.eulerAngles.x;

            // moving uphill
            if (rotationGoalX > 250.0f)
            {
                // deltaDiff scales front grip and throttle by the uphill pitch. At eulerAngles.x
                // 340 (20 degrees nose up) it is 1 - 20/70 ≈ 0.71, and at 290 (70 degrees up) it
                // reaches 0.
                float deltaDiff = 1 - ((360.0f - rotationGoalX) / 70.0f);
                upHillWheelForwardFriction.stiffness = deltaDiff * initFrontWheelForwardFriction.stiffness;
                wheelColliderFront.forwardFriction = upHillWheelForwardFriction;
                offRoadThrottleDiminisherTiltMultiplier_playerOnly = deltaDiff;
                return;
            }
        }
        // Every call that is not uphill off-road resets the throttle multiplier and both wheels'
        // forward friction, so the uphill reduction never persists.
        offRoadThrottleDiminisherTiltMultiplier_playerOnly = 1.0f;
        wheelColliderFront.forwardFriction = initFrontWheelForwardFriction;
        wheelColliderRear.forwardFriction = initRearWheelForwardFriction;
    }

    public void ConstrainRigidbodyRotation()
    {
        // Only yaw is frozen. Pitch and roll stay free.
        Rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
    }

    public void UnconstrainRigidbodyRotation()
    {
        Rigidbody.constraints = RigidbodyConstraints.None;
    }

	// ACTUAL MOVEMENT FUNCTIONS FOR PROPERLY CONTROLLING THE BIKE!
	void SteerForwardGear_playerOnly()
	{
        float steering = ActorController.Steering.Value;
        if (steering != 0){

            float steeringForce = (steering * playerSteeringMultiplierOfCurrentBike );

            float brake = ActorController.Brake.Value;
            if (brake > 0){
                steeringForce += ((steering * playerHandBrakeSteeringSupplementOfCurrentBike) * brake);
            }

            // DEBUG: reduce player in-air torque
            if (DEBUG_ReducedPlayerInAirTurn)
            {
                if (frontWheelState == WheelStates.IN_AIR && rearWheelState == WheelStates.IN_AIR)
                {
                    steeringForce *= SteeringMultiplierWhenInTheAir;
                }
            }

            if (AssociatedActor.UnchangingElements.myMeleeCombatScript.CurrentGrabMoveState == MeleeCombatScript.GrabMoveState.OTHER_RIDER_GRABBED){
                steeringForce *= SteeringMultiplierWhenGrabbingOtherRider;
            }
			Rigidbody.AddRelativeTorque (Vector3.up * steeringForce, ForceMode.Acceleration);

		    // DEBUG: allow player to move left-right in the air
			if ( DEBUG_PlayerInAirStrafe && InAirForAwhile)
			{
				Rigidbody.AddRelativeForce( Vector3.right * steering * InAirStrafeMultiplier_playerOnly);
			}
		}
	}
	void SteerReverseGear_playerOnly()
	{
		float steeringForce = (ActorController.Steering.Value * ReverseGearSteerMultiplier * playerSteeringMultiplierOfCurrentBike);

		Rigidbody.AddRelativeTorque (Vector3.up * -steeringForce, ForceMode.Acceleration);
	}

	void CheckForToggleAutoBrakeBecauseNoInputOrSpeed_playerOnly(){
		bool hasAcceleratorInput = ActorController.Gas.Value > 0 || ActorController.Reverse.Value > 0 || IsNitroOn;

		// condition: bike either moving forward or reverse relatively quickly or going very slowly
		float sqrMagnitude = Rigidbody.velocity.sqrMagnitude;
		bool amMovingVerySlowly = sqrMagnitude <= FallingTimeThresholdForNormalLandingAnimation;

		// no gas = brakes
		if (hasAcceleratorInput)
		{	
			if (highBrakeTorqueBecauseMovingSlowly)
				SetZeroBrakeTorqueBecauseBikeNotMovingSlowly();
			if (amMovingVerySlowly){
				if (ActorController.Gas.Value > 0){
					// Only a nominal torque of 1 or -1 is set while very slow. Propulsion itself
					// comes from AddForce.
					wheelColliderRear.motorTorque = 1;
				}
				else if (ActorController.Reverse.Value > 0){
					wheelColliderRear.motorTorque = -1;
				}
			}
			else{
				wheelColliderRear.motorTorque = 0;
				
			}
			
		}
		else if (amMovingVerySlowly && highBrakeTorqueBecauseMovingSlowly == false){
			SetHighBrakeTorqueAndLowSidewaysFrictionBecauseMovingSlowly();
		}
	}

	public void SetHighBrakeTorqueAndLowSidewaysFrictionBecauseMovingSlowly(){ 
		
		// Bikes driven over the network never get auto-brake from this computer.
		if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK){
			return;
		}
		
		highBrakeTorqueBecauseMovingSlowly = true;
		wheelColliderRear.brakeTorque = 99f;
		wheelColliderFront.brakeTorque = 99f;
        if (AssociatedActor.IsPlayerControlled){
            wheelColliderFront.sidewaysFriction = playerAutoBrakeWheelSidewaysFriction;
            wheelColliderRear.sidewaysFriction = playerAutoBrakeWheelSidewaysFriction;
        }
		
	}
	public void SetZeroBrakeTorqueBecauseBikeNotMovingSlowly(){
		highBrakeTorqueBecauseMovingSlowly = false;
		wheelColliderRear.brakeTorque = 0f;
		wheelColliderFront.brakeTorque = 0f;
	}
	
	void CheckForReverseGearToggle()
	{
		if (isInReverseGear)
		{
			if (ActorController.Gas.Value > 0)
			{
				isInReverseGear = false;
			}
		}
		else{
			if (ForwardSpeed <= 0.1f){
				// Forward speed must stay at or below 0.1 for 0.2 s before reverse gear engages.
				if (Time.time > momentOfLasPositiveForwardSpeed + 0.2f) // held forward speed below its threshold for a little bit
				{
					isInReverseGear = true;
				}
			}
			else{
				momentOfLasPositiveForwardSpeed = Time.time;
			}
		}
	}

	// When in forward gear, player can move faster through gas and being in a "draft zone" of a nearby car
	bool ApplyForwardForce_playerOnly()
	{
		
        float motorForce;

        // If nitro is on, modify max speed accordingly
		if (IsNitroOn)
		{
            float modifiedMaxSpeed = playerMaxSpeed + playerMaxSpeedNitroSupplementForCurrentBike;
            // if we are above the maxSpeed, no forward motor force should be applied
			if ( ForwardSpeed > modifiedMaxSpeed)
                motorForce = 0f;
            else{
                float rubberBand = 1.0f;
                if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER){
                    rubberBand = CalculateRubberbanding_online(true);
                }
                // The nitro motor force ignores the gas amount and always uses full force times
                // NitroMotorMultiplier.
                motorForce = (BasePlayerMotorForce + PlayerAccelerationBoostOfCurrentBike) * NitroMotorMultiplier * rubberBand;
            }
		}

        // draftingBoostOn is a bool indicating that if this player is in a drafting zone long enough
        else if (DEBUG_DraftingAllowed && draftingBoostOn)
        {
             // ONLINE
            if (OnlineMultiplayerController.onlineModeOn)
            {

                // interpolate between draftingZone stuff online stats as interpolation between the start value and the "max online value"
                float n_Interpolator = Mathf.Clamp01(howLongHaveWeBeenInADraftingZone - howLongUntilDraftingBoost);
                float n_maxSpeedModifiedByDrafting_Online = playerMaxSpeed * 
                    Mathf.Lerp(1.0f, Manager<RROverseer>.Instance.GeneralData.MaxSpeedDraftingMultiplierOnline, n_Interpolator);
                // if we are above the maxSpeed, no forward motor force should be applied
			    if ( ForwardSpeed > n_maxSpeedModifiedByDrafting_Online)
                    motorForce = 0f;
                else{
                    float n_motorMultiplierModifiedByDrafting_Online = Mathf.Lerp(1.0f, Manager<RROverseer>.Instance.GeneralData.OnlineDraftingMotorMultiplier, n_Interpolator);
                    motorForce = (BasePlayerMotorForce + PlayerAccelerationBoostOfCurrentBike) * n_motorMultiplierModifiedByDrafting_Online * ActorController.Gas.Value;
                }
            }
            // NOT ONLINE
            else{
                // interpolate between draftingZone stuff stats as interpolation between the start value and the "max online value"
                float interpolator = Mathf.Clamp01(howLongHaveWeBeenInADraftingZone - howLongUntilDraftingBoost);
                float maxSpeedModifiedByDrafting = playerMaxSpeed *
                    Mathf.Lerp(1.0f, Manager<RROverseer>.Instance.GeneralData.MaxSpeedDraftingMultiplier, interpolator);
                // if we are above the maxSpeed, no forward motor force should be applied
			    if ( ForwardSpeed > maxSpeedModifiedByDrafting)
				    motorForce = 0f;
                else{
                    float motorMultiplierModifiedByDrafting = Mathf.Lerp(1.0f, Manager<RROverseer>.Instance.GeneralData.DraftingMotorMultiplier, interpolator);
			        motorForce = (BasePlayerMotorForce + PlayerAccelerationBoostOfCurrentBike) * motorMultiplierModifiedByDrafting * ActorController.Gas.Value ;
                }
            }
        }

		else // no nitro, no drafting
		{
				// if we are above the maxSpeed, no forward motor force should be applied
			if ( ForwardSpeed > playerMaxSpeed)
				motorForce = 0f;
            else{
                float rubberBand = 1.0f;
                if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER){
                    rubberBand = CalculateRubberbanding_online(false);
                }
				motorForce = (BasePlayerMotorForce + PlayerAccelerationBoostOfCurrentBike) * ActorController.Gas.Value * rubberBand;
            }
		}

        // Each wheel not IN_AIR adds 0.5, so a DISABLED wheel counts as touching. Both wheels in
        // the air give zero force, yet the method still returns true.
        float numberOfWheelsOnGround = 0;
        if (rearWheelState != WheelStates.IN_AIR) numberOfWheelsOnGround += 0.5f;
        if (frontWheelState != WheelStates.IN_AIR) numberOfWheelsOnGround += 0.5f;

		if (motorForce > 0f)
		{
			float finalVelocityDiminishingForce = motorForce * numberOfWheelsOnGround * offRoadThrottleDiminisherTiltMultiplier_playerOnly * 3f;
            DEBUG_ForwardGearForce = finalVelocityDiminishingForce;
			Rigidbody.AddForce(bikeTransformForward * finalVelocityDiminishingForce);

            return true;
		}
        DEBUG_ForwardGearForce = 0;
        return false;
	}

	void ApplyForwardGearManualSlowDownTorque_playerOnly(){
		float manualSlowDownforce = 0f;
		
        // manual slow down
		if (ForwardSpeed > 0f)
		{
            if (rearWheelState == WheelStates.IN_AIR && frontWheelState == WheelStates.IN_AIR){
                return;
            }

            // if we hit gas after having slowed down a lot by hitting the brakes or the reverse button,
            //  set the speed down to 30% of the manualSlowDownForceValue.
            float manualReverseInputMax = Mathf.Max(ActorController.Brake.Value, ActorController.Reverse.Value);
            if (manualReverseInputMax > 0)
            {
                manualSlowDownforce = manualReverseInputMax * MaximumManualReverseForce;
                if (ActorController.Gas.Value > 0)
                {
                    // Holding gas together with brake or reverse keeps 30% of the slow-down force.
                    manualSlowDownforce *= 0.3f;
                }
				Rigidbody.AddForce(-bikeTransformForward * 3f * manualSlowDownforce);
            }
		}
	}

    bool ApplyReverseGearForce_playerOnly()
    {
        // Can't reverse when in the air
        if (rearWheelState == WheelStates.IN_AIR && frontWheelState == WheelStates.IN_AIR)
        {
            return false;
        }
        float reverseGearForce = 0f;

		// Reverse power stops once the rear wheel reaches -8000 rpm or speed passes half of
		// playerMaxSpeed backwards.
		if (wheelColliderRear.rpm > - 8000 && ForwardSpeed > -0.5f * playerMaxSpeed){
            reverseGearForce = -(PlayerAccelerationBoostOfCurrentBike + BasePlayerMotorForce) * ActorController.Reverse.Value * SteeringMultiplierWhenInTheAir;
        }
        Rigidbody.AddForce(bikeTransformForward * 1.5f * reverseGearForce);

        return !(reverseGearForce == 0);
    }

    bool ApplyReverseGearManualSlowDownForce_playerOnly()
    {
        float reverseGearManualSlowDownForce = 0f;

        if (ForwardSpeed <= 0f)
        {
            float manualForwardInputMax = Mathf.Max(ActorController.Brake.Value, ActorController.Gas.Value);
            if (manualForwardInputMax > 0)
            {
                // The push opposes current motion. At a ForwardSpeed of exactly 0, Mathf.Sign
                // returns 1, so the push is backward.
                reverseGearManualSlowDownForce = -Mathf.Sign(ForwardSpeed) * manualForwardInputMax * MaximumManualReverseForce;
            }
			Rigidbody.AddForce(bikeTransformForward * 3f * reverseGearManualSlowDownForce);
        }
        return !(reverseGearManualSlowDownForce == 0);
    }

    float CalculateRubberbanding_online(bool isNitroing)
    {
        // do no rubberbanding when speed is above medium.

        float maxSpeed;
        if (isNitroing){
            maxSpeed = playerMaxSpeed + playerMaxSpeedNitroSupplementForCurrentBike;
        } 
        else{
            maxSpeed = playerMaxSpeed;
        }

        float rubberband = 1.0f;


        int frontPerson = 0;
        // This starts above any expected node so the first valid player sets the minimum. Null
        // actors are skipped.
        int backPerson = 99999;

        int n_Person = AssociatedActor.myMultiplayerActorControllerScript.syncCurrentNode;

        // get bounds to determine if it makes sense to rubberband,
        //  and if so to calculate how much rubberbanding is appropriate
        for (int i = 0; i < OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Count; i++)
        {
            KeyValuePair<NetworkInstanceId, RRActor> kvp = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ElementAt(i);
            if (kvp.Value == null) continue;

            MultiplayerActorController otherPlayer = kvp.Value.myMultiplayerActorControllerScript;

            if (otherPlayer.syncCurrentNode > frontPerson)
                frontPerson = otherPlayer.syncCurrentNode;
            if (otherPlayer.syncCurrentNode < backPerson)
                backPerson = otherPlayer.syncCurrentNode;
        }

        // this player is in the lead
        if (n_Person == frontPerson)    
        {
            // The leader's motor is cut within 10 of max speed, truncated to an int. For example,
            // a maxSpeed of 45.7 gives a cap of 35, and below it the force is scaled by 0.9.
            int maxSpeedMinusWigglePlus = (int)(maxSpeed - 10f);
            if (ForwardSpeed > maxSpeedMinusWigglePlus)
            {
                rubberband = 0f;
            }
            else
            {
                rubberband = 0.9f; // little spurt of speed for being in the lead
            }
        }
        else
        {
            // test rubberbanding that DOESN'T cause people to randomly go backwards
            
            int spread = Mathf.Abs(frontPerson - backPerson); // total number of nodes players are spread across
            int distanceFromFrontPerson = Mathf.Abs(frontPerson - n_Person); // the difference in nodes between this player and the front person
            float percentage = (float)distanceFromFrontPerson / (float)spread; // percentage of the distance from the front player that this player is at
            // For example, front 100, back 60 and self 80 give spread 40 and percentage 0.5, so
            // the cap is maxSpeed - 5 and the multiplier 0.95. Last place gets percentage 1, so no
            // reduction.
            int maxSpeedMinusWigglePlus = (int)(maxSpeed - 10f * (1f - percentage));

            if (ForwardSpeed > maxSpeedMinusWigglePlus)
            {
                rubberband = 0f;
            }
            else
            {
                rubberband = 1.0f - 0.1f * (1f - percentage);
            }
        }
        return rubberband;
    }

	void CheckForNitroInput()
	{
		if (OnlineMultiplayerController.onlineModeOn) {
			if( AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK || AssociatedActor.IsOnlineAI)
				return;
		}
        float currentNitro = AssociatedActor.AssociatedPlayer.stats.CurrentNitro;
		// A press only starts nitro from NORMAL or STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT, with
		// nitro left or infinite nitro enabled.
		if (ActorController.Nitro != null && ActorController.Nitro.Pressed && !IsNitroOn)
		{
            if (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL || AssociatedActor.currentCapabilityState == RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT){
                if (currentNitro > 0 || RRDebug.InfiniteNitro || bikeHasInfiniteNitro){
				    SetNitro(true);
                    if (OnlineMultiplayerController.onlineModeOn)
                    {
						AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerITurnedOnNitro(currentNitro);
                    }
                }
                else{
                    audioOutOfNitro.RRPlay(true);
                }
            }
		}
		if (IsNitroOn)
		{
			// Nitro stops on release or when it runs out, unless infinite nitro applies.
			if( ! ActorController.Nitro.IsDown || (currentNitro <= 0 && !RRDebug.InfiniteNitro && !bikeHasInfiniteNitro))
			{
				SetNitro(false);
                if (OnlineMultiplayerController.onlineModeOn)
                {
					AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerITurnedOffNitro(currentNitro);
                }
			}
		}
	}

	void HandbrakeWheelSideFrictionModulationForPowerslide_playerOnly()
    {
        // Handbrake
        if (ActorController.Brake.Value > 0)
        {
            // drop sideways wheel force
            WheelFrictionCurve rearWheelSidewaysFriction = playerInitRearWheelSidewaysFriction;
            WheelFrictionCurve frontWheelSidewaysFriction = playerInitFrontWheelSidewaysFriction;

            // Stiffness drops in proportion to the brake amount. For example, initial 2, minimum
            // 0.5 and brake 0.5 give 2 - 1.5 × 0.5 = 1.25.
            float frictionDiscount = Mathf.Max(0, playerInitRearWheelSidewaysFriction.stiffness - playerMinHandBrakeWheelSideFrictForCurrentBike);
            rearWheelSidewaysFriction.stiffness = playerInitRearWheelSidewaysFriction.stiffness -
                                                  (frictionDiscount * ActorController.Brake.Value);
            // While braking, stiffness is only ever lowered, so easing off the brake does not
            // restore grip here.
            if (rearWheelSidewaysFriction.stiffness < wheelColliderRear.sidewaysFriction.stiffness)
            {
                wheelColliderRear.sidewaysFriction = rearWheelSidewaysFriction;
            }
            
            frictionDiscount = Mathf.Max(0, playerInitFrontWheelSidewaysFriction.stiffness - playerMinHandBrakeWheelSideFrictForCurrentBike);
            frontWheelSidewaysFriction.stiffness = playerInitFrontWheelSidewaysFriction.stiffness - 
                                                  (frictionDiscount * ActorController.Brake.Value);
            if (frontWheelSidewaysFriction.stiffness < wheelColliderFront.sidewaysFriction.stiffness)
            {
                wheelColliderFront.sidewaysFriction = frontWheelSidewaysFriction;
            }
        }
        else{
                
            //force our sideways wheel forces to return elastically towards their initial (BounceAmount-adjusted) values
            if (wheelColliderRear.sidewaysFriction.stiffness < playerInitRearWheelSidewaysFriction.stiffness)
            {
                // Without the brake, stiffness recovers by BounceForceMultiplier per call, capped
                // at the initial value.
                float rearElasticStiffnessTarget = wheelColliderRear.sidewaysFriction.stiffness + BounceForceMultiplier;
                rearElasticStiffnessTarget = Mathf.Min(rearElasticStiffnessTarget,playerInitRearWheelSidewaysFriction.stiffness);
                WheelFrictionCurve rearWheelSidewaysFriction = playerInitRearWheelSidewaysFriction;
                rearWheelSidewaysFriction.stiffness = rearElasticStiffnessTarget;
                wheelColliderRear.sidewaysFriction = rearWheelSidewaysFriction;
            }
            if (wheelColliderFront.sidewaysFriction.stiffness < playerInitFrontWheelSidewaysFriction.stiffness)
            {
                float frontElasticStiffnessTarget = wheelColliderFront.sidewaysFriction.stiffness + BounceForceMultiplier;
                frontElasticStiffnessTarget = Mathf.Min(frontElasticStiffnessTarget, playerInitFrontWheelSidewaysFriction.stiffness);
                WheelFrictionCurve frontWheelSidewaysFriction = playerInitFrontWheelSidewaysFriction;
                frontWheelSidewaysFriction.stiffness = frontElasticStiffnessTarget;
                wheelColliderFront.sidewaysFriction = frontWheelSidewaysFriction;
            }
        }
    }

	public void SetNitro(bool nitroSetting){
        if (nitroSetting)
        {
            audioNitroStart.RRPlay(true);
            audioNitro.Play();

			if (nitroCamera != null)
				nitroCamera.ToggleNitroCameraEffects(true);

			// SetNitroFlames runs before IsNitroOn is updated because it compares the requested
			// state with IsNitroOn to detect a change. Moving the assignment above this call would
			// stop the flames from ever starting.
			SetNitroFlames (true);
		}
		else
		{
			audioNitro.Stop ();
            // With keepNitroBoostEffectOn set, this returns before the assignment at the end, so
            // IsNitroOn stays true even though the looping nitro audio has stopped.
            if (	keepNitroBoostEffectOn ) return;

			if (nitroCamera != null)
				nitroCamera.ToggleNitroCameraEffects(false);

			SetNitroFlames (false);
		}
        IsNitroOn = nitroSetting;
	}

	public void SetNitroFlames(bool nitroToggleState){
		if (keepNitroBoostEffectOn) return;
		if (nitroToggleState == true && IsNitroOn == false && nitroFlameSysLeft != null)
		{
			nitroFlameSysLeft.Play();
			NitroFlameScript nitroFlameSysLeftScript = nitroFlameSysLeft.GetComponent<NitroFlameScript>();
			if (nitroFlameSysLeftScript != null){
				nitroFlameSysLeftScript.SetLightEnabled(true);
			}

			nitroFlameSysRight.Play();
			NitroFlameScript nitroFlameSysRightScript = nitroFlameSysRight.GetComponent<NitroFlameScript>();
			if (nitroFlameSysRightScript != null){
				nitroFlameSysRightScript.SetLightEnabled(true);
			}
		}
		else if (nitroToggleState == false && IsNitroOn == true && nitroFlameSysLeft != null)
		{
			nitroFlameSysLeft.Stop();
			NitroFlameScript nitroFlameSysLeftScript = nitroFlameSysLeft.GetComponent<NitroFlameScript>();
			if (nitroFlameSysLeftScript != null){
				nitroFlameSysLeftScript.SetLightEnabled(false);
			}
			
			nitroFlameSysRight.Stop();
			NitroFlameScript nitroFlameSysRightScript = nitroFlameSysRight.GetComponent<NitroFlameScript>();
			if (nitroFlameSysRightScript != null){
				nitroFlameSysRightScript.SetLightEnabled(false);
			}
		}
	}

	/// <summary>
	/// Effects only. This neither checks nor sets IsNitroOn.
	/// </summary>
	public void MultiplayerTurnOnNitroOnClientComputers(){
		nitroFlameSysLeft.Play();
		NitroFlameScript nitroFlameSysLeftScript = nitroFlameSysLeft.GetComponent<NitroFlameScript>();
		if (nitroFlameSysLeftScript != null){
			nitroFlameSysLeftScript.SetLightEnabled(true);
		}		
		nitroFlameSysRight.Play();
		NitroFlameScript nitroFlameSysRightScript = nitroFlameSysRight.GetComponent<NitroFlameScript>();
		if (nitroFlameSysRightScript != null){
			nitroFlameSysRightScript.SetLightEnabled(true);
		}

		audioNitroStart.RRPlay(true);
		audioNitro.Play();
	
	}

	void CheckForDrafting_playerOnly(){
		draftingCodeIterations++;
        // online but not responsible for this player
        if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK){
            return;
        }

		if (draftableCarInFrontofUs)
		{
			// This uses the previous call's ray result. The ray below updates the state for the
			// next call.
			howLongHaveWeBeenInADraftingZone = Time.time - momentWeFirstGotBehindDraftingCar;
			if (draftingBoostOn == false && howLongHaveWeBeenInADraftingZone > howLongUntilDraftingBoost)
			{
				draftingBoostOn = true;
			}
		}
		else if (draftingBoostOn)
		{
			draftingBoostOn = false;
		}

		// Requires properly rigged ethereal cars with attached box colliders in Draftable layer mask
		Vector3 start = cachedRigidbody.position + new Vector3(0, SteeringMultiplierWhenInTheAir, 0);
		Vector3 ray = cachedRigidbody.velocity.normalized;
		RaycastHit hit;
		bool didHitDraftableCar = false;
		// Only a hit rigidbody facing within 25 degrees of the bike's heading counts as draftable.
		if (Physics.Raycast(start, ray, out hit, DraftRayTraceDistance, (int)draftingRayTraceLayers) && hit.rigidbody != null
		    && Vector3.Angle(hit.rigidbody.transform.forward, bikeTransformForward) < 25)
		{
			didHitDraftableCar = true;
			if (draftableCarInFrontofUs == false)
			{
				momentWeFirstGotBehindDraftingCar = Time.time;
				howLongHaveWeBeenInADraftingZone = 0f;
				draftableCarInFrontofUs = true;
			}
			momentOfMostRecentRayTraceIntoDraftingCar = Time.time;
		}

		// A 0.3 s grace period keeps brief ray misses from resetting the drafting timer.
		if (didHitDraftableCar == false && Time.time > momentOfMostRecentRayTraceIntoDraftingCar + 0.3)
		{
			draftableCarInFrontofUs = false;
		}
	}

}
