/*
 * Handles a survival mission, which is won when a player reaches the finish line's end zone while
 * the mission is in progress. At initialization it links the end zone back to the mission and
 * starts the progress bar between the start and end points, except in the EndingCutsceneMission
 * subclass, where both steps are skipped.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

[RequireComponent(typeof(MissionProgressBar))]
public class SurvivalMission : RRMission
{
    [Tooltip("The message thats displays when the mission ends in a win condition: player reaching his goal.")]
    [SerializeField]
    private LocalizedString WinText;

    private MissionProgressBar missionProgressBar;

    protected override void OnValidate()
    {
        base.OnValidate();

        InitializeFinishLine();
    }

    protected override bool AttemptRRInitializeMission()
    {
        missionObjectiveText = I2.Loc.ScriptLocalization.Missions.SurviveObjective;
        if (!base.AttemptRRInitializeMission())
            return false;

        // Ending cutscenes derive from this class but have no finish line or progress bar to set
        // up.
        if (!(this is EndingCutsceneMission))
        {
            InitializeFinishLine();

            missionProgressBar = GetComponent<MissionProgressBar>();
            if (missionProgressBar == null)
            {
                PDLogger.LogWarning(this, "Developer forgot to add the MissionProgressBar component to our survival mission mission. Adding it now.");
                // The component is added at run time if it is missing, so the progress bar is
                // always set up before it is started on the next line.
                missionProgressBar = gameObject.AddComponent<MissionProgressBar>();
            }

            missionProgressBar.RRActuateProgressBar(startPoint.worldPlacement.position, endPoint.worldPlacement.position);
        }

        return true;
    }

    public override TypeOfMission MissionType { get { return TypeOfMission.Survival; } }

    public override void EndZoneReached(RRParticipant participantThatReachedEndzone)
    {
        // AI participants reaching the end zone are ignored, and the status check stops a second
        // player from triggering a second win.
        if (currentMissionStatus == MissionStatus.InProgress && participantThatReachedEndzone.IsPlayer)
        {
            MissionCompletedText = WinText.Value;
            MissionOver_Win();
        }
    }

    /// <summary>
    /// Links the end zone back to this mission so that EndZoneReached gets called; it logs the
    /// concrete mission type and pauses when the finish line or its end zone is missing.
    /// </summary>
    private bool InitializeFinishLine()
    {
        if (finishLine == null)
        {
            PDLogger.LogWarningFormat(this, "Mission '{0}' doesn't have a finish line assigned. {1}s require finish lines.", name, GetType());
            RRUtility.ErrorPause();
            return false;
        }

        MissionEndZone endZone = finishLine.endZone;
        if (endZone == null)
        {
            PDLogger.LogWarningFormat(this, "The finish line on mission '{0}' doesn't have a {1} assigned. {2}s require end zones.", name, typeof(MissionEndZone), GetType());

            RRUtility.ErrorPause();
            return false;
        }

        endZone.CorrespondingMission = this;

        return true;
    }
}
