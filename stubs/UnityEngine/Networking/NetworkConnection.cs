// Stand-in for Unity's UnityEngine.Networking.NetworkConnection and PlayerController: a client's link to the
// server, with the player objects added for it. In one process the only connection is the host's own client.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int connectionId;
        internal bool isReady;
        private readonly List<PlayerController> players = new List<PlayerController>();

        internal NetworkConnection(int connectionId)
        {
            this.connectionId = connectionId;
        }

        public List<PlayerController> playerControllers { get { return players; } }

        public void Disconnect()
        {
            NetworkServer.RemoveConnection(this);
        }
    }

    public class PlayerController
    {
        public NetworkIdentity unetView;
        internal readonly short playerControllerId;

        internal PlayerController(NetworkIdentity unetView, short playerControllerId)
        {
            this.unetView = unetView;
            this.playerControllerId = playerControllerId;
        }
    }
}
