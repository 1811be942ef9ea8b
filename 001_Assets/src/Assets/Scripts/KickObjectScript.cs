/*
 * Passes every trigger contact of this kick collider, with its own transform, to the melee combat
 * script, or warns and pauses without one.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class KickObjectScript : MonoBehaviour {
	[SerializeField] MeleeCombatScript meleeCombatScript;

	void OnTriggerEnter(Collider other) {
		if (meleeCombatScript == null) {
			PDLogger.LogWarning(this, "Melee combat reference not setup for our kick collider!");
			RRUtility.ErrorPause();
			return;
		}
		meleeCombatScript.KickedSomething(transform, other.gameObject);
	}
}
