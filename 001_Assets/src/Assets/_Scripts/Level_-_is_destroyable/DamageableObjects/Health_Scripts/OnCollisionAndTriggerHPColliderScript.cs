/*
 * Turns physical contacts into damage on HealthTracker: once the collider is actuated and
 * loseHPFromCollisions is set, each collision or trigger entry converts a speed into a damage
 * amount and passes it to DamageDealtAttempt. Collisions use the contact's relative velocity.
 * Triggers use the entering body's speed, or this object's own speed, read from the rigidbody
 * cached at initialization, when it touches road or terrain.
 */
using UnityEngine;


public class OnCollisionAndTriggerHPColliderScript : HPColliderScript {

    [Tooltip("Should this object lose HP (kept track of by the health script) from collisions with rigidbodies, terrain, etc, such as getting slammed by a bike or another vehicle?")]
    public bool loseHPFromCollisions = false;

    private Rigidbody thisRigidbody;

    /// <summary>
    /// Damage is speed times this ratio, so at 1.0 a 12 units/s hit deals 12.
    /// </summary>
    float			HPLossCollisionVelocityRatio    = 1.0f;	// set this differently than HP friendly collision to make things a little more dynamic
    
	protected override bool AttemptRRInitializeHpCollider() {
        // Falls back to a parent rigidbody so child colliders still read the parent body's speed.
        thisRigidbody = GetComponent<Rigidbody>();
        if (!thisRigidbody)
        {
            thisRigidbody = GetComponentInParent<Rigidbody>();
        }

        return true;
	}


	protected void OnCollisionEnter(Collision collision) {
        if (!IsHpColliderRRActuated)
            return;
			
		// Cosmetic impact effects run even when no HP loss is enabled.
		CheckForOnCollisionEnterCosmeticImpactEffect(collision);
        		
		// relatively hard collision (that will break something?)
        if (loseHPFromCollisions)
			RemoveHPBasedOnRigidbodyCollision (collision);
				
	}
	
	protected void OnTriggerEnter(Collider other) {
        if (!IsHpColliderRRActuated)
            return;
			
		// relatively hard collision (that will break something?)
		if (loseHPFromCollisions) {
		
			// Kinematic bodies are skipped here and only cause damage through the road or terrain
			// check below.
			if (other.attachedRigidbody && !other.attachedRigidbody.isKinematic) {
				RemoveHPBasedOnRigidbodyTriggerCollision(other.attachedRigidbody);
			} else if (other.GetComponent<TAGSubstanceRoad>() || other.GetComponent<TAGSubstanceTerrain>()) {
				RemoveHPBasedOnRigidbodyTriggerCollision();
			}
		
		}


	}
	



	// just like the regular CarClearance except this is for when the client hits an object that is managed physically
	void RemoveHPBasedOnRigidbodyCollision(Collision collision)
	{
		float	addtobreakF 				= 0;
	
		Rigidbody collidingRigidbody	= collision.collider.GetComponent<Rigidbody>();
		
		if (collidingRigidbody) {
			
			// Bodies over 3000 mass deal 1.5 times relative speed regardless of the ratio; a 20
			// units/s hit from a 4000-mass body deals 30.
			if (collidingRigidbody.mass > 3000) {
				addtobreakF 				= ( collision.relativeVelocity.magnitude ) * 1.5f;
			} else {
			
				addtobreakF 				= ( collision.relativeVelocity.magnitude ) * HPLossCollisionVelocityRatio;
			}

		} else
		{
			addtobreakF				= ( collision.relativeVelocity.magnitude ) * HPLossCollisionVelocityRatio ;
		}
        if (HealthTracker != null)
        {
            HealthTracker.DamageDealtAttempt(addtobreakF, collision.gameObject, collision.collider, null, false);
        }
	}

    void RemoveHPBasedOnRigidbodyTriggerCollision(Rigidbody rigidbodyThatEnteredOurTrigger = null)
    {
        GameObject otherGameObject;
        float addtobreakF = 0;

        if (rigidbodyThatEnteredOurTrigger == null)
        {
            // Road and terrain don't move, so this object's own speed measures the impact.
            addtobreakF = thisRigidbody.velocity.magnitude * HPLossCollisionVelocityRatio;
            otherGameObject = null;
        }
        else
        {
            addtobreakF = rigidbodyThatEnteredOurTrigger.velocity.magnitude * HPLossCollisionVelocityRatio;
            otherGameObject = rigidbodyThatEnteredOurTrigger.gameObject;
        }


        // Zero speed means a resting contact, so no damage call is made.
        if (addtobreakF == 0)
        {
            return;
        }

        if (HealthTracker != null)
        {
            HealthTracker.DamageDealtAttempt(addtobreakF, otherGameObject, GetComponent<Collider>(), null, false);
        }
    }
}
