/*
 * Unlocks when enough saved quick race results finished at or better than the position the chosen
 * trophy needs, or when the profile's unlock-all flag is set.
 */
using System.Linq;
using UnityEngine;

public class LockEarnQuickRaceTrophyCount : LockCondition {
    [SerializeField]
    private LocalizedString unlockHint;

    [SerializeField]
    private LocalizedString unlockedText;


    [SerializeField]
    private QuickRaceTrophy trophyType = QuickRaceTrophy.Gold;
    [SerializeField]
    private int requiredTrophyCount = 1;

    public override bool IsLocked {
        get {
            if (SavedDataManager.CurrentProfileSave.unlockAllRidersAndBikes) {
                return false;
            }
            var raceResults = SavedDataManager.CurrentProfileSave.quickRaceResults;
            int requiredPosition = TrophyUtility.RequiredPositionForTrophy(trophyType);
            // Lower positions are better: if the trophy needs position 2, finishes of 1 and 2
            // count and 3 does not.
            int numTrophys = raceResults.Count(kvp => kvp.Value.finishPosition <= requiredPosition);
            return numTrophys < requiredTrophyCount;
        }
    }

   
    /// <summary>
    /// Returns an empty string for any trophy type other than gold, silver and bronze.
    /// </summary>
    private string LocalizeTrophyName() {
        if (trophyType == QuickRaceTrophy.Gold) {
            return I2.Loc.ScriptLocalization.Misc.GoldTrophyName;
        }
        if (trophyType == QuickRaceTrophy.Silver) {
            return I2.Loc.ScriptLocalization.Misc.SilverTrophyName;
        }
        if (trophyType == QuickRaceTrophy.Bronze) {
            return I2.Loc.ScriptLocalization.Misc.BronzeTrophyName;
        }

        return string.Empty;
    }

    public override string UnlockHint {
        get {
            // The hint takes the required count as {0} and the trophy name as {1}.
            return string.Format(unlockHint.Value, requiredTrophyCount, LocalizeTrophyName());
        }
    }

    public override string UnlockedText {
        get {
            return unlockedText.Value;
        }
    }
}
