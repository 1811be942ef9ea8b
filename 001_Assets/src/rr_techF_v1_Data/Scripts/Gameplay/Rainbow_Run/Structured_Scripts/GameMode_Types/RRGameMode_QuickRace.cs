/*
 * Runs a quick race playthrough as a small state machine over GameFlow: garage bike select,
 * mission select, countdown in the mission's scene, gameplay, unlock report and results.
 * GoToFlowEntry is the only place the flow position changes. Each Enter method shows a menu or
 * loads a scene, and its completion callback calls GoToFlowEntry for the next step; scene-load
 * callbacks call the same Enter method again so it can re-check once the scene is ready. A won or
 * failed mission waits two seconds and then opens the unlock report, which advances the level
 * index; results either loop back to the countdown while the playthrough is in progress or end the
 * mode. On restart, on quit after mission select, and on finishing, player choices are copied into
 * a static RestartData, which the next instance's mission select uses to rebuild the players and,
 * when a mission is stored, to skip straight to the countdown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;

using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;

public class RRGameMode_QuickRace : RRGameMode {

    /// <summary>
    /// Flow positions, each handled by one Enter method in GoToFlowEntry. None is the starting
    /// value, and RestartMission and PlayerQuit treat None and BikeSelect as the points where no
    /// race has been set up yet.
    /// </summary>
    private enum GameFlow {

        None = 0,
        BikeSelect,
        MissionSelect,
        MissionCountdown,
        Gameplay,
        UnlockReport,
        Results,
    }

    /// <summary>
    /// Data used to save values that will be repopulated when quick race restarts a mission.
    /// </summary>
    private class RestartData {

        /// <summary>
        /// The choices of one player, copied from RRPlayer so that a later instance can recreate
        /// the same players in the same order.
        /// </summary>
        public struct PlayerData {
            public InputSource playerControl;
            public RRRiderAttributes riderPrefab;
            public RRBikeAttributes bikePrefab;
            public Helmet helmetPrefab;
        }

        /// <summary>
        /// When set, mission select is skipped and this mission becomes a one-mission sequence.
        /// Only RestartMission fills it; quitting and finishing leave it null.
        /// </summary>
        public MissionReference forcedMission;
        public PlayerData[] playerData;
    }

    protected List<RRPlayer> players_QuickRace = new List<RRPlayer>(4);
    private static MissionReference forcedMission;
    /// <summary>
    /// Static so that it outlives End and can be read by the next quick race instance.
    /// EnterMissionSelectForQuickRace takes it and sets the field back to null, so it is applied
    /// only once.
    /// </summary>
    private static RestartData restartData;

    /// <summary>
    /// Missions in play order, indexed by CurrentLevelIndex. It starts empty, so TargetScene is
    /// Unknown and NumberOfLevels is 0 until a sequence is set.
    /// </summary>
    private MissionReference[] missionSequence = new MissionReference[0];

    private AsyncOperation loadOperation;
    private Status playthroughStatus;

    private ReadOnlyCollection<RRPlayer> players_QuickRace_ReadOnly;
    private GameModeDataContainer.GameModeData gameData;
    private GameFlow currentFlowPosition;

    #region RRGameMode

    public override RRScene TargetScene {
        get {
            // Any index outside the sequence, including any index when the sequence is empty,
            // gives Unknown instead of an out-of-range access.
            return CurrentLevelIndex < 0 || CurrentLevelIndex >= missionSequence.Length ?
                RRScene.Unknown :
                missionSequence[CurrentLevelIndex].Scene;
        }
    }

    public override bool IsNextLevelPreloaded {
        get {
            return loadOperation != null;
        }
    }

    public override Status PlaythroughStatus {
        get {
            return playthroughStatus;
        }
    }

    public override bool IsFirstMissionOfPlaythrough {
        get { return CurrentLevelIndex == 0; }
    }

    public override ReadOnlyCollection<RRPlayer> Players {
        get {
            // Built once and cached. AsReadOnly returns a wrapper over the list itself, so players
            // added or removed later are still visible through it.
            if (players_QuickRace_ReadOnly == null) {
                players_QuickRace_ReadOnly = players_QuickRace.AsReadOnly();
            }
            return players_QuickRace_ReadOnly;
        }
    }

    private bool ShouldAsyncLoadGameplay {
        get {
            return currentFlowPosition == GameFlow.BikeSelect;
        }
    }

    public override Type GameType {
        get { return Type.QuickRace; }
    }

    public override GameModeDataContainer.GameModeData GameData {
        get { return gameData; }
    }

    public override int NumberOfLevels {
        get { return missionSequence.Length; }
    }

    /// <summary>
    /// The current mission reference represented by the current level index. This may return <c>null</c>.
    /// </summary>
    public MissionReference CurrentMissionReference {
        get { return missionSequence[CurrentLevelIndex]; }
    }

    /// <summary>
    /// Moves the quick race flow to the given entry and runs the transition for it.
    /// </summary>
    private void GoToFlowEntry(GameFlow flowEntry) {

        // Menu, scene-load and delay callbacks can fire after another mode has become Current;
        // those callbacks are dropped here.
        if (Current != this) {
            PDLogger.Log("This game mode is not active, aborting attempt to progress.");
            return;
        }

        // Asking for the current position again does nothing, so a duplicate callback cannot run a
        // step twice. To repeat a step's work, the code calls its Enter method directly, as the
        // scene-load callbacks do.
        if (currentFlowPosition == flowEntry) {
            return;
        }

        currentFlowPosition = flowEntry;

        switch (currentFlowPosition) {
        case GameFlow.BikeSelect:
            EnterBikeSelectForQuickRace();
            break;
        case GameFlow.MissionSelect:
            EnterMissionSelectForQuickRace();
            break;
        case GameFlow.MissionCountdown:
            EnterMissionCountdownForQuickRace();
            break;
        case GameFlow.Gameplay:
            EnterGameplayForQuickRace();
            break;
        case GameFlow.UnlockReport:
            EnterUnlockReportForQuickRace();
            break;
        case GameFlow.Results:
            EnterResultsForQuickRace();
            break;
        default:
            PDLogger.LogErrorFormat("Unimplemented {0}: {1}", currentFlowPosition.GetType(), currentFlowPosition);
            break;
        }
    }

    /// <summary>
    /// Transitions to the bike/rider selection screen and starts the quick race.
    /// </summary>
    private void EnterBikeSelectForQuickRace() {

        Manager<RROverseer>.Instance.SwitchFromGameplayModeToGuiMode();

        // Only the first mission of a fresh playthrough shows the garage. A restarted mission or a
        // later level goes straight to mission select, where the restart data is applied.
        bool loadScene = IsFirstMissionOfPlaythrough && !IsRestartedMission;

        if (!loadScene) {
            GoToFlowEntry(GameFlow.MissionSelect);
            return;
        }

        const RRScene garageScene = RRScene.Garage;

        // Outside the garage, this loads it synchronously and calls this method again when the
        // load completes; that second call gets past this check.
        if (!garageScene.IsCurrent()) {

            Manager<RROverseer>.Instance.GoToSceneSync(garageScene, LoadingScreen.HintType.Random, false, EnterBikeSelectForQuickRace);
            return;
        }

        // While this menu is open, AddPlayer and RemovePlayer accept changes because the position
        // is BikeSelect. When the menu closes, each player is initialized with its list index as
        // its slot.
        GUIManager.BikeSelectionMenu.Show(() => {

            RRActor actorPrefab = Manager<RROverseer>.Instance.GeneralData.PlayerActorPrefab;

            for (int i = 0; i < players_QuickRace.Count; ++i) {
                players_QuickRace[i].RRInitializePlayer(actorPrefab, i);
            }

            GoToFlowEntry(GameFlow.MissionSelect);
        });
    }

    /// <summary>
    /// Transitions to the race mission select screen.
    /// </summary>
    private void EnterMissionSelectForQuickRace() {

        if (restartData != null) {

            // The local copy shadows the static field, and the static is cleared before use so the
            // saved data is consumed exactly once.
            RestartData restartData = RRGameMode_QuickRace.restartData;
            RRGameMode_QuickRace.restartData = null;

            // Players are recreated in the stored order, so each one gets the same index in
            // RRInitializePlayer that it had before.
            for (int i = 0; i < restartData.playerData.Length; ++i) {

                var player = new RRPlayer();

                players_QuickRace.Add(player);

                player.inputSource = restartData.playerData[i].playerControl;
                player.bikePrefab = restartData.playerData[i].bikePrefab;
                player.riderPrefab = restartData.playerData[i].riderPrefab;
                player.helmetPrefab = restartData.playerData[i].helmetPrefab;

                player.RRInitializePlayer(Manager<RROverseer>.Instance.GeneralData.PlayerActorPrefab, i);
            }

            // A mission stored by RestartMission is replayed on its own. SetMissionSequence
            // accepts it because the position is MissionSelect at this point.
            if (restartData.forcedMission != null) {

                SetMissionSequence(restartData.forcedMission);

                GoToFlowEntry(GameFlow.MissionCountdown);
                return;
            }
        }

        GUIManager.QuickRaceLevelSelectMenu.Show(() => {
            GoToFlowEntry(GameFlow.MissionCountdown);
        });
    }

    /// <summary>
    /// Transitions the gameplay scene that contains the current target mission.
    /// </summary>
    private void EnterMissionCountdownForQuickRace() {

        // An empty sequence means no mission was chosen, so the playthrough is ended instead of
        // loading a scene.
        if (missionSequence.Length == 0) {

            PDLogger.LogError("Quick race mission sequence is empty.");
            RRUtility.ErrorPause();
            End();
            return;
        }

        Manager<RROverseer>.Instance.SetPauseState(true, null, 0.25f);

        bool sceneIsCurrent = TargetScene.IsCurrent();
        bool hasMissionBeenLoaded = Manager<RROverseer>.Instance.HasAMissionBeenLoadedInThisScene;

        // Loads the target scene when it is not active, or reloads it when a mission has already
        // run in it. The load callback re-enters this method to check again.
        if (!sceneIsCurrent || hasMissionBeenLoaded) {

            if (ShouldAsyncLoadGameplay) {
                Manager<RROverseer>.Instance.GoToSceneAsync(TargetScene, LoadingScreen.HintType.Random, true, EnterMissionCountdownForQuickRace);
            } else {
                Manager<RROverseer>.Instance.GoToSceneSync(TargetScene, LoadingScreen.HintType.Random, true, EnterMissionCountdownForQuickRace);
            }
            return;
        }

        Manager<RROverseer>.Instance.SetPauseState(false, null, 0.25f);
        Manager<RROverseer>.Instance.SwitchFromGUIModeToGameplayMode();

        GUIManager.GUICamera.StartBlurringGameView();

        // Gameplay starts from the overlay's completion callback; the blur started above stays on
        // until EnterGameplayForQuickRace stops it.
        GUIManager.MissionCountdownOverlay.Show(1, 3, 3, () => {
            GoToFlowEntry(GameFlow.Gameplay);
        });
    }

    /// <summary>
    /// Transitions from the loaded countdown flow mode to active gameplay on the previously determined mission.
    /// </summary>
    private void EnterGameplayForQuickRace() {

        GUIManager.GUICamera.StopBlurringGameView();
        Manager<RROverseer>.Instance.SetPauseState(false, null, 0.25f);
        Manager<RROverseer>.Instance.SwitchFromGUIModeToGameplayMode();
        Manager<RROverseer>.Instance.RRActuateForGameplay();
    }

    /// <summary>
    /// Takes the player to the quick race unlock report menu.
    /// </summary>
    private void EnterUnlockReportForQuickRace() {

        Manager<RROverseer>.Instance.SwitchFromGameplayModeToGuiMode();
        Manager<RROverseer>.Instance.SetPauseState(true, null, 0.25f);

        // The index advances before the report so results can tell whether the playthrough is
        // over. With 3 missions, leaving index 2 marks the playthrough Completed instead of moving
        // to index 3.
        AdvanceCurrentLevel();

        GUIManager.UnlockReportMenu.Show(() => {
            GoToFlowEntry(GameFlow.Results);
        });
    }

    /// <summary>
    /// Takes the player to the quick races results menu.
    /// </summary>
    private void EnterResultsForQuickRace() {

        GUIManager.QuickRaceResultsMenu.Show(() => {

            // While the playthrough is in progress, the next countdown uses the index already
            // advanced. Otherwise the player choices are saved with no forced mission, so the next
            // quick race rebuilds the players and shows mission select.
            if (playthroughStatus == Status.InProgress) {
                GoToFlowEntry(GameFlow.MissionCountdown);
            } else {

                restartData = new RestartData();
                restartData.playerData = new RestartData.PlayerData[Players.Count];

                for (int i = 0; i < Players.Count; ++i) {
                    restartData.playerData[i].bikePrefab = Players[i].bikePrefab;
                    restartData.playerData[i].helmetPrefab = Players[i].helmetPrefab;
                    restartData.playerData[i].playerControl = Players[i].inputSource;
                    restartData.playerData[i].riderPrefab = Players[i].riderPrefab;
                }

                End(true, GameType);
            }
        });
    }

    /// <summary>
    /// Returns a random camera among those registered for the camera group of mission group A. It
    /// returns null, with an error pause, when there is no scene manager or no such camera.
    /// </summary>
    protected override RRCamera GetCameraForMission() {
        if (Manager<RRSceneManager>.Instance == null) {
            PDLogger.LogError("Unable to find RRSceneManager.");
            RRUtility.ErrorPause();
            return null;
        }

        RRSceneManager.MissionGroupsContainer.MissionGroup group = Manager<RRSceneManager>.Instance.MissionGroups[RRMission.Group.A];
        RRCamera.Group cameraGroup = group.CameraGroup;

        List<RRCamera.Data> cameraData = RRCameraManager
            .SceneCameraEntries
            .Where(e => e.group == cameraGroup).ToList();

        if (cameraData.Count == 0) {
            PDLogger.LogError("There are no cameras registered with the RRCameraManager in group: " + cameraGroup + ".");
            RRUtility.ErrorPause();
            return null;
        }
        return cameraData.Random().camera;
    }

    protected override bool AttemptRRInitializeForPlaythrough_GameMode() {
        if (!base.AttemptRRInitializeForPlaythrough_GameMode()) {
            return false;
        }

        gameData = Manager<RROverseer>.Instance.GameModeData.QuickRaceData;
        playthroughStatus = Status.InProgress;

        // Starting from a non-menu scene, or from the Empty scene, takes the debug path instead of
        // the garage.
        IsPlayingFromRandomScene = !RRSceneExtensions.GetCurrent().IsMenu() || RRScene.Empty.IsCurrent();

        if (!IsPlayingFromRandomScene) {
            CurrentLevelIndex = 0;
            GoToFlowEntry(GameFlow.BikeSelect);
        } else {

            // If we are restarting then we should not go to the bike selection, so it's never loaded.
            if (Manager<RROverseer>.Instance.HasAMissionBeenLoadedInThisScene) {

                GoToFlowEntry(GameFlow.MissionSelect);

            } else {

                GeneralDataContainer generalData = Manager<RROverseer>.Instance.GeneralData;
                MissionReference currentMissionRef = null;

                // Prioritize "forced mission" if it was specified (helps in development for repeatedly playing a single mission).
                if (Manager<RRSceneManager>.Instance != null) {
                    RRMission forcedMission = Manager<RRSceneManager>.Instance.DEBUG_forcedMission;
                    if (forcedMission != null) {
                        currentMissionRef = generalData.QuickRaceMissions.FirstOrDefault(qr => qr.MissionID == forcedMission.ID);
                    }

                    if (currentMissionRef == null) {
                        RRScene currentScene = RRSceneExtensions.GetCurrent();
                        currentMissionRef = generalData.QuickRaceMissions.FirstOrDefault(qr => qr.Scene == currentScene);
                    }
                }

                // If neither the debug mission nor the current scene matches a quick race mission,
                // the sequence stays as it is. AttemptRRInitializeForScene_GameMode then generates
                // one from the current scene.
                if (currentMissionRef != null) {
                    missionSequence = new MissionReference[] { currentMissionRef };
                }

                CreateDebugPlayers(generalData.PlayerActorPrefab, players_QuickRace);

                // He can skip the menu and thus need to wait for any player to start "pressing jump" to begin the countdown and the race.
                Manager<RROverseer>.Instance.SwitchFromGameplayModeToGuiMode();
            }
        }

        return true;
    }

    /// <summary>
    /// Clears references to structures associated with the owning playthrough of this game mode.
    /// </summary>
    protected override bool AttemptRRTeardownForPlaythrough_GameMode() {
        if (!base.AttemptRRTeardownForPlaythrough_GameMode()) {
            return false;
        }

        // Each player is torn down and the list is cleared, so a new playthrough starts with no
        // players.
        for (int i = 0; i < players_QuickRace.Count; ++i) {
            players_QuickRace[i].RRTeardownPlayer();
        }
        players_QuickRace.Clear();

        return true;
    }

    protected override bool AttemptRRInitializeForScene_GameMode() {
        // In this game mode, all of this data needs to be reset with a new playthrough.
        base.AttemptRRInitializeForScene_GameMode();
        // No mission is resolved while at bike select, which runs in the garage.
        if (currentFlowPosition != GameFlow.BikeSelect) {

            if (IsPlayingFromRandomScene) {
                // GenerateDebugMissionSequence throws ActivationException when the scene is
                // unknown or has no quick race missions.
                if (missionSequence.Length == 0) {
                    GenerateDebugMissionSequence();
                    if (missionSequence.Length == 0) {
                        return false;
                    }
                }
            }
            MissionReference reference = missionSequence[CurrentLevelIndex];

            CurrentMission = Manager<RRSceneManager>.Instance.ReferenceToMission(reference);

            // Failed to find the course to play. Pop the user back out of gameplay and return to the menu.
            if (CurrentMission == null) {
                PDLogger.LogErrorFormat("Unable to find the desired quick race mission. Aborting playthrough.\nName: '{0}', ID: {1}, Scene: '{2}'.", reference.Name, reference.MissionID, reference.Scene);
                RRUtility.ErrorPause();
                End();
                return false;
            }

            PDLogger.Log("Mission-Mission Chosen: " + CurrentMission.Name.Value);

            // Clearing the flag makes the debug start run only once. The flow moves on three
            // frames later from the deferred callback.
            if (IsPlayingFromRandomScene) {
                IsPlayingFromRandomScene = false;
                if (missionSequence.Length == 0) {
                    MonoBehaviourProxy.ExecuteAfterFrames(3, () => GoToFlowEntry(GameFlow.MissionSelect));
                } else {
                    MonoBehaviourProxy.ExecuteAfterFrames(3, () => GoToFlowEntry(GameFlow.MissionCountdown));
                }
            }
        }

        return true;
    }

    #endregion RRGameMode

    public void SetMissionSequence(params MissionReference[] missionSequence) {

        // A sequence is accepted only during mission select. The given array is stored as is,
        // without a copy.
        if (currentFlowPosition != GameFlow.MissionSelect) {
            PDLogger.LogError("Attempting to set Quick Race level sequence, but the game mode is not in mission selection");
            return;
        }

        this.missionSequence = missionSequence;
    }

    protected override void MissionFailed() {

        // Results that arrive after the playthrough has left InProgress are ignored, for example
        // after RestartMission or PlayerQuit set it to Failed.
        if (playthroughStatus != Status.InProgress) {
            return;
        }

        base.MissionFailed();

        AnalyticsManager.LogQuickRaceAnalytics();

        // Slow motion and blur start after 1 second. The unlock report opens from
        // EndMissionWithDelay after 2 seconds; MissionWon follows the same sequence.
        MonoBehaviourProxy.ExecuteAfterDelay(1f, SlowMoAndBlurGameplay);

        EndMissionWithDelay(() => {
            GoToFlowEntry(GameFlow.UnlockReport);
        });
    }

    protected override void MissionWon() {

        if (playthroughStatus != Status.InProgress) {
            return;
        }

        base.MissionWon();

        AnalyticsManager.LogQuickRaceAnalytics();

        MonoBehaviourProxy.ExecuteAfterDelay(1f, SlowMoAndBlurGameplay);

        EndMissionWithDelay(() => {
            GoToFlowEntry(GameFlow.UnlockReport);
        });
    }

    /// <summary>
    /// Waits 2 seconds, brings every player back with Resurrect, and then runs the callback if one
    /// was given.
    /// </summary>
    protected void EndMissionWithDelay(Action onDelayComplete) {

        MonoBehaviourProxy.ExecuteAfterDelay(2f, () => {

            for (int i = 0; i < Players.Count; ++i) {
                Players[i].Resurrect();
            }

            if (onDelayComplete != null) {
                onDelayComplete();
            }
        });
    }

    #region Violating Game Style Programming

    public override void RestartMission() {

        if (CurrentMission == null) {
            PDLogger.LogWarning("Attempting to restart mission, but no mission is currently active");
            RRUtility.ErrorPause();
            return;
        }

        // Setting Failed makes MissionWon and MissionFailed ignore any results that arrive after
        // the restart.
        playthroughStatus = Status.Failed;

        // Player choices are captured only when no restart data is pending, but the forced mission
        // is always set to the current mission.
        if (restartData == null) {
            restartData = new RestartData();
            restartData.playerData = new RestartData.PlayerData[Players.Count];

            for (int i = 0; i < Players.Count; ++i) {
                restartData.playerData[i].bikePrefab = Players[i].bikePrefab;
                restartData.playerData[i].helmetPrefab = Players[i].helmetPrefab;
                restartData.playerData[i].playerControl = Players[i].inputSource;
                restartData.playerData[i].riderPrefab = Players[i].riderPrefab;
            }
        }

        restartData.forcedMission = Manager<RRSceneManager>.Instance.MissionToReference(CurrentMission);

        GameModeFailed();
        GameModeEnding();

        // The first argument is false once the flow has passed bike select, and null at None or
        // BikeSelect; PlayerQuit follows the same pattern.
        End(currentFlowPosition != GameFlow.None && currentFlowPosition != GameFlow.BikeSelect ? false : default(bool?), GameType);
    }

    #endregion Violating Game Style Programming

    #region Quick Race Methods

    public override void PlayerDied(RRPlayer player) {
        base.PlayerDied(player);

        var raceMission = CurrentMission as RaceMission;
        raceMission.PlayerDied();
    }

    public override void PlayerQuit() {

        playthroughStatus = Status.Failed;

        GameModeFailed();
        GameModeEnding();

        // Choices are saved only once mission select is behind, so quitting from the garage or
        // from level select keeps nothing. The game type is passed to End only when quitting
        // during gameplay.
        bool saveCurrentPlayerData =
            currentFlowPosition != GameFlow.None &&
            currentFlowPosition != GameFlow.BikeSelect &&
            currentFlowPosition != GameFlow.MissionSelect;

        if (saveCurrentPlayerData) {

            restartData = new RestartData();
            restartData.playerData = new RestartData.PlayerData[Players.Count];
            for (int i = 0; i < Players.Count; ++i) {
                restartData.playerData[i].bikePrefab = Players[i].bikePrefab;
                restartData.playerData[i].helmetPrefab = Players[i].helmetPrefab;
                restartData.playerData[i].playerControl = Players[i].inputSource;
                restartData.playerData[i].riderPrefab = Players[i].riderPrefab;
            }
        }

        End(saveCurrentPlayerData ? false : default(bool?), currentFlowPosition == GameFlow.Gameplay ? GameType : default(Type?));
    }

    public override void AddPlayer(RRPlayer player) {
        // Players can join only in the garage; after that the list order fixes each player's
        // initialization index and restart slot.
        if (currentFlowPosition != GameFlow.BikeSelect) {
            PDLogger.LogError("Attempting to add player while not at the garage. This is not supported.");
            return;
        }

        players_QuickRace.Add(player);
    }

    public override void RemovePlayer(RRPlayer player) {
        if (currentFlowPosition != GameFlow.BikeSelect) {
            PDLogger.LogError("Attempting to remove player while not at the garage. This is not supported.");
            return;
        }

        players_QuickRace.Remove(player);
    }

    private void AdvanceCurrentLevel() {

        IsRestartedMission = false;

        // With 3 missions, index 0 moves to 1 and index 1 moves to 2. Index 2 is the last, so the
        // status becomes Completed and the mode reports that it was won and is ending.
        bool lastLevel = CurrentLevelIndex == missionSequence.Length - 1;
        if (lastLevel) {
            playthroughStatus = Status.Completed;
            GameModeWon();
            GameModeEnding();
        } else {
            ++CurrentLevelIndex;
        }
    }

    /// <summary>
    /// Development method.
    /// </summary>
    public void GenerateDebugMissionSequence() {

        // Builds a one-mission sequence from a random quick race mission in the active scene.
        RRScene debugScene = RRSceneExtensions.GetCurrent();

        if (debugScene == RRScene.Unknown) {
            throw new ActivationException("Cannot find missions in unknown scenes to create a quick race debug mission sequence.");
        }

        // Find all missions in the target scene.
        List<MissionReference> availableMissions = new List<MissionReference>(6);

        ReadOnlyCollection<MissionReference> quickRaceMissions = Manager<RROverseer>.Instance.GeneralData.QuickRaceMissions;

        for (int i = 0; i < quickRaceMissions.Count; ++i) {
            if (quickRaceMissions[i].Scene == debugScene) {
                availableMissions.Add(quickRaceMissions[i]);
            }
        }

        // A null pick is reported as no missions found.
        MissionReference debugReference = availableMissions.Random();

        if (debugReference == null) {
            throw new ActivationException("Cannot find quick race missions in this scene to create a debug mission sequence.");
        }

        missionSequence = new MissionReference[] { debugReference };
    }

    public override void AppendLevelInfo(StringBuilder stringBuilder) {
        // Writes three lines: the mode name, the active Unity scene name and the current mission's
        // name.
        stringBuilder.AppendLine("Game Mode: Quick Race");
        stringBuilder.AppendLine("Scene: " + SceneManager.GetActiveScene().name);
        stringBuilder.AppendLine("Mission: " + CurrentMission.Name.Value);
    }
    #endregion Quick Race Methods
}
