/*
 * Animator state behaviour carrying one string, with an empty state-enter callback.
 */
using UnityEngine;

public class RiderAnimationState : StateMachineBehaviour {
   public string myString;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
