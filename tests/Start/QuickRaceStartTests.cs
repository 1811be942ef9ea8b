using Host;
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
            EngineTest.NewWorld();
            WebServerSetting.PointAtThisMachine();
            StartScene.Build();
            StartTests.Step(60 * 15);
            StartTests.Press(KeyCode.DownArrow);
            StartTests.Press(KeyCode.DownArrow);
            StartTests.Press(KeyCode.Return); // quick race
            StartTests.Step(60 * 10);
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
    }
}
