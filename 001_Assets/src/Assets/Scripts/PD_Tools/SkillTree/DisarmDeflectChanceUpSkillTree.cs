using UnityEngine;

/// <summary>
/// A skill tree upgrade description should read something like "Chance to deflect an enemy bomb is [x]%"
/// </summary>
public class DisarmDeflectChanceUpSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return SavedDataManager.CurrentProfileSave.chanceOfDisarmingUpRank;
        }
        set
        {
            // Out-of-range ranks are dropped, so this setter only stores 0 to the max rank.
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                SavedDataManager.CurrentProfileSave.chanceOfDisarmingUpRank = value;
            }
        }
    }

    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();
        // Adds the flat amount on each call, so every apply raises the chance again.
        player.stats.currentChanceOfDisarmingEnemy += amountToAlterStatBy;

    }
	
}
