/*
 * Shows the end-of-round team results screen for online multiplayer. Initialize runs once and
 * builds three stats per team, each a delegate that reads a synced team total, plus a row item
 * placed in the red or blue grid. Show refreshes every row through those delegates and fills in
 * the round dots, the local player's place and kill scores, and the trophies. It then starts a
 * coroutine that reveals the newest round win and the stat rows one pair at a time. Show
 * deliberately displays the winning team's score one lower and hides its newest dot, so the
 * coroutine can reveal them after the title animation plays. CloseResultsPopup hides the rows
 * again and turns the in-game player points back on.
 */
using System;
using System.Collections;
using UnityEngine;
using I2.Loc;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
using BradaNo.Tools;
using UnityEngine.UI;

public class GUIMultiplayerStats : GUIMenu
{
	/// <summary>
	/// Set true when the reveal coroutine starts and cleared only when the hide completes.
	/// </summary>
	private bool isShowing;
	[Serializable]
	public class MissionStat
	{
		public string key;
		public string valueTotal;
		public Color keyColor;
		public Color valueColor;
		/// <summary>
		/// Called on each Show to read the current synced team value; returns an empty string when
		/// there is no OnlineMultiplayerController instance.
		/// </summary>
		public Func<string> obtainNewValue;
		/// <summary>
		/// Row shown for this stat. For redStats[0] it is the serialized template itself; every
		/// other row is a clone of it.
		/// </summary>
		public GUIMultiplayerStatListItem listItem;
	}

	#region Fields

	[SerializeField]
	private UILabel roundCompleteLabel;
	[SerializeField]
	private LocalizedString roundCompleteStringFormat;

	/// <summary>
	/// Template row. It becomes the first red row and is cloned for the other red and all blue
	/// rows.
	/// </summary>
	[SerializeField]
	private GUIMultiplayerStatListItem listItem;
	[SerializeField]
	private UIGrid blueGrid;
	[SerializeField]
	private UIGrid redGrid;

	[SerializeField]
	private UILabel blueScore;
	[SerializeField]
	private UILabel redScore;

	[SerializeField]
	private Animator animator;
	/// <summary>
	/// Both delays are counted in unscaled real time inside the reveal coroutine, not with
	/// WaitForSeconds.
	/// </summary>
	[SerializeField]
	private float delayAfterTitle;
	[SerializeField]
	private float delayAfterStat;

	/// <summary>
	/// One animated round-win dot per slot, indexed by round. Each dot's coloured sprite is its
	/// second child (GetChild(1)), and it is made transparent rather than disabled when the round
	/// is not won.
	/// </summary>
	[SerializeField]
	private Animator[] redWins;
	[SerializeField]
	private Animator[] blueWins;

	/// <summary>
	/// Indexed like redWins and blueWins. Slots beyond the number of rounds needed to win have
	/// their outline and fill turned off in Show.
	/// </summary>
	[SerializeField]
	private UISprite[] BlueTeamDotOutlines;
	[SerializeField]
	private UISprite[] RedTeamDotOutlines;
	[SerializeField]
	private UISprite[] BlueTeamDotFills;
	[SerializeField]
	private UISprite[] RedTeamDotFills;
	// Initialized in Initialize function
	private MissionStat[] redStats;
	private MissionStat[] blueStats;
	/// <summary>
	/// Guards Initialize so the rows are created and cloned only once, even if
	/// AttemptInitializeGUIPopup runs again.
	/// </summary>
	private bool IsInitialized = false;

	#endregion
	#region ColorsAndLabels

	[Serializable]
	private class StatColorHolder
	{
		public Color statNameColor = Color.white;
		public Color statValueColor = Color.white;
	}

	[SerializeField]
	StatColorHolder RedPlaceScore;
	[SerializeField]
	StatColorHolder RedKillScore;
	[SerializeField]
	StatColorHolder RedTotalScore;
	[SerializeField]
	StatColorHolder BluePlaceScore;
	[SerializeField]
	StatColorHolder BlueKillScore;
	[SerializeField]
	StatColorHolder BlueTotalScore;

	[SerializeField]
	private UILabel playerRacePositionScore;
	[SerializeField]
	private UILabel playerKillsScore;

	[SerializeField]
	private UILabel playerRacePositionLabel;
	[SerializeField]
	private UILabel playerKillsLabel;

	[SerializeField]
	private UISprite placeTrophy;
	[SerializeField]
	private UISprite killsTrophy;

	#endregion
	public Color redColor;
	public Color blueColor;

	#region Initialization
	public void Show(Action onHide)
	{
		// If there is a current popup open, it means that the game is in a weird state 
		// (like a quit popup was open when a round ends). Hide any other system menu to
		// make sure that this one has complete control of input and visibility.
		if (GUIPopup.CurrentPopup != null)
		{
			if (GUIPopup.CurrentPopup is ConfirmationDialog)
			{
				(GUIPopup.CurrentPopup as ConfirmationDialog).Dismiss();
			}
			else
			{
				// no care giver, but call things that we know we need to clear visibility and stuff
				GUIPopup.CurrentPopup.HideGUIPopup(true);
			}
		}

		// Resets the title animation so that each Show replays it from the start once the
		// coroutine fires "Play".
		animator.SetTrigger("Reset");
        ShowInternal(onHide, GUIPopup.SystemInputOnly);


        // Relies on Initialize having built both arrays. It indexes blueStats with the red index,
        // so the two arrays must stay the same length, which is three each here.
        for (int i = 0; i < redStats.Length; ++i) {
            // Obtain new value by delegate
            string newRedValue = redStats[i].obtainNewValue();
            // Update value/refresh in list

            redStats[i].listItem.UpdateValue(newRedValue);

            string newBlueValue = blueStats[i].obtainNewValue();
            blueStats[i].listItem.UpdateValue(newBlueValue);
        }


        if (OnlineMultiplayerController.onlineModeOn) {

			int redTeamRoundsWon = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamRoundsWon;
			int blueTeamRoundsWon = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamRoundsWon;
			redScore.text = redTeamRoundsWon.ToString();
			blueScore.text = blueTeamRoundsWon.ToString();
            // The round number in the title is the total number of rounds won by both teams, for
            // example 2 red plus 1 blue gives 3.
            roundCompleteLabel.text = string.Format(roundCompleteStringFormat.Value, redTeamRoundsWon + blueTeamRoundsWon);

			// Update Teamicons
			for (int i = 0; i < redWins.Length; i++) {
				if (OnlineMultiplayerController.Instance == null) {
					break;
				}
				// Turns the dot animators off so the static colours set below stay in place. The
				// coroutine re-enables only the newest win's animator.
				redWins[i].enabled = false;
				blueWins[i].enabled = false;
                // Dots below the team's win count get the full team colour and the rest get the
                // same colour at alpha 0. For example, with 2 red wins, slots 0 and 1 are red and
                // slot 2 onward is invisible.
                if (i < redTeamRoundsWon) 
                {
					redWins[i].transform.GetChild(1).GetComponent<UISprite>().color = redColor;
				} 
                else 
                {
					redWins[i].transform.GetChild(1).GetComponent<UISprite>().color = new Color(redColor.r, redColor.g, redColor.b, 0f);
				}
				if (i < blueTeamRoundsWon) 
                {
					blueWins[i].transform.GetChild(1).GetComponent<UISprite>().color = blueColor;
				} 
                else 
                {
					blueWins[i].transform.GetChild(1).GetComponent<UISprite>().color = new Color(blueColor.r, blueColor.g, blueColor.b, 0f);
				}

                
                // Hides dot slots past the win target. If three rounds are needed to win, slots 3
                // and up lose their outline and fill.
                if (i > OnlineMultiplayerController.Instance.numberOfRoundsToWinBeforeRaceRestarts - 1) {
                    RedTeamDotOutlines[i].enabled = false;
                    RedTeamDotFills[i].enabled = false;
                    BlueTeamDotOutlines[i].enabled = false;
                    BlueTeamDotFills[i].enabled = false;
                }
			}

			// For the team that won the last race, the newest dot (rounds won minus one) is hidden
			// again and its score is shown one lower. For example, red with 2 wins shows "1" and a
			// clear slot 1 until MissionStatAnimations restores "2" and colours slot 1.
			if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncLastRaceWinner == 0) { // Red Wins
				redWins[OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamRoundsWon - 1].transform.GetChild(1).GetComponent<UISprite>().color = new Color(redColor.r, redColor.g, redColor.b, 0f);
				redScore.text = (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamRoundsWon - 1).ToString();
			} else if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncLastRaceWinner == 1) { // Blue Wins
				blueWins[OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamRoundsWon - 1].transform.GetChild(1).GetComponent<UISprite>().color = new Color(blueColor.r, blueColor.g, blueColor.b, 0f);
				blueScore.text = (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamRoundsWon - 1).ToString();
			}

			// Update Textscores
			MultiplayerActorController mpac = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript;
			playerRacePositionScore.text = mpac.syncRacePositionPoints.ToString();

			// The synced position is zero-based, so 1 is added before turning it into ordinal
			// text.
			int realRacePosition = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncRacePosition + 1;
			playerRacePositionLabel.text = LocalizationUtility.GetOrdinal(realRacePosition);
            // Kill points are kills times points per kill, minus suicides times the suicide
            // penalty, and never drop below zero. For example, 3 kills at 100 and 2 suicides at 50
            // give 200, while 0 kills and 1 suicide give 0 rather than -50.
            int earnedKillPoints = mpac.syncNumberOfKills * OnlineMultiplayerController.Instance.pointsPerKill - mpac.syncNumberOfSuicides * OnlineMultiplayerController.Instance.pointsTakenOffPerSuicide;
			if (earnedKillPoints < 0) {
				earnedKillPoints = 0;
			}
			playerKillsScore.text = earnedKillPoints.ToString();
			playerKillsLabel.text = string.Format(ScriptLocalization.GUI_Multiplayer.KillsFormat, mpac.syncNumberOfKills);

			OnlineStats localStats = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.localPlayerOnlineStats;

			// Find out if local player has best kills in team
			int placeWorse = 0;
			int killsWorse = 0;
			foreach (var kvp in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs) {
				MultiplayerActorController activePlayerController = kvp.Value.myMultiplayerActorControllerScript;
				if (activePlayerController == null) {
					continue;
				}

				// Disregard local player
				if (activePlayerController.isLocalPlayer == true) {
					continue;
				}

				// Only teammates of the local player are compared, so the trophies reflect the
				// player's rank within their own team.
				if (activePlayerController.myTeam != OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam ) {
					continue;
				}

				if (activePlayerController.syncNumberOfKills > OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncNumberOfKills) {
					killsWorse++;
				}

				// A lower average race position is better, so each teammate with a smaller average
				// pushes the local player down one place.
				if ((float)activePlayerController.localPlayerOnlineStats.averageRacePosition < (float)localStats.averageRacePosition) {
					placeWorse++;
				}
			}

			// A count of 0, 1 or 2 picks the 1st, 2nd or 3rd trophy. With three or more players
			// ahead, no branch runs and the sprite keeps whatever it showed before.
			if (placeWorse == 0) {
				placeTrophy.spriteName = "icon_trophy_1st_large";
			} else if (placeWorse == 1) {
				placeTrophy.spriteName = "icon_trophy_2nd_large";
			} else if (placeWorse == 2) {
				placeTrophy.spriteName = "icon_trophy_3rd_large";
			}

			if (killsWorse == 0) {
				killsTrophy.spriteName = "icon_trophy_1st_large";
			} else if (killsWorse == 1) {
				killsTrophy.spriteName = "icon_trophy_2nd_large";
			} else if (killsWorse == 2) {
				killsTrophy.spriteName = "icon_trophy_3rd_large";
			}

			// Turns off the in-game player points while the results show. CloseResultsPopup turns
			// them back on.
			OnlineMultiplayerController.Instance.ToggleGUIPoints_client(false);
		}
        // Runs for offline mode too, although the coroutine reads
        // OnlineMultiplayerController.Instance directly.
        StartStatAnimation();
    }
    
    private void StartStatAnimation()
    {
        // Starts the coroutine on the shared MonoBehaviourProxy rather than on this component.
        MonoBehaviourProxy.Instance.StartCoroutine(MissionStatAnimations());
    }

	protected override void AttemptInitializeGUIPopup()
	{
		// Builds the stat rows before the base popup setup runs.
		Initialize();
		base.AttemptInitializeGUIPopup();
	}



	public void Initialize()
	{
		if (IsInitialized == true) { return; } // Only want to initialize once
		IsInitialized = true;

		////////// Initializing the stat arrays
		
		// Initialize red stats
		redStats = new MissionStat[3];
        // Each team's three rows are place points, kill points and total points, in that order.
        // The red and blue entries differ only in their colours and in which synced field the
        // delegate reads.
        redStats[0] = new MissionStat
		{
			key = ScriptLocalization.GUI_Multiplayer.TeamRacePlacementScore,
			valueTotal = string.Empty,
            keyColor = this.RedPlaceScore.statNameColor,
            valueColor= this.RedPlaceScore.statValueColor,
			obtainNewValue = () =>
			{
				return OnlineMultiplayerController.Instance != null
					? OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamRacePositionPoints.ToString()
					: string.Empty;
			}
		};
		redStats[1] = new MissionStat
		{
			key = ScriptLocalization.GUI_Multiplayer.TeamKillScore,
			valueTotal = string.Empty,
            keyColor = this.RedKillScore.statNameColor,
            valueColor = this.RedKillScore.statValueColor,
			obtainNewValue = () =>
			{
				return OnlineMultiplayerController.Instance != null
					? OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamKillPoints.ToString()
					: string.Empty;
			}
		};
		redStats[2] = new MissionStat
		{
			key = ScriptLocalization.GUI_Multiplayer.TtoalScore,
			valueTotal = string.Empty,
            keyColor = this.RedTotalScore.statNameColor,
            valueColor = this.RedTotalScore.statValueColor,
			obtainNewValue = () =>
			{
				return OnlineMultiplayerController.Instance != null
					? OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamEarnedPoints.ToString()
					: string.Empty;
			}
		};

        // Initialize blue stats
        blueStats = new MissionStat[3];

        blueStats[0] = new MissionStat
		{
			key = ScriptLocalization.GUI_Multiplayer.TeamRacePlacementScore,
			valueTotal = string.Empty,
			keyColor = this.BluePlaceScore.statNameColor,
			valueColor = this.BluePlaceScore.statValueColor,
			obtainNewValue = () =>
			{
				return OnlineMultiplayerController.Instance != null
					? OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamRacePositionPoints.ToString()
					: string.Empty;
			}
		};
		blueStats[1] = new MissionStat
		{
			key = ScriptLocalization.GUI_Multiplayer.TeamKillScore,
			valueTotal = string.Empty,
			keyColor = this.BlueKillScore.statNameColor,
			valueColor = this.BlueKillScore.statValueColor,
			obtainNewValue = () =>
			{
				return OnlineMultiplayerController.Instance != null
					? OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamKillPoints.ToString()
					: string.Empty;
			}
		};
		blueStats[2] = new MissionStat
		{
			key = ScriptLocalization.GUI_Multiplayer.TtoalScore,
			valueTotal = string.Empty,
			keyColor = this.BlueTotalScore.statNameColor,
			valueColor = this.BlueTotalScore.statValueColor,
			obtainNewValue = () =>
			{
				return OnlineMultiplayerController.Instance != null
					? OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamEarnedPoints.ToString()
					: string.Empty;
			}
		};

		
		//////////////// Initializing the Stat items
		
		
		// Set up first items as 'dot-items' that instantiate the rest.
		redStats[0].listItem = listItem;
		// The template is initialized and moved into the red grid first, so the clones made below
		// copy an already-initialized row.
		InitializeItem(true, redStats[0].listItem, 0);
		for (int i = 1; i < redStats.Length; ++i) {
			// Clone the initial dot item, and initialize it
			redStats[i].listItem = Instantiate(listItem);
			InitializeItem(true, redStats[i].listItem, i);
		}

        for (int i = 0; i < blueStats.Length; ++i) {
			blueStats[i].listItem = Instantiate(listItem);
			InitializeItem(false, blueStats[i].listItem, i);
		}

		// Both grids use the template's height as cell height, so every row is spaced the same
		// before they are repositioned.
		redGrid.cellHeight = blueGrid.cellHeight = listItem.Height;
		redGrid.Reposition();
		blueGrid.Reposition();

		// All rows start hidden. The reveal coroutine switches them on one pair at a time, and
		// CloseResultsPopup hides them again.
		for (int a = 0; a < redStats.Length; ++a) {
			redStats[a].listItem.gameObject.SetActive(false);
			blueStats[a].listItem.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Parents the row to the red or blue grid, resets its local transform so the grid alone
	/// decides its placement, and fills it with its stat's key, colours and a placeholder value of
	/// "0".
	/// </summary>
	void InitializeItem(bool isRed, GUIMultiplayerStatListItem item, int statsIndex) {
		if (item != null) {

			item.transform.SetParent(isRed ? redGrid.transform : blueGrid.transform);
			item.transform.localPosition = Vector3.zero;
			item.transform.localRotation = Quaternion.identity;
			item.transform.localScale = Vector3.one;

			if (isRed) {
				item.Initialize(redStats[statsIndex].key, redStats[statsIndex].keyColor, "0", redStats[statsIndex].valueColor);
			} else {
				item.Initialize(blueStats[statsIndex].key, blueStats[statsIndex].keyColor, "0", blueStats[statsIndex].valueColor);
			}

		}
	}

	 /// <summary>
	 /// The timing has four parts: 0.75 s scaled by Time.timeScale, then 0.5 s of RealTime, then
	 /// another scaled 0.5 s, and only then are the newest win and the full scores revealed.
	 /// </summary>
	 private IEnumerator MissionStatAnimations()
    {
		isShowing = true;
        yield return new WaitForSeconds(0.75f);
        animator.SetTrigger("Play");

        float timer = 0;
        while (timer < 0.5f)
        {
            yield return null;
            timer += RealTime.deltaTime;
        }
        yield return new WaitForSeconds(0.5f);



		// Restores the real round totals that Show had reduced by one for the last race's winner.
		int redTeamRoundsWon = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncRedTeamRoundsWon;
		int blueTeamRoundsWon = OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncBlueTeamRoundsWon;
		redScore.text = redTeamRoundsWon.ToString();
		blueScore.text = blueTeamRoundsWon.ToString();


		if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncLastRaceWinner == 0) { // Red Wins
			// Re-enables the newest win dot's animator, replays it from "Reset" and gives its
			// sprite the full team colour, which undoes the transparency set in Show.
			redWins[redTeamRoundsWon - 1].enabled = true;
			redWins[redTeamRoundsWon - 1].SetTrigger("Reset");
			redWins[redTeamRoundsWon - 1].transform.GetChild(1).GetComponent<UISprite>().color = redColor;
		} else if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncLastRaceWinner == 1) { // Blue Wins
			blueWins[blueTeamRoundsWon - 1].enabled = true;
			blueWins[blueTeamRoundsWon - 1].SetTrigger("Reset");
			blueWins[blueTeamRoundsWon - 1].transform.GetChild(1).GetComponent<UISprite>().color = blueColor;
		}

        timer = 0;
        while (timer < delayAfterTitle)
        {
            yield return null;
            timer += RealTime.deltaTime;
        }

        // Reveals each red row with the blue row at the same index, then waits delayAfterStat.
        // With 3 rows and 0.4 s that adds about 1.2 s after the title delay.
        for (int i = 0; i < redStats.Length; i++)
        {
            redStats[i].listItem.gameObject.SetActive(true);
            blueStats[i].listItem.gameObject.SetActive(true);
            timer = 0;
            while (timer < delayAfterStat)
            {
                yield return null;
                timer += RealTime.deltaTime;
            }
        }
    }

	public void CloseResultsPopup()
	{
		HideGUIPopup(false);
		// Only the red rows get their animator reset here. Every row is deactivated so the next
		// Show reveals them again from hidden.
		for (int i = 0; i < redStats.Length; i++) {
			redStats[i].listItem.gameObject.SetActive(false);
			blueStats[i].listItem.gameObject.SetActive(false);
			redStats[i].listItem.animator.SetTrigger("Reset");
		}
		// The grids are repositioned after the rows are hidden.
		redGrid.Reposition();
		blueGrid.Reposition();

		///////////// Toggle back on Player Points
		OnlineMultiplayerController.Instance.ToggleGUIPoints_client(true);
	}

	protected override void GUIPopupHideCompleted()
	{
		// Clears isShowing only once the base hide has finished, not when the close is requested.
		base.GUIPopupHideCompleted();
		isShowing = false;
	}

	#endregion
}
