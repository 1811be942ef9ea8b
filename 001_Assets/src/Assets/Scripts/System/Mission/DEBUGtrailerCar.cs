using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Drives a car for trailer shots. Wheel motor torque chases desiredSpeed and yaw torque steers
/// toward waypoints. The car's own RRCar script and AI controller are shut off on the first Update.
/// </summary>
public class DEBUGtrailerCar : MonoBehaviour { 

	// This will make our other cars drive to positions we tell them, along a path we tell them to drive on.

	private const float MaxMotorTorqueChangePerFixedUpdate = 3.0f;
	/// <summary>
	/// At the default 50 fixed steps per second this is 0.25 rad, about 14 degrees, of turn per
	/// second.
	/// </summary>
	private const float MaxRadiansAllowedPerUpdate = 0.005f;	// Don't let our car rotate more than this each 1/50th of a second.
																// When we move our character controller script to fixedUpdate, we can play around with this number 
	private const float ProximityToCurrentWaypointToMoveTowardNext = 30.0f;


	public enum PoliceLightBehavior {LIGHTS_OFF, LIGHTS_ON}

	[Tooltip("Deactivate this actor because we dont' want him in the current shot. Remember that everything in a misison container is automaticlaly activated by default.")]
	public bool deactivateForThisShot;

	[Tooltip("Note: you can toggle this behavior by pressing Shift at any time.")]
	public PoliceLightBehavior policeLightStartingBehavior;	// if our vehicle has police lights, we'll use this to turn them on and off.
	[Tooltip("If our vehicle has police lights, we can toggle them on and off in real time")]
	public GameObject policeLights;					// if our vehicle has police lights, we'll use this to turn them on and off.


	[Tooltip("The car will try to maintiain this speed throughout its life")]
	public float desiredSpeed;					// The speed we want this dude to go.
	[Tooltip("We'll drive to these waypoints, in order. This will only influence how much our car turns clockwise or counterclockwise. So their elevation doesn't matter.")]
	public DEBUGtrailerWaypointPath pathToFollow;			// the path (a collection of transforms) that we're going to follow around. We'll deactivate our aicontroller, and drive along the transforms.

	private Transform[] wayPointsToFollow;		// the path that we'll feed our main character controller script. It uses this to figure out all its AI.

	private float currentForwardSpeed;			// how fast we're currently travelling along our vehicle's forward (blue) axis.

	private bool carScriptDisabled;				// we only want to disable the RRCar script once, after we've gotten a frame or so to set up our vehicle.

	private WheelCollider[] wheels;				// We'll set our motor toruqe and use it to move these bad boys. We'll need their objects too so we can deactivate them everything else's collider
	private Transform[] wheelMeshes;			// Just us and wheels, Just us and wheels, ONLY WHEELS, WHEELS, WHEELS
	private float currentMotortorque;			// This is the current amount of torque that is pushing our car forward

	private Transform currentWaypointToDriveTowards;	// How this thing should work, is that our rigidbody will always be pushing torque in our forward direction (which should be our up blue z axis direction)
														// then we add torque to make our rigidbody turn the vehicle towards the waypoint we're currently heading towards. When we get close to that node, we head toward the next.
	private int indexOfCurrentWayPoint;					// as we drive around, we'll update our index into WayPointsToFollow

	private float DEBUGangleTowardWayPoint;		// This will be useful for debugging.

	
	
	private void Start(){
		if (deactivateForThisShot){
			PDLogger.Log(this, "Deactivating " + gameObject.name + " for the current trailer shot.");
			// Start stops here, and an inactive object gets no Update or FixedUpdate, so none of
			// the driving logic runs.
			gameObject.SetActive(false);
		}
		else {
			GetWheelColliderReferences();
			GetWheelMeshReferences();

			if (pathToFollow != null){
				wayPointsToFollow = pathToFollow.waypointPath;
				// The path must hold at least one waypoint, or this lookup throws.
				currentWaypointToDriveTowards = wayPointsToFollow[0];
			}

			SetupPoliceLights();
		}
	}


	private void GetWheelColliderReferences(){
		var localRRCar = GetComponent<RRCar>();
		wheels = new WheelCollider[localRRCar.allWheelColliders.Length];
		int j = 0;
		// This gives us back the wheel colliders of our car.
		foreach(WheelCollider thisWheel in localRRCar.allWheelColliders){
			wheels[j] = thisWheel;
			j ++;
		}
	}


	private void GetWheelMeshReferences(){
		var localRRCar = GetComponent<RRCar>();
		// This gives us back the wheel meshes of our car.
		wheelMeshes = new Transform[localRRCar.frontWheels.Length + localRRCar.rearWheels.Length];
		int j = 0;
		for (int i=0; i<localRRCar.frontWheels.Length; i++){
			wheelMeshes[j] = localRRCar.frontWheels[i];
			j ++;
		}
		for (int i=0; i<localRRCar.rearWheels.Length; i++){
			wheelMeshes[j] = localRRCar.rearWheels[i];
			j ++;
		}
	}


	private void SetupPoliceLights(){
		if (policeLights){
			if (policeLightStartingBehavior == PoliceLightBehavior.LIGHTS_OFF){
				policeLights.SetActive(false);		// A game object
			}
			else{
				policeLights.SetActive(true);		// A game object
			}
		}
	}


	
	
	// Update all the mesh elements that need constant updating
	private void Update () {
		// Done on the first Update rather than in Start, so RRCar gets a frame to set up before it
		// is turned off.
		if (!carScriptDisabled){
			// disable our RRCar script so our camera doesn't look at us in the trailer.
			carScriptDisabled = true;
			var localRRCar = GetComponent<RRCar>();
			localRRCar.enabled = false;							// stop the actual script from running.
			// The AI controller's whole GameObject is removed. It is not restored by
			// ResetWaypointPath or the director's reset.
			Destroy(localRRCar.AIController.gameObject);		// don't simply disable it. Get rid of it completely so it doesn't interfere with our camera directors.
			var localRigidBody = localRRCar.GetComponent<Rigidbody>();
			localRigidBody.velocity = Vector3.zero;	// need to add this so the car starts at a velocity of 0.
		}

		// spin all our wheels
		RotateWheelMeshes();

		// check to see if we want to toggle our lights
		CheckForPoliceLightToggle();
	}


	private void RotateWheelMeshes(){
		// Every mesh spins by wheels[0]'s rpm, so the car needs at least one wheel collider.
		Vector3 newRotation = Vector3.right*wheels[0].rpm*Time.deltaTime;
		foreach(Transform thisWheelMesh in wheelMeshes){
			thisWheelMesh.Rotate(newRotation);
		}
	}


	// check if we want to toggle our police lights
	private void CheckForPoliceLightToggle(){
		if (Input.GetKeyDown(KeyCode.RightShift) && policeLights){
			if (policeLights.activeInHierarchy){
				policeLights.SetActive(false);
			}
			else{
				policeLights.SetActive(true);
			}
		}
	}


	// Every time our physics updates, we'll want to update our forces because our character controller script is based in fixed update too.
	private void FixedUpdate () {
		// A dead car gets no new torque. The last motor torque set on the wheels stays in place.
		if (GetComponent<CarHealthTracker>().isAlive){
			DetermineForwardSpeed();
			SetWheelMotorTorques();
			if (pathToFollow != null){
				DetermineWaypointToFollow();
				RotateCarTowardCurrentWaypointByAddingTorques();
			}
		}
	}


	private void DetermineForwardSpeed(){
		// Transform the world space velocity of our rigidbody to our local model space, and take the z direxction of that.
		currentForwardSpeed = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z;
	}


	private void SetWheelMotorTorques(){
		// The step grows with the speed gap. For example, speed 10 against desired 40 gives
		// |−30/60| = 0.5, so torque changes by 3 × 0.5 = 1.5 this step.
		float distanceToGoalSpeed = Mathf.Abs((currentForwardSpeed - desiredSpeed)/60.0f); // convert to MPH
		if (currentForwardSpeed < desiredSpeed){
			// When the car needs to speed up after braking, torque starts from 0 instead of first
			// working back up through the negative value.
			if (currentMotortorque < 0.0f){
				currentMotortorque = 0.0f;
			}
			currentMotortorque += MaxMotorTorqueChangePerFixedUpdate*distanceToGoalSpeed;
		}
		else{
			// Likewise, braking starts from 0 instead of first winding down any forward torque.
			if (currentMotortorque > 0.0f){
				currentMotortorque = 0.0f;
			}
			currentMotortorque -= MaxMotorTorqueChangePerFixedUpdate*distanceToGoalSpeed;
		}

		// Now give our wheels the new motor toruqe.
		for (int i=0; i<wheels.Length; i++){
			wheels[i].motorTorque = currentMotortorque;
		}
	}


	/// <summary>
	/// Used by the director's reset so the car doesn't pull away from its start pose.
	/// </summary>
	public void StopAllMotortorque(){
		for (int i=0; i<wheels.Length; i++){
			wheels[i].motorTorque = 0.0f;
		}
	}


	private void RotateCarTowardCurrentWaypointByRotatingRigidbody(){
		Vector3 normalizedVectorTowardWaypoint = (currentWaypointToDriveTowards.position - transform.position).normalized;
		// Turn toward our desired heading, using up to MaxRadiansAllowedPerUpdate radians in each update, but using Vector3.RotateTowards to prevent overshoot
		Vector3 carRotationVector = Vector3.RotateTowards(transform.forward, normalizedVectorTowardWaypoint, MaxRadiansAllowedPerUpdate, 0);
		
		// Debug lines
		Debug.DrawRay(transform.position, normalizedVectorTowardWaypoint*50, Color.magenta);
		Debug.DrawRay(transform.position, carRotationVector*50, Color.blue);
		
		// Don't guess the car's vertical pitch, just keep it the same as existing vector
		carRotationVector = new Vector3(carRotationVector.x, transform.forward.y, carRotationVector.z);
		
		// And set the car's rotation to the desired rotation
		GetComponent<Rigidbody>().rotation = Quaternion.LookRotation(carRotationVector);
	}
	

	private void RotateCarTowardCurrentWaypointByAddingTorques(){
		Vector3 normalizedVectorTowardWaypoint = (currentWaypointToDriveTowards.position - transform.position).normalized;
		// need to remove elevation from our direction vectors
		Vector3 normVectWay = new Vector3(normalizedVectorTowardWaypoint.x, 0.0f, normalizedVectorTowardWaypoint.z);
		Vector3 forward = new Vector3(transform.forward.x, 0.0f, transform.forward.z);
		Vector3 right = new Vector3(transform.right.x, 0.0f, transform.right.z);
		// Angle is unsigned, 0 to 180 degrees, on the flattened vectors. The side comes from the
		// sign below.
		float angle = Vector3.Angle(forward,normVectWay);
		// Mathf.Sign gives +1 for a dot of exactly 0, so a waypoint dead ahead or dead behind
		// turns the car toward +right.
		float sign = Mathf.Sign(Vector3.Dot(normVectWay, right));
		// 10 per degree of error. For example, 30 degrees off gives 300, applied as an
		// acceleration so the rigidbody's mass doesn't change it.
		float torqueToAdd = 10.0f*angle;
		if (sign == -1.0f){
			GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up*-torqueToAdd, ForceMode.Acceleration);
		}
		else{
			GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up*torqueToAdd, ForceMode.Acceleration);
		}
		
		// Debug lines
		Debug.DrawRay(transform.position, normVectWay*20, Color.magenta);
		Debug.DrawRay(transform.position, right*20, Color.blue);
		Debug.DrawRay(transform.position, forward*20, Color.green);
	}
	

	// Increment our path each time we import within a certain distance of the node.
   	private void DetermineWaypointToFollow(){					
		// Never advances past the last waypoint, so the car keeps steering at the final one.
		if (wayPointsToFollow.Length - 1 > indexOfCurrentWayPoint){
			float distSqrdToCurrentNode = (transform.position - wayPointsToFollow[indexOfCurrentWayPoint].position).sqrMagnitude;
			// Compared squared to avoid a square root: within 30 units means a squared distance
			// under 900.
			if (distSqrdToCurrentNode < ProximityToCurrentWaypointToMoveTowardNext*ProximityToCurrentWaypointToMoveTowardNext){
				indexOfCurrentWayPoint += 1;
				currentWaypointToDriveTowards = wayPointsToFollow[indexOfCurrentWayPoint];
			}
			else{
				float distSqrdToNextNode = (transform.position - wayPointsToFollow[indexOfCurrentWayPoint + 1].position).sqrMagnitude;
				// Also advances when the next waypoint is already closer, so a waypoint passed
				// wide of the 30-unit radius doesn't hold the car back.
				if (distSqrdToNextNode < distSqrdToCurrentNode){
					indexOfCurrentWayPoint += 1;
					currentWaypointToDriveTowards = wayPointsToFollow[indexOfCurrentWayPoint];
				}
			}
		}
	}

   

	public void ResetWaypointPath(){
		indexOfCurrentWayPoint = 0;
		// Before Start, or with no path, only the index is reset.
		if (wayPointsToFollow != null){
			currentWaypointToDriveTowards = wayPointsToFollow[indexOfCurrentWayPoint];
		}
	}
}
