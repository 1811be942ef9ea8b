using BradaNo.Tools;
using UnityEngine;


/// <summary>
/// Unlike the other food items, it does not override CanPlayerBuy.
/// </summary>
public class SteakInstantUse : InstantUseBase
{
    public float healthToRestore = 250f; 
    public override string Description
    {
        get
        {
            return string.Format(base.Description, healthToRestore.ToString("0."));
        }
    }

    /// <summary>
    /// Here we apply the enhancement to the player, each enhancement will have its own logic here for how to apply that enhancement to the player.
    /// </summary>
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        // Heals 250 × StoreHealthMultiplier, and nothing for riders with the NO_HEALTH_GAIN
        // profile.
        if (player.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN)
        {
            player.health.AddToCurrentHealth(healthToRestore * player.stats.StoreHealthMultiplier);
        }
    }
}
