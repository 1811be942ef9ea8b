/*
 * Keeps networked bikes in step across machines using UNET SyncVars, Commands and a ClientRpc. The
 * owning player's FixedUpdate samples its own rigidbody and sends changed position, velocity and
 * turning rate through Commands, which reject non-finite values before writing SyncVars that the
 * server replicates. Every other copy of that bike dead-reckons a target point from those SyncVars
 * plus latency and turn rate. It then steers toward that point with force and velocity lerps, or
 * lerps or snaps when the gap is large. On a server that is not the host, only the trigger-box
 * rigidbody is driven. Update smooths remote gun aim and disconnects the local player after
 * sustained high ping, and OnGUI draws name labels.
 */
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettings(channel = 1, sendInterval = 0.033f)]
public partial class Player_SyncPosition : RRNetworkBehaviour
{
    /// <summary>
    /// Written on the server by CmdSendMyPositionToServer and read by remote copies as the base
    /// point for dead reckoning.
    /// </summary>
    [SyncVar]
    public Vector3 syncPosition;

    [SyncVar]
    public Vector3 syncVelocity;

    /// <summary>
    /// Latency in seconds; Update multiplies it by 1000 to compare against the millisecond kick
    /// threshold.
    /// </summary>
    [SyncVar]
    public float syncLatencyOnThisComputer;

    /// <summary>
    /// Signed angle in degrees between the owner's last two horizontal movement steps, set locally
    /// by CalculateRateIAmTurning and pushed to the server only when it changes by more than 0.02.
    /// </summary>
    [SyncVar]
    public float syncRateThisBikeIsTurningOnOwnersComputer;

    [SyncVar]
    public bool syncThisBikeBelongsToServerComputer;

    /// <summary>
    /// Last position and velocity sent to the server, so a Command goes out only when the value has
    /// moved on enough.
    /// </summary>
    private Vector3 previousPosition = Vector3.zero;

    private Vector3 previousVelocity = Vector3.zero;

    /// <summary>
    /// Seconds the local bike must stay at or above 45 units per second before the correction timer
    /// reaches zero.
    /// </summary>
    private float howLongToGoFastBeforeSendingDistance = 0.5f;

    public Transform myTransform;

    public Rigidbody myRigidbody;

    public Renderer myRenderer;

    /// <summary>
    /// Network.time at which syncPosition was last seen to change, used to age the last sync for
    /// dead reckoning.
    /// </summary>
    private double timeOfLastPositionSync;

    /// <summary>
    /// Seconds of continuous high ping allowed before the kick, and the millisecond level that
    /// counts as high.
    /// </summary>
    private int timeYourPingHasToBeHighBeforeYouGetKicked = 30;

    private int howHighPingMustBeToGetKicked = 250;

    public RRActor AssociatedActor;

    /// <summary>
    /// Copy of syncPosition from the previous step, compared each FixedUpdate to detect a newly
    /// arrived sync.
    /// </summary>
    private Vector3 previousSyncPosition;

    private double timeSinceLastPositionUpdate;

    /// <summary>
    /// Toggled with the "[" key in the editor; while set, the local bike is driven forward at 65
    /// units per second.
    /// </summary>
    private bool testMakeBikeMoveForward;

    /// <summary>
    /// While set, FixedUpdate calls LerpToPosition instead of the normal sync until the bike is
    /// within 7 units or over 180 units away.
    /// </summary>
    private bool isLerpingToPlayerPosition;

    public MultiplayerActorController myMultiplayerActorControllerScript;

    /// <summary>
    /// Multiplied by Time.deltaTime, so in LerpToPosition each step closes about 4% of the gap at a
    /// 0.02 second step.
    /// </summary>
    private int lerpRateForPositionDesync = 2;

    /// <summary>
    /// Sliding window of the local bike's last three rigidbody positions, used to compute the
    /// turning rate.
    /// </summary>
    private System.Collections.Generic.List<Vector3> lastThreePositionsOfMyBike;

    public int forceMultiplier;

    public RRBike myRRBikeScript;

    public Player_SyncRotation myPlayer_SyncRotationScript;

    public bool turnOffPositionSync;

    public Rigidbody enemyBikePositionTriggerBoxRigidbody;

    /// <summary>
    /// Squared distance to the local player's bike, refreshed in Update for remote bikes and used
    /// by OnGUI to hide labels beyond 300 units.
    /// </summary>
    private float sqrMagnitudeDistanceBetweenThisPlayerAndLocalPlayer;

    private float timerToGetKickedWithHighPing;

    /// <summary>
    /// Turning rate last sent with CmdSendMyTurningRateToServer.
    /// </summary>
    private float previousRateTurningOnThisComputer;

    public float timerForHowLongIMustBeMovingFastBeforeISendDistanceForCorrection;

    /// <summary>
    /// These four flags pull the target point to the centre of the left or right trigger box in
    /// SyncBikePositionAndVelocity, and they soften the correction force in
    /// AddForceToMoveBikeCloserToRealPosition.
    /// </summary>
    public bool bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnMyComputer;

    public bool bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnMyComputer;

    public bool bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnHisComputer;

    public bool bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnHisComputer;

    /// <summary>
    /// Dead-reckoned offset from syncPosition, written by
    /// FigureOutPositionToAimForWithDeadReckoning and read later in the same step by
    /// SyncVelocityOfBike to scale its rotation.
    /// </summary>
    private Vector3 velocityPlusLatencyAdditionWithRotationBasedOnHowClientIsTurning;

    public float lerpRateForVelocity;

    public float rotationFactor;

    /// <summary>
    /// Set by BikeWasKicked; while true, SyncBikePositionAndVelocity skips force and velocity
    /// correction for nearby gaps.
    /// </summary>
    public bool bikeWasKickedRecently;

    /// <summary>
    /// Aim targets stored by RpcTellClientsNewGunPosition, and the smoothed values that Update
    /// moves toward them.
    /// </summary>
    private bool currentAimOnLeftHemi;

    private float aimXValue;

    private float aimYValue;

    private float currentAimXValue;

    private float currentAimYValue;

    /// <summary>
    /// Does nothing outside online mode, so the fields set here stay at their defaults offline.
    /// </summary>
    private void Start()
    {
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            return;
        }
        myMultiplayerActorControllerScript = base.gameObject.GetComponent<MultiplayerActorController>();
        forceMultiplier = 11;
        lerpRateForVelocity = 16f;
        rotationFactor = 4f;
        syncLatencyOnThisComputer = 0f;
        lastThreePositionsOfMyBike = new System.Collections.Generic.List<Vector3>();
        sqrMagnitudeDistanceBetweenThisPlayerAndLocalPlayer = 0f;
        // Marks the bike as the server's own only on the machine that is both an active server and
        // this bike's owner.
        if (NetworkServer.active && base.isLocalPlayer)
        {
            syncThisBikeBelongsToServerComputer = true;
        }
        // Starts the high-ping countdown at the full 30 seconds.
        timerToGetKickedWithHighPing = timeYourPingHasToBeHighBeforeYouGetKicked;
    }

    /// <summary>
    /// Runs once per frame for remote gun smoothing, distance tracking and the high-ping kick,
    /// while physics sync is left to FixedUpdate.
    /// </summary>
    private void Update()
    {
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            return;
        }

		if (Application.isEditor && base.isLocalPlayer && Input.GetKeyDown ("["))
        {
            testMakeBikeMoveForward = (testMakeBikeMoveForward) ? false : true;
        }

        // Only remote bikes measure their distance to the local player, since OnGUI uses it to
        // hide far-away labels.
        if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp && !base.isLocalPlayer &&
            myTransform != null && OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTransform != null)
        {
            Vector3 distanceToLocalPlayerVector = (myTransform.position - OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTransform.position);
            sqrMagnitudeDistanceBetweenThisPlayerAndLocalPlayer = distanceToLocalPlayerVector.sqrMagnitude;
        }
        // Once the local player is set up, a missing rigidbody stops the rest of Update.
        if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp && myRigidbody == null)
        {
            return;
        }

        //smoothly moves aiming of enemy guns toward their last synced aim
        if (!base.isLocalPlayer && (!OnlineMultiplayerController.Instance.thisComputerIsServer || OnlineMultiplayerController.Instance.serverComputerIsHost))
        {
            // Each frame moves 20% of the remaining gap toward the synced aim, so from 0 toward 1
            // the values run 0.2, 0.36, 0.488 and so on. The animator is updated only while a gap
            // of more than 0.01 remains.
            bool gunNeedsToMoveVisually = false;
            if (Mathf.Abs(currentAimXValue - aimXValue) > 0.01f)
            {
                currentAimXValue = Mathf.Lerp(currentAimXValue, aimXValue, 0.2f);
                gunNeedsToMoveVisually = true;
            }
            if (Mathf.Abs(currentAimYValue - aimYValue) > 0.01f)
            {
                currentAimYValue = Mathf.Lerp(currentAimYValue, aimYValue, 0.2f);
                gunNeedsToMoveVisually = true;
            }

            if (gunNeedsToMoveVisually)
            {
                AssociatedActor.RiderAnim.SetGunAimDirectionForAIControlledActors(currentAimOnLeftHemi, currentAimXValue, currentAimYValue);
            }
        }

        //kick if your ping is too high to sustain a smooth multiplayer experience
        if (base.isLocalPlayer && !Application.isEditor)
        {
            // An open video options menu keeps resetting the countdown, so time spent there never
            // counts toward the kick.
            if (GUIManager.VideoOptionsMenu.isActiveAndEnabled)
            {
                timerToGetKickedWithHighPing = timeYourPingHasToBeHighBeforeYouGetKicked;
            }

			float latencyInMS = (syncLatencyOnThisComputer * 1000f);

            // Any frame with latency under 250 ms resets the countdown, so only about 30 unbroken
            // seconds at 250 ms or more lead to the disconnect. A latency of 0.25 gives 250 ms,
            // which counts as high.
            if (latencyInMS < howHighPingMustBeToGetKicked)
            {
                timerToGetKickedWithHighPing = timeYourPingHasToBeHighBeforeYouGetKicked;
            }
            timerToGetKickedWithHighPing -= Time.deltaTime;
            // The flags are set before DisconnectFromServer so the controller can tell this
            // deliberate ping-out from other disconnects.
            if (timerToGetKickedWithHighPing <= 0)
            {
                OnlineMultiplayerController.playerWasDisconnectedIntentionally = true;
                OnlineMultiplayerController.justPingedOutOfOnlineGame = true;
                Debug.Log ("server disconnected you for high ping");
                OnlineMultiplayerController.Instance.DisconnectFromServer();
            }
        }
    }

    /// <summary>
    /// Splits by role. The owner sends its physics state, remote copies on clients or a host steer
    /// their rigidbody, and a server that is not the host only steers the trigger-box copy.
    /// </summary>
    private void FixedUpdate()
    {
        if (!myMultiplayerActorControllerScript.actorHasBeenSetup)
        {
            return;
        }
        //sends my position and velocity to server if you're the local player
        if (base.isLocalPlayer)
        {
            if (testMakeBikeMoveForward)
            {
                myRigidbody.velocity = new Vector3(0f, 0f, 65f);
            }
            
            // Once a fourth position is added the oldest is dropped, so the turning rate is first
            // computed on the fourth physics step and on every step after that.
            lastThreePositionsOfMyBike.Add(myRigidbody.position);
            if (lastThreePositionsOfMyBike.Count > 3)
            {
                lastThreePositionsOfMyBike.RemoveAt(0);
                CalculateRateIAmTurning();
            }

            //checks velocity (since I have an errored copy of myself also running on clients)
            if (Vector3.SqrMagnitude(myRigidbody.velocity - previousVelocity) > 0.01f)
            {
                // A change with squared magnitude over 0.01, which is more than 0.1 units per
                // second, triggers a send; smaller changes are not sent.
                CmdSendMyVelocityToServer(myRigidbody.velocity);
                previousVelocity = myRigidbody.velocity;
            }

            //checks position (since I have an errored copy of myself also running on clients)
            if (Vector3.SqrMagnitude(myRigidbody.position - previousPosition) > 0.01f)
            {
                // Same 0.1 unit threshold for position, which limits Commands while the bike is at
                // rest.
                CmdSendMyPositionToServer(myRigidbody.position);
                previousPosition = myRigidbody.position;
            }

            if (Mathf.Abs(previousRateTurningOnThisComputer - syncRateThisBikeIsTurningOnOwnersComputer) > 0.02f)
            {
                CmdSendMyTurningRateToServer(syncRateThisBikeIsTurningOnOwnersComputer);
                previousRateTurningOnThisComputer = syncRateThisBikeIsTurningOnOwnersComputer;
            }

            //timer to determine when it's okay to teleport clients when it takes too long to sync up with the server/clients for local player/params to SyncBikePositionAndVelocity
            if (myRigidbody.velocity.sqrMagnitude < 2025f)
            {
                // 2025 is 45 squared, so any step below 45 units per second resets the timer to
                // 0.5 seconds. At or above that speed it counts down and is clamped at zero.
                timerForHowLongIMustBeMovingFastBeforeISendDistanceForCorrection = howLongToGoFastBeforeSendingDistance;
            }
            timerForHowLongIMustBeMovingFastBeforeISendDistanceForCorrection -= Time.fixedDeltaTime;
            if (timerForHowLongIMustBeMovingFastBeforeISendDistanceForCorrection < 0f)
            {
                timerForHowLongIMustBeMovingFastBeforeISendDistanceForCorrection = 0f;
            }
        }
        //have server/clients sync the position of their copies of my bike that are affected by their triggerbox-based sync when my bike is more than x units away from where it should theoretically be
        else
        {
            //This section syncs the player manually controlled bike on both clients (if the local player) and the server
            //or the player controlled bike on a the server when it's not the local player
            if (!base.isLocalPlayer && (!OnlineMultiplayerController.Instance.thisComputerIsServer || OnlineMultiplayerController.Instance.serverComputerIsHost))
            {
                //if the player is not in control of the rigidbody their syncing to, we gotta do this:
                if (syncPosition != previousSyncPosition)
                {
                    // The time of arrival is taken when a new syncPosition is seen, so
                    // timeSinceLastPositionUpdate measures how stale the sync is.
                    timeOfLastPositionSync = Network.time;
                    previousSyncPosition = syncPosition;
                }
                timeSinceLastPositionUpdate = (Network.time - timeOfLastPositionSync);

                if (isLerpingToPlayerPosition)
                {
                    LerpToPosition();
                }
                else
                {
                    if(OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE)
                    {
                        // At the start of the race, remote bikes are placed directly on the synced
                        // state instead of being predicted or steered.
                        myTransform.position = syncPosition;
                        myRigidbody.velocity = syncVelocity;
                    }
                    else
                    {
                        SyncBikePositionAndVelocity();
                    }
                }
            }
            else //when the server syncs positions for their trigger box copies of clients for accurate in-game collisions
            {
                if(OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE)
                {
                    enemyBikePositionTriggerBoxRigidbody.transform.position = syncPosition;
                    enemyBikePositionTriggerBoxRigidbody.velocity = syncVelocity;
                }
                else
                {
                    // The server drives only its trigger-box copy, and it uses the same
                    // dead-reckoned target as the clients.
                    Vector3 positionToAimForWithLatencyFactorIncluded = FigureOutPositionToAimForWithDeadReckoning();
                    Vector3 boxColliderDistanceToRealPosition = positionToAimForWithLatencyFactorIncluded - enemyBikePositionTriggerBoxRigidbody.position;

                    //figure out distance between real value and collider value and if its too far apart, snap it to the synced position
                    int minSqrMagnitudeBeforeAddForceOnClient = 2500;
                    float sqrMagnitudeBoxCollider = boxColliderDistanceToRealPosition.sqrMagnitude;
                    // 2500 is 50 squared, so a gap of more than 50 units snaps the box to the raw
                    // sync, and smaller gaps are lerped.
                    if (sqrMagnitudeBoxCollider > minSqrMagnitudeBeforeAddForceOnClient)
                    {
                        enemyBikePositionTriggerBoxRigidbody.transform.position = syncPosition;
                        enemyBikePositionTriggerBoxRigidbody.velocity = syncVelocity;
                    }
                    else
                    {
                        // Position moves Time.deltaTime of the gap per step, about 2% at 0.02
                        // seconds, while velocity moves 16 times faster.
                        enemyBikePositionTriggerBoxRigidbody.position = Vector3.Lerp(enemyBikePositionTriggerBoxRigidbody.position, positionToAimForWithLatencyFactorIncluded, Time.deltaTime);
                        enemyBikePositionTriggerBoxRigidbody.velocity = Vector3.Lerp(enemyBikePositionTriggerBoxRigidbody.velocity, syncVelocity, lerpRateForVelocity * Time.fixedDeltaTime);
                    }
                }

                // The main rigidbody on this server is held still, and only the trigger box tracks
                // the player.
                myRigidbody.velocity = new Vector3(0f, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Runs on the server when called by the owner. A non-finite vector is dropped so it never
    /// reaches the SyncVar or the other clients.
    /// </summary>
    [Command]
    private void CmdSendMyVelocityToServer(Vector3 velocity)
    {
        if (!IsFiniteVector(velocity))
        {
            return;
        }
        syncVelocity = velocity;
    }

    [Command]
    private void CmdSendMyTurningRateToServer(float turningRate)
    {
        if (!IsFiniteFloat(turningRate))
        {
            return;
        }
        syncRateThisBikeIsTurningOnOwnersComputer = turningRate;
    }
    
    [Command]
    private void CmdSendMyPositionToServer(Vector3 position)
    {
        if (!IsFiniteVector(position))
        {
            return;
        }
        syncPosition = position;
    }

    /// <summary>
    /// False for NaN and for either infinity; the Commands use it to screen incoming values.
    /// </summary>
    private static bool IsFiniteFloat(float value)
    {
        return !float.IsNaN(value) && !float.IsInfinity(value);
    }

    private static bool IsFiniteVector(Vector3 value)
    {
        return IsFiniteFloat(value.x) && IsFiniteFloat(value.y) && IsFiniteFloat(value.z);
    }

    /// <summary>
    /// Sets the flag and hands its reset method and 0.5 to SmartInvoke. While the flag is set, the
    /// correction force drops to 2 and velocity sync is skipped.
    /// </summary>
    public void TurnOffSyncingPositionAfterCollision()
    {
        turnOffPositionSync = true;
        SmartInvoke(TurnPositionSyncBackOnAfterCollision, 0.5f);
    }
    void TurnPositionSyncBackOnAfterCollision()
    {
        turnOffPositionSync = false;
    }

    /// <summary>
    /// Must call FigureOutPositionToAimForWithDeadReckoning first, because SyncVelocityOfBike reads
    /// the offset it stores.
    /// </summary>
    private void SyncBikePositionAndVelocity()
    {
        //get position
        Vector3 positionToAimForWithLatencyFactorIncluded = FigureOutPositionToAimForWithDeadReckoning();
        if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            // The trigger-box centre replaces the target only when both this bike and the local
            // player's bike are faster than 30 units per second, since 30f * 30f is 900 in squared
            // speed.
            if (bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnMyComputer || bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnHisComputer)
            {
                if (myRigidbody.velocity.sqrMagnitude > 30f * 30f)
                {
                    if (OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike.Rigidbody.velocity.sqrMagnitude > 30f * 30f)
                    {
                        positionToAimForWithLatencyFactorIncluded = OnlineMultiplayerController.Instance.leftTriggerBox.transform.position;
                    }
                }
            }
            else if (bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnMyComputer || bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnHisComputer)
            {
                if (myRigidbody.velocity.sqrMagnitude > 30f * 30f)
                {
                    if (OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike.Rigidbody.velocity.sqrMagnitude > 30f * 30f)
                    {
                        positionToAimForWithLatencyFactorIncluded = OnlineMultiplayerController.Instance.rightTriggerBox.transform.position;
                    }
                }
            }
        }

        //determine the vector from the player's position and the position to aim for
        Vector3 vectorFromBikesCurrentLocationToThePositionToAimFor = positionToAimForWithLatencyFactorIncluded - myRigidbody.position;
        // Beyond 50 units the bike is lerped or teleported, and within it the bike is steered by
        // force.
        int minSqrMagnitudeForTeleport = 2500;
        float vectorFromBikesCurrentLocationToThePositionToAimForSqrMagnitude = vectorFromBikesCurrentLocationToThePositionToAimFor.sqrMagnitude;
        if(vectorFromBikesCurrentLocationToThePositionToAimForSqrMagnitude > minSqrMagnitudeForTeleport)
        {
            LerpOrTeleportClientIfPositionIsTooFarAway(vectorFromBikesCurrentLocationToThePositionToAimForSqrMagnitude, positionToAimForWithLatencyFactorIncluded);
        }
        else
        {
            //if the client hasn't been kicked recently, sync their bike
            if (bikeWasKickedRecently == false)
            {
                // Force is applied first and the velocity lerp second, and both are skipped while
                // bikeWasKickedRecently is set.
                AddForceToMoveBikeCloserToRealPosition(vectorFromBikesCurrentLocationToThePositionToAimFor, vectorFromBikesCurrentLocationToThePositionToAimForSqrMagnitude, positionToAimForWithLatencyFactorIncluded);
                if (turnOffPositionSync == false)
                {
                    SyncVelocityOfBike();
                }
            }
        }
    }

    /// <summary>
    /// Needs exactly three stored positions. It compares the step from the first to the second with
    /// the step from the second to the third.
    /// </summary>
    void CalculateRateIAmTurning()
    {
        Vector3 previousPositionLessCurrent = lastThreePositionsOfMyBike[1] - lastThreePositionsOfMyBike[0];
        Vector3 currentPositionLessForward = lastThreePositionsOfMyBike[2] - lastThreePositionsOfMyBike[1];

        // Height is zeroed so that only turning in the horizontal plane counts, and jumps or
        // slopes do not add to the angle.
        previousPositionLessCurrent.y = 0;
        currentPositionLessForward.y = 0;

        syncRateThisBikeIsTurningOnOwnersComputer = Vector3.Angle(previousPositionLessCurrent, currentPositionLessForward);

        // Angles above 5 degrees or below 0.02 degrees are treated as no turn and give 0.
        if (Mathf.Abs(syncRateThisBikeIsTurningOnOwnersComputer) > 5f || Mathf.Abs(syncRateThisBikeIsTurningOnOwnersComputer) < 0.02f)
        {
            syncRateThisBikeIsTurningOnOwnersComputer = 0f;
            return;
        }
        // The sign of the cross product's y component marks which way the bike turns, and a
        // negative y gives a negative rate.
        Vector3 cross = Vector3.Cross(previousPositionLessCurrent, currentPositionLessForward);
        if (cross.y < 0)
        {
            syncRateThisBikeIsTurningOnOwnersComputer = -syncRateThisBikeIsTurningOnOwnersComputer;
        }
    }

    /// <summary>
    /// Predicts where the owner's bike is now. Velocity times the age of the sync is added to
    /// velocity times latency, rotated about the vertical axis, and added to syncPosition.
    /// </summary>
    private Vector3 FigureOutPositionToAimForWithDeadReckoning()
    {
        //dist = rate * timeSinceLastUpdate
        Vector3 deltaPositionSinceLastSync = syncVelocity * (float)timeSinceLastPositionUpdate;

        // A sync older than one second is not extrapolated, and the raw syncPosition is returned.
        if (timeSinceLastPositionUpdate > 1)
        {
            return syncPosition;
        }

        Vector3 additionBasedOnLatencyThenCamping;
        // The server adds only this bike's latency, while a client adds both this bike's latency
        // and its own local player's, since data from the owner passes through the server to reach
        // it.
        if (OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            additionBasedOnLatencyThenCamping = syncVelocity * syncLatencyOnThisComputer;
        }
        else if(OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            float syncLatencyOnLocalPlayersComputer = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
            additionBasedOnLatencyThenCamping = syncVelocity * (syncLatencyOnThisComputer + syncLatencyOnLocalPlayersComputer);
        }
        else
        {
            additionBasedOnLatencyThenCamping = new Vector3(0f, 0f, 0f);
        }
        velocityPlusLatencyAdditionWithRotationBasedOnHowClientIsTurning = deltaPositionSinceLastSync + additionBasedOnLatencyThenCamping;
        // Example: syncVelocity (0,0,20), a sync 0.1 seconds old and a latency of 0.05 on the
        // server give an offset of 2 + 1 = 3 units forward. A turn rate of 2 then rotates it by 6
        // degrees.
        velocityPlusLatencyAdditionWithRotationBasedOnHowClientIsTurning = (Quaternion.AngleAxis(((syncRateThisBikeIsTurningOnOwnersComputer) * 3f), Vector3.up) * velocityPlusLatencyAdditionWithRotationBasedOnHowClientIsTurning);
        
        Vector3 positionToAimFor = syncPosition + velocityPlusLatencyAdditionWithRotationBasedOnHowClientIsTurning;
        return positionToAimFor;
    }

    /// <summary>
    /// Chooses between an instant snap and a gradual lerp once SyncBikePositionAndVelocity finds a
    /// gap of more than 50 units.
    /// </summary>
    void LerpOrTeleportClientIfPositionIsTooFarAway(float distanceSqrMagnitude, Vector3 positionToAimFor)
    {
        if (OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE)
        {
            return;
        }

        // no lerping to player position if player is very far away
        if (distanceSqrMagnitude > 200f * 200f + 1f)
        {
            // Gaps of more than about 200 units snap the bike and its trigger box at once, whether
            // the bike is visible or not.
            myRigidbody.position = positionToAimFor;
            myRigidbody.velocity = syncVelocity;
            enemyBikePositionTriggerBoxRigidbody.transform.position = positionToAimFor;
            enemyBikePositionTriggerBoxRigidbody.velocity = syncVelocity;
        }
        //lerp once before making direct corrections
        else if (myRenderer.isVisible)
        {
            // A visible bike is lerped so the correction is not seen as a jump, while a bike off
            // screen is snapped below.
            isLerpingToPlayerPosition = true;
        }
        else
        {
            myRigidbody.position = positionToAimFor;
            myRigidbody.velocity = syncVelocity;
            enemyBikePositionTriggerBoxRigidbody.transform.position = positionToAimFor;
            enemyBikePositionTriggerBoxRigidbody.velocity = syncVelocity;
        }
    }

    void LerpToPosition()
    {
        Vector3 positionToAimFor = FigureOutPositionToAimForWithDeadReckoning();
        // Both rigidbodies are pulled toward the freshly predicted point, and their velocities are
        // set straight to the synced one.
        myRigidbody.position = Vector3.Lerp(myRigidbody.position, positionToAimFor, Time.deltaTime * lerpRateForPositionDesync);
        myRigidbody.velocity = syncVelocity;

        enemyBikePositionTriggerBoxRigidbody.position = Vector3.Lerp(enemyBikePositionTriggerBoxRigidbody.position, positionToAimFor, Time.deltaTime * lerpRateForPositionDesync);
        enemyBikePositionTriggerBoxRigidbody.velocity = syncVelocity;

        //if his real position is close enough to his ideal position, stop lerping
        if (Vector3.Distance(myRigidbody.position, positionToAimFor) < 7f)
        {
            isLerpingToPlayerPosition = false;
        }
        //if you are far away from him, teleport there
        else if (Vector3.Distance(myRigidbody.position, positionToAimFor) > 180f)
        {
            // A gap over 180 units ends the lerp with a snap to the raw syncPosition, not to the
            // predicted point.
            myRigidbody.position = syncPosition;
            myRigidbody.velocity = syncVelocity;
            enemyBikePositionTriggerBoxRigidbody.position = syncPosition;
            enemyBikePositionTriggerBoxRigidbody.velocity = syncVelocity;
            isLerpingToPlayerPosition = false;
        }
    }

    /// <summary>
    /// Rotates the synced velocity by turn rate times rotationFactor and eases both rigidbodies
    /// toward it at 16 times the fixed step.
    /// </summary>
    void SyncVelocityOfBike()
    {
        // A larger predicted offset turns the velocity more. An offset of magnitude 3 gives 0.58 *
        // 3 + 3 = 4.74, so a turn rate of 2 rotates it by about 9.5 degrees.
        rotationFactor = ((0.58f * velocityPlusLatencyAdditionWithRotationBasedOnHowClientIsTurning.magnitude) + 3f);
        Vector3 velocityToAimFor = Quaternion.AngleAxis(((syncRateThisBikeIsTurningOnOwnersComputer) * rotationFactor), Vector3.up) * syncVelocity;

        myRigidbody.velocity = Vector3.Lerp(myRigidbody.velocity, velocityToAimFor, lerpRateForVelocity * Time.fixedDeltaTime);
        enemyBikePositionTriggerBoxRigidbody.velocity = Vector3.Lerp(enemyBikePositionTriggerBoxRigidbody.velocity, velocityToAimFor, lerpRateForVelocity * Time.fixedDeltaTime);
    }

    void AddForceToMoveBikeCloserToRealPosition(Vector3 vectorFromBikesCurrentLocationToThePositionToAimFor, float vectorFromBikesCurrentLocationToThePositionToAimForSqrMagnitude, Vector3 positionToAimFor)
    {
        //figure out multiple (powerBoost)
        if (vectorFromBikesCurrentLocationToThePositionToAimForSqrMagnitude > 2.5f || turnOffPositionSync == true)
        {
            // A squared gap over 2.5, about 1.58 units, gets the weaker multiplier of 10. Closer
            // gaps get 26 so that small errors still close quickly.
            forceMultiplier = 10;
        }
        else
        {
            forceMultiplier = 26;
        }

        //don't make sync correction too hard if you're next to a centerline in triggerbox
        if (bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnMyComputer == true || bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnHisComputer == true ||
            bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnMyComputer == true || bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnHisComputer == true)
        {
            // Any of the four trigger-box flags overrides the multiplier with 20.
            forceMultiplier = 20;
        }

        //if syncing after collision is off (non-bounces)
        if (turnOffPositionSync == true)
        {
            // Checked last so that it wins over every other case.
            forceMultiplier = 2;
        }

        //add force to correct player's rigidbody/trigger copy
        Vector3 forceToApply = vectorFromBikesCurrentLocationToThePositionToAimFor * forceMultiplier;
        // Upward correction is dropped and downward correction is scaled tenfold, so a gap of
        // (0,-1,0) with a multiplier of 26 gives a y force of -260.
        if (forceToApply.y > 0)
        {
            forceToApply.y = 0;
        }
        else {
            forceToApply.y = forceToApply.y * 10f;
        }
        // Acceleration mode applies the force regardless of the rigidbody's mass.
        myRigidbody.AddForce(forceToApply, ForceMode.Acceleration);
        // The trigger box is only lerped toward the target, by Time.deltaTime of the gap, and is
        // not pushed by force.
        enemyBikePositionTriggerBoxRigidbody.position = Vector3.Lerp(enemyBikePositionTriggerBoxRigidbody.position, positionToAimFor, Time.deltaTime);
    }

    /// <summary>
    /// Sets the flag and hands its reset method and 1 to SmartInvoke, so that nearby sync
    /// corrections pause during that time.
    /// </summary>
    public void BikeWasKicked()
    {
        bikeWasKickedRecently = true;
        SmartInvoke(TurnOffBikeWasKickedRecentlyBool, 1f);
    }
    void TurnOffBikeWasKickedRecentlyBool()
    {
        bikeWasKickedRecently = false;
    }

    /// <summary>
    /// The server checks both aim values and relays them to every client through
    /// RpcTellClientsNewGunPosition.
    /// </summary>
    [Command]
    public void CmdTellServerNewPositionOfMyGun(bool aimOnLeftHemi, float newAimXValue, float newAimYValue)
    {
        if (!IsFiniteFloat(newAimXValue) || !IsFiniteFloat(newAimYValue))
        {
            return;
        }
        RpcTellClientsNewGunPosition(aimOnLeftHemi, newAimXValue, newAimYValue);
    }

    [ClientRpc]
    private void RpcTellClientsNewGunPosition(bool aimOnLeftHemi, float newAimXValue, float newAimYValue)
    {
        // The owner's own copy ignores the relay, since its gun is aimed locally.
        if (AssociatedActor == null || base.isLocalPlayer)
        {
            return;
        }
        else if (AssociatedActor.RiderAnim == null)
        {
            Debug.Log("associated actor rider anim is null");
            RRUtility.ErrorPause();
            return;
        }
        // Only the targets are stored here, and Update eases the displayed aim toward them.
        currentAimOnLeftHemi = aimOnLeftHemi;
        aimXValue = newAimXValue;
        aimYValue = newAimYValue;
    }

    /// <summary>
    /// Draws the player's name over the bike when the bike is in front of the local camera and
    /// within 300 units.
    /// </summary>
    void OnGUI()
    {
        //only display if playing online game
        if(OnlineMultiplayerController.onlineModeOn == false)
        {
            return;
		}

        //only display names if the local player is set up and no GUI mode is active
        if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp || 
            OnlineMultiplayerController.Instance.myLocalPlayerCamera == null || RROverseer.IsGUIModeActive)
        {
            return;
        }

        //don't show names if behind the camera
        float relativePositionBetweenLocalPlayerAndObject = Vector3.Dot(OnlineMultiplayerController.Instance.myLocalPlayerCamera.transform.position - myTransform.position, OnlineMultiplayerController.Instance.myLocalPlayerCamera.transform.forward);
        // A negative dot means the bike lies ahead of the camera along its forward direction.
        if (relativePositionBetweenLocalPlayerAndObject < 0f && sqrMagnitudeDistanceBetweenThisPlayerAndLocalPlayer < 300f * 300f)
        {
            //set text color for team
            if (OnlineMultiplayerController.Instance.teamsAreOn)
            {
                if (myMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM)
                {
                    GUI.contentColor = OnlineMultiplayerController.Instance.blueTeamColor;
                }
                else
                {
                    GUI.contentColor = OnlineMultiplayerController.Instance.redTeamColor;
                }
            }
            
            Vector3 GUIRect;
            // The text width is measured so the label can be centred horizontally on the bike's
            // screen point.
            Vector2 sizeOfText = GUIStyle.none.CalcSize(new GUIContent(myMultiplayerActorControllerScript.syncSteamUsername));

            //display different value if it's the local player on his computer
            if (base.isLocalPlayer)
            {
                GUIRect = OnlineMultiplayerController.Instance.myLocalPlayerCamera.WorldToScreenPoint(new Vector3(myTransform.position.x, myTransform.position.y - 1f, myTransform.position.z));
                // Screen.height minus the screen y converts WorldToScreenPoint's bottom-up y into
                // GUI's top-down coordinates.
                GUI.Label(new Rect(GUIRect.x - (sizeOfText.x / 2f), Screen.height - GUIRect.y, 200f, 100f), myMultiplayerActorControllerScript.syncSteamUsername);
            }
            else
            {
                GUIRect = OnlineMultiplayerController.Instance.myLocalPlayerCamera.WorldToScreenPoint(new Vector3(myTransform.position.x, myTransform.position.y - 0.5f, myTransform.position.z));
                GUI.Label(new Rect(GUIRect.x - (sizeOfText.x / 2f), Screen.height - GUIRect.y, 200f, 100f), myMultiplayerActorControllerScript.syncSteamUsername);
            }
        }
	}

    void UNetVersion()
    {
    }

    /// <summary>
    /// Returns the same channel and send interval as the NetworkSettings attribute. An interval of
    /// 0.033 seconds is about 30 sends per second.
    /// </summary>
    public override int GetNetworkChannel()
    {
        return 1;
    }

    public override float GetNetworkSendInterval()
    {
        return 0.033f;
    }
}
