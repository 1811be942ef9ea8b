/*
 * Animates a helicopter boss: Update spins the top rotor about its up axis and the back rotor
 * about its right axis, and FixedUpdate steers the body by physics. The target point lies 30 road
 * nodes past the players, 10 units above the road. The same torque and pull go to this object's
 * Rigidbody and to secondaryPivot's, so the two pivots move together. When the copter is far from
 * the target it is placed there directly instead.
 */
using UnityEngine;
using BradaNo.Tools;

public class HelicopterBossScript : MonoBehaviour
{
    enum SecondaryPivotAlgo {HORIZONTAL_STRAFE, VERTICAL_STRAFE, HORIZONTAL_AND_VERTICAL_STRAFE};
    enum SecondaryPivotCurrentDirection {RIGHT, LEFT, STILL};

	public GameObject topRotor;
	public GameObject backRotor;

	/// <summary>
	/// Degrees per second for both rotors; at 750 each turns a little over twice per second.
	/// </summary>
	public float propellorSpinSpeed = 750;

	public GameObject secondaryPivot;

    private Transform secondaryPivotTransform;
    private Transform topRotorTransform;
    private Transform backRotorTransform;
    private Transform primaryPivotTransform;

    private Rigidbody primaryPivotRigidbody;
    private Rigidbody secondaryPivotRigidbody;

    private SecondaryPivotAlgo secondaryPivotAlgo;
    private SecondaryPivotCurrentDirection secondaryPivotCurrentDirection;

	public float horizontalStrafeForce; 

    public float MaxHorizontalRotationForce;
    /// <summary>
    /// The pull is the offset times this value as an acceleration, so 10 units away with 100 gives
    /// 1000.
    /// </summary>
    public float moveToPrimaryPivotForce = 100f;

    private float horizontalRotationDirection;

    private Vector3 secondaryPivotTransformUp = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
        // Caches the bodies and transforms that Update and FixedUpdate use; secondaryPivot,
        // topRotor and backRotor must be assigned and both pivots need a Rigidbody.
        primaryPivotRigidbody = GetComponent<Rigidbody>();
        secondaryPivotRigidbody = secondaryPivot.GetComponent<Rigidbody>();

		secondaryPivotTransform = secondaryPivot.transform;
        primaryPivotTransform = transform;
		topRotorTransform = topRotor.transform;
        backRotorTransform = backRotor.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
         SpinTopPropellor();
         SpinRudderPropellor();
	}

	/// <summary>
	/// Forces are applied here so they follow the physics step.
	/// </summary>
	void FixedUpdate()
	{
        UpdateCopterPosition();
    }

    private void UpdatePrimaryPivot()
    {
        //how many nodes ahead of the road should the primary pivot be
        int furthestBackAPlayer = 0;
        var allPlayers = RRGameMode.Current.Players;
        // Keeps the largest NextNodeIndex among all players, so the target sits ahead of the
        // leading player; with no players it stays 0.
        for(int i = 0; i < allPlayers.Count; i++)
        {
            var p = allPlayers[i];
            if(p.actor.RoadPosition.NextNodeIndex > furthestBackAPlayer)
            {
                furthestBackAPlayer = p.actor.RoadPosition.NextNodeIndex;
            }
        }

        var mainRoad = BradaNo.Tools.Manager<RRSceneManager>.Instance.mainRoad;
        RoadNode[] roadNodes = mainRoad.nodes;
        int pivotNodeIndex = furthestBackAPlayer + 30;
        // The index is at least 30, so the node before it, used for the road direction, always
        // exists; past the road's end no force is applied.
        if(roadNodes.Length > pivotNodeIndex && 0 <= pivotNodeIndex)
        {
            Vector3 primaryPivotPoint = roadNodes[pivotNodeIndex].position;
            primaryPivotPoint.y += 10f;

            Vector3 posDifference = primaryPivotPoint - primaryPivotTransform.position;

            Vector3 forwardVector = roadNodes[pivotNodeIndex].position - roadNodes[pivotNodeIndex - 1].position;
            // Beyond 250 units (62500 squared) the copter is placed directly, with the road
            // direction flattened so it stays level.
            if( posDifference.sqrMagnitude > 62500)//250^2
            {
                //just put it in place
                forwardVector.y = 0f;
                Quaternion shortcutRot = Quaternion.LookRotation(forwardVector);
                primaryPivotTransform.rotation = shortcutRot;
                primaryPivotTransform.position = primaryPivotPoint;

                secondaryPivotTransform.rotation = shortcutRot;
                secondaryPivotTransform.position = primaryPivotPoint;

                return;
            }

            Vector3 localForwardVectorSpace = primaryPivotTransform.InverseTransformDirection(forwardVector);
            localForwardVectorSpace.y = 0f;
            // Atan2(z, x) measures the local road direction from the right axis, so 90 minus its
            // absolute value is the heading error: a road straight ahead gives 0 and a road to the
            // side gives 90.
            float angleToRotate = 90f - Mathf.Abs(Mathf.Atan2(localForwardVectorSpace.z, localForwardVectorSpace.x) * Mathf.Rad2Deg);
            // 0.005555 is about 1/180, so the largest error, 90, gives half of
            // MaxHorizontalRotationForce.
            float rotForce = Mathf.Lerp(0f, MaxHorizontalRotationForce, Mathf.Abs(angleToRotate * 0.005555f));
            
            // The sign of the local x component turns the copter toward the side the road bends
            // to.
            primaryPivotRigidbody.AddRelativeTorque(Vector3.up * rotForce * Mathf.Sign(localForwardVectorSpace.x), ForceMode.Acceleration);
            secondaryPivotRigidbody.AddRelativeTorque(Vector3.up * rotForce * Mathf.Sign(localForwardVectorSpace.x), ForceMode.Acceleration);

            primaryPivotRigidbody.AddForce(posDifference * moveToPrimaryPivotForce, ForceMode.Acceleration);
            secondaryPivotRigidbody.AddForce(posDifference * moveToPrimaryPivotForce, ForceMode.Acceleration);
        }
    }

    private void updateSecondaryPivot()
    {
        horizontalRotationDirection = 0f;
        if(secondaryPivotAlgo == SecondaryPivotAlgo.HORIZONTAL_STRAFE)
        {
            if(secondaryPivotTransform.localPosition.x > 20)
            {
                secondaryPivotCurrentDirection = SecondaryPivotCurrentDirection.LEFT;
            }else if(secondaryPivotTransform.localPosition.x < -20)
            {
                secondaryPivotCurrentDirection = SecondaryPivotCurrentDirection.RIGHT;
            }

            if(secondaryPivotCurrentDirection == SecondaryPivotCurrentDirection.RIGHT)
            {
                horizontalRotationDirection = 1f;
            }else if(secondaryPivotCurrentDirection == SecondaryPivotCurrentDirection.LEFT)
            {
                horizontalRotationDirection = -1f;
            }

            secondaryPivotTransformUp = secondaryPivotTransform.up;

            //This is to move the copter with an angle so that it's easier to manipulate
            secondaryPivotRigidbody.AddForce( new Vector3(secondaryPivotTransformUp.x, 0f, 0f) * horizontalStrafeForce, ForceMode.Acceleration);

            if(horizontalRotationDirection != 0)
            {
                if (horizontalRotationDirection > 0)
                {
                    if (secondaryPivotTransformUp.x < 0.14f)
                    {
                        secondaryPivotRigidbody.AddRelativeTorque(horizontalRotationDirection * Vector3.forward * MaxHorizontalRotationForce, ForceMode.Acceleration);
                    }
                }else if(horizontalRotationDirection < 0)
                {
                    if (secondaryPivotTransformUp.x > -0.14f)
                    {
                        secondaryPivotRigidbody.AddRelativeTorque(horizontalRotationDirection * Vector3.forward * MaxHorizontalRotationForce, ForceMode.Acceleration);
                    }
                }
               
            }
        }

    }

    private void UpdateCopterPosition()
    {
        UpdatePrimaryPivot();
    }

	// Spins the top propellors on the chopper
	void SpinTopPropellor()
	{
        // Scaling by deltaTime keeps the spin rate the same at any frame rate.
        topRotorTransform.Rotate(Vector3.up * propellorSpinSpeed * Time.deltaTime);
    }

	void SpinRudderPropellor()
	{
        backRotorTransform.Rotate(Vector3.right * propellorSpinSpeed * Time.deltaTime);
    }
}
