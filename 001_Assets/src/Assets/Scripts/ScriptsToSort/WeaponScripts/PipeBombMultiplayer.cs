/*
 * Keeps a dropped pipe bomb's position consistent between server and clients. When the bomb is
 * dropped, the ClientRpc sets up each copy: on clients it launches an invisible physics copy and
 * corrects its fuse for latency, then it hands the object to the owner's pipe bomb combat
 * controller, marks it as the server pipe bomb and opens the sync window. During that window
 * FixedUpdate has the server write the position into a SyncVar every 0.2 seconds and clients copy
 * it back. Copies not marked as the server bomb instead ease toward the transform they follow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;


public partial class PipeBombMultiplayer : RRNetworkBehaviour {

    /// <summary>
    /// Written only where NetworkServer is active and read by the other copies marked as the server
    /// pipe bomb.
    /// </summary>
    [SyncVar]
    Vector3 syncPosition;

    public bool startUpdatingLocation = false;
    public float timeLocationStartedUpdating = 0;
    /// <summary>
    /// Seconds after timeLocationStartedUpdating during which syncing runs; after that FixedUpdate
    /// returns early for server pipe bombs.
    /// </summary>
    float timeToKeepUpdatingLocation = 5;

    /// <summary>
    /// Throttles SyncVar writes so the position is sent at most every 0.2 seconds rather than every
    /// physics step.
    /// </summary>
    float timeBetweenUpdates = .2f;
    float previousUpdateTime = 0;

    public Transform serverPipebombToFollow;

    public bool isServerPipebomb = false;

    void Start () {

        if (OnlineMultiplayerController.onlineModeOn == true) {
            enabled = true;
        }
	}

    void FixedUpdate () {
        if (isServerPipebomb == false) {
            if (serverPipebombToFollow != null) {
                // Following starts 0.6 seconds after timeLocationStartedUpdating. Lerp by
                // Time.deltaTime closes only part of the gap each step: with a 0.02 step the copy
                // moves 2% of the way, so it eases rather than snaps.
                if (Time.time - timeLocationStartedUpdating > 0.6f) {
                    gameObject.transform.position = Vector3.Lerp(transform.position, serverPipebombToFollow.position, Time.deltaTime);
                }
            }
        }
        else {

            if (startUpdatingLocation == false) {
                return;
            }
            if (Time.time - timeLocationStartedUpdating > timeToKeepUpdatingLocation) {
                return;
            }
            if (NetworkServer.active == true) {
                if (Time.time - previousUpdateTime > timeBetweenUpdates) {
                    syncPosition = transform.position;
                    previousUpdateTime = Time.time;
                }
            }

            else {
                // Clients snap straight to the last synced value, so their motion steps at the 0.2
                // second update rate.
                transform.position = syncPosition;
            }
        }
    }

    [ClientRpc]
    public void RpcDropPipebombOnClientComputers(Vector3 velocityForPipeBomb, NetworkInstanceId playerNetID, float timeLeftOnFuse) {
        // The client copy moves at the server's velocity with gravity off, and its mesh is hidden
        // only when a Rigidbody is found.
        if (OnlineMultiplayerController.Instance.thisComputerIsServer == false) {
            gameObject.GetComponentInChildren<Collider>().enabled = true;
            Rigidbody rb = gameObject.GetComponentInChildren<Rigidbody>();
            if (rb) {
                rb.useGravity = false;
                rb.velocity = velocityForPipeBomb;
                rb.interpolation = RigidbodyInterpolation.Interpolate;
                var meshRenderer = gameObject.GetComponent<MeshRenderer>();

                //actual copies of the pipe bomb are permanently invisible
                meshRenderer.enabled = false;
            }
        }
    
        // A client whose local player is not yet set up discards the bomb.
        if(OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp == false &&
            OnlineMultiplayerController.Instance.thisComputerIsServer == false)
        {
            Destroy(gameObject);
            return;
        }
        

        // A missing owner object or RRActor destroys the copy and calls RRUtility.ErrorPause.
        GameObject myLocalPlayer = ClientScene.FindLocalObject(playerNetID);
        if (myLocalPlayer == null) {
            Destroy(gameObject);
            RRUtility.ErrorPause();
            return;
        }

        RRActor playerScript = myLocalPlayer.GetComponent<RRActor>();
        if (playerScript == null) {
            Destroy(gameObject);
            RRUtility.ErrorPause();
            return;
        }

        // Returns without destroying while the owner's controller is unset, so syncing never
        // starts for this copy.
        if (playerScript.myMultiplayerActorControllerScript == null) {
            return;
        }
        if (playerScript.myMultiplayerActorControllerScript.actorHasBeenSetup == false ) {
            return;
        }

        PlayerPipeBombCombatController playerCombatScript = playerScript.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerPipeBombCombatController>();

        if (playerCombatScript == null) {
            Debug.Log("playerCombatScript is null");
            Destroy(gameObject);
            return;
        }

        if (playerScript.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) {
            playerCombatScript.Online_DropPipebombOnMultiplayerClients();
        }

        PipebombAndC4CountDownAndFuse pipeBombExplosiveScript = gameObject.GetComponent<PipebombAndC4CountDownAndFuse>();
        if (OnlineMultiplayerController.Instance.thisComputerIsServer== false) {
            //need to hack this together based on online info
            //hacking the bomb to get the initializing variables
            pipeBombExplosiveScript.parentWeapon = playerScript.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<DroppableExplosiveWeapon>();
            // Latency is taken off the server's remaining fuse: 3 left with 0.25 latency gives
            // 2.75, while a latency of 4 clamps the fuse to 0.
            timeLeftOnFuse -= OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
            if (timeLeftOnFuse < 0) {
                timeLeftOnFuse = 0;
            }
            pipeBombExplosiveScript.remainingTimeOnCountdown = timeLeftOnFuse;
        }


        if (playerCombatScript != null) {
            playerCombatScript.Online_NotifyCurrentCopyOfPhysicalWeaponInHandOfPipebombToFollow(gameObject);
        }
        else {
            Debug.Log("playerCombatScript is null");
            return;
        }

        // Set after the combat controller has received the object, so FixedUpdate's sync branch
        // only runs on a bomb that finished setup.
        isServerPipebomb = true;

        //now need to notify the local client to start updating their position
        //velocity for pipebomb doesn't need to be synced
        startUpdatingLocation = true;
        timeLocationStartedUpdating = Time.time;
    }

    public void DestroyPipebombSoon() {
        StartCoroutine(DestroyOnlinePipebombInAFewSeconds());
    }

    IEnumerator DestroyOnlinePipebombInAFewSeconds() {
        // NetworkServer.Destroy removes the object on the server and its clients after this
        // five-second wait.
        yield return new WaitForSeconds(5);
        NetworkServer.Destroy(gameObject);
    }
}
