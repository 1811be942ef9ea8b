using Xunit;

namespace Tests.Missions
{
    public class SurvivalMissionTests : MissionTest
    {
        [Fact]
        public void A_player_reaching_the_end_zone_wins_but_an_enemy_does_not()
        {
            SceneManager();
            RRPlayer player = Player();
            Target enemy = Participant("enemy");
            SurvivalMission mission = Mission<SurvivalMission>(new RRParticipant[] { enemy }, ("MoneyReward", 500));
            Start(mission);
            MissionEndZone endZone = mission.finishLine.endZone;
            Assert.Same(mission, endZone.CorrespondingMission);

            endZone.CorrespondingMission.EndZoneReached(enemy);
            Run(1f);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);

            endZone.CorrespondingMission.EndZoneReached(player.actor);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
            Assert.Equal(500, player.stats.currentMoney);
        }
    }
}
