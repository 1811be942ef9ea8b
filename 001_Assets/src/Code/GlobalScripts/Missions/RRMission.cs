using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using UnityEngine;

public abstract class RRMission : MonoBehaviour
{
    #region Nested Types

    public enum Group
    {
        NULL,
        A,
        B
    }

    public enum TypeOfMission
    {
        Race,
        Survival,
        TimeTrial,
        Takedown,
        TimedTakedown,
        TakedownWithEnvironment,
        AttractPolice,
        EscortToEscapePoint,
        EndingCutscene
    }

    public enum MissionStatus
    {
        NotStarted,
        InProgress,
        Won,
        Failed
    }

    public enum AltRouteUseType
    {
        AlwaysUseMainRoute,
        AlwaysUseAltRoute,
        UseAltRouteHalfTheTime
    }

    public enum AIHorizontalEngagementAggression
    {
        VeryEasy,
        Easy,
        Hard,
        VeryHard
    }

    #endregion

    #region Inspector Data

    [PDHeader("Mission")]
    [Tooltip("The unique ID of this mission. Quick race results are saved under it.")]
    public int ID = -1;
    public LocalizedString Name;
    public LocalizedString DescriptionShort;
    public LocalizedString DescriptionLong;
    [Tooltip("The cash every player earns when the mission is won.")]
    public int MoneyReward;
    [Tooltip("Boss missions are kept for riders (like Santa) that skip takedown missions.")]
    public bool isThisABossMission;

    [PDHeader("Road")]
    public RoadPlacement startPoint;
    public RoadPlacement endPoint;
    [Tooltip("The finish line (with its end zone) of this mission. Optional for missions that don't end at a zone.")]
    public MissionFinishLine finishLine;
    [Tooltip("Is the mission played against the direction of the road?")]
    public bool IsMissionReversed;
    public AltRouteUseType AlternateRouteUse = AltRouteUseType.UseAltRouteHalfTheTime;

    [PDHeader("Players")]
    [Tooltip("The speed the players start the mission at. 0 keeps the default.")]
    public float PlayersStartingSpeed;

    [PDHeader("AI")]
    public AIBikeController.AIMeleeDifficulty AIBikeMeleeDifficulty = AIBikeController.AIMeleeDifficulty.VeryHard;
    public AIHorizontalEngagementAggression AIBikeHorizontalEngagementAggression = AIHorizontalEngagementAggression.Easy;
    public int MaxNumberOfMagnetingAIPerPlayer = 2;
    [Tooltip("Traffic starts after the mission has run this many seconds.")]
    public float DelayBeforeStartingTraffic;

    [PDHeader("Story")]
    [StoryDialogueSetSelector]
    [SerializeField]
    private string dialogueSetID;
    [Tooltip("Leaves the assassin's lines out of this mission's dialogue.")]
    public bool excludeAssassinFromDialogue;

    #endregion

    #region Events

    public static event Action MissionStartingAction;
    public static event Action<bool> MissionEndingAction;

    #endregion

    #region Fields

    [NonSerialized]
    public MissionStatus currentMissionStatus = MissionStatus.NotStarted;
    [NonSerialized]
    public string MissionCompletedText;
    [NonSerialized]
    public string MissionCompletedTextSecondary;

    protected string missionObjectiveText;

    private List<RRParticipant> allParticipants = new List<RRParticipant>();
    private ReadOnlyCollection<RRParticipant> allParticipantsRO;
    private StoryMissionDialogueManager dialogueManager;
    private bool hasBeenActuated;
    private float actuatedTime;
    private float endedTime;

    #endregion

    #region Properties

    public static bool IsMissionActuated { get; private set; }

    public abstract TypeOfMission MissionType { get; }

    public bool IsMissionRRInitialized { get; private set; }
    public bool IsMissionRRActuated { get; private set; }

    public bool HasMissionBeenCompleted { get { return currentMissionStatus == MissionStatus.Won || currentMissionStatus == MissionStatus.Failed; } }

    /// <summary>Seconds of play since the mission was actuated, frozen once it ends.</summary>
    public float MissionTime
    {
        get
        {
            if (!hasBeenActuated)
                return 0f;

            return (HasMissionBeenCompleted ? endedTime : Time.time) - actuatedTime;
        }
    }

    /// <summary>Real time (Time.realtimeSinceStartup) at which the mission was actuated.</summary>
    public float StartTime { get; private set; }

    public int MissionRewardNumber { get { return currentMissionStatus == MissionStatus.Won ? MoneyReward : 0; } }
    public string MissionRewardUnformatted { get { return I2.Loc.ScriptLocalization.Misc.CashAmountFormat; } }

    /// <summary>Every participant of the mission: its own and the players.</summary>
    public ReadOnlyCollection<RRParticipant> AllParticipants
    {
        get
        {
            if (allParticipantsRO == null)
                allParticipantsRO = allParticipants.AsReadOnly();
            return allParticipantsRO;
        }
    }

    public virtual int NumParticipants { get { return GetParticipants().Count; } }

    #endregion

    #region Lifecycle

    public bool RRInitializeMission()
    {
        if (IsMissionRRInitialized)
            return true;

        currentMissionStatus = MissionStatus.NotStarted;
        MissionCompletedText = string.Empty;
        MissionCompletedTextSecondary = string.Empty;

        IsMissionRRInitialized = AttemptRRInitializeMission();
        return IsMissionRRInitialized;
    }

    public bool RRActuateMission()
    {
        if (!IsMissionRRInitialized)
        {
            PDLogger.LogWarningFormat(this, "Mission '{0}' must be initialized before it is actuated.", name);
            return false;
        }

        if (IsMissionRRActuated)
            return true;

        IsMissionRRActuated = AttemptRRActuateMission();
        return IsMissionRRActuated;
    }

    public bool RRDeactuateMission()
    {
        if (!IsMissionRRActuated)
            return true;

        IsMissionRRActuated = !AttemptRRDeactuateMission();
        return !IsMissionRRActuated;
    }

    public void RRTeardownMission()
    {
        if (IsMissionRRActuated)
            RRDeactuateMission();

        if (!IsMissionRRInitialized)
            return;

        AttemptRRTeardownMission();
        IsMissionRRInitialized = false;
    }

    protected virtual bool AttemptRRInitializeMission()
    {
        //The mission is in progress from here on: the missions' checking loops start while initializing
        currentMissionStatus = MissionStatus.InProgress;
        hasBeenActuated = false;

        allParticipants.Clear();
        List<RRParticipant> participants = GetParticipants();
        if (participants != null)
        {
            for (int i = 0; i < participants.Count; i++)
            {
                if (participants[i] == null || allParticipants.Contains(participants[i]))
                    continue;

                allParticipants.Add(participants[i]);

                //The mission's own (non-player) participants live and die with the mission
                if (!participants[i].IsPlayer && participants[i].RRInitializeParticipant())
                    participants[i].RRInitializeParticipantForScene();
            }
        }

        if (RRGameMode.Current != null)
        {
            ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
            for (int i = 0; i < players.Count; i++)
            {
                RRParticipant participant = players[i].actor;
                if (participant != null && !allParticipants.Contains(participant))
                    allParticipants.Add(participant);

                //A joined player coming into the scene starts at the mission's start point and rides through the camera chosen for the mission
                if (players[i].IsRRInitialized && !players[i].IsRRInitializedForScene)
                {
                    PlaceAtStart(players[i].actor, i);
                    players[i].RRInitializeForScene(RRGameMode.Current.SceneCamera);
                }
            }
        }

        dialogueManager = null;
        if (!string.IsNullOrEmpty(dialogueSetID) && Manager<RROverseer>.Instance != null)
        {
            StoryDialogueSet dialogueSet = Manager<RROverseer>.Instance.StoryData.GetDialogueSet(dialogueSetID);
            if (dialogueSet != null)
                dialogueManager = new StoryMissionDialogueManager(dialogueSet, this);
        }

        return true;
    }

    protected virtual bool AttemptRRActuateMission()
    {
        IsMissionActuated = true;

        for (int i = 0; i < allParticipants.Count; i++)
        {
            if (allParticipants[i] != null && !allParticipants[i].IsPlayer && allParticipants[i].gameObject.activeInHierarchy)
                allParticipants[i].RRActuateParticipant();
        }

        ForEachPlayerInScene(player => player.RRActuatePlayer());

        ActorHealthTracker.ActorDied_Event += ActorHealthTracker_ActorDied;
        AdvancedCarHealthTracker.AdvancedCarDied_Event += AdvancedCarHealthTracker_AdvancedCarDied_Event;

        //The mission starts on its first actuation; later ones only resume it
        if (hasBeenActuated)
            return true;

        hasBeenActuated = true;
        actuatedTime = Time.time;
        StartTime = Time.realtimeSinceStartup;

        if (!string.IsNullOrEmpty(missionObjectiveText) && RRGameMode.Current != null)
        {
            ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
            for (int i = 0; i < players.Count; i++)
                players[i].rrHUD.DisplayMissionObjective(missionObjectiveText);
        }

        PlayDialogue(StorySegment.DialogueSetType.MissionBeginning);

        if (MissionStartingAction != null)
            MissionStartingAction();

        return true;
    }

    protected virtual bool AttemptRRDeactuateMission()
    {
        ActorHealthTracker.ActorDied_Event -= ActorHealthTracker_ActorDied;
        AdvancedCarHealthTracker.AdvancedCarDied_Event -= AdvancedCarHealthTracker_AdvancedCarDied_Event;
        ForEachPlayerInScene(player => player.RRDeactuatePlayer());

        for (int i = 0; i < allParticipants.Count; i++)
        {
            if (allParticipants[i] != null && !allParticipants[i].IsPlayer)
                allParticipants[i].RRDeactuateParticipant();
        }

        IsMissionActuated = false;
        return true;
    }

    protected virtual void AttemptRRTeardownMission()
    {
        if (dialogueManager != null)
        {
            dialogueManager.StopAllDialogue();
            dialogueManager = null;
        }

        for (int i = 0; i < allParticipants.Count; i++)
        {
            if (allParticipants[i] != null && !allParticipants[i].IsPlayer)
            {
                allParticipants[i].RRTeardownParticipantForScene();
                allParticipants[i].RRTeardownParticipant();
            }
        }

        ForEachPlayerInScene(player => player.RRTeardownScene());
        StopAllCoroutines();
        allParticipants.Clear();
        currentMissionStatus = MissionStatus.NotStarted;
    }

    private void PlaceAtStart(RRActor actor, int playerIndex)
    {
        WorldPlacement start = startPoint.worldPlacement;
        Vector3 position = start.position + start.rotation * Vector3.right * (2f * playerIndex);
        foreach (Transform placed in new[] { actor.transform, actor.VehicleTransform })
        {
            placed.position = position;
            placed.rotation = start.rotation;
        }
        actor.Bike.Rigidbody.velocity = Vector3.zero;
    }

    private static void ForEachPlayerInScene(Action<RRPlayer> action)
    {
        if (RRGameMode.Current == null)
            return;
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].IsRRInitializedForScene)
                action(players[i]);
        }
    }

    #endregion

    #region Mission End

    protected virtual void MissionOver_Win()
    {
        if (!EndMission(MissionStatus.Won))
            return;

        if (RRGameMode.Current != null)
        {
            ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
            for (int i = 0; i < players.Count; i++)
                players[i].stats.AddToCash(MoneyReward, false);
        }

        PlayDialogue(StorySegment.DialogueSetType.MissionEndingWin);

        if (MissionEndingAction != null)
            MissionEndingAction(true);
    }

    protected virtual void MissionOver_Fail()
    {
        if (!EndMission(MissionStatus.Failed))
            return;

        PlayDialogue(StorySegment.DialogueSetType.MissionEndingFail);

        if (MissionEndingAction != null)
            MissionEndingAction(false);
    }

    private bool EndMission(MissionStatus status)
    {
        if (currentMissionStatus != MissionStatus.InProgress)
            return false;

        endedTime = Time.time;
        currentMissionStatus = status;
        PDLogger.LogFormat(this, "Mission '{0}' over: {1}", name, status);
        return true;
    }

    /// <summary>
    /// Called by the mission's end zone when a participant reaches it.
    /// </summary>
    public virtual void EndZoneReached(RRParticipant participantThatReachedEndzone)
    {
    }

    /// <summary>
    /// Wins the mission when a player gets so close to the end of the road that the mission can't go on.
    /// </summary>
    protected IEnumerator WinMissionIfAnyPlayerGetsTooCloseToEndOfTrack()
    {
        int closeToRoadEndIndex = endPoint.targetRoad.nodes.Length - 50;
        while (currentMissionStatus == MissionStatus.InProgress)
        {
            yield return new WaitForSeconds(0.5f);
            if (currentMissionStatus != MissionStatus.InProgress)
                yield break;

            ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
            for (int playerIt = 0; playerIt < players.Count; playerIt++)
            {
                if (players[playerIt].actor.RoadPosition.NextNodeIndex > closeToRoadEndIndex)
                {
                    PDLogger.LogWarningFormat(players[playerIt].actor, "Player got too close to end of track! Automatically winning the mission!\nPlayer {0}: '{1}'", playerIt, players[playerIt].actor.name);
                    MissionOver_Win();
                    yield break;
                }
            }
        }
    }

    public virtual void DEBUG_ForceMissionWin()
    {
        if (!RRDebug.IsEditorOrDebugBuild)
            return;

        MissionCompletedText = "DEBUG: Mission Win Forced";
        MissionOver_Win();
    }

    public virtual void DEBUG_ForceMissionFail()
    {
        if (!RRDebug.IsEditorOrDebugBuild)
            return;

        MissionCompletedText = "DEBUG: Mission Fail Forced";
        MissionOver_Fail();
    }

    #endregion

    #region Participants

    /// <summary>The mission's own participants: those placed under it in the scene.</summary>
    protected virtual List<RRParticipant> GetParticipants()
    {
        return new List<RRParticipant>(GetComponentsInChildren<RRParticipant>(true));
    }

    public virtual bool IsMissionParticipant(RRParticipant participant)
    {
        List<RRParticipant> participants = GetParticipants();
        return participants != null && participants.Contains(participant);
    }

    public virtual int FindParticipantPosition(RRParticipant participant)
    {
        return -1;
    }

    public virtual RRParticipant FindParticipantInRear(RRParticipant participant)
    {
        return null;
    }

    public virtual RRParticipant FindFurthestNonPlayerMissionParticipant()
    {
        RRParticipant furthestParticipant = null;
        int furthest = int.MinValue;
        List<RRParticipant> participants = GetParticipants();
        for (int i = 0; participants != null && i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].IsPlayer && participants[i].RoadPosition.PrevNodeIndex > furthest)
            {
                furthestParticipant = participants[i];
                furthest = participants[i].RoadPosition.PrevNodeIndex;
            }
        }
        return furthestParticipant;
    }

    /// <summary>
    /// Gives the participants back the overhead indicator they had before the mission set its own.
    /// </summary>
    protected void RestoreDefaultOverheadIndicators(List<RRParticipant> participants)
    {
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null)
                participants[i].AttemptToSetDefaultIndicatorTexture();
        }
    }

    #endregion

    #region Dialogue

    protected void PlayDialogue(StorySegment.DialogueSetType dialogueType)
    {
        if (dialogueManager != null)
            dialogueManager.PlayDialogue(dialogueType);
    }

    protected virtual void ActorHealthTracker_ActorDied(RRActor actorWhoDied, RRActor actorWhoKilledThem)
    {
        if (currentMissionStatus == MissionStatus.InProgress && actorWhoKilledThem != null && actorWhoKilledThem.IsPlayer)
            PlayDialogue(StorySegment.DialogueSetType.KillActor);
    }

    protected virtual void AdvancedCarHealthTracker_AdvancedCarDied_Event(RRAdvancedCar advancedCar, RRActor actorWhoKilledThem)
    {
        if (currentMissionStatus == MissionStatus.InProgress && actorWhoKilledThem != null && actorWhoKilledThem.IsPlayer)
            PlayDialogue(StorySegment.DialogueSetType.KillAdvancedCar);
    }

    #endregion

    #region Localization

    public static string GetLocalizedTypeName(TypeOfMission missionType)
    {
        switch (missionType)
        {
            case TypeOfMission.Race:
                return I2.Loc.ScriptLocalization.Missions_Type.Race;
            case TypeOfMission.Survival:
            case TypeOfMission.EndingCutscene:
                return I2.Loc.ScriptLocalization.Missions_Type.Survival;
            case TypeOfMission.TimeTrial:
                return I2.Loc.ScriptLocalization.Missions_Type.TimedEscort;
            case TypeOfMission.Takedown:
                return I2.Loc.ScriptLocalization.Missions_Type.Takedown;
            case TypeOfMission.TimedTakedown:
                return I2.Loc.ScriptLocalization.Missions_Type.TimedTakedown;
            case TypeOfMission.TakedownWithEnvironment:
                return I2.Loc.ScriptLocalization.Missions_Type.EnvironmentTakedown;
            case TypeOfMission.AttractPolice:
                return I2.Loc.ScriptLocalization.Missions_Type.AttractPolice;
            case TypeOfMission.EscortToEscapePoint:
                return I2.Loc.ScriptLocalization.Missions_Type.Escort;
            default:
                PDLogger.LogErrorFormat("Unimplemented {0}: {1}", missionType.GetType(), missionType);
                return string.Empty;
        }
    }

    #endregion

    #region Editor

    protected virtual void OnValidate()
    {
    }

    protected virtual void OnDrawGizmos()
    {
        if (RRDebug.HideMissionGizmos)
            return;

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(startPoint.worldPlacement.position, 10f);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(endPoint.worldPlacement.position, 10f);
    }

    #endregion
}
