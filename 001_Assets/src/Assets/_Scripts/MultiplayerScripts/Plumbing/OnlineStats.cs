using UnityEngine;
using UnityEngine.Networking;

public partial class OnlineStats : NetworkBehaviour
{
    #region Hashes
    private static int kCmdCmdAddCloseCarPass;
    private static int kCmdCmdAddDeath;
    private static int kCmdCmdAddGunHit;
    private static int kCmdCmdAddGunShot;
    private static int kCmdCmdAddMeleeHit;
    private static int kCmdCmdAddMeleeSwing;
    private static int kCmdCmdUpdateDamageDone;
    private static int kCmdCmdUpdateKillStreak;
    #endregion

    static OnlineStats()
    {
        OnlineStats.kCmdCmdUpdateDamageDone = -148029306;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdUpdateDamageDone, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdUpdateDamageDone));
        OnlineStats.kCmdCmdAddDeath = 708866463;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdAddDeath, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdAddDeath));
        OnlineStats.kCmdCmdAddMeleeSwing = 337636767;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdAddMeleeSwing, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdAddMeleeSwing));
        OnlineStats.kCmdCmdAddMeleeHit = -1706920332;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdAddMeleeHit, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdAddMeleeHit));
        OnlineStats.kCmdCmdAddGunShot = 1452474565;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdAddGunShot, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdAddGunShot));
        OnlineStats.kCmdCmdAddGunHit = 601032808;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdAddGunHit, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdAddGunHit));
        OnlineStats.kCmdCmdUpdateKillStreak = 69035377;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdUpdateKillStreak, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdUpdateKillStreak));
        OnlineStats.kCmdCmdAddCloseCarPass = -699880606;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlineStats), OnlineStats.kCmdCmdAddCloseCarPass, new NetworkBehaviour.CmdDelegate(OnlineStats.InvokeCmdCmdAddCloseCarPass));
        NetworkCRC.RegisterBehaviour("OnlineStats", 0);
    }

    #region Commands
    public void CallCmdAddCloseCarPass()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAddCloseCarPass called on server.");
        }
        else if (isServer)
        {
            CmdAddCloseCarPass();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdAddCloseCarPass);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendCommandInternal(networkWriter, 0, "CmdAddCloseCarPass");
        }
    }

    protected static void InvokeCmdCmdAddCloseCarPass(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdAddCloseCarPass called on client.");
        }
        else
        {
            ((OnlineStats)obj).CmdAddCloseCarPass();
        }
    }

    public void CallCmdAddDeath()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAddDeath called on server.");
        }
        else if (isServer)
        {
            CmdAddDeath();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdAddDeath);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendCommandInternal(networkWriter, 0, "CmdAddDeath");
        }
    }

    protected static void InvokeCmdCmdAddDeath(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdAddDeath called on client.");
        }
        else
        {
            ((OnlineStats)obj).CmdAddDeath();
        }
    }

    public void CallCmdAddGunHit()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAddGunHit called on server.");
        }
        else if (isServer)
        {
            CmdAddGunHit();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdAddGunHit);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendCommandInternal(networkWriter, 0, "CmdAddGunHit");
        }
    }

    protected static void InvokeCmdCmdAddGunHit(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdAddGunHit called on client.");
        }
        else
        {
            ((OnlineStats)obj).CmdAddGunHit();
        }
    }

    public void CallCmdAddGunShot()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAddGunShot called on server.");
        }
        else if (isServer)
        {
            CmdAddGunShot();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdAddGunShot);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendCommandInternal(networkWriter, 0, "CmdAddGunShot");
        }
    }

    protected static void InvokeCmdCmdAddGunShot(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdAddGunShot called on client.");
        }
        else
        {
            ((OnlineStats)obj).CmdAddGunShot();
        }
    }

    public void CallCmdAddMeleeHit()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAddMeleeHit called on server.");
        }
        else if (isServer)
        {
            CmdAddMeleeHit();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdAddMeleeHit);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendCommandInternal(networkWriter, 0, "CmdAddMeleeHit");
        }
    }

    protected static void InvokeCmdCmdAddMeleeHit(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdAddMeleeHit called on client.");
        }
        else
        {
            ((OnlineStats)obj).CmdAddMeleeHit();
        }
    }

    public void CallCmdAddMeleeSwing()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAddMeleeSwing called on server.");
        }
        else if (isServer)
        {
            CmdAddMeleeSwing();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdAddMeleeSwing);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendCommandInternal(networkWriter, 0, "CmdAddMeleeSwing");
        }
    }

    protected static void InvokeCmdCmdAddMeleeSwing(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdAddMeleeSwing called on client.");
        }
        else
        {
            ((OnlineStats)obj).CmdAddMeleeSwing();
        }
    }

    public void CallCmdUpdateDamageDone(int damageDone)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdUpdateDamageDone called on server.");
        }
        else if (isServer)
        {
            CmdUpdateDamageDone(damageDone);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdUpdateDamageDone);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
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
            ((OnlineStats)obj).CmdUpdateDamageDone((int)reader.ReadPackedUInt32());
        }
    }

    public void CallCmdUpdateKillStreak(int killStreak)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdUpdateKillStreak called on server.");
        }
        else if (isServer)
        {
            CmdUpdateKillStreak(killStreak);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdUpdateKillStreak);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)killStreak);
            SendCommandInternal(networkWriter, 0, "CmdUpdateKillStreak");
        }
    }

    protected static void InvokeCmdCmdUpdateKillStreak(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdUpdateKillStreak called on client.");
        }
        else
        {
            ((OnlineStats)obj).CmdUpdateKillStreak((int)reader.ReadPackedUInt32());
        }
    }

    #endregion

    #region SyncVars
    public int NetworksyncBestKillStreak
    {
        get { return syncBestKillStreak; }
        set { SetSyncVar(value, ref syncBestKillStreak, 256u); }
    }
    #endregion
}
