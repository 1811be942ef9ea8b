/*
 * Holds one Steam server's name, ID, address, ping, player counts, version and error text.
 */
using UnityEngine;
using Steamworks;

public class SteamServerInfo {

	public string serverName;
	public CSteamID serverSteamID;
	public int serverPing;

	public servernetadr_t serverNetInfo;

	public int serverPlayerCount;
	public int serverMaxPlayerCount;
	public string errorMessage;
	public int serverVersion;
}
