using UnityEngine;
using UnityEngine.Networking;

// The server's object that holds the round's shared state (timers, team scores) and the RPCs that are not about one player
public class MultiplayerNetworkFunctions : NetworkBehaviour
{
	#region SyncVars
	[SyncVar]
	public int syncServerTimer;
	[SyncVar]
	public int syncMatchTime;
	[SyncVar]
	public int syncRedTeamRoundsWon;
	[SyncVar]
	public int syncBlueTeamRoundsWon;
	[SyncVar]
	public int syncRedTeamEarnedPoints;
	[SyncVar]
	public int syncBlueTeamEarnedPoints;
	[SyncVar]
	public int syncRedTeamKillPoints;
	[SyncVar]
	public int syncBlueTeamKillPoints;
	[SyncVar]
	public int syncRedTeamRacePositionPoints;
	[SyncVar]
	public int syncBlueTeamRacePositionPoints;
	[SyncVar]
	public int syncLastRaceWinner;
	[SyncVar]
	public bool syncKickPlayersForCheatingIsOn;

	public int NetworksyncServerTimer
	{
		get { return syncServerTimer; }
		set { SetSyncVar(value, ref syncServerTimer, 1u); }
	}

	public int NetworksyncMatchTime
	{
		get { return syncMatchTime; }
		set { SetSyncVar(value, ref syncMatchTime, 2u); }
	}

	public int NetworksyncRedTeamRoundsWon
	{
		get { return syncRedTeamRoundsWon; }
		set { SetSyncVar(value, ref syncRedTeamRoundsWon, 4u); }
	}

	public int NetworksyncBlueTeamRoundsWon
	{
		get { return syncBlueTeamRoundsWon; }
		set { SetSyncVar(value, ref syncBlueTeamRoundsWon, 8u); }
	}

	public int NetworksyncRedTeamEarnedPoints
	{
		get { return syncRedTeamEarnedPoints; }
		set { SetSyncVar(value, ref syncRedTeamEarnedPoints, 16u); }
	}

	public int NetworksyncBlueTeamEarnedPoints
	{
		get { return syncBlueTeamEarnedPoints; }
		set { SetSyncVar(value, ref syncBlueTeamEarnedPoints, 32u); }
	}

	public int NetworksyncRedTeamKillPoints
	{
		get { return syncRedTeamKillPoints; }
		set { SetSyncVar(value, ref syncRedTeamKillPoints, 64u); }
	}

	public int NetworksyncBlueTeamKillPoints
	{
		get { return syncBlueTeamKillPoints; }
		set { SetSyncVar(value, ref syncBlueTeamKillPoints, 128u); }
	}

	public int NetworksyncRedTeamRacePositionPoints
	{
		get { return syncRedTeamRacePositionPoints; }
		set { SetSyncVar(value, ref syncRedTeamRacePositionPoints, 256u); }
	}

	public int NetworksyncBlueTeamRacePositionPoints
	{
		get { return syncBlueTeamRacePositionPoints; }
		set { SetSyncVar(value, ref syncBlueTeamRacePositionPoints, 512u); }
	}

	public int NetworksyncLastRaceWinner
	{
		get { return syncLastRaceWinner; }
		set { SetSyncVar(value, ref syncLastRaceWinner, 1024u); }
	}

	public bool NetworksyncKickPlayersForCheatingIsOn
	{
		get { return syncKickPlayersForCheatingIsOn; }
		set { SetSyncVar(value, ref syncKickPlayersForCheatingIsOn, 2048u); }
	}
	#endregion

	void Awake()
	{
		if (OnlineMultiplayerController.Instance != null)
		{
			OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript = this;
		}
	}

	public void FindPlayerandSubtractHP(NetworkInstanceId netIDOfPlayerWhoHit, NetworkInstanceId netIDOfPlayerWhoWasHit, float hpToSubtract, int animationToOccur)
	{
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(netIDOfPlayerWhoWasHit) == false) { return; }

		RRActor playerWhoWasHit = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[netIDOfPlayerWhoWasHit];
		playerWhoWasHit.myMultiplayerActorControllerScript.CallRpcSubtractHealthFromPlayer(hpToSubtract, animationToOccur, netIDOfPlayerWhoHit);
	}

	#region Rpcs
	[ClientRpc]
	public void RpcTurnOnFriendlyFire()
	{
		OnlineMultiplayerController.Instance.friendlyFireOn = true;
	}

	[ClientRpc]
	public void RpcTurnOffFriendlyFire()
	{
		OnlineMultiplayerController.Instance.friendlyFireOn = false;
	}

	[ClientRpc]
	public void RpcSendUniversalChatMessage(string chatMessage, int team)
	{
		OnlineMultiplayerController.Instance.myOnlineChatScript.AddToListOfUniversalChatMessages(chatMessage, team);
	}

	[ClientRpc]
	public void RpcSendTeamChatMessage(string chatMessage, int team)
	{
		OnlineMultiplayerController.Instance.myOnlineChatScript.AddToListOfTeamChatMessages(chatMessage, team);
	}

	[ClientRpc]
	public void RpcRemoveClientFromListsOnDisconnect(NetworkInstanceId disconnectingPlayerId)
	{
		OnlineMultiplayerController controller = OnlineMultiplayerController.Instance;
		if (controller.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(disconnectingPlayerId) == false) { return; }

		RRActor disconnectingActor = controller.dictionaryOfPlayersAndTheirNetworkInstanceIDs[disconnectingPlayerId];
		controller.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Remove(disconnectingPlayerId);
		if (disconnectingActor == null) { return; }

		controller.ParticipantsInTheRace.Remove(disconnectingActor);
		controller.players.Remove(disconnectingActor.AssociatedPlayer);
		controller.listOfPlayersWhoHaveNotEnteredRaceYet.Remove(disconnectingActor.myMultiplayerActorControllerScript);
		if (disconnectingActor.UnchangingElements != null)
		{
			controller.multiplayerBikeTransforms.Remove(disconnectingActor.UnchangingElements.transform);
		}
		controller.RecreateProgressBarIcons_client();
	}

	[ClientRpc]
	public void RpcGetClientsReadyToChangeScene()
	{
		OnlineMultiplayerController.Instance.aboutToChangeScene = true;
	}

	[ClientRpc]
	public void RpcChangeFinishLinePosition(int finishLinePositionIndex)
	{
		OnlineMultiplayerController.Instance.SetFinishLinePosition_server(finishLinePositionIndex);
	}
	#endregion

	#region Plumbing
	static MultiplayerNetworkFunctions()
	{
		kRpcRpcTurnOnFriendlyFire = -1407146052;
		NetworkBehaviour.RegisterRpcDelegate(typeof(MultiplayerNetworkFunctions), kRpcRpcTurnOnFriendlyFire, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTurnOnFriendlyFire));
		kRpcRpcTurnOffFriendlyFire = -1863100031;
		NetworkBehaviour.RegisterRpcDelegate(typeof(MultiplayerNetworkFunctions), kRpcRpcTurnOffFriendlyFire, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTurnOffFriendlyFire));
		kRpcRpcSendUniversalChatMessage = -753611026;
		NetworkBehaviour.RegisterRpcDelegate(typeof(MultiplayerNetworkFunctions), kRpcRpcSendUniversalChatMessage, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSendUniversalChatMessage));
		kRpcRpcSendTeamChatMessage = 265005314;
		NetworkBehaviour.RegisterRpcDelegate(typeof(MultiplayerNetworkFunctions), kRpcRpcSendTeamChatMessage, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSendTeamChatMessage));
		kRpcRpcRemoveClientFromListsOnDisconnect = 1624250968;
		NetworkBehaviour.RegisterRpcDelegate(typeof(MultiplayerNetworkFunctions), kRpcRpcRemoveClientFromListsOnDisconnect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcRemoveClientFromListsOnDisconnect));
		kRpcRpcGetClientsReadyToChangeScene = 1834907567;
		NetworkBehaviour.RegisterRpcDelegate(typeof(MultiplayerNetworkFunctions), kRpcRpcGetClientsReadyToChangeScene, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcGetClientsReadyToChangeScene));
		kRpcRpcChangeFinishLinePosition = -1215681346;
		NetworkBehaviour.RegisterRpcDelegate(typeof(MultiplayerNetworkFunctions), kRpcRpcChangeFinishLinePosition, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangeFinishLinePosition));
		NetworkCRC.RegisterBehaviour("MultiplayerNetworkFunctions", 0);
	}

	private static int kRpcRpcTurnOnFriendlyFire;
	private static int kRpcRpcTurnOffFriendlyFire;
	private static int kRpcRpcSendUniversalChatMessage;
	private static int kRpcRpcSendTeamChatMessage;
	private static int kRpcRpcRemoveClientFromListsOnDisconnect;
	private static int kRpcRpcGetClientsReadyToChangeScene;
	private static int kRpcRpcChangeFinishLinePosition;

	public void CallRpcTurnOnFriendlyFire()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTurnOnFriendlyFire called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTurnOnFriendlyFire);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcTurnOnFriendlyFire");
		}
	}

	protected static void InvokeRpcRpcTurnOnFriendlyFire(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTurnOnFriendlyFire called on server.");
		}
		else
		{
			((MultiplayerNetworkFunctions)obj).RpcTurnOnFriendlyFire();
		}
	}

	public void CallRpcTurnOffFriendlyFire()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTurnOffFriendlyFire called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTurnOffFriendlyFire);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcTurnOffFriendlyFire");
		}
	}

	protected static void InvokeRpcRpcTurnOffFriendlyFire(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTurnOffFriendlyFire called on server.");
		}
		else
		{
			((MultiplayerNetworkFunctions)obj).RpcTurnOffFriendlyFire();
		}
	}

	public void CallRpcSendUniversalChatMessage(string chatMessage, int team)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcSendUniversalChatMessage called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcSendUniversalChatMessage);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(chatMessage);
			networkWriter.WritePackedUInt32((uint)team);
			SendRPCInternal(networkWriter, 0, "RpcSendUniversalChatMessage");
		}
	}

	protected static void InvokeRpcRpcSendUniversalChatMessage(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcSendUniversalChatMessage called on server.");
		}
		else
		{
			((MultiplayerNetworkFunctions)obj).RpcSendUniversalChatMessage(reader.ReadString(), (int)reader.ReadPackedUInt32());
		}
	}

	public void CallRpcSendTeamChatMessage(string chatMessage, int team)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcSendTeamChatMessage called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcSendTeamChatMessage);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(chatMessage);
			networkWriter.WritePackedUInt32((uint)team);
			SendRPCInternal(networkWriter, 0, "RpcSendTeamChatMessage");
		}
	}

	protected static void InvokeRpcRpcSendTeamChatMessage(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcSendTeamChatMessage called on server.");
		}
		else
		{
			((MultiplayerNetworkFunctions)obj).RpcSendTeamChatMessage(reader.ReadString(), (int)reader.ReadPackedUInt32());
		}
	}

	public void CallRpcRemoveClientFromListsOnDisconnect(NetworkInstanceId disconnectingPlayerId)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcRemoveClientFromListsOnDisconnect called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcRemoveClientFromListsOnDisconnect);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(disconnectingPlayerId);
			SendRPCInternal(networkWriter, 0, "RpcRemoveClientFromListsOnDisconnect");
		}
	}

	protected static void InvokeRpcRpcRemoveClientFromListsOnDisconnect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcRemoveClientFromListsOnDisconnect called on server.");
		}
		else
		{
			((MultiplayerNetworkFunctions)obj).RpcRemoveClientFromListsOnDisconnect(reader.ReadNetworkId());
		}
	}

	public void CallRpcGetClientsReadyToChangeScene()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcGetClientsReadyToChangeScene called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcGetClientsReadyToChangeScene);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcGetClientsReadyToChangeScene");
		}
	}

	protected static void InvokeRpcRpcGetClientsReadyToChangeScene(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcGetClientsReadyToChangeScene called on server.");
		}
		else
		{
			((MultiplayerNetworkFunctions)obj).RpcGetClientsReadyToChangeScene();
		}
	}

	public void CallRpcChangeFinishLinePosition(int finishLinePositionIndex)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcChangeFinishLinePosition called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcChangeFinishLinePosition);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)finishLinePositionIndex);
			SendRPCInternal(networkWriter, 0, "RpcChangeFinishLinePosition");
		}
	}

	protected static void InvokeRpcRpcChangeFinishLinePosition(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcChangeFinishLinePosition called on server.");
		}
		else
		{
			((MultiplayerNetworkFunctions)obj).RpcChangeFinishLinePosition((int)reader.ReadPackedUInt32());
		}
	}
	#endregion
}
