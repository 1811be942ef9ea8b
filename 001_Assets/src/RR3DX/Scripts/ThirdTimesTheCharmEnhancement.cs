/*
 * Sets two extra lives but cuts max and current health to 40%, rounding current health up, so 73
 * becomes 30.
 */
using UnityEngine;

public class ThirdTimesTheCharmEnhancement : EnhancementBase
{
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        player.stats.extraLifeCount = 2;
        player.stats.currentMaxHealth *= 0.4f;
        player.health.SetCurrentHealth(Mathf.Ceil(player.health.CurrentHealth * 0.4f));
    }
}
