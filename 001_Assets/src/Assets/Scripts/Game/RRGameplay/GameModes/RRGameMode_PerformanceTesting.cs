/*
 * Runs an unattended tour of gameplay content. It steps through the missions that the scene
 * manager lists and, whenever that list wraps around, moves on to the next gameplay scene,
 * recording frame-rate samples while each mission plays. Initialization sets up autopilot debug
 * players and loads the first gameplay scene. The load callback goes through EnterMissionSelection
 * straight into EnterGameplayFromMissionSelect, which starts the sampling coroutine and a
 * fail-safe that forces a win. A win or a failure stops both coroutines and turns the samples into
 * a per-mission summary that is kept in a growing history. StartNextMission then tears gameplay
 * down and advances the mission and scene indices, which are the state shared across these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections.ObjectModel;
using System.Text;
using UnityEngine;
using UnityEngine.Analytics;
using Object = UnityEngine.Object;

public class RRGameMode_PerformanceTesting : RRGameMode {
    #region Constants and Structures

    /// <summary>
    /// One sample, taken at the end of each frame once more than 5 seconds of mission time have
    /// passed.
    /// </summary>
    private struct FramerateData {
        public float framerate;
        public float missionTime;
        public int numberOfActiveActors;
        public int numberOfActiveAdvancedCars;
    }

    /// <summary>
    /// A summary of one mission's samples, built in StopRecordingFramerate. numberOfFrameDrops is
    /// stored as a float even though it holds a whole-number count.
    /// </summary>
    private struct HistoricalFramerateData {
        public String sceneName;
        public String missionName;
        public String cameraName;
        public int missionId;
        public float averageFrameRate;
        public float numberOfFrameDrops;
        public FramerateData lowestFrameRate;
        public int maxNumberOfActiveActors;
        public int maxNumberOfActiveAdvancedCars;
        public DateTime RecordedDateTime;
    }

    #endregion Constants and Structures

    #region Private Vars

    RRLevel currentLevel;
    ReadOnlyCollection<RRPlayer> playersRO;
    GameModeDataContainer.GameModeData gameData;
    /// <summary>
    /// Index into the AllMissions array. StartNextMission increments it and resets it to 0 when it
    /// reaches the array length.
    /// </summary>
    int currentMissionIndex = 0;
    /// <summary>
    /// Index into GameplayScenes. It advances only when the mission index wraps, and it wraps to 0
    /// itself after the last scene.
    /// </summary>
    int currentSceneIndex = 0;

    RRScene _targetScene;

    /// <summary>
    /// Handle of the pending forced-win coroutine. It is stopped before a new one starts so that at
    /// most one is waiting.
    /// </summary>
    Coroutine missionEndFailSafe;

    /// <summary>
    /// EndMissionAtTime waits for this long using Unity's WaitForSeconds, which counts scaled time.
    /// </summary>
    float failSafeMissionEndTime = 360f; // 6 min

    /// <summary>
    /// Samples for the mission now being played. Each call to StartRecordingFramerate replaces this
    /// with a fresh list.
    /// </summary>
    List<FramerateData> framerateDataList;
    Coroutine frameRecordingCoroutine;

    #endregion Private Vars

    #region Protected Vars

    protected List<RRPlayer> players = new List<RRPlayer>(4);

    #endregion Protected Vars

    #region Public Vars

    /// <summary>
    /// Gains one entry per mission that produced samples. Nothing here clears it, so the printed
    /// summary grows over the whole run.
    /// </summary>
    List<HistoricalFramerateData> framerateDataHistoricalList = new List<HistoricalFramerateData>();

    #endregion Public Vars

    #region Properties

    public override bool IsNextLevelPreloaded {
        get { return false; }
    }

    public override RRGameMode.Status PlaythroughStatus {
        get { return RRGameMode.Status.InProgress; }
    }

    public override bool IsFirstMissionOfPlaythrough {
        get { return true; }
    }

    /// <summary>
    /// Built lazily on first access. AsReadOnly wraps the list instead of copying it, so players
    /// added or cleared later show up through the same view.
    /// </summary>
    public override ReadOnlyCollection<RRPlayer> Players {
        get {
            if (playersRO == null)
                playersRO = players.AsReadOnly();
            return playersRO;
        }
    }

    public override RRGameMode.Type GameType {
        get { return RRGameMode.Type.PerformanceTesting; }
    }

    public override GameModeDataContainer.GameModeData GameData {
        get { return gameData; }
    }

    public override int NumberOfLevels {
        get { return 1; }
    }

    public override RRScene TargetScene {
        get { return _targetScene; }
    }

    #endregion Properties

    #region GameMode Control

    /// <summary>
    /// Switches to GUI mode and pauses, then goes straight into gameplay with no waiting step. The
    /// later call unpauses again.
    /// </summary>
    void EnterMissionSelection() {
        BradaNo.Tools.Manager<RROverseer>.Instance.SwitchFromGameplayModeToGuiMode();
        BradaNo.Tools.Manager<RROverseer>.Instance.SetPauseState(true, null, 0.25f);
        EnterGameplayFromMissionSelect();
    }

    void EnterGameplayFromMissionSelect() {
        // CurrentMission is null after StartNextMission has moved to another scene, so the mission
        // is picked by the current index.
        if (CurrentMission == null) {
            RRMission[] missions = Manager<RRSceneManager>.Instance.MissionGroups.AllMissions.ToArray();
            CurrentMission = missions[currentMissionIndex];
        }

        GUIManager.GUICamera.StopBlurringGameView(0.4f);
        Time.timeScale = 1.0f;

        BradaNo.Tools.Manager<RROverseer>.Instance.SetPauseState(false, null, 0.25f);
        BradaNo.Tools.Manager<RROverseer>.Instance.SwitchFromGUIModeToGameplayMode();
        BradaNo.Tools.Manager<RROverseer>.Instance.RRActuateForGameplay();

        // Sampling starts after the game is unpaused and actuated, so paused frames are not
        // recorded.
        StartRecordingFramerate();

        // Stops any earlier fail-safe before scheduling a new one, so a forced win from the
        // previous mission cannot end this one.
        if (missionEndFailSafe != null)
            MonoBehaviourProxy.Instance.StopCoroutine(missionEndFailSafe);

        missionEndFailSafe = MonoBehaviourProxy.Instance.StartCoroutine(EndMissionAtTime(failSafeMissionEndTime));
    }

    public override void RestartMission() {
        throw new System.NotImplementedException();
    }

    #endregion GameMode Control

    #region RR Callbacks (Boot, Init, Teardown)

    protected override bool AttemptRRInitializeForPlaythrough_GameMode() {
        if (!base.AttemptRRInitializeForPlaythrough_GameMode()) return false;

        // Autopilot lets the run proceed without input. Setting maximum health on the shared
        // player prefab keeps the test player from dying.
        RRDebug.Player1Autopilot = true;

        gameData = Manager<RROverseer>.Instance.GameModeData.DebugData;

        RRActor playerActor = Manager<RROverseer>.Instance.GeneralData.PlayerActorPrefab;
        playerActor.actorStats.startOfRunMaxHealth = float.MaxValue;

        CreateDebugPlayers(playerActor, players);

        // The run always begins at gameplay scene 0, which matches the starting value of
        // currentSceneIndex.
        _targetScene = RRSceneExtensions.GameplayScenes[0];
        currentLevel = new RRLevel(TargetScene, RRMission.Group.NULL);

        CurrentLevelIndex = 0;

        Manager<RROverseer>.Instance.SwitchFromGameplayModeToGuiMode();
        // Once the scene finishes loading, EnterMissionSelection is called.
        Manager<RROverseer>.Instance.GoToSceneSync(TargetScene, LoadingScreen.HintType.Random, true, EnterMissionSelection);

        return true;
    }

    protected override bool AttemptRRTeardownForPlaythrough_GameMode() {
        if (!base.AttemptRRTeardownForPlaythrough_GameMode()) return false;

        for (int i = 0; i < players.Count; i++)
            players[i].RRTeardownPlayer();

        players.Clear();

        return true;
    }

    #endregion RR Callbacks (Boot, Init, Teardown)

    #region Scene Based RR Callbacks (Init, Actuate)

    protected override bool AttemptRRInitializeForScene_GameMode() {
        // Acts only when the loaded scene is the target scene. For any other scene it does nothing
        // and still reports success.
        if (TargetScene.IsCurrent()) {
            base.AttemptRRInitializeForScene_GameMode();

            RRMission[] missions = Manager<RRSceneManager>.Instance.MissionGroups.AllMissions.ToArray();
            // Takes the mission for the current index from the scene manager's list. A null entry
            // stops the run with an error pause.
            CurrentMission = missions[currentMissionIndex];

            if (CurrentMission == null) {
                PDLogger.LogError("Unable to find a mission to play in this scene.");
                RRUtility.ErrorPause();
                return false;
            }

            // Entering gameplay is deferred by 3 frames instead of happening inside the
            // initialization callback.
            MonoBehaviourProxy.ExecuteAfterFrames(3, EnterMissionSelection);
        }

        return true;
    }

    #endregion Scene Based RR Callbacks

    #region Responses

    public override void PlayerDied(RRPlayer player) {
        base.PlayerDied(player);

        // Only once every player is dead are all of them resurrected and RestartMission called.
        if (!RRPlayer.IsAtLeastOnePlayerAlive()) {
            for (int i = 0; i < Players.Count; ++i) {
                players[i].Resurrect();
            }
            RestartMission();
        }
    }

    protected override void MissionFailed() {
        // Recording stops before the base handling and before StartNextMission, so the summary is
        // built while CurrentMission and _targetScene still describe the mission that just ended.
        StopRecordingFramerate();
        base.MissionFailed();
        StartNextMission();
    }

    /// <summary>
    /// Deactuates and tears down gameplay and the scene in that order, then picks the next mission.
    /// With 3 missions, index 2 becomes 3, which equals the length, so the mission index resets to
    /// 0 and the scene index moves on. With 2 scenes, moving past scene 1 wraps back to scene 0.
    /// </summary>
    void StartNextMission() {
        BradaNo.Tools.Manager<RROverseer>.Instance.RRDeactuateForGameplay();
        BradaNo.Tools.Manager<RROverseer>.Instance.RRTeardownForGameplay();
        BradaNo.Tools.Manager<RROverseer>.Instance.RRTeardownForScene();
        BradaNo.Tools.Manager<RROverseer>.Instance.SwitchFromGameplayModeToGuiMode();

        currentMissionIndex++;
        RRMission[] missions = Manager<RRSceneManager>.Instance.MissionGroups.AllMissions.ToArray();
        if (currentMissionIndex == missions.Length) {
            currentMissionIndex = 0;
            currentSceneIndex++;
            if (currentSceneIndex == RRSceneExtensions.GameplayScenes.Count)
                currentSceneIndex = 0;

            // Clearing CurrentMission makes EnterGameplayFromMissionSelect pick missions[0] once
            // the new scene has loaded.
            CurrentMission = null;
            _targetScene = RRSceneExtensions.GameplayScenes[currentSceneIndex];
            BradaNo.Tools.Manager<RROverseer>.Instance.GoToSceneSync(_targetScene, LoadingScreen.HintType.Random, true,
                                                                       EnterGameplayFromMissionSelect);
        } else {
            CurrentMission = missions[currentMissionIndex];

            bool itIsCurrent = _targetScene.IsCurrent();
            bool isCrossSceneMission = BradaNo.Tools.Manager<RROverseer>.Instance.HasAMissionBeenLoadedInThisScene;

            // The target scene is reloaded when it is not the current scene, or when a mission has
            // already been loaded in it.
            if (!itIsCurrent || isCrossSceneMission) {
                BradaNo.Tools.Manager<RROverseer>.Instance.GoToSceneSync(_targetScene, LoadingScreen.HintType.Random, true,
                                                                           EnterGameplayFromMissionSelect);
            }
        }
    }

    /// <summary>
    /// The fail-safe waits for the given time, then forces a win on whatever mission is current.
    /// That win follows the normal MissionWon path.
    /// </summary>
    IEnumerator EndMissionAtTime(float time) {
        yield return new WaitForSeconds(time);
        Debug.Log("FORCING MISSION END AT TIME: " + time + " Mission Time: " + CurrentMission.MissionTime);
        CurrentMission.DEBUG_ForceMissionWin();
    }

    protected override void MissionWon() {
        StopRecordingFramerate();
        base.MissionWon();
        StartNextMission();
    }

    public override void PlayerQuit() {
    }


    public override void AddPlayer(RRPlayer player) {
        throw new NotImplementedException("AddPlayer not implemented in debug game modes");
    }

    public override void RemovePlayer(RRPlayer player) {
        throw new NotImplementedException("RemovePlayer not implemented in debug game modes");
    }

    #endregion Responses

    #region Information

    public override void AppendLevelInfo(StringBuilder stringBuilder) {
        stringBuilder.AppendLine("Game Mode: Performance Testing");
        stringBuilder.AppendLine("Scene: " + _targetScene.GetName());
        stringBuilder.AppendLine("Mission: " + CurrentMission.Name.Value);
    }

    #endregion Information

    #region Framerate Recording

    void StartRecordingFramerate() {
        framerateDataList = new List<FramerateData>();
        frameRecordingCoroutine = MonoBehaviourProxy.Instance.StartCoroutine(FramerateRecordingCoroutine());
    }

    void StopRecordingFramerate() {
        MonoBehaviourProxy.Instance.StopCoroutine(missionEndFailSafe);
        MonoBehaviourProxy.Instance.StopCoroutine(frameRecordingCoroutine);

        // A mission that ended before 5 seconds of mission time has no samples, so it adds no
        // history entry and logs nothing.
        if (framerateDataList == null || framerateDataList.Count == 0)
            return;

        float averageFramerate = framerateDataList.Average(d => d.framerate);
        // A drop is a sample more than 10 below the mission average. With an average of 55, a
        // sample of 44 counts (11 > 10) but 45 does not.
        int numberOfFrameRateDrops = framerateDataList.Count(d => averageFramerate - d.framerate > 10);
        float minFramerate = framerateDataList.Min(f => f.framerate);
        // Finds the first sample whose framerate equals the minimum, so ties go to the earliest
        // one. The actor and car counts logged are those at that moment.
        FramerateData minFramerateElement = framerateDataList.First(d => d.framerate == minFramerate);
        // The camera name comes from the first player of the active game mode.
        String cameraName = RRGameMode.Current.Players[0].rrCamera.Camera.name;
        int maxNumberOfActiveActors = framerateDataList.Max(f => f.numberOfActiveActors);
        int maxNumberOfActiveCars = framerateDataList.Max(f => f.numberOfActiveAdvancedCars);

        HistoricalFramerateData histFramerateData = new HistoricalFramerateData {
            averageFrameRate = averageFramerate,
            numberOfFrameDrops = numberOfFrameRateDrops,
            sceneName = _targetScene.GetName(),
            missionName = CurrentMission.Name.Value,
            missionId = CurrentMission.ID,
            cameraName = cameraName,
            lowestFrameRate = minFramerateElement,
            maxNumberOfActiveActors = maxNumberOfActiveActors,
            maxNumberOfActiveAdvancedCars = maxNumberOfActiveCars,
            RecordedDateTime = DateTime.Now
        };

        framerateDataHistoricalList.Add(histFramerateData);

        PDLogger.LogFormat("Scene: {0}", _targetScene.GetName());
        PDLogger.LogFormat("Mission: {0}, {1}", CurrentMission.Name.Value, CurrentMission.ID);
        PDLogger.LogFormat("Camera: {0}", cameraName);
        PDLogger.LogFormat("Average Framerate: {0}", averageFramerate);
        PDLogger.LogFormat("Number of Frame Rate Drops: {0}", numberOfFrameRateDrops);
        PDLogger.LogFormat("Lowest Frame Rate: {0}, Mission Time: {1}, Number of Actors: {2}, Number of Advanced Cars: {3}",
                           minFramerateElement.framerate,
                           minFramerateElement.missionTime,
                           minFramerateElement.numberOfActiveActors,
                           minFramerateElement.numberOfActiveAdvancedCars);

        PrintFramerateSummary();
    }

    void PrintFramerateSummary() {
        // Sorts the history in place by ascending average framerate, so the slowest missions are
        // printed first on every call.
        framerateDataHistoricalList.Sort((f1, f2) => f1.averageFrameRate.CompareTo(f2.averageFrameRate));
        PDLogger.LogFormat("PERFORMANCE SUMMARY ===============================================");
        foreach (HistoricalFramerateData framerateData in framerateDataHistoricalList) {
            PDLogger.LogFormat("Framerate: {0}, Scene: {1}, Mission Name: {2}, Mission ID: {3}, Camera: {4}, # of Actors: {5}, # of Adv. Cars: {6}, Date Time: {7}",
                               framerateData.averageFrameRate,
                               framerateData.sceneName,
                               framerateData.missionName,
                               framerateData.missionId,
                               framerateData.cameraName,
                               framerateData.maxNumberOfActiveActors,
                               framerateData.maxNumberOfActiveAdvancedCars,
                               framerateData.RecordedDateTime);
        }
    }

    IEnumerator FramerateRecordingCoroutine() {
        while (true) {
            // Samples are taken only after 5 seconds of mission time, so the opening seconds are
            // left out of every statistic.
            if (CurrentMission != null && CurrentMission.MissionTime > 5f) {
                FramerateData framerateData = new FramerateData {
                    framerate = PerformanceTracker.AverageFramerate,
                    missionTime = CurrentMission.MissionTime,
                    numberOfActiveActors = Players[0].rrHUD.DebugNumActorsAlive,
                    numberOfActiveAdvancedCars = Players[0].rrHUD.DebugNumAdvCarsAlive
                };

                framerateDataList.Add(framerateData);
            }

            // One sample per rendered frame means periods of high framerate contribute more
            // samples, and so more weight, to the mission average than periods of low framerate.
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion Framerate Recording
}
