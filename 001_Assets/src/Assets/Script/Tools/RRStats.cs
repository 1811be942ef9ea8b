using System;
using BradaNo.Tools;

/// <summary>
/// The game's statistics. The lifetime counters are loaded from and saved to Steam by the SteamManager; the mission counters start over with each mission.
/// </summary>
public class RRStats : Manager<RRStats>
{
    public enum Stats
    {
        TotalGamesPlayed, TotalKillCount, TotalNumWins, TotalNumLosses, CashAmount, DeathCount,
        SledgeKillCount, KatanaKillCount, C4KillCount, DeflectEnemyCount, ShootingKillCount, BatKillCount,
        RainbowRoadCount, RidgeRampage, ThunderSnow, RoofTops, DevilBridge, RagingPlateaus, DevilsCave, AmericasRuins,
        RagingPlateausQuickRaceGold, DesertDashQuickRaceGold, BoomTrucksQuickRaceGold, WinterSupportQuickRaceGold,
        RooftopsRunQuickRaceGold, RidgeRampageQuickRaceGold, DevilsBridgeDerbyQuickRaceGold, IceCopsQuickRaceGold,
        DangerZoneQuickRaceGold, AmericasRuinsQuickRaceGold, PhantomWheelsQuickRaceGold, ImminentDeathQuickRaceGold,
        ApocalypseNowQuickRaceGold, DesertAllianceQuickRaceGold,
        TotalCampaignPlusNumWins, BeatCampaignWithVanilla0, BeatCampaignWithVanilla1, BeatCampaignWithVanilla2, BeatCampaignWithVanilla3,
        BeatCampaignWithNoGuns, BeatCampaignWithOnlyGuns, BeatCampaignWithInfiniteJumpAndNitro, BeatCampaignWithNoSkillTree,
        BeatCampaignWithStunMan, BeatCampaignWithNoHealthGain, BeatCampaignWithNoHealth, BeatCampaignWithShovelKnight,
        BeatCampaignWithHalloween, BeatCampaignWithSanta, BeatCampaignWithOneHealthGrowing, BeatCampaignWithOneArm, BeatCampaignWithNoDrops
    }

    #region Lifetime stats
    public int TotalGamesPlayed;
    public int TotalKillCount;
    public int TotalNumWins;
    public int TotalNumLosses;
    public int CashAmount;
    public int DeathCount;

    public int SledgeKillCount;
    public int KatanaKillCount;
    public int C4KillCount;
    public int DeflectEnemyCount;
    public int ShootingKillCount;
    public int BatKillCount;

    public int RainbowRoadCount;
    public int RidgeRampageCount;
    public int ThunderSnowCount;
    public int ImminentDeathCount;
    public int DevilBridgeCount;
    public int RagingPlateauCount;
    public int DevilsCaveCount;
    public int AmericasRuinsCount;

    public int RagingPlateauQRGoldCount;
    public int DesertDashQRGoldCount;
    public int BoomTrucksQRGoldCount;
    public int WinterSupportQRGoldCount;
    public int RooftopsRunQRGoldCount;
    public int RidgeRampageQRGoldCount;
    public int DevilsBridgeDerbyQRGoldCount;
    public int IceCopsQRGoldCount;
    public int DangerZoneQRGoldCount;
    public int AmericasRuinsQRGoldCount;
    public int PhantomWheelsQRGoldCount;
    public int ImminentDeathQRGoldCount;
    public int ApocalypseNowQRGoldCount;
    public int DesertAllianceQRGoldCount;

    public int TotalCampaignPlusNumWins;
    public int BeatCampaignWithVanilla0Count;
    public int BeatCampaignWithVanilla1Count;
    public int BeatCampaignWithVanilla2Count;
    public int BeatCampaignWithVanilla3Count;
    public int BeatCampaignWithNoGunsCount;
    public int BeatCampaignWithOnlyGunsCount;
    public int BeatCampaignWithInfiniteJumpAndNitroCount;
    public int BeatCampaignWithNoSkillTreeCount;
    public int BeatCampaignWithStunManCount;
    public int BeatCampaignWithNoHealthGainCount;
    public int BeatCampaignWithNoHealthCount;
    public int BeatCampaignWithShovelKnight;
    public int BeatCampaignWithHalloween;
    public int BeatCampaignWithSanta;
    public int BeatCampaignWithOneHealthGrowing;
    public int BeatCampaignWithOneArm;
    public int BeatCampaignWithNoDrops;
    #endregion

    #region Playthrough and mission stats
    public int GameKillCount;
    public int XPAmount;
    public int NumberOfEnemyHitsInCurrentMission;
    public int NumberOfEnvironmentCrashesInCurrentMission;
    public int NumberOfTrafficCrashesInCurrentMission;
    #endregion

    protected override bool Awake()
    {
        if (!base.Awake())
            return false;

        RRMission.MissionStartingAction += MissionStartingHandler;
        RRGameMode.GameModeBeginningAction += GameModeBeginningHandler;
        RRGameMode.GameModeWonAction += GameModeWonHandler;
        RRGameMode.GameModeFailedAction += GameModeFailedHandler;
        ActorHealthTracker.ActorDied_Event += ActorDiedHandler;
        return true;
    }

    protected override void OnDestroy()
    {
        if (Instance == this)
        {
            RRMission.MissionStartingAction -= MissionStartingHandler;
            RRGameMode.GameModeBeginningAction -= GameModeBeginningHandler;
            RRGameMode.GameModeWonAction -= GameModeWonHandler;
            RRGameMode.GameModeFailedAction -= GameModeFailedHandler;
            ActorHealthTracker.ActorDied_Event -= ActorDiedHandler;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Sets one of the lifetime stats, e.g. to the value Steam has for it.
    /// </summary>
    public void Set(Stats stat, int value)
    {
        Counter(stat) = value;
    }

    public int Get(Stats stat)
    {
        return Counter(stat);
    }

    private ref int Counter(Stats stat)
    {
        switch (stat)
        {
            case Stats.TotalGamesPlayed: return ref TotalGamesPlayed;
            case Stats.TotalKillCount: return ref TotalKillCount;
            case Stats.TotalNumWins: return ref TotalNumWins;
            case Stats.TotalNumLosses: return ref TotalNumLosses;
            case Stats.CashAmount: return ref CashAmount;
            case Stats.DeathCount: return ref DeathCount;
            case Stats.SledgeKillCount: return ref SledgeKillCount;
            case Stats.KatanaKillCount: return ref KatanaKillCount;
            case Stats.C4KillCount: return ref C4KillCount;
            case Stats.DeflectEnemyCount: return ref DeflectEnemyCount;
            case Stats.ShootingKillCount: return ref ShootingKillCount;
            case Stats.BatKillCount: return ref BatKillCount;
            case Stats.RainbowRoadCount: return ref RainbowRoadCount;
            case Stats.RidgeRampage: return ref RidgeRampageCount;
            case Stats.ThunderSnow: return ref ThunderSnowCount;
            case Stats.RoofTops: return ref ImminentDeathCount;
            case Stats.DevilBridge: return ref DevilBridgeCount;
            case Stats.RagingPlateaus: return ref RagingPlateauCount;
            case Stats.DevilsCave: return ref DevilsCaveCount;
            case Stats.AmericasRuins: return ref AmericasRuinsCount;
            case Stats.RagingPlateausQuickRaceGold: return ref RagingPlateauQRGoldCount;
            case Stats.DesertDashQuickRaceGold: return ref DesertDashQRGoldCount;
            case Stats.BoomTrucksQuickRaceGold: return ref BoomTrucksQRGoldCount;
            case Stats.WinterSupportQuickRaceGold: return ref WinterSupportQRGoldCount;
            case Stats.RooftopsRunQuickRaceGold: return ref RooftopsRunQRGoldCount;
            case Stats.RidgeRampageQuickRaceGold: return ref RidgeRampageQRGoldCount;
            case Stats.DevilsBridgeDerbyQuickRaceGold: return ref DevilsBridgeDerbyQRGoldCount;
            case Stats.IceCopsQuickRaceGold: return ref IceCopsQRGoldCount;
            case Stats.DangerZoneQuickRaceGold: return ref DangerZoneQRGoldCount;
            case Stats.AmericasRuinsQuickRaceGold: return ref AmericasRuinsQRGoldCount;
            case Stats.PhantomWheelsQuickRaceGold: return ref PhantomWheelsQRGoldCount;
            case Stats.ImminentDeathQuickRaceGold: return ref ImminentDeathQRGoldCount;
            case Stats.ApocalypseNowQuickRaceGold: return ref ApocalypseNowQRGoldCount;
            case Stats.DesertAllianceQuickRaceGold: return ref DesertAllianceQRGoldCount;
            case Stats.TotalCampaignPlusNumWins: return ref TotalCampaignPlusNumWins;
            case Stats.BeatCampaignWithVanilla0: return ref BeatCampaignWithVanilla0Count;
            case Stats.BeatCampaignWithVanilla1: return ref BeatCampaignWithVanilla1Count;
            case Stats.BeatCampaignWithVanilla2: return ref BeatCampaignWithVanilla2Count;
            case Stats.BeatCampaignWithVanilla3: return ref BeatCampaignWithVanilla3Count;
            case Stats.BeatCampaignWithNoGuns: return ref BeatCampaignWithNoGunsCount;
            case Stats.BeatCampaignWithOnlyGuns: return ref BeatCampaignWithOnlyGunsCount;
            case Stats.BeatCampaignWithInfiniteJumpAndNitro: return ref BeatCampaignWithInfiniteJumpAndNitroCount;
            case Stats.BeatCampaignWithNoSkillTree: return ref BeatCampaignWithNoSkillTreeCount;
            case Stats.BeatCampaignWithStunMan: return ref BeatCampaignWithStunManCount;
            case Stats.BeatCampaignWithNoHealthGain: return ref BeatCampaignWithNoHealthGainCount;
            case Stats.BeatCampaignWithNoHealth: return ref BeatCampaignWithNoHealthCount;
            case Stats.BeatCampaignWithShovelKnight: return ref BeatCampaignWithShovelKnight;
            case Stats.BeatCampaignWithHalloween: return ref BeatCampaignWithHalloween;
            case Stats.BeatCampaignWithSanta: return ref BeatCampaignWithSanta;
            case Stats.BeatCampaignWithOneHealthGrowing: return ref BeatCampaignWithOneHealthGrowing;
            case Stats.BeatCampaignWithOneArm: return ref BeatCampaignWithOneArm;
            case Stats.BeatCampaignWithNoDrops: return ref BeatCampaignWithNoDrops;
            default: throw new System.ArgumentOutOfRangeException("stat", stat, null);
        }
    }

    void MissionStartingHandler()
    {
        NumberOfEnemyHitsInCurrentMission = 0;
        NumberOfEnvironmentCrashesInCurrentMission = 0;
        NumberOfTrafficCrashesInCurrentMission = 0;
    }

    void GameModeBeginningHandler()
    {
        TotalGamesPlayed++;
    }

    void GameModeWonHandler()
    {
        TotalNumWins++;
        if (RRGameMode.Current != null && RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus)
            TotalCampaignPlusNumWins++;
    }

    void GameModeFailedHandler()
    {
        TotalNumLosses++;
    }

    /// <summary>
    /// Counts the kills of our players, by the weapon they held when they got the kill.
    /// </summary>
    void ActorDiedHandler(RRActor actorWhoDied, RRActor actorWhoKilledThem)
    {
        if (actorWhoKilledThem == null || !actorWhoKilledThem.IsPlayer || actorWhoKilledThem == actorWhoDied)
            return;

        GameKillCount++;
        TotalKillCount++;

        WeaponBase killingWeapon = actorWhoKilledThem.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
        if (killingWeapon == null)
            return;
        if (killingWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Bullets)
            ShootingKillCount++;
        else if (NameHas(killingWeapon, "Sledge"))
            SledgeKillCount++;
        else if (NameHas(killingWeapon, "Katana"))
            KatanaKillCount++;
        else if (NameHas(killingWeapon, "C4"))
            C4KillCount++;
        else if (NameHas(killingWeapon, "Bat"))
            BatKillCount++;
    }

    static bool NameHas(WeaponBase weapon, string part)
    {
        return weapon.WeaponName != null && weapon.WeaponName.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
