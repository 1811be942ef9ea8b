/*
 * A skill tree node stored in the profile's nitroGainUpRank. Applying it adds amountToAlterStatBy
 * to the player's NitroGainMultiplier after the base behaviour.
 */
using BradaNo.Tools;
using UnityEngine;

public class NitroGainUpSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.nitroGainUpRank;
        }
        set
        {
            // Out-of-range ranks are ignored.
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.nitroGainUpRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.NitroGainMultiplier += amountToAlterStatBy;
    }
}
