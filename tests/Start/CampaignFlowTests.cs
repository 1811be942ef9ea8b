using System;
using System.Collections.Generic;
using System.Reflection;
using Host;
using Tests.Menus;
using Tests.Riding;
using Tests.Toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Start
{
    public class CampaignFlowTests : IDisposable
    {
        private readonly List<string> flow = new List<string>(); // each flow entry the campaign takes, with its scene

        public CampaignFlowTests()
        {
            EngineTest.NewWorld();
            SaveFolder.Clear();
        }

        public void Dispose()
        {
            EngineTest.NewWorld();
            Riders.ClearStatics();
            SaveFolder.Clear();
        }

        [Fact]
        public void ACampaignPlaythroughStepsThroughItsFlowFromBikeSelectToTheNextLevel()
        {
            WebServerSetting.PointAtThisMachine();
            RROverseer overseer = StartScene.Build();
            Campaign.Setup(overseer);
            Until(() => GUIMenu.CurrentMenu is MainMenu);
            Press(KeyCode.Return); // the campaign button
            Press(KeyCode.Return); // the level select's first level
            Assert.True(Until(() => GUIMenu.CurrentMenu is BikeSelectionMenu));
            RRGameMode_CampaignNormal campaign = Assert.IsType<RRGameMode_CampaignNormal>(RRGameMode.Current);

            Press(KeyCode.Return); // keyboard player 1 joins,
            Press(KeyCode.Return); // takes the bike,
            Press(KeyCode.Return); // and the rider: ready
            Assert.True(Until(() => GUIMenu.CurrentMenu is OpeningCutscene));
            Assert.Equal(RRScene.Empty.GetName(), SceneManager.GetActiveScene().name);
            RRPlayer player = Assert.Single(campaign.Players);

            Assert.True(Until(() => GUIMenu.CurrentMenu is MissionDetailsMenu, 60 * 20));
            Assert.True(player.IsRRInitialized);
            Assert.Equal("RRActor_P0", player.actor.name); // made from the player actor prefab, on the garage bike
            Assert.Same(overseer.GarageData.SelectableBikes[0].BikePrefab, player.actor.motorcycleVariantsPrefabs[0]);
            SurvivalMission mission = Assert.IsType<SurvivalMission>(campaign.CurrentMission);

            Press(KeyCode.Return);
            Assert.True(RROverseer.IsGameplayModeActive);
            Input.SetKey(KeyCode.W, true); // ride to the end zone
            Assert.True(Until(() => mission.currentMissionStatus != RRMission.MissionStatus.InProgress, 60 * 30));
            Input.SetKey(KeyCode.W, false);
            Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
            Assert.Equal(1, campaign.CurrentLevelIndex);

            Assert.True(Until(() => GUIMenu.CurrentMenu is StoreMenu, 60 * 20));
            Press(KeyCode.F); // player 1 is done shopping
            Assert.True(Until(() => GUIMenu.CurrentMenu is MissionDetailsMenu, 60 * 5));
            Assert.Equal(new[]
            {
                "None in Main Menu", "BikeSelect in Main Menu", "BikeSelect in Garage", "BikeSelect in Empty", "Store in Empty", "Store in Devil's Bridge", "MissionDetails in Devil's Bridge",
                "Gameplay in Devil's Bridge", "Store in Devil's Bridge", "Store in Ridge Rampage", "MissionDetails in Ridge Rampage",
            }, flow);
        }

        private void Frame()
        {
            EngineLoop.Frame(1f / 60f);
            if (RRGameMode.Current is RRGameMode_CampaignNormal campaign)
            {
                string now = typeof(RRGameMode_CampaignNormal).GetField("currentFlowPosition", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(campaign)
                    + " in " + SceneManager.GetActiveScene().name;
                if (flow.Count == 0 || flow[flow.Count - 1] != now)
                {
                    flow.Add(now);
                }
            }
        }

        private bool Until(Func<bool> condition, int frames = 60 * 15)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                Frame();
            }
            return condition();
        }

        private void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Frame();
            Input.SetKey(key, false);
            for (int i = 0; i < 20; i++)
            {
                Frame();
            }
        }
    }
}
