/*
 * Hand-written UNet message plumbing for the actor. Call methods serialize a command or client RPC
 * into a NetworkWriter and pass it to the base class send routines. Static Invoke methods read the
 * same fields back on the receiver and dispatch to the matching instance method. Every written
 * message has the same shape: a zero short, a message-type short (5 for commands, 2 for RPCs), a
 * packed id from a kCmd or kRpc field, this object's netId, then the arguments. The readers have
 * no field tags, so each Invoke must read in exactly the order and encoding its sender wrote.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Networking;

public partial class MultiplayerActorController : RRNetworkBehaviour
{
	/// <summary>
	/// Server-side sender for the loadout RPC. The four ints go out as packed uints: a choice of 3
	/// stays 3, and small non-negative values take fewer bytes. A negative value wraps to a large
	/// uint, which still round-trips to the same int when the invoker casts back. The username is
	/// written last, so the invoker must read it after all four ints.
	/// </summary>
	public void CallRpcTellClientsThisPlayersLoadoutChoices(int teamChoice, int riderChoice, int bikeChoice, int startingPositionForNewPlayer, string username)
	{
		// An RPC can only start from a running server. On a client-only instance this branch logs
		// an error and sends nothing; the caller gets no exception and no message goes out.
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsThisPlayersLoadoutChoices called on client.");
		}
		else
		{
			// Builds a fresh writer per call, so no buffer is shared between sends.
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			// The zero short comes before the message type. Type 2 marks an RPC, as in every RPC
			// sender in this file; the command senders use 5 instead.
			networkWriter.Write((short)2);
			// This id is what lets the receiver pick which invoker decodes the rest of the
			// payload. Giving two messages the same id would route one message's bytes into the
			// other's decoder.
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsThisPlayersLoadoutChoices);
			// The netId tells the receiver which networked object the call targets. GetComponent
			// runs again on every send.
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)teamChoice);
			networkWriter.WritePackedUInt32((uint)riderChoice);
			networkWriter.WritePackedUInt32((uint)bikeChoice);
			networkWriter.WritePackedUInt32((uint)startingPositionForNewPlayer);
			networkWriter.Write(username);
			// Every send in this file uses channel 0.
			SendRPCInternal(networkWriter, 0, "RpcTellClientsThisPlayersLoadoutChoices");
		}
	}

/// <summary>
/// Client-side decoder for the loadout RPC. C# evaluates arguments left to right, so the four
/// ReadPackedUInt32 calls consume team, rider, bike and start position in the order the sender
/// wrote them. ReadString then takes the username. Reordering parameters on either side would
/// silently swap values rather than fail.
/// </summary>
protected static void InvokeRpcRpcTellClientsThisPlayersLoadoutChoices(NetworkBehaviour obj, NetworkReader reader)
	{
		// Decoding needs an active client. On a server with no local client the message is logged
		// and dropped without touching the actor.
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsThisPlayersLoadoutChoices called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsThisPlayersLoadoutChoices((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString());
		}
	}
	/// <summary>
	/// Command sender with three outcomes. With no active client it logs an error. On a host, where
	/// isServer is also true, it calls the command in-process with the same arguments. On a remote
	/// client it serializes the message and sends it to the server.
	/// </summary>
	public void CallCmdTellClientIAmNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellClientIAmNextToHimOnMyComputer called on server.");
		}
		else if (isServer)
		{
			// On a host the client and server share this object. The direct call gives the
			// command's effect without serializing or a network round trip.
			CmdTellClientIAmNextToHimOnMyComputer(side, playerNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			// Type 5 is the command message type, distinct from the 2 used by the RPC senders.
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellClientIAmNextToHimOnMyComputer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			// side is written packed and playerNetID with the NetworkInstanceId overload. Whatever
			// decodes this command has to read them in this order and with these encodings.
			networkWriter.WritePackedUInt32((uint)side);
			networkWriter.Write(playerNetID);
			SendCommandInternal(networkWriter, 0, "CmdTellClientIAmNextToHimOnMyComputer");
		}
	}

	/// <summary>
	/// Uses the same payload as the "next to him" command: packed side, then a network id. Only its
	/// own kCmd id lets the receiver tell the two messages apart.
	/// </summary>
	public void CallCmdTellClientIAmNoLongerNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellClientIAmNoLongerNextToHimOnMyComputer called on server.");
		}
		else if (isServer)
		{
			CmdTellClientIAmNoLongerNextToHimOnMyComputer(side, playerNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellClientIAmNoLongerNextToHimOnMyComputer);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.WritePackedUInt32((uint)side);
			networkWriter.Write(playerNetID);
			SendCommandInternal(networkWriter, 0, "CmdTellClientIAmNoLongerNextToHimOnMyComputer");
		}
	}

	/// <summary>
	/// Sends only the pickup's world position as a full Vector3. The sending object's netId,
	/// written just before it, identifies who reports the hit.
	/// </summary>
	public void CallCmdTellServerIHitAResourcePickupForVerification(Vector3 positionOfPickup)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIHitAResourcePickupForVerification called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIHitAResourcePickupForVerification(positionOfPickup);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIHitAResourcePickupForVerification);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(positionOfPickup);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIHitAResourcePickupForVerification");
		}
	}

	/// <summary>
	/// Same layout as the resource pickup command, with weaponIndex appended as a packed uint after
	/// the position. A negative index wraps on the wire but comes back unchanged after an int cast.
	/// </summary>
	public void CallCmdTellServerIHitAWeaponPickupForVerification(Vector3 positionOfPickup, int weaponIndex)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIHitAWeaponPickupForVerification called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIHitAWeaponPickupForVerification(positionOfPickup, weaponIndex);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerIHitAWeaponPickupForVerification);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(positionOfPickup);
			networkWriter.WritePackedUInt32((uint)weaponIndex);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIHitAWeaponPickupForVerification");
		}
	}

	/// <summary>
	/// Command with no arguments. The payload ends right after the netId, so the kCmd id and the
	/// sending object carry the whole meaning.
	/// </summary>
	public void CallCmdTellServerICheated()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerICheated called on server.");
		}
		else if (isServer)
		{
			CmdTellServerICheated();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerICheated);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdTellServerICheated");
		}
	}

	/// <summary>
	/// Writes crashSpeed as a plain 4-byte float rather than packed. The matching invoker reads it
	/// back with ReadSingle.
	/// </summary>
	public void CallRpcTellClientsICrashed(float crashSpeed)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsICrashed called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsICrashed);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(crashSpeed);
			SendRPCInternal(networkWriter, 0, "RpcTellClientsICrashed");
		}
	}

/// <summary>
/// Reads the single float and forwards it. The client-active guard keeps it from running on a
/// server-only instance.
/// </summary>
protected static void InvokeRpcRpcTellClientsICrashed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsICrashed called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsICrashed(reader.ReadSingle());
		}
	}
	/// <summary>
	/// RPC with no arguments. The header, the kRpc id and the netId make up the whole message.
	/// </summary>
	public void CallRpcTellClientsIIHitADeathZone()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsIIHitADeathZone called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsIIHitADeathZone);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcTellClientsIIHitADeathZone");
		}
	}

/// <summary>
/// Has no payload to read. It only casts the target and calls the handler when a client is active.
/// </summary>
protected static void InvokeRpcRpcTellClientsIIHitADeathZone(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsIIHitADeathZone called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsIIHitADeathZone();
		}
	}

    // Chat
    public void CallCmdSendUniversalChatMessage(string chatMessage)
    {
        // The chat text is written as a string after the netId. On a host the command runs
        // directly with the same text and nothing is serialized.
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdSendUniversalChatMessage called on server.");
        }
        else if (isServer)
        {
            CmdSendUniversalChatMessage(chatMessage);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSendUniversalChatMessage);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(chatMessage);
            SendCommandInternal(networkWriter, 0, "CmdSendUniversalChatMessage");
        }
    }

    /// <summary>
    /// Same layout as the universal chat command. Only the kCmd id differs, so that id alone
    /// separates team chat from universal chat on the receiving end.
    /// </summary>
    public void CallCmdSendTeamChatMessage(string chatMessage)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdSendTeamChatMessage called on server.");
        }
        else if (isServer)
        {
            CmdSendTeamChatMessage(chatMessage);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSendTeamChatMessage);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(chatMessage);
            SendCommandInternal(networkWriter, 0, "CmdSendTeamChatMessage");
        }
    }

	/// <summary>
	/// Writes two NetworkInstanceIds after this object's netId: the target first, then the caller.
	/// The server-side decoder must read them in that order, or the two roles swap.
	/// </summary>
	public void CallCmdStartKickPlayerVote(NetworkInstanceId playerToKickNetID, NetworkInstanceId playerCallingForKick)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdStartKickPlayerVote called on server.");
		}
		else if (isServer)
		{
			CmdStartKickPlayerVote(playerToKickNetID, playerCallingForKick);
		}
		else
		{
			var networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdStartKickPlayerVote);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			networkWriter.Write(playerToKickNetID);
			networkWriter.Write(playerCallingForKick);
			SendCommandInternal(networkWriter, 0, "CmdStartKickPlayerVote");
		}
	}

	/// <summary>
	/// Argument-less command. On a remote client the payload is just the header, the kCmd id and
	/// the netId.
	/// </summary>
	public void CallCmdTellServerIWantToChangeTeamAtEndOfRace()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"Command function CmdTellServerIWantToChangeTeamAtEndOfRace called on server.");
		}
		else if (isServer)
		{
			CmdTellServerIWantToChangeTeamAtEndOfRace();
		}
		else
		{
			var networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdTellServerIWantToChangeTeamAtEndOfRace);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendCommandInternal(networkWriter, 0, "CmdTellServerIWantToChangeTeamAtEndOfRace");
		}
	}

	/// <summary>
	/// Server-only RPC with no arguments. Called on a client it logs an error and sends nothing.
	/// </summary>
	public void CallRpcTellClientsThisPlayerFellOffBike()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError((object)"RPC Function RpcTellClientsThisPlayerFellOffBike called on client.");
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short)0);
			networkWriter.Write((short)2);
			networkWriter.WritePackedUInt32((uint)kRpcRpcTellClientsThisPlayerFellOffBike);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
			SendRPCInternal(networkWriter, 0, "RpcTellClientsThisPlayerFellOffBike");
		}
	}

/// <summary>
/// Decoder for the fell-off-bike RPC. It reads nothing and calls the handler only on an active
/// client.
/// </summary>
protected static void InvokeRpcRpcTellClientsThisPlayerFellOffBike(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsThisPlayerFellOffBike called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsThisPlayerFellOffBike();
		}
	}

#region Nitro
	/// <summary>
	/// Every decoder casts obj to MultiplayerActorController. If obj were another behaviour type,
	/// the cast would throw InvalidCastException instead of calling the handler.
	/// </summary>
	protected static void InvokeRpcRpcTellClientsITurnedOnNitro(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsITurnedOnNitro called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsITurnedOnNitro();
		}
	}

	/// <summary>
	/// Reads no payload. It mirrors the nitro-on decoder, and only the handler it calls differs.
	/// </summary>
	protected static void InvokeRpcRpcTellClientsITurnedOffNitro(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsITurnedOffNitro called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsITurnedOffNitro();
		}
	}
#endregion
	
#region Jump Jets
	/// <summary>
	/// Argument-less decoder. It runs the jump-jets-on handler only when a client is active.
	/// </summary>
	protected static void InvokeRpcRpcTellClientsITurnedOnJumpJets(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsITurnedOnJumpJets called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsITurnedOnJumpJets();
		}
	}

	/// <summary>
	/// Argument-less decoder for the jump-jets-off RPC, with the same client guard.
	/// </summary>
	protected static void InvokeRpcRpcTellClientsITurnedOffJumpJets(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object)"RPC RpcTellClientsITurnedOffJumpJets called on server.");
		}
		else
		{
			((MultiplayerActorController)obj).RpcTellClientsITurnedOffJumpJets();
		}
	}
#endregion

#region Melee Combat
    /// <summary>
    /// The attack side arrives as a plain 4-byte Int32 and is cast straight to
    /// MeleeCombatScript.AttackSide. The sender must therefore use Write(int), not the packed form
    /// used elsewhere. Any int converts, so a number that matches no named member yields an unnamed
    /// enum value.
    /// </summary>
    protected static void InvokeRpcRpcDeflectOnClientComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcDeflectOnClientComputers called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcDeflectOnClientComputers((MeleeCombatScript.AttackSide)reader.ReadInt32());
        }
    }

    /// <summary>
    /// Crouch carries no payload. Only the target object and the message id matter.
    /// </summary>
    protected static void InvokeRpcRpcCrouchOnClientComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcCrouchOnClientComputers called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcCrouchOnClientComputers();
        }
    }

    /// <summary>
    /// Reads the kick side the same way as the deflect decoder: a 4-byte Int32 cast to AttackSide.
    /// </summary>
    protected static void InvokeRpcRpcKickOnClientComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcKickOnClientComputers called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcKickOnClientComputers((MeleeCombatScript.AttackSide)reader.ReadInt32());
        }
    }

    /// <summary>
    /// Reads a single AttackSide encoded as a plain Int32, as in the other melee decoders.
    /// </summary>
    protected static void InvokeRpcRpcMeleeWeaponAttackOnClientComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcMeleeWeaponAttackOnClientComputers called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcMeleeWeaponAttackOnClientComputers((MeleeCombatScript.AttackSide)reader.ReadInt32());
        }
    }
#endregion
	
#region Weapons
    /// <summary>
    /// No payload. Each rapid-fire message only triggers the handler on the target object.
    /// </summary>
    protected static void InvokeRpcRpcRapidFireShotOnOtherClients(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcRapidFireShotOnOtherClients called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcRapidFireShotOnOtherClients();
        }
    }

    /// <summary>
    /// Argument-less decoder for a single shot.
    /// </summary>
    protected static void InvokeRpcRpcSingleShotOnOtherClients(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcSingleShotOnOtherClients called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcSingleShotOnOtherClients();
        }
    }

    /// <summary>
    /// Argument-less decoder that calls the stop-shooting handler.
    /// </summary>
    protected static void InvokeRpcRpcStopShootingOnOtherClients(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcStopShootingOnOtherClients called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcStopShootingOnOtherClients();
        }
    }

    /// <summary>
    /// Reads two Vector3 values in parameter order. The bytes give no way to tell the two apart, so
    /// a sender that swapped them would swap their meaning without any error.
    /// </summary>
    protected static void InvokeRpcRpcFireGrenadeLauncherOnClientComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcFireGrenadeLauncherOnClientComputers called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcFireGrenadeLauncherOnClientComputers(reader.ReadVector3(), reader.ReadVector3());
        }
    }

    /// <summary>
    /// Reads two network ids and then a position. Left-to-right argument evaluation means the first
    /// ReadNetworkId fills the first id parameter, so the sender's write order decides which id is
    /// which.
    /// </summary>
    protected static void InvokeRpcRpcTellPlayerHeWasHitWithGrenade(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellPlayerHeWasHitWithGrenade called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellPlayerHeWasHitWithGrenade(reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadVector3());
        }
    }

    /// <summary>
    /// No payload. It calls the explosion fall-off handler on the target object.
    /// </summary>
    protected static void InvokeRpcRpcFallOffBikeFromExplosionOnOtherComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcFallOffBikeFromExplosionOnOtherComputers called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcFallOffBikeFromExplosionOnOtherComputers();
        }
    }

    /// <summary>
    /// Reads one network id and passes it to the handler for a grappling shot that hit a player.
    /// </summary>
    protected static void InvokeRpcRpcFireGrapplingHookShotOnOtherClientsThatHitAPlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcFireGrapplingHookShotOnOtherClientsThatHitAPlayer called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcFireGrapplingHookShotOnOtherClientsThatHitAPlayer(reader.ReadNetworkId());
        }
    }

    /// <summary>
    /// The miss variant carries a Vector3 instead of a network id. It is a separate message id, so
    /// the two shapes never share a decoder.
    /// </summary>
    protected static void InvokeRpcRpcFireGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcFireGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcFireGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(reader.ReadVector3());
        }
    }

    /// <summary>
    /// Argument-less decoder for releasing the tether.
    /// </summary>
    protected static void InvokeRpcRpcReleaseTether(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcReleaseTether called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcReleaseTether();
        }
    }

    /// <summary>
    /// Argument-less decoder for the pipebomb-lit notice.
    /// </summary>
    protected static void InvokeRpcRpcTellClientsPipebombWasLit(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellClientsPipebombWasLit called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellClientsPipebombWasLit();
        }
    }
#endregion

#region Checkpoint Handling
    /// <summary>
    /// The start position index is read as a packed uint and cast to int. The cast restores the
    /// original value, including negatives.
    /// </summary>
    protected static void InvokeRpcRpcSendPlayerToRaceStartPosition(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcSendPlayerToRaceStartPosition called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcSendPlayerToRaceStartPosition((int)reader.ReadPackedUInt32());
        }
    }
#endregion
	
#region Health
    /// <summary>
    /// Reads three fields with three encodings: a 4-byte float, a packed uint cast to int, and a
    /// network id. A mismatch in any one of them shifts every later read.
    /// </summary>
    protected static void InvokeRpcRpcSubtractHealthFromPlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcSubtractHealthFromPlayer called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcSubtractHealthFromPlayer(reader.ReadSingle(), (int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
        }
    }

    /// <summary>
    /// Reads one packed uint, cast back to int, and passes it to the attacked-animation handler.
    /// </summary>
    protected static void InvokeRpcRpcPlayAttackedAnimation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcPlayAttackedAnimation called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcPlayAttackedAnimation((int)reader.ReadPackedUInt32());
        }
    }

    /// <summary>
    /// Argument-less decoder for revival.
    /// </summary>
    protected static void InvokeRpcRpcRevivePlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcRevivePlayer called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcRevivePlayer();
        }
    }

    /// <summary>
    /// Reads one network id and hands it to the handler on the actor that received this message.
    /// </summary>
    protected static void InvokeRpcRpcTellThisActorHeKilledSomeone(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellThisActorHeKilledSomeone called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellThisActorHeKilledSomeone(reader.ReadNetworkId());
        }
    }

    /// <summary>
    /// Reads a network id followed by a string. The sender must write them in that order.
    /// </summary>
    protected static void InvokeRpcRpcTellClientsThisActorWasMurdered(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellClientsThisActorWasMurdered called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellClientsThisActorWasMurdered(reader.ReadNetworkId(), reader.ReadString());
        }
    }

    /// <summary>
    /// Reads one packed int for the self-inflicted death handler.
    /// </summary>
    protected static void InvokeRpcRpcTellClientsThisActorDiedOfHisOwnDoing(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellClientsThisActorDiedOfHisOwnDoing called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellClientsThisActorDiedOfHisOwnDoing((int)reader.ReadPackedUInt32());
        }
    }

    /// <summary>
    /// Reads one network id for the blew-up handler.
    /// </summary>
    protected static void InvokeRpcRpcTellClientsIBlewUp(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellClientsIBlewUp called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellClientsIBlewUp(reader.ReadNetworkId());
        }
    }

    /// <summary>
    /// No payload. The message id alone tells the client about the mismatch.
    /// </summary>
    protected static void InvokeRpcRpcInformClientOfHitMismatch(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcInformClientOfHitMismatch called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcInformClientOfHitMismatch();
        }
    }

    /// <summary>
    /// Reads one packed uint, cast back to int, for the kick handler.
    /// </summary>
    protected static void InvokeRpcRpcKickPlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcKickPlayer called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcKickPlayer((int)reader.ReadPackedUInt32());
        }
    }
#endregion

#region Bike Damage
    /// <summary>
    /// Reads a single network id and passes it to the knock-off handler.
    /// </summary>
    protected static void InvokeRpcRpcKnockThisPlayerOffBikeAfterHit(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcKnockThisPlayerOffBikeAfterHit called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcKnockThisPlayerOffBikeAfterHit(reader.ReadNetworkId());
        }
    }

    /// <summary>
    /// Reads a Vector3 and then a Quaternion for the respawn pose. Each is read at its full width,
    /// so the sender must write them with the matching overloads, position first.
    /// </summary>
    protected static void InvokeRpcRpcClientRespawnAfterKnockedOffBike(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcClientRespawnAfterKnockedOffBike called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcClientRespawnAfterKnockedOffBike(reader.ReadVector3(), reader.ReadQuaternion());
        }
    }
#endregion
	
#region Trip Wires
    /// <summary>
    /// Reads a packed side and then a network id: the same pair of fields, in the same order, that
    /// CallCmdTellClientIAmNextToHimOnMyComputer carries.
    /// </summary>
    protected static void InvokeRpcRpcTellClientIAmNextToHimOnMyComputer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellClientIAmNextToHimOnMyComputer called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellClientIAmNextToHimOnMyComputer((int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
        }
    }

    /// <summary>
    /// Same two-field layout as the "next to him" decoder. Only the message id and the handler
    /// differ.
    /// </summary>
    protected static void InvokeRpcRpcTellClientIAmNoLongerNextToHimOnMyComputer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellClientIAmNoLongerNextToHimOnMyComputer called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellClientIAmNoLongerNextToHimOnMyComputer((int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
        }
    }
#endregion
	
#region Races
    /// <summary>
    /// Argument-less decoder for the uneven-teams notice.
    /// </summary>
    protected static void InvokeRpcRpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams();
        }
    }

    /// <summary>
    /// Reads the new team as a packed uint and casts it back to int before calling the handler.
    /// </summary>
    protected static void InvokeRpcRpcChangePlayerTeam(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcChangePlayerTeam called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcChangePlayerTeam((int)reader.ReadPackedUInt32());
        }
    }
#endregion

#region TerritoryMinigame
    /// <summary>
    /// Argument-less decoder. It only calls the flag-world handler on an active client.
    /// </summary>
    protected static void InvokeRpcRpcSendPlayersToFlagWorld(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcSendPlayersToFlagWorld called on server.");
        }
        else
        {
            ((MultiplayerActorController)obj).RpcSendPlayersToFlagWorld();
        }
    }
#endregion
}
