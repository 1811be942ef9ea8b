/*
 * Holds the inspector-assigned references that make up one actor prefab's fixed parts: its bike
 * script, the two AI controllers, HUD canvases, camera and effect anchor transforms, combat
 * scripts, audio, lights and the headlight prefab. The only logic here is a Start check that
 * removes the object when it has no parent.
 */
using UnityEngine;

	/// <summary>
	/// SelectionBase makes a click on any child mesh in the Scene view select this object instead,
	/// so the actor is picked as one unit.
	/// </summary>
	[SelectionBase]
	public class RRActorUnchangingElements : MonoBehaviour {

		public RRBike myBikeScript;

		[Tooltip("The main script for controlling this bike's AI. Does nothing if this bike is player-controlled.")]
		public AIBikeController myAIBikeController;

		
		[Tooltip("The main script for controlling this bike's AI. Does nothing if this bike is player-controlled.")]
		public OnlineAiBikeController myOnlineAIBikeController;

		[Tooltip("Unity GUI canvas that we use for the HUD. We'll assign this canvas to the camera for this actor.")]
		public Canvas HUDcanvasPrefab;

		[Tooltip("Unity GUI canvas that we use for supplementing the post-misison NGUI elements")]
		public Canvas supplementalPostMissionHUDcanvasPrefab;
		
		[Tooltip("When our motorcycle prefab is instantiated, it will instiate here.")]
		public Transform motorcyclePrefabInstantiationPoint;

		[Tooltip("Where we'll want our camera, which we generate from the camera prefab, to be located")]
		public Transform cameraLocation;
		
		[Tooltip("The location and rotation of the particle system that appears, near the bike's tires, when the bike drives offroad")]
		public Transform offRoadParticleTransform;

		[Tooltip("The camera pivot controls the rotation of the camera associated with this player.")]
		public PlayerCameraPivot myCameraPivot;

		[Tooltip("The main object that handles combat-related things. ")]
		public GameObject myCombatObject;
 
		[Tooltip ("The script that kindof manages our onscreen weapon inventory.")]
		public WeaponSelector myWeaponSelectScript;

		/// <summary>
		/// RRBike.WeWereKicked calls CancelCurrentCombatAction on this reference through
		/// AssociatedActor.UnchangingElements, so it must be assigned in the prefab.
		/// </summary>
		[Tooltip ("Script that does the general functions, which are used by both the meleecombat script and the gun combat script")]
		public GeneralCombatController myGeneralCombatScript;

		[Tooltip ("The script that manages all of our melee combat")]
		public MeleeCombatScript myMeleeCombatScript;

		[Tooltip ("The script that keep track of what body parts and stuff belong to this actor so we don't end up hurting ourselves")]
		public DontHurtYourselfScript myDontHurtSelfScript;
		
		[Tooltip("The triggerbox that we utilize to decide how far back to zoom the camera when enemies come near")]
		public DynamicCameraZone myDynamicCameraZone;
		
		[Tooltip("This object gives us the Y location for where sparks will appear when one of our (really tall) bike colliders collides with something")]
		public Transform impactEffectLocationForBikeCollisions;
		
		[Tooltip ("The camera that displays the view behind our player's bike")]
		public Camera rearViewMirrorCamera;
		
		[Tooltip("The script that manages collisions with other bikes")]
		public BikeOnBikeColliderScript bikeOnBikeCollideScript;

		[Tooltip ("The prefab that will be copied and placed on our bike if this is a night level / one where bikes should have headlights.")]
		public GameObject headlightsPrefab;

		[Tooltip ("The audio source that taunts play from.")]
		public AudioSource TauntSystemAudioSource;

		[Tooltip ("When an AI actor crashes offscreen, as a result of the player's actions, we'll activate this explosion lightsource so the player will be aware of the crash.")]
		public Light offScreenCrashLightSource;
	[Tooltip ("The location where the pickup particles will display on the player when they run into a pickup.")]
	public Transform pickupParticlesLocation;

		/// <summary>
		/// NonSerialized keeps this link out of the saved prefab and the inspector, so it stays
		/// empty until code sets it at runtime.
		/// </summary>
		[System.NonSerialized]
		public RRActor actor;


		/// <summary>
		/// Runs once before the first frame; an instance with no parent is logged by name and
		/// destroyed.
		/// </summary>
		void Start()
		{
			if(transform.parent == null)
			{
				BradaNo.Tools.Logging.PDLogger.LogWarning("Setup-Your unchangingElements object called " + name + " is free standing in the scene. It's only meant to be used as a prefab. Destroying now!");
				// Destroy takes effect at the end of the current frame, so other scripts on this
				// object still run for the rest of it.
				Destroy(gameObject);
			}
		}
	}
