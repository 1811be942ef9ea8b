using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using BradaNo.Tools.Logging;
using UnityEngine;

// Asks the game's web server which game servers are up, and picks the fullest one that still has seats for the whole group
public class ServerFinder
{
	public MainMenuFindServerPopup mainMenuFindServerPopup;

	public static ServerFinder CreateServerFinder()
	{
		return new ServerFinder();
	}

	public void FindServer(int numberOfPlayers, Action<FindServerResult> onServerFound)
	{
		if (mainMenuFindServerPopup == null)
		{
			onServerFound(new FindServerResult { Error = "Unable to look for servers right now." });
			return;
		}
		mainMenuFindServerPopup.StartCoroutine(FindServerCoroutine(numberOfPlayers, onServerFound));
	}

	IEnumerator FindServerCoroutine(int numberOfPlayers, Action<FindServerResult> onServerFound)
	{
		var entryPointUrl = (System.Environment.GetEnvironmentVariable("RR_WEB_SERVER") ?? "http://203.0.113.10") + "/roadRedemption/FindServer.php?numberOfPlayers=" + numberOfPlayers + "&version=" + OnlineMultiplayerController.currentVersionNumber;

		var www = new WWW(entryPointUrl);
		yield return www;
		if (www.error != null)
		{
			PDLogger.LogWarning("Website connection error: " + www.error + "       for " + entryPointUrl);
			onServerFound(new FindServerResult { Error = "Could not reach the server list. Please try again later." });
			yield break;
		}

		MultiplayerServerConnectionInfo bestServer = ChooseServer(ParseServerList(www.text), numberOfPlayers);
		if (bestServer == null)
		{
			onServerFound(new FindServerResult { Error = "No server has " + numberOfPlayers + " free seats right now. Please try again later." });
			yield break;
		}

		mainMenuFindServerPopup.StartLogServerJoinAttemptToDatabaseCoroutine("ip=" + bestServer.IpAddress + "&port=" + bestServer.PortNumber + "&players=" + bestServer.NumberOfPlayers + "&seats=" + numberOfPlayers);
		onServerFound(new FindServerResult { ConnectionInfo = bestServer });
	}

	// One server a line: "ipAddress port numberOfPlayers maxNumberOfPlayers"
	static List<MultiplayerServerConnectionInfo> ParseServerList(string serverList)
	{
		var servers = new List<MultiplayerServerConnectionInfo>();
		foreach (string line in serverList.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] fields = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			int port, players, maxPlayers;
			if (fields.Length < 4 ||
				!int.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out port) ||
				!int.TryParse(fields[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out players) ||
				!int.TryParse(fields[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out maxPlayers))
			{
				continue;
			}
			servers.Add(new MultiplayerServerConnectionInfo { IpAddress = fields[0], PortNumber = port, NumberOfPlayers = players, MaxNumberOfPlayers = maxPlayers });
		}
		return servers;
	}

	static MultiplayerServerConnectionInfo ChooseServer(List<MultiplayerServerConnectionInfo> servers, int numberOfPlayers)
	{
		MultiplayerServerConnectionInfo bestServer = null;
		foreach (MultiplayerServerConnectionInfo server in servers)
		{
			if (server.MaxNumberOfPlayers - server.NumberOfPlayers < numberOfPlayers) { continue; }
			if (bestServer == null || server.NumberOfPlayers > bestServer.NumberOfPlayers)
			{
				bestServer = server;
			}
		}
		return bestServer;
	}
}
