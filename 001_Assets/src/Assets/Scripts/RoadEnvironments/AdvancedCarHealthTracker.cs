using UnityEngine;

public class AdvancedCarHealthTracker : CarHealthTracker
{
    public static event System.Action<RRAdvancedCar, RRActor> AdvancedCarDied_Event;

    public RRAdvancedCar AssociatedAdvancedCar { get; private set; }

    protected override bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        base.AttemptRRInitializeHealthTracker(participant);
        AssociatedAdvancedCar = participant as RRAdvancedCar;
        return true;
    }

    protected override void Die()
    {
        if (AssociatedAdvancedCar == null)
            return;
        AssociatedAdvancedCar.NotifiyParticipantThatHeDied();

        if (ActorWhoKilledUs != null && ActorWhoKilledUs.IsPlayer && AssociatedAdvancedCar.ItemDropPrefab != null)
        {
            ItemDropScript itemDrop = Instantiate(AssociatedAdvancedCar.ItemDropPrefab, transform.position, transform.rotation);
            itemDrop.StartCoroutine(itemDrop.TransferDropsToRecipient(ActorWhoKilledUs.gameObject));
        }

        if (AdvancedCarDied_Event != null)
            AdvancedCarDied_Event(AssociatedAdvancedCar, ActorWhoKilledUs);
    }
}
