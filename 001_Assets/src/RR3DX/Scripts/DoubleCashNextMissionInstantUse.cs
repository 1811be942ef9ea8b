/*
 * Instant-use item that sets hasDoubleCashThisMission on the player's stats.
 */
using UnityEngine;

public class DoubleCashNextMissionInstantUse : InstantUseBase
{
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        player.stats.hasDoubleCashThisMission = true;
    }
}
