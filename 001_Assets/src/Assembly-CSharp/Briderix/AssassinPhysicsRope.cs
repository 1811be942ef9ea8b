/*
 * Holds inspector references for a rope's joint rigidbodies and its attachment points.
 */
using UnityEngine;

public class AssassinPhysicsRope : MonoBehaviour {
    public Rigidbody[] jointRigidbodies;
    public FixedJoint jointToAttachToPlayer;
    public Rigidbody linkToAttachAssassinCorpse;
}
