/*
 * Fills the end-of-round results screen for a two-team online race. UpdateTeamRaceResults prunes
 * null entries from the shared player dictionary on OnlineMultiplayerController.Instance, sorts
 * each team by race position into fixed UI rows, and picks the winner from network-synced team
 * points. It then shows the local player's level, experience bar and personal stats from the saved
 * profile, and re-runs localization on every child Localize component. Last, it ranks the local
 * player against teammates to award trophies. SetupTrophyDisplayList must run before any refresh,
 * because the trophy loop walks the list it builds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class ResultsGUI : MonoBehaviour {
    /// <summary>
    /// One visible row of a team's table; a slot with no player gets its three Text components
    /// disabled rather than cleared.
    /// </summary>
    [System.Serializable]
    public class PlayerStats
    {
        public Text username;
        public Text placement;
        public Text ping;
    }

    /// <summary>
    /// The array lengths fix how many rows each team shows; sorted players beyond that count are
    /// not displayed.
    /// </summary>
    public PlayerStats[] redPlayerStats;
    public PlayerStats[] bluePlayerStats;
    public Text redTeamTotalPoints;
    public Text blueTeamTotalPoints;
    public Text winningTeamText;
    public Text redTeamRoundsWonText;
    public Text blueTeamRoundsWonText;
    public Text raceOverText;

    [SerializeField]
    private Text averageRacePosition;
    [SerializeField]
    private Text playerKills;
    [SerializeField]
    private Text bestRaceTime;
    [SerializeField]
    private Text damageDone;
    [SerializeField]
    private Text copKills;
    [SerializeField]
    private Text deaths;
    [SerializeField]
    private Text meleeAccuracy;
    [SerializeField]
    private Text bestKillStreak;
    [SerializeField]
    private Text carClosePasses;
    [SerializeField]
    private Text gunAccuracy;
    [SerializeField]
    private Text bestRacePosition;
    /// <summary>
    /// These colors and the bold style are applied per occupied row by FillInSlotsForTeamPlayer,
    /// replacing the team tint set by SetBlueColors or SetRedColors on those rows.
    /// </summary>
    [SerializeField]
    private Color localPlayerTextColor;
    [SerializeField]
    private Color nonLocalPlayerTextColor;
    [SerializeField]
    private TrophyDisplay averageRacePositionTrophy;
    [SerializeField]
    private TrophyDisplay playerKillsTrophy;
    [SerializeField]
    private TrophyDisplay bestRaceTimeTrophy;
    [SerializeField]
    private TrophyDisplay damageTrophy;
    [SerializeField]
    private TrophyDisplay copKillsTrophy;
    [SerializeField]
    private Sprite goldTrophy;
    [SerializeField]
    private Sprite silverTrophy;
    [SerializeField]
    private Sprite bronzeTrophy;
    /// <summary>
    /// The level, experience text and bar are filled from the saved profile, not from synced
    /// network values.
    /// </summary>
    [SerializeField]
    private Text playerLevelText;
    [SerializeField]
    private Image playerExperienceImage;
    [SerializeField]
    private Text playerExperienceText;
    [SerializeField]
    private Image playerExperienceBackgroundImage;

    /// <summary>
    /// rank counts same-team players who beat the local player in one stat: 0 shows gold, 1 silver,
    /// 2 bronze, and 3 or more hides the image.
    /// </summary>
    [System.Serializable]
    public class TrophyDisplay
    {
        public Image trophy;
        public int rank = 0;
    }

    /// <summary>
    /// Stays null until SetupTrophyDisplayList runs, and UpdateTrophies iterates it without a
    /// check.
    /// </summary>
    private List<TrophyDisplay> allTrophyDisplays;

    /// <summary>
    /// Gathers the five serialized trophy displays so UpdateTrophies can assign sprites in one
    /// loop; calling it again replaces the list instead of appending duplicates.
    /// </summary>
    public void SetupTrophyDisplayList()
    {
        allTrophyDisplays = new List<TrophyDisplay>();
        allTrophyDisplays.Add(averageRacePositionTrophy);
        allTrophyDisplays.Add(playerKillsTrophy);
        allTrophyDisplays.Add(bestRaceTimeTrophy);
        allTrophyDisplays.Add(damageTrophy);
        allTrophyDisplays.Add(copKillsTrophy);
    }

    /// <summary>
    /// Tints every blue row plus the blue totals and rounds-won texts; occupied rows lose this tint
    /// when FillInSlotsForTeamPlayer applies the local or non-local color.
    /// </summary>
    public void SetBlueColors()
    {
        Color blueColor = OnlineMultiplayerController.Instance.blueTeamColor;
        for (int i = 0; i < bluePlayerStats.Length; i++)
        {
            bluePlayerStats[i].username.color = blueColor;
            bluePlayerStats[i].placement.color = blueColor;
            bluePlayerStats[i].ping.color = blueColor;
        }

        blueTeamTotalPoints.color = blueColor;

        blueTeamRoundsWonText.color = blueColor;
    }


    /// <summary>
    /// Red counterpart of SetBlueColors, using the controller's redTeamColor.
    /// </summary>
    public void SetRedColors()
    {
        Color redColor = OnlineMultiplayerController.Instance.redTeamColor;
        for (int i = 0; i < redPlayerStats.Length; i++)
        {
            redPlayerStats[i].username.color = redColor;
            redPlayerStats[i].placement.color = redColor;
            redPlayerStats[i].ping.color = redColor;
        }

        redTeamTotalPoints.color = redColor;

        redTeamRoundsWonText.color = redColor;
    }

    /// <summary>
    /// calledWithTabKey marks a mid-race view, where unfinished players show their current position
    /// instead of DNF.
    /// </summary>
    public void UpdateTeamRaceResults(bool calledWithTabKey)
    {
        //if the dictionary still holds a player that was destroyed,
        //remove the empty entries first
        bool playerIsNullified = false;
        // Scans first and rebuilds only when a null value was found, so a normal refresh allocates
        // no new dictionary.
        foreach (KeyValuePair<UnityEngine.Networking.NetworkInstanceId, RRActor> kv in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs)
        {
            RRActor rrActor = kv.Value;
            if (rrActor == null) playerIsNullified = true;
        }
        if(playerIsNullified)
        {
            // The filtered dictionary is written back to the controller, so the loop below and
            // UpdateTrophies, which both dereference kv.Value, see no null entries.
            OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Where(kv => kv.Value != null).ToDictionary(kv => kv.Key,kv => kv.Value);
        }

        //slot and sort players by this team with this algorithm
        List<MultiplayerActorController> redTeamPlayers = new List<MultiplayerActorController>();
        List<MultiplayerActorController> blueTeamPlayers = new List<MultiplayerActorController>();
        // Any team other than BLUE_TEAM goes into the red list.
        foreach (KeyValuePair<UnityEngine.Networking.NetworkInstanceId, RRActor> kv in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs)
        {
            MultiplayerActorController actor = kv.Value.myMultiplayerActorControllerScript;
            if (actor == null)
                continue;
            if (actor.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM)
            {
                blueTeamPlayers.Add(actor);
            }
            else
            {
                redTeamPlayers.Add(actor);
            }
        }
        // Ascending syncRacePosition puts the leader in slot 0; placement text adds 1, so position
        // 0 displays as 1.
        blueTeamPlayers = (from o in blueTeamPlayers orderby o.syncRacePosition select o).ToList();
        redTeamPlayers = (from o in redTeamPlayers orderby o.syncRacePosition select o).ToList();

        // With 4 red slots and 2 red players, slots 0 and 1 are filled and slots 2 and 3 are
        // hidden.
        for (int i = 0; i < redPlayerStats.Length; i++)
        {
            if (i < redTeamPlayers.Count)
            {
                MultiplayerActorController actor = redTeamPlayers[i];
                FillInSlotsForTeamPlayer(actor, i, calledWithTabKey,OnlineMultiplayerController.MultiplayerTeam.RED_TEAM);
            }
            else
            {
                TurnOffUnusedPlayerSlots(i, OnlineMultiplayerController.MultiplayerTeam.RED_TEAM);
            }
        }

        for (int i = 0; i < bluePlayerStats.Length; i++)
        {
            if (i < blueTeamPlayers.Count)
            {
                MultiplayerActorController actor = blueTeamPlayers[i];
                FillInSlotsForTeamPlayer(actor, i, calledWithTabKey, OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM);
            }
            else
            {
                TurnOffUnusedPlayerSlots(i, OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM);
            }
        }

        // The team totals come straight from the synced network values, not from the per-player
        // rows.
        redTeamTotalPoints.text = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamEarnedPoints.ToString() + "pts";
        blueTeamTotalPoints.text = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamEarnedPoints.ToString() + "pts";

        redTeamRoundsWonText.text = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamRoundsWon.ToString();
        blueTeamRoundsWonText.text = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamRoundsWon.ToString();

        // The higher synced point total wins; equal totals show a tie in black.
        if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamEarnedPoints > OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamEarnedPoints)
        {
            winningTeamText.text = "RED WINS!";
            winningTeamText.color = OnlineMultiplayerController.Instance.redTeamColor;
        }
        else if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamEarnedPoints < OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamEarnedPoints)
        {
            winningTeamText.text = "BLUE WINS!";
            winningTeamText.color = OnlineMultiplayerController.Instance.blueTeamColor;
        }
        else
        {
            winningTeamText.text = "TIE GAME!";
            winningTeamText.color = Color.black;
        }

        //update local player stat display
        int levelAfterRound = SavedDataManager.CurrentProfileSettings.onlinePlayerLevel;
        playerLevelText.text = levelAfterRound.ToString();
        // The amount returned for the current level is the denominator of both the text and the
        // bar.
        int levelExperience = OnlineMultiplayerController.Instance.myOnlineExperienceGainScript.ExperienceToGainPerLevel(SavedDataManager.CurrentProfileSettings.onlinePlayerLevel);
        int currentExperience = SavedDataManager.CurrentProfileSettings.onlinePlayerExperience;
        playerExperienceText.text = currentExperience.ToString() + "/" + levelExperience.ToString();
        // Despite its name, the variable holds a pixel width: the background width less 2, scaled
        // by the experience fraction. With a 202-wide background and 50 of 200 experience, 200 *
        // 50 / 200 gives a width of 50.
        float percentToNextLevel = playerExperienceBackgroundImage.rectTransform.rect.width - 2;
        // Multiplying before dividing keeps this in float arithmetic, so the fraction is not
        // truncated to zero.
        percentToNextLevel = percentToNextLevel * currentExperience / levelExperience;
        playerExperienceImage.rectTransform.sizeDelta = new Vector2(percentToNextLevel,playerExperienceImage.rectTransform.sizeDelta.y); 

        UpdateLocalPlayerStats();


        //make sure text is localized
        I2.Loc.Localize[] myLocalizedTextScripts = gameObject.GetComponentsInChildren<I2.Loc.Localize>(true);
        for (int i = 0; i < myLocalizedTextScripts.Length; i++)
        {
            myLocalizedTextScripts[i].OnLocalize(true);
        }

        UpdateTrophies();
    }

    /// <summary>
    /// Shows the local player's OnlineStats; the values tested below (99 for positions, -1 for
    /// accuracy, 0 for best time) are shown as dashes instead of numbers.
    /// </summary>
    private void UpdateLocalPlayerStats()
    {
        //update your local performance
        OnlineStats localPlayerStats = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.localPlayerOnlineStats;

        playerKills.text = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncCumulativeNumberOfKills.ToString();

        if ((float)localPlayerStats.averageRacePosition == 99)
        {
            averageRacePosition.text = "--";
        }
        else
        {
            // Rounded to one decimal place, so 2.46 displays as 2.5.
            averageRacePosition.text = System.Math.Round((float)localPlayerStats.averageRacePosition, 1).ToString();
        }

        if (localPlayerStats.syncBestRaceTime == 0)
        {
            bestRaceTime.text = "--:--";
        }
        else
        {
            // Whole seconds split into minutes and zero-padded seconds: 125.7 truncates to 125 and
            // displays 2:05.
            string bestRaceTimeString = string.Format("{0}:{1:00}", (int)localPlayerStats.syncBestRaceTime / 60, (int)localPlayerStats.syncBestRaceTime % 60);
            bestRaceTime.text = bestRaceTimeString;
        }

        if ((int)localPlayerStats.bestRacePosition == 99)
        {
            bestRacePosition.text = "--";
        }
        else
        {
            bestRacePosition.text = localPlayerStats.bestRacePosition.ToString();
        }

        if ((float)localPlayerStats.meleeAccuracy == -1)
        {
            meleeAccuracy.text = "--";
        }
        else
        {
            // Truncated rather than rounded, so 66.9 displays as 66%.
            int meleeAccuracyInt = (int)(float)localPlayerStats.meleeAccuracy;
            meleeAccuracy.text = meleeAccuracyInt.ToString() + "%";
        }

        if ((float)localPlayerStats.gunAccuracy == -1)
        {
            gunAccuracy.text = "--";
        }
        else
        {
            int gunAccuracyInt = (int)(float)localPlayerStats.gunAccuracy;
            gunAccuracy.text = gunAccuracyInt.ToString() + "%";
        }

        damageDone.text = localPlayerStats.syncDamageDone.ToString();
        copKills.text = localPlayerStats.syncNumberOfCopKills.ToString();
        deaths.text = localPlayerStats.syncNumberOfDeaths.ToString();

        bestKillStreak.text = localPlayerStats.syncBestKillStreak.ToString();

        carClosePasses.text = localPlayerStats.syncCloseCarPasses.ToString();
    }

    /// <summary>
    /// Each rank is reset to 0 first, so repeated refreshes do not accumulate counts from earlier
    /// calls.
    /// </summary>
    private void UpdateTrophies() 
    {
        averageRacePositionTrophy.rank = 0;
        playerKillsTrophy.rank = 0;
        bestRaceTimeTrophy.rank = 0;
        damageTrophy.rank = 0;
        copKillsTrophy.rank = 0;

        OnlineStats localPlayerStats = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.localPlayerOnlineStats;

        //for each player, increment all trophies by one if that player did better
        foreach (KeyValuePair<UnityEngine.Networking.NetworkInstanceId, RRActor> kv in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs)
        {
            MultiplayerActorController actor = kv.Value.myMultiplayerActorControllerScript;
            if (actor == null)
                continue;
            // Only other players on the local player's team are compared.
            if (actor.isLocalPlayer == true)
                continue;
            if (actor.myTeam != OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam)
                continue;

            // A lower average position is better, so a teammate with a smaller value pushes the
            // local trophy down a rank.
            if ((float)actor.localPlayerOnlineStats.averageRacePosition < (float)localPlayerStats.averageRacePosition)
            {
                averageRacePositionTrophy.rank++;
            }
            // A value of 99 forces rank 4, which hides the trophy. Because this is set inside the
            // loop, it only applies when at least one teammate is compared.
            if ((float)localPlayerStats.averageRacePosition == 99)
            {
                averageRacePositionTrophy.rank = 4;
            }

            // Kills compare the synced cumulative counts on the controllers, not the OnlineStats
            // fields.
            if (actor.syncCumulativeNumberOfKills > OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncCumulativeNumberOfKills)
            {
                playerKillsTrophy.rank++;
            }

            if (actor.localPlayerOnlineStats.syncNumberOfCopKills > localPlayerStats.syncNumberOfCopKills)
            {
                copKillsTrophy.rank++;
            }

            // A faster time is better; a teammate's 0 means no recorded time, and that does not
            // count as beating the local player.
            if (actor.localPlayerOnlineStats.syncBestRaceTime < localPlayerStats.syncBestRaceTime && actor.localPlayerOnlineStats.syncBestRaceTime != 0)
            {
                bestRaceTimeTrophy.rank++;
            }

            // With no local best time, the trophy is hidden whenever a teammate is compared.
            if (localPlayerStats.syncBestRaceTime == 0)
            {
                bestRaceTimeTrophy.rank = 4;
            }

            if (actor.localPlayerOnlineStats.syncDamageDone > localPlayerStats.syncDamageDone)
            {
                damageTrophy.rank++;
            }
        }

        //now going through trophies, the lowest will be gold, next is silver, next is bronze. if it's 3 or greater, no trophy
        foreach (TrophyDisplay trophyDisplay in allTrophyDisplays)
        {
            // Re-enabled first so that a trophy hidden by an earlier refresh can appear again.
            trophyDisplay.trophy.enabled = true;

            if (trophyDisplay.rank == 0)
            {
                trophyDisplay.trophy.sprite = goldTrophy;
            }
            else if (trophyDisplay.rank == 1)
            {
                trophyDisplay.trophy.sprite = silverTrophy;
            }
            else if (trophyDisplay.rank == 2)
            {
                trophyDisplay.trophy.sprite = bronzeTrophy;
            }
            else
            {
                trophyDisplay.trophy.enabled = false;
            }
        }
    }

    /// <summary>
    /// Hides one row. The slot must index into the team's array, which the callers' loops over the
    /// array length ensure.
    /// </summary>
    private void TurnOffUnusedPlayerSlots(int slot, OnlineMultiplayerController.MultiplayerTeam team)
    {
        PlayerStats [] scriptPlayerStatsArray;
        if(team == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM)
        {
            scriptPlayerStatsArray = bluePlayerStats;
        }
        else
        {
            scriptPlayerStatsArray = redPlayerStats;
        }
        scriptPlayerStatsArray[slot].username.enabled = false;
        scriptPlayerStatsArray[slot].placement.enabled = false;
        scriptPlayerStatsArray[slot].ping.enabled = false;
    }

    /// <summary>
    /// Enables and fills one row, since slots are reused between refreshes and may have been hidden
    /// earlier.
    /// </summary>
    private void FillInSlotsForTeamPlayer(MultiplayerActorController actor,int slotIndex,bool calledWithTabKey, OnlineMultiplayerController.MultiplayerTeam team)
    {
        if(actor == null)
        {
            return;
        }

        PlayerStats[] scriptPlayerStatsArray;
        if (team == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM)
        {
            scriptPlayerStatsArray = bluePlayerStats;
        }
        else
        {
            scriptPlayerStatsArray = redPlayerStats;
        }

       
        scriptPlayerStatsArray[slotIndex].username.enabled = true;
        scriptPlayerStatsArray[slotIndex].placement.enabled = true;
        scriptPlayerStatsArray[slotIndex].ping.enabled = true;

        scriptPlayerStatsArray[slotIndex].username.text = actor.syncSteamUsername;
        // DNF appears only on the final screen; the Tab view shows the current position plus 1
        // even for unfinished players.
        if (!actor.syncFinishedRace && !calledWithTabKey)
        {
            scriptPlayerStatsArray[slotIndex].placement.text = "DNF";
        }
        else
        {
            scriptPlayerStatsArray[slotIndex].placement.text = (actor.syncRacePosition + 1).ToString();
        }
        //calculate earned points
        int playerEarnedPoints = (actor.syncCumulativeNumberOfKills * OnlineMultiplayerController.Instance.pointsPerKill) - (actor.syncCumulativeSuicides * OnlineMultiplayerController.Instance.pointsTakenOffPerSuicide);
        if (actor.syncFinishedRace == true)
        {
            playerEarnedPoints = playerEarnedPoints + (actor.syncRacePositionPoints);
        }
        playerEarnedPoints += actor.syncCumulativeRacePositionPoints;

        //ping calculator
        int actorPing = (int)(actor.myPlayer_SyncPositionScript.syncLatencyOnThisComputer * 1000);
        scriptPlayerStatsArray[slotIndex].ping.text = actorPing.ToString();

        // Both branches set the style and color explicitly, because a reused slot may have held
        // the local player's bold, colored row on an earlier refresh.
        if (actor.isLocalPlayer)
        {
            scriptPlayerStatsArray[slotIndex].username.fontStyle = FontStyle.Bold;
            scriptPlayerStatsArray[slotIndex].placement.fontStyle = FontStyle.Bold;
            scriptPlayerStatsArray[slotIndex].ping.fontStyle = FontStyle.Bold;

            scriptPlayerStatsArray[slotIndex].username.color = localPlayerTextColor;
            scriptPlayerStatsArray[slotIndex].placement.color = localPlayerTextColor;
            scriptPlayerStatsArray[slotIndex].ping.color = localPlayerTextColor;
        }
        else
        {
            scriptPlayerStatsArray[slotIndex].username.fontStyle = FontStyle.Normal;
            scriptPlayerStatsArray[slotIndex].placement.fontStyle = FontStyle.Normal;
            scriptPlayerStatsArray[slotIndex].ping.fontStyle = FontStyle.Normal;

            scriptPlayerStatsArray[slotIndex].username.color = nonLocalPlayerTextColor;
            scriptPlayerStatsArray[slotIndex].placement.color = nonLocalPlayerTextColor;
            scriptPlayerStatsArray[slotIndex].ping.color = nonLocalPlayerTextColor;

        }
    }
}
