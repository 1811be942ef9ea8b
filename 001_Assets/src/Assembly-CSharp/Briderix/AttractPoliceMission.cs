/*
 * Runs a timed mission that is won by pushing a police alert level, counted in half stars from 0
 * to 10, up to a target. Actuation seeds a mayhem total that matches the starting level, collects
 * child participants, draws the HUD stars and starts a two-second poll. Each poll scores kills
 * credited to a player and recomputes the level from the total. When the level changes, it starts
 * the summoner group for the highest bracket reached. Every recompute queues a delayed win check;
 * timing out fails the mission, and deactuation or teardown stops all summoner groups.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AttractPoliceMission : TimedMission {
    [Tooltip("The image that will display on the HUD whenever the police level is raised.")]
    public Sprite policeLevelRaisedImage;

    [Tooltip("The message that appears on screen if the player didn't raise the police level to the required level for winning the mission.")]
    public LocalizedString FailedText;

    [Tooltip("The initial police alert level when the mission begins. Give it a value between 0 and 10")]
    public int initialPoliceLevel = 1;

    [Tooltip("Give it a value between 1 (equates to one half star) and 10. When the player has raised the police alert level to 5 stars (level 10, because we have half stars), he wins the mission!")]
    public int PoliceLevelToWin = 1;

    /// <summary>
    /// Poll interval in seconds; kills are scored in batches, so level changes lag by up to this
    /// long.
    /// </summary>
    private float DurationBetweenPoliceAlertLevelChecks = 2f;

    [Tooltip("These dynamic summoners will be put in play when the police level is 2 (equates to 1 full star) or higher")]
    public RRDynamicSummoner[] policeLvl2Summoners;
    [Tooltip("These dynamic summoners will be put in play when the police level is 4 (equates to 2 full stars) or higher")]
    public RRDynamicSummoner[] policeLvl4Summoners;
    [Tooltip("These dynamic summoners will be put in play when the police level is 6 (equates to 3 full stars) or higher")]
    public RRDynamicSummoner[] policeLvl6Summoners;
    [Tooltip("These dynamic summoners will be put in play when the police level is 8 (equates to 4 full stars) or higher")]
    public RRDynamicSummoner[] policeLvl8Summoners;
    [Tooltip("These dynamic summoners will be put in play when the police level is 10 (equates to 5 full stars)")]
    public RRDynamicSummoner[] policeLvl10Summoners;

    /// <summary>
    /// Set directly only at actuation; after that it is recomputed from the mayhem total and capped
    /// at 10.
    /// </summary>
    public int CurrentPoliceLevel { get; private set; }

    /// <summary>
    /// Actuation seeds this to match the starting level, because later recomputes derive the level
    /// from this total alone.
    /// </summary>
    private int totalMayhemPoints = 0;
    /// <summary>
    /// Level n (counting from 0) costs this plus n times the next field; with 5 and 5, levels 1, 2
    /// and 3 need 5, 15 and 30 points in total.
    /// </summary>
    public int MayhemPointsToRaisePoliceLevelFromZeroToOne = 5;
    public int MayhemPointsIncreaseForEachSubsequentPoliceLvl = 5;


    /// <summary>
    /// Child participants, inactive ones included, that have not been scored yet; scored ones are
    /// removed so each kill counts once.
    /// </summary>
    private List<RRParticipant> AllRRParticipantsInPoliceMission;

    private const int MayhemPointsEarnedFromNonPoliceActorKill = 5;
    private const int MayhemPointsEarnedFromPoliceActorKill = 10;
    private const int MayhemPointsEarnedFromSwatActorKill = 15;
    private const int MayhemPointsEarnedFromPoliceCruiserKill = 20;
    private const int MayhemPointsEarnedFromPoliceHelicopterKill = 40;



    protected override void AttemptRRTeardownMission() {
        base.AttemptRRTeardownMission();

        // turn off all summoners. They each do their own internal checks to make sure they are
        // deactuated already, so they are safe to teardown without fear.
        for (int i = 0; i < policeLvl10Summoners.Length; i++) {
            policeLvl10Summoners[i].RRTeardownSummoner();
        }
        for (int i = 0; i < policeLvl8Summoners.Length; i++) {
            policeLvl8Summoners[i].RRTeardownSummoner();
        }
        for (int i = 0; i < policeLvl6Summoners.Length; i++) {
            policeLvl6Summoners[i].RRTeardownSummoner();
        }
        for (int i = 0; i < policeLvl4Summoners.Length; i++) {
            policeLvl4Summoners[i].RRTeardownSummoner();
        }
        for (int i = 0; i < policeLvl2Summoners.Length; i++) {
            policeLvl2Summoners[i].RRTeardownSummoner();
        }
    }

    /// <summary>
    /// The level and the seeded total must be set before the stars are drawn and the summoners
    /// configured, and the participant list must exist before the poll starts reading it.
    /// </summary>
    protected override bool AttemptRRActuateMission() {
        base.AttemptRRActuateMission();
        CurrentPoliceLevel = initialPoliceLevel;

        // Sums the cost of each level below the start: level 2 with 5 and 5 gives 5 + 10 = 15,
        // which a recompute turns back into level 2.
        for (int i = 0; i < initialPoliceLevel; i++) {
            totalMayhemPoints += MayhemPointsToRaisePoliceLevelFromZeroToOne + (MayhemPointsIncreaseForEachSubsequentPoliceLvl * i);
        }

        DeactuateSummonersBelowCurrentPoliceLevel();
        
        AllRRParticipantsInPoliceMission = GetComponentsInChildren<RRParticipant>(true).ToList();

        SetupEmptyStarsContainer();
        UpdateFilledStarsDisplay();

        ReconfigurePoliceSummoners();
        StartCoroutine(UpdatePoliceLevel());

        return true;
    }

    /// <summary>
    /// Summoners are stopped only if the base deactuation succeeds.
    /// </summary>
    protected override bool AttemptRRDeactuateMission() {
        if (base.AttemptRRDeactuateMission() == false) {
            return false;
        }

        // turn off all summoners. They each do their own internal checks to make sure they are
        // deactuated already, so they are safe to deactuate without fear.
        for (int i = 0; i < policeLvl10Summoners.Length; i++) {
            policeLvl10Summoners[i].RRDeactuateSummoner();
        }
        for (int i = 0; i < policeLvl8Summoners.Length; i++) {
            policeLvl8Summoners[i].RRDeactuateSummoner();
        }
        for (int i = 0; i < policeLvl6Summoners.Length; i++) {
            policeLvl6Summoners[i].RRDeactuateSummoner();
        }
        for (int i = 0; i < policeLvl4Summoners.Length; i++) {
            policeLvl4Summoners[i].RRDeactuateSummoner();
        }
        for (int i = 0; i < policeLvl2Summoners.Length; i++) {
            policeLvl2Summoners[i].RRDeactuateSummoner();
        }
        return true;
    }

    public override RRMission.TypeOfMission MissionType {
        get { return RRMission.TypeOfMission.AttractPolice; }
    }

    /// <summary>
    /// A starting level of 6 deactuates the level 2 and level 4 groups, and 8 or more also
    /// deactuates the level 6 group; a start of 0 to 3 leaves all groups alone.
    /// </summary>
    private void DeactuateSummonersBelowCurrentPoliceLevel() {
        if (initialPoliceLevel <= 2) {
            return;
        }
        if (initialPoliceLevel >= 4) {
            for (int j = 0; j < policeLvl2Summoners.Length; j++) {
                policeLvl2Summoners[j].RRDeactuateSummoner();
            }
        }
        if (initialPoliceLevel >= 6) {
            for (int j = 0; j < policeLvl4Summoners.Length; j++) {
                policeLvl4Summoners[j].RRDeactuateSummoner();
            }
        }
        if (initialPoliceLevel >= 8) {
            for (int j = 0; j < policeLvl6Summoners.Length; j++) {
                policeLvl6Summoners[j].RRDeactuateSummoner();
            }
        }
    }

    /// <summary>
    /// Level and summoners are revisited only after a poll that scored mayhem, and the HUD message
    /// appears only when the level changed.
    /// </summary>
    private IEnumerator UpdatePoliceLevel() {
        while (currentMissionStatus == MissionStatus.InProgress) {
            bool playerKillCountHasBeenUpdated = RecalculateMayhemEarnedSoFar();
            if (playerKillCountHasBeenUpdated) {
                int policeLevelBeforeRecompute = CurrentPoliceLevel;
                RecomputeCurrentPoliceLevel();

                if (CurrentPoliceLevel != policeLevelBeforeRecompute) {
                    ReconfigurePoliceSummoners();

                    // Echo message to players that they have raised the police level
                    var players = RRGameMode.Current.Players;
                    for (int i = 0; i < players.Count; i++) {
                        var player = players[i];
                        player.rrHUD.DisplayNewCarRainHallucinogenicMessage(I2.Loc.ScriptLocalization.HUD.PoliceLevelRaised);
                    }
                }
            }
            yield return new WaitForSeconds(DurationBetweenPoliceAlertLevelChecks);
        }
    }

    /// <summary>
    /// Scores non-null, active participants whose killer is a player; returns false when the batch
    /// earned nothing, even if zero-point kills were removed.
    /// </summary>
    private bool RecalculateMayhemEarnedSoFar() {
        int mayhemEarnedInThisTimeSpan = 0;
        for (int i = 0; i < AllRRParticipantsInPoliceMission.Count; i++) {
            if (AllRRParticipantsInPoliceMission[i] != null && AllRRParticipantsInPoliceMission[i].gameObject.activeSelf) {
                RRActor lastPlayerDamageSource = AllRRParticipantsInPoliceMission[i].HealthTracker.ActorWhoKilledUs;
                if (lastPlayerDamageSource != null && lastPlayerDamageSource.IsPlayer) {
                    // award mayhem points
                    mayhemEarnedInThisTimeSpan += CalculateMayhemEarnedForKill(AllRRParticipantsInPoliceMission[i]);
                    // remove from list
                    AllRRParticipantsInPoliceMission.RemoveAt(i);
                }
            }
        }
        if (mayhemEarnedInThisTimeSpan > 0) {
            totalMayhemPoints += mayhemEarnedInThisTimeSpan;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any RRActor earns 5 and an RRAdvancedCar earns 20; anything else earns 0. The actor test
    /// runs first.
    /// </summary>
    private int CalculateMayhemEarnedForKill(RRParticipant participantThatWasKilled) {
        var actor = participantThatWasKilled as RRActor;
        if (actor != null) {
            return MayhemPointsEarnedFromNonPoliceActorKill;
        }

        if (participantThatWasKilled is RRAdvancedCar) {
            return MayhemPointsEarnedFromPoliceCruiserKill;
        }
        return 0;
    }

    /// <summary>
    /// With 5 and 5 and a total of 20: 20 - 5 = 15 gives level 1, 15 - 10 = 5 gives level 2, and 5
    /// - 15 is negative, so it stops at 2. The result is capped at 10, five full stars.
    /// </summary>
    private void RecomputeCurrentPoliceLevel() {
        int tempMayhemPoints = totalMayhemPoints;
        int levelTracker = 0;
        while (tempMayhemPoints >= 0) {
            tempMayhemPoints -= (MayhemPointsToRaisePoliceLevelFromZeroToOne + MayhemPointsIncreaseForEachSubsequentPoliceLvl * levelTracker);
            if (tempMayhemPoints >= 0) {
                levelTracker++;
            }
        }
        if (levelTracker > MayhemPointsEarnedFromPoliceActorKill) {
            levelTracker = MayhemPointsEarnedFromPoliceActorKill;
        }
        CurrentPoliceLevel = levelTracker;
        UpdateFilledStarsDisplay();

        // Queued on every recompute, even when the level is unchanged.
        StartCoroutine(CheckForMissionWin());
    }

    /// <summary>
    /// Starts only the highest bracket reached: 10 starts the level 10 group, 7 starts the level 6
    /// group, and 0 or 1 starts nothing. Lower groups are neither started nor stopped here.
    /// </summary>
    private void ReconfigurePoliceSummoners() {
        PDLogger.Log(this, "Reconfiguring police spawners");

        if (CurrentPoliceLevel == MayhemPointsEarnedFromPoliceActorKill) {
            StartCoroutine(StartupSummoners(policeLvl10Summoners));
        }
        else if (CurrentPoliceLevel >= 8) {
            StartCoroutine(StartupSummoners(policeLvl8Summoners));
        }
        else if (CurrentPoliceLevel >= 6) {
            StartCoroutine(StartupSummoners(policeLvl6Summoners));
        }
        else if (CurrentPoliceLevel >= 4) {
            StartCoroutine(StartupSummoners(policeLvl4Summoners));
        }
        else if (CurrentPoliceLevel >= 2) {
            StartCoroutine(StartupSummoners(policeLvl2Summoners));
        }
    }

    /// <summary>
    /// Starts one summoner every 1.5 seconds; null entries are skipped without a wait, and the loop
    /// quits once the mission is no longer in progress.
    /// </summary>
    private IEnumerator StartupSummoners(RRDynamicSummoner[] summoners) {
        for (int i = 0; i < summoners.Length; i++) {
            if (summoners[i] == null) {
                continue;
            }
            summoners[i].RRActuateSummoner();

            yield return new WaitForSeconds(1.5f);

            if (currentMissionStatus != MissionStatus.InProgress) {
                yield break;
            }
        }
    }

    /// <summary>
    /// Declares the win only if the mission is still in progress after the two-second delay.
    /// </summary>
    private IEnumerator CheckForMissionWin() {
        if (CurrentPoliceLevel >= PoliceLevelToWin) {
            yield return new WaitForSeconds(2f);
            if (currentMissionStatus == MissionStatus.InProgress) {
                MissionCompletedText = "Mission Win";
                MissionOver_Win();
            }
        }
    }

    /// <summary>
    /// Only a mission still in progress is failed, so a win already declared stands.
    /// </summary>
    protected override void OutOfTime() {
        base.OutOfTime();
        if (currentMissionStatus == MissionStatus.InProgress) {
            MissionCompletedText = FailedText.Value;
            MissionOver_Fail();
        }
    }

    /// <summary>
    /// Level 3 gives a 0.3 fill, one and a half of five stars.
    /// </summary>
    void UpdateFilledStarsDisplay() {
        float normalized = CurrentPoliceLevel / 10f;
        var players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++) {
            players[i].rrHUD.DisplayPoliceMissionEarnedStars(normalized);
        }
    }

    /// <summary>
    /// Rounds the target up to whole stars: 3 shows 0.4, two stars; 2 or less, including 0, shows
    /// one star; anything above 8 shows all five.
    /// </summary>
    void SetupEmptyStarsContainer() {
        float normalized = 0;
        if (PoliceLevelToWin <= 2) {
            normalized = .2f;
        }
        else if (PoliceLevelToWin <= 4) {
            normalized = .4f;
        }
        else if (PoliceLevelToWin <= 6) {
            normalized = .6f;
        }
        else if (PoliceLevelToWin <= 8) {
            normalized = .8f;
        }
        else {
            normalized = 1f;
        }

        var players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++) {
            players[i].rrHUD.DisplayPoliceMissionStarsContainer(normalized);
        }
    }
}
