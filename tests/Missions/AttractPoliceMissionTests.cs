using UnityEngine;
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

        private static PoliceOfficer Officer(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            Host.SceneLoader.Add<TargetHealthTracker>(go);
            PoliceOfficer officer = go.AddComponent<PoliceOfficer>();
            officer.participantName = name;
            officer.actorAISettings = go.AddComponent<ActorAISettings>();
            go.SetActive(true);
            return officer;
        }

        [Fact]
        public void Killing_enough_to_raise_the_police_level_to_win_wins()
        {
            SceneManager();
            RRPlayer player = Player();
            PoliceOfficer first = Officer("first");
            PoliceOfficer second = Officer("second");
            PoliceOfficer bystander = Officer("bystander");
            AttractPoliceMission mission = Mission<AttractPoliceMission>(new RRParticipant[] { first, second, bystander },
                ("TimeLimit", 60f), ("initialPoliceLevel", 1), ("PoliceLevelToWin", 2));
            Start(mission);

            first.KilledBy(player.actor);
            bystander.KilledBy(bystander);
            Run(5f);
            Assert.Equal(1, mission.CurrentPoliceLevel);

            second.KilledBy(player.actor);
            Run(3f);
            Assert.Equal(2, mission.CurrentPoliceLevel);
            Run(2f);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
        }
    }
}
