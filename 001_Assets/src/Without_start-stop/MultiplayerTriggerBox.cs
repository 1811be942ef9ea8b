using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.Networking;

public class MultiplayerTriggerBox : MonoBehaviour {

    // This script is a trigger box on each side of an actor in an online multiplayer game.
    // When another actor's trigger box enters or leaves it, that actor is flagged to be
    // brought to the center of this trigger box (or no longer), and the other clients are told.

    public enum TriggerBoxSide { LEFT, RIGHT }
    /// <summary>
    /// Hidden from the Inspector, these fields keep their defaults (LEFT, false) until code assigns
    /// them.
    /// </summary>
    [HideInInspector]
    public TriggerBoxSide triggerBoxSide;
    [HideInInspector]
    public bool belongsToEnemyPlayer;

    public Player_SyncPosition myPlayer_SyncPositionScript;

    // When the trigger happens, the other actor is flagged to be brought to the center of this trigger box
    void OnTriggerEnter(Collider other) {

        // Only this computer's boxes react. A box flagged as enemy returns at once, so the
        // matching box on the other actor does nothing here.
        if (belongsToEnemyPlayer)
            return;

        MultiplayerTriggerBox multiplayerTriggerBoxScript = other.gameObject.GetComponent<MultiplayerTriggerBox>();
        if (multiplayerTriggerBoxScript != null) {

            // Boxes not linked to an actor are skipped, so neither the flag nor the network call
            // happens.
            if (multiplayerTriggerBoxScript.myPlayer_SyncPositionScript == null)
                return;
                
            // This assumes the other actor's Player_SyncPosition object carries a NetworkIdentity.
            // If it doesn't, this line throws.
            NetworkInstanceId netID = multiplayerTriggerBoxScript.myPlayer_SyncPositionScript.gameObject.GetComponent<NetworkIdentity>().netId;

            if (this.triggerBoxSide == MultiplayerTriggerBox.TriggerBoxSide.LEFT)
            {
                multiplayerTriggerBoxScript.myPlayer_SyncPositionScript.bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnMyComputer = true;
                // Calling a ClientRpc doesn't work from here (from local client) so we're calling a Cmd first that will in turn call a ClientRpc
                OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellClientIAmNextToHimOnMyComputer(0, netID);
            }
            else if (triggerBoxSide == MultiplayerTriggerBox.TriggerBoxSide.RIGHT)
            {
                multiplayerTriggerBoxScript.myPlayer_SyncPositionScript.bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnMyComputer = true;
                // Calling a ClientRpc doesn't work from here (from local client) so we're calling a Cmd first that will in turn call a ClientRpc
                OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellClientIAmNextToHimOnMyComputer(1, netID);
            }

        }

    }

    /// <summary>
    /// This mirrors OnTriggerEnter and clears the same flag with the same side code. If the two
    /// handlers drift apart, the flag can stay true after the actors separate.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (belongsToEnemyPlayer)
            return;

        MultiplayerTriggerBox multiplayerTriggerBoxScript = other.gameObject.GetComponent<MultiplayerTriggerBox>();
        if (multiplayerTriggerBoxScript != null) {
            
            if (multiplayerTriggerBoxScript.myPlayer_SyncPositionScript == null)
                return;
                
            NetworkInstanceId netID = multiplayerTriggerBoxScript.myPlayer_SyncPositionScript.gameObject.GetComponent<NetworkIdentity>().netId;

            if (this.triggerBoxSide == MultiplayerTriggerBox.TriggerBoxSide.LEFT)
            {
                multiplayerTriggerBoxScript.myPlayer_SyncPositionScript.bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnMyComputer = false;
                // Calling a ClientRpc doesn't work from here (from local client) so we're calling a Cmd first that will in turn call a ClientRpc
                OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellClientIAmNoLongerNextToHimOnMyComputer(0, netID);
            }
            else if (triggerBoxSide == MultiplayerTriggerBox.TriggerBoxSide.RIGHT)
            {
                multiplayerTriggerBoxScript.myPlayer_SyncPositionScript.bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnMyComputer = false;
                // Calling a ClientRpc doesn't work from here (from local client) so we're calling a Cmd first that will in turn call a ClientRpc
                OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellClientIAmNoLongerNextToHimOnMyComputer(1, netID);
            }

        }

    }

}
