/*
 * Applies a nitro, jump jet fuel or health pickup to a player and shows a floating "+amount" text.
 * Online, the pickup registers with the multiplayer controller at Start, replaces the amount with
 * one based on race position and reports the hit to the server for verification before granting.
 * Offline it uses the serialized amount. PickupBase.GiveResourceToPlayer runs last in every case.
 */
using UnityEngine;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;

public class ResourcePickup : PickupBase {
	[PDHeader("Resource Pickup")]
	[Tooltip("The type of resource for this particular pickup")]
	public PickupType pickupType;
	public int amountOfResourceToAdd;

	ObscuredInt amountOfResourceToAdd_online;
	ObscuredFloat multiplierForNonHelmetedPlayers_online;
	const string plusSign = "+";
	const string jumpJetFuelText = " Jumpjet Fuel";
	const string NitroText = " Nitro";
	const string HealthText = " Health";

	public enum PickupType {
		NITRO = 0,
		JUMPJET = 1,
		HEALTH = 2,
		WEAPON_DURABILITY = 3
	}

	/// <summary>
	/// Online it uses the obscured field and offline the serialized one, so a cap written back
	/// offline lowers amountOfResourceToAdd for later grants from this object.
	/// </summary>
	int AmountOfResourceToAdd {
		get {
			if (OnlineMultiplayerController.onlineModeOn) {
				return amountOfResourceToAdd_online;
			}
			return amountOfResourceToAdd;
		}
		set {
			if (OnlineMultiplayerController.onlineModeOn) {
				amountOfResourceToAdd_online = value;
			}
			else {
				amountOfResourceToAdd = value;
			}
		}
	}

	void Start() {
		if (OnlineMultiplayerController.onlineModeOn) {
			SetUpPickupForOnline();
		}
	}

	void SetUpPickupForOnline() {
		OnlineMultiplayerController.Instance.resourcePickups.Add(this);
	}

	protected override void GiveResourceToPlayer(RRPlayer player) {
		if (OnlineMultiplayerController.onlineModeOn) {
			//Increase our resource amount based on our race position.
			int racePosition = player.actor.myMultiplayerActorControllerScript.syncRacePosition + 1;
			if (racePosition == 1) {
				AmountOfResourceToAdd = 10;
			}
			else {
				AmountOfResourceToAdd = 5 + (racePosition * 10);
			}


			if (pickupType == PickupType.NITRO) {
				// Nitro is scaled by the local actor's nitroGain bonus and floored: 35 with a 1.5
				// bonus gives 52.5, stored as 52.
				AmountOfResourceToAdd = Mathf.FloorToInt((float)AmountOfResourceToAdd * (float)OnlineMultiplayerController.Instance.localActorOnThisComputer.RiderAttributes.onlineClassBonuses.nitroGain);
			}

			//We call this on the server to verify we hit this pickup.
			ObscuredVector3 pos = gameObject.transform.position;
			OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellServerIHitAResourcePickupForVerification(pos);
		}

		StringBuilder sb = new StringBuilder();
		Color popupTextColor = Color.black;
		switch (pickupType) {
		case PickupType.NITRO:
			// The grant is capped at the player's max nitro.
			if (AmountOfResourceToAdd > player.stats.actualMaxNitro) {
				AmountOfResourceToAdd = (int)player.stats.actualMaxNitro;
			}
			player.stats.AddToNitro(AmountOfResourceToAdd);
			sb.Append(plusSign);
			sb.Append(AmountOfResourceToAdd);
			sb.Append(NitroText);
			popupTextColor = Color.cyan;
			break;

		case PickupType.JUMPJET:
			if (player.actor.jumpJets == null) {
				//If the player doesn't have jump jets yet, then he receives jump jets + 100% fuel.
				JumpJetsScript jumpJets = Instantiate(Manager<RROverseer>.Instance.GeneralData.JumpJetsPrefab);
				jumpJets.SetupJumpJets(player.actor);
				player.actor.jumpJets = jumpJets;
				player.actor.jumpJets.RRActuate();
				// Setup fills the tank to 1, but this reset brings it back to 0, so new jets hold
				// only what this pickup adds below.
				player.actor.jumpJets.ResetJumpJetFuel(0f);
				Manager<TutorialsScript>.Instance.DisplayJumpJetsTutorial();
			}
			// The grant is capped at 100 percent, and AddToJumpJetFuel also caps the tank at full.
			if (AmountOfResourceToAdd > 100) {
				AmountOfResourceToAdd = 100;
			}
			player.actor.jumpJets.AddToJumpJetFuel(AmountOfResourceToAdd);
			sb.Append(plusSign);
			sb.Append(AmountOfResourceToAdd);
			sb.Append(jumpJetFuelText);
			popupTextColor = Color.green;
			break;

		case PickupType.HEALTH:
			// Riders with the NO_HEALTH_GAIN profile get no health, only the popup.
			if (player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN) {
				sb.Append("+0 Health");
				popupTextColor = Color.red;
			}
			else {
				player.health.AddToCurrentHealth(AmountOfResourceToAdd);
				sb.Append(plusSign);
				sb.Append(AmountOfResourceToAdd);
				sb.Append(HealthText);
				popupTextColor = Color.red;
			}
			break;

		// Types without a case, such as WEAPON_DURABILITY, only log an error; the popup still
		// shows with empty text and the base grant still runs.
		default:
			PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", pickupType.GetType(), pickupType);
			break;
		}
		// The popup appears one unit above the vehicle.
		PopupNumberCanvas.CreateNewPopup(player.actor.VehicleTransform.position + Vector3.up, player.actor, sb.ToString(), popupTextColor, false, 0f);
		base.GiveResourceToPlayer(player);
	}
}
