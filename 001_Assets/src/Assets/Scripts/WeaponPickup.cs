/*
 * Grants a weapon from a WeaponGroup, picking the version that matches the player's level. Rider
 * profiles limit which weapons count: NO_GUNS and SHOVEL_KNIGHT exclude bullet weapons and the
 * starting grenade launcher, ONLY_GUNS accepts only bullet, explosive or stun weapons, and SANTA
 * takes none. RRInitialize applies these limits up front with a single player by deactivating the
 * pickup, and CheckIfPlayerIsEligibleForResource applies them to each player on contact. Online,
 * the pickup registers at Start and reports each grant to the server.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;

public class WeaponPickup : PickupBase {
	[PDHeader("Weapon Pickup")]
	[Tooltip("The weapon group associated with this pickup. When the player hits it, they'll get a corresponding weapon that matches his level.")]
	[SerializeField] WeaponGroup weaponGroup;
	[SerializeField] int rounds;
	public enum WeaponPickupType {
		AK47 = 0,
		PIPEBOMB = 1,
		GRAPPLE = 2,
		GRENADE = 3
	}
	public WeaponPickupType weaponPickupType_online;
	public bool IsRRInitialized { get; private set; }

	void Start() {
		if (OnlineMultiplayerController.onlineModeOn) {
			OnlineMultiplayerController.Instance.weaponPickups.Add(this);
		}
	}

	/// <summary>
	/// With exactly one player, the pickup deactivates itself when that player's profile rejects
	/// the leveled weapon. Deactivation does not change the result: false is returned only when
	/// weaponGroup is missing.
	/// </summary>
	public bool RRInitialize() {
		if (RRGameMode.Current != null && RRGameMode.Current.Players.Count == 1) {
			foreach (RRPlayer player in RRGameMode.Current.Players) {
				// The damage type test and the grenade launcher test are separate, and either one
				// deactivates the pickup.
				if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_GUNS || player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT) {
					WeaponBase leveledWeapon = weaponGroup.GetWeaponPrefabBasedOnPlayerLevel(player);
					if (leveledWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Bullets) {
						gameObject.SetActive(false);
					}
					if (leveledWeapon == Manager<RROverseer>.Instance.SkillTreeData.StartingWeaponPrefabs.GrenadeLauncher) {
						gameObject.SetActive(false);
					}
				}
				else if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.ONLY_GUNS) {
					WeaponBase leveledWeapon = weaponGroup.GetWeaponPrefabBasedOnPlayerLevel(player);
					if (leveledWeapon.weaponDamageType != WeaponBase.WeaponDamageType.Bullets && leveledWeapon.weaponDamageType != WeaponBase.WeaponDamageType.Explosive
					    && leveledWeapon.weaponDamageType != WeaponBase.WeaponDamageType.Stun) {
						gameObject.SetActive(false);
					}
				}
			}
		}
		if (weaponGroup == null) {
			PDLogger.LogWarningFormat(this, "WeaponPickup is missing WeaponGroup\nPickup: '{0}', Mission: '{1}', Scene: '{2}'",
			                          name,
			                          RRGameMode.Current != null && RRGameMode.Current.CurrentMission != null ? RRGameMode.Current.CurrentMission.name : "null",
			                          RRSceneExtensions.GetCurrentName());
			return false;
		}
		return true;
	}

	/// <summary>
	/// Uses the same profile rules as RRInitialize plus SANTA, which is refused any weapon; other
	/// profiles accept everything. Example: an ONLY_GUNS rider whose leveled weapon is not bullet,
	/// explosive or stun is refused.
	/// </summary>
	protected override bool CheckIfPlayerIsEligibleForResource(RRPlayer player) {
		if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_GUNS || player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT) {
			WeaponBase leveledWeapon = weaponGroup.GetWeaponPrefabBasedOnPlayerLevel(player);
			if (leveledWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Bullets) {
				return false;
			}
			if (leveledWeapon == Manager<RROverseer>.Instance.SkillTreeData.StartingWeaponPrefabs.GrenadeLauncher) {
				return false;
			}
		}
		else if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.ONLY_GUNS) {
			WeaponBase leveledWeapon = weaponGroup.GetWeaponPrefabBasedOnPlayerLevel(player);
			if (leveledWeapon.weaponDamageType != WeaponBase.WeaponDamageType.Bullets && leveledWeapon.weaponDamageType != WeaponBase.WeaponDamageType.Explosive
				    && leveledWeapon.weaponDamageType != WeaponBase.WeaponDamageType.Stun) {
				return false;
			}
		}
		else if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA) {
			return false;
		}
		return true;
	}

	protected override void GiveResourceToPlayer(RRPlayer player) {
		if (weaponGroup == null) {
			PDLogger.LogWarningFormat(this, "WeaponPickup is missing WeaponGroup\nPickup: '{0}', Mission: '{1}', Scene: '{2}'",
			                          name,
			                          RRGameMode.Current != null && RRGameMode.Current.CurrentMission != null ? RRGameMode.Current.CurrentMission.name : "null",
			                          RRSceneExtensions.GetCurrentName());
			return;
		}
		WeaponBase weapon = weaponGroup.GetWeaponPrefabBasedOnPlayerLevel(player);
		// Online, a pickup from the shared shotgun or rifle group grants the weapon chosen in
		// persistent online data instead of the level-based one.
		if (OnlineMultiplayerController.onlineModeOn) {
			if (weaponGroup == Manager<RROverseer>.Instance.GeneralData.shotgunWeaponGroup) {
				weapon = Manager<RROverseer>.Instance.persistentOnlineData.chosenShotgun;
			}
			if (weaponGroup == Manager<RROverseer>.Instance.GeneralData.rifleWeaponGroup) {
				weapon = Manager<RROverseer>.Instance.persistentOnlineData.chosenRifle;
			}
			CodeStage.AntiCheat.ObscuredTypes.ObscuredVector3 pos = gameObject.transform.position;
			// The server receives the pickup position and the weapon's index, looked up by its
			// name.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredInt index = OnlineMultiplayerController.Instance.GetIndexOfWeaponForOnline(weapon.WeaponName);
			OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellServerIHitAWeaponPickupForVerification(pos, index);
		}
		// rounds only raises StartingRounds on the weapon's PlayerCombatController: 20 with rounds
		// 50 becomes 50, while rounds of 0 or below, or a current value of 60, leave it unchanged.
		if (rounds > 0 && weapon.GetComponent<PlayerCombatController>().StartingRounds < rounds) {
			weapon.GetComponent<PlayerCombatController>().StartingRounds = rounds;
		}
		WeaponSelector playerWeaponSelector = player.actor.UnchangingElements.myWeaponSelectScript;
		// The weapon is acquired through the player's WeaponSelector before the base grant runs.
		playerWeaponSelector.AttemptToAcquireNewWeapon(weapon, true);
		base.GiveResourceToPlayer(player);
	}
}
