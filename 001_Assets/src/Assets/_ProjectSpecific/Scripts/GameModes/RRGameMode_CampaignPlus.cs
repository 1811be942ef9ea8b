/*
 * Runs a Campaign Plus playthrough as a state machine over GameFlow positions. During a mission it
 * moves through bike select, store, mission details and gameplay. Once the run is over it moves
 * through the unlock report, results, upgrades and the to-be-continued step. Each Enter method
 * either shows a menu whose close callback calls GoToFlowEntry with the next step, or jumps there
 * directly. MissionWon, MissionFailed and PlayerDied choose the next step through
 * AdvanceCurrentLevel, or set playthroughEndCondition, which PlaythroughStatus and the end-of-run
 * analytics read. The level order is shuffled once per playthrough and walked by
 * CurrentLevelIndex.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RRGameMode_CampaignPlus : RRGameMode_CampaignCommon
{
    /// <summary>
    /// Stays None while the run is going. MissionWon and MissionFailed return early once it is set,
    /// so a late mission outcome cannot advance the level again.
    /// </summary>
    protected PlaythroughEndCondition playthroughEndCondition;
    /// <summary>
    /// The roster only changes while the flow is at BikeSelect (see AddPlayer and RemovePlayer).
    /// The 4 is an initial capacity, not a limit.
    /// </summary>
    protected List<RRPlayer> players_CampaignPlus = new List<RRPlayer>(4);

    /// <summary>
    /// Built lazily in Players. Because it wraps players_CampaignPlus, it keeps reflecting later
    /// adds, removes and the Clear in teardown.
    /// </summary>
    private ReadOnlyCollection<RRPlayer> playersRO;
    /// <summary>
    /// Kept so that scene teardown can halt the delayed jump to UnlockReport that PlayerDied
    /// schedules.
    /// </summary>
    private Coroutine playerDeathCoroutine;
    /// <summary>
    /// Starts at None. GoToFlowEntry ignores a request for the position already held, which stops
    /// duplicate menu callbacks from re-entering a step.
    /// </summary>
    private GameFlow currentFlowPosition;

    protected enum PlaythroughEndCondition
    {
        None,
        MissionFailed,
        Died,
        Quit,
        Complete
    }

    #region RRGameMode Members

    public override Status PlaythroughStatus
    {
        get
        {
            // MissionFailed and Quit share the generic Failed status; only Died maps to
            // FailedDied.
            switch (playthroughEndCondition)
            {
                case PlaythroughEndCondition.None:
                    return Status.InProgress;
                case PlaythroughEndCondition.Died:
                    return Status.FailedDied;
                case PlaythroughEndCondition.Complete:
                    return Status.Completed;
                case PlaythroughEndCondition.MissionFailed:
                case PlaythroughEndCondition.Quit:
                    return Status.Failed;
                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", playthroughEndCondition.GetType(), playthroughEndCondition);
                    return Status.None;
            }
        }
    }

    public override bool IsFirstMissionOfPlaythrough => CurrentLevelIndex == 0;

    public override ReadOnlyCollection<RRPlayer> Players
    {
        get
        {
            if (playersRO == null)
            {
                playersRO = players_CampaignPlus.AsReadOnly();
            }

            return playersRO;
        }
    }

    public override RRGameMode.Type GameType => RRGameMode.Type.Campaign_Plus;

    public override GameModeDataContainer.GameModeData GameData => CampaignPlusData;

    public GameModeDataContainer.GameModeData CampaignPlusData { get; private set; }

    public override int NumberOfLevels => levelSequence.Count;

    #endregion

    #region Flow Entry Functions

    private enum GameFlow
    {
        None,
        BikeSelect,
        Store,
        MissionDetails,
        Gameplay,
        UnlockReport,
        PlaythroughResults,
        Upgrades,
        ToBeContinued,
        Credits
    }

    /// <summary>
    /// Returns early when this mode is no longer RRGameMode.Current, so callbacks that outlive the
    /// mode do nothing. The position is stored before the Enter method runs, so an Enter method
    /// that immediately redirects (BikeSelect to Store, for example) records its own new position
    /// on top.
    /// </summary>
    private void GoToFlowEntry(GameFlow flowEntry)
    {
        if (RRGameMode.Current != this)
        {
            PDLogger.Log("This game mode is not active, aborting attempt to progress.");
            return;
        }

        if (currentFlowPosition == flowEntry)
        {
            return;
        }

        currentFlowPosition = flowEntry;

        switch (currentFlowPosition)
        {
            case GameFlow.BikeSelect:
                EnterBikeSelectForCampaignPlus();
                break;
            case GameFlow.Store:
                EnterStoreForCampaignPlus();
                break;
            case GameFlow.MissionDetails:
                EnterMissionDetailsForCampaignPlus();
                break;
            case GameFlow.Gameplay:
                EnterGameplayForCampaignPlus();
                break;
            case GameFlow.UnlockReport:
                EnterUnlockReportForCampaignPlus();
                break;
            case GameFlow.PlaythroughResults:
                EnterPlaythroughResultsForCampaignPlus();
                break;
            case GameFlow.Upgrades:
                EnterUpgradesForCampaignPlus();
                break;
            case GameFlow.ToBeContinued:
                EnterToBeContinuedForCampaignPlus();
                break;
            case GameFlow.Credits:
                EnterCreditsForCampaign();
                break;
            default:
                PDLogger.LogErrorFormat("Unimplemented {0}: {1}", currentFlowPosition.GetType(), currentFlowPosition);
                break;
        }
    }

    /// <summary>
    /// Reached after the second-to-last level, which AdvanceCurrentLevel has normally already
    /// advanced to the last one. With 10 levels, finishing index 8 sets the index to 9, so credits
    /// show after a 1 second delay and closing them opens the Store for level 9. If the index did
    /// not move, the flow goes straight to ToBeContinued instead.
    /// </summary>
    private void EnterCreditsForCampaign()
    {
        bool isLastLevel = CurrentLevelIndex == levelSequence.Count - 1;
        if (isLastLevel)
        {
            RROverseer.Instance.SwitchFromGameplayModeToGuiMode();

            MonoBehaviourProxy.ExecuteAfterDelay(1f, () =>
            {
                GUIManager.CreditsMenu.Show(() =>
                {
                    GoToFlowEntry(GameFlow.Store);
                });
            });
        }
        else
        {
            GoToFlowEntry(GameFlow.ToBeContinued);
        }
    }

    private void EnterBikeSelectForCampaignPlus()
    {
        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();

        // Bike select is only offered at the start of a fresh run. A restarted first mission or
        // any later level goes on to the Store.
        bool isOnFirstMission = IsFirstMissionOfPlaythrough && !IsRestartedMission;

        if (!isOnFirstMission)
        {
            GoToFlowEntry(GameFlow.Store);
            return;
        }

        var sceneToEnter = RRScene.Garage;
        if (!sceneToEnter.IsCurrent())
        {
            // The load callback calls this method directly rather than through GoToFlowEntry,
            // because the position is already BikeSelect and the duplicate check would drop the
            // request.
            RROverseer.Instance.GoToSceneSync(sceneToEnter, LoadingScreen.HintType.Random, false, EnterBikeSelectForCampaignPlus);
            return;
        }

        GUIManager.BikeSelectionMenu.Show(() =>
        {
            var playerActorPrefab = RROverseer.Instance.GeneralData.PlayerActorPrefab;

            // Each player is initialized with its list index, and only after the menu closes, so
            // the roster is final by then.
            for (int i = 0; i < players_CampaignPlus.Count; i++)
            {
                players_CampaignPlus[i].RRInitializePlayer(playerActorPrefab, i);
            }

            AnalyticsManager.LogCampaignPlusStarted(players_CampaignPlus.Count);

            GoToFlowEntry(GameFlow.Store);
        });
    }

    private void EnterStoreForCampaignPlus()
    {
        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        RROverseer.Instance.SetPauseState(true);

        // The scene is loaded when it is not current, and reloaded when a mission has already run
        // in it. When the load finishes this method runs again directly and falls through to the
        // store logic.
        var currentScene = CurrentLevel.Scene;
        bool isOnCurrentScene = currentScene.IsCurrent();
        bool isReplayingOnSameScene = RROverseer.Instance.HasAMissionBeenLoadedInThisScene;

        if (!isOnCurrentScene || isReplayingOnSameScene)
        {
            var hintType = IsFirstMissionOfPlaythrough || IsRestartedMission ? LoadingScreen.HintType.FadeToBlack : LoadingScreen.HintType.Random;

            // Besides first and restarted missions, fade to black on a restarted assassin level
            // and on the levels one and three after it. For example, with an assassin index of 4,
            // levels 5 and 7 fade to black while level 6 gets a random hint.
            if ((IsRestartedMission && CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed)
                || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 1
                || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 3)
            {
                hintType = LoadingScreen.HintType.FadeToBlack;
            }

            RROverseer.Instance.GoToSceneAsync(currentScene, hintType, true, EnterStoreForCampaignPlus);
            return;
        }

        Debug.Log("Assigning HUD camera back to hud canvases.");
        // The HUD cameras are reassigned only once the target scene is current and loaded.
        for (int i = 0; i < Players.Count; i++)
        {
            Players[i].rrHUD.HideDialogueSubtitleAndPortrait(true);
            Players[i].rrHUD.HudCanvas.worldCamera = Players[i].hudCamera;
        }

        // The store is skipped on the first mission, on restarts, on the final level and on the
        // two levels after the assassin index (5 and 6 when the index is 4).
        // RRDebug.ForceShowStore overrides the skip.
        bool skipStore = IsFirstMissionOfPlaythrough || IsRestartedMission || CurrentLevelIndex == levelSequence.Count - 1
        || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 1
        || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 2;

        if (skipStore && !RRDebug.ForceShowStore)
        {
            GoToFlowEntry(GameFlow.MissionDetails);
            return;
        }

        GUIManager.StoreMenu.Show(() =>
        {
            GoToFlowEntry(GameFlow.MissionDetails);
        });
    }

    private void EnterMissionDetailsForCampaignPlus()
    {
        // Mission details are skipped for a restarted assassin mission, for the two levels after
        // it, and whenever FullSpectrumHighway is the current scene.
        if ((IsRestartedMission && CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed)
            || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 1
            || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 2
            || RRScene.FullSpectrumHighway.IsCurrent())
        {
            GoToFlowEntry(GameFlow.Gameplay);
        }
        else
        {
            GUIManager.MissionDetailsMenu.Show(() =>
            {
                GoToFlowEntry(GameFlow.Gameplay);
            });
        }
    }

    private void EnterGameplayForCampaignPlus()
    {
        // The game is unpaused and switched to gameplay here. The static speedrun timer flag is
        // turned back off by MissionWon, MissionFailed and PlayerDied.
        GUIManager.GUICamera.StopBlurringGameView(0.4f);

        RROverseer.Instance.SetPauseState(false);
        RROverseer.Instance.SwitchFromGUIModeToGameplayMode();
        RROverseer.Instance.RRActuateForGameplay();

        for (int i = 0; i < Players.Count; i++)
        {
            Players[i].rrHUD.ToggleSpeedRunTimerDisplayActivation(true);
        }

        RRHUD.speedrunTimerUpdating = true;
    }

    private void EnterUnlockReportForCampaignPlus()
    {
        // Only entered after the run has ended, either from PlayerDied, PlayerQuit or the final
        // level in AdvanceCurrentLevel.
        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        RROverseer.Instance.SetPauseState(true);

        GUIManager.UnlockReportMenu.Show(() =>
        {
            GoToFlowEntry(GameFlow.PlaythroughResults);
        }, true);
    }

    private void EnterPlaythroughResultsForCampaignPlus()
    {
        for (int i = 0; i < Players.Count; i++)
        {
            // Each player gains 10% of their whole-run money as experience, rounded up: 1234 money
            // gives 123.4, which becomes 124.
            Players[i].stats.AddToExperience(Mathf.CeilToInt(Players[i].stats.totalMoneyOverEntireRun * 0.1f));
        }
        GUIManager.PlaythroughResultsMenu.Show(() =>
        {
            GoToFlowEntry(GameFlow.Upgrades);
        });
    }

    private void EnterUpgradesForCampaignPlus()
    {
        GUIManager.UpgradesMenu.Show(() =>
        {
            GoToFlowEntry(GameFlow.ToBeContinued);
        });
    }

    private void EnterToBeContinuedForCampaignPlus()
    {
        // A Quit sets none of the three flags. Died or MissionFailed hands this mode's own type to
        // End, and every other result passes null.
        bool didUserBeatGame = playthroughEndCondition == PlaythroughEndCondition.Complete;
        bool userDiedOnPlaythrough = playthroughEndCondition == PlaythroughEndCondition.Died;
        bool userLostOnPlaythrough = playthroughEndCondition == PlaythroughEndCondition.MissionFailed;
        AnalyticsManager.LogCampaignPlusEnded(didUserBeatGame, userDiedOnPlaythrough, userLostOnPlaythrough, players_CampaignPlus.Count);

        RRGameMode.Type? newPlaythroughType = (userDiedOnPlaythrough || userLostOnPlaythrough) ? GameType : (RRGameMode.Type?)null;

        // Only a completed run shows the to-be-continued menu before End is called.
        if (didUserBeatGame)
        {
            GUIManager.ToBeContinuedMenu.Show(() =>
            {
                End(didUserBeatGame, newPlaythroughType);
            });
        }
        else
        {
            End(didUserBeatGame, newPlaythroughType);
        }
    }

    #endregion

    protected override bool AttemptRRInitializeForPlaythrough_GameMode()
    {
        bool success = base.AttemptRRInitializeForPlaythrough_GameMode();
        if (!success)
        {
            return false;
        }

        CampaignPlusData = RROverseer.Instance.GameModeData.CampaignPlusData;

        // ToList makes a separate list, so shuffling does not reorder CampaignNormalData's
        // sequence.
        levelSequence = RROverseer.Instance.GameModeData.CampaignNormalData.levelSequence.ToList();

        // Campaign Plus picks a random order for the levels, keeping the final ones in place
        levelSequence.ShuffleRange(0, levelSequence.Count - 5);

        CurrentLevelIndex = 0;

        // Shuffle again if B-level on Devil's Cave is first up. We want to make sure players get more experienced before trying that level
        while ((levelSequence[0].Scene == RRScene.DevilsCave && levelSequence[0].MissionGroup == RRMission.Group.B) || 
            (levelSequence[0].Scene == RRScene.RagingPlateaus && levelSequence[0].MissionGroup == RRMission.Group.B))
        {
            levelSequence.ShuffleRange(0, levelSequence.Count - 5);
        }

        bool isInMenu = RRSceneExtensions.GetCurrent().IsMenu();
        bool replayingOnSameScene = RROverseer.Instance.HasAMissionBeenLoadedInThisScene;

        // True only when the game is started outside any menu, outside the Garage, and in a scene
        // where no mission has been loaded yet.
        IsPlayingFromRandomScene = !isInMenu && !replayingOnSameScene && !RRScene.Garage.IsCurrent();

        if (!IsPlayingFromRandomScene)
        {
            GoToFlowEntry(GameFlow.BikeSelect);
        }
        else
        {
            // User skipped main menu so we need to play this scene in order to not totally break the game.
            var currentLevelIndex = DetermineCurrentLevelIndex();
            // A result of -1 means the current scene is not in the sequence. The mode falls back
            // to the debug game mode and reports failure.
            if (currentLevelIndex == -1)
            {
                PDLogger.LogError("The current scene: " + SceneManager.GetActiveScene().name + " was not found in the level sequence.");
                FallbackToDebugGameMode();
                return false;
            }

            // Swapping puts the loaded scene's level at index 0 so that CurrentLevelIndex 0
            // matches it; the displaced level takes the vacated slot.
            if (currentLevelIndex != 0)
            {
                levelSequence.Swap(0, currentLevelIndex);
            }

            var playerActorPrefab = RROverseer.Instance.GeneralData.PlayerActorPrefab;
            // No bike select happens on this path, so players are created here instead.
            CreateDebugPlayers(playerActorPrefab, players_CampaignPlus);

            RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        }

        return true;
    }

    protected override bool AttemptRRTeardownForPlaythrough_GameMode()
    {
        bool success = base.AttemptRRTeardownForPlaythrough_GameMode();
        if (!success)
        {
            return false;
        }

        // Each player is torn down before the list is cleared, leaving an empty roster for the
        // next playthrough.
        for (int i = 0; i < players_CampaignPlus.Count; i++)
        {
            players_CampaignPlus[i].RRTeardownPlayer();
        }

        players_CampaignPlus.Clear();

        return true;
    }

    protected override bool AttemptRRInitializeForScene_GameMode()
    {
        // The base result is ignored, so this method returns true on every path.
        base.AttemptRRInitializeForScene_GameMode();

        // Outside bike select, the first available mission in the scene becomes CurrentMission.
        if (currentFlowPosition != GameFlow.BikeSelect)
        {
            CurrentMission = GetAvailableMissions()[0];
            Debug.Log("Mission-Mission Chosen: " + CurrentMission.Name.Value);

            // If we made it here, it means that we loaded into a scene that skipped the bike select area which only happens when a user skips
            // the main menu and starts a level via a debug launcher or starts a scene that is a gameplay scene outside of debug scenes.
            if (IsPlayingFromRandomScene)
            {
                // The flag is cleared so this jump happens only once. The Store is entered three
                // frames later.
                IsPlayingFromRandomScene = false;
                MonoBehaviourProxy.ExecuteAfterFrames(3, () =>
                {
                    GoToFlowEntry(GameFlow.Store);
                });
            }
        }

        return true;
    }

    protected override void MissionFailed()
    {
        if (playthroughEndCondition != PlaythroughEndCondition.None)
        {
            return;
        }

        base.MissionFailed();

        RRHUD.speedrunTimerUpdating = false;

        // The next step is chosen now, so the level index changes right away, even though the step
        // only runs after EndMissionWithDelay.
        GameFlow nextFlowEntry = AdvanceCurrentLevel(false);
        EndMissionWithDelay(() =>
        {
            GoToFlowEntry(nextFlowEntry);
        });
    }

    protected override void MissionWon()
    {
        if (playthroughEndCondition != PlaythroughEndCondition.None)
        {
            return;
        }

        RRHUD.speedrunTimerUpdating = false;

        base.MissionWon();

        GameFlow nextFlowEntry = AdvanceCurrentLevel(true);
        EndMissionWithDelay(() =>
        {
            GoToFlowEntry(nextFlowEntry);
        });
    }

    /// <summary>
    /// When the developer wants to play a mission again, they'll call this method.
    /// </summary>
    public override void RestartMission()
    {
        // Release builds return without doing anything.
        if (!RRDebug.IsEditorOrDebugBuild)
        {
            return;
        }

        Debug.LogWarning("Allowing Campaign+ mission to be restarted because this is a debug build. You will not be able to do this in release.");

        if (CurrentMission == null)
        {
            Debug.LogWarning("Attempting to restart mission, but no mission is currently active");
            RRUtility.ErrorPause();
            return;
        }

        // If the mission is found, IsRestartedMission makes the Store, the hint choice and mission
        // details treat the next run as a restart. If it is not found, the Store is still entered,
        // but without the restart flag.
        forcedNextMission = RRSceneManager.Instance.MissionToReference(CurrentMission);

        if (forcedNextMission == null)
        {
            // Debugging a particular mission should not prompt this log because they are merely not in a mission group.
            if (CurrentMission != RRSceneManager.Instance.DEBUG_forcedMission)
            {
                PDLogger.LogWarningFormat(CurrentMission, "The mission '{0}' was not found in any mission groups within the current scene so we can't restart it.", CurrentMission.name);
            }
        }
        else
        {
            IsRestartedMission = true;
        }

        GoToFlowEntry(GameFlow.Store);
    }

    public override void PlayerDied(RRPlayer player)
    {
        base.PlayerDied(player);

        // The run ends only once no player is left alive.
        if (RRPlayer.IsAtLeastOnePlayerAlive())
        {
            return;
        }

        RRHUD.speedrunTimerUpdating = false;

        playthroughEndCondition = PlaythroughEndCondition.Died;

        GameModeFailed();
        GameModeEnding();

        // Waits 9 seconds before the unlock report. The handle is stored so
        // AttemptRRTeardownForScene_GameMode can halt it.
        playerDeathCoroutine = MonoBehaviourProxy.ExecuteAfterDelay(9f, () =>
        {
            GoToFlowEntry(GameFlow.UnlockReport);
        });
    }

    public override void PlayerQuit()
    {
        playthroughEndCondition = PlaythroughEndCondition.Quit;

        // Quitting before any mission flow has started (None or BikeSelect) ends at once, with no
        // reports or failure events.
        if (currentFlowPosition == GameFlow.BikeSelect || currentFlowPosition == GameFlow.None)
        {
            End();
            return;
        }

        GameModeFailed();
        GameModeEnding();
        GoToFlowEntry(GameFlow.UnlockReport);
    }

    public override void AddPlayer(RRPlayer player)
    {
        // Outside bike select the call is logged and the roster is left unchanged.
        if (currentFlowPosition != GameFlow.BikeSelect)
        {
            Debug.LogError("Attempting to add player while not at the garage. This is not supported.");
            return;
        }

        players_CampaignPlus.Add(player);
    }

    public override void RemovePlayer(RRPlayer player)
    {
        if (currentFlowPosition != GameFlow.BikeSelect)
        {
            Debug.LogError("Attempting to remove player while not at the garage. This is not supported.");
            return;
        }

        players_CampaignPlus.Remove(player);
    }

    /// <summary>
    /// The restart flag is cleared first and set again only when the assassin level fails, which
    /// keeps the index unchanged so that level repeats. Any other outcome, failures included, moves
    /// on one level. isSecondToLast is computed before the increment. With 10 levels: finishing
    /// index 3 goes to 4 and the Store; finishing 8 goes to 9 and Credits; finishing 9 completes
    /// the run.
    /// </summary>
    private GameFlow AdvanceCurrentLevel(bool missionWon)
    {
        IsRestartedMission = false;

        GameFlow nextFlow;

        bool isLastLevel = CurrentLevelIndex == levelSequence.Count - 1;
        bool isSecondToLast = CurrentLevelIndex == levelSequence.Count - 2;

        if (isLastLevel)
        {
            // Only the first player's rider is recorded, and the Contains check keeps each GUID in
            // the save at most once.
            string riderGUID = players_CampaignPlus[0].actor.RiderAttributes.GUID;
            var currentSaveData = SavedDataManager.CurrentProfileSave;

            if (!currentSaveData.ridersUsedToBeatCampaignPlus.Contains(riderGUID))
            {
                currentSaveData.ridersUsedToBeatCampaignPlus.Add(riderGUID);
            }

            playthroughEndCondition = PlaythroughEndCondition.Complete;
            nextFlow = GameFlow.UnlockReport;
            GameModeWon();
            GameModeEnding();
        }
        else
        {
            if (CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed && !missionWon)
            {
                IsRestartedMission = true;
            }
            else
            {
                CurrentLevelIndex++;
            }

            if (!isSecondToLast)
            {
                nextFlow = GameFlow.Store;
            }
            else
            {
                nextFlow = GameFlow.Credits;
            }
        }

        return nextFlow;
    }

    protected override bool AttemptRRTeardownForScene_GameMode()
    {
        // Stops the pending death transition from firing after its scene is gone.
        if (playerDeathCoroutine != null)
        {
            MonoBehaviourProxy.HaltCoroutine(playerDeathCoroutine);
        }

        return base.AttemptRRTeardownForScene_GameMode();
    }
}
