/*
 * A skill tree node stored in storeCostDownRank; ranks outside 0 to maxAllowedAmountOfSkill are
 * dropped.
 */
using BradaNo.Tools;
using UnityEngine;

public class StoreCostDownSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.storeCostDownRank;
        }
        set
        {
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.storeCostDownRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        // This subtracts rather than adds, so a multiplier of 1 with an amount of 0.1 becomes 0.9.
        player.stats.StoreCostReductionMultiplier -= amountToAlterStatBy;
    }
}
