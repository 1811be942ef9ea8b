/*
 * Entering a swing state marks the actor's melee combat script as performing a weapon attack; the
 * flag isn't cleared here.
 */
using UnityEngine;

public class MecanimMeleeSwingAttack : MecanimAttack {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){		
		MeleeCombatScript comScript = animator.GetComponent<RiderAnimScript>().AssociatedActor.UnchangingElements.myMeleeCombatScript;
		comScript.currentlyPerformingMeleeWeaponAttack = true;
	}
}
