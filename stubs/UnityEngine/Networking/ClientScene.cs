// Stand-in for Unity's UnityEngine.Networking.ClientScene: the client's readiness, its players and the objects
// it sees. The host's client sees the server's spawned objects themselves.
namespace UnityEngine.Networking
{
    public class ClientScene
    {
        public static bool ready { get; internal set; }
        public static NetworkConnection readyConnection { get; private set; }

        internal static void Connected(NetworkConnection conn)
        {
            readyConnection = conn;
            ready = false;
        }

        internal static void Reset()
        {
            readyConnection = null;
            ready = false;
        }

        public static bool Ready(NetworkConnection conn)
        {
            if (ready)
            {
                Debug.LogError("A connection has already been set as ready. There can only be one.");
                return false;
            }
            if (conn == null || conn != readyConnection)
            {
                Debug.LogError("Ready() called with invalid connection object: conn=" + (conn == null ? "null" : conn.connectionId.ToString()));
                return false;
            }
            ready = true;
            conn.isReady = true;
            return true;
        }

        public static bool AddPlayer(short playerControllerId)
        {
            return AddPlayer(readyConnection, playerControllerId);
        }

        // Asks the server for a player; the running NetworkManager's OnServerAddPlayer makes it.
        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
        {
            if (playerControllerId < 0)
            {
                Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is negative");
                return false;
            }
            if (readyConn == null || readyConn != readyConnection || NetworkServer.localConnection != readyConn)
            {
                Debug.LogError("ClientScene::AddPlayer: no connection to a server to add a player on.");
                return false;
            }
            foreach (PlayerController player in readyConn.playerControllers)
            {
                if (player.playerControllerId == playerControllerId && player.unetView != null)
                {
                    Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
                    return false;
                }
            }
            if (!ready)
            {
                Ready(readyConn);
            }
            NetworkServer.manager.OnServerAddPlayer(readyConn, playerControllerId);
            return true;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return NetworkClient.active ? NetworkServer.FindLocalObject(netId) : null;
        }
    }
}
