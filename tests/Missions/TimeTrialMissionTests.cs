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

        [Fact]
        public void The_player_reaching_the_end_zone_in_time_wins()
        {
            SceneManager();
            RRPlayer player = Player();
            TimeTrialMission mission = Mission<TimeTrialMission>(("TimeLimit", 2f));
            Start(mission);

            Run(1.5f);
            mission.finishLine.endZone.CorrespondingMission.EndZoneReached(player.actor);
            Run(1f);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
        }
    }
}
