using System.Collections.Generic;
using BradaNo.Tools;
using UnityEngine;

/// <summary>
/// Raises one weapon group's level and swaps owned weapons of that group for the next one.
/// Purchases are shared by all players.
/// </summary>
public class WeaponGroupUpEnhancement : EnhancementBase
{
    [Tooltip("The specific weapon group that we're enhancing.")]
    public WeaponGroup weaponGroupToEnhance;
    [SerializeField]
    [Tooltip("Each entry in this array represents a weapon group level and what level in the game will this item start being allowed.")]
    private int[] MinimumAllowedLevelForStore;

    /// <summary>
    /// Here we are just setting the max allowed enhancements for how many levels the group will have.
    /// </summary>
    public override void Initialize()
    {        
        // Level 0 is the starting weapon, so a group of 4 weapons allows 3 upgrades.
        MaxAllowedAmountOfEnhancement = weaponGroupToEnhance.weaponsInGroup.Length - 1;
    }

    /// <summary>
    /// This is an enhancement specific function that lets the store know an enhancement should change it's price based on which weapon the player already has.
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public override int GetPriceForPlayer(RRPlayer player)
    {
        int basePrice = base.GetPriceForPlayer(player);
        int playerWeaponLevel = player.stats.GetLevelValueForWeaponGroup(weaponGroupToEnhance);

        // Price grows with the buyer's current level, so a base of 100 at level 2 costs 300.
        return basePrice * (playerWeaponLevel + 1);
    }

    /// <summary>
    /// We override this, because we don't only want to enhance the current player, we'll want to give the enhancement and weapon
    /// group level increase to all players (because the menu only allows one purchase).
    /// </summary>
    /// <param name="player"></param>
    public override bool AddItemToPlayer(RRPlayer player)
    {
        // If the buyer's purchase fails, no other player gets it.
        if (base.AddItemToPlayer(player) == false)
        {
            return false;
        }


        var allPlayers = RRGameMode.Current.Players;

        for (int i = 0; i < allPlayers.Count; i++)
        {
            if (allPlayers[i] == player)
            {
                continue;
            }

            // Each other player gets a separate clone parented to their actor, so each enhancement
            // list holds its own instance.
            var pastInstance = Instantiate(this);
            pastInstance.transform.parent = allPlayers[i].actor.transform;
            allPlayers[i].actor.currentPlayerEnhancementList.Add(pastInstance);
            pastInstance.ApplyEnhancementToPlayer(allPlayers[i]);
        }

        return true;
    }

    /// <summary>
    /// This function is how a weapon group enhancement checks if it belongs in the store this level. You can only buy a weapon group upgrade after you maxed out that weapon group once during this playthrough.
    /// </summary>
    /// <returns></returns>
    public bool CanPlaceInStoreThisLevel()
    {
        RRPlayer player = RRGameMode.Current.Players[0];
        int weaponGroupLevel = player.stats.GetLevelValueForWeaponGroup(weaponGroupToEnhance);

        // Levels past the end of the array are always allowed. Only the first player's level and
        // weapons are checked.
        if (MinimumAllowedLevelForStore.Length <= weaponGroupLevel)
        {
            return true;
        }
        else if (MinimumAllowedLevelForStore[weaponGroupLevel] <= RRGameMode.Current.CurrentLevelIndex && player.HasAcquiredWeaponInGroup(weaponGroupToEnhance))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Here we apply the enhancement to the player, each enhancement will have its own logic here for how to apply that enhancement to the player.
    /// </summary>
    protected override void ApplyEnhancementToPlayer(RRPlayer player)
    {
        // newGroupLevel indexes weaponsInGroup to pick the replacement weapon.
        var newGroupLevel = player.stats.IncrementGroupLevelForGroup(weaponGroupToEnhance);
        WeaponSelector ws = player.actor.UnchangingElements.myWeaponSelectScript;
        WeaponBase[] allWeapons = ws.allWeaponsInInventory;

        for(int i = 0; i < allWeapons.Length; i++)
        {
            if (allWeapons[i] == null)
            {
                continue;
            }
            
            if (weaponGroupToEnhance.IsWeaponInThisGroup(allWeapons[i]) && allWeapons[i].weaponLevelInGroup < newGroupLevel)
            {
                WeaponBase weaponLeveled = allWeapons[i];
                List<WeaponBase> leveledWeaponList;
                switch(weaponLeveled.hudInventoryLocation)
                {
                    case WeaponBase.WeaponHUDInventoryLocation.SLOT_ZERO:
                    leveledWeaponList = ws.slotZeroWeaponsList;
                    break;
                    case WeaponBase.WeaponHUDInventoryLocation.SLOT_ONE:
                    leveledWeaponList = ws.slotOneWeaponsList;
                    break;
                    case WeaponBase.WeaponHUDInventoryLocation.SLOT_TWO:
                    leveledWeaponList = ws.slotTwoWeaponsList;
                    break;
                    case WeaponBase.WeaponHUDInventoryLocation.SLOT_THREE:
                    leveledWeaponList = ws.slotThreeWeaponsList;
                    break;
                    default:
                    leveledWeaponList = null;
                    break;
                }

                //When I make a new weapon, I need to make sure it's the selected weapon
                //The selected weapon will be at index 0 of the selected weapons list
                bool wasCurrentlyEquippedWeapon = false;
                if(leveledWeaponList[0] == weaponLeveled)
                {
                    wasCurrentlyEquippedWeapon = true;
                }

                //Drop the weapon
                ws.DropAWeaponFromInventory(i);

                //Add a new weapon
                ws.AcquireNewWeapon(weaponGroupToEnhance.weaponsInGroup[newGroupLevel], false);

                if(wasCurrentlyEquippedWeapon == false)
                {
                    // Returns instead of continuing, so later inventory weapons are not checked
                    // once an unequipped one has been replaced.
                    return;
                }

                //If you're here, you had the level and you were holding that weapon and we need to switch to the new weapon
                //So, scroll up the weapon selector so that the new weapon is equipped
                int indexOfWeaponList = 0;
                for (int j = 0; j < leveledWeaponList.Count; j++)
                {
                    if(leveledWeaponList[j] != null)
                    {
                        indexOfWeaponList++;
                    }
                }

                // Changes selection one time fewer than the number of filled entries, so 3 weapons
                // in the slot means 2 changes.
                if(indexOfWeaponList > 1)
                {
                    for(int j = 0; j < indexOfWeaponList - 1; j++)
                    {
                        ws.AttemptWeaponSelectionChange((int)weaponLeveled.hudInventoryLocation);
                    }
                }
            }
        }
    }

}
