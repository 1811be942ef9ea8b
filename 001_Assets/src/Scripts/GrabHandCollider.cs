using UnityEngine;

public class GrabHandCollider : MonoBehaviour {

	MeleeCombatScript myMeleeCombatScript;

	/// <summary>
	/// The collider starts disabled, so OnTriggerEnter cannot fire until other code enables it.
	/// </summary>
	public void SetMeleeCombatScript(MeleeCombatScript meleeScript) {
		myMeleeCombatScript = meleeScript;

		//Disable the collider, since we don't want it to become attached right away (since it's our hand spawning up through the ground).
		GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// Relies on SetMeleeCombatScript having run, and forwards every trigger entry.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		myMeleeCombatScript.GrabbedSomething(other);
	}
}
