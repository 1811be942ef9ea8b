using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Networking;

public class OnlineMultiplayerController : MonoBehaviour
{
	#region Types
	public enum CurrentMode
	{
		NOT_IN_MULTIPLAYER_MODE,
		WAITING_FOR_PLAYERS,
		START_OF_RACE,
		DURING_RACE,
		END_OF_RACE
	}

	public enum MultiplayerTeam
	{
		RED_TEAM,
		BLUE_TEAM
	}

	public enum TypeOfCheating
	{
		CHANGING_TO_WEAPON_HE_SHOULD_NOT_HAVE,
		HIT_FAR_AWAY_RESOURCE_PICKUP,
		HIT_FAR_AWAY_WEAPON_PICKUP
	}

	public enum ReasonsForKickByServer
	{
		SERVER_COMMAND_LINE,
		SERVER_FOUND_YOU_CHEATING,
		YOUR_COMPUTER_FOUND_YOU_CHEATING,
		KICK_VOTE_ENDED
	}

	public class KickPlayerVoteInfo
	{
		public MultiplayerActorController playerToBeKicked;
		public MultiplayerTeam team;
		public int votesNeededToBeKicked;
		public int numberOfYesVotes;
		public float timeVoteStarted;
		public List<MultiplayerActorController> playersWhoVoted = new List<MultiplayerActorController>();
	}

	public class PlayerTriggerBoxes
	{
		public RRActor playerActorScript;
		public GameObject leftTriggerBox;
		public GameObject rightTriggerBox;
		public GameObject enemyTriggerBox;
	}

	[System.Serializable]
	public class RaceStartPositions
	{
		public Transform raceStartPosition;
		public Transform[] blueTeamStartPositions;
		public Transform[] redTeamStartPositions;
	}
	#endregion

	#region Session flags
	public static OnlineMultiplayerController Instance;
	public static bool onlineModeOn = false;
	public static bool disableGraphicsForServer = false;
	public static bool thisComputerCannotBeServer = false;
	public static int currentVersionNumber = 1;

	public static bool comingFromOnlineGame = false;
	public static bool playerWasDisconnectedIntentionally = false;
	public static bool wasJustKickedFromOnlineGame = false;
	public static bool justIdledOutOfOnlineGame = false;
	public static bool justPingedOutOfOnlineGame = false;
	public static ReasonsForKickByServer reasonForLastKickFromServer;
	#endregion

	#region Connection
	public int port = 7777;
	public string ipAddress = "localhost";
	public bool enableServerConsole = false;
	public NetworkManager_Custom myCustomNetworkManagerScript;
	public MultiplayerNetworkFunctions myMultiplayerNetworkFunctionsScript;
	public OnlineChat myOnlineChatScript;
	public OnlineExperienceGain myOnlineExperienceGainScript;

	public bool thisComputerIsServer = false;
	public bool serverComputerIsHost = false;
	public bool localPlayerHasBeenSetUp = false;
	public bool clientHasNotBeenSetUpYetInThisScene = true;
	public bool aboutToChangeScene = false;
	public float timeOfSetupCheck;
	public CurrentMode currentMode = CurrentMode.NOT_IN_MULTIPLAYER_MODE;
	#endregion

	#region Players
	public RRActor localActorOnThisComputer;
	public MultiplayerActorController localActorOnThisComputerMultiplayerActorControllerScript;
	public Dictionary<NetworkInstanceId, RRActor> dictionaryOfPlayersAndTheirNetworkInstanceIDs = new Dictionary<NetworkInstanceId, RRActor>();
	public List<RRPlayer> players = new List<RRPlayer>();
	public List<RRParticipant> ParticipantsInTheRace = new List<RRParticipant>();
	public List<Transform> multiplayerBikeTransforms = new List<Transform>();
	public List<MultiplayerActorController> listOfPlayersWhoHaveNotEnteredRaceYet = new List<MultiplayerActorController>();
	public List<PlayerTriggerBoxes> listOfPlayerTriggerBoxes = new List<PlayerTriggerBoxes>();
	public List<OnlinePositionIndicator> listOfOnlinePositionIndicators = new List<OnlinePositionIndicator>();
	public GameObject leftTriggerBox;
	public GameObject rightTriggerBox;
	#endregion

	#region Teams and scoring
	public bool teamsAreOn = true;
	public bool friendlyFireOn = false;
	public int numberOfPlayersPerTeam = 5;
	public Color redTeamColor = Color.red;
	public Color blueTeamColor = Color.blue;
	public int pointsPerKill = 1;
	public int pointsTakenOffPerSuicide = 1;
	public int pointsPerRacePosition = 1;
	public int numberOfRoundsToWinBeforeRaceRestarts = 3;
	public int secondsBeforeRaceStarts = 5;
	public int secondsRaceLasts = 300;
	public int secondsOfResultsAfterRace = 15;
	public float secondsAKickVoteLasts = 30f;
	public float maxDistanceToHitAnotherPlayer = 60f;

	int numberOfPlayersWhoFinishedThisRace = 0;
	readonly List<MultiplayerActorController> playersWhoWereTooLateToFinish = new List<MultiplayerActorController>();
	float timeUntilServerTimerTicks = 1f;
	KickPlayerVoteInfo redTeamKickPlayerVoteInfo;
	KickPlayerVoteInfo blueTeamKickPlayerVoteInfo;
	readonly List<string> cheatingReports = new List<string>();

	public KickPlayerVoteInfo MyTeamKickPlayerVoteInfo
	{
		get
		{
			if (localActorOnThisComputerMultiplayerActorControllerScript == null) { return null; }
			return GetKickPlayerVoteInfo(localActorOnThisComputerMultiplayerActorControllerScript.myTeam);
		}
	}
	#endregion

	#region Scene
	public RoadData roadData;
	public RaceStartPositions raceStartPositions;
	public MultiplayerFinishLine finishLine;
	public Transform[] finishLinePositions;
	public Transform flagworldStartingPositionForRestart;
	public LayerMask terrainLayer;
	public LayerMask shootableLayers;
	public bool sceneHasInfiniteNitro = false;
	public bool limitCrashCamMinY = false;
	public int missionStartRoadNodeIndexForProgressBar = 0;
	public int numberOfRoadNodesInProgressBar = 100;
	public float progressBarLeftEdge;
	public float progressBarWidth;
	public Sprite progressBarIconAlive;
	public Camera myLocalPlayerCamera;
	public RRCamera cameraPrefabFromScene;
	public PlayerBikeProfile customBikeProfile;
	public float maxBikeSpeed = 60f;
	#endregion

	#region Weapons and pickups
	public WeaponBase grenadeLauncher;
	public WeaponBase pipeBomb;
	public WeaponBase shotgunPickupWeapon;
	public WeaponBase automaticGunPickupWeapon;
	public GameObject pipeBombObject;
	public LineRenderer multiplayerBulletTracerPrefab;
	public List<WeaponPickup> weaponPickups = new List<WeaponPickup>();
	public List<ResourcePickup> resourcePickups = new List<ResourcePickup>();
	#endregion

	#region Effects
	public Online_PopupMessageCanvas PopupMessagePrefab;
	public OnlinePositionIndicator onlinePositionIndicatorPrefab;
	public AudioSource onlineSoundEffectsAudioSource;
	public AudioClip grenadeHitAudio;
	#endregion

	// The controller lives in the online scenes: loading one switches online mode on
	void Awake()
	{
		Instance = this;
		onlineModeOn = true;
		currentMode = CurrentMode.WAITING_FOR_PLAYERS;
		if (myCustomNetworkManagerScript == null) { myCustomNetworkManagerScript = FindObjectOfType<NetworkManager_Custom>(); }
		if (myMultiplayerNetworkFunctionsScript == null) { myMultiplayerNetworkFunctionsScript = FindObjectOfType<MultiplayerNetworkFunctions>(); }
		if (myOnlineChatScript == null) { myOnlineChatScript = GetComponentInChildren<OnlineChat>(); }
		if (myOnlineExperienceGainScript == null) { myOnlineExperienceGainScript = GetComponent<OnlineExperienceGain>(); }
		MultiplayerInviteManager.Initialize();
	}

	void Update()
	{
		if (!onlineModeOn || !thisComputerIsServer || myMultiplayerNetworkFunctionsScript == null) { return; }

		UpdateKickPlayerVotes_server();

		if (currentMode == CurrentMode.WAITING_FOR_PLAYERS)
		{
			if (dictionaryOfPlayersAndTheirNetworkInstanceIDs.Count > 0) { RestartRaceCoroutine(); }
			return;
		}

		if (currentMode == CurrentMode.DURING_RACE)
		{
			UpdateRacePositions_server();
		}

		timeUntilServerTimerTicks -= Time.deltaTime;
		if (timeUntilServerTimerTicks > 0f) { return; }
		timeUntilServerTimerTicks += 1f;

		if (currentMode == CurrentMode.DURING_RACE)
		{
			myMultiplayerNetworkFunctionsScript.NetworksyncMatchTime = myMultiplayerNetworkFunctionsScript.syncMatchTime + 1;
		}
		if (myMultiplayerNetworkFunctionsScript.syncServerTimer > 0)
		{
			myMultiplayerNetworkFunctionsScript.NetworksyncServerTimer = myMultiplayerNetworkFunctionsScript.syncServerTimer - 1;
			if (myMultiplayerNetworkFunctionsScript.syncServerTimer > 0) { return; }
		}

		switch (currentMode)
		{
			case CurrentMode.START_OF_RACE:
				currentMode = CurrentMode.DURING_RACE;
				myMultiplayerNetworkFunctionsScript.NetworksyncServerTimer = secondsRaceLasts;
				break;
			case CurrentMode.DURING_RACE:
				EndRace_server();
				break;
			case CurrentMode.END_OF_RACE:
				RestartRaceCoroutine();
				break;
		}
	}

	#region Session
	public static void ResetOnlineMode()
	{
		onlineModeOn = false;
		if (Instance == null) { return; }

		Instance.thisComputerIsServer = false;
		Instance.serverComputerIsHost = false;
		Instance.localPlayerHasBeenSetUp = false;
		Instance.clientHasNotBeenSetUpYetInThisScene = true;
		Instance.aboutToChangeScene = false;
		Instance.currentMode = CurrentMode.NOT_IN_MULTIPLAYER_MODE;
		Instance.localActorOnThisComputer = null;
		Instance.localActorOnThisComputerMultiplayerActorControllerScript = null;
		Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Clear();
		Instance.players.Clear();
		Instance.ParticipantsInTheRace.Clear();
		Instance.multiplayerBikeTransforms.Clear();
		Instance.listOfPlayersWhoHaveNotEnteredRaceYet.Clear();
		Instance.listOfPlayerTriggerBoxes.Clear();
		Instance.listOfOnlinePositionIndicators.Clear();
		Instance.weaponPickups.Clear();
		Instance.resourcePickups.Clear();
		Instance.redTeamKickPlayerVoteInfo = null;
		Instance.blueTeamKickPlayerVoteInfo = null;
		Instance.numberOfPlayersWhoFinishedThisRace = 0;
	}

	public void DisconnectFromServer()
	{
		if (localActorOnThisComputerMultiplayerActorControllerScript != null && NetworkClient.active)
		{
			localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellServerIAmDisconnecting();
		}

		if (thisComputerIsServer)
		{
			NetworkManager.singleton.StopHost();
		}
		else if (NetworkManager_Custom.clientConnection != null)
		{
			NetworkManager_Custom.clientConnection.Disconnect();
		}
		ShutdownMultiplayer_client();
	}

	public void ShutdownMultiplayer_client()
	{
		OnlineAiBikeController.ClearAllInstancesOfOnlineAiBikeController();
		RROverseer.Instance.AttemptRRTeardownForSceneMultiplayer();
		RRSpawnPool.Instance.RRTeardownForPlaythrough();

		if (!RROverseer.IsGUIModeActive)
		{
			RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
		}

		comingFromOnlineGame = true;
		RROverseer.Instance.persistentOnlineData.playerChoseInputSource = false;

		RROverseer.Instance.GoToSceneSync(RRScene.MainMenu, LoadingScreen.HintType.Random, false, () =>
		{
			ResetOnlineMode();
		});
	}

	public void SetupRiderForTeam(RRActor actor, int riderChoice, MultiplayerTeam team, RRPlayer player)
	{
		var multiplayerRiders = Manager<RROverseer>.Instance.GarageData.MultiplayerRiders;
		if (multiplayerRiders.Count == 0) { return; }

		// The join menu sends its rider slider value plus one
		GarageDataContainer.OnlineRiderAllTeams riderForAllTeams = multiplayerRiders[Mathf.Clamp(riderChoice - 1, 0, multiplayerRiders.Count - 1)];
		OnlineRider chosenRider = team == MultiplayerTeam.BLUE_TEAM ? riderForAllTeams.BlueRider : riderForAllTeams.RedRider;

		actor.riderVariantsPrefabs = new RRRiderAttributes[] { chosenRider.RiderPrefab };
		actor.helmetVariantsPrefabs = new Helmet[] { chosenRider.HelmetPrefab };
		if (player != null)
		{
			actor.progressBarIconAlive = progressBarIconAlive;
		}
	}

	public ObscuredInt GetIndexOfWeaponForOnline(string weaponName)
	{
		System.Collections.ObjectModel.ReadOnlyCollection<WeaponBase> allWeapons = RROverseer.Instance.GeneralData.AllWeapons;
		for (int i = 0; i < allWeapons.Count; i++)
		{
			if (allWeapons[i].WeaponName == weaponName) { return i; }
		}
		PDLogger.LogWarning("couldn't find multiplayer weapon: " + weaponName);
		return 0;
	}
	#endregion

	#region Race
	public void RestartRaceCoroutine()
	{
		StartCoroutine(RestartRace_server());
	}

	IEnumerator RestartRace_server()
	{
		currentMode = CurrentMode.START_OF_RACE;
		numberOfPlayersWhoFinishedThisRace = 0;
		playersWhoWereTooLateToFinish.Clear();
		myMultiplayerNetworkFunctionsScript.NetworksyncMatchTime = 0;

		int redRounds = myMultiplayerNetworkFunctionsScript.syncRedTeamRoundsWon;
		int blueRounds = myMultiplayerNetworkFunctionsScript.syncBlueTeamRoundsWon;
		bool matchIsOver = redRounds >= numberOfRoundsToWinBeforeRaceRestarts || blueRounds >= numberOfRoundsToWinBeforeRaceRestarts;
		if (matchIsOver)
		{
			myMultiplayerNetworkFunctionsScript.NetworksyncRedTeamRoundsWon = 0;
			myMultiplayerNetworkFunctionsScript.NetworksyncBlueTeamRoundsWon = 0;
		}

		List<int> redPositions = ShuffledStartPositions(raceStartPositions.redTeamStartPositions.Length);
		List<int> bluePositions = ShuffledStartPositions(raceStartPositions.blueTeamStartPositions.Length);

		foreach (RRActor actor in dictionaryOfPlayersAndTheirNetworkInstanceIDs.Values.ToList())
		{
			if (actor == null) { continue; }
			MultiplayerActorController player = actor.myMultiplayerActorControllerScript;

			if (player.changeTeamAtEndOfRace)
			{
				player.changeTeamAtEndOfRace = false;
				int newTeam = player.myTeam == MultiplayerTeam.BLUE_TEAM ? (int)MultiplayerTeam.RED_TEAM : (int)MultiplayerTeam.BLUE_TEAM;
				player.NetworksyncMyTeamInt = newTeam;
				player.CallRpcChangePlayerTeam(newTeam);
			}

			int killPoints = player.syncNumberOfKills * pointsPerKill - player.syncNumberOfSuicides * pointsTakenOffPerSuicide;
			player.NetworksyncCumulativePoints = player.syncCumulativePoints + killPoints + player.syncRacePositionPoints;
			player.NetworksyncCumulativeRacePositionPoints = player.syncCumulativeRacePositionPoints + player.syncRacePositionPoints;
			player.NetworksyncFinishedRace = false;
			player.NetworksyncRacePosition = 0;
			player.NetworksyncRacePositionPoints = 0;
			player.NetworksyncNumberOfKills = 0;
			player.NetworksyncNumberOfSuicides = 0;
			if (matchIsOver)
			{
				player.NetworksyncCumulativeNumberOfKills = 0;
				player.NetworksyncCumulativeSuicides = 0;
				player.NetworksyncCumulativePoints = 0;
				player.NetworksyncCumulativeRacePositionPoints = 0;
			}

			List<int> teamPositions = player.myTeam == MultiplayerTeam.BLUE_TEAM ? bluePositions : redPositions;
			int position = 0;
			if (teamPositions.Count > 0)
			{
				position = teamPositions[0];
				teamPositions.RemoveAt(0);
			}
			player.CallRpcSendPlayerToRaceStartPosition(position);
			yield return null;
		}

		CalculateTeamScores_server(false);
		myMultiplayerNetworkFunctionsScript.NetworksyncServerTimer = secondsBeforeRaceStarts;
		timeUntilServerTimerTicks = 1f;
	}

	List<int> ShuffledStartPositions(int count)
	{
		List<int> positions = Enumerable.Range(0, count).ToList();
		for (int i = positions.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int temp = positions[i];
			positions[i] = positions[j];
			positions[j] = temp;
		}
		return positions;
	}

	public void RestartRaceOnClientComputers_client()
	{
		currentMode = CurrentMode.START_OF_RACE;
		aboutToChangeScene = false;
		ToggleGUIPoints_client(true);
		RecreateProgressBarIcons_client();
		if (startRaceCountdown != null) { StopCoroutine(startRaceCountdown); }
		startRaceCountdown = StartCoroutine(StartRaceAfterCountdown_client());
	}

	Coroutine startRaceCountdown;

	IEnumerator StartRaceAfterCountdown_client()
	{
		yield return new WaitForSeconds(secondsBeforeRaceStarts);

		if (currentMode != CurrentMode.START_OF_RACE) { yield break; }
		currentMode = CurrentMode.DURING_RACE;
		if (localActorOnThisComputer != null)
		{
			localActorOnThisComputer.ActorController.AllowInput = true;
		}
	}

	public void ResetRoundBecauseEveryoneLeft()
	{
		StopAllCoroutines();
		currentMode = CurrentMode.WAITING_FOR_PLAYERS;
		numberOfPlayersWhoFinishedThisRace = 0;
		redTeamKickPlayerVoteInfo = null;
		blueTeamKickPlayerVoteInfo = null;
		myMultiplayerNetworkFunctionsScript.NetworksyncServerTimer = 0;
		myMultiplayerNetworkFunctionsScript.NetworksyncMatchTime = 0;
		myMultiplayerNetworkFunctionsScript.NetworksyncRedTeamRoundsWon = 0;
		myMultiplayerNetworkFunctionsScript.NetworksyncBlueTeamRoundsWon = 0;
	}

	public void SetFinishLinePosition_server(int finishLinePositionIndex)
	{
		if (finishLine == null || finishLinePositions == null || finishLinePositionIndex >= finishLinePositions.Length) { return; }

		finishLine.transform.position = finishLinePositions[finishLinePositionIndex].position;
		finishLine.transform.rotation = finishLinePositions[finishLinePositionIndex].rotation;
	}

	public void PlayerCrossedTheFinishLine_server(MultiplayerActorController player)
	{
		if (player.syncFinishedRace || playersWhoWereTooLateToFinish.Contains(player)) { return; }

		if (teamsAreOn && TeamAlreadyHasAllItsFinishers(player.myTeam))
		{
			playersWhoWereTooLateToFinish.Add(player);
			player.CallRpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams();
		}
		else
		{
			// Race positions start at 0 for the winner
			int racePosition = numberOfPlayersWhoFinishedThisRace;
			numberOfPlayersWhoFinishedThisRace++;
			player.NetworksyncFinishedRace = true;
			player.NetworksyncRacePosition = racePosition;
			player.NetworksyncRacePositionPoints = Mathf.Max(0, AllPlayers().Count() - racePosition) * pointsPerRacePosition;
			player.localPlayerOnlineStats.CmdUpdateListOfRacePositions(racePosition + 1);
		}

		CalculateTeamScores_server(false);

		if (AllPlayers().All(p => p.syncFinishedRace || playersWhoWereTooLateToFinish.Contains(p)))
		{
			EndRace_server();
		}
	}

	// With uneven teams, the bigger team only scores as many finishers as the smaller team has players
	bool TeamAlreadyHasAllItsFinishers(MultiplayerTeam team)
	{
		List<MultiplayerActorController> allPlayers = AllPlayers().ToList();
		int redCount = allPlayers.Count(p => p.myTeam == MultiplayerTeam.RED_TEAM);
		int blueCount = allPlayers.Count(p => p.myTeam == MultiplayerTeam.BLUE_TEAM);
		if (redCount == 0 || blueCount == 0) { return false; }

		int finishersOnTeam = allPlayers.Count(p => p.myTeam == team && p.syncFinishedRace);
		return finishersOnTeam >= Mathf.Min(redCount, blueCount);
	}

	// Players still racing are ranked behind the finishers by how far along the road they are
	void UpdateRacePositions_server()
	{
		List<MultiplayerActorController> playersStillRacing = AllPlayers()
			.Where(p => !p.syncFinishedRace && p.actorHasBeenSetup)
			.OrderByDescending(p => p.syncCurrentNode)
			.ToList();
		for (int i = 0; i < playersStillRacing.Count; i++)
		{
			playersStillRacing[i].NetworksyncRacePosition = numberOfPlayersWhoFinishedThisRace + i;
		}
	}

	void EndRace_server()
	{
		if (currentMode == CurrentMode.END_OF_RACE) { return; }

		currentMode = CurrentMode.END_OF_RACE;
		CalculateTeamScores_server(true);
		myMultiplayerNetworkFunctionsScript.NetworksyncServerTimer = secondsOfResultsAfterRace;
		timeUntilServerTimerTicks = 1f;
	}

	public void CalculateTeamScores_server(bool raceIsOver)
	{
		int redKillPoints = 0, blueKillPoints = 0, redRacePoints = 0, blueRacePoints = 0;
		foreach (MultiplayerActorController player in AllPlayers())
		{
			int killPoints = player.syncNumberOfKills * pointsPerKill - player.syncNumberOfSuicides * pointsTakenOffPerSuicide;
			if (player.myTeam == MultiplayerTeam.BLUE_TEAM)
			{
				blueKillPoints += killPoints;
				blueRacePoints += player.syncRacePositionPoints;
			}
			else
			{
				redKillPoints += killPoints;
				redRacePoints += player.syncRacePositionPoints;
			}
		}

		MultiplayerNetworkFunctions functions = myMultiplayerNetworkFunctionsScript;
		functions.NetworksyncRedTeamKillPoints = redKillPoints;
		functions.NetworksyncBlueTeamKillPoints = blueKillPoints;
		functions.NetworksyncRedTeamRacePositionPoints = redRacePoints;
		functions.NetworksyncBlueTeamRacePositionPoints = blueRacePoints;
		functions.NetworksyncRedTeamEarnedPoints = redKillPoints + redRacePoints;
		functions.NetworksyncBlueTeamEarnedPoints = blueKillPoints + blueRacePoints;

		if (raceIsOver == false) { return; }

		if (functions.syncRedTeamEarnedPoints > functions.syncBlueTeamEarnedPoints)
		{
			functions.NetworksyncRedTeamRoundsWon = functions.syncRedTeamRoundsWon + 1;
			functions.NetworksyncLastRaceWinner = (int)MultiplayerTeam.RED_TEAM;
		}
		else if (functions.syncBlueTeamEarnedPoints > functions.syncRedTeamEarnedPoints)
		{
			functions.NetworksyncBlueTeamRoundsWon = functions.syncBlueTeamRoundsWon + 1;
			functions.NetworksyncLastRaceWinner = (int)MultiplayerTeam.BLUE_TEAM;
		}
		else
		{
			functions.NetworksyncLastRaceWinner = -1;
		}
	}

	public void AddToPlayerScore(MultiplayerActorController player)
	{
		player.NetworksyncNumberOfKills = player.syncNumberOfKills + 1;
		player.NetworksyncCumulativeNumberOfKills = player.syncCumulativeNumberOfKills + 1;
		CalculateTeamScores_server(false);
	}

	IEnumerable<MultiplayerActorController> AllPlayers()
	{
		return dictionaryOfPlayersAndTheirNetworkInstanceIDs.Values
			.Where(actor => actor != null && actor.myMultiplayerActorControllerScript != null && !actor.IsOnlineAI)
			.Select(actor => actor.myMultiplayerActorControllerScript);
	}
	#endregion

	#region Hits
	readonly List<ReportedHit> unmatchedHitReports = new List<ReportedHit>();
	public float secondsToMatchHitReports = 1f;

	class ReportedHit
	{
		public NetworkInstanceId playerWhoHit;
		public NetworkInstanceId playerWhoWasHit;
		public bool reportedByPlayerWhoWasHit;
		public bool didThisHitKill;
		public bool wouldThisHitKnockOffBike;
		public float timeReported;
	}

	// A hit counts when both the hitter's computer and the hit player's computer report it
	public void CheckForMatchesFromPlayerHits_server(NetworkInstanceId playerWhoHit, NetworkInstanceId playerWhoWasHit, NetworkInstanceId playerWhosComputerThisHappenedOn, bool didThisHitKill, bool wouldThisHitKnockOffBikeIfMatch, string weaponName)
	{
		bool reportedByPlayerWhoWasHit = playerWhosComputerThisHappenedOn.Equals(playerWhoWasHit);
		unmatchedHitReports.RemoveAll(report => Time.time - report.timeReported > secondsToMatchHitReports);

		ReportedHit match = unmatchedHitReports.FirstOrDefault(report => report.playerWhoHit.Equals(playerWhoHit) && report.playerWhoWasHit.Equals(playerWhoWasHit) && report.reportedByPlayerWhoWasHit != reportedByPlayerWhoWasHit);
		if (match == null)
		{
			unmatchedHitReports.Add(new ReportedHit
			{
				playerWhoHit = playerWhoHit,
				playerWhoWasHit = playerWhoWasHit,
				reportedByPlayerWhoWasHit = reportedByPlayerWhoWasHit,
				didThisHitKill = didThisHitKill,
				wouldThisHitKnockOffBike = wouldThisHitKnockOffBikeIfMatch,
				timeReported = Time.time
			});
			return;
		}
		unmatchedHitReports.Remove(match);

		if (!dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerWhoWasHit)) { return; }
		MultiplayerActorController hitPlayer = dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerWhoWasHit].myMultiplayerActorControllerScript;

		bool knockOff = reportedByPlayerWhoWasHit ? wouldThisHitKnockOffBikeIfMatch : match.wouldThisHitKnockOffBike;
		bool killed = reportedByPlayerWhoWasHit ? didThisHitKill : match.didThisHitKill;
		if (knockOff && !killed)
		{
			hitPlayer.CallRpcKnockThisPlayerOffBikeAfterHit(playerWhoHit);
		}
	}

	public void EnsurePlayerIsCloseEnoughToHitTheOtherPlayerAndIsNotCheating(MultiplayerActorController playerWhoHit, MultiplayerActorController playerWhoWasHit)
	{
		if (playerWhoHit.myTransform == null || playerWhoWasHit.myTransform == null) { return; }

		float distance = Vector3.Distance(playerWhoHit.myTransform.position, playerWhoWasHit.myTransform.position);
		if (distance > maxDistanceToHitAnotherPlayer)
		{
			string report = playerWhoHit.syncSteamUsername + " hit " + playerWhoWasHit.syncSteamUsername + " from " + distance + " away";
			cheatingReports.Add(report);
			PDLogger.LogWarning(report);
		}
	}

	public void AddCheatingInfo(MultiplayerActorController cheater, TypeOfCheating typeOfCheating)
	{
		string report = cheater.syncSteamUsername + " " + typeOfCheating;
		cheatingReports.Add(report);
		PDLogger.LogWarning("Cheating found: " + report);

		if (myMultiplayerNetworkFunctionsScript != null && myMultiplayerNetworkFunctionsScript.syncKickPlayersForCheatingIsOn)
		{
			cheater.CallRpcKickPlayer((int)ReasonsForKickByServer.SERVER_FOUND_YOU_CHEATING);
		}
	}
	#endregion

	#region Kick votes
	KickPlayerVoteInfo GetKickPlayerVoteInfo(MultiplayerTeam team)
	{
		if (!teamsAreOn) { return redTeamKickPlayerVoteInfo; }
		return team == MultiplayerTeam.BLUE_TEAM ? blueTeamKickPlayerVoteInfo : redTeamKickPlayerVoteInfo;
	}

	void SetKickPlayerVoteInfo(MultiplayerTeam team, KickPlayerVoteInfo voteInfo)
	{
		if (!teamsAreOn || team == MultiplayerTeam.RED_TEAM)
		{
			redTeamKickPlayerVoteInfo = voteInfo;
		}
		else
		{
			blueTeamKickPlayerVoteInfo = voteInfo;
		}
	}

	public void StartKickPlayerVote_server(NetworkInstanceId playerToKickNetID, NetworkInstanceId playerCallingForKick)
	{
		if (!dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerToKickNetID) || !dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerCallingForKick)) { return; }

		MultiplayerActorController playerToKick = dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerToKickNetID].myMultiplayerActorControllerScript;
		MultiplayerActorController caller = dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerCallingForKick].myMultiplayerActorControllerScript;
		if (GetKickPlayerVoteInfo(caller.myTeam) != null) { return; }

		int votersOnTeam = AllPlayers().Count(p => p != playerToKick && (!teamsAreOn || p.myTeam == caller.myTeam));
		KickPlayerVoteInfo voteInfo = new KickPlayerVoteInfo
		{
			playerToBeKicked = playerToKick,
			team = caller.myTeam,
			votesNeededToBeKicked = votersOnTeam / 2 + 1,
			timeVoteStarted = Time.time
		};
		SetKickPlayerVoteInfo(caller.myTeam, voteInfo);
		AddKickPlayerVote_server(caller, true);

		if (GetKickPlayerVoteInfo(caller.myTeam) == voteInfo && localActorOnThisComputerMultiplayerActorControllerScript != null &&
			localActorOnThisComputerMultiplayerActorControllerScript != caller && localActorOnThisComputerMultiplayerActorControllerScript != playerToKick &&
			MyTeamKickPlayerVoteInfo == voteInfo)
		{
			localActorOnThisComputer.AssociatedPlayer.rrHUD.ShowKickPlayerVote();
		}
	}

	public void AddKickPlayerVote_server(MultiplayerActorController voter, bool vote)
	{
		KickPlayerVoteInfo voteInfo = GetKickPlayerVoteInfo(voter.myTeam);
		if (voteInfo == null || voteInfo.playersWhoVoted.Contains(voter)) { return; }

		voteInfo.playersWhoVoted.Add(voter);
		if (vote) { voteInfo.numberOfYesVotes++; }

		if (voteInfo.numberOfYesVotes >= voteInfo.votesNeededToBeKicked)
		{
			voteInfo.playerToBeKicked.CallRpcKickPlayer((int)ReasonsForKickByServer.KICK_VOTE_ENDED);
			EndKickPlayerVote_server(voteInfo);
		}
	}

	void UpdateKickPlayerVotes_server()
	{
		foreach (KickPlayerVoteInfo voteInfo in new[] { redTeamKickPlayerVoteInfo, blueTeamKickPlayerVoteInfo })
		{
			if (voteInfo != null && (voteInfo.playerToBeKicked == null || Time.time - voteInfo.timeVoteStarted > secondsAKickVoteLasts))
			{
				EndKickPlayerVote_server(voteInfo);
			}
		}
	}

	void EndKickPlayerVote_server(KickPlayerVoteInfo voteInfo)
	{
		if (redTeamKickPlayerVoteInfo == voteInfo) { redTeamKickPlayerVoteInfo = null; }
		if (blueTeamKickPlayerVoteInfo == voteInfo) { blueTeamKickPlayerVoteInfo = null; }

		if (localActorOnThisComputer != null && localActorOnThisComputer.AssociatedPlayer != null)
		{
			localActorOnThisComputer.AssociatedPlayer.rrHUD.HideKickPlayerVote();
		}
	}
	#endregion

	#region HUD
	public void AddGUITextMessage_client(string message, Color color)
	{
		Online_PopupMessageCanvas.CreateNewPopup(Vector3.up, null, message, color, 4f);
	}

	public void ToggleGUIPoints_client(bool showPoints)
	{
		if (localActorOnThisComputer == null || localActorOnThisComputer.AssociatedPlayer == null) { return; }

		RRHUD hud = localActorOnThisComputer.AssociatedPlayer.rrHUD;
		hud.redTeamPointsText.gameObject.SetActive(showPoints);
		hud.blueTeamPointsText.gameObject.SetActive(showPoints);
		hud.redTeamPointsBar.gameObject.SetActive(showPoints);
		hud.blueTeamPointsBar.gameObject.SetActive(showPoints);
		hud.redTeamPotentialPointsBar.gameObject.SetActive(showPoints);
		hud.blueTeamPotentialPointsBar.gameObject.SetActive(showPoints);
	}

	public void RecreateProgressBarIcons_client()
	{
		if (localActorOnThisComputer == null || localActorOnThisComputer.AssociatedPlayer == null) { return; }

		RRHUD hud = localActorOnThisComputer.AssociatedPlayer.rrHUD;
		hud.DestroyExistingEnemyIconsOnProgressBarAndClearList();
		foreach (RRActor actor in dictionaryOfPlayersAndTheirNetworkInstanceIDs.Values)
		{
			if (actor != null && actor != localActorOnThisComputer)
			{
				hud.CreateNewMultiplayerEnemyIconForProgressBar(actor);
			}
		}
	}
	#endregion
}
