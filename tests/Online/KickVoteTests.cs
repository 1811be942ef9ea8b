using System.Linq;
using Host;
using Tests.Toolkit;
using UnityEngine.Networking;
using Xunit;

namespace Tests.Online
{
    /* A rider calls a vote to kick a teammate (a command); teammates vote (commands); a majority kicks (an RPC to the kicked rider,
       whose computer leaves the game). The kicked rider here is the host's own player, so its side of the kick runs here: for
       that, the game was started and came to the online scene from the main menu, where the kicked player goes back to. */
    public class KickVoteTests : EngineTest
    {
        private OnlineSession session;
        private MultiplayerActorController me;
        private MultiplayerActorController caller;
        private MultiplayerActorController voter;

        private void Join(bool fromMainMenu = false)
        {
            if (fromMainMenu)
            {
                WebServerSetting.PointAtThisMachine();
                StartScene.Build();
                OnlineSession.Frames(60 * 15);
            }
            session = new OnlineSession();
            me = session.StartHost();
            caller = session.RemotePlayer();
            voter = session.RemotePlayer();
            OnlineMultiplayerController.wasJustKickedFromOnlineGame = false;
        }

        [Fact]
        public void MajorityOfTheTeamKicksThePlayer()
        {
            Join(fromMainMenu: true);
            caller.CallCmdStartKickPlayerVote(me.netId, caller.netId);
            Assert.False(OnlineMultiplayerController.wasJustKickedFromOnlineGame); // one yes of the two needed
            voter.CallCmdTellServerMyVote(true);
            OnlineSession.Frames(2);

            Assert.True(OnlineMultiplayerController.wasJustKickedFromOnlineGame);
            Assert.Equal(OnlineMultiplayerController.ReasonsForKickByServer.KICK_VOTE_ENDED, OnlineMultiplayerController.reasonForLastKickFromServer);
            Assert.False(NetworkServer.active); // the kicked host left: its server stopped
            OnlineSession.Frames(60 * 5);
            Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
            Assert.Contains("Your teammates voted to kick you from the game.", GUIManager.ConfirmationDialog.GetComponentsInChildren<UILabel>(true).Select(l => l.text));
        }

        [Fact]
        public void NoVotesOrAnExpiredVoteDoNotKick()
        {
            Join();
            caller.CallCmdStartKickPlayerVote(me.netId, caller.netId);
            voter.CallCmdTellServerMyVote(false);
            caller.CallCmdTellServerMyVote(true); // a second vote of the same rider is not counted
            OnlineSession.Frames(2);
            Assert.False(OnlineMultiplayerController.wasJustKickedFromOnlineGame);

            OnlineSession.Frames((int)(session.Controller.secondsAKickVoteLasts * 60) + 10);
            voter.CallCmdTellServerMyVote(true);
            OnlineSession.Frames(2);

            Assert.False(OnlineMultiplayerController.wasJustKickedFromOnlineGame);
        }
    }
}
