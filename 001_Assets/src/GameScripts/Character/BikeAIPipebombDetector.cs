using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger zone behind an AI bike: keeps the opponents riding there, and has the AI drop its pipebomb on them.
/// </summary>
public class BikeAIPipebombDetector : MonoBehaviour
{
    [System.NonSerialized]
    public RRActor actor;
    [System.NonSerialized]
    public AIPipeBombCombatController aiFuseCombatController;
    [System.NonSerialized]
    public List<RRBike> opponentBikesInRange = new List<RRBike>();

    void OnTriggerEnter(Collider other)
    {
        RRBike bike = other.GetComponent<RRBike>();
        if (bike != null && IsOpponent(bike) && !opponentBikesInRange.Contains(bike))
        {
            opponentBikesInRange.Add(bike);
        }
    }

    void OnTriggerExit(Collider other)
    {
        RRBike bike = other.GetComponent<RRBike>();
        if (bike != null)
        {
            opponentBikesInRange.Remove(bike);
        }
    }

    void Update()
    {
        opponentBikesInRange.RemoveAll(bike => bike == null || bike.IsKnockedOffBike || !bike.gameObject.activeInHierarchy);
        if (opponentBikesInRange.Count == 0 || aiFuseCombatController == null || actor == null)
            return;

        // Only the pipebomb in hand can be dropped.
        WeaponBase currentWeapon = actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
        if (currentWeapon != null && currentWeapon.GetComponent<AIPipeBombCombatController>() == aiFuseCombatController)
        {
            aiFuseCombatController.AttemptToDropPipe(opponentBikesInRange[0]);
        }
    }

    void OnDisable()
    {
        opponentBikesInRange.Clear();
    }

    private bool IsOpponent(RRBike bike)
    {
        return actor != null && bike.AssociatedActor != null && bike.AssociatedActor != actor
            && bike.AssociatedActor.allegiance != actor.allegiance
            && bike.AssociatedActor.allegiance != RRParticipant.Allegiance.DoNotAttackThisTeam;
    }
}
