/*
 * Handles how a bike reacts to melee contact and a few online resets. A kick zeroes both wheels'
 * friction, saving the old curves first, strips velocity along the kick axis and starts a lean. A
 * grab makes the rigidbody kinematic, parents the bike under the grabber's bike and runs a
 * coroutine that eases it into place and then pins it each physics step while the actor's state is
 * GRABBED_BY_OTHER_RIDER. Release reverses this, copies the grabber's velocity and holds it for a
 * fifth of a second.
 */
using UnityEngine;
using System.Collections;

//This script controls the motorcycles in the game
//We will use wheelColliders to control the wheels of our bike. This will allow the game to play realistically over all types of different terrain in our levels.
public partial class RRBike : MonoBehaviour 
{
	#region BikePhysicsState
	public enum BikePhysicsMode
	{
		NORMAL,
		CRASHED,
		RIDER_FALL_OFF_FROM_MELEE,
		RIDER_FALL_OFF_FROM_SHOT
	};

	public enum WheelStates
	{
		IN_AIR,
		ON_DONT_TILT_CONFORM_SURFACE,
		ON_SMOOTH_ROAD_SURFACE, 
		ON_BUMPY_TERRAIN_SURFACE,
		DISABLED
	}
	#endregion
#region Nitro flame

	/// <summary>
	/// Stops both nitro flame systems and the nitro audio; a flame's light is switched off only
	/// when that system carries a NitroFlameScript.
	/// </summary>
	public void MultiplayerTurnOffNitroOnClientComputers()
	{
		nitroFlameSysLeft.Stop();
		NitroFlameScript nitroFlameParticlesScript = nitroFlameSysLeft.GetComponent<NitroFlameScript>();
		if(nitroFlameParticlesScript != null)
		{
			nitroFlameParticlesScript.SetLightEnabled(false);
		}

		nitroFlameSysRight.Stop();
		NitroFlameScript nitroFlameParticlesScript2 = nitroFlameSysRight.GetComponent<NitroFlameScript>();
		if(nitroFlameParticlesScript2 != null)
		{
			nitroFlameParticlesScript2.SetLightEnabled(false);
		}
		
		audioNitro.Stop();
	}
	#endregion

	public void WeWereKicked(Vector3 kickedForceDirection, MeleeCombatScript.AttackSide sideOfEnemyThatKickedUs, bool bumpedBySomeoneThatWasKicked = false)
	{
		wereWeBumpedBySomeoneWhoWasKicked = bumpedBySomeoneThatWasKicked;
		this.sideOfEnemyThatKickedUs = sideOfEnemyThatKickedUs;
		kickedDirectionForNextFixedUpdate = kickedForceDirection;
		ToggleKickedPhysicsEffects(true);
		// Vector3.Project works on the whole line, so any velocity along the kick axis is removed,
		// whichever way it points. Example: kick (1,0,0), velocity (-4,0,10) gives a projection of
		// (-4,0,0) and leaves (0,0,10).
		RemoveVelocityThatOpposesDirectionKicked();
		BeginBeingKickedLean(sideOfEnemyThatKickedUs);

		momentWhenKickedLast = Time.time;

		AssociatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
		AssociatedActor.IsGettingKicked = true;
		bikeOnBikeCollider.checkWhoWeAreCollidingWithForCritKickOrKickStartup();

		// AI riders get their attack stunned; a player gets camera shake only on the computer that
		// controls them.
		if(AssociatedActor.IsPlayer == false)
		{
			//Cancel melee attack and activate anti-melee ability for AIs
			AssociatedActor.StunRiderAttackAndDeflectAbility(1);
			AssociatedActor.AIBikeController.IsAIInFloatingZone = false;
		}
		else if(AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
		{
			AssociatedActor.AssociatedPlayer.rrCamera.CameraShake.DoShakeSimple(5, 1.5f * Vector3.one, 0.1f, 76.3f, TimeOffGroundUntilRiderStandup);
		}
	}

	/// <summary>
	/// When switching on, the friction curves are saved only if not already kicked, so a second
	/// kick cannot overwrite the saved originals with the zeroed curves. Switching off restores
	/// them and clears both kick flags.
	/// </summary>
	private void ToggleKickedPhysicsEffects(bool kickedPhysicsToggle)
	{
		if(kickedPhysicsToggle)
		{
			if(IsBeingKicked == false)
			{
				IsBeingKicked = true;
				forwardFrictionBeforeKicked_frontWheel = wheelColliderFront.forwardFriction;
				forwardFrictionBeforeKicked_rearWheel = wheelColliderRear.forwardFriction;
				sideFrictionBeforeKicked_frontWheel = wheelColliderFront.sidewaysFriction;
				sideFrictionBeforeKicked_rearWheel = wheelColliderRear.sidewaysFriction;
				
				// A default WheelFrictionCurve has every field at zero; stiffness scales the
				// curve, so zero stiffness gives the wheels no grip.
				WheelFrictionCurve zeroFriction = new WheelFrictionCurve();
				zeroFriction.stiffness = 0;

				wheelColliderFront.forwardFriction = zeroFriction;
				wheelColliderRear.forwardFriction = zeroFriction;
				
				wheelColliderFront.sidewaysFriction = zeroFriction;
				wheelColliderRear.sidewaysFriction = zeroFriction;
			}
		}
		else
		{
			IsBeingKicked = false;
			isBeingCritKicked = false;
			wheelColliderFront.forwardFriction = forwardFrictionBeforeKicked_frontWheel;
			wheelColliderRear.forwardFriction = forwardFrictionBeforeKicked_rearWheel;
			wheelColliderFront.sidewaysFriction = sideFrictionBeforeKicked_frontWheel;
			wheelColliderRear.sidewaysFriction = sideFrictionBeforeKicked_rearWheel;
		}
	}

	private void RemoveVelocityThatOpposesDirectionKicked()
	{
		Rigidbody.velocity -= Vector3.Project(Rigidbody.velocity, -kickedDirectionForNextFixedUpdate);
	}

	public void RiderGrabbed(RRActorController inputScriptOfOtherRider, Transform bikeOfRiderThatGrabbedUs, Vector3 localPositionToMoveTo, MeleeCombatScript.AttackSide sideOfGrabber)
	{
		Rigidbody.isKinematic = true;
		sideOfGrabberWhenGrabbed = sideOfGrabber;
		myParentBeforeBeingGrabbed = bikeTransform.parent;
		transform.parent = bikeOfRiderThatGrabbedUs;
		goalLocalPositionWhenGrabbed = localPositionToMoveTo;
		// The coroutine checks the capability state before its first yield, so that state must
		// already be GRABBED_BY_OTHER_RIDER or the loop ends at once.
		StartCoroutine(MaintainRelativePositionWhileGrabbed());
	}
	
//Keep our bike attached to the bike
	private IEnumerator MaintainRelativePositionWhileGrabbed()
	{
		// Each of the first four fixed steps moves 5% of the remaining offset. Example: a 2 m gap
		// shrinks to about 2×0.95⁴ ≈ 1.63 m before the else branch snaps it to the goal.
		int totaltransitionFrames = 4;
		int transitionFramesSoFar = 0;
		float lerpFactor = .05f;
		while(AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
		{
			if(transitionFramesSoFar < totaltransitionFrames)
			{
				transitionFramesSoFar++;
				Vector3 goalWorldPosition = bikeTransform.parent.TransformPoint(goalLocalPositionWhenGrabbed);
				Vector3 goalWorldOffset = goalWorldPosition - Rigidbody.position;
				Rigidbody.position += lerpFactor * goalWorldOffset;
				
				Rigidbody.rotation = Quaternion.LerpUnclamped(Rigidbody.rotation, bikeTransform.parent.rotation, lerpFactor);
			}
			else
			{
				// After the transition the local pose is set outright each step; identity local
				// rotation matches the grabber's rotation.
				bikeTransform.localPosition = goalLocalPositionWhenGrabbed;
				bikeTransform.localRotation = Quaternion.identity;
			}

			yield return new WaitForFixedUpdate();
		}
	}

	public void RiderReleasedFromAGrab(RRActor actorWhoIsReleasingUs)
	{
		AssociatedActor.actorWhoCurrentlyHasUsInAGrabMove = null;
		// Setting NORMAL here ends the grab coroutine at its next check and lets
		// MaintainVelocityAfterGrab's loop run, so it must come before that coroutine starts.
		AssociatedActor.currentCapabilityState = RRActor.CapabilityState.NORMAL;

		if(myParentBeforeBeingGrabbed != null)
		{
			bikeTransform.parent = myParentBeforeBeingGrabbed;
		}
		Rigidbody.isKinematic = false;
		ToggleDisableCosmeticLeanDueToGrab(false);

		Rigidbody.velocity = actorWhoIsReleasingUs.Bike.Rigidbody.velocity;
		SetCenterOfMassToCustomLocation();
		StartCoroutine(MaintainVelocityAfterGrab());
	}


	/// <summary>
	/// Reads the velocity once at start and rewrites it after each physics step for 0.2 s, about
	/// ten steps at a 0.02 s fixed step, stopping early if the state leaves NORMAL.
	/// </summary>
	private IEnumerator MaintainVelocityAfterGrab()
	{
		float timeMaintainingVelocity = 0;
		Vector3 velocityToMaintain = Rigidbody.velocity;
		
		while(timeMaintainingVelocity < .2f && AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL)
		{
			yield return new WaitForFixedUpdate();
			timeMaintainingVelocity += Time.fixedDeltaTime;
			Rigidbody.velocity = velocityToMaintain;
		}
	}

	public void Online_StopSkidmarkEffectsForRestartRace()
	{
		skidMarkRendererFront.parent = this.AssociatedActor.transform;
		skidMarkRendererRear.parent = this.AssociatedActor.transform;
		roadContactRenderer.parent = this.AssociatedActor.transform;
	}
}
