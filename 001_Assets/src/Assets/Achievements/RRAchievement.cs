using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// An achievement earned when one of the player's stats reaches a required value.
/// Its earned status is kept in sync with the game service (Steam or the platform's social service).
/// </summary>
public class RRAchievement : ScriptableObject
{
    // The names are the achievement IDs registered with the game services.
    public enum AchievementIDs
    {
        TotalKillCount,
        TotalNumWins,
        DeflectEnemyCount,
        BeatCampaignWithVanilla
    }

    [SerializeField]
    private AchievementIDs achievementID;
    [SerializeField]
    private string displayName;
    [SerializeField]
    private string description;
    [SerializeField, Tooltip("The stat this achievement watches.")]
    private RRStats.Stats trackedStat;
    [SerializeField, Tooltip("The achievement is earned when the tracked stat reaches this value.")]
    private int requiredValue = 1;

    private bool isAchieved;
    private bool isInitialized;

    public AchievementIDs AchievementID { get { return achievementID; } }
    public bool IsAchieved { get { return isAchieved; } }

    public void Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        isInitialized = true;
        RRMission.MissionEndingAction += MissionEnding;
        RRGameMode.GameModeEndingAction += CheckProgress;
    }

    public void Deinitialize()
    {
        if (!isInitialized)
        {
            return;
        }

        isInitialized = false;
        RRMission.MissionEndingAction -= MissionEnding;
        RRGameMode.GameModeEndingAction -= CheckProgress;
    }

    public void SetStatusFromGameService(bool achieved)
    {
        isAchieved = achieved;
    }

    public void SetStatusFromGameService(string name, string desc, bool achieved)
    {
        if (!string.IsNullOrEmpty(name))
        {
            displayName = name;
        }
        if (!string.IsNullOrEmpty(desc))
        {
            description = desc;
        }
        isAchieved = achieved;
    }

    /// <summary>
    /// Compares the tracked stat with the required value: reports progress, or completes the achievement once reached.
    /// </summary>
    public void CheckProgress()
    {
        if (isAchieved || RRStats.Instance == null)
        {
            return;
        }

        int value = RRStats.Instance.Get(trackedStat);
        if (value >= requiredValue)
        {
            Complete();
        }
        else if (value > 0)
        {
            IAchievementUXHandler handler = GetHandler();
            if (handler != null)
            {
                handler.AchievementProgressing(this, 100f * value / requiredValue);
            }
        }
    }

    /// <summary>
    /// Reports the achievement to the game service; it counts as earned once the service has taken it.
    /// </summary>
    public void Complete()
    {
        if (isAchieved)
        {
            return;
        }

        IAchievementUXHandler handler = GetHandler();
        if (handler == null)
        {
            PDLogger.LogWarning(this, "No game service to report the achievement " + achievementID + " to.");
            return;
        }

        isAchieved = handler.AchievementCompleted(this);
        if (isAchieved)
        {
            PDLogger.Log(this, "Achievement earned: " + achievementID);
        }
    }

    private void MissionEnding(bool didWin)
    {
        CheckProgress();
    }

    private static IAchievementUXHandler GetHandler()
    {
        if (Application.platform.SupportsSteam())
        {
            return Manager<SteamManager>.Instance;
        }
        return Manager<RRAchievementManager>.Instance;
    }
}
