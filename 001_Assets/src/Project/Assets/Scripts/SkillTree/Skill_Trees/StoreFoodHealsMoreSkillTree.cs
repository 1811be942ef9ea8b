/*
 * A skill tree node stored as the storeFoodHealsMore flag. Applying it raises
 * StoreHealthMultiplier, which the store food items multiply their healthToRestore by.
 */
using BradaNo.Tools;
using UnityEngine;

public class StoreFoodHealsMoreSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return (SavedDataManager.CurrentProfileSave.storeFoodHealsMore) ? 1 : 0;
        }
        set
        {
            SavedDataManager.CurrentProfileSave.storeFoodHealsMore = (value > 0);
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.StoreHealthMultiplier += amountToAlterStatBy;
    }
}
