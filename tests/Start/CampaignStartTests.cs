using Host;
using Tests.Menus;
using Tests.Toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Start
{
    public class CampaignStartTests : System.IDisposable
    {
        public CampaignStartTests()
        {
            EngineTest.NewWorld();
            SaveFolder.Clear();
            WebServerSetting.PointAtThisMachine();
        }

        public void Dispose()
        {
            SaveFolder.Clear();
        }

        [Fact]
        public void TheCampaignButtonLeadsThroughTheLevelSelectToTheBikeSelectionWhereAFreshSaveFindsTheSecondBikeAndRiderLocked()
        {
            StartScene.Build();
            StartTests.Step(60 * 15);

            StartTests.Press(KeyCode.Return);
            Assert.IsType<MainMenuLevelSelect>(GUIPopup.CurrentPopup);
            StartTests.Press(KeyCode.Return);
            StartTests.Step(60 * 10);

            Assert.IsType<RRGameMode_CampaignNormal>(RRGameMode.Current);
            Assert.Equal(RRScene.Garage.GetName(), SceneManager.GetActiveScene().name);
            Assert.IsType<BikeSelectionMenu>(GUIMenu.CurrentMenu);
            object region = ((object[])Field(GUIMenu.CurrentMenu, "playerRegions"))[0];
            StartTests.Press(KeyCode.Return); // keyboard player 1 joins
            StartTests.Press(KeyCode.RightArrow); // the next bike
            Assert.Contains("Buy bike upgrade 1 in the skill tree to unlock", Program.Screen());
            StartTests.Press(KeyCode.Return); // can't be taken
            Assert.Equal("BikeSelect", Field(region, "state").ToString());
            StartTests.Press(KeyCode.LeftArrow);
            StartTests.Press(KeyCode.Return);
            StartTests.Press(KeyCode.RightArrow); // the next rider
            Assert.Contains("Beat Campaign with 1 different riders to unlock", Program.Screen());
            StartTests.Press(KeyCode.Return);
            Assert.Equal("RiderSelect", Field(region, "state").ToString());
        }

        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }

        [Fact]
        public void CampaignPlusWithABeatenSaveGoesFromTheBikeSelectionToItsFirstLevel()
        {
            RROverseer overseer = StartScene.Build();
            StartTests.Step(60 * 15);
            SavedDataManager.CurrentProfileSave.hasBeatenCampaign = true;
            overseer.GoToSceneSync(RRScene.MainMenu, LoadingScreen.HintType.NoLoadingScreen); // the main menu as such a save opens it
            StartTests.Step(60 * 5);

            StartTests.Press(KeyCode.DownArrow);
            StartTests.Press(KeyCode.Return); // Campaign+
            StartTests.Step(60 * 10);
            Assert.IsType<BikeSelectionMenu>(GUIMenu.CurrentMenu);
            for (int i = 0; i < 3; i++)
            {
                StartTests.Press(KeyCode.Return); // keyboard player 1 joins, takes the bike and the rider
            }
            StartTests.Step(60 * 10);

            RRGameMode_CampaignPlus campaignPlus = Assert.IsType<RRGameMode_CampaignPlus>(RRGameMode.Current);
            Assert.True(Assert.Single(campaignPlus.Players).IsRRInitialized);
            Assert.Equal(campaignPlus.CurrentLevel.Scene.GetName(), SceneManager.GetActiveScene().name); // where the run stops: levels are engine scenes
            Assert.Contains(campaignPlus.CurrentLevel, System.Linq.Enumerable.Take(overseer.GameModeData.CampaignNormalData.levelSequence, 4)); // the first four are shuffled
        }
    }
}
