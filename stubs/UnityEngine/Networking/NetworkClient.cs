// Stand-in for Unity's UnityEngine.Networking.NetworkClient: the client side. In one process it can only reach
// a server running in this process (host mode); a connect to any other address fails on the next network step.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        private static readonly Queue<byte[]> rpcs = new Queue<byte[]>();
        private static NetworkClient current;

        private readonly NetworkManager manager;
        private readonly NetworkConnection connection;
        private bool connectFailed;

        public static bool active { get { return current != null; } }

        private NetworkClient(NetworkManager manager, NetworkConnection connection)
        {
            this.manager = manager;
            this.connection = connection;
        }

        internal static NetworkClient ConnectLocal(NetworkManager manager)
        {
            current = new NetworkClient(manager, NetworkServer.ConnectLocalClient());
            ClientScene.Connected(current.connection);
            manager.OnClientConnect(current.connection);
            return current;
        }

        internal static NetworkClient ConnectRemote(NetworkManager manager)
        {
            current = new NetworkClient(manager, new NetworkConnection(1));
            current.connectFailed = true;
            return current;
        }

        internal static void Shutdown()
        {
            current = null;
            rpcs.Clear();
            ClientScene.Reset();
        }

        internal static void QueueRpc(byte[] message)
        {
            if (current != null && current.connection == NetworkServer.localConnection)
            {
                rpcs.Enqueue(message);
            }
        }

        internal static void NotReady(NetworkConnection conn)
        {
            ClientScene.ready = false;
            if (current != null)
            {
                current.manager.OnClientNotReady(conn);
            }
        }

        internal static void Disconnected(NetworkConnection conn)
        {
            if (current != null && current.connection == conn)
            {
                current.manager.OnClientDisconnect(conn);
            }
        }

        internal static void Step()
        {
            if (current != null && current.connectFailed)
            {
                NetworkClient failed = current;
                Debug.Log("Could not connect to " + failed.manager.networkAddress + ":" + failed.manager.networkPort + ": no server there.");
                failed.manager.OnClientDisconnect(failed.connection);
                if (current == failed)
                {
                    Shutdown();
                }
            }
            for (int count = rpcs.Count; count > 0 && current != null; count--)
            {
                NetworkBehaviour.Deliver(rpcs.Dequeue(), NetworkBehaviour.RpcMessage, ClientScene.FindLocalObject);
            }
        }
    }
}
