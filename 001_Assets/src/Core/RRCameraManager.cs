using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

//Game camera manager. Keeps track of the scene cameras and scene lighting and makes sure only one camera is active.

[ExecuteInEditMode]
public class RRCameraManager : Manager<RRCameraManager>
{
	#region Private static variables
	/// <summary>
	/// Removal requests collect here and are drained by ProcessUnregisterQueue, which clears both
	/// lists on every call so no entry outlives the call that queued it.
	/// </summary>
	private static List<RRCamera.Data> cameraUnregisterQueue = new List<RRCamera.Data>();
	private static List<RRSceneLighting> lightUnregisterQueue = new List<RRSceneLighting>();
	#endregion
	#region Inspector
	public RRCamera currentCamera;	//The current camera rendering to screen.
	public RRCamera DEBUG_forceThisCamera;

	public List<RRCamera.Data> sceneCameraData = new List<RRCamera.Data>();

	public List<RRSceneLighting> sceneLights = new List<RRSceneLighting>();
	#endregion
	#region Init
	/// <summary>
	/// Returns false when the base rejects this object as a duplicate manager. In play mode, with
	/// an RROverseer present, everything is switched off and, on the main menu, one camera is
	/// reactivated. In edit mode, every child light and camera, inactive ones included, is
	/// registered.
	/// </summary>
	protected override bool Awake()
	{
		//This is a manager object, get rid of a duplicate
		if (!base.Awake())
		{
			return false;
		}
		// Entries whose camera or light was destroyed are dropped first, because the loops below
		// call SetCameraState on every remaining entry.
		sceneCameraData.RemoveAll(c => c.camera == null);
		sceneLights.RemoveAll(l => l == null);

		//Running the game
		if (Application.isPlaying)
		{
			//If we don't have a Overseer, the instance just got destroyed because we're in a different Scene. Don't bother doing anything - the same camera needs to continue.
			if (Manager<RROverseer>.Instance != null)
			{
				//Store the current camera because refreshing would just null it
				RRCamera last = currentCamera;

				//Clear out this object and any new cameras in the scene
				CurrentCamera = null;
				// CurrentCamera is already null at this point, so ActivateCamera below never skips
				// its "same camera" check, even when last is picked again. If cameraToActivate
				// ends up null, that same check makes the call a no-op.
				DisableAllCamerasAndLights();
				if (RRSceneExtensions.IsCurrent(RRScene.MainMenu))
				{
					//Default to the camera that was rendering before
					RRCamera cameraToActivate = last;

					// The first entry is used only when nothing was rendering before.
					if (cameraToActivate == null && sceneCameraData.Count > 0)
					{
						//Default to the first one
						cameraToActivate = sceneCameraData[0].camera;
					}

					//If we should force a camera in the editor, do it, otherwise we want to keep the last camera that was rendering
					if (Application.isEditor && DEBUG_forceThisCamera != null)
					{
						//Update the camera with the one we're forcing
						cameraToActivate = DEBUG_forceThisCamera;
					}
					//Activate single camera
					ActivateCamera(cameraToActivate);
				}
			}
		}
		else
		{
			// This local array shadows the sceneLights field. The field is filled only through
			// RegisterLighting.
			RRSceneLighting[] sceneLights = GetComponentsInChildren<RRSceneLighting>(true);
			for (int slIndex = 0; slIndex < sceneLights.Length; slIndex++)
			{
				RegisterLighting(sceneLights[slIndex]);
			}

			RRCamera[] cameras = GetComponentsInChildren<RRCamera>(true);
			for (int camIndex = 0; camIndex < cameras.Length; camIndex++)
			{
				//The camera will manage itself if it is registered or not
				RegisterCamera(cameras[camIndex]);
			}
		}
		return true;
	}
    /// <summary>
    /// OnValidate runs in the editor on load and on inspector edits. It points the static Instance
    /// at this object so the static accessors resolve to it.
    /// </summary>
    private void OnValidate() {
        RRCameraManager.Instance = this;
    }
	#endregion
	#region Cameras
	/// <summary>
	/// Registers the camera and adds it to our collection. Will automatically call UpdateCurrentCamera() if there is no current camera.
	/// </summary>
	/// <param name="camera"></param>
	public static void RegisterCamera(RRCamera camera)
	{
		//FU Unity. If we have a null camera, no amount of if(camera == null) is going to throw an error. That bit of code just won't run. Check it in advance.
		if (camera == null)
		{
			PDLogger.LogError("Bug with RRCameraManager. Tell Sam how you even managed to do this.");
			return;
		}

		//Make sure this item isn't already in the list
		if (SceneCameraEntries.Any(d => d.camera == camera))
		{
			// Duplicates are matched by camera reference, so registering the same camera twice is
			// a no-op.
			return;
		}

		//Create a new Data entry and insert it into the list
		Instance.sceneCameraData.Add(new RRCamera.Data(camera, RRCamera.Group.A));

		//New cameras should be started disabled
		if (CurrentCamera != null)
		{
			// While a camera is rendering, a newly registered camera is switched off so that only
			// one stays on.
			camera.SetCameraState(false);
		}
		else
		{
			// A count of 1 means the entry just added is the only one, so it becomes current. This
			// method does not change its on/off state.
			if (SceneCameraEntries.Count == 1)
			{
				CurrentCamera = camera;
			}

			// This also clears DEBUG_ForceThisCamera when that camera is not registered.
			UpdateCurrentCamera();
		}
	}
	
	/// <summary>
	/// Unregisters the camera. Will automatically call UpdateCurrentCamera().
	/// </summary>
	/// <param name="camera"></param>
	public static void UnregisterCamera(RRCamera camera)
	{
		//FU Unity. If we have a null camera, no amount of if(camera == null) is going to throw an error. That bit of code just won't run. Check it in advance.
		if (camera == null)
		{
			PDLogger.LogError("Bug with RRCameraManager. Tell Sam how you even managed to do this.");
			return;
		}

		//Get the camera Data info
		RRCamera.Data cameraToRemove = SceneCameraEntries.FirstOrDefault(cd => cd.camera == camera);

		//Not found
		if (cameraToRemove == null)
		{
			// Unknown cameras are ignored.
			return;
		}

		//Remove 
		cameraUnregisterQueue.Add(cameraToRemove);
		// Cameras and lights share one removal path. If the current camera was removed, the first
		// remaining camera is activated, and then the state is revalidated.
		ProcessUnregisterQueue();
	}
	#endregion
	#region Lighting
	/// <summary>
	/// Same rules as RegisterCamera: a null argument logs and returns, duplicates are ignored, and
	/// a new light is switched off while a camera is current.
	/// </summary>
	public static void RegisterLighting(RRSceneLighting lighting)
	{
		//FU Unity. If we have a null camera, no amount of if(camera == null) is going to throw an error. That bit of code just won't run. Check it in advance.
		if (lighting == null)
		{
			PDLogger.LogError("Bug with RRCameraManager. Tell Sam how you even managed to do this.");
			return;
		}

		//Don't insert twice
		if (SceneLights.Contains(lighting))
		{
			return;
		}

		//Insert it
		Instance.sceneLights.Add(lighting);

		//Update the camera
		if (CurrentCamera != null)
		{
			lighting.SetLightingState(false);
		}
		else
		{
			// With no current camera, the light keeps whatever state it had.
			UpdateCurrentCamera();
		}
	}

	public static void UnregisterLighting(RRSceneLighting lighting)
	{
		//FU Unity. If we have a null camera, no amount of if(camera == null) is going to throw an error. That bit of code just won't run. Check it in advance.
		if (lighting == null)
		{
			PDLogger.LogError("Bug with RRCameraManager. Tell Sam how you even managed to do this.");
			return;
		}

		//Not in list
		if (!SceneLights.Contains(lighting))
		{
			return;
		}

		lightUnregisterQueue.Add(lighting);
		ProcessUnregisterQueue();
	}
	#endregion
	#region Rendering
	/// <summary>
	/// force reapplies the states even when the camera is already current. The camera must not be
	/// null unless CurrentCamera is null and force is false, in which case the call returns at
	/// once.
	/// </summary>
	public static void ActivateCamera(RRCamera camera, bool force = false)
	{
		//Don't activate the same camera twice
		if (CurrentCamera == camera && !force)
		{
			return;
		}

		//Place it in our current camera
		CurrentCamera = camera;
		for (int i = 0; i < SceneCameraEntries.Count; i++)
		{
			//Don't disable the camera we want to activate if there are double entries
			if (SceneCameraEntries[i].camera != CurrentCamera)
			{
				// Entries are compared by reference, so duplicate entries for the target camera
				// are left on.
				SceneCameraEntries[i].camera.SetCameraState(false);
			}
		}

		//Turn our new camera on
		CurrentCamera.SetCameraState(true);
	}

	/// <summary>
	/// The camera is switched off even when it is not current. No other camera is switched on, so
	/// nothing may be rendering afterwards.
	/// </summary>
	public static void DeactivateCamera(RRCamera camera)
	{
		//Unassign the current camera
		if (CurrentCamera == camera)
		{
			CurrentCamera = null;
		}

		//Turn off the camera
		camera.SetCameraState(false);
	}
		
	/// <summary>
	/// Refreshes the cameras and lights. In play mode the current camera is cleared; otherwise the current camera (or the first registered one) is reactivated.
	/// </summary>
	public static void RefreshCameraAndLights()
	{
		//Turn everything off
		DisableAllCamerasAndLights();
		// In play mode nothing is reactivated; everything stays off until a caller activates a
		// camera.
		if (Application.isPlaying)
		{
			CurrentCamera = null;
		}
		else
		{
			//If we do NOT contain this camera in our set data, reassign the current camera
			if (CurrentCamera != null)
			{
				//Find the camera
				if (!SceneCameraEntries.Any(cd => cd.camera == CurrentCamera))
				{
					CurrentCamera = null;
				}
			}

			//If no current camera, default to first set
			if (CurrentCamera == null)
			{
				//Grab the first group
				if (SceneCameraEntries.Count > 0)
				{
					CurrentCamera = SceneCameraEntries[0].camera;
				}
			}

			if (CurrentCamera != null)
			{
				// force is required here: CurrentCamera already equals this camera, so without it
				// ActivateCamera would return before turning it back on after the disable above.
				ActivateCamera(CurrentCamera, true);
			}
		}
	}
	#endregion
	#region Private methods
	/// <summary>
	/// Keeps CurrentCamera and DEBUG_ForceThisCamera pointing only at registered cameras. A null
	/// CurrentCamera is left null.
	/// </summary>
	private static void UpdateCurrentCamera()
	{
		if (SceneCameraEntries.Count == 0)
		{
			// With no registered cameras, both references are cleared.
			DEBUG_ForceThisCamera = null;
			CurrentCamera = null;
			return;
		}

		//If DEBUG_forceThisCamera is no longer registered, unset it.
		if (!SceneCameraEntries.Any(cd => cd.camera == DEBUG_ForceThisCamera))
		{
			DEBUG_ForceThisCamera = null;
		}

		//If our current camera is NOT contained in our bank of cameras, reset it
		if (CurrentCamera != null)
		{
			//Find the camera
			if (!SceneCameraEntries.Any(cd => cd.camera == CurrentCamera))
			{
				// A current camera that is no longer registered is replaced by the first entry.
				ActivateCamera(SceneCameraEntries[0].camera);
			}
		}
	}

	private static void DisableAllCamerasAndLights()
	{
		for (int camCount = 0; camCount < SceneCameraEntries.Count; camCount++)
		{
			//Do not destroy these camera or their containing objects unless we specifically say to do so
			SceneCameraEntries[camCount].camera.SetCameraState(false);
		}
		for (int lithCount = 0; lithCount < SceneLights.Count; lithCount++)
		{
			SceneLights[lithCount].SetLightingState(false);
		}
	}

	private static void ProcessUnregisterQueue()
	{
		bool swapCamera = false;
		for (int i = 0; i < cameraUnregisterQueue.Count; i++)
		{
			Instance.sceneCameraData.Remove(cameraUnregisterQueue[i]);
			if (CurrentCamera == cameraUnregisterQueue[i].camera)
			{
				swapCamera = true;
			}
		}
		// The queues are static, so they must be emptied here or a later call would try to remove
		// the same entries again.
		cameraUnregisterQueue.Clear();
		for (int i = 0; i < lightUnregisterQueue.Count; i++)
		{
			Instance.sceneLights.Remove(lightUnregisterQueue[i]);
		}
		lightUnregisterQueue.Clear();

		if (swapCamera && SceneCameraEntries.Count > 0)
		{
			ActivateCamera(SceneCameraEntries[0].camera);
		}

		UpdateCurrentCamera();
	}
	#endregion
	#region Shortcuts
	/// <summary>
	/// AsReadOnly wraps the live list rather than copying it. Every static accessor goes through
	/// Instance, so a manager must exist.
	/// </summary>
	public static ReadOnlyCollection<RRCamera.Data> SceneCameraEntries
	{
		get { return Instance.sceneCameraData.AsReadOnly(); }
	}

	public static ReadOnlyCollection<RRSceneLighting> SceneLights
	{
		get { return Instance.sceneLights.AsReadOnly(); }
	}

	public static RRCamera CurrentCamera
	{
		get { return Instance.currentCamera; }
		set { Instance.currentCamera = value; }
	}
		
	public static RRCamera DEBUG_ForceThisCamera
	{
		get { return Instance.DEBUG_forceThisCamera; }
		set { Instance.DEBUG_forceThisCamera = value; }
	}
    #endregion
}
