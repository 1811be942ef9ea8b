/*
 * A skill tree node stored in xpGainUpRank that ignores ranks outside 0 to
 * maxAllowedAmountOfSkill. Applying it adds amountToAlterStatBy to the player's
 * ExperienceMultiplier.
 */
using BradaNo.Tools;
using UnityEngine;

public class XPGainUpSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.xpGainUpRank;
        }
        set
        {
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.xpGainUpRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.ExperienceMultiplier += amountToAlterStatBy;
    }
}
