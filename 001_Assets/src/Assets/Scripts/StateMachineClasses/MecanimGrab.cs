/*
 * Leaving this animator state releases any rider the actor's melee combat script still has
 * grabbed, so a grab doesn't outlive its animation.
 */
using UnityEngine;

public class MecanimGrab : StateMachineBehaviour {
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		MeleeCombatScript cMeleeComScript = animator.GetComponent<RiderAnimScript> ().AssociatedActor.UnchangingElements.myMeleeCombatScript;
		if (cMeleeComScript.CurrentGrabMoveState == MeleeCombatScript.GrabMoveState.OTHER_RIDER_GRABBED) {
			cMeleeComScript.ReleaseRiderWereGrabbing ();
		}
	}
}
