using Host;
using Tests.Toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Start
{
    public class CampaignStartTests
    {
        [Fact]
        public void TheCampaignButtonLeadsThroughTheLevelSelectToTheBikeSelectionInTheGarage()
        {
            EngineTest.NewWorld();
            WebServerSetting.PointAtThisMachine();
            StartScene.Build();
            StartTests.Step(60 * 15);

            StartTests.Press(KeyCode.Return);
            Assert.IsType<MainMenuLevelSelect>(GUIPopup.CurrentPopup);
            StartTests.Press(KeyCode.Return);
            StartTests.Step(60 * 10);

            Assert.IsType<RRGameMode_CampaignNormal>(RRGameMode.Current);
            Assert.Equal(RRScene.Garage.GetName(), SceneManager.GetActiveScene().name);
            Assert.IsType<BikeSelectionMenu>(GUIMenu.CurrentMenu);
        }
    }
}
