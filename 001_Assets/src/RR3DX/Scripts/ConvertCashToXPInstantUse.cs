/*
 * Turns all cash but 1 into XP at ten percent, rounded up: 105 cash gives 11 XP.
 */
using UnityEngine;

public class ConvertCashToXPInstantUse : InstantUseBase
{
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        player.stats.AddToExperience(Mathf.CeilToInt((player.stats.currentMoney - 1) * 0.10f));
        player.stats.AddToCash(-(player.stats.currentMoney - 1), true);
    }
}
