using UnityEngine;
using System.Collections;
using System;
using RUL;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Hands this entity's health, nitro, money and possibly a weapon to the actor credited with the
/// kill, shows a popup for each, then destroys its own game object.
/// </summary>
public class ItemDropScript : MonoBehaviour 
{
	/*	--------------
	 *  CONSTANTS
	 * --------------*/

	private const float TimeBetweenEachAdditionalPopup = 0.9f;

	/*	--------------
	 *  Variables
	 * --------------*/

	//---ENTITY TYPE VARIABLES---//

	// isMrMoneyMan = an entity that only drops money - no weapons or health
	public bool isMrMoneyMan = false; 

	// isMrHealthMan = an entity that only drops health - no weapons or money
	public bool isMrHealthMan = false;
	
	public bool IsMrNitroMan = false;

	//---INSPECTOR EXPOSED VARIABLES---//

	[SerializeField]
	[Tooltip("The amount of health that this entity will drop when he dies")]
	private float healthToDrop = 1.0f;

	[SerializeField]
	[Tooltip("The amount of nitro that this entity will drop when he dies")]
	private float nitroToDrop = 1.0f;

	[SerializeField]
	[Tooltip("The amount of money that this entity will drop when he dies")]
	private int moneyToDrop = 1;

	// where we want the indicator to originate from (+z is out the back of this object)
	private Vector3 popupIndicatorInitialPositionOffset = new Vector3(0.2f, 1.125f, 0.0f);

	void Awake()
	{
		// Paired with the unsubscribe in OnDestroy. On teardown the handler stops the transfer
		// coroutine, even mid-wait, so the final Destroy below is not reached in that case.
		RROverseer.TearingDownScene += this.SceneTeardownHandler;
	}

	void OnDestroy()
	{
		RROverseer.TearingDownScene -= this.SceneTeardownHandler;
	}
	
	/*	--------------
	 *  Methods
	 * --------------*/

	// called by a killed member of an original gang (like sigmas, phantoms, or reapers)
	public IEnumerator TransferDropsToRecipient(GameObject itemDropRecipientActorObj, ActorHealthTracker.MethodOfActorDeath methodOfDeath = ActorHealthTracker.MethodOfActorDeath.UNDEFINED) 
	{
		// cache a reference to our intended recipient rider's actor controller so that we can grab from it what we need
		RRActor recipientActor = itemDropRecipientActorObj.GetComponent<RRActor>();

		// if for some reason the dude who killed us wasn't an actor, then just delete ourselves (this shouldn't really happen, but I'm writing this code during the last week of Road Redemption's dev lifecycle, so there might be some things that we're failing to consider)
		if(recipientActor == null)
		{
			// destroy game object because if we leave this on the map and the actor doesn't exist, then all of the pickup logic is broken
			Destroy(gameObject);
			// Destroy only takes effect at the end of the frame, so this yield break is what keeps
			// the rest from running against a null actor.
			yield break;
		}

		RRPlayer recipientPlayer = recipientActor.AssociatedPlayer;

		// All three stay at 1 unless a kill bonus applies. The popups test them with != 1f to add
		// the " xN" suffix. For a crash kill with health 5, the popup reads "+5 x2" while 10 is
		// added.
		float specialKillBonusMultiplier_health = 1.0f;
		float specialKillBonusMultiplier_nitro = 1.0f;
		float specialKillBonusMultiplier_money = 1.0f;

		if (methodOfDeath == ActorHealthTracker.MethodOfActorDeath.UNDEFINED)
		{
			// do nothing
		}
		else if (methodOfDeath == ActorHealthTracker.MethodOfActorDeath.KILLED_BY_CRASH_INTO_SOMETHING ||
				 methodOfDeath == ActorHealthTracker.MethodOfActorDeath.KILLED_BY_DEATHZONE)
		{
				// Crash and deathzone kills double health and money only. Nitro stays at 1.
				specialKillBonusMultiplier_health = 2.0f;
				specialKillBonusMultiplier_money = 2.0f;
		}
		else if (methodOfDeath == ActorHealthTracker.MethodOfActorDeath.KILLED_BY_ACTOR_DECAPITATION)
		{
			// No decap bonus online or for HALLOWEEN. HALLOWEEN collects only on decapitations, so
			// it never gets the multiplier.
			if (OnlineMultiplayerController.onlineModeOn == false && recipientPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.HALLOWEEN)
			{
				specialKillBonusMultiplier_health = RROverseer.Instance.GeneralData.DecapMultiplier;
				specialKillBonusMultiplier_money = RROverseer.Instance.GeneralData.DecapMultiplier;
				specialKillBonusMultiplier_nitro = RROverseer.Instance.GeneralData.DecapMultiplier;
			}
		}

		// Weapons drop offline only, and trailer builds never receive one.
		if (!OnlineMultiplayerController.onlineModeOn)
		{
			WeaponBase weaponPrefabToDrop = ChooseWeaponToDrop(recipientPlayer);
			if (weaponPrefabToDrop != null && RROverseer.Instance.isTrailerBuild == false)
			{
				recipientActor.UnchangingElements.myWeaponSelectScript.AttemptToAcquireNewWeapon(weaponPrefabToDrop, true);
			}
		}



		// for multiplayer trail me only, if they are not in first then don't give them as good of a drops
		if(OnlineMultiplayerController.onlineModeOn)
		{
			// Positions 0 to 5 scale nitro down, e.g. 10 nitro at position 0 becomes 0.65. Any
			// other position leaves it unchanged. Because this shares one if/else chain with the
			// Mr* branches, online play skips their multipliers.
			if(OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncRacePosition == 0)
			{
				this.nitroToDrop *= 0.065f;
			}
			else if(OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncRacePosition == 1)
			{
				this.nitroToDrop *= 0.25f;
			}
			else if(OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncRacePosition == 2)
			{
				this.nitroToDrop *= 0.4f;
			}
			else if(OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncRacePosition == 3)
			{
				this.nitroToDrop *= 0.57f;
			}
			else if(OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncRacePosition == 4)
			{
				this.nitroToDrop *= 0.79f;
			}
			else if(OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncRacePosition == 5)
			{
				this.nitroToDrop *= 0.99f;
			}
		}
		else if (isMrHealthMan) 
		{																													 // mathf.ceil converts annoying floats to simple ints
			// Only the first matching flag is applied, in the order health, money, nitro.
			// CeilToInt rounds up: 3 × 1.5 = 4.5 gives 5.
			this.healthToDrop = Mathf.CeilToInt (healthToDrop * recipientActor.AssociatedPlayer.stats.MrHealthGainMultiplier);
		} 
		else if (isMrMoneyMan) 
		{
			this.moneyToDrop = Mathf.CeilToInt (moneyToDrop * recipientActor.AssociatedPlayer.stats.MrMoneyGainMultiplier);
		} 
		else if (IsMrNitroMan) 
		{
			this.nitroToDrop = Mathf.CeilToInt (nitroToDrop * recipientActor.AssociatedPlayer.stats.MrNitroGainMultiplier);
		}

		//---SPECIAL RIDER PROFILE LOGIC---//
		if (recipientPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT && recipientActor.actorStats.shovelKnightAdditionalComboDamage < 80f)
		{
			// increase our shovel knight combo damage (which act like a constant flat additive bonus to our final hit on our combo)
			++recipientActor.actorStats.shovelKnightAdditionalComboDamage;
		}

		// Increments only while below 250, so max health stops at exactly 250. The shovel knight
		// bonus above stops at 80 the same way.
		if (recipientPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.ONE_HEALTH_GROWING && recipientActor.actorStats.currentMaxHealth < 250) 
		{
			// increase our max health by one each time a dude dies
			++recipientActor.actorStats.currentMaxHealth;
		}

		// Runs after the weapon step, and ChooseWeaponToDrop already returns null for SANTA. On
		// boss missions SANTA skips this block and collects normally.
		if (recipientPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA && !RRGameMode.Current.CurrentMission.isThisABossMission) 
		{
			// naughty popup
			PopupNumberCanvas.CreateNewPopup(recipientActor.VehicleTransform.TransformPoint(popupIndicatorInitialPositionOffset), recipientActor, "Naughty!!!", Color.red, false, RROverseer.Instance.GeneralData.CritHitPopUpSize + 1.0f);

			// damage yourself 3hp
			(recipientActor.HealthTracker as PlayerHealthTracker).NonInterruptingDamageAttempt(3f);

			// destroy the item drop object (we don't drop anything when we die)
			Destroy(gameObject);
			// Returning here keeps collection from running on an object that is about to be
			// destroyed.
			yield break;
		}

		// HALLOWEEN collects only on decapitation kills.
		if (recipientPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.HALLOWEEN && methodOfDeath != ActorHealthTracker.MethodOfActorDeath.KILLED_BY_ACTOR_DECAPITATION) 
		{
			// destroy the item drop object if this kill was not a decapitation (we don't drop anything when we die)
			Destroy(gameObject);
			yield break;
		}

		// --- HEALTH COLLECTION --- // 
		if (healthToDrop > 0) 
		{
			// Setting this to zero also suppresses the health popup, which checks healthToDrop >
			// 0.
			if(recipientPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN ||
			   recipientPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_DROPS_MAN)
			{
				this.healthToDrop = 0.0f;
			}
			else
			{
				// The profile multiplier is stored back into healthToDrop, but the kill bonus is
				// only applied to the amount added. The popup therefore shows the amount before
				// the bonus.
				healthToDrop *= recipientPlayer.stats.HealthGainMultiplier;

				recipientPlayer.health.AddToCurrentHealth(healthToDrop * specialKillBonusMultiplier_health);
			}
		}

		// --- NITRO COLLECTION --- //
		if (nitroToDrop > 0) 
		{
			// Nitro has no profile exclusion, so NO_DROPS_MAN still receives it.
			nitroToDrop *= recipientPlayer.stats.NitroGainMultiplier;
			recipientPlayer.stats.AddToNitro(nitroToDrop * specialKillBonusMultiplier_nitro);
		}

		// --- CASH COLLECTION --- // 
		if (moneyToDrop > 0 && recipientPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.NO_DROPS_MAN) 
		{
			// Rounded up after the kill bonus, e.g. 3 with a multiplier of 1.5 gives 5.
			recipientPlayer.stats.AddToCash(Mathf.CeilToInt(moneyToDrop * specialKillBonusMultiplier_money), true);

			moneyToDrop = Mathf.CeilToInt(moneyToDrop * recipientPlayer.stats.MoneyGainMultiplier * recipientPlayer.stats.MoneyGainMultiplier);
		} 
		else 
		{
			// Zero here keeps the cash popup from appearing.
			moneyToDrop = 0;
		}

		// --- SPAWN DROP POPUPS --- //
		// slight delay for grabbing items like backup pistol (stop double darts from overlapping)
		yield return new WaitForSeconds(0.45f); 

		// generate a popup for health
		if(healthToDrop > 0)
		{
			string healthString = "+" + Mathf.Ceil(healthToDrop);
			float textSizeBonusMultiplier = 0f;

			// An exact float comparison works here because the multiplier is either left at 1.0f
			// or explicitly assigned.
			if(specialKillBonusMultiplier_health != 1f)
			{
				healthString += " x" + specialKillBonusMultiplier_health;
				textSizeBonusMultiplier = 7f;
			}

			PopupNumberCanvas.CreateNewPopup(	recipientActor.VehicleTransform.TransformPoint(this.popupIndicatorInitialPositionOffset),
			                                 	recipientActor, 
			                                 	healthString, 
			                                 	Color.red,
			                                 	false, // let text mesh persist longer?
			                                 	textSizeBonusMultiplier);

			RROverseer.Instance.healthPickupAudio.Play();
			// Spaces the popups 0.9 s apart. With the 0.45 s lead-in, the object lives at most
			// 0.45 + 0.9 + 0.9 = 2.25 s after the transfer starts.
			yield return new WaitForSeconds(TimeBetweenEachAdditionalPopup);
		}

		// generate a popup for nitro
		if(nitroToDrop > 0)
		{
			string nitroString = "+" + Mathf.Ceil(nitroToDrop);
			float textSizeBonusMultiplier = 0f;

			if(specialKillBonusMultiplier_nitro != 1f)
			{
				nitroString += " x" + specialKillBonusMultiplier_nitro;
				textSizeBonusMultiplier = 7f;
			}

			PopupNumberCanvas.CreateNewPopup(	recipientActor.VehicleTransform.TransformPoint(this.popupIndicatorInitialPositionOffset),
			                                 	recipientActor, 
			                                 	nitroString, 
			                                 	PopupNumberCanvas.nitroPopupColor,
			                                 	false, // let text mesh persist longer?
			                                 	textSizeBonusMultiplier);

			RROverseer.Instance.nitroPickupAudio.Play();
			yield return new WaitForSeconds(TimeBetweenEachAdditionalPopup);
		}

		// generate a popup for cash
		if(moneyToDrop > 0)
		{
			string moneyString = "$" + Mathf.Ceil(moneyToDrop);
			float textSizeBonusMultiplier = 0f;

			if(specialKillBonusMultiplier_money != 1f)
			{
				moneyString += " x" + specialKillBonusMultiplier_money;
				textSizeBonusMultiplier = 7f;
			}

			PopupNumberCanvas.CreateNewPopup(	recipientActor.VehicleTransform.TransformPoint(this.popupIndicatorInitialPositionOffset),
			                                 	recipientActor, 
			                                 	moneyString, 
			                                 	Color.green,
												false, // let text mesh persist longer?
												textSizeBonusMultiplier);

			RROverseer.Instance.moneyPickupAudio.Play();
		}


        // Reached only if teardown has not stopped the coroutine first.
        Destroy(gameObject);
	}

    /// <summary>
    /// Stops every coroutine on this component, including a running transfer. No popup or pickup
    /// audio fires afterwards, and the object is not destroyed by this script.
    /// </summary>
    private void SceneTeardownHandler()
    {
        this.StopAllCoroutines();
    }

	// choose a weapon to drop from the appropriate instance of WeaponGroupsToDropData
	private WeaponBase ChooseWeaponToDrop(RRPlayer weaponRecipient)
	{

		// Returns null whenever nothing drops. The list is indexed by CurrentLevelIndex even in
		// Campaign+, so it needs an entry for every level index or the indexer throws.
		WeaponGroup weaponGroupToDrop = null;
		WeaponGroupData weaponGroupsToPickFrom =
			RROverseer.Instance.WeaponDropData.WeaponGroupData[RRGameMode.Current.CurrentLevelIndex];

		if (RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus)
		{
			if (RRSceneExtensions.IsCurrent(RRScene.ImminentDeath))
			{
				weaponGroupsToPickFrom = RROverseer.Instance.WeaponDropData.CampaignPlusWeaponDropsRooftops;
			}
			else
			{
				weaponGroupsToPickFrom = RROverseer.Instance.WeaponDropData.CampaignPlusWeaponDropsNotRooftops;
			}
		}

		if (weaponGroupsToPickFrom != null)
		{
			if ((weaponGroupsToPickFrom.weaponGroupsToDropHighChance != null && weaponGroupsToPickFrom.weaponGroupsToDropHighChance.Length > 0) ||
			    (weaponGroupsToPickFrom.weaponGroupsToDropMediumChance != null && weaponGroupsToPickFrom.weaponGroupsToDropMediumChance.Length > 0) ||
			    (weaponGroupsToPickFrom.weaponGroupsToDropLowChance != null && weaponGroupsToPickFrom.weaponGroupsToDropLowChance.Length > 0) ||
			    (weaponGroupsToPickFrom.weaponGroupsToDropVeryLowChance != null && weaponGroupsToPickFrom.weaponGroupsToDropVeryLowChance.Length > 0))
			{
				// Rolls below 0.025 pick very low, below 0.1 low, below 0.4 medium, and the rest
				// high. An empty tier passes its roll down, e.g. 0.05 with an empty low tier lands
				// in medium.
				float dropLikelihood = RUL.Rul.RandFloat();

				if (dropLikelihood < 0.025f && weaponGroupsToPickFrom.weaponGroupsToDropVeryLowChance.Length > 0)
				{

					weaponGroupToDrop = weaponGroupsToPickFrom.weaponGroupsToDropVeryLowChance.RandElement();
				}
				else if (dropLikelihood < 0.1f && weaponGroupsToPickFrom.weaponGroupsToDropLowChance.Length > 0)
				{
					weaponGroupToDrop = weaponGroupsToPickFrom.weaponGroupsToDropLowChance.RandElement();
				}
				else if (dropLikelihood < 0.4f && weaponGroupsToPickFrom.weaponGroupsToDropMediumChance.Length > 0)
				{
					weaponGroupToDrop = weaponGroupsToPickFrom.weaponGroupsToDropMediumChance.RandElement();
				}
				else if (weaponGroupsToPickFrom.weaponGroupsToDropHighChance.Length > 0)
				{
					weaponGroupToDrop = weaponGroupsToPickFrom.weaponGroupsToDropHighChance.RandElement();
				}
				else // if we don't qualify for any of the above drop statements, return zero-dropped weapons so we can try again 
				{
					// Reached when the roll fell through to the high tier and that tier is empty.
					return null;
				}

				// if we are an odd player setting we need to make sure we never will drop
				// certain weapons.
				if (weaponRecipient.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_GUNS ||
				    weaponRecipient.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT)
				{
					// NO_GUNS and SHOVEL_KNIGHT reject bullet weapons. The grenade launcher test
					// matches only the exact StartingWeaponPrefabs.GrenadeLauncher asset.
					if (weaponGroupToDrop.GetWeaponPrefabBasedOnPlayerLevel(weaponRecipient).weaponDamageType == WeaponBase.WeaponDamageType.Bullets)
					{
						return null;
					}
					if(weaponGroupToDrop.GetWeaponPrefabBasedOnPlayerLevel(weaponRecipient) == RROverseer.Instance.SkillTreeData.StartingWeaponPrefabs.GrenadeLauncher)
					{
						return null;
					}
				}
				else if (weaponRecipient.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.ONLY_GUNS)
				{
					// Bullets, Explosive and Stun weapons pass; every other damage type is
					// rejected.
					if (!(weaponGroupToDrop.GetWeaponPrefabBasedOnPlayerLevel(weaponRecipient).weaponDamageType == WeaponBase.WeaponDamageType.Bullets ||
					      weaponGroupToDrop.GetWeaponPrefabBasedOnPlayerLevel(weaponRecipient).weaponDamageType == WeaponBase.WeaponDamageType.Explosive)
					    && weaponGroupToDrop.GetWeaponPrefabBasedOnPlayerLevel(weaponRecipient).weaponDamageType != WeaponBase.WeaponDamageType.Stun)
					{
						return null;
					}
				}
				else if (weaponRecipient.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA)
				{
					return null;
				}
				else if (weaponRecipient.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_DROPS_MAN)
				{
					return null;
				}
				else if (weaponRecipient.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.HALLOWEEN)
				{
					// HALLOWEEN rejects Sharp weapons.
					if(weaponGroupToDrop.GetWeaponPrefabBasedOnPlayerLevel(weaponRecipient).weaponDamageType == WeaponBase.WeaponDamageType.Sharp)
					{
						return null;
					}
				}

				return weaponGroupToDrop.GetWeaponPrefabBasedOnPlayerLevel(weaponRecipient);
			}
		}

		// Reached when the chosen data is null or all four tiers are empty.
		PDLogger.LogWarningFormat(this, "Setup-Item drop arrays for level {0} are either null or empty.", RRGameMode.Current.CurrentLevelIndex);
		return null;
	}
	
}
