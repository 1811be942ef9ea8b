/*
 * Enhancement that adds AmountToAddToStat to VampiricAttackMultiplier.
 */
using UnityEngine;

public class VampiricAttackEnhancement : EnhancementBase
{
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        player.stats.VampiricAttackMultiplier += AmountToAddToStat;
    }
}
