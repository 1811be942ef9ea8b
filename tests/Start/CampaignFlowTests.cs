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
            RROverseer overseer = StartCampaign();
            RRGameMode_CampaignNormal campaign = (RRGameMode_CampaignNormal)RRGameMode.Current;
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

        [Fact]
        public void AWonCampaignReportsItsUnlockAndCreditsTheXPOfItsCashIncludingTheMissionsRewardsToSpendInTheUpgrades()
        {
            RROverseer overseer = StartCampaign();
            RRGameMode_CampaignNormal campaign = (RRGameMode_CampaignNormal)RRGameMode.Current;
            int won = 0;
            string unlockReport = null;
            while (Until(() => GUIMenu.CurrentMenu != null || RROverseer.IsGameplayModeActive, 60 * 30) && !(GUIMenu.CurrentMenu is PlaythroughResultsMenu))
            {
                if (GUIMenu.CurrentMenu is MissionDetailsMenu)
                {
                    Press(KeyCode.Return);
                }
                else if (GUIMenu.CurrentMenu != null)
                {
                    if (GUIMenu.CurrentMenu is UnlockReportMenu)
                    {
                        Until(() => false, 30); // the report's list stays as it was shown
                        unlockReport = string.Join(" | ", Array.ConvertAll(GUIMenu.CurrentMenu.GetComponentsInChildren<UILabel>(), label => label.text));
                    }
                    Press(GUIMenu.CurrentMenu is CreditsMenu ? KeyCode.Escape : KeyCode.F); // done shopping, done seeing the unlocks
                    continue;
                }
                RRMission mission = campaign.CurrentMission;
                Input.SetKey(KeyCode.W, true); // ride to the end zone (a level without mission details starts at once)
                Until(() => mission.currentMissionStatus != RRMission.MissionStatus.InProgress, 60 * 30);
                Input.SetKey(KeyCode.W, false);
                Assert.Equal(RRMission.MissionStatus.Won, mission.currentMissionStatus);
                won++;
                Until(() => !RROverseer.IsGameplayModeActive);
            }
            Assert.IsType<PlaythroughResultsMenu>(GUIMenu.CurrentMenu);
            GarageRider unlocked = overseer.GarageData.SelectableRiders[1]; // beating the campaign unlocked the second rider
            Assert.Contains(unlocked.ItemName + " | " + string.Format(unlocked.LockCondition.UnlockedText, unlocked.ItemName), unlockReport);
            Assert.Equal(overseer.GameModeData.CampaignNormalData.levelSequence.Length, won);
            RRPlayer player = campaign.Players[0];
            Assert.Equal(won * Campaign.Reward, player.stats.totalMoneyOverEntireRun);
            int xp = Mathf.CeilToInt(won * Campaign.Reward * 0.1f);
            Assert.Equal(xp, player.stats.currentXP);
            string results = string.Join(" | ", Array.ConvertAll(GUIManager.PlaythroughResultsMenu.GetComponentsInChildren<UILabel>(), label => label.text));
            Assert.Contains(I2.Loc.ScriptLocalization.GUI.CashEarned + " | " + string.Format(I2.Loc.ScriptLocalization.Misc.CashAmountFormat, won * Campaign.Reward), results);
            Assert.Contains(I2.Loc.ScriptLocalization.GUI.XPEarned + " | " + xp, results);

            Press(KeyCode.Return);
            Assert.True(Until(() => GUIMenu.CurrentMenu is UpgradesMenu));
            GUIUpgradeItem skill = Array.Find(GUIManager.UpgradesMenu.GetComponentsInChildren<GUIUpgradeItem>(), item => item.CanAfford && !item.IsLocked);
            int cost = skill.UpgradeItem.XPCost;
            GUIInputManager.CurrentSelectionLayer.playerStates[0].SetSelection(skill);
            Press(KeyCode.Return);
            Assert.Equal(xp - cost, player.stats.currentXP);
        }

        [Fact]
        public void InALevelEscapePausesAndEscapeAgainResumesTheRideForGood()
        {
            StartCampaign();
            Assert.True(Until(() => GUIMenu.CurrentMenu is MissionDetailsMenu, 60 * 20));
            Press(KeyCode.Return);
            Press(KeyCode.Escape); // the keyboard player's pause key, taken on its release
            Assert.True(RROverseer.IsGamePaused);
            Assert.Same(GUIManager.PauseMenu, GUIMenu.CurrentMenu);

            Press(KeyCode.Escape); // the menus' back
            Until(() => false, 60);
            Assert.False(RROverseer.IsGamePaused);
            Assert.True(RROverseer.IsGameplayModeActive);
        }

        /* The game started as the host starts it, its levels the fixture's, and the campaign started from its first level
           by keyboard player 1 with the garage's bike and rider. */
        private RROverseer StartCampaign()
        {
            WebServerSetting.PointAtThisMachine();
            RROverseer overseer = StartScene.Build();
            Campaign.Setup(overseer);
            Until(() => GUIMenu.CurrentMenu is MainMenu);
            Press(KeyCode.Return); // the campaign button
            Press(KeyCode.Return); // the level select's first level
            Assert.True(Until(() => GUIMenu.CurrentMenu is BikeSelectionMenu));
            Assert.IsType<RRGameMode_CampaignNormal>(RRGameMode.Current);
            Press(KeyCode.Return); // keyboard player 1 joins,
            Press(KeyCode.Return); // takes the bike,
            Press(KeyCode.Return); // and the rider: ready
            return overseer;
        }

        private void Frame()
        {
            EngineLoop.Frame(Host.Program.FrameTime);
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
