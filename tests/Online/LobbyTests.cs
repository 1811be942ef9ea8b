using Host;
using Tests.Riding;
using Tests.Start;
using Tests.Toolkit;
using Xunit;

namespace Tests.Online
{
    public class LobbyTests : System.IDisposable
    {
        public void Dispose()
        {
            Riders.ClearStatics();
        }

        [Fact]
        public void TheOnlineLobbyShowsTheGaragesOnlineRiderAndBike()
        {
            EngineTest.NewWorld();
            WebServerSetting.PointAtThisMachine();
            GarageDataContainer garage = StartScene.Build().GarageData;
            StartTests.Step(60 * 15); // the main menu, then an online scene
            OnlineSession session = new OnlineSession(riders: true);
            session.StartHost();

            GUIManager.MultiplayerJoinMenu.Show(); // (nothing in the game calls it yet)
            StartTests.Step(30);
            Assert.IsType<MultiplayerJoinMenu>(GUIMenu.CurrentMenu);
            Assert.Same(garage.MultiplayerRiders[0].RedRider, GUIManager.OnlineWeaponSelectMenu.currentRider); // the red team's rider
            Assert.Contains("selected: playButton", Program.Screen());
        }
    }
}
