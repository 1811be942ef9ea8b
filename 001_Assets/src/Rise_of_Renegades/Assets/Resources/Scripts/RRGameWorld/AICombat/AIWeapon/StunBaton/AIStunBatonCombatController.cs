/*
 * Drives an AI rider's stun baton. Each frame it reads the AI controller's left and right attack
 * presses. When attacks are allowed, it plays the stab animation for that side, moves the physical
 * baton to that hand, plays the attempt sound and locks further attacks.
 * EnableCurrentAIAttackCollider and DisableCurrentAIAttackCollider switch the chosen side's
 * collider and discharge effects on and off; disabling also resets the side and starts the timer
 * that reopens attacks. Hits arrive through CollisionWithOurStunBatonAttackCollider. Update does
 * nothing until isWeaponStartedUp is set, and StartupAIWeapon caches the weapon component the
 * other methods use.
 */
using System.Collections;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class AIStunBatonCombatController : AICombatControllerBase {
	/// <summary>
	/// Side of the attack in progress; it is set back to NONE each time the colliders are disabled
	/// through DisableCurrentAIAttackCollider.
	/// </summary>
	MeleeCombatScript.AttackSide currentAttackSide;
	StunningMeleeWeapon myStunningMeleeWeapon;
	/// <summary>
	/// Makes sure Update starts its cooldown coroutine only once; later timers are started by
	/// DisableCurrentAIAttackCollider.
	/// </summary>
	bool startedAttackCoroutine;
	/// <summary>
	/// Seconds WaitForAttackTimer waits before setting canAttack back to true.
	/// </summary>
	[SerializeField] float minimumTimeBetweenAttacks;
	/// <summary>
	/// Starts true, so the first press can attack at once; each accepted attack clears it.
	/// </summary>
	bool canAttack = true;

	public override void StartupAIWeapon () {
		base.StartupAIWeapon ();
		myStunningMeleeWeapon = GetComponent<StunningMeleeWeapon> ();
		// The light stays off until EnableCurrentAIAttackCollider turns it on for an attack.
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;
	}

	void Update () {
		if (isWeaponStartedUp) {
			CheckForAIAttackButtonPressed ();
			
			if (!startedAttackCoroutine) {
				StartCoroutine (WaitForAttackTimer ());
				startedAttackCoroutine = true;
			}
		}
	}

	private void CheckForAIAttackButtonPressed () {
		if (canAttack) {
			if (actorController.AttackLeft.Pressed) {
				// A press on the side already in use is ignored until the side goes back to NONE
				// or changes, so one attack cannot restart itself while held.
				if (currentAttackSide != MeleeCombatScript.AttackSide.LEFT) {
					currentAttackSide = MeleeCombatScript.AttackSide.LEFT;
					
					riderAnimScript.StabStunBatonLeft();
					
					ShiftPhysicalWeaponToAppropriateHand(currentAttackSide);
					
					myStunningMeleeWeapon.stunBatonAttemptAudio.RRPlay(true);
					
					// Blocks any new attack until a WaitForAttackTimer run finishes.
					canAttack = false;
				}
			} else if (actorController.AttackRight.Pressed) {
				if (currentAttackSide != MeleeCombatScript.AttackSide.RIGHT) {
					currentAttackSide = MeleeCombatScript.AttackSide.RIGHT;
					
					riderAnimScript.StabStunBatonRight();
					
					ShiftPhysicalWeaponToAppropriateHand(currentAttackSide);

					myStunningMeleeWeapon.stunBatonAttemptAudio.RRPlay(true);

					canAttack = false;
				}
			}
		}
	}

	private IEnumerator WaitForAttackTimer () {
		yield return new WaitForSeconds (minimumTimeBetweenAttacks);
		canAttack = true;
	}

	/// <summary>
	/// Reparents the baton to the hand on the attack side. With DEBUG_IsOptimized it uses the
	/// rider's attach Location and sets local position and rotation. Otherwise it takes the hand
	/// transform's parent and copies its world rotation and position. In both paths the parent is
	/// set first, so the pose written afterwards is the final one.
	/// </summary>
	protected void ShiftPhysicalWeaponToAppropriateHand (MeleeCombatScript.AttackSide newAttackSide) {
		Transform mainWeaponPhysicalBaton = WeaponSelector.currentWeaponSelected.PhysicalWeapon.transform;

        if (associatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            RRRiderAttributes.Location newParentAndRotation = (newAttackSide == MeleeCombatScript.AttackSide.RIGHT) ? WeaponSelector.riderAttributes.WeaponAttachR : WeaponSelector.riderAttributes.WeaponAttachL;
            mainWeaponPhysicalBaton.parent = newParentAndRotation.locationParent;
            mainWeaponPhysicalBaton.localPosition = newParentAndRotation.position;
            mainWeaponPhysicalBaton.localRotation = newParentAndRotation.rotation;
        }
        else
        {
            Transform newParentAndRotation = (newAttackSide == MeleeCombatScript.AttackSide.RIGHT)
                     ? WeaponSelector.rightHandWeaponTransform
                     : WeaponSelector.leftHandWeaponTransform;
            mainWeaponPhysicalBaton.parent = newParentAndRotation.parent;
            mainWeaponPhysicalBaton.rotation = newParentAndRotation.rotation;
            mainWeaponPhysicalBaton.position = newParentAndRotation.position;
            
        }
	}

	/// <summary>
	/// If the side is NONE, no collider is enabled, but the discharge particles and light still
	/// play.
	/// </summary>
	public void EnableCurrentAIAttackCollider () {
		if (currentAttackSide == MeleeCombatScript.AttackSide.LEFT) {
			myStunningMeleeWeapon.leftSideMeleeCollider.enabled = true;
		} else if (currentAttackSide == MeleeCombatScript.AttackSide.RIGHT) {
			myStunningMeleeWeapon.rightSideMeleeCollider.enabled = true;
		}
		
		myStunningMeleeWeapon.nonContactDischarge.Play ();
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = true;
	}
	
	/// <summary>
	/// Besides turning off the side collider and light, this resets the side to NONE and starts a
	/// new cooldown, so every finished or cancelled attack waits minimumTimeBetweenAttacks before
	/// the next one.
	/// </summary>
	public void DisableCurrentAIAttackCollider () {
		if (currentAttackSide == MeleeCombatScript.AttackSide.LEFT) {
			DisableAIAttackCollider_Left ();
		} else if (currentAttackSide == MeleeCombatScript.AttackSide.RIGHT) {
			DisableAIAttackCollider_Right ();
		}
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;

		currentAttackSide = MeleeCombatScript.AttackSide.NONE;
		StartCoroutine (WaitForAttackTimer ());
	}
	
	public void DisableAIAttackCollider_Left () {
		myStunningMeleeWeapon.leftSideMeleeCollider.enabled = false;
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;
	}
	
	public void DisableAIAttackCollider_Right () {
		myStunningMeleeWeapon.rightSideMeleeCollider.enabled = false;
		myStunningMeleeWeapon.nonContactDischargeLight.enabled = false;
	}

	/// <summary>
	/// Ignores this rider's own colliders. A rider part with an ActorHealthTracker is stunned and
	/// gets the contact effect and sound; a deflect collider is only checked and logged.
	/// </summary>
	public void CollisionWithOurStunBatonAttackCollider (Collider thingWeHit) {
		if (!dontHurtSelfScript.selfColliders.Contains (thingWeHit)) {
			TAGRiderPart riderPartComponent = thingWeHit.GetComponent<TAGRiderPart> ();
			
			if (riderPartComponent != null) {
				HPColliderScript hpColliderScript = thingWeHit.gameObject.GetComponent<HPColliderScript> ();
				// A deflecting opponent makes the hit count for nothing, and the combat action is
				// not cancelled.
				if (generalCombatController.MeleeCollisionOnBodyPartOfDeflectingOpponent (thingWeHit, hpColliderScript)) {
					PDLogger.Log (this, "Collision with bodypart ignored because of deflect!");
					return;
				} else if (generalCombatController.DidWeHitACrouchingOpponent (thingWeHit, hpColliderScript)) {
					generalCombatController.CancelCurrentCombatAction ();
					return;
				}
				
				// Only a health tracker of type ActorHealthTracker gets stunned; any other tracker
				// skips straight to the cancel below.
				ActorHealthTracker playerHealthTracker = hpColliderScript.HealthTracker as ActorHealthTracker;
				if (playerHealthTracker != null) {
					RRActor playerActor = playerHealthTracker.AssociatedActor;
					playerActor.StunnedByStunBaton ();
					myStunningMeleeWeapon.PlayOnContactDischargeSystem (playerActor.RiderAttributes.mainBodyCollider.GetComponent<HPColliderScript> ().defaultImpactEffectsTransform);

					myStunningMeleeWeapon.stunBatonContactAudio.RRPlay(true);
				}
				
				// Any rider-part hit that got past the deflect and crouch checks ends the current
				// combat action, whether or not a stun happened.
				generalCombatController.CancelCurrentCombatAction ();
			} else if (thingWeHit.GetComponent<DeflectCollider>() != null) {
                if (generalCombatController.CheckIfOurAttackHitAValidDeflectCollider(thingWeHit.GetComponent<DeflectCollider>(), null)) {
                    PDLogger.Log(this, "Stun attack deflected");
                }
			}

			// The effect pose starts as the baton's position with no rotation; a cosmetic collider
			// may overwrite both through the ref arguments.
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
	/// Routes cancellation through the normal disable path, so the side reset and cooldown still
	/// happen.
	/// </summary>
	public void CurrentMoveCancelled () {
		DisableCurrentAIAttackCollider ();
	}
}
