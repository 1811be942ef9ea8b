using BradaNo.Tools;
using UnityEngine;


public class RazorBladeEnhancement : EnhancementBase
{
    /// <summary>
    /// Here we apply the enhancement to the player, each enhancement will have its own logic here for how to apply that enhancement to the player.
    /// </summary>
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        // Only sets a flag; stacking copies has no further effect here.
        player.stats.HurtSelfAndDo110PercentDmgToEnemy = true;
    }
}
