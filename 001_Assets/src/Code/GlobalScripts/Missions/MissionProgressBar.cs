using BradaNo.Tools.Logging;
using System.Collections.Generic;
using BradaNo.Tools;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Maps each racer's next road node, between the mission's start and end nodes, onto an x position
/// on every player's HUD bar. It stays disabled until RRActuateProgressBar succeeds.
/// </summary>
public class MissionProgressBar : MonoBehaviour
{
    private int missionStartRoadNodeIndex;
    private int missionEndRoadNodeIndex;
    private int numberOfRoadNodesInBar;
    private float progressBarLeftEdge;
    private float progressBarWidth;

    /// <summary>
    /// Markers refresh once every this many frames; a value of 1 or less refreshes every frame.
    /// </summary>
    public int updateEveryXFrames = 5;
    private int counter = 0;

    private List<RRParticipant> participantsToShow = new List<RRParticipant>();

    private void Awake()
    {
        enabled = enabled && IsRRActuated; // If a mission is constructed via prefab it might show the gameobject as active and call the Start/RREnable function when it should not
    }

    private void Update()
    {
        // While a Steam invite has been received, the frame counter does not advance and no
        // markers move.
        if (MainMenuFindServerPopup.recievedSteamInvite)
            return;

        counter++;
        if (counter >= updateEveryXFrames)
        {
            counter = 0;
            UpdatePlayerMarkersOnHUDs();
            UpdateEnemyMarkersOnHUDs();
        }
    }

    public bool IsRRActuated { get; private set; }

    /// <summary>
    /// Tells our progress bar to set itself up. Returns true if we succesfully initialize, false if for some reason we should be disabled.
    /// Set missionEndZonePosition to null if we don't have a real endzone.
    /// </summary>
    public bool RRActuateProgressBar(Vector3 missionStartPosition, Vector3? missionEndZonePosition = null)
    {
        // Repeat calls do not re-read road nodes or HUD geometry. Call RRDeactuateProgressBar
        // first to set up again.
        if (IsRRActuated)
            return true;

        if (!Validate())
        {
            return false;
        }

        //Determine from the road nodes 
        RoadNode[] roadNodes = Manager<RRSceneManager>.Instance.mainRoad.nodes;
        missionStartRoadNodeIndex = RRUtility.FindClosestRoadNode(missionStartPosition, roadNodes, 0, roadNodes.Length-1);

        if (missionEndZonePosition != null)
        {
            missionEndRoadNodeIndex = RRUtility.FindClosestRoadNode(missionEndZonePosition.Value, roadNodes, 0, roadNodes.Length - 1);
        }
        else
        {
            //No endZone means we just go the whole way along the road
            missionEndRoadNodeIndex = roadNodes.Length - 1;
        }

        // This count is the divisor for every marker position. Zero is logged and paused on, but
        // setup still continues.
        numberOfRoadNodesInBar = missionEndRoadNodeIndex - missionStartRoadNodeIndex;
        if (numberOfRoadNodesInBar == 0)
        {
            PDLogger.LogWarning("MissionProgressBar thinks there are zero road nodes in the mission. It will not function correctly.");
            RRUtility.ErrorPause();
        }

        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;

        //Since the RRHUD prefab is instantiated, I have to refresh some stuff here
        progressBarWidth = players[0].rrHUD.UI_MissionProgressBar.rectTransform.rect.width;
        progressBarLeftEdge = players[0].rrHUD.UI_MissionProgressBar.rectTransform.anchoredPosition.x - progressBarWidth / 2;
        // The left edge is taken before the 5% shrink, so only the right end moves in. For
        // example, width 400 at x 0 gives left edge -200 and markers from -200 to 180.
        progressBarWidth *= .95f;       //We scale it in a little bit for aesthetic purposes

        for (int playerIt = 0; playerIt < players.Count; playerIt++)
        {
            players[playerIt].rrHUD.DisplayMissionProgressBar();
            players[playerIt].rrHUD.DisplayPlayerMarkerOnProgressBar();
        }

        // Every marker starts at the left edge, meaning zero progress, until the first update.
        for (int playerIt = 0; playerIt < players.Count; playerIt++)
        {
            players[playerIt].rrHUD.ForceSetPlayerMarkerOnProgressBar(progressBarLeftEdge);
        }

        // IsRRActuated is set only on success, so a failed Validate lets a later call try again.
        enabled = true;
        IsRRActuated = true;
        return true;
    }

    /// <summary>
    /// Do all the reset hooks here
    /// </summary>
    public bool RRDeactuateProgressBar()
    {
        // Deactivating keeps participantsToShow, so icons added earlier remain listed.
        if (IsRRActuated == false)
            return true;

        enabled = false;
        IsRRActuated = false;
        return true;
    }

    /// <summary>
    /// Each failed check logs, pauses and returns false, so the bar stays disabled.
    /// </summary>
    private bool Validate()
    {
        if (Manager<RROverseer>.Instance == null)
        {
            PDLogger.LogError(this, "Failed to find RROverseer");
            RRUtility.ErrorPause();
            return false;
        }
        if (!Manager<RROverseer>.Instance.IsRRInitializedForPlaythrough)
        {
            PDLogger.LogError(this, "RROverseer is not initialized");
            RRUtility.ErrorPause();
            return false;
        }
        //Make sure we have a player. MissionProgressBar should always be attached to something that is a RRMission full-stop
        if (RRGameMode.Current.Players.Count == 0)
        {
            PDLogger.LogError(this, "Failed to find any players");
            RRUtility.ErrorPause();
            return false;
        }

        return true;
    }

    /// <summary>
    /// A participant's index in participantsToShow is the icon id passed to
    /// UpdateEnemyIconForProgressBar, so the list is only appended to. Adding the same participant
    /// twice creates a second icon.
    /// </summary>
    public void AddParticipant(RRParticipant participantToAdd)
    {
        participantsToShow.Add(participantToAdd);

        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int playerIt = 0; playerIt < players.Count; playerIt++)
            players[playerIt].rrHUD.CreateNewEnemyIconForProgressBar(participantToAdd);
    }

    private void UpdatePlayerMarkersOnHUDs()
    {
        if (MainMenuFindServerPopup.recievedSteamInvite)
            return;

        //For each player, update their progress bar
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int playerIt = 0; playerIt < players.Count; playerIt++)
        {
            RRPlayer player = players[playerIt];
            // For example, start node 10 and end node 110 give 100 nodes. A next node of 60 gives
            // 1 - 50/100 = 0.5, so the marker sits half way. The clamp pins racers outside the
            // range to the ends.
            float standingMetric = 1f - (float)(missionEndRoadNodeIndex - player.actor.RoadPosition.NextNodeIndex) / (float)numberOfRoadNodesInBar;

            player.rrHUD.UpdatePlayerMarkerOnProgressBar(progressBarLeftEdge + (progressBarWidth * Mathf.Clamp01(standingMetric)));
        }
    }

    private void UpdateEnemyMarkersOnHUDs()
    {
        for (int participantIt = 0; participantIt < participantsToShow.Count; participantIt++)
        {
            // Participants that are neither RRActor nor RRAdvancedCar keep node 0, which clamps to
            // the left edge.
            int nextNodeIndex = 0;
            if (participantsToShow[participantIt] is RRActor)
                nextNodeIndex = participantsToShow[participantIt].RoadPosition.NextNodeIndex;
            else if (participantsToShow[participantIt] is RRAdvancedCar)
                nextNodeIndex = participantsToShow[participantIt].RoadPosition.NextNodeIndex;

            float standingMetric = 1f - (float)(missionEndRoadNodeIndex - nextNodeIndex) / (float)numberOfRoadNodesInBar;
            float drawX = progressBarLeftEdge + (progressBarWidth * Mathf.Clamp01(standingMetric));

            ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
            for (int playerIt = 0; playerIt < players.Count; playerIt++)
            {
                // Participants that are not yet actuated show their unsummoned icon, but still at
                // their road position.
                if (participantsToShow[participantIt].IsParticipantRRActuated)
                    players[playerIt].rrHUD.UpdateEnemyIconForProgressBar(participantIt, participantsToShow[participantIt].CurrentProgressBarIcon, drawX, participantsToShow[participantIt] as RRActor);
                else
                    players[playerIt].rrHUD.UpdateEnemyIconForProgressBar(participantIt, participantsToShow[participantIt].progressBarIconUnsummoned, drawX, participantsToShow[participantIt] as RRActor);
            }
        }
    }

}
