using Host;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class OnlineStartTests
    {
        [Fact]
        public void TheOnlineButtonFindsTheWebServersGameServerAndReportsTheFailedConnection()
        {
            if ((object)UnityEngine.Networking.NetworkManager.singleton != null)
            {
                UnityEngine.Networking.NetworkManager.singleton.StopHost(); // the network stand-in is static: an online test's host stops
            }
            EngineTest.NewWorld();
            WebServerSetting.PointAtThisMachine();
            StartScene.Build();
            StartTests.Step(60 * 15);
            for (int i = 0; i < 3; i++)
            {
                StartTests.Press(KeyCode.DownArrow);
            }

            StartTests.Press(KeyCode.Return);
            Assert.IsType<MainMenuFindServerPopup>(GUIPopup.CurrentPopup);
            StartTests.Press(KeyCode.Return);
            Tests.Online.WebServerFixture.FramesUntil(() => GUIMenu.CurrentMenu is MainMenu && GUIPopup.CurrentPopup is ConfirmationDialog); // the web request runs in the background
            StartTests.Step(60);

            // The stand-in web server lists one game server; no game server runs there, so the connection fails
            Assert.Equal("127.0.0.1", NetworkManager_Custom.ipToUse);
            Assert.Equal(7777, NetworkManager_Custom.portToUse);
            Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
            Assert.IsType<ConfirmationDialog>(GUIPopup.CurrentPopup);
            Assert.Contains("Server connection failed.", Program.Screen());
        }
    }
}
