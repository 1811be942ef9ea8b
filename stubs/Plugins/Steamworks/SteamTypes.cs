// Stand-in for Steamworks.NET's id and handle types (CSteamID, CGameID, AppId_t, HAuthTicket, SteamAPICall_t,
// servernetadr_t) and the enums the game names.
namespace Steamworks
{
    public struct CSteamID
    {
        internal ulong m_SteamID;

        public CSteamID(ulong ulSteamID)
        {
            m_SteamID = ulSteamID;
        }

        public static implicit operator CSteamID(ulong value)
        {
            return new CSteamID(value);
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    // A plain app's game id is its app id.
    public struct CGameID
    {
        readonly ulong value;

        public CGameID(AppId_t nAppID)
        {
            value = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID id)
        {
            return id.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public struct AppId_t
    {
        public static readonly AppId_t Invalid = new AppId_t(0);

        internal uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }
    }

    public struct HAuthTicket
    {
        public static readonly HAuthTicket Invalid = new HAuthTicket(0);

        internal uint m_HAuthTicket;

        public HAuthTicket(uint value)
        {
            m_HAuthTicket = value;
        }

        public static bool operator ==(HAuthTicket a, HAuthTicket b)
        {
            return a.m_HAuthTicket == b.m_HAuthTicket;
        }

        public static bool operator !=(HAuthTicket a, HAuthTicket b)
        {
            return a.m_HAuthTicket != b.m_HAuthTicket;
        }

        public override bool Equals(object other)
        {
            return other is HAuthTicket && ((HAuthTicket)other).m_HAuthTicket == m_HAuthTicket;
        }

        public override int GetHashCode()
        {
            return m_HAuthTicket.GetHashCode();
        }

        public override string ToString()
        {
            return m_HAuthTicket.ToString();
        }
    }

    public struct SteamAPICall_t
    {
        internal readonly ulong Value;

        internal SteamAPICall_t(ulong value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    // Only held in the game's server list entries.
    public struct servernetadr_t
    {
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam
    }

    public enum ELobbyType
    {
        k_ELobbyTypePublic
    }

    // A LobbyEnter_t whose response is not Success (e.g. 0 for a lobby that can't be reached) is a failed entry.
    public enum EChatRoomEnterResponse
    {
        k_EChatRoomEnterResponseSuccess = 1
    }

    public enum EServerMode
    {
        eServerModeNoAuthentication
    }
}
