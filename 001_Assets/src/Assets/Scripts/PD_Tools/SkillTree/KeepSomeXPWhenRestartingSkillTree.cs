/*
 * Skill whose rank is stored as keepXPWhenRestartingRank in the saved profile and accepted only
 * between zero and maxAllowedAmountOfSkill.
 */
using UnityEngine;

public class KeepSomeXPWhenRestartingSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.keepXPWhenRestartingRank;
        }
        set
        {
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.keepXPWhenRestartingRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        // Sets the base applied flag before anything else runs.
        base.ApplySkillToPlayer();

        throw new System.NotImplementedException("Why is this commented out but still being used?");
    }
}
