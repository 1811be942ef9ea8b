/*
 * Keeps an actor's weapon inventory, lets the actor switch between weapons, starts the chosen
 * weapon's combat controller and moves its physical object between holster and hand. For players,
 * each weapon sits in one of four HUD slot lists. The allWeaponsInInventory array is rebuilt from
 * those lists after each acquisition, and most lookups, drops and lifecycle loops read that array.
 * The lifecycle runs RRInitializeWeaponSelector (binds the actor), then RRActuateWeaponSelector
 * (lets players use Update, picks a starting weapon, actuates every weapon), then
 * RRDeactuateWeaponSelector and finally RRTeardownWeaponSelector. In online games, a locally
 * controlled human reports each selection and starting weapon to the server as an index into the
 * overseer's AllWeapons list, and MultiplayerChangeWeaponOnClientComputers repeats that selection
 * from such an index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// MonoBehaviour for one actor. currentWeaponSelected, IDofWeaponListCurrentlySelected, the four
/// slot lists and the master array are shared state that every selection, acquisition and drop path
/// reads and writes.
/// </summary>
public class WeaponSelector : MonoBehaviour
{
    /// <summary>
    /// Size of the master array. It equals four HUD slot lists times MaxWeaponsInAnyOneHUDPosition
    /// (4 × 4 = 16), so when the per-slot cap is enforced the compacted rebuild in AcquireNewWeapon
    /// always fits.
    /// </summary>
    public const int MaxWeaponCount = 16;

    /// <summary>
    /// 0: Left
    /// 1: top
    /// 2: right
    /// 3: bottom
    /// </summary>
    public int IDofWeaponListCurrentlySelected { get; private set; }

    /// <summary>
    /// Per-slot cap checked in AcquireNewWeapon, but only for offline actors or actors controlled
    /// by this computer.
    /// </summary>
    const int MaxWeaponsInAnyOneHUDPosition = 4;
    /// <summary>
    /// Seconds that ShutDownWeapon_Permanently waits before its first destroy attempt and between
    /// later off-camera checks.
    /// </summary>
    const float TimeToWaitAfterWeaponShutDownToDestroy = 3f;

    /// <summary>
    /// Set by RRInitializeWeaponSelector and cleared by RRTeardownWeaponSelector. Most methods
    /// dereference it without a check, so they must only run between those two calls.
    /// </summary>
    RRActor associatedActor;

    /// <summary>
    /// ChangeCurrentWeaponSelected activates this zone only for AI actors holding a
    /// ProjectileWeaponBase. RRDeactuateWeaponSelector disables it.
    /// </summary>
    [Tooltip("The triggerzone used for AI's with guns to detect targets that are within its weapon range.")]
    public AIProjectileTargetFinderZone DetectZoneForAIProjectileWeapons;

    /// <summary>
    /// AcquireNewWeapon copies this transform's world position and rotation onto each new weapon
    /// instance. When it is unassigned, a warning is logged and the instance keeps its spawn pose.
    /// </summary>
    [SerializeField, Tooltip("When weapons are instantiated, they'll be here. Their child trigger boxes will therefore be in the correct location for doing melee attacks.")]
    Transform weaponStandardTransform;



    //the weapons
    bool selectedInitialWeaponOnFirstSceneStartup;

    /// <summary>
    /// HUD slot lists, one per directional slot (0 to 3). Index 0 of a list is the weapon that gets
    /// selected when that slot is chosen, and cycling rotates the list so the next weapon comes to
    /// the front. Players get fresh empty lists in RRInitializeWeaponSelector.
    /// </summary>
    public List<WeaponBase> slotZeroWeaponsList;
    public List<WeaponBase> slotOneWeaponsList;
    public List<WeaponBase> slotTwoWeaponsList;
    public List<WeaponBase> slotThreeWeaponsList;

    [NonSerialized]
    public RRRiderAttributes riderAttributes;
    [NonSerialized]
    public Transform leftHandWeaponTransform;
    [NonSerialized]
    public Transform rightHandWeaponTransform;
    [NonSerialized]
    public RiderAnimScript riderAnimationScript;


    float KnockWeaponUpOnDisarmForce = 6f;

    /// <summary>
    /// Master inventory. After each acquisition it is cleared and refilled from slot lists zero,
    /// one, two and three in that order, so entries are packed at the front and a weapon's index
    /// can change. Drops and Disarmed set single entries to null without repacking.
    /// </summary>
    public WeaponBase[] allWeaponsInInventory = new WeaponBase[MaxWeaponCount];

    /// <summary>
    /// Null when nothing is selected. ShutdownWeaponUnifiedBehavior and Disarmed clear it. Scroll
    /// and selection logic check it first.
    /// </summary>
    [NonSerialized]
    public WeaponBase currentWeaponSelected;
    [NonSerialized]
    public bool useHandsAsWeapon;

    /// <summary>
    /// Used with ForceMode.VelocityChange, so each dropped weapon gains 10 of angular velocity
    /// about the world right axis, whatever its mass.
    /// </summary>
    float physicalWeaponDropSpinTorque = 10f;



    /// <summary>
    /// Unity calls Awake before any RR lifecycle call, while IsWeaponSelectorRRActuated is still
    /// false. So this turns the component off and Update does nothing until RRActuateWeaponSelector
    /// turns it back on for player actors.
    /// </summary>
    void Awake()
    {
        enabled &= IsWeaponSelectorRRActuated;
    }


    // Update is called once per frame
    void Update()
    {
        // Input is ignored while the actor has no bike, and also while the rider is knocked off
        // it.
        if (associatedActor.Bike == null)
        {
            return;
        }

        // Only one selection path can move the selection in a typical frame: the button checks
        // come before scrolling, and the in-group press comes last.
        if (associatedActor.Bike.IsKnockedOffBike == false)
        {
            //first do button press checks
            GetButtonPressWeaponChangeInputs();

            //then scrollwheel checks
            GetScrollWheelWeaponChangeInputs();

            //then "highlighted weapon" checks
            GetSelectWeaponInGroupChangeInputs();
        }
    }



    public bool IsWeaponSelectorRRInitialized { get; private set; }

    /// <summary>
    /// Online net notes:
    ///     Be sure that the way that you actuate/deactuate your weapon in cases where an online player swaps weapons now will be compatible    and not a problem when you go online with it.
    ///     Make a note of how this weapon selector script only deactuates and actuates the weapons when it wants, and when a player joins and actuates, they'll call their RR actuate.
    /// </summary>
    /// <param name="actor"></param>
    /// <returns></returns>
    public bool RRInitializeWeaponSelector(RRActor actor)
    {
        // Repeated calls return at once without rebinding, so a selector bound to one actor must
        // be torn down before it can be bound to another.
        if (IsWeaponSelectorRRInitialized == true)
        {
            return true;
        }

        associatedActor = actor;

        // Weapons already in the array (placed in the inspector or kept from an earlier binding)
        // are pointed at the new actor. Weapons acquired later get their actor in
        // AcquireNewWeapon.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] != null)
            {
                allWeaponsInInventory[i].associatedActor = actor;
            }
        }

        // Only players get new, empty slot lists here, so any slot-list contents for a player are
        // dropped on initialization. Non-player actors keep whatever lists they already have.
        if (associatedActor.IsPlayer == true)
        {
            //setup the hud inventory stuff
            slotZeroWeaponsList = new List<WeaponBase>();
            slotOneWeaponsList = new List<WeaponBase>();
            slotTwoWeaponsList = new List<WeaponBase>();
            slotThreeWeaponsList = new List<WeaponBase>();
        }
        IsWeaponSelectorRRInitialized = true;
        return true;
    }


    /// <summary>
    /// Only unbinds the actor and clears the flag. Inventory, slot lists and the current selection
    /// are left in place for the next initialization.
    /// </summary>
    public bool RRTeardownWeaponSelector()
    {
        if (IsWeaponSelectorRRInitialized == false)
        {
            return true;
        }

        // After this, the methods that dereference associatedActor without a null check will throw
        // until the selector is initialized again.
        associatedActor = null;

        IsWeaponSelectorRRInitialized = false;
        return true;
    }


    public bool IsWeaponSelectorRRActuated { get; private set; }
    /// <summary>
    /// Requires RRInitializeWeaponSelector first, because associatedActor is read straight away.
    /// Repeated calls are no-ops while the selector is actuated.
    /// </summary>
    public bool RRActuateWeaponSelector()
    {
        if (IsWeaponSelectorRRActuated == true)
        {
            return true;
        }

        // Only players get Update re-enabled and a starting selection here. AI selections are made
        // elsewhere through SelectInitialWeapon or ChangeCurrentWeaponSelected.
        if (associatedActor.IsPlayer == true)
        {
            enabled = true;

            // In quick race mode, inventory weapons are swapped for the versions that match the
            // mission's weapon level before the starting weapon is chosen, so the selection lands
            // on a swapped weapon.
            if (RRGameMode.Current is RRGameMode_QuickRace)
            {
                RRGameMode_QuickRace quickRace = RRGameMode.Current as RRGameMode_QuickRace;
                ChangeAllWeaponLevels(quickRace.CurrentMissionReference.QuickRaceWaaponLevel);
            }

            //starting weapon should be secured for player

            SelectWeaponToStartMissionWith();
        }

        // Every non-null array entry is actuated, after the player's selection has been made
        // above.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] == null)
            {
                continue;
            }

            allWeaponsInInventory[i].RRActuateWeapon();
        }

        IsWeaponSelectorRRActuated = true;
        return true;
    }

    /// <summary>
    /// ChangeAllWeaponLevels
    /// 
    /// Takes a supplied level and compares it to all weapons held in the inventory, 
    /// And appropriately gives the rider the weapon they need for a specific level.
    /// 
    /// This is designed to work within quickrace mode handling weapon improvement with
    /// level improvements.
    /// </summary>
    /// <param name="newLevel"></param>
    public void ChangeAllWeaponLevels(int newLevel)
    {
        // Levels start at 1: level n picks entry n - 1 of a weapon group. Zero or negative levels
        // change nothing.
        if (newLevel <= 0) return;

        //get the correct weapons for this level
        List<WeaponBase> newLevelWeapons = new List<WeaponBase>();
        List<WeaponBase> previousLevelWeapons = new List<WeaponBase>();

        // Each occupied inventory entry is checked against the overseer's weapon groups. A weapon
        // found in a group at a position other than newLevel - 1 is queued for replacement, and
        // the break stops the search of further groups. A weapon that is already at the target
        // position is skipped, and the search then goes on to the later groups.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] == null)
            {
                continue;
            }

            //compare each weapon to all it's weapon groups
            //if the weapon belongs to a group time to change it up
            for (int j = 0; j < RROverseer.Instance.GeneralData.WeaponGroups.Count; j++)
            {
                WeaponGroup wg = RROverseer.Instance.GeneralData.WeaponGroups[j];
                if (wg.IsWeaponInThisGroup(allWeaponsInInventory[i]))
                {

                    //check to see if the target is of the current level... if so don't bother
                    if (wg.weaponsInGroup.IndexOf(allWeaponsInInventory[i]) != newLevel - 1)
                    {
                        previousLevelWeapons.Add(allWeaponsInInventory[i]);
                        // The target index is clamped to the group's last entry. For example, with
                        // three weapons in a group and newLevel 5, Min(2, 4) = 2 picks the last
                        // weapon.
                        newLevelWeapons.Add(wg.weaponsInGroup[Mathf.Min(wg.weaponsInGroup.Length - 1, newLevel - 1)]);
                        break;
                    }
                }
            }
        }

        // All drops happen before any acquisition. That frees master-array entries and HUD slot
        // capacity, and it removes the old same-named weapons so IsWeaponInInventory doesn't find
        // them and turn the acquisition into an ammo refill.
        foreach(var weapon in previousLevelWeapons)
        {
            DropAWeaponFromInventory(allWeaponsInInventory.IndexOf(weapon));
        }

        foreach(var weapon in newLevelWeapons)
        {
            AttemptToAcquireNewWeapon(weapon);
        }
    }

    public bool RRDeactuateWeaponSelector()
    {
        if (IsWeaponSelectorRRActuated == false)
        {
            return true;
        }

        // Stops every coroutine started on this component, including pending delayed drops and the
        // ShutDownWeapon_Permanently destroy loops, so weapons waiting to be destroyed are left in
        // place.
        StopAllCoroutines();
        enabled = false;

        if (DetectZoneForAIProjectileWeapons != null)
        {
            DetectZoneForAIProjectileWeapons.enabled = false;
        }

        // Each held weapon is deactuated, but the current selection and the inventory are kept, so
        // a later RRActuateWeaponSelector call can reactivate them.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] == null)
            {
                continue;
            }

            allWeaponsInInventory[i].RRDeactuateWeapon();
        }

        IsWeaponSelectorRRActuated = false;
        return true;
    }





    /// <summary>
    /// Entry point for picking up a weapon prefab. guiMessage only controls the HUD pickup notice
    /// that AcquireNewWeapon may show.
    /// </summary>
    public void AttemptToAcquireNewWeapon(WeaponBase newWeaponPrefabAcquired, bool guiMessage = true)
    {
        if (newWeaponPrefabAcquired == null)
        {
            Debug.LogWarning("Attempting to acquire a null weapon. Ignoring.", gameObject);
            return;
        }

        //do empty rack check
        bool weaponSlotsAreEmpty = true;
        // The flag starts true and any null entry clears it, so it stays true only when all 16
        // entries are occupied, whatever its name says.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] == null)
            {
                weaponSlotsAreEmpty = false;
            }
        }

        //if it's supposed to be empty, it's not
        //so do the ammo refill check
        //then return and ignore if false
        if (weaponSlotsAreEmpty)
        {
            // With every entry occupied, a player picking up a weapon they already hold only gets
            // an ammo refill. Any other pickup in this state is ignored.
            if (associatedActor.IsPlayer && IsWeaponInInventory(newWeaponPrefabAcquired))
            {
                AttemptToRefillAmmoOfWeaponInInventory(newWeaponPrefabAcquired);
            }

            return;
        }

        // With at least one free entry, AcquireNewWeapon decides between adding a new instance and
        // refilling a duplicate.
        AcquireNewWeapon(newWeaponPrefabAcquired, guiMessage);
    }

    /// <summary>
    /// Matches weapons by WeaponName rather than by reference, so an inventory instance matches the
    /// prefab it was spawned from. Only weapons with a PlayerCombatController are refilled.
    /// </summary>
    private void AttemptToRefillAmmoOfWeaponInInventory(WeaponBase weaponTypeToRefill)
    {
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] == null)
            {
                continue;
            }

            if (allWeaponsInInventory[i].WeaponName == weaponTypeToRefill.WeaponName)
            {
                var ourProjectileWeapon = allWeaponsInInventory[i].GetComponent<PlayerCombatController>();
                if (ourProjectileWeapon != null)
                {
                    // The refill target defaults to the held weapon's own StartingRounds. It is
                    // replaced by the prefab's StartingRounds whenever the prefab has a
                    // PlayerCombatController, with no comparison of the two values.
                    int initRounds = ourProjectileWeapon.StartingRounds;
                    var newWeaponPrefab = weaponTypeToRefill.GetComponent<PlayerCombatController>();
                    if (newWeaponPrefab != null)
                    {
                        // We want to override our starting rounds if the new instance starts with more.
                        initRounds = newWeaponPrefab.StartingRounds;
                    }

                    // Refill our existing weapon's ammo
                    ourProjectileWeapon.RefillAmmoToInitAmmo(initRounds);
                }
            }
        }
        return;
    }

    /// <summary>
    /// Notes: Suppose you don't book a spot for this "newWeaponInstanceAcquired" in the weapon selector and cause it
    ///     to crash with duplicate weapons. Don't worry, this shouldn't happen unless you've somehow gotten more weapons
    ///     than the gameplay can accommodate anyways (because if the weapon selector doesn't accommodate it, we won't
    ///     suspect the player to get it in the first place).
    /// </summary>
    public void AcquireNewWeapon(WeaponBase newWeaponPrefabAcquired, bool guiMessage)
    {
        // A weapon whose name is already held is not duplicated. Execution goes to the else branch
        // at the end and refills its ammo instead.
        if (IsWeaponInInventory(newWeaponPrefabAcquired) == false)
        {
            List<WeaponBase> tempWeaponListHolder = null;
            // Chooses the HUD slot list from the prefab's hudInventoryLocation. The new instance
            // is added to that list and later copied into the master array.
            switch (newWeaponPrefabAcquired.hudInventoryLocation)
            {
                case WeaponBase.WeaponHUDInventoryLocation.SLOT_ZERO:
                    tempWeaponListHolder = slotZeroWeaponsList;
                    break;
                case WeaponBase.WeaponHUDInventoryLocation.SLOT_ONE:
                    tempWeaponListHolder = slotOneWeaponsList;
                    break;
                case WeaponBase.WeaponHUDInventoryLocation.SLOT_TWO:
                    tempWeaponListHolder = slotTwoWeaponsList;
                    break;
                case WeaponBase.WeaponHUDInventoryLocation.SLOT_THREE:
                    tempWeaponListHolder = slotThreeWeaponsList;
                    break;
            }


            // Actors controlled over the network skip the four-per-slot cap, so a remote actor's
            // inventory mirrors whatever the owning computer accepted.
            if ((OnlineMultiplayerController.onlineModeOn == false) ||
                (OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER))
            {
                if (tempWeaponListHolder.Count >= MaxWeaponsInAnyOneHUDPosition)
                {
                    Debug.Log("Weapon could not be added to inventory because appropriate slot on our HUD is full!");
                    return;
                }
            }

            // Acquire the actual instance
            WeaponBase newWeaponInstance = RRSpawnPool.Instance.Spawn(newWeaponPrefabAcquired, true) as WeaponBase;

            //finally
            tempWeaponListHolder.Add(newWeaponInstance);

            // The pickup notice appears only for the local human player (online non-AI actors
            // controlled by this computer, or offline players), and only when guiMessage is true.
            // Starting weapons pass false.
            if (OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && associatedActor.IsOnlineAI == false && guiMessage == true) {
                associatedActor.AssociatedPlayer.rrHUD.DisplayNewGotWeaponAcquiredMessage(newWeaponPrefabAcquired.HUDIconSelected);
            } else if (OnlineMultiplayerController.onlineModeOn == false && associatedActor.IsPlayer == true && guiMessage == true) {
                associatedActor.AssociatedPlayer.rrHUD.DisplayNewGotWeaponAcquiredMessage(newWeaponPrefabAcquired.HUDIconSelected);
            }

            // The actor is assigned before RRActuateWeapon, so the weapon's actuation can use its
            // owner.
            newWeaponInstance.associatedActor = associatedActor;

            newWeaponInstance.RRActuateWeapon();

            //holster the physical weapon object
            HolsterPhysicalWeaponObject(newWeaponInstance);
            // New weapons start holstered and inactive. Only ChangeCurrentWeaponSelected activates
            // a weapon GameObject again.
            newWeaponInstance.gameObject.SetActive(false);

            // Rebuilds the master array: every entry is cleared, then entries are packed from slot
            // zero through slot three. For example, two slot-zero weapons and one slot-one weapon
            // fill entries 0, 1 and 2, and entries 3 to 15 stay null.
            int nextAvailableLocation = 0;
            //make sure the master inventory is up to date as well
            for (int i = 0; i < allWeaponsInInventory.Length; i++)
            {
                allWeaponsInInventory[i] = null;
            }

            for (int i = 0; i < slotZeroWeaponsList.Count; i++)
            {
                allWeaponsInInventory[nextAvailableLocation] = slotZeroWeaponsList[i];
                nextAvailableLocation++;
            }

            for (int i = 0; i < slotOneWeaponsList.Count; i++)
            {
                allWeaponsInInventory[nextAvailableLocation] = slotOneWeaponsList[i];
                nextAvailableLocation++;
            }

            for (int i = 0; i < slotTwoWeaponsList.Count; i++)
            {
                allWeaponsInInventory[nextAvailableLocation] = slotTwoWeaponsList[i];
                nextAvailableLocation++;
            }

            for (int i = 0; i < slotThreeWeaponsList.Count; i++)
            {
                allWeaponsInInventory[nextAvailableLocation] = slotThreeWeaponsList[i];
                nextAvailableLocation++;
            }


            //finally locate the location in the parent object.
            if (weaponStandardTransform != null)
            {
                // Puts the instance at the standard pose so its child trigger boxes line up for
                // melee before it is parented to this object.
                newWeaponInstance.transform.position = weaponStandardTransform.position;
                newWeaponInstance.transform.rotation = weaponStandardTransform.rotation;
            }
            else
            {
                PDLogger.LogWarning(this, "Weapon standard transform not found for actor " + associatedActor.name + "! You need to set this up in the weapon selection script!");
            }

            // Parenting comes after the pose is set, so the instance keeps its world pose under
            // this transform.
            newWeaponInstance.transform.parent = this.transform;

            // Update the HUD GUI for multiplayer
            if (OnlineMultiplayerController.onlineModeOn == true) {
                // Online, only the local non-AI actor updates its HUD and notifies its player.
                // Offline, players also get the new weapon's icon blinking.
                if (associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && associatedActor.IsOnlineAI == false) {
                    associatedActor.AssociatedPlayer.rrHUD.UpdateWeaponsInventoryDisplay(IDofWeaponListCurrentlySelected);
                    associatedActor.AssociatedPlayer.NotifyPlayerWeaponWasAcquired(newWeaponInstance);
                }
            } else if (associatedActor.IsPlayer == true) {
                associatedActor.AssociatedPlayer.rrHUD.UpdateWeaponsInventoryDisplay(IDofWeaponListCurrentlySelected);
                associatedActor.AssociatedPlayer.NotifyPlayerWeaponWasAcquired(newWeaponInstance);
                associatedActor.AssociatedPlayer.rrHUD.MakeWeaponIconBlink(newWeaponInstance);
            }

        } else {
            // Duplicate pickup by name: the held weapon's ammo is refilled and no new instance is
            // spawned.
            AttemptToRefillAmmoOfWeaponInInventory(newWeaponPrefabAcquired);
        }
    }





    /// <summary>
    /// This is determined by checking the name of the weapons, so don't have two different weapons with the same
    /// name in your inventory.
    /// </summary>
    public bool IsWeaponInInventory(WeaponBase weapon)
    {
        // Linear scan of the master array that compares WeaponName strings and skips null entries.
        // Any instance or prefab with the same name counts as held.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] == null)
            {
                continue;
            }

            if (allWeaponsInInventory[i].WeaponName == weapon.WeaponName)
            {
                return true;
            }
        }

        return false;
    }




    public void SelectInitialWeapon()
    {
        // Players prefer slot one, then zero, two and three, taking the first non-empty list.
        // Because the change goes through AttemptWeaponSelectionChange, choosing the slot that is
        // already current rotates that list before its first weapon is selected.
        if (associatedActor.IsPlayer == true)
        {
            if (slotOneWeaponsList.Count > 0)
            {
                AttemptWeaponSelectionChange(1);
            }
            else if (slotZeroWeaponsList.Count > 0)
            {
                AttemptWeaponSelectionChange(0);
            }
            else if (slotTwoWeaponsList.Count > 0)
            {
                AttemptWeaponSelectionChange(2);
            }
            else if (slotThreeWeaponsList.Count > 0)
            {
                AttemptWeaponSelectionChange(3);
            }
        }
        else
        {
            // Non-player actors select the first occupied array entry, always under list number 0.
            // An empty array only logs a warning.
            for (int i = 0; i < allWeaponsInInventory.Length; i++)
            {
                WeaponBase initialWeapon = allWeaponsInInventory[i];
                if (initialWeapon != null)
                {
                    ChangeCurrentWeaponSelected(0, initialWeapon);
                    return;
                }
            }

            PDLogger.LogWarning(this, "Could not select an initial weapon for our actor, because there's nothing in his weapon inventory.");
        }
    }

    public void SelectWeaponToStartMissionWith()
    {
        // The first call picks a weapon with SelectInitialWeapon and sets the private flag, which
        // nothing in this class resets. Later calls reselect the front weapon of the remembered
        // slot without rotating it.
        if (selectedInitialWeaponOnFirstSceneStartup == false)
        {
            SelectInitialWeapon();
            selectedInitialWeaponOnFirstSceneStartup = true;
        }
        else
        {
            // Any list number outside 0 to 3 falls back to slot zero. If the chosen list is empty,
            // the current selection stays as it is.
            List<WeaponBase> desiredWeaponGroup;
            switch (IDofWeaponListCurrentlySelected)
            {
                case (0):
                    desiredWeaponGroup = slotZeroWeaponsList;
                    break;

                case (1):
                    desiredWeaponGroup = slotOneWeaponsList;
                    break;

                case (2):
                    desiredWeaponGroup = slotTwoWeaponsList;
                    break;

                case (3):
                    desiredWeaponGroup = slotThreeWeaponsList;
                    break;

                default:
                    desiredWeaponGroup = slotZeroWeaponsList;
                    break;
            }

            if (desiredWeaponGroup.Count > 0)
            {
                ChangeCurrentWeaponSelected(IDofWeaponListCurrentlySelected, desiredWeaponGroup[0]);
            }
        }
    }






    void GetButtonPressWeaponChangeInputs()
    {
        RRActorController actorController = associatedActor.ActorController;
        // Directions map to list numbers: left 0, up 1, right 2, down 3. The else-if chain handles
        // at most one press per frame, checking left first.
        if (actorController.SelectWeaponLeft.Pressed)
        {
            AttemptWeaponSelectionChange(0);
        }

        else if (actorController.SelectWeaponUp.Pressed)
        {
            AttemptWeaponSelectionChange(1);
        }

        else if (actorController.SelectWeaponRight.Pressed)
        {
            AttemptWeaponSelectionChange(2);
        }

        else if (actorController.SelectWeaponDown.Pressed)
        {
            AttemptWeaponSelectionChange(3);
        }
    }

    /// <summary>
    /// Maps a HUD slot enum to its list. Any value outside the four slots returns slot zero.
    /// </summary>
    List<WeaponBase> getListFromHudNumber(WeaponBase.WeaponHUDInventoryLocation number)
    {
        switch (number)
        {
            case WeaponBase.WeaponHUDInventoryLocation.SLOT_ZERO:
                return slotZeroWeaponsList;
            case WeaponBase.WeaponHUDInventoryLocation.SLOT_ONE:
                return slotOneWeaponsList;
            case WeaponBase.WeaponHUDInventoryLocation.SLOT_TWO:
                return slotTwoWeaponsList;
            case WeaponBase.WeaponHUDInventoryLocation.SLOT_THREE:
                return slotThreeWeaponsList;
            default:
                return slotZeroWeaponsList;
        }
    }

    void GetSelectWeaponInGroupChangeInputs ()
    {
        // Pressing the in-group button reselects the current weapon's own slot. Because that slot
        // matches IDofWeaponListCurrentlySelected for players, AttemptWeaponSelectionChange
        // rotates the list and the next weapon in the group is selected.
        if (currentWeaponSelected != null && associatedActor.ActorController.SelectWeaponInGroup != null && associatedActor.ActorController.SelectWeaponInGroup.Pressed)
        {
            AttemptWeaponSelectionChange(((int)currentWeaponSelected.hudInventoryLocation));
        }
    }

    bool areAllWeaponsInThisHudLocation()
    {
        // With nothing selected this returns true, which makes the scroll handler return early
        // before it dereferences currentWeaponSelected.
        if (currentWeaponSelected == null)
        {
            return true;
        }
        WeaponBase.WeaponHUDInventoryLocation loc = currentWeaponSelected.hudInventoryLocation;

        // Returns false as soon as one held weapon sits in a different HUD slot from the selected
        // one, meaning scrolling has somewhere else to go.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if(allWeaponsInInventory[i] == null)
            {
                continue;
            }

            //fail if at least one different weapon position is found
            if(allWeaponsInInventory[i].hudInventoryLocation != loc)
            {
                return false;
            }
        }

        return true;
    }

    //scroll wheel
    void GetScrollWheelWeaponChangeInputs()
    {
        // Only player-controlled actors scroll. Scrolling is skipped when nothing is selected or
        // when every held weapon shares the selected weapon's slot.
        if (associatedActor.IsPlayerControlled == false)
        {
            return;
        }
        RRActorController ActorController = associatedActor.ActorController;

        bool scrollWheelMoved_Reverse = ActorController.SelectWeaponPrevious.Pressed;
        bool scrollWheelMoved_Forward = ActorController.SelectWeaponNext.Pressed;

        if (scrollWheelMoved_Forward || scrollWheelMoved_Reverse)
        {
            if (areAllWeaponsInThisHudLocation())
            {
                return;
            }
        }


        if (scrollWheelMoved_Forward)
        {
            // Forward scrolling starts at the slot after the selected weapon's own slot and wraps
            // from 3 back to 0.
            int rulerOfTheHud = (int)currentWeaponSelected.hudInventoryLocation;
            rulerOfTheHud++;

            if (rulerOfTheHud == 4)
            {
                rulerOfTheHud = 0;
            }


            int timesSkipped = 0;
            // Empty slot lists are skipped in the same direction. For example, from slot 1 with
            // slots zero and three holding weapons, slot 2 is empty and skipped, and slot 3 is
            // chosen.
            while (getListFromHudNumber((WeaponBase.WeaponHUDInventoryLocation)rulerOfTheHud).Count == 0)
            {
                timesSkipped++;
                rulerOfTheHud++;
                if (rulerOfTheHud == 4)
                {
                    rulerOfTheHud = 0;
                }

                // Bounds the search to ten steps. If all four lists are empty, the loop stops and
                // the last slot tried is passed on, where an empty list selects nothing.
                if (timesSkipped == 10) break;
            }


            AttemptWeaponSelectionChange(rulerOfTheHud);
        }
        else if (scrollWheelMoved_Reverse)
        {
            // Reverse scrolling starts at the slot before the selected weapon's slot and wraps
            // from -1 to 3. In the example above, scrolling back from slot 1 picks slot 0 at once.
            int rulerOfTheHud = (int)currentWeaponSelected.hudInventoryLocation;
            rulerOfTheHud--;

            if (rulerOfTheHud == -1)
            {
                rulerOfTheHud = 3;
            }


            int timesSkipped = 0;
            while (getListFromHudNumber((WeaponBase.WeaponHUDInventoryLocation)rulerOfTheHud).Count == 0)
            {
                timesSkipped++;
                rulerOfTheHud--;
                if (rulerOfTheHud == -1)
                {
                    rulerOfTheHud = 3;
                }

                if (timesSkipped == 10) break;
            }


            AttemptWeaponSelectionChange(rulerOfTheHud);
        }
    }


    /// <summary>
    /// Chooses a fallback weapon. A held SwingableMeleeWeapon or C4 weapon is preferred. Otherwise
    /// the default player weapon is granted when there is room, or the weapon at master-array entry
    /// 0 is selected.
    /// </summary>
    public void AutoSelectNewWeapon()
    {
        // First we try to get any weapon outside the only-bullet-weapons group
        for(int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            var weapon = allWeaponsInInventory[i];
            if (weapon != null)
            {
                // The first qualifying weapon in array order is selected under its own HUD slot
                // number.
                if(weapon is SwingableMeleeWeapon || weapon.GetComponent<PlayerC4CombatController>())
                {
                    ChangeCurrentWeaponSelected((int)weapon.hudInventoryLocation, allWeaponsInInventory[i]);
                    return;
                }
            }
        }

        // Finally, if we have a default weapon, and there is a FREE SPOT in the inventory, we should give this.
        if (RROverseer.Instance.GeneralData.DefaultPlayerWeapon != null)
        {
            // The default weapon is acquired without a pickup notice, and the search is repeated
            // so that a melee or C4 default can be selected by the loop above.
            if (DoesEmptyWeaponSlotExist)
            {
                AttemptToAcquireNewWeapon(RROverseer.Instance.GeneralData.DefaultPlayerWeapon, false);
                AutoSelectNewWeapon();
            }
            else
            {
                // When every entry is occupied, entry 0 (the front of the lowest non-empty slot
                // after the last rebuild) is selected.
                ChangeCurrentWeaponSelected(0, allWeaponsInInventory[0]);
            }

        }
        else
        {
            // A missing default weapon is treated as a setup error: it is logged and
            // RRUtility.ErrorPause is called.
            PDLogger.LogWarning(this, "No default weapon has been defined in the overseer.");
            RRUtility.ErrorPause();
        }
    }


    private void cycleWeaponGroupBackwardOne(List<WeaponBase> weaponListToDrawFrom)
    {
        //backward cycle

        WeaponBase temp = weaponListToDrawFrom[weaponListToDrawFrom.Count - 1];
        for (int i = weaponListToDrawFrom.Count; i > 0; i--)
        {
            WeaponBase temp2 = weaponListToDrawFrom[i - 1];
            weaponListToDrawFrom[i - 1] = temp;
            temp = temp2;
        }
        weaponListToDrawFrom[weaponListToDrawFrom.Count - 1] = temp;
    }

    /// <summary>
    /// Rotates the list one step toward the front: [A, B, C] becomes [B, C, A]. An empty list
    /// throws when index 0 is read.
    /// </summary>
    private void cycleWeaponGroupForwardOne(List<WeaponBase> weaponListToDrawFrom)
    {
        WeaponBase temp = weaponListToDrawFrom[0];
        for (int i = 0; i < weaponListToDrawFrom.Count; i++)
        {
            if (weaponListToDrawFrom.Count > i + 1)
            {
                weaponListToDrawFrom[i] = weaponListToDrawFrom[i + 1];
            }
            //else.. don't do anything
        }
        weaponListToDrawFrom[weaponListToDrawFrom.Count - 1] = temp;
    }



    /// <summary>
    /// Returns false without changing anything for actors controlled over the network and for
    /// non-players. For players it returns true even when the chosen slot is empty and nothing is
    /// selected.
    /// </summary>
    public bool AttemptWeaponSelectionChange(int weaponListButtonPressed)
    {
        if (OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            // This means that the online player is trying to change their weapon. We don't want to do that at all, because of syncing concerns.
            return false;
        }

        //getting the weapon group desired
        if (associatedActor.IsPlayer == true)
        {
            List<WeaponBase> desiredWeaponGroup;
            // List numbers 0 to 3 map to the four slot lists, and any other number uses slot zero.
            switch (weaponListButtonPressed)
            {
                case (0):
                    desiredWeaponGroup = slotZeroWeaponsList;
                    break;

                case (1):
                    desiredWeaponGroup = slotOneWeaponsList;
                    break;

                case (2):
                    desiredWeaponGroup = slotTwoWeaponsList;
                    break;

                case (3):
                    desiredWeaponGroup = slotThreeWeaponsList;
                    break;

                default:
                    desiredWeaponGroup = slotZeroWeaponsList;
                    break;
            }

            //cycle if the same group is chosen again
            if (IDofWeaponListCurrentlySelected == weaponListButtonPressed && desiredWeaponGroup.Count > 0)
            {
                //one weapon group has been chosen multiple times.
                //so cycle the group and nothing else.
                WeaponBase temp = desiredWeaponGroup[0];
                // Choosing the slot that is already current rotates its list one step toward the
                // front. For example, [A, B, C] becomes [B, C, A], so B is selected next. A
                // one-weapon list stays the same.
                for (int i = 0; i < desiredWeaponGroup.Count; i++)
                {
                    if (desiredWeaponGroup.Count > i + 1)
                    {
                        desiredWeaponGroup[i] = desiredWeaponGroup[i + 1];
                    }
                    //else.. don't do anything
                }
                desiredWeaponGroup[desiredWeaponGroup.Count - 1] = temp;
            }

            // The front of the chosen list is always the weapon that gets selected, whether or not
            // the list was rotated.
            if (desiredWeaponGroup.Count > 0)
            {
                ChangeCurrentWeaponSelected(weaponListButtonPressed, desiredWeaponGroup[0]);
            }

            return true;
        }
        
        return false;
    }







    public void MultiplayerChangeWeaponOnClientComputers(int weaponIndex) {
        // weaponIndex is an index into the overseer's AllWeapons list, the same list
        // GetIndexOfWeaponForOnline searches when the owning computer reports a change.
        WeaponBase tempWeaponHolder = RROverseer.Instance.GeneralData.AllWeapons[weaponIndex];
        // Ostensibly, we're just changing the weapon, so we would need to change it inside of a method here.
        AcquireNewWeapon(tempWeaponHolder, false);

        // After acquisition (or a refill if the weapon was already held), the held instance is
        // found by name and selected, and its master-array position is passed as the list number.
        for (int i = 0; i < allWeaponsInInventory.Length; ++i) {
            if (allWeaponsInInventory[i] == null) {
                continue;
            }

            if (tempWeaponHolder.WeaponName == allWeaponsInInventory[i].WeaponName) {
                ChangeCurrentWeaponSelected(i, allWeaponsInInventory[i]);
                break;
            }
        }
    }

    public ObscuredInt GetIndexOfWeaponForOnline(WeaponBase newWeapon) {
        // Linear search of AllWeapons by WeaponName. The values are held in the anti-cheat
        // package's obscured types, which keep them encoded in memory.
        ObscuredInt returnVal = 0;
        ObscuredBool alreadyFound = false;
        for (int ii = 0; ii < RROverseer.Instance.GeneralData.AllWeapons.Count; ++ii) {
            WeaponBase comp = RROverseer.Instance.GeneralData.AllWeapons[ii];
            if (newWeapon.WeaponName == comp.WeaponName) {
                // If two entries share a name, this logs and pauses, and the later match's index
                // is the one kept.
                if (alreadyFound) {
                    Debug.Log("Found duplicate weapons. Two weapons in the rroverseer AllWeapons array have the same name: " + newWeapon.WeaponName);
                    RRUtility.ErrorPause();
                }
                returnVal = ii;
                alreadyFound = true;
            }
        }

        // When no name matches, this logs and pauses, and index 0 is returned, so the caller gets
        // the first weapon in AllWeapons.
        if (!alreadyFound) {
            Debug.Log("couldn't find multiplayer weapon: " + newWeapon.WeaponName);
            RRUtility.ErrorPause();
        }

        return returnVal;
    }

    /// <summary>
    /// Makes weaponWereSwitchingTo the active weapon. It retires the previous selection, activates
    /// and places the new weapon, then starts exactly one controller path: local human,
    /// network-controlled replica, or AI. The weapon must not be null, because it is dereferenced
    /// without a check.
    /// </summary>
    public void ChangeCurrentWeaponSelected(int listOfWeaponWereSwitchingTo, WeaponBase weaponWereSwitchingTo)
    {
        // A locally controlled human reports the change to the server first, so other computers
        // can repeat it through MultiplayerChangeWeaponOnClientComputers.
        if (OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && associatedActor.IsOnlineAI == false) {
            int indexOfWeaponOnServerSideArray = GetIndexOfWeaponForOnline(weaponWereSwitchingTo);
            associatedActor.myMultiplayerActorControllerScript.myMACAllCostDeliveryScript.CallCmdTellServerToChangeMyWeaponOnClientComputers(indexOfWeaponOnServerSideArray);
        }


        //make sure to drop the physical weapon if there was one selected
        //we don't do this if the weapon slot is one of hands or none
        if (currentWeaponSelected != null)
        {

            // The previous weapon is holstered before its combat action is cancelled and its
            // controller is shut down. Shutting it down can set currentWeaponSelected to null,
            // which is then overwritten just below.
            if (currentWeaponSelected.PhysicalWeapon != null)
            {
                HolsterPhysicalWeaponObject(currentWeaponSelected);
            }

            //cancel the current weapon combatcontroller stuff
            GetComponent<GeneralCombatController>().CancelCurrentCombatAction();

            //unactuate current weapon
            ShutDownCurrentlySelectedWeapon_Temporarily();
        }

        // The list number is stored as given. SelectWeaponToStartMissionWith and the HUD display
        // read it later.
        IDofWeaponListCurrentlySelected = listOfWeaponWereSwitchingTo;
        currentWeaponSelected = weaponWereSwitchingTo;
        
        // The weapon GameObject is reactivated here because AcquireNewWeapon left it inactive. Its
        // attack and deflect colliders start disabled.
        currentWeaponSelected.gameObject.SetActive(true);
        currentWeaponSelected.DisableAttackAndDeflectWeaponColliders();

        //turn off the drop collider and associated element
        if(currentWeaponSelected.PhysicalWeaponDroppedOnGroundCollider != null)
        {
            currentWeaponSelected.PhysicalWeaponDroppedOnGroundCollider.enabled = false;
        }

        currentWeaponSelected.associatedActor = associatedActor;


        if (currentWeaponSelected.PhysicalWeapon != null)
        {

            //assign the bike rigidbody if it's available
            CosmeticRigidbodyColliderScript nonSerializedRigidbodyColliderComp = currentWeaponSelected.PhysicalWeapon.GetComponent<CosmeticRigidbodyColliderScript>();
            // The physical weapon's cosmetic collider script is linked to the bike's rigidbody. If
            // that script is missing, a warning is logged and the game pauses.
            if (nonSerializedRigidbodyColliderComp != null)
            {
                nonSerializedRigidbodyColliderComp.associatedRigidbody = associatedActor.Bike.Rigidbody;
            }
            else
            {
                PDLogger.LogWarning(currentWeaponSelected, "The weapon " + currentWeaponSelected.name + " is missing its CosmeticRigidbodyColliderScript on its physical object");
                RRUtility.ErrorPause();
            }

            //give physical weapon to proper hand
            //just this for now
            UnholsterWeaponAnimation();
        }
        else
        {
            // A weapon with no physical object is logged as an error, dropped, and replaced
            // through SelectInitialWeapon, which calls this method again for the replacement.
            // Execution then continues below with the dropped weapon still in
            // currentWeaponSelected.
            PDLogger.LogError(currentWeaponSelected, "The weapon, " + currentWeaponSelected.name + ", doesn't have a physical object.");
            RRUtility.ErrorPause();
            DropCurrentlySelectedOutOfAmmoWeaponFromInventory();
        }



        //do melee script assignments first
        MeleeWeaponBase tempWeap = currentWeaponSelected as MeleeWeaponBase;
        // Melee weapons are handed to the actor's melee combat script. A WeaponTrailController, if
        // present, follows the bike rigidbody.
        if (tempWeap != null)
        {
            associatedActor.UnchangingElements.myMeleeCombatScript.AssignCurrentMeleeWeapon(tempWeap);

            //slashcontroller
            WeaponTrailController tempHolder = currentWeaponSelected.GetComponent<WeaponTrailController>();
            if(tempHolder != null)
            {
                tempHolder.SetActorToFollow(associatedActor.Bike.Rigidbody.transform);
            }
        }



        // No ranged weapons can exist in a multiplayer campaign game without also being an AI character. Therefore, we know
        // That all actors will have a weapon selected that comes from the player's inventory, so we don't need to 
        // make a distinction between online and offline games here C:
        if(associatedActor.IsPlayer == true && OnlineMultiplayerController.onlineModeOn == false || 
            (OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && associatedActor.IsOnlineAI == false))
        {
            //turn off all the non-player stuff
            AICombatControllerBase tempAICombatScript = currentWeaponSelected.GetComponent<AICombatControllerBase>();
            if (tempAICombatScript != null)
            {
                tempAICombatScript.enabled = false;
            }

            if(OnlineMultiplayerController.onlineModeOn == false || associatedActor.IsOnlineAI == false) {
                //now do the player startup for desired weapon
                //player is the only one with an ammo limit to worry about, and the HUD display of that to do
                associatedActor.AssociatedPlayer.rrHUD.UpdateWeaponsInventoryDisplay(IDofWeaponListCurrentlySelected);
                associatedActor.AssociatedPlayer.rrHUD.ToggleWeaponCrosshair(currentWeaponSelected);


                //assign last weapon change position for later play.
                associatedActor.AssociatedPlayer.LastWeaponInventoryIndex = listOfWeaponWereSwitchingTo;
            }


            PlayerCombatController PCC = currentWeaponSelected.GetComponent<PlayerCombatController>();
            // A weapon already started on an earlier selection gets its ammo checked first and is
            // dropped if empty. SetImportantReferences then has to run before StartupWeapon.
            if (PCC != null)
            {
                //drop old one for ammo check if nessesary
                if (PCC.IsWeaponStartedUp)
                {
                    PCC.DropWeaponIfEmpty();
                }

                PCC.enabled = true;

                //weapon selector class must set ALL important references for the weapon selected BEFORE the startup.
                PCC.SetImportantReferences(associatedActor.AssociatedPlayer);

                PCC.StartupWeapon();
            }
            else
            {
                if (associatedActor.IsOnlineAI == false) {
                    //weapon without ammo to send info to the hud
                    associatedActor.AssociatedPlayer.rrHUD.HideAmmoDisplay();
                }
            }


            //do gun checks
            var pivot = associatedActor.AssociatedPlayer.cameraPivot;
            // Projectile weapons put the rider into the gun-aiming pose and switch off camera
            // auto-recentering and dynamic zoom. Every other weapon turns them back on and uses
            // the non-gun position delay.
            if (currentWeaponSelected is ProjectileWeaponBase)
            {
                riderAnimationScript.SetAimingGunToggle(true);
                pivot.CurrentWeaponAllowsAutoRecenter = false;
                pivot.currentWeaponAllowsForDynamicZoom = false;
                pivot.ChangePositionDelayToGunMode();
            }
            else
            {
                riderAnimationScript.SetAimingGunToggle(false);
                pivot.CurrentWeaponAllowsAutoRecenter = true;
                pivot.currentWeaponAllowsForDynamicZoom = true;
                pivot.ChangePositionDelayToNonGunMode();
            }
        }else if(OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) {
            //turn off all the non-player stuff
            AICombatControllerBase tempAICombatScript = currentWeaponSelected.GetComponent<AICombatControllerBase>();
            if (tempAICombatScript != null) {
                tempAICombatScript.enabled = false;
            }
            
            PlayerCombatController PCC = currentWeaponSelected.GetComponent<PlayerCombatController>();
            if (PCC != null) {
                PCC.enabled = true;

                //weapon selector class must set ALL important references for the weapon selected BEFORE the startup.
                PCC.SetImportantReferences(associatedActor.AssociatedPlayer);

                PCC.StartupWeapon();
            }

            //do gun checks
            if (currentWeaponSelected is ProjectileWeaponBase) {
                riderAnimationScript.SetAimingGunToggle(true);
            }
            else {
                riderAnimationScript.SetAimingGunToggle(false);
            }
        }
        else
        {
            //turn off all the player stuff for this weapon
            PlayerCombatController PCC = currentWeaponSelected.GetComponent<PlayerCombatController>();
            if (PCC != null)
            {
                PCC.enabled = false;
            }

            //but don't forget to enable the ai one
            bool isGun = (currentWeaponSelected is ProjectileWeaponBase);
            // For AI actors, the target-finder zone follows whether the new weapon is a gun. Both
            // its GameObject and its component are toggled.
            DetectZoneForAIProjectileWeapons.gameObject.SetActive(isGun);
            DetectZoneForAIProjectileWeapons.enabled = isGun;

            // The AI controller gets its references before StartupAIWeapon, in the same order the
            // player path uses.
            AICombatControllerBase AICC = currentWeaponSelected.GetComponent<AICombatControllerBase>();
            if (AICC != null)
            {
                AICC.enabled = true;

                //for AI... other parameters.
                AICC.SetImportantReferences(associatedActor);

                AICC.StartupAIWeapon();
            }
        }
    }



    //all ranged and melee and
    public void HolsterPhysicalWeaponObject(WeaponBase weaponToHolster)
    {
        // Nothing happens when no actor is bound. A missing physical weapon is logged and skipped.
        if (associatedActor != null)
        {
            RRRiderAttributes attribs = associatedActor.RiderAttributes;

            // this should be any holstered weapon, not just the held one.
            if (weaponToHolster.PhysicalWeapon == null)
            {
                Debug.Log("Physical weapon is null!!!");
                return;
            }

            // Holstered weapons are kinematic with no interpolation, so they follow whatever bone
            // or object they are parented to.
            Rigidbody weaponRigidbody = weaponToHolster.PhysicalWeapon.GetComponent<Rigidbody>();
            weaponRigidbody.isKinematic = true;

            //drop collider check
            if (weaponToHolster.PhysicalWeaponDroppedOnGroundCollider)
            {
                weaponToHolster.PhysicalWeaponDroppedOnGroundCollider.enabled = false;
            }
            else
            {
                PDLogger.LogWarning(weaponToHolster, "Weapon " + weaponToHolster.name + " does not have its physical weapon drop collider setup properly.");
            }

            //turn off interaction
            weaponRigidbody.interpolation = RigidbodyInterpolation.None;
            Transform phyWepTransform = weaponToHolster.PhysicalWeapon.transform;

            //if we need to do trailer optimization
            if (BradaNo.Tools.Manager<RROverseer>.Instance.isTrailerBuild)
            {
                // In trailer builds every holstered weapon is parked hidden under its weapon
                // object, whatever its stow spot.
                phyWepTransform.parent = weaponToHolster.transform;
                weaponToHolster.PhysicalWeapon.SetActive(false);
                return;
            }

            // Stow spots with a configured rider attach point get the weapon parented there at the
            // stored local pose. Otherwise the weapon is hidden under its own weapon object.
            switch (weaponToHolster.weaponStowSpot)
            {
                case WeaponBase.WeaponStowSpots.BACK:
                    if (attribs.SpineWeaponAttach != null)
                    {
                        phyWepTransform.parent = riderAttributes.WeaponAttachSpine.locationParent;
                        phyWepTransform.localRotation = riderAttributes.WeaponAttachSpine.rotation;
                        phyWepTransform.localPosition = riderAttributes.WeaponAttachSpine.position;
                    }
                    else
                    {
                        phyWepTransform.parent = weaponToHolster.transform;
                        weaponToHolster.PhysicalWeapon.SetActive(false);
                    }
                    break;

                case WeaponBase.WeaponStowSpots.RIGHT_HIP:
                    if (attribs.RightHipWeaponAttach)
                    {
                        phyWepTransform.parent = attribs.WeaponAttachHipR.locationParent;
                        phyWepTransform.localRotation = attribs.WeaponAttachHipR.rotation;
                        phyWepTransform.localPosition = attribs.WeaponAttachHipR.position;
                    }
                    else
                    {
                        phyWepTransform.parent = weaponToHolster.transform;
                        weaponToHolster.PhysicalWeapon.SetActive(false);
                    }
                    break;

                case WeaponBase.WeaponStowSpots.LEFT_HIP:
                    if (attribs.LeftHipWeaponAttach)
                    {
                        phyWepTransform.parent = attribs.WeaponAttachHipL.locationParent;
                        phyWepTransform.localRotation = attribs.WeaponAttachHipL.rotation;
                        phyWepTransform.localPosition = attribs.WeaponAttachHipL.position;
                    }
                    else
                    {
                        phyWepTransform.parent = weaponToHolster.transform;
                        weaponToHolster.PhysicalWeapon.SetActive(false);
                    }
                    break;

                // Bike-stowed weapons and weapons with no stow spot are always hidden while
                // holstered.
                case WeaponBase.WeaponStowSpots.ON_BIKE:

                    phyWepTransform.parent = weaponToHolster.transform;
                    weaponToHolster.PhysicalWeapon.SetActive(false);

                    break;

                case WeaponBase.WeaponStowSpots.NONE:
                    phyWepTransform.parent = weaponToHolster.transform;
                    weaponToHolster.PhysicalWeapon.SetActive(false);
                    break;

            }
        }
    }

    void UnholsterWeaponAnimation()
    {
        RRRiderAttributes attribs = associatedActor.RiderAttributes;

        if (associatedActor.IsPlayer == true)
        {
            // Players play a draw animation that matches the stow spot. If the attach point is
            // missing, or the spot is NONE, the weapon goes straight into the right hand with no
            // animation.
            switch (currentWeaponSelected.weaponStowSpot)
            {
                case WeaponBase.WeaponStowSpots.BACK:
                    if (attribs.SpineWeaponAttach)
                    {
                        riderAnimationScript.DrawWeaponFromRiderBack();
                    }
                    else
                    {
                        PDLogger.LogWarningFormat(associatedActor.RiderAttributes, "Rider doesn't have his spineweaponAttach setup properly.\nRider: '{0}'", associatedActor.RiderAttributes.name);
                        MakePhysicalWeaponKinematicAndPutInRightHand();
                    }
                    break;

                case WeaponBase.WeaponStowSpots.RIGHT_HIP:
                    if (attribs.RightHipWeaponAttach != null)
                    {
                        riderAnimationScript.DrawWeaponFromRiderRightHip();
                    }
                    else
                    {
                        PDLogger.LogWarningFormat(associatedActor.RiderAttributes, "Rider doesn't have his rightHipWeaponAttach setup properly.\nRider: '{0}'", associatedActor.RiderAttributes.name);
                        MakePhysicalWeaponKinematicAndPutInRightHand();
                    }
                    break;

                case WeaponBase.WeaponStowSpots.LEFT_HIP:
                    if (attribs.LeftHipWeaponAttach != null)
                    {
                        riderAnimationScript.DrawWeaponFromRiderLeftHip();
                    }
                    else
                    {
                        PDLogger.LogWarningFormat(associatedActor.RiderAttributes, "Rider doesn't have his leftHipWeaponAttach setup properly.\nRider: '{0}'", associatedActor.RiderAttributes.name);
                        MakePhysicalWeaponKinematicAndPutInRightHand();
                    }
                    break;

                case WeaponBase.WeaponStowSpots.ON_BIKE:
                    riderAnimationScript.DrawWeaponFromBike();
                    break;

                case WeaponBase.WeaponStowSpots.NONE:
                    MakePhysicalWeaponKinematicAndPutInRightHand();
                    break;
            }
        }
        else
        {
            // Non-players never animate the draw. The weapon goes straight into the right hand.
            MakePhysicalWeaponKinematicAndPutInRightHand();
        }
    }

    public void MakePhysicalWeaponKinematicAndPutInRightHand()
    {
        //actually, let's do the holster weapon object here!
        if (currentWeaponSelected == null || currentWeaponSelected.PhysicalWeapon == null)
        {
            return;
        }

        GameObject tempPhyWeap = currentWeaponSelected.PhysicalWeapon;

        // Reactivates the physical weapon and makes it kinematic with its ground collider off,
        // undoing the holster's hiding and any earlier drop physics.
        if (tempPhyWeap.activeSelf == false)
        {
            tempPhyWeap.SetActive(true);
        }

        //turn off the rigidbody for falling with gravity from the rider when he's holding it
        if (currentWeaponSelected.PhysicalWeaponDroppedRigidbody != null)
        {
            currentWeaponSelected.PhysicalWeaponDroppedRigidbody.isKinematic = true;
            currentWeaponSelected.PhysicalWeaponDroppedRigidbody.interpolation = RigidbodyInterpolation.None;
        }
        else
        {
            PDLogger.LogWarningFormat(currentWeaponSelected, "The rider's weapon '{0}' doesn't have a rigidbody, for when the weapon drops from the rider's hand.", currentWeaponSelected.name);
        }

        if (currentWeaponSelected.PhysicalWeaponDroppedOnGroundCollider != null)
        {
            currentWeaponSelected.PhysicalWeaponDroppedOnGroundCollider.enabled = false;
        }
        else
        {
            PDLogger.LogWarning(currentWeaponSelected, "Weapon " + currentWeaponSelected.name + " does not have its physical weapon drop collider setup properly.");
        }
        //end holster bit

        Transform leftOrRightParent;

        // leftOrRightParent starts as the left-hand parent and is switched to the right-hand
        // parent unless the weapon is already under the left hand. So a weapon in either hand
        // stays where it is, and any other weapon moves to the right hand with the select sound.
        if (associatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            leftOrRightParent = riderAttributes.WeaponAttachL.locationParent;
            if (tempPhyWeap.transform.parent != leftOrRightParent)
            {
                //to our right hand it goes instead!
                leftOrRightParent = riderAttributes.WeaponAttachR.locationParent;
            }
        }
        else
        {
            leftOrRightParent = leftHandWeaponTransform.parent;
            if (tempPhyWeap.transform.parent != leftOrRightParent)
            {
                //to our right hand it goes instead!
                leftOrRightParent = rightHandWeaponTransform.parent;
            }
        }


        if (tempPhyWeap.transform.parent != leftOrRightParent)
        {
            PutPhysicalWeaponInRightHand();
            PlayCurrentWeaponSelectedSound();
        }
    }

    public void PutPhysicalWeaponInRightHand()
    {
        if (currentWeaponSelected.PhysicalWeapon.activeSelf == false)
        {
            currentWeaponSelected.PhysicalWeapon.SetActive(true);
        }

        Transform physicalWeaponTransform;

        // The optimized rider setup uses the attach points' parent and stored local pose. The
        // other setup parents the weapon next to rightHandWeaponTransform and copies that
        // transform's world rotation and position.
        if (associatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            physicalWeaponTransform = currentWeaponSelected.PhysicalWeapon.transform;
            physicalWeaponTransform.parent = riderAttributes.WeaponAttachR.locationParent;
            physicalWeaponTransform.localRotation = riderAttributes.WeaponAttachR.rotation;
            physicalWeaponTransform.localPosition = riderAttributes.WeaponAttachR.position;
        }
        else
        {
            physicalWeaponTransform = currentWeaponSelected.PhysicalWeapon.transform;
            physicalWeaponTransform.parent = rightHandWeaponTransform.parent;
            physicalWeaponTransform.rotation = rightHandWeaponTransform.rotation;
            physicalWeaponTransform.position = rightHandWeaponTransform.position;
        }
    }

    public void PutPhysicalWeaponInLeftHand()
    {
        if (currentWeaponSelected.PhysicalWeapon.activeSelf == false)
        {
            currentWeaponSelected.PhysicalWeapon.SetActive(true);
        }

        Transform physicalWeaponTransform;

        if (associatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            physicalWeaponTransform = currentWeaponSelected.PhysicalWeapon.transform;
            physicalWeaponTransform.parent = riderAttributes.WeaponAttachL.locationParent;
            physicalWeaponTransform.localRotation = riderAttributes.WeaponAttachL.rotation;
            physicalWeaponTransform.localPosition = riderAttributes.WeaponAttachL.position;
        }
        else
        {
            physicalWeaponTransform = currentWeaponSelected.PhysicalWeapon.transform;
            physicalWeaponTransform.parent = leftHandWeaponTransform.parent;
            physicalWeaponTransform.rotation = leftHandWeaponTransform.rotation;
            physicalWeaponTransform.position = leftHandWeaponTransform.position;
        }
    }


    public void DropCurrentlySelectedOutOfAmmoWeaponFromInventory()
    {
        // Finds the selected weapon's array position by reference and drops it.
        // SelectInitialWeapon runs even when no entry matched.
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (currentWeaponSelected != null && currentWeaponSelected == allWeaponsInInventory[i])
            {
                DropAWeaponFromInventory(i);
                break;
            }
        }

        // The drop has already started the permanent shutdown, which clears currentWeaponSelected
        // when a GeneralCombatController is present, so the reselection doesn't holster or cancel
        // the dropped weapon again.
        SelectInitialWeapon();
    }


    public void DropAWeaponFromInventory(int weaponInventoryPosition)
    {
        //hide the corpse
        WeaponBase weaponNeedingHidden = allWeaponsInInventory[weaponInventoryPosition];
        // Both coroutines run right away until their first yield. With zero wait, the physical
        // drop finishes before StartCoroutine returns, and the permanent shutdown switches the
        // controllers off immediately and waits for destruction in the background.
        if (weaponNeedingHidden != null)
        {
            StartCoroutine(DropPhysicalWeaponObjectFromRidersBody(weaponNeedingHidden, 0f));
            StartCoroutine(ShutDownWeapon_Permanently(weaponNeedingHidden));
        }

        allWeaponsInInventory[weaponInventoryPosition].transform.parent = null;
        allWeaponsInInventory[weaponInventoryPosition] = null;

        //If we're multiplayer, and our player doesn't own weapons, we don't want to let our collections stuff appear
        // to the player. We don't want to remove the weapons from their collection during an online game because
        // if we do, they'll be removing their weapons from the collection just by using them! That's pretty silly.
        // However, some standard stuff, like making sure the masterInventory is up to date, is still necessary, so
        // we put the check here as opposed to above much nearer to the top.
        if (OnlineMultiplayerController.onlineModeOn && associatedActor != null && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            return;
        }

        // For players, the weapon is also removed from its HUD slot list and the HUD is refreshed.
        // Master-array entries are not repacked, so a null hole stays until the next
        // AcquireNewWeapon rebuild.
        if (associatedActor != null && associatedActor.IsPlayer && weaponNeedingHidden != null)
        {
            //and our hud inventory
            //slotZeroWeaponsList, slotOneWeaponsList, slotTwoWeaponsList, slotThreeWeaponsList
            switch ((int)weaponNeedingHidden.hudInventoryLocation)
            {
                case (0):
                    slotZeroWeaponsList.Remove(weaponNeedingHidden);
                    break;
                case (1):
                    slotOneWeaponsList.Remove(weaponNeedingHidden);
                    break;
                case (2):
                    slotTwoWeaponsList.Remove(weaponNeedingHidden);
                    break;
                case (3):
                    slotThreeWeaponsList.Remove(weaponNeedingHidden);
                    break;
            }

            associatedActor.AssociatedPlayer.rrHUD.UpdateWeaponsInventoryDisplay(IDofWeaponListCurrentlySelected);
        }
    }

    /// <summary>
    /// Drops each occupied entry in array order through DropAWeaponFromInventory, so each one gets
    /// the same physics drop, shutdown and HUD list removal.
    /// </summary>
    public void DropAllWeapons()
    {
        for (int i = 0; i < allWeaponsInInventory.Length; i++)
        {
            if (allWeaponsInInventory[i] == null)
            {
                continue;
            }

            DropAWeaponFromInventory(i);
        }
    }

    /// <summary>
    /// Releases the physical weapon into physics. It waits the given time if positive, then parents
    /// the object under the actor and enables its ground collider and dynamic rigidbody. Nothing
    /// happens if the weapon, its physical object or the actor is missing.
    /// </summary>
    public IEnumerator DropPhysicalWeaponObjectFromRidersBody(WeaponBase weaponToDrop, float WaitTimeBeforeActuallyDroppingTheWeapon)
    {
        if (weaponToDrop != null && weaponToDrop.PhysicalWeapon != null && associatedActor != null)
        {
            GameObject physicalWeapon = weaponToDrop.PhysicalWeapon;
            Collider physicalWeaponDroppedCollider = weaponToDrop.PhysicalWeaponDroppedOnGroundCollider;
            Rigidbody physicalWeaponDroppedRigidbody = weaponToDrop.PhysicalWeaponDroppedRigidbody;

            if (WaitTimeBeforeActuallyDroppingTheWeapon > 0f)
            {
                yield return new WaitForSeconds(WaitTimeBeforeActuallyDroppingTheWeapon);
            }

            // The weapon is re-parented under the actor's own transform, which takes it out of the
            // hand or holster hierarchy.
            physicalWeapon.transform.SetParent(associatedActor.transform);

            if (physicalWeaponDroppedCollider != null)
            {
                physicalWeaponDroppedCollider.enabled = true;
            }

            if (physicalWeaponDroppedRigidbody != null)
            {
                physicalWeaponDroppedRigidbody.isKinematic = false;
                physicalWeaponDroppedRigidbody.interpolation = RigidbodyInterpolation.Interpolate;

                if (associatedActor.UnchangingElements.myBikeScript.IsKnockedOffBike == false)
                {
                    // The dropped weapon inherits the bike's velocity while the rider is mounted,
                    // or the crashed bike model's velocity once knocked off, so it leaves at the
                    // rider's speed.
                    physicalWeaponDroppedRigidbody.velocity = associatedActor.UnchangingElements.myBikeScript.Rigidbody.velocity;
                }
                else
                {
                    physicalWeaponDroppedRigidbody.velocity = associatedActor.UnchangingElements.myBikeScript.crashedBikePhysicsModel.velocity;
                }

                //give it some torque spin for fun!
                physicalWeaponDroppedRigidbody.AddTorque(Vector3.right * physicalWeaponDropSpinTorque, ForceMode.VelocityChange);
            }
        }
    }


    /// <summary>
    /// Switches off the selected weapon's combat controllers without removing it from the
    /// inventory, so it can be selected again later.
    /// </summary>
    void ShutDownCurrentlySelectedWeapon_Temporarily()
    {
        ShutdownWeaponUnifiedBehavior(currentWeaponSelected);
    }

    /// <summary>
    /// Switches off the weapon's controllers at once, then destroys it later. The transform is
    /// cached first so the loop can still test and destroy the physical object after the weapon has
    /// moved it elsewhere.
    /// </summary>
    public IEnumerator ShutDownWeapon_Permanently(WeaponBase weaponToDestroy)
    {
        //here we needed to be able to set this here so that this local reference to the transform was non null
        //because we lost the reference in the weaponToDestroy.PhysicalWeapon after a scene reload.
        if (weaponToDestroy.PhysicalWeapon == null || weaponToDestroy.PhysicalWeapon.transform == null)
        {
            yield break;
        }

        Transform weaponPhysicalObjectTransform = weaponToDestroy.PhysicalWeapon.transform;

        ShutdownWeaponUnifiedBehavior(weaponToDestroy);

        yield return new WaitForSeconds(TimeToWaitAfterWeaponShutDownToDestroy);
        // Retries every three seconds while both objects still exist. A pending Destroy ends the
        // loop at the next check.
        while (weaponToDestroy && weaponPhysicalObjectTransform)
        {
            // During a game mode, the physical object and the weapon are destroyed only once the
            // object is off camera, so the dropped weapon doesn't vanish in view. With no current
            // game mode, both are destroyed on the first attempt.
            if (RRGameMode.Current != null)
            {
                // no need (they get) cleared when change scene.
                if (RRUtility.IsPointNotOnCamera_Simple(weaponPhysicalObjectTransform.position))
                {
                    Destroy(weaponPhysicalObjectTransform.gameObject);
                    Destroy(weaponToDestroy.gameObject);
                    yield break;
                }
            }
            else
            {
                Destroy(weaponPhysicalObjectTransform.gameObject);
                Destroy(weaponToDestroy.gameObject);
            }

            //wait and try again, to see if it's off camera yet.
            yield return new WaitForSeconds(TimeToWaitAfterWeaponShutDownToDestroy);
        }
    }

    void ShutdownWeaponUnifiedBehavior(WeaponBase weaponToShutDown)
    {
        if (weaponToShutDown != null)
        {
            // Shutting down the selected weapon cancels its combat action and clears
            // currentWeaponSelected, but only when this object has a GeneralCombatController.
            if (weaponToShutDown == currentWeaponSelected)
            {
                //cancel the current weapon combatcontroller stuff
                GeneralCombatController GCC = GetComponent<GeneralCombatController>();
                if (GCC != null)
                {
                    GCC.CancelCurrentCombatAction();
                    currentWeaponSelected = null;
                }
            }

            // Player-controlled actors release an expendable's in-hand copy or unselect a
            // grappling hook, then disable the PlayerCombatController. AI actors, or a selector
            // with no actor, stop the AI controller's coroutines and disable it.
            if (associatedActor != null && associatedActor.IsPlayerControlled)
            {
                //player shutdown
                PlayerCombatController PCC = weaponToShutDown.GetComponent<PlayerCombatController>();
                if (PCC != null)
                {

                    PlayerExpendablesCombatController expendableWeaponScript = weaponToShutDown.GetComponent<PlayerExpendablesCombatController>();
                    PlayerGrapplingHookCombatController grapplingHookScript = weaponToShutDown.GetComponent<PlayerGrapplingHookCombatController>();
                    if (expendableWeaponScript != null)
                    {
                        //there's a hand held object to worry about
                        if (expendableWeaponScript.IsACopyOfThePhysicalWeaponInHand)
                        {
                            expendableWeaponScript.ReleaseCopyOfPhysicalWeaponInHand();
                        }
                    }
                    else if (grapplingHookScript != null)
                    {
                        grapplingHookScript.GrapplingHookUnselected();
                    }


                    //do the stop
                    PCC.enabled = false;
                }
            }
            else
            {
                //ai shutdown
                AICombatControllerBase AIC = weaponToShutDown.GetComponent<AICombatControllerBase>();
                if (AIC != null)
                {
                    AIC.StopAllCoroutines();

                    AIC.enabled = false;
                }
            }
        }
    }



    /// <summary>
    /// Gives the player actor its opening inventory through AttemptToAcquireNewWeapon with no
    /// pickup notices. That means HUD slot caps and name-based duplicate refills apply to every
    /// starting weapon.
    /// </summary>
    public void SetupStartingWeaponsForPlayerActor()
    {
        if (associatedActor == null)
        {
            return;
        }

        // Online actors controlled by this computer use their chosen online loadout, and every
        // other rule below is skipped.
        if(OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
        {
            GiveOnlinePlayerStartingWeapons();
            return;
        }

        // When the game mode asks for random starting weapons, the list starts with the rider's
        // character-specific weapons and is changed by save-file options. Otherwise the actor's
        // own startingWeapons array is used.
        if (RRDebug.IgnoreGameModeStartingWeapons == false && RRGameMode.Current != null && RRGameMode.Current.StartWithRandomWeapons)
        {
            SkillTreeDataContainer.WeaponPrefabs weaponPrefabs = RROverseer.Instance.SkillTreeData.StartingWeaponPrefabs;

            var RiderCertainStartingWeapons = associatedActor.AssociatedPlayer.AssignCharacterSpecificWeapons();

            // With the basic-weapon option, riders who have skills get upgrades: Wrench becomes
            // WarHammer, Pipe becomes NailBat and BroomHandle becomes Shovel.
            if (associatedActor.AssociatedPlayer.RiderNamesWithNoSkills.Contains(associatedActor.AssociatedPlayer.riderPrefab.playerProfile) == false && SavedDataManager.CurrentProfile.CurrentSave.startWithBasicWeapon == true)
            {
                if (RiderCertainStartingWeapons.Contains(weaponPrefabs.Wrench))
                {
                    RiderCertainStartingWeapons.Remove(weaponPrefabs.Wrench);
                    RiderCertainStartingWeapons.Add(weaponPrefabs.WarHammer);
                }

                if (RiderCertainStartingWeapons.Contains(weaponPrefabs.Pipe))
                {
                    RiderCertainStartingWeapons.Remove(weaponPrefabs.Pipe);
                    RiderCertainStartingWeapons.Add(weaponPrefabs.NailBat);
                }

                if (RiderCertainStartingWeapons.Contains(weaponPrefabs.BroomHandle))
                {
                    RiderCertainStartingWeapons.Remove(weaponPrefabs.BroomHandle);
                    RiderCertainStartingWeapons.Add(weaponPrefabs.Shovel);
                }
            }



            // The gun is withheld from no-skill riders and from the NO_GUNS, SHOVEL_KNIGHT and
            // SANTA profiles. Unlocked two-star guns give the Magnum and raise the pistol group
            // level. Otherwise the NineMM is given.
            if (SavedDataManager.CurrentProfile.CurrentSave.startWithGun == true && 
                associatedActor.AssociatedPlayer.RiderNamesWithNoSkills.Contains(associatedActor.AssociatedPlayer.riderPrefab.playerProfile) == false
                && associatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.NO_GUNS
                && associatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT && associatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SANTA)
            {
                if (SavedDataManager.CurrentProfile.CurrentSave.unlockTwoStarGuns) {
                    RiderCertainStartingWeapons.Add(weaponPrefabs.Magnum);
                    associatedActor.AssociatedPlayer.stats.IncrementGroupLevelForGroup(RROverseer.Instance.GeneralData.pistolWeaponGroup);
                } else {
                    RiderCertainStartingWeapons.Add(weaponPrefabs.NineMM);
                }
            }


            // The sword option gives the ShortSword and raises the short sword group level. Every
            // other rider except SANTA gets the Machette, including no-skill riders who fail the
            // sword test.
            if (SavedDataManager.CurrentProfile.CurrentSave.startWithSword == true && associatedActor.AssociatedPlayer.RiderNamesWithNoSkills.Contains(associatedActor.AssociatedPlayer.riderPrefab.playerProfile) == false && associatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SANTA)
            {
                RiderCertainStartingWeapons.Add(weaponPrefabs.ShortSword);
                associatedActor.AssociatedPlayer.stats.IncrementGroupLevelForGroup(RROverseer.Instance.GeneralData.shortSwordWeaponGroup);
            }
            else if (associatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SANTA)
            {
                RiderCertainStartingWeapons.Add(weaponPrefabs.Machette);
            }



            // C4 needs a positive C4 rank and a rider who has skills and is not SANTA.
            if (SavedDataManager.CurrentProfile.CurrentSave.startwithC4Rank > 0 && associatedActor.AssociatedPlayer.RiderNamesWithNoSkills.Contains(associatedActor.AssociatedPlayer.riderPrefab.playerProfile) == false && associatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SANTA)
            {
                RiderCertainStartingWeapons.Add(weaponPrefabs.C4);
            }



            foreach (var weapon in RiderCertainStartingWeapons)
            {
                AttemptToAcquireNewWeapon(weapon, false);
            }
        }
        else
        {
            // Null entries in the actor's startingWeapons are skipped.
            for (int i = 0; i < associatedActor.startingWeapons.Length; i++)
            {
                if (associatedActor.startingWeapons[i] != null)
                {
                    AttemptToAcquireNewWeapon(associatedActor.startingWeapons[i], false);
                }
            }
        }
    }

    void GiveOnlinePlayerStartingWeapons() {
        // Each weapon index is sent to the server before the weapon is acquired locally, so other
        // computers can give the same loadout to this actor's copy.
        foreach (WeaponBase weapon in RROverseer.Instance.persistentOnlineData.chosenWeapons) {
            int weaponIndex = GetIndexOfWeaponForOnline(weapon);
            associatedActor.myMultiplayerActorControllerScript.myMACAllCostDeliveryScript.CallCmdTellServerMyStartingWeapon(weaponIndex);
            AttemptToAcquireNewWeapon(weapon, false);
        }

        return;
    }

    public void ChooseAndSetupWeaponForAIActor()
    {
        // Makes up to startingWeapons.Length random picks, and the first non-null pick decides the
        // weapon. Each null pick is logged and uses up a try, so an AI can end up with no weapon.
        // An empty array means no tries at all.
        int maxTries = associatedActor.startingWeapons.Length;
        for (int i = 0; i < maxTries; i++)
        {
            // The integer overload of Random.Range excludes the upper bound, so every index from 0
            // to Length - 1 can be picked.
            int weaponToAssign = UnityEngine.Random.Range(0, associatedActor.startingWeapons.Length);
            if (associatedActor.startingWeapons[weaponToAssign] != null)
            {
                // In online games, a bullet weapon picked for an AI is replaced by the Wrench.
                if (OnlineMultiplayerController.onlineModeOn) {
                    if (associatedActor.startingWeapons[weaponToAssign].weaponDamageType == WeaponBase.WeaponDamageType.Bullets) {
                        // If we're in multiplayer, we don't give the AI any gun at all.
                        AttemptToAcquireNewWeapon(RROverseer.Instance.SkillTreeData.StartingWeaponPrefabs.Wrench, false);
                        return;
                    }
                } else if(RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Normal || RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus || RRGameMode.Current.GameType == RRGameMode.Type.QuickRace) {
                    // In campaign and quick race games, each player's profile is checked. If any
                    // player is NO_GUNS, STUN_MAN, SHOVEL_KNIGHT or SANTA, a bullet weapon becomes
                    // the Shovel. A STUN_MAN player also turns energy, stun and pipe bomb picks
                    // into the Shovel.
                    foreach (RRPlayer player in RRGameMode.Current.Players) {
                        if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_GUNS ||
                            player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.STUN_MAN ||
                            player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT ||
                            player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA) {

                            if (associatedActor.startingWeapons[weaponToAssign].weaponDamageType == WeaponBase.WeaponDamageType.Bullets) {
                                AttemptToAcquireNewWeapon(RROverseer.Instance.SkillTreeData.StartingWeaponPrefabs.Shovel, false);
                                return;
                            }
                        }

                        if(player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.STUN_MAN
                            && RROverseer.Instance.GeneralData.EnergyAndStunAndPipebombWeapons.Contains(associatedActor.startingWeapons[weaponToAssign]))
                        {
                            AttemptToAcquireNewWeapon(RROverseer.Instance.SkillTreeData.StartingWeaponPrefabs.Shovel, false);
                            return;
                        }

                    }
                }

                AttemptToAcquireNewWeapon(associatedActor.startingWeapons[weaponToAssign], false);
                return;
            }
            else
            {
                PDLogger.LogWarning("Null entry in starting weapon array of AI actor " + associatedActor.name);
            }
        }
    }


    public void Disarmed()
    {
        //drop the weapon
        if (currentWeaponSelected == null)
        {
            return;
        }

        // Disarming throws away only the selected weapon. Its colliders are disabled and gun
        // aiming is turned off before the physical object is dropped.
        currentWeaponSelected.DisableAttackAndDeflectWeaponColliders();

        if (currentWeaponSelected is ProjectileWeaponBase)
        {
            riderAnimationScript.SetAimingGunToggle(false);
        }

        // With zero wait, the drop coroutine finishes before this call returns, so the rigidbody
        // is already dynamic and moving at the bike's velocity when the knockback is added.
        StartCoroutine(DropPhysicalWeaponObjectFromRidersBody(currentWeaponSelected, 0f));

        //abbout the knock back
        if (currentWeaponSelected.PhysicalWeaponDroppedRigidbody != null)
        {
            //because we want it up in the air a bit so we can show its falling down.
            Vector3 knockbackDir = Vector3.up - associatedActor.Bike.transform.forward;

            // The impulse is up minus bike forward, times 6. For example, with forward (0, 0, 1),
            // (0, 1, -1) × 6 adds a velocity of (0, 6, -6), throwing the weapon up and back.
            currentWeaponSelected.PhysicalWeaponDroppedRigidbody.AddForce(
                knockbackDir * KnockWeaponUpOnDisarmForce, ForceMode.VelocityChange);

        }

        // Only the master-array entry and the selection are cleared here. The HUD slot lists and
        // the weapon's controllers are left as they are.
        int disarmedWeaponIndex = Array.IndexOf(allWeaponsInInventory, currentWeaponSelected);
        currentWeaponSelected = null;
        if (disarmedWeaponIndex >= 0)
        {
            allWeaponsInInventory[disarmedWeaponIndex] = null;
        }
    }


    private void PlayCurrentWeaponSelectedSound()
    {
        // Network-controlled actors stay silent, so the select sound plays only on the computer
        // that made the change. The sound also needs an active, enabled audio source.
        if (OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            return;
        }
        
        if (currentWeaponSelected != null && currentWeaponSelected.WeaponSelectAudioSource != null)
        {
            if (currentWeaponSelected.WeaponSelectAudioSource.isActiveAndEnabled)
            {
                currentWeaponSelected.WeaponSelectAudioSource.RRPlay(true);
            }
        }
    }

    /// <summary>
    /// True when at least one master-array entry is null. AutoSelectNewWeapon uses this to decide
    /// whether to grant the default weapon.
    /// </summary>
    private bool DoesEmptyWeaponSlotExist
    {
        get
        {
            for (int i = 0; i < allWeaponsInInventory.Length; i++)
            {
                if (allWeaponsInInventory[i] == null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
