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
        switch (stat)
        {
            case Stats.TotalGamesPlayed: TotalGamesPlayed = value; break;
            case Stats.TotalKillCount: TotalKillCount = value; break;
            case Stats.TotalNumWins: TotalNumWins = value; break;
            case Stats.TotalNumLosses: TotalNumLosses = value; break;
            case Stats.CashAmount: CashAmount = value; break;
            case Stats.DeathCount: DeathCount = value; break;
            case Stats.SledgeKillCount: SledgeKillCount = value; break;
            case Stats.KatanaKillCount: KatanaKillCount = value; break;
            case Stats.C4KillCount: C4KillCount = value; break;
            case Stats.DeflectEnemyCount: DeflectEnemyCount = value; break;
            case Stats.ShootingKillCount: ShootingKillCount = value; break;
            case Stats.BatKillCount: BatKillCount = value; break;
            case Stats.RainbowRoadCount: RainbowRoadCount = value; break;
            case Stats.RidgeRampage: RidgeRampageCount = value; break;
            case Stats.ThunderSnow: ThunderSnowCount = value; break;
            case Stats.RoofTops: ImminentDeathCount = value; break;
            case Stats.DevilBridge: DevilBridgeCount = value; break;
            case Stats.RagingPlateaus: RagingPlateauCount = value; break;
            case Stats.DevilsCave: DevilsCaveCount = value; break;
            case Stats.AmericasRuins: AmericasRuinsCount = value; break;
            case Stats.RagingPlateausQuickRaceGold: RagingPlateauQRGoldCount = value; break;
            case Stats.DesertDashQuickRaceGold: DesertDashQRGoldCount = value; break;
            case Stats.BoomTrucksQuickRaceGold: BoomTrucksQRGoldCount = value; break;
            case Stats.WinterSupportQuickRaceGold: WinterSupportQRGoldCount = value; break;
            case Stats.RooftopsRunQuickRaceGold: RooftopsRunQRGoldCount = value; break;
            case Stats.RidgeRampageQuickRaceGold: RidgeRampageQRGoldCount = value; break;
            case Stats.DevilsBridgeDerbyQuickRaceGold: DevilsBridgeDerbyQRGoldCount = value; break;
            case Stats.IceCopsQuickRaceGold: IceCopsQRGoldCount = value; break;
            case Stats.DangerZoneQuickRaceGold: DangerZoneQRGoldCount = value; break;
            case Stats.AmericasRuinsQuickRaceGold: AmericasRuinsQRGoldCount = value; break;
            case Stats.PhantomWheelsQuickRaceGold: PhantomWheelsQRGoldCount = value; break;
            case Stats.ImminentDeathQuickRaceGold: ImminentDeathQRGoldCount = value; break;
            case Stats.ApocalypseNowQuickRaceGold: ApocalypseNowQRGoldCount = value; break;
            case Stats.DesertAllianceQuickRaceGold: DesertAllianceQRGoldCount = value; break;
            case Stats.TotalCampaignPlusNumWins: TotalCampaignPlusNumWins = value; break;
            case Stats.BeatCampaignWithVanilla0: BeatCampaignWithVanilla0Count = value; break;
            case Stats.BeatCampaignWithVanilla1: BeatCampaignWithVanilla1Count = value; break;
            case Stats.BeatCampaignWithVanilla2: BeatCampaignWithVanilla2Count = value; break;
            case Stats.BeatCampaignWithVanilla3: BeatCampaignWithVanilla3Count = value; break;
            case Stats.BeatCampaignWithNoGuns: BeatCampaignWithNoGunsCount = value; break;
            case Stats.BeatCampaignWithOnlyGuns: BeatCampaignWithOnlyGunsCount = value; break;
            case Stats.BeatCampaignWithInfiniteJumpAndNitro: BeatCampaignWithInfiniteJumpAndNitroCount = value; break;
            case Stats.BeatCampaignWithNoSkillTree: BeatCampaignWithNoSkillTreeCount = value; break;
            case Stats.BeatCampaignWithStunMan: BeatCampaignWithStunManCount = value; break;
            case Stats.BeatCampaignWithNoHealthGain: BeatCampaignWithNoHealthGainCount = value; break;
            case Stats.BeatCampaignWithNoHealth: BeatCampaignWithNoHealthCount = value; break;
            case Stats.BeatCampaignWithShovelKnight: BeatCampaignWithShovelKnight = value; break;
            case Stats.BeatCampaignWithHalloween: BeatCampaignWithHalloween = value; break;
            case Stats.BeatCampaignWithSanta: BeatCampaignWithSanta = value; break;
            case Stats.BeatCampaignWithOneHealthGrowing: BeatCampaignWithOneHealthGrowing = value; break;
            case Stats.BeatCampaignWithOneArm: BeatCampaignWithOneArm = value; break;
            case Stats.BeatCampaignWithNoDrops: BeatCampaignWithNoDrops = value; break;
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
