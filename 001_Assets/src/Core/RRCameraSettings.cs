/*
 * Pushes one camera's fog, ambient, skybox, terrain, rain, lightmap and reflection values into
 * Unity's global RenderSettings, LightmapSettings and the active Terrain. Callers apply each part
 * separately through ApplyRenderSettings, ApplyCameraQualitySettings (which takes the RRCamera
 * only for its rain system), ApplyLightmap and ApplyReflectionCubemap. Values that depend on
 * quality come from qualityLevels_camera, indexed by Unity's current quality level. Lightmap
 * textures live in two parallel arrays that are sorted by name and paired index by index into a
 * cached LightmapData array. OnValidate, ClearLightmaps and OnDestroy drop that cache, so the next
 * ApplyLightmap builds it again.
 */
using System.Linq;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

[ExecuteInEditMode]
public class RRCameraSettings : MonoBehaviour
{
	#region Nested classes
	/// <summary>
	/// One entry per Unity quality level, picked by position through CurrentQualityLevel; the Range
	/// attributes limit only what the inspector accepts.
	/// </summary>
	[System.Serializable]
	public class QualityLevelPerCamera
	{
		[Tooltip("Are headlights on if camera is a night one?")]
		public bool activateHeadlights;

		[Tooltip("Heightmap patches beyond basemap distance will use a precomputed low res basemap.")]
		[Range(0,2000)]
		public float terrainBaseMapDistance = 1000.0f;

		[Tooltip("Detail objects will be displayed up to this distance.")]
		[Range(0,250)]
		public float terrainDetailDistance = 80.0f;

		[Range(0,2000)]
		[Tooltip("Total distance delta that trees will use to transition from billboard orientation to mesh orientation.")]
		public float treeDistance = 2000.0f;

		[Range(5,2000)]
		[Tooltip("Distance from the camera where trees will be rendered as billboards only.")]
		public float treeBillboardStart = 50.0f;

		[Range(0,200)]
		[Tooltip("Total distance delta that trees will use to transition from billboard orientation to mesh orientation.")]
		public float treeFadeLength = 5.0f;

		/// <summary>
		/// Both fog distances are copied into RenderSettings by ApplyCameraQualitySettings, even
		/// when there is no active terrain.
		/// </summary>
		[Range(0,3000)]
		public float fogStartDistance = 15.0f;

		[Range(0,3000)]
		public float fogEndDistance = 2000.0f;

		/// <summary>
		/// Copied into usingRain, and used to switch the rain GameObject on or off, only when the
		/// camera passed in has a rain particle system.
		/// </summary>
		[Tooltip("Is rain effect enabled")]
		public bool useRain = true;
	}
	#endregion
	#region Enums
	///Same with these we don't know if this enum is going to change in the future
	private enum LightmapsModeFriendly
	{
		/// <summary>
		/// Each value equals its LightmapsMode counterpart, so ApplyLightmap can cast the
		/// serialized field straight to LightmapsMode.
		/// </summary>
		NonDirectional = LightmapsMode.NonDirectional,
		CombinedDirectional = LightmapsMode.CombinedDirectional,
		SeparateDirectional = LightmapsMode.SeparateDirectional
	}
	#endregion
	#region Inspector
	/// <summary>
	/// Must hold at least one entry: CurrentQualityLevel clamps high indexes to Length - 1, and
	/// with an empty array that index is -1.
	/// </summary>
	public QualityLevelPerCamera[] qualityLevels_camera;

	//Render settings
	[SerializeField]
	private bool fog = true;
	[SerializeField]
	private FogMode fogMode = FogMode.Linear;
	[SerializeField]
	private Color fogColor = Color.white;
	[SerializeField]
	private Color ambientLight = Color.white;
	[SerializeField]
	private Material skybox;
	[SerializeField]
	private float haloStrength = .5f;
	[SerializeField]
	private float flareStrength = .6f;
	/// <summary>
	/// Overwritten with the quality entry's useRain each time ApplyCameraQualitySettings finds a
	/// rain system on the camera.
	/// </summary>
	[SerializeField]
	public bool usingRain = true;
	[Tooltip("Fade speed for a flare")]
	[SerializeField]
	private float flareFadeSpeed = 3f;

	[SerializeField]
	private Color carRainColor;

	[Tooltip("The directional lights, flares, and other things that are responsible for lighting the scene. This should only be set on an object in the scene and it should only reference another scene object (not a prefab).")]
	public RRSceneLighting lightingObject;

	[SerializeField]
	private Cubemap reflectionCubemap;

	[Tooltip("If this is true, and this camera is assigned to our players, cars will have their headlights enabled in the scene.")]
	[SerializeField]
	public bool allowHeadlightsOn = false;

	/// <summary>
	/// Paired by index with lightmapFar once both arrays are sorted, so the two arrays must hold
	/// the same number of textures.
	/// </summary>
	[Tooltip("Lightmap-#_comp_dir\n\nKeep this array collapsed when you are not actively making changes. Unity will actually load all these textures into memory if they are visible in the Inspector")]
	[SerializeField]
	private Texture2D[] lightmapNear;
	[Tooltip("Lightmap-#_comp_light\n\nKeep this array collapsed when you are not actively making changes. Unity will actually load all these textures into memory if they are visible in the Inspector")]
	[SerializeField]
	private Texture2D[] lightmapFar;

	/// <summary>
	/// Not serialized. Null means the pairs must be rebuilt; an empty array means the near and far
	/// counts did not match.
	/// </summary>
	private LightmapData[] cameraLightmaps;
	[SerializeField]
	private LightmapsModeFriendly lightmapsMode = LightmapsModeFriendly.CombinedDirectional;
	#endregion
	#region Accessors
	public bool CarHeadlightsOn
	{
		// Headlights need both this camera's permission and the global quality level's headlights
		// flag.
		get { return allowHeadlightsOn && QualitySettingsManager.CurrentQualityLevel.headlights; }
	}
	#endregion
	#region RRCameraSettings
	private void OnDestroy()
	{
		// Dropping the cache before unloading means the pairs would be rebuilt from the arrays if
		// this object were ever used again.
		cameraLightmaps = null;
		UnloadLightmaps();
	}

	private void OnValidate()
	{
		// Runs after inspector edits, so edited arrays are re-sorted and the next ApplyLightmap
		// pairs them again.
		ValidateLightmapArrays();  //For files that were loaded with the wrong number of arrays, invalidate data
		cameraLightmaps = null; //Clear out the camera's lightmaps
	}

	public RRSceneLighting SceneLighting
	{
		get
		{
			return lightingObject;
		}
	}
	#endregion
	#region Quality settings
	private QualityLevelPerCamera CurrentQualityLevel
	{
		get
		{
			// Example: with 6 Unity quality levels and 4 entries, level 5 is clamped to index 3.
			// Each read of the property repeats this step, so the warning can be logged several
			// times in one apply.
			int currentQualityLevelIndex = QualitySettings.GetQualityLevel();
			if (currentQualityLevelIndex >= qualityLevels_camera.Length)
			{
				PDLogger.LogWarning(this, "The number of quality levels on the QualitySettingsManagerPerCamera does not match the number of levels defined in the Unity QualitySettings.");
				currentQualityLevelIndex = qualityLevels_camera.Length - 1;
			}
			return qualityLevels_camera[currentQualityLevelIndex];
		}
	}

	public Color CarRainColor
	{
		get { return carRainColor; }
	}

	public void ApplyCameraQualitySettings(RRCamera rrCamera)
	{
		Debug.Log("Applying QualityLevel specific settings from the current camera: " + name);
		//Terrain settings
		if (Terrain.activeTerrain != null)
		{
			Terrain.activeTerrain.basemapDistance = CurrentQualityLevel.terrainBaseMapDistance;

			// A trailer build ignores the quality entry for trees and detail objects and uses
			// fixed long distances; treeMaximumFullLODCount is set only on this path.
			if( Manager<RROverseer>.Instance != null && Manager<RROverseer>.Instance.isTrailerBuild )
			{
				Debug.Log( "Using far far tree distance because trailer build!" );
				Terrain.activeTerrain.treeDistance = 2000;
				Terrain.activeTerrain.treeBillboardDistance = 2000;
				Terrain.activeTerrain.treeCrossFadeLength = 2000;
				Terrain.activeTerrain.detailObjectDistance = 250;
				Terrain.activeTerrain.treeMaximumFullLODCount = 100;
			}
			else
			{
				Terrain.activeTerrain.detailObjectDistance = CurrentQualityLevel.terrainDetailDistance;
				Terrain.activeTerrain.treeDistance = CurrentQualityLevel.treeDistance;
				Terrain.activeTerrain.treeBillboardDistance = CurrentQualityLevel.treeBillboardStart;
				Terrain.activeTerrain.treeCrossFadeLength = CurrentQualityLevel.treeFadeLength;
			}
				
			bool photoCovenantMode = true;
			if (photoCovenantMode)
			{
				//Disable per-instance mesh rendering
				if (Terrain.activeTerrain.treeDistance <= 0)
				{
					// A tree distance of 0 or less turns off tree and foliage drawing and also
					// turns off the capsule colliders on every tree prototype prefab, so collision
					// follows what is drawn.
					Terrain.activeTerrain.drawTreesAndFoliage = false;

					//Disable physics
					foreach (TreePrototype instance in Terrain.activeTerrain.terrainData.treePrototypes)
					{
						CapsuleCollider cc = instance.prefab.GetComponent<CapsuleCollider>();
						// GetComponentsInChildren includes the prefab root itself, so this array
						// also holds cc. The "no capsule colliders in children" message therefore
						// appears only when the prefab has none at all.
						CapsuleCollider[] childColliders = instance.prefab.GetComponentsInChildren<CapsuleCollider>(true);
						if (cc != null) cc.enabled = false;
						for (int i = 0; i < childColliders.Length; i++)
						{
							childColliders[i].enabled = false;
						}

						if (childColliders.Length <= 0)
						{
							PDLogger.LogFormat("Tree {0} has no capsule colliders in children.", instance.prefab.name);
						}
						if (!cc)
						{
							PDLogger.LogFormat("Tree {0} has no capsule collider in base.", instance.prefab.name);
						}
					}
				}
				else
				{
					// Mirrors the branch above: trees are drawn again, and the same root and child
					// colliders are switched back on.
					Terrain.activeTerrain.drawTreesAndFoliage = true;

					//Enable physics
					foreach (TreePrototype instance in Terrain.activeTerrain.terrainData.treePrototypes)
					{
						CapsuleCollider cc = instance.prefab.GetComponent<CapsuleCollider>();
						CapsuleCollider[] childColliders = instance.prefab.GetComponentsInChildren<CapsuleCollider>(true);
						if (cc != null) cc.enabled = true;
						for (int i = 0; i < childColliders.Length; i++)
						{
							childColliders[i].enabled = true;
						}

						if (childColliders.Length <= 0)
						{
							PDLogger.LogFormat("Tree {0} has no capsule colliders in children.", instance.prefab.name);
						}
						if (!cc)
						{
							PDLogger.LogFormat("Tree {0} has no capsule collider in base.", instance.prefab.name);
						}
					}
				}

				//Enable shadows if need be
				if (QualitySettingsManager.CurrentQualityLevel.vegShadows)
				{
					// The vegShadows flag sets shadow casting On or Off for detail prototype
					// meshes and for the MeshRenderer on each tree prefab's root only; renderers
					// on child objects are not touched.
					foreach (DetailPrototype instance in Terrain.activeTerrain.terrainData.detailPrototypes)
					{
						if (instance.prototype != null)
						{
							MeshRenderer mr = instance.prototype.GetComponent<MeshRenderer>();
							if (mr != null)
							{
								mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
							}
						}
					}
					foreach (TreePrototype instance in Terrain.activeTerrain.terrainData.treePrototypes)
					{
						MeshRenderer mr = instance.prefab.GetComponent<MeshRenderer>();
						if (mr != null)
						{
							mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
						}
					}
				}
				else if (!QualitySettingsManager.CurrentQualityLevel.vegShadows)
				{
					foreach (DetailPrototype instance in Terrain.activeTerrain.terrainData.detailPrototypes)
					{
						if (instance.prototype != null)
						{
							MeshRenderer mr = instance.prototype.GetComponent<MeshRenderer>();
							if (mr != null)
							{
								mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
							}
						}
					}
					foreach (TreePrototype instance in Terrain.activeTerrain.terrainData.treePrototypes)
					{
						MeshRenderer mr = instance.prefab.GetComponent<MeshRenderer>();
						if (mr != null)
						{
							mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
						}
					}
				}
					
				//Apply so veg data doesn't get stomped
				float[,] heights = Terrain.activeTerrain.terrainData.GetHeights(0, 0, 0, 0);
				// The region is zero wide and zero high, so writing it back changes no height
				// values; the call serves only as a write to the terrain data.
				Terrain.activeTerrain.terrainData.SetHeights(0, 0, heights);
					
			}
		}
		
		//Render settings
		RenderSettings.fogStartDistance = CurrentQualityLevel.fogStartDistance;
		// Uses the camera's quality entry whether or not fog itself is enabled.
		RenderSettings.fogEndDistance = CurrentQualityLevel.fogEndDistance;

		//Rain Param
        GameObject rainSystem = rrCamera.RainParticleSys;
		// With no rain system, usingRain keeps its previous value.
		if( rainSystem != null)
		{
			usingRain = CurrentQualityLevel.useRain;
			
			rainSystem.gameObject.SetActive( CurrentQualityLevel.useRain );
		}
	}
	#endregion
	#region Camera settings
	public void ApplyRenderSettings()
	{
		Debug.Log("Applying RenderSettings from the current camera: " + name);

		// The debug switch can turn fog off even when this camera enables it.
		RenderSettings.fog = fog && !RRDebug.DisableFog;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogColor = fogColor;
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.skybox = skybox;
		RenderSettings.haloStrength = haloStrength;
		RenderSettings.flareStrength = flareStrength;
		RenderSettings.flareFadeSpeed = flareFadeSpeed;
	}
	#endregion
	#region Lightmaps
	private void ValidateLightmapArrays()
	{
		// Null textures are dropped first and then sorted by name with NaturalSortComparer, so
		// index i in both arrays refers to the same lightmap slot.
		lightmapNear = lightmapNear.RemoveNullEntries();
		lightmapFar = lightmapFar.RemoveNullEntries();

		//We want these alphabetically sorted so that 0 starts at the beginning of the TOD and goes to the end
		lightmapNear = lightmapNear.OrderBy(t2d => t2d.name, new NaturalSortComparer<string>(true)).ToArray();
		lightmapFar = lightmapFar.OrderBy(t2d => t2d.name, new NaturalSortComparer<string>(true)).ToArray();
	}

	private void BuildLightmapData(bool unloadTexturesWhenDone = true)
	{			
		//We've already cached this data, don't do so again
		if (cameraLightmaps != null)
		{
			return;
		}

		// A count mismatch logs an error and caches an empty array. That array is non-null, so it
		// is not retried, and ApplyLightmap installs no lightmaps and marks the lights as not
		// lightmapped.
		if (lightmapNear.Length == lightmapFar.Length)
		{
			//It's possible these were loaded with the wrong names, order them again
			ValidateLightmapArrays();

			// Example: 3 near and 3 far textures give 3 LightmapData entries, each pairing near[i]
			// with far[i].
			cameraLightmaps = new LightmapData[lightmapNear.Length];
			for (int i = 0; i < lightmapNear.Length; i++) {
				cameraLightmaps[i] = new LightmapData
				{
					lightmapNear = lightmapNear[i],
					lightmapFar = lightmapFar[i]
				};
			}
		}
		else
		{
			PDLogger.LogError(this, "Asset-The near and far lightmaps for this camera are not the same length. Something is busted. Camera: " + name);
			cameraLightmaps = new LightmapData[0];
		}

		//Unload the textures now that we're caching the lightmap data
		if (unloadTexturesWhenDone)
		{
			// By default the textures are released once they are cached; ApplyLightmap passes
			// false so they stay loaded while they are applied.
			UnloadLightmaps();
		}
	}

	public void ApplyLightmap()
	{
		//Make sure we have something in the array
		if (cameraLightmaps == null)
		{
			BuildLightmapData(false);
		}

		//Already set
		if (LightmapSettings.lightmaps == cameraLightmaps)
		{
			return;
		}

		//Clear the old data out; this will reduce the number of dangling references.
		LightmapData[] oldLightmapData = LightmapSettings.lightmaps;
		LightmapSettings.lightmaps = null;
		UnloadLightmaps(oldLightmapData);

		//Prepare for new data
		LightmapSettings.lightmapsMode = (LightmapsMode)lightmapsMode;
		LightmapSettings.lightmaps = cameraLightmaps;

		//Light map all the individual lights
		if (lightingObject != null)
		{
			Light[] sceneLights = lightingObject.GetComponentsInChildren<Light>(true);
			for (int lightIndex = 0; lightIndex < sceneLights.Length; lightIndex++)
			{
				// Lights count as already lightmapped only when at least one near and far pair was
				// built.
				sceneLights[lightIndex].alreadyLightmapped = cameraLightmaps.Length > 0;
			}
		}
	}

	public void ClearLightmaps()
	{
		// Empties both arrays and the cache, so the next ApplyLightmap builds a zero-length cache.
		lightmapNear = new Texture2D[] { };
		lightmapFar = new Texture2D[] { };
		cameraLightmaps = null;
		PDLogger.LogWarning(this, "Lightmaps cleared for camera: " + name);
	}

	public void UnloadLightmaps()
	{
		//Already done
		if (lightmapNear.Length == 0 && lightmapFar.Length == 0)
		{
			return;
		}

		//Iterate through the individual lightmap textures and unload them
		for (int i = 0; i < lightmapNear.Length; i++) {
			// Resources.UnloadAsset frees a texture's memory while references to it stay valid;
			// Unity loads it again when it is next used.
			Resources.UnloadAsset(lightmapNear[i]);
		}
		for (int i = 0; i < lightmapFar.Length; i++) {
			Resources.UnloadAsset(lightmapFar[i]);
		}
	}

	/// <summary>
	/// Unloads the near and far textures in each entry of an array that LightmapSettings held
	/// before.
	/// </summary>
	public void UnloadLightmaps(LightmapData[] lightmapData)
	{
		//Already done
		if (lightmapData == null || lightmapData.Length == 0)
		{
			return;
		}

		//Iterate through the individual lightmap textures and unload them
		for (int i = 0; i < lightmapData.Length; i++) {
			Resources.UnloadAsset(lightmapData[i].lightmapNear);
			Resources.UnloadAsset(lightmapData[i].lightmapFar);
		}
	}

	public void ApplyReflectionCubemap()
	{
		// Without a custom cubemap, reflections fall back to the skybox, and the asset error is
		// logged against this object.
		if (reflectionCubemap != null)
		{
			Debug.Log("Applying reflection cubemap from the current camera: " + name, gameObject);
			RenderSettings.defaultReflectionMode = UnityEngine.Rendering.DefaultReflectionMode.Custom;
			RenderSettings.customReflection = reflectionCubemap;
		}
		else
		{
			Debug.LogError("Asset-This camera does not contain a reflection cubemap. Falling back to skybox reflection: " + name, gameObject);
			RenderSettings.defaultReflectionMode = UnityEngine.Rendering.DefaultReflectionMode.Skybox;
			RenderSettings.customReflection = null;
		}
	}
	#endregion
}
