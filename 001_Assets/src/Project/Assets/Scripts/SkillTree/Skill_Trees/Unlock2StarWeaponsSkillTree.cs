/*
 * A skill tree node stored as the profile's unlockTwoStarGuns flag. EnhancementStoreGenerator also
 * reads this flag to skip upgrades for groups listed in WeaponGroupsTwoLevels.
 */
using BradaNo.Tools;
using UnityEngine;

public class Unlock2StarWeaponsSkillTree : SkillTreeBase
{
    public WeaponGroup[] groups;

    public override int CurrentSkillRank
    {
        get
        {
            return (SavedDataManager.CurrentProfileSave.unlockTwoStarGuns) ? 1 : 0;
        }
        set
        {
            SavedDataManager.CurrentProfileSave.unlockTwoStarGuns = (value > 0);
        }
    }

    /// <summary>
    /// Increments the level of each configured weapon group.
    /// </summary>
    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();

        // Each listed group rises one level per call.
        foreach (WeaponGroup group in groups)
        {
            player.stats.IncrementGroupLevelForGroup(group);
        }
    }
}
