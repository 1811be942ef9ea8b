using System;
using System.IO;
using Host;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Online
{
    public class ServerFinderTests : EngineTest, IDisposable
    {
        private readonly WebServerFixture web = new WebServerFixture();
        private readonly ServerFinder finder = ServerFinder.CreateServerFinder();

        public ServerFinderTests()
        {
            // The popup makes its finder and hosts its coroutines (MainMenuFindServerPopup.AttemptInitializeGUIPopup)
            finder.mainMenuFindServerPopup = SceneLoader.Add<MainMenuFindServerPopup>(new GameObject("FindServerPopup"));
            web.Write("servers.txt", "10.0.0.1 7777 8 10\n10.0.0.2 7778 5 10\nnot a server\n10.0.0.3 7779 2 10\n");
        }

        private FindServerResult Find(int seats)
        {
            FindServerResult result = null;
            finder.FindServer(seats, r => result = r);
            WebServerFixture.FramesUntil(() => result != null);
            return result;
        }

        [Fact]
        public void FindsTheFullestServerWithSeatsForTheGroupAndLogsTheJoin()
        {
            FindServerResult result = Find(3);

            Assert.Null(result.Error);
            Assert.Equal("10.0.0.2", result.ConnectionInfo.IpAddress);
            Assert.Equal(7778, result.ConnectionInfo.PortNumber);
            string log = Path.Combine(web.DataFolder, "serverjoins.log");
            WebServerFixture.FramesUntil(() => File.Exists(log));
            Assert.Contains("ip=10.0.0.2&port=7778", File.ReadAllText(log));
        }

        [Fact]
        public void AnswersAnErrorWhenNoServerHasTheSeatsOrTheListCannotBeReached()
        {
            Assert.Null(Find(9).ConnectionInfo);
            Assert.Contains("9 free seats", Find(9).Error);

            Environment.SetEnvironmentVariable(Host.WebServerSetting.Name, "http://127.0.0.1:" + WebServerFixture.FreePort());
            FindServerResult unreachable = Find(1);
            Assert.Null(unreachable.ConnectionInfo);
            Assert.Contains("Could not reach", unreachable.Error);
        }

        public void Dispose()
        {
            web.Dispose();
        }
    }
}
