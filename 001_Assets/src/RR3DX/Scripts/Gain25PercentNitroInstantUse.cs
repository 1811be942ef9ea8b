/*
 * Instant-use item that adds a quarter of actualMaxNitro to nitro: a max of 200 gives 50.
 */
using UnityEngine;

public class Gain25PercentNitroInstantUse : InstantUseBase
{
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        player.stats.AddToNitro(player.stats.actualMaxNitro * 0.25f);
    }
}
