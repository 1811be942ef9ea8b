using System.Collections.Generic;
using Xunit;

namespace Tests.Missions
{
    public class EscortToEscapeZoneMissionTests : MissionTest
    {
        private readonly Target first;
        private readonly Target second;
        private readonly EscortToEscapeZoneMission mission;

        public EscortToEscapeZoneMissionTests()
        {
            SceneManager();
            Player();
            first = Participant("first");
            second = Participant("second");
            mission = Mission<EscortToEscapeZoneMission>(new RRParticipant[] { first, second }, ("MinNumberToKeepAlive", 1),
                ("friendliesToProtect", new List<RRParticipant> { first, second }));
            Start(mission);
        }

        [Fact]
        public void An_escorted_friendly_reaching_the_escape_zone_wins()
        {
            first.Kill();
            Run(4f);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);

            mission.finishLine.endZone.CorrespondingMission.EndZoneReached(second);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
        }

        [Fact]
        public void Losing_more_friendlies_than_allowed_fails()
        {
            first.Kill();
            second.Kill();
            Run(4f);
            Assert.Equal(RRMission.MissionStatus.Failed, mission.currentMissionStatus);
        }
    }
}
