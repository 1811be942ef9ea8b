// Stand-in for Unity's UnityEngine.Networking.NetworkBehaviour: the base of the game's networked scripts.
// The game holds the UNET weaver's output: a static constructor registers each [Command]/[ClientRpc] method's
// Invoke* delegate under its hash; Call* methods write the message (length, message type, hash, netId, arguments)
// and hand it to SendCommandInternal/SendRPCInternal. Here a command runs at once on the server's object, an RPC
// runs on the local client's object (the same object: the host is server and client) in the next NetworkStep.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        protected delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        private struct Invoker
        {
            public Type type;
            public CmdDelegate call;
        }

        internal const short CommandMessage = 5;
        internal const short RpcMessage = 2;

        private static readonly Dictionary<int, Invoker> commands = new Dictionary<int, Invoker>();
        private static readonly Dictionary<int, Invoker> rpcs = new Dictionary<int, Invoker>();

        private NetworkIdentity cachedIdentity;
        private uint dirtyBits;
        private float lastSyncTime;

        protected bool syncVarHookGuard { get; set; }

        public bool isServer { get { return identity.isServer; } }
        public bool isLocalPlayer { get { return identity.localPlayer; } }
        public NetworkInstanceId netId { get { return identity.netId; } }

        // A NetworkBehaviour requires a NetworkIdentity on its object: one is added if missing.
        internal NetworkIdentity identity
        {
            get
            {
                if (cachedIdentity == null)
                {
                    cachedIdentity = GetComponent<NetworkIdentity>() ?? gameObject.AddComponent<NetworkIdentity>();
                }
                return cachedIdentity;
            }
        }

        internal override void Awoken()
        {
            cachedIdentity = identity;
            base.Awoken();
        }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            commands[cmdHash] = new Invoker { type = invokeClass, call = func };
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            rpcs[cmdHash] = new Invoker { type = invokeClass, call = func };
        }

        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
        {
            if (!NetworkClient.active || ClientScene.readyConnection == null)
            {
                Debug.LogError("Send command attempted with no client running [" + cmdName + "].");
                return;
            }
            NetworkServer.ReceiveCommand(Seal(writer, channelId, cmdName));
        }

        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer)
            {
                Debug.LogWarning("ClientRpc call on un-spawned object [" + rpcName + "] on " + name + ".");
                return;
            }
            NetworkClient.QueueRpc(Seal(writer, channelId, rpcName));
        }

        // Checks the channel and writes the message's length over the placeholder at its start.
        private static byte[] Seal(NetworkWriter writer, int channelId, string name)
        {
            ConnectionConfig config = NetworkManager.runningConfig;
            if (config != null && (channelId < 0 || channelId >= config.channels.Count))
            {
                Debug.LogWarning("Message " + name + " sent on channel " + channelId + ", which the connection config doesn't have.");
            }
            byte[] bytes = writer.ToArray();
            int length = bytes.Length - 4;
            bytes[0] = (byte)length;
            bytes[1] = (byte)(length >> 8);
            return bytes;
        }

        // Reads a message's header and runs the registered delegate on the behaviour of the target object
        // that is of the registering class. Returns false when no object or receiver was found.
        internal static bool Deliver(byte[] message, short expectedType, Func<NetworkInstanceId, GameObject> find)
        {
            NetworkReader reader = new NetworkReader(message);
            reader.ReadInt16();
            short messageType = reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            NetworkInstanceId target = reader.ReadNetworkId();
            string kind = expectedType == CommandMessage ? "command" : "RPC";
            if (messageType != expectedType)
            {
                Debug.LogError("Unexpected message type " + messageType + " for a " + kind + ".");
                return false;
            }
            GameObject go = find(target);
            if (go == null)
            {
                Debug.LogWarning("Instance not found when handling " + kind + " message [netId=" + target + "].");
                return false;
            }
            Invoker invoker;
            if ((expectedType == CommandMessage ? commands : rpcs).TryGetValue(hash, out invoker))
            {
                foreach (NetworkBehaviour behaviour in go.GetComponents<NetworkBehaviour>())
                {
                    if (invoker.type.IsInstanceOfType(behaviour))
                    {
                        // As in Unity, an exception in one handler is logged and the next messages are still handled.
                        try
                        {
                            invoker.call(behaviour, reader);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e, behaviour);
                        }
                        return true;
                    }
                }
            }
            Debug.LogError("Found no receiver for incoming " + kind + " [" + hash + "] on " + go.name + ", netId=" + target + ".");
            return false;
        }

        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (!EqualityComparer<T>.Default.Equals(value, fieldValue))
            {
                dirtyBits |= dirtyBit;
            }
            fieldValue = value;
        }

        // A changed SyncVar goes to the clients once per send interval. The only client is the host's own,
        // which shares the object, so sending it means clearing its dirty bits.
        internal void SyncIfDue()
        {
            if (dirtyBits != 0 && Time.time - lastSyncTime >= GetNetworkSendInterval())
            {
                lastSyncTime = Time.time;
                dirtyBits = 0;
            }
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }

        public virtual int GetNetworkChannel()
        {
            NetworkSettingsAttribute settings = GetType().GetCustomAttribute<NetworkSettingsAttribute>(true);
            return settings != null ? settings.channel : 0;
        }

        public virtual float GetNetworkSendInterval()
        {
            NetworkSettingsAttribute settings = GetType().GetCustomAttribute<NetworkSettingsAttribute>(true);
            return settings != null ? settings.sendInterval : 0.1f;
        }
    }
}
