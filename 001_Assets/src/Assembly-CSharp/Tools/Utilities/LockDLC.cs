/*
 * Stays locked until SteamManager reports that the user owns the configured DLC; no debug or
 * profile unlock-all flag bypasses it.
 */
using UnityEngine;

public class LockDLC : LockCondition {
    [SerializeField]
    [Tooltip("The DLC needed to unlock this thing.")]
    private SteamManager.DLCs dlc;

    [SerializeField]
    [Tooltip("The localized string name of the DLC this item is locked by")]
    private LocalizedString DLCname;

    [SerializeField]
    private LocalizedString unlockHint;

    [SerializeField]
    private LocalizedString unlockedText;

    public override bool IsLocked {
        get {
            return !SteamManager.DoesUserOwnDLC(dlc);
        }
    }

    public override string UnlockHint {
        get {
            // The localized DLC name fills the {0} slot of the hint.
            return string.Format(unlockHint.Value, DLCname.Value);
        }
    }

    public override string UnlockedText {
        get {
            return unlockedText.Value;
        }
    }
}
