/*
 * Base component for store items: it holds a localized name and description, a sprite, a quality
 * level, a drop probability override and a base price, and it charges the player on purchase.
 * Subclasses call AddItemToPlayer first and give the item only when it returns true.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.Serialization;

public class StoreItemBase : MonoBehaviour
{
    [Tooltip("The name of the item")]
    [SerializeField]
    private LocalizedString itemName;

    [SerializeField]
    [Tooltip("The description of the item for the store")]
    private LocalizedString description;

    [SerializeField]
    private SpriteReference sprite;

    [Tooltip("If this is set to a value between 0 and 1 it will override the howGoodIsThisItem system to choose a drop probability")]
    [SerializeField]
    [Range(0, 1)]
    private float overrideDropProbability = 0;

    [SerializeField]
    [Range(1, 10)]
    [FormerlySerializedAs("howGoodIsThisItem")]
    [Tooltip("Number between 1 and 10 for how good this item is. The store is more likely to spawn better items as you get further in the game. This value is compared to the howFarAreWeInTheCampaign value in the overseer when determining what is in the store.")]
    private int qualityLevel = 1;

    [SerializeField]
    [Tooltip("The price of this item in the store")]
    private int basePrice = 1;

    public SpriteReference Sprite { get { return sprite; } }
    public string ItemName { get { return itemName.Value; } }
    public virtual string Description { get { return description.Value; } }
    public int QualityLevel { get { return qualityLevel; } }
    public float OverrideDropProbability { get { return overrideDropProbability; } }
    
    public virtual bool AddItemToPlayer(RRPlayer player)
    {
        int currentCash = player.stats.currentMoney;

        // The price includes the player's store cost reduction multiplier.
        int priceForPlayer = GetPriceForPlayer(player);

        // Cash equal to the price is enough, which matches CanPlayerAfford.
        if (priceForPlayer > currentCash)
        {
            PDLogger.LogWarning(player.actor, "Not adding item to player because (s)he doesn't have enough cash.");
            return false;
        }
        
        // The charge is made by adding the negative price.
        player.stats.AddToCash(-priceForPlayer, true);

        return true;
    }

    // Use the player parameter to apply discount for enhancements etc
    public virtual int GetPriceForPlayer(RRPlayer player)
    {
        float storeCostReduction = player.stats.StoreCostReductionMultiplier;

        float costAfterReduction = basePrice * storeCostReduction;

        // The result is rounded down: a base price of 25 with a multiplier of 0.9 is 22.5, charged
        // as 22.
        return Mathf.FloorToInt(costAfterReduction);
    }

    public bool CanPlayerAfford(RRPlayer player)
    {
        return player.stats.currentMoney >= GetPriceForPlayer(player);
    }

    public virtual bool CanPlayerBuy(RRPlayer player)
    {
        // Allows every purchase unless a subclass overrides it.
        return true;
    }
}
