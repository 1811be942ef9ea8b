/*
 * Enhancement that sets hasCrownOfThorns and shows AmountToAddToStat as a whole percentage, so
 * 0.25 shows as 25 percent.
 */
using UnityEngine;

public class CrownOfThornsEnhancement : EnhancementBase
{
    public override string Description
    {
        get
        {
            return string.Format(base.Description, AmountToAddToStat.ToString("P0"));
        }
    }
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        player.stats.hasCrownOfThorns = true;
    }
}
