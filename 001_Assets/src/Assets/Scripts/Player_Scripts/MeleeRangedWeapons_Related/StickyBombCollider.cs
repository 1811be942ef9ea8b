/*
 * Forwards each trigger entry to the assigned combat script when it is a PlayerC4CombatController,
 * which then tries to stick; other controller types ignore it.
 */
using UnityEngine;

public class StickyBombCollider : MonoBehaviour {
	
	
	[Tooltip("The modular combat script, for players (not AI's) that comes with this type of weapon")]
	[SerializeField]
	PlayerExpendablesCombatController playerCombatScript;
	
	void Start () {
	
	}
	
	
	public void OnTriggerEnter (Collider other)
	{
		PlayerC4CombatController c4Combat = playerCombatScript as PlayerC4CombatController;
		if (c4Combat != null) c4Combat.AttemptToStickToSomething(other);
	}
}
