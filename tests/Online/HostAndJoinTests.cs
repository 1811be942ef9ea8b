using Tests.Toolkit;
using UnityEngine.Networking;
using Xunit;
using Side = OnlineMultiplayerController.MultiplayerTeam;

namespace Tests.Online
{
    public class HostAndJoinTests : EngineTest
    {
        private readonly OnlineSession session;

        public HostAndJoinTests()
        {
            session = new OnlineSession();
        }

        [Fact]
        public void HostStartsItsPlayerJoinsAndTheRoundCountsDown()
        {
            MultiplayerActorController me = session.StartHost();

            OnlineMultiplayerController controller = session.Controller;
            Assert.True(NetworkServer.active);
            Assert.True(controller.thisComputerIsServer && controller.serverComputerIsHost);
            Assert.True(me.isLocalPlayer && controller.localPlayerHasBeenSetUp);
            Assert.Same(me.associatedActor, controller.dictionaryOfPlayersAndTheirNetworkInstanceIDs[me.netId]);
            Assert.False(string.IsNullOrEmpty(me.syncSteamUsername)); // its username command reached the server
            Assert.Equal(OnlineMultiplayerController.CurrentMode.START_OF_RACE, controller.currentMode);
            Assert.Equal(controller.secondsBeforeRaceStarts, session.Functions.syncServerTimer);
        }

        [Fact]
        public void JoiningPlayersLoadoutReachesTheServerAndEveryClient()
        {
            session.StartHost();
            MultiplayerActorController joiner = session.RemotePlayer();

            // As MultiplayerJoinMenu's play button sends it: team, rider slider + 1, bike, username
            joiner.CallCmdSendServerMyLoadoutChoices((int)Side.BLUE_TEAM, 3, 2, "Joiner");
            OnlineSession.Frames(2);

            Assert.Equal(2, session.Controller.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Count);
            Assert.Equal("Joiner", joiner.syncSteamUsername);
            Assert.Equal((int)Side.BLUE_TEAM, joiner.syncMyTeamInt);
            Assert.Equal(Side.BLUE_TEAM, joiner.myTeam);
            Assert.Equal(3, joiner.thisPlayersChoices.riderChoice);
            Assert.Equal(2, joiner.thisPlayersChoices.bikeChoice);
        }
    }
}
