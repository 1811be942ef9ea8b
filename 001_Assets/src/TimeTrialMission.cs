/*
 * Runs a timed race that a player wins by reaching the finish line's end zone and fails if the
 * timer expires while still in progress. Initialization sets the objective text, lets the base
 * class set up, and links the end zone back to this mission. It then registers every player on a
 * progress bar spanning the start point to the end point and starts a coroutine watching how near
 * players get to the track's end. The Racers list serves as both the participant list and the
 * membership test.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MissionProgressBar))]
public class TimeTrialMission : TimedMission
{
    [Tooltip("The message thats displays when the mission ends in a win condition: player reaching his goal before time runs out.")]
    [SerializeField] private LocalizedString WinText;

    [Tooltip("These enemies (RRActors and RRAdvancedCars) have special AI that act more like racers.")]
    [SerializeField] private List<RRParticipant> Racers;

    private MissionProgressBar missionProgressBar;


    #region Editor
    /// <summary>
    /// Re-running the finish-line check whenever the component is edited reports a missing finish
    /// line or end zone in the editor and sets the end zone's mission link early.
    /// </summary>
    protected override void OnValidate()
    {
        base.OnValidate();

        InitializeFinishLine();
    }
    #endregion

    #region Overrides
    protected override bool AttemptRRInitializeMission()
    {
		//We need to do this before calling base.AttemptRRInitializeMission() so our superclass can create our objective label
		missionObjectiveText = I2.Loc.ScriptLocalization.Missions.TimeTrialObjective;

        if (!base.AttemptRRInitializeMission()) { return false; }

        //If successful, Initialize our end zone
        InitializeFinishLine(); 

        missionProgressBar = GetComponent<MissionProgressBar>();
        if (missionProgressBar != null)
        {
            var players = RRGameMode.Current.Players;
            for (int i = 0; i < players.Count; i++)
            {
                missionProgressBar.AddParticipant(players[i].actor);
            }

            missionProgressBar.RRActuateProgressBar(startPoint.worldPlacement.position, endPoint.worldPlacement.position);
        }

        // The coroutine starts only after a successful base initialization, so a mission that
        // failed setup never watches track progress.
        StartCoroutine(WinMissionIfAnyPlayerGetsTooCloseToEndOfTrack());

        return true;
    }

    public override RRMission.TypeOfMission MissionType
    {
        get
        {
            return RRMission.TypeOfMission.TimeTrial;
        }
    }

    public override void EndZoneReached(RRParticipant participantThatReachedEndzone)
    {
        // Racers and other non-player participants reaching the end zone never end the mission,
        // and nothing happens once the status has left InProgress.
        if (currentMissionStatus == RRMission.MissionStatus.InProgress && participantThatReachedEndzone.IsPlayer)
        {
            MissionCompletedText = WinText.Value;

            MissionOver_Win(); //tell that this mission is completed
        }
    }

    public override bool IsMissionParticipant(RRParticipant participant)
    {
        return Racers.Contains(participant);
    }
    #endregion

    #region Private Methods
    private bool InitializeFinishLine()
    {
        // Each missing link logs a warning, triggers the error pause and returns false without
        // assigning anything.
        if (finishLine == null)
        {
            BradaNo.Tools.Logging.PDLogger.LogWarningFormat(this, "Mission '{0}' doesn't have a finish line assigned. {1}s require finish lines.", name, GetType());
            RRUtility.ErrorPause();
            return false;
        }

        var endZone = finishLine.endZone;
        if (endZone == null)
        {
            BradaNo.Tools.Logging.PDLogger.LogWarningFormat(this, "The finish line on mission '{0}' doesn't have a {1} assigned. {2}s require end zones.", name, typeof(MissionEndZone), GetType());
            RRUtility.ErrorPause();
            return false;
        }

        //If we're here, we have an end zone
        endZone.CorrespondingMission = this;
        return true;
    }

    protected override void OutOfTime()
    {
        base.OutOfTime();

        // Failing only while InProgress leaves a mission that has already ended untouched when the
        // timer expires.
        if (currentMissionStatus == RRMission.MissionStatus.InProgress) { MissionOver_Fail(); }
    }

    protected override List<RRParticipant> GetParticipants()
    {
        return Racers;
    }
    #endregion
}
