using UnityEngine;

public class AdvancedCarHealthTracker : CarHealthTracker
{
    public static event System.Action<RRAdvancedCar, RRActor> AdvancedCarDied_Event;

    RRAdvancedCar associatedAdvancedCar;

    protected override bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        base.AttemptRRInitializeHealthTracker(participant);
        associatedAdvancedCar = participant as RRAdvancedCar;
        return true;
    }

    protected override void Die()
    {
        if (associatedAdvancedCar == null)
            return;
        associatedAdvancedCar.NotifiyParticipantThatHeDied();

        if (ActorWhoKilledUs != null && ActorWhoKilledUs.IsPlayer && associatedAdvancedCar.ItemDropPrefab != null)
        {
            ItemDropScript itemDrop = Instantiate(associatedAdvancedCar.ItemDropPrefab, transform.position, transform.rotation);
            itemDrop.StartCoroutine(itemDrop.TransferDropsToRecipient(ActorWhoKilledUs.gameObject));
        }

        if (AdvancedCarDied_Event != null)
            AdvancedCarDied_Event(associatedAdvancedCar, ActorWhoKilledUs);
    }
}
