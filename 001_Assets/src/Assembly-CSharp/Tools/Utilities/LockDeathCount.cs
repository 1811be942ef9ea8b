/*
 * Unlocks once the stats manager counts more than one game played, so from the second game on, or
 * at once under a debug or profile unlock-all flag.
 */
using UnityEngine;
using BradaNo.Tools;

public class LockDeathCount : LockCondition {
    [SerializeField]
    private LocalizedString unlockHint;

    [SerializeField]
    private LocalizedString unlockedText;

    public override bool IsLocked {
        get {
            if (RRDebug.UnlockAllRiders) {
                return false;
            }
            if (SavedDataManager.CurrentProfileSave.unlockAllRidersAndBikes) {
                return false;
            }
            // Strictly greater: with exactly one game played it is still locked.
            if (Manager<RRStats>.Instance.TotalGamesPlayed > 1) {
                return false;
            }
            return true;
        }
    }

    public override string UnlockHint {
        get {
            return string.Format(unlockHint.Value);
        }
    }

    public override string UnlockedText {
        get {
            return unlockedText.Value;
        }
    }
}
