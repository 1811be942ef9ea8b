/*
 * A skill tree node that maps its rank to the profile's startWithMeleeWeaponRank and drops values
 * outside 0 to maxAllowedAmountOfSkill.
 */
using BradaNo.Tools;
using UnityEngine;

public class StartWithPipeSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.startWithMeleeWeaponRank;
        }
        set
        {
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.startWithMeleeWeaponRank = value;
            }
        }
    }
}
