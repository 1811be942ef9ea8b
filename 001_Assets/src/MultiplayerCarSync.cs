using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerCarSync : MonoBehaviour
{
    RRCar car;
    RRCarAIController carAIScript;
    bool carAiScriptReferenceWasSetUpOnClient;

    //we do this because the list that the server will push out is a pool of ai cars. 
    //if we deactuate one that is far away from the player, another car in the radius will get activated 
    //on the clients, which can cause duping etc because we were just told to move both cars to new nodes.
    //therefore we will find our car on the local OnlineRRTrafficManager syncCarCurrentNodeList, and follow its index
    //therefore we need to give each ai car have an index.
    public int laneThisCarWillDriveOn;
    //this is an index we can use to sync with the pool of ai cars that the server will send to us.
    public int myIndexWithinCarPool = -1;
    /// <summary>
    /// Starts at 9999 so the first node read from the server counts as a change and triggers a
    /// sync, unless that node is itself 9999.
    /// </summary>
    uint previousNodeFromServer = 9999;
    /// <summary>
    /// Seconds a catch-up speed stays applied. It also divides the distance in
    /// SyncPositionOfClientCar, so it must not be zero.
    /// </summary>
    float howLongToMoveAtDifferentVelocityToCatchUpToServerCar = 1;

    void Start()
    {
        // Offline the component disables itself, so Update stops running.
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            // when we are not in online mode we don't need to do anything here
            enabled = false;
            return;
        }


        car = gameObject.GetComponent<RRCar>();

        // Only clients get the parked setup. The server moves its own cars.
        if (!OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            SetupNewCarOnClient();
        }
    }

    void Update()
    {
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            // when we are not in online mode we don't need to do anything here
            return;
        }

        // The AI controller may not exist yet on early frames, so this retries every frame until
        // it is found.
        if (!carAiScriptReferenceWasSetUpOnClient)
        {
            carAIScript = car.AIController;
            if (carAIScript != null)
            {
                carAiScriptReferenceWasSetUpOnClient = true;
            }
            else
            {
                return;
            }
        }

        if (!OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            // The server list can be shorter than this index. Reading it would go out of range.
            if (myIndexWithinCarPool >= OnlineRRTrafficManager.Instance.syncCarCurrentNodeList.Count)
            {
                return;
            }

            if(myIndexWithinCarPool < 0)
            {
                // if a client doesn't have this particular car in its pool of cars then it is irrelevant. 
                return;
            }

            uint serverCarsCurrentNode = OnlineRRTrafficManager.Instance.syncCarCurrentNodeList[myIndexWithinCarPool];

            //beacause when we get close to the end of the course, the server will most likely move this car in the server's traffic manager. 
            //if the server's traffic manager moved this car, it will be outside of the index range of the syncCarCurrentNodeList and will crash the client. 
            //Therefore we have to set up cars on the client to move to a really high index when they are far off the course. 
            if (serverCarsCurrentNode == OnlineRRTrafficManager.Instance.indexToSetCarsToWhenTheyAreOffTheTrack)
            {
                //don't simulate this car and make sure that it is actuated and not visible to the player. 
                if (car.IsCarRRActuated)
                {
                    car.RRDeactuateCar();

                    car.RepairVehicle();

                    car.Rigidbody.isKinematic = true;
                    // Random x and z spread parked cars apart instead of stacking them at one
                    // point far below the track.
                    car.Rigidbody.position = new Vector3(UnityEngine.Random.Range(0, 6000), -8000, UnityEngine.Random.Range(0, 6000));

                    car.ToggleHeadLights(false);
                    car.disableClosePassZone();
                    car.DisableCarOnBikeCollider();
                    car.DisableCarOnWorldColliders();
                }

                carAIScript.moveOnlineCar = false;
            }
            else
            {
                //set this car to be simulated and visible to the player by actuating their wheel collider boxes
                if (!car.IsCarRRActuated)
                {
                    //a car can physically only exist in one spot, so we need to stop all coroutines from deactuating. 
                    carAIScript.StopAllCoroutines();

                    //we don't want to use some old velocity value in our simulation. This could be harmful. 
                    Rigidbody carRidigbody = car.Rigidbody;
                    // Velocities are cleared before actuating so the car does not start with
                    // motion left over from before it was parked.
                    carRidigbody.velocity = Vector3.zero;
                    carRidigbody.angularVelocity = Vector3.zero;


                    car.RRActuateCar();


                    //we want to place a car in its exact starting position because if we wait to place it their, it will wobble wildly. 
                    car.ResetVehicleToStartingConditions(false);

                    // we need ai cars to not fall through the track while they are turned off on the client


                    carRidigbody.isKinematic = true;
                    carRidigbody.useGravity = false;

                    if (carAIScript.driveCourseBackwards)
                    {
                        car.enableClosePassZone();
                    }
                    else
                    {
                        car.disableClosePassZone();
                    }
                    if (OnlineMultiplayerController.Instance.thisComputerIsServer && !OnlineMultiplayerController.Instance.serverComputerIsHost)
                    {
                        // if we are a dedicated server, we also don't need headlights at all. 
                        car.ToggleHeadLights(false);
                    }
                    else
                    {
                        car.ToggleHeadLights(OnlineMultiplayerController.Instance.cameraPrefabFromScene.Settings.CarHeadlightsOn);
                    }


                }
                carAIScript.moveOnlineCar = true;
            }


            // Syncs only when the server node changes and the car is active. The previous node is
            // still recorded every frame.
            if (serverCarsCurrentNode != previousNodeFromServer && car.IsCarRRActuated)
            {
                SyncPositionOfClientCar(serverCarsCurrentNode);
            }
            previousNodeFromServer = serverCarsCurrentNode;
        }
    }

    /// <summary>
    /// Actuates to reset the car to its start pose, then deactuates it. The car waits parked and
    /// without gravity until the server gives it a real node.
    /// </summary>
    void SetupNewCarOnClient()
    {
        Rigidbody carRidigbody = car.Rigidbody;
        carRidigbody.velocity = Vector3.zero;
        carRidigbody.angularVelocity = Vector3.zero;


        car.RRActuateCar();


        car.ResetVehicleToStartingConditions(false);

        // we need ai cars to not fall through the track while they are turned off on the client

        carRidigbody.useGravity = false;


        car.RRDeactuateCar();
    }

    /// <summary>
    /// Aims the car at its lane point, pushed ahead by this computer's latency. If that point is
    /// over 70 units away the car is moved there; otherwise its speed is changed for a while.
    /// </summary>
    public void SyncPositionOfClientCar(uint newNode)
    {
        if (!carAiScriptReferenceWasSetUpOnClient)
        {
            return;
        }

        float carLerp = 0;

        // Latency stays 0 until the local player exists, so the target is the node's lane point
        // itself.
        if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            carLerp = OnlineMultiplayerController.Instance.localActorOnThisComputer.myMultiplayerActorControllerScript.myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
        }

        RoadNode[] nodes = OnlineMultiplayerController.Instance.roadData.nodes;
        Vector3 centerOfRoadWhereCarLaneIs = nodes[newNode].position;

        Vector3 perpendicularRightVector;
        Vector3 driveHeading;
        if (carAIScript.driveCourseBackwards)
        {
            // Driving backwards needs the previous node, and node 0 has none.
            if (newNode == 0)
            {
                return;
            }
            // Crossing the segment with up gives a flat sideways vector. The lane offset is
            // subtracted here and added in the forward branch.
            perpendicularRightVector = Vector3.Cross(nodes[newNode].position - nodes[newNode - 1].position, Vector3.up).normalized;
            centerOfRoadWhereCarLaneIs -= perpendicularRightVector * carAIScript.laneDistanceFromRoadCenter;
            driveHeading = nodes[newNode - 1].position - nodes[newNode].position;
        }
        else
        {
            // Driving forwards needs the next node, and the last node has none.
            if (newNode + 1 == nodes.Length)
            {
                return;
            }
            perpendicularRightVector = Vector3.Cross(nodes[newNode].position - nodes[newNode + 1].position, Vector3.up).normalized;
            centerOfRoadWhereCarLaneIs += perpendicularRightVector * carAIScript.laneDistanceFromRoadCenter;
            driveHeading = nodes[newNode + 1].position - nodes[newNode].position;
        }
        // driveHeading is the raw segment, not normalized, so the lead grows with segment length.
        // For a 10-unit segment, speed 2 and latency 0.1, the point moves 10 * 2 * 0.1 = 2 units
        // ahead.
        Vector3 futurePointOnLane = centerOfRoadWhereCarLaneIs + driveHeading * carAIScript.speedOfMultiplayerCar * carLerp;

        Vector3 vectorFromCarToNextSyncPosition = futurePointOnLane - car.Transform.position;

        RRUtility.DrawPoint(futurePointOnLane, 0.3f, Color.white, 1f);
        Debug.DrawRay(car.transform.position, vectorFromCarToNextSyncPosition, Color.green, 1);

        float distanceBetweenClientCarAndSyncPosition = vectorFromCarToNextSyncPosition.magnitude;
        // A distance of 0 means the car is already on target.
        if (distanceBetweenClientCarAndSyncPosition > 0)
        {
            //if the server car is so far off that our car can't catch up.  Just put us there. 
            if (distanceBetweenClientCarAndSyncPosition > 70)
            {
                car.Transform.position = futurePointOnLane;
                // Keeps newNode at least 1 so newNode - 1 below is not negative.
                if (newNode == 0)
                {
                    newNode = 1;
                }
                else if (newNode > nodes.Length)
                {
                    newNode = (uint)nodes.Length;
                }


                if (carAIScript.driveCourseBackwards)
                {
                    // The node order given to SetNodes depends on the driving direction.
                    car.roadPosition.SetNodes((int)newNode - 1, (int)newNode);
                }
                else
                {
                    car.roadPosition.SetNodes((int)newNode, (int)newNode - 1);
                }
            }
            else
            {
                //find out if we are moving in the same direction as our intended travel. 
                float angleToDriveHeading = Vector3.Angle(car.Transform.forward, vectorFromCarToNextSyncPosition);

                // Angle is in 0..180. Above 90 the target lies behind the car, so the distance
                // turns negative and the car slows down.
                if (Mathf.Abs(angleToDriveHeading) > 90.0f)
                {
                    distanceBetweenClientCarAndSyncPosition = -distanceBetweenClientCarAndSyncPosition;
                }



                // For example, a target 20 units ahead with a 1-second window adds 20 to the
                // speed. A target 20 units behind adds -20.
                float calculatedSpeedToAddToCarletUsCatchUp = distanceBetweenClientCarAndSyncPosition / howLongToMoveAtDifferentVelocityToCatchUpToServerCar;
                carAIScript.carSpeedAdditionToSyncPosition = calculatedSpeedToAddToCarletUsCatchUp;
                // Each sync starts its own timer, and whichever timer ends first sets the addition
                // back to 0.
                StartCoroutine(SetVelocityBackToNormalCarVelocity());
            }
        }

    }

    IEnumerator SetVelocityBackToNormalCarVelocity()
    {
        yield return new WaitForSeconds(howLongToMoveAtDifferentVelocityToCatchUpToServerCar);
        carAIScript.carSpeedAdditionToSyncPosition = 0;
    }

}
