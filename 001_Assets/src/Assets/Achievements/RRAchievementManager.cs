/*
 * Bridges the game's achievement data and Unity's Social API. On Awake it authenticates the local
 * user through Social, except on Steam-capable platforms. It then loads the service's achievements
 * and copies each completed flag into the matching local RRAchievement, pairing service ids with
 * AchievementIDs enum names. As the UX handler it reports completion and progress back to the
 * service, and undoes a local completion whose report fails. Lookups go through the serialized
 * store, and RRInitialize and RRTeardown forward initialization and teardown to it.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RRAchievementManager : Manager<RRAchievementManager>, IAchievementUXHandler
{
    [SerializeField]
    private RRAchievementStore storage;

    public bool IsRRInitialized { get; set; }

    public RRAchievement GetAchievementById(RRAchievement.AchievementIDs id)
    {
        return storage.GetAchievementById(id);
    }

    public RRAchievement GetAchievementById(string id)
    {
        // Compares the service's string id with the enum member names and casts the position of
        // the match to the enum. This relies on members having values 0, 1, 2… in declaration
        // order. An unknown id returns null without logging.
        var names = System.Enum.GetNames(typeof(RRAchievement.AchievementIDs));
        for (int i = 0; i < names.Length; i++)
        {
            if (names[i] == id)
            {
                return GetAchievementById((RRAchievement.AchievementIDs)i);
            }
        }

        return null;
    }

    public bool RRInitialize()
    {

        // Returns false only when the store reference wasn't assigned in the inspector.
        if (storage == null)
        {
            PDLogger.LogError("Null storage reference.");
            return false;
        }

        storage.Initialize();

        return true;
    }

    public bool RRTeardown()
    {
        if (storage != null)
        {
            storage.Deinitialize();
        }   
        return true;
    }

    protected override bool Awake()
    {
        if (!base.Awake())
        {
            return false;
        }

        Login();

        return true;
    }

    public void Login()
    {
        // On Steam-capable platforms no Social authentication runs here, so local achievement
        // status is not synced from the service by this path.
        if (!Application.platform.SupportsSteam())
        {
            Social.localUser.Authenticate(ProcessAuthentication);
        }
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            PDLogger.Log("Logged local user in successfully.");
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
            PDLogger.LogWarning("Wasn't able to log the local user in.");
    }

    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements == null || achievements.Length <= 0)
        {
            PDLogger.LogWarning("Unable to load achievements through the social service.");
            return;
        }

        for (int i = 0; i < achievements.Length; i++)
        {
            RRAchievement rrAchievement = GetAchievementById(achievements[i].id);
            // A missing local entry is logged and skipped, and the remaining achievements still
            // sync.
            if (rrAchievement != null)
            {
                rrAchievement.SetStatusFromGameService(achievements[i].completed);
            }
            else
            {
                PDLogger.LogWarning("Social service and local achievement data out of sync, couldn't find achievement with id " + achievements[i].id);
            }
        }
    }
    
    #region IAchievementUXHandler implementation

    public bool AchievementCompleted(RRAchievement achievement)
    {
        // Captured before the asynchronous report so the callback can tell whether this call is
        // what marked it achieved. A failed report only reverts an achievement that wasn't already
        // achieved. The method returns true whether or not the report later succeeds.
        var wasAchieved = achievement.IsAchieved;

        Social.ReportProgress(achievement.AchievementID.ToString(), 100, (success) =>
        {
            if (!success)
            {
                if (!wasAchieved)
                {
                    PDLogger.LogWarning("Error reporting progress of the " + achievement.AchievementID + " achievement to the game service, reverting.");
                    achievement.SetStatusFromGameService(false);
                }
            }
        });

        return true;
    }

    public void AchievementProgressing(RRAchievement achievement, float progress)
    {
        Social.ReportProgress(achievement.AchievementID.ToString(), progress, (success) => { });
    }

    #endregion
}
