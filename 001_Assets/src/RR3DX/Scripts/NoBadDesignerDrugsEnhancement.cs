/*
 * Enhancement that sets hasNoBadDesignerDrugsAbility on the player's stats.
 */
using UnityEngine;

public class NoBadDesignerDrugsEnhancement : EnhancementBase
{
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        player.stats.hasNoBadDesignerDrugsAbility = true;
    }
}
