// Stand-in for Steamworks.NET's SteamUser, SteamFriends, SteamUtils and SteamApps: one local user with a fixed
// SteamID and the OS user name as persona; no DLC or app is owned.
using System;

namespace Steamworks
{
    public static class SteamUser
    {
        internal static readonly CSteamID LocalUser = new CSteamID(76561197960265729UL);
        static uint lastTicket;

        public static bool BLoggedOn()
        {
            return SteamAPI.Running;
        }

        public static CSteamID GetSteamID()
        {
            return LocalUser;
        }

        // The ticket names the user, the app and the ticket number; only a server that checks it can accept it.
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            byte[] ticket = new byte[16];
            BitConverter.GetBytes(LocalUser.m_SteamID).CopyTo(ticket, 0);
            BitConverter.GetBytes(SteamAPI.AppId.m_AppId).CopyTo(ticket, 8);
            BitConverter.GetBytes(++lastTicket).CopyTo(ticket, 12);
            if (!SteamAPI.Running || cbMaxTicket < ticket.Length || pTicket.Length < ticket.Length)
            {
                pcbTicket = 0;
                return HAuthTicket.Invalid;
            }
            ticket.CopyTo(pTicket, 0);
            pcbTicket = (uint)ticket.Length;
            return new HAuthTicket(lastTicket);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return Environment.UserName;
        }

        // The overlay opens and, with no friends to invite in this one-user stand-in, closes again.
        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
            SteamAPI.Post(new GameOverlayActivated_t { m_bActive = 1 });
            SteamAPI.Post(new GameOverlayActivated_t { m_bActive = 0 });
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return SteamAPI.AppId;
        }
    }

    public static class SteamApps
    {
        // Ownership check: the stand-in owns nothing.
        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return false;
        }
    }
}
