using Steamworks;
using Tests.Toolkit;
using Xunit;

namespace Tests.Online
{
    public class InviteTests : EngineTest
    {
        [Fact]
        public void InvitingFriendsOpensALobbyHoldingTheJoinedServersAddressAndShowsSteamsInviteDialog()
        {
            OnlineSession session = new OnlineSession();
            session.StartHost();
            // the server this player joined, as ConnectToServerFromMainMenu keeps it
            NetworkManager_Custom.ipToUse = "127.0.0.1";
            NetworkManager_Custom.portToUse = 7777;
            ulong lobby = 0;
            bool inviteDialogShown = false;
            Callback<LobbyCreated_t>.Create(created => lobby = created.m_ulSteamIDLobby);
            Callback<GameOverlayActivated_t>.Create(overlay => inviteDialogShown |= overlay.m_bActive == 1);

            MultiplayerInviteManager.ShowInviteMenu();
            SteamAPI.RunCallbacks();
            SteamAPI.RunCallbacks();

            Assert.Equal("127.0.0.1", SteamMatchmaking.GetLobbyData(new CSteamID(lobby), "ipAddress"));
            Assert.Equal("7777", SteamMatchmaking.GetLobbyData(new CSteamID(lobby), "port"));
            Assert.True(inviteDialogShown);
        }
    }
}
