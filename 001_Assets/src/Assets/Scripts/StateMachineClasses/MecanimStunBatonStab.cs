/*
 * Disables a stun baton stab's hit collider when its animation state exits. Entry caches the actor
 * and the baton controller from the currently selected weapon, using the player or AI version to
 * match the actor; exit uses that cached controller to disable the left or right collider named by
 * the inherited side of body.
 */
using UnityEngine;

public class MecanimStunBatonStab : MecanimAttack {

	PlayerStunBatonCombatController playerStunBatonCombatController = null;
	AIStunBatonCombatController aiStunBatonCombatController = null;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		//first set the associatedactor
		if (associatedActor == null){
			associatedActor = animator.GetComponent<RiderAnimScript>().AssociatedActor;
		}

		// The controller is re-read on every entry, so a weapon switch between stabs is picked up.
		if (associatedActor.IsPlayer) {
			playerStunBatonCombatController = associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerStunBatonCombatController> ();
		} else {
			aiStunBatonCombatController = associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<AIStunBatonCombatController> ();
		}

	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		MakeSureCurrentStabColliderIsDisabled ();
	}

	private void MakeSureCurrentStabColliderIsDisabled(){
		// Either missing reference logs a warning, calls the error pause and returns without
		// touching any collider.
		if (associatedActor == null) {
			Debug.LogWarning("Associated actor is null, in MakeSureCurrentStabColliderIsDisabled()");
			RRUtility.ErrorPause();
			return;
		}
		if (associatedActor.ActorController == null) {
			Debug.LogWarning("ActorController is null, in MakeSureCurrentStabColliderIsDisabled()");
			RRUtility.ErrorPause();
			return;
		}
		if (associatedActor.IsPlayer) {
			if (sideOfBody == SideOfBody.LEFT) {
				playerStunBatonCombatController.DisableAttackCollider_Left ();
			} else {
				playerStunBatonCombatController.DisableAttackCollider_Right ();
			}
		} else {
			if (sideOfBody == SideOfBody.LEFT) {
				aiStunBatonCombatController.DisableAIAttackCollider_Left ();
			} else {
				aiStunBatonCombatController.DisableAIAttackCollider_Right ();
			}
		}
	}
}
