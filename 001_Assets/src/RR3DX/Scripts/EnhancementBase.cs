/*
 * Store item that, once paid for, puts a copy of itself under the player's actor, lists the copy
 * among the actor's enhancements and applies its effect through that copy.
 */
using UnityEngine;

public class EnhancementBase : StoreItemBase
{
    [Tooltip("We can have more than one of some enhancements. This is the max limit of how many of this enhancement we can have")]
    public int MaxAllowedAmountOfEnhancement = 1;

    [Tooltip("If this enhancement improves a base stat then this is the amount to improve it by")]
    public float AmountToAddToStat = 1;

    public override bool AddItemToPlayer(RRPlayer player)
    {
        // Charging comes first; if it fails, nothing is created or applied.
        if (!base.AddItemToPlayer(player))
        {
            return false;
        }

        EnhancementBase newEnhancment = Instantiate(this);
        newEnhancment.transform.parent = player.actor.transform;

        player.actor.currentPlayerEnhancementList.Add(newEnhancment);

        newEnhancment.ApplyEnhancementToPlayer(player);

        return true;
    }

    public virtual void Initialize() { }

    protected virtual void ApplyEnhancementToPlayer(RRPlayer player) { }
}
