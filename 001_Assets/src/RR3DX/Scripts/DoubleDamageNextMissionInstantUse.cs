/*
 * Instant-use item that sets hasDoubleDamageThisMission on the player's stats.
 */
using UnityEngine;

public class DoubleDamageNextMissionInstantUse : InstantUseBase
{
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        player.stats.hasDoubleDamageThisMission = true;
    }
}
