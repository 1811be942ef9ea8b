/*
 * Pushes the player's saved settings onto Unity's screen, quality, audio and camera systems, and
 * holds a serialized table of quality presets. ApplyGlobalSettings runs after the base
 * application-level initialization succeeds and can be called again later. It checks the saved
 * resolution and quality index, writes corrected values back to SavedDataManager.Settings, applies
 * them, and then applies sound and traffic LOD settings. ApplyPlayerSettings and
 * ApplyCameraQualitySettings set up each camera's effects from the preset returned by
 * CurrentQualityLevel, which is picked using Unity's current quality index. Trailer builds
 * override several values whatever the saved settings say.
 */
using System.Collections.ObjectModel;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class QualitySettingsManager : RRSessionManagerBase<QualitySettingsManager> {
	/// <summary>
	/// Indexed by Unity's quality level index. CurrentQualityLevel falls back to the last entry
	/// when Unity defines more levels than this array holds.
	/// </summary>
	[SerializeField] QualityLevel[] qualityLevels;
	/// <summary>
	/// Has one entry per Unity layer, the size Camera.layerCullDistances expects. This static array
	/// is rewritten on every call to ApplyCameraQualitySettings and shared by all cameras.
	/// </summary>
	static float[] cameraLayerClipDistances = new float[32];
	/// <summary>
	/// Left all zeros. A zero layer distance makes that layer use the camera's far clip plane, so
	/// assigning this array turns per-layer culling off.
	/// </summary>
	static float[] emptyClipDistances = new float[32];

	/// <summary>
	/// Global settings are applied only when the base initialization reports success; otherwise
	/// false is passed up to the caller.
	/// </summary>
	protected override bool AttemptToRRInitializeForTheApplication() {
		if (!base.AttemptToRRInitializeForTheApplication())
			return false;
		ApplyGlobalSettings();

		return true;
	}

	/// <summary>
	/// Reads the real screen state on desktop players and copies any mismatch into the saved
	/// settings, so the saved data agrees with what the resolution dialog picked.
	/// </summary>
	void ValidateResolutionDialogSettings() {
		// Due to a unity bug we need to combine their display settings with ours for windows
		if (!Application.platform.IsDesktop() || Application.isEditor)
			return;

		// currentResolution is the monitor's mode, so a windowed player takes the window size from
		// Screen.width/height instead.
		Resolution fakeResolution = Screen.currentResolution;
		if (!Screen.fullScreen) {
			fakeResolution.width = Screen.width;
			fakeResolution.height = Screen.height;
		}
		// unity doesn't support switching to a lower refresh rate so we're stuck with our customized one for that
		fakeResolution.refreshRate = SavedDataManager.Settings.resolution.refreshRate;

		// Collects every change so that one async save covers all three checks.
		bool needsSave = false;
		// validate resolution
		if (!SavedDataManager.Settings.resolution.IsEquivalent(fakeResolution)) {
			needsSave = true;
			SavedDataManager.Settings.resolution = fakeResolution;
		}
		// validate macro quality level
		if (SavedDataManager.Settings.qualityLevelMacro != QualitySettings.GetQualityLevel()) {
			needsSave = true;
			SavedDataManager.Settings.qualityLevelMacro = QualitySettings.GetQualityLevel();
		}
		// validate fullscreen
		if (SavedDataManager.Settings.fullscreen != Screen.fullScreen) {
			needsSave = true;
			SavedDataManager.Settings.fullscreen = Screen.fullScreen;
		}
		if (needsSave)
			SavedDataManager.SaveSettingsAsync();
	}

	/// <summary>
	/// Resolves Instance lazily through RROverseer if it has not been set yet. Example: Unity
	/// defines six levels, this array has five, and the active index is 5, so a warning is logged
	/// and entry 4 is returned.
	/// </summary>
	public static QualityLevel CurrentQualityLevel {
		get {
			Instance = Instance ?? RROverseer.GetInstance().QualitySettingsManager;
			int qualityLevelIndex = QualitySettings.GetQualityLevel();
			if (qualityLevelIndex >= Instance.qualityLevels.Length) {
				PDLogger.LogWarning(Instance, "The number of quality levels on the QualitySettingsManager does not match the number of levels defined in the Unity QualitySettings.");
				qualityLevelIndex = Instance.qualityLevels.Length - 1;
			}
			return Instance.qualityLevels[qualityLevelIndex];
		}
	}

	/// <summary>
	/// Passing applyResolution false skips the whole resolution block. Passing applyMonitorSwitch
	/// true forces SetResolution even when the size already matches. Order matters here, because
	/// SetQualityLevel loads a preset that resets vsync, shadow distance and texture limit. Those
	/// values are therefore written after it.
	/// </summary>
	public static void ApplyGlobalSettings(bool applyResolution = true, bool applyMonitorSwitch = false) {
		if (!Application.isPlaying)
			return;
		// In the editor, the check against supported resolutions is skipped and the saved size is
		// used as is.
		if (applyResolution && Application.platform.SupportsResolutionChanging()) {
			Resolution cachedResolution = SavedDataManager.Settings.resolution;
			// validate resolutions
			if (!Application.isEditor) {
				// validate x/y resolution
				if (System.Array.IndexOf<Resolution>(Screen.resolutions, cachedResolution) == -1) {
					// set to best match
					Resolution newResolution = cachedResolution.FindBestSupportedResolution();
					PDLogger.LogWarningFormat("Unsupported resolution. Falling back to closest match.\nOld: {0}, New: {1}", cachedResolution.ToStringDescription(), newResolution.ToStringDescription());
					cachedResolution = newResolution;
					SavedDataManager.Settings.resolution = cachedResolution;
					SavedDataManager.SaveSettingsAsync();
				}
			}
			// set resolution if needed
			if (cachedResolution.width != Screen.width || cachedResolution.height != Screen.height ||
				!Screen.fullScreen || applyMonitorSwitch) {
				PDLogger.Log("Setting resolution to: " + cachedResolution.ToStringDescription());
				Screen.SetResolution(
					cachedResolution.width,
					cachedResolution.height,
					Screen.fullScreen,
					cachedResolution.refreshRate
				);
			}
			else {
				PDLogger.LogFormat("Resolutions equal! {0} = {1}", cachedResolution.ToStringDescription(), Screen.currentResolution.ToStringDescription());
			}
		}
		if (Application.platform.SupportsWindowedMode())
			Screen.fullScreen = SavedDataManager.Settings.fullscreen;

		// set quality level
		// validate quality level
		int qualityLevelMacro = Mathf.Clamp(SavedDataManager.Settings.qualityLevelMacro, 0, QualitySettings.names.Length - 1);
		if (qualityLevelMacro != SavedDataManager.Settings.qualityLevelMacro) {
			SavedDataManager.Settings.qualityLevelMacro = qualityLevelMacro;
			SavedDataManager.SaveSettingsAsync();
		}
		// With this debug flag, Unity's active level is left alone, but the clamped index is still
		// stored.
		if (!RRDebug.DisableApplySavedQualitySettings) {
			QualitySettings.SetQualityLevel(qualityLevelMacro, true);
		}
		// Dynamically limit texture quality on 32-bit systems to guarantee playability.
		if (Application.platform.IsWindows32()) {
			PDLogger.Log("Scaling down textures to quarter resolution because this is a 32-bit operating system");
			if (QualitySettings.masterTextureLimit < 3) {
				QualitySettings.masterTextureLimit = 3;
			}
		}
		else {
			QualitySettings.masterTextureLimit = SavedDataManager.Settings.textureQuality;
		}
		// Trailer builds replace the saved vsync and shadow distance. pixelLightCount is only
		// touched here; otherwise it stays at the quality preset's value.
		if (Manager<RROverseer>.Instance.isTrailerBuild) {
			Debug.Log("Applying really high shadow distance because trailer build!");
			QualitySettings.shadowDistance = 1500;
			Debug.Log("Forcing vsync because trailer build!");
			QualitySettings.vSyncCount = 1;
			Debug.Log("Forcing higher pixel light count because trailer build!");
			QualitySettings.pixelLightCount = 3;
		}
		else {
			QualitySettings.vSyncCount = SavedDataManager.Settings.vsync ? 1 : 0;
			QualitySettings.shadowDistance = SavedDataManager.Settings.shadowDistance;
		}
		ApplySoundSettings();
		ApplyTrafficSetings();
	}

	/// <summary>
	/// Rebuilds LOD on every traffic car that FindObjectsOfType returns (active objects only),
	/// skipping advanced cars.
	/// </summary>
	static void ApplyTrafficSetings() {
		var trafficCars = FindObjectsOfType<RRCar>();
		for (int i = 0; i < trafficCars.Length; i++) {
			if (!trafficCars[i].isAnAdvancedCar)
				trafficCars[i].SetupLOD();
		}
	}

	/// <summary>
	/// In online mode only the local player's camera and HUD are updated, and the players argument
	/// is not used. Offline, a null list falls back to the current game mode's players. If there is
	/// no game mode yet, nothing happens.
	/// </summary>
	public static void ApplyPlayerSettings(ReadOnlyCollection<RRPlayer> players = null) {
		if (OnlineMultiplayerController.onlineModeOn) {
			if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp) {
				ApplyCameraQualitySettings(OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera);
				OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrHUD.ToggleRearviewMirror(SavedDataManager.Settings.rearView);
			}
		}
		else {
			if (players == null) {
				if (RRGameMode.Current == null)
					return;// not fully initialized
				else
					players = RRGameMode.Current.Players;
			}
			for (int i = 0; i < players.Count; i++) {
				if (players[i] == null)
					continue;// possible in multiplayer
				ApplyCameraQualitySettings(players[i].rrCamera);
				players[i].rrHUD.ToggleRearviewMirror(SavedDataManager.Settings.rearView);
			}
		}
	}

	/// <summary>
	/// A null camera falls back to RRCameraManager.CurrentCamera. The method returns quietly if
	/// there is still no RRCamera or it has no Unity Camera.
	/// </summary>
	public static void ApplyCameraQualitySettings(RRCamera rrCamera) {
		if (rrCamera == null && Manager<RRCameraManager>.Instance != null && RRCameraManager.CurrentCamera != null)
			rrCamera = RRCameraManager.CurrentCamera;
		if (rrCamera == null)
			return;
		var camera = rrCamera.Camera;
		if (camera == null)
			return;
		camera.farClipPlane = CurrentQualityLevel.cameraDrawDistance;
		if (RRDebug.UseSphericalClipping) {
			// Fills every layer with the far plane distance. The road layer then gets 0, so it
			// follows the far clip plane itself. Spherical culling measures distance as a radius
			// from the camera rather than along the view axis.
			for (int i = 0; i < cameraLayerClipDistances.Length; i++) {
				cameraLayerClipDistances[i] = camera.farClipPlane;
			}
			RROverseer rROverseer = RROverseer.GetInstance();
			if (rROverseer != null) {
				int roadLayer = rROverseer.GeneralData.RoadLayer;
				cameraLayerClipDistances[roadLayer] = 0;
			}
			camera.layerCullDistances = cameraLayerClipDistances;
			camera.layerCullSpherical = true;
		}
		else {
			camera.layerCullDistances = emptyClipDistances;
			camera.layerCullSpherical = false;
		}
		// One preset flag drives old-style bloom, cinematic bloom, the vignette and sun shafts
		// together.
		bool bloomVignetting = CurrentQualityLevel.bloomVignetting;
		UnityStandardAssets.ImageEffects.Bloom oldStyleBloom = camera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>();
		if (oldStyleBloom != null) {
			oldStyleBloom.enabled = bloomVignetting;
			if (Manager<RROverseer>.Instance.isTrailerBuild) {
				Debug.Log("Setting bloom quality to high because trailer build.");
				oldStyleBloom.quality = UnityStandardAssets.ImageEffects.Bloom.BloomQuality.High;
			}
		}
		UnityStandardAssets.CinematicEffects.Bloom newBloom = camera.GetComponent<UnityStandardAssets.CinematicEffects.Bloom>();
		if (newBloom != null) {
			newBloom.enabled = bloomVignetting;
		}
		CC_FastVignette vignette = camera.GetComponent<CC_FastVignette>();
		if (vignette != null) vignette.enabled = bloomVignetting;

		UnityStandardAssets.CinematicEffects.AmbientOcclusion ambientOccusion = camera.GetComponent<UnityStandardAssets.CinematicEffects.AmbientOcclusion>();
		if (ambientOccusion != null) { 
			ambientOccusion.enabled = CurrentQualityLevel.ambientOcclusion;
			if (Manager<RROverseer>.Instance.isTrailerBuild) {
				Debug.Log("Setting high sample count for ambient occlusion because trailer build.");
				ambientOccusion.sampleCount = UnityStandardAssets.CinematicEffects.AmbientOcclusion.SampleCount.High;
			}
		}

		UnityStandardAssets.ImageEffects.SunShafts lensReflections = camera.GetComponent<UnityStandardAssets.ImageEffects.SunShafts>();
		if (lensReflections != null) lensReflections.enabled = bloomVignetting;

		UnityStandardAssets.CinematicEffects.AntiAliasing antiAliasing = camera.GetComponent<UnityStandardAssets.CinematicEffects.AntiAliasing>();
		if (antiAliasing != null) {
			if (Manager<RROverseer>.Instance.isTrailerBuild) {
				Debug.Log("Setting max camera anti aliasing setting because trailer build!");
				antiAliasing.enabled = true;
				var currentFxaa = (antiAliasing.current as UnityStandardAssets.CinematicEffects.FXAA);
				currentFxaa.preset = UnityStandardAssets.CinematicEffects.FXAA.availablePresets[UnityStandardAssets.CinematicEffects.FXAA.availablePresets.Length - 1];
			}
			else {
				// Caps the saved value at the number of FXAA presets, and writes the capped value
				// into the settings without saving. Value 0 (None) disables the component. A value
				// n picks preset n-1. For example, with five presets a saved 7 becomes 5, which
				// selects the last preset.
				if (SavedDataManager.Settings.antialiasing > UnityStandardAssets.CinematicEffects.FXAA.availablePresets.Length) {
					SavedDataManager.Settings.antialiasing = UnityStandardAssets.CinematicEffects.FXAA.availablePresets.Length;
				}
				var value = (QualityLevel.AntiAliasing)SavedDataManager.Settings.antialiasing;
				antiAliasing.enabled = value != QualityLevel.AntiAliasing.None;
				var currentFxaa = (antiAliasing.current as UnityStandardAssets.CinematicEffects.FXAA);
				if (value != QualityLevel.AntiAliasing.None)
					currentFxaa.preset = UnityStandardAssets.CinematicEffects.FXAA.availablePresets[(int)value - 1];
			}
		}
		UnityStandardAssets.ImageEffects.DepthOfField depthOfField = camera.GetComponent<UnityStandardAssets.ImageEffects.DepthOfField>();
		// Online play and the editor use the preset value directly. Offline split-screen (two or
		// more players) always disables depth of field.
		if (OnlineMultiplayerController.onlineModeOn || UnityEngine.Application.isEditor) {
			if (depthOfField != null) depthOfField.enabled = CurrentQualityLevel.depthOfField;
		}
		else if (depthOfField != null && RRGameMode.Current.Players.Count < 2)
				depthOfField.enabled = CurrentQualityLevel.depthOfField;
		else if (depthOfField != null && RRGameMode.Current.Players.Count > 1)
			depthOfField.enabled = false;
		UnityStandardAssets.ImageEffects.CameraMotionBlur motionBlur = camera.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>();
		if (motionBlur != null) {
			// Starts from the preset value. The split-screen and Linux checks run afterwards and
			// can only turn motion blur off.
			motionBlur.enabled = CurrentQualityLevel.motionBlur;
			if (RRGameMode.Current != null && RRGameMode.Current.Players.Count > 1) {
				PDLogger.LogWarning("Motion blur is disabled in splitscreen due to weird behavior.");
				motionBlur.enabled = false;
			}
			if (Application.platform.IsLinux()) {
				PDLogger.LogWarning("Motion blur is disabled on Linux due to issues with the HUD disappearing.");
				motionBlur.enabled = false;
			}
		}
		rrCamera.Settings.SceneLighting.RefreshLightCookie();
	}

	/// <summary>
	/// Master volume goes through AudioListener.volume. The music, effects and voice-over channels
	/// go through AudioManager.
	/// </summary>
	public static void ApplySoundSettings() {
		AudioListener.volume = SavedDataManager.Settings.masterVolume;
		Manager<AudioManager>.Instance.SetMusicVolume(SavedDataManager.Settings.musicVolume);
		Manager<AudioManager>.Instance.SetSoundFxVolume(SavedDataManager.Settings.sfxVolume);
		Manager<AudioManager>.Instance.SetVoiceOverVolume(SavedDataManager.Settings.voiceOverVolume);
	}

	/// <summary>
	/// Indexes the array directly. Unlike CurrentQualityLevel, it neither clamps the index nor
	/// resolves Instance lazily.
	/// </summary>
	public static string GetQualityLevelName(int qualityLevelIndex) {
		return Instance.qualityLevels[qualityLevelIndex].Name;
	}

	/// <summary>
	/// One serializable preset per Unity quality level. Camera and traffic code read it through
	/// CurrentQualityLevel.
	/// </summary>
	[System.Serializable]
	public class QualityLevel {
		[SerializeField] LocalizedString name;
		/// <summary>
		/// Resolves the localized string each time it is read.
		/// </summary>
		public string Name { get { return name.Value; } }
		[Tooltip("Enable/disable the display of headlights if the camera supports it")]
		public bool headlights;
		[Tooltip("Enable/disable the casting of shadows on vegetation if the camera supports it")]
		public bool vegShadows;
		[Tooltip("The antialiasing level of all cameras")]
		public AntiAliasing antialiasQuality;
		[Tooltip("The absolute draw distance on our camera(s). Anything past this distance won't be drawn at all. Also known as the far clipping plane.")]
		public float cameraDrawDistance = 2000;
		[Tooltip("When this is true, collisions such as cars on ground, ragdolls on ground, etc, will generate particle effects.")]
		public bool showComplexParticleEffects = true;
		[Tooltip("When disabled, certain heavier parts of collisions are disabled, such as parts falling off of vehicles.")]
		public bool highQualityCollisions = true;
		[Tooltip("Enable/disable the depth of field scripts on our cameras")]
		public bool depthOfField = true;
		[Tooltip("Enable/disable the camera motion blur script on our cameras")]
		public bool motionBlur = true;
		[Tooltip("Enable/disable the ambient occlusion script on our cameras")]
		public bool ambientOcclusion = true;
		/// <summary>
		/// FormerlySerializedAs lets data saved under the earlier field name still load into this
		/// field.
		/// </summary>
		[Tooltip("Enable/disable a bunch of graphical effects on our camera")]
		[UnityEngine.Serialization.FormerlySerializedAs("bloomLensFlareVignettingAndDirtiness")]
		public bool bloomVignetting = true;
		[Tooltip("Enable/disable the cookies on camera lights.")]
		public bool cookies = true;
		[Tooltip("Traffic cars will switch to lod 1 sooner when this number is higher.")]
		public float trafficLodValue = 0.02f;
		/// <summary>
		/// Saved antialiasing values map onto this enum. Each nonzero value selects FXAA preset
		/// (value - 1) in ApplyCameraQualitySettings.
		/// </summary>
		public enum AntiAliasing : int {
			None = 0,
			HighPerformance = 1,
			Performance = 2,
			Default = 3,
			Quality = 4,
			HighQuality = 5
		}
	}
}
