/*
 * Swaps a player's camera-wide rain for this zone's local rain while the player's bike is inside,
 * offline only. A static per-player-index count, shared by all rain zones, lets overlapping zones
 * hand over: the camera rain returns only when the count reaches zero. The zone rain switches off
 * 1.5 seconds after that exit, or at once if the camera stops using rain.
 */
using System.Collections;
using UnityEngine;

public class RainZone : MonoBehaviour {

    [SerializeField]
    private GameObject myRain;
    /// <summary>
    /// Indexed by player index, so it holds up to four players.
    /// </summary>
    static int[] zoneCount = new int[4];

    void OnTriggerEnter(Collider collider) {
        if (OnlineMultiplayerController.onlineModeOn) return;
        RRBike bike = collider.GetComponent<RRBike>();
        if (bike != null && bike.IsRRBikeRRActuated && bike.AssociatedActor.IsPlayer) {
            RRPlayer player = bike.AssociatedActor.AssociatedPlayer;
            RRCamera playerCam = player.rrCamera;
            if (playerCam.Settings.usingRain) {
                // Counted only when the camera uses rain, and exit checks the same setting before
                // decrementing.
                zoneCount[player.playerIndex]++;
                if (playerCam.RainParticleSys != null) playerCam.RainParticleSys.SetActive(false);
                myRain.gameObject.SetActive(true);
            }
        }
    }

    void OnTriggerStay(Collider collider) {
        if (OnlineMultiplayerController.onlineModeOn) return;
        RRBike bike = collider.GetComponent<RRBike>();
        if (bike != null && bike.IsRRBikeRRActuated && bike.AssociatedActor.IsPlayer) {
            RRPlayer player = bike.AssociatedActor.AssociatedPlayer;
            RRCamera playerCam = player.rrCamera;
            if (!playerCam.Settings.usingRain) {
                myRain.gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerExit(Collider collider) {
        if (OnlineMultiplayerController.onlineModeOn) return;
        RRBike bike = collider.GetComponent<RRBike>();
        if (bike != null && bike.AssociatedActor.IsPlayer && bike.IsRRBikeRRActuated) {
            RRPlayer player = bike.AssociatedActor.AssociatedPlayer;
            RRCamera playerCam = player.rrCamera;
            if (playerCam.Settings.usingRain) {
                zoneCount[player.playerIndex]--;
                // With two overlapping zones the count goes from 2 to 1 on the first exit, leaving
                // rain alone, and reaches 0 on the second.
                if (zoneCount[player.playerIndex] == 0) {
                    if (playerCam.RainParticleSys != null) playerCam.RainParticleSys.SetActive(true);
                    StartCoroutine(DeactivateRain());
                }
            }
        }
    }
    IEnumerator DeactivateRain() {
        yield return new WaitForSeconds(1.5f);
        myRain.gameObject.SetActive(false);
    }
}
