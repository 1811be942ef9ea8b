using BradaNo.Tools;
using UnityEngine;


public class GoldenArmorEnhancement : EnhancementBase
{

    //This item doesn't actually give us any extra health, but it lets us take more damage for more experiences/cash
    public override string Description
    {
        get
        {
            return string.Format(base.Description, AmountToAddToStat.ToString("P0"));
        }        
    }

    /// <summary>
    /// Here we apply the enhancement to the player, each enhancement will have its own logic here for how to apply that enhancement to the player.
    /// </summary>
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        // Only sets a flag, so repeat purchases change nothing, and AmountToAddToStat is used only
        // in the description.
        player.stats.TakeIncreasedDamageForIncreasedCashAndExperienceGain = true;
    }
}
