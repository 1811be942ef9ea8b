// Stand-in for Steamworks.NET's SteamMatchmaking: lobbies kept in this one process, each with its owner, members,
// member limit and data. CreateLobby answers LobbyCreated_t then LobbyEnter_t; JoinLobby answers LobbyEnter_t.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamMatchmaking
    {
        sealed class Lobby
        {
            public ELobbyType Type;
            public int MemberLimit;
            public ulong Owner;
            public readonly List<ulong> Members = new List<ulong>();
            public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        // Lobby ids carry Steam's chat-room account type bits so that they don't look like user ids.
        const ulong LobbyIdBase = 0x0186000000000000UL;

        static readonly Dictionary<ulong, Lobby> lobbies = new Dictionary<ulong, Lobby>();
        static ulong lastLobby;

        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            ulong id = LobbyIdBase + ++lastLobby;
            Lobby lobby = new Lobby { Type = eLobbyType, MemberLimit = cMaxMembers, Owner = SteamUser.LocalUser.m_SteamID };
            lobby.Members.Add(lobby.Owner);
            lobbies[id] = lobby;
            SteamAPICall_t call = SteamAPI.PostCall(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = id }, false);
            SteamAPI.Post(Entered(id));
            return call;
        }

        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            Lobby lobby;
            ulong user = SteamUser.LocalUser.m_SteamID;
            if (!lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) || (!lobby.Members.Contains(user) && lobby.Members.Count >= lobby.MemberLimit))
            {
                SteamAPI.Warn("JoinLobby: lobby " + steamIDLobby + " can't be entered");
                return SteamAPI.PostCall(new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID }, true);
            }
            if (!lobby.Members.Contains(user))
            {
                lobby.Members.Add(user);
            }
            return SteamAPI.PostCall(Entered(steamIDLobby.m_SteamID), false);
        }

        static LobbyEnter_t Entered(ulong id)
        {
            return new LobbyEnter_t { m_ulSteamIDLobby = id, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess };
        }

        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            Lobby lobby;
            string value;
            if (lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) && lobby.Data.TryGetValue(pchKey, out value))
            {
                return value;
            }
            return string.Empty;
        }

        // Only the owner sets lobby data; a null value is kept as empty.
        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            Lobby lobby;
            if (!lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) || lobby.Owner != SteamUser.LocalUser.m_SteamID || pchKey == null)
            {
                SteamAPI.Warn("SetLobbyData: not the owner of lobby " + steamIDLobby);
                return false;
            }
            lobby.Data[pchKey] = pchValue ?? string.Empty;
            return true;
        }

        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            Lobby lobby;
            return lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) ? lobby.Members.Count : 0;
        }

        public static int GetLobbyMemberLimit(CSteamID steamIDLobby)
        {
            Lobby lobby;
            return lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) ? lobby.MemberLimit : 0;
        }
    }
}
