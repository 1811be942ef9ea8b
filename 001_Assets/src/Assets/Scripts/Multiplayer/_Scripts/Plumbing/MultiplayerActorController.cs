using UnityEngine;
using UnityEngine.Networking;

public partial class MultiplayerActorController : RRNetworkBehaviour
{
	#region Hashes
	private static int kCmdCmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer;
	private static int kCmdCmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer;
	private static int kCmdCmdCallRapidFireShotOnOtherClients;
	private static int kCmdCmdCallSingleShotOnOtherClients;
	private static int kCmdCmdClientRespawnAfterKnockedOffBike;
	private static int kCmdCmdCrouch;
	private static int kCmdCmdDeflect;
	private static int kCmdCmdFallOffBikeFromExplosionOnOtherComputers;
	private static int kCmdCmdFireGrenadeLauncher;
	private static int kCmdCmdKick;
	private static int kCmdCmdMeleeWeaponAttack;
	private static int kCmdCmdPlayAttackedAnimation;
	private static int kCmdCmdProvideUsernameToServer;
	private static int kCmdCmdReleaseTether;
	private static int kCmdCmdRespondToPingRequest;
	private static int kCmdCmdSendServerMyLoadoutChoices;
	private static int kCmdCmdSendTeamChatMessage;
	private static int kCmdCmdSendUniversalChatMessage;
	private static int kCmdCmdStartKickPlayerVote;
	private static int kCmdCmdStopShootingOnOtherClients;
	private static int kCmdCmdTellClientIAmNextToHimOnMyComputer;
	private static int kCmdCmdTellClientIAmNoLongerNextToHimOnMyComputer;
	private static int kCmdCmdTellPlayerHeWasHitWithGrenade;
	private static int kCmdCmdTellServerIAmDisconnecting;
	private static int kCmdCmdTellServerIAmNoLongerInvincible;
	private static int kCmdCmdTellServerIBlewUp;
	private static int kCmdCmdTellServerICheated;
	private static int kCmdCmdTellServerICrashed;
	private static int kCmdCmdTellServerIDied;
	private static int kCmdCmdTellServerIDroppedPipebomb;
	private static int kCmdCmdTellServerIFellOffBike;
	private static int kCmdCmdTellServerIHitADeathZone;
	private static int kCmdCmdTellServerIHitAPlayer;
	private static int kCmdCmdTellServerIHitAResourcePickupForVerification;
	private static int kCmdCmdTellServerIHitAWeaponPickupForVerification;
	private static int kCmdCmdTellServerILitPipebombFuse;
	private static int kCmdCmdTellServerITurnedOffJumpJets;
	private static int kCmdCmdTellServerITurnedOffNitro;
	private static int kCmdCmdTellServerITurnedOnJumpJets;
	private static int kCmdCmdTellServerITurnedOnNitro;
	private static int kCmdCmdTellServerIWantToChangeTeamAtEndOfRace;
	private static int kCmdCmdTellServerIWasHit;
	private static int kCmdCmdTellServerMySteamUsername;
	private static int kCmdCmdTellServerMyVote;
	private static int kCmdCmdTellServerSomeoneKilledMe;
	private static int kCmdCmdTellServerToAddFakeKillToMyKillScore;
	private static int kCmdCmdTellServerToSubtractHPFromPlayer;
	private static int kCmdCmdUpdateDamageDone;
	private static int kRpcRpcChangePlayerTeam;
	private static int kRpcRpcClientRespawnAfterKnockedOffBike;
	private static int kRpcRpcCrouchOnClientComputers;
	private static int kRpcRpcDeflectOnClientComputers;
	private static int kRpcRpcFallOffBikeFromExplosionOnOtherComputers;
	private static int kRpcRpcFireGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer;
	private static int kRpcRpcFireGrapplingHookShotOnOtherClientsThatHitAPlayer;
	private static int kRpcRpcFireGrenadeLauncherOnClientComputers;
	private static int kRpcRpcInformClientOfHitMismatch;
	private static int kRpcRpcKickOnClientComputers;
	private static int kRpcRpcKickPlayer;
	private static int kRpcRpcKnockThisPlayerOffBikeAfterHit;
	private static int kRpcRpcMeleeWeaponAttackOnClientComputers;
	private static int kRpcRpcPlayAttackedAnimation;
	private static int kRpcRpcRapidFireShotOnOtherClients;
	private static int kRpcRpcReleaseTether;
	private static int kRpcRpcRevivePlayer;
	private static int kRpcRpcSendPlayerToRaceStartPosition;
	private static int kRpcRpcSendPlayersToFlagWorld;
	private static int kRpcRpcSingleShotOnOtherClients;
	private static int kRpcRpcStopShootingOnOtherClients;
	private static int kRpcRpcSubtractHealthFromPlayer;
	private static int kRpcRpcTellClientIAmNextToHimOnMyComputer;
	private static int kRpcRpcTellClientIAmNoLongerNextToHimOnMyComputer;
	private static int kRpcRpcTellClientsIBlewUp;
	private static int kRpcRpcTellClientsICrashed;
	private static int kRpcRpcTellClientsIIHitADeathZone;
	private static int kRpcRpcTellClientsITurnedOffJumpJets;
	private static int kRpcRpcTellClientsITurnedOffNitro;
	private static int kRpcRpcTellClientsITurnedOnJumpJets;
	private static int kRpcRpcTellClientsITurnedOnNitro;
	private static int kRpcRpcTellClientsPipebombWasLit;
	private static int kRpcRpcTellClientsThisActorDiedOfHisOwnDoing;
	private static int kRpcRpcTellClientsThisActorWasMurdered;
	private static int kRpcRpcTellClientsThisPlayerFellOffBike;
	private static int kRpcRpcTellClientsThisPlayersLoadoutChoices;
	private static int kRpcRpcTellPlayerHeWasHitWithGrenade;
	private static int kRpcRpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams;
	private static int kRpcRpcTellThisActorHeKilledSomeone;
	#endregion

	#region Commands
	public void CallCmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(Vector3 hitPoint)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer called on server.");
		}
		else if (isServer)
		{
			CmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(hitPoint);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(hitPoint);
			SendCommandInternal(networkWriter, 0, "CmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer");
		}
	}

	protected static void InvokeCmdCmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(reader.ReadVector3());
		}
	}

	public void CallCmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer(NetworkInstanceId playerHitNedID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer called on server.");
		}
		else if (isServer)
		{
			CmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer(playerHitNedID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(playerHitNedID);
			SendCommandInternal(networkWriter, 0, "CmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer");
		}
	}

	protected static void InvokeCmdCmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer(reader.ReadNetworkId());
		}
	}

	public void CallCmdCallRapidFireShotOnOtherClients()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdCallRapidFireShotOnOtherClients called on server.");
		}
		else if (isServer)
		{
			CmdCallRapidFireShotOnOtherClients();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdCallRapidFireShotOnOtherClients);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdCallRapidFireShotOnOtherClients");
		}
	}

	protected static void InvokeCmdCmdCallRapidFireShotOnOtherClients(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdCallRapidFireShotOnOtherClients called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdCallRapidFireShotOnOtherClients();
		}
	}

	public void CallCmdCallSingleShotOnOtherClients()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdCallSingleShotOnOtherClients called on server.");
		}
		else if (isServer)
		{
			CmdCallSingleShotOnOtherClients();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdCallSingleShotOnOtherClients);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdCallSingleShotOnOtherClients");
		}
	}

	protected static void InvokeCmdCmdCallSingleShotOnOtherClients(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdCallSingleShotOnOtherClients called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdCallSingleShotOnOtherClients();
		}
	}

	public void CallCmdClientRespawnAfterKnockedOffBike(Vector3 newPosition, Quaternion newRotation)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdClientRespawnAfterKnockedOffBike called on server.");
		}
		else if (isServer)
		{
			CmdClientRespawnAfterKnockedOffBike(newPosition, newRotation);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdClientRespawnAfterKnockedOffBike);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(newPosition);
			networkWriter.Write(newRotation);
			SendCommandInternal(networkWriter, 0, "CmdClientRespawnAfterKnockedOffBike");
		}
	}

	protected static void InvokeCmdCmdClientRespawnAfterKnockedOffBike(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdClientRespawnAfterKnockedOffBike called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdClientRespawnAfterKnockedOffBike(reader.ReadVector3(), reader.ReadQuaternion());
		}
	}

	public void CallCmdCrouch()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdCrouch called on server.");
		}
		else if (isServer)
		{
			CmdCrouch();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdCrouch);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdCrouch");
		}
	}

	protected static void InvokeCmdCmdCrouch(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdCrouch called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdCrouch();
		}
	}

	public void CallCmdDeflect(MeleeCombatScript.AttackSide newAttackSide)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdDeflect called on server.");
		}
		else if (isServer)
		{
			CmdDeflect(newAttackSide);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdDeflect);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write((int)newAttackSide);
			SendCommandInternal(networkWriter, 0, "CmdDeflect");
		}
	}

	protected static void InvokeCmdCmdDeflect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdDeflect called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdDeflect((MeleeCombatScript.AttackSide)reader.ReadInt32());
		}
	}

	public void CallCmdFallOffBikeFromExplosionOnOtherComputers()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdFallOffBikeFromExplosionOnOtherComputers called on server.");
		}
		else if (isServer)
		{
			CmdFallOffBikeFromExplosionOnOtherComputers();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdFallOffBikeFromExplosionOnOtherComputers);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdFallOffBikeFromExplosionOnOtherComputers");
		}
	}

	protected static void InvokeCmdCmdFallOffBikeFromExplosionOnOtherComputers(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdFallOffBikeFromExplosionOnOtherComputers called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdFallOffBikeFromExplosionOnOtherComputers();
		}
	}

	public void CallCmdFireGrenadeLauncher(Vector3 position, Vector3 velocity)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdFireGrenadeLauncher called on server.");
		}
		else if (isServer)
		{
			CmdFireGrenadeLauncher(position, velocity);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdFireGrenadeLauncher);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(position);
			networkWriter.Write(velocity);
			SendCommandInternal(networkWriter, 0, "CmdFireGrenadeLauncher");
		}
	}

	protected static void InvokeCmdCmdFireGrenadeLauncher(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdFireGrenadeLauncher called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdFireGrenadeLauncher(reader.ReadVector3(), reader.ReadVector3());
		}
	}

	protected static void InvokeCmdCmdKick(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdKick called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdKick((MeleeCombatScript.AttackSide)reader.ReadInt32());
		}
	}

	protected static void InvokeCmdCmdMeleeWeaponAttack(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdMeleeWeaponAttack called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdMeleeWeaponAttack((MeleeCombatScript.AttackSide)reader.ReadInt32());
		}
	}

	public void CallCmdPlayAttackedAnimation(int animationToOccur)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdPlayAttackedAnimation called on server.");
		}
		else if (isServer)
		{
			CmdPlayAttackedAnimation(animationToOccur);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdPlayAttackedAnimation);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)animationToOccur);
			SendCommandInternal(networkWriter, 0, "CmdPlayAttackedAnimation");
		}
	}

	protected static void InvokeCmdCmdPlayAttackedAnimation(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdPlayAttackedAnimation called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdPlayAttackedAnimation((int)reader.ReadPackedUInt32());
		}
	}

	public void CallCmdProvideUsernameToServer(string username)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdProvideUsernameToServer called on server.");
		}
		else if (isServer)
		{
			CmdProvideUsernameToServer(username);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdProvideUsernameToServer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(username);
			SendCommandInternal(networkWriter, 0, "CmdProvideUsernameToServer");
		}
	}

	protected static void InvokeCmdCmdProvideUsernameToServer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdProvideUsernameToServer called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdProvideUsernameToServer(reader.ReadString());
		}
	}

	public void CallCmdReleaseTether()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdReleaseTether called on server.");
		}
		else if (isServer)
		{
			CmdReleaseTether();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdReleaseTether);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdReleaseTether");
		}
	}

	protected static void InvokeCmdCmdReleaseTether(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdReleaseTether called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdReleaseTether();
		}
	}

	public void CallCmdRespondToPingRequest()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdRespondToPingRequest called on server.");
		}
		else if (isServer)
		{
			CmdRespondToPingRequest();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdRespondToPingRequest);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdRespondToPingRequest");
		}
	}

	protected static void InvokeCmdCmdRespondToPingRequest(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdRespondToPingRequest called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdRespondToPingRequest();
		}
	}

	public void CallCmdSendServerMyLoadoutChoices(int teamChoice, int riderChoice, int bikeChoice, string username)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdSendServerMyLoadoutChoices called on server.");
		}
		else if (isServer)
		{
			CmdSendServerMyLoadoutChoices(teamChoice, riderChoice, bikeChoice, username);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdSendServerMyLoadoutChoices);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)teamChoice);
			networkWriter.WritePackedUInt32((uint)riderChoice);
			networkWriter.WritePackedUInt32((uint)bikeChoice);
			networkWriter.Write(username);
			SendCommandInternal(networkWriter, 0, "CmdSendServerMyLoadoutChoices");
		}
	}

	protected static void InvokeCmdCmdSendServerMyLoadoutChoices(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdSendServerMyLoadoutChoices called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdSendServerMyLoadoutChoices((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString());
		}
	}

	protected static void InvokeCmdCmdSendTeamChatMessage(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdSendTeamChatMessage called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdSendTeamChatMessage(reader.ReadString());
		}
	}

	protected static void InvokeCmdCmdSendUniversalChatMessage(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdSendUniversalChatMessage called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdSendUniversalChatMessage(reader.ReadString());
		}
	}

	protected static void InvokeCmdCmdStartKickPlayerVote(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdStartKickPlayerVote called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdStartKickPlayerVote(reader.ReadNetworkId(), reader.ReadNetworkId());
		}
	}

	public void CallCmdStopShootingOnOtherClients()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdStopShootingOnOtherClients called on server.");
		}
		else if (isServer)
		{
			CmdStopShootingOnOtherClients();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdStopShootingOnOtherClients);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdStopShootingOnOtherClients");
		}
	}

	protected static void InvokeCmdCmdStopShootingOnOtherClients(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdStopShootingOnOtherClients called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdStopShootingOnOtherClients();
		}
	}

	protected static void InvokeCmdCmdTellClientIAmNextToHimOnMyComputer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellClientIAmNextToHimOnMyComputer called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellClientIAmNextToHimOnMyComputer((int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
		}
	}

	protected static void InvokeCmdCmdTellClientIAmNoLongerNextToHimOnMyComputer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellClientIAmNoLongerNextToHimOnMyComputer called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellClientIAmNoLongerNextToHimOnMyComputer((int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
		}
	}

	public void CallCmdTellPlayerHeWasHitWithGrenade(NetworkInstanceId netIDOfPlayerWhoDroppedBomb, NetworkInstanceId netIDOfPlayerWhoWasHitByExplosion, Vector3 positionOfExplosionRelativeToHitPlayer)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellPlayerHeWasHitWithGrenade called on server.");
		}
		else if (isServer)
		{
			CmdTellPlayerHeWasHitWithGrenade(netIDOfPlayerWhoDroppedBomb, netIDOfPlayerWhoWasHitByExplosion, positionOfExplosionRelativeToHitPlayer);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellPlayerHeWasHitWithGrenade);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(netIDOfPlayerWhoDroppedBomb);
			networkWriter.Write(netIDOfPlayerWhoWasHitByExplosion);
			networkWriter.Write(positionOfExplosionRelativeToHitPlayer);
			SendCommandInternal(networkWriter, 0, "CmdTellPlayerHeWasHitWithGrenade");
		}
	}

	protected static void InvokeCmdCmdTellPlayerHeWasHitWithGrenade(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellPlayerHeWasHitWithGrenade called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellPlayerHeWasHitWithGrenade(reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadVector3());
		}
	}

	public void CallCmdTellServerIAmDisconnecting()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIAmDisconnecting called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIAmDisconnecting();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIAmDisconnecting);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIAmDisconnecting");
		}
	}

	protected static void InvokeCmdCmdTellServerIAmDisconnecting(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIAmDisconnecting called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIAmDisconnecting();
		}
	}

	public void CallCmdTellServerIAmNoLongerInvincible()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIAmNoLongerInvincible called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIAmNoLongerInvincible();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIAmNoLongerInvincible);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIAmNoLongerInvincible");
		}
	}

	protected static void InvokeCmdCmdTellServerIAmNoLongerInvincible(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIAmNoLongerInvincible called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIAmNoLongerInvincible();
		}
	}

	public void CallCmdTellServerIBlewUp(NetworkInstanceId networkInstanceIDOfPlayerWhoDroppedBomb)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIBlewUp called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIBlewUp(networkInstanceIDOfPlayerWhoDroppedBomb);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIBlewUp);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(networkInstanceIDOfPlayerWhoDroppedBomb);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIBlewUp");
		}
	}

	protected static void InvokeCmdCmdTellServerIBlewUp(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIBlewUp called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIBlewUp(reader.ReadNetworkId());
		}
	}

	protected static void InvokeCmdCmdTellServerICheated(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerICheated called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerICheated();
		}
	}

	public void CallCmdTellServerICrashed(float crashSpeed)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerICrashed called on server.");
		}
		else if (isServer)
		{
			CmdTellServerICrashed(crashSpeed);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerICrashed);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(crashSpeed);
			SendCommandInternal(networkWriter, 0, "CmdTellServerICrashed");
		}
	}

	protected static void InvokeCmdCmdTellServerICrashed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerICrashed called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerICrashed(reader.ReadSingle());
		}
	}

	public void CallCmdTellServerIDied(int deathWeaponType)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIDied called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIDied(deathWeaponType);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIDied);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)deathWeaponType);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIDied");
		}
	}

	protected static void InvokeCmdCmdTellServerIDied(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIDied called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIDied((int)reader.ReadPackedUInt32());
		}
	}

	public void CallCmdTellServerIDroppedPipebomb(Vector3 positionForPipeBomb, Vector3 velocityOfBikerWhoDroppedBomb, NetworkInstanceId playerNetID, float timeLeftOnFuse)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIDroppedPipebomb called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIDroppedPipebomb(positionForPipeBomb, velocityOfBikerWhoDroppedBomb, playerNetID, timeLeftOnFuse);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIDroppedPipebomb);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(positionForPipeBomb);
			networkWriter.Write(velocityOfBikerWhoDroppedBomb);
			networkWriter.Write(playerNetID);
			networkWriter.Write(timeLeftOnFuse);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIDroppedPipebomb");
		}
	}

	protected static void InvokeCmdCmdTellServerIDroppedPipebomb(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIDroppedPipebomb called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIDroppedPipebomb(reader.ReadVector3(), reader.ReadVector3(), reader.ReadNetworkId(), reader.ReadSingle());
		}
	}

	protected static void InvokeCmdCmdTellServerIFellOffBike(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIFellOffBike called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIFellOffBike();
		}
	}

	public void CallCmdTellServerIHitADeathZone()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIHitADeathZone called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIHitADeathZone();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIHitADeathZone);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIHitADeathZone");
		}
	}

	protected static void InvokeCmdCmdTellServerIHitADeathZone(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIHitADeathZone called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIHitADeathZone();
		}
	}

	public void CallCmdTellServerIHitAPlayer(NetworkInstanceId networkIDOfPlayerWhoHit, NetworkInstanceId networkIDOfPlayerWhoWasHit, NetworkInstanceId networkIDOfPlayerWhosComputerThisHappenedOn, string weaponName)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIHitAPlayer called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIHitAPlayer(networkIDOfPlayerWhoHit, networkIDOfPlayerWhoWasHit, networkIDOfPlayerWhosComputerThisHappenedOn, weaponName);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIHitAPlayer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(networkIDOfPlayerWhoHit);
			networkWriter.Write(networkIDOfPlayerWhoWasHit);
			networkWriter.Write(networkIDOfPlayerWhosComputerThisHappenedOn);
			networkWriter.Write(weaponName);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIHitAPlayer");
		}
	}

	protected static void InvokeCmdCmdTellServerIHitAPlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIHitAPlayer called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIHitAPlayer(reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadString());
		}
	}

	protected static void InvokeCmdCmdTellServerIHitAResourcePickupForVerification(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIHitAResourcePickupForVerification called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIHitAResourcePickupForVerification(reader.ReadVector3());
		}
	}

	protected static void InvokeCmdCmdTellServerIHitAWeaponPickupForVerification(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIHitAWeaponPickupForVerification called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIHitAWeaponPickupForVerification(reader.ReadVector3(), (int)reader.ReadPackedUInt32());
		}
	}

	public void CallCmdTellServerILitPipebombFuse()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerILitPipebombFuse called on server.");
		}
		else if (isServer)
		{
			CmdTellServerILitPipebombFuse();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerILitPipebombFuse);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdTellServerILitPipebombFuse");
		}
	}

	protected static void InvokeCmdCmdTellServerILitPipebombFuse(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerILitPipebombFuse called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerILitPipebombFuse();
		}
	}

	public void CallCmdTellServerITurnedOffJumpJets(float fuelPercentageRemaining)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerITurnedOffJumpJets called on server.");
		}
		else if (isServer)
		{
			CmdTellServerITurnedOffJumpJets(fuelPercentageRemaining);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerITurnedOffJumpJets);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(fuelPercentageRemaining);
			SendCommandInternal(networkWriter, 0, "CmdTellServerITurnedOffJumpJets");
		}
	}

	protected static void InvokeCmdCmdTellServerITurnedOffJumpJets(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerITurnedOffJumpJets called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerITurnedOffJumpJets(reader.ReadSingle());
		}
	}

	public void CallCmdTellServerITurnedOffNitro(float fuelRemaining)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerITurnedOffNitro called on server.");
		}
		else if (isServer)
		{
			CmdTellServerITurnedOffNitro(fuelRemaining);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerITurnedOffNitro);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(fuelRemaining);
			SendCommandInternal(networkWriter, 0, "CmdTellServerITurnedOffNitro");
		}
	}

	protected static void InvokeCmdCmdTellServerITurnedOffNitro(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerITurnedOffNitro called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerITurnedOffNitro(reader.ReadSingle());
		}
	}

	public void CallCmdTellServerITurnedOnJumpJets(float fuelPercentageRemaining)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerITurnedOnJumpJets called on server.");
		}
		else if (isServer)
		{
			CmdTellServerITurnedOnJumpJets(fuelPercentageRemaining);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerITurnedOnJumpJets);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(fuelPercentageRemaining);
			SendCommandInternal(networkWriter, 0, "CmdTellServerITurnedOnJumpJets");
		}
	}

	protected static void InvokeCmdCmdTellServerITurnedOnJumpJets(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerITurnedOnJumpJets called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerITurnedOnJumpJets(reader.ReadSingle());
		}
	}

	public void CallCmdTellServerITurnedOnNitro(float currentNitro)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerITurnedOnNitro called on server.");
		}
		else if (isServer)
		{
			CmdTellServerITurnedOnNitro(currentNitro);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerITurnedOnNitro);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(currentNitro);
			SendCommandInternal(networkWriter, 0, "CmdTellServerITurnedOnNitro");
		}
	}

	protected static void InvokeCmdCmdTellServerITurnedOnNitro(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerITurnedOnNitro called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerITurnedOnNitro(reader.ReadSingle());
		}
	}

	protected static void InvokeCmdCmdTellServerIWantToChangeTeamAtEndOfRace(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIWantToChangeTeamAtEndOfRace called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIWantToChangeTeamAtEndOfRace();
		}
	}

	public void CallCmdTellServerIWasHit(NetworkInstanceId playerWhoHitMeNetID, bool didThisHitKillMe, bool wouldThisHitKnockMeOffBikeIfMatch)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIWasHit called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIWasHit(playerWhoHitMeNetID, didThisHitKillMe, wouldThisHitKnockMeOffBikeIfMatch);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIWasHit);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(playerWhoHitMeNetID);
			networkWriter.Write(didThisHitKillMe);
			networkWriter.Write(wouldThisHitKnockMeOffBikeIfMatch);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIWasHit");
		}
	}

	protected static void InvokeCmdCmdTellServerIWasHit(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerIWasHit called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerIWasHit(reader.ReadNetworkId(), reader.ReadBoolean(), reader.ReadBoolean());
		}
	}

	public void CallCmdTellServerMySteamUsername(string username)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerMySteamUsername called on server.");
		}
		else if (isServer)
		{
			CmdTellServerMySteamUsername(username);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerMySteamUsername);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(username);
			SendCommandInternal(networkWriter, 0, "CmdTellServerMySteamUsername");
		}
	}

	protected static void InvokeCmdCmdTellServerMySteamUsername(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerMySteamUsername called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerMySteamUsername(reader.ReadString());
		}
	}

	public void CallCmdTellServerMyVote(bool vote)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerMyVote called on server.");
		}
		else if (isServer)
		{
			CmdTellServerMyVote(vote);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerMyVote);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(vote);
			SendCommandInternal(networkWriter, 0, "CmdTellServerMyVote");
		}
	}

	protected static void InvokeCmdCmdTellServerMyVote(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerMyVote called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerMyVote(reader.ReadBoolean());
		}
	}

	public void CallCmdTellServerSomeoneKilledMe(NetworkInstanceId networkInstanceIDOfLastPlayerWhoHitThisActor, string weaponName)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerSomeoneKilledMe called on server.");
		}
		else if (isServer)
		{
			CmdTellServerSomeoneKilledMe(networkInstanceIDOfLastPlayerWhoHitThisActor, weaponName);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerSomeoneKilledMe);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(networkInstanceIDOfLastPlayerWhoHitThisActor);
			networkWriter.Write(weaponName);
			SendCommandInternal(networkWriter, 0, "CmdTellServerSomeoneKilledMe");
		}
	}

	protected static void InvokeCmdCmdTellServerSomeoneKilledMe(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerSomeoneKilledMe called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerSomeoneKilledMe(reader.ReadNetworkId(), reader.ReadString());
		}
	}

	public void CallCmdTellServerToAddFakeKillToMyKillScore()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerToAddFakeKillToMyKillScore called on server.");
		}
		else if (isServer)
		{
			CmdTellServerToAddFakeKillToMyKillScore();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerToAddFakeKillToMyKillScore);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdTellServerToAddFakeKillToMyKillScore");
		}
	}

	protected static void InvokeCmdCmdTellServerToAddFakeKillToMyKillScore(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerToAddFakeKillToMyKillScore called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerToAddFakeKillToMyKillScore();
		}
	}

	protected static void InvokeCmdCmdTellServerToSubtractHPFromPlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdTellServerToSubtractHPFromPlayer called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdTellServerToSubtractHPFromPlayer(reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadSingle(), (int)reader.ReadPackedUInt32());
		}
	}

	public void CallCmdUpdateDamageDone(NetworkInstanceId playerWhoDidDamageNetID, int damageDone)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdUpdateDamageDone called on server.");
		}
		else if (isServer)
		{
			CmdUpdateDamageDone(playerWhoDidDamageNetID, damageDone);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdUpdateDamageDone);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(playerWhoDidDamageNetID);
			networkWriter.WritePackedUInt32((uint)damageDone);
			SendCommandInternal(networkWriter, 0, "CmdUpdateDamageDone");
		}
	}

	protected static void InvokeCmdCmdUpdateDamageDone(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"Command CmdUpdateDamageDone called on client.");
		}
		else
		{
			((MultiplayerActorController)obj).CmdUpdateDamageDone(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
		}
	}

	#endregion

	#region Rpcs
	public void CallRpcChangePlayerTeam(int playerTeamInt)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcChangePlayerTeam called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcChangePlayerTeam);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)playerTeamInt);
			SendRPCInternal(networkWriter, 0, "RpcChangePlayerTeam");
		}
	}

	public void CallRpcClientRespawnAfterKnockedOffBike(Vector3 newPosition, Quaternion newRotation)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcClientRespawnAfterKnockedOffBike called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcClientRespawnAfterKnockedOffBike);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(newPosition);
			networkWriter.Write(newRotation);
			SendRPCInternal(networkWriter, 0, "RpcClientRespawnAfterKnockedOffBike");
		}
	}

	public void CallRpcKickPlayer(int reason)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcKickPlayer called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcKickPlayer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)reason);
			SendRPCInternal(networkWriter, 0, "RpcKickPlayer");
		}
	}

	public void CallRpcKnockThisPlayerOffBikeAfterHit(NetworkInstanceId playerWhoHitMeNetID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcKnockThisPlayerOffBikeAfterHit called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcKnockThisPlayerOffBikeAfterHit);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(playerWhoHitMeNetID);
			SendRPCInternal(networkWriter, 0, "RpcKnockThisPlayerOffBikeAfterHit");
		}
	}

	public void CallRpcPlayAttackedAnimation(int animationToOccur)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcPlayAttackedAnimation called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcPlayAttackedAnimation);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)animationToOccur);
			SendRPCInternal(networkWriter, 0, "RpcPlayAttackedAnimation");
		}
	}

	public void CallRpcReleaseTether()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcReleaseTether called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcReleaseTether);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcReleaseTether");
		}
	}

	public void CallRpcSendPlayerToRaceStartPosition(int position)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcSendPlayerToRaceStartPosition called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcSendPlayerToRaceStartPosition);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)position);
			SendRPCInternal(networkWriter, 2, "RpcSendPlayerToRaceStartPosition");
		}
	}

	public void CallRpcSendPlayersToFlagWorld()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcSendPlayersToFlagWorld called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcSendPlayersToFlagWorld);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcSendPlayersToFlagWorld");
		}
	}

	public void CallRpcSubtractHealthFromPlayer(float hpToSubtract, int animationToOccur, NetworkInstanceId netIDOfPlayerWhoHit)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcSubtractHealthFromPlayer called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcSubtractHealthFromPlayer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(hpToSubtract);
			networkWriter.WritePackedUInt32((uint)animationToOccur);
			networkWriter.Write(netIDOfPlayerWhoHit);
			SendRPCInternal(networkWriter, 0, "RpcSubtractHealthFromPlayer");
		}
	}

	public void CallRpcTellClientIAmNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientIAmNextToHimOnMyComputer called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientIAmNextToHimOnMyComputer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)side);
			networkWriter.Write(playerNetID);
			SendRPCInternal(networkWriter, 0, "RpcTellClientIAmNextToHimOnMyComputer");
		}
	}

	public void CallRpcTellClientIAmNoLongerNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientIAmNoLongerNextToHimOnMyComputer called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientIAmNoLongerNextToHimOnMyComputer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)side);
			networkWriter.Write(playerNetID);
			SendRPCInternal(networkWriter, 0, "RpcTellClientIAmNoLongerNextToHimOnMyComputer");
		}
	}

	public void CallRpcTellClientsIBlewUp(NetworkInstanceId networkInstanceIDOfPlayerWhoDroppedBomb)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsIBlewUp called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsIBlewUp);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(networkInstanceIDOfPlayerWhoDroppedBomb);
			SendRPCInternal(networkWriter, 0, "RpcTellClientsIBlewUp");
		}
	}

	public void CallRpcTellClientsPipebombWasLit()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsPipebombWasLit called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsPipebombWasLit);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcTellClientsPipebombWasLit");
		}
	}

	public void CallRpcTellClientsThisActorDiedOfHisOwnDoing(int deathWeaponType)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsThisActorDiedOfHisOwnDoing called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsThisActorDiedOfHisOwnDoing);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)deathWeaponType);
			SendRPCInternal(networkWriter, 0, "RpcTellClientsThisActorDiedOfHisOwnDoing");
		}
	}

	public void CallRpcTellClientsThisActorWasMurdered(NetworkInstanceId netIDOfKiller, string killersWeaponName)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsThisActorWasMurdered called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsThisActorWasMurdered);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(netIDOfKiller);
			networkWriter.Write(killersWeaponName);
			SendRPCInternal(networkWriter, 0, "RpcTellClientsThisActorWasMurdered");
		}
	}

	public void CallRpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams");
		}
	}

	public void CallRpcTellThisActorHeKilledSomeone(NetworkInstanceId netIdOfPlayerHeKilled)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellThisActorHeKilledSomeone called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellThisActorHeKilledSomeone);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(netIdOfPlayerHeKilled);
			SendRPCInternal(networkWriter, 0, "RpcTellThisActorHeKilledSomeone");
		}
	}

	#endregion
}
