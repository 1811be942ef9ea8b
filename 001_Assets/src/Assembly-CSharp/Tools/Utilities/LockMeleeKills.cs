/*
 * Unlocks when the profile records more than 600 melee kills, or at once under a debug or profile
 * unlock-all flag.
 */
using UnityEngine;
using BradaNo.Tools;

public class LockMeleeKills : LockCondition {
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
            // Strictly greater: 600 kills keep it locked, and 601 unlock it.
            if (SavedDataManager.CurrentProfileSave.MeleeKills > 600) {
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
