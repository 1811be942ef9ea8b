using System.Collections.Generic;
using Xunit;

namespace Tests.Missions
{
    public class KillEnemiesBeforeTimeMissionTests : MissionTest
    {
        private readonly Target first;
        private readonly Target second;
        private readonly KillEnemiesBeforeTimeMission mission;

        public KillEnemiesBeforeTimeMissionTests()
        {
            SceneManager();
            first = Participant("first");
            second = Participant("second");
            mission = Mission<KillEnemiesBeforeTimeMission>(new RRParticipant[] { first, second }, ("TimeLimit", 10f), ("RequiredKillsToWin", 2),
                ("RRParticipantsToKill", new List<RRParticipant> { first, second }));
            Start(mission);
        }

        [Fact]
        public void Killing_the_required_targets_before_time_wins()
        {
            first.Kill();
            Run(2f);
            Assert.Equal(RRMission.MissionStatus.InProgress, mission.currentMissionStatus);

            second.Kill();
            Run(2f);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
        }

        [Fact]
        public void Time_running_out_with_targets_alive_fails()
        {
            first.Kill();
            Run(11f);
            Assert.Equal(RRMission.MissionStatus.Failed, mission.currentMissionStatus);
        }
    }
}
