/*
 * Stores only a public reference to an AutoAimTargetManager trigger component.
 */
using UnityEngine;


public class AimAddonsScript : MonoBehaviour {

    [Tooltip("The big triggerbox that we use to decide who should get auto aimed at")]
    public AutoAimTargetManager myAutoAimTargetManager;
}
