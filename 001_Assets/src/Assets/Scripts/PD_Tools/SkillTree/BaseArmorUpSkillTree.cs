/*
 * Skill whose rank is kept in the saved profile; applying it adds amountToAlterStatBy to
 * baseDmgResistance.
 */
using UnityEngine;

public class BaseArmorUpSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.baseArmorUpRank;
        }
        set
        {
            // Out-of-range ranks are ignored: with a max of 3, setting 4 keeps the old rank.
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.baseArmorUpRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.baseDmgResistance += amountToAlterStatBy;
    }
	
}
