using UnityEngine;
using UnityEngine.Networking;

public partial class PipeBombMultiplayer : RRNetworkBehaviour
{
    #region Hashes
    private static int kRpcRpcDropPipebombOnClientComputers;
    #endregion

    static PipeBombMultiplayer()
    {
        PipeBombMultiplayer.kRpcRpcDropPipebombOnClientComputers = 1982481615;
        NetworkBehaviour.RegisterRpcDelegate(typeof(PipeBombMultiplayer), PipeBombMultiplayer.kRpcRpcDropPipebombOnClientComputers, new NetworkBehaviour.CmdDelegate(PipeBombMultiplayer.InvokeRpcRpcDropPipebombOnClientComputers));
        NetworkCRC.RegisterBehaviour("PipeBombMultiplayer", 0);
    }

    #region Rpcs
    public void CallRpcDropPipebombOnClientComputers(Vector3 velocityForPipeBomb, NetworkInstanceId playerNetID, float timeLeftOnFuse)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"RPC Function RpcDropPipebombOnClientComputers called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)kRpcRpcDropPipebombOnClientComputers);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(velocityForPipeBomb);
            networkWriter.Write(playerNetID);
            networkWriter.Write(timeLeftOnFuse);
            SendRPCInternal(networkWriter, 0, "RpcDropPipebombOnClientComputers");
        }
    }

    protected static void InvokeRpcRpcDropPipebombOnClientComputers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcDropPipebombOnClientComputers called on server.");
        }
        else
        {
            ((PipeBombMultiplayer)obj).RpcDropPipebombOnClientComputers(reader.ReadVector3(), reader.ReadNetworkId(), reader.ReadSingle());
        }
    }

    #endregion
}
