using System.Reflection;
using BradaNo.Tools;
using Steamworks;
using Xunit;

namespace Tests.Missions
{
    public class AchievementTests : MissionTest
    {
        [Fact]
        public void An_achievement_is_set_on_Steam_when_a_mission_ends_with_its_stat_reached()
        {
            Host.StartScene.Build(); // the overseer initializes the achievements for the application
            Run(0.5f);
            RRStats stats = Manager<RRStats>.Instance;
            RRAchievement kills = Manager<RRAchievementManager>.Instance.GetAchievementById(RRAchievement.AchievementIDs.TotalKillCount);
            int required = (int)typeof(RRAchievement).GetField("requiredValue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(kills);

            stats.TotalKillCount = required - 1;
            Play(Mission<TimeTrialMission>(("TimeLimit", 1f)));
            Assert.False(kills.IsAchieved);

            stats.TotalKillCount = required;
            Play(Mission<TimeTrialMission>(("TimeLimit", 1f)));
            Assert.True(kills.IsAchieved);
            Assert.True(SteamUserStats.GetAchievement("TotalKillCount", out bool achieved) && achieved);
        }

        /* The game mode plays the mission until it ends. */
        static void Play(RRMission mission)
        {
            typeof(RRGameMode).GetProperty("CurrentMission").SetValue(RRGameMode.Current, mission);
            Start(mission);
            Run(1.2f);
        }
    }
}
