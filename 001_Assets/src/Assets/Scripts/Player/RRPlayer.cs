/*
 * Builds and manages one local or networked player's rider on a bike, including HUD, cameras,
 * stats, starting weapons and input routing, through a layered lifecycle. RRInitializePlayer runs
 * once per session, RRInitializeForScene and RRTeardownScene wrap each scene, and
 * RRActuatePlayer/RRDeactuatePlayer wrap active gameplay. Each layer sets its own flag, so
 * repeated calls return early. The initializer also subscribes to overseer gameplay start and end
 * events, and RRTeardownPlayer removes those handlers. Static helpers scan
 * RRGameMode.Current.Players for free joysticks and living players.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;
using System.Collections.Generic;
using UnityEngine;

using Rand = UnityEngine.Random;

/// <summary>
/// Stats, input, and other controls over player-specific attributes like cash, experience, and other custom skill-specific accomplishments
/// </summary>
public class RRPlayer{
	/// <summary>
	/// Guards RRInitializePlayer and RRTeardownPlayer so each runs at most once per cycle;
	/// SetInputSource also checks it before touching the actor.
	/// </summary>
	public bool IsRRInitialized { get; private set; }
	/// <summary>Player index, for synchronous accessing which player is which</summary>
	public int playerIndex;
	/// <summary>
	/// Instantiated clone owned by this player and kept across scene loads; RRTeardownPlayer
	/// destroys its GameObject.
	/// </summary>
	public RRActor actor;
	public PlayerStats stats;
	public PlayerHealthTracker health;
	public RRCamera rrCamera;
	public PlayerCameraPivot cameraPivot;
	public AudioListener audioListener;
	public RRHUD rrHUD;
	public Camera hudCamera;
	public RRPostMissionHUD postMissionHUD;
	/// <summary>
	/// When set, this is wrapped into a one-element variant array on the actor before the
	/// participant initializes.
	/// </summary>
	public RRBikeAttributes bikePrefab;
	public RRRiderAttributes riderPrefab;
	public Helmet helmetPrefab;
	/// <summary>
	/// Changed to AI during initialization when the debug autopilot flag for this player index is
	/// on.
	/// </summary>
	public InputSource inputSource = InputSource.MouseAndKeyboard;

	public RRJetBike jetBike;

	/// <summary>
	/// Profiles that skip skill-tree ranks, save-based starting weapon upgrades and jump-jet ranks.
	/// It is filled inside RRInitializePlayer, so a teardown and re-init appends the same entries
	/// again; Contains still gives the same answers.
	/// </summary>
	public List<RRRiderAttributes.PlayerProfile > RiderNamesWithNoSkills = new List<RRRiderAttributes.PlayerProfile>();

	/// <summary>
	/// Unique weapon names this player has picked up, kept unique by NotifyPlayerWeaponWasAcquired
	/// and read by HasAcquiredWeaponInGroup.
	/// </summary>
	List<string> weaponsAcquiredNames = new List<string>();

	/// <summary>
	/// Applies per-profile stat changes to the actor. It is called after the skill tree has raised
	/// the stats, so multipliers scale the boosted values; for example, 120 max health times 0.75
	/// gives 90. Profiles with no case are left unchanged.
	/// </summary>
	void initializeUniqueSettingsForCampaignRider() {
		switch(riderPrefab.playerProfile) {
			// Taz
			case RRRiderAttributes.PlayerProfile.VANILLA_0:
				break;
			// Santa rides a jet bike
			case RRRiderAttributes.PlayerProfile.SANTA:
				// This profile is the only one given a jet bike component, which is added to the
				// actor and initialized against it here.
				actor.hasJetBike = true;
				jetBike = actor.gameObject.AddComponent<RRJetBike>();
				actor.jetBike = jetBike;
				jetBike.RRInitialize(actor);
				// Rounding after each multiply keeps max values whole, e.g. 110 * 0.75 = 82.5,
				// which rounds to 82.
				actor.actorStats.currentMaxHealth *= 0.75f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.actualMaxNitro *= 0.35f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				break;
			// Kendall
			case RRRiderAttributes.PlayerProfile.VANILLA_1:
				actor.actorStats.currentMaxHealth *= 1.25f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.actualMaxNitro *= 0.75f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				actor.actorStats.CurrentNitro = actor.actorStats.actualMaxNitro; // Don't want player to be low on nitro when starting the mission.
				actor.actorStats.currentCritChargeRate *= 1.15f;
				break;
			// Vash
			case RRRiderAttributes.PlayerProfile.VANILLA_2:
				actor.actorStats.currentMaxHealth *= 0.5f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.actualMaxNitro *= 1.15f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				actor.actorStats.CurrentNitro = actor.actorStats.actualMaxNitro;
				actor.actorStats.MoneyGainMultiplier += 0.5f;
				actor.actorStats.ExperienceMultiplier += 0.25f;
				break;
			// Ozzie
			case RRRiderAttributes.PlayerProfile.VANILLA_3:
				actor.actorStats.currentMaxHealth *= 0.75f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.currentCritChargeRate *= 0.5f;
				break;
			// Max
			case RRRiderAttributes.PlayerProfile.NO_GUNS:
				actor.actorStats.actualMaxNitro *= 1.15f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				actor.actorStats.CurrentNitro = actor.actorStats.actualMaxNitro;
				break;
			// Mallory
			case RRRiderAttributes.PlayerProfile.STUN_MAN:
				actor.actorStats.currentMaxHealth *= 0.8f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.CurrentNitro = actor.actorStats.actualMaxNitro;
				actor.actorStats.currentCritChargeRate += 0.4f;
				actor.actorStats.currentCritDamageMultiplier += 0.5f;
				break;
			// One health man for his challenge
			case RRRiderAttributes.PlayerProfile.ONE_HEALTH_GROWING:
				// Fixed values such as 25 or 500 replace the max health outright, which discards
				// any skill-tree health bonus applied earlier.
				actor.actorStats.currentMaxHealth = 25;
				break;
			// Shovel Knight
			case RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT:
				actor.actorStats.currentMaxHealth *= 0.75f;
				// These resistances are added rather than multiplied, so -0.15 lowers crash
				// resistance by a flat amount.
				actor.actorStats.crashDmgResistance += -.15f;
				actor.actorStats.combatDmgResistance += .1f;
				break;
			// Mike
			case RRRiderAttributes.PlayerProfile.CRY_BABY_ONE_ARM:
				actor.actorStats.currentMaxHealth *= 0.75f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.actualMaxNitro *= 0.8f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				actor.actorStats.currentAttackDamageMultiplier *= 1.25f;
				break;
			// Jack
			case RRRiderAttributes.PlayerProfile.NO_DROPS_MAN:
				actor.actorStats.currentMaxHealth *= 0.95f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.actualMaxNitro *= 0.95f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				break;
			// Irene
			case RRRiderAttributes.PlayerProfile.HALLOWEEN:
				actor.actorStats.currentMaxHealth *= 1.35f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.actualMaxNitro *= 1.15f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				break;
			// No skill tree guy
			case RRRiderAttributes.PlayerProfile.NO_SKILL_TREE:
				actor.actorStats.currentMaxHealth *= 1.25f;
				actor.actorStats.currentMaxHealth = Mathf.Round(actor.actorStats.currentMaxHealth);
				actor.actorStats.actualMaxNitro *= 1.15f;
				actor.actorStats.actualMaxNitro = Mathf.Round(actor.actorStats.actualMaxNitro);
				actor.actorStats.currentCritChargeRate += 0.25f;
				break;
			case RRRiderAttributes.PlayerProfile.ONLY_GUNS:
				break;
			case RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN:
				actor.actorStats.currentMaxHealth = 500;
				break;
			case RRRiderAttributes.PlayerProfile.NO_HEALTH:
				actor.actorStats.currentMaxHealth = 25;
				break;
			case RRRiderAttributes.PlayerProfile.INFINITE_NITRO_AND_JUMP:
				actor.actorStats.currentMaxHealth *= 0.4f;
				// Flags are set on the bike instead of stats; the matching jump-jet setup further
				// down gives this profile 999 fuel.
				actor.Bike.bikeHasInfiniteNitro = true;
				actor.Bike.infiniteJumpJetsForBike = true;
				break;
		}
	}

	/// <summary>
	/// Order matters here: the actor is created, the controller input is set, and the participant
	/// initializes before stats exist. Skill ranks are then applied, profile modifiers follow,
	/// health and nitro are filled, and crash-restore values overwrite them last. Weapons are
	/// resolved before the weapon-select script builds its inventory. It returns true in every
	/// path.
	/// </summary>
	public bool RRInitializePlayer(RRActor actorPrefab, int playerIndex) {
		if(IsRRInitialized) {
			return true;
		}

		// Riders that don't get skill tree bonuses
		RiderNamesWithNoSkills.Add(RRRiderAttributes.PlayerProfile.NO_SKILL_TREE);
		// Every profile added here also skips the skill-tree loop, the save-driven weapon upgrades
		// and extras, and rank-based jump jets.
		RiderNamesWithNoSkills.Add(RRRiderAttributes.PlayerProfile.HALLOWEEN);
		RiderNamesWithNoSkills.Add(RRRiderAttributes.PlayerProfile.NO_DROPS_MAN);
		RiderNamesWithNoSkills.Add(RRRiderAttributes.PlayerProfile.ONE_HEALTH_GROWING);
		RiderNamesWithNoSkills.Add(RRRiderAttributes.PlayerProfile.ONLY_GUNS);
		RiderNamesWithNoSkills.Add(RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN);
		RiderNamesWithNoSkills.Add(RRRiderAttributes.PlayerProfile.NO_HEALTH);

		this.playerIndex = playerIndex;
		

		/// Instantiate the Player Prefab with its child objects, which has the RRActor script attached
		actor = (RRActor)Object.Instantiate(actorPrefab);
		// The name carries the player index, e.g. index 2 gives "RRActor_P2".
		actor.gameObject.name = string.Format("RRActor_P{0}", playerIndex);

		// Tag changed to player. Coding it here instead of on actor to ensure zero accidental tagging by inheriting anything.
		actor.GetOrAddComponent<TAGPlayer>();
		// Passing the component makes the engine keep its root GameObject, so the child HUD
		// canvases and HUD camera survive scene loads with it.
		Object.DontDestroyOnLoad(actor); //We want to keep this persistent as long as the application (RR) runs		

		// Inform the actor of the player's desired bike and rider setup
		// Leave this as an expandable array for future variants
		if (bikePrefab != null) {
			// If no bike or rider prefab is set, the variant arrays on the actor prefab are left
			// as they are.
			actor.motorcycleVariantsPrefabs = new[] { bikePrefab };
		}
		if (riderPrefab != null) {
			actor.riderVariantsPrefabs = new[] { riderPrefab };
			actor.helmetVariantsPrefabs = new[] { helmetPrefab };
		}

		// Check if this player is AI
		switch(playerIndex) {
			// Only indices 0 to 3 are mapped to debug flags; any other index keeps the prefab's
			// isAutopilotPlayer value.
			case 0:
				actor.isAutopilotPlayer = RRDebug.Player1Autopilot;
				break;
			case 1:
				actor.isAutopilotPlayer = RRDebug.Player2Autopilot;
				break;
			case 2:
				actor.isAutopilotPlayer = RRDebug.Player3Autopilot;
				break;
			case 3:
				actor.isAutopilotPlayer = RRDebug.Player4Autopilot;
				break;
		}
		// Must run before SetInputSource on the controller so an autopilot player is driven by AI
		// instead of a device.
		if(actor.isAutopilotPlayer) {
			inputSource = InputSource.AI;
		}

		actor.ActorController.SetInputSource(inputSource); // Happens to be after AI check because of autopilot mode
		actor.RRInitializeParticipant(this);
		actor.participantName = actor.RiderAttributes.Name;

		if(playerIndex == 0) {
			/// Set up the Listener for the first player
			audioListener = actor.RiderAttributes.gameObject.AddComponent<AudioListener>();
			audioListener.enabled = false;

			// This is shared manager state that each player's initializer overwrites, so the last
			// player initialized decides it; any index above 0 turns impact pauses off for split
			// screen.
			BradaNo.Tools.Manager<ImpactEffectsManager>.Instance.skipImpactPauseBecauseSplitscreen = false;
		}
		else {
			BradaNo.Tools.Manager<ImpactEffectsManager>.Instance.skipImpactPauseBecauseSplitscreen = true;
		}

		// Set up the stats
		health = (PlayerHealthTracker)actor.HealthTracker;
		// The casts assume the actor's tracker and stats are the player variants and throw
		// otherwise.
		health.RRInitializeHealthTracker(actor);
		stats = (PlayerStats)actor.actorStats;
		stats.RRInitialize(this);

		/// Set up the HUD
		Canvas hudInstance = Object.Instantiate(actor.UnchangingElements.HUDcanvasPrefab);
		// Screen-space-camera mode lets the canvas be drawn by the dedicated HUD camera, whose
		// rect later matches this player's split-screen viewport.
		hudInstance.renderMode = RenderMode.ScreenSpaceCamera;
		hudInstance.transform.SetParent(this.actor.transform);
		rrHUD = hudInstance.GetComponent<RRHUD>();
		rrHUD.RRInitializeHUD(this);

		/// Set up the HUD camera
		GameObject hudCameraGO = new GameObject("HUDCamera");
		hudCamera = hudCameraGO.AddComponent<Camera>();
		hudCamera.transform.parent = this.actor.transform;
		// Clearing only depth lets the HUD draw on top of the world camera's image, and the
		// culling mask restricts it to UI layers.
		hudCamera.clearFlags = CameraClearFlags.Depth;
		hudCamera.cullingMask = rrHUD.UI_Layers;
		hudCamera.orthographic = true;
		// The far plane must reach past the canvas plane or the HUD gets clipped; with a plane
		// distance of 100, the far plane is 110.
		hudCamera.farClipPlane = hudInstance.planeDistance + 10f; // Drawn at planeDistance away from camera
		hudInstance.worldCamera = hudCamera;

		/// Post Mission HUD
		Canvas postMissionHUDinstance = Object.Instantiate(actor.UnchangingElements.supplementalPostMissionHUDcanvasPrefab);
		postMissionHUDinstance.renderMode = RenderMode.ScreenSpaceCamera;
		postMissionHUDinstance.transform.SetParent(this.actor.transform);
		postMissionHUDinstance.worldCamera = hudCamera;
		// The post-mission canvas shares the HUD camera but starts disabled.
		postMissionHUDinstance.enabled = false;
		postMissionHUD = postMissionHUDinstance.GetComponent<RRPostMissionHUD>();
		postMissionHUD.AssociatedActor = actor;

		// A null game mode is treated as using the skill tree.
		if(RRGameMode.Current == null || RRGameMode.Current.UseSkillTree) {
			if(!RiderNamesWithNoSkills.Contains(riderPrefab.playerProfile)) {
				var skillTreeItems = Manager<RROverseer>.Instance.SkillTreeData.SkillTreeItems;
				for(int i = 0; i < skillTreeItems.Count; i++) {
					SkillTreeBase rootNode = skillTreeItems[i];
					// Each rank repeats add-and-apply once, so rank 3 calls both methods three
					// times, and rank 0 is skipped.
					if(rootNode.CurrentSkillRank > 0) {
						// Loop through all the ranks to apply their skill values
						for(int rank = 0; rank != rootNode.CurrentSkillRank; rank++) {
							rootNode.AddSkillToPlayer(this);
							rootNode.ApplySkillToPlayer();
						}
					}
				}
			}

			// Carries part of the XP from the last death into the run, rounded up: 250 XP * 0.4 =
			// 100. Excluded profiles still get this.
			stats.currentXP = Mathf.CeilToInt(SavedDataManager.CurrentProfile.CurrentSave.amountOfXPAtDeath * stats.AmountOfXPToKeepWhenRestartingMultiplier);
		}

		// Profile modifiers apply only offline; online actors keep their skill-adjusted stats.
		if(!OnlineMultiplayerController.onlineModeOn) {
			initializeUniqueSettingsForCampaignRider();
		}

		// Gain bonuses from vehicle and rider altering RRPlayer stats
		health.SetCurrentHealth(stats.currentMaxHealth);
		stats.CurrentNitro = stats.actualMaxNitro;

		/// Camera Pivot Setup
		cameraPivot = actor.UnchangingElements.myCameraPivot;

		// Campaign Mode. If we've saved our state, load it up.
		CampaignState tempCampState = SavedDataManager.CurrentProfileSave.crashRestoreState;
		if(tempCampState != null && RRGameMode.Current is RRGameMode_CampaignNormal && tempCampState.playerStates != null && tempCampState.playerStates.Length > 0) {
			// There's an edge case where the player has a greater playerIndex than the save state array provides.
			PlayerState tempThisPlayerState = playerIndex < tempCampState.playerStates.Length ? tempCampState.playerStates[playerIndex] : tempCampState.playerStates[0];
			// Max health is restored before current health so the saved health fits within the
			// restored cap.
			stats.currentMaxHealth = tempThisPlayerState.playerMaxHealth;
			health.SetCurrentHealth(tempThisPlayerState.playerHealth);
			stats.CurrentNitro = tempThisPlayerState.playerNitro;
			stats.currentMoney = tempThisPlayerState.playerCash;
			stats.currentXP = tempThisPlayerState.playerXP;
		}

		if(RRGameMode.Current == null || RRGameMode.Current.UseSkillTree) {
			if(!RRDebug.IgnoreGameModeStartingWeapons) {
				var startingWeapons = Manager<RROverseer>.Instance.SkillTreeData.StartingWeaponPrefabs;

				// The rider's base weapons always come from the profile switch; later steps only
				// swap or append.
				var startingWeaponsList = this.AssignCharacterSpecificWeapons();

				if(!RiderNamesWithNoSkills.Contains(riderPrefab.playerProfile)) {
					// Upgrades swap each basic weapon for a stronger one, appended at the end, so
					// a base list of Pipe, BroomHandle becomes NailBat, Shovel.
					if(SavedDataManager.CurrentProfile.CurrentSave.startWithBasicWeapon) {
						if(startingWeaponsList.Contains(startingWeapons.Wrench)) {
							startingWeaponsList.Remove(startingWeapons.Wrench);
							startingWeaponsList.Add(startingWeapons.WarHammer);
						}
						if(startingWeaponsList.Contains(startingWeapons.Pipe)) {
							startingWeaponsList.Remove(startingWeapons.Pipe);
							startingWeaponsList.Add(startingWeapons.NailBat);
						}
						if(startingWeaponsList.Contains(startingWeapons.BroomHandle)) {
							startingWeaponsList.Remove(startingWeapons.BroomHandle);
							startingWeaponsList.Add(startingWeapons.Shovel);
						}
					}

					// Gun, standards.
					if(SavedDataManager.CurrentProfile.CurrentSave.startWithGun && riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.NO_GUNS && riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT && riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SANTA) {
						// At most one gun is added: Magnum when two-star guns are unlocked,
						// otherwise NineMM.
						if(SavedDataManager.CurrentProfile.CurrentSave.unlockTwoStarGuns) {
							startingWeaponsList.Add(startingWeapons.Magnum);
						}
						else {
							startingWeaponsList.Add(startingWeapons.NineMM);
						}
					}

					// These extras skip the jet-bike profile regardless of the save flags.
					if(SavedDataManager.CurrentProfile.CurrentSave.startWithSword && riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SANTA)
						startingWeaponsList.Add(startingWeapons.ShortSword);

					if(SavedDataManager.CurrentProfile.CurrentSave.startwithC4Rank > 0 && riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.SANTA)
						startingWeaponsList.Add(startingWeapons.C4);
				}

				// Assigned only when the skill tree is on and the debug override is off; otherwise
				// the actor keeps its existing startingWeapons.
				actor.startingWeapons = startingWeaponsList.ToArray();
			}
		}

		// Runs in every mode and builds the inventory from whatever startingWeapons the actor
		// holds now.
		actor.UnchangingElements.myWeaponSelectScript.SetupStartingWeaponsForPlayerActor();

		/// AI Setup
		if(OnlineMultiplayerController.onlineModeOn && actor.IsOnlineAI) {
			// Online AI, do nothing just yet here
		}
		else if(!actor.isAutopilotPlayer) { // Not AI
			// Human-controlled actors do not need the AI detection zones or the avoidance trigger,
			// so those objects are destroyed. Online AI and autopilot actors keep them.
			MonoBehaviour.Destroy(actor.UnchangingElements.myWeaponSelectScript.DetectZoneForAIProjectileWeapons.gameObject);
			MonoBehaviour.Destroy(actor.UnchangingElements.myMeleeCombatScript.meleeRangeDetectionScript.gameObject);
			MonoBehaviour.Destroy(actor.UnchangingElements.myAIBikeController.collisionAvoidanceTriggerBox);
		}

		// Setup variant riders supplemental stats and items
		if(riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.INFINITE_NITRO_AND_JUMP) {
			// This profile always gets jump jets with effectively unlimited fuel, regardless of
			// rank.
			JumpJetsScript currentJumpJets = MonoBehaviour.Instantiate(BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.JumpJetsPrefab);
			currentJumpJets.SetupJumpJets(actor);

			/// Set up the jump jet manager
			actor.jumpJets = currentJumpJets;
			actor.jumpJets.RRActuate();
			// Fuel is reset to zero before it is added, so the end value is exactly the amount
			// given.
			actor.jumpJets.ResetJumpJetFuel(0f);
			actor.jumpJets.AddToJumpJetFuel(999);
		}
		else if(SavedDataManager.CurrentProfileSave.startWithJumpJetRank > 0
			&& !RiderNamesWithNoSkills.Contains(riderPrefab.playerProfile)) {
			// Jump jets from a saved rank are given only to profiles outside the no-skill list.
			JumpJetsScript currentJumpJets = MonoBehaviour.Instantiate(BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.JumpJetsPrefab);
			currentJumpJets.SetupJumpJets(actor);

			/// Set up the jump jet manager
			actor.jumpJets = currentJumpJets;
			actor.jumpJets.RRActuate();
			actor.jumpJets.ResetJumpJetFuel(0f);

			// Each rank gives 25 fuel, rounded up: rank 3 gives 75.
			actor.jumpJets.AddToJumpJetFuel(Mathf.CeilToInt(SavedDataManager.CurrentProfileSave.startWithJumpJetRank * 25f));
		}

		// Subscribing on the static events keeps this player reachable through them until
		// RRTeardownPlayer unsubscribes.
		RROverseer.GameplayModeStartingAction += GameplayModeStartingHandler;
		RROverseer.GameplayModeEndingAction += GameplayModeEndingHandler;

		// The flag is set only after every step succeeds; an exception earlier leaves the player
		// uninitialized, so a later call would repeat the work.
		IsRRInitialized = true;
		return true;
	}

	/// <summary>
	/// Returns a new list of the rider profile's base weapons, so callers can change it freely.
	/// Unlisted profiles get the Pipe.
	/// </summary>
	public List<WeaponBase> AssignCharacterSpecificWeapons() {
		var startingWeaponsList = new List<WeaponBase>();
		var startingWeapons = Manager<RROverseer>.Instance.SkillTreeData.StartingWeaponPrefabs;

		// Needs riderPrefab to be set; a null prefab throws here.
		switch(riderPrefab.playerProfile) {
			// Taz
			case RRRiderAttributes.PlayerProfile.VANILLA_0:
				startingWeaponsList.Add(startingWeapons.Pipe);
				startingWeaponsList.Add(startingWeapons.BroomHandle);
				break;
			// Vash 
			case RRRiderAttributes.PlayerProfile.VANILLA_2:
				startingWeaponsList.Add(startingWeapons.Wrench);
				startingWeaponsList.Add(startingWeapons.BroomHandle);
				break;
			// Kendall
			case RRRiderAttributes.PlayerProfile.VANILLA_1:
				startingWeaponsList.Add(startingWeapons.BroomHandle);
				break;
			// Ozzie
			case RRRiderAttributes.PlayerProfile.VANILLA_3:
				startingWeaponsList.Add(startingWeapons.Wrench);
				break;
			// Max 
			case RRRiderAttributes.PlayerProfile.NO_GUNS:
				startingWeaponsList.Add(startingWeapons.Pipe);
				startingWeaponsList.Add(startingWeapons.Wrench);
				startingWeaponsList.Add(startingWeapons.BroomHandle);
				break;
			// Mallory 
			case RRRiderAttributes.PlayerProfile.STUN_MAN:
				startingWeaponsList.Add(startingWeapons.Pipe);
				break;
			// One health hard mode
			case RRRiderAttributes.PlayerProfile.ONE_HEALTH_GROWING:
				startingWeaponsList.Add(startingWeapons.Pipe);
				break;
			// Shovel Knight
			case RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT:
				startingWeaponsList.Add(startingWeapons.ShovelKnightShovel);
				break;
			// Mike
			case RRRiderAttributes.PlayerProfile.CRY_BABY_ONE_ARM:
				startingWeaponsList.Add(startingWeapons.Pipe);
				break;
			// Irene
			case RRRiderAttributes.PlayerProfile.HALLOWEEN:
				startingWeaponsList.Add(startingWeapons.HalloweenSword);
				startingWeaponsList.Add(startingWeapons.Pipe);
				break;
			// Santa
			case RRRiderAttributes.PlayerProfile.SANTA:
				startingWeaponsList.Add(startingWeapons.CandyCane);
				break;
			case RRRiderAttributes.PlayerProfile.NO_SKILL_TREE:
				startingWeaponsList.Add(startingWeapons.Pipe);
				startingWeaponsList.Add(startingWeapons.Wrench);
				startingWeaponsList.Add(startingWeapons.BroomHandle);
				break;
			case RRRiderAttributes.PlayerProfile.ONLY_GUNS:
				startingWeaponsList.Add(startingWeapons.WeakPistolInfiniteAmmo);
				break;
			case RRRiderAttributes.PlayerProfile.NO_HEALTH:
				startingWeaponsList.Add(startingWeapons.BroomHandle);
				startingWeaponsList.Add(startingWeapons.Pipe);
				startingWeaponsList.Add(startingWeapons.Wrench);
				break;
			case RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN:
				startingWeaponsList.Add(startingWeapons.BroomHandle);
				startingWeaponsList.Add(startingWeapons.Pipe);
				startingWeaponsList.Add(startingWeapons.Wrench);
				break;
			// Jack
			case RRRiderAttributes.PlayerProfile.NO_DROPS_MAN:
				startingWeaponsList.Add(startingWeapons.Machette);
				startingWeaponsList.Add(startingWeapons.Pipe);
				startingWeaponsList.Add(startingWeapons.Wrench);
				break;
			case RRRiderAttributes.PlayerProfile.INFINITE_NITRO_AND_JUMP:
				startingWeaponsList.Add(startingWeapons.GrapplingHook);
				startingWeaponsList.Add(startingWeapons.Wrench);
				startingWeaponsList.Add(startingWeapons.Pipe);
				break;
			default:
				startingWeaponsList.Add(startingWeapons.Pipe);
				break;
		}

		return startingWeaponsList;
	}

	/// <summary>
	/// Undoes the initializer: it unsubscribes the events, tears down the HUD, health, stats and
	/// participant, then destroys the actor GameObject and every child parented under it.
	/// </summary>
	public bool RRTeardownPlayer() {
		if(!IsRRInitialized) {
			return true;
		}

		// These handlers must be removed before the actor is destroyed, or a later gameplay event
		// would call into destroyed HUD and actor objects.
		RROverseer.GameplayModeStartingAction -= GameplayModeStartingHandler;
		RROverseer.GameplayModeEndingAction -= GameplayModeEndingHandler;

		rrHUD.RRTeardownHUD();

		health.RRTeardownHealthTracker();

		stats.RRTeardown();

		actor.RRTeardownParticipant();
		// Scene-level state must already be torn down, because the camera pivot and HUD children
		// go away with this GameObject.
		Object.Destroy(actor.gameObject);

		// Reset Last Weapon Inventory Index
		LastWeaponInventoryIndex = 0;

		IsRRInitialized = false;
		return true;
	}

	/// <summary>
	/// Tracks the per-scene layer, which sits between session initialization and actuation.
	/// </summary>
	public bool IsRRInitializedForScene { get; private set; }

	/// <summary>
	/// Needs RRInitializePlayer first, since it uses the actor, HUD, stats and camera pivot set up
	/// there. Offline, RRGameMode.Current must be non-null because it reads the current mission and
	/// the player list.
	/// </summary>
	public bool RRInitializeForScene(RRCamera rrCameraPrefab) {
		if(IsRRInitializedForScene) {
			return true;
		}

		if(!OnlineMultiplayerController.onlineModeOn) {
			// Offline, each player gets the mission start speed and the progress icon at its own
			// playerIndex in the HUD array.
			actor.SpeedOnActuation = RRGameMode.Current.CurrentMission.PlayersStartingSpeed;
			actor.RRInitializeParticipantForScene();

			actor.progressBarIconAlive = rrHUD.progressBarPlayerIcons[playerIndex];
			actor.ForceAliveBarIcon();
		}
		else {
			actor.RRInitializeParticipantForScene();

			// Online, every actor shares the controller's single alive icon.
			actor.progressBarIconAlive = OnlineMultiplayerController.Instance.progressBarIconAlive;
		}

		// The player should not be knocked off their bike when starting a scene
		if(actor.Bike.IsKnockedOffBike && actor.HealthTracker.isAlive && !OnlineMultiplayerController.onlineModeOn) {
			// Only a living offline rider is put back on the bike; dead riders and online actors
			// stay as they are.
			PDLogger.Log(actor, "Player started scene knocked off his bike. Putting him back on");
			actor.Bike.RespawnIfKnockedOffBikeBeforeSceneTransition();
		}

		// divide the player camera screen space up into player count rectangles and put the players in them
		int playerCount;
		// Offline, every local player gets a camera whose viewport is one of playerCount
		// split-screen rectangles.
		if(!OnlineMultiplayerController.onlineModeOn) {
			playerCount = RRGameMode.Current.Players.Count;
			rrCamera = Object.Instantiate(rrCameraPrefab);
			rrCamera.RRInitializeCamera(this, playerIndex, playerCount);
			cameraPivot.RRActuateCamPivot(this);
		}
		else {
			// Online, only the actor this machine controls gets a camera; remote actors keep a
			// null rrCamera.
			playerCount = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Count;
			if(actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
				rrCamera = Object.Instantiate(rrCameraPrefab);
				rrCamera.RRInitializeCamera(this, playerIndex, playerCount);
				cameraPivot.RRActuateCamPivot(this);
			}
		}

		/// Ensure the player starts the mission with a weapon selection
		actor.UnchangingElements.myWeaponSelectScript.SelectWeaponToStartMissionWith();

		// The same condition as the camera setup, so rrCamera is not null here when the HUD copies
		// its viewport rect.
		if(!OnlineMultiplayerController.onlineModeOn || actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
			// set hud
			hudCamera.rect = rrCamera.Camera.rect;
			rrHUD.RRInitializeHUDForScene();
		}

		// Adds 35% of max nitro on top of the current amount, so 100 max gives 35 extra.
		if(stats.startWithFullNitroTreeAbility) {
			stats.AddToNitro(stats.actualMaxNitro * .35f);
		}

		IsRRInitializedForScene = true;
		return true;
	}


	/// <summary>
	/// Clears the per-mission bonuses and scene-level objects. rrCamera may be null for networked
	/// remote actors, so that branch is skipped.
	/// </summary>
	public bool RRTeardownScene() {
		if(!IsRRInitializedForScene) {
			return true;
		}
		stats.hasDoubleCashThisMission = false;
		stats.hasDoubleDamageThisMission = false;
		stats.hasTrafficIsOnYourTeamThisMission = false;

		actor.RRTeardownParticipantForScene();
		cameraPivot.RRDeactuateCamPivot();
		if(rrCamera != null) {
			rrCamera.RRTeardown();
		}
		rrHUD.RRTeardownHUDForScene();

		IsRRInitializedForScene = false;
		return true;
	}

	public bool IsRRActuated { get; private set; }

	/// <summary>
	/// Starts active gameplay for the participant, HUD and health tracker in that order; the flag
	/// makes repeat calls no-ops.
	/// </summary>
	public bool RRActuatePlayer() {
		if(IsRRActuated) {
			return true;
		}

		actor.RRActuateParticipant();
		rrHUD.RRActuateHUD();
		health.RRActuateHealthTracker();

		IsRRActuated = true;
		return true;
	}

	/// <summary>
	/// Stops the bike dead before the participant deactivates, so it does not coast or keep skid
	/// and ground effects running.
	/// </summary>
	public bool RRDeactuatePlayer() {
		if(!IsRRActuated) {
			return true;
		}

		rrHUD.RRDeactuateHUD();

		actor.Bike.Rigidbody.velocity = Vector3.zero;
		actor.Bike.SetHighBrakeTorqueAndLowSidewaysFrictionBecauseMovingSlowly();
		actor.Bike.StopAllSkidmarksAndGroundEffects();

		actor.RRDeactuateParticipant();
		health.RRDeactuateHealthTracker();

		IsRRActuated = false;
		return true;
	}

	/// <summary>
	/// Gameplay-start handler: remote network actors are ignored. Only player 0 has an audio
	/// listener, created disabled, and it is turned on here.
	/// </summary>
	void GameplayModeStartingHandler() {
		if(OnlineMultiplayerController.onlineModeOn && actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) {
			return;
		}

		if(audioListener != null) {
			audioListener.enabled = true;
		}

		// Fades the HUD in over 0.2 seconds.
		rrHUD.FadeInOrOutMainCanvasGroup(true, 0.2f);
	}

	/// <summary>
	/// Mirrors the start handler: it turns the listener off and fades the HUD out over 0.2 seconds.
	/// </summary>
	void GameplayModeEndingHandler() {
		if(OnlineMultiplayerController.onlineModeOn && actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) {
			return;
		}

		// Turn this off in case a listener is on another camera object
		if(audioListener != null) {
			audioListener.enabled = false;
		}
		rrHUD.FadeInOrOutMainCanvasGroup(false, 0.2f);
	}

	/// <summary>
	/// Reset to 0 by RRTeardownPlayer.
	/// </summary>
	public int LastWeaponInventoryIndex { get; set; }

	/// <summary>
	/// Reports whether any of three joystick sources, starting at Joystick1, is not held by a
	/// player. It relies on those enum values being consecutive; with players on Joystick1 and
	/// Joystick2, the third is free, so it returns true.
	/// </summary>
	public static bool IsUnusedJoystickAvailable() {
		/// Joysticks are not shared out when playing online
		if(OnlineMultiplayerController.onlineModeOn) {
			return false;
		}

		var players = RRGameMode.Current.Players;

		// The numeric enum value is used so the loop can step to the next joystick by adding one.
		var firstJoystickIndexEnumValue = (int)InputSource.Joystick1;

		for(int joystickIndexEnumValue = firstJoystickIndexEnumValue, i = 0; i < 3; joystickIndexEnumValue++, i++) {
			bool isUsed = false;
			for(int j = 0; j < players.Count; j++) {
				if((int)players[j].inputSource == joystickIndexEnumValue) {
					isUsed = true;
				}
			}

			// Returns on the first free joystick; if all three are taken, it falls through to
			// false.
			if(!isUsed) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Needs RRGameMode.Current and each player's health tracker; with an empty player list it
	/// returns false.
	/// </summary>
	public static bool IsAtLeastOnePlayerAlive() {
		var players = RRGameMode.Current.Players;

		for(int i = 0; i < players.Count; i++) {
			if(players[i].health.isAlive) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Counts players whose tracker is alive; with no players it returns 0.
	/// </summary>
	public static int GetNumberOfLivingPlayers() {
		var players = RRGameMode.Current.Players;

		int livingPlayersCount = 0;
		for(int i = 0; i < players.Count; i++) {
			if(players[i].health.isAlive) {
				++livingPlayersCount;
			}
		}
		return livingPlayersCount;
	}

	/// <summary>
	/// Picks an input source for a control method. Mouse and keyboard are set directly. For
	/// joysticks, it searches connected online providers, falls back to Joystick1 with no game
	/// mode, or otherwise takes the first of three joysticks no other player holds. Unknown methods
	/// log an error and return.
	/// </summary>
	public void SetControlMethod(ControlMethod controlMethod) {
		switch(controlMethod) {
			case ControlMethod.MouseAndKeyboard:
				SetInputSource(InputSource.MouseAndKeyboard);
				return;
			case ControlMethod.Joystick:
				if(OnlineMultiplayerController.onlineModeOn) {
					for(int i = 0; i < GUIInputManager.AllInput.Count; ++i) {
						var p = GUIInputManager.AllInput[i].provider;
						if(p.IsConnected) {
							// A provider matches when its source is the local actor's current one,
							// or when the local actor is on mouse and keyboard.
							bool isThisOurSceneLocalActorControlOption = (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.inputSource == GUIInputManager.AllInput[i].source);

							// Use this input if it is the local actor's own source, or if the local actor is on keyboard and mouse
							if(isThisOurSceneLocalActorControlOption || OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.inputSource == InputSource.MouseAndKeyboard) {
								// The loop keeps going after a match, so the last matching
								// connected provider decides the source.
								SetInputSource(GUIInputManager.AllInput[i].source);
							}
						}
					}
				}
				else if(RRGameMode.Current == null) {
					SetInputSource(InputSource.Joystick1);
				}
				else {
					var players = RRGameMode.Current.Players;
					var joystick1Enum = (int)InputSource.Joystick1;
					for(int joystickEnum = joystick1Enum, i = 0; i < 3; joystickEnum++, ++i) {
						bool joystickAvailable = true;
						for(int j = 0; j < players.Count; j++) {
							// This player's own source is skipped, so selecting joystick again
							// keeps a joystick it already holds.
							if(ReferenceEquals(players[j], this)) {
								continue;
							}
							if((int)players[j].inputSource == joystickEnum) {
								joystickAvailable = false;
							}
						}

						int joystickIndex = joystickEnum - joystick1Enum;

						// Taking the first free joystick means that if players 0 and 2 hold
						// Joystick1 and Joystick2, this player gets the third.
						if(joystickAvailable) {
							SetInputSource((InputSource)joystickEnum);
							return;
						}
					}
				}

				break;
			default:
				PDLogger.LogErrorFormat("Unimplemented {0}: {1}", controlMethod.GetType(), controlMethod);
				return;
		}

		// Reached when a joystick branch leaves the switch by break rather than return.
		PDLogger.LogWarning("Unable to find an available controller for player: " + actor.name);
	}

	public void SetInputSource(InputSource inputSource) {
		this.inputSource = inputSource;
		// Before initialization only the field is stored; RRInitializePlayer passes it to the
		// controller later. Online, the actor must already exist because it is used at once.
		if(IsRRInitialized || OnlineMultiplayerController.onlineModeOn) {
			actor.ActorController.SetInputSource(inputSource);
			rrHUD.UpdateWeaponsInventoryDisplay(actor.UnchangingElements.myWeaponSelectScript.IDofWeaponListCurrentlySelected); // since using right shoulder on gamepad can change the inventory display
		}
	}

	// Resurrect player!
	public void Resurrect() {
		if(!health.isAlive) {
			// Only dead players are revived; calling it on a living player does nothing.
			health.isAlive = true;
			// Start the player with a portion of their max health back
			health.AddToCurrentHealth(stats.currentMaxHealth * .3f);

			// Respawn their helmet if they had it
			if(actor.helmet != null) {
				actor.RespawnHelmetForPlayerOnRevive();
			}
			else {
				actor.RiderAttributes.mainHeadCollider.enabled = true;
			}

			// If the player died with a knocked off bike, respawn it so that they don't die without everything re-enabled.
			actor.Bike.AttemptRespawnAfterKnockedOffBike(false);
		}
	}

	

	/// <summary>
	/// Compares by name, so any weapon in the group whose name is in the acquired list counts, even
	/// a different instance. It returns false for an empty group or an empty list.
	/// </summary>
	public bool HasAcquiredWeaponInGroup(WeaponGroup weaponGroupToEnhance) {
		for(int i = 0; i < weaponGroupToEnhance.weaponsInGroup.Length; i++) {
			for(int j = 0; j < weaponsAcquiredNames.Count; j++) {
				if(weaponsAcquiredNames[j] == weaponGroupToEnhance.weaponsInGroup[i].WeaponName) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Records a weapon's name once; a repeat pickup of the same name changes nothing, so the list
	/// stays free of duplicates.
	/// </summary>
	public void NotifyPlayerWeaponWasAcquired(WeaponBase weaponAcquired) {
		bool namePreviouslyStored = false;

		for(int j = 0; j < weaponsAcquiredNames.Count; j++) {
			if(weaponsAcquiredNames[j] == weaponAcquired.WeaponName) {
				namePreviouslyStored = true;
				break; // search doesn't need to happen
			}
		}
		if(!namePreviouslyStored) {
			weaponsAcquiredNames.Add(weaponAcquired.WeaponName);
		}
	}
}
