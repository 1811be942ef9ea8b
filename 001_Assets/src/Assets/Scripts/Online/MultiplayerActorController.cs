using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Analytics;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using BradaNo.Tools.Logging;
using I2.Loc;

public partial class MultiplayerActorController : RRNetworkBehaviour {
	#region RPCs

	[ClientRpc]
	public void RpcFireGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(Vector3 hitPoint)
	{
		// Only remote copies replay the shot; the shooter's own client is skipped.
		if (isLocalPlayer == false) {
			if (associatedActor == null) {
				Debug.Log("actor is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements == null) {
				Debug.Log("unchaing elements is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements.myWeaponSelectScript == null) {
				Debug.Log("weapon select is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null) {
				Debug.Log("current weapon selected is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrapplingHookCombatController>() == null) {
				Debug.Log("player grappling hook controller is null");
				RRUtility.ErrorPause ();
				return;
			}

			associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrapplingHookCombatController>().MakeMultiplayerShotHappenThatDidNotHitAPlayerOnOtherClients(hitPoint);
		}
	}

	[Command]
	public void CmdReleaseTether()
	{
		CallRpcReleaseTether();
	}

	[ClientRpc]
	public void RpcReleaseTether()
	{
		if (isLocalPlayer == false && associatedActor != null) {
			if (associatedActor == null) {
				Debug.Log("actor is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements == null) {
				Debug.Log("unchaing elements is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements.myWeaponSelectScript == null) {
				Debug.Log("weapon select is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null) {
				Debug.Log("current weapon selected is null");
				RRUtility.ErrorPause ();
				return;
			}

			if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrapplingHookCombatController>() == null) {
				Debug.Log("player grapplign hook combat controller is null");
				RRUtility.ErrorPause ();
				return;
			}
				
			associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrapplingHookCombatController>().MultiplayerReleaseTether();
		}
	}

	[Command]
	public void CmdTellServerILitPipebombFuse()
	{
		if (associatedActor == null) {
			Debug.Log("actor is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements == null) {
			Debug.Log("unchaing elements is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript == null) {
			Debug.Log("weapon select is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null) {
			Debug.Log("current weapon selected is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerPipeBombCombatController>() == null) {
			Debug.Log("player pipe bomb controller is null");
			RRUtility.ErrorPause ();
			return;
		}
			
		CallRpcTellClientsPipebombWasLit();

		// A host runs the RPC above as a client. A server that is not a host never receives it, so
		// it starts the fuse itself here.
		if (OnlineMultiplayerController.Instance.thisComputerIsServer && OnlineMultiplayerController.Instance.serverComputerIsHost == false) {
			associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerPipeBombCombatController>().Online_StartPipebombOnMultiplayerClients(myPlayer_SyncPositionScript.syncLatencyOnThisComputer);
		}
	}

	[ClientRpc]
	void RpcTellClientsPipebombWasLit()
	{
		// The client that lit the fuse is skipped; only the other copies start it here.
		if (isLocalPlayer == true) {
			return;
		}

		if (associatedActor == null) {
			Debug.Log("actor is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements == null) {
			Debug.Log("unchaing elements is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript == null) {
			Debug.Log("weapon select is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null) {
			Debug.Log("current weapon selected is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerPipeBombCombatController>() == null) {
			Debug.Log("player pipe bomb controller is null");
			RRUtility.ErrorPause ();
			return;
		}

		associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerPipeBombCombatController>().Online_StartPipebombOnMultiplayerClients(myPlayer_SyncPositionScript.syncLatencyOnThisComputer);
	}

	[Command]
	public void CmdTellServerIDroppedPipebomb(Vector3 positionForPipeBomb, Vector3 velocityOfBikerWhoDroppedBomb, NetworkInstanceId playerNetID, float timeLeftOnFuse)
	{
		if (associatedActor == null) {
			Debug.Log("actor is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements == null) {
			Debug.Log("unchaing elements is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript == null) {
			Debug.Log("weapon select is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null) {
			Debug.Log("current weapon selected is null");
			RRUtility.ErrorPause ();
			return;
		}

		PlayerPipeBombCombatController playerCombatScript = associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerPipeBombCombatController>();
		// Unlike the checks above, a missing pipe bomb controller returns without ErrorPause.
		if (playerCombatScript == null) {
			Debug.Log("playerCombatScript is null");
			return;
		}

		GameObject serverPipeBomb;
		serverPipeBomb = Instantiate(OnlineMultiplayerController.Instance.pipeBombObject, positionForPipeBomb, new Quaternion(0,0,0,0)) as GameObject;
		// Spawned before the RPC at the end, which needs the object to exist on the clients it is
		// sent to.
		NetworkServer.Spawn(serverPipeBomb);

		serverPipeBomb.GetComponentInChildren<Collider>().enabled = true;
		PipebombAndC4CountDownAndFuse pipebombScript = serverPipeBomb.GetComponent<PipebombAndC4CountDownAndFuse>();
		pipebombScript.parentWeapon = associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<DroppableExplosiveWeapon>();

			// when the pipebomb is created on the other computers, it has the velocity of the biker who dropped it, but the timing on when is was dropped will have been shifted by the latency of the biker from the computer who dropped it to the computer who receives it. So, if that latency is 100 ms, then the receiving computer's jump off the bike, then the time started/created will have been 0.10 seconds after the starting time that the dropped bombs starts to exist on the dropping computer side. We should therefore adjust it by the latency of the biker who is dropping the bomb from the server's perspective in order to sync up the pipebombs between computers. Same goes for the timeLeftOnFuse.
		timeLeftOnFuse -= myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
		// A latency larger than the fuse left would give a negative countdown, so it is clamped
		// and the bomb goes off at once. For example, 0.05 s left with 0.1 s latency gives 0.
		if (timeLeftOnFuse < 0) {
			timeLeftOnFuse = 0;
		}
		pipebombScript.remainingTimeOnCountdown = timeLeftOnFuse;

		Rigidbody pipebombRigidbody = serverPipeBomb.GetComponentInChildren<Rigidbody>();
		if (pipebombRigidbody) {
			pipebombRigidbody.isKinematic = false;

				// in order to make the pipebomb move in the same manner that it did on the dropping computer's end, we need to force both the same velocity, and that will evnetually be corrected by the latency stuff
			pipebombRigidbody.velocity = velocityOfBikerWhoDroppedBomb;

			pipebombRigidbody.interpolation = RigidbodyInterpolation.Interpolate;

				//server pipe bomb
			serverPipeBomb.GetComponent<MeshRenderer>().enabled = false;
		}

		PipeBombMultiplayer serverPipeBombScript = serverPipeBomb.GetComponent<PipeBombMultiplayer>();
		// Time.time is recorded as the moment the server copy starts updating its location.
		serverPipeBombScript.startUpdatingLocation = true;
		serverPipeBombScript.timeLocationStartedUpdating = Time.time;
		serverPipeBombScript.isServerPipebomb = true;
		serverPipeBombScript.DestroyPipebombSoon();

			// must do net update last because it uses the variables above
		serverPipeBombScript.CallRpcDropPipebombOnClientComputers(velocityOfBikerWhoDroppedBomb, playerNetID, timeLeftOnFuse);

			// if the server is a client, then they've already done this via the RpcDropPipeBombOnClientComputers
		if (OnlineMultiplayerController.Instance.serverComputerIsHost == false) {
			playerCombatScript.Online_DropPipebombOnMultiplayerClients();    // local pipebombs will appear
			playerCombatScript.Online_NotifyCurrentCopyOfPhysicalWeaponInHandOfPipebombToFollow(this.gameObject);
		}
	}
	#endregion

	
	void SyncRacePosition_client(int racePosition)
	{
		NetworksyncRacePosition = racePosition;
	}

	/// <summary>
	/// The old value must be read before it is overwritten below. Only a rise on the local player
	/// extends the kill streak; an equal or lower value leaves it alone. For example, kills going
	/// from 3 to 4 with streak 2 and best 2 give streak 3, and best 3 is sent to the server.
	/// </summary>
	void SyncNumberOfKills(int numberOfKills)
	{
		bool actorGotANewKill;
		if (numberOfKills > syncNumberOfKills) {
			actorGotANewKill = true;
		} else {
			actorGotANewKill = false;
		}

		// Keep this below the comparison, which needs the previous value.
		NetworksyncNumberOfKills = numberOfKills;

		if (isLocalPlayer == false || actorGotANewKill == false) {
			return;
		}

		localPlayerOnlineStats.currentKillStreak++;
		if (localPlayerOnlineStats.currentKillStreak > localPlayerOnlineStats.syncBestKillStreak) {
			localPlayerOnlineStats.NetworksyncBestKillStreak = localPlayerOnlineStats.currentKillStreak;
			localPlayerOnlineStats.CallCmdUpdateKillStreak(localPlayerOnlineStats.syncBestKillStreak);
		}
	}

	/// <summary>
	/// position indexes the start-position array of this actor's team and must be below that
	/// array's length. Every team other than BLUE_TEAM uses the red positions.
	/// </summary>
	[ClientRpc(channel=2)]
	public void RpcSendPlayerToRaceStartPosition(int position)
	{
		if (actorHasBeenSetup == false) {
			return;
		}

		Debug.Log("Hitting RpcSendPlayerToRaceStartPosition()");
		if (associatedActor == null) {
			return;
		} else {
			Debug.Log("associated actor is not null in RPCSend...");
		}
			
		OnlineMultiplayerController.Instance.currentMode = OnlineMultiplayerController.CurrentMode.START_OF_RACE;

		Vector3 startPosition;
		if (myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM) {
			startPosition = OnlineMultiplayerController.Instance.raceStartPositions.blueTeamStartPositions[position].position;
		} else {
			startPosition = OnlineMultiplayerController.Instance.raceStartPositions.redTeamStartPositions[position].position;
		}

		RaycastHit hit;
		// Drops the start point onto terrain up to 30 units below, lifted 0.6 units. If nothing is
		// hit, the raw start position is used.
		if (Physics.Raycast(startPosition, Vector3.down, out hit, 30, (int)OnlineMultiplayerController.Instance.terrainLayer)) {
			startPosition = hit.point + 0.6f * Vector3.up;
		}

		ResetPlayer();
		GiveRacerStartingPositionAndRotation_both(startPosition);

		// Input is turned off on every copy, local or remote.
		associatedActor.ActorController.AllowInput = false;

		if (isLocalPlayer == true) {
            // weirdly, if I do not do this, the player starts out spinning weird if anywhere in the middle of using a slide powerup
            CallCmdTellServerITurnedOffNitro(associatedActor.AssociatedPlayer.stats.CurrentNitro);

			OnlineMultiplayerController.Instance.RestartRaceOnClientComputers_client();

				// save the position so that we can send the raceStartPosition later since the race start position themselves are randomized on the server for teams
			lastPositionSentByServer = position;
		}
	}

	/// <summary>
	/// Uses lastPositionSentByServer, which only RpcSendPlayerToRaceStartPosition sets and only on
	/// the local player, so that RPC has to run first.
	/// </summary>
	public void SendPlayerToStartPosition()
	{
		Vector3 startPosition;
		if (myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM) {
			startPosition = OnlineMultiplayerController.Instance.raceStartPositions.blueTeamStartPositions[lastPositionSentByServer].position;
		} else {
			startPosition = OnlineMultiplayerController.Instance.raceStartPositions.redTeamStartPositions[lastPositionSentByServer].position;
		}

		RaycastHit hit;
		if (Physics.Raycast(startPosition, Vector3.down, out hit, 30, (int)OnlineMultiplayerController.Instance.terrainLayer)) {
			startPosition = hit.point + 0.6f * Vector3.up;
		}

		ResetPlayer();
		GiveRacerStartingPositionAndRotation_both(startPosition);
	}

	/// <summary>
	/// Stats, HUD, fuel, camera and weapons are reset only for the local player; skid marks stop on
	/// every copy.
	/// </summary>
	public void ResetPlayer()
	{
		if (isLocalPlayer == true) {
			associatedActor.actorStats.actorDamageTakenTrackerForPurposeOfFallingOff = 0;
			if (OnlineMultiplayerController.Instance.sceneHasInfiniteNitro) {
				// With infinite nitro the tank is set to 100 instead of startingNitroFuel.
				ObscuredInt oneHundred = 100;
				associatedActor.AssociatedPlayer.stats.CurrentNitro = oneHundred;
			} else {
				associatedActor.AssociatedPlayer.stats.CurrentNitro = startingNitroFuel;
			}
			associatedActor.AssociatedPlayer.rrHUD.UpdateNitroDisplay(true);
			associatedActor.AssociatedPlayer.rrHUD.UI_currentNitroText.text = associatedActor.AssociatedPlayer.stats.CurrentNitro.ToString();

			associatedActor.jumpJets.ResetJumpJetFuel(startingJumpjetFuel);

			associatedActor.AssociatedPlayer.cameraPivot.ActorRespawned();

				// Stop the player holding their finger over the fire button and shooting the whole way the next round
			for (int i = 0; i < associatedActor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory.Length; i++) {
				// Entries that are not RayTraceProjectileWeapon fail the cast and are skipped.
				RayTraceProjectileWeapon weapon = associatedActor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory[i] as RayTraceProjectileWeapon;
				if (weapon != null && weapon.fullAuto && weapon.AutomaticLoopingFireSource != null) {
					weapon.AutomaticLoopingFireSource.Stop();
				}
			}

			// Keep this order: the inventory is emptied, the starting set is given, then the first
			// weapon is selected from that set.
			associatedActor.UnchangingElements.myWeaponSelectScript.DropAllWeapons();
			associatedActor.UnchangingElements.myWeaponSelectScript.SetupStartingWeaponsForPlayerActor();
			associatedActor.UnchangingElements.myWeaponSelectScript.SelectInitialWeapon();

			associatedActor.Bike.SetNitro(false);
		}
		associatedActor.Bike.Online_StopSkidmarkEffectsForRestartRace();
	}

	/// <summary>
	/// Runs on every copy. Only the local player records the hitter and loses HP, but every copy
	/// plays the hit animation.
	/// </summary>
	[ClientRpc]
	public void RpcSubtractHealthFromPlayer(float hpToSubtract, int animationToOccur, NetworkInstanceId netIDOfPlayerWhoHit)
	{
		if (associatedActor == null) {
			Debug.Log("actor is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.RiderAnim == null) {
			Debug.Log("rider anim is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (isLocalPlayer == true) {
			PlayerHealthTracker playerHealth;
			playerHealth = (PlayerHealthTracker) associatedActor.HealthTracker;

			GameObject playerWhoHitObj;
			RRActor playerWhoHit;
			// The hitter's net id must resolve to an object on this client that carries an
			// RRActor.
			playerWhoHitObj = ClientScene.FindLocalObject(netIDOfPlayerWhoHit);
			playerWhoHit = playerWhoHitObj.GetComponent<RRActor>();

			playerHealth.ClaimCreditForKill(playerWhoHit, onlineRubberBandingAccelerationDecreaseAmount, MeleeCombatScript.KillType.OnlineGun);
			playerHealth.MultiplayerSubtractHP(hpToSubtract);
		}

		PlayAttackedAnimation(animationToOccur);
	}

	[Command]
	public void CmdPlayAttackedAnimation(int animationToOccur)
	{
		CallRpcPlayAttackedAnimation(animationToOccur);
	}

	[ClientRpc]
	void RpcPlayAttackedAnimation(int animationToOccur)
	{
			// player has already seen the animation play out, no need to play again
		if (isLocalPlayer == true) {
			return;
		}

		PlayAttackedAnimation(animationToOccur);
	}

	/// <summary>
	/// 1 is back, 2 is front, 3 is left and 4 is right; any other value plays nothing.
	/// </summary>
	void PlayAttackedAnimation(int animationToOccur)
	{
		if (animationToOccur == 1) {
			associatedActor.RiderAnim.PlayGetShotFromBack();
		} else if (animationToOccur == 2) {
			associatedActor.RiderAnim.PlayGetShotFromFront();
		} else if (animationToOccur == 3) {
			associatedActor.RiderAnim.PlayGetShotFromLeft();
		} else if (animationToOccur == 4) {
			associatedActor.RiderAnim.PlayGetShotFromRight();
		}
	}

	[ClientRpc]
	public void RpcRevivePlayer()
	{
		if (associatedActor == null) {
			Debug.Log("actor is null");
			RRUtility.ErrorPause ();
			return;
		}

		if (associatedActor.HealthTracker == null) {
			Debug.Log("health tracker is null");
			RRUtility.ErrorPause ();
			return;
		}

		((Component)associatedActor.HealthTracker).GetComponent<PlayerHealthTracker>().OnlineMultiplayerRevivePlayer(true);
	}

	/// <summary>
	/// Only the killer's own client acts on this. Ids not in the player dictionary are ignored.
	/// </summary>
	[ClientRpc]
	public void RpcTellThisActorHeKilledSomeone(NetworkInstanceId netIdOfPlayerHeKilled)
	{
			// don't give online credit to people who this isn't for
		if (isLocalPlayer == false) {
			return;
		}

		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(netIdOfPlayerHeKilled) == false) {
			return;
		}

		RRActor playerHeKilled;
		playerHeKilled = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[netIdOfPlayerHeKilled];
		string usernameOfPlayerHeKilled = playerHeKilled.myMultiplayerActorControllerScript.syncSteamUsername;
		ShowYouKilledSomeonePopup_client(usernameOfPlayerHeKilled);

		// Each scheduled removal takes index 0, so entries leave in the order they were added, 0.5
		// s later. AddFakeKillToMyScoreCountIfThisKillDoesNotMatch_client checks against this list
		// within that window.
		listOfPlayersIKilledRecentlyOnTheServer.Add(playerHeKilled.myMultiplayerActorControllerScript);
		SmartInvoke(RemoveFromListOfPlayersKilledOnServerAfterEnoughTimeHasPassed, 0.5f);
	}

	void RemoveFromListOfPlayersKilledOnServerAfterEnoughTimeHasPassed()
	{
		// Removes the oldest entry; each scheduled call pairs with one earlier Add.
		listOfPlayersIKilledRecentlyOnTheServer.RemoveAt(0);
	}

	/// <summary>
	/// At most one kill popup is kept. An earlier one is destroyed and the list is cleared before
	/// the new one is added.
	/// </summary>
	void ShowYouKilledSomeonePopup_client(string usernameOfPlayerHeKilled)
	{
		if (listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Count > 0) {
			if (listOfPopUpMessagesTellingPeopleSomeoneWasKilled[0] != null) {
				Destroy(listOfPopUpMessagesTellingPeopleSomeoneWasKilled[0].gameObject);
			}

			listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Clear();
		}

        // must be opposite of team conditional
		Color teamColor;
		// The killer's popup takes the victim team's colour, so a blue killer sees red.
		if (myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM) {
			teamColor = OnlineMultiplayerController.Instance.redTeamColor;
		} else {
			teamColor = OnlineMultiplayerController.Instance.blueTeamColor;
		}

		Online_PopupMessageCanvas yourKilledSomeoneMessage = Online_PopupMessageCanvas.CreateNewPopup(Vector3.up, null, string.Format(ScriptLocalization.HUD_Multiplayer.YouKilled, usernameOfPlayerHeKilled), teamColor, 4, false, false, false);
		listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Add(yourKilledSomeoneMessage);
	}

	/// <summary>
	/// Runs on the hitter's computer. Blunt or axe hits, and hits on a target without the helmet
	/// bonus, are counted per target. Other hits go straight to the server notice at the end. Ids
	/// not in the player dictionary are ignored.
	/// </summary>
	public void CallTellClientsIHitAPlayer_client(NetworkInstanceId playerWhoWasHitNetID)
	{
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerWhoWasHitNetID) == false) {
			return;
		}

		RRActor whoWasHitActor;
		whoWasHitActor = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerWhoWasHitNetID];

			// check for multiple hits in a short time period to make the hit credit popup show more reliably
		if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.weaponDamageType == WeaponBase.WeaponDamageType.Blunt || associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.weaponDamageType == WeaponBase.WeaponDamageType.Axe || whoWasHitActor.RiderAttributes.onlineClassBonuses.helmet == false) {
			if (dictionaryOfPlayersIHitRecently.ContainsKey(playerWhoWasHitNetID) == false) {
				List<float> shotTimes = new List<float>();
				shotTimes.Add(Time.time);
				dictionaryOfPlayersIHitRecently.Add(playerWhoWasHitNetID, shotTimes);
			} else {
				List<float> shotTimes;
				shotTimes = dictionaryOfPlayersIHitRecently[playerWhoWasHitNetID];

				for (int i = shotTimes.Count-1; i >= 0; i--) {
					float shotTime = shotTimes[i];
					// Walks backwards so that RemoveAt(i) only shifts entries already visited. A
					// hit within 0.2 s of any stored hit returns from the whole method, so that
					// hit is neither counted nor sent to the server below. Times older than 20 s
					// are pruned so the count starts fresh.
					if (Time.time - shotTime < 0.2) {
						return;
					}
						// remove old shot times so we can get a new scratch hit count
					if (Time.time - shotTime > 20) {
						shotTimes.RemoveAt(i);
					}
				}

				shotTimes.Add(Time.time);

				int shotCount = shotTimes.Count;
				// More than 4 stored times fakes a kill on this computer. For example, hits at 0,
				// 1, 2, 3 and 4 s give a count of 5 on the fifth. FakeKillPlayer_client then drops
				// the target's entry from the local actor's dictionary, so counting restarts.
				if (shotCount > 4) {
					whoWasHitActor.myMultiplayerActorControllerScript.FakeKillPlayer_client();
					ShowYouKilledSomeonePopup_client(whoWasHitActor.myMultiplayerActorControllerScript.syncSteamUsername);

						// do not worry about free for all kills, that is handled in the ServerSubtractHealth and this function is only for credit on enlarging scratch count
					if (OnlineMultiplayerController.Instance.teamsAreOn && this.myTeam != whoWasHitActor.myMultiplayerActorControllerScript.myTeam) {
						listOfPlayersIKilledRecentlyOnMyComputer.Add(whoWasHitActor.myMultiplayerActorControllerScript);
						// The removal runs at 0.6 s and the check at 0.5 s, so the check still
						// finds this entry at index 0.
						SmartInvoke(RemoveFromListOfPlayersKilledOnMyComputerAfterEnoughTimeHasPassed_client, 0.6f);

						SmartInvoke(AddFakeKillToMyScoreCountIfThisKillDoesNotMatch_client, 0.5f);
					}
				}
			}
		}

        // below tells server this player hit another player
        NetworkInstanceId localPlayerNetID = OnlineMultiplayerController.Instance.localActorOnThisComputer.gameObject.GetComponent<NetworkIdentity>().netId;
        // The hitter is this object. The local actor's id marks the computer the hit was seen on.
        NetworkInstanceId otherPlayerNetID = gameObject.GetComponent<NetworkIdentity>().netId;
		CallCmdTellServerIHitAPlayer(otherPlayerNetID, playerWhoWasHitNetID, localPlayerNetID, associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.WeaponName);
	}
		
	void RemoveFromListOfPlayersKilledOnMyComputerAfterEnoughTimeHasPassed_client()
	{
		// Only removes when the front entry is not null.
		if (listOfPlayersIKilledRecentlyOnMyComputer[0] != null) {
			listOfPlayersIKilledRecentlyOnMyComputer.RemoveAt(0);
		}
	}

	void AddFakeKillToMyScoreCountIfThisKillDoesNotMatch_client()
	{
		if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE) {
			return;
		}
		
			// if the player did not die according to the server recently (they died on 3 cumulative scratches going negative, for example) then we will still have the listOfPlayersIKilledRecentlyOnMyComputer to that dead player stored, so we need to ignore it so that the team score isn't double inflated
		if (listOfPlayersIKilledRecentlyOnMyComputer[0] != null && listOfPlayersIKilledRecentlyOnTheServer.Contains(listOfPlayersIKilledRecentlyOnMyComputer[0]) == false) {
			CallCmdTellServerToAddFakeKillToMyKillScore();
		}
	}

    [Command]
    void CmdTellServerToAddFakeKillToMyKillScore()
    {
        OnlineMultiplayerController.Instance.AddToPlayerScore(this);
    }

    	// this gives the appearnance / calculations of player death but keeps the player alive on the computer the calculation takes place (get credit for player killed, but player will keep going on own computer)
	public void FakeKillPlayer_client()
	{
		OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.RemovePlayerHitTimesFromList_client(gameObject.GetComponent<NetworkIdentity>().netId);

		((Component)associatedActor.HealthTracker).GetComponent<PlayerHealthTracker>().OnlineMultiplayerFakeKillPlayer();
	}

	/// <summary>
	/// Without the local-player setup check, the local controller used below may not exist yet.
	/// </summary>
	public void KillPlayer_both()
	{
			// if this is on a remote player, it will remove the hitTimes for the player who is about to die anyway. If the dict doesn't contain it, it will print a warning. So ensure that this is being called for a local player.
		if (isLocalPlayer == false && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp == true) {
			OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.RemovePlayerHitTimesFromList_client(gameObject.GetComponent<NetworkIdentity>().netId);
		}

		((Component)associatedActor.HealthTracker).GetComponent<PlayerHealthTracker>().OnlineMultiplayerKillPlayer();
	}

	public void RemovePlayerHitTimesFromList_client(NetworkInstanceId playerToRemoveNetID)
	{
		if (dictionaryOfPlayersIHitRecently.ContainsKey(playerToRemoveNetID)) {
			dictionaryOfPlayersIHitRecently.Remove(playerToRemoveNetID);
		}
	}

	[Command]
	public void CmdTellServerIHitAPlayer(NetworkInstanceId networkIDOfPlayerWhoHit, NetworkInstanceId networkIDOfPlayerWhoWasHit, NetworkInstanceId networkIDOfPlayerWhosComputerThisHappenedOn, string weaponName)
	{
		// The target id must be a key of the player dictionary; the indexer throws otherwise.
		MultiplayerActorController otherPlayer = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[networkIDOfPlayerWhoWasHit].myMultiplayerActorControllerScript;
		OnlineMultiplayerController.Instance.EnsurePlayerIsCloseEnoughToHitTheOtherPlayerAndIsNotCheating(this, otherPlayer);

		OnlineMultiplayerController.Instance.CheckForMatchesFromPlayerHits_server(networkIDOfPlayerWhoHit, networkIDOfPlayerWhoWasHit, networkIDOfPlayerWhosComputerThisHappenedOn, false, false, weaponName);
	}
		
	[Command]
	public void CmdTellServerSomeoneKilledMe(NetworkInstanceId networkInstanceIDOfLastPlayerWhoHitThisActor, string weaponName)
	{
		CallRpcTellClientsThisActorWasMurdered(networkInstanceIDOfLastPlayerWhoHitThisActor, weaponName);

		// A server that is not a host gets no ClientRpc, so it kills its own copy here. The
		// fall-off damage is cleared so the server copy loses no points for a later fall.
		if (OnlineMultiplayerController.Instance.thisComputerIsServer && OnlineMultiplayerController.Instance.serverComputerIsHost == false) {
			KillPlayer_both();
            associatedActor.actorStats.actorDamageTakenTrackerForPurposeOfFallingOff = 0;       // we don't want the player to lose points on the server later dying of falling off the map
        }

		// With an unknown killer id the death is still broadcast, but no one gets credit or score.
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(networkInstanceIDOfLastPlayerWhoHitThisActor) == false) {
			return;
		}
			
		RRActor lastActorWhoHitThisActor;
		lastActorWhoHitThisActor = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[networkInstanceIDOfLastPlayerWhoHitThisActor];
		lastActorWhoHitThisActor.myMultiplayerActorControllerScript.CallRpcTellThisActorHeKilledSomeone(this.gameObject.GetComponent<NetworkIdentity>().netId);

			// opposite of team conditional
		if (OnlineMultiplayerController.Instance.teamsAreOn == false || lastActorWhoHitThisActor.myMultiplayerActorControllerScript.myTeam != this.myTeam) {
			OnlineMultiplayerController.Instance.AddToPlayerScore(lastActorWhoHitThisActor.myMultiplayerActorControllerScript);
		}
	}

	[Command]
	public void CmdTellServerIDied(int deathWeaponType)
	{
			// the server stops counting suicide numbers after someone finishes the race
		if (syncFinishedRace == false) {
			NetworksyncNumberOfSuicides = syncNumberOfSuicides + 1;
			NetworksyncCumulativeSuicides = syncCumulativeSuicides + 1;

			OnlineMultiplayerController.Instance.CalculateTeamScores_server(false);
		}

		CallRpcTellClientsThisActorDiedOfHisOwnDoing(deathWeaponType);

		// Same reason as for the murder case: a server that is not a host has no client to receive
		// the RPC.
		if (OnlineMultiplayerController.Instance.thisComputerIsServer && OnlineMultiplayerController.Instance.serverComputerIsHost == false) {
			KillPlayer_both();
		}
	}

	[Command]
	public void CmdTellServerIWasHit(NetworkInstanceId playerWhoHitMeNetID, bool didThisHitKillMe, bool wouldThisHitKnockMeOffBikeIfMatch)
	{
		// The victim's own id is passed as both the player who was hit and the computer it
		// happened on, with no weapon name.
		NetworkInstanceId localPlayerNetID = associatedActor.gameObject.GetComponent<NetworkIdentity>().netId;
		OnlineMultiplayerController.Instance.CheckForMatchesFromPlayerHits_server(playerWhoHitMeNetID, localPlayerNetID, localPlayerNetID, didThisHitKillMe, wouldThisHitKnockMeOffBikeIfMatch, null);
	}
}
