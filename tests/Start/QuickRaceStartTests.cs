using System;
using System.Collections.Generic;
using Host;
using Tests.Riding;
using Tests.Toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Start
{
    public class QuickRaceStartTests
    {
        [Fact]
        public void TheQuickRacesLevelSelectListsTheLevelsAndLoadsTheChosenOne()
        {
            ChooseQuickRace();
            for (int i = 0; i < 4; i++)
            {
                StartTests.Press(KeyCode.Return); // keyboard player 1 joins, takes the bike and the rider: ready
            }
            Assert.IsType<QuickRaceLevelSelectMenu>(GUIMenu.CurrentMenu);
            Assert.Single(RRGameMode.Current.Players); // made on entering the level select
            foreach (RRScene level in RRSceneExtensions.GameplayScenes)
            {
                Assert.Contains(level.GetDisplayName(), Program.Screen());
            }

            StartTests.Press(KeyCode.DownArrow);
            StartTests.Press(KeyCode.DownArrow);
            StartTests.Press(KeyCode.Return);
            StartTests.Step(60 * 5);
            Assert.Equal(RRScene.ImminentDeath.GetName(), SceneManager.GetActiveScene().name); // the third level, where the run stops: levels are engine scenes
        }

        [Fact]
        public void AQuickRaceWonAgainstTwoAIRacersShowsAResultsEntryForEachWithItsPlaceAndTime()
        {
            ChooseQuickRace();
            Action<string> hostScenes = SceneManager.sceneBuilder;
            SceneManager.sceneBuilder = name => { hostScenes(name); if (name == RRScene.DevilsBridge.GetName()) RaceScene(); };
            RRMission race = null;
            List<string> exceptions = EngineTest.ExceptionsLoggedDuring(() =>
            {
                for (int i = 0; i < 5; i++)
                {
                    StartTests.Press(KeyCode.Return); // keyboard player 1 joins, takes the bike and the rider, is ready, and picks the first level
                }
                Input.SetKey(KeyCode.W, true); // through the level's load and the countdown, ride to the finish line
                for (int i = 0; i < 60 * 20 && (race == null || !race.HasMissionBeenCompleted); i++)
                {
                    StartTests.Step(1);
                    race = RRGameMode.Current.CurrentMission;
                }
                Input.SetKey(KeyCode.W, false);
                Assert.Equal(RRMission.MissionStatus.Won, race.currentMissionStatus);
                StartTests.Step(60 * 5); // the results follow the win
            });
            Assert.IsType<QuickRaceResultsMenu>(GUIMenu.CurrentMenu);
            Assert.Empty(exceptions);
            string[] entries = Array.ConvertAll(GUIMenu.CurrentMenu.GetComponentsInChildren<GUIQuickRaceResultsEntry>(),
                entry => string.Join(" | ", Array.ConvertAll(entry.GetComponentsInChildren<UILabel>(), label => label.text)));
            Assert.Equal(3, entries.Length);
            Assert.Matches(@"^\w+ \| 1st \| \d\d:\d\d\.\d\d \| P1", entries[0]); // the player, first
            Assert.Matches(@"^Biker \| 2nd \| \d\d:\d\d\.\d\d$", entries[1]);
            Assert.Matches(@"^Biker \| 3rd \| \d\d:\d\d\.\d\d$", entries[2]);
        }

        /* The game started as the host starts it, and the quick race chosen from the main menu. */
        static void ChooseQuickRace()
        {
            EngineTest.NewWorld();
            WebServerSetting.PointAtThisMachine();
            StartScene.Build();
            StartTests.Step(60 * 15);
            StartTests.Press(KeyCode.DownArrow);
            StartTests.Press(KeyCode.DownArrow);
            StartTests.Press(KeyCode.Return); // quick race
            StartTests.Step(60 * 10);
        }

        /* The first level's scene: its quick race (ID 1), where the players start at speed, with two AI racers 20 m behind
           its start. */
        static void RaceScene()
        {
            Campaign.Level<RaceMission>(race =>
            {
                race.ID = 1;
                race.PlayersStartingSpeed = 30f;
                List<RRParticipant> racers = new List<RRParticipant>();
                foreach (float x in new[] { -4f, 4f })
                {
                    RRActor racer = Riders.Actor(new Vector3(x, 0f, 0f));
                    racer.transform.SetParent(race.transform, true);
                    racers.Add(racer);
                }
                Riders.Set(race, "ParticipantsInTheRace", racers);
            });
        }
    }
}
