// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms: a local social platform kept in
// memory. The local user signs in; achievement progress reported is kept and loaded back.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted;
            public bool completed { get { return percentCompleted >= 100.0; } }
        }

        private static readonly List<Achievement> achievements = new List<Achievement>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null)
            {
                callback(achievements.ToArray());
            }
        }

        /* Progress only grows: a lower report leaves the kept value. */
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement achievement = achievements.Find(a => a.id == achievementID);
            if (achievement == null)
            {
                achievement = new Achievement { id = achievementID };
                achievements.Add(achievement);
            }
            achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
