using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    public class KillEnemiesBeforeTheyEscapeMissionTests : MissionTest
    {
        private readonly RRPlayer player;
        private readonly Target first;
        private readonly Target second;
        private readonly Target third;
        private readonly KillEnemiesBeforeTheyEscapeMission mission;

        public KillEnemiesBeforeTheyEscapeMissionTests()
        {
            SceneManager();
            player = Player();
            first = Participant("first");
            second = Participant("second");
            third = Participant("third");
            mission = Mission<KillEnemiesBeforeTheyEscapeMission>(new RRParticipant[] { first, second, third }, ("escapesToFail", 2),
                ("RRParticipantsToKill", new List<RRParticipant> { first, second, third }));
            Start(mission);
        }

        [Fact]
        public void Killing_all_but_the_allowed_escapes_wins()
        {
            first.Kill();
            Run(1f);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);

            second.Kill();
            Run(1f);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
        }

        [Fact]
        public void Enough_enemies_reaching_the_escape_zone_fails()
        {
            mission.EndZoneReached(first);
            mission.EndZoneReached(first);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);

            mission.EndZoneReached(second);
            Assert.Equal(RRMission.MissionStatus.Failed, mission.currentMissionStatus);
        }

        [Fact]
        public void A_player_reaching_the_escape_zone_wins_fifteen_seconds_later()
        {
            mission.EndZoneReached(player.actor);
            Run(14f);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);
            Run(1.5f);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
        }
    }
}
