// Stand-in for Unity's UNET attributes (UnityEngine.Networking): Command, ClientRpc, SyncVar and NetworkSettings.
// Command/ClientRpc/SyncVar mark what the UNET weaver turned into the game's Call*/Invoke*/Network* code;
// NetworkSettings gives a behaviour's channel and send interval (read by NetworkBehaviour).
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkSettingsAttribute : Attribute
    {
        public int channel;
        public float sendInterval = 0.1f;
    }
}
