/*
 * Runs a takedown mission in which listed enemies head for an escape zone. Initialization works
 * out how many escapes fail the mission and how many kills win it, sets the HUD counts, links the
 * end zone, marks the targets, fills a progress bar with targets and players, subscribes to each
 * target's death event, and spreads AI speed modifiers across the targets. Kills arrive through
 * the death event; once enough are counted, the mission is won after a short frame delay unless
 * every player is dead. Escapes arrive through EndZoneReached and fail the mission at the
 * threshold, while a player reaching the zone starts a 15 s countdown to a win. Deactuation stops
 * all coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using Sony.PS4.SavedGame;

[RequireComponent(typeof(MissionProgressBar))]
public class KillEnemiesBeforeTheyEscapeMission : RRMission {

    [SerializeField]
	[PDHeader("Kill Before Escape Mission")]
	[Tooltip("For the editor lines that extend from our escape zone to all takedown targets. For Editor use only.")]
	Color gizmoDrawLineColor;

	[SerializeField]
	[Tooltip("The message that displays if the mission is completed successfully. The player(s) kill the appropriate amount of enemies before time runs out.")]
	LocalizedString WinText;
	[SerializeField]
	[Tooltip("If this many enemies get to the escape zone, the mission is failed.")]
	int escapesToFail;
	[SerializeField]
	[Tooltip("The specific enemies (RRActors and RRAdvancedCars) that, if they die in any manner, count toward the mission's kill goal.  All of these must die in order for the player(s) to win the mission.")]
	protected List<RRParticipant> RRParticipantsToKill;
	[Tooltip("This texture will appear over the heads of all of the targets that the player is tasked to kill")]
	[SerializeField]
	Texture2D target3dIndicatorTexture;

	[Tooltip("Text that displays when one of our targets escapes")]
	[SerializeField]
	LocalizedString FailureText;


    /// <summary>
    /// Derived at initialization as the target count minus escapesToFail plus one.
    /// </summary>
    int initialKillsToWin;
    int targetsKilledSoFar = 0;
	List<RRParticipant> EnemiesWhoHaveEscapedSoFar;

	MissionProgressBar missionProgressBar;

    protected override void OnValidate() {
        base.OnValidate();

        InitializeEscapeZone();
    }

	/// <summary>
	/// Unless mission gizmos are hidden, draws a line from each non-null target to a point 250
	/// units above the end point.
	/// </summary>
	protected override void OnDrawGizmos() {
		base.OnDrawGizmos();

		Gizmos.color = gizmoDrawLineColor;
		if (!RRDebug.HideMissionGizmos) {
			for (int i = 0; i < RRParticipantsToKill.Count; i++) {
				if (RRParticipantsToKill[i] != null) {
					Gizmos.DrawLine(RRParticipantsToKill[i].transform.position, endPoint.worldPlacement.position + new Vector3 (0, 250, 0));
				}
			}
		}
	}

	protected override bool AttemptRRInitializeMission() {
        missionObjectiveText = I2.Loc.ScriptLocalization.Missions.EnemyTakedownObjective;

        if (!base.AttemptRRInitializeMission()) {
            return false;
        }

        // An empty list only warns and pauses; initialization continues.
        if (RRParticipantsToKill.Count == 0) {
			RRMission current = RRGameMode.Current.CurrentMission;
            PDLogger.LogWarningFormat(current, "Takedown mission '{0}' doesn't have any kill targets set", current.Name.Value);
            RRUtility.ErrorPause();
        }

		//Campaign Plus uses a lower fail bound (75%).
		if (RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus) {
			// Examples: 4 becomes ceil(3.0) = 3, 3 becomes ceil(2.25) = 3, and 1 becomes
			// ceil(0.75) = 1.
			escapesToFail = Mathf.CeilToInt(escapesToFail * 0.75f);
		}
		// Clamps the value to at least 1 and then to at most the target count. With no targets,
		// the second clamp leaves 0.
		escapesToFail = Mathf.Max(escapesToFail, 1);
		escapesToFail = Mathf.Min(RRParticipantsToKill.Count, escapesToFail);

        // Example: with 5 targets and 2 escapes failing, 4 kills are needed. After 4 kills at most
        // one target can escape, which is below the fail threshold.
        initialKillsToWin = RRParticipantsToKill.Count - escapesToFail + 1;
		EnemiesWhoHaveEscapedSoFar = new List<RRParticipant>();

        // Passing false sets the starting count without showing the kill popup.
        UpdatePlayerHUDsForTargetsKilled(initialKillsToWin, false);
		UpdatePlayerHUDsForEnemiesEscaped(EnemiesWhoHaveEscapedSoFar.Count);

		InitializeEscapeZone();
		StartCoroutine(WinMissionIfAnyPlayerGetsTooCloseToEndOfTrack());

		InitializeKillTargetIndicators();

		missionProgressBar = GetComponent<MissionProgressBar>();
		if (missionProgressBar == null) {
			PDLogger.LogWarning(this, "Developer forgot to add the MissionProgressBar component to our takedown mission. Adding it now.");
			missionProgressBar = gameObject.AddComponent<MissionProgressBar>();
		}

		missionProgressBar.RRActuateProgressBar(startPoint.worldPlacement.position, endPoint.worldPlacement.position);

		// Every target is put on the bar and subscribed to, so each target death raises
		// TakeDownTargetDiedEvent.
		for (int i = 0; i < RRParticipantsToKill.Count; i++) {
			missionProgressBar.AddParticipant(RRParticipantsToKill[i]);
			RRParticipantsToKill[i].ParticipantDiedEvent += TakeDownTargetDiedEvent;
		}

		// Players are added after the targets, so the bar also tracks their positions.
		var playerList = RRGameMode.Current.Players;
		for (int i = 0; i < playerList.Count; i++) {
			missionProgressBar.AddParticipant (playerList[i].actor);
		}

        AssignTakedownParticipantSpeedModifiers();

        return true;
    }

	protected override void AttemptRRTeardownMission () {
		base.AttemptRRTeardownMission();
	}
		
	bool InitializeEscapeZone() {
		if (finishLine == null) {
			PDLogger.LogWarningFormat(this, "Mission '{0}' doesn't have a finish line assigned. {1}s require finish lines (enemy escape zone).", name, GetType());
			RRUtility.ErrorPause();
			return false;
		}

		MissionEndZone endZone = finishLine.endZone;
		if (endZone == null) {
			PDLogger.LogWarningFormat(this, "The finish line on mission '{0}' doesn't have a {1} assigned. {2}s require end zones.", name, typeof(MissionEndZone), GetType());
			RRUtility.ErrorPause();
			return false;
		}

		endZone.CorrespondingMission = this;
		return true;
	}

	/// <summary>
	/// When the texture is missing, it returns before marking any target.
	/// </summary>
	void InitializeKillTargetIndicators() {
		if (target3dIndicatorTexture == null) {
			PDLogger.LogWarningFormat(this, "Mission '{0}' does not have its target indicator texture setup.", Name.Value);
			RRUtility.ErrorPause();
			return;
		}

		for (int i = 0; i < RRParticipantsToKill.Count; i++) {
			if (RRParticipantsToKill[i].gameObject != null) {
				RRParticipantsToKill[i].AttemptToSetOverheadIndicatorTexture (target3dIndicatorTexture, MultiIndicator.TexturePriority.MISSION_BASED, true);
			}
			else {
				PDLogger.LogWarning(RRParticipantsToKill[i], "You have an entry in your enemiesToKill list that is destroyed!");
			}
		}
	}

	/// <summary>
	/// Assigns descending speed modifiers by list position, starting at the maximum. Example: with
	/// a minimum of 0.8, a maximum of 1.2 and 4 targets, the step is 0.1, giving 1.2, 1.1, 1.0 and
	/// 0.9, so the minimum itself is never reached. A target that is neither an actor nor an
	/// advanced car with the matching AI controller gets no modifier.
	/// </summary>
	void AssignTakedownParticipantSpeedModifiers() {
		float minimumValue = RROverseer.Instance.AIData.BaseSpeedModifierMinimum;
		float maximumValue = RROverseer.Instance.AIData.BaseSpeedModifierMaximum;

		float range = (maximumValue - minimumValue) / (float)RRParticipantsToKill.Count;

		for (int i = 0; i < RRParticipantsToKill.Count; i++) {
			RRParticipant participant = RRParticipantsToKill[i];

			RRActor participantCar = participant as RRActor;
			if (participantCar != null) {
				participantCar.UnchangingElements.myAIBikeController.MissionParticipantSpeedAdjustmentModifier = maximumValue - i * range;
			} else {
				RRAdvancedCar participantAdvancedCar = participant as RRAdvancedCar;

				if (participantAdvancedCar != null) {
					RRAdvancedCarAIController altAI = participantAdvancedCar.thisCar.AIController as RRAdvancedCarAIController;

					if (altAI != null) {
						altAI.MissionParticipantSpeedAdjustmentModifier = maximumValue - i * range;
					}
				}
			}
		}
	}

    protected override bool AttemptRRActuateMission() {
        base.AttemptRRActuateMission();
		return true;
    }

    /// <summary>
    /// Stopping all coroutines also cancels pending win countdowns and delayed dialogue.
    /// </summary>
    protected override bool AttemptRRDeactuateMission() {
        if (!base.AttemptRRDeactuateMission()) {
            return false;
        }

        StopAllCoroutines();
        return true;
    }

    public override TypeOfMission MissionType { get { return TypeOfMission.Takedown; } }

    public int NumKilled { get { return targetsKilledSoFar; } }
    public int NumEnemiesToWin { get { return initialKillsToWin; } }

    public override bool IsMissionParticipant(RRParticipant participant) {
        return RRParticipantsToKill.Contains(participant);
    }

    /// <summary>
    /// Does nothing unless the mission is in progress. Each player arrival starts its own 15 s
    /// countdown.
    /// </summary>
    public override void EndZoneReached(RRParticipant participantThatReachedEndzone) {

		if(currentMissionStatus == MissionStatus.InProgress) {
			if (participantThatReachedEndzone.IsPlayer) {
                StartCoroutine(CountDownToWinAfterPlayerCrossedFinishLine());
            }

			if (RRParticipantsToKill.Contains(participantThatReachedEndzone)) {
				// The escape list deduplicates, so a target that enters the zone again is not
				// counted twice.
				if (!EnemiesWhoHaveEscapedSoFar.Contains(participantThatReachedEndzone)) {
					
					EnemiesWhoHaveEscapedSoFar.Add(participantThatReachedEndzone);

					UpdatePlayerHUDsForEnemiesEscaped(EnemiesWhoHaveEscapedSoFar.Count);
					// Example: with 5 targets and escapesToFail at 2, the second distinct escape
					// fails the mission.
					if (EnemiesWhoHaveEscapedSoFar.Count >= escapesToFail) {
                        MissionCompletedTextSecondary = FailureText.Value;
                        MissionOver_Fail();
					}
				}
			}
		}

    }

    /// <summary>
    /// Returns the non-player target with the highest PrevNodeIndex, or null if there is none. The
    /// strict comparison keeps the earlier target on a tie.
    /// </summary>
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

    void TakeDownTargetDiedEvent() {
        // The counter rises on every death event, even after the mission has ended; only the HUD
        // update and the win check are gated on the status.
        targetsKilledSoFar++;

        if (currentMissionStatus == MissionStatus.InProgress) {

            // Example: with 4 kills needed, the third kill shows 1. The value is clamped so it
            // never goes below 0.
            UpdatePlayerHUDsForTargetsKilled(Mathf.Max(0, initialKillsToWin - targetsKilledSoFar), true);

            if (targetsKilledSoFar >= initialKillsToWin) {
                StartCoroutine(CheckForWinLoop());
            }
        }
    }

    /// <summary>
    /// Waits through 10 end-of-frame yields, then wins only if at least one player is alive. If
    /// every player is dead, this path does nothing.
    /// </summary>
    IEnumerator CheckForWinLoop() {
        int delay = 0;
        while (delay < 10) {
            yield return new WaitForEndOfFrame();
            delay++;
        }
				

		if (!AreAllPlayersDead()) {
			ImpactEffectsManager.Instance.ImpactSlowMoForFinalKill ();
			RestoreDefaultOverheadIndicators(RRParticipantsToKill);

			MissionCompletedText = WinText.Value;
			MissionOver_Win();
		}
    }

	/// <summary>
	/// The base handler runs only while more than 2 kills remain. When exactly 2 remain and the
	/// dead actor is a target, the second-to-last dialogue is scheduled.
	/// </summary>
	protected override void ActorHealthTracker_ActorDied(RRActor actorWhoDied, RRActor actorWhoKilledThem) {
		if (initialKillsToWin - targetsKilledSoFar > 2)
		{
			base.ActorHealthTracker_ActorDied(actorWhoDied, actorWhoKilledThem);
		}
			
		if (initialKillsToWin - targetsKilledSoFar == 2 && RRParticipantsToKill.Contains(actorWhoDied)) {
            StartCoroutine(DelayDialoguePlay(StorySegment.DialogueSetType.SecondToLastTakedownTargetKilled));
		}
	}

	/// <summary>
	/// The same as the actor handler, except that the base handler keeps running until more than 1
	/// kill remains.
	/// </summary>
	protected override void AdvancedCarHealthTracker_AdvancedCarDied_Event(RRAdvancedCar advancedCar, RRActor actorWhoKilledThem) {
		if (initialKillsToWin - targetsKilledSoFar > 1)
		{
			base.AdvancedCarHealthTracker_AdvancedCarDied_Event(advancedCar, actorWhoKilledThem);
		}

		if (initialKillsToWin - targetsKilledSoFar == 2 && RRParticipantsToKill.Contains(advancedCar)) {
            StartCoroutine(DelayDialoguePlay(StorySegment.DialogueSetType.SecondToLastTakedownTargetKilled));
		}
	}

    IEnumerator DelayDialoguePlay(StorySegment.DialogueSetType type) {
        int delay = 0;
        while (delay < 7) {
            yield return new WaitForEndOfFrame();
            delay++;
        }

        
        if (type == StorySegment.DialogueSetType.SecondToLastTakedownTargetKilled) {
            // Rechecks after 7 frames, so a kill during the wait cancels the line.
            if (initialKillsToWin - targetsKilledSoFar == 2) {//Did we win while counting down?
                PlayDialogue(type);
            }
        }
        
    }

	IEnumerator CountDownToWinAfterPlayerCrossedFinishLine() {
		// If the mission is still in progress 15 s after a player reaches the end zone, it is won.
		yield return new WaitForSeconds(15);
		if (currentMissionStatus == MissionStatus.InProgress) {
			RestoreDefaultOverheadIndicators(RRParticipantsToKill);

			MissionCompletedText = WinText.Value;
			MissionOver_Win();
		}
	}

	/// <summary>
	/// Counts the dead players. With no players, 0 == 0 returns true, so CheckForWinLoop would not
	/// declare a win.
	/// </summary>
	bool AreAllPlayersDead()
	{
		int deadPlayers = 0;
		var playerList = RRGameMode.Current.Players;
		for (int i = 0; i < playerList.Count; i++)
		{
			if (!playerList [i].health.isAlive)
			{
				deadPlayers++;
			}
		}

		return deadPlayers == playerList.Count;
	}

	void UpdatePlayerHUDsForTargetsKilled(int enemiesRemaining, bool killCountIncreasedSinceLastCheck) {
		var playerList = RRGameMode.Current.Players;
		for (int i = 0; i < playerList.Count; i++) {
            playerList[i].rrHUD.UpdateTakeDownKillsToWinDisplay(enemiesRemaining);
            if (killCountIncreasedSinceLastCheck) { playerList[i].rrHUD.DisplayNewTakedownEnemyKilledPopup(); }
        }
	}

	void UpdatePlayerHUDsForEnemiesEscaped(int enemiesEscaped) {
		var playerList = RRGameMode.Current.Players;
		for (int i = 0; i < playerList.Count; i++) {
			playerList[i].rrHUD.UpdateTakeDownEnemiesEscapedDisplay(enemiesEscaped, escapesToFail);

            // The popup shows only for a nonzero count, so the first call at initialization with 0
            // just sets the display.
            if (enemiesEscaped > 0)
                playerList[i].rrHUD.DisplayNewTakedownEnemyEscapedPopup();
        }
	}

	/// <summary>
	/// Returns the mission's own list, not a copy, so callers see and share later changes.
	/// </summary>
	protected override List<RRParticipant> GetParticipants() {
		return RRParticipantsToKill;
	}



}
