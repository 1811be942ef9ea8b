/*
 * Unlocks once the saved online player level reaches the configured level; no unlock-all flag
 * applies.
 */
using BradaNo.Tools;
using UnityEngine;

public class LockPlayerLevel : LockCondition {

    [SerializeField]
    int playerLevelNeeded;

    [SerializeField]
    private LocalizedString unlockedText;

    [SerializeField]
    private LocalizedString unlockHint;

    public override bool IsLocked {
        get {
            // At least, not above: with 5 needed, level 5 unlocks. The default of 0 unlocks any
            // non-negative level.
            if (SavedDataManager.CurrentProfileSettings.onlinePlayerLevel >= playerLevelNeeded) {
                return false;
            }
            return true;
        }
    }

    public override string UnlockedText {
        get { return unlockedText.Value; }
    }

    public override string UnlockHint {
        get { return string.Format(unlockHint.Value, playerLevelNeeded); }
    }
}
