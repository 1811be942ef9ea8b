// Stand-in for Unity's UnityEngine.Networking.NetworkServer: the server side of host mode in one process.
// It keeps the connections (the host's local client), gives spawned objects their ids and runs commands.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Networking
{
    public sealed class NetworkServer
    {
        private static readonly List<NetworkConnection> connectionList = new List<NetworkConnection>();
        private static readonly Dictionary<NetworkInstanceId, NetworkIdentity> spawned = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        private static uint lastNetId;
        internal static NetworkManager manager;
        internal static NetworkConnection localConnection;

        public static bool active { get; private set; }
        public static bool localClientActive { get { return localConnection != null; } }
        public static ReadOnlyCollection<NetworkConnection> connections { get { return connectionList.AsReadOnly(); } }

        internal static void Listen(NetworkManager owner)
        {
            manager = owner;
            active = true;
        }

        internal static NetworkConnection ConnectLocalClient()
        {
            localConnection = new NetworkConnection(0);
            connectionList.Add(localConnection);
            return localConnection;
        }

        internal static void Shutdown()
        {
            foreach (NetworkIdentity identity in new List<NetworkIdentity>(spawned.Values))
            {
                Unspawned(identity);
            }
            spawned.Clear();
            connectionList.Clear();
            localConnection = null;
            active = false;
        }

        internal static void RemoveConnection(NetworkConnection conn)
        {
            if (!connectionList.Remove(conn))
            {
                return;
            }
            if (manager != null)
            {
                manager.OnServerDisconnect(conn);
            }
            if (conn == localConnection)
            {
                localConnection = null;
                NetworkClient.Disconnected(conn);
            }
        }

        public static void Spawn(GameObject obj)
        {
            if (!active)
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            NetworkIdentity identity = obj != null ? obj.GetComponent<NetworkIdentity>() : null;
            if (identity == null)
            {
                Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj);
                return;
            }
            if (!identity.id.IsEmpty())
            {
                return;
            }
            identity.id = new NetworkInstanceId(++lastNetId);
            spawned[identity.id] = identity;
        }

        // Spawns the scene's network objects that aren't spawned yet (active ones; hidden templates are skipped).
        public static bool SpawnObjects()
        {
            if (!active)
            {
                return true;
            }
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                NetworkIdentity identity = go.GetComponent<NetworkIdentity>();
                if (identity != null && identity.id.IsEmpty() && go.activeInHierarchy
                    && go.hideFlags != HideFlags.NotEditable && go.hideFlags != HideFlags.HideAndDontSave)
                {
                    Spawn(go);
                }
            }
            return true;
        }

        public static void UnSpawn(GameObject obj)
        {
            NetworkIdentity identity = obj != null ? obj.GetComponent<NetworkIdentity>() : null;
            if (identity != null && !identity.id.IsEmpty())
            {
                spawned.Remove(identity.id);
                Unspawned(identity);
            }
        }

        public static void Destroy(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            UnSpawn(obj);
            Object.Destroy(obj);
        }

        public static void SetClientNotReady(NetworkConnection conn)
        {
            if (conn == null || !conn.isReady)
            {
                return;
            }
            conn.isReady = false;
            if (conn == localConnection)
            {
                NetworkClient.NotReady(conn);
            }
        }

        internal static void SetAllClientsNotReady()
        {
            foreach (NetworkConnection conn in connectionList.ToArray())
            {
                SetClientNotReady(conn);
            }
        }

        internal static void AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            NetworkIdentity identity = player.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to " + player);
                return;
            }
            conn.playerControllers.Add(new PlayerController(identity, playerControllerId));
            identity.owner = conn;
            identity.localPlayer = conn == localConnection;
            conn.isReady = true;
            Spawn(player);
        }

        internal static void DestroyPlayersForConnection(NetworkConnection conn)
        {
            foreach (PlayerController player in conn.playerControllers.ToArray())
            {
                if (player.unetView != null)
                {
                    Destroy(player.unetView.gameObject);
                }
            }
            conn.playerControllers.Clear();
        }

        internal static void ReceiveCommand(byte[] message)
        {
            if (!active)
            {
                Debug.LogError("Command sent but no server is running to receive it.");
                return;
            }
            NetworkBehaviour.Deliver(message, NetworkBehaviour.CommandMessage, FindLocalObject);
        }

        internal static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            NetworkIdentity identity;
            return spawned.TryGetValue(netId, out identity) && identity != null ? identity.gameObject : null;
        }

        // A destroyed network object leaves the spawned table.
        internal static void Forget(NetworkIdentity identity)
        {
            if (!identity.id.IsEmpty())
            {
                spawned.Remove(identity.id);
                Unspawned(identity);
            }
        }

        private static void Unspawned(NetworkIdentity identity)
        {
            identity.id = default(NetworkInstanceId);
            identity.owner = null;
            identity.localPlayer = false;
        }

        internal static void Step()
        {
            foreach (NetworkIdentity identity in new List<NetworkIdentity>(spawned.Values))
            {
                if (identity == null)
                {
                    continue;
                }
                foreach (NetworkBehaviour behaviour in identity.GetComponents<NetworkBehaviour>())
                {
                    behaviour.SyncIfDue();
                }
            }
        }
    }
}
