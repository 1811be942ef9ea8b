/*
 * Rewards a player bike that leaves this trigger still riding with nitro, a popup and a sound, and
 * reports the close pass to the online stats when online.
 */
using BradaNo.Tools;
using UnityEngine;

public class ClosePassCarBoostZone : MonoBehaviour {

    private float NitroToAward {
        // Online awards scale by the local rider's class nitro gain and round down, so 10 times
        // 1.25 gives 12; offline uses the flat value.
        get { return OnlineMultiplayerController.onlineModeOn ? Mathf.Floor(Manager<RROverseer>.Instance.GeneralData.OnlineNitroAwardForClosePassZone * OnlineMultiplayerController.Instance.localActorOnThisComputer.RiderAttributes.onlineClassBonuses.nitroGain) : Manager<RROverseer>.Instance.GeneralData.NitroAwardForClosePassZone; }
    }

    void OnTriggerExit(Collider other) {
        if (other.attachedRigidbody != null) {
            // The bike is looked up on the collider's attached rigidbody, so colliders without one
            // are ignored.
            RRBike rrBike = other.attachedRigidbody.GetComponent<RRBike>();
            if (rrBike != null && rrBike.AssociatedActor.IsPlayer && !rrBike.IsKnockedOffBike) {
                if (OnlineMultiplayerController.onlineModeOn) {
                    // Online, only the locally controlled actor that has not finished the race is
                    // rewarded.
                    if (rrBike.AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) return;
                    if (rrBike.AssociatedActor.myMultiplayerActorControllerScript.syncFinishedRace) return;
                    OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdAddCloseCarPass();
                }
                ((PlayerStats)rrBike.AssociatedActor.actorStats).AddToNitro(NitroToAward);
                PopupNumberCanvas.CreateNewPopup(rrBike.AssociatedActor.VehicleTransform.TransformPoint(new Vector3(0.2f, 1.125f, 0f)), rrBike.AssociatedActor, "Close call! +" + NitroToAward, PopupNumberCanvas.nitroPopupColor, false, 0f);
                Manager<RROverseer>.Instance.nitroPickupAudio.Play();
            }
        }
    }
}
