// Stand-in for Steamworks.NET's GameServer and SteamGameServer: a game server that keeps its settings and gets a
// server SteamID when it logs on anonymously. No network: nothing is sent to Steam's master servers.
namespace Steamworks
{
    public static class GameServer
    {
        internal static bool Running;
        internal static uint Ip;
        internal static ushort SteamPort, GamePort, QueryPort;
        internal static EServerMode Mode;
        internal static string Version;

        public static bool InitSafe(uint unIP, ushort usSteamPort, ushort usGamePort, ushort usQueryPort, EServerMode eServerMode, string pchVersionString)
        {
            Ip = unIP;
            SteamPort = usSteamPort;
            GamePort = usGamePort;
            QueryPort = usQueryPort;
            Mode = eServerMode;
            Version = pchVersionString;
            Running = true;
            return true;
        }
    }

    public static class SteamGameServer
    {
        // Anonymous game server ids: universe 1, account type 4 (anonymous game server).
        const ulong ServerIdBase = 0x0140000000000000UL;
        static ulong lastServer;

        internal static AppId_t AppId;
        internal static uint Flags;
        internal static string ModDir, Product, ServerName, MapName, GameDescription;
        internal static bool Dedicated, PasswordProtected, Heartbeats;
        internal static int MaxPlayers, HeartbeatInterval, HeartbeatsSent;
        static CSteamID steamId;

        public static bool InitGameServer(uint unIP, ushort usGamePort, ushort usQueryPort, uint unFlags, AppId_t nGameAppId, string pchVersionString)
        {
            GameServer.Ip = unIP;
            GameServer.GamePort = usGamePort;
            GameServer.QueryPort = usQueryPort;
            GameServer.Version = pchVersionString;
            Flags = unFlags;
            AppId = nGameAppId;
            return GameServer.Running;
        }

        public static void SetModDir(string pszModDir)
        {
            ModDir = pszModDir;
        }

        public static void SetProduct(string pszProduct)
        {
            Product = pszProduct;
        }

        public static void SetServerName(string pszServerName)
        {
            ServerName = pszServerName;
        }

        public static void SetMapName(string pszMapName)
        {
            MapName = pszMapName;
        }

        public static void SetGameDescription(string pszGameDescription)
        {
            GameDescription = pszGameDescription;
        }

        public static void SetDedicatedServer(bool bDedicated)
        {
            Dedicated = bDedicated;
        }

        public static void SetMaxPlayerCount(int cPlayersMax)
        {
            MaxPlayers = cPlayersMax;
        }

        public static void SetPasswordProtected(bool bPasswordProtected)
        {
            PasswordProtected = bPasswordProtected;
        }

        public static void EnableHeartbeats(bool bActive)
        {
            Heartbeats = bActive;
        }

        // -1 means Steam's default interval.
        public static void SetHeartbeatInterval(int iHeartbeatInterval)
        {
            HeartbeatInterval = iHeartbeatInterval;
        }

        // No master server to tell: only counted when heartbeats are on and the server is logged on.
        public static void ForceHeartbeat()
        {
            if (Heartbeats && steamId.m_SteamID != 0)
            {
                HeartbeatsSent++;
            }
        }

        public static void LogOnAnonymous()
        {
            if (GameServer.Running && steamId.m_SteamID == 0)
            {
                steamId = new CSteamID(ServerIdBase + ++lastServer);
            }
        }

        // 0 until the server has logged on.
        public static CSteamID GetSteamID()
        {
            return steamId;
        }
    }
}
