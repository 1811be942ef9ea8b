/*
 * Runs a road race: it builds a state for each racer and the players, re-ranks them every 0.2
 * seconds in a coroutine, and records a result as each one reaches the end zone. The shared
 * participantStates list and participantStatesDict hold only racers still on the road, while
 * results grows as racers finish, so both are read together to compute positions. EndRace settles
 * everyone still racing by guessing their finish times, then turns the player's best place into a
 * win, a partial cash reward or a failure. Speed modifiers are reassigned by position at start and
 * whenever a racer dies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using UnityEngine;

/// <summary>
/// The progress bar is fetched with GetComponent during initialization and fed every racer, so this
/// attribute keeps it present on the same GameObject.
/// </summary>
[RequireComponent(typeof(MissionProgressBar))]
public class RaceMission : RRMission
{
    #region Inspector Data

    [Tooltip("If this is a quick race mission, we'll give our players the following weapon levels for each weapon group.")]
    [PDHeader("MOVE THIS TO THE QUICK RACE DATA SCRIPTABLEOBJECT")]
    public QuickRacePlayerWeaponLevels quickRaceWeaponLevels;

    [PDHeader("Race Mission")]
    [Tooltip("A list of RRParticpants (actors and advanced cars) who are actually participating in the race (get a racing position). So mission actors like cops woulnd't be included in this.")]
    [SerializeField]
    private List<RRParticipant> ParticipantsInTheRace;

    [SerializeField]
    [Tooltip("The images that will display over the heads of AI racers. These textures do NOT display on the HUD.")]
    private Texture2D[] racePositionTextures;

    [SerializeField]
    [Tooltip("For the editor lines that extend from our finish line to race participants. For Editor use only.")]
    private Color gizmoDrawLineColor;

    //Localized Strings
    [Tooltip("Text prefix that displays upon finishing the race to show what place the player got")]
    [SerializeField]
    private LocalizedString PlacementText;
    [SerializeField]
    private LocalizedString RewardAmountText;
    [SerializeField]
    private LocalizedString CongratuationsText;
    [SerializeField]
    private LocalizedString FailureText;
    #endregion

    public override TypeOfMission MissionType { get { return TypeOfMission.Race; } }
    private MissionProgressBar missionProgressBar;
    private MultiIndicator finishLineMultiIndicator;

    protected override void OnValidate()
    {
        base.OnValidate();

        // Null and repeated entries are dropped here so that each racer gets exactly one state and
        // one dictionary key at initialization.
        ParticipantsInTheRace.RemoveAll(p => p == null);
        ParticipantsInTheRace.RemoveDuplicates();

        InitializeFinishLine();
    }

    private Vector2 scrollPosition;


    private void OnGUI()
    {
        // Debug overlay only: it lists the road-position readout of each racer still being
        // tracked, inside a scroll view.
        if(RRDebug.ShowBikeAIPathing || RRDebug.ShowCarAIPathing)
        {
            //Draw the race mission result buttons? Don't do this outside debug scene.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            for (int participantIt = 0; participantIt < participantStates.Count; participantIt++)
            {
                RRParticipant participant = participantStates[participantIt].participant;
                participant.RoadPosition.OnGUI(participant.name);
            }
            GUILayout.EndScrollView();
        }

    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = gizmoDrawLineColor;
        if (!RRDebug.HideMissionGizmos)
        {
            for (int participantIt = 0; participantIt < ParticipantsInTheRace.Count; participantIt++)
            {
                if (ParticipantsInTheRace[participantIt] != null)
                {
                    Vector3 start = ParticipantsInTheRace[participantIt].transform.position;
                    // The line ends 250 units above the end point so it stays visible over
                    // scenery.
                    Vector3 end = endPoint.worldPlacement.position + new Vector3(0, 250, 0);
                    Gizmos.DrawLine(start, end);
                }
            }
        }

        if (RRDebug.ShowBikeAIPathing || RRDebug.ShowCarAIPathing)
        {
            for (int participantIt = 0; participantIt < participantStates.Count; participantIt++)
            {
                RRParticipant participant = participantStates[participantIt].participant;
                // Only participants in participantStates are drawn, so racers that have already
                // finished drop out of this view.
                participant.RoadPosition.OnDrawGizmos(participant.IsPlayer);
            }
        }

    }

    protected override bool AttemptRRInitializeMission()
    {
        // The objective text is set before the base initialization runs.
        missionObjectiveText = I2.Loc.ScriptLocalization.Missions.RaceObjective;

        if (!base.AttemptRRInitializeMission())
            return false;

        // Duplicates are removed again because the player actors are appended right after this,
        // and the list can persist between runs in a persistent scene.
        ParticipantsInTheRace.RemoveDuplicates();

        //Refresh our set of lists (if you're using some persistent RR Scene, you will have to do this)
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int playerIt = 0; playerIt < players.Count; playerIt++)
        {
            ParticipantsInTheRace.Add(players[playerIt].actor as RRParticipant);
        }

        InitializeFinishLine();

        for (int participantIt = 0; participantIt < ParticipantsInTheRace.Count; participantIt++)
        {
            RaceParticipantState state = new RaceParticipantState(ParticipantsInTheRace[participantIt]);
            participantStates.Add(state);
            // The dictionary gives FindParticipantState a direct lookup, and removing a key there
            // is how a finished racer stops counting as still racing.
            participantStatesDict[ParticipantsInTheRace[participantIt]] = state;
            // Each death re-ranks the speed modifiers among the racers still alive.
            state.participant.ParticipantDiedEvent += RacerDiedEvent;
        }

        StartCoroutine(DetermineRacerPlaceOrder());

        // Runs once before any ranking has happened, so the order comes from the states' default
        // sort.
        AssignRaceParticipantSpeedModifiers();

        missionProgressBar = GetComponent<MissionProgressBar>();
        if (missionProgressBar != null)
        {
            for (int actorIt = 0; actorIt < ParticipantsInTheRace.Count; actorIt++)
                missionProgressBar.AddParticipant(ParticipantsInTheRace[actorIt]);

            // Players were added to ParticipantsInTheRace above, so they also get progress-bar
            // icons here alongside the AI racers.
            missionProgressBar.RRActuateProgressBar(startPoint.worldPlacement.position, endPoint.worldPlacement.position);
        }

        // Results from a previous run are discarded so that positions computed from results.Count
        // start at zero.
        results.Clear();

        return true;
    }

    /// <summary>
    /// Links the end zone back to this mission so that reaching it calls EndZoneReached; it returns
    /// false and pauses on error when the finish line or its end zone is unset.
    /// </summary>
    private bool InitializeFinishLine()
    {
        if (finishLine == null)
        {
            PDLogger.LogWarningFormat(this, "Mission '{0}' doesn't have a finish line assigned. Races require finish lines.", name);
            RRUtility.ErrorPause();
            return false;
        }

        MissionEndZone endZone = finishLine.endZone;
        if (endZone == null)
        {
            PDLogger.LogWarningFormat(this, "The finish line on mission '{0}' doesn't have a {1} assigned. Races require end zones.", name, typeof(MissionEndZone));

            RRUtility.ErrorPause();
            return false;
        }

        endZone.CorrespondingMission = this;

        return true;
    }

    #region Race Mission Results

    /// <summary>
    /// The wrapper is created once and reflects later additions to results, because it wraps the
    /// list rather than copying it.
    /// </summary>
    public ReadOnlyCollection<RaceResult> Results { get { if (resultsRO == null) resultsRO = results.AsReadOnly(); return resultsRO; } }

    List<RaceParticipantState> participantStates = new List<RaceParticipantState>(20);
    Dictionary<RRParticipant, RaceParticipantState> participantStatesDict = new Dictionary<RRParticipant, RaceParticipantState>(20);
    /// <summary>
    /// The period, in seconds, between two passes of the ranking coroutine.
    /// </summary>
    float DurationBetweenRacePositionChecks = 0.2f;
    List<RaceResult> results = new List<RaceResult>();
    ReadOnlyCollection<RaceResult> resultsRO;

    private void RacerDiedEvent()
    {
        AssignRaceParticipantSpeedModifiers();
    }

    /// <summary>
    /// Gives each living race participant a speed modifier based on its current race position
    /// </summary>
    private void AssignRaceParticipantSpeedModifiers()
    {
        float baseAIMinimum = Manager<RROverseer>.Instance.AIData.BaseSpeedModifierMinimum;
        float baseAIMaximum = Manager<RROverseer>.Instance.AIData.BaseSpeedModifierMaximum;

        List<RaceParticipantState> aliveStates = new List<RaceParticipantState>();
        for (int participantIt = 0; participantIt < participantStates.Count; participantIt++)
        {
            if (participantStates[participantIt].participant.HealthTracker.isAlive)
                aliveStates.Add(participantStates[participantIt]);
        }
        // Sorted with the states' own comparison, so the racer at index 0 gets the largest
        // modifier.
        aliveStates.Sort();

        //The number of racers is used to determine how difference the racers should be from each other in their power levels
        float interval = (baseAIMaximum - baseAIMinimum) / participantStates.Count;

        for (int participantIt = 0; participantIt < aliveStates.Count; participantIt++)
        {
            RaceParticipantState state = aliveStates[participantIt];
            RRActor actor = state.participant as RRActor;
            if (actor != null)
                actor.UnchangingElements.myAIBikeController.MissionParticipantSpeedAdjustmentModifier = baseAIMaximum - participantIt * interval;
            else
            {
                RRAdvancedCar rrCar = state.participant as RRAdvancedCar;
                if (rrCar != null)
                {
                    // Cars whose AI controller is not an RRAdvancedCarAIController get no
                    // modifier.
                    RRAdvancedCarAIController cc = rrCar.thisCar.AIController as RRAdvancedCarAIController;
                    if (cc != null)
                        cc.MissionParticipantSpeedAdjustmentModifier = baseAIMaximum - participantIt * interval;
                }
            }
        }
    }

    #endregion

    protected override void AttemptRRTeardownMission()
    {
        base.AttemptRRTeardownMission();

        // Only the tracking collections are cleared here; results is cleared on the next
        // initialization.
        participantStates.Clear();
        participantStatesDict.Clear();
    }

    public void PlayerDied()
    {
        // Once the race is over, deaths are ignored; otherwise a dead player counts as finished,
        // so the race ends when every player is either dead or has a result.
        if (HasMissionBeenCompleted) //Because you call the PlayerDied event both when we're starting the race (this prevents us from falling through) AND when the racers all finish (once the first racer gets there)
            return;

        if (AreAllPlayersFinished())
            EndRace();
    }

    /// <summary>
    /// Triggered when an endzone is reached. This is where we tell each racer that they've finished the race.
    /// </summary>
    /// <param name="participantThatFinished"></param>
    public override void EndZoneReached(RRParticipant participantThatFinished)
    {
        if (HasMissionBeenCompleted)
            return;

        // The state is removed from the dictionary below when a racer finishes, so a second call
        // for the same racer returns here.
        RaceParticipantState state = FindParticipantState(participantThatFinished);   //If the participant already finished the race, we don't care about this call
        if (state == null)
            return;

        // The finish position is the number of results recorded so far, so the first finisher gets
        // 0. The time is the current mission time.
        results.Add(new RaceResult(state.participant, results.Count, MissionTime));
        participantStates.Remove(state);
        participantStatesDict.Remove(state.participant);

        if (results.Count > 1)
        {
            RaceResult last = results.Last();
            // Two racers finishing within the same mission time share a place: with results at
            // 12.5 s and 12.5 s, the second one takes the first one's position and its display is
            // refreshed to match.
            if (last.finishTime == results[results.Count - 2].finishTime)
            {
                last.finishPosition = results[results.Count - 2].finishPosition;
                if (last.participant.IsPlayer)
                {
                    last.participant.AssociatedPlayer.rrHUD.UpdateRacePositionDisplay(last.finishPosition);
                }
                else
                {
                    last.participant.AttemptToSetOverheadIndicatorTexture(racePositionTextures[last.finishPosition], MultiIndicator.TexturePriority.MISSION_BASED, true, false);
                }
            }
        }

        // Only a player finishing can end the race from here; AI racers that finish are only
        // recorded.
        if (participantThatFinished.IsPlayer)
        {
            // In a quick race with several players, the race continues until all of them are dead
            // or finished, and each early finisher sees a split banner with their place.
            if(RRGameMode.Current is RRGameMode_QuickRace)
            {
                if (AreAllPlayersFinished())
                    EndRace();
                else
                    participantThatFinished.AssociatedPlayer.rrHUD.DisplayQRSplitFinishBanner(results.Last().finishPosition);
            }
            else
            {
                EndRace();
            }
        }            
    }

    public RRParticipant FindParticipantInFront(RRParticipant participant)
    {
        RaceParticipantState state = FindParticipantState(participant);
        if (state == null)
            return null;

        for (int stateIt = 0; stateIt < participantStates.Count; stateIt++)
        {
            // Searches for the racer one position ahead. Finished racers are no longer in
            // participantStates, so a racer right behind them gets null.
            if (participantStates[stateIt].racePosition == state.racePosition - 1)
                return participantStates[stateIt].participant;
        }

        return null;
    }

    public override RRParticipant FindParticipantInRear(RRParticipant participant)
    {
        RaceParticipantState state = FindParticipantState(participant);
        if (state == null)
            return null;

        for (int stateIt = 0; stateIt < participantStates.Count; stateIt++)
        {
            // Searches for the racer one position behind. The last racer still on the road gets
            // null.
            if (participantStates[stateIt].racePosition == state.racePosition + 1)
                return participantStates[stateIt].participant;
        }

        return null;
    }

    public override int FindParticipantPosition(RRParticipant participant)
    {
        RaceParticipantState state = FindParticipantState(participant);
        // Returns the zero-based position while the racer is still being tracked, and -1 once it
        // has finished or if it was never in the race.
        if (state != null)
            return state.racePosition;
        else
            return -1;
    }

    public override RRParticipant FindFurthestNonPlayerMissionParticipant()
    {
        // Ranks by PrevNodeIndex across the whole participant list, finished racers included; on a
        // tie the earlier entry is kept, and null is returned if there are no AI racers.
        int furthest = int.MinValue;
        RRParticipant furthestParticipant = null;
        for (int participantIt = 0; participantIt < ParticipantsInTheRace.Count; participantIt++)
        {
            if (!ParticipantsInTheRace[participantIt].IsPlayer && ParticipantsInTheRace[participantIt].RoadPosition.PrevNodeIndex > furthest)
            {
                furthestParticipant = ParticipantsInTheRace[participantIt];
                furthest = ParticipantsInTheRace[participantIt].RoadPosition.PrevNodeIndex;
            }
        }
        return furthestParticipant;
    }

    public bool IsRaceParticipant(RRParticipant participant)
    {
        return FindParticipantState(participant) != null;
    }

    /// <summary>
    /// Counts the players as well, since they are added to ParticipantsInTheRace at initialization.
    /// </summary>
    public override int NumParticipants { get { return ParticipantsInTheRace.Count; } }

    public override bool IsMissionParticipant(RRParticipant participant)
    {
        return ParticipantsInTheRace.Contains(participant);
    }

    private IEnumerator DetermineRacerPlaceOrder()
    {
        // A player whose next node lies within the last 50 nodes of the end point's road forces
        // the race to end below.
        int closeToRoadEndIndex = endPoint.targetRoad.nodes.Length - 50;

        while (currentMissionStatus == MissionStatus.InProgress)
        {
            // Sorting uses RaceParticipantState's own comparison, and the result of that sort is
            // the ranking order used below.
            participantStates.Sort();   //They'll have busted positions last race and will auto-correct over the course of the race to conform to our algorithm.

            for (int i = 0; i < participantStates.Count; i++)
            {
                RaceParticipantState participantState = participantStates[i];

                // With 2 racers already finished, the leader still on the road gets position 2,
                // that is third place in zero-based terms.
                int racePosition = (i + results.Count); //Racers that already finished are ahead of everyone still racing
                // Only racers whose position changed get a display update, which keeps HUD and
                // texture calls to a minimum.
                if (participantState.racePosition == racePosition)
                    continue;

                participantState.racePosition = racePosition;
                if (participantState.participant.IsPlayer)
                {
                    participantState.participant.AssociatedPlayer.rrHUD.UpdateRacePositionDisplay(participantState.racePosition);
                    continue;
                }

                // Positions beyond the texture array are logged instead of being drawn.
                if (racePositionTextures.Length > racePosition)
                    participantState.participant.AttemptToSetOverheadIndicatorTexture(racePositionTextures[racePosition], MultiIndicator.TexturePriority.MISSION_BASED, true, false);
                else
                    PDLogger.LogWarningFormat("racePosition {0} but number of racePositionTextures is only {1}", racePosition, racePositionTextures.Length);
            }

            ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
            for (int playerIt = 0; playerIt < players.Count; playerIt++)
            {
                if (players[playerIt].actor.RoadPosition.NextNodeIndex > closeToRoadEndIndex)
                {
                    PDLogger.LogWarningFormat(players[playerIt].actor, "Player got too close to end of track! Automatically ending the race!\nPlayer {0}: '{1}'", playerIt, players[playerIt].actor.name);
                    EndRace();
                    // One player past the threshold ends the race for everyone, so the remaining
                    // players are not checked.
                    break;
                }
            }

            // The loop keeps running only while the mission status stays InProgress.
            yield return new WaitForSeconds(DurationBetweenRacePositionChecks);
        }
    }

    public bool AreAllPlayersFinished()
    {
        int numberOfFinishedPlayers = 0;
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int playerIt = 0; playerIt < players.Count; playerIt++)
        {
            //A dead player counts as finished
            if (!players[playerIt].health.isAlive)
            {
                numberOfFinishedPlayers++;
                continue;
            }

            for (int resultIt = 0; resultIt < results.Count; resultIt++)
            {
                // A player counts as finished if any recorded result belongs to them.
                if (results[resultIt].participant.AssociatedPlayer == players[playerIt])
                {
                    numberOfFinishedPlayers++;
                    break;
                }
            }
        }

        return numberOfFinishedPlayers == players.Count;
    }

    private void EndRace()
    {
        // If nobody has finished yet, the first living racer in tracking order is recorded as the
        // finisher so that at least one real result exists. When that racer is a player,
        // EndZoneReached can complete the mission itself, and this call stops there.
        if (results.Count == 0)
        {
            for (int stateIt = 0; stateIt < participantStates.Count; stateIt++)
            {
                if (participantStates[stateIt].participant.HealthTracker.isAlive)
                {
                    EndZoneReached(participantStates[stateIt].participant);
                    if (HasMissionBeenCompleted)
                        return;
                    break;
                }
            }
        }

        // The remaining racers are ordered by their last computed position, which also orders the
        // dead racers' sentinel times below.
        participantStates.Sort((a, b) => a.racePosition.CompareTo(b.racePosition));

        RoadNode raceStart;
        startPoint.GetRoadNode(out raceStart, this);

        RoadNode raceEnd;
        endPoint.GetRoadNode(out raceEnd, this);

        for (int stateIt = 0; stateIt < participantStates.Count; stateIt++)
        {
            RaceParticipantState state = participantStates[stateIt];

            //At this point, the player hasn't finished, but the race is over
            if (state.participant.HealthTracker.isAlive)
            {
                RoadPosition roadPosition = state.participant.RoadPosition;
                RoadNode finishLineRoadNode = roadPosition.RoadNodes[roadPosition.NextNodeIndex];
                // The value is the absolute distance along the road between where the racer stands
                // (its next node minus the straight distance to it) and the end node.
                float sqRemainingDistance = Mathf.Abs(finishLineRoadNode.distanceFromStart - Mathf.Sqrt(roadPosition.SqrDistanceToNextNode) - raceEnd.distanceFromStart);

                float raceWidthInNodes = Mathf.Abs(finishLineRoadNode.distanceFromStart - raceStart.distanceFromStart);
                // The average speed is the road covered so far divided by the elapsed time,
                // floored at 12 and varied by ±20%. For example, with 300 units left, 600 covered
                // in 60 s gives 10, raised to 12, so at a factor of 1.0 the racer is given 25 more
                // seconds.
                float roughAverageSpeed = raceWidthInNodes / MissionTime;
                roughAverageSpeed = Mathf.Max(12, roughAverageSpeed) * UnityEngine.Random.Range(0.8f, 1.2f);
                float extrapolatedFinishTime = sqRemainingDistance / roughAverageSpeed;

                // Estimated results get -1 as a placeholder position; real places are assigned
                // after the sort below.
                results.Add(new RaceResult(state.participant, -1, MissionTime + extrapolatedFinishTime));
            }
            //Mark as failed
            else
                results.Add(new RaceResult(state.participant, -1, 1.7014117e+38f + state.racePosition));
        }

        //Now that the AI racers have been tabulated, do the final sort by (extrapolated) race time
        results.Sort((a, b) => a.finishTime.CompareTo(b.finishTime));
        for (int resultIt = 0; resultIt < results.Count; resultIt++)
        {
            // After sorting by time, places are reassigned to every result; equal times share a
            // place, and the next distinct time takes its index, so 10, 10, 12 gives 0, 0, 2.
            if (resultIt != 0)
            {
                if (results[resultIt].finishTime == results[resultIt - 1].finishTime)
                    results[resultIt].finishPosition = results[resultIt - 1].finishPosition;
                else
                    results[resultIt].finishPosition = resultIt;
            }
            else
            {
                results[resultIt].finishPosition = resultIt;
            }

            // Sentinel times of dead racers are turned into -1, which also keeps them from being
            // saved as quick-race times below.
            if(results[resultIt].finishTime >= 1.7014117e+38f)
            {
                results[resultIt].finishTime = -1;
            }
        }

        RaceResult playerResult = null;
        // Walking backwards and overwriting leaves the lowest-index player result, which is the
        // best-placed player.
        for (int resultIt = results.Count - 1; resultIt >= 0; resultIt--)
        {
            if (results[resultIt].participant.IsPlayer)
            {
                playerResult = results[resultIt];
            }
        }
        // The ordinal is built from the one-based place, so finish position 0 is displayed as
        // first.
        string finishPosOrdinalString = LocalizationUtility.GetOrdinal(playerResult.finishPosition + 1);

        MissionCompletedText = string.Format(PlacementText.Value, finishPosOrdinalString);

        // First place keeps the full reward, second keeps 66% and third keeps 33%, each rounded up
        // to a whole amount. Any lower place fails the mission.
        switch (playerResult.finishPosition)
        {
            case 0:
                MissionCompletedTextSecondary = CongratuationsText.Value;
                MissionOver_Win();
                //Give it all!
                break;

            case 1:
                float reward1 = 0.66f;
                MoneyReward = Mathf.CeilToInt(MoneyReward * reward1);
                MissionCompletedTextSecondary = string.Format(RewardAmountText.Value, reward1.ToString("0%"));
                MissionOver_Win();
                break;

            case 2:
                float reward2 = 0.33f;
                MoneyReward = Mathf.CeilToInt(MoneyReward * reward2);
                MissionCompletedTextSecondary = string.Format(RewardAmountText.Value, reward2.ToString("0%"));
                MissionOver_Win();
                break;

            default:
                MissionCompletedTextSecondary = FailureText.Value;
                MissionOver_Fail();
                break;
        }

        if(RRGameMode.Current is RRGameMode_QuickRace)
        {
            // Only quick races with a valid ID and a real, positive finish time are saved.
            if(ID >= 0 && playerResult.finishTime > 0)
            {
                SavedDataManager.PlayerSave save = SavedDataManager.CurrentProfileSave;
                if (!save.quickRaceResults.ContainsKey(ID))
                {
                    save.quickRaceResults.Add(ID, playerResult);
                }
                else
                {
                    RaceResult result = save.quickRaceResults[ID];
                    // The saved best place and best time are kept separately, so they can come
                    // from different runs.
                    result.finishPosition = Mathf.Min(playerResult.finishPosition, result.finishPosition);
                    result.finishTime = Mathf.Min(playerResult.finishTime, result.finishTime);
                }
            }
        }
    }

    private RaceParticipantState FindParticipantState(RRParticipant participant)
    {
        RaceParticipantState state;
        // Returns null for racers that have finished or were never tracked.
        participantStatesDict.TryGetValue(participant, out state);
        return state;
    }

    protected override List<RRParticipant> GetParticipants() { return ParticipantsInTheRace; }

    public override void DEBUG_ForceMissionWin()
    {
        // Both debug overrides do nothing outside the editor or debug builds.
        if (!RRDebug.IsEditorOrDebugBuild)
            return;

        MissionCompletedText = "DEBUG: Mission Win Forced";

        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int playerIt = 0; playerIt < players.Count; playerIt++)
            EndZoneReached(players[playerIt].actor as RRParticipant);
    }

    public override void DEBUG_ForceMissionFail()
    {
        if (!RRDebug.IsEditorOrDebugBuild)
            return;

        MissionCompletedText = "DEBUG: Mission Win Forced";
        // Ends the race without any player reaching the end zone, so players are placed by
        // estimated times.
        EndRace();
    }

    /// <summary>
    /// Editor context-menu action that logs the position, next node index and name of each racer
    /// still on the road.
    /// </summary>
    [ContextMenu("Log Participants")]
    private void LogParticpants()
    {
        for (int stateIt = 0; stateIt < participantStates.Count; stateIt++)
        {
            RaceParticipantState state = participantStates[stateIt];
            PDLogger.LogFormat(state.participant, "{0}: {1} ({2})", state.racePosition, state.participant.RoadPosition.NextNodeIndex, state.participant.name);
        }
    }
}
