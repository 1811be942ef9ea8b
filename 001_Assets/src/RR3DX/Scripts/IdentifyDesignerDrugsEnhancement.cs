/*
 * Enhancement that sets hasIdentifyAllDesignerDrugsAbility on the player's stats.
 */
using UnityEngine;

public class IdentifyDesignerDrugsEnhancement : EnhancementBase
{
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        player.stats.hasIdentifyAllDesignerDrugsAbility = true;
    }
}
