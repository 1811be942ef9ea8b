/*
 * Shared base for campaign game modes: it keeps an ordered list of levels and an index into it,
 * finds the current level from the active Unity scene and the mission group, picks a camera from
 * the current level's camera group, and builds the list of candidate missions. Playthrough
 * initialization resets the index to -1 and the kill count, so CurrentLevel is null until
 * CurrentLevelIndex is set again, for example from DetermineCurrentLevelIndex.
 * GetAvailableMissions uses forcedNextMission once, then the debug-forced mission, then the
 * current level's mission group, which it filters when a player uses the SANTA profile.
 */
using System.Collections.Generic;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class RRGameMode_CampaignCommon : RRGameMode
{
    protected const float TimeDelayAfterPlayerDeath = 9.0f;

    /// <summary>
    /// Ordered campaign levels that CurrentLevelIndex points into; the capacity of 16 only presizes
    /// the list and does not cap its length.
    /// </summary>
    protected List<RRLevel> levelSequence = new List<RRLevel>(16);

    /// <summary>
    /// One-shot override for the next mission choice; GetAvailableMissions clears it before
    /// checking the lookup, so a failed lookup also discards it.
    /// </summary>
    protected MissionReference forcedNextMission;

    public override RRScene TargetScene
    {
        // Falls back to RRScene.Unknown whenever CurrentLevel is null, for example right after
        // playthrough initialization sets the index to -1.
        get { return CurrentLevel != null ? CurrentLevel.Scene : RRScene.Unknown; }
    }

    public override bool IsNextLevelPreloaded
    {
        get { return false; }
    }

    public RRLevel CurrentLevel
    {
        // The range check makes -1 or any index past the end yield null instead of throwing.
        get { return CurrentLevelIndex >= 0 && CurrentLevelIndex < levelSequence.Count ? levelSequence[CurrentLevelIndex] : null; }
    }

    protected override bool AttemptRRInitializeForPlaythrough_GameMode()
    {
        if (!base.AttemptRRInitializeForPlaythrough_GameMode())
        {
            return false;
        }

        // -1 means no level is chosen yet, and CurrentLevel returns null for it.
        CurrentLevelIndex = -1;
        Manager<RRStats>.Instance.GameKillCount = 0;

        return true;
    }

    protected override bool AttemptRRInitializeGameModeForGameplay()
    {
        if (!base.AttemptRRInitializeGameModeForGameplay())
        {
            return false;
        }

        // Cleared on each gameplay initialization; GetAvailableMissions uses the scene manager's
        // DEBUG_forcedMission only while this is true.
        IsPlayingFromRandomScene = false;

        return true;
    }

    public override void AppendLevelInfo(System.Text.StringBuilder stringBuilder)
    {
        stringBuilder.AppendLine("Game Mode: " + GameType);
        stringBuilder.AppendLine("Scene: " + TargetScene.GetName());
        stringBuilder.AppendLine("Level: " + CurrentLevelIndex);
        // The mission line is left blank when there is no current mission.
        stringBuilder.AppendLine("Mission: " + (CurrentMission != null ? CurrentMission.Name.Value : string.Empty));
    }

    /// <summary>
    /// Finds the level whose scene name matches the active Unity scene, preferring one whose
    /// mission group also matches the current mission's group. Returns -1 in online mode, when
    /// there is no scene manager, when a known mission has no group, or when no scene name matches.
    /// </summary>
    protected int DetermineCurrentLevelIndex()
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            return -1;
        }

        if (Manager<RRSceneManager>.Instance == null)
        {
            return -1;
        }

        RRMission.Group currentLevelMissionGroup;
        int currentLevelMissionIndex;
        Manager<RRSceneManager>.Instance.DetermineMissionGroupAndIndex(CurrentMission, out currentLevelMissionGroup, out currentLevelMissionIndex);

        string currentLevelName = SceneManager.GetActiveScene().name;

        // A mission that is set but maps to no group is an error; only a null mission may go on
        // with group NULL.
        if (currentLevelMissionGroup == RRMission.Group.NULL && CurrentMission != null)
        {
            PDLogger.Log(CurrentMission, $"The overseer cannot determine the current campaign mode level based on mission {CurrentMission.name} and scene {currentLevelName}");
            return -1;
        }

        // In editor or debug builds, a null mission gets a default group, so a scene opened
        // directly can still match a level in that group.
        if (RRDebug.IsEditorOrDebugBuild && currentLevelMissionGroup == RRMission.Group.NULL)
        {
            currentLevelMissionGroup = RRDebug.DefaultMissionGroup;
        }

        int alwaysPlayingExistingLevelIndex = -1;
        for (int levelIndex = 0; levelIndex < levelSequence.Count; ++levelIndex)
        {
            RRLevel levelInSequence = levelSequence[levelIndex];
            if (currentLevelName == levelInSequence.Scene.GetName())
            {
                // Group NULL matches any level with this scene name. Example: the scene is listed
                // at indices 2 (group A) and 5 (group B) and the current group is B, so index 2 is
                // remembered and index 5 is returned.
                if (currentLevelMissionGroup == RRMission.Group.NULL || currentLevelMissionGroup == levelInSequence.MissionGroup)
                {
                    return levelIndex;
                }
                // Only the first match by scene name is kept as the fallback when no group
                // matches.
                if (alwaysPlayingExistingLevelIndex == -1)
                {
                    alwaysPlayingExistingLevelIndex = levelIndex;
                }
            }
        }

        // The level was not found, perhaps we are starting in a campaign mode level from the middle?
        if (alwaysPlayingExistingLevelIndex != -1)
        {
            return alwaysPlayingExistingLevelIndex;
        }

        PDLogger.LogWarning($"The current level index cannot be determined. Scene: {currentLevelName}, Mission Group: {currentLevelMissionGroup}");
        return -1;
    }

    protected override RRCamera GetCameraForMission()
    {
        if (Manager<RRSceneManager>.Instance == null)
        {
            PDLogger.LogError("Unable to find RRSceneManager.");
            RRUtility.ErrorPause();
            return null;
        }

        // Needs CurrentLevel to be set; its mission group selects the scene manager entry that
        // names the camera group.
        RRMission.Group missionGroup = CurrentLevel.MissionGroup;
        RRSceneManager.MissionGroupsContainer.MissionGroup sceneManagerMissionGroup = Manager<RRSceneManager>.Instance.MissionGroups[missionGroup];
        RRCamera.Group currentGameModeCameraGroup = sceneManagerMissionGroup.CameraGroup;

        List<RRCamera.Data> sceneCameraEntries = RRCameraManager.SceneCameraEntries.Where(e => e.group == currentGameModeCameraGroup).ToList();

        if (sceneCameraEntries.Count == 0)
        {
            PDLogger.LogError($"There are no cameras registered with the RRCameraManager in group: {currentGameModeCameraGroup}.");

            RRUtility.ErrorPause();

            return null;
        }

        // The filtered list is non-empty here, so Random() always has an entry to pick from.
        return sceneCameraEntries.Random().camera;
    }

    /// <summary>
    /// Returns the candidate missions for the next choice, or null after logging an error and
    /// pausing.
    /// </summary>
    protected virtual RRMission[] GetAvailableMissions()
    {
        RRMission[] possibleMissions = null;

        if (forcedNextMission != null)
        {
            PDLogger.Log($"Mission-Forcing mission: {forcedNextMission.Name}");

            RRMission forcedMission = Manager<RRSceneManager>.Instance.ReferenceToMission(forcedNextMission);
            // Cleared before the null check, so the forced mission applies to this one call even
            // when it cannot be resolved.
            forcedNextMission = null;

            if (forcedMission == null)
            {
                PDLogger.LogError("Attempting to force a mission that is not within the available mission groups");
                RRUtility.ErrorPause();

                return null;
            }

            possibleMissions = new[] { forcedMission };
        }
        else
        {
            if (CurrentLevel == null)
            {
                Debug.LogError("Attempting to choose a mission but there is no CurrentLevel.");
                RRUtility.ErrorPause();

                return null;
            }

            RRMission forcedMission = Manager<RRSceneManager>.Instance.DEBUG_forcedMission;
            // The debug-forced mission only applies when playing from a random scene.
            if (IsPlayingFromRandomScene && forcedMission != null)
            {
                Debug.Log("Forcing the mission " + forcedMission.Name.Value + " because it's specified in the RRSceneManager");
                possibleMissions = new[] { forcedMission };
            }
            else
            {
                PDLogger.LogAlways($"Mission-Choosing mission from group: {CurrentLevel.MissionGroup}");
                possibleMissions = Manager<RRSceneManager>.Instance.GetAvailableMissions(CurrentLevel.MissionGroup);
                if (possibleMissions.Length == 0)
                {
                    PDLogger.LogError("No missions available. This is no longer supported.");
                    RRUtility.ErrorPause();
                    return null;
                }

                // Only the first player with the SANTA profile is acted on; the break stops after
                // one replacement of the list.
                for (int p = 0; p < Players.Count; p++)
                {
                    RRPlayer player = Players[p];

                    if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA)
                    {
                        // Starts from all missions of the group, not just the available ones, then
                        // keeps boss missions and any mission whose type is not Takedown.
                        possibleMissions = Manager<RRSceneManager>.Instance.GetAllAvailableMissions(CurrentLevel.MissionGroup);
                        List<RRMission> newPossibleMissions = new List<RRMission>();
                        for (int i = 0; i < possibleMissions.Length; i++)
                        {
                            RRMission mission = possibleMissions[i];
                            if (mission.isThisABossMission)
                            {
                                newPossibleMissions.Add(mission);
                            }
                            else if (mission.MissionType != RRMission.TypeOfMission.Takedown)
                            {
                                newPossibleMissions.Add(mission);
                            }
                        }
                        possibleMissions = newPossibleMissions.ToArray();
                        break;
                    }
                }

                // end of santa check
                if (possibleMissions.Length == 0)
                {
                    // If the filter left nothing, fall back to the group's available missions,
                    // which were non-empty when checked above.
                    return Manager<RRSceneManager>.Instance.GetAvailableMissions(CurrentLevel.MissionGroup);
                }
            }
        }

        return possibleMissions;
    }
}
