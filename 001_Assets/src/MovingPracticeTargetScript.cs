/*
 * Moves a practice target. With bMoveBackAndForth set, Update swings an offset between
 * StartBackAndForthPoint and EndBackAndForthPoint and places the target at its start position plus
 * that offset. PlayerEnteredTrigger, called by PracticeTargetTriggerScript, switches to following
 * the player in FixedUpdate at the gap it had then. TargetShot, called by PracticeTargetScript,
 * stops both movements and leaves the target where it is.
 */
using UnityEngine;

public class MovingPracticeTargetScript : MonoBehaviour {

    //PLAYER ASSETS
    public Transform PlayerToFollow;

    //Booleans
    public bool bAppearOnTrigger = false;
    /// <summary>
    /// Offsets from the start position, not world positions; the offset begins at zero, so this
    /// point is only the return point.
    /// </summary>
    public Vector3 StartBackAndForthPoint;

    public bool bMoveBackAndForth = false;
    public Vector3 EndBackAndForthPoint;
    private bool bMovingTowardEndPoint = true;
    public float MoveBackAndForthSpeed = 10.0f;
    public bool bFollowPlayerOnTrigger = true;

    Vector3 StartingWorldPosition;
    Vector3 StartingVectorToPlayer;

    bool bCurrentlyFollowPlayer = false;
    Vector3 currentBackAndForthPos;
    bool bShotDead;


	void Start () {

        if (bMoveBackAndForth)
        {
            currentBackAndForthPos = new Vector3(0.0f, 0.0f, 0.0f);
            StartingWorldPosition = transform.position;
        }
	}

    // UPDATING.
    void Update()
    {
        if (bMoveBackAndForth)
        {
            SetBackAndForthRelativePosition();

            // While following, the offset still advances here, but FixedUpdate writes the
            // position.
            if (!bCurrentlyFollowPlayer)
            {
                NonFollowMovement();
            }
        }
    }

    //FIXED UPDATING.
    void FixedUpdate()
    {
        if (bCurrentlyFollowPlayer)
        {
            PlayerFollowMovement();
        }
    }

    //EXTERNALLY CALLED FUNCTIONS
    public void PlayerEnteredTrigger()
    {
        // Needs a PracticeTargetScript on the same object; a target already hit does not start
        // following.
        if (bFollowPlayerOnTrigger && !GetComponent<PracticeTargetScript>().DidTargetHit)
        {
            bCurrentlyFollowPlayer = true;

            if (bMoveBackAndForth)
            {
                // Measured from the start position, since PlayerFollowMovement adds the live
                // offset on top; using the current position would count that offset twice.
                StartingVectorToPlayer = StartingWorldPosition - PlayerToFollow.position;
            }
            else
            {
                StartingVectorToPlayer = transform.position - PlayerToFollow.position;
            }
        }
    }

    //******************************************************************************
    public void TargetShot()
    {
        //disable ability to move or remember how to get back to the start point
        bMoveBackAndForth = false;
        bCurrentlyFollowPlayer = false;
    }
    //******************************************************************************

    void SetBackAndForthRelativePosition()
    {
        if (bMovingTowardEndPoint)
        {
            currentBackAndForthPos = Vector3.MoveTowards(currentBackAndForthPos, EndBackAndForthPoint, Time.deltaTime * MoveBackAndForthSpeed);

            // Turns within 1 unit of the point: at speed 10 and a 0.02 s frame each step is 0.2,
            // so from 1.1 away it lands at 0.9 and reverses.
            if (Vector3.Distance(currentBackAndForthPos,EndBackAndForthPoint) < 1.0f)
            {
               bMovingTowardEndPoint = false;
            }
        }
        else
        {
            currentBackAndForthPos = Vector3.MoveTowards(currentBackAndForthPos, StartBackAndForthPoint, Time.deltaTime * MoveBackAndForthSpeed);

            if (Vector3.Distance(currentBackAndForthPos, StartBackAndForthPoint) < 1.0f)
            {
                bMovingTowardEndPoint = true;
            }
        }
    }

    //******************************************************************************
    private void NonFollowMovement()
    {
        transform.position = StartingWorldPosition + currentBackAndForthPos;
    }
    //******************************************************************************
    private void PlayerFollowMovement()
    {
        if (!bMoveBackAndForth)
        {
            transform.position = PlayerToFollow.position + StartingVectorToPlayer;
        }
        else
        {
            transform.position = PlayerToFollow.position + StartingVectorToPlayer + currentBackAndForthPos;
        }
    }
}
