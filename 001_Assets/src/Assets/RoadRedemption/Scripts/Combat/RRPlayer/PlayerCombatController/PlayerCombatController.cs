/*
 * Per-weapon player combat state: references taken from the player's actor, an ammo count, HUD
 * ammo updates and a delayed drop when the weapon runs dry. SetImportantReferences has to run
 * first, because StartupWeapon, DecrementRoundsRemaining and RefillAmmoToInitAmmo read
 * associatedPlayer. Ammo lives in one of two fields, and the RemainingRounds property picks
 * between them by online mode at each read and write. When online, an actor controlled over the
 * network skips the HUD, decrement and refill work. Subclasses override StartupWeapon,
 * CurrentMoveCancelled and RRDeactuatePlayerCombatController.
 */
using System.Collections;
using UnityEngine;

public class PlayerCombatController : MonoBehaviour
{
    protected RRPlayer associatedPlayer;
    protected Rigidbody bikeRigidbody;
    protected RRActorController actorController;
    protected MeleeCombatScript meleeCombatScript;
    protected RiderAnimScript riderAnimScript;
    protected DontHurtYourselfScript dontHurtSelfScript;
    protected WeaponBase weapon;
    protected GeneralCombatController generalCombatController;
    protected WeaponSelector weaponSelector;
    /// <summary>
    /// Offline count. The ObscuredInt on the next line is used instead while online mode is on, and
    /// only RemainingRounds chooses between them.
    /// </summary>
    private int remainingRounds;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt remainingRounds_online;
    /// <summary>
    /// Seconds between a weapon reaching zero rounds and WaitAndThenDropEmptyWeapon removing it.
    /// </summary>
    private const float TimeAfterWeaponEmptyToDrop = 0.5f;

    [Tooltip("The icon that represents the type of ammo this weapon uses")]
    [SerializeField]
    private Sprite hudWeaponAmmoIcon;
    [Tooltip("How many rounds our player starts with when he picks up his weapon.")]
    public int StartingRounds;
    /// <summary>
    /// Online starting ammo, scaled by the rider's onlineClassBonuses.ammo and floored when ammo is
    /// seeded or refilled.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt startingRoundsOnline;
    [Tooltip("True if gun has infinite ammo")]
    public bool infiniteAmmo;

    /// <summary>
    /// The setter is protected so that subclasses can test this before seeding ammo, as
    /// PlayerExpendablesCombatController does.
    /// </summary>
    public bool IsWeaponStartedUp { get; protected set; }

    /// <summary>
    /// Unlike the AI version, this overwrites the references on every call.
    /// </summary>
    public void SetImportantReferences(RRPlayer player)
    {
        associatedPlayer = player;
        riderAnimScript = player.actor.RiderAnim;
        actorController = player.actor.ActorController;
        bikeRigidbody = player.actor.Bike.Rigidbody;
        weaponSelector = player.actor.UnchangingElements.myWeaponSelectScript;
        meleeCombatScript = player.actor.UnchangingElements.myMeleeCombatScript;
        generalCombatController = player.actor.UnchangingElements.myGeneralCombatScript;
        dontHurtSelfScript = player.actor.UnchangingElements.myDontHurtSelfScript;

    }

    /// <summary>
    /// Caches the WeaponBase on the same GameObject, which the drop checks compare against the
    /// selected weapon. The HUD is touched only for locally controlled actors, and only when an
    /// ammo icon is assigned.
    /// </summary>
    public virtual void StartupWeapon()
    {
        IsWeaponStartedUp = true;

        weapon = GetComponent<WeaponBase>();

        if (OnlineMultiplayerController.onlineModeOn && associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            return;
        }

        if (hudWeaponAmmoIcon)
        {
            associatedPlayer.rrHUD.ChangeAmmoIcon(hudWeaponAmmoIcon);
            associatedPlayer.rrHUD.UpdateAmmoAmount(RemainingRounds.ToString());
        }
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void CurrentMoveCancelled()
    {

    }

    /// <summary>
    /// Re-enables the physical weapon and then moves it to the chosen hand. Optimized riders use
    /// the stored attach template: its parent plus a local position and rotation. Other riders copy
    /// the hand marker's parent and world pose. StillInRiderHand in the expendables subclass tests
    /// the same two parents.
    /// </summary>
    protected void ShiftPhysicalWeaponToAppropriateHand(MeleeCombatScript.AttackSide newAttackSide)
    {
        //Make sure our old weapon is enabled
        if (!weaponSelector.currentWeaponSelected.PhysicalWeapon.activeSelf)
        {
            weaponSelector.currentWeaponSelected.PhysicalWeapon.SetActive(true);
        }

        Transform currentWeaponTransform = weaponSelector.currentWeaponSelected.PhysicalWeapon.transform;

        if (actorController.AssociatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            RRRiderAttributes.Location template =
                (newAttackSide == MeleeCombatScript.AttackSide.RIGHT)
                    ? weaponSelector.riderAttributes.WeaponAttachR
                    : weaponSelector.riderAttributes.WeaponAttachL;
            currentWeaponTransform.parent = template.locationParent;
            currentWeaponTransform.localPosition = template.position;
            currentWeaponTransform.localRotation = template.rotation;
        }
        else
        {
            Transform attachTo = (newAttackSide == MeleeCombatScript.AttackSide.RIGHT)
            ? weaponSelector.rightHandWeaponTransform
            : weaponSelector.leftHandWeaponTransform;

            currentWeaponTransform.parent = attachTo.parent;
            currentWeaponTransform.rotation = attachTo.rotation;
            currentWeaponTransform.position = attachTo.position;
        }
    }

    /// <summary>
    /// The setter forces 999 under debug infinite ammo. Offline, it also forces 999 when the
    /// weapon's infiniteAmmo is set. Online ignores infiniteAmmo. For example, with infiniteAmmo
    /// offline, a decrement reads 999 and writes 998, and the setter stores 999 again, so the count
    /// never reaches zero.
    /// </summary>
    protected int RemainingRounds
    {
        get
        {
            if (OnlineMultiplayerController.onlineModeOn)
            {
                return remainingRounds_online;
            }

            return remainingRounds;
        }
        set
        {
            if (OnlineMultiplayerController.onlineModeOn)
            {
                if (RRDebug.InfiniteAmmo)
                {
                    remainingRounds_online = 999;
                }
                else
                {
                    remainingRounds_online = value;
                }
            }
            else
            {
                if (RRDebug.InfiniteAmmo || infiniteAmmo)
                {
                    remainingRounds = 999;
                }
                else
                {
                    remainingRounds = value;
                }
            }
        }
    }

    /// <summary>
    /// Uses &lt;= so that a negative count also counts as empty.
    /// </summary>
    protected bool IsWeaponEmpty { get { return RemainingRounds <= 0; } }

    /// <summary>
    /// Only projectile and droppable weapons are dropped, and the drop uses the same delay as
    /// running dry while firing.
    /// </summary>
    public void DropWeaponIfEmpty()
    {
        if (weapon is ProjectileWeaponBase || weapon is DroppableWeapon)
        {
            if (IsWeaponEmpty)
            {
                StartCoroutine(WaitAndThenDropEmptyWeapon());
            }        
        }
    }

    /// <summary>
    /// Decrements only while above zero, so the count never goes negative. The HUD is refreshed on
    /// every shot. The drop is scheduled on the shot that reaches zero, for example going from 1 to
    /// 0.
    /// </summary>
    protected void DecrementRoundsRemaining()
    {
        if (OnlineMultiplayerController.onlineModeOn && associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            return;
        }

        if (RemainingRounds > 0)
        {
            --RemainingRounds;
            associatedPlayer.rrHUD.UpdateAmmoAmount(RemainingRounds.ToString());
            if (RemainingRounds == 0)
            {
                //Drop our weapon if it is out of ammo
                StartCoroutine(WaitAndThenDropEmptyWeapon());
            }
        }
    }

    /// <summary>
    /// After the delay, the drop happens only if this weapon is still selected, so switching
    /// weapons during the half second cancels the drop. Deactuation's StopAllCoroutines also
    /// cancels a pending drop.
    /// </summary>
    private IEnumerator WaitAndThenDropEmptyWeapon()
    {
        yield return new WaitForSeconds(TimeAfterWeaponEmptyToDrop);
        if (weaponSelector.currentWeaponSelected == weapon)
        {
            weaponSelector.DropCurrentlySelectedOutOfAmmoWeaponFromInventory();
        }
    }

    /// <summary>
    /// rounds defaults to -1, which means use StartingRounds, while 0 is an explicit amount. The
    /// method returns early before the player references are set.
    /// </summary>
    public void RefillAmmoToInitAmmo(int rounds = -1)
    {
        if (associatedPlayer == null)
        {
            return;
        }

        if (OnlineMultiplayerController.onlineModeOn)
        {
            //Servers have higher authority. They are the only ones allowed to change this variable online (because the client can't be trusted).
            if (associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
            {
                return;
            }
            // Online refill assigns directly, so it can lower the count. It ignores the rounds
            // argument.
            RemainingRounds = Mathf.FloorToInt(startingRoundsOnline * associatedPlayer.actor.RiderAttributes.onlineClassBonuses.ammo);
        }
        else
        {
            int startingRounds = rounds > -1 ? rounds : StartingRounds;
            // Offline refill only ever raises the count, and the cast truncates. With 10 rounds
            // and a multiplier of 1.25, maxAmmo is 12.5, so the cap is 12: a count of 4 becomes 12
            // and a count of 20 stays 20.
            float maxAmmo = startingRounds * associatedPlayer.stats.AmmoMultiplier;
            if (RemainingRounds < (int)maxAmmo)
            {
                RemainingRounds = (int)maxAmmo;
            }
        }

        // The HUD shows only the selected weapon's ammo, so a refill of an unselected weapon
        // changes only the count.
        if (associatedPlayer.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == weapon)
        {
            associatedPlayer.rrHUD.UpdateAmmoAmount(RemainingRounds.ToString());
        }
    }

    public bool IsRRInitialized { get; private set; }

    /// <summary>
    /// Idempotent: returns true whether or not it was already initialized, and only flips the flag.
    /// </summary>
    public bool RRInitialize(RRActor actor)
    {
        if (IsRRInitialized)
        {
            return true;
        }

        IsRRInitialized = true;

        return true;
    }

    public bool RRTeardown()
    {
        if (!IsRRInitialized)
        {
            return true;
        }

        IsRRInitialized = false;
        return true;
    }

    public bool IsPlayerCombatControllerRRActuated { get; private set; }

    public void RRActuatePlayerCombatController()
    {
        if (IsPlayerCombatControllerRRActuated == true)
        {
            return;
        }


        IsPlayerCombatControllerRRActuated = true;
    }

    /// <summary>
    /// Virtual so subclasses can add teardown. Like the AI version, it stops coroutines and
    /// disables the component, and actuating again does not re-enable it.
    /// </summary>
    public virtual void RRDeactuatePlayerCombatController()
    {
        if (IsPlayerCombatControllerRRActuated == false)
        {
            return;
        }

        StopAllCoroutines();
        enabled = false;

        IsPlayerCombatControllerRRActuated = false;
    }
}
