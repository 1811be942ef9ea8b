/*
 * Store item that, once paid for, parents a copy of itself under the player's actor, records it in
 * the actor's instant-use list and runs its effect on that copy.
 */
using UnityEngine;

public class InstantUseBase : StoreItemBase 
{
    public override bool AddItemToPlayer(RRPlayer player)
    {
        if (!base.AddItemToPlayer(player))
        {
            return false;
        }

        InstantUseBase newInstantUse = Instantiate(this);
        newInstantUse.transform.parent = player.actor.transform;

        player.actor.currentPlayerInstantUseList.Add(newInstantUse);

        newInstantUse.ApplyInstantUseToPlayer(player);

        return true;
    }

    protected virtual void ApplyInstantUseToPlayer(RRPlayer player) { }
}
