// Stand-in for Steamworks.NET's SteamUserStats: the local user's stats and achievements kept in memory.
// There is no schema: a stat or achievement exists once the game has set it. Stats can be read and set once
// RequestCurrentStats was called; it and StoreStats answer with their callbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        static readonly List<string> unlockedSinceStore = new List<string>();
        static bool requested;

        static ulong GameId
        {
            get { return (ulong)new CGameID(SteamAPI.AppId); }
        }

        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.Running)
            {
                return false;
            }
            requested = true;
            SteamAPI.Post(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return requested && stats.TryGetValue(pchName, out pData);
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!requested)
            {
                SteamAPI.Warn("SetStat before RequestCurrentStats: " + pchName);
                return false;
            }
            stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return requested && achievements.TryGetValue(pchName, out pbAchieved);
        }

        public static bool SetAchievement(string pchName)
        {
            if (!requested)
            {
                SteamAPI.Warn("SetAchievement before RequestCurrentStats: " + pchName);
                return false;
            }
            bool achieved;
            if (!achievements.TryGetValue(pchName, out achieved) || !achieved)
            {
                achievements[pchName] = true;
                unlockedSinceStore.Add(pchName);
            }
            return true;
        }

        // Without a schema the only display name known is the achievement's API name.
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return achievements.ContainsKey(pchName) && pchKey == "name" ? pchName : string.Empty;
        }

        // Stores (in memory) and tells the game: one UserAchievementStored_t per newly unlocked achievement, then UserStatsStored_t.
        public static bool StoreStats()
        {
            if (!requested)
            {
                return false;
            }
            foreach (string name in unlockedSinceStore)
            {
                SteamAPI.Post(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = name, m_nMaxProgress = 0 });
            }
            unlockedSinceStore.Clear();
            SteamAPI.Post(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }
    }
}
