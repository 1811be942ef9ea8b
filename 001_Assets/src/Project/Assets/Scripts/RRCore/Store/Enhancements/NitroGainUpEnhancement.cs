using BradaNo.Tools;
using UnityEngine;


public class NitroGainUpEnhancement : EnhancementBase
{

    public override string Description
    {
        get
        {
            // "P0" renders the fraction as a whole percent, so 0.2 shows as 20%.
            return string.Format(base.Description, AmountToAddToStat.ToString("P0"));
        }
    }

    /// <summary>
    /// Here we apply the enhancement to the player, each enhancement will have its own logic here for how to apply that enhancement to the player.
    /// </summary>
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        player.stats.NitroGainMultiplier += AmountToAddToStat;
    }
}
