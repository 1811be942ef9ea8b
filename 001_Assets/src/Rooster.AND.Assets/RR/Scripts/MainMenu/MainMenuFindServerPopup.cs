using System.Collections;
using BradaNo.Tools;
 using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Popup for choosing a group size and finding a server. It also performs Steam invite joins and
/// shows the scheduled event message.
/// </summary>
public class MainMenuFindServerPopup : GUIPopup
{
    [SerializeField]
    private GUIInteractable findServerButton;

    [SerializeField]
    private GUIInteractable cancelButton;

    [SerializeField]
    private UIInput inputFieldNumberOfSeats;

    [SerializeField]
    private GUIInteractable incrementButton;

    [SerializeField]
    private GUIInteractable decrementButton;

    [SerializeField]
    private UILabel errorLabel;

    [SerializeField]
    private UILabel findingServersLabel;

    [SerializeField]
    private GameObject multiplayerEventMessageObject;

    [SerializeField]
    private UILabel multiplayerEventMessageLabel;

    [SerializeField]
    private UILabel multiplayerEventTimerLabel;

    [SerializeField]
    private LocalizedString multiplayerEventScheduledMessage;

    private ServerFinder serverFinder;
   
    private bool allowInput;

    private NetworkManager_Custom networkManager;

    private bool showEventMessage = false;

    /// <summary>
    /// The buttons keep the seat count between 1 and this value. The count is stored as text in the
    /// input field and parsed each time it is used.
    /// </summary>
    private int maxNumberOfSeats = 10;

    //If there are less than this many people on the server we automatically show the event message.
    private int numberOfPlayersNeededInServerToHideEventMessage = 3;
   
    //How long before the event should we stop showing the event message if there are a lot of people in the server?
    private int timeToWaitBetweenShowingEventMessage = 60;

    //We use this to determine when the weekend already happened and to determine where in the week we are in (like our local time of when the weekend will start.... how may minutes until the weekend)
    private OnlineServerFullTimesMessage onlineServerEventCalculator;

    public static bool recievedSteamInvite = false;

    protected override void AttemptInitializeGUIPopup()
    {
        findServerButton.onClick += FindServerButtonClick;
        cancelButton.onClick += CancelButtonClick;
        incrementButton.onClick += IncrementButtonClick;
        decrementButton.onClick += DecrementButtonClick;
        base.AttemptInitializeGUIPopup();
        // The seat count starts at 1, which is also the lower bound.
        inputFieldNumberOfSeats.value = 1.ToString();
        serverFinder = ServerFinder.CreateServerFinder();
        serverFinder.mainMenuFindServerPopup = this;
    }

    void Update()
    {
        if (allowInput)
        {
            //Increment amount of seats needed using controller
            if (GUIInputManager.CurrentInput.source != BradaNo.Tools.Input.InputSource.MouseAndKeyboard)
            {
                if (GUIInputManager.CurrentInput.actions.Up.Pressed)
                {
                    if (incrementButton.gameObject.activeInHierarchy)
                    {
                        IncrementButtonClick(0);
                    }
                }
                if (GUIInputManager.CurrentInput.actions.Down.Pressed)
                {
                    if (decrementButton.gameObject.activeInHierarchy)
                    {
                        DecrementButtonClick(0);
                    }
                }
            }
        }

        //Check on Update if we received a steam invite (needed to join the game when the game is in the background in Windows)
        if (recievedSteamInvite)
        {
            // Cleared before joining, so the join runs once per invite.
            // JoinSteamInviteFromMainMenu then sees false and hides the menus.
            recievedSteamInvite = false;
            JoinSteamInviteFromMainMenu();
        }

        //Update the localized timer on the multiplayer event message
        UpdateEventMessage();
    }
    

    /// <summary>
    /// Runs every frame and relies on onlineServerEventCalculator, which Show creates.
    /// </summary>
    private void UpdateEventMessage()
    {
        //Get our local time until the next server full message will appear
        onlineServerEventCalculator.DetermineLocalTimeWhenServersWillBeFull();

        //If we've reached our wait time for showing event message again, then stop showing the event message.  AKA our time since last event message went over the timeToWaitBetweenShowingEventMessage
        if (onlineServerEventCalculator.timeUntilServersWillBeFull > new System.TimeSpan(0, (OnlineServerFullTimesMessage.HoursBetweenServerFullTimes * 60 )- timeToWaitBetweenShowingEventMessage, 0))
        {
            // Example: with 4 hours between full times, the threshold is TimeSpan(0, 240 - 60, 0)
            // = 3 h. The message hides during the first 60 minutes after an event. Once hidden, it
            // stays hidden until the next Show.
            showEventMessage = false;
        }

        //If we're supposed to show the event message, then do so.
        if (showEventMessage)
        {
            multiplayerEventMessageObject.SetActive(true);
            var messageFromLocalization = multiplayerEventScheduledMessage.Value;

            multiplayerEventMessageLabel.text = string.Format(messageFromLocalization, onlineServerEventCalculator.timeSeversWillBeFullLocalString);

            // TimeSpan.ToString gives [d.]hh:mm:ss, with fractional seconds when present.
            multiplayerEventTimerLabel.text = onlineServerEventCalculator.timeUntilServersWillBeFull.ToString();

        }
        else
        {
            multiplayerEventMessageObject.SetActive(false);
        }

    }


    public void Show()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so the manager can be activated
        // later, just before connecting. With no manager, indexing [0] throws.
        networkManager = Resources.FindObjectsOfTypeAll<NetworkManager_Custom>()[0];

        panelAlpha.Duration = 0;
        panelAlpha.Target = 1;

        errorLabel.gameObject.SetActive(false);
        findingServersLabel.gameObject.SetActive(false);

        if (GUIInputManager.CurrentInput.source == BradaNo.Tools.Input.InputSource.MouseAndKeyboard)
        {
            // int.Parse throws if the field holds non-numeric text.
            var value = int.Parse(inputFieldNumberOfSeats.value);
            if (value > 1)
            {
                decrementButton.gameObject.SetActive(true);
            }
            else
            {
                decrementButton.gameObject.SetActive(false);
            }

            if (value < maxNumberOfSeats)
            {
                incrementButton.gameObject.SetActive(true);
            }
            else
            {
                incrementButton.gameObject.SetActive(false);
            }
        }
        else
        {
            //We decided to only allow controllers to join 1 player voting groups.  So the increment and decrement buttons were exposed to the controller input as being useful.  However, if we found that we can determine what input source to use accurately.  we could let these buttons show.
            decrementButton.IsInteractive = false;
            incrementButton.IsInteractive = false;
        }

        //Show the menu as soon as all internals are done.  Then proceed by immediatley trying to show the multiplayer event message.
        ShowInternal(() => { }, GUIPopup.SystemInputOnly, false);

        //Get a reference to our new utility for determining when a Rooster Soccer or Punctured & Delayed event will show up/be upon us.
        onlineServerEventCalculator = new OnlineServerFullTimesMessage();
        onlineServerEventCalculator.GenerateServerFullTimesInUTCArray();

        // A one-seat probe, used only to decide whether the event message shows. The seat buttons
        // are not affected.
        serverFinder.FindServer(1, (FindServerResult serverResult) =>
        {
            //If we couldn't successfully find a server, show the multiplayer event message
            if (string.IsNullOrEmpty(serverResult.Error) == false || serverResult == null || serverResult.ConnectionInfo == null)
            {
                showEventMessage = true;
            }
            else
            {
                //However, if we found a server, then only show the event message if there are less than n players in the found server.
                if (serverResult.ConnectionInfo.NumberOfPlayers < numberOfPlayersNeededInServerToHideEventMessage)
                {
                    showEventMessage = true;
                }
                else
                {
                    showEventMessage = false;
                }
            }
        });

    }

    protected override void GUIPopupShowCompleted()
    {
        allowInput = true;
    }

    protected override void GUIPopupHideCompleted()
    {

    }

    public void HideMenu()
    {
        allowInput = false;
        // allowInput is cleared even when another popup is current, so seat input stops either
        // way.
        if (CurrentPopup != this)
        {
            return;
        }
        HideGUIPopup(true);
    }

    private void CancelButtonClick(int playerIndex)
    {
        GUIManager.MainMenu.ResetToCurrentMenu();
        HideMenu();
    }

    private void FindServerButtonClick(int playerIndex)
    {
        // Disabled until the search callback returns. Both branches re-enable it at the end.
        findServerButton.IsInteractive = false;
        errorLabel.gameObject.SetActive(false);
        findingServersLabel.gameObject.SetActive(true);
        var numberOfPlayers = int.Parse(inputFieldNumberOfSeats.value);

        serverFinder.FindServer(numberOfPlayers, (FindServerResult serverResult) =>
        {
            // A null ConnectionInfo means no server was found. The Error text is shown as it
            // comes.
            if (serverResult.ConnectionInfo == null)
            {
                errorLabel.gameObject.SetActive(true);

                errorLabel.text = serverResult.Error;

                Debug.Log(serverResult.Error);
            }
            else
            {
                HideMenu();
                Debug.Log("FOUND A SERVER! " + serverResult.ConnectionInfo.IpAddress);
                Debug.Log("Server's ports " + serverResult.ConnectionInfo.PortNumber);

                // Order matters: switch to gameplay mode, hide the menus, fade, then tear down and
                // activate the network manager before connecting.
                Manager<RROverseer>.Instance.SwitchFromGUIModeToGameplayMode();
                GUIManager.MainMenu.HideGUIPopup(true);
                GUIManager.FadeOut(0.4F, () =>
                {
                    Manager<RROverseer>.Instance.PrepareForOnlineSceneChange(() =>
                    {
                        Manager<RROverseer>.Instance.AttemptRRTeardownForSceneMultiplayer();
                        networkManager.gameObject.SetActive(true);

                        //Our new way of connecting to the Custom server
                        networkManager.ConnectToServerFromMainMenu(serverResult.ConnectionInfo.IpAddress, serverResult.ConnectionInfo.PortNumber);

                    });
                });
            }

            findServerButton.IsInteractive = true;
            findingServersLabel.gameObject.SetActive(false);
        });

    }


    //This is called from ActOnSteamInvite and when an invite is received.  It's called when the player clicks on the Join Game via Steam friends list
    public void JoinSteamInviteFromMainMenu()
    {
        // When the flag is still set (the path through MainMenu.Show), the menus are left alone.
        // Update clears the flag first, so its path hides them.
        if(!recievedSteamInvite)
            HideMenu();
        Manager<RROverseer>.Instance.SwitchFromGUIModeToGameplayMode();
        if(!recievedSteamInvite)
            GUIManager.MainMenu.HideGUIPopup(true);

        //If a player clicked on the Steam joingame after they already closed the game, then we should handle instantiating the network manager.
        if (networkManager == null)
        {
            // The first NetworkManager_Custom found is used, and GUI mode is restored if it is
            // inactive before the fade and scene change.
            networkManager = Resources.FindObjectsOfTypeAll<NetworkManager_Custom>()[0];
            if (!RROverseer.IsGUIModeActive)
                Manager<RROverseer>.Instance.SwitchFromGameplayModeToGuiMode();
        }

        GUIManager.FadeOut(0.4F, () =>
        {
            Manager<RROverseer>.Instance.PrepareForOnlineSceneChange(() =>
            {
                Manager<RROverseer>.Instance.AttemptRRTeardownForSceneMultiplayer();
                networkManager.gameObject.SetActive(true);

                //Our new way of connecting to the Custom server
                networkManager.ConnectToServerFromMainMenu(Manager<SteamManager>.Instance.ipToUse, Manager<SteamManager>.Instance.portToUse);

            });
        });
    }

    /// <summary>
    /// Example: 9 becomes 10, which hides the increment button. The value is not clamped, so the
    /// hidden buttons are what keep it in range.
    /// </summary>
    void IncrementButtonClick(int playerIndex)
    {
        var value = int.Parse(inputFieldNumberOfSeats.value);
        value++;
        inputFieldNumberOfSeats.value = value.ToString();
        if (value > 1)
        {
            decrementButton.gameObject.SetActive(true);
        }
        if (value >= maxNumberOfSeats)
        {
            incrementButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Example: 2 becomes 1, which hides the decrement button and shows increment again.
    /// </summary>
    void DecrementButtonClick(int playerIndex)
    {
        var value = int.Parse(inputFieldNumberOfSeats.value);
        value--;
        inputFieldNumberOfSeats.value = value.ToString();
        if (value <= 1)
        {
            decrementButton.gameObject.SetActive(false);
        }
        if (value < maxNumberOfSeats)
        {
            incrementButton.gameObject.SetActive(true);
        }
    }



    #region "Log a server join attempt in database"


    /// <summary>
    /// We can use this to send a URL with our attempt to join a server.  This is fire and forget.  We don't wait or get any results.
    /// </summary>
    /// <param name="dataToAppendToEntryPointURL"></param>
    public void StartLogServerJoinAttemptToDatabaseCoroutine(string dataToAppendToEntryPointURL)
    {
        StartCoroutine(LogServerJoinAttemptToDatabaseCoroutine(dataToAppendToEntryPointURL));
    }


    IEnumerator LogServerJoinAttemptToDatabaseCoroutine(string dataToAppendToEntryPointURL)
    {
        Debug.LogWarning("Will log server join attempt!  Data to append to entry point = " + dataToAppendToEntryPointURL);
        // Spaces become underscores, and every other character is appended as it is. The caller
        // must pass text that is already valid as a query string.
        var entryPointUrl = (System.Environment.GetEnvironmentVariable("RR_WEB_SERVER") ?? "http://203.0.113.10") + "/roadRedemption/" + "ServerJoinLog.php?" + dataToAppendToEntryPointURL.Replace(" ", "_");

        var www = new WWW(entryPointUrl);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("Website connection error: " + www.error + "       for " + entryPointUrl);
        }
        else
        {
            Debug.LogWarning("Response from logging connection to database attempt: " + www.text);
        }
        yield return null;
    }


    #endregion Log a server join attempt in database
}
