/*
 * Stays locked while the upgrade rank stored for the selected bike slot is still 0; the hint shows
 * the slot number.
 */
using UnityEngine;

public class LockSkillTreeUpgrade : LockCondition {
    [SerializeField]
    private int bikeRankNeeded;

    [SerializeField]
    private LocalizedString unlockHint;

    [SerializeField]
    private LocalizedString unlockedText;


    public override bool IsLocked {
        get {
            // Values 1 to 4 pick those bikes' ranks, and any other value, including 0 or 6, falls
            // through to the fifth bike's rank. Any nonzero rank unlocks.
            if (bikeRankNeeded == 1) {
                return SavedDataManager.CurrentProfileSave.bikeOneUpgradeRank == 0;
            }
            else if (bikeRankNeeded == 2) {
                return SavedDataManager.CurrentProfileSave.bikeTwoUpgradeRank == 0;
            }
            else if (bikeRankNeeded == 3) {
                return SavedDataManager.CurrentProfileSave.bikeThreeUpgradeRank == 0;

            }
            else if (bikeRankNeeded == 4) {
                return SavedDataManager.CurrentProfileSave.bikeFourUpgradeRank == 0;

            }
            return SavedDataManager.CurrentProfileSave.bikeFiveUpgradeRank == 0;
        }
    }

    public override string UnlockHint {
        get {
            return string.Format(unlockHint.Value, bikeRankNeeded.ToString());
        }
    }

    public override string UnlockedText {
        get {
            return unlockedText.Value;
        }
    }
}
