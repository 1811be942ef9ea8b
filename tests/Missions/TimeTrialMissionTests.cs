using Xunit;

namespace Tests.Missions
{
    public class TimeTrialMissionTests : MissionTest
    {
        [Fact]
        public void Running_out_of_time_fails_the_mission()
        {
            TimeTrialMission mission = Mission<TimeTrialMission>(("TimeLimit", 2f));
            Start(mission);

            Run(1.5f);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);
            Run(1f);
            Assert.Equal(RRMission.MissionStatus.Failed, mission.currentMissionStatus);
        }
    }
}
