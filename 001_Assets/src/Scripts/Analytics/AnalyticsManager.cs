/*
 * Sends Unity Analytics custom events at mission failure, at the end of a quick race, at the start
 * and end of normal and plus campaigns, and at the start of an online race. Each method builds a
 * fresh dictionary of string keys and boxed values from RRGameMode.Current, the active scene and
 * the RRStats manager. It passes that dictionary to Analytics.CustomEvent and logs the returned
 * AnalyticsResult through PDLogger. Nothing is stored between calls, so each method reads whatever
 * game mode, mission and stats are current when it runs.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Analytics;

public static class AnalyticsManager {
	/// <summary>
	/// Requires a current mission and at least one player; didIDie looks only at Players[0]. The
	/// level index is zero-based while levelName is one-based, so index 2 is sent as "Level 3".
	/// </summary>
	public static void LogMissionFailed() {
        Dictionary<string, object> missionEndData;
        AnalyticsResult result;
        missionEndData = new Dictionary<string, object> {
            {"levelIndex", RRGameMode.Current.CurrentLevelIndex},
            {"levelName", "Level " + (RRGameMode.Current.CurrentLevelIndex + 1 )}, // could always just use level index as that distinguished uniquely, but level name is flexible if game is ever later changed
            {"scene", SceneManager.GetActiveScene().name},
            {"missionId", RRGameMode.Current.CurrentMission.ID},
            {"missionName", RRSceneExtensions.GetName(RRSceneExtensions.GetCurrent()) + " - " + RRGameMode.Current.CurrentMission.Name.Value},
            {"gameMode", RRGameMode.Current.GameType.ToString()},
            {"didIDie", RRGameMode.Current.Players[0].actor.HealthTracker.isAlive == false },
            {"numberOfHitsFromEnemies", Manager<RRStats>.Instance.NumberOfEnemyHitsInCurrentMission },
            {"numberOfEnvironmentCrashesInCurrentMission", Manager<RRStats>.Instance.NumberOfEnvironmentCrashesInCurrentMission },
            {"numberOfTrafficCrashesInCurrentMission", Manager<RRStats>.Instance.NumberOfTrafficCrashesInCurrentMission }
        };
        
        // The returned status is only logged; nothing here retries or reacts to a result that is
        // not OK.
        result = Analytics.CustomEvent("missionFailed", missionEndData);
        PDLogger.LogAlways("ANALYTICS: Mission Failed: " + result.ToString());
	}

    /// <summary>
    /// The as cast gives null for any mission that is not a RaceMission, so call this only while a
    /// RaceMission is current.
    /// </summary>
    public static void LogQuickRaceAnalytics() {

        // we know this is the only quickrace mode that has analytics that exists now, so just cast
        RaceMission quickRaceMission = RRGameMode.Current.CurrentMission as RaceMission;
        
        // Stays -1 when no result belongs to a player, and that -1 is then sent as
        // highestPosition.
        int finalFinishPosition = -1;
        //determine finish position of player one
        for (int i = 0; i < quickRaceMission.Results.Count; i++) {
            if (quickRaceMission.Results[i].participant.IsPlayer) {
                finalFinishPosition = quickRaceMission.Results[i].finishPosition + 1; 
                break;
            }
        }

       
        PDLogger.LogAlways("Logging Quick Race Analytics");
        PDLogger.LogAlways(quickRaceMission.Name.Value);
        PDLogger.LogAlways(quickRaceMission.ID);
        PDLogger.LogAlways(finalFinishPosition);

        Dictionary<string, object> missionEndData;
        AnalyticsResult result;
        missionEndData = new Dictionary<string, object> {
            {"missionName", RRSceneExtensions.GetName(RRSceneExtensions.GetCurrent()) + " - " + quickRaceMission.Name.Value},
            {"missionId", quickRaceMission.ID },
            {"scene", SceneManager.GetActiveScene().name},
            {"highestPosition", finalFinishPosition },
            {"didIDie", RRGameMode.Current.Players[0].actor.HealthTracker.isAlive == false },
            {"numberOfHitsFromEnemies", Manager<RRStats>.Instance.NumberOfEnemyHitsInCurrentMission },
            {"numberOfEnvironmentCrashesInCurrentMission", Manager<RRStats>.Instance.NumberOfEnvironmentCrashesInCurrentMission },
            {"numberOfTrafficCrashesInCurrentMission", Manager<RRStats>.Instance.NumberOfTrafficCrashesInCurrentMission },
        };
        
        result = Analytics.CustomEvent("quickRaceMissionEnded", missionEndData);
        PDLogger.LogAlways("ANALYTICS: Quick Race: " + result.ToString());
    }

	/// <summary>
	/// Sends only the player count; LogCampaignPlusEnded carries the mission details.
	/// </summary>
	public static void LogCampaignPlusStarted(int numPlayers) {
        Dictionary<string, object> plusStartedData;
        AnalyticsResult result;
		plusStartedData = new Dictionary<string, object> {
            {"numberOfPlayers", numPlayers }
        };

        result = Analytics.CustomEvent("campaignPlusStarted", plusStartedData);
        PDLogger.LogAlways("ANALYTICS: Campaign Plus Started: " + result.ToString());
    }

	/// <summary>
	/// Adds didUserFailMission to the fields that the normal campaign end event sends; mission data
	/// comes from whichever mission is current at call time.
	/// </summary>
	public static void LogCampaignPlusEnded(bool didUserBeatGame, bool didUserDie, bool didUserFailMission, int numPlayers) {
        RRMission mission = RRGameMode.Current.CurrentMission;

        Dictionary<string, object> plusEndedData;
        AnalyticsResult result;
        // numberOfPlaysBeforeBeatingGame sends TotalNumLosses only when TotalNumWins is exactly 1:
        // 1 win and 3 losses gives 3, while 0 or 2 wins give -1.
        plusEndedData = new Dictionary<string, object> {
            {"numberOfPlayers", numPlayers },
            {"didUserBeatGame", didUserBeatGame },
            {"didUserDie", didUserDie },
            {"didUserFailMission", didUserFailMission },
            //int that's useless unless it's because you're replaying the game. if it's userbeatgame is true and this number is 1 then you beat it the first time.
            {"numberOfPlaysBeforeBeatingGame", Manager<RRStats>.Instance.TotalNumWins == 1 ? Manager<RRStats>.Instance.TotalNumLosses : -1 },
            {"missionName", RRSceneExtensions.GetName(RRSceneExtensions.GetCurrent()) + " - " + mission.Name.Value },
            {"missionId", mission.ID },
            {"scene", SceneManager.GetActiveScene().name},
            {"currentLevelIndex", RRGameMode.Current.CurrentLevelIndex },
            {"levelName", "Level " + (RRGameMode.Current.CurrentLevelIndex + 1 )}
        };

        result = Analytics.CustomEvent("campaignPlusEnded", plusEndedData);
        PDLogger.LogAlways("ANALYTICS: Campaign Plus Ended: " + result.ToString());
	}

	public static void LogCampaignNormalStarted(int numPlayers) {
        Dictionary<string, object> normalStartedData;
        AnalyticsResult result;
        normalStartedData = new Dictionary<string, object> {
            {"numberOfPlayers", numPlayers }
        };

        result = Analytics.CustomEvent("campaignStarted", normalStartedData);
        PDLogger.LogAlways("ANALYTICS: Campaign Normal Started: " + result.ToString());
    }

	/// <summary>
	/// Requires a current mission, whose name and ID are logged before the event is built.
	/// </summary>
	public static void LogCampaignNormalEnded(bool didUserBeatGame, bool didUserDie, int numPlayers) {
        RRMission mission = RRGameMode.Current.CurrentMission;
        PDLogger.LogAlways("Logging Campaign Normal Analytics");
        PDLogger.LogAlways(mission.Name.Value);
        PDLogger.LogAlways(mission.ID);

        Dictionary<string, object> normalEndedData;
        AnalyticsResult result;
        normalEndedData = new Dictionary<string, object> {
            {"numberOfPlayers", numPlayers },
            {"didUserBeatGame", didUserBeatGame },
            {"didUserDie", didUserDie },
            //int that's useless unless it's because you're replaying the game. if it's userbeatgame is true and this number is 1 then you beat it the first time.
            {"numberOfPlaysBeforeBeatingGame", Manager<RRStats>.Instance.TotalNumWins == 1 ? Manager<RRStats>.Instance.TotalNumLosses : -1 },
            {"missionName", RRSceneExtensions.GetName(RRSceneExtensions.GetCurrent()) + " - " + mission.Name.Value  },
            {"missionId", mission.ID },
            {"scene", SceneManager.GetActiveScene().name},
            {"currentLevelIndex", RRGameMode.Current.CurrentLevelIndex },
            {"levelName", "Level " + (RRGameMode.Current.CurrentLevelIndex + 1 )}
        };

        result = Analytics.CustomEvent("campaignEnded", normalEndedData);
        PDLogger.LogAlways("ANALYTICS: Campaign Normal Ended: " + result.ToString());
    }

    /// <summary>
    /// Weapon keys carry the array slot index and null slots are skipped, so weapons [A, null, B]
    /// yields weapon0 and weapon2 with no weapon1; the weapons array itself must not be null.
    /// </summary>
    public static void LogStartedOnlineRace(string rider, string bike, WeaponBase[] weapons) {
        Dictionary<string, object> onlineRaceStartedData;
        AnalyticsResult result;

        onlineRaceStartedData = new Dictionary<string, object> {
            {"rider", rider },
            {"bike", bike}
        };

        for(int i = 0; i < weapons.Length; i++) {
            if(weapons[i] != null) {
                onlineRaceStartedData.Add("weapon" + i, weapons[i].WeaponName);
            }
        }

        result = Analytics.CustomEvent("startedOnlineRace", onlineRaceStartedData);
        PDLogger.LogAlways("ANALYTICS: Started online race: " + result.ToString());
    }
}
