// Stand-in for Steamworks.NET's callback structs, with the fields the game reads; the other stand-in files fill them.
namespace Steamworks
{
    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nMaxProgress;
    }

    public struct LobbyCreated_t
    {
        public EResult m_eResult;
        public ulong m_ulSteamIDLobby;
    }

    public struct LobbyEnter_t
    {
        public const int k_iCallback = 504; // the id the game's own log prints for it
        public ulong m_ulSteamIDLobby;
        public uint m_rgfChatPermissions;
        public bool m_bLocked;
        public uint m_EChatRoomEnterResponse;
    }

    // Sent by other users; with one local user nothing sends these.
    public struct LobbyInvite_t
    {
        public ulong m_ulSteamIDUser;
        public ulong m_ulSteamIDLobby;
        public ulong m_ulGameID;
    }

    // Sent when the user accepts a friend's invite; with one local user nothing sends it.
    public struct GameLobbyJoinRequested_t
    {
        public const int k_iCallback = 333;
        public CSteamID m_steamIDLobby;
        public CSteamID m_steamIDFriend;
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    // Only the game's example handler names it; no call the game makes answers with it.
    public struct NumberOfCurrentPlayers_t
    {
        public byte m_bSuccess;
        public int m_cPlayers;
    }
}
