using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Keypad controls for shooting trailers. Enter toggles a near-pause, Backspace sets speed to 1,
/// and * puts listed objects and player 0 back where they started.
/// </summary>
public class DEBUGtrailerDirector : MonoBehaviour {

	[System.Serializable]
	public class DEBUGTeleportPair{
		public Transform thingToTeleport;
		public Transform teleportPoint;
	}

	[System.Serializable]
	public class DEBUGTeleportPairArray{
		public DEBUGTeleportPair[] teleportPairArray;
	}

	[Tooltip("When we press the * button on the keypad, anything in this list will take on its starting position and rotation")]
	public Transform[] entitiesInSceneToTeleport;	// any objects we place in here will reset to their starting position when we press the * button on our keypad.

	private Vector3[] initPositionsOfEntitiesToTeleport;
	private Quaternion[] initRotationsOfEntitiesToTeleport;

	private bool initTimeScaleSet;
	private bool timeScalePaused;
	[Tooltip("Our game's time scale will change to this when we hit play on the scene, and any time we hit enter. This way we can shoot our trailer at a slower speed.")]
	public float trailerTimeScale = 1.0f;

	
	// Use this for initialization
	private void Start () {
		SetupEntityResetToInitPositionAndRotationArrays();
	}
	
	
	// Update is called once per frame
	private void Update () {
		// Applied once, and only after gameplay mode is active, so the trailer speed isn't set
		// before the scene is awake.
		if (!initTimeScaleSet && RROverseer.IsGameplayModeActive){
			PDLogger.Log("TIME SCALE RESET!"); 	// Sometimes, the time scale is not set when we want it to. We'll see this print, but then before we come to this if statement again time scale 
			initTimeScaleSet = true;			// is untouched. There might be a better spot to put this so we don't have this problem. Basically we don't want to set it until
			Time.timeScale = trailerTimeScale;	// everything is awake in the scene.
		}

		// Find out if our director wants us to change the time scale.
		CheckForTrailerTimeScaleAdjust();

		// Find out if our director wants us to reset our car location at the beginning of our shot.
		CheckForResetToInitPositionsAndRotationsInput();
	}


	private void SetupEntityResetToInitPositionAndRotationArrays(){
		// This function iterates through our list of objects we place in the "EntitiesInSceneToTeleport" list and initializes its associated position/rotation vector.
		initPositionsOfEntitiesToTeleport = new Vector3[entitiesInSceneToTeleport.Length];
		initRotationsOfEntitiesToTeleport = new Quaternion[entitiesInSceneToTeleport.Length];
		for (int i=0; i<entitiesInSceneToTeleport.Length; i++){
			// Every entry must be assigned: a null slot throws here.
			initPositionsOfEntitiesToTeleport[i] = entitiesInSceneToTeleport[i].position;
			initRotationsOfEntitiesToTeleport[i] = entitiesInSceneToTeleport[i].rotation;
		}
	}


	// Director is pressing enter on keypad to change time scale, instead of double tapping escape.
	private void CheckForTrailerTimeScaleAdjust(){
		if (Input.GetKeyDown(KeyCode.KeypadEnter)){
            if (timeScalePaused){
                Time.timeScale = trailerTimeScale;
            }
            else{
                // 0.001 rather than 0, so time still moves, a thousand times slower.
                Time.timeScale = 0.001f;
            }
            timeScalePaused = !timeScalePaused;
        }
        else if (Input.GetKeyDown(KeyCode.Backspace)){
            // Sets 1.0, not trailerTimeScale, and clears the paused flag so the next Enter pauses.
            Time.timeScale = 1.0f; // this will be random because of how we changed our game pause to be set.
            timeScalePaused = false;
        }
	}


	// Get our car to go back to its original position.
	private void CheckForResetToInitPositionsAndRotationsInput(){
		if (Input.GetKeyDown(KeyCode.KeypadMultiply)){
			for (int i=0; i<entitiesInSceneToTeleport.Length; i++){
				// For actors, the pose recorded from the entry's own transform is applied to its
				// VehicleTransform.
				if (entitiesInSceneToTeleport[i].GetComponent<RRActor>()){
					Transform vehicleTransform = entitiesInSceneToTeleport[i].GetComponent<RRActor>().VehicleTransform;
					vehicleTransform.position = initPositionsOfEntitiesToTeleport[i];
					vehicleTransform.rotation = initRotationsOfEntitiesToTeleport[i];
					vehicleTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
					if (entitiesInSceneToTeleport[i].GetComponent<DEBUGtrailerDummyPlayerActor>()){
						entitiesInSceneToTeleport[i].GetComponent<DEBUGtrailerDummyPlayerActor>().ResetWaypointPath();
					}
				}
				else{
					entitiesInSceneToTeleport[i].position = initPositionsOfEntitiesToTeleport[i];
					entitiesInSceneToTeleport[i].rotation = initRotationsOfEntitiesToTeleport[i];
					// Non-actor entries must carry a Rigidbody, or this throws.
					entitiesInSceneToTeleport[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
					if (entitiesInSceneToTeleport[i].GetComponent<DEBUGtrailerCar>()){
						entitiesInSceneToTeleport[i].GetComponent<DEBUGtrailerCar>().ResetWaypointPath();
						entitiesInSceneToTeleport[i].GetComponent<DEBUGtrailerCar>().StopAllMotortorque();
					}
				}
			}


			// Player 0 is reset as well, to the forced mission's start point. This needs a forced
			// mission, at least one player, and a DEBUGtrailerDummyPlayerActor on that player's
			// actor.
			var dummyPlayerStartPoint = RRSceneManager.Instance.DEBUG_forcedMission.startPoint;
			WorldPlacement worldPlacement = dummyPlayerStartPoint.worldPlacement;
			RRPlayer player = RRGameMode.Current.Players[0];
			
			player.actor.transform.position = worldPlacement.position;
			player.actor.transform.rotation = worldPlacement.rotation;
			player.actor.GetComponent<Rigidbody>().velocity = Vector3.zero;

			player.actor.GetComponent<DEBUGtrailerDummyPlayerActor>().ResetWaypointPath();
		}
	}
}
