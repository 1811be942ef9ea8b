using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RUL;

/// <summary>
/// Manages the defaults for where/when/what items drop from certain actors or events
/// </summary>
public class WeaponDropDataContainer : ScriptableObject
{
    /// <summary>
    /// ChooseWeaponToDrop indexes this by CurrentLevelIndex. It needs an entry for every level
    /// index, Campaign+ included, because the lookup runs before the Campaign+ override.
    /// </summary>
    [SerializeField]
    private List<WeaponGroupData> weaponGroupData;

    /// <summary>
    /// In Campaign+ this replaces the per-level entry while the ImminentDeath scene is current.
    /// Otherwise the not-rooftops entry is used.
    /// </summary>
    [Tooltip("Weapon drops on rooftops mission in campaign+")]
    public WeaponGroupData CampaignPlusWeaponDropsRooftops;

    [Tooltip("Weapon drops on non-rooftops mission in campaign+")]
    public WeaponGroupData CampaignPlusWeaponDropsNotRooftops;

    public List<WeaponGroupData> WeaponGroupData
    {
        get
        {
            return weaponGroupData;
        }
    }

}

/// <summary>
/// Contains the various lists of weapon groups depending on how frequently each entity should drop the weapons in that weapon group in our game.
/// 
/// ALYWAYS used in conjunction with an associated WeaponGroupLevel instance, which is a player-specific reference to his current level within each group. 
/// </summary>
[Serializable]
public class WeaponGroupData
{
    //--VARIABLES--//
    [Tooltip("If you put weapon groups in this array, the actor will randomly pick one to give to the player when he dies. What specific weapon the player gets depends on his level for that weapon group.")]
    public WeaponGroup[] weaponGroupsToDropHighChance;

    /// <summary>
    /// Tier odds in ChooseWeaponToDrop: very low 2.5%, low 7.5%, medium 30%, high 60%. An empty
    /// tier passes its share down to the next one.
    /// </summary>
    [Tooltip("If you put weapon groups in this array, the actor will randomly pick one to give to the player when he dies. What specific weapon the player gets depends on his level for that weapon group.")]
    public WeaponGroup[] weaponGroupsToDropMediumChance;

    [Tooltip("If you put weapon groups in this array, the actor will randomly pick one to give to the player when he dies. What specific weapon the player gets depends on his level for that weapon group.")]
    public WeaponGroup[] weaponGroupsToDropLowChance;

    [Tooltip("If you put weapon groups in this array, the actor will randomly pick one to give to the player when he dies. What specific weapon the player gets depends on his level for that weapon group.")]
    public WeaponGroup[] weaponGroupsToDropVeryLowChance;
}
