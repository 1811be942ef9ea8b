/*
 * Skill whose rank is kept in the saved profile; applying it lowers the hit-stun length
 * multiplier, so 1.0 with 0.1 becomes 0.9.
 */
using UnityEngine;

public class HitStunDownSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.hitStunDownRank;
        }
        set
        {
            // Ranks outside zero to the max are dropped without a message.
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.hitStunDownRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        player.stats.currentHitStunTimeLengthMultiplier -= amountToAlterStatBy;
    }
}
