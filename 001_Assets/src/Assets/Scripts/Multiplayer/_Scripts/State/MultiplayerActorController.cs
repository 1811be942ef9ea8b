using System.Collections.Generic;
using BradaNo.Tools.Logging;
using Steamworks;
using UnityEngine;
using UnityEngine.Networking;

public partial class MultiplayerActorController : RRNetworkBehaviour
{
	#region References
	public RRActor associatedActor;
	public RRBike bikeScript;
	public Transform myTransform;
	public Player_SyncPosition myPlayer_SyncPositionScript;
	public Player_SyncRotation myPlayer_SyncRotationScript;
	public OnlineStats localPlayerOnlineStats;
	public MultiplayerActorControllerAllCostDelivery myMACAllCostDeliveryScript;
	public GameObject SmokeForBikePrefab;
	#endregion

	#region State
	public bool actorHasBeenSetup = false;
	public OnlineMultiplayerController.MultiplayerTeam myTeam;
	public PlayerChoices thisPlayersChoices = new PlayerChoices();
	public bool isInvincible = false;
	public bool changeTeamAtEndOfRace = false;
	public List<int> currentWeaponsForThisActor = new List<int>();
	public Vector3 positionOfGrenadeExplosionIWasJustHitBy;
	public float timeOfLastPingResponse;

	Vector3 currentPosition;
	Vector3 forwardDirection;
	bool searchAllNodesNextTime = true;
	int lastPositionSentByServer;
	int savedWeaponNameForMissedSync;
	bool aboutToSyncWeaponAgain = false;

	List<Online_PopupMessageCanvas> listOfPopUpMessagesTellingPeopleSomeoneWasKilled = new List<Online_PopupMessageCanvas>();
	List<MeleeCombatScript.AttackSide> savedAttackSides = new List<MeleeCombatScript.AttackSide>();
	MeleeCombatScript.AttackSide savedAttackSideForKick;
	List<MultiplayerActorController> listOfPlayersIKilledRecentlyOnMyComputer = new List<MultiplayerActorController>();
	List<MultiplayerActorController> listOfPlayersIKilledRecentlyOnTheServer = new List<MultiplayerActorController>();
	Dictionary<NetworkInstanceId, List<float>> dictionaryOfPlayersIHitRecently = new Dictionary<NetworkInstanceId, List<float>>();
	#endregion

	#region Tuning
	public float howMuchLongerKicksTake = 0.25f;
	public int startingNitroFuel = 50;
	public float startingJumpjetFuel = 100f;
	public float onlineRubberBandingAccelerationDecreaseAmount = 0.4f;
	public float MaxExplosionForce = 1000f;
	public float ExplosionRadius = 10f;
	public float ExplosionUpwardsModifier = 2f;
	#endregion

	#region SyncVars
	[SyncVar]
	public string syncSteamUsername = "";
	[SyncVar]
	public int syncMyTeamInt;
	[SyncVar]
	public int syncMyWeapon;
	[SyncVar]
	public bool syncFinishedRace;
	[SyncVar]
	public int syncRacePosition;
	[SyncVar]
	public int syncRacePositionPoints;
	[SyncVar]
	public int syncNumberOfSuicides;
	[SyncVar]
	public int syncCurrentNode;
	[SyncVar]
	public int syncCumulativeNumberOfKills;
	[SyncVar]
	public int syncCumulativePoints;
	[SyncVar]
	public bool syncIsInvincible;
	[SyncVar]
	public int syncNumberOfKills;
	[SyncVar]
	public int syncCumulativeSuicides;
	[SyncVar]
	public int syncCumulativeRacePositionPoints;

	public bool NetworksyncIsInvincible
	{
		get { return syncIsInvincible; }
		set { SetSyncVar(value, ref syncIsInvincible, 1024u); }
	}

	public int NetworksyncNumberOfKills
	{
		get { return syncNumberOfKills; }
		set
		{
			int num = value;
			if (NetworkServer.localClientActive && !syncVarHookGuard)
			{
				syncVarHookGuard = true;
				SyncNumberOfKills(value);
				syncVarHookGuard = false;
			}
			SetSyncVar(num, ref syncNumberOfKills, 2048u);
		}
	}

	public int NetworksyncCumulativeSuicides
	{
		get { return syncCumulativeSuicides; }
		set { SetSyncVar(value, ref syncCumulativeSuicides, 4096u); }
	}

	public int NetworksyncCumulativeRacePositionPoints
	{
		get { return syncCumulativeRacePositionPoints; }
		set { SetSyncVar(value, ref syncCumulativeRacePositionPoints, 8192u); }
	}
	#endregion

	#region Setup
	void Awake()
	{
		myPlayer_SyncPositionScript = GetComponent<Player_SyncPosition>();
		myPlayer_SyncRotationScript = GetComponent<Player_SyncRotation>();
		localPlayerOnlineStats = GetComponent<OnlineStats>();
		myMACAllCostDeliveryScript = GetComponent<MultiplayerActorControllerAllCostDelivery>();
		if (myMACAllCostDeliveryScript != null)
		{
			myMACAllCostDeliveryScript.myMACScript = this;
		}
		if (localPlayerOnlineStats != null)
		{
			localPlayerOnlineStats.associatedMACScript = this;
		}
	}

	void Update()
	{
		if (actorHasBeenSetup == false)
		{
			SetupActor_both();
			return;
		}

		OnlineMultiplayerController.CurrentMode currentMode = OnlineMultiplayerController.Instance.currentMode;
		if (OnlineMultiplayerController.Instance.roadData == null || (currentMode != OnlineMultiplayerController.CurrentMode.START_OF_RACE && currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE))
		{
			return;
		}

		DetermineRoadNodesInFrontAndBehindActor_both();
		if (OnlineMultiplayerController.Instance.thisComputerIsServer)
		{
			NetworksyncCurrentNode = associatedActor.RoadPosition.NextNodeIndex;
		}
	}

	// Finds the actor this network player drives and registers it with the online session
	void SetupActor_both()
	{
		if (associatedActor == null)
		{
			associatedActor = GetComponentInChildren<RRActor>();
		}
		if (associatedActor == null || associatedActor.Bike == null || OnlineMultiplayerController.Instance == null)
		{
			return;
		}

		bikeScript = associatedActor.Bike;
		myTransform = bikeScript.transform;
		associatedActor.myMultiplayerActorControllerScript = this;
		associatedActor.multiplayerActorControl = isLocalPlayer ? RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER : RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK;
		OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[netId] = associatedActor;
		OnlineMultiplayerController.Instance.ParticipantsInTheRace.Add(associatedActor);
		OnlineMultiplayerController.Instance.multiplayerBikeTransforms.Add(myTransform);
		if (associatedActor.AssociatedPlayer != null)
		{
			OnlineMultiplayerController.Instance.players.Add(associatedActor.AssociatedPlayer);
		}

		if (isLocalPlayer)
		{
			OnlineMultiplayerController.Instance.localActorOnThisComputer = associatedActor;
			OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript = this;
			OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp = true;
			CallCmdTellServerMySteamUsername(SteamManager.IsInitialized ? SteamFriends.GetPersonaName() : "Player");
		}
		actorHasBeenSetup = true;
	}

	public void GiveRacerStartingPositionAndRotation_both(Vector3 startPosition)
	{
		Quaternion startRotation = OnlineMultiplayerController.Instance.raceStartPositions.raceStartPosition.rotation;
		myTransform.position = startPosition;
		myTransform.rotation = startRotation;
		associatedActor.Bike.ClientRespawnAfterKnockedOffBike(startPosition, startRotation, false);
		associatedActor.RoadPosition.UpdatePosition(startPosition, startRotation * Vector3.forward, OnlineMultiplayerController.Instance.missionStartRoadNodeIndexForProgressBar + 1);
	}
	#endregion

	#region SyncVar hooks
	void SyncTeam_client(int teamInt)
	{
		myTeam = (OnlineMultiplayerController.MultiplayerTeam)teamInt;
		if (actorHasBeenSetup && OnlineMultiplayerController.Instance != null)
		{
			OnlineMultiplayerController.Instance.RecreateProgressBarIcons_client();
		}
	}

	public void SyncWeapon_client(int weaponIndex)
	{
		if (isLocalPlayer)
		{
			return;
		}
		if (associatedActor == null || associatedActor.UnchangingElements == null)
		{
			savedWeaponNameForMissedSync = weaponIndex;
			if (aboutToSyncWeaponAgain == false)
			{
				aboutToSyncWeaponAgain = true;
				SmartInvoke(RetryWeaponSync, 0.3f);
			}
			return;
		}
		associatedActor.UnchangingElements.myWeaponSelectScript.MultiplayerChangeWeaponOnClientComputers(weaponIndex);
	}

	void RetryWeaponSync()
	{
		aboutToSyncWeaponAgain = false;
		if (OnlineMultiplayerController.Instance.thisComputerIsServer && OnlineMultiplayerController.Instance.serverComputerIsHost == false)
		{
			TellServerToChangeMyWeaponOnClientComputers(savedWeaponNameForMissedSync);
		}
		else
		{
			SyncWeapon_client(savedWeaponNameForMissedSync);
		}
	}
	#endregion

	#region Server commands
	[Command]
	public void CmdTellServerMySteamUsername(string username)
	{
		NetworksyncSteamUsername = username;
	}

	[Command]
	public void CmdProvideUsernameToServer(string username)
	{
		NetworksyncSteamUsername = username;
		PDLogger.Log("Player " + netId + " is " + username);
	}

	[Command]
	public void CmdRespondToPingRequest()
	{
		timeOfLastPingResponse = Time.time;
	}

	[Command]
	public void CmdSendServerMyLoadoutChoices(int teamChoice, int riderChoice, int bikeChoice, string username)
	{
		OnlineMultiplayerController.MultiplayerTeam team = (OnlineMultiplayerController.MultiplayerTeam)teamChoice;
		int startingPosition = 0;
		foreach (RRActor actor in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Values)
		{
			if (actor != null && actor.myMultiplayerActorControllerScript != this && actor.myMultiplayerActorControllerScript.myTeam == team)
			{
				startingPosition++;
			}
		}
		startingPosition = Mathf.Clamp(startingPosition, 0, OnlineMultiplayerController.Instance.numberOfPlayersPerTeam - 1);

		NetworksyncSteamUsername = username;
		NetworksyncMyTeamInt = teamChoice;
		CallRpcTellClientsThisPlayersLoadoutChoices(teamChoice, riderChoice, bikeChoice, startingPosition, username);
	}

	[Command]
	public void CmdTellServerIAmDisconnecting()
	{
		PDLogger.Log(syncSteamUsername + " is leaving the server");
		OnlineMultiplayerController.Instance.listOfPlayersWhoHaveNotEnteredRaceYet.Remove(this);
		OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcRemoveClientFromListsOnDisconnect(netId);
	}

	[Command]
	public void CmdTellServerICrashed(float crashSpeed)
	{
		CallRpcTellClientsICrashed(crashSpeed);
	}

	[Command]
	public void CmdTellServerMyVote(bool vote)
	{
		OnlineMultiplayerController.Instance.AddKickPlayerVote_server(this, vote);
	}

	[Command]
	public void CmdUpdateDamageDone(NetworkInstanceId playerWhoDidDamageNetID, int damageDone)
	{
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerWhoDidDamageNetID) == false) { return; }
		OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerWhoDidDamageNetID].myMultiplayerActorControllerScript.localPlayerOnlineStats.UpdateDamageDone(damageDone);
	}
	#endregion

	[ClientRpc]
	public void RpcTellClientsThisPlayersLoadoutChoices(int teamChoice, int riderChoice, int bikeChoice, int startingPositionForNewPlayer, string username)
	{
		thisPlayersChoices.riderChoice = riderChoice;
		thisPlayersChoices.bikeChoice = bikeChoice;
		myTeam = (OnlineMultiplayerController.MultiplayerTeam)teamChoice;
		lastPositionSentByServer = startingPositionForNewPlayer;

		if (actorHasBeenSetup)
		{
			associatedActor.Online_ChangeRider();
			OnlineMultiplayerController.Instance.RecreateProgressBarIcons_client();
		}
	}
}
