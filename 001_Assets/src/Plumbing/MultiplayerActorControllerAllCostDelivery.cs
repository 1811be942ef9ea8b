using UnityEngine;
using UnityEngine.Networking;

public partial class MultiplayerActorControllerAllCostDelivery : NetworkBehaviour
{
    #region Hashes
    private static int kCmdCmdTellServerMyStartingWeapon;
    private static int kCmdCmdTellServerToChangeMyWeaponOnClientComputers;
    #endregion

    static MultiplayerActorControllerAllCostDelivery()
    {
        MultiplayerActorControllerAllCostDelivery.kCmdCmdTellServerToChangeMyWeaponOnClientComputers = -1365390084;
        NetworkBehaviour.RegisterCommandDelegate(typeof(MultiplayerActorControllerAllCostDelivery), MultiplayerActorControllerAllCostDelivery.kCmdCmdTellServerToChangeMyWeaponOnClientComputers, new NetworkBehaviour.CmdDelegate(MultiplayerActorControllerAllCostDelivery.InvokeCmdCmdTellServerToChangeMyWeaponOnClientComputers));
        MultiplayerActorControllerAllCostDelivery.kCmdCmdTellServerMyStartingWeapon = -900514905;
        NetworkBehaviour.RegisterCommandDelegate(typeof(MultiplayerActorControllerAllCostDelivery), MultiplayerActorControllerAllCostDelivery.kCmdCmdTellServerMyStartingWeapon, new NetworkBehaviour.CmdDelegate(MultiplayerActorControllerAllCostDelivery.InvokeCmdCmdTellServerMyStartingWeapon));
        NetworkCRC.RegisterBehaviour("MultiplayerActorControllerAllCostDelivery", 2);
    }

    #region Commands
    public void CallCmdTellServerMyStartingWeapon(int weaponIndex)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdTellServerMyStartingWeapon called on server.");
        }
        else if (isServer)
        {
            CmdTellServerMyStartingWeapon(weaponIndex);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerMyStartingWeapon);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)weaponIndex);
            SendCommandInternal(networkWriter, 0, "CmdTellServerMyStartingWeapon");
        }
    }

    protected static void InvokeCmdCmdTellServerMyStartingWeapon(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdTellServerMyStartingWeapon called on client.");
        }
        else
        {
            ((MultiplayerActorControllerAllCostDelivery)obj).CmdTellServerMyStartingWeapon((int)reader.ReadPackedUInt32());
        }
    }

    public void CallCmdTellServerToChangeMyWeaponOnClientComputers(int weaponIndex)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdTellServerToChangeMyWeaponOnClientComputers called on server.");
        }
        else if (isServer)
        {
            CmdTellServerToChangeMyWeaponOnClientComputers(weaponIndex);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerToChangeMyWeaponOnClientComputers);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)weaponIndex);
            SendCommandInternal(networkWriter, 0, "CmdTellServerToChangeMyWeaponOnClientComputers");
        }
    }

    protected static void InvokeCmdCmdTellServerToChangeMyWeaponOnClientComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdTellServerToChangeMyWeaponOnClientComputers called on client.");
        }
        else
        {
            ((MultiplayerActorControllerAllCostDelivery)obj).CmdTellServerToChangeMyWeaponOnClientComputers((int)reader.ReadPackedUInt32());
        }
    }

    #endregion
}
