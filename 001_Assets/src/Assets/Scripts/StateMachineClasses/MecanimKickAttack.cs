/*
 * Entering the kick state flags the actor's melee combat script as currently kicking; nothing here
 * clears it.
 */
using UnityEngine;

public class MecanimKickAttack : MecanimAttack {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		MeleeCombatScript comScript = animator.GetComponent<RiderAnimScript>().AssociatedActor.UnchangingElements.myMeleeCombatScript;
		comScript.currentlyKicking = true;
	}

}
