/*
 * Runs a normal campaign playthrough as a chain of screens: bike select, store, mission details
 * and gameplay for each level, then unlock report, results, upgrades and to-be-continued when the
 * run ends, with credits shown before the final level. GoToFlowEntry is the single way to move
 * between screens. Each Enter method either skips straight on to the next entry or shows a menu
 * whose close callback calls GoToFlowEntry, and some of them load a scene first and then call
 * themselves again. Mission results come in through MissionWon, MissionFailed, PlayerDied and
 * PlayerQuit, which set playthroughEndCondition and use AdvanceCurrentLevel to pick the next
 * entry. Entering gameplay writes a crash-restore snapshot of the level and each player's stats
 * into the profile save.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// Campaign mode in which players are added in the garage, carry cash, XP and weapons from level to
/// level through levelSequence, and end the run by dying, quitting or clearing the last level.
/// </summary>
public class RRGameMode_CampaignNormal : RRGameMode_CampaignCommon
{
    /// <summary>
    /// Players in join order; index 0 gets the starting cash and its rider is recorded when the
    /// campaign is beaten.
    /// </summary>
    protected List<RRPlayer> players_CampaignNormal = new List<RRPlayer>(4);

    /// <summary>
    /// Level index the run began at; IsFirstMissionOfPlaythrough compares the current index against
    /// it, and a start from a mission scene can lower it.
    /// </summary>
    private int startingLevelIndex;
    protected UnityEngine.AsyncOperation loadOperation;
    /// <summary>
    /// Stays None while the run is live; once set, MissionWon and MissionFailed ignore further
    /// events, and PlaythroughStatus and EnterToBeContinuedForCampaign read it.
    /// </summary>
    protected PlaythroughEndCondition playthroughEndCondition;
    public GameModeDataContainer.GameModeData_CampaignNormal CampaignData { get; private set; }
    /// <summary>
    /// Created on first use by Players; it wraps the live list, so players added later still show
    /// through it.
    /// </summary>
    private ReadOnlyCollection<RRPlayer> playersRO;
    /// <summary>
    /// True from playthrough init until gameplay is first entered, so the store stays hidden for
    /// the first mission played even when the run began from a mission scene.
    /// </summary>
    private bool isFirstPlayedMissionOfPlaythrough;

    /// <summary>
    /// Pending delayed jump to the unlock report after all players die; halted when the scene is
    /// torn down.
    /// </summary>
    private UnityEngine.Coroutine playerDeathCoroutine;

    /// <summary>
    /// Screens of the campaign flow, in the order they are normally visited within a run.
    /// </summary>
    private enum GameFlow
    {
        None,
        BikeSelect,
        Story,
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
    /// Starts at None, so the first GoToFlowEntry call always runs its Enter method.
    /// </summary>
    private GameFlow currentFlowPosition = GameFlow.None;

    /// <summary>
    /// Maps the end condition to a status; quitting gives plain Failed, while dying gives
    /// FailedDied.
    /// </summary>
    public override RRGameMode.Status PlaythroughStatus
    {
        get
        {
            switch (playthroughEndCondition)
            {
                case PlaythroughEndCondition.None:
                    return Status.InProgress;
                case PlaythroughEndCondition.Died:
                    return Status.FailedDied;
                case PlaythroughEndCondition.Quit:
                    return Status.Failed;
                case PlaythroughEndCondition.Complete:
                    return Status.Completed;
                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", playthroughEndCondition.GetType(), playthroughEndCondition);
                    return Status.None;
            }
        }
    }

    public override bool IsFirstMissionOfPlaythrough { get { return CurrentLevelIndex == startingLevelIndex; } }
    public override ReadOnlyCollection<RRPlayer> Players
    {
        get
        {
            if (playersRO == null)
            {
                playersRO = players_CampaignNormal.AsReadOnly();
            }
            return playersRO;
        }
    }

    public override RRGameMode.Type GameType { get { return RRGameMode.Type.Campaign_Normal; } }
    public override int NumberOfLevels { get { return levelSequence.Count; } }
    public override GameModeDataContainer.GameModeData GameData { get { return CampaignData; } }

    /// <summary>
    /// Records the new position before calling its Enter method, so an Enter method can pass
    /// straight on to another entry. A request for the position already held is dropped. For that
    /// reason, methods that must run again after a scene load call themselves directly instead of
    /// going through here.
    /// </summary>
    private void GoToFlowEntry(GameFlow flowEntry)
    {
        if (RRGameMode.Current != this)
        {
            PDLogger.Log("This game mode is not active, aborting attempt to progress.");
            return;
        }

        if (currentFlowPosition == flowEntry)
            return;

        currentFlowPosition = flowEntry;

        switch (currentFlowPosition)
        {
            case GameFlow.BikeSelect:
                EnterBikeSelectForCampaign();
                break;
            case GameFlow.Story:
                EnterStoryForCampaign();
                break;
            case GameFlow.Store:
                EnterStoreForCampaign();
                break;
            case GameFlow.MissionDetails:
                EnterMissionDetailsForCampaign();
                break;
            case GameFlow.Gameplay:
                EnterGameplayForCampaign();
                break;
            case GameFlow.UnlockReport:
                EnterUnlockReportForCampaign();
                break;
            case GameFlow.PlaythroughResults:
                EnterPlaythroughResultsForCampaign();
                break;
            case GameFlow.Upgrades:
                EnterUpgradesForCampaign();
                break;
            case GameFlow.ToBeContinued:
                EnterToBeContinuedForCampaign();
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
    /// Bike select is shown only at the start of a fresh run and not on a restart; otherwise flow
    /// goes straight to the store. If the garage is not the current scene, it loads the garage and
    /// calls itself again once loading completes.
    /// </summary>
    private void EnterBikeSelectForCampaign()
    {
        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        bool wantToShowBikeSelect = IsFirstMissionOfPlaythrough && !IsRestartedMission;
        if(!wantToShowBikeSelect)
        {
            GoToFlowEntry(GameFlow.Store);
            return;
        }

        const RRScene TARGET_GARAGE_SCENE = RRScene.Garage;
        if (!TARGET_GARAGE_SCENE.IsCurrent())
        {
            Action onLoadCompleted = () => EnterBikeSelectForCampaign();
            RROverseer.Instance.GoToSceneSync(TARGET_GARAGE_SCENE, onLoadCompleted: onLoadCompleted);
            return;
        }

        // After the menu closes, the screen fades and the music is muted while the empty scene
        // loads. The wanted music volume is saved first and passed to StartCampaign, which
        // restores it. The opening cutscene plays only when no level skip target is set.
        GUIManager.BikeSelectionMenu.Show(() =>
        {
            GUIManager.FadeOut(0.5f, () =>
            {
                float targetVolume = AudioManager.Instance.DesiredMusicVolume;
                AudioManager.Instance.SetMusicVolume(0.0f);
                RROverseer.Instance.GoToSceneSync(RRScene.Empty, onLoadCompleted: () =>
                {
                    if(SavedDataManager.CurrentProfileSave.levelSkipTargetMission == 0)
                        GUIManager.OpeningCutscene.Show(() => StartCampaign(targetVolume));
                    else
                        StartCampaign(targetVolume);
                });
            });
        });
    }

    /// <summary>
    /// Initializes each player with its list index, then grants starting cash that depends on both
    /// the skip rank and the exact starting index. For example, rank 2 with start index 5 gives
    /// 4000, while rank 1 with start index 5 gives 0. The cash goes only to player 0, so at least
    /// one player must exist.
    /// </summary>
    private void StartCampaign(float musicVolume)
    {
        AudioManager.Instance.SetMusicVolume(musicVolume);

        RRActor actorPrefab = GetActorPrefab();

        for (int i = 0; i < players_CampaignNormal.Count; i++)
        {
            players_CampaignNormal[i].RRInitializePlayer(actorPrefab, i);
        }
        AnalyticsManager.LogCampaignNormalStarted(players_CampaignNormal.Count);

        var startingMoney = 0;
        if (SavedDataManager.CurrentProfileSave.levelSkipRank >= 1 && startingLevelIndex == 2)
            startingMoney = 2000;
        if (SavedDataManager.CurrentProfileSave.levelSkipRank >= 2 && startingLevelIndex == 5)
            startingMoney = 4000;
        if (SavedDataManager.CurrentProfileSave.levelSkipRank >= 3 && startingLevelIndex == 8)
            startingMoney = 7000;
        players_CampaignNormal[0].stats.AddToCash(startingMoney, showCollectionMessage: false);

        GoToFlowEntry(GameFlow.Store);
    }

    /// <summary>
    /// Pauses the game, then shows the story only if this profile has not seen it yet or a debug
    /// flag forces it. Closing the story marks it as seen and moves on to the store.
    /// </summary>
    private void EnterStoryForCampaign()
    {
        RROverseer.Instance.SetPauseState(true, null, 0.25f);

        bool hasNotSeenStory = !SavedDataManager.CurrentProfileSave.hasSeenStory;

        if (!hasNotSeenStory && !RRDebug.ForceShowStory)
        {
            GoToFlowEntry(GameFlow.Store);
            return;
        }

        GUIManager.StoryMenu.Show(() =>
        {
            SavedDataManager.CurrentProfileSave.hasSeenStory = true;
            GoToFlowEntry(GameFlow.Store);
        });
    }

    /// <summary>
    /// Unless the current level's scene is already loaded and has no mission loaded in it yet, this
    /// loads the scene asynchronously and calls itself again afterwards.
    /// </summary>
    private void EnterStoreForCampaign()
    {
        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        RROverseer.Instance.SetPauseState(true, null, 0.25f);

        RRScene targetMissionScene = CurrentLevel.Scene;
        bool isCurrentScene = targetMissionScene.IsCurrent();
        bool sceneHasSynchroLoadedMission = RROverseer.Instance.HasAMissionBeenLoadedInThisScene;

        if (!isCurrentScene || sceneHasSynchroLoadedMission)
        {
            // Loading hints are random on the first or restarted mission and a plain fade
            // otherwise. The assassin index overrides this with a fade to black: with that index
            // A, the override applies to a restart at A, or to any load of A+1 or A+3, because &&
            // binds tighter than ||.
            LoadingScreen.HintType hintType = IsFirstMissionOfPlaythrough || IsRestartedMission ? LoadingScreen.HintType.Random : LoadingScreen.HintType.FadeOnly;
            if (IsRestartedMission && CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed
                || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 1
                || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 3)
                hintType = LoadingScreen.HintType.FadeToBlack;

            RROverseer.Instance.GoToSceneAsync(targetMissionScene, hintType, true, () => EnterStoreForCampaign());
            return;
        }

        // Hides leftover dialogue and points each HUD canvas back at its player's HUD camera
        // before the store or the mission appears.
        for (int i = 0; i < Players.Count; i++)
        {
            Players[i].rrHUD.HideDialogueSubtitleAndPortrait(true);
            Players[i].rrHUD.HudCanvas.worldCamera = Players[i].hudCamera;
        }
        Players[0].rrHUD.HudCanvas.worldCamera = Players[0].hudCamera;

        // The store appears only between ordinary missions. It is skipped for the run's first
        // mission, the first mission played, a restart, the final level, and the two levels after
        // the assassin mission, unless a debug flag forces it.
        bool isViewableMission = !IsFirstMissionOfPlaythrough && !isFirstPlayedMissionOfPlaythrough && !IsRestartedMission && CurrentLevelIndex != (levelSequence.Count - 1)
            && CurrentLevelIndex != RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 1 && CurrentLevelIndex != RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 2;
        if (!isViewableMission && !RRDebug.ForceShowStore)
        {
            GoToFlowEntry(GameFlow.MissionDetails);
            return;
        }

        GUIManager.StoreMenu.Show(() =>
        {
            GoToFlowEntry(GameFlow.MissionDetails);
        });
        UnityEngine.Debug.Log("Assigning HUD camera back to hud canvases.");
    }

    /// <summary>
    /// Mission details are skipped, and gameplay starts at once, for a restarted assassin mission,
    /// the two levels after it, and the FullSpectrumHighway scene.
    /// </summary>
    private void EnterMissionDetailsForCampaign()
    {
        if (IsRestartedMission && CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed
            || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 1
            || CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 2
            || RRScene.FullSpectrumHighway.IsCurrent())
            GoToFlowEntry(GameFlow.Gameplay);
        else
            GUIManager.MissionDetailsMenu.Show(() =>
            {
                GoToFlowEntry(GameFlow.Gameplay);
            });
    }

    /// <summary>
    /// Clears the first-played flag, so the next store visit is allowed.
    /// </summary>
    private void EnterGameplayForCampaign()
    {
        isFirstPlayedMissionOfPlaythrough = false;

        // A mission that starts the players already moving unpauses over 3 seconds with a 1 second
        // unblur; otherwise both happen quickly.
        if (RRGameMode.Current.CurrentMission.PlayersStartingSpeed > 0.0f)
        {
            GUIManager.GUICamera.StopBlurringGameView(1.0f);
            RROverseer.Instance.SetPauseState(false, null, 3.0f);
        }
        else
        {
            GUIManager.GUICamera.StopBlurringGameView(0.4f);
            RROverseer.Instance.SetPauseState(false, null, 0.25f);
        }
        RROverseer.Instance.SwitchFromGUIModeToGameplayMode();
        RROverseer.Instance.RRActuateForGameplay();
        // The speedrun timer is shown and runs only once this profile has beaten the campaign.
        if (SavedDataManager.CurrentProfileSave != null && SavedDataManager.CurrentProfileSave.hasBeatenCampaign)
        {
            for(int i = 0; i < Players.Count; ++i)
            {
                Players[i].rrHUD.ToggleSpeedRunTimerDisplayActivation(true);
            }

            RRHUD.speedrunTimerUpdating = true;
        }

        if (UnityEngine.Application.isEditor && !RRDebug.EnableCrashStateSaving)
        {
            // Don't create a crash state save if we're currently in the editor (but do it if this flag is enabled in debug mode)
            SavedDataManager.CurrentProfileSave.crashRestoreState = null;
        }
        else
        {
            // We just started a mission during an unfinished campaign. This is a good place to backup some state for crash restoration later.
            CampaignState crashState = SavedDataManager.CurrentProfileSave.crashRestoreState;
            if (crashState == null)
            {
                crashState = new CampaignState();
                SavedDataManager.CurrentProfileSave.crashRestoreState = crashState;
            }

            if (crashState.playerStates == null)
            {
                // No current player state information exists. Allocate a new array and pass it to the save object
                crashState.playerStates = new PlayerState[players_CampaignNormal.Count];
            }
            else
            {
                // A (potential) preallocated array exists. Resize it to the number of players this time
                Array.Resize<PlayerState>(ref crashState.playerStates, players_CampaignNormal.Count);
            }

            // Weapons are saved as indices into AllWeapons, matched by WeaponName with the first
            // match used. Empty slots and names not found are skipped, so the saved array can be
            // shorter than the inventory.
            var allWeapons = RROverseer.Instance.GeneralData.AllWeapons;

            // The level index saved here is the mission now starting, so a restore resumes at its
            // start.
            crashState.levelIndex = CurrentLevelIndex;
            var players = players_CampaignNormal;
            for (int i = 0; i < players.Count; i++)
            {
                crashState.playerStates[i].playerHealth = players[i].health.CurrentHealth;
                crashState.playerStates[i].playerMaxHealth = players[i].stats.currentMaxHealth;
                crashState.playerStates[i].playerNitro = players[i].stats.CurrentNitro;
                crashState.playerStates[i].playerCash = players[i].stats.currentMoney;
                crashState.playerStates[i].playerXP = players[i].stats.currentXP;

                var allWeaponsInInventory = players[i].actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;
                var weaponIndices = new List<int>(allWeaponsInInventory.Length);
                for (int j = 0; j < allWeaponsInInventory.Length; j++)
                {
                    if (allWeaponsInInventory[j] == null)
                        continue;

                    for (int k = 0; k < allWeapons.Count; k++)
                    {
                        if (allWeaponsInInventory[j].WeaponName == allWeapons[k].WeaponName)
                        {
                            weaponIndices.Add(k);
                            break;
                        }
                    }
                }
                crashState.playerStates[i].weaponIndices = weaponIndices.ToArray();
            }
            // The snapshot is persisted right away so it survives a crash during this mission.
            SavedDataManager.SaveCurrentProfileSaveAsync();
        }
    }

    /// <summary>
    /// First screen once a run has ended; it closes any window still open and leads to the results
    /// screen.
    /// </summary>
    private void EnterUnlockReportForCampaign()
    {
        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        RROverseer.Instance.SetPauseState(true, null, 0.25f);
        GUIManager.UnlockReportMenu.Show(
            () =>
            {
                GoToFlowEntry(GameFlow.PlaythroughResults);
            },
            closePreviousWindow: true);
    }

    /// <summary>
    /// Before the results are shown, each player gains XP equal to 10% of the money earned over the
    /// run, rounded up. For example, 1234 money gives 123.4, which becomes 124 XP.
    /// </summary>
    private void EnterPlaythroughResultsForCampaign()
    {
        for (int i = 0; i < Players.Count; i++)
        {
            Players[i].stats.AddToExperience(UnityEngine.Mathf.CeilToInt(Players[i].stats.totalMoneyOverEntireRun * 0.1f));
        }
        GUIManager.PlaythroughResultsMenu.Show(() =>
        {
            GoToFlowEntry(GameFlow.Upgrades);
        });
    }

    /// <summary>
    /// Upgrades come last among the end screens and lead to the to-be-continued step.
    /// </summary>
    private void EnterUpgradesForCampaign()
    {
        GUIManager.UpgradesMenu.Show(() =>
        {
            GoToFlowEntry(GameFlow.ToBeContinued);
        });
    }

    /// <summary>
    /// Logs the end of the run and ends the mode. After a death, the same campaign type is
    /// requested again so a new run starts; a win or a quit passes null instead.
    /// ForceReturnToMainMenu overrides this to null and is reset on every call.
    /// </summary>
    private void EnterToBeContinuedForCampaign()
    {
        bool playerWon = playthroughEndCondition == PlaythroughEndCondition.Complete;
        bool playerLostToDeath = playthroughEndCondition == PlaythroughEndCondition.Died;
        AnalyticsManager.LogCampaignNormalEnded(playerWon, playerLostToDeath, players_CampaignNormal.Count);

        RRGameMode.Type? nextGameType = playerLostToDeath ? (RRGameMode.Type?)this.GameType : null;
        if(this.ForceReturnToMainMenu)
        {
            nextGameType = null;
        }
        this.ForceReturnToMainMenu = false;
        End(playerWon, nextGameType);
    }

    /// <summary>
    /// Reached after the second-to-last mission, once AdvanceCurrentLevel has moved the index onto
    /// the last level. For example, with 10 levels, finishing index 8 moves the index to 9, the
    /// credits show after 1 second, and closing them opens the store for level 9. Any other index
    /// goes straight to the end of the run.
    /// </summary>
    private void EnterCreditsForCampaign()
    {
        if (CurrentLevelIndex == levelSequence.Count - 1)
        {
            RROverseer.Instance.SwitchFromGameplayModeToGuiMode();

            MonoBehaviourProxy.ExecuteAfterDelay(1.0f, () =>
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

    /// <summary>
    /// Base setup must succeed first. The level sequence is then copied so it can be indexed, and
    /// the end condition is reset for the new run.
    /// </summary>
    protected override bool AttemptRRInitializeForPlaythrough_GameMode()
    {
        if (!base.AttemptRRInitializeForPlaythrough_GameMode())
        {
            return false;
        }

        CampaignData = GetGameModeData();

        levelSequence = CampaignData.levelSequence.ToList();

        playthroughEndCondition = PlaythroughEndCondition.None;

        // With a crash-restore state saved, the run starts at the skip target mission. Without
        // one, it starts there only when the skip rank is above 0, and otherwise at level 0.
        if (SavedDataManager.CurrentProfileSave.crashRestoreState != null)
        {
            startingLevelIndex = SavedDataManager.CurrentProfileSave.levelSkipTargetMission;
        }
        else
        {
            startingLevelIndex = SavedDataManager.CurrentProfileSave.levelSkipRank > 0 ? SavedDataManager.CurrentProfileSave.levelSkipTargetMission : 0;
        }

        isFirstPlayedMissionOfPlaythrough = true;

        // A run counts as started from a random scene when the current scene is not a menu and has
        // no mission loaded yet. That case uses the debug forced mission, finds the level index
        // from the scene, and creates debug players instead of showing bike select.
        bool startingInRandomMissionScene = !RRSceneExtensions.GetCurrent().IsMenu() && !RROverseer.Instance.HasAMissionBeenLoadedInThisScene;
        IsPlayingFromRandomScene = startingInRandomMissionScene;
        if (!IsPlayingFromRandomScene)
        {
            CurrentLevelIndex = startingLevelIndex;
            GoToFlowEntry(GameFlow.BikeSelect);
        }
        else
        {
            CurrentMission = RRSceneManager.Instance.DEBUG_forcedMission;
            CurrentLevelIndex = DetermineCurrentLevelIndex();
            // A scene that is not in the level sequence gives -1; this switches to the debug game
            // mode and reports that initialization failed.
            if (CurrentLevelIndex == -1)
            {
                if (!RRDebug.IsEditorOrDebugBuild)
                {
                    PDLogger.LogError("The current scene: " + SceneManager.GetActiveScene().name + " was not found in the level sequence.");
                }
                FallbackToDebugGameMode();
                return false;
            }

            // Lowers the starting index so IsFirstMissionOfPlaythrough holds for a start from a
            // scene earlier than the skip target.
            if (CurrentLevelIndex < startingLevelIndex)
            {
                startingLevelIndex = CurrentLevelIndex;
            }

            RRActor actorPrefab = GetActorPrefab();
            CreateDebugPlayers(actorPrefab, players_CampaignNormal);
            RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        }

        return true;
    }

    protected override bool AttemptRRTeardownForPlaythrough_GameMode()
    {
        if (!base.AttemptRRTeardownForPlaythrough_GameMode())
            return false;

        for (int i = 0; i < players_CampaignNormal.Count; ++i)
            players_CampaignNormal[i].RRTeardownPlayer();
        players_CampaignNormal.Clear();
        return true;
    }

    protected virtual GameModeDataContainer.GameModeData_CampaignNormal GetGameModeData()
    {
        return RROverseer.Instance.GameModeData.CampaignNormalData;
    }

    protected virtual RRActor GetActorPrefab()
    {
        return RROverseer.Instance.GeneralData.PlayerActorPrefab;
    }

    /// <summary>
    /// Outside bike select, each scene load takes the first available mission. A run started from a
    /// random scene clears that flag once and moves to the store 3 frames later.
    /// </summary>
    protected override bool AttemptRRInitializeForScene_GameMode()
    {
        base.AttemptRRInitializeForScene_GameMode();
        if (currentFlowPosition != GameFlow.BikeSelect)
        {
            CurrentMission = GetAvailableMissions()[0];
            UnityEngine.Debug.Log("Mission-Mission chosen: " + CurrentMission.Name.Value);

            if(IsPlayingFromRandomScene)
            {
                IsPlayingFromRandomScene = false;
                MonoBehaviourProxy.ExecuteAfterFrames(3, () =>
                {
                    GoToFlowEntry(GameFlow.Store);
                });
            }
        }
        return true;
    }

    /// <summary>
    /// The next flow entry is computed at once, so the level index and end condition change before
    /// the delayed transition runs.
    /// </summary>
    protected override void MissionFailed()
    {
        // If another handler causes the game to transition to a finished state, no further events should be received. (This can happen with multiple players)
        if (playthroughEndCondition != PlaythroughEndCondition.None)
            return;

        RRHUD.speedrunTimerUpdating = false;

        base.MissionFailed();

        GameFlow nextFlowEntry = AdvanceCurrentLevel(missionWon: false);
        EndMissionWithDelay(() =>
        {
            GoToFlowEntry(nextFlowEntry);
        });
    }

    /// <summary>
    /// Same order as MissionFailed: the speedrun timer stops, the base handler runs, the level
    /// advances, and the screen changes after the end-of-mission delay.
    /// </summary>
    protected override void MissionWon()
    {
        // If another handler causes the game to transition to a finished state, no further events should be received. (This can happen with multiple players)
        if (playthroughEndCondition != PlaythroughEndCondition.None)
            return;

        RRHUD.speedrunTimerUpdating = false;

        base.MissionWon();
        GameFlow nextFlowEntry = AdvanceCurrentLevel(missionWon: true);
        EndMissionWithDelay(() =>
        {
            GoToFlowEntry(nextFlowEntry);
        });
    }

    /// <summary>
    /// Deactuates the current mission and sets it as the forced next mission. The mission is marked
    /// as restarted only when it is found in the scene's mission groups. Either way flow returns to
    /// the store, which handles the reload.
    /// </summary>
    public override void RestartMission()
    {
        if (CurrentMission == null)
        {
            PDLogger.LogWarning("Attempting to restart mission, but no mission is currently active");
            RRUtility.ErrorPause();
            return;
        }
        
        CurrentMission.RRDeactuateMission();
        forcedNextMission = RRSceneManager.Instance.MissionToReference(CurrentMission);
        if (forcedNextMission == null)
        {
            if (CurrentMission != RRSceneManager.Instance.DEBUG_forcedMission)
            {
                PDLogger.LogWarning(CurrentMission, "The mission: " + CurrentMission.name + " was not found in any mission groups within the current scene so we can't restart it.");
            }
        }
        else
        {
            IsRestartedMission = true;
        }
        GoToFlowEntry(GameFlow.Store);
    }

    /// <summary>
    /// On the last level, which is treated as a race, the mode is won once all players have
    /// finished the race. This index comes from the shared campaign data's sequence, not the local
    /// copy.
    /// </summary>
    public override void PlayerDied(RRPlayer player)
    {
        base.PlayerDied(player);
        int raceLevelIndex = RROverseer.Instance.GameModeData.CampaignNormalData.levelSequence.Count() - 1;
        if (RRGameMode.Current.CurrentLevelIndex == raceLevelIndex)
        {
            RaceMission raceMission = CurrentMission as RaceMission;
            if (raceMission.AreAllPlayersFinished())
            {
                GameModeWon();
                GameModeEnding();
                return;
            }
        }
        // When the last living player dies, the run fails and the crash-restore state is
        // discarded. The unlock report follows after 9 seconds, unless a scene teardown halts it
        // first.
        if (!RRPlayer.IsAtLeastOnePlayerAlive())
        {
            RRHUD.speedrunTimerUpdating = false;

            playthroughEndCondition = PlaythroughEndCondition.Died;

            SavedDataManager.CurrentProfileSave.crashRestoreState = null;
            GameModeFailed();
            GameModeEnding();

            playerDeathCoroutine = MonoBehaviourProxy.ExecuteAfterDelay(9.0f, () =>
            {
                GoToFlowEntry(GameFlow.UnlockReport);
            });
        }
    }

    /// <summary>
    /// Quitting at bike select or before any flow entry ends the mode at once. Later, it fails the
    /// run, discards the crash-restore state and goes to the end screens.
    /// </summary>
    public override void PlayerQuit()
    {
        playthroughEndCondition = PlaythroughEndCondition.Quit;

        if (currentFlowPosition == GameFlow.BikeSelect || currentFlowPosition == GameFlow.None)
        {
            End();
        }
        else
        {
            SavedDataManager.CurrentProfileSave.crashRestoreState = null;
            GameModeFailed();
            GameModeEnding();

            GoToFlowEntry(GameFlow.UnlockReport);

            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].rrHUD.HideDialogueSubtitleAndPortrait(true);
            }
        }
    }

    /// <summary>
    /// Players can only join during bike select; other calls log an error and leave the list
    /// unchanged.
    /// </summary>
    public override void AddPlayer(RRPlayer player)
    {
        if (currentFlowPosition != GameFlow.BikeSelect)
        {
            PDLogger.LogError("Attempting to add player while not at the garage. This is not supported.");
            return;
        }

        players_CampaignNormal.Add(player);
    }

    /// <summary>
    /// Removal follows the same bike-select-only rule as AddPlayer.
    /// </summary>
    public override void RemovePlayer(RRPlayer player)
    {
        if (currentFlowPosition != GameFlow.BikeSelect)
        {
            PDLogger.LogError("Attempting to remove player while not at the garage. This is not supported.");
            return;
        }

        players_CampaignNormal.Remove(player);
    }

    /// <summary>
    /// Clears the restart flag, updates the save when the mission at the second-to-last index ends,
    /// and decides the next screen. Ending the last index completes the run and goes to the unlock
    /// report. Otherwise the next screen is the credits after the second-to-last index and the
    /// store after any other.
    /// </summary>
    private GameFlow AdvanceCurrentLevel(bool missionWon)
    {
        IsRestartedMission = false;

        GameFlow nextFlowEntry;

        // Compared before the index changes: with 10 levels, this is true at index 8 and
        // wonAllMissions is true at index 9.
        bool wonAllMissionsBesidesLast = CurrentLevelIndex == (levelSequence.Count - 2);
        if (wonAllMissionsBesidesLast)
        {
            string currentRiderGUID = players_CampaignNormal[0].actor.RiderAttributes.GUID;
            SavedDataManager.PlayerSave currentProfileSave = SavedDataManager.CurrentProfileSave;
            currentProfileSave.hasBeatenCampaign = true;
            currentProfileSave.hasBeatenCampaign = true;
            if (!currentProfileSave.ridersUsedToBeatCampaign.Contains(currentRiderGUID))
            {
                currentProfileSave.ridersUsedToBeatCampaign.Add(currentRiderGUID);
            }
        }

        bool wonAllMissions = CurrentLevelIndex == (levelSequence.Count - 1);
        if (wonAllMissions)
        {
            playthroughEndCondition = PlaythroughEndCondition.Complete;

            SavedDataManager.CurrentProfileSave.crashRestoreState = null;
            GameModeWon();
            GameModeEnding();

            nextFlowEntry = GameFlow.UnlockReport;
        }
        else
        {
            // Failing the assassin mission repeats it by setting the restart flag and keeping the
            // index. Ending any other mission moves the index forward by one.
            if (CurrentLevelIndex == RROverseer.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed && !missionWon)
            {
                IsRestartedMission = true;
            }
            else
            {
                CurrentLevelIndex++;
            }

            nextFlowEntry = wonAllMissionsBesidesLast ? GameFlow.Credits : GameFlow.Store;
        }

        return nextFlowEntry;
    }

    /// <summary>
    /// Halts any pending death transition so it cannot fire after this scene is gone, then runs the
    /// base teardown.
    /// </summary>
    protected override bool AttemptRRTeardownForScene_GameMode()
    {
        if (playerDeathCoroutine != null)
            MonoBehaviourProxy.HaltCoroutine(playerDeathCoroutine);
        return base.AttemptRRTeardownForScene_GameMode();
    }

    /// <summary>
    /// How the run ended; None means it is still in progress.
    /// </summary>
    protected enum PlaythroughEndCondition
    {
        None,
        Died,
        Quit,
        Complete
    }
}
