using System.Linq;
using Tests.Riding;
using Tests.Toolkit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Online
{
    /* A teammate calls a vote to kick another (a command); the HUD of this computer's player shows the vote popup, whose yes
       key sends this player's vote (a command) that makes the majority. */
    public class KickVotePopupTests : EngineTest, System.IDisposable
    {
        private readonly OnlineSession session;
        private readonly MultiplayerActorController me;

        public KickVotePopupTests()
        {
            session = new OnlineSession(riders: true);
            me = session.StartHost();
        }

        public void Dispose()
        {
            Riders.ClearStatics();
        }

        [Fact]
        public void TeammatesVoteCallShowsThePopupAndItsYesKeyKicks()
        {
            MultiplayerActorController caller = session.RemotePlayer();
            MultiplayerActorController griefer = session.RemotePlayer();
            caller.CallCmdStartKickPlayerVote(griefer.netId, caller.netId);
            OnlineSession.Frames(2);
            KickPlayerVotePopup popup = me.associatedActor.AssociatedPlayer.rrHUD.kickPlayerVotePopup;
            Assert.True(popup.gameObject.activeInHierarchy);
            Assert.Contains("F1", popup.GetComponentsInChildren<Text>(true).Select(t => t.text)); // the yes key of this player's bindings

            Input.SetKey(KeyCode.F1, true);
            OnlineSession.Frames(1);
            Input.SetKey(KeyCode.F1, false);
            OnlineSession.Frames(2);

            Assert.False(popup.gameObject.activeInHierarchy);
            Assert.Null(session.Controller.MyTeamKickPlayerVoteInfo); // the second yes of the two needed: the vote kicked and ended
        }
    }
}
