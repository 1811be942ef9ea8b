using Tests.Toolkit;
using Xunit;
using Side = OnlineMultiplayerController.MultiplayerTeam;

namespace Tests.Online
{
    /* A rider's computer tells the server who killed him (a command); the server counts the kill and tells the killer (an RPC). */
    public class KillScoreTests : EngineTest
    {
        private readonly OnlineSession session;
        private readonly MultiplayerActorController me;

        public KillScoreTests()
        {
            session = new OnlineSession();
            me = session.StartHost();
        }

        private MultiplayerActorController Rider(Side team)
        {
            MultiplayerActorController rider = session.RemotePlayer();
            rider.NetworksyncMyTeamInt = (int)team;
            return rider;
        }

        [Fact]
        public void KillOfAnOpponentCountsForTheKillerAndHisTeam()
        {
            MultiplayerActorController opponent = Rider(Side.BLUE_TEAM);
            opponent.NetworksyncSteamUsername = "Blue";

            opponent.CallCmdTellServerSomeoneKilledMe(me.netId, "Shotgun");
            OnlineSession.Frames(2);

            Assert.Equal(1, me.syncNumberOfKills);
            Assert.Equal(1, me.syncCumulativeNumberOfKills);
            Assert.Equal(1, session.Functions.syncRedTeamKillPoints);
            Assert.Equal(0, session.Functions.syncBlueTeamKillPoints);
            Assert.Equal(1, me.localPlayerOnlineStats.syncBestKillStreak);
            Assert.Contains("You killed Blue!", OnlineSession.Popups()); // the server's RPC reached the killer's computer
        }

        [Fact]
        public void KillOfATeammateDoesNotCountButASuicideCostsThePoint()
        {
            MultiplayerActorController teammate = Rider(Side.RED_TEAM);

            teammate.CallCmdTellServerSomeoneKilledMe(me.netId, "Shotgun");
            me.CallCmdTellServerIDied(0);
            OnlineSession.Frames(2);

            Assert.Equal(0, me.syncNumberOfKills);
            Assert.Equal(1, me.syncNumberOfSuicides);
            Assert.Equal(-1, session.Functions.syncRedTeamKillPoints);
        }
    }
}
