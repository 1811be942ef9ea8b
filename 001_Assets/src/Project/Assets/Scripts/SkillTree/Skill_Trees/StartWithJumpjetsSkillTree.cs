/*
 * A skill tree node that only maps its rank to the profile's startWithJumpJetRank and ignores
 * values outside 0 to maxAllowedAmountOfSkill.
 */
using BradaNo.Tools;
using UnityEngine;

public class StartWithJumpjetsSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.startWithJumpJetRank;
        }
        set
        {
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.startWithJumpJetRank = value;
            }
        }
    }
}
