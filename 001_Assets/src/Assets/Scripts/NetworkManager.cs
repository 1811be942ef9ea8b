/*
 * Connects a client straight to a given server address and port using a four-channel connection
 * config, then readies that connection and adds a player. ConnectToServer has to run first,
 * because SpawnPlayer does nothing until a client is active. Instance looks up the manager in the
 * scene when first read.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class RRNetworkManager : NetworkManager {
    private static RRNetworkManager instance;
    public static RRNetworkManager Instance {
        get {
            // Stays null and repeats the search on each read while no manager is in the scene.
            if(instance == null) {
                instance = FindObjectOfType<RRNetworkManager>();
            }
            return instance;
        }
    }

    // Variables
    public MultiplayerServerConnectionInfo ServerInfo { get; set; }

    //// Functions ////

    public void ConnectToServer(MultiplayerServerConnectionInfo connectionInfo) {
        // Set connection information
        singleton.networkAddress = connectionInfo.IpAddress;
        singleton.networkPort = connectionInfo.PortNumber;

        // Generic client config
        var config = new ConnectionConfig();
        // AddChannel assigns channel ids in call order, starting at 0.
        config.AddChannel(QosType.Reliable);
        config.AddChannel(QosType.Unreliable);
        config.AddChannel(QosType.AllCostDelivery);
        config.AddChannel(QosType.ReliableFragmented);

        singleton.StartClient(null, config); 
    }

    public void SpawnPlayer() {
        if(NetworkClient.active) {
            ClientScene.Ready(ClientScene.readyConnection);
            ClientScene.AddPlayer(1);
        }
    }
}
