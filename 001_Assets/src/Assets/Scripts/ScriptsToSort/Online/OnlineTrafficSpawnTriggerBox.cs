using UnityEngine;
using UnityEngine.Networking;

public class OnlineTrafficSpawnTriggerBox : MonoBehaviour {
    public Collider spawnCollider;

	// Use this for initialization
	void Start () {
        //if online mode, then disable the corners of the city that is spawns on the client, that causes the server and client logic to get out of sync because the spawn cars
        //listening to the enter car stuff on the server will not be wired to the players, causing a bunch of issues described on the bugsnag slash wiki
        if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer) {
            // The collider stays enabled only on an online server; offline play and online clients
            // both fall through and lose it.
            return;
        }
        else {
            spawnCollider.enabled = false;
        }
	}
}
