using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using UnityEngine.Networking;

/// <summary>
/// SyncVar and SyncList changes go out on channel 3 at most every 0.1 s.
/// </summary>
[NetworkSettings(channel = 3, sendInterval = 1.0f / 10)]
public class OnlineRRTrafficManager : RRNetworkBehaviour
{
	const float ProbabilityThatCarIsPlacedInOncomingLanes = 0.72f;
	static bool attemptedToFindInstanceInScene = false;
	static OnlineRRTrafficManager instance = null;
	
	[Tooltip("What vehicles will be spawnable in the multiplayer scene. This is a different pool because network objects must have a network id attached to them")]
	[SerializeField]
	GameObject[] vehiclePrefabs;
	[SerializeField]
	[Tooltip("each index of this connects to the corresponding index in the multiplayerVehiclesPool, to tell how many vehicles of that type to put in the pool.")]
	int[] vehicleCountPerPrefab = null;
	RRCarAIController onlineLastSpawnedCarAI = null;
	float onlineTimeOfLastSpawn = 0f;
	int onlineNodeIndexOfLastSpawn = 0;


	[Tooltip("Used to determine if a new vehicle placement on the track is blocked by something.  Note: We probably don't actually need this in the online game.")]
	[SerializeField]
	LayerMask MultiplayerVehicleLayers;

	[Tooltip("How fast our traffic cars move in meters/second.")]
	public int speedOfMultiplayerCars;
	[System.NonSerialized]
	public int distanceBetweenMultiplayerCars;

	RoadData roadData;

	[System.NonSerialized]
	public RRTrafficManager.TrafficDirection rightLanesTrafficDirection;
	[System.NonSerialized]
	public RRTrafficManager.TrafficDirection leftLanesTrafficDirection;
	[System.NonSerialized]
	public float forwardTrafficMaxSpeed;
	[System.NonSerialized]
	public float reverseTrafficMaxSpeed;

	int numberOfCarsOnTrack = 0;
	int placeInFrontOfPlayersNodeIndex;
	int placeInRearOfPlayersNodeIndex;
	[SyncVar] public int syncDespawnInFrontNodeIndex;
	[SyncVar] public int syncDespawnInRearNodeIndex = 6;
	bool placeVehiclesOnTheTrack = false;
	public int maxNumberOfCarsAllowedOnTrack;
	public int nodeOfRaceStartPosition;
	int numberOfCarsPerLane;

	public SyncListUInt syncCarCurrentNodeList = new SyncListUInt();

	public List<RRCar> pooledCars = new List<RRCar>();

	float momentOfMostRecentCarPlacement = float.MinValue;
	float randomTimeBetweenCarPlacements = float.MinValue;

	public float howOftenEachCarSendsUpdateInSeconds = 2f;

	public uint indexToSetCarsToWhenTheyAreOffTheTrack = 6000;

	int indexOfmostRecentCarToHavePositionSent;
	float howOftenSomeOfListGetsUpdated = 0.1f;
	float timeOfLastSyncPositionListUpdate;

	public static OnlineRRTrafficManager Instance
	{
		get
		{
			// The scene is searched only once. After a failed search this returns null without
			// searching again until Awake assigns an instance.
			if (instance == null && !attemptedToFindInstanceInScene)
			{
				attemptedToFindInstanceInScene = true;
				instance = FindObjectOfType<OnlineRRTrafficManager>();
			}

			return instance;
		}
		protected set
		{
			instance = value;
		}
	}

	public void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Outside online mode, the pool is never built and nothing else here runs.
		if(!OnlineMultiplayerController.onlineModeOn)
		{
			return;
		}

		InitializeVehiclePool();

		roadData = OnlineMultiplayerController.Instance.roadData;

		SetCarLanes();

		if(OnlineMultiplayerController.Instance.thisComputerIsServer)
		{
			SetupCarVariables();
			// Spawned after the sync list is filled, so the object's initial state already carries
			// one entry per car.
			NetworkServer.Spawn(Instance.gameObject);
		}
	}

	public void Update()
	{
		if(!OnlineMultiplayerController.onlineModeOn)
		{
			return;
		}

		// Only the server moves and places traffic. Clients receive the node list.
		if(!OnlineMultiplayerController.Instance.thisComputerIsServer)
		{
			return;
		}

		UpdateCarsOnServer();
	}

	void SetupCarVariables()
	{
		for(int i = 0; i < pooledCars.Count; i++)
		{
			// One entry per pooled car, so any myIndexWithinCarPool is a valid index. This must
			// run after InitializeVehiclePool has filled the pool.
			syncCarCurrentNodeList.Add(1);
		}
	}

	//pretty much the exact same as what we do in the local scene
	public void InitializeVehiclePool()
	{
		//instantiate all cars and put them into our car pool list
		Debug.Log("Initializing car traffic pool - isntantiating all of our cars");
		int currentArrayIndex = 0;
		int currentVehicleCount = 0;
		for(int i = 0; i < vehiclePrefabs.Length; i++)
		{
			GameObject currentVehiclePrefab = vehiclePrefabs[i];
			if(currentVehiclePrefab != null)
			{
				//check to see that our vehicle pool is at least as long as the vehicle pool total
				if(vehicleCountPerPrefab.Length <= currentArrayIndex)
				{
					throw new ActivationException("RRTrafficManager.InitializeVehiclePool - Vehicle Pool length is not as long as the vehiclesPool car array.");
				}

				// Counts are consumed only by non-null prefabs. A null prefab doesn't advance
				// currentArrayIndex, so the next count goes to the next non-null prefab.
				for(; vehicleCountPerPrefab[currentArrayIndex] != currentVehicleCount; currentVehicleCount++)
				{
					//instantiate our car far far out of range
					Vector3 instantiationPosition = new Vector3((float)((currentArrayIndex + 2) * Random.Range(100, 600)), -8000f, (float)((currentArrayIndex + 2) * Random.Range(100, 600)));
					GameObject vehicleAsGameObject = (GameObject) Instantiate(currentVehiclePrefab, instantiationPosition, this.transform.rotation);
					vehicleAsGameObject.transform.SetParent(this.transform);
					RRCar vehicleAsRRCar = vehicleAsGameObject.GetComponent<RRCar>();

					//initialize our card
					vehicleAsRRCar.RRInitializeCar(null);
					vehicleAsRRCar.RRInitializeCarForScene();
					vehicleAsRRCar.SetupWheelColliders();
					vehicleAsRRCar.multiplayerCarSyncScript = vehicleAsGameObject.GetComponent<MultiplayerCarSync>();
					vehicleAsRRCar.RRDeactuateCar();

					//add it to our pool
					pooledCars.Add(vehicleAsRRCar);
				}
				currentVehicleCount = 0;
				currentArrayIndex++;
			}	
		}
		for(int i = 0; i < pooledCars.Count; i++)
		{
			// Cars stay kinematic while pooled. ActuateAndPlaceCar releases them when placed.
			pooledCars[i].Rigidbody.isKinematic = true;
		}

		// The sync list is indexed by myIndexWithinCarPool, so indices are assigned only after the
		// shuffle. Server and clients each build the pool and rely on it ending up in the same
		// order.
		pooledCars.ShuffleWithSeed(42);

		for(int i = 0; i < pooledCars.Count; i++)
		{
			pooledCars[i].GetComponent<MultiplayerCarSync>().myIndexWithinCarPool = i;
		}
	}

	void SetCarLanes()
	{
		// Integer division. Example: 50 cars over 4 lanes gives 12 per lane. The 2 left over go to
		// the last lane because of the cap below.
		numberOfCarsPerLane =  Mathf.FloorToInt(pooledCars.Count / (roadData.leftLaneOffsets.Length + roadData.rightLaneOffsets.Length));
		
		int currentLane = 1;
		int currentNumberOfCarsInThisLane = 0;

		for(int i = 0; i < pooledCars.Count; i++)
		{
			if(currentNumberOfCarsInThisLane >= numberOfCarsPerLane)
			{
				currentLane++;
				currentNumberOfCarsInThisLane = 0;
			}
			if(currentLane > roadData.leftLaneOffsets.Length + roadData.rightLaneOffsets.Length)
			{
				currentLane = roadData.leftLaneOffsets.Length + roadData.rightLaneOffsets.Length;
			}
			currentNumberOfCarsInThisLane++;
			pooledCars[i].multiplayerCarSyncScript.laneThisCarWillDriveOn = currentLane;

			float laneWorldOffset = roadData.GetLaneOffsetSigned(currentLane, this);
			RRCarAIController carAI = pooledCars[i].AIController;
			carAI.laneDistanceFromRoadCenter = laneWorldOffset;
			carAI.actualDistanceFromRoadCenter = laneWorldOffset;
			carAI.whichLaneAmISupposedToBeIn = currentLane;

			// Lanes 1..leftLaneOffsets.Length are left lanes and drive the course backwards.
			// Higher lane numbers are right lanes and drive forward.
			if(currentLane > roadData.leftLaneOffsets.Length)
			{
				carAI.driveCourseBackwards = false;
				carAI.shouldDriveOnRightSideOfRoad = true;
			}
			else
			{
				carAI.driveCourseBackwards = true;
				carAI.shouldDriveOnRightSideOfRoad = false;
			}
		}
	}
	
	/// <summary>
	/// This should be called by the host when the place
	/// </summary>
	public void Online_InitializeGameplay()
	{
		Debug.Log("SERVER ONLY: Initializing traffic manager for gameplay");

		roadData = OnlineMultiplayerController.Instance.roadData;

		rightLanesTrafficDirection = RRTrafficManager.TrafficDirection.Forward;
		leftLanesTrafficDirection = RRTrafficManager.TrafficDirection.Reverse;
		reverseTrafficMaxSpeed = 45f;
		forwardTrafficMaxSpeed = 45f;

		maxNumberOfCarsAllowedOnTrack = 1000;
		
		nodeOfRaceStartPosition = DetermineRoadNodeOfStartingPosition();
	}

	public void ConfigureHeadlightsWhenLocalPlayerJoinsGame()
	{
		for(int i = 0; i < pooledCars.Count; i++)
		{
			pooledCars[i].ConfigureHeadlights();
		}
	}

	int DetermineRoadNodeOfStartingPosition()
	{
		RoadNode[] roadNodes = OnlineMultiplayerController.Instance.roadData.nodes;
		int indexMin = 0;
		int indexMax = roadNodes.Length - 2;
		int nodeIndex = RRUtility.FindClosestRoadNode(OnlineMultiplayerController.Instance.raceStartPositions.raceStartPosition.position, roadNodes, indexMin, indexMax);
		return nodeIndex;
	}

	#region SERVER
	//move cars on the server and send the information to the client at a slower rate.
	void UpdateCarsOnServer()
	{
		// Zero means no density has been set yet. Nothing is placed or synced until
		// SetTrafficToNewDensity.
		if(distanceBetweenMultiplayerCars == 0)
		{
			return;
		}

		if(placeVehiclesOnTheTrack)
		{
			if(Time.time > momentOfMostRecentCarPlacement + randomTimeBetweenCarPlacements)
			{
				momentOfMostRecentCarPlacement = Time.time;
				// A 0.01-0.0105 s gap means placement is tried about every frame.
				// PlaceNewCarsOnTrack then does the spacing check.
				randomTimeBetweenCarPlacements = Random.Range(0.01f, 0.0105f);
				PlaceNewCarsOnTrack();
			}
		}

		if(Time.time - timeOfLastSyncPositionListUpdate > howOftenSomeOfListGetsUpdated)
		{
			timeOfLastSyncPositionListUpdate = Time.time;
			// Runs a slice of the pool each tick so every car's node is refreshed about every
			// howOftenEachCarSendsUpdateInSeconds. Example: 200 cars * 0.1 / 2 = 10 cars per 0.1 s
			// tick, so all 200 are covered in 2 s. The index wraps, so the round-robin carries on
			// across ticks.
			for(int i = 0; i < pooledCars.Count * howOftenSomeOfListGetsUpdated / howOftenEachCarSendsUpdateInSeconds; i++)
			{
				RRCar carToUpdate = pooledCars[indexOfmostRecentCarToHavePositionSent];
				if(carToUpdate.IsCarRRActuated)
				{
					// Writes only when the value differs, so an unchanged node doesn't produce
					// another sync list change to send.
					if(syncCarCurrentNodeList[indexOfmostRecentCarToHavePositionSent] != carToUpdate.roadPosition.NextNodeIndex)
					{
						syncCarCurrentNodeList[indexOfmostRecentCarToHavePositionSent] = (uint)carToUpdate.roadPosition.NextNodeIndex;
					}
				}
				else
				{
					// Cars that aren't actuated report indexToSetCarsToWhenTheyAreOffTheTrack
					// instead of a road node.
					if(syncCarCurrentNodeList[indexOfmostRecentCarToHavePositionSent] != indexToSetCarsToWhenTheyAreOffTheTrack)
					{
						syncCarCurrentNodeList[indexOfmostRecentCarToHavePositionSent] = indexToSetCarsToWhenTheyAreOffTheTrack;
					}
				}

				indexOfmostRecentCarToHavePositionSent++;
				if(indexOfmostRecentCarToHavePositionSent >= pooledCars.Count)
				{
					indexOfmostRecentCarToHavePositionSent = 0;
				}
			}
		}
	}

	/// <summary>
	/// Places a car in front of and behind the players once enough road has opened up since the last placement.
	/// </summary>
	void PlaceNewCarsOnTrack()
	{
		CalculateRoadNodesToSpawnVehicleInFrontAndBehindPlayer();

		int metersPerNode = 5;
		// Example: 50 m spacing / 5 m per node = 10 nodes between cars.
		int nodesBetweenCars = distanceBetweenMultiplayerCars / metersPerNode;
		float timeSinceLastSpawn = Time.time - onlineTimeOfLastSpawn;
		// Example: 20 m/s for 1.5 s / 5 m per node = 6 nodes.
		float nodesTravelledSinceLastSpawn = speedOfMultiplayerCars * timeSinceLastSpawn / metersPerNode;

		int lastSpawnedCarNodeIndex = 0;
		if(onlineLastSpawnedCarAI != null)
		{
			if(onlineLastSpawnedCarAI.driveCourseBackwards)
			{
				lastSpawnedCarNodeIndex = onlineLastSpawnedCarAI.AssociatedCar.roadPosition.PrevNodeIndex;
			}
			else
			{
				lastSpawnedCarNodeIndex = onlineLastSpawnedCarAI.AssociatedCar.roadPosition.NextNodeIndex;
			}
		}

		int nodesSinceLastSpawn = placeInFrontOfPlayersNodeIndex - onlineNodeIndexOfLastSpawn;
		int nodesToLastSpawnedCar = Mathf.Abs(placeInFrontOfPlayersNodeIndex - lastSpawnedCarNodeIndex);
		int estimatedNodesToLastSpawnedCar = nodesSinceLastSpawn + (int)nodesTravelledSinceLastSpawn;

		// The first placement has no previous car. Forward cars are measured by their actual node
		// distance. Backward cars are judged by an estimate: nodes the spawn point has moved plus
		// nodes the car has travelled since its spawn.
		if(onlineLastSpawnedCarAI == null
			|| (!onlineLastSpawnedCarAI.driveCourseBackwards && Mathf.Abs(nodesToLastSpawnedCar) >= nodesBetweenCars)
			|| (onlineLastSpawnedCarAI.driveCourseBackwards && Mathf.Abs(estimatedNodesToLastSpawnedCar) > nodesBetweenCars))
		{
			onlineNodeIndexOfLastSpawn = placeInFrontOfPlayersNodeIndex;
			onlineTimeOfLastSpawn = Time.time;
			// The rear car is placed first. Only the front call records onlineLastSpawnedCarAI,
			// which drives the next spacing check.
			PositionAndPlaceTrafficCar(false);
			PositionAndPlaceTrafficCar(true);
		}
	}

	/// <summary>
	/// put the roadnodes to place a new vehicle at in front of the leading player and behind the last player
	/// </summary>
	void CalculateRoadNodesToSpawnVehicleInFrontAndBehindPlayer()
	{
		// Find the nodes to spawn in front of and behind the player, to make sure we always keep enough traffic spawned around the player
		int playerMaxNextRoadIndex = 0;
		int playerMinPrevRoadIndex = int.MaxValue;

		IList<RRPlayer> players = OnlineMultiplayerController.Instance.players;
		for(int i = 0; i < players.Count; ++i)
		{
			RRActor player = players[i].actor;
			if(player.RoadPosition.NextNodeIndex > playerMaxNextRoadIndex)
			{
				playerMaxNextRoadIndex = player.RoadPosition.NextNodeIndex;
			}

			if(player.RoadPosition.PrevNodeIndex < playerMinPrevRoadIndex)
			{
				playerMinPrevRoadIndex = player.RoadPosition.PrevNodeIndex;
			}
		}

		// With no players, the loop leaves the minimum at int.MaxValue. Fixed nodes are used
		// instead.
		if(OnlineMultiplayerController.Instance.players.Count == 0)
		{
			playerMaxNextRoadIndex = 111;
			playerMinPrevRoadIndex = 110;
		}

		// At the start of the race, the window is centred on the start node, with the rear floored
		// at node 0.
		if(OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE)
		{
			playerMaxNextRoadIndex = nodeOfRaceStartPosition;
			
			playerMinPrevRoadIndex = nodeOfRaceStartPosition - 3;
			
			if(playerMinPrevRoadIndex < 0)
			{
				playerMinPrevRoadIndex = 0;
			}
		}

		// Example: next node 20 gives front despawn 125 and front placement 100. Previous node 200
		// gives rear despawn 105 and rear placement 140. The upper bound of Length - 2 leaves a
		// node after every index.
		syncDespawnInFrontNodeIndex = Mathf.Clamp(playerMaxNextRoadIndex + 105, 6, roadData.nodes.Length - 2); 
		placeInFrontOfPlayersNodeIndex = Mathf.Clamp(playerMaxNextRoadIndex + 80, 6, roadData.nodes.Length - 2);

		syncDespawnInRearNodeIndex = Mathf.Clamp(playerMinPrevRoadIndex - 95, 0, roadData.nodes.Length - 2);
		placeInRearOfPlayersNodeIndex = Mathf.Clamp(playerMinPrevRoadIndex - 60, 1, roadData.nodes.Length - 2); 
	}

	/// <summary>
	/// places a new car into the scene using the given RRCar script.
	/// </summary>
	void PositionAndPlaceTrafficCar(bool spawnInFrontOfPlayers)
	{
		//Choose the lane for this vehicle
		int laneIndex = ChooseSpawnLane();

		//Choose the car
		RRCar chosenCar = ChooseCarToPlaceOnTrack(laneIndex);
		if(chosenCar == null)
		{
			return;
		}

		// Behind the players only forward-driving cars are placed. A backward lane choice here
		// skips the rear placement.
		if(!spawnInFrontOfPlayers)
		{
			if(chosenCar.AIController.driveCourseBackwards)
			{
				return;
			}
		}

		RRTrafficManager.TrafficDirection lanesTrafficDirection = (laneIndex <= roadData.leftLaneOffsets.Length) ? leftLanesTrafficDirection : rightLanesTrafficDirection;

		// Now we know we have a car and have queried the world position for it, so start filling out its fields.
		RoadPlacement spawningPlacement = new RoadPlacement();

		spawningPlacement.targetRoad = roadData;
		spawningPlacement.flipDirection = (lanesTrafficDirection == RRTrafficManager.TrafficDirection.Reverse);
		spawningPlacement.ignoreReversedRoad = true;
		
		//See if anything is in our way
		bool placementAccepted = false;
		spawningPlacement.Set((spawnInFrontOfPlayers) ? placeInFrontOfPlayersNodeIndex : placeInRearOfPlayersNodeIndex, laneIndex, this);	
		placementAccepted = true;

		//overlap the spawn placement to see if if that area is clear.
		Collider[] collidersOverlappingPosition = Physics.OverlapBox(spawningPlacement.worldPlacement.position, new Vector3(roadData.baseRoadWidth, 2f, distanceBetweenMultiplayerCars + 2.5f), spawningPlacement.worldPlacement.rotation, MultiplayerVehicleLayers, QueryTriggerInteraction.Collide);
		for(int i = 0; i < collidersOverlappingPosition.Length; i++)
		{
			Rigidbody checkCollisionBody = collidersOverlappingPosition[i].attachedRigidbody;
			if(checkCollisionBody != null)
			{
				RRCar carAtOtherSpot = checkCollisionBody.GetComponent<RRCar>();
				if(carAtOtherSpot != null && carAtOtherSpot.AIController.driveCourseBackwards == spawningPlacement.flipDirection)
				{
					placementAccepted = false;
					break;
				}
			}
		}

		if(!placementAccepted)
		{
			return;
		}

		RRCarAIController newSpawnedCarsAIController = chosenCar.AIController;
		Rigidbody rigidbodyOfCarToPlace = chosenCar.Rigidbody;

		newSpawnedCarsAIController.isThisACarRainVehicle = false;

		//Actuate and place the car
		ActuateAndPlaceCar(chosenCar, spawningPlacement);


		// Made kinematic again straight after actuation. Gravity is also turned off below.
		rigidbodyOfCarToPlace.isKinematic = true;

		if(spawnInFrontOfPlayers)
		{
			onlineLastSpawnedCarAI = newSpawnedCarsAIController;
		}

		rigidbodyOfCarToPlace.useGravity = false;
		
		numberOfCarsOnTrack +=1;
	}

	void ActuateAndPlaceCar(RRCar car, RoadPlacement spawnPlacement)
	{
		RRCarAIController newSpawnedCarsAIController = car.AIController;
		Rigidbody rigidbodyOfCarToPlace = car.Rigidbody;

		car.Transform.position = spawnPlacement.worldPlacement.position;

		rigidbodyOfCarToPlace.rotation = spawnPlacement.worldPlacement.rotation;

		//we set this car to not be kinematic so it can roll down anywhere
		rigidbodyOfCarToPlace.isKinematic = false;
		rigidbodyOfCarToPlace.velocity = Vector3.zero;
		rigidbodyOfCarToPlace.angularVelocity = Vector3.zero;
		
		// Keep the placement within the ends of the road
		spawnPlacement.nodeIndex = Mathf.Clamp(spawnPlacement.nodeIndex, 1, roadData.nodes.Length - 2);

		if(newSpawnedCarsAIController.driveCourseBackwards)
		{
			newSpawnedCarsAIController.maxPossibleSpeed = reverseTrafficMaxSpeed;

			// Backward cars pair the node with the one after it. Forward cars pair it with the one
			// before.
			car.roadPosition.SetNodes(spawnPlacement.nodeIndex, spawnPlacement.nodeIndex + 1);

			if(OnlineMultiplayerController.Instance.serverComputerIsHost)
			{
				car.enableClosePassZone();
			}
		}
		else
		{
			newSpawnedCarsAIController.maxPossibleSpeed = forwardTrafficMaxSpeed;

			car.roadPosition.SetNodes(spawnPlacement.nodeIndex, spawnPlacement.nodeIndex - 1);

			car.disableClosePassZone();
		}

		newSpawnedCarsAIController.StopAllCoroutines();

		car.RRActuateCar();
		
		car.ResetVehicleToStartingConditions(false);

		// Sent at once so clients learn the spawn node without waiting for the round-robin in
		// UpdateCarsOnServer.
		syncCarCurrentNodeList[car.multiplayerCarSyncScript.myIndexWithinCarPool] = (uint)spawnPlacement.nodeIndex;
	}

	/// <summary>
	/// Chooses the next pooled vehicle to use for placement on the track next.
	/// </summary>
	/// <returns>The car to place on track.</returns>
	RRCar ChooseCarToPlaceOnTrack(int laneIndex)
	{
		// Once the cap is reached, no car is returned and placement stops until cars are removed.
		if(numberOfCarsOnTrack >= maxNumberOfCarsAllowedOnTrack)
		{
			return null;
		}

		// Lane L owns pool indices numberOfCarsPerLane*(L-1) up to numberOfCarsPerLane*L - 1,
		// matching the order SetCarLanes assigned lanes in. The first car in that slice that isn't
		// actuated is returned.
		for(int i = numberOfCarsPerLane * (laneIndex - 1); i < numberOfCarsPerLane * (laneIndex -1) + numberOfCarsPerLane; i++)
		{
			if(i == pooledCars.Count)
			{
				return null;
			}

			if(pooledCars[i].IsCarRRActuated == false)
			{
				return pooledCars[i];
			}
		}
		return null;
		
	}

	/// <summary>
	/// Chooses the next lane in our num lanes to spawn a vehicle in.
	/// </summary>
	/// <returns>The spawn lane.</returns>
	int ChooseSpawnLane()
	{
		int laneIndex = -1;

		int minLaneIndexInRange = (roadData.trafficLaneRangeOverride.min > 0) ? roadData.trafficLaneRangeOverride.min : 1;
		// Random.Range with ints excludes the max, so NumberOfLanes + 1 lets the last 1-based lane
		// be picked. An override max is exclusive in the same way.
		int maxLaneIndexInRange = (roadData.trafficLaneRangeOverride.max > 0) ? roadData.trafficLaneRangeOverride.max : roadData.NumberOfLanes + 1;
		laneIndex = Random.Range((int)minLaneIndexInRange, (int)maxLaneIndexInRange);

		return laneIndex;
	}

	/// <summary>
	/// Sets the traffic to a custom density. No cars will be on the track immediately after calling this, so for race setup, make sure to call RemoveAllCarsFromTrack beforehand.
	/// </summary>
	/// <param name="density">Density.</param>
	public void SetTrafficToNewDensity(int density)
	{
		distanceBetweenMultiplayerCars = density;

		Debug.Log("SERVER ONLY: Starting to place vehicles on the track.");
		
		onlineNodeIndexOfLastSpawn = 0;
		onlineTimeOfLastSpawn = Time.time;
		numberOfCarsOnTrack = 0;
		placeVehiclesOnTheTrack = true;
	}
	#endregion

	public void Online_RemoveAllCarsFromTrack()
	{
		Debug.Log("SERVER ONLY: Removing all cars from track");
		for(int i = 0; i < pooledCars.Count; i++)
		{
			RemoveVehicleFromTrack(pooledCars[i]);
		}

		onlineNodeIndexOfLastSpawn = 0;
		onlineTimeOfLastSpawn = Time.time;
		onlineLastSpawnedCarAI = null;
	}

    /// <summary>
    /// Removes a current active vehicle from the scene.
    /// </summary>
    /// <param name="car">Vehicle to deactivate.</param>
    public void RemoveVehicleFromTrack(RRCar car)
	{
		car.RRDeactuateCar();
		car.RepairVehicle();
		car.Rigidbody.isKinematic = true;
		// Parked far below the road, out of sight, like freshly instantiated cars.
		car.Transform.position = new Vector3((float)Random.Range(0,6000), -8000f, (float)Random.Range(0, 6000));
		car.ToggleHeadLights(false);
		car.AIController.moveOnlineCar = false;
		syncCarCurrentNodeList[car.multiplayerCarSyncScript.myIndexWithinCarPool] = indexToSetCarsToWhenTheyAreOffTheTrack;
		// RemoveAll runs over every pooled car, including ones never placed. The guard stops the
		// count going below zero.
		if(numberOfCarsOnTrack > 0)
		{
			numberOfCarsOnTrack--;
		}
	}

	public void RRDeactuate_client()
	{
		//we don't actually disable the cars in the online scene because it's a waste of time calculating networks for in-motion cars to toggle setactive on them
		//however, we do deactuate them here in this RRDeactuateClient function, because once they move off the track they stop driving
		for(int i = 0; i < pooledCars.Count; i++)
		{
			pooledCars[i].RRDeactuateCar();
		}

		// Stops Update on this client once its cars are deactuated.
		this.enabled = false;
	}
}
