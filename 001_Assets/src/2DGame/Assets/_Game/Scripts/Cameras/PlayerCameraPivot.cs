/*
 * Drives a player's camera pivot: it positions the pivot relative to the bike, turns look input
 * into yaw and pitch offsets layered on the bike's own rotation, and then hands off to the
 * player's camera. The update methods stay disabled until RRActuateCamPivot supplies the player.
 * FixedUpdate pulls the pivot toward a point above the bike. LateUpdate applies rotation or, once
 * the rider is knocked off, reparents the pivot to the actor and chases the ragdoll for a few
 * seconds. After a respawn, position smoothing runs in LateUpdate until the pivot catches up, then
 * a coroutine eases the per-axis smoothing toward gun or non-gun values. Recentering and lookback
 * rewrite aimingYaw and aimingPitch before they are clamped and combined, and an externally filled
 * list of aim-assist targets feeds both gamepad sensitivity and weapon target selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Input;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.Assertions;

public class PlayerCameraPivot : MonoBehaviour
{
    //Constants.
    enum CurrentPositionLerpMode { USING_GUN, NOT_USING_GUN, RECENTLY_RESPAWNED }
    /// <summary>
    /// Mouse sensitivity is scaled by this when the selected weapon is not a ProjectileWeaponBase,
    /// so a value of 10 becomes 6.
    /// </summary>
    private const float MeleeWeaponMouseAimingSensitivityMultiplier = 0.6f;
    /// <summary>
    /// Height, in the vehicle's local units, of the point the pivot settles toward; the respawn
    /// catch-up check measures against the same point.
    /// </summary>
    private const float GoalDistanceAboveActor = 0.4f;

    /// <summary>
    /// Added to the joystick yaw multiplier per 50 Hz step while the stick is near full deflection;
    /// at 50 fps the multiplier climbs from 1 to 6 in about 25 frames.
    /// </summary>
    private const float CameraJoystickHorizAccelerationRate = 0.2f;
    private const float MaxCameraJoystickHorizAcceleratedSpeedMultiplier = 6.0f;
    /// <summary>
    /// Range applied to aimingPitch alone, before the bike's pitch is added, so the final pitch can
    /// go past it.
    /// </summary>
    private const float CameraPitchClampValueMin = -79f;
    private const float CameraPitchClampValueMax = 90f;

    /// <summary>
    /// Seconds after the knock-off during which the pivot keeps following the ragdoll; after that
    /// it is left where it is under the actor transform.
    /// </summary>
    private const float MomentAfterCrashToFreezeCamera = 4.0f;
    /// <summary>
    /// How far below the knock-off height the ragdoll may fall before the crash camera stops
    /// dropping with it, when the active controller enables that limit.
    /// </summary>
    private const float CrashedCamDropLimit = 5f;

    /// <summary>
    /// Used both as the length in seconds of GradualPositionDelayChange and as its per-second lerp
    /// rate.
    /// </summary>
    private const float GradualPositionDelayLerpChangeLerp = 3f;

    /// <summary>
    /// Base rate for keypad trailer adjustments; it is divided by the pivot-to-camera distance, so
    /// at 5 units it turns 70 degrees per second of unscaled time.
    /// </summary>
    private const float DEBUGtrailerAdjustDegreesPerSecond = 350f;

    //Configuration - Recentering.
    private const float
    autoRecenterSpeed = 0.5f,
    manualRecenterSpeed = 2f;
    /// <summary>
    /// maxAimOffsetForAutocentering caps, in degrees of combined yaw and pitch offset, how far
    /// off-center automatic recentering still acts; automaticRecenterDelay is the idle time in
    /// NotRecentering before it starts; the last value is the camera input magnitude that
    /// interrupts a manual recenter.
    /// </summary>
    private const float
    maxAimOffsetForAutocentering = 65f,
    automaticRecenterDelay = 0.7f,
    MinCameraInputToCancelManualRecenter = 1.99f;
    /// <summary>
    /// Only one recenter runs at a time; manual recentering eases both yaw and pitch, automatic
    /// recentering only yaw.
    /// </summary>
    private enum RecenterState
    {
        NotRecentering, ManuallyRecentering, AutomaticallyRecentering
    }
    /// <summary>
    /// Maps elapsed time over duration to a lerp factor; with ease-in-out keys from 0 to 1 it
    /// returns 1 once the full duration has passed, which ends the recenter.
    /// </summary>
    private readonly AnimationCurve recenterCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    //Configuration - Lookback.
    private const float
    lookbackSpeed = 40f,
    lookbackCancelInputThreshold = .2f,
    lookbackStretchModifier = .3f,
    lookbackMaxStretch = 45f;
    /// <summary>
    /// Offset reached by a lookback: 160 degrees of yaw, flipped to -160 when the starting yaw is
    /// zero or negative, and no pitch.
    /// </summary>
    private readonly Vector2 lookbackAngle = new Vector2(160, 0);
    private readonly AnimationCurve lookbackCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    /// <summary>
    /// Fraction of the weapon's auto-aim pixel radius lost per world unit between the vehicle and a
    /// target, so longer-range modes shrink the radius more slowly. The short-range value also
    /// serves as the minimum duration for recenter and lookback.
    /// </summary>
    private const float AutoAimPxRadiusDistanceRatio_LongRangeWpn = 0.003f;
    private const float AutoAimPxRadiusDistanceRatio_MediumRangeWpn = 0.007f;
    private const float AutoAimPxRadiusDistanceRatio_ShortRangeWpn = 0.01f;
    /// <summary>
    /// Chooses which marker component a target must carry to be selected: TAGAimAssistGunTarget or
    /// TAGAimAssistGrapplingHookTarget.
    /// </summary>
    public enum AutoAimTargetType{ GUN_TARGET, GRAPPLING_HOOK_TARGET }
    //Editor Hooks.
    [SerializeField]
    [TooltipAttribute("We'll use this object to determine the lenght of a raytrace that we'll use to test if the camera is colliding with geometry (walls, the floor, etc)")]
    Transform cameraCollideRayStartLocation = null;

    [SerializeField]
    [TooltipAttribute("We'll use these layers to do a raycast to determine if the camera is colliding with geometry (walls, the floor, etc)")]
    private LayerMask cameraCollideRayLayers = 0; 

    [TooltipAttribute("How tightly our camera will stick to our bike when it's crashed and (presumably) flying through the air.")]
    [SerializeField]
    private float PositionLerpWhenCrashed = 0.8f;

    [TooltipAttribute("How tightly our camera will attempt to rotate so that it's looking at the bike, when the bike is crashed (riderless).")]
    [SerializeField]
    private float RotationLerpWhenCrashed = 0.5f;

    [SerializeField]
    [TooltipAttribute("How quickly our camera pivot object responds to changes in the bike's horizontal rotation. Higher number means that it will try respond to changes in the bike's rotation faster.")]
    private float BikeYawConformLerp = 2.6f;

    [SerializeField]
    [TooltipAttribute("How quickly our camera pivot object responds to changes in the bike's vertical rotation. Higher number means that it will try respond to changes in the bike's rotation faster.")]
    private float BikePitchConformLerp = 2.0f;

    [SerializeField]
    [TooltipAttribute("How quickly our camera pivot object responds to changes in the bike's twist rotation. Higher number means that it will try respond to changes in the bike's lean rotation faster.")]
    private float BikeTwistConformLerp = 2.0f;

    /// <summary>
    /// When true, the pivot follows the bike's rotation with per-axis smoothing in
    /// SetRotation_BikeNotCrashed; when false, it copies the bike rotation every frame.
    /// </summary>
    [SerializeField]
    private bool bAimConformToBikeRotationDelayDEBUG = false;

    /// <summary>
    /// Transforms registered through NewPotentialAutoAimTarget. Destroyed entries are pruned
    /// whenever the list is scanned, and the list is emptied on each level load.
    /// </summary>
    [SerializeField]
    private List<Transform> potentialAutoAimTargets = new List<Transform>();

    /// <summary>
    /// Scaled by the camera's pixel width over 1280 when the pivot is actuated, so 300 becomes 150
    /// for a 640-pixel-wide view.
    /// </summary>
    [SerializeField]
    [TooltipAttribute("How many pixels a potential target has to be from the screen position of our crosshair, before we stop adjusting our camera sensitity to help him out This is the standard because it assumes a viewport width of 1280 for this camera")]
    private float MaxAimSensitivityAdjustCrossHairDistStandard = 300;

    [SerializeField]
    [TooltipAttribute("Aim assist makes the camera rotation slow down when your crosshair is near a target. This value can enhance that slowdown.")]
    private float AimSensititivtyAdjustMultiplier = 2;

	/// <summary>
	/// Sensitivities actually applied to look input: LateUpdate sets them for mouse players and
	/// JoystickAimAssistSensitivityAdjust sets them for gamepad players.
	/// </summary>
	private float currentHorizontalAimingSensitivity = 0;
    [SerializeField]
    [TooltipAttribute("The aiming sensitivity if this player is controlled by a gamepad, rather than mouse and keyboard")]
    private float Gamepad_HorizontalAimingSensitivityBase = 0.3f;
	/// <summary>
	/// Player-facing setting multiplied by the serialized base; RefreshInputSettings overwrites it
	/// from the saved profile, so a base of 0.3 and a setting of 5 give 1.5.
	/// </summary>
	[NonSerialized]
    public float Gamepad_HorizontalAimingSensitivitySetting = 5f;
    private float Gamepad_HorizontalAimingSensitivity => Gamepad_HorizontalAimingSensitivityBase * Gamepad_HorizontalAimingSensitivitySetting;

    private float currentVerticalAimingSensitivity = 0;
    [SerializeField]
    [TooltipAttribute("The aiming sensitivity if this player is controlled by a gamepad, rather than mouse and keyboard")]
    private float Gamepad_VerticalAimingSensitivityBase = 0.3f;
    [NonSerialized]
    public float Gamepad_VerticalAimingSensitivitySetting = 5f;
    private float Gamepad_VerticalAimingSensitivity => Gamepad_VerticalAimingSensitivityBase * Gamepad_VerticalAimingSensitivitySetting;

    [SerializeField]
    [TooltipAttribute("The aiming sensitivity if this player is controlled by a mouse, rather than a gamepad.")]
    private float Mouse_HorizontalAimingSensitivityBase = 2.0f;
    [NonSerialized]
    public float Mouse_HorizontalAimingSensitivitySetting = 5f;
    private float Mouse_HorizontalAimingSensitivity => Mouse_HorizontalAimingSensitivityBase * Mouse_HorizontalAimingSensitivitySetting;

    [SerializeField]
    [TooltipAttribute("The aiming sensitivity if this player is controlled by a mouse, rather than a gamepad.")]
    private float Mouse_VerticalAimingSensitivityBase = 2.0f;
    [NonSerialized]
    public float Mouse_VerticalAimingSensitivitySetting = 5f;
    private float Mouse_VerticalAimingSensitivity => Mouse_VerticalAimingSensitivityBase * Mouse_VerticalAimingSensitivitySetting;

    /// <summary>
    /// Distance in world units from the point above the vehicle at which a respawn catch-up counts
    /// as finished.
    /// </summary>
    private float MaxDistanceFromActorForRespawnLerp = 1f;

    /// <summary>
    /// Per-axis lerp factors, in the vehicle's local x, y and z, that pull the follow point toward
    /// its goal; higher values mean tighter following. Respawn sets it directly, and
    /// GradualPositionDelayChange eases it otherwise.
    /// </summary>
    private Vector3 currentPivotObjPosLerp;
    private Vector3 PositionLerpWithGun = new Vector3(0.9f, 0.9f, 0.9f);
    /// <summary>
    /// Without a gun, the vertical and forward axes follow more loosely than the sideways axis.
    /// </summary>
    private Vector3 PositionLerpWithoutGun = new Vector3(0.9f, 0.55f, 0.7f);
    /// <summary>
    /// Much looser factors while the pivot travels back to a respawned bike;
    /// SetPosition_BikeRespawned_Update scales them by 50 * deltaTime.
    /// </summary>
    private Vector3 PositionLerpWhileRespawning = new Vector3(0.26f, 0.26f, 0.26f);

    /// <summary>
    /// Player look offset in degrees relative to the bike's heading; SetRotation_BikeNotCrashed
    /// adds it to the bike yaw, and recentering drives it back toward 0.
    /// </summary>
    private float aimingYaw;
    /// <summary>
    /// Extra yaw speed factor for a fully deflected stick; it resets to 1 whenever the stick
    /// magnitude falls below 0.95.
    /// </summary>
    private float currentCameraJoystickHorizAcceleratedSpeedMultiplier = 1;

    private float aimingPitch;
    /// <summary>
    /// -1 when the saved profile asks for inverted Y on the current input source, otherwise 1.
    /// </summary>
    private float invertVerticalCameraMultiplier = 1;

    /// <summary>
    /// Bike rotation in Euler degrees that the aim offsets are layered on, either copied from the
    /// vehicle or smoothed toward it.
    /// </summary>
    Vector3 currentConformToBikeRotation;

    float maxAimSensitivityAdjustCrossHairDist = 0;
    /// <summary>
    /// True from ActorRespawned until the pivot is within MaxDistanceFromActorForRespawnLerp of its
    /// goal; while it is set, the pivot moves in LateUpdate instead of FixedUpdate.
    /// </summary>
    bool movingBackToPlayerRespawnPoint = false;
    RRPlayer player;

    /// <summary>
    /// Pose recorded in each Update while the rider is still on the bike, so the crash camera
    /// starts from the last pre-crash frame.
    /// </summary>
    Vector3 positionBeforeCrash;
    Quaternion rotationBeforeCrash;

    /// <summary>
    /// Set while the pivot is parented to the actor during a crash; transformBeforeDeparent holds
    /// the parent to restore once the rider is back on the bike.
    /// </summary>
    bool objectDeparented = false;
    Transform transformBeforeDeparent;

    public bool currentWeaponAllowsForDynamicZoom = false;

    /// <summary>
    /// Follow point kept in world space between steps, so bike movement since the last step shows
    /// up as an offset that the per-axis lerp then closes.
    /// </summary>
    private Vector3 worldSpaceBikeFollowPoint;

    /// <summary>
    /// GradualPositionDelayChange compares against this to stop an easing coroutine once a newer
    /// mode is set.
    /// </summary>
    CurrentPositionLerpMode currentPositionLerpMode;

    /// <summary>
    /// Debug offsets added to the final yaw and pitch; only the keypad handler changes them.
    /// </summary>
    [NonSerialized] public float DEBUGtrailerYaw;
    [NonSerialized] public float DEBUGtrailerPitch;
    float DEBUGacceleratingRateYaw = 0;
    float DEBUGrightJoystickMagnitude = 0;

    public LayerMask CameraCollideRayLayers
    {
        get
        {
            return cameraCollideRayLayers;
        }
    }

    /// <summary>
    /// Pixel coordinates of the center of the camera's viewport rect, fixed at actuation and used
    /// for every crosshair distance check.
    /// </summary>
    public Vector2 CrossHairScreenPosition { get; private set; }

    /// <summary>
    /// Returns only the player's pitch offset, without the bike's pitch.
    /// </summary>
    public float CurrentAimingPitch
    {
        get
        {
            return aimingPitch;
        }
    }

    /// <summary>
    /// Reads the inversion flag and four sensitivity values from the current profile. The inversion
    /// comes from the mouse or controller setting according to the player's input source, so it
    /// must be read again if that source changes. Requires player to be assigned.
    /// </summary>
    public void RefreshInputSettings()
    {
        bool invertY = player.inputSource == InputSource.MouseAndKeyboard
                    ? SavedDataManager.CurrentProfileSettings.mouseInvertYAxis
                    : SavedDataManager.CurrentProfileSettings.controllerInvertYAxis;
        invertVerticalCameraMultiplier = invertY ? -1.0f : 1.0f;
        Mouse_HorizontalAimingSensitivitySetting = SavedDataManager.CurrentProfileSettings.mouseXSensitivity;
        Mouse_VerticalAimingSensitivitySetting = SavedDataManager.CurrentProfileSettings.mouseYSensitivity;
        Gamepad_HorizontalAimingSensitivitySetting = SavedDataManager.CurrentProfileSettings.controllerXSensitivity;
        Gamepad_VerticalAimingSensitivitySetting = SavedDataManager.CurrentProfileSettings.controllerYSensitivity;
    }

    /// <summary>
    /// Keeps the component disabled until RRActuateCamPivot has run, because the update methods
    /// dereference player, which is only assigned there.
    /// </summary>
    private void Awake()
    {
        //Ensure that we don't do any work, if we aren't RRActuated.
        enabled &= IsCamPivotRRActuated;
    }

    /// <summary>
    /// Clears the registered aim-assist targets so entries from the previous level are not kept.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        potentialAutoAimTargets.Clear();
    }

    #region Update
    /// <summary>
    /// Records the pre-crash pose and, for gamepad players, recomputes aim-assisted sensitivity
    /// before LateUpdate uses it; it also polls whether the respawn catch-up has finished.
    /// </summary>
    private void Update()
    {
        if (!player.actor.Bike.IsKnockedOffBike)
        {
            positionBeforeCrash = transform.position;
            rotationBeforeCrash = transform.rotation;

            if (player.inputSource != InputSource.MouseAndKeyboard)
                JoystickAimAssistSensitivityAdjust();
        }

        if(movingBackToPlayerRespawnPoint)
            CheckIfCameraPivotObjCaughtUpAfterRespawn(); 
    }

	/// <summary>
	/// While the rider is on the bike, restores the parent if needed and either continues the
	/// respawn catch-up or reads look input, then applies rotation. When the rider is knocked off,
	/// it follows the ragdoll instead. It always ends by updating the camera, so the camera sees
	/// the pivot's final pose for the frame.
	/// </summary>
	private void LateUpdate()
	{
	    if (!player.actor.Bike.IsKnockedOffBike)
	    {
            // Undoes the crash-time reparenting on the first frame the rider is back on the bike.
            if (objectDeparented)
            {
                objectDeparented = false;
                transform.SetParent(transformBeforeDeparent);
            }

			// During the respawn catch-up no look input is read, but SetRotation_BikeNotCrashed
			// below still applies the current aim values.
			if(movingBackToPlayerRespawnPoint)
			{
				SetPosition_BikeRespawned_Update();
			}
			else if (player.inputSource == InputSource.MouseAndKeyboard) 
            {
			    // A projectile weapon gets full mouse sensitivity; any other selection, including
			    // none, gets the reduced melee multiplier.
			    var wpn = player.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
			    if (wpn is ProjectileWeaponBase) 
                {
			        currentHorizontalAimingSensitivity = Mouse_HorizontalAimingSensitivity;
			        currentVerticalAimingSensitivity = Mouse_VerticalAimingSensitivity;
			    } 
                else 
                {
			        currentHorizontalAimingSensitivity = Mouse_HorizontalAimingSensitivity * MeleeWeaponMouseAimingSensitivityMultiplier;
			        currentVerticalAimingSensitivity = Mouse_VerticalAimingSensitivity * MeleeWeaponMouseAimingSensitivityMultiplier;
			    }
			    DetermineRotationInput_BikeNotCrashed_MouseAndKeyboard();
			}
			else
			{
				DetermineRotationInput_BikeNotCrashed_Joystick();
			}
				
			SetRotation_BikeNotCrashed();
	    }
        else
	    {
            // On the first crashed frame, parents the pivot to the actor and puts it back to the
            // pose from the last Update before the crash, discarding any movement applied since.
            if (!objectDeparented)
            {
                objectDeparented = true;

                transformBeforeDeparent = transform.parent;
                transform.SetParent(player.actor.transform);

                transform.position = positionBeforeCrash;
                transform.rotation = rotationBeforeCrash;
            }

	        // Only the first MomentAfterCrashToFreezeCamera seconds after the knock-off move the
	        // pivot; after that it simply rides along with the actor transform.
	        if (Time.time < player.actor.Bike.MomentWhenKnockedOffBike + MomentAfterCrashToFreezeCamera)
	        {
                // With this flag set, a missing ragdoll is tolerated and the crash camera is
                // skipped for that frame.
                if (player.actor.RiderAttributes.DEBUG_IsOptimized)
                {
                    var ragDoll = player.actor.GetRagdoll(false);
                    if(ragDoll != null)
                    {
                        var riderSkeleton = ragDoll.ragdollRootBone.transform;
                        SetCameraPivotObjectPositionBikeCrashed(riderSkeleton);
                        SetCameraPivotObjectRotationBikeCrashed(riderSkeleton);
                    }
                }
                else
                {
                    var ragDoll = player.actor.GetRagdoll(false);
                    var riderSkeleton = ragDoll.ragdollRootBone.transform;
	                SetCameraPivotObjectPositionBikeCrashed(riderSkeleton);
                    SetCameraPivotObjectRotationBikeCrashed(riderSkeleton);
                }
	        }
	    }

	    player.rrCamera.UpdateCamera();
	}

	/// <summary>
	/// Restores the pose stored by the last Update in which the rider was on the bike.
	/// </summary>
	public void RevertCameraBackToBeforeUpdate()
	{

		transform.position = positionBeforeCrash;
        transform.rotation = rotationBeforeCrash;
	}

	// For multiplayer hosts, the class TAGBike moves the bikes 'position' value at FixedUpdates as part of its Movement logic,
	// so we need to update the currentBikeFollowPoint here (at FixedUpdate,) rather than LateUpdate for projectile ghost spawning accuracy.
	private void FixedUpdate()
	{
		if (!player.actor.Bike.IsKnockedOffBike && !movingBackToPlayerRespawnPoint)
		     SetPosition_BikeNotCrashed_FixedUpdate();
	}
	#endregion

	/// <summary>
	/// Ends respawn mode once the pivot is within 1 unit of the point 0.4 above the vehicle, turns
	/// off the respawn blur, and starts easing the smoothing factors toward the gun or non-gun
	/// values.
	/// </summary>
	private void CheckIfCameraPivotObjCaughtUpAfterRespawn()
	{
		var distFromActor = Vector3.Distance(transform.position, player.actor.VehicleTransform.position + new Vector3(0, GoalDistanceAboveActor, 0));
		if(distFromActor < MaxDistanceFromActorForRespawnLerp)
		{
			movingBackToPlayerRespawnPoint = false;
            player.rrCamera.ToggleRespawnMotionBlur(false);

			var wpn = player.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
			if(wpn is ProjectileWeaponBase)
			{
				ChangePositionDelayToGunMode();
			}
			else
			{
				ChangePositionDelayToNonGunMode();
			}
		}
	}

	/// <summary>
	/// Lowers gamepad sensitivity near a gun target unless the stick is pushed hard. For example, a
	/// target 75 px away with a 300 px limit gives 1 - 2 * 0.25 = 0.5; with the horizontal stick at
	/// 0, horizontal sensitivity becomes half the base, and at full deflection the adjustment drops
	/// to 0 and the base is used. With no qualifying target, the distance is 99999, the clamp gives
	/// 1, and the factor becomes 1 - AimSensititivtyAdjustMultiplier.
	/// </summary>
	void JoystickAimAssistSensitivityAdjust()
	{
		var wpn = player.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
        // Non-projectile weapons and an empty target list use the plain gamepad sensitivities.
        if (!(wpn is ProjectileWeaponBase) || potentialAutoAimTargets.Count == 0)
        {
            currentHorizontalAimingSensitivity = Gamepad_HorizontalAimingSensitivity;
            currentVerticalAimingSensitivity = Gamepad_VerticalAimingSensitivity;
        }
        else
        {
			//Get closest target out of sensitivity adjust range (maxAimSensitivityAdjustCrossHairDist).
			var screenPosOfClosestTarget = PixelDistanceOfClosestGunTargetFromCrossHair();

			//Combine the sensitivity adjustment with the player's stick input. (If we push a stick in the direction that we're trying to aim, we want to ignore the adjustment.)
			var stickInput = player.actor.ActorController.Camera;
			
			// Distances at or beyond maxAimSensitivityAdjustCrossHairDist clamp to 1; the
			// multiplier sets how strongly closeness scales the result.
			var adjustedSensitivity = 1.0f - AimSensititivtyAdjustMultiplier * Mathf.Clamp01(screenPosOfClosestTarget / maxAimSensitivityAdjustCrossHairDist);
			
            var horizAdjustAmt = adjustedSensitivity * (1.0f - Mathf.Abs(stickInput.Horizontal.Value));
            var vertAdjustAmt = adjustedSensitivity * (1.0f - Mathf.Abs(stickInput.Vertical.Value));
            
            currentHorizontalAimingSensitivity = Gamepad_HorizontalAimingSensitivity - Gamepad_HorizontalAimingSensitivity * horizAdjustAmt;
            currentVerticalAimingSensitivity = Gamepad_VerticalAimingSensitivity - Gamepad_VerticalAimingSensitivity * vertAdjustAmt;
		}
	}

	public void SnapCameraPivotObjectToStandardPosition()
    {
        // This position update will snap player.rrCamera to actor position when new player or... anybody on bike resapwn for multiplayer
		// Find bike position (bike transform might be forward/left/right depending on player localID and bike type) then add goal diffirence to it. (above bike)
		worldSpaceBikeFollowPoint = player.actor.VehicleTransform.position + GoalDistanceAboveActor*Vector3.up;
	}

    /// <summary>
    /// On each physics step, converts the stored world follow point into vehicle-local space, lerps
    /// each axis toward (0, GoalDistanceAboveActor, 0) by its factor, places the pivot there, and
    /// stores the result back in world space. For example, a local x of 1.0 with factor 0.9 becomes
    /// 0.1; if the bike then moves sideways, the stored point lags behind and the next step closes
    /// 90 percent of the new gap.
    /// </summary>
    private void SetPosition_BikeNotCrashed_FixedUpdate()
	{
        var localBikeFollowPoint = player.actor.VehicleTransform.InverseTransformPoint(worldSpaceBikeFollowPoint);
        var goalPos = new Vector3(Mathf.Lerp(localBikeFollowPoint.x, 0, currentPivotObjPosLerp.x),
                                      Mathf.Lerp(localBikeFollowPoint.y, GoalDistanceAboveActor, currentPivotObjPosLerp.y),
                                      Mathf.Lerp(localBikeFollowPoint.z, 0, currentPivotObjPosLerp.z));
		transform.localPosition = goalPos;

		worldSpaceBikeFollowPoint = player.actor.VehicleTransform.TransformPoint(goalPos);
    }

    /// <summary>
    /// Same pull as the physics-step version, but run in LateUpdate with factors scaled by 50 *
    /// deltaTime, so 0.26 at 60 fps becomes about 0.22 per frame. Mathf.Lerp clamps the factor, so
    /// below about 13 fps the pivot reaches the goal in a single frame.
    /// </summary>
    private void SetPosition_BikeRespawned_Update()
    {
		var lerpTimed = currentPivotObjPosLerp * 50 * Time.deltaTime;
        var localBikeFollowPoint = player.actor.VehicleTransform.InverseTransformPoint(worldSpaceBikeFollowPoint);
        var goalPos = new Vector3(Mathf.Lerp(localBikeFollowPoint.x, 0, lerpTimed.x),
                                      Mathf.Lerp(localBikeFollowPoint.y, GoalDistanceAboveActor, lerpTimed.y),
                                      Mathf.Lerp(localBikeFollowPoint.z, 0, lerpTimed.z));
		transform.localPosition = goalPos;

		worldSpaceBikeFollowPoint = player.actor.VehicleTransform.TransformPoint(goalPos);
    }

    /// <summary>
    /// Offline, moves PositionLerpWhenCrashed (80 percent by default) of the way each frame toward
    /// either 1 unit above the ragdoll or, when the follow is limited, the current x and z at the
    /// drop-limit height. In online mode this method does not change the pivot's position.
    /// </summary>
    private void SetCameraPivotObjectPositionBikeCrashed(Transform ragdollTransform)
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (ragdollTransform == null)
                return;
        }
        else
        {
            if (ShouldLimitCameraFollow(ragdollTransform))
            {
                // With direct line of sight, we select from 2 options to limit camera follow, to fix camera stutter.
				var limitedPosition = new Vector3(transform.position.x, player.actor.Bike.yCoordinateWhenKnockedOffBike - CrashedCamDropLimit, transform.position.z);
				transform.position = Vector3.Lerp(transform.position, limitedPosition, PositionLerpWhenCrashed);
            }
            else
			{
				// Otherwise the camera chases the rider.
				transform.position = Vector3.Lerp(transform.position, ragdollTransform.position + new Vector3(0, 1, 0), PositionLerpWhenCrashed);
			}
				
        }
    }

    /// <summary>
    /// True only when the ragdoll is more than CrashedCamDropLimit below the height recorded at
    /// knock-off and the active controller's limitCrashCamMinY flag is set; the scene manager is
    /// the controller offline and the online controller otherwise.
    /// </summary>
    public bool ShouldLimitCameraFollow(Transform ragdollTransform)
    {
		bool shouldLimitCamFollow = false;

        // Check 1 - Low ragdoll in up/down scenarios
        bool ragdollTransformIsBelowCrashMinCamY = ragdollTransform.position.y < player.actor.Bike.yCoordinateWhenKnockedOffBike - CrashedCamDropLimit;
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (OnlineMultiplayerController.Instance.limitCrashCamMinY && ragdollTransformIsBelowCrashMinCamY)
                shouldLimitCamFollow = true;
        }
        else
        {
            if (Manager<RRSceneManager>.Instance.limitCrashCamMinY && ragdollTransformIsBelowCrashMinCamY)
                shouldLimitCamFollow = true;
        }

		return shouldLimitCamFollow;
    }

    #region Respawn/Global camera effects
    /// <summary>
    /// Marks gun mode and starts easing the smoothing factors toward PositionLerpWithGun; a
    /// coroutine started for an earlier mode stops on its next frame.
    /// </summary>
    public void ChangePositionDelayToGunMode()
    {
        currentPositionLerpMode = CurrentPositionLerpMode.USING_GUN;
        StartCoroutine(GradualPositionDelayChange(PositionLerpWithGun));
    }

    public void ChangePositionDelayToNonGunMode()
    {
        currentPositionLerpMode = CurrentPositionLerpMode.NOT_USING_GUN;
        StartCoroutine(GradualPositionDelayChange(PositionLerpWithoutGun));
    }

    /// <summary>
    /// Each frame moves currentPivotObjPosLerp by 3 * deltaTime of the remaining gap to the goal,
    /// for at most 3 seconds. At 60 fps that is 5 percent per frame, which closes nearly all of the
    /// gap within the time limit. The loop ends as soon as currentPositionLerpMode differs from the
    /// mode captured at the start.
    /// </summary>
    IEnumerator GradualPositionDelayChange(Vector3 goalPositionDelay)
    {
        var momentCoroutineStarted = Time.time;
        var modeAtStartOfCoroutine = currentPositionLerpMode;
        //if the player gets another respawn, we can't change the position lerp anymore with this coroutine.
        while (modeAtStartOfCoroutine == currentPositionLerpMode && Time.time < momentCoroutineStarted + GradualPositionDelayLerpChangeLerp)
        {
            currentPivotObjPosLerp = Vector3.Lerp(currentPivotObjPosLerp, goalPositionDelay, GradualPositionDelayLerpChangeLerp * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Applies the respawn factors immediately rather than easing them, and changing the mode stops
    /// any running easing coroutine.
    /// </summary>
    void ChangePositionDelayToRespawnMode()
    {
        currentPositionLerpMode = CurrentPositionLerpMode.RECENTLY_RESPAWNED;
        currentPivotObjPosLerp = PositionLerpWhileRespawning;
    }

    /// <summary>
    /// Starts the respawn catch-up from wherever the pivot currently is. Seeding the follow point
    /// with the pivot's own world position makes it travel from there to the new bike instead of
    /// jumping. Also turns on the respawn motion blur and clears the look offsets.
    /// </summary>
    public void ActorRespawned()
    {
        movingBackToPlayerRespawnPoint = true;
        worldSpaceBikeFollowPoint = transform.position;
        ChangePositionDelayToRespawnMode();

        player.rrCamera.ToggleRespawnMotionBlur(true);
        
        ResetRotation();
	}

	public void SnapCameraPivotObjectToStandardRotation()
    {
        // to spawn respawn/enter vehicle camera to correct position (try elsewher so we use camera direction and not vehicle rotation)
		// not crash cam because crash camera looks at ragdoll not at lerped spawn in transform = good.
        ResetRotation();
        // Copying the vehicle rotation directly means the smoothed conform rotation starts with no
        // lag.
        currentConformToBikeRotation = player.actor.VehicleTransform.rotation.eulerAngles;
    }
    void ResetRotation()
    {
        aimingYaw = 0;
		aimingPitch = 0;
    }
	#endregion
	#region Rotation
	/// <summary>
	/// Turns the pivot a fixed fraction, RotationLerpWhenCrashed, of the way toward looking at the
	/// ragdoll each frame; the step is not scaled by frame time.
	/// </summary>
	private void SetCameraPivotObjectRotationBikeCrashed(Transform ragdollTransform)
    {
        var newRot = Quaternion.LookRotation(ragdollTransform.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, newRot, RotationLerpWhenCrashed);
    }

    /// <summary>
    /// Mouse input is applied without deltaTime and scaled only by timeScale, so a timeScale of 0
    /// adds nothing and slow motion slows aiming. Pitch is subtracted, so positive vertical input
    /// lowers the Euler pitch and tilts the view up; the inversion multiplier flips this.
    /// </summary>
    private void DetermineRotationInput_BikeNotCrashed_MouseAndKeyboard()
    {
        if (!RROverseer.IsGameplayModeActive || RROverseer.IsGamePaused)
        {
            return;
        }

        var rightThumbstick = player.actor.ActorController.Camera;
        if (rightThumbstick.Magnitude > 0f)
        {
            aimingYaw += Time.timeScale * rightThumbstick.Horizontal.Value * currentHorizontalAimingSensitivity;
            aimingPitch -= invertVerticalCameraMultiplier * Time.timeScale * rightThumbstick.Vertical.Value * currentVerticalAimingSensitivity;
        }
    }

    /// <summary>
    /// Stick values are treated as rates and scaled by 50 * deltaTime, which gives the same turn
    /// per second at any frame rate; only yaw gets the acceleration multiplier.
    /// </summary>
    private void DetermineRotationInput_BikeNotCrashed_Joystick()
    {
        if (!RROverseer.IsGameplayModeActive || RROverseer.IsGamePaused)
        {
            return;
        }
        if (player.actor.ActorController.Camera == null)
        {
            return;
        }

        var rightThumbstick = player.actor.ActorController.Camera;

        // Speed up camera horiz movement as the player increases joystick usage, and clear when the joystick slows
        // Added '* (Time.deltaTime * 50f)' for constant effect over framerate change.
        if (Mathf.Abs(rightThumbstick.Magnitude) >= 0.95f)
        {
            // The limit is checked before adding, so the multiplier can end slightly above 6; for
            // example, 5.9 plus 0.2 gives 6.1.
            if (currentCameraJoystickHorizAcceleratedSpeedMultiplier < MaxCameraJoystickHorizAcceleratedSpeedMultiplier)
				currentCameraJoystickHorizAcceleratedSpeedMultiplier += CameraJoystickHorizAccelerationRate * (Time.deltaTime * 50f);
			
        }
        else
			currentCameraJoystickHorizAcceleratedSpeedMultiplier = 1;

        if (rightThumbstick.Magnitude > 0f)
        {
            aimingYaw += Time.timeScale * rightThumbstick.Horizontal.Value * currentHorizontalAimingSensitivity * currentCameraJoystickHorizAcceleratedSpeedMultiplier * (Time.deltaTime * 50f);
            aimingPitch -= Time.timeScale * rightThumbstick.Vertical.Value * invertVerticalCameraMultiplier * currentVerticalAimingSensitivity * (Time.deltaTime * 50f);
        }
    }

    public bool IsCamPivotRRActuated { get; private set; }
    /// <summary>
    /// Binds this pivot to a player once; later calls return early until RRDeactuateCamPivot clears
    /// the flag. It sets the pivot rotation from the bike with roll removed, clears the follow
    /// point, derives the aim-assist pixel limit and crosshair position from the camera viewport,
    /// loads input settings, and only then enables the component.
    /// </summary>
    public void RRActuateCamPivot(RRPlayer player)
    {
        if (IsCamPivotRRActuated) return;

        Assert.IsNotNull(player);
        this.player = player;

        // Transitioning from the spectate camera, the camera may have a rotation that is too extreme for our
        // limits and will cause the camera to spin in the wrong direction. We set our initial rotation to the bike
        // to work with our assumed initial values of (0, 0, 0).
        {
            var eulerRot = player.actor.VehicleTransform.rotation.eulerAngles;
            // When spawning a bike wheelie'd and the bike heap, the bike will spawn off the ground. The camera will
            // assume the rotation which will result in the vehicle being off the ground. (We can assume that the rotation
            // of the vehicle is only intended to account for terrain uneveness in the X/Z axis). 
            eulerRot.z = 0;
            transform.rotation = Quaternion.Euler(eulerRot);
            currentConformToBikeRotation = eulerRot;
        }

        {
            // The follow point starts at the world origin; SnapCameraPivotObjectToStandardPosition
            // can place it above the bike instead.
            worldSpaceBikeFollowPoint = Vector3.zero;
        }

        {
            var camera = player.rrCamera.Camera;
            maxAimSensitivityAdjustCrossHairDist = MaxAimSensitivityAdjustCrossHairDistStandard * (camera.pixelWidth / 1280.0f);
            CrossHairScreenPosition = new Vector2(camera.pixelRect.x + 0.5f * camera.pixelWidth, camera.pixelRect.y + 0.5f * camera.pixelHeight);
        }

        RefreshInputSettings();
        enabled = true;
        IsCamPivotRRActuated = true;
    }

    /// <summary>
    /// Disables updates and allows the next RRActuateCamPivot call to bind again; the stored player
    /// reference and aim values are kept.
    /// </summary>
    public void RRDeactuateCamPivot()
    {
        if (!IsCamPivotRRActuated) return;

        enabled = false;
        IsCamPivotRRActuated = false;
    }

    /// <summary>
    /// Keypad 1 and 3 change the debug yaw, and minus and plus change the debug pitch, using
    /// deltaTime divided by timeScale so slow motion does not affect the speed. Keypad 2 clears
    /// both debug offsets and the look offsets. Keys are read only when this method is called.
    /// </summary>
    public void DEBUGChangeCameraPivotRotationForTrailerAndScreenshots()
    {
        if (Input.GetKey(KeyCode.Keypad1))
            DEBUGtrailerYaw -= DEBUGtrailerAdjustDegreesPerSecond * (Time.deltaTime * (1 / Time.timeScale)) * DEBUGAngleAdjustForTrailerBasedOnCameraDistance();
        else if (Input.GetKey(KeyCode.Keypad3))
            DEBUGtrailerYaw += DEBUGtrailerAdjustDegreesPerSecond * (Time.deltaTime * (1 / Time.timeScale)) * DEBUGAngleAdjustForTrailerBasedOnCameraDistance();

        if (Input.GetKey(KeyCode.KeypadMinus))
            DEBUGtrailerPitch -= DEBUGtrailerAdjustDegreesPerSecond * (Time.deltaTime * (1 / Time.timeScale)) * DEBUGAngleAdjustForTrailerBasedOnCameraDistance();
        else if (Input.GetKey(KeyCode.KeypadPlus))
            DEBUGtrailerPitch += DEBUGtrailerAdjustDegreesPerSecond * (Time.deltaTime * (1 / Time.timeScale)) * DEBUGAngleAdjustForTrailerBasedOnCameraDistance();

        if (Input.GetKey(KeyCode.Keypad2))
        {
            DEBUGtrailerYaw = 0;
            DEBUGtrailerPitch = 0;
            ResetRotation();
        }
    }
    private float DEBUGAngleAdjustForTrailerBasedOnCameraDistance()
    {
        var magnitude = (transform.position - player.rrCamera.transform.position).magnitude;
        return 1 / magnitude;
    }

    /// <summary>
    /// Order matters here: recentering and lookback rewrite aimingYaw and aimingPitch first, then
    /// pitch is clamped and the bike rotation and debug offsets are added. Roll comes straight from
    /// the bike. For example, an aimingPitch of -100 clamps to -79, and adding a bike pitch of 10
    /// gives -69.
    /// </summary>
    private void SetRotation_BikeNotCrashed()
    {
        CheckForCameraRecenter();
        CheckForCameraLookback();

		var bikeRot = player.actor.VehicleTransform.rotation.eulerAngles;
		if (bAimConformToBikeRotationDelayDEBUG)
		{
			// Add frame rate independence to lerping to bike rotation
			var deltaTimeRateFix = 50f * Time.deltaTime;

		    // LerpAngle clamps its factor to 1, so any product of 1 or more moves the axis fully
		    // onto the bike's angle that frame.
		    currentConformToBikeRotation.x = Mathf.LerpAngle(currentConformToBikeRotation.x, bikeRot.x, deltaTimeRateFix * BikePitchConformLerp);
		    currentConformToBikeRotation.y = Mathf.LerpAngle(currentConformToBikeRotation.y, bikeRot.y, deltaTimeRateFix * BikeYawConformLerp);
            currentConformToBikeRotation.z = Mathf.LerpAngle(currentConformToBikeRotation.z, bikeRot.z, deltaTimeRateFix * BikeTwistConformLerp);
        }
        else
		{
			currentConformToBikeRotation = bikeRot;
		}
        aimingPitch = Mathf.Clamp(aimingPitch, CameraPitchClampValueMin, CameraPitchClampValueMax);
        var totalYaw = aimingYaw + currentConformToBikeRotation.y + DEBUGtrailerYaw;
        var totalPitch = aimingPitch + currentConformToBikeRotation.x + DEBUGtrailerPitch;

        transform.rotation = Quaternion.Euler(new Vector3(totalPitch, totalYaw, currentConformToBikeRotation.z));
    }
    #endregion

    #region Recenter
    public bool CurrentWeaponAllowsAutoRecenter { get; set; }
    RecenterState recenterState = RecenterState.NotRecentering;
    float timeInRecenterState = 0;
    float recenterDuration;
    /// <summary>
    /// Advances the time spent in the current state and measures the aim offset from center. When
    /// idle, it decides whether to start a manual or automatic recenter;
    /// HandleCameraRecenteringState then applies it.
    /// </summary>
    private void CheckForCameraRecenter()
    {
        timeInRecenterState += Time.deltaTime;

        // Signed difference (a - b + 180) % 360 - 180; for example, a = 270 and b = 0 give -90,
        // and a = 90 gives 90.
        float AngleShortestWay(float a, float b)
        {
            float dif = (a - b + 180) % 360 - 180;
            return dif;
        }

        var diffPitch = AngleShortestWay(aimingPitch, 0f);
        var diffYaw = AngleShortestWay(aimingYaw, 0f);
        // Combined yaw and pitch offset in degrees; for example, a yaw of 60 and a pitch of 80
        // give 100.
        var magnitude = Mathf.Sqrt(diffPitch * diffPitch + diffYaw * diffYaw) % 360;
        switch (recenterState)
        {
            case RecenterState.NotRecentering:
                // A manual press takes priority over everything else, including online mode.
                if (player.actor.ActorController.RecenterCamera != null && player.actor.ActorController.RecenterCamera.Pressed)
                {
                    recenterState = RecenterState.ManuallyRecentering;
                    timeInRecenterState = 0;

                    // The duration grows with the log of the offset: 100 degrees gives log10(100)
                    // / 2 = 1 second. Offsets below 1 degree give a negative log, and a zero
                    // offset gives negative infinity, so both fall back to the 0.01 second floor.
                    recenterDuration = Mathf.Max(AutoAimPxRadiusDistanceRatio_ShortRangeWpn, Mathf.Log10(magnitude) / manualRecenterSpeed);
                }
                else if (OnlineMultiplayerController.onlineModeOn || RRDebug.DisableHUDElements)
                {
                    // Online play and the debug HUD-disable flag suppress only automatic
                    // recentering.
                    break;
                }
	            else if (CurrentWeaponAllowsAutoRecenter && magnitude > 0.05f && magnitude <= maxAimOffsetForAutocentering && timeInRecenterState >= automaticRecenterDelay)
	            {
		            // Automatic recentering requires the weapon flag, an offset above 0.05 and at
		            // most 65 degrees, and at least 0.7 seconds in NotRecentering since the last
		            // state change. Its duration is log10(offset) / 0.5, which gives about 3.4
		            // seconds for 50 degrees.
		            recenterState = RecenterState.AutomaticallyRecentering;
		            timeInRecenterState = 0;
		            recenterDuration = Mathf.Max(AutoAimPxRadiusDistanceRatio_ShortRangeWpn, Mathf.Log10(magnitude) / autoRecenterSpeed);
	            }

                break;
        }

        HandleCameraRecenteringState();
    }

    /// <summary>
    /// Manual recentering resists small inputs: it is cancelled only when camera input magnitude
    /// exceeds 1.99 after the first 0.1 seconds. Automatic recentering is cancelled by any camera
    /// input and only moves yaw, leaving pitch where the player put it.
    /// </summary>
    private void HandleCameraRecenteringState()
    {
        switch (recenterState)
        {
            case RecenterState.NotRecentering:
                return;
            case RecenterState.ManuallyRecentering:
                if (player.actor.ActorController.Camera.Magnitude > MinCameraInputToCancelManualRecenter && timeInRecenterState >= .1f)
                {
                    CancelCameraRecentering();
                    return;
                }
	            ApplyCameraRecentering_YawAndPitch();
					
		  
				return;
            case RecenterState.AutomaticallyRecentering:
                if (player.actor.ActorController.Camera.Magnitude > 0f)
	            {
		            CancelCameraRecentering();
		            return;
	            }
	            ApplyCameraRecentering_YawOnly();
		
				return;
            // Any unexpected state is logged and reset, so recentering cannot stay stuck.
            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", recenterState.GetType(), recenterState);
                recenterState = RecenterState.NotRecentering;
                timeInRecenterState = 0;
                return;
        }
    }

    /// <summary>
    /// Each frame lerps from the current value, not the starting value, toward 0 by the curve
    /// factor, so progress compounds; a factor of 1 lands exactly on 0 and ends the recenter.
    /// </summary>
    private void ApplyCameraRecentering_YawAndPitch()
    {
        
        var factor = recenterCurve.Evaluate(timeInRecenterState / recenterDuration);

        aimingYaw = Mathf.LerpAngle(aimingYaw, 0, factor);
        aimingPitch = Mathf.LerpAngle(aimingPitch, 0, factor);

        if (factor >= 1)
        {
            recenterState = RecenterState.NotRecentering;
            timeInRecenterState = 0;
        }
    }

    /// <summary>
    /// Yaw-only counterpart used by automatic recentering; pitch is left untouched.
    /// </summary>
    private void ApplyCameraRecentering_YawOnly()
    {
        
	    var factor = recenterCurve.Evaluate(timeInRecenterState / recenterDuration);
		aimingYaw = Mathf.LerpAngle(aimingYaw, 0, factor);

		if (factor >= 1)
		{
			recenterState = RecenterState.NotRecentering;
			timeInRecenterState = 0;
		}
	}

    private void CancelCameraRecentering()
    {
        recenterState = RecenterState.NotRecentering;
        timeInRecenterState = 0;
    }
    #endregion

    #region Lookback
    /// <summary>
    /// lookbackFactor runs from 0 to 1 as the view swings back and from 1 to 0 as it returns; a
    /// value of 0 means no lookback is in progress and triggers fresh setup on the next press.
    /// </summary>
    Vector2 lookbackStartAngle, lookbackTargetAngle, lookbackStretch;
    float lookbackFactor, lookbackDuration;

    /// <summary>
    /// While the lookback input is held, blends the aim from the start angle toward the lookback
    /// angle and, once there, lets camera input stretch it up to a soft limit. After release, it
    /// blends back to the start angle. Non-gun weapons skip the blend and switch fully in one
    /// frame. Because this runs after recentering, an active lookback overwrites that frame's
    /// recenter result.
    /// </summary>
    private void CheckForCameraLookback()
    {
        if (player.actor.ActorController.Lookback != null &&
            player.actor.ActorController.Lookback.IsDown)
        {
            if (lookbackFactor == 0)
            {
                // Wraps a value into -180 to 180; for example, 350 becomes -10 and -190 becomes
                // 170.
                float ShortestWayAroundZeroClamp(float val)
                {
                    val = val % 360f;
                    if (val > 180f)
                        val -= 360f;
                    if (val < -180f)
                        val += 360f;
                    return val;
                }
                var tmpPitch = ShortestWayAroundZeroClamp(aimingPitch);
                var tmpYaw = ShortestWayAroundZeroClamp(aimingYaw);
                lookbackStartAngle = new Vector2(tmpYaw, tmpPitch);
                lookbackTargetAngle = lookbackAngle;
                // The swing goes to the side the player is already looking: a positive start yaw
                // gives +160, and zero or negative gives -160.
                lookbackTargetAngle.x *= (tmpYaw > 0 ? 1f : -1f);

                var magnitude = Mathf.Abs(lookbackStartAngle.magnitude % 360 - lookbackTargetAngle.magnitude % 360f);
                // The duration uses the difference between the two angle magnitudes; for example,
                // a start of (0, 0) against 160 gives log10(160) / 40, about 0.055 seconds.
                // Differences below 1 degree fall back to 0.01 seconds.
                lookbackDuration = Mathf.Max(AutoAimPxRadiusDistanceRatio_ShortRangeWpn, Mathf.Log10(magnitude) / lookbackSpeed);

                lookbackStretch = Vector2.zero;
            }

            var activeWeapon = player.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
            var isUsingGun = activeWeapon is ProjectileWeaponBase;

            lookbackFactor += Time.deltaTime / lookbackDuration;
            if(!isUsingGun || lookbackFactor > 1)
                lookbackFactor = 1;
            
            var t = lookbackCurve.Evaluate(lookbackFactor);
            aimingYaw = Mathf.LerpAngle(lookbackStartAngle.x, lookbackTargetAngle.x, t);
            aimingPitch = Mathf.LerpAngle(lookbackStartAngle.y, lookbackTargetAngle.y, t);

            if (lookbackFactor == 1)
            {
                // While fully looked back, camera input is summed into lookbackStretch every
                // frame. Growth passes through UndampenStretch and DampenStretch, so the total
                // approaches lookbackMaxStretch without reaching it, while shrinking is applied
                // directly.
                var input = Time.timeScale * new Vector2(player.actor.ActorController.Camera.Horizontal.Value, player.actor.ActorController.Camera.Vertical.Value);
                var oldStretch = lookbackStretch;
                lookbackStretch += input;
                
                var oldDisplacement = oldStretch.magnitude;
                var displacement = lookbackStretch.magnitude;

                var diff = displacement - oldDisplacement;
                if (diff > 0)
                {
                    //dampen the stretch so it moves more organically
                    var undampenedDisplacement = UndampenStretch(oldDisplacement);
                    // For example, a stretch of 33.75 undampens to 10; adding 1 gives 11, which
                    // dampens to about 34.5, and the vector is rescaled to that length.
                    lookbackStretch *= DampenStretch(undampenedDisplacement + diff) / displacement;
                }
                
                aimingYaw += lookbackStretch.x;
                aimingPitch -= lookbackStretch.y;
            }
        }
        else if (lookbackFactor > 0)
        {
            var activeWeapon = player.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
            var isUsingGun = activeWeapon is ProjectileWeaponBase;

            lookbackFactor -= Time.deltaTime / lookbackDuration;
            if (!isUsingGun || lookbackFactor < 0)
                lookbackFactor = 0;

            var t = lookbackCurve.Evaluate(lookbackFactor);
            // On release, the blend runs back from the stretched lookback angle toward the start
            // angle.
            aimingYaw = Mathf.LerpAngle(lookbackStartAngle.x, lookbackTargetAngle.x + lookbackStretch.x, t);
            aimingPitch = Mathf.LerpAngle(lookbackStartAngle.y, lookbackTargetAngle.y + lookbackStretch.y, t); 
        }
    }

    /// <summary>
    /// Soft limit: 45 * (1 - 1 / (0.3 * |d| + 1)), keeping the sign; d = 10 gives 33.75, and large
    /// values of d approach 45.
    /// </summary>
    private float DampenStretch(float displacement)
    {
        return lookbackMaxStretch * Mathf.Sign(displacement) * (1 - 1/(lookbackStretchModifier * Mathf.Abs(displacement) + 1));
    }

    /// <summary>
    /// Inverse of DampenStretch for magnitudes below lookbackMaxStretch; for example, 33.75 maps
    /// back to 10.
    /// </summary>
    private float UndampenStretch(float displacement)
    {
        return Mathf.Sign(displacement) * (1/lookbackStretchModifier) * (1/(1 - Mathf.Abs(displacement) / lookbackMaxStretch) - 1);
    }
    #endregion

    #region Gun Aim Assist
    /// <summary>
    /// Adds without checking for duplicates, so a transform added twice stays listed until it is
    /// removed twice.
    /// </summary>
    public void NewPotentialAutoAimTarget(Transform newPotentialAutoAimTargetInRange)
    {
        potentialAutoAimTargets.Add(newPotentialAutoAimTargetInRange);
    }

    /// <summary>
    /// List.Remove deletes only the first matching entry.
    /// </summary>
    public void RemovePotentialAutoAimTarget(Transform potentialAutoAimTargetToRemove)
    {
        potentialAutoAimTargets.Remove(potentialAutoAimTargetToRemove);
    }

    /// <summary>
    /// Returns the screen-pixel distance from the crosshair to the nearest target carrying
    /// TAGAimAssistGunTarget, or 99999 if there is none. After the scan, RemoveAll purges null
    /// entries, which in Unity include destroyed objects.
    /// </summary>
    private float PixelDistanceOfClosestGunTargetFromCrossHair()
    {
        var minDistanceAwayFromCrosshair = 99999f;

        var detectedRemovableTarget = true;
        for(int i = 0; i < potentialAutoAimTargets.Count; i++)
        {
            if (potentialAutoAimTargets[i] != null)
            {
                var targetScreenPos = player.rrCamera.Camera.WorldToScreenPoint(potentialAutoAimTargets[i].position);
                var distAwayFromCrosshair = Vector2.Distance(CrossHairScreenPosition, new Vector2(targetScreenPos.x, targetScreenPos.y));
                if (distAwayFromCrosshair < minDistanceAwayFromCrosshair)
                {
                    var wpnTarget = potentialAutoAimTargets[i].GetComponent<TAGAimAssistGunTarget>();
                    if(wpnTarget != null)
                    {
                        minDistanceAwayFromCrosshair = distAwayFromCrosshair;
                    }
                }
            }
            else
            {
                detectedRemovableTarget = true;
            }
        }

        if(detectedRemovableTarget)
        {
            potentialAutoAimTargets.RemoveAll(item => item == null);
        }
        return minDistanceAwayFromCrosshair;
    }

    /// <summary>
    /// Same search for targets carrying TAGAimAssistGrapplingHookTarget, except that the target's
    /// screen y is taken as Screen.height minus its y before comparing with the crosshair.
    /// </summary>
    private float PixelDistanceOfClosestGrapplingHookTargetFromCrossHair()
    {
        var minDistanceAwayFromCrosshair = 99999f;

        var detectedRemovableTarget = true;
        for (int i = 0; i < potentialAutoAimTargets.Count; i++)
        {
            if (potentialAutoAimTargets[i] != null)
            {
                var targetScreenPos = player.rrCamera.Camera.WorldToScreenPoint(potentialAutoAimTargets[i].position);
                var distAwayFromCrosshair = Vector2.Distance(CrossHairScreenPosition, new Vector2(targetScreenPos.x, Screen.height - targetScreenPos.y));
                if (distAwayFromCrosshair < minDistanceAwayFromCrosshair)
                {
                    var grapHookTarget = potentialAutoAimTargets[i].GetComponent<TAGAimAssistGrapplingHookTarget>();
                    if (grapHookTarget != null)
                    {
                        minDistanceAwayFromCrosshair = distAwayFromCrosshair;
                    }
                }
            }
            else
            {
                detectedRemovableTarget = true;
            }
        }

        if (detectedRemovableTarget)
        {
            potentialAutoAimTargets.RemoveAll(item => item == null);
        }
        return minDistanceAwayFromCrosshair;
    }

    /// <summary>
    /// Returns the target nearest the crosshair, in screen pixels, that lies within the weapon's
    /// pixel radius after shrinking by distance from the vehicle, and that carries the marker for
    /// the requested type; returns null if none qualifies. Null entries are removed in place during
    /// the scan.
    /// </summary>
    public Transform GetBestEligibleAutoAimTarget(RayTraceProjectileWeapon.AutoAimMode weaponAutoAimMode, float wpnAutoAimMaxPxRadius, AutoAimTargetType targetType)
    {
        // Find the best eligible auto aim candidate based on the collider's distance from the reticle and from the player.
        
        // Notes: Traversing the list is perf heavy, but to work around this, consider making the Collider
        // caller class maintain the AA target list (which only shrinks as they fly farther away), we
        // only traverse all current eligible AA targets when actually firing our gun. I'd worry that
        // we'd be redundant with the checks here & in the trigger enter/exit callbacks.

        Transform GetBestEligibleAA_Target()
        {
            Transform bestEligibleAutoAimTarget = null;
            float bestDistanceFromCrosshair = float.MaxValue;
            for (int i = 0; i < potentialAutoAimTargets.Count; i++)
            {
                if (potentialAutoAimTargets[i] != null)
                {
                    var distanceBetweenCamAndGunTarget = potentialAutoAimTargets[i].position - player.actor.VehicleTransform.position;
                    var gunTargetScreenPos = player.rrCamera.Camera.WorldToScreenPoint(potentialAutoAimTargets[i].position);
                    var screenPosDistFromCrosshair = Vector2.Distance(CrossHairScreenPosition, new Vector2(gunTargetScreenPos.x, gunTargetScreenPos.y));
                    
                    if (screenPosDistFromCrosshair < wpnAutoAimMaxPxRadius && 
                        screenPosDistFromCrosshair < bestDistanceFromCrosshair)
                    {
                        float autoAimPxRadiusDistanceRatio;
                        switch (weaponAutoAimMode)
                        {
                            case RayTraceProjectileWeapon.AutoAimMode.SHORT_RANGE:
                                autoAimPxRadiusDistanceRatio = AutoAimPxRadiusDistanceRatio_ShortRangeWpn;
                                break;
                            case RayTraceProjectileWeapon.AutoAimMode.MEDIUM_RANGE:
                                autoAimPxRadiusDistanceRatio = AutoAimPxRadiusDistanceRatio_MediumRangeWpn;
                                break;
                            case RayTraceProjectileWeapon.AutoAimMode.LONG_RANGE:
                                autoAimPxRadiusDistanceRatio = AutoAimPxRadiusDistanceRatio_LongRangeWpn;
                                break;
                            default:
                                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", weaponAutoAimMode.GetType(), weaponAutoAimMode);
                                // An unknown mode is logged and uses a ratio of 1, which shrinks
                                // the radius to its 1-pixel floor for any target at least 1 unit
                                // away.
                                autoAimPxRadiusDistanceRatio = 1f;
                                break;
                        }
                        // The allowed radius shrinks linearly with world distance but never below
                        // 1 pixel. For example, a radius of 100 with the medium ratio 0.007 and a
                        // target 50 units away gives 100 - 35 = 65, so a target 70 px from the
                        // crosshair is skipped; the long-range ratio gives 85 at the same
                        // distance.
                        var maximumRangeForTarget = Mathf.Max(1, wpnAutoAimMaxPxRadius - wpnAutoAimMaxPxRadius * autoAimPxRadiusDistanceRatio * distanceBetweenCamAndGunTarget.magnitude);
                        if (screenPosDistFromCrosshair < maximumRangeForTarget)
                        {
                            // The best distance is updated only when the type marker matches, so
                            // targets of the other type never block a farther matching one.
                            if (targetType == AutoAimTargetType.GUN_TARGET
                                    && potentialAutoAimTargets[i].GetComponent<TAGAimAssistGunTarget>())
                            {
                                bestDistanceFromCrosshair = screenPosDistFromCrosshair;
                                bestEligibleAutoAimTarget = potentialAutoAimTargets[i];
                            }
                            else if (targetType == AutoAimTargetType.GRAPPLING_HOOK_TARGET
                                    && potentialAutoAimTargets[i].GetComponent<TAGAimAssistGrapplingHookTarget>())
                            {
                                bestDistanceFromCrosshair = screenPosDistFromCrosshair;
                                bestEligibleAutoAimTarget = potentialAutoAimTargets[i];
                            }
                        }
                    }
                }
                else
                {
                    // Decrementing i re-examines the index that the next entry has shifted into.
                    potentialAutoAimTargets.RemoveAt(i);
                    i--;
                }
            }
            return bestEligibleAutoAimTarget;
        }

        return GetBestEligibleAA_Target();
    }
	#endregion
}
