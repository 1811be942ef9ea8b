/*
 * Adds in-air acceleration to the associated actor's bike once the bike has been airborne for a
 * while and is not being kicked. It pushes forward at nitroForce with gravity off while nitro is
 * on, and backward at 1.3 times nitroForce when reverse is held above forward speed 1.
 * RRInitialize must set the actor before JetBikeFixedUpdate runs, and RRTeardown clears it.
 */
using BradaNo.Tools;
using UnityEngine;

public class RRJetBike : MonoBehaviour {
	private RRActor associatedActor;

	[SerializeField]
	private float nitroForce = 45f;

	public void JetBikeFixedUpdate() {
		RRBike actorBike = associatedActor.Bike;
		if (actorBike.InAirForAwhile && !actorBike.IsBeingKicked) {
			Vector3 finalInAirForce = Vector3.zero;
			if (actorBike.IsNitroOn) {
				finalInAirForce += actorBike.bikeTransformForward * nitroForce;
				//avoid downward zip when nitro is apciked
				actorBike.Rigidbody.useGravity = false;
			} else {
				actorBike.Rigidbody.useGravity = true;
			}

			// With nitro and reverse together, the forces net backward: 45 forward minus 58.5 back
			// gives -13.5 along the bike's forward.
			if (associatedActor.ActorController.Reverse.Value > 0f && actorBike.ForwardSpeed > 1f) {
				finalInAirForce -= actorBike.bikeTransformForward * nitroForce * 1.3f;
			}
			
			actorBike.Rigidbody.AddForce(finalInAirForce, ForceMode.Acceleration);
		}
	}

	#region RRMonoBehaviour Implementation
	public bool IsRRInitialized { get; private set; }

	public bool RRInitialize(RRActor actor) {
		if (IsRRInitialized)
			return true;

        this.associatedActor = actor;

        IsRRInitialized = true; 
        return true;
    }

    public bool RRTeardown() {
        if(!IsRRInitialized)
            return true;

        this.associatedActor = null;
        IsRRInitialized = false;
        return true;
    }
    #endregion
}
