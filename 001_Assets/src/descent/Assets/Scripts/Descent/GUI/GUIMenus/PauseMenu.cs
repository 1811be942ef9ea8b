/*
 * Runs the pause menu in two layouts. Offline it shows mission details and the pausing player's
 * currency, and only that player can give input. Online it shows server and experience details,
 * team, kick and invite buttons, and an input-source slider, and all players can give input.
 * AttemptInitializeGUIPopup connects each button to its handler. Update watches the pausing
 * player's Back input and the keyboard pause key, and both lead to BackClicked, which hides the
 * menu and unpauses through RROverseer. The other handlers open option menus, restart, kick,
 * switch teams or quit, with a confirmation dialog where a choice is needed.
 */
using UnityEngine;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;

public class PauseMenu : GUIMenu
{

    /// <summary>
    /// Set true in Show and set false by BackClicked or by a completed quit. A declined quit leaves
    /// it true.
    /// </summary>
    public bool GameIsInPauseMenu { get; set; }

	//pause menu coming from storymode										
	[SerializeField]
	PlayerCurrencyDisplay	playerCurrencyDisplay;

	[SerializeField, PDHeader("Input")]
	GameObject				keyboardControlDisplay;
	[SerializeField]
	GameObject				controllerControlDisplay;

	[SerializeField, PDHeader("Button Grid")]
	UIGrid					buttonGrid;
	[SerializeField]
	GUIInteractable			putBackOnTrackButton;
	[SerializeField]
	GUIInteractable			videoOptionsButton;
	[SerializeField]
	GUIInteractable			soundOptionsButton;
	[SerializeField]
	GUIInteractable			inputOptionsButton;
	[SerializeField]
	GUIInteractable			retryButton;
	[SerializeField]
	GUIInteractable			kickPlayersButton;
	[SerializeField]
	GUIInteractable			switchTeamsButton;
	[SerializeField]
	GUIInteractable			inviteFriendsButton;
	[SerializeField]
	GUIInteractable			quitButton;	
	[SerializeField]
	LocalizedString			quitConfirmationText;

	[SerializeField, PDHeader("Mission Details")]
	GUIWorldMap				worldMap;
	[SerializeField]
	UILabel					missionTypeLabel;
	[SerializeField]
	UILabel					descriptionLabel;
	[SerializeField]
	UILabel					objectiveLabel;
	[SerializeField]
	UILabel					keyEnemiesLabel;
	[SerializeField]
	UILabel					keyWeaponsLabel;
	[SerializeField]
	UILabel					missionRewardLabel;

	[SerializeField, PDHeader("Multiplayer")]
	UILabel					titleLabel;
	[SerializeField]
	LocalizedString			onlineTitleText;
	[SerializeField]
	LocalizedString			offlineTitleText;
	[SerializeField]
	LocalizedString			serverDetailsString;	
	[SerializeField]
	LocalizedString			switchTeamsConfirmationText;
	[SerializeField]
	LocalizedString			switchTeamsNotificationText;
	[SerializeField]
	GameObject				missionInformationObject;
	[SerializeField]
	GameObject				multiplayerInformationObject;
	[SerializeField]
	UILabel					serverNameLabel;
	[SerializeField]
	UILabel					serverDetailsLabel;
	[SerializeField]
	UILabel					multiplayerGameModeDetailsLabel;
	[SerializeField]
	UILabel					playerLevelLabel;
	[SerializeField]
	UIProgressBar			playerExperienceProgressBar;
	[SerializeField]
	UILabel					playerExperienceLabel;
	[SerializeField]
	GUISlider				controllerSelectSlider;
	[SerializeField]
	UILabel					controllerSelectLabel;

	/// <summary>
	/// A static flag set after a successful put-back. Nothing in this class resets it.
	/// </summary>
	public static bool PutMeBackOnTheTrackHasBeenClicked = false;

	/// <summary>
	/// Index into the selection layer's playerStates that Update reads. Online Show does not
	/// reassign it, so it keeps its last offline value, or 0.
	/// </summary>
	int playerWhoPausedIndex;

	#region Initialization

	/// <summary>
	/// onClick assignments replace any earlier handler, while the slider handler is added with +=.
	/// </summary>
	protected override void AttemptInitializeGUIPopup()
	{
		base.AttemptInitializeGUIPopup();

		putBackOnTrackButton.onClick = PutBackOnTrackClicked;
		videoOptionsButton.onClick = VideoOptionsButtonClicked;
		soundOptionsButton.onClick = SoundOptionsButtonClicked;
		inputOptionsButton.onClick = InputOptionsButtonClicked;
		retryButton.onClick = RetryButtonClicked;						
		kickPlayersButton.onClick = KickPlayersButtonClicked;
		switchTeamsButton.onClick = SwitchTeamsButtonClicked;
		inviteFriendsButton.onClick = InviteFriendsButtonClicked;
		quitButton.onClick = QuitButtonClicked;
		controllerSelectSlider.onValueChange += ControllerSelectionChanged;
	}

	#endregion

	#region Showing/hiding

	protected override void Update()
	{
		base.Update();
		// Input is ignored while the panel is disabled or still fading in (alpha below 1).
		if (!enabled || panelAlpha.Value < 1f)
		{
			return;
		}

		GUIInputManager.SelectionLayer curLayer = GUIInputManager.CurrentSelectionLayer;
		//  Check for button press
		var curState = curLayer.playerStates[playerWhoPausedIndex];
		var input = curState.input.actions;
		if (input.Negative.Pressed)
		{
			BackClicked(playerWhoPausedIndex);
		}
		else
		{
			// KeyCode.A is only the initial value for TryParse. If the binding does not parse,
			// keycodeParsed is false and the key check is skipped. First throws if no binding is
			// named "Pause".
			KeyCode pauseKeycode = KeyCode.A;
			var pauseBinding = SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard.First(b => b.action == "Pause");
			bool keycodeParsed = EnumParseUtils<System.Enum>.TryParse<KeyCode>(pauseBinding.input, out pauseKeycode);
			// GetKeyUp fires on the frame the key is released.
			bool pausePressed = (keycodeParsed && UnityEngine.Input.GetKeyUp(pauseKeycode))
				|| (input.Negative != null && input.Negative.Pressed);
			if (pausePressed)
			{
				BackClicked(playerWhoPausedIndex);
			}
		}
	}

	public void Show()
	{
		GameIsInPauseMenu = true;
		RRPlayer player;
		// The offline branch sets visibility and the player, then falls through to the shared
		// offline setup after the if/else.
		if (!OnlineMultiplayerController .onlineModeOn)
		{
			player = RROverseer.Instance.PlayerWhoPaused;
			titleLabel.text = offlineTitleText.Value;
			missionInformationObject.SetActive(true);
			playerCurrencyDisplay.gameObject.SetActive(true);
			multiplayerInformationObject.SetActive(false);
			switchTeamsButton.gameObject.SetActive(false);
			kickPlayersButton.gameObject.SetActive(false);
			inviteFriendsButton.gameObject.SetActive(false);
			controllerSelectSlider.gameObject.SetActive(false);
		}
		else
		{
			// The slider gets 2 steps with a joystick and 1 without. A stored non-keyboard input
			// source forces 2 steps anyway, so that value 1 is valid.
			int numberOfJoysticks = RRUtility.NumberOfJoysticks();
			bool playerHasJoyStick = numberOfJoysticks != 0;
			if (playerHasJoyStick)
			{
				controllerSelectSlider.numberOfSteps = 2;
			}
			else
			{
				controllerSelectSlider.numberOfSteps = 1;
			}
			switchTeamsButton.gameObject.SetActive(true);
			kickPlayersButton.gameObject.SetActive(true);
			inviteFriendsButton.gameObject.SetActive(true);
			retryButton.gameObject.SetActive(false);
			putBackOnTrackButton.gameObject.SetActive(true);
			titleLabel.text = onlineTitleText.Value;
			missionInformationObject.SetActive(false);
			playerCurrencyDisplay.gameObject.SetActive(false);
			multiplayerInformationObject.SetActive(true);
			controllerSelectSlider.gameObject.SetActive(true);
			if (RROverseer.Instance.persistentOnlineData.playerInputSource == BradaNo.Tools.Input.InputSource.MouseAndKeyboard)
			{
				controllerSelectSlider.Value = 0;
			}
			else
			{
				controllerSelectSlider.Value = 1;
				controllerSelectSlider.numberOfSteps = 2;
			}
			serverNameLabel.text = OnlineMultiplayerController.Instance.myCustomNetworkManagerScript.serverName;
			serverDetailsLabel.text = string.Format(serverDetailsString.Value, OnlineMultiplayerController.Instance.numberOfRoundsToWinBeforeRaceRestarts);
			int requiredExp = OnlineMultiplayerController.Instance.myOnlineExperienceGainScript.ExperienceToGainPerLevel(SavedDataManager.CurrentProfileSettings.onlinePlayerLevel);
			int currExp = SavedDataManager.CurrentProfileSettings.onlinePlayerExperience;
			playerExperienceLabel.text = currExp.ToString() + "/" + requiredExp.ToString();
			// The fraction of the level reached, for example 150 of 400 gives 0.375.
			playerExperienceProgressBar.value = (float)currExp / requiredExp;
			playerLevelLabel.text = SavedDataManager.CurrentProfileSettings.onlinePlayerLevel.ToString();
			// AllInput lets every player drive the menu. The return skips the offline mission
			// setup below.
			ShowInternal(null, AllInput, true);
			buttonGrid.Reposition();
			return;
		}
		//offline
		playerWhoPausedIndex = 0;
		int index = RRGameMode.Current.Players.IndexOf(player);
		if (index != -1)
		{
			playerWhoPausedIndex = index;
		}

		playerCurrencyDisplay.Initialize(playerWhoPausedIndex);
		playerCurrencyDisplay.RefreshDisplay();

		worldMap.RefreshDisplay();

		RRMission curMission = RRGameMode.Current.CurrentMission;
		missionTypeLabel.text = RRMission.GetLocalizedTypeName(curMission.MissionType);
		descriptionLabel.text = curMission.DescriptionLong.Value;
		objectiveLabel.text = curMission.DescriptionShort.Value;
		keyEnemiesLabel.text = "NOT YET IMPLEMENTED";
		keyWeaponsLabel.text = "NOT YET IMPLEMENTED";
		missionRewardLabel.text = string.Format(I2.Loc.ScriptLocalization.Misc.CashAmountFormat, curMission.MoneyReward);

		bool isKeyboardInput = player.inputSource == BradaNo.Tools.Input.InputSource.MouseAndKeyboard;
		keyboardControlDisplay.SetActive(isKeyboardInput);
		controllerControlDisplay.SetActive(!isKeyboardInput);

		bool isRetryable = RRGameMode.Current.GameType == RRGameMode.Type.QuickRace;
		retryButton.gameObject.SetActive(isRetryable);

		// Only the pausing player's entry is true. The array has 5 entries, so the index must be
		// below 5.
		bool[] playerAllowInput = new bool[5];
		playerAllowInput[playerWhoPausedIndex] = true;
		ShowInternal(null, playerAllowInput, true);

		buttonGrid.Reposition();

		CursorUtility.SetVisibility(true, false);
	}

	/// <summary>
	/// Clears the pause flag, hides the popup and nav bar, and unpauses with 0.25 as the last
	/// argument.
	/// </summary>
	protected override void BackClicked(int playerIndex)
	{
		GameIsInPauseMenu = false;

		HideGUIPopup(true);
		GUIManager.NavBar.Hide();
		RROverseer.Instance.SetPauseState(false, null, 0.25f);
	}

	private void PutBackOnTrackClicked(int playerIndex)
	{
		RRPlayer player = RROverseer.Instance.PlayerWhoPaused;
		// Puts the bike back only when the rider is still on it and alive. The menu closes in
		// every case.
		if (!player.actor.Bike.IsKnockedOffBike && player.actor.HealthTracker.isAlive)
		{
			player.actor.Bike.PutThisBikerBackOnTheTrack(true);
			PutMeBackOnTheTrackHasBeenClicked = true;
		}
		BackClicked(playerIndex);
	}

	private void VideoOptionsButtonClicked(int playerIndex)
	{
		GUIManager.VideoOptionsMenu.Show();
	}
	private void SoundOptionsButtonClicked(int playerIndex)
	{
		GUIManager.SoundOptionsMenu.Show();
	}
	private void InputOptionsButtonClicked(int playerIndex)
	{
		GUIManager.InputOptionsMenu.Show();
	}
	/// <summary>
	/// Retry does nothing online. Offline it closes and unpauses the menu before restarting the
	/// mission.
	/// </summary>
	private void RetryButtonClicked(int playerIndex)
	{
		if (OnlineMultiplayerController .onlineModeOn)
		{
			return;
		}
		BackClicked(playerIndex);

		RRGameMode.Current.RestartMission();
	}

	private void KickPlayersButtonClicked(int playerIndex)
	{
		// Lists teammates on the local actor's team, excluding the local actor, and passes them to
		// the kick menu.
		var allPlayers = OnlineMultiplayerController .Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Values.ToList();

		var teamMates = allPlayers.Where(p => p.myMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController .Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam && p != OnlineMultiplayerController .Instance.localActorOnThisComputer).ToArray();

		GUIManager.KickPlayersMenu.Initialize(teamMates);

		GUIManager.KickPlayersMenu.Show();
	}

	private void SwitchTeamsButtonClicked(int playerIndex)
	{

		// After a yes, a notice is shown. When that notice is closed, the pause menu reopens and
		// the local actor asks the server for a team change at the end of the race.
		GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, switchTeamsConfirmationText.Value, null, null, null, (response) =>
		{
			if (response == ConfirmationDialog.Response.Affirmative)
			{
				GUIManager.ConfirmationDialog.Show(playerIndex, switchTeamsNotificationText.Value, null, null, () =>
				{
					GUIManager.PauseMenu.Show();
					OnlineMultiplayerController .Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellServerIWantToChangeTeamAtEndOfRace();
				});
			}
		});
	}

	private void InviteFriendsButtonClicked(int obj)
	{
		// Returns early in the editor, so no invite menu opens there.
		if (UnityEngine.Application.isEditor)
		{ 
			return;
		}
		MultiplayerInviteManager.ShowInviteMenu();
	}

	/// <summary>
	/// Online: after a yes it unpauses, hides, marks the disconnect as intentional and disconnects.
	/// Offline outside quick race: after a yes it stops story dialogue and quits. In quick race it
	/// quits at once with no dialog.
	/// </summary>
	private void QuitButtonClicked(int playerIndex)
	{

		if (OnlineMultiplayerController.onlineModeOn)
		{

			GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, quitConfirmationText.Value, null, null, null, (response) =>
			{
				if (response == ConfirmationDialog.Response.Affirmative)
				{
					RROverseer.Instance.SetPauseState(false, null, 0.25f);

					HideGUIPopup(false);

					OnlineMultiplayerController.playerWasDisconnectedIntentionally = true;
					OnlineMultiplayerController.Instance.DisconnectFromServer();
					GameIsInPauseMenu = false;
				}
			});

			return;
		}

		if (RRGameMode.Current.GameType != RRGameMode.Type.QuickRace)
		{
			//  Show confirmation menu
			GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, quitConfirmationText.Value, null, null, null, (response) =>
			{
				if (response == ConfirmationDialog.Response.Affirmative)
				{
					StoryMissionDialogueManager.ActiveStoryDialogueManager.StopAllDialogue();

					HideGUIPopup(false);

					RRGameMode.Current.PlayerQuit();
					GameIsInPauseMenu = false;
				}
			});

		}
		else
		{
			HideGUIPopup(false);
			RRGameMode.Current.PlayerQuit();
			GameIsInPauseMenu = false;
		}
	}

	void ControllerSelectionChanged(int playerIndex)
	{
		// The stored input source is set before switching to keyboard, but after switching to
		// joystick. In the joystick case it copies the player's resulting inputSource.
		if (controllerSelectSlider.Value == 0) // M_K control selected
		{
			RROverseer.Instance.persistentOnlineData.playerInputSource = BradaNo.Tools.Input.InputSource.MouseAndKeyboard;
			controllerSelectLabel.text = I2.Loc.ScriptLocalization.GUI.InputToggleM_K;
			OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.SetControlMethod(ControlMethod.MouseAndKeyboard);
			keyboardControlDisplay.SetActive(true);
			controllerControlDisplay.SetActive(false);
		}
		else
		{
			controllerSelectLabel.text = I2.Loc.ScriptLocalization.GUI.InputToggleController;
			OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.SetControlMethod(ControlMethod.Joystick);
			RROverseer.Instance.persistentOnlineData.playerInputSource = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.inputSource;
			keyboardControlDisplay.SetActive(false);
			controllerControlDisplay.SetActive(true);
		}
	}

	#endregion

}
