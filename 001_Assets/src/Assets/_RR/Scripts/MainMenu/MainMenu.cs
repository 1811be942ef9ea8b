/*
 * Runs the main menu. It wires each button to a handler and, on every show, resets Campaign Plus
 * and the online button and picks the campaign label. Campaign Plus opens only once the profile
 * has beaten the campaign. The online button stays disabled until holding F1 or the
 * CheckIfOnlineShouldBeEnabled web request enables it. Game-mode buttons set RRGameMode and, if
 * that is accepted, show a loading screen whose completion starts a playthrough.
 * GUIPopupShowCompleted reads and clears the OnlineMultiplayerController flags to explain why the
 * player left an online game. Steam invites arrive on the command line in Start or through the
 * static recievedSteamInvite flag.
 */
using BradaNo.Tools;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using Debug=UnityEngine.Debug;

public class MainMenu : GUIMenu
{
	[SerializeField]
	private LocalizedString campaignPlusLockedTooltipText;
	
	[SerializeField]
	private LocalizedString classicModeTooltipText;
	
	[SerializeField]
	private LocalizedString campaignButtonLabelText;
	
	[SerializeField]
	private LocalizedString campaignContinueButtonLabelText;
	
	[SerializeField]
	private GUIInteractable campaignButton;
	
	[SerializeField, FormerlySerializedAs("campaignButtonText")]
	private UILabel campaignButtonLabel;

	[SerializeField]
	private GUIInteractable campaignPlusButton;

	[SerializeField]
	private GUIInteractable classicModeButton;

	[SerializeField]
	private GUIInteractable onlineModeButton;

	[SerializeField]
	private GUIInteractable mainOptionsButton;

	[SerializeField]
	private GUIInteractable exitButton;
	
	[SerializeField]
	private MainMenuLevelSelect levelSelectMenu;

	[SerializeField]
	private MainMenuFindServerPopup findServerPopup;

	[Tooltip("We keep this reference to change the text of the online option in the main menu when it's disabled from our backend server."), SerializeField]
	private UILabel onlineTextLabel;

	/// <summary>
	/// Taken from GUIManager.TooltipPool during Show and returned in GUIPopupHideCompleted. The
	/// selection handlers use it, so they need Show to have run first.
	/// </summary>
	private GUITooltip tooltip;

    public void Start()
    {
        //We check the command line args here. Using Steam, the invite string will be automatically appended to the game launch command
        var args = System.Environment.GetCommandLineArgs();
        // args[0] is the executable path, so an invite launch looks like "game +connect_lobby
        // <id>": three elements with args[1] holding the marker.
        if (args.Length > 2 && args[1].Contains("+connect_lobby"))
        {
            Debug.Log("Invite received outside game");
            findServerPopup.JoinSteamInviteFromMainMenu();
        }
        //We need to make sure that the bool that dictates whether we're a server when we come to the second level of multiplayer is false.
        OnlineMultiplayerController.thisComputerCannotBeServer = true;

        OnlineMultiplayerController.ResetOnlineMode();
    }

    //This is called via delegate from the Steam class when we receive an onGameRichPresence join
    public static void ActOnSteamInvite()
    {
        //We need to set the system back to gui mode before we head ons
        Manager<RROverseer>.Instance.SetPauseState(false, null, 0.25F);

        var findServerPop = new MainMenuFindServerPopup();
        findServerPop.JoinSteamInviteFromMainMenu();
    }

    protected override void AttemptInitializeGUIPopup()
	{
		base.AttemptInitializeGUIPopup();

		// These are plain assignments, so each replaces any earlier handler rather than adding
		// another.
		campaignButton.onClick = CampaignButtonClicked;
        classicModeButton.onClick = ClassicModeButtonClicked;
        classicModeButton.onSelect = ClassicModeButtonSelected;
        
		onlineModeButton.onClick = OnlineButtonClicked;

		mainOptionsButton.onClick = OptionsButtonClicked;
		exitButton.onClick = ExitButtonClicked;

		// The child popups are initialized here, so their buttons and server finder are set up
		// before Campaign or Online can open them.
		levelSelectMenu.InitializeGUIPopup();
		findServerPopup.InitializeGUIPopup();
	}

	public void Show(bool fast = false)
	{
		// hasBeatenCampaign decides whether Campaign Plus is playable. In each branch exactly one
		// of onSelect and onClick is set.
		var triggerActive = SavedDataManager.CurrentProfileSave.hasBeatenCampaign;
		
		if (triggerActive)
		{
			campaignPlusButton.IsPressable = true;
			campaignPlusButton.IsClickable = true;
			campaignPlusButton.onSelect = null;
			campaignPlusButton.onClick = CampaignPlusButtonClicked;
		}
		else
		{
			campaignPlusButton.IsPressable = false;
			campaignPlusButton.IsClickable = false;
			// While locked, the button only reacts to selection, which shows the locked tooltip.
			campaignPlusButton.onSelect = CampaignPlusButtonSelected;
			campaignPlusButton.onClick = null;
		}
		
		ShowInternal(null, SystemInputOnly, fast);

		// A tooltip is fetched only when the field holds none, so repeated shows reuse it until
		// hiding recycles it.
		if (!tooltip)
			tooltip = GUIManager.TooltipPool.GetFree();

		//Change campaign text if we have a crash restore state
		if (SavedDataManager.CurrentProfileSave.crashRestoreState != null)
		{
		    campaignButtonLabel.text = campaignContinueButtonLabelText.Value;
		}
		else
		{
		    campaignButtonLabel.text = campaignButtonLabelText.Value;
        }

		// Acts on a Steam invite that was flagged before this menu was shown.
		if (MainMenuFindServerPopup.recievedSteamInvite)
		{
		    ActOnSteamInvite();
		}
		
        // Online starts disabled on every show. Only F1 held at this moment or the server check
        // enables it.
        onlineModeButton.IsClickable = false;
		onlineModeButton.IsPressable = false;
		          

		if (UnityEngine.Input.GetKey(KeyCode.F1))
		{
		    Debug.LogWarning("Secret code entered!! Online button defaults to on!");
            onlineModeButton.IsClickable = true;
            onlineModeButton.IsPressable = true;
        }
		else if(Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer  || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
		{
		    // The web check runs in the editor and in the three desktop players. Other platforms
		    // keep online off.
		    this.StartCoroutine(CheckIfOnlineShouldBeEnabled());
        } 
		else
		{
            Debug.Log("Skipping online multiplayer check because not running windows or osx or linux!  Online mode defaulted to off!");
        }

        //Clear out the persistent online data from previous online sessions when we load into the main menu
        Manager<RROverseer>.Instance.persistentOnlineData.Clear();

		OnlineMultiplayerController.ResetOnlineMode();
		
	}

    IEnumerator CheckIfOnlineShouldBeEnabled()
    {
        // The base address comes from the RR_WEB_SERVER environment variable, with a built-in
        // default when it is unset.
        var entryPointUrl = (System.Environment.GetEnvironmentVariable("RR_WEB_SERVER") ?? "http://203.0.113.10") + "/roadRedemption/multiplayer.php";
        
        var www = new WWW(entryPointUrl);
        yield return www;
        // A failed request enables the online button, so an unreachable status page does not block
        // online play.
        if (www.error != null)
        {
            Debug.LogWarning("Website connection error: " + www.error + "       for " + entryPointUrl);
            onlineModeButton.IsClickable = true;
            onlineModeButton.IsPressable = true;
            yield break;
        }

        // The body must match a case exactly, whitespace included. Any other text, for example
        // "TRUE\n", leaves the button disabled and its label unchanged.
        switch(www.text)
        {
            
            case"TRUE":
                onlineModeButton.IsClickable = true;
                onlineModeButton.IsPressable = true;
                break;
            case "FALSE":
                Debug.LogWarning("Not enabling online button in menu, because the server returned false!!");
                onlineTextLabel.text = "ONLINE (down for maintenance)";
                break;
            case "SOON":
                Debug.LogWarning("Changing online to 'coming soon' because we received 'SOON' from the server");
                onlineTextLabel.text = "ONLINE (coming soon)";
                break;
            case "HIDE":
                Debug.LogWarning("Hiding the online button in menu, because the server returned 'HIDE'!!");
                onlineTextLabel.text = "SPEEDRUN MODE (coming soon)";
                break;
            case "OPTIONS":
                // The button is repurposed: its click handler is replaced so it opens video
                // options instead of the server finder.
                onlineTextLabel.text = "VIDEO OPTIONS";
                onlineModeButton.onClick = VideoOptionsButtonClicked;
                onlineModeButton.IsClickable = true;
                onlineModeButton.IsPressable = true;
                break;
        }
       
    }

	protected override void GUIPopupHideCompleted()
	{
		base.GUIPopupHideCompleted();

		// The tooltip goes back to the pool each time hiding finishes. Show fetches another one if
		// the field no longer holds one.
		GUIManager.TooltipPool.Recycle(ref tooltip);

	}

	protected override void GUIPopupShowCompleted()
	{

        // The branches are checked in order: kick, idle, high ping, then an unintended disconnect.
        // Each flag is cleared where it is handled, so its dialog appears once.
        if (OnlineMultiplayerController.comingFromOnlineGame)
        {
            if (OnlineMultiplayerController.wasJustKickedFromOnlineGame)
            {
                OnlineMultiplayerController.wasJustKickedFromOnlineGame = false;
                var reason = "";

                // KICK_VOTE_ENDED gets the vote message and either cheating reason gets the
                // cheating message. Every other reason gets the generic text.
                if (OnlineMultiplayerController.reasonForLastKickFromServer == OnlineMultiplayerController.ReasonsForKickByServer.KICK_VOTE_ENDED)
                {
                    reason = "Your teammates voted to kick you from the game.";

                }
                else
                {
                    if (OnlineMultiplayerController.reasonForLastKickFromServer == OnlineMultiplayerController.ReasonsForKickByServer.SERVER_FOUND_YOU_CHEATING || OnlineMultiplayerController.reasonForLastKickFromServer == OnlineMultiplayerController.ReasonsForKickByServer.YOUR_COMPUTER_FOUND_YOU_CHEATING)
                        reason = "You were kicked from the game for cheating.";
                    else
                        reason = "You were kicked from the game.";
                }

                // The last argument is a callback that only writes the kick reason to the log.
                GUIManager.ConfirmationDialog.Show(4, reason, null, null, () => {
                    Debug.Log("This player was kicked for " + OnlineMultiplayerController.reasonForLastKickFromServer + "and the player was successfully returned to the Main Menu.");
                });

            }
            else if (OnlineMultiplayerController.justIdledOutOfOnlineGame)
            {
                OnlineMultiplayerController.justIdledOutOfOnlineGame = false;
                GUIManager.ConfirmationDialog.Show(4, "You idled out of the game.", null, null, () => {
                    Debug.Log("This guy idled out out of the game.");
                });

            }
            else if (OnlineMultiplayerController.justPingedOutOfOnlineGame)
            {
                OnlineMultiplayerController.justPingedOutOfOnlineGame = false;
                GUIManager.ConfirmationDialog.Show(4, "You were kicked from the game for having too high a ping.", null, null, () => {
                    Debug.Log("This guy idled out out of the game.");
                 });

            }
            else if (!OnlineMultiplayerController.playerWasDisconnectedIntentionally)//This case would be for a goofy crash.
            {
                // Reached only when no specific flag was set and the disconnect was not
                // intentional.
                GUIManager.ConfirmationDialog.Show(4, "Server connection failed.", null, null, () => {
                    Debug.Log("This player was disconnected from the server/the server was turned off. ");
                });
            }


            // Both flags are reset whichever branch ran, so a later show that does not come from
            // an online game displays no dialog.
            OnlineMultiplayerController.playerWasDisconnectedIntentionally = false;
            OnlineMultiplayerController.comingFromOnlineGame = false;

        }

    }

	public void ResetToCurrentMenu() {
		// The find-server popup's cancel calls this to make the main menu current again, since the
		// Campaign and Online handlers set CurrentMenu to null.
		CurrentMenu = this;
	}


	public IEnumerator FadeOutDLCMenu()
	{

		// Ends on its first step, so starting it does nothing.
		yield break;
	}

	private void HalloweenButtonClicked()
	{
		// SetCurrentGameMode reports whether the mode was accepted. Only then is the loading
		// screen shown, and the playthrough starts once it has finished showing.
		if (RRGameMode.SetCurrentGameMode(RRGameMode.Type.Campaign_Halloween))
		{
			GUIManager.LoadingScreen.Show(LoadingScreen.HintType.Random, onShowComplete: ()=> {
				Manager<RROverseer>.Instance.RRInitializeForPlaythrough();
			});
		}
	}

	private void CampaignButtonClicked(int playerIndex)
	{
		// CurrentMenu is cleared before the level select opens.
		CurrentMenu = null;
		levelSelectMenu.Show();
	}

	private void OnlineButtonClicked(int playerIndex)
	{
		CurrentMenu = null;
		findServerPopup.Show();
	}

	private void CampaignPlusButtonSelected(bool isSelected, int playerIndex)
	{
		if (isSelected)
		{
			// The tooltip is anchored to the button's selection collider and opens on its right
			// side.
			tooltip.Show(campaignPlusButton.selectionCollider, campaignPlusLockedTooltipText.Value
			             , GUITooltip.Side.Right);
		}
		else
		{
			tooltip.Hide();
		}
	}


	private void CampaignPlusButtonClicked(int playerIndex)
	{
		if (RRGameMode.SetCurrentGameMode(RRGameMode.Type.Campaign_Plus))
		{
			StartCoroutine(FadeOutDLCMenu());
			GUIManager.LoadingScreen.Show(LoadingScreen.HintType.Random, onShowComplete: ()=> {
				Manager<RROverseer>.Instance.RRInitializeForPlaythrough();
			});
		}
	}

	private void ClassicModeButtonClicked(int playerIndex)
	{
	    // Classic mode runs as RRGameMode QuickRace through the same accept-then-load sequence as
	    // Campaign Plus.
	    if (RRGameMode.SetCurrentGameMode(RRGameMode.Type.QuickRace))
	    {
	        StartCoroutine(FadeOutDLCMenu());
	        GUIManager.LoadingScreen.Show(LoadingScreen.HintType.Random, onShowComplete: () =>
	        {
	            Manager<RROverseer>.Instance.RRInitializeForPlaythrough();
	        });
	    }
	}

	private void ClassicModeButtonSelected(bool isSelected, int playerIndex)
	{
		if (isSelected)
        {
            tooltip.Show(classicModeButton.selectionCollider, classicModeTooltipText.Value
						 , GUITooltip.Side.Right);
		}
		else
		{
			tooltip.Hide();
		}
	}

	private void OptionsButtonClicked(int playerIndex)
	{
		GUIManager.MainOptionsMenu.Show();
	}

    private void VideoOptionsButtonClicked(int playerIndex)
    {
        // Reached only when the status request returned "OPTIONS" and swapped this handler in.
        GUIManager.VideoOptionsMenu.Show();
    }

    
	private void ExitButtonClicked(int playerIndex)
	{
		// Application.Quit does nothing in the editor, so this button only closes a built player.
		Application.Quit();
	}
}
