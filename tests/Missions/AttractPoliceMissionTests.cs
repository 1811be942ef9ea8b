using Xunit;

namespace Tests.Missions
{
    public class AttractPoliceMissionTests : MissionTest
    {
        [Fact]
        public void Time_running_out_below_the_police_level_to_win_fails()
        {
            SceneManager();
            Player();
            AttractPoliceMission mission = Mission<AttractPoliceMission>(("TimeLimit", 2f), ("initialPoliceLevel", 1), ("PoliceLevelToWin", 4));
            Start(mission);

            Run(1.5f);
            Assert.Equal(1, mission.CurrentPoliceLevel);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);
            Run(1f);
            Assert.Equal(RRMission.MissionStatus.Failed, mission.currentMissionStatus);
        }
    }
}
