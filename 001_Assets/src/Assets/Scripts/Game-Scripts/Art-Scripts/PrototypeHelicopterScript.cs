/*
 * Flies a helicopter back and forth between two waypoints while spinning its top and rudder
 * propellers. Waypoint positions are cached in world space at Start and their meshes hidden, so
 * moving a waypoint later has no effect. Simple mode flies straight and snaps its facing after
 * passing the far waypoint. Complex mode steers gradually toward the current waypoint and switches
 * targets within 1 unit. The propellers spin every frame, even when movementSpeed is zero.
 */
using UnityEngine;

public class PrototypeHelicopterScript : MonoBehaviour
{
    [Tooltip("If this is true, when we hit a waypoint, the helicopter will turn rather than instantly flipping 180 degrees")]
    public bool complexMovement;
    [Tooltip("Where the helicopter moves to when it starts")]
    public Transform wayPoint1;
    [Tooltip("Where the helicopter moves to after it hits waypoint1")]
    public Transform wayPoint2;
    public Transform PropellorAxisTop;
    public Transform PropellorAxisRudder;

    [Tooltip("How fast the propellors will spin, in degrees per second.")]
    public float propellorSpinSpeed = 100;
    [Tooltip("How fast the helicopter will move toward its current goal, in meters per second")]
    public float movementSpeed = 20;
    [Tooltip("How fast the helicopter will rotate toward its current goal, in radians per second")]
    public float RotationSpeed = 1.0f;

    private float distanceBetweenWaypoints;
    private Vector3 worldSpaceWayPoint1;
    private Vector3 worldSpaceWayPoint2;
    private Transform thisTrans;
    private Vector3 directionTowardNextWaypoint;

    private bool movingTowardWayPoint1;

    void Start()
    {
        thisTrans = transform;
        worldSpaceWayPoint1 = wayPoint1.position;
        worldSpaceWayPoint2 = wayPoint2.position;
        distanceBetweenWaypoints = Vector3.Distance(worldSpaceWayPoint1, worldSpaceWayPoint2);
        wayPoint1.GetComponent<MeshRenderer>().enabled = false;
        wayPoint2.GetComponent<MeshRenderer>().enabled = false;

        movingTowardWayPoint1 = true;

        directionTowardNextWaypoint = worldSpaceWayPoint1 - transform.position;
        thisTrans.forward = directionTowardNextWaypoint;
    }

    void Update()
    {
        if (complexMovement)
        {
            if (movementSpeed != 0)
                MoveComplex();
        }
        else
        {
            if (movementSpeed != 0)
                Move();
        }

        {
            SpinTopPropellor();
            SpinRudderPropellor();
        }
    }

    void Move()
    {
        if (movingTowardWayPoint1)
        {
            thisTrans.position += directionTowardNextWaypoint.normalized * movementSpeed * Time.deltaTime;
            // The helicopter flies away from waypoint 2, so once its distance from waypoint 2
            // exceeds the gap between the waypoints, it has passed waypoint 1. With waypoints 100
            // apart, it turns at 101. Squared values avoid a square root.
            if ((thisTrans.position - worldSpaceWayPoint2).sqrMagnitude > distanceBetweenWaypoints * distanceBetweenWaypoints)
            {
                movingTowardWayPoint1 = false;
                directionTowardNextWaypoint = worldSpaceWayPoint2 - thisTrans.position;
                thisTrans.forward = directionTowardNextWaypoint;
            }
        }
        else
        {
            thisTrans.position += directionTowardNextWaypoint.normalized * movementSpeed * Time.deltaTime;
            if ((transform.position - worldSpaceWayPoint1).sqrMagnitude > distanceBetweenWaypoints * distanceBetweenWaypoints)
            {
                movingTowardWayPoint1 = true;
                directionTowardNextWaypoint = worldSpaceWayPoint1 - thisTrans.position;
                thisTrans.forward = directionTowardNextWaypoint;
            }
        }
    }

    void MoveComplex()
    {
        Vector3 directionOfTravel;
        if (movingTowardWayPoint1)
        {
            directionOfTravel = (worldSpaceWayPoint1 - thisTrans.position).normalized;
            if (Vector3.Distance(thisTrans.position, worldSpaceWayPoint1) < 1.0f)
            {
                movingTowardWayPoint1 = false;
            }
        }
        else
        {
            directionOfTravel = (worldSpaceWayPoint2 - thisTrans.position).normalized;
            if (Vector3.Distance(transform.position, worldSpaceWayPoint2) < 1.0f)
            {
                movingTowardWayPoint1 = true;
            }
        }

        //if the helicopter is pointing the wrong direction
        //instead of instantly getting to the new direction, we are going to gradually move there
        Vector3 newDirToTravelIn = Vector3.RotateTowards(thisTrans.forward, directionOfTravel, RotationSpeed * Time.deltaTime, 1.0f);
        thisTrans.forward = newDirToTravelIn;
        thisTrans.position += newDirToTravelIn * (movementSpeed )  * Time.deltaTime;
    }

    void SpinTopPropellor()
    {
        // Rotate works in local space and in degrees, so the speed is in degrees per second.
        PropellorAxisTop.Rotate(Vector3.up * propellorSpinSpeed * Time.deltaTime);
    }

    void SpinRudderPropellor()
    {
        PropellorAxisRudder.Rotate(Vector3.right * propellorSpinSpeed * Time.deltaTime);
    }
}
