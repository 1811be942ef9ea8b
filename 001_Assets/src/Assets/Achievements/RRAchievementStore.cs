/*
 * Serialized asset holding the full set of achievement definitions. It finds them by AchievementID
 * with a linear scan and forwards Initialize and Deinitialize to every entry in array order.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class RRAchievementStore : ScriptableObject
{
    [SerializeField]
    private RRAchievement[] achievements;

    public RRAchievement[] Achievements
    {
        get
        {
            return achievements;
        }
    }

    public RRAchievement GetAchievementById(RRAchievement.AchievementIDs id)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].AchievementID == id)
            {
                return achievements[i];
            }
        }

        // Reached when no entry has the id, so callers get null and every ID used needs an entry
        // in the asset.
        PDLogger.LogError("Couldn't find achievement data for type " + id);
        return null;
    }

    public void Initialize()
    {
        for ( int i = 0; i < achievements.Length; i++)
        {
            Debug.Log(string.Format("Achievement {0} is being intialized", achievements[i].ToString()));
            achievements[i].Initialize();
        }
    }

    public void Deinitialize()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            Debug.Log(string.Format("Achievement {0} is being Deinitialized", achievements[i].ToString()));
            achievements[i].Deinitialize();
        }
    }

}
