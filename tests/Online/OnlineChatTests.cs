using System.Linq;
using Tests.Toolkit;
using UnityEngine.UI;
using Xunit;

namespace Tests.Online
{
    public class OnlineChatTests : EngineTest
    {
        private readonly OnlineSession session;

        public OnlineChatTests()
        {
            session = new OnlineSession();
        }

        private string[] ChatLines()
        {
            return session.Chat.myPanel.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
        }

        [Fact]
        public void TeamMessageIsCensoredAndDeliveredToTheTeamOnly()
        {
            session.StartHost();
            MultiplayerActorController teammate = session.RemotePlayer();
            MultiplayerActorController opponent = session.RemotePlayer();
            opponent.NetworksyncMyTeamInt = (int)OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM;

            teammate.CallCmdSendTeamChatMessage("Red: you retard, go left");
            opponent.CallCmdSendTeamChatMessage("Blue: they go left");
            OnlineSession.Frames(2);

            Assert.Equal(new[] { "Red: you ******, go left" }, ChatLines());
        }
    }
}
