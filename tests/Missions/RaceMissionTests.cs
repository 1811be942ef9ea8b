using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    public class RaceMissionTests : MissionTest
    {
        private readonly SavedDataManager.PlayerSave save;
        private readonly RRPlayer player;
        private readonly Target[] racers;

        public RaceMissionTests()
        {
            save = FreshProfile(); // after the base's clean world (a field initializer would run before it)
            SceneManager();
            player = Player();
            racers = new[] { Participant("a"), Participant("b"), Participant("c") };
        }

        private RaceMission Race()
        {
            RaceMission race = Mission<RaceMission>(racers, ("ID", 7), ("MoneyReward", 300),
                ("ParticipantsInTheRace", new List<RRParticipant>(racers)));
            Start(race);
            return race;
        }

        /* The racers cross the finish line in the order given, a second apart. */
        private static void Finish(RaceMission race, params RRParticipant[] order)
        {
            foreach (RRParticipant participant in order)
            {
                Run(1f);
                race.finishLine.endZone.CorrespondingMission.EndZoneReached(participant);
            }
        }

        [Fact]
        public void Crossing_the_finish_line_second_wins_with_two_thirds_of_the_reward()
        {
            RaceMission race = Race();
            Finish(race, racers[0], player.actor);

            Assert.Equal(RRMission.MissionStatus.Won, race.currentMissionStatus);
            Assert.Equal(player.actor, race.Results[1].participant);
            Assert.Equal(199, player.stats.currentMoney);
        }

        [Fact]
        public void Crossing_the_finish_line_fourth_fails()
        {
            RaceMission race = Race();
            Finish(race, racers[0], racers[1], racers[2], player.actor);

            Assert.Equal(RRMission.MissionStatus.Failed, race.currentMissionStatus);
            Assert.Equal(0, player.stats.currentMoney);
        }

        [Fact]
        public void A_race_ended_by_the_leading_player_nearing_the_road_end_ranks_each_racer_once()
        {
            RaceMission race = Race();
            RoadNode[] nodes = RRSceneManager.Instance.mainRoad.nodes;
            player.actor.Bike.transform.position = nodes[nodes.Length - 20].position;
            Run(1f);

            Assert.True(race.HasMissionBeenCompleted);
            Assert.Equal(racers.Length + 1, race.Results.Count);
        }

        [Fact]
        public void A_quick_race_keeps_its_best_time_and_position_and_earns_its_trophy()
        {
            LockEarnQuickRaceTrophyCount silverLock = ScriptableObject.CreateInstance<LockEarnQuickRaceTrophyCount>();
            Set(silverLock, "trophyType", QuickRaceTrophy.Silver);
            Assert.True(silverLock.IsLocked);

            RaceMission first = Race();
            Finish(first, racers[0], player.actor);
            Assert.Equal(QuickRaceTrophy.Silver, TrophyUtility.GetTrophyFromPosition(save.quickRaceResults[7].finishPosition));
            Assert.False(silverLock.IsLocked);

            first.RRTeardownMission();
            RaceMission second = Race();
            Run(2f);
            Finish(second, player.actor);

            RaceResult best = save.quickRaceResults[7];
            Assert.Equal(0, best.finishPosition);
            Assert.Equal(2f, best.finishTime, 1);
        }
    }
}
