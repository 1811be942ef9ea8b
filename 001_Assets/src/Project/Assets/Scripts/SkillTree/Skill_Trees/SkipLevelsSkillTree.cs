/*
 * A skill tree node backed by one of three profile flags, chosen by SkillInstance, and exposed as
 * a rank of 0 or 1.
 */
using BradaNo.Tools;
using UnityEngine;

public class SkipLevelsSkillTree : SkillTreeBase
{
    public int SkillInstance = 1;

    public override int CurrentSkillRank
    {
        get
        {
            // SkillInstance 3, and any value other than 1 or 2, uses skipLevelThree.
            switch(SkillInstance)
            {
                case 1:
                return (SavedDataManager.CurrentProfileSave.skipLevelOne) ? 1 : 0;
                case 2:
                return (SavedDataManager.CurrentProfileSave.skipLevelTwo) ? 1 : 0;
                case 3:
                default:
                return (SavedDataManager.CurrentProfileSave.skipLevelThree) ? 1 : 0;
            }
        }
        set
        {
            // There is no range check. Any value above 0 stores true, so setting 5 reads back as
            // 1, while 0 or less stores false.
            switch (SkillInstance)
            {
                case 1:
                SavedDataManager.CurrentProfileSave.skipLevelOne = (value > 0);
                break;
                case 2:
                SavedDataManager.CurrentProfileSave.skipLevelTwo = (value > 0);
                break;
                case 3:
                default:
                SavedDataManager.CurrentProfileSave.skipLevelThree = (value > 0);
                break;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
    }
}
