/*
 * Enhancement that adds AmountToAddToStat to the player's baseDmgResistance.
 */
using UnityEngine;

public class ArmorUpEnhancement : EnhancementBase
{
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        player.stats.baseDmgResistance += AmountToAddToStat;
    }
}
