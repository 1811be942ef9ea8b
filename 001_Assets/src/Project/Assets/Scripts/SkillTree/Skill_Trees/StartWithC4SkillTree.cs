/*
 * A skill tree node that only maps its rank to the profile's startwithC4Rank and ignores values
 * outside 0 to maxAllowedAmountOfSkill.
 */
using BradaNo.Tools;
using UnityEngine;

public class StartWithC4SkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.startwithC4Rank;
        }
        set
        {
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.startwithC4Rank = value;
            }
        }
    }
}
