/*
 * Per-bike-model settings and scene references: display name, player profile, rider pose, wheel
 * and audio tuning, and anchor transforms for wheels, nitro, exhaust, headlight and lights.
 * SetupPowerShieldMaterial inserts the shared power shield material into the body renderer, and
 * into the renderer of LOD index 1 when an LODGroup exists. LodGroup caches the LODGroup component
 * on first use. GetCurrentLODGRoup reuses that cache to report which LOD level is showing.
 */
using UnityEngine;

	/// <summary>
	/// Main Script for each individual motorcycle in the game. Controls nitro, particle effects, wheel meshes, etc.
	/// </summary>
	public class RRBikeAttributes : MonoBehaviour 
	{
		public enum RiderPose
		{
			SportBike,
			ChopperLowBars,
			ChopperHighBars,
			
		}
		
		[BradaNo.Tools.Presentation.PDHeader("Settings")]
		[Tooltip("If this bike becomes selectable, this name will appear in the GUI.")]
		[SerializeField] private LocalizedString bikeName;
		/// <summary>
		/// Reads through the LocalizedString, so the returned text depends on its current value.
		/// </summary>
		public string Name{get { return bikeName.Value;}}
		[Tooltip("If this bike is selectable in multiplayer, this is the sprite that will be shown in the selection menu")]
		public SpriteReference multiplayerSprite;
		[Tooltip("Stuff like top speed, turning ratio, grip, etc, for when this bike is being used by a player (not AI-controlled).")]
		public PlayerBikeProfile bikeProfileForPlayer;
		[Tooltip("How should the rider sit on this bike?  He'll do different poses for diffent motorcycle types.")]
		public RiderPose riderPose;


		[Tooltip ("We'll multiply the standard front wheelCollider radius by this value. This way a developer can ensure that the size of the wheel meshes matches the size of the wheel colliders. A value of 1 is the standard, obviously.")]
		public float frontWheelColliderRadiusMultiplier = 1;
		[Tooltip ("We'll multiply the standard rear wheelCollider radius by this value. This way a developer can ensure that the size of the wheel meshes matches the size of the wheel colliders. A value of 1 is the standard, obviously.")]
		public float rearWheelColliderRadiusMultiplier = 1;

		[Tooltip("Where the jump jets will be positioned, relative to our bike mesh.")]
		public Vector3 JumpJetsOffest = Vector3.zero;
		[SerializeField]
		[Tooltip("Override the RRBike CosmeticLeaningMultiplier. The higher this number is is, the more a player's bike is able to lean (the bike mesh is the only thing rotated here. No actual torque is applied to our actual rigidbody).")]
		public float CosmeticLeaningMultiplierOverride = -1;


		[Tooltip("The position of the rider's pivot, relative to the bike mesh. This will be used to reposition the rider object, in the main bike script.")]
		[BradaNo.Tools.Presentation.PDHeader("References")]
		public Transform riderPivotPosition;

		[Tooltip ("The front tire mesh of the bike. Its rotation and yaw is set every frame by the BikeScript.")]
		public Transform frontWheelMesh;

		[Tooltip ("The rear tire of mesh of the bike. Its rotation is set every frame by the BikeScript, but its yaw will stay constant.")]
		public Transform rearWheelMesh;

		[Tooltip ("The forks and handlebars and front hubcap for the bike. Its yaw is set every frame by the Bikescript.")]
		public Transform handleBarsAndForksMesh;
		
		[Tooltip ("The prefab for the flames that shoot out of the motorcycle.")]
		public ParticleSystem NitroParticlesPrefab;

		[Tooltip ("A location for generating the flame particle system, when we use our nitro.")]
		public Transform NitroLocationLeft;
		[Tooltip ("A location for generating the flame particle system, when we use our nitro.")]
		public Transform NitroLocationRight;

		
		[Tooltip ("The smoke that comes out of our bike.")]
		public ParticleSystem ExhaustParticlesPrefab;

		[Tooltip ("The location and rotation of the exhaust that comes out of our bike.")]
		public Transform ExhaustLocation;

		public float emissiveLightMin; //How bright the bike's headlamp should be when we're not using nitro
		public float emissiveLightMax = 2.5f; //How bright the bike's happlamp should be when we're using nitro
		public float emissiveLightTimer;
		[Tooltip("The tranform that our headlight prefab will take on when it's instantiated.")]
		public Transform HeadlightLocation; //Where our headlamp prefab will be located relative to the bike's mesh.

		
		[Tooltip("Light that comes on when the bike is braking. IF THERE IS ONLY ONE BRAKE LIGHT ON OUR BIKE, IT SHOULD BE IN THE LEFT POSITION!")]
		public Light brakeLightLeft;
		[Tooltip("Light that comes on when the bike is braking. IF THERE IS ONLY ONE BRAKE LIGHT ON OUR BIKE, IT SHOULD BE IN THE LEFT POSITION!")]
		public Light brakeLightRight;
		
		[Tooltip ("Police lights")]
		public GameObject policeLights;

		
		[BradaNo.Tools.Presentation.PDHeader("Audio")]
		[Tooltip("The audio source that represents our bike's motor noise. Note: looping should be TRUE for this audio source.")]
		public AudioSource BikeMotorSource;

		[Tooltip("NOTE: ALSO USED FOR BIKE POWERSHIELD.  Drag and drop our bike's body mesh so it will show up in editor (on OnDrawGizmos) when this bike is assigned to an RRActor.  This has no in-game purpose.")]
		public MeshFilter BodyMeshForGizmoDrawing;

		[Tooltip ("How fast the motorcycle's wheels must spin for maximum pitch and volume")]
		public float RpmForMaxMotorAudioPower = 2600;

		[Tooltip ("The pitch of the engine sound when we're not moving at all.")]
		public float MinMotorAudioPitch = 0.35f;
		[Tooltip ("The pitch of the engine sound when the wheels are spining as fast as possible. 3 is the maximum value (but you probably shouldn't go that high.)")]
		public float MaxMotorAudioPitch = 1.55f;

		[Tooltip ("The volume of the engine sound when we're not moving at all.")]
		public float MinMotorAudioVolume = 0.1f;
		[Tooltip ("The volume of the engine sound when its wheels are spinning at RpmForMaxMotorAudioPower.")]
		public float MaxMotorAudioVolume = 0.3f;

		/// <summary>
		/// Builds a new material list as [original first, power shield, remaining originals], so a
		/// body with materials A and B ends up with A, shield, B. Each call inserts another shield
		/// copy. It assumes the body mesh has a MeshRenderer with at least one material. Reading
		/// Renderer.materials gives per-renderer instances, so shared materials on other bikes are
		/// not changed.
		/// </summary>
		public void SetupPowerShieldMaterial()
		{
			Material powerShieldMpb = BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.PowerShieldMaterial;
			if(powerShieldMpb != null && BodyMeshForGizmoDrawing != null)
			{
				MeshRenderer bodyMeshRenderer = BodyMeshForGizmoDrawing.GetComponent<MeshRenderer>();
				Material[] materialsForThisRenderer = new Material[bodyMeshRenderer.materials.Length + 1];
				materialsForThisRenderer[0] = bodyMeshRenderer.materials[0];//this might need to change if the bike has multiple materials 
				materialsForThisRenderer[1] = powerShieldMpb;

				//If there's more than one material on the body mesh, add the leftover to the material list
				for(int i = 2; i < materialsForThisRenderer.Length; i++)
				{
					materialsForThisRenderer[i] = bodyMeshRenderer.materials[i-1];
				}

				bodyMeshRenderer.materials = materialsForThisRenderer;
				// Without an LODGroup only the body renderer is changed.
				if(LodGroup == null)
				{
					return;
				}
				var lods = LodGroup.GetLODs();
				// Index 1 is the second LOD level, so this requires at least two LODs, the second
				// holding a renderer in slot 0.
				var firstLOD = lods[1].renderers[0];
				if(firstLOD == null)
				{
					return;
				}
				
				// Same insertion as above, applied to that LOD renderer.
				materialsForThisRenderer = new Material[firstLOD.materials.Length + 1];
				materialsForThisRenderer[0] = firstLOD.materials[0];//this might need to change if the bike has multiple materials 
				materialsForThisRenderer[1] = powerShieldMpb;
				
				//If there's more than one material on the body mesh, add the leftover to the material list
				for(int i = 2; i < materialsForThisRenderer.Length; i++)
				{
					materialsForThisRenderer[i] = firstLOD.materials[i-1];
				}

				firstLOD.materials = materialsForThisRenderer;
			}
			else
			{
				// Passing gameObject as context lets a click on the console entry highlight this
				// bike.
				Debug.LogWarning("Unable to add powershield material to bike. Either bike body mesh not setup for our bike or our Power shield material not setup on our overseer script", gameObject);
			}
		}

		[System.NonSerialized]
		public RRActor associatedActor;


		private LODGroup lodgroup;
		/// <summary>
		/// Caches the component after the first lookup. Unity's null check also treats a destroyed
		/// component as null, so a missing or destroyed LODGroup is looked up again on each access.
		/// </summary>
		public LODGroup LodGroup
		{
			get 
			{
				if(lodgroup != null)
				{
					return lodgroup;
				}
				else
				{
					lodgroup = GetComponent<LODGroup>();
					return lodgroup;
				}
			}
		}

		/// <summary>
		/// Returns the index of the first LOD whose first renderer is visible to any camera. For
		/// example, if LOD 0 is hidden and LOD 1 visible, it returns 1. It returns -1 when no level
		/// is visible, and 0 when there is no LODGroup, the same value as a visible LOD 0.
		/// </summary>
		public int GetCurrentLODGRoup()
		{
			if(lodgroup == null)
			{
				lodgroup = GetComponent<LODGroup>();
			}
			if(lodgroup == null)
			{
				return 0;
			}
			LOD[] lods = lodgroup.GetLODs();
			for(int i = 0; i < lodgroup.lodCount; i++)
			{
				// Only renderer 0 of each level is tested, so every level needs at least one
				// renderer.
				if(lods[i].renderers[0].isVisible)
				{
					return i;
				}
			}
			//Not visible at all
			return -1;
		}
		
	}
