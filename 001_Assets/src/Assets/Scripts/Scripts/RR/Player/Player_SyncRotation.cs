/*
 * Keeps a networked bike's yaw and lean in step across machines. The local player sends its Y
 * rotation and lean to the server by command once they drift past a threshold, and the server
 * stores them in synced variables. Remote copies turn toward the synced yaw, or, on a server that
 * is not a host, only snap the trigger box.
 */
using UnityEngine;
using UnityEngine.Networking;
[NetworkSettings(channel = 3, sendInterval = 0.033f)]
public partial class Player_SyncRotation : NetworkBehaviour
{
	public MultiplayerActorController myMultiplayerActorControllerScript;
	[SyncVar]
	float syncPlayerRotationY;
	[SyncVar]
	public float syncPlayerRotationZ;
	public Transform myTransform;
	public Rigidbody myRigidbody;
	float lerpRate = 6f;
	float sendingThresholdY = 5f;
	private float lastSentPlayerRotationY;
	private float lastSentLeanAmount;
	public RRBike myRRBikeScript;
	public Transform enemyBikePositionTriggerBoxTransform;

	// Use this for initialization
	void Start()
	{
		if (OnlineMultiplayerController.onlineModeOn == false)
		{
			return;
		}

		myMultiplayerActorControllerScript = gameObject.GetComponent<MultiplayerActorController>();
	}

	void FixedUpdate()
	{
		if (OnlineMultiplayerController.onlineModeOn == false)
		{
			return;
		}

		if (myMultiplayerActorControllerScript.actorHasBeenSetup == false)
		{
			return;
		}

		if (isLocalPlayer)
		{
			//need to *SEND* our rotation
			if (Mathf.Abs(myTransform.localEulerAngles.y - lastSentPlayerRotationY) > sendingThresholdY)
			{
				// Raw Euler angles are compared, so if the last sent value is 10 and the current
				// one is 16, the difference of 6 is above 5, and 16 is sent and becomes the new
				// reference.
				lastSentPlayerRotationY = myTransform.localEulerAngles.y;
				CmdProvideYRotationsToServer(lastSentPlayerRotationY);
			}

			if (Mathf.Abs(syncPlayerRotationZ - lastSentLeanAmount) > 2f)
			{
				lastSentLeanAmount = syncPlayerRotationZ;
				CmdProvideZRotationsToServer(syncPlayerRotationZ);
            }
		}
		else
		{
			if (isLocalPlayer == false)
			{
				// Clients and a host smooth the visible bike, while a server that is not a host
				// only turns the trigger box.
				if (OnlineMultiplayerController.Instance.thisComputerIsServer == false || OnlineMultiplayerController.Instance.serverComputerIsHost == true)
				{
					LerpPlayerRotation(syncPlayerRotationY);
				}
				else
				{
					Vector3 playerRotationEulers = new Vector3(0f, syncPlayerRotationY, 0f);
					Quaternion playerRotationQuaternion = Quaternion.Euler(playerRotationEulers);
					enemyBikePositionTriggerBoxTransform.rotation = playerRotationQuaternion;
				}
			}
		}
	}

	void LerpPlayerRotation(float rotationAngle)
	{
		// Only yaw is driven, and x and z keep their current values.
		Vector3 playerNewEulerAngles = new Vector3(myTransform.localEulerAngles.x, rotationAngle, myTransform.localEulerAngles.z);
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so with 0.02 s each step closes 6
		// × 0.02 = 0.12 of the remaining gap.
		Quaternion newQuaternionRotation = Quaternion.Lerp(myTransform.rotation,
		                                                   Quaternion.Euler(playerNewEulerAngles),
		                                                  lerpRate * Time.deltaTime);

		myRigidbody.MoveRotation(newQuaternionRotation);

		enemyBikePositionTriggerBoxTransform.rotation = newQuaternionRotation;
	}

	/// <summary>
	/// Commands run on the server, where assigning a SyncVar sends the new value to all clients.
	/// </summary>
	[Command]
	void CmdProvideZRotationsToServer(float newPlayerRotation)
	{
		syncPlayerRotationZ = newPlayerRotation;
	}

	[Command]
	void CmdProvideYRotationsToServer(float newPlayerRotation)
	{
		syncPlayerRotationY = newPlayerRotation;
	}
}
