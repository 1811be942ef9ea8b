/*
 * Runs a timed takedown mission. Initialization removes null targets, marks the rest with an
 * indicator, caps the required kills at the target count, and puts the targets on a progress bar.
 * After actuation, a coroutine polls every 0.8 s, recounts the active targets whose health reports
 * dead, refreshes each player's remaining-kills HUD, and wins once the count reaches the
 * requirement. If time runs out while the mission is still in progress, the indicators are
 * restored and the mission fails. Deactuation stops all coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using Sony.PS4.SavedGame;

[RequireComponent(typeof(MissionProgressBar))]
public class KillEnemiesBeforeTimeMission : TimedMission {

    [Tooltip("When this many of the enemies on our list of enemiesToKill die, you win the mission")]
    [SerializeField] int RequiredKillsToWin = 1;
    [SerializeField]
    [Tooltip("The message that displays if the mission is completed successfully. The player(s) kill the appropriate amount of enemies before time runs out.")]
    LocalizedString WinText;
    [SerializeField]
    [Tooltip("The specific enemies (RRActors and RRAdvancedCars) that, if they die in any manner, count toward the mission's kill goal.")]
    protected List<RRParticipant> RRParticipantsToKill;
    [SerializeField]
    [Tooltip("This texture will appear over the heads of all of the targets that the player is tasked to kill")]
    Texture2D target3dIndicatorTexture;

    float DurationBetweenDeathChecks = 0.8f;
    List<RRParticipant> EnemiesWhoHaveDiedSoFar;
    MissionProgressBar missionProgressBar;
	const float WaitTimeTilDisplayWinMessage = 2.0f;
    /// <summary>
    /// Overwritten on every poll with that poll's dead count.
    /// </summary>
    public int numKilled = 0;


	protected override bool AttemptRRInitializeMission() {
        if (!base.AttemptRRInitializeMission()) {
            return false;
        }

        EnemiesWhoHaveDiedSoFar = new List<RRParticipant>();
        // The list was just created empty, so this shows the full requirement.
        UpdatePlayerHUDs(RequiredKillsToWin - EnemiesWhoHaveDiedSoFar.Count);


        // Removing nulls here lets the later loops dereference every entry. It also shrinks the
        // serialized list at runtime.
        RRParticipantsToKill.RemoveAll(p => p == null);

        if (RRParticipantsToKill.Count == 0) {
			RRMission current = RRGameMode.Current.CurrentMission;
            PDLogger.LogWarningFormat(current, "Takedown mission '{0}' doesn't have any kill targets set", current.Name.Value);
            RRUtility.ErrorPause();
        }
		
        InitializeKillTargetIndicators();


        // Example: a requirement of 5 with 2 targets becomes 2. With no targets it becomes 0, and
        // the first poll then wins at once, because 0 >= 0.
        if (RequiredKillsToWin > RRParticipantsToKill.Count) {
            PDLogger.LogWarning("Our kill count for this takedown mission is higher than the possible number of enemies to kill. Modifying.");
            RequiredKillsToWin = RRParticipantsToKill.Count;
        }


		missionProgressBar = GetComponent<MissionProgressBar>();
		if (missionProgressBar == null) {
			PDLogger.LogWarning(this, "Developer forgot to add the MissionProgressBar component to our takedown mission. Adding it now.");
			missionProgressBar = gameObject.AddComponent<MissionProgressBar>();
		}

        missionProgressBar.RRActuateProgressBar(startPoint.worldPlacement.position, endPoint.worldPlacement.position);

        for (int i = 0; i < RRParticipantsToKill.Count; i++) {
            missionProgressBar.AddParticipant(RRParticipantsToKill[i]);
        }

        return true;
    }

    void InitializeKillTargetIndicators() {
        if (target3dIndicatorTexture == null) {
            PDLogger.LogWarningFormat(this, "Mission '{0}' does not have its target indicator texture setup.", Name.Value);
            RRUtility.ErrorPause();
            return;
        }

        for (int i = 0; i < RRParticipantsToKill.Count; i++) {
            if (RRParticipantsToKill[i].gameObject != null) {
                RRParticipantsToKill[i].AttemptToSetOverheadIndicatorTexture(target3dIndicatorTexture, MultiIndicator.TexturePriority.MISSION_BASED, true);
            }
            else {
                PDLogger.LogWarning(RRParticipantsToKill[i], "You have an entry in your enemiesToKill list that is destroyed!");
            }
        }
    }

    protected override bool AttemptRRActuateMission() {
        base.AttemptRRActuateMission();

        StartCoroutine(CheckForEnemyDeaths());

        return true;
    }

    protected override bool AttemptRRDeactuateMission() {
        if (!base.AttemptRRDeactuateMission()) {
            return false;
        }

        StopAllCoroutines();
        return true;
    }

    public override TypeOfMission MissionType { get { return TypeOfMission.TimedTakedown; } }
    public int NumEnemiesToWin { get { return RequiredKillsToWin; } }

    public override bool IsMissionParticipant(RRParticipant participant) {
        return RRParticipantsToKill.Contains(participant);
    }

    public override RRParticipant FindFurthestNonPlayerMissionParticipant() {
        int lowestTime = int.MinValue;
        RRParticipant nonPlayerLeader = null;

        for (int i = 0; i < RRParticipantsToKill.Count; i++) {
            if (!RRParticipantsToKill[i].IsPlayer && RRParticipantsToKill[i].RoadPosition.PrevNodeIndex > lowestTime) {
                nonPlayerLeader = RRParticipantsToKill[i];
                lowestTime = RRParticipantsToKill[i].RoadPosition.PrevNodeIndex;
            }
        }

        return nonPlayerLeader;
    }

    IEnumerator CheckForEnemyDeaths() {
        // Winning does not break out of the loop directly; the loop repeats only while the status
        // is still in progress.
        while (currentMissionStatus == MissionStatus.InProgress) {

            var targetsKilled = TakeTargetEnemiesKilledCount();
            if (targetsKilled >= RequiredKillsToWin) {
                RestoreDefaultOverheadIndicators(RRParticipantsToKill);

                MissionCompletedText = WinText.Value;
                MissionOver_Win();
            }

            yield return new WaitForSeconds(DurationBetweenDeathChecks);
        }
    }

    /// <summary>
    /// Recounts from scratch on each call. Example: with 3 targets, one dead and active and one
    /// dead but deactivated, the count is 1. The HUD receives the remaining number, clamped at 0.
    /// </summary>
    int TakeTargetEnemiesKilledCount() {

        int deaths = 0;

        for (int i = 0; i < RRParticipantsToKill.Count; i++) {
            if (RRParticipantsToKill[i].gameObject.activeSelf && !RRParticipantsToKill[i].HealthTracker.isAlive) {
                deaths++;
            }
        }

        int enemiesRemaining = Mathf.Max(0, RequiredKillsToWin - deaths);
        UpdatePlayerHUDs(enemiesRemaining);

        numKilled = deaths;
        return deaths;
    }

    /// <summary>
    /// The base rule gives credit whenever the health tracker reports that a player had credit for
    /// the death; subclasses can narrow it.
    /// </summary>
    protected virtual bool EnemyKilledInAppropriateMannerForMissionCredit(RRParticipant enemyThatWasKilled) {
        return enemyThatWasKilled.HealthTracker.DidPlayerActorHaveCreditForOurDeath();
    }

    protected override void OutOfTime() {
        // Base timeout handling runs first. The in-progress check keeps a mission that has already
        // ended from also being failed.
        base.OutOfTime();

        if (currentMissionStatus == MissionStatus.InProgress) {
            RestoreDefaultOverheadIndicators(RRParticipantsToKill);

            MissionOver_Fail();
        }
    }

    void UpdatePlayerHUDs(int enemiesRemaining) {
		var playerList = RRGameMode.Current.Players;
		for (int i = 0; i < playerList.Count; i++) {
			playerList[i].rrHUD.UpdateTakeDownKillsToWinDisplay(enemiesRemaining);
		}
	}
}
