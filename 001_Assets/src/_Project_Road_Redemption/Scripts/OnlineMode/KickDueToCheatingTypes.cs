// Reasons the dedicated server sends with a kick; the values match OnlineMultiplayerController.ReasonsForKickByServer
public enum KickDueToCheatingTypes : short
{
	Invalid = (short)OnlineMultiplayerController.ReasonsForKickByServer.SERVER_COMMAND_LINE
}
