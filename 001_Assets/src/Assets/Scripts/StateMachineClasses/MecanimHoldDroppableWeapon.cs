using UnityEngine;

public class MecanimHoldDroppableWeapon : StateMachineBehaviour {
	
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		int shorthash = animator.GetCurrentAnimatorStateInfo (layerIndex).shortNameHash;

		//Because of the way mecanim is set up, we have to make sure that the bomb gets dropped when we exit the updateLoop state before exiting any of these states
		//but also sure we don't do this every time we rotate. Rotations right now temporarily exit the state and ener it immediately
		if (shorthash == AnimHash.DropDroppableWeaponL || shorthash == AnimHash.DropDroppableWeaponR) {
			//still destroying
			return;
		}

		// Any exit that is not into a drop state runs the drop callback, so the weapon is let go.
		RiderAnimScript anim = animator.GetComponent<RiderAnimScript> ();
		anim.OnDropBombAnim ();

	}
}
