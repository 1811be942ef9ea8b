/*
 * Runs the popup where an online rider picks weapons before play, and stores the picks in
 * RROverseer.Instance.persistentOnlineData. AttemptInitializeGUIPopup builds the nav bar data and
 * sets up the rifle and shotgun selectors once. Show resets the selector pool and fills it, in a
 * fixed order, with the weapon groups that the rider prefab enables. A Back press reaches
 * BackClicked through the nav bar handler or the per-frame polling in Update. BackClicked may ask
 * to revert locked picks, then SetWeapons writes the picks and hides the menu. SetDefaultWeapons
 * fills the same stored data without the menu, taking the first weapon of each enabled group.
 */
using UnityEngine;
using BradaNo.Tools;
using System.Collections.Generic;
using BradaNo.Tools.Logging;

public class OnlineWeaponSelectMenu : GUIPopup
{

    /// <summary>
    /// Text for the confirmation dialog that BackClicked opens when any checked selector holds a
    /// locked weapon.
    /// </summary>
    [SerializeField]
    private LocalizedString choseLockedWeapons;
    /// <summary>
    /// Pool of slots that Show fills from index 0 upward. Show can index up to maxWeaponSelectors -
    /// 1, so a rider enabling that many groups needs at least that many entries.
    /// </summary>
    [SerializeField]
    private OnlineWeaponSelectItem[] weaponSelectors;
    /// <summary>
    /// Cap on the slots Show fills. With a cap of 3, a rider enabling axe, blunt, sharp and pistol
    /// gets axe, blunt and sharp, and pistol is skipped.
    /// </summary>
    [SerializeField]
    private int maxWeaponSelectors = 3;
    /// <summary>
    /// The rifle and shotgun selectors sit outside the pool. They are set up only in
    /// initialization, always checked for locks, and written to chosenRifle and chosenShotgun.
    /// </summary>
    [SerializeField]
    private OnlineWeaponSelectItem rifleSelect;
    [SerializeField]
    private OnlineWeaponSelectItem shotgunSelect;
    [SerializeField]
    protected GUINavBar.NavType[] navBarButtons;
    /// <summary>
    /// Built in AttemptInitializeGUIPopup with the same indices as navBarButtons.
    /// </summary>
    protected GUINavBar.ButtonData[] navButtonData;
    /// <summary>
    /// Stops BackClicked from running again while its confirmation dialog is open. It is cleared by
    /// Show and by any dialog response.
    /// </summary>
    bool donePressed = false;
    /// <summary>
    /// SetWeapons reads the rider's shotgun and rifle flags from this field. Show does not assign
    /// it, so the caller must set it before Back is pressed.
    /// </summary>
    public OnlineRider currentRider;
    public bool isShowing = false;
    /// <summary>
    /// Read once in GUIPopupHideCompleted and cleared there, so it causes at most one disconnect
    /// per set.
    /// </summary>
    public bool disconnectAfterHiding = false;

    #region Initialization

    /// <summary>
    /// Only Back entries get a handler. Other nav types keep default data with just navType filled
    /// in, and Update logs an error for them if they are visible.
    /// </summary>
    protected override void AttemptInitializeGUIPopup()
    {
        navButtonData = new GUINavBar.ButtonData[navBarButtons.Length];
        for (int i = 0; i < navBarButtons.Length; i++)
        {
            var navType = navBarButtons[i];
            navButtonData[i].navType = navType;
            switch (navType)
            {
                case GUINavBar.NavType.Back:
                    navButtonData[i] = new GUINavBar.ButtonData(navType, "Negative", BackClicked);
                    break;
                default:
                    break;
            }
        }
        // The rifle and shotgun selectors are set up only here and not in Show.
        rifleSelect.Initialize(RROverseer.Instance.GeneralData.rifleWeaponGroup, false);
        shotgunSelect.Initialize(RROverseer.Instance.GeneralData.shotgunWeaponGroup, false);
        base.AttemptInitializeGUIPopup();
    }

    #endregion

    #region Showing/Hiding

    public void Show(OnlineRider rider)
    {

        // Counts the filled slots and also serves as the index of the next free slot.
        var availableWeaponSelectors = 0;
        donePressed = false;

        // The early return leaves the nav bar, isShowing and the popup state unchanged.
        if (rider == null)
        {
            PDLogger.Log("Null rider sent in!  Quitting menu early!");

            return;
        }

        // Every slot is turned off first, so slots from an earlier showing do not stay active when
        // this rider enables fewer groups.
        for (var i = 0; i < weaponSelectors.Length; i++)
        {
            weaponSelectors[i].TurnOff();
        }

        // Groups are checked in the order axe, longAxe, blunt, longBlunt, heavyBlunt, sharp,
        // longSharp, pistol. Each enabled group takes the next slot while the count is below the
        // cap.
        if (rider.RiderPrefab.onlineStartingWeapons.axe && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.axeWeaponGroup, true);
            availableWeaponSelectors++;
        }

        if (rider.RiderPrefab.onlineStartingWeapons.longAxe && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.longAxeWeaponGroup, true);
            availableWeaponSelectors++;
        }

        if (rider.RiderPrefab.onlineStartingWeapons.blunt && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.bluntWeaponGroup, true);
            availableWeaponSelectors++;
        }

        if (rider.RiderPrefab.onlineStartingWeapons.longBlunt && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.longBluntWeaponGroup, true);
            availableWeaponSelectors++;
        }

        if (rider.RiderPrefab.onlineStartingWeapons.heavyBlunt && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.heavyBluntWeaponGroup, true);
            availableWeaponSelectors++;
        }

        if (rider.RiderPrefab.onlineStartingWeapons.sharp && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.sharpWeaponGroup, true);
            availableWeaponSelectors++;
        }

        if (rider.RiderPrefab.onlineStartingWeapons.longSharp && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.longSharpWeaponGroup, true);
            availableWeaponSelectors++;
        }

        if (rider.RiderPrefab.onlineStartingWeapons.pistol && availableWeaponSelectors < maxWeaponSelectors)
        {
            weaponSelectors[availableWeaponSelectors].Initialize(RROverseer.Instance.GeneralData.pistolWeaponGroup, true);
            availableWeaponSelectors++;
        }

        // With no nav buttons configured, the nav bar is hidden rather than shown empty.
        if (navButtonData.Length > 0)
        {
            GUIManager.NavBar.Show(navButtonData, GUIPopup.SystemInputOnly);
        }
        else
        {
            GUIManager.NavBar.Hide();
        }

        isShowing = true;

        ShowInternal(null, SystemInputOnly, true);
    }

    /// <summary>
    /// Also enables or disables each nav button's interactable, so the nav bar follows the popup's
    /// interactive state.
    /// </summary>
    public override void SetInteractive(bool isInteractive)
    {
        base.SetInteractive(isInteractive);

        for (int i = 0; i < navButtonData.Length; i++)
        {
            if (navButtonData[i].interactable != null)
            {
                navButtonData[i].interactable.enabled = isInteractive;
            }
        }
    }

    /// <summary>
    /// isShowing stays true until GUIPopupHideCompleted runs. The join menu's nav bar is refreshed
    /// right away, because this popup's own nav bar was in place while it showed.
    /// </summary>
    public void Hide()
    {
        HideGUIPopup(false);

        GUIManager.MultiplayerJoinMenu.RefreshNavBar(SystemInputOnly);

    }

    protected override void GUIPopupHideCompleted()
    {
        base.GUIPopupHideCompleted();
        isShowing = false;
        // The flag is cleared before disconnecting, so a later hide does not disconnect again.
        if (disconnectAfterHiding)
        {
            disconnectAfterHiding = false;
            OnlineMultiplayerController.Instance.DisconnectFromServer();
        }
    }

    /// <summary>
    /// Checks the active pool slots and the rifle and shotgun for locked weapons. If none are
    /// locked it saves at once; otherwise it asks first.
    /// </summary>
    protected void BackClicked(int playerIndex)
    {
        if (donePressed)
        {
            return;
        }
        donePressed = true;
        var weaponsWereLocked = false;

        for (var i = 0; i < weaponSelectors.Length; i++)
        {
            var currentSelect = weaponSelectors[i];
            // Inactive slots are skipped, so a weapon left from an earlier setup cannot block
            // saving.
            if (!currentSelect.ActiveSelect)
            {
                continue;
            }
            if (currentSelect.currentWeapon.LockCondition.IsLocked)
            {
                weaponsWereLocked = true;
            }
        }
        if (rifleSelect.currentWeapon.LockCondition.IsLocked || shotgunSelect.currentWeapon.LockCondition.IsLocked)
        {
            weaponsWereLocked = true;
        }

        if (weaponsWereLocked)
        {
            // Any response clears donePressed so Back works again. Only an affirmative response
            // reverts the locked picks and then saves, which also hides the menu.
            GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, choseLockedWeapons.Value, null, null, null, (response) =>
            {
                donePressed = false;
                if (response != ConfirmationDialog.Response.Affirmative)
                {
                    //don't do anything, they've just hit no, go back and select a new weapon set
                    return;
                }
                else
                {
                    //revert the locked weapons, and go back
                    RevertLockedWeapons();
                    SetWeapons();
                }
            });
        }
        else
        {
            SetWeapons();
        }

    }

    #endregion



    /// <summary>
    /// Each frame, checks every player allowed input on the current selection layer against each
    /// visible nav button, and sends the press to the button's interactable.
    /// </summary>
    void Update()
    {

        GUIInputManager.SelectionLayer curLayer = GUIInputManager.CurrentSelectionLayer;

        //  If null, return.
        if (curLayer == null)
        {
            return;
        }

        //  Make sure the user has input.
        for (var i = 0; i < curLayer.playerStates.Length; i++)
        {

            //  If that player has no state, continue to next player.
            if (curLayer.playerStates[i] == null)
            {
                continue;
            }

            var curState = curLayer.playerStates[i];

            //  If the player state doesn't allow input, continue.
            if (curState.allowInput == false)
            {
                continue;
            }

            var input = curState.input.actions;

            //  Check for button presses
            for (int j = 0; j < navButtonData.Length; j++)
            {
                if (!navButtonData[j].shouldBeVisible)
                {
                    continue;
                }

                var navType = navButtonData[j].navType;
                BradaNo.Tools.Input.IButton button;
                switch (navType)
                {
                    case GUINavBar.NavType.Back:
                        button = input.Negative;
                        break;
                    default:
                        PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", navType.GetType(), navType);
                        // This continue applies to the enclosing for loop, so the unhandled nav
                        // type is skipped.
                        continue;
                }

                curState.Press(navButtonData[j].interactable, button.Pressed, button.Released, true);

                // If handling the press disabled this component, processing of the remaining
                // buttons and players stops.
                if (!enabled)
                {
                    return;
                }
            }

        }

    }

    /// <summary>
    /// Clears only the pool slots; the rifle and shotgun selectors keep their state.
    /// </summary>
    public void RiderChanged()
    {
        for (var i = 0; i < weaponSelectors.Length; i++)
        {
            weaponSelectors[i].Deinitialize();
        }
    }
    /// <summary>
    /// Reuses the stored list or creates it, then adds weaponsInGroup[0] of each enabled group. No
    /// cap applies here, and pistol is added before sharp and longSharp.
    /// </summary>
    public void SetDefaultWeapons(OnlineRider rider)
    {
        if (RROverseer.Instance.persistentOnlineData.chosenWeapons != null)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Clear();
        }
        else
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons = new List<WeaponBase>();
        }
        if (rider.RiderPrefab.onlineStartingWeapons.axe)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.axeWeaponGroup.weaponsInGroup[0]);
        }
        if (rider.RiderPrefab.onlineStartingWeapons.longAxe)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.longAxeWeaponGroup.weaponsInGroup[0]);
        }
        if (rider.RiderPrefab.onlineStartingWeapons.blunt)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.bluntWeaponGroup.weaponsInGroup[0]);
        }
        if (rider.RiderPrefab.onlineStartingWeapons.longBlunt)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.longBluntWeaponGroup.weaponsInGroup[0]);
        }
        if (rider.RiderPrefab.onlineStartingWeapons.heavyBlunt)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.heavyBluntWeaponGroup.weaponsInGroup[0]);
        }
        if (rider.RiderPrefab.onlineStartingWeapons.pistol)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.pistolWeaponGroup.weaponsInGroup[0]);
        }
        if (rider.RiderPrefab.onlineStartingWeapons.sharp)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.sharpWeaponGroup.weaponsInGroup[0]);
        }
        if (rider.RiderPrefab.onlineStartingWeapons.longSharp)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(RROverseer.Instance.GeneralData.longSharpWeaponGroup.weaponsInGroup[0]);
        }
        // A rider prefab with no enabled group leaves the list empty, which logs a warning and
        // calls RRUtility.ErrorPause.
        if (RROverseer.Instance.persistentOnlineData.chosenWeapons.Count == 0)
        {
            PDLogger.LogWarning(rider.RiderPrefab.name + " rider prefab lacks assigned online weapons!");
            RRUtility.ErrorPause();
        }
        // Shotgun and rifle defaults are stored whatever the rider's flags are, and they are not
        // added to chosenWeapons here.
        RROverseer.Instance.persistentOnlineData.chosenShotgun = RROverseer.Instance.GeneralData.shotgunWeaponGroup.weaponsInGroup[0];
        RROverseer.Instance.persistentOnlineData.chosenRifle = RROverseer.Instance.GeneralData.rifleWeaponGroup.weaponsInGroup[0];

    }
    /// <summary>
    /// Expects chosenWeapons to exist already, for example from SetDefaultWeapons. Builds the list
    /// from the active pool slots in slot order, then appends the shotgun and the rifle if the
    /// rider enables them, then hides.
    /// </summary>
    public void SetWeapons()
    {
        RROverseer.Instance.persistentOnlineData.chosenWeapons.Clear();

        for (var i = 0; i < weaponSelectors.Length; i++)
        {
            var currentSelect = weaponSelectors[i];
            if (!currentSelect.ActiveSelect)
            {
                continue;
            }
            var option = currentSelect.currentWeapon.WeaponPrefab;
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(option);
        }
        RROverseer.Instance.persistentOnlineData.chosenShotgun = shotgunSelect.currentWeapon.WeaponPrefab;
        RROverseer.Instance.persistentOnlineData.chosenRifle = rifleSelect.currentWeapon.WeaponPrefab;


        if (currentRider.RiderPrefab.onlineStartingWeapons.shotgun)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(shotgunSelect.currentWeapon.WeaponPrefab);
        }
        if (currentRider.RiderPrefab.onlineStartingWeapons.rifle)
        {
            RROverseer.Instance.persistentOnlineData.chosenWeapons.Add(rifleSelect.currentWeapon.WeaponPrefab);
        }

        Hide();
    }

    /// <summary>
    /// Only active slots holding a locked weapon fall back to their default. Unlocked picks are
    /// kept.
    /// </summary>
    void RevertLockedWeapons()
    {
        for (var i = 0; i < weaponSelectors.Length; i++)
        {
            if (weaponSelectors[i].ActiveSelect && weaponSelectors[i].currentWeapon.LockCondition.IsLocked)
            {
                weaponSelectors[i].ForceDefaultChoice();
            }
        }
        if (rifleSelect.currentWeapon.LockCondition.IsLocked)
        {
            rifleSelect.ForceDefaultChoice();
        }
        if (shotgunSelect.currentWeapon.LockCondition.IsLocked)
        {
            shotgunSelect.ForceDefaultChoice();
        }
    }
}
