using Tests.Toolkit;
using UnityEngine.Networking;
using Xunit;
using Side = OnlineMultiplayerController.MultiplayerTeam;

namespace Tests.Online
{
    public class HostAndJoinTests : EngineTest, System.IDisposable
    {
        private readonly OnlineSession session;

        public HostAndJoinTests()
        {
            session = new OnlineSession(riders: true);
        }

        public void Dispose()
        {
            Tests.Riding.Riders.ClearStatics();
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
        public void JoiningPlayersLoadoutReachesTheServerAndEveryClientAndSetsUpItsRider()
        {
            session.StartHost();
            MultiplayerActorController joiner = session.RemotePlayer();
            RRRiderAttributes riderBefore = joiner.associatedActor.RiderAttributes;

            // As MultiplayerJoinMenu's play button sends it: team, rider slider + 1, bike, username
            joiner.CallCmdSendServerMyLoadoutChoices((int)Side.BLUE_TEAM, 1, 0, "Joiner");
            OnlineSession.Frames(2);

            Assert.Equal(2, session.Controller.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Count);
            Assert.Contains(joiner.associatedActor.AssociatedPlayer, session.Controller.players);
            Assert.Contains(joiner.associatedActor.Bike.transform, session.Controller.multiplayerBikeTransforms);
            Assert.Equal("Joiner", joiner.syncSteamUsername);
            Assert.Equal((int)Side.BLUE_TEAM, joiner.syncMyTeamInt);
            Assert.Equal(Side.BLUE_TEAM, joiner.myTeam);
            Assert.Equal(1, joiner.thisPlayersChoices.riderChoice);
            Assert.Equal(0, joiner.thisPlayersChoices.bikeChoice);
            // The online rider in blue rides the joiner's bike on this computer, in place of the rider it had
            RRRiderAttributes chosen = RROverseer.Instance.GarageData.MultiplayerRiders[0].BlueRider.RiderPrefab;
            RRRiderAttributes rider = joiner.associatedActor.RiderAttributes;
            Assert.Same(chosen, joiner.associatedActor.riderVariantsPrefabs[0]);
            Assert.Equal(chosen.name + "(Clone)", rider.name);
            Assert.Same(joiner.associatedActor.Bike.rrBikeAttributes.transform, rider.transform.parent);
            Assert.True(riderBefore == null); // destroyed
        }
    }
}
