/*
 * Instant-use item that sets hasTrafficIsOnYourTeamThisMission on the player's stats.
 */
using UnityEngine;

public class AlliedTrafficInstantUse : InstantUseBase
{
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        player.stats.hasTrafficIsOnYourTeamThisMission = true;
    }
}
