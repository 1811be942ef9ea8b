/*
 * On the server during a race, reports a non-AI player whose trigger box enters this trigger as
 * having crossed the finish line.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MultiplayerFinishLine : UnityEngine.MonoBehaviour
{
    public AudioSource audioSource;

    void OnTriggerEnter(Collider other)
    {
        // Clients ignore the trigger, so only the server decides finishes, and only while the race
        // is running.
        if (OnlineMultiplayerController.Instance.thisComputerIsServer && OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.DURING_RACE)
        {
            MultiplayerTriggerBox multiplayerTriggerBox = other.transform.GetComponent<MultiplayerTriggerBox>();
            if (multiplayerTriggerBox != null)
            {
                MultiplayerActorController actorControllerScript = multiplayerTriggerBox.myPlayer_SyncPositionScript.myMultiplayerActorControllerScript;
                // Online AI racers are skipped.
                if (!actorControllerScript.associatedActor.IsOnlineAI)
                {
                    OnlineMultiplayerController.Instance.PlayerCrossedTheFinishLine_server(actorControllerScript);
                }
            }
        }
    }
}
