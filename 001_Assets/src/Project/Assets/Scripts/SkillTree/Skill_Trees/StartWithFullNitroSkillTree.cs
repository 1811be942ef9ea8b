/*
 * A skill tree node stored as the fullNitroAtStart flag, which any rank above 0 sets. Applying it
 * sets the player's startWithFullNitroTreeAbility.
 */
using BradaNo.Tools;
using UnityEngine;

public class StartWithFullNitroSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return (SavedDataManager.CurrentProfileSave.fullNitroAtStart) ? 1 : 0;
        }
        set
        {
            SavedDataManager.CurrentProfileSave.fullNitroAtStart = (value > 0);
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.startWithFullNitroTreeAbility = true;
    }
}
