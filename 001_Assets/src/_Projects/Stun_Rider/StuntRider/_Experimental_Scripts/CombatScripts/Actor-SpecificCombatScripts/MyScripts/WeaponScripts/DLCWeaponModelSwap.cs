/*
 * Returns true when SteamManager reports the user owns dlcNeeded, meaning the replacement model
 * applies.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponBase))]
public class DLCWeaponModelSwap : MonoBehaviour {
    public SteamManager.DLCs dlcNeeded;
    public GameObject replacementPhysicalObject;

    public bool ShouldSwapModel() {
        return SteamManager.DoesUserOwnDLC(dlcNeeded);
    }
}
