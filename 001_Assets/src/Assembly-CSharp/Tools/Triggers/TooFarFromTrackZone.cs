/*
 * Sends a player who enters this zone back onto the track after a delay and shows a HUD warning in
 * the meantime. Entry records the closest point on the zone's bounds and starts a coroutine. That
 * coroutine respawns the bike there unless the pause menu's put-back option was used during the
 * wait. A static flag per player index, shared by every zone, keeps a player from being handled
 * twice at once. OnDestroy releases the flags of players this zone was still waiting on.
 */
using System.Collections;
using UnityEngine;

public class TooFarFromTrackZone : TriggerZone {
    /// <summary>
    /// Indexed by playerIndex, so only indexes 0 to 3 fit.
    /// </summary>
    static bool[] zoneTriggered = new bool[4];
    private bool[] playerWaitingHere = new bool[4];
    private Vector3 entryLocation;

    [SerializeField]
    private float timeToWaitBeforeRespawnOnTrack = 3;

    protected override Color GizmoColor { get { return new Color(0.1f, 1f, 1f, 0.3f); } }

    void OnTriggerEnter(Collider other) {
        RRActorUnchangingElements actorUnchangingElements = other.GetComponent<RRActorUnchangingElements>();
        if (actorUnchangingElements != null && actorUnchangingElements.actor != null && actorUnchangingElements.actor.IsPlayer) {
            RRPlayer player = actorUnchangingElements.actor.AssociatedPlayer;
            if (OnlineMultiplayerController.onlineModeOn) {
                if (player.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK || OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.END_OF_RACE) {
                    return;
                }
            }
            if (!player.IsRRActuated) {
                return;
            }
            if (zoneTriggered[player.playerIndex]) {
                return;
            }
            player.rrHUD.DisplayTooFarFromTrackMessage();
            entryLocation = GetComponent<Collider>().ClosestPointOnBounds(other.transform.position);
            // Cleared here so ReturnToTrack can tell whether the pause menu option was chosen
            // during the wait.
            PauseMenu.PutMeBackOnTheTrackHasBeenClicked = false;
            StartCoroutine(ReturnToTrack(actorUnchangingElements.myBikeScript.ActorController.AssociatedActor.AssociatedPlayer));
            zoneTriggered[player.playerIndex] = true;
            playerWaitingHere[player.playerIndex] = true;
        }
    }

    IEnumerator ReturnToTrack(RRPlayer player) {
        if (player != null && player.actor != null) {
            yield return new WaitForSeconds(timeToWaitBeforeRespawnOnTrack);
            playerWaitingHere[player.playerIndex] = false;
            // At the start of an online race the player is only released, not moved.
            if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE) {
                zoneTriggered[player.playerIndex] = false;
                yield break;
            }
            if (player.actor.IsParticipantRRActuated && !PauseMenu.PutMeBackOnTheTrackHasBeenClicked) {
                player.actor.Bike.PutThisBikerBackOnTheTrack(false, entryLocation);
                zoneTriggered[player.playerIndex] = false;
            }
            else {
                PauseMenu.PutMeBackOnTheTrackHasBeenClicked = false;
                zoneTriggered[player.playerIndex] = false;
            }
        }
    }

    /// <summary>
    /// Coroutines stop with the object, so without this a player mid-wait would stay flagged and be
    /// ignored by every zone.
    /// </summary>
    void OnDestroy() {
        for (int i = 0; i < playerWaitingHere.Length; i++) {
            if (playerWaitingHere[i]) {
                zoneTriggered[i] = false;
            }
        }
    }
}
