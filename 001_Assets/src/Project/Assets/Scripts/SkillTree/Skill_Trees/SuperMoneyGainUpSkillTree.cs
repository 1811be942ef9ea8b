/*
 * A skill tree node stored in superMoneyGainUpRank that drops ranks outside 0 to
 * maxAllowedAmountOfSkill. Applying it adds amountToAlterStatBy to SuperMoneyGainMultiplier after
 * the base behaviour.
 */
using BradaNo.Tools;
using UnityEngine;

public class SuperMoneyGainUpSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.superMoneyGainUpRank;
        }
        set
        {
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.superMoneyGainUpRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.SuperMoneyGainMultiplier += amountToAlterStatBy;
    }
}
