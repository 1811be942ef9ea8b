/*
 * Keeps an item locked until the saved profile lists at least the required number of riders used
 * to beat the chosen campaign mode. A debug or profile unlock-all flag lifts the lock at once.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class LockBeatGameModeWithRiderCount : LockCondition {
    [SerializeField]
    private GameModeType gameMode;

    [SerializeField]
    private LocalizedString unlockHint;

    [SerializeField]
    private LocalizedString unlockedText;

    [SerializeField]
    int requiredRiderCount = 1;

    public override bool IsLocked {
        get {
            if (RRDebug.UnlockAllRiders) {
                return false;
            }
            if (SavedDataManager.CurrentProfileSave.unlockAllRidersAndBikes) {
                return false;
            }
            System.Collections.Generic.List<string> ridersRequired;
            switch (gameMode) {
                
                case GameModeType.Campaign:
                    ridersRequired = SavedDataManager.CurrentProfileSave.ridersUsedToBeatCampaign;
                    break;
                case GameModeType.CampaignPlus:
                    ridersRequired = SavedDataManager.CurrentProfileSave.ridersUsedToBeatCampaignPlus;
                    break;
                default:
                    // An unhandled mode logs an error and stays locked.
                    PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", gameMode.GetType(), gameMode);
                    return true;
            }
            
            // Counts list entries: with a required count of 3, two recorded riders keep it locked.
            return ridersRequired.Count < requiredRiderCount;
        }
    }

    public override string UnlockHint {
        get {
            // The hint receives the mode name as {0} and the required count as {1}.
            return string.Format(unlockHint.Value, gameMode, requiredRiderCount);
        }
    }

    public override string UnlockedText {
        get {
            return unlockedText.Value;
        }
    }

    private enum GameModeType {
        Campaign,
        CampaignPlus
    }
}
