/*
 * Tracks what enters melee range. Bikes of another allegiance, or any bike when online, go to the
 * melee script. Vehicles raise their car's nearby-actor count by 1 on enter and lower it by 1 on
 * exit.
 */
using UnityEngine;

public class KickRangeAndCarOnBikeTriggerScript : MonoBehaviour {
	[SerializeField]
	MeleeCombatScript meleeCombatScript;

	void OnTriggerEnter (Collider other) {
		RRBike otherBike = other.gameObject.GetComponent<RRBike>();
		if (otherBike != null) {
			if (otherBike.AssociatedActor.allegiance != meleeCombatScript.AssociatedActor.allegiance || OnlineMultiplayerController.onlineModeOn) {
				meleeCombatScript.MeleeRangeTriggerEnter(other);
			}
		}
		else if (other.GetComponent<TAGVehicle>() != null) {
			RRCarReferences rrCarRefs = other.GetComponent<RRCarReferences>();
			if (rrCarRefs != null && rrCarRefs.RRCar != null) {
				rrCarRefs.RRCar.ModifyNumberOfNearbyActors(1, transform);
			}
		}
	}

	void OnTriggerExit (Collider other) {
		// Exit is passed on for any object with TAGBike, with no allegiance test.
		if (other.gameObject.GetComponent<TAGBike>() != null) {
			meleeCombatScript.MeleeRangeTriggerExit(other);
		}
		else if (other.GetComponent<TAGVehicle>() != null) {
			RRCarReferences rrCarRefs = other.GetComponent<RRCarReferences>();
			if (rrCarRefs != null && rrCarRefs.RRCar != null) {
				rrCarRefs.RRCar.ModifyNumberOfNearbyActors(-1, transform);
			}
		}
	}
}
