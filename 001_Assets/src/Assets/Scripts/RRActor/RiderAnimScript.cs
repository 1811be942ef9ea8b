using UnityEngine;

/// <summary>
/// Drives a rider's Mecanim animator: the combat code calls these functions, and they fire the animator's triggers
/// (see AnimHash) on the side of the body they are meant for.
/// The animator's float parameters (lean, aim, bike pose) are kept here as properties.
/// </summary>
[RequireComponent(typeof(Animator))]
public class RiderAnimScript : MonoBehaviour
{
	private Animator animator;
	public Animator Animator
	{
		get
		{
			if (animator == null)
			{
				animator = GetComponent<Animator>();
			}
			return animator;
		}
	}

	public RRActor AssociatedActor { get; private set; }
	public bool IsRiderAnimRRActuated { get; private set; }

	// Values of the animator's float parameters.
	public float BikeSpeed { get; private set; }
	public float ChopperStyle { get; private set; }
	public float DriverLean { get; private set; }
	public float GunAimX { get; private set; }
	public float GunAimY { get; private set; }
	public float RecoilPercent { get; private set; }
	public bool CounterLeanLayerEnabled { get; private set; }

	private Transform headRotationTarget;

	#region RR functions
	public void RRInitializeRiderAnim(RRActor actor)
	{
		AssociatedActor = actor;
		CounterLeanLayerEnabled = true;
	}

	public void RRActuateRiderAnim()
	{
		Animator.enabled = true;
		IsRiderAnimRRActuated = true;
	}

	public void RRDeactuateRiderAnim()
	{
		IsRiderAnimRRActuated = false;
		StopLookingAtHeadRotationTarget();
		SetAimingGunToggle(false);
		ToggleStandOnBike(false);
	}

	public void RRTeardownRiderAnim()
	{
		RRDeactuateRiderAnim();
		AssociatedActor = null;
	}
	#endregion

	void Update()
	{
		if (!IsRiderAnimRRActuated || AssociatedActor == null || AssociatedActor.Bike == null)
		{
			return;
		}
		BikeSpeed = AssociatedActor.Bike.ForwardSpeed;
		Animator.SetBool(AnimHash.BikeStopped, Mathf.Abs(BikeSpeed) < 1f);
	}

	void OnAnimatorIK(int layerIndex)
	{
		if (headRotationTarget != null)
		{
			Animator.SetLookAtWeight(1f);
			Animator.SetLookAtPosition(headRotationTarget.position);
		}
	}

	#region Pose and aim
	public void SetRiderPose(RRBikeAttributes.RiderPose riderPose)
	{
		switch (riderPose)
		{
			case RRBikeAttributes.RiderPose.ChopperLowBars:
				ChopperStyle = 0.5f;
				break;
			case RRBikeAttributes.RiderPose.ChopperHighBars:
				ChopperStyle = 1f;
				break;
			default:
				ChopperStyle = 0f;
				break;
		}
	}

	public void SetDriverLeanForGarageScene(float lean)
	{
		DriverLean = lean;
	}

	public void DisableCounterLeanLayer()
	{
		CounterLeanLayerEnabled = false;
	}

	public void ToggleStandOnBike(bool standOnBike)
	{
		Animator.SetBool(AnimHash.StandOnBikeBool, standOnBike);
	}

	public void SetAimingGunToggle(bool aimingGun)
	{
		Animator.SetBool(AnimHash.AimingGunBool, aimingGun);
	}

	public void SetGunAimDirectionForAIControlledActors(bool aimOnLeftHemi, float aimX, float aimY)
	{
		Animator.SetBool(AnimHash.AimOnLeftHemiBool, aimOnLeftHemi);
		GunAimX = aimX;
		GunAimY = aimY;
	}

	public void SetNewHeadRotationTarget(Transform target)
	{
		headRotationTarget = target;
	}

	public void StopLookingAtHeadRotationTarget()
	{
		headRotationTarget = null;
		Animator.SetLookAtWeight(0f);
	}
	#endregion

	#region Riding
	public void JostleForwardInSeat() { Fire("JostleForward"); }
	public void LandFromJump() { Fire("LandFromJump"); }

	public void Respawn()
	{
		SetAimingGunToggle(false);
		ToggleStandOnBike(false);
		Fire("Respawn");
	}
	#endregion

	#region Attacks
	public void KickLeft() { Fire("Kick", false); }
	public void KickRight() { Fire("Kick", true); }

	public void HighSwingAttackLeft(SwingableMeleeWeapon.MeleeWeaponAttackSpeed attackSpeed) { HighSwingAttack(attackSpeed, false); }
	public void HighSwingAttackRight(SwingableMeleeWeapon.MeleeWeaponAttackSpeed attackSpeed) { HighSwingAttack(attackSpeed, true); }

	public void StabStunBatonLeft() { Fire("StabStunBaton", false); }
	public void StabStunBatonRight() { Fire("StabStunBaton", true); }

	public void DeflectAttackLeft() { Fire("Deflect", false); }
	public void DeflectAttackRight() { Fire("Deflect", true); }

	public void CrouchMove_EnemyOnLeft() { Fire("Crouch", false); }
	public void CrouchMove_EnemyOnRight() { Fire("Crouch", true); }

	private void HighSwingAttack(SwingableMeleeWeapon.MeleeWeaponAttackSpeed attackSpeed, bool rightSide)
	{
		switch (attackSpeed)
		{
			case SwingableMeleeWeapon.MeleeWeaponAttackSpeed.FAST:
				Animator.SetTrigger("FastWeapon");
				break;
			case SwingableMeleeWeapon.MeleeWeaponAttackSpeed.SLOW:
				Animator.SetTrigger("SlowWeapon");
				break;
			case SwingableMeleeWeapon.MeleeWeaponAttackSpeed.VERY_SLOW:
				Animator.SetTrigger("VerySlowWeapon");
				break;
			default:
				Animator.SetTrigger("SlowestWeapon");
				break;
		}
		Fire("HighAttack", rightSide);
	}
	#endregion

	#region Grabs
	public void GrabAttemptLeft() { Fire("Grab", false); }
	public void GrabAttemptRight() { Fire("Grab", true); }
	public void GrabAttemptFailed() { Fire("GrabAttemptFailed"); }
	public void GrabHeldOnOtherRider() { Fire("GrabHeld"); }
	public void GrabReleased() { Fire("ReleaseGrab"); }
	public void GrabBroken() { Fire("GrabBroken"); }
	public void HeadSlamGrabbedRider() { Fire("DoHeadSlam"); }
	public void BreakGrabOnLeftSide() { Fire("BreakGrab", false); }
	public void BreakGrabOnRightSide() { Fire("BreakGrab", true); }
	#endregion

	#region Getting hit
	public void AttackDeflectedLeftSide() { Fire("AttackDeflected", false); }
	public void AttackDeflectedRightSide() { Fire("AttackDeflected", true); }

	public void PlayGetGrabbedByOtherRiderOnLeft() { Fire("GetGrabbed", false); }
	public void PlayGetGrabbedByOtherRiderOnRight() { Fire("GetGrabbed", true); }
	public void PlayGetHeadSlammedIntoHandleBars() { Fire("GetHeadSlammed"); }
	public void PlayGetReleasedFromGrabByOtherRider() { Fire("GetReleasedFromGrab"); }
	public void PlayGetElectrocuted() { Fire("GetElectrocuted"); }

	public void PlayGetShotFromFront() { Fire("GetShot", "InFront"); }
	public void PlayGetShotFromBack() { Fire("GetShot", "InBack"); }
	public void PlayGetShotFromLeft() { Fire("GetShot", false); }
	public void PlayGetShotFromRight() { Fire("GetShot", true); }

	/// <summary>
	/// Play the kicked reaction, on the side facing the kicker; a rider held in a grab or off his bike doesn't react.
	/// </summary>
	public void AttemptToPlayKickedAnimation(bool kickedRiderIsToKickersRight)
	{
		if (AssociatedActor != null && (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER
			|| (AssociatedActor.Bike != null && AssociatedActor.Bike.IsKnockedOffBike)))
		{
			return;
		}
		Fire("Kicked", !kickedRiderIsToKickersRight);
	}
	#endregion

	#region Weapons
	public void DrawWeaponFromBike() { Fire("DrawWeaponFromBike"); }
	public void DrawWeaponFromRiderBack() { Fire("DrawWeaponFromBack"); }
	public void DrawWeaponFromRiderLeftHip() { Fire("DrawWeaponFromLeftHip"); }
	public void DrawWeaponFromRiderRightHip() { Fire("DrawWeaponFromRightHip"); }

	public void GunRecoil(float recoilPercent)
	{
		RecoilPercent = recoilPercent;
		Fire("GunKickBack");
	}

	public void CockShotGun() { Fire("CockShotgun"); }
	public void CockGrenadeLauncher() { Fire("CockGrenadeLauncher"); }

	public void AttachStickyBombLeft() { Fire("AttachStickyBomb", false); }
	public void AttachStickyBombRight() { Fire("AttachStickyBomb", true); }

	public void HoldDroppableWeaponLeft() { Fire("HoldDroppable", false); }
	public void HoldDroppableWeaponRight() { Fire("HoldDroppable", true); }
	public void LetGoOfDroppableWeapon() { Fire("DropDroppable"); }

	/// <summary>
	/// The drop animation reached the moment the droppable weapon leaves the rider's hand.
	/// </summary>
	public void OnDropBombAnim()
	{
		if (AssociatedActor == null)
		{
			return;
		}
		WeaponBase weapon = AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
		if (weapon == null)
		{
			return;
		}
		PlayerPipeBombCombatController playerController = weapon.GetComponent<PlayerPipeBombCombatController>();
		if (playerController != null)
		{
			playerController.DropBombAnimationPlayed();
			return;
		}
		AIPipeBombCombatController aiController = weapon.GetComponent<AIPipeBombCombatController>();
		if (aiController != null)
		{
			aiController.DropBombAnimationPlayed();
		}
	}
	#endregion

	private void Fire(string trigger)
	{
		Animator.SetTrigger(trigger);
	}

	private void Fire(string trigger, bool rightSide)
	{
		Fire(trigger, rightSide ? "RightSide" : "LeftSide");
	}

	private void Fire(string trigger, string direction)
	{
		Animator.SetTrigger(trigger);
		Animator.SetTrigger(direction);
	}
}
