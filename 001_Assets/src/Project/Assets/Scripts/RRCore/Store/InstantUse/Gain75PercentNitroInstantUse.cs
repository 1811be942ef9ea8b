using BradaNo.Tools;
using UnityEngine;


public class Gain75PercentNitroInstantUse : InstantUseBase
{
    /// <summary>
    /// Here we apply the enhancement to the player, each enhancement will have its own logic here for how to apply that enhancement to the player.
    /// </summary>
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        // Adds three quarters of the max, so a max of 200 adds 150, regardless of the current
        // amount.
        player.stats.AddToNitro(player.stats.actualMaxNitro * 0.75f);
    }

    public override bool CanPlayerBuy(RRPlayer player)
    {
        return player.stats.CurrentNitro < player.stats.actualMaxNitro;
    }
}
