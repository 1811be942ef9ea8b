using System.Collections.Generic;
using UnityEngine;
using BradaNo.Tools;

public class PlayerStats : ActorStats {

    #region Abilities from the store and the skill tree
    [System.NonSerialized]
    public int extraLifeCount;
    [System.NonSerialized]
    public bool hasExtraLifeAbility;
    [System.NonSerialized]
    public bool hasCrownOfThorns;
    [System.NonSerialized]
    public bool hasIdentifyAllDesignerDrugsAbility;
    [System.NonSerialized]
    public bool hasNoBadDesignerDrugsAbility;
    [System.NonSerialized]
    public bool defyDeathSkillTreeAbility;
    [System.NonSerialized]
    public bool convertNitroToHealthSkillTreeAbility;
    [System.NonSerialized]
    public bool startWithFullNitroTreeAbility;
    [System.NonSerialized]
    public bool twoShotItemsSkillTreeAbility;
    #endregion

    RRPlayer player;
    readonly Dictionary<WeaponGroup, int> weaponGroupLevels = new Dictionary<WeaponGroup, int>();

    /// <summary>
    /// Starts this player's run from the vanilla values. The skill tree and the store change them from here.
    /// </summary>
    public void RRInitialize(RRPlayer player)
    {
        this.player = player;

        currentMaxHealth = startOfRunMaxHealth;
        actualMaxNitro = startOfRunMaxNitro;
        baseDmgResistance = startOfRunBaseDmgResistance;
        combatDmgResistance = startOfRunCombatDmgResistance;
        crashDmgResistance = startOfRunCrashDmgResistance;
        alliesHaveIncreasedHealth = startOfRunAlliesHaveIncreasedHealth;
        currentCritPercentChance = startOfRunBaseCritPercentChance;
        currentChanceOfDisarmingEnemy = startOfRunChanceOfDisarmingEnemy;
        currentAttackDamageMultiplier = startOfRunBaseAttackDamageMultiplier;
        currentHitStunTimeLengthMultiplier = startOfRunBaseHitStunTimeLengthMultiplier;
        currentCritChargeRate = startOfRunBaseCritChargeRate;
        currentCritDamageMultiplier = startOfRunBaseCritDamageMultiplier;
        VampiricAttackMultiplier = StartOfRunVampiricAttackMultiplier;
        AmountOfXPToKeepWhenRestartingMultiplier = StartOfRunAmountOfXPToKeepWhenRestartingMultiplier;
        MoneyGainMultiplier = StartOfRunMoneyGainMultiplier;
        SuperMoneyGainMultiplier = StartOfRunSuperMoneyGainMultiplier;
        MissionCashRewardMultiplier = StartOfRunMissionCashRewardMultiplier;
        MrMoneyGainMultiplier = StartOfRunMrMoneyGainMultiplier;
        MrNitroGainMultiplier = StartOfRunMrNitroGainMultiplier;
        MrHealthGainMultiplier = StartOfRunMrHealthGainMultiplier;
        ExperienceMultiplier = StartOfRunExperienceMultiplier;
        HealthGainMultiplier = StartOfRunHealthGainMultiplier;
        WeaponDurabilityMultiplier = StartOfRunWeaponDurabilityMultiplier;
        AmmoMultiplier = StartOfRunAmmoMultiplier;
        StoreCostReductionMultiplier = StartOfRunStoreCostReductionMultiplier;
        NitroGainMultiplier = StartOfRunNitroGainMultiplier;
        AllyAttackMultiplier = StartOfRunAllyAttackMultiplier;
        StoreHealthMultiplier = StartOfRunStoreHealthMultiplier;

        currentMoney = 0;
        totalMoneyOverEntireRun = 0;
        currentXP = 0;

        // Every weapon group starts at its first weapon
        weaponGroupLevels.Clear();
        RROverseer overseer = Manager<RROverseer>.Instance;
        if (overseer != null && overseer.GeneralData != null)
        {
            var allGroups = overseer.GeneralData.WeaponGroups;
            for (int i = 0; i < allGroups.Count; i++)
            {
                if (allGroups[i] != null)
                    weaponGroupLevels[allGroups[i]] = 0;
            }
        }
    }

    public void RRTeardown()
    {
        weaponGroupLevels.Clear();
        player = null;
    }

    public void AddToNitro(float nitroToAdd)
    {
        float maxNitro = actualMaxNitro;
        if (OnlineMultiplayerController.onlineModeOn)
            maxNitro = player != null ? onlineMaxNitro * player.actor.RiderAttributes.onlineClassBonuses.maxNitro : onlineMaxNitro;
        CurrentNitro = Mathf.Clamp(CurrentNitro + nitroToAdd, 0f, maxNitro);
        if (player != null && player.rrHUD != null)
            player.rrHUD.UpdateNitroDisplay();
    }

    /// <summary>
    /// Collected cash (showCollectionMessage) gets our cash gain bonuses, and the HUD counts up to the new amount.
    /// </summary>
    public void AddToCash(int cashToAdd, bool showCollectionMessage)
    {
        if (cashToAdd > 0 && showCollectionMessage)
        {
            float multiplier = MoneyGainMultiplier;
            if (hasDoubleCashThisMission)
                multiplier *= 2f;
            if (TakeIncreasedDamageForIncreasedCashAndExperienceGain)
                multiplier *= 1.4f;
            cashToAdd = Mathf.CeilToInt(cashToAdd * multiplier);
        }

        currentMoney = Mathf.Max(0, currentMoney + cashToAdd);
        if (cashToAdd > 0)
        {
            totalMoneyOverEntireRun += cashToAdd;
            if (Manager<RRStats>.Instance != null)
                Manager<RRStats>.Instance.CashAmount += cashToAdd;
        }

        if (player != null && player.rrHUD != null)
            player.rrHUD.UpdateCashDisplay(!showCollectionMessage);
    }

    public void AddToExperience(int experienceToAdd)
    {
        if (experienceToAdd > 0)
        {
            float multiplier = ExperienceMultiplier;
            if (TakeIncreasedDamageForIncreasedCashAndExperienceGain)
                multiplier *= 1.4f;
            experienceToAdd = Mathf.CeilToInt(experienceToAdd * multiplier);
            if (Manager<RRStats>.Instance != null)
                Manager<RRStats>.Instance.XPAmount += experienceToAdd;
        }
        currentXP = Mathf.Max(0, currentXP + experienceToAdd);
    }

    /// <summary>
    /// Returns the level (index in the group, 0 being the weakest) of the weapons we get from this group, or -1 if we have no level for it.
    /// </summary>
    public int GetLevelValueForWeaponGroup(WeaponGroup weaponGroup)
    {
        int level;
        if (weaponGroup != null && weaponGroupLevels.TryGetValue(weaponGroup, out level))
            return level;
        return -1;
    }

    /// <summary>
    /// Raises our level for this weapon group by one (up to its best weapon), and returns the new level.
    /// </summary>
    public int IncrementGroupLevelForGroup(WeaponGroup weaponGroup)
    {
        int level = GetLevelValueForWeaponGroup(weaponGroup);
        level = Mathf.Min(level + 1, weaponGroup.weaponsInGroup.Length - 1);
        weaponGroupLevels[weaponGroup] = level;
        return level;
    }
}
