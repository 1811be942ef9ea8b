/*
 * A skill tree node stored as the profile's startWithBasicWeapon flag and read back as rank 0 or
 * 1.
 */
using BradaNo.Tools;
using UnityEngine;

public class StartWithBasicWeaponSkillTree : SkillTreeBase
{
    public WeaponGroup[] groups;

    public override int CurrentSkillRank
    {
        get
        {
            return (SavedDataManager.CurrentProfileSave.startWithBasicWeapon) ? 1 : 0;
        }
        set
        {
            SavedDataManager.CurrentProfileSave.startWithBasicWeapon = (value > 0);
        }
    }

    /// <summary>
    /// Increments the level of each configured weapon group.
    /// </summary>
    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();

        // Each listed group rises one level per call, so a group listed twice rises twice.
        foreach (WeaponGroup group in groups)
        {
            player.stats.IncrementGroupLevelForGroup(group);
        }
    }
}
