using System.Collections;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Presentation;
using UnityEngine;

/// <summary>
/// A mission with a time limit. When the time runs out, OutOfTime is called once; each mission decides what that means.
/// </summary>
public abstract class TimedMission : RRMission
{
    [PDHeader("Timed Mission")]
    [Tooltip("The seconds the players have to complete the mission.")]
    [SerializeField]
    protected float TimeLimit = 60f;

    [Tooltip("Below this many seconds left the HUD timer shows as almost out of time.")]
    [SerializeField]
    protected float AlmostOutOfTimeThreshold = 10f;

    public float TimeRemaining { get { return Mathf.Max(0f, TimeLimit - MissionTime); } }
    public bool IsOutOfTime { get; private set; }

    private Coroutine countDown;

    protected override bool AttemptRRActuateMission()
    {
        if (!base.AttemptRRActuateMission())
            return false;

        if (countDown == null && !IsOutOfTime)
            countDown = StartCoroutine(CountDown());
        return true;
    }

    protected override bool AttemptRRDeactuateMission()
    {
        if (!base.AttemptRRDeactuateMission())
            return false;

        if (countDown != null)
        {
            StopCoroutine(countDown);
            countDown = null;
        }
        return true;
    }

    protected override void AttemptRRTeardownMission()
    {
        base.AttemptRRTeardownMission();

        countDown = null;
        IsOutOfTime = false;
    }

    private IEnumerator CountDown()
    {
        while (currentMissionStatus == MissionStatus.InProgress)
        {
            float timeRemaining = TimeRemaining;
            UpdateTimerDisplays(timeRemaining);

            if (timeRemaining <= 0f)
            {
                IsOutOfTime = true;
                countDown = null;
                OutOfTime();
                yield break;
            }

            yield return null;
        }

        countDown = null;
    }

    private void UpdateTimerDisplays(float timeRemaining)
    {
        string timeToDisplay = RRUtility.SecondsToGUIString_Hundreths(timeRemaining);
        bool almostOutOfTime = timeRemaining < AlmostOutOfTimeThreshold;

        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++)
            players[i].rrHUD.UpdateMissionTimerDisplay(timeToDisplay, almostOutOfTime);
    }

    /// <summary>
    /// Called once when the time limit is reached while the mission is still in progress.
    /// </summary>
    protected virtual void OutOfTime()
    {
        BradaNo.Tools.Logging.PDLogger.LogFormat(this, "Mission '{0}' ran out of time.", name);
    }
}
