// Stand-in for Unity's UnityEngine.Networking.NetworkManager: starts the server, the host (server plus local
// client in this process) or a client, changes the networked scene, and calls its virtual hooks, which the
// game's managers override. A client can only reach a server running in this process.
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = "";
        internal static ConnectionConfig runningConfig;
        private static AsyncOperation loadingScene;

        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public int maxConnections = 4;
        // The inspector's Player Prefab (set by the host): what OnServerAddPlayer makes for a connection.
        public GameObject playerPrefab;

        internal override void Awoken()
        {
            singleton = this;
            base.Awoken();
        }

        public NetworkClient StartHost(ConnectionConfig config, int maxConnections)
        {
            OnStartHost();
            if (!StartServer(config, maxConnections))
            {
                return null;
            }
            NetworkClient client = NetworkClient.ConnectLocal(this);
            OnStartClient(client);
            return client;
        }

        public bool StartServer(ConnectionConfig config, int maxConnections)
        {
            if (NetworkServer.active)
            {
                Debug.LogError("StartServer: a server is already running.");
                return false;
            }
            this.maxConnections = maxConnections;
            runningConfig = config;
            NetworkServer.Listen(this);
            OnStartServer();
            // As Unity's manager does when no online scene is to be loaded: the scene's network objects are spawned.
            NetworkServer.SpawnObjects();
            return true;
        }

        public NetworkClient StartClient(MatchInfo info, ConnectionConfig config)
        {
            if (NetworkClient.active)
            {
                Debug.LogError("StartClient: a client is already running.");
                return null;
            }
            runningConfig = config;
            NetworkClient client = NetworkServer.active && !NetworkServer.localClientActive
                ? NetworkClient.ConnectLocal(this)
                : NetworkClient.ConnectRemote(this);
            OnStartClient(client);
            return client;
        }

        public void StopHost()
        {
            if (NetworkServer.active)
            {
                NetworkServer.Shutdown();
            }
            StopClient();
            runningConfig = null;
        }

        internal void StopClient()
        {
            if (NetworkClient.active)
            {
                OnStopClient();
                NetworkClient.Shutdown();
            }
        }

        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName))
            {
                Debug.LogError("ServerChangeScene empty scene name");
                return;
            }
            NetworkServer.SetAllClientsNotReady();
            networkSceneName = newSceneName;
            loadingScene = SceneManager.LoadSceneAsync(newSceneName);
        }

        // The hooks; the defaults do what a plain manager does.
        public virtual void OnStartHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopClient() { }
        public virtual void OnClientConnect(NetworkConnection conn) { }
        public virtual void OnClientNotReady(NetworkConnection conn) { }
        public virtual void OnServerSceneChanged(string sceneName) { }
        public virtual void OnClientSceneChanged(NetworkConnection conn) { }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            NetworkServer.DestroyPlayersForConnection(conn);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            if (playerPrefab.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
                return;
            }
            GameObject player = Instantiate(playerPrefab);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }

        // Once the scene the server changed to is loaded, the server and then the host's client are told.
        internal static void Step()
        {
            if (loadingScene == null || !loadingScene.isDone)
            {
                return;
            }
            loadingScene = null;
            NetworkManager manager = NetworkServer.manager;
            if (manager == null || !NetworkServer.active)
            {
                return;
            }
            manager.OnServerSceneChanged(networkSceneName);
            if (NetworkServer.localConnection != null && NetworkClient.active)
            {
                manager.OnClientSceneChanged(NetworkServer.localConnection);
            }
        }
    }
}
