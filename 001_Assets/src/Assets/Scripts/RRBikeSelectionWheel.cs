/*
 * Builds and drives a 3D carousel for picking a rider and a bike, drawn by its own camera into a
 * RenderTexture that a UI texture shows. RRActuate instantiates every selectable bike and rider
 * from the shared garage data, spaces each set evenly around a ring under one wheel transform, and
 * starts in rider selection; RRDeactuate destroys all of it. The public Select methods only change
 * an index and a target yaw, and Update turns the wheel toward that yaw each frame while spinning
 * the front item and its tires. Switching between rider and bike selection changes which set is
 * drawn and lit, and moves the chosen rider between the ring and a seat on the chosen bike. In
 * rider selection each rider carries a temporary copy of the selected bike, held in a list indexed
 * like the riders.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;


public class RRBikeSelectionWheel : MonoBehaviour
{
	#region Serialized Members

	[SerializeField]
	[Tooltip("Set this to true if you dont' want our selection wheel to spin like a carosel, but snap into place, as the player navigates through it instead.")]
	private bool snapWheelIntoPositions;
	
	[Tooltip("When enabled, the selected bike will rotate")]
	[SerializeField]
	private bool spinItemUnderDisplay;
	
	[SerializeField]
	private UITexture displayTexture;

	[SerializeField]
	private Camera wheelCamera;

	[SerializeField]
	private Light bikeNormalLight;

	[SerializeField]
	private Light bikeSelectionLight;

	[SerializeField]
	private Light riderNormalLight;

	[SerializeField]
	private Light riderSelectionLight;

	/// <summary>
	/// Keeps a spawned rider with its optional helmet so both can be hidden and destroyed together.
	/// </summary>
	[System.Serializable]
	private struct RiderHelmetPair
	{
		[SerializeField]
		private RRRiderAttributes rider;

		[SerializeField]
		[Tooltip("Optional")]
		private Helmet helmet;

		public RiderHelmetPair(RRRiderAttributes rider, Helmet helmet)
		{
			this.rider = rider;
			this.helmet = helmet;
		}

		public RRRiderAttributes Rider
		{
			get { return rider; }
		}

		public Helmet Helmet
		{
			get { return helmet; }
		}
	}

	/// <summary>
	/// Filled by RRActuate in the same order as Data.SelectableRiders, so SelectedRiderIndex
	/// indexes both.
	/// </summary>
	private RiderHelmetPair[] selectableRiders;

	#endregion // Serialized Members
	#region Members

	private enum State
	{
		Inactive,
		SelectingRider,
		SelectingBike,
	}

	private RRBikeAttributes[] selectableBikes;

	private Transform wheelParent;

	private float degreesBetweenBikesOnDisplayWheel;

	private float degreesBetweenRidersOnDisplayWheel;

	/// <summary>
	/// Pose of the selected rider on the ring, saved by SwitchToBikeSelection before the rider is
	/// seated on a bike and restored by SwitchToRiderSelection.
	/// </summary>
	private Vector3 localPositionOfCurrentSelectedRider;

	private Quaternion localRotationOfCurrentSelectedRider;

	private State currentState;

	/// <summary>
	/// Temporary bikes shown under each rider during rider selection; entry i sits under rider i,
	/// and the list is emptied on the switch to bike selection.
	/// </summary>
	private List<RRBikeAttributes> selectedBikeDuplicates = new List<RRBikeAttributes>();

	/// <summary>
	/// Target yaw in degrees for wheelParent; Update turns toward whichever goal matches the
	/// current state.
	/// </summary>
	private float bikeWheelRotationGoal;

	private float riderWheelRotationGoal;

	private RenderTexture renderTexture;

	#endregion // Members
	#region Constants

	private const float BikeTireSpinSpeed = 100f;

	/// <summary>
	/// Euler degrees per second about Y, applied with unscaled time so the spin ignores
	/// Time.timeScale.
	/// </summary>
	private static readonly Vector3 RiderAndBikeSpinSpeedPerSecond = new Vector3(0f, -10f, 0f);

	/// <summary>
	/// Multiplied by frame time to form the LerpAngle factor, not a degrees-per-second rate.
	/// </summary>
	private const float selectionWheelRotationSpeed = 35f;

	private const float selectionWheelRadius = 100f;

	private const float cameraDistance = 2.25f;

	private const float cameraYOffset = 0.7f;

	#endregion // Constants
	#region Properties

	private RRBikeAttributes SelectedBikeInstance
	{
		get
		{
			return selectableBikes[SelectedBikeIndex];
		}
	}

	private RRRiderAttributes SelectedRiderInstance
	{
		get
		{
			return selectableRiders[SelectedRiderIndex].Rider;
		}
		
	}

	#endregion // Properties
	#region MonoBehaviour Entrypoints

	void Awake()
	{
		// IsRRActuated starts false, so the component stays disabled until RRActuate enables it;
		// Update would otherwise index arrays that do not exist yet.
		enabled &= IsRRActuated;
	}

	void Update()
	{
		switch(currentState)
		{
			case State.SelectingRider:
				if (spinItemUnderDisplay)
				{
					SelectedRiderInstance.transform.Rotate(RiderAndBikeSpinSpeedPerSecond * Time.unscaledDeltaTime);
				}
				// The list is empty until a switch from bike back to rider selection, because
				// RRActuate sets the rider state directly and never builds duplicates.
				if (selectedBikeDuplicates.Count > SelectedRiderIndex)
				{
					selectedBikeDuplicates[SelectedRiderIndex].frontWheelMesh.Rotate(BikeTireSpinSpeed * Time.unscaledDeltaTime, 0, 0);
					selectedBikeDuplicates[SelectedRiderIndex].rearWheelMesh.Rotate(BikeTireSpinSpeed * Time.unscaledDeltaTime, 0, 0);
				}
				break;

			case State.SelectingBike:
				if (spinItemUnderDisplay)
				{
					SelectedBikeInstance.transform.Rotate(RiderAndBikeSpinSpeedPerSecond * Time.unscaledDeltaTime);
				}
				SelectedBikeInstance.frontWheelMesh.Rotate(BikeTireSpinSpeed * Time.unscaledDeltaTime, 0, 0);
				SelectedBikeInstance.rearWheelMesh.Rotate(BikeTireSpinSpeed * Time.unscaledDeltaTime, 0, 0);
				break;

			// Inactive lands here and returns, so neither the wheel turn nor the render texture
			// check runs.
			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentState.GetType(), currentState);
				return;
		}

		if (snapWheelIntoPositions)
		{
			switch (currentState)
			{
				case State.SelectingRider:
					wheelParent.localRotation = Quaternion.Euler(0f, riderWheelRotationGoal, 0f);
					break;

				case State.SelectingBike:
					wheelParent.localRotation = Quaternion.Euler(0f, bikeWheelRotationGoal, 0f);
					break;
			}
		}
		else // smoothly transition positions
		{
			switch (currentState)
			{
				case State.SelectingRider:
					// LerpAngle takes the short way round and clamps its factor to 1; at 0.016 s
					// per frame the factor is 0.56, so the wheel covers 56% of the remaining angle
					// each frame, and at about 0.029 s or more it snaps.
					var ridersAngle = Mathf.LerpAngle(wheelParent.localRotation.eulerAngles.y, riderWheelRotationGoal, selectionWheelRotationSpeed * Time.unscaledDeltaTime);
					wheelParent.localRotation = Quaternion.Euler(0f, ridersAngle, 0f);
					break;

				case State.SelectingBike:
					var bikesAngle = Mathf.LerpAngle(wheelParent.localRotation.eulerAngles.y, bikeWheelRotationGoal, selectionWheelRotationSpeed * Time.unscaledDeltaTime);
					wheelParent.localRotation = Quaternion.Euler(0f, bikesAngle, 0f);
					break;

				default:
					PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentState.GetType(), currentState);
					break;
			}
		}

		// If the texture's surface is not created, it is created again and rebound to the camera.
		if (!renderTexture.IsCreated())
		{
			renderTexture.Create();
			wheelCamera.targetTexture = renderTexture;
		}

	} // end of Update()
	#endregion // MonoBehaviour Entrypoints
	#region Actuation

	public bool IsRRActuated { get; private set; }
	
	/// <summary>
	/// Builds the carousel for the given player and returns true; later calls return at once until
	/// RRDeactuate runs.
	/// </summary>
	public bool RRActuate(int playerIndex)
	{
		if(IsRRActuated) { return true; }

		int BIKE_LAYER = Manager<RROverseer>.Instance.GarageData.BikeLayer;
		int RIDER_LAYER = Manager<RROverseer>.Instance.GarageData.RiderLayer;

		// Moves each player's wheel 10,000 units down per player index, e.g. player 2 sits 20,000
		// units below player 0, keeping the players' carousels far apart.
		transform.localPosition += playerIndex * 10000 * Vector3.down;

		wheelParent = gameObject.AddNewChild("Bike Selection Wheel").transform;

		// The camera sits on the wheel's forward axis, 2.25 units outside the 100-unit ring and
		// 0.7 up, where the selected item ends up; it is parented after placing so its world
		// position holds, then turned 180 degrees to face the ring.
		wheelCamera.transform.position = wheelParent.position + (selectionWheelRadius + cameraDistance) * wheelParent.forward + cameraYOffset * wheelParent.up;
		wheelCamera.transform.parent = transform;
		wheelCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
		wheelCamera.transform.localScale = Vector3.one;
		
		// A transparent clear colour leaves only the models over the UI, and the 10-unit far plane
		// limits drawing to what lies near the camera at the front of the ring.
		wheelCamera.clearFlags = CameraClearFlags.SolidColor;
		wheelCamera.backgroundColor = Color.clear;
		wheelCamera.farClipPlane = 10.0f;
		wheelCamera.depth = 2;
		renderTexture = new RenderTexture(displayTexture.width, displayTexture.height, 16);
		wheelCamera.targetTexture = renderTexture;

		wheelCamera.enabled = true;
		displayTexture.mainTexture = renderTexture;

		// Bike Selector
		{
			int bikeCount = Data.SelectableBikes.Count;
			// Even spacing: 4 bikes sit 90 degrees apart; with zero bikes the float division
			// yields infinity.
			degreesBetweenBikesOnDisplayWheel = 360f / bikeCount;
			SelectedBikeIndex = 0;
			selectableBikes = new RRBikeAttributes[bikeCount];
			for (int i = 0; i < bikeCount; i++)
			{
				var newAttributes = (RRBikeAttributes)Instantiate(Data.SelectableBikes[i].BikePrefab);
				newAttributes.gameObject.SetLayerRecursive(BIKE_LAYER);
				newAttributes.BikeMotorSource.enabled = false;

				// Each item starts on the ring in front of the camera with a 60-degree yaw, then
				// RotateAround swings both its position and facing by i steps, so every item shows
				// the same angle once the wheel brings it to the front.
				newAttributes.transform.position = wheelParent.position + (wheelParent.forward * selectionWheelRadius);
				newAttributes.transform.parent = wheelParent;
				newAttributes.transform.localRotation = Quaternion.Euler(0, 60, 0);
				newAttributes.transform.RotateAround(wheelParent.position, wheelParent.up, i * degreesBetweenBikesOnDisplayWheel);

				selectableBikes[i] = newAttributes;
			}

			bikeWheelRotationGoal = 0f;
		}
		// RIDER SELECTOR!
		{
			int riderCount = Data.SelectableRiders.Count;
			degreesBetweenRidersOnDisplayWheel = 360f / riderCount;
			SelectedRiderIndex = 0;
			selectableRiders = new RiderHelmetPair[riderCount];
			for (int i = 0; i < riderCount; i++)
			{
				var newAttributes = (RRRiderAttributes)Instantiate(Data.SelectableRiders[i].RiderPrefab);

				newAttributes.gameObject.SetLayerRecursive(RIDER_LAYER);

				if (!newAttributes.DEBUG_IsOptimized)
				{
					newAttributes.GetComponent<RagdollController>().RRInitialize();
				}

				Helmet newHelmet = null;
                // The helmet is optional; when present it is parented to HelmetAttach and snapped
                // to its world pose, and the pair keeps it for hiding and destruction.
                if (Data.SelectableRiders[i].HelmetPrefab != null)
                {
                    newHelmet = (Helmet)Instantiate(Data.SelectableRiders[i].HelmetPrefab);
                    newHelmet.gameObject.SetLayerRecursive(RIDER_LAYER);
                    newHelmet.transform.parent = newAttributes.HelmetAttach;
                    newHelmet.transform.position = newAttributes.HelmetAttach.position;
                    newHelmet.transform.rotation = newAttributes.HelmetAttach.rotation;
                }

				newAttributes.transform.position = wheelParent.position + (wheelParent.forward * selectionWheelRadius);
				newAttributes.transform.parent = wheelParent;
				newAttributes.transform.localRotation = Quaternion.Euler(0, 60, 0);
				newAttributes.transform.RotateAround(wheelParent.position, wheelParent.up, i * degreesBetweenRidersOnDisplayWheel);
				selectableRiders[i] = new RiderHelmetPair(newAttributes, newHelmet);
			}

			riderWheelRotationGoal = 0f;
		}

		// Each light affects only its own layer, e.g. layer 9 gives mask 512, so bike and rider
		// lighting switch independently.
		bikeNormalLight.cullingMask = 1 << BIKE_LAYER;
		bikeSelectionLight.cullingMask = 1 << BIKE_LAYER;
		riderNormalLight.cullingMask = 1 << RIDER_LAYER;
		riderSelectionLight.cullingMask = 1 << RIDER_LAYER;

		// The state is set directly instead of through SwitchToRiderSelection, so no lights change
		// and no duplicates are built here; SelectBikeOrRider then sets the rider goal for index
		// 0.
		currentState = State.SelectingRider;
		SelectBikeOrRider(SelectedRiderIndex); // hack, but this does exactly what we need done.
		enabled = true;
		IsRRActuated = true;

		return true;
	}

	/// <summary>
	/// Destroys everything RRActuate created and unbinds the texture; calls while not actuated
	/// return at once.
	/// </summary>
	public bool RRDeactuate()
	{
		if (!IsRRActuated) { return true; }

		for (int i = 0; i < selectableBikes.Length; i++)
		{
			Destroy(selectableBikes[i].gameObject);
		}
		selectableBikes = null;
		for (int i = 0; i < selectableRiders.Length; i++)
		{
			Destroy(selectableRiders[i].Rider.gameObject);
			if (selectableRiders[i].Helmet != null)
			{
				Destroy(selectableRiders[i].Helmet.gameObject);
			}
		}

		selectableRiders = null;
		for (int i = 0; i < selectedBikeDuplicates.Count; i++)
		{
			Destroy(selectedBikeDuplicates[i].gameObject);
		}
		selectedBikeDuplicates.Clear();
		Destroy(wheelParent.gameObject);
		
		wheelCamera.enabled = false;
		
		Destroy(renderTexture);
		renderTexture = null;
		wheelCamera.targetTexture = null;
		displayTexture.mainTexture = null;

		enabled = false;
		IsRRActuated = false;

		return true;
	}
	#endregion // Actuation
	#region Data

	private GarageDataContainer Data
	{
		get { return Manager<RROverseer>.Instance.GarageData; }
	}

	public ReadOnlyCollection<GarageBike> AvailableBikes
	{
		get { return Data.SelectableBikes; }
	}

	public ReadOnlyCollection<GarageRider> AvailableRiders
	{
		get { return Data.SelectableRiders; }
	}

	public int SelectedBikeIndex { get; private set; }

	public int SelectedRiderIndex { get; private set; }
	#endregion // Data
	#region Selection

	/// <summary>
	/// Shows every rider, each with its own copy of the currently selected bike, and hides the ring
	/// of real bikes; a rider seated on a bike by SwitchToBikeSelection goes back on the ring at
	/// the saved pose.
	/// </summary>
	public void SwitchToRiderSelection()
	{
		if (currentState == State.SelectingRider) { return; }

		currentState = State.SelectingRider;
		bikeSelectionLight.enabled = false;
		bikeNormalLight.enabled = true;
		riderSelectionLight.enabled = true;
		riderNormalLight.enabled = false;

		SetBikesVisible(false);

		for (int i = 0; i < selectableRiders.Length; i++)
		{
			SetRiderVisible(selectableRiders[i], true);
		}

		var rider = SelectedRiderInstance.transform;
		if (rider.parent != wheelParent)
		{
			rider.parent = wheelParent;
			rider.localPosition = localPositionOfCurrentSelectedRider;
			rider.localRotation = localRotationOfCurrentSelectedRider;
		}

		// One duplicate per rider, added in rider order, so entry i is the bike under rider i,
		// which Update relies on to spin the right tires.
		selectedBikeDuplicates.Capacity = selectableRiders.Length;
		for (int i = 0; i < selectableRiders.Length; i++)
		{
			var riderAttributes = selectableRiders[i].Rider;
			var newAttributes = (RRBikeAttributes)Instantiate(Data.SelectableBikes[SelectedBikeIndex].BikePrefab);
			newAttributes.BikeMotorSource.enabled = false;
			// Copies the layer of the first real bike, which RRActuate set to the bike layer, so
			// duplicates receive bike lighting.
			int layer = selectableBikes[0].gameObject.layer;
			newAttributes.gameObject.SetLayerRecursive(layer);
			newAttributes.transform.parent = riderAttributes.transform;
			// Offsetting by the negated pivot puts the bike's rider pivot at the rider's origin,
			// so the rider appears seated.
			newAttributes.transform.localPosition = -(newAttributes.riderPivotPosition.localPosition);
			newAttributes.transform.localRotation = Quaternion.identity;

			var anim = riderAttributes.GetComponent<RiderAnimScript>();
			if (anim != null)
			{
				anim.SetRiderPose(newAttributes.riderPose);
				anim.SetDriverLeanForGarageScene(50f);
				anim.enabled = false;
			}
			selectedBikeDuplicates.Add(newAttributes);
		}
	}

	/// <summary>
	/// Shows the bike ring with only the selected rider, seated on the selected bike, and destroys
	/// the rider-screen duplicates.
	/// </summary>
	public void SwitchToBikeSelection()
	{
		if (currentState == State.SelectingBike) { return; }

		currentState = State.SelectingBike;
		bikeSelectionLight.enabled = true;
		bikeNormalLight.enabled = false;
		riderSelectionLight.enabled = false;
		riderNormalLight.enabled = true;

		// Must run before PlaceSelectedRiderOnSelectedBike reparents the rider, because these
		// values are the ring pose SwitchToRiderSelection restores.
		localPositionOfCurrentSelectedRider = SelectedRiderInstance.transform.localPosition;
		localRotationOfCurrentSelectedRider = SelectedRiderInstance.transform.localRotation;

		for (int i = 0; i < selectableRiders.Length; i++)
		{
			if (i != SelectedRiderIndex)
			{
				SetRiderVisible(selectableRiders[i], false);
			}
		}
		SetBikesVisible(true);



		PlaceSelectedRiderOnSelectedBike();

		for (int i = 0; i < selectedBikeDuplicates.Count; i++)
		{
			Destroy(selectedBikeDuplicates[i].gameObject);
		}
		selectedBikeDuplicates.Clear();
	}

	/// <summary>
	/// Steps by one; SelectBikeOrRider wraps the result at either end.
	/// </summary>
	public void SelectNextBikeOrRider()
	{
		switch(currentState)
		{
			case State.SelectingRider:
				int nextRiderIndex = SelectedRiderIndex + 1;
				SelectBikeOrRider(nextRiderIndex);
				break;

			case State.SelectingBike:
				int nextBikeIndex = SelectedBikeIndex + 1;
				SelectBikeOrRider(nextBikeIndex);
				break;

			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentState.GetType(), currentState);
				break;
		}
	}

	public void SelectPreviousBikeOrRider()
	{
		switch (currentState)
		{
			case State.SelectingRider:
			{
				int nextRiderIndex = SelectedRiderIndex - 1;
				SelectBikeOrRider(nextRiderIndex);
				break;
			}

			case State.SelectingBike:
			{
				int newBikeIndex = SelectedBikeIndex - 1;
				SelectBikeOrRider(newBikeIndex);
				break;
			}

			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentState.GetType(), currentState);
				break;
		}
	}

	public void SelectBikeOrRider(int index)
	{
		switch(currentState)
		{
			case State.SelectingRider:
				// Any negative index becomes the last item and any index past the end becomes 0:
				// with 3 bikes, -1 gives 2 and 3 gives 0.
				if (index < 0)
				{
					index = selectableRiders.Length - 1;
				}
				else if (index >= selectableRiders.Length)
				{
					index = 0;
				}

				SelectedRiderIndex = index;

				// The goal is the negative of the item's slot angle, undoing its placement so it
				// faces the camera; rider 2 of 4 gives -180.
				riderWheelRotationGoal = -SelectedRiderIndex * degreesBetweenRidersOnDisplayWheel;
				break;

			case State.SelectingBike:
				if (index < 0)
				{
					index = selectableBikes.Length - 1;
				}
				else if (index >= selectableBikes.Length)
				{
					index = 0;
				}

				SelectedBikeIndex = index;

				bikeWheelRotationGoal = -SelectedBikeIndex * degreesBetweenBikesOnDisplayWheel;

				// In bike selection the seated rider follows the choice onto the new bike.
				PlaceSelectedRiderOnSelectedBike();
				break;

			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentState.GetType(), currentState);
				break;
		}
	}

	/// <summary>
	/// Parents the selected rider to the selected bike at its rider pivot, so it turns with the
	/// wheel and with the bike's display spin in Update, then poses it for that bike and freezes
	/// its animation.
	/// </summary>
	private void PlaceSelectedRiderOnSelectedBike()
	{
		SelectedRiderInstance.transform.parent = SelectedBikeInstance.transform;
		SelectedRiderInstance.transform.localRotation = Quaternion.identity;
		SelectedRiderInstance.transform.localPosition = SelectedBikeInstance.riderPivotPosition.localPosition;
		var anim = SelectedRiderInstance.GetComponent<RiderAnimScript>();
		if (anim != null)
		{
			anim.SetRiderPose(SelectedBikeInstance.riderPose);
			anim.SetDriverLeanForGarageScene(50f);
			anim.enabled = false;
		}
	}

	#endregion // Selection
	#region Visibility

	/// <summary>
	/// Hides or shows bikes by toggling their mesh renderers and any spinning light effects instead
	/// of deactivating the bike objects.
	/// </summary>
	private void SetBikesVisible(bool isVisible)
	{
		for (int i = 0; i < selectableBikes.Length; i++)
		{
			MeshRenderer[] renderers = selectableBikes[i].GetComponentsInChildren<MeshRenderer>();
			for (int j = 0; j < renderers.Length; j++)
			{
				renderers[j].enabled = isVisible;
			}

			var spinningLightScript = selectableBikes[i].GetComponentInChildren<SpinningLightScript>();
			if (spinningLightScript != null)
			{
				spinningLightScript.enabled = isVisible;
				spinningLightScript.lightFlare.GetComponent<LensFlare>().enabled = isVisible;
				spinningLightScript.redLights.SetActive(isVisible);
				spinningLightScript.blueLights.SetActive(isVisible);
			}
		}
	}

	/// <summary>
	/// Toggles the rider's skinned meshes, clears and stops its particles when hiding so none
	/// linger, restarts them when showing, and toggles the helmet's meshes when a helmet exists.
	/// </summary>
	private void SetRiderVisible(RiderHelmetPair riderPair, bool isVisible)
	{
		// hide the rider
		SkinnedMeshRenderer[] riderRenderers = riderPair.Rider.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int j = 0; j < riderRenderers.Length; j++)
		{
			riderRenderers[j].enabled = isVisible;
		}

		// hide rider particles - could safe time by keeping a ref
		var riderParticles = riderPair.Rider.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < riderParticles.Length; i++)
		{
			if(!isVisible)
			{
				riderParticles[i].Clear();
				riderParticles[i].Stop();
			}
			else
			{
				riderParticles[i].Play();
			}
		}


		if (riderPair.Helmet != null)
		{
			// hide the helmet
			MeshRenderer[] helmetRenderers = riderPair.Helmet.GetComponentsInChildren<MeshRenderer>();
			for (int j = 0; j < helmetRenderers.Length; j++)
			{
				helmetRenderers[j].enabled = isVisible;
			}
		}
	}
	#endregion // Visibility
} // end of class RRBikeSelectionWheel
