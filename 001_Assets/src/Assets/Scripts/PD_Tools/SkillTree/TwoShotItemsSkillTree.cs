/*
 * Skill whose rank is a saved boolean, so it reads only 0 or 1; applying it sets
 * twoShotItemsSkillTreeAbility.
 */
using UnityEngine;

public class TwoShotItemsSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return (SavedDataManager.CurrentProfileSave.hasTwoShotItem) ? 1 : 0;
        }
        set
        {
            // Any positive value stores true and zero or less stores false, with no upper-limit
            // check.
            SavedDataManager.CurrentProfileSave.hasTwoShotItem = value > 0;
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.twoShotItemsSkillTreeAbility = true;
    }
}
