/*
 * Implements a debug game mode that loops missions in the current scene. Playthrough
 * initialization creates debug players and a single level for the current scene. Scene
 * initialization picks the forced debug mission if one is set, or otherwise a random mission.
 * Every mission ending (win, failure, a full party wipe or a restart) goes through
 * EnterMissionSelection again, which loads a scene when needed and re-enters itself from the load
 * callback. Adding or removing players throws, and quitting does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class RRGameMode_Debug : RRGameMode
{
    private const string unavailableTextString = "This is a DEBUG game mode. Stop asking me for things I don't know.";

    #region RRGameMode Members

    /// <summary>
    /// Returns Unknown until playthrough initialization creates currentLevel.
    /// </summary>
    public override RRScene TargetScene => currentLevel != null ? currentLevel.Scene : RRScene.Unknown;

    public override bool IsNextLevelPreloaded => false;

    public override Status PlaythroughStatus => Status.InProgress;

    /// <summary>
    /// Every mission counts as the first, since there is no level progression.
    /// </summary>
    public override bool IsFirstMissionOfPlaythrough => true;

    private RRLevel currentLevel;
    private ReadOnlyCollection<RRPlayer> playersRO;
    private GameModeDataContainer.GameModeData gameData;

    /// <summary>
    /// Filled by CreateDebugPlayers during playthrough initialization; Players wraps this same
    /// list.
    /// </summary>
    protected List<RRPlayer> players = new List<RRPlayer>(4);

    public override ReadOnlyCollection<RRPlayer> Players
    {
        get
        {
            if (playersRO == null)
            {
                playersRO = players.AsReadOnly();
            }

            return playersRO;
        }
    }

    public override RRGameMode.Type GameType => RRGameMode.Type.Debug;

    public override GameModeDataContainer.GameModeData GameData => gameData;

    public override int NumberOfLevels => 1;

    #endregion

    /// <summary>
    /// From the Garage or Empty scene it loads a random gameplay scene. After a mission has run in
    /// the current scene it reloads that scene. Both loads call this method again, and gameplay
    /// starts only from the branch where neither condition holds.
    /// </summary>
    private void EnterMissionSelection()
    {
        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
        RROverseer.Instance.SetPauseState(true);

        // In case we switched scenes in the middle of debugging B-Level missions.
        if (RRScene.Garage.IsCurrent() || RRScene.Empty.IsCurrent())
        {
            PDLogger.LogWarning("Debug game mode is picking a random scene because you're in the Garage or Empty scene.");
            RRScene randomScene = RRSceneExtensions.GameplayScenes.Random();
            RROverseer.Instance.GoToSceneSync(randomScene, LoadingScreen.HintType.Random, false, EnterMissionSelection);
        }
        else if (RROverseer.Instance.HasAMissionBeenLoadedInThisScene)
        {
            string currentSceneName = RRSceneExtensions.GetCurrentName();
            RROverseer.Instance.GoToSceneSync(currentSceneName, LoadingScreen.HintType.Random, true, EnterMissionSelection);
        }
        else
        {
            EnterGameplayFromMissionSelect();
        }
    }

    private void EnterGameplayFromMissionSelect()
    {
        // Unlike Campaign Plus, entering gameplay here does not switch the speedrun timer on.
        GUIManager.GUICamera.StopBlurringGameView(0.4f);

        RROverseer.Instance.SetPauseState(false);
        RROverseer.Instance.SwitchFromGUIModeToGameplayMode();
        RROverseer.Instance.RRActuateForGameplay();
    }

    protected override bool AttemptRRInitializeForPlaythrough_GameMode()
    {
        bool success = base.AttemptRRInitializeForPlaythrough_GameMode();
        if (!success)
        {
            return false;
        }

        // The data comes from DebugData, and the level is built from whatever scene is current
        // with the NULL mission group.
        gameData = RROverseer.Instance.GameModeData.DebugData;

        // In debug mode, we skip the menu which usually does player creation.
        var playerActorPrefab = RROverseer.Instance.GeneralData.PlayerActorPrefab;
        CreateDebugPlayers(playerActorPrefab, players);

        currentLevel = new RRLevel(RRSceneExtensions.GetCurrent(), RRMission.Group.NULL);
        CurrentLevelIndex = 0;

        return true;
    }

    protected override bool AttemptRRTeardownForPlaythrough_GameMode()
    {
        bool success = base.AttemptRRTeardownForPlaythrough_GameMode();
        if (!success)
        {
            return false;
        }

        for (int i = 0; i < players.Count; i++)
        {
            players[i].RRTeardownPlayer();
        }

        players.Clear();

        return true;
    }

    protected override bool AttemptRRInitializeForScene_GameMode()
    {
        // The base result is ignored. This method fails only when no mission can be chosen.
        base.AttemptRRInitializeForScene_GameMode();

        if (RRSceneManager.Instance.DEBUG_forcedMission != null)
        {
            CurrentMission = RRSceneManager.Instance.DEBUG_forcedMission;
        }
        else
        {
            var allMissions = RRSceneManager.Instance.MissionGroups.AllMissions;
            CurrentMission = allMissions.ToList().Random();
        }

        if (CurrentMission == null)
        {
            PDLogger.LogError("Unable to find a mission to play in this scene.");
            RRUtility.ErrorPause();
            return false;
        }

        // Mission selection starts three frames after scene initialization.
        MonoBehaviourProxy.ExecuteAfterFrames(3, EnterMissionSelection);

        return true;
    }

    public override void RestartMission()
    {
        // The flag is set before the delay, so it is already in place when EnterMissionSelection
        // runs.
        IsRestartedMission = true;

        EndMissionWithDelay(EnterMissionSelection);
    }

    public override void PlayerDied(RRPlayer player)
    {
        base.PlayerDied(player);

        if (RRPlayer.IsAtLeastOnePlayerAlive())
        {
            return;
        }

        // Players.Count wraps the same list as players, so every player is resurrected before the
        // mission restarts.
        for (int i = 0; i < Players.Count; i++)
        {
            players[i].Resurrect();
        }

        RestartMission();
    }

    protected override void MissionFailed()
    {
        base.MissionFailed();
        // Failed and won missions both restart, so the mode never advances or ends on its own.
        RestartMission();
    }

    protected override void MissionWon()
    {
        base.MissionWon();
        RestartMission();
    }

    public override void PlayerQuit()
    {
    }

    public override void AddPlayer(RRPlayer player)
    {
        throw new NotSupportedException("AddPlayer not implemented in debug game modes");
    }

    public override void RemovePlayer(RRPlayer player)
    {
        throw new NotSupportedException("RemovePlayer not implemented in debug game modes");
    }

    public override void AppendLevelInfo(System.Text.StringBuilder stringBuilder)
    {
        // Writes the game mode, the target scene name and the current mission name, one line each.
        stringBuilder.AppendLine("Game Mode: Debug");
        stringBuilder.AppendLine("Scene: " + RRSceneExtensions.GetName(TargetScene));
        stringBuilder.AppendLine("Mission: " + CurrentMission.Name.Value);
    }
}
