/*
 * Holds an ordered set of weapon prefabs and returns the one matching the level a player's stats
 * report for this group. OnValidate writes each weapon's array index into it, so a weapon's index
 * is also its level. A level of -1 logs a warning, pauses and returns null. Membership is tested
 * by weapon name.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class WeaponGroup : MonoBehaviour {

    [Tooltip("The weapons in our group. The higher the array index, the better the weapon.")]
    public WeaponBase[] weaponsInGroup;

    [Tooltip("The name of this weapon group.")]
    public LocalizedString groupName;

    void OnValidate () {
        for (int i = 0; i < weaponsInGroup.Length; i++) {
            weaponsInGroup[i].weaponLevelInGroup = i;
        }
    }

    public WeaponBase GetWeaponPrefabBasedOnPlayerLevel (RRPlayer player) {
        int levelValueForWeaponGroupWeAreIn = player.stats.GetLevelValueForWeaponGroup (this);
        if (levelValueForWeaponGroupWeAreIn != -1) {
            // The level is used directly as the array index, so it must lie between 0 and Length -
            // 1.
            return weaponsInGroup [levelValueForWeaponGroupWeAreIn];
        } else {
            PDLogger.LogWarningFormat(player.actor,
                                      @"Actor '{0}' is being assigned weapon group {1} that he does not have an assigned level for.",
                                      player.actor.name,
                                      this);
            RRUtility.ErrorPause ();
            return null;
        }
    }

    public bool IsWeaponInThisGroup (WeaponBase weaponToCheck) {
        for (int i = 0; i < weaponsInGroup.Length; i++) {
            // Two different prefabs that share a WeaponName count as the same weapon here.
            if (weaponToCheck.WeaponName == weaponsInGroup [i].WeaponName) {
                return true;
            }
        }

        return false;
    }
}
