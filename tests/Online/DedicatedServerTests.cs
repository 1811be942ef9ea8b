using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using Host;
using Tests.Toolkit;
using UnityEngine.Networking;
using Xunit;

namespace Tests.Online
{
    /* The dedicated server the host starts (--server): no graphics, the online level's session, the console on standard input. */
    public class DedicatedServerTests : EngineTest, IDisposable
    {
        private readonly TextReader keyboard = Console.In;
        private readonly TextWriter screen = Console.Out;
        private NetworkManager_Custom manager;

        [Fact]
        public void TheServerStartsInTheOnlineLevelAndItsConsoleTakesATypedCommand()
        {
            if ((object)NetworkManager.singleton != null)
            {
                NetworkManager.singleton.StopHost(); // the network stand-in is static: an online test's host stops
            }
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Console.SetIn(new Program.TypedLines(lines));
            OnlineMultiplayerController.disableGraphicsForServer = true;
            manager = StartScene.BuildServer();

            lines.Add("turn on friendly fire");
            lines.CompleteAdding();
            for (int i = 0; i < 100 && !OnlineMultiplayerController.Instance.friendlyFireOn; i++)
            {
                OnlineSession.Frames(1);
                System.Threading.Thread.Sleep(2);
            }

            Assert.True(NetworkServer.active);
            Assert.False(NetworkClient.active);
            Assert.True(OnlineMultiplayerController.Instance.thisComputerIsServer);
            Assert.True(OnlineMultiplayerController.Instance.friendlyFireOn);
        }

        public void Dispose()
        {
            // The server's console and its log stay on for the server's whole run (statics); a test's run ends here
            manager.RemoveHandleLog();
            manager.StopHost();
            typeof(NetworkManager_Custom).GetField("enableServerConsole", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            NetworkManager_Custom.usingSteamServer = false;
            OnlineMultiplayerController.disableGraphicsForServer = false;
            Console.SetIn(keyboard);
            Console.SetOut(screen);
        }
    }
}
