/*
 * A skill tree node whose mrResourceType decides which of three profile ranks it reads and writes,
 * and which of three player gain multipliers it raises.
 */
using BradaNo.Tools;
using UnityEngine;

public class MrResourceSkillTree : SkillTreeBase
{
    public enum MrResourceType
    {
        MrMoney,
        MrNitro,
        MrHealth
    }

    public MrResourceType mrResourceType;

    public override int CurrentSkillRank
    {
        get
        {
            // Health and money map to their own save fields. Every other value, MrNitro included,
            // falls through to the nitro rank.
            if (mrResourceType == MrResourceType.MrHealth)
            {
                return SavedDataManager.CurrentProfileSave.mrHealthMultiplierRank;
            }
            else if (mrResourceType == MrResourceType.MrMoney)
            {
                return SavedDataManager.CurrentProfileSave.mrMoneyMultiplierRank;
            }
            return SavedDataManager.CurrentProfileSave.mrNitroMultiplierRank;
        }
        set
        {
            // Ranks outside 0 to maxAllowedAmountOfSkill are dropped without notice and leave the
            // saved rank unchanged.
            if (value >= 0 && value <= maxAllowedAmountOfSkill)
            {
                if (mrResourceType == MrResourceType.MrHealth)
                {
                    SavedDataManager.CurrentProfileSave.mrHealthMultiplierRank = value;
                }
                else if (mrResourceType == MrResourceType.MrMoney)
                {
                    SavedDataManager.CurrentProfileSave.mrMoneyMultiplierRank = value;
                }
                else
                {
                    SavedDataManager.CurrentProfileSave.mrNitroMultiplierRank = value;
                }
            }
        }
    }

    /// <summary>
    /// The base behaviour runs first, then amountToAlterStatBy is added to the selected multiplier.
    /// Each call stacks another step; for example, 0.1 raises 1.0 to 1.1.
    /// </summary>
    public override void ApplySkillToPlayer()
    {
        base.ApplySkillToPlayer();

        if (mrResourceType == MrResourceType.MrHealth)
        {
            player.stats.MrHealthGainMultiplier += amountToAlterStatBy;
        }
        else if (mrResourceType == MrResourceType.MrMoney)
        {
            player.stats.MrMoneyGainMultiplier += amountToAlterStatBy;
        }
        else
        {
            player.stats.MrNitroGainMultiplier += amountToAlterStatBy;
        }
    }
}
