/*
 * Drives one player's view camera and its effects. RRInitializeCamera sets it up once: it parents
 * the camera to the player's camera pivot, picks the viewport and culling layer, sets the field of
 * view and forward offset from the viewport's aspect ratio, and spawns the aim add-ons and ground
 * effects. After that, the owner calls UpdateCamera every frame. It combines the nearby-enemy
 * zoom, the kick zoom, the nitro offset and the debug trailer offset into one local position, then
 * pulls the camera in front of any road, terrain or tunnel wall it hits. The toggle and kick
 * methods only write fields, and UpdateCamera reads those fields on its next call. The nested
 * Group and Data types let a camera manager sort cameras, and in edit mode Awake and OnDestroy
 * register and unregister the camera with RRCameraManager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CinematicEffects;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using DepthOfField = UnityStandardAssets.ImageEffects.DepthOfField;

[RequireComponent(typeof(RRCameraSettings))]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class RRCamera : MonoBehaviour
{
	public const Group NoGroup = 0;
	/// <summary>
	/// Casting ~0 sets every bit, so AllGroups matches A through D and any flag added later.
	/// </summary>
	public const Group AllGroups = (Group)~0;

	const float CameraDynamicZoomMaxDist_nearbyEnemies = 12.0f;
	const float CameraDynamicZoomMaxDist_kickedAnEnemy = 8.0f;
	const float CameraDynamicZoomLerpSpeed = 1.5f;
	const float CameraDynamicZoomEndLerpSpeed = 0.25f;
	const float CameraZoomLerpSpeed_enemyKicked = 25.0f;
	const float CameraDynamicCancelKickEnemyZoomLerpSpeed = 1.5f;
	const float NitroMotionBlurScaleMultiplier = 4.0f;
	const float RespawnCameraMotionBlurScaleMultiplier = 8.0f;
	const float NitroFieldOfViewMultiplier = 1.20f;
	const float NitroFieldOfViewChangeSpeed = 3.0f;
	/// <summary>
	/// Scales both the zoom cap and the measured distance: the cap becomes 12 * 0.55 = 6.6 units.
	/// </summary>
	const float NearbyActorZoomMultiplier = 0.55f;
	/// <summary>
	/// Length of the window, in seconds, after StartCameraDynamicZoomoutBecauseWeKickedSomeone
	/// during which the kick zoom keeps growing.
	/// </summary>
	const float TimeAfterEnemyKickToZoomout = 1.0f;

	/// <summary>
	/// Target that currentNitroCameraOffsetZ eases toward in DetermineCameraZoomDueToNitro while
	/// doNitroCameraReposition is set.
	/// </summary>
	[SerializeField]
	[TooltipAttribute("How far the camera should be knocked backward (based on its forward transform) when nitro is engaged, when the camera is tilted 100% behind the player.If the player happens to be pointing the camera in a different direction when he engages nitro, the pushback effect will be reduced.")]
	private float MaxCameraNitroPushBackDistance = 5.0f;
	
	[SerializeField]
	[TooltipAttribute("How fast the camera moves backward when we engage nitro. Remember that this is multiplied by Time.deltaTime")]
	private float CameraNitroPushBackLerpSpeed = 10.0f;
	
	[SerializeField]
	[TooltipAttribute("How fast the camera returns to its default position when nitro is turned off. Remember that this is multiplied by Time.deltaTime")]
	private float CameraNitroOffReturnSpeed = 5.0f;
	
	/// <summary>
	/// Sets how often UpdateCamera queries the trigger zone; the zoom itself still eases every
	/// frame.
	/// </summary>
	[SerializeField]
	[TooltipAttribute("How many seconds we'll wait between checking to see who's in our dynamic camera trigger zone")]
	private float TimeBetweenNearbyEnemyChecks = 0.5f;

	[TooltipAttribute(
		"The environmental effect (snow, sand, etc) that will follow our players around in the scene that uses this camera."
		)]
	public PlayerEnvironmentFX PlayerEnvironEffectPrefab;

	[TooltipAttribute(
		"The driving off road effect that will appear under players' tires when they drive on terrain."
		)]
	public ParticleSystem PlayerOffRoadEffectPrefab;
	
	[SerializeField]
	[TooltipAttribute(
		"The triggerboxes that assist with autoaim, activate car part colliders so they can be shot, etc."
		)]
	private AimAddonsScript gunAimAddonsPrefab;

	[TooltipAttribute(
		"The rain effect attached to the camera."
		)]
	[SerializeField]
	private GameObject RainParticleSystem;

	[SerializeField]
	private Transform baseCameraLocation;

	[SerializeField]
	[PDHeader("Debugging")]
	LineRenderer autoAimDebugLineRenderer;

	Transform cachedTransform;
	RRPlayer player;
	bool doNitroCameraReposition;
	/// <summary>
	/// Pivot-local offset along the camera's forward, set once from the aspect-ratio table and
	/// added to every per-frame position.
	/// </summary>
	Vector3 defaultLocalPosForAspectRatio;
	float defaultMotionBlurScale;
	bool nitroEngaged;
	float currentCameraPushbackZPos;
	Transform enemyThatWeRecentlyKicked;
	DynamicCameraZone dynamicZoomTriggerZone;
	PlayerEnvironmentFX environmentEffects;
	ParticleSystem offRoadParticles;
	/// <summary>
	/// Near plane captured at init so it can be restored after the steep-downward-pitch halving.
	/// </summary>
	float nearClipPlaneDistance;
	bool nearClipPlaneDistTemporarilyReduced = false;
	Camera rearViewCamera;
	RRCameraSettings settings;
	GameObject rainParticleSys;
	Camera cachedCamera;
	CameraMotionBlur motionBlur;
	BleedBehavior bleedBehavior;
	DepthOfField depthOfField;
	ColorCorrectionCurves colorCorrection;
	CameraShakeScriptNoCoroutines cameraShake;
	/// <summary>
	/// Aspect-ratio field of view; nitro scales from it and the camera eases back to it.
	/// </summary>
	float nonNitroFieldOfView;
	/// <summary>
	/// Seeded with a random 0–1 value in Start, so the first zone check fires after 0.5 to 1.5
	/// seconds.
	/// </summary>
	float momentOfLastNearbyEnemyCheck;
	Transform currentFarthestBikeInDynamicZone;
	RRBike bikeScriptOfCurrentFarthestActorInDynamicZone;
	bool enemiesInVicinityToGetOnCamera;
	/// <summary>
	/// Remembers that the zone reference passed the null check, so the check runs only until it
	/// succeeds.
	/// </summary>
	bool dynamicZoneFound;
	Vector3 currentNitroCameraOffset;
	float currentNitroCameraOffsetZ;
	/// <summary>
	/// This and currentKickedEnemyZoomDistance are summed and pull the camera back along its own
	/// forward direction.
	/// </summary>
	float currentDynamicZoomDistanceDueToNearbyEnemies;
	/// <summary>
	/// Starts false, so a first ToggleNitroCameraEffects(false) returns before touching motion
	/// blur.
	/// </summary>
	bool lastNitroEffectsToggle;
	float momentOfMostRecentEnemyKick;
	float currentKickedEnemyZoomDistance;

	// DEBUG
	float DEBUG_TrailerCamCurrentTranslatePerSecond = 5.0f;
	/// <summary>
	/// Extra pivot-local offset moved by the keypad in trailer mode; it is added to the position in
	/// every mode, and Awake zeroes it in play mode.
	/// </summary>
	Vector3 DEBUG_ModifiedTrailerCameraPosition = Vector3.zero;
	// DEBUG	
	
	Vector3[] DEBUG_savedPositionsOfActiveRRParticipants;
	Quaternion[] DEBUG_savedRotationsOfActiveRRParticipants;

	/// <summary>
	/// Guards both RRInitializeCamera and RRTeardown, so repeated calls to either do nothing.
	/// </summary>
	public bool IsCameraRRInitialized { get; private set; }

	/// <summary>
	/// Returns true on every path, including when the camera is already initialized. It must run
	/// before UpdateCamera, because it assigns player, baseCameraLocation and cachedCamera.
	/// </summary>
	public bool RRInitializeCamera(RRPlayer player, int playerIndex, int playerCount)
	{
		if (IsCameraRRInitialized)
		{
			return true;
		}
		
		this.player = player;
		dynamicZoomTriggerZone = player.actor.UnchangingElements.myDynamicCameraZone;
		rearViewCamera = player.actor.UnchangingElements.rearViewMirrorCamera;
		baseCameraLocation = player.actor.UnchangingElements.cameraLocation;

		cachedTransform = transform;
		// Parenting to the pivot makes every later localPosition a pivot-space value.
		cachedTransform.parent = player.cameraPivot.transform;
		cachedTransform.position = baseCameraLocation.position;
		cachedTransform.rotation = baseCameraLocation.rotation;

		// The MotionBlur getter fills the motionBlur field. The nitro and respawn toggles read
		// that field directly, so they only act once this line has run.
		if (MotionBlur != null)
		{
			defaultMotionBlurScale = motionBlur.velocityScale;
		}

		// Clear our camera layers
		ReadOnlyCollection<int> playerCameraLayers = Manager<RROverseer>.Instance.GeneralData.PlayerCameraLayers;

		// First clears every player layer from both the main and rear-view culling masks, then
		// sets only this player's bit. For example, layer 9 gives bit 1 << 9 = 512. The & 0x1f
		// keeps the shift within the 32 layer bits, and playerIndex must be a valid index into the
		// list.
		for (int i = 0; i < playerCameraLayers.Count; ++i)
		{
			this.Camera.cullingMask &= ~(1 << (playerCameraLayers[i] & 0x1f));
			rearViewCamera.cullingMask &= ~(1 << (playerCameraLayers[i] & 0x1f));
		}
		
		// Set our camera layer
		this.Camera.cullingMask |= 1 << (playerCameraLayers[playerIndex] & 0x1f);
		rearViewCamera.cullingMask |= 1 << (playerCameraLayers[playerIndex] & 0x1f);

		nearClipPlaneDistance = Camera.nearClipPlane;

		// Offline, the viewport comes from the split-screen layout for playerCount. With HUD
		// disabled, only player 0 renders, full screen, and the other cameras are turned off.
		// Online, the viewport is always full screen.
		if (!OnlineMultiplayerController.onlineModeOn)
		{
			if (RRDebug.DisableHUDElements)
			{
				Debug.Log("DISABLING SPLITSCREEN MODE BECAUSE RRDebug.DisableHUDElements IS SET TO TRUE!");
				if (playerIndex == 0)
				{
					this.Camera.rect = new Rect(0, 0, 1, 1);
				}
				else
				{
					this.Camera.enabled = false;
				}
			}
			else
			{
				Rect[] splitscreenRects = DisplayUtility.CalculatePlayerViewports(playerCount);
				this.Camera.rect = splitscreenRects[playerIndex];
			}
		}
		else
		{
			this.Camera.rect = new Rect(0, 0, 1, 1);
		}

		// Must follow the viewport assignment, because the aspect ratio is read from
		// Camera.pixelWidth and pixelHeight, which reflect the viewport rect.
		SetAppropriateCameraZoomAndFieldOfViewForAspectRatio();

		player.actor.Bike.nitroCamera = this;

		// The aim add-ons become a child at zero local offset, so they move and rotate with the
		// camera.
		AimAddonsScript gunAimAddOnInstance = (AimAddonsScript)Instantiate(gunAimAddonsPrefab);
		gunAimAddOnInstance.transform.parent = this.transform;
		gunAimAddOnInstance.transform.localPosition = Vector3.zero;
		gunAimAddOnInstance.transform.localRotation = Quaternion.identity;
		gunAimAddOnInstance.myAutoAimTargetManager.cameraPivot = this.player.cameraPivot;
		gunAimAddOnInstance.myAutoAimTargetManager.dontHurtYourself = this.player.actor.UnchangingElements.myDontHurtSelfScript;

		Transform characterUnchangingElementsTransform = player.actor.UnchangingElements.transform;
		// Both ground-effect prefabs are optional; when one is unassigned, its spawn is skipped.
		if (PlayerEnvironEffectPrefab != null)
		{
			environmentEffects = Instantiate(PlayerEnvironEffectPrefab, characterUnchangingElementsTransform.position, characterUnchangingElementsTransform.rotation) as PlayerEnvironmentFX;
			environmentEffects.transform.parent = characterUnchangingElementsTransform;
			environmentEffects.Bike = player.actor.UnchangingElements.myBikeScript;
		}

		if (PlayerOffRoadEffectPrefab != null)
		{
			offRoadParticles = Instantiate(PlayerOffRoadEffectPrefab, player.actor.UnchangingElements.offRoadParticleTransform.position, player.actor.UnchangingElements.offRoadParticleTransform.rotation) as ParticleSystem;
			offRoadParticles.transform.parent = characterUnchangingElementsTransform;
			// The off-road particles start stopped and are handed to the bike; RRTeardown hands
			// the bike null again.
			offRoadParticles.Stop();
			player.actor.Bike.SetOffRoadParticleSystem(offRoadParticles);
		}

		QualitySettingsManager.ApplyCameraQualitySettings(gameObject.GetComponent<RRCamera>());

		//clearing color grading from the rearviewcamera and copying the main camera's
		TonemappingColorGrading rearCameraColorGrading = rearViewCamera.GetComponent<TonemappingColorGrading>();
		// Any grading already on the rear-view camera is removed, and a new one is given the main
		// camera's eye adaptation, tonemapping, grading and lut, so the mirror matches the main
		// view.
		if (rearCameraColorGrading != null)
			Destroy(rearCameraColorGrading);

		TonemappingColorGrading mainCameraColorGrading = GetComponent<TonemappingColorGrading>();
		if (mainCameraColorGrading != null)
		{
			TonemappingColorGrading newColorGrading = rearViewCamera.gameObject.AddComponent<TonemappingColorGrading>();
			newColorGrading.eyeAdaptation = mainCameraColorGrading.eyeAdaptation;
			newColorGrading.tonemapping = mainCameraColorGrading.tonemapping;
			newColorGrading.colorGrading = mainCameraColorGrading.colorGrading;
            newColorGrading.lut = mainCameraColorGrading.lut;
		}

		// Activates the object and applies this camera's lighting, render settings, lightmaps and
		// quality settings.
		SetCameraState(true);

		gameObject.SetActive(true);

		IsCameraRRInitialized = true;

		return true;
	}

	/// <summary>
	/// Returns true on every path. It detaches the camera, disables the component, destroys the
	/// environment and off-road effects and clears the flag, so RRInitializeCamera can run again.
	/// </summary>
	public bool RRTeardown()
	{
        if (!IsCameraRRInitialized)
		{
			return true;
		}

		transform.parent = null;
		
		enabled = false;
		
		if (environmentEffects != null)
		{
			Destroy(environmentEffects.gameObject);
		}

		// The bike's reference is cleared before the particle object is destroyed.
		player.actor.Bike.SetOffRoadParticleSystem(null);
		if (offRoadParticles != null)
		{
			Destroy(offRoadParticles.gameObject);
		}

		IsCameraRRInitialized = false;
		
		return true;
	}

	/// <summary>
	/// Only a missing aim add-ons prefab returns false and pauses; the two effect prefabs only log
	/// warnings.
	/// </summary>
	bool Validate()
	{
		if(PlayerEnvironEffectPrefab == null)
		{
			PDLogger.LogWarningFormat("Camera '{0}' does not have a player environmental effects prefab assigned.", name);
		}

		if (PlayerOffRoadEffectPrefab == null)
		{
			PDLogger.LogWarningFormat("Camera '{0}' does not have a player environmental effects prefab assigned.", name);
		}

		//If we don't have an aimGaze prefab to spawn, that's a problem.
		if(gunAimAddonsPrefab == null)
		{
			PDLogger.LogWarning(this, "Asset-No AimAddons prefab found on your camera. You need those.");
			RRUtility.ErrorPause();
			return false;
		}

		return true;
	}

	// Properties
	public RRCameraSettings Settings
	{
		// Lazily fetched and cached; RequireComponent keeps an RRCameraSettings on the same
		// object.
		get
		{
			if (settings == null)
			{
				settings = GetComponent<RRCameraSettings>();
			}
			return settings;
		}
	}


	public GameObject RainParticleSys
	{
		get
		{
			// Returns the serialized rain object and caches it in rainParticleSys.
			if (rainParticleSys == null)
			{
				rainParticleSys = RainParticleSystem;
			}
			return rainParticleSys;
		}
	}

	public new Camera Camera
	{
		get
		{
			// UpdateCamera and AdjustLocalPositionForCollisionWithGeometry read cachedCamera
			// directly; RRInitializeCamera's calls to this getter fill it first.
			if (cachedCamera == null)
			{
				cachedCamera = GetComponent<Camera>();
			}
			return cachedCamera;
		}
	}

	public CameraMotionBlur MotionBlur
	{
		get
		{
			// Cached after the first lookup; stays null, and is looked up again, when the
			// component is absent.
			if (motionBlur == null)
			{
				motionBlur = GetComponent<CameraMotionBlur>();
			}
			return motionBlur;
		}
	}


	public BleedBehavior BleedBehavior
	{
		get
		{
			if (bleedBehavior == null)
			{
				bleedBehavior = GetComponent<BleedBehavior>();
			}
			return bleedBehavior;
		}
	}
	
	public DepthOfField DepthOfField
	{
		get
		{
			if (depthOfField == null)
			{
				depthOfField = GetComponent<DepthOfField>();
			}
			return depthOfField;
		}
	}

	public ColorCorrectionCurves ColorCorrection
	{
		get
		{
			if (colorCorrection == null)
			{
				colorCorrection = GetComponent<ColorCorrectionCurves>();
			}
			return colorCorrection;
		}
	}

	public CameraShakeScriptNoCoroutines CameraShake
	{
		get
		{
			if (cameraShake == null)
			{
				cameraShake = GetComponent<CameraShakeScriptNoCoroutines>();
			}
			return cameraShake;
		}
	}
	
	// Methods

	/// <summary>
	/// Make this camera the current camera.
	/// </summary>
	/// <param name="isActive"> Set to true to activate, false to deactivate.</param>
	public void SetCameraState(bool isActive)
	{
		// Activating with no scene lighting assigned logs a warning and pauses. Activation applies
		// render settings, lightmap, reflection cubemap and quality settings; deactivation only
		// unloads lightmaps.
		gameObject.SetActive(isActive);

		if (Settings.SceneLighting != null)
		{
			Settings.SceneLighting.SetLightingState(isActive);
		}
		else if (isActive)
		{
			PDLogger.LogWarning(this, "Setup-No scene lights are associated with camera. You need to drag and drop a lighting object from your scene" + this.name);
			RRUtility.ErrorPause();
		}
		
		if (isActive)
		{
			Settings.ApplyRenderSettings();
			Settings.ApplyLightmap();
			Settings.ApplyReflectionCubemap();
			Settings.ApplyCameraQualitySettings(this);
		}
		else
		{
			Settings.UnloadLightmaps();
		}
	}

	/// <summary>
	/// Takes the camera's forward in the pivot's local space and scales it. For example, a camera
	/// facing along the pivot's forward with amount 20 gives (0, 0, 20). Needs player assigned,
	/// which RRInitializeCamera does first.
	/// </summary>
	public void SetDefaultLocalPosition(float cameraMoveForwardAmount)
	{
		defaultLocalPosForAspectRatio = player.cameraPivot.transform.InverseTransformDirection(transform.forward) * cameraMoveForwardAmount;
		transform.localPosition = baseCameraLocation.localPosition + defaultLocalPosForAspectRatio;
	}

	public void StartCameraDynamicZoomoutBecauseWeKickedSomeone(Transform enemyWeKicked)
	{
		// The kick zoom then runs while Time.time is within TimeAfterEnemyKickToZoomout (1 s) of
		// this moment.
		enemyThatWeRecentlyKicked = enemyWeKicked;
		momentOfMostRecentEnemyKick = Time.time;
	}

	/// <summary>
	/// Not a Unity message, so the owner must call it every frame. If the zone reference is
	/// missing, it disables the component and returns. dynamicZoneFound stays false in that case,
	/// so every later call repeats the check and returns early.
	/// </summary>
	public void UpdateCamera()
	{
		if(!dynamicZoneFound)
		{
			if(dynamicZoomTriggerZone == null)
			{
				if (RRSceneExtensions.GetCurrent().IsMenu() == false)
				{
					Debug.LogWarning("Setup-Our camera doesn't have a reference to its dynamic zoom zone. This probably means the camera is freestanding in the scene. Disabling this script now!", gameObject);
				}
				this.enabled = false;
				return;
			}
			dynamicZoneFound = true;
		}
		
		// The zone is queried at most once every TimeBetweenNearbyEnemyChecks seconds, and only
		// while the current weapon allows dynamic zoom. Between checks, the last farthest bike is
		// kept.
		if(player.cameraPivot.currentWeaponAllowsForDynamicZoom && Time.time > momentOfLastNearbyEnemyCheck + TimeBetweenNearbyEnemyChecks)
		{
			momentOfLastNearbyEnemyCheck = Time.time;
			dynamicZoomTriggerZone.CheckForFallenAndDeadBikersInZone();

			if(dynamicZoomTriggerZone.GetFarthestBikeInTriggerZone() != null)
			{
				currentFarthestBikeInDynamicZone = dynamicZoomTriggerZone.GetFarthestBikeInTriggerZone();
				bikeScriptOfCurrentFarthestActorInDynamicZone = currentFarthestBikeInDynamicZone.GetComponent<RRBike>();
				enemiesInVicinityToGetOnCamera = true;
			}
			else
			{
				enemiesInVicinityToGetOnCamera = false;
			}
		}

		// The kick zoom is updated every frame, whether or not a zone check ran.
		DetermineCameraPullBackDueToKickedAnEnemy();
		
		if(RRDebug.DisableHUDElements)
		{
			// In trailer mode the nearby-enemy zoom is frozen at its last value, and keypad input
			// moves the camera instead.
			DEBUG_AdjustCameraAndCameraPivotObjPosForTrailer();
		}
		else
		{
			DetermineCurrentDynamicZoomDueToNearbyEnemies();
		}
		
		// Setting camera position.
		if(player.actor.Bike.IsKnockedOffBike == false)
		{
			// The zoom sum is subtracted along the camera's forward, so the camera backs away from
			// where it looks. At the caps, 6.6 + 8 = 14.6 units.
			Vector3 cameraPullbackLocalPos = player.cameraPivot.transform.InverseTransformDirection(transform.forward) * (currentDynamicZoomDistanceDueToNearbyEnemies + currentKickedEnemyZoomDistance);
			Vector3 desiredLocalPosition = baseCameraLocation.localPosition + defaultLocalPosForAspectRatio + currentNitroCameraOffset - cameraPullbackLocalPos + DEBUG_ModifiedTrailerCameraPosition;
			
			AdjustLocalPositionForCollisionWithGeometry(desiredLocalPosition);
		}
		else
		{
			// Reset camera's near clip plane
			if (nearClipPlaneDistTemporarilyReduced)
			{
				// While the rider is knocked off, the position is not updated at all; only a
				// halved near plane is restored.
				cachedCamera.nearClipPlane = nearClipPlaneDistance;
				nearClipPlaneDistTemporarilyReduced = false;
			}
		}
		
		// Nitro FOV
		
		if (nitroEngaged)
		{
			// With nitro on, the field of view eases toward 1.2 times the base, for example 55 to
			// 66, at 3 * deltaTime per frame. With nitro off, it eases back at 0.25 * 6 = 1.5 *
			// deltaTime and snaps to the base within 0.1 degrees, which ends the inequality check.
			Camera.fieldOfView = Mathf.Lerp(Camera.fieldOfView, nonNitroFieldOfView * NitroFieldOfViewMultiplier, NitroFieldOfViewChangeSpeed * Time.deltaTime);
		}
		else if (Camera.fieldOfView != nonNitroFieldOfView)
		{
			if (RRUtility.ValuesCloseTogether(Camera.fieldOfView, nonNitroFieldOfView, 0.1f))
			{
				Camera.fieldOfView = nonNitroFieldOfView;
			}
			else
			{
				Camera.fieldOfView = Mathf.Lerp(Camera.fieldOfView, nonNitroFieldOfView, CameraDynamicZoomEndLerpSpeed * 6.0f * Time.deltaTime);
			}
		}
	}

	private void SetAppropriateCameraZoomAndFieldOfViewForAspectRatio()
	{
		// This is the aspect of this camera's viewport, not of the screen. The first band whose
		// upper bound it does not exceed wins. For example, a 1920x1080 viewport gives 1.78, so
		// 16.2 forward and 55 degrees; a 1920x540 viewport gives 3.56, so 3.0 forward and 27.5
		// degrees.
		float screenAspect = (float)Camera.pixelWidth / (float)Camera.pixelHeight;
		float cameraMoveForwardAmount = 0f;
		
		// SET FOV 

		if (screenAspect <= 1.40f)
		{
			cameraMoveForwardAmount = 20f;
			Camera.fieldOfView = 80;
			nonNitroFieldOfView = 80;
		}

		else if (screenAspect <= 1.61f)
		{
			cameraMoveForwardAmount = 17.5f;
			Camera.fieldOfView = 61f;
			nonNitroFieldOfView = 61f;
		}

		else if (screenAspect <= 1.8f)
		{
			cameraMoveForwardAmount = 16.2f;
			Camera.fieldOfView = 55f;
			nonNitroFieldOfView = 55f;
		}

		else if (screenAspect <= 2.5f)
		{
			cameraMoveForwardAmount = 10f;
			Camera.fieldOfView = 39f;
			nonNitroFieldOfView = 39f;
		}

		else if (screenAspect <= 2.7f)
		{
			cameraMoveForwardAmount = 7f;
			Camera.fieldOfView = 31f;
			nonNitroFieldOfView = 31f;
		}

		else if (screenAspect <= 3.3f)
		{
			cameraMoveForwardAmount = 5f;
			Camera.fieldOfView = 28f;
			nonNitroFieldOfView = 28f;
		}

		else if (screenAspect <= 3.6f)
		{
			cameraMoveForwardAmount = 3.0f;
			Camera.fieldOfView = 27.5f;
			nonNitroFieldOfView = 27.5f;
		}

		else //this is the 46:9 triple monitor
		{
			// Every aspect above 3.6 falls here.
			cameraMoveForwardAmount = 1.0f;
			Camera.fieldOfView = 27.5f;
			nonNitroFieldOfView = 27.5f;
		}

		SetDefaultLocalPosition(cameraMoveForwardAmount);
	}

	private void DetermineCameraZoomDueToNitro()
	{
		// The Z distance eases toward the maximum while repositioning. Otherwise it eases toward 0
		// and stops updating once at or below 0.05, keeping that last small offset.
		if (doNitroCameraReposition)
		{
			currentNitroCameraOffsetZ = Mathf.Lerp(currentNitroCameraOffsetZ, MaxCameraNitroPushBackDistance, CameraNitroPushBackLerpSpeed * Time.deltaTime);
			// The vehicle's forward is scaled by the Z distance, converted with the camera's
			// InverseTransformDirection and negated.
			currentNitroCameraOffset = -transform.InverseTransformDirection(player.actor.VehicleTransform.forward * currentNitroCameraOffsetZ);
		}
		else if (currentNitroCameraOffsetZ > 0.05)
		{
			currentNitroCameraOffsetZ = Mathf.Lerp(currentNitroCameraOffsetZ, 0, CameraNitroOffReturnSpeed * Time.deltaTime);
			currentNitroCameraOffset = -transform.InverseTransformDirection(player.actor.VehicleTransform.forward * currentNitroCameraOffsetZ);
		}
	}

	private void DetermineCurrentDynamicZoomDueToNearbyEnemies()
	{
		if (player.cameraPivot.currentWeaponAllowsForDynamicZoom && enemiesInVicinityToGetOnCamera)
		{
			float desiredZoomDist;

			if (currentFarthestBikeInDynamicZone != null)
			{
				// The target is min(6.6, 0.55 * distance). For example, a bike 8 units away gives
				// 4.4, and one 20 units away gives 6.6. A farthest bike that has crashed gives 0.
				desiredZoomDist = Mathf.Min(CameraDynamicZoomMaxDist_nearbyEnemies * NearbyActorZoomMultiplier, DistanceToFarthestNonCrashedActorInDynamicZone() * NearbyActorZoomMultiplier);
			}
			else
			{
				desiredZoomDist = 0f;
			}

			currentDynamicZoomDistanceDueToNearbyEnemies = Mathf.Lerp(currentDynamicZoomDistanceDueToNearbyEnemies, desiredZoomDist, CameraDynamicZoomLerpSpeed * Time.deltaTime);
		}
		else if(currentDynamicZoomDistanceDueToNearbyEnemies > 0.01)
		{
			// With no enemies, or a weapon without dynamic zoom, the zoom eases out at 0.25 *
			// deltaTime until it falls below 0.01.
			currentDynamicZoomDistanceDueToNearbyEnemies = Mathf.Lerp(currentDynamicZoomDistanceDueToNearbyEnemies, 0, CameraDynamicZoomEndLerpSpeed * Time.deltaTime);
		}
	}

	private float DistanceToFarthestNonCrashedActorInDynamicZone()
	{
		// A knocked-off bike counts as distance 0, so the zoom eases back instead of framing the
		// fallen rider.
		if (bikeScriptOfCurrentFarthestActorInDynamicZone.IsKnockedOffBike == false)
		{
			return (player.actor.VehicleTransform.position - currentFarthestBikeInDynamicZone.position).magnitude;
		}
		
		return 0f;
	}

	/// <summary>
	/// A Nitro State Change This can be called from the Bike Script
	/// </summary>
	/// <param name="nitroEffectsToggle"></param>
	public void ToggleNitroCameraEffects(bool nitroEffectsToggle)
	{
		// nitroEngaged is updated on every call, because it drives the field of view. Motion blur
		// changes only when the value actually flips.
		nitroEngaged = nitroEffectsToggle;

		if(lastNitroEffectsToggle == nitroEffectsToggle)
		{
			return;
		}
		lastNitroEffectsToggle = nitroEffectsToggle;
		
		// safety
		if(motionBlur == null)
		{
			return;
		}
		
		if (nitroEffectsToggle)
		{
			// The scale is set from the stored default, not multiplied onto the current value, so
			// repeated toggles never compound.
			motionBlur.velocityScale = defaultMotionBlurScale * NitroMotionBlurScaleMultiplier;
		}
		else
		{
			motionBlur.velocityScale = defaultMotionBlurScale;
		}
	}

	public void ToggleRespawnMotionBlur(bool respawnEffectsToggle)
	{
		// safety
		if (motionBlur == null)
		{
			return;
		}

		// There is no transition check here. Turning respawn blur off restores the default scale
		// even while nitro is engaged.
		if (respawnEffectsToggle)
		{
			motionBlur.velocityScale = defaultMotionBlurScale * RespawnCameraMotionBlurScaleMultiplier;
		}
		else
		{
			motionBlur.velocityScale = defaultMotionBlurScale;
		}
	}

	private void DetermineCameraPullBackDueToKickedAnEnemy()
	{
		if (KickedAnEnemyRecently())
		{
			float distFromCameraToBadDude = Vector3.Distance(enemyThatWeRecentlyKicked.position, player.actor.VehicleTransform.position);
			// The target is min(8, distance + 7), so any kicked enemy 1 unit or more away gives 8,
			// and one 0.5 away gives 7.5. It is reached fast at 25 * deltaTime, then released at
			// 1.5 * deltaTime.
			float desiredZoomDist = Mathf.Min(CameraDynamicZoomMaxDist_kickedAnEnemy, distFromCameraToBadDude + (CameraDynamicZoomMaxDist_kickedAnEnemy - 1.0f));

			currentKickedEnemyZoomDistance = Mathf.Lerp(currentKickedEnemyZoomDistance, desiredZoomDist, CameraZoomLerpSpeed_enemyKicked * Time.deltaTime);
		}
		else if (currentKickedEnemyZoomDistance > 0.01)
		{
			currentKickedEnemyZoomDistance = Mathf.Lerp(currentKickedEnemyZoomDistance, 0, CameraDynamicCancelKickEnemyZoomLerpSpeed * Time.deltaTime);
		}
	}

	private bool KickedAnEnemyRecently()
	{
		// Also clears enemyThatWeRecentlyKicked once the window has passed, so this query has a
		// side effect.
		if (enemyThatWeRecentlyKicked != null)
		{
			if (Time.time > momentOfMostRecentEnemyKick + TimeAfterEnemyKickToZoomout)
			{
				enemyThatWeRecentlyKicked = null;
				return false;
			}
			else
			{
				return true;
			}
		}
		
		return false;
	}

	private void AdjustLocalPositionForCollisionWithGeometry(Vector3 desiredLocalPosition)
	{
		// The desired position is applied first; the steps below only correct it. Trailer mode
		// keeps it as is.
		cachedTransform.localPosition = desiredLocalPosition;
		
		if (RRDebug.DisableHUDElements)
			return;
		
		// Reduce the near clip plane distance if we are looking extreme angles downwards.
		if (player.cameraPivot.CurrentAimingPitch < -35.0f)
		{
			// Halves the near plane while pitch is below -35 degrees, and restores it on the first
			// frame above that.
			cachedCamera.nearClipPlane = nearClipPlaneDistance * 0.5f;
			nearClipPlaneDistTemporarilyReduced = true;
		}
		else if (nearClipPlaneDistTemporarilyReduced)
		{
			cachedCamera.nearClipPlane = nearClipPlaneDistance;
			nearClipPlaneDistTemporarilyReduced = false;
		}
		
		// Lets not allow sharp upward pitches snap the camera to the heads of enemies above you.
		// After a certain angle just let the normal spherical collision system handle pushing the camera around
		float pitchForCounterWallCollidingDampener = 65.0f;
		if(player.cameraPivot.CurrentAimingPitch > pitchForCounterWallCollidingDampener)
		{
			return;
		}

        
        // Correct the camera's position so that it moves left/right around the players position before colliding with walls.

		Vector3 pitchReferencePoint;
		// The pivot-relative world position, forward direction and the bike's position and up
		// vector are read after the desired position was applied.
		Vector3 cameraPos = cachedTransform.position;
		Vector3 cameraForward = cachedTransform.forward;
		Vector3 bikePos = player.actor.VehicleTransform.position;
		Vector3 bikeUp = player.actor.VehicleTransform.up;
		
		// The axis is perpendicular to both the view direction and the bike's up vector.
		Vector3 pitchAxis = Vector3.Cross(cameraForward, bikeUp);
		
		// This is the closest-point formula between two lines. Its dot with bikeUp gives how far
		// back along forward lies the point on the camera's view line nearest the vertical line
		// through the bike.
		Vector3 diff = Vector3.Cross(pitchAxis, cameraPos - bikePos) / Vector3.Dot(pitchAxis, pitchAxis);
		// The reference point lies on the camera's view line, roughly level with the bike, so the
		// ray below starts near the player rather than at the camera.
		pitchReferencePoint = cameraPos - cameraForward * Vector3.Dot(bikeUp, diff);

		Debug.DrawRay(cameraPos, cameraForward * 50f, Color.red);
		Debug.DrawRay(bikePos, bikeUp * 50f, Color.red);
		RRUtility.DrawPoint(pitchReferencePoint, Color.green, 0.3f);

		// Push the camera in front of the player so we aren't colliding with unnecessary walls and geometry
		RaycastHit hitinfo;
		// The ray runs back toward the camera, reaching one near-plane distance past it, on the
		// pivot's camera collision layers.
		float rayDist = (cachedTransform.position - pitchReferencePoint).magnitude + nearClipPlaneDistance;
		
		if (Physics.Raycast(pitchReferencePoint, -transform.forward, out hitinfo, rayDist, player.cameraPivot.CameraCollideRayLayers))
		{
			// Only road, terrain and tunnel wall hits move the camera. The hit point is pushed
			// forward by the near-plane distance and converted into the parent's local space.
			if (hitinfo.collider.GetComponent<TAGSubstanceRoad>() || hitinfo.collider.GetComponent<TAGSubstanceTerrain>() || hitinfo.collider.GetComponent<TAGTunnelWall>())
			{
				transform.localPosition = transform.parent.InverseTransformPoint(hitinfo.point + (transform.forward * nearClipPlaneDistance));
			}
		}
	}

	/// <summary>
	/// Converts a screen-pixel radius at the crosshair into a world distance at the near plane. It
	/// then writes five corners, with the first repeated to close the square. A zero radius leaves
	/// the renderer unchanged.
	/// </summary>
	public void DEBUG_AdjustAutoAimRadiusDebugDisplay(float autoAimRadius)
	{
		if(autoAimDebugLineRenderer == null)
		{
			PDLogger.LogFormat(player.actor.VehicleTransform, "No autoaim radius to show for our current weapon on actor '{0}'.", player.actor);
			return;
		}
		
		if(autoAimRadius == 0)
		{
			return;
		}

		Vector2 crosshairPosition = player.cameraPivot.CrossHairScreenPosition;
		Camera thisCamera = GetComponent<Camera>();
		
		Vector3 origin = thisCamera.ScreenToWorldPoint(new Vector3(crosshairPosition.x, crosshairPosition.y, thisCamera.nearClipPlane));
		Vector3 temp = thisCamera.ScreenToWorldPoint(new Vector3(crosshairPosition.x + autoAimRadius, crosshairPosition.y, thisCamera.nearClipPlane));
		float radius = Vector3.Distance(origin, temp);

		Vector3 p0 = radius * new Vector3(-1f,-1f,0f);
		Vector3 p1 = radius * new Vector3(-1f,1f,0f);
		Vector3 p2 = radius * new Vector3(1f,1f,0f);
		Vector3 p3 = radius * new Vector3(1f,-1f,0f);

		autoAimDebugLineRenderer.SetPosition(0, p0);
		autoAimDebugLineRenderer.SetPosition(1, p1);
		autoAimDebugLineRenderer.SetPosition(2, p2);
		autoAimDebugLineRenderer.SetPosition(3, p3);
		autoAimDebugLineRenderer.SetPosition(4, p0);
	}

	private void DEBUG_AdjustCameraAndCameraPivotObjPosForTrailer()
	{
		// Move camera
		
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// Held arrows scale the speed by 1.015 or 0.95 every frame, because GetKey repeats
			// while a key is down.
			DEBUG_TrailerCamCurrentTranslatePerSecond *= 1.015f;
			Debug.Log("Trailer Camera Sensitivity = " + DEBUG_TrailerCamCurrentTranslatePerSecond);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			DEBUG_TrailerCamCurrentTranslatePerSecond *= 0.95f;
			Debug.Log("Trailer Camera Sensitivity = " + DEBUG_TrailerCamCurrentTranslatePerSecond);
		}
		
		// Offset adjusting ----------------
		var deltaTranslation = DEBUG_TrailerCamCurrentTranslatePerSecond * ((Time.deltaTime * 1.0f) / Time.timeScale);
		
		// The step divides deltaTime by timeScale, so the offset moves at the same real-time speed
		// in slow motion. Keypad 8/2, 6/4 and 9/3 move it up/down, right/left and forward/back,
		// and 5 resets it.
		if (Input.GetKey(KeyCode.Keypad8))
		{
			DEBUG_ModifiedTrailerCameraPosition += deltaTranslation * Vector3.up;
		}
		if (Input.GetKey(KeyCode.Keypad2))
		{
			DEBUG_ModifiedTrailerCameraPosition += deltaTranslation * Vector3.down;
		}
		if (Input.GetKey(KeyCode.Keypad6))
		{
			DEBUG_ModifiedTrailerCameraPosition += deltaTranslation * Vector3.right;
		}
		if (Input.GetKey(KeyCode.Keypad4))
		{
			DEBUG_ModifiedTrailerCameraPosition += deltaTranslation * Vector3.left;
		}
		if (Input.GetKey(KeyCode.Keypad9))
		{
			DEBUG_ModifiedTrailerCameraPosition += deltaTranslation * Vector3.forward;
		}
		if (Input.GetKey(KeyCode.Keypad3))
		{
			DEBUG_ModifiedTrailerCameraPosition += deltaTranslation * Vector3.back;
		}
		if (Input.GetKey(KeyCode.Keypad5))
		{
			Debug.Log("DEBUG trailer camera reset to default position");
			DEBUG_ModifiedTrailerCameraPosition = Vector3.zero;
		}
		if(Input.GetKey(KeyCode.Keypad7))
		{
			// Keypad 7 stores the offset and the pivot's trailer yaw and pitch in PlayerPrefs.
			// Keypad 1 reads them back, getting 0 for keys never saved.
			PlayerPrefs.SetFloat("DEBUG camera position X", DEBUG_ModifiedTrailerCameraPosition.x);
			PlayerPrefs.SetFloat("DEBUG camera position Y", DEBUG_ModifiedTrailerCameraPosition.y);
			PlayerPrefs.SetFloat("DEBUG camera position Z", DEBUG_ModifiedTrailerCameraPosition.z);
			PlayerPrefs.SetFloat("DEBUG camera yaw", player.cameraPivot.DEBUGtrailerYaw);
			PlayerPrefs.SetFloat("DEBUG camera pitch", player.cameraPivot.DEBUGtrailerPitch);
			
			Debug.Log("DEBUG trailer camera values saved");
			PlayerPrefs.Save();
		}
		if (Input.GetKey(KeyCode.Keypad1))
		{
			var posX = PlayerPrefs.GetFloat("DEBUG camera position X");
			var posY = PlayerPrefs.GetFloat("DEBUG camera position Y");
			var posZ = PlayerPrefs.GetFloat("DEBUG camera position Z");
			DEBUG_ModifiedTrailerCameraPosition = new Vector3(posX, posY, posZ);
			player.cameraPivot.DEBUGtrailerYaw = PlayerPrefs.GetFloat("DEBUG camera yaw");
			player.cameraPivot.DEBUGtrailerPitch = PlayerPrefs.GetFloat("DEBUG camera pitch");
			Debug.Log("DEBUG trailer camera values loaded");
		}
		
		// Save current positions of all players and mission participants. 
		
		if (Input.GetKey(KeyCode.Keypad0))
		{
			// Players come first, then mission participants. Loading assumes the same counts and
			// order as when saving.
			DEBUG_savedPositionsOfActiveRRParticipants = new Vector3[RRGameMode.Current.Players.Count + RRGameMode.Current.CurrentMission.AllParticipants.Count];
			DEBUG_savedRotationsOfActiveRRParticipants = new Quaternion[RRGameMode.Current.Players.Count + RRGameMode.Current.CurrentMission.AllParticipants.Count];
			
			int index = 0;
			foreach (RRPlayer eachPlayer in RRGameMode.Current.Players)
			{
				DEBUG_savedPositionsOfActiveRRParticipants[index] = eachPlayer.actor.VehicleTransform.position;
				DEBUG_savedRotationsOfActiveRRParticipants[index] = eachPlayer.actor.VehicleTransform.rotation;
				index++;
			}
			foreach (RRParticipant eachParticipant in RRGameMode.Current.CurrentMission.AllParticipants)
			{
				DEBUG_savedPositionsOfActiveRRParticipants[index] = eachParticipant.VehicleTransform.position;
				DEBUG_savedRotationsOfActiveRRParticipants[index] = eachParticipant.VehicleTransform.rotation;
				index++;
			}
			Debug.Log("DEBUG SAVED CURRENT POSITIONS AND ROTATIONS OF ALL PLAYERS AND MISSION PARTICIPANTS.");
		}
		
		// Load saved positions of all players and mission participants. Perfect when the player has to
		// go back and forth between menus for trailers or screenshots.
		if (Input.GetKey(KeyCode.KeypadMultiply))
		{
			// Restoring walks the same order. If more players or participants exist than were
			// saved, the index runs past the arrays.
			if (DEBUG_savedPositionsOfActiveRRParticipants == null || DEBUG_savedPositionsOfActiveRRParticipants.Length < 1)
			{
				Debug.Log("DEBUG - COULD NOT LOAD SAVED POSITIONS OR ROTATIONS FOR ALL MISSION PARTICIPANTS BECAUSE NONE HAVE BEEN SAVED");
			}
			else
			{
				int index = 0;
				foreach (RRPlayer eachPlayer in RRGameMode.Current.Players)
				{
					eachPlayer.actor.VehicleTransform.position = DEBUG_savedPositionsOfActiveRRParticipants[index];
					eachPlayer.actor.VehicleTransform.rotation = DEBUG_savedRotationsOfActiveRRParticipants[index];
					index++;
				}
				foreach (RRParticipant eachParticipant in RRGameMode.Current.CurrentMission.AllParticipants)
				{
					eachParticipant.VehicleTransform.position = DEBUG_savedPositionsOfActiveRRParticipants[index];
					eachParticipant.VehicleTransform.rotation = DEBUG_savedRotationsOfActiveRRParticipants[index];
					index++;
				}
				Debug.Log("DEBUG - RESET ALL PLAYERS AND MISSION PARTICIPANTS TO THEIR SAVED POSITIONS AND ROTATIONS");
			}
		}
		
		// Rotate pivot using Numpad Translation-- View section called "Pivot Rotation". 
		player.cameraPivot.DEBUGChangeCameraPivotRotationForTrailerAndScreenshots();
	}



	/// <summary>
	/// Each value is a distinct bit, so groups combine with | and test with &amp;.
	/// </summary>
	[System.Flags]
	public enum Group
	{
		A = 1,
		B = 2,
		C = 4,
		D = 8,
	}

	[Serializable]
	public class Data : IComparable<Data>
	{
		public RRCamera camera;
		public Group group;

		public Data(RRCamera camera, Group group)
		{
			this.camera = camera;
			this.group = group;
		}

		/// <summary>
		/// Orders by group value, then by camera name through string.CompareTo, then by instance
		/// ID. Two different cameras therefore never compare equal.
		/// </summary>
		int IComparable<Data>.CompareTo(Data other)
		{
			if (object.ReferenceEquals(this, other))
			{
				return 0;
			}

			int compareTo = Comparer<Group>.Default.Compare(group, other.group);
			
			// If the groups differ, they decide the order.
			if (compareTo != 0)
			{
				return compareTo;
			}
			
			// If not, we'll compare the camera name.
			compareTo = camera.name.CompareTo(other.camera.name);
			if (compareTo != 0)
			{
				return compareTo;
			}

			return camera.GetInstanceID().CompareTo(other.camera.GetInstanceID());
		}
	}

	private static bool runOnce = false;
	private void Awake()
	{
		// In edit mode the camera registers with the scene's manager and logs an error when none
		// exists. In play mode the trailer offset starts at zero.
		if (!Application.isPlaying)
		{
			if (RRCameraManager.Instance != null)
			{
				RRCameraManager.RegisterCamera(this);
			}
			else
			{
				PDLogger.LogError(
					"There is no RRCameraManager in this scene. This is required for cameras and lighting to work properly."
				);
			}
		}
		else
		{
			DEBUG_ModifiedTrailerCameraPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Returns at once in edit mode. In play mode the random seed staggers the first zone check
	/// across cameras.
	/// </summary>
	void Start()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		// spread these out so not every camera is doing it at the same time for optimization
		momentOfLastNearbyEnemyCheck = UnityEngine.Random.value;
	}
	
	void OnDestroy()
	{
		// Edit mode only. This camera's lighting is switched off unless the current camera shares
		// the same lighting object, and then the camera is unregistered.
		if (!Application.isPlaying)
		{
			if (RRCameraManager.Instance != null)
			{
				if (Settings != null)
				{
					if (Settings.SceneLighting != null && Settings.SceneLighting != RRCameraManager.CurrentCamera.Settings.SceneLighting)
					{
						Settings.SceneLighting.SetLightingState(false);
					}
				}

				RRCameraManager.UnregisterCamera(this);
			}
		}
	}
}
