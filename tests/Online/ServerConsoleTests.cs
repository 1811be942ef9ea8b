using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Reflection;
using Tests.Toolkit;
using UnityEngine.Networking;
using Xunit;

namespace Tests.Online
{
    /* The dedicated server's console: a command typed on standard input. */
    public class ServerConsoleTests : EngineTest, IDisposable
    {
        private readonly OnlineSession session;
        private readonly TextReader keyboard = Console.In;
        private readonly TextWriter screen = Console.Out;

        public ServerConsoleTests()
        {
            session = new OnlineSession();
            session.Controller.enableServerConsole = true;
        }

        [Fact]
        public void KickPlayerCommandKicksThatPlayer()
        {
            OnlineMultiplayerController.wasJustKickedFromOnlineGame = false;
            TypedLines typed = new TypedLines();
            Console.SetIn(typed);
            MultiplayerActorController me = session.StartHost();

            typed.Type("player list", "kick player:" + me.netId);
            for (int i = 0; i < 100 && !OnlineMultiplayerController.wasJustKickedFromOnlineGame; i++)
            {
                OnlineSession.Frames(1);
                System.Threading.Thread.Sleep(2);
            }

            Assert.True(OnlineMultiplayerController.wasJustKickedFromOnlineGame);
            Assert.Equal(OnlineMultiplayerController.ReasonsForKickByServer.SERVER_COMMAND_LINE, OnlineMultiplayerController.reasonForLastKickFromServer);
            Assert.False(NetworkServer.active);
        }

        /* Standard input that the test types on. */
        private sealed class TypedLines : TextReader
        {
            private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

            public void Type(params string[] typed)
            {
                foreach (string line in typed)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }

            public override string ReadLine()
            {
                string line;
                return lines.TryTake(out line, Timeout.Infinite) ? line : null;
            }
        }

        public void Dispose()
        {
            // The console stays on for the server's whole run (a static); a test's run ends here
            typeof(NetworkManager_Custom).GetField("enableServerConsole", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Console.SetIn(keyboard);
            Console.SetOut(screen);
        }
    }
}
