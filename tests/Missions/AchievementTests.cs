using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    public class AchievementTests : MissionTest
    {
        [Fact]
        public void An_achievement_is_set_on_Steam_when_a_mission_ends_with_its_stat_reached()
        {
            SceneObject<SteamManager>();
            RRStats stats = SceneObject<RRStats>();
            RRAchievement kills = ScriptableObject.CreateInstance<RRAchievement>();
            Set(kills, "achievementID", RRAchievement.AchievementIDs.TotalKillCount);
            Set(kills, "trackedStat", RRStats.Stats.TotalKillCount);
            Set(kills, "requiredValue", 3);
            RRAchievementStore store = ScriptableObject.CreateInstance<RRAchievementStore>();
            Set(store, "achievements", new[] { kills });
            GameObject go = new GameObject("RRAchievementManager");
            go.SetActive(false);
            RRAchievementManager manager = go.AddComponent<RRAchievementManager>();
            Set(manager, "storage", store);
            go.SetActive(true);
            Assert.True(manager.RRInitialize());
            Run(0.1f);

            try
            {
                stats.TotalKillCount = 2;
                Start(Mission<TimeTrialMission>(("TimeLimit", 1f)));
                Run(1.2f);
                Assert.False(kills.IsAchieved);

                stats.TotalKillCount = 3;
                Start(Mission<TimeTrialMission>(("TimeLimit", 1f)));
                Run(1.2f);
                Assert.True(kills.IsAchieved);
                Assert.True(SteamUserStats.GetAchievement("TotalKillCount", out bool achieved) && achieved);
            }
            finally
            {
                manager.RRTeardown();
            }
        }
    }
}
