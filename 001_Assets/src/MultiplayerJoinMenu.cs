using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Two views: the join view, where an input device claims the player, and the selection view, where
/// the bike, rider, team and weapons are picked before play.
/// </summary>
public class MultiplayerJoinMenu : GUIMenu
{
    [SerializeField] private MultiplayerJoinTeamList teamList; //script that is reponsibile for showing the blue and red teams
    [SerializeField] private LocalizedString quitConfirmationText; //confirm you want to quit
    [SerializeField] private LocalizedString teamFullText; //cannot pick because there are too many players in team xyz

    //buttons
    [SerializeField] private GUIInteractable playButton; //play button
    [SerializeField] private GUIInteractable inviteFriendsButton; //invite button
    [SerializeField] private GUIInteractable chooseWeaponsButton;

    //these objects are switched between depending on the state of the menu
    [SerializeField] private GameObject joinViewObject; //the first state, where you need to pick your bike, rider and team
    [SerializeField] private GameObject selectionOptionsObject; //the second state where you see the teams and etc

    //sliders for changing things
    [SerializeField] private GUISlider bikeSelectionSlider; //changing bike
    [SerializeField] private GUISlider riderSelectionSlider; //changing rider
    [SerializeField] private GUISlider teamSelectionSlider; //changing team

    //the info panel shows the 3d heads of the rider and the bike
    [SerializeField] private GUIBikeInfoPanel bikeInfoPanel; //holds the 3d head of the bike prefab that is being displayed

    //the bike sprite shows the 2d sprite of the bike that is being selected
    [SerializeField] private UISprite bikeSprite; //shows the bike currently being selected
    [SerializeField] private UISprite riderSprite; //shows the rider that is currently being selected

    //shows extra info about characters
    [SerializeField] private UILabel riderInfo; //who is this rider? write out info that is documented in the rider online prefab script (its in the online folder)        

    [SerializeField] private UILabel bikeNameLabel; //name of the bike that is currently being shown (for choosing)    
    [SerializeField] private UILabel riderNameLabel; //nanme of the rider that is currently being shown   
    [SerializeField] private UILabel teamNameLabel; //name pf the team that is currently being shown

    [SerializeField] private LocalizedString blueTeamText; 
    [SerializeField] private LocalizedString redTeamText;

    //countdown/count of people
    [SerializeField] private UILabel timerText; //timer that identifies the server status

    //level information
    [SerializeField] private UILabel playerLevelLabel; //displays actual player level

    [SerializeField] private UIProgressBar playerExperienceProgressBar; //shows progress bar in xp
    [SerializeField] private UILabel playerExperienceLabel; //shows how much xp toward next level
    [SerializeField] private GameObject riderLock; //the lock object
    [SerializeField] private UILabel riderLockLabel; //rider lock hint
    [SerializeField] private GameObject bikeLock; //the lock object
    [SerializeField] private UILabel bikeLockLabel; //bike lock hint
    [SerializeField] private LocalizedString cannotUseLockedItems; //the hint to display to the player if the item is locked

    //icons that display the starting weapons that the player gets
    //this one's values are dynamically set in the scene
    [SerializeField] private UISprite[] startingWeapons;

    //displays the class bonuses and lists them with names
    [SerializeField] private UILabel healthBonus;
    [SerializeField] private UILabel healthGainBonus;
    [SerializeField] private UILabel nitroBonus;
    [SerializeField] private UILabel nitroGainBonus;
    [SerializeField] private UILabel meleeBonus;
    [SerializeField] private UILabel gunBonus;
    [SerializeField] private UILabel ammoBonus;
    [SerializeField] private UILabel helmet;

    //blue team green, oppoosite team red, neutral brown
    [SerializeField] private Color goodBonus;
    [SerializeField] private Color badBonus;
    [SerializeField] private Color neutralBonus;

    private bool playerPickedLoadoutChoices = false;

    /// <summary>
    /// activeInHierarchy, so this is also false while any parent of the join view is inactive.
    /// </summary>
    private bool IsOnJoinView
    {
        get { return joinViewObject.activeInHierarchy; }
    }
    private bool IsBlueTeam
    {
        // The team slider value is compared directly with the Team enum, so slider step 0 or 1
        // must match its values.
        get { return teamSelectionSlider.Value == (int)Team.Blue; }
    }

    private bool teamWasChanged = false;

    protected override void Update()
    {
        base.Update();
        var currentInput = GUIInputManager.AllInput;

        if (IsOnJoinView)
        {
            for (int j = 0; j < currentInput.Count; j++)
            {
                // Any button claims the player except the negative action. That action is rejected
                // while pressed or held, so backing out never counts as joining. If several inputs
                // qualify in one frame, the last one in the list is stored.
                if (currentInput[j].provider.CheckForAnyButtonIncludingUnbound())
                {
                    if (!currentInput[j].actions.Negative.Pressed)
                    {
                        if (!currentInput[j].actions.Negative.IsDown)
                        {
                            BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.playerInputSource = currentInput[j].source;
                            BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.playerChoseInputSource = true;
                            GoToSelectionView();
                        }
                    }
                }
            }
        }

        if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript != null)
        {
            //timer
            if (OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncServerTimer != 0)
            {
                if (OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.WAITING_FOR_PLAYERS)
                {
                    string raceStartingMessage = string.Format(I2.Loc.ScriptLocalization.Online.RaceStartingMessage, OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncServerTimer.ToString());
                    timerText.text = raceStartingMessage;
                }
                else if (OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.DURING_RACE)
                {
                    timerText.text = I2.Loc.ScriptLocalization.Online.RaceEndsIn + " " + OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncServerTimer.ToString();
                }
                else
                {
                    timerText.text = string.Empty;
                }
            }
            else
            {
                timerText.text = string.Empty;
            }
        }
    }

    protected override void AttemptInitializeGUIPopup()
    {
        base.AttemptInitializeGUIPopup();

        //initalize popup 
        teamList.Initialize();

        //makes buttons HAVE FUNCTION
        playButton.onClick = PlayButtonClicked;
        inviteFriendsButton.onClick = InviteFriendsButtonClicked;
        chooseWeaponsButton.onClick = ChooseWeaponsButtonClicked;

        //hides this screen initially because you want the player to go FROM this screen
        selectionOptionsObject.SetActive(false);
        joinViewObject.SetActive(true);
    }

    public void Show()
    {
        //show this screen
        ShowInternal(Hide, GUIPopup.SystemInputOnly);

        //if you didnt already select who you were 
        //(by looking at the controller array and choosing one)
        //then go to that screen
        if (!BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.playerChoseInputSource)
        {
            GoToJoinView();
        }

        //refresh team list
        teamList.StartRefreshing();

        //choose bikes
        GUIInputManager.PushSelectionLayer(this, GUIPopup.SystemInputOnly);

        //this updates the level informaton 
        int playerLevelExperience = OnlineMultiplayerController.Instance.myOnlineExperienceGainScript.ExperienceToGainPerLevel(SavedDataManager.CurrentProfileSettings.onlinePlayerLevel);
        int storedPlayerExperience = SavedDataManager.CurrentProfileSettings.onlinePlayerExperience;
        playerExperienceLabel.text = storedPlayerExperience.ToString() + "/" + playerLevelExperience.ToString();
        // Float division gives the fill fraction, e.g. 150 of 600 experience gives 0.25.
        playerExperienceProgressBar.value = ((float)storedPlayerExperience / (float)playerLevelExperience);
        playerLevelLabel.text = SavedDataManager.CurrentProfileSettings.onlinePlayerLevel.ToString();

        // Read before the sliders and the rider refresh below run. A non-empty earlier loadout is
        // written back at the end instead of the rider's defaults.
        List<WeaponBase> previousWeapons = BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenWeapons;

        //Initialize bike/rider stuff and select bike and rider
        bikeSelectionSlider.onValueChange += BikeSelectionChanged;

        // Slider steps match the list sizes, because slider values are used as indexes into these
        // lists.
        bikeSelectionSlider.numberOfSteps = BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerBikes.Count; //number of bikes you have

        // -1 means nothing was chosen earlier, so the first bike is used.
        if (BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenBikeIndex != -1)
        {
            bikeSelectionSlider.Value = BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenBikeIndex;
        }
        else
        {
            bikeSelectionSlider.Value = 0;
        }

        riderSelectionSlider.onValueChange += RiderSelectionChanged;

        riderSelectionSlider.numberOfSteps = BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerRiders.Count; //change depending on the amount of riders you have

        if (BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenRiderIndex != -1)
        {
            riderSelectionSlider.Value = BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenRiderIndex;
        }
        else
        {
            riderSelectionSlider.Value = 0;
        }

        teamSelectionSlider.onValueChange += TeamSelectionChanged;

        //2 teams = 2 steps
        teamSelectionSlider.numberOfSteps = 2;
        if (BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.isBlueTeam)
        {
            teamSelectionSlider.Value = (int)Team.Blue;
        }
        else
        {
            teamSelectionSlider.Value = (int)Team.Red;
        }

        //get the default weapons
        if (BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenShotgun == null)
        {
            OnlineMultiplayerController.Instance.shotgunPickupWeapon = BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.shotgunWeaponGroup.weaponsInGroup[0];
        }
        if (BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenRifle == null)
        {
            OnlineMultiplayerController.Instance.automaticGunPickupWeapon = BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.rifleWeaponGroup.weaponsInGroup[0];
        }

        // Started on every Show. The kick check reads playerPickedLoadoutChoices after the wait,
        // so the reset at the end of Show happens well before the check.
        StartCoroutine(DisconnectPlayerIfTheyTakeTooLongToJoinGame_client());

        // No earlier weapons: refresh the rider so its default weapons are set.
        if (previousWeapons.Count == 0)
        {
            RiderSelectionChanged(0);
        }
        else
        {
            BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenWeapons = previousWeapons;
        }

        playerPickedLoadoutChoices = false;

    }

    IEnumerator DisconnectPlayerIfTheyTakeTooLongToJoinGame_client()
    {
        // Seconds the player may stay on this menu before being disconnected unless Play was
        // accepted.
        int timeToAllowPlayerToPickStuffBeforeGettingKicked = 300;

        yield return new WaitForSeconds(timeToAllowPlayerToPickStuffBeforeGettingKicked);

        if (playerPickedLoadoutChoices == false) //they didnt pick anything
        {
            // Both flags are set before disconnecting so the disconnect is treated as a deliberate
            // idle-out.
            OnlineMultiplayerController.playerWasDisconnectedIntentionally = true;
            OnlineMultiplayerController.justIdledOutOfOnlineGame = true;

            if (GUIManager.OnlineWeaponSelectMenu.isShowing)
            {
                GUIManager.OnlineWeaponSelectMenu.disconnectAfterHiding = true; //we need to do this because the menu depends the gameobject and if i just turn it off then it won't properly hide
                GUIManager.OnlineWeaponSelectMenu.Hide();
            }
            else
            {
                Debug.Log("idling out because you took too long to join game");
                OnlineMultiplayerController.Instance.DisconnectFromServer();
            }
        }
    }

    private void Hide()
    {
        HideGUIPopup();
    }

    private void PlayButtonClicked(int obj)
    {
        // Nothing happens until the local networked actor exists, because the loadout is sent
        // through it.
        if (OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript == null)
        {
            return;
        }

        //cannot use locked items
        if (BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerRiders[riderSelectionSlider.Value].BlueRider.LockCondition.IsLocked || BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerBikes[bikeSelectionSlider.Value].LockCondition.IsLocked)
        {
            GUIManager.ConfirmationDialog.Show(4, cannotUseLockedItems.Value);
            return;
        }

        // A team counts as full once its count reaches numberOfPlayersPerTeam.
        if ((IsBlueTeam && teamList.BlueTeamCount >= OnlineMultiplayerController.Instance.numberOfPlayersPerTeam)
            || (!IsBlueTeam && teamList.RedTeamCount >= OnlineMultiplayerController.Instance.numberOfPlayersPerTeam))
        {
            GUIManager.ConfirmationDialog.Show(4, teamFullText.Value);
            return;
        }

        //set the player up
        Hide();
        GUIManager.NavBar.Hide();
        // The rider is sent one higher than the slider index, while chosenRiderIndex below keeps
        // the raw slider value.
        OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdSendServerMyLoadoutChoices(teamSelectionSlider.Value, riderSelectionSlider.Value + 1, bikeSelectionSlider.Value, OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncSteamUsername);
        // Stops the idle coroutine from disconnecting this player.
        playerPickedLoadoutChoices = true;
        BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenRiderIndex = riderSelectionSlider.Value;
        BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.chosenBikeIndex = bikeSelectionSlider.Value;
        BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.isBlueTeam = IsBlueTeam;
        BradaNo.Tools.Manager<RROverseer>.Instance.SwitchFromGUIModeToGameplayMode();
    }

    private void InviteFriendsButtonClicked(int obj)
    {
        MultiplayerInviteManager.ShowInviteMenu();
    }

    private void ChooseWeaponsButtonClicked(int obj)
    {
        // Each rider has a red and a blue variant. The team slider picks which one is used.
        OnlineRider chosenOnlineRider = BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerRiders[riderSelectionSlider.Value].RedRider;
        if (IsBlueTeam)
        {
            chosenOnlineRider = BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerRiders[riderSelectionSlider.Value].BlueRider;
        }

        //show the weapons menu
        GUIManager.OnlineWeaponSelectMenu.Show(chosenOnlineRider);
    }

    /// <summary>
    /// Refreshes every rider display for the current rider and team. The parameter is not used for
    /// the lookup.
    /// </summary>
    private void RiderSelectionChanged(int playerIndex)
    {
        OnlineRider chosenOnlineRider = BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerRiders[riderSelectionSlider.Value].RedRider;
        if (IsBlueTeam)
        {
            chosenOnlineRider = BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerRiders[riderSelectionSlider.Value].BlueRider;
        }

        //set the current rider on the weapons select menu
        GUIManager.OnlineWeaponSelectMenu.currentRider = chosenOnlineRider;

        riderNameLabel.text = chosenOnlineRider.ItemName;
        riderSprite.spriteName = chosenOnlineRider.Sprite.name;
        riderSprite.atlas = chosenOnlineRider.Sprite.atlas;
        riderInfo.text = chosenOnlineRider.RiderDescrption.Value;

        // A rider with no lock condition counts as unlocked.
        if (chosenOnlineRider.LockCondition)
        {
            if (chosenOnlineRider.LockCondition.IsLocked)
            {
                riderLock.gameObject.SetActive(true);
                riderLockLabel.text = chosenOnlineRider.LockCondition.UnlockHint;
            }
            else
            {
                riderLock.gameObject.SetActive(false);
            }
        }
        else
        {
            riderLock.gameObject.SetActive(false);
        }

        //Display starting weapons
        int numberofIconsToDisplay;
        // Icons fill the slots front to back in the fixed order below, and flags beyond the slot
        // count are dropped. With two slots and axe, blunt and pistol set, only axe and blunt
        // show.
        int maxIconsAvaiableToDIsplay = startingWeapons.Length;
        // All slots are cleared first so icons from the previous rider never remain.
        for (int i = 0; i < startingWeapons.Length; i++)
        {
            startingWeapons[i].gameObject.SetActive(false);
        }

        numberofIconsToDisplay = 0;

        if (chosenOnlineRider.RiderPrefab.onlineStartingWeapons.axe && (numberofIconsToDisplay < maxIconsAvaiableToDIsplay))
        {
            startingWeapons[numberofIconsToDisplay].gameObject.SetActive(true);
            startingWeapons[numberofIconsToDisplay].spriteName = "HUD_WeaponInventory_Icon_TacticalAxe_Selected";
            numberofIconsToDisplay++;               
        }
        if (chosenOnlineRider.RiderPrefab.onlineStartingWeapons.longAxe && (numberofIconsToDisplay < maxIconsAvaiableToDIsplay))
        {
            startingWeapons[numberofIconsToDisplay].gameObject.SetActive(true);
            startingWeapons[numberofIconsToDisplay].spriteName = "HUD_WeaponInventory_Icon_BattleAxe_Selected";
            numberofIconsToDisplay++;               
        }
        if (chosenOnlineRider.RiderPrefab.onlineStartingWeapons.blunt && (numberofIconsToDisplay < maxIconsAvaiableToDIsplay))
        {
            startingWeapons[numberofIconsToDisplay].gameObject.SetActive(true);
            startingWeapons[numberofIconsToDisplay].spriteName = "HUD_WeaponInventory_Icon_Pipe_Selected";
            numberofIconsToDisplay++;
        }
        if (chosenOnlineRider.RiderPrefab.onlineStartingWeapons.longBlunt && (numberofIconsToDisplay < maxIconsAvaiableToDIsplay))
        {
            startingWeapons[numberofIconsToDisplay].gameObject.SetActive(true);
            startingWeapons[numberofIconsToDisplay].spriteName = "HUD_WeaponInventory_Icon_Stick_Selected";
            numberofIconsToDisplay++;
        }
        if (chosenOnlineRider.RiderPrefab.onlineStartingWeapons.sharp && (numberofIconsToDisplay < maxIconsAvaiableToDIsplay))
        {
            startingWeapons[numberofIconsToDisplay].gameObject.SetActive(true);
            startingWeapons[numberofIconsToDisplay].spriteName = "HUD_WeaponInventory_Icon_Machette_Selected";
            numberofIconsToDisplay++;
        }
        if (chosenOnlineRider.RiderPrefab.onlineStartingWeapons.longSharp && (numberofIconsToDisplay < maxIconsAvaiableToDIsplay))
        {
            startingWeapons[numberofIconsToDisplay].gameObject.SetActive(true);
            startingWeapons[numberofIconsToDisplay].spriteName = "HUD_WeaponInventory_Icon_Polearm_Selected";
            numberofIconsToDisplay++;
        }
        if (chosenOnlineRider.RiderPrefab.onlineStartingWeapons.pistol && (numberofIconsToDisplay < maxIconsAvaiableToDIsplay))
        {
            startingWeapons[numberofIconsToDisplay].gameObject.SetActive(true);
            startingWeapons[numberofIconsToDisplay].spriteName = "HUD_WeaponInventory_Icon_9mm_Selected";
            numberofIconsToDisplay++;
        }

        //Display class bonuses
        float tempPercent = 1f;

        tempPercent = (float)chosenOnlineRider.RiderPrefab.onlineClassBonuses.health;
        healthBonus.text = tempPercent.ToString("P0"); //for converting into a percent
        if (tempPercent > 1f)
        {
            healthBonus.color = goodBonus;
        }
        else if (tempPercent < 1f)
        {
            healthBonus.color = badBonus;
        }
        else
        {
            healthBonus.color = neutralBonus;
        }

        tempPercent = (float)chosenOnlineRider.RiderPrefab.onlineClassBonuses.healthGain;
        healthGainBonus.text = tempPercent.ToString("P0"); //for converting into a percent
        if (tempPercent > 1f)
        {
            healthGainBonus.color = goodBonus;
        }
        else if (tempPercent < 1f)
        {
            healthGainBonus.color = badBonus;
        }
        else
        {
            healthGainBonus.color = neutralBonus;
        }

        tempPercent = (float)chosenOnlineRider.RiderPrefab.onlineClassBonuses.maxNitro;
        nitroBonus.text = tempPercent.ToString("P0"); //for converting into a percent
        if (tempPercent > 1f)
        {
            nitroBonus.color = goodBonus;
        }
        else if (tempPercent < 1f)
        {
            nitroBonus.color = badBonus;
        }
        else
        {
            nitroBonus.color = neutralBonus;
        }

        tempPercent = (float)chosenOnlineRider.RiderPrefab.onlineClassBonuses.nitroGain;
        nitroGainBonus.text = tempPercent.ToString("P0"); //for converting into a percent
        if (tempPercent > 1f)
        {
            nitroGainBonus.color = goodBonus;
        }
        else if (tempPercent < 1f)
        {
            nitroGainBonus.color = badBonus;
        }
        else
        {
            nitroGainBonus.color = neutralBonus;
        }

        tempPercent = (float)chosenOnlineRider.RiderPrefab.onlineClassBonuses.meleeDamage;
        meleeBonus.text = tempPercent.ToString("P0"); //for converting into a percent
        if (tempPercent > 1f)
        {
            meleeBonus.color = goodBonus;
        }
        else if (tempPercent < 1f)
        {
            meleeBonus.color = badBonus;
        }
        else
        {
            meleeBonus.color = neutralBonus;
        }

        tempPercent = (float)chosenOnlineRider.RiderPrefab.onlineClassBonuses.gunDamage;
        gunBonus.text = tempPercent.ToString("P0"); //for converting into a percent
        if (tempPercent > 1f)
        {
            gunBonus.color = goodBonus;
        }
        else if (tempPercent < 1f)
        {
            gunBonus.color = badBonus;
        }
        else
        {
            gunBonus.color = neutralBonus;
        }

        tempPercent = (float)chosenOnlineRider.RiderPrefab.onlineClassBonuses.ammo;
        ammoBonus.text = tempPercent.ToString("P0"); //for converting into a percent
        if (tempPercent > 1f)
        {
            ammoBonus.color = goodBonus;
        }
        else if (tempPercent < 1f)
        {
            ammoBonus.color = badBonus;
        }
        else
        {
            ammoBonus.color = neutralBonus;
        }


        // A helmet always shows Yes in the good colour; no helmet shows No in the bad colour.
        helmet.text = chosenOnlineRider.RiderPrefab.onlineClassBonuses.helmet ? I2.Loc.ScriptLocalization.GUI_Button.Yes : I2.Loc.ScriptLocalization.GUI_Button.No;
        helmet.color = chosenOnlineRider.RiderPrefab.onlineClassBonuses.helmet ? goodBonus : badBonus;


        if (!teamWasChanged) //dont do it when only the team changes
        {
            GUIManager.OnlineWeaponSelectMenu.RiderChanged();
            GUIManager.OnlineWeaponSelectMenu.SetDefaultWeapons(chosenOnlineRider);
        }
        // Cleared on every call so only the single call from TeamSelectionChanged skips the weapon
        // reset.
        teamWasChanged = false;
    }

    private void BikeSelectionChanged(int playerIndex)
    {
        OnlineBike chosenOnlineBike = BradaNo.Tools.Manager<RROverseer>.Instance.GarageData.MultiplayerBikes[bikeSelectionSlider.Value];
        bikeNameLabel.text = chosenOnlineBike.ItemName;
        bikeInfoPanel.SetDisplayedBike(chosenOnlineBike.BikePrefab);
        bikeSprite.spriteName = chosenOnlineBike.Sprite.name;
        bikeSprite.atlas = chosenOnlineBike.Sprite.atlas;

        if (chosenOnlineBike.LockCondition.IsLocked)
        {
            bikeLock.gameObject.SetActive(true);
            bikeLockLabel.text = chosenOnlineBike.LockCondition.UnlockHint;
        }
        else
        {
            bikeLock.gameObject.SetActive(false);
        }
    }

    private void TeamSelectionChanged(int playerIndex)
    {
        teamNameLabel.text = (IsBlueTeam) ? blueTeamText.Value : redTeamText.Value;

        // Must be set before the call, which reads and then clears it.
        teamWasChanged = true;
        RiderSelectionChanged(playerIndex);
    }

    protected override void BackClicked(int playerIndex)
    {
        // From the selection view, Back returns to the join view and releases the claimed device.
        // Only on the join view does Back offer to quit.
        if (!IsOnJoinView)
        {
            GoToJoinView();
        }
        else
        {
            GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex,
                quitConfirmationText.Value,
                onResponse: response =>
                {
                    if (response == ConfirmationDialog.Response.Affirmative)
                    {
                        // The menu hides first, then the disconnect is marked deliberate before
                        // the server connection is dropped.
                        HideGUIPopup();
                        OnlineMultiplayerController.playerWasDisconnectedIntentionally = true;
                        OnlineMultiplayerController.Instance.DisconnectFromServer();
                    }
                });
        }
    }

    private void GoToJoinView()
    {
        selectionOptionsObject.SetActive(false);
        joinViewObject.SetActive(true);
        // Clearing this makes the next Show return to the join view.
        BradaNo.Tools.Manager<RROverseer>.Instance.persistentOnlineData.playerChoseInputSource = false;
    }

    private void GoToSelectionView()
    {
        // Goes through the GUIManager instance rather than this one, so the nav bar follows the
        // shared menu.
        GUIManager.MultiplayerJoinMenu.RefreshNavBar(GUIPopup.SystemInputOnly);
        selectionOptionsObject.SetActive(true);
        joinViewObject.SetActive(false);
    }
}
