using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;

/// <summary>
/// Holds what one gameplay scene offers: its roads, its missions (in groups, each group with its cameras),
/// the container for objects spawned at runtime, the night-only objects and the scene's gameplay settings.
/// </summary>
public class RRSceneManager : RRSceneManagerBase<RRSceneManager>
{
    #region Nested Types

    [Serializable]
    public class MissionGroupsContainer
    {
        [Serializable]
        public class MissionGroup
        {
            [SerializeField]
            private RRMission.Group group;
            [Tooltip("The cameras used while playing the missions of this group.")]
            [SerializeField]
            private RRCamera.Group cameraGroup = RRCamera.Group.A;
            [SerializeField]
            private List<RRMission> missions = new List<RRMission>();

            public RRMission.Group Group { get { return group; } }
            public RRCamera.Group CameraGroup { get { return cameraGroup; } }
            public ReadOnlyCollection<RRMission> Missions { get { return missions.AsReadOnly(); } }
        }

        [SerializeField]
        private List<MissionGroup> groups = new List<MissionGroup>();

        public ReadOnlyCollection<MissionGroup> Groups { get { return groups.AsReadOnly(); } }

        public MissionGroup this[RRMission.Group group]
        {
            get
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    if (groups[i].Group == group)
                    {
                        return groups[i];
                    }
                }
                PDLogger.LogWarningFormat("This scene has no mission group {0}.", group);
                return null;
            }
        }

        public List<RRMission> AllMissions
        {
            get
            {
                var allMissions = new List<RRMission>();
                for (int i = 0; i < groups.Count; i++)
                {
                    ReadOnlyCollection<RRMission> missions = groups[i].Missions;
                    for (int j = 0; j < missions.Count; j++)
                    {
                        if (missions[j] != null && !allMissions.Contains(missions[j]))
                        {
                            allMissions.Add(missions[j]);
                        }
                    }
                }
                return allMissions;
            }
        }
    }

    #endregion

    #region Fields

    [PDHeader("Roads")]
    [Tooltip("The road that the riders, traffic and missions follow.")]
    public RoadData mainRoad;
    [Tooltip("The main road joined with its alternate paths.")]
    public RoadData mainRoadWithAltPaths;

    [PDHeader("Missions")]
    [SerializeField]
    private MissionGroupsContainer missionGroups = new MissionGroupsContainer();
    [Tooltip("Debugging: when set, this mission is played instead of a random one when starting in this scene.")]
    public RRMission DEBUG_forcedMission;

    [PDHeader("Scene Settings")]
    [SerializeField]
    private GameObject dynamicObjectContainer;
    [SerializeField]
    private bool noExtraVerticalDragOnBikes;
    [Tooltip("Keeps the crash camera above the crash cam min Y of this scene.")]
    public bool limitCrashCamMinY;
    [Tooltip("Fades the screen to black when the player crashes in a death zone.")]
    public bool fadeToBlackOnDeathZoneCrash;
    [SerializeField]
    private bool multiplayerSplitScreenRubberbandingWithOtherPlayers = true;

    private readonly List<ActivateIfNightTime> nightOnlyObjects = new List<ActivateIfNightTime>();
    private bool? isNightTime;
    private RRMission lastPlayedMission;

    #endregion

    #region Properties

    public MissionGroupsContainer MissionGroups { get { return missionGroups; } }

    /// <summary>
    /// The parent of the objects created at runtime in this scene, so that they go away with it.
    /// </summary>
    public GameObject DynamicObjectContainer
    {
        get
        {
            if (dynamicObjectContainer == null)
            {
                dynamicObjectContainer = new GameObject("Dynamic Objects");
            }
            return dynamicObjectContainer;
        }
    }

    public bool NoExtraVerticalDragOnBikes { get { return noExtraVerticalDragOnBikes; } }
    public bool MultiplayerSplitScreenRubberbandingWithOtherPlayers { get { return multiplayerSplitScreenRubberbandingWithOtherPlayers; } }

    #endregion

    #region RRSceneManagerBase implementation

    protected override bool AttemptToRRInitializeForTheScene()
    {
        if (!base.AttemptToRRInitializeForTheScene())
        {
            return false;
        }

        PopupNumberCanvas.Initialize();
        return true;
    }

    protected override bool AttemptRRActuateForGameplay()
    {
        if (!base.AttemptRRActuateForGameplay())
        {
            return false;
        }

        if (RRGameMode.Current != null && RRGameMode.Current.CurrentMission != null)
        {
            lastPlayedMission = RRGameMode.Current.CurrentMission;
        }
        return true;
    }

    #endregion

    #region Missions

    public void DetermineMissionGroupAndIndex(RRMission mission, out RRMission.Group group, out int index)
    {
        group = RRMission.Group.NULL;
        index = -1;

        if (mission == null)
        {
            return;
        }

        ReadOnlyCollection<MissionGroupsContainer.MissionGroup> groups = missionGroups.Groups;
        for (int i = 0; i < groups.Count; i++)
        {
            int missionIndex = groups[i].Missions.IndexOf(mission);
            if (missionIndex != -1)
            {
                group = groups[i].Group;
                index = missionIndex;
                return;
            }
        }
    }

    /// <summary>
    /// The missions of the group to choose the next one from: all of them but the one last played in this scene, so that a replay differs.
    /// </summary>
    public RRMission[] GetAvailableMissions(RRMission.Group group)
    {
        RRMission[] allAvailableMissions = GetAllAvailableMissions(group);
        if (allAvailableMissions.Length <= 1 || lastPlayedMission == null)
        {
            return allAvailableMissions;
        }

        var availableMissions = new List<RRMission>(allAvailableMissions);
        availableMissions.Remove(lastPlayedMission);
        return availableMissions.ToArray();
    }

    public RRMission[] GetAllAvailableMissions(RRMission.Group group)
    {
        MissionGroupsContainer.MissionGroup missionGroup = missionGroups[group];
        if (missionGroup == null)
        {
            return new RRMission[0];
        }

        var missions = new List<RRMission>(missionGroup.Missions.Count);
        for (int i = 0; i < missionGroup.Missions.Count; i++)
        {
            if (missionGroup.Missions[i] != null)
            {
                missions.Add(missionGroup.Missions[i]);
            }
        }
        return missions.ToArray();
    }

    public MissionReference MissionToReference(RRMission mission)
    {
        if (mission == null)
        {
            return MissionReference.Empty;
        }
        return new MissionReference(RRSceneExtensions.GetCurrent(), mission.ID, mission.Name, mission.DescriptionShort);
    }

    public RRMission ReferenceToMission(MissionReference reference)
    {
        if (reference == null || reference.MissionID == -1)
        {
            return null;
        }

        if (reference.Scene != RRScene.Unknown && !reference.Scene.IsCurrent())
        {
            PDLogger.LogWarningFormat(this, "The mission '{0}' is in the scene {1}, not in the current scene {2}.", reference.Name, reference.Scene, RRSceneExtensions.GetCurrentName());
            return null;
        }

        List<RRMission> allMissions = missionGroups.AllMissions;
        for (int i = 0; i < allMissions.Count; i++)
        {
            if (allMissions[i].ID == reference.MissionID)
            {
                return allMissions[i];
            }
        }
        return null;
    }

    #endregion

    #region Night Time

    public void RegisterNightOnlyObject(ActivateIfNightTime nightOnlyObject)
    {
        if (nightOnlyObjects.Contains(nightOnlyObject))
        {
            return;
        }

        nightOnlyObjects.Add(nightOnlyObject);
        if (isNightTime.HasValue)
        {
            nightOnlyObject.ActivateChildrenIfNight(isNightTime.Value);
        }
    }

    /// <summary>
    /// Turns the night-only objects on when the mission's camera is a night camera, and off otherwise.
    /// </summary>
    public void UpdateNightOnlyObjectState(bool isNight)
    {
        isNightTime = isNight;
        for (int i = nightOnlyObjects.Count - 1; i >= 0; i--)
        {
            if (nightOnlyObjects[i] == null)
            {
                nightOnlyObjects.RemoveAt(i);
                continue;
            }
            nightOnlyObjects[i].ActivateChildrenIfNight(isNight);
        }
    }

    #endregion
}
