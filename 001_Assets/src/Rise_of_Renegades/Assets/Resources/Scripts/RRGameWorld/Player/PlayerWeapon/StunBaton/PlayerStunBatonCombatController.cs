/*
 * Drives the player's stun baton. Each frame it reads left and right attack input, checks that the
 * rider is on the bike, not grabbing, in the normal capability state and has rounds left, and
 * rate-limits attacks unless the player switches sides. Each accepted attack plays the stab
 * animation, moves the baton to that hand, plays the attempt sound and spends a round. Collider
 * hits go through CollisionWithOurStunBatonAttackCollider, which awards critical points, strips
 * the powershield, rumbles the controller and stuns the opponent. StartupWeapon sets the round
 * count and caches the weapon component the other methods use.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class PlayerStunBatonCombatController : PlayerCombatController {
	/// <summary>
	/// Added once for each rider-part hit that gets past the deflect and crouch checks.
	/// </summary>
	const float CritAttackPointsEarnedForStun = 35f;

	MeleeCombatScript.AttackSide currentAttackSide;
	StunningMeleeWeapon myStunningMeleeWeapon;
    [Tooltip("The minimum amount of time our player must wait, after the last attack, until he can launch a new one.")]
	public float MinTimeBetweenAttacks = 1f;
	/// <summary>
	/// Starting at float.MinValue makes the first time check pass whatever Time.time is.
	/// </summary>
	float momentOfMostRecentAttack = float.MinValue;
	
	public override void StartupWeapon () {
		if (!IsWeaponStartedUp) {
			// Rounds are set only on the first startup, so later startups don't refill. Example: 5
			// starting rounds × 1.5 multiplier = 7.5, rounded up to 8.
			RemainingRounds = Mathf.CeilToInt (StartingRounds * associatedPlayer.stats.AmmoMultiplier);
		}

		base.StartupWeapon ();

		myStunningMeleeWeapon = weapon.GetComponent<StunningMeleeWeapon> ();
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;
	}

	void Update () {
		CheckForAttackInput ();
	}
	
	private void CheckForAttackInput () {
		//if our player's inputs to X is triggered, have him do an attack
		if (actorController.AttackLeft.Pressed) {
			//make sure the player isn't knocked off the bike and that we aren't already in a grab move
			if (!associatedPlayer.actor.Bike.IsKnockedOffBike && 
			    meleeCombatScript.CurrentGrabMoveState == MeleeCombatScript.GrabMoveState.NONE &&
			    associatedPlayer.actor.currentCapabilityState == RRActor.CapabilityState.NORMAL &&
			    !IsWeaponEmpty) {
				// Switching sides skips the cooldown. With MinTimeBetweenAttacks of 1: left at
				// t=10, right at 10.2 and left again at 10.4 are all accepted, but a second left
				// at 10.5 after a left at 10.4 is not.
				if (Time.time > momentOfMostRecentAttack + MinTimeBetweenAttacks ||
					currentAttackSide == MeleeCombatScript.AttackSide.RIGHT) {
					momentOfMostRecentAttack = Time.time;
					currentAttackSide = MeleeCombatScript.AttackSide.LEFT;
					riderAnimScript.StabStunBatonLeft ();
					
					ShiftPhysicalWeaponToAppropriateHand (currentAttackSide);
					
					myStunningMeleeWeapon.stunBatonAttemptAudio.RRPlay(true);

					// Each accepted attack uses one round; once IsWeaponEmpty is true, the checks
					// above block further attacks.
					DecrementRoundsRemaining ();
				}
			}
		} else if (actorController.AttackRight.Pressed) {
			//make sure the player isn't already in a grab move
			if (!associatedPlayer.actor.Bike.IsKnockedOffBike && 
			    meleeCombatScript.CurrentGrabMoveState == MeleeCombatScript.GrabMoveState.NONE &&
			    associatedPlayer.actor.currentCapabilityState == RRActor.CapabilityState.NORMAL &&
			    !IsWeaponEmpty) {			
				// Same rule as the left side: a right attack is accepted once the cooldown has
				// passed, or at once if the last attack was on the left.
				if (Time.time > momentOfMostRecentAttack + MinTimeBetweenAttacks ||
				    currentAttackSide == MeleeCombatScript.AttackSide.LEFT) {
					momentOfMostRecentAttack = Time.time;
					currentAttackSide = MeleeCombatScript.AttackSide.RIGHT;
					riderAnimScript.StabStunBatonRight ();
					
					ShiftPhysicalWeaponToAppropriateHand (currentAttackSide);

					myStunningMeleeWeapon.stunBatonAttemptAudio.RRPlay(true);

					DecrementRoundsRemaining ();
				}
			}
		}
	}

    /// <summary>
    /// The collider enabled depends on the side chosen by the latest accepted input.
    /// </summary>
    public void EnableCurrentAttackCollider () {
		if (currentAttackSide == MeleeCombatScript.AttackSide.LEFT) {
			myStunningMeleeWeapon.leftSideMeleeCollider.enabled = true;
		} else if (currentAttackSide == MeleeCombatScript.AttackSide.RIGHT) {
			myStunningMeleeWeapon.rightSideMeleeCollider.enabled = true;
		}

		myStunningMeleeWeapon.nonContactDischarge.Play ();
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = true;
    }
	
    /// <summary>
    /// Unlike the AI controller, this leaves currentAttackSide as it is, so the side-switch
    /// cooldown bypass still sees the last side used.
    /// </summary>
    public void DisableCurrentAttackCollider () {
		if (currentAttackSide == MeleeCombatScript.AttackSide.LEFT) {
			DisableAttackCollider_Left ();
		} else if (currentAttackSide == MeleeCombatScript.AttackSide.RIGHT) {
			DisableAttackCollider_Right ();
		}
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;
    }
	
    public void DisableAttackCollider_Left () {
		myStunningMeleeWeapon.leftSideMeleeCollider.enabled = false;
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;
    }
	
    public void DisableAttackCollider_Right () {
		myStunningMeleeWeapon.rightSideMeleeCollider.enabled = false;
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;
    }

	public void CollisionWithOurStunBatonAttackCollider (Collider thingWeHit) {
		//make sure the thing we hit isn't one of our attack colliders
		if (!dontHurtSelfScript.selfColliders.Contains (thingWeHit)) {
			TAGRiderPart riderPartComponent = thingWeHit.GetComponent<TAGRiderPart> ();
			// Snapshot of the side, handed to the deflect reaction below.
			MeleeCombatScript.AttackSide attackSideForConstForEffect = currentAttackSide;
			if (riderPartComponent != null) {
				HPColliderScript hpColliderScript = thingWeHit.gameObject.GetComponent<HPColliderScript> ();

				//check to see if we've entered eh damage collider of an opponent whose deflect window is currently open
				if (meleeCombatScript.CurrentMeleeWeaponCritAttackState != MeleeCombatScript.CriticalAttackState.CRIT_ATTACK_ACTIVE && generalCombatController.MeleeCollisionOnBodyPartOfDeflectingOpponent (thingWeHit, hpColliderScript)) {
					PDLogger.Log (thingWeHit, "Collision with opponent bodypart ignored because he's deflect!");
					return;
				} else if (generalCombatController.DidWeHitACrouchingOpponent (thingWeHit, hpColliderScript)) {
					generalCombatController.CancelCurrentCombatAction ();
					return;
				}

				// Points are added before the health tracker check, so a rider part without an
				// ActorHealthTracker still earns them.
				generalCombatController.AddToCriticalAttackPoints (CritAttackPointsEarnedForStun);
				
				ActorHealthTracker playerHealthTracker = hpColliderScript.HealthTracker as ActorHealthTracker;
				if (playerHealthTracker != null) {
					if (playerHealthTracker.CurrentPowershieldHP > 0f) { //we stunned the player, even if he has powershield on!
						playerHealthTracker.SubtractFromPowershieldHP (-10000000000f);
					}
					
					// Rumbles this player's own controller, not the victim's.
					associatedPlayer.actor.ActorController.SetRumble (0.3f, 1f);
					RRActor playerActor = playerHealthTracker.AssociatedActor;
					playerActor.StunnedByStunBaton ();
					myStunningMeleeWeapon.stunBatonContactAudio.RRPlay(true);
					myStunningMeleeWeapon.PlayOnContactDischargeSystem (playerActor.RiderAttributes.mainBodyCollider.GetComponent<HPColliderScript> ().defaultImpactEffectsTransform);
				}

				generalCombatController.CancelCurrentCombatAction ();
			} else if (thingWeHit.GetComponent<DeflectCollider>() != null) {
				if (generalCombatController.CheckIfOurAttackHitAValidDeflectCollider(thingWeHit.GetComponent<DeflectCollider>(), null)) {
					// Only a deflect the general controller accepts as valid makes our attack
					// react as deflected.
					meleeCombatScript.ReactToOurMeleeAttackDeflected (attackSideForConstForEffect);
				}
			}

			Vector3 effectPos = myStunningMeleeWeapon.PhysicalWeapon.transform.position;
			Quaternion effectRotation = Quaternion.identity; //we don't care what the weapon's rotation is
			CosmeticOnlyColliderScript cosmeticCol = thingWeHit.GetComponent<CosmeticOnlyColliderScript> ();
			if (cosmeticCol != null) {
				cosmeticCol.DetermineDefaultEffectLocationAndRotation (ref effectPos,
				                                                       ref effectRotation);
			}
		}
	}

	/// <summary>
	/// Cancelling a move only disables the colliders; the attack side and the attack time stay as
	/// they are.
	/// </summary>
	public override void CurrentMoveCancelled () {
		DisableCurrentAttackCollider ();
	}
}
