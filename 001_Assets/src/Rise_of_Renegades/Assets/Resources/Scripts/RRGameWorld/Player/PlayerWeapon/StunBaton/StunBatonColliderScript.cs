/*
 * Sends trigger entries on the baton's attack collider to the player or AI combat controller,
 * depending on whether the owning actor is a player. Entries while the weapon has no actor are
 * dropped. Only the reference for the owner's type is used.
 */
using UnityEngine;

public class StunBatonColliderScript : MeleeColliderScript {
    [Tooltip("Our stun baton combat script used if its possessor is player-controlled.")]
	public PlayerStunBatonCombatController combatScriptForPlayer;
    [Tooltip("Our stun baton combat script used if its possessor is AI-controlled.")]
    public AIStunBatonCombatController combatScriptForAI;

	public override void OnTriggerEnter(Collider thingThatEnteredTrigger){
		RRActor ourActor = myParentWeaponScript.associatedActor;
		if (ourActor != null) {
			if(ourActor.IsPlayer){
				combatScriptForPlayer.CollisionWithOurStunBatonAttackCollider (thingThatEnteredTrigger);
			} else {
				combatScriptForAI.CollisionWithOurStunBatonAttackCollider (thingThatEnteredTrigger);
			}
		}
	}
}
