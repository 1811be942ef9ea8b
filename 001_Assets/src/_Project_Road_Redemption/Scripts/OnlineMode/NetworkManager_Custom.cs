/*
 * Extends UNet's NetworkManager to run a dedicated server, a host or a client for online races. It
 * registers dedicated servers with Steam's game-server API, joins Steam lobbies from invites or
 * command-line arguments, and runs a text console on the server. Start picks the role: a server
 * reads its ports and name from seven command-line arguments or falls back to fixed values, then
 * initialises Steam and the UNet server, while a client either waits for lobby data or connects at
 * once. Update retries client setup, reports the player count to Steam and pumps console input.
 * Static fields such as scenesAlreadyPlayed and serverHasChangedScenes keep state across scene
 * loads.
 */
using Windows;
using BradaNo.Tools;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


/// <summary>
/// Used to handle online multiplayer across steam servers, as well as the direct-connect feature for multiplayer connectivity. Also enables a server-side console.
/// </summary>
public class NetworkManager_Custom : NetworkManager
{

    /// <summary>
    /// Game port, Steam port and query port are kept as strings because they come straight from the
    /// command line or fixed fallbacks; InitializeSteamworksServer and StartupServerFromSteamworks
    /// parse them.
    /// </summary>
    public string portNumber;
    public string steamPort;
    public string queryPort;
    public string serverName;
    /// <summary>
    /// Cached result of the last GetCurrentNumberOfPlayers call, printed by the periodic status log
    /// and the "status" console command.
    /// </summary>
    int count = 0;
    /// <summary>
    /// Set only after GameServer.InitSafe succeeds; it gates the Steam player-count updates in
    /// Update and the Steam ID log in OnServerAddPlayer.
    /// </summary>
    public static bool usingSteamServer = false;
    /// <summary>
    /// Static, so once it has been turned on from the controller it stays on for the rest of the
    /// process, across scene loads.
    /// </summary>
    static bool enableServerConsole = false;
    ConsoleWindow console;

    ConsoleInput input;
    string strInput;

    /// <summary>
    /// Set when the process was launched with "+connect_lobby" in its first argument; Update then
    /// polls that lobby for a server address.
    /// </summary>
    bool comingFromInvite = false;

    /// <summary>
    /// Last address and port chosen for a connection, written by ConnectToServerFromMainMenu and by
    /// OnLobbyEnter from lobby data.
    /// </summary>
    public static string ipToUse;
    public static int portToUse;
    public string debug_ipForTesting;
    public int debug_portForTesting;

    /// <summary>
    /// Set by ChangeScene; while true, Start skips Steam server setup and console initialisation.
    /// RemoveHandleLog sets it back to false.
    /// </summary>
    public static bool serverHasChangedScenes = false;
    /// <summary>
    /// Becomes true the first time every selectable map has been played; until then Update does not
    /// push the player count to Steam.
    /// </summary>
    public static bool haveWarmedUpAllScenes = false;
    bool thisComputerIsServer = false;
    public bool thisComputerIsHost = false;
    public bool serverComputerIsHost = false;

    /// <summary>
    /// Lobby ID parsed from the command line, used by Start to join and by Update to read the
    /// lobby's "ipAddress" and "port" data.
    /// </summary>
    private CSteamID lobbyFromCmd;

    public bool debugComingFromTestScene = false;

    /// <summary>
    /// Makes the invite path in Update start a client only once, even though the lobby data stays
    /// available on later frames.
    /// </summary>
    private bool haveSuccessfullyEnteredLobby = false;

    /// <summary>
    /// Snapshot of the lobby joined through OnLobbyEnter: member counts, name, and the server
    /// address and port read from lobby data.
    /// </summary>
    private struct Lobby
    {
        public CSteamID m_SteamID;
        public int m_MemberCount;
        public int m_MemberLimit;
        public string[] m_DataKeys;
        public string[] m_DataValues;

        public string m_LobbyName;

        public string m_serverIPAddress;
        public string m_serverPort;

        public CSteamID m_lobbyMemberInfo;
    };

    /// <summary>
    /// Static connection captured in OnClientConnect; CallAddPlayer_client,
    /// CallSetClientReady_client and GiveHostPlayer all send through it.
    /// </summary>
    public static NetworkConnection clientConnection;

    Lobby m_CurrentLobby;

    EChatRoomEnterResponse m_LobbyEnterResponse;
    private CallResult<LobbyEnter_t> m_LobbyEnterCallResult;

    private Callback<LobbyEnter_t> m_LobbyEnter;
    private Callback<LobbyInvite_t> m_LobbyInvite;
    /// <summary>
    /// Created in OnEnable, which Unity runs before Start, so Start and OnLobbyInvite can bind a
    /// JoinLobby call to it.
    /// </summary>
    private CallResult<LobbyEnter_t> OnLobbyEnterCallResult;




    /// <summary>
    /// Indices into the list from GetListOfScenesWithoutRainbowRoad, not scene build indices. It is
    /// static so the history survives ServerChangeScene.
    /// </summary>
    private static List<int> scenesAlreadyPlayed = new List<int>();


    // Use this for initialization
    void Start()
    {
        // The console and input objects are always created, but they are only driven when
        // enableServerConsole is on.
        console = new ConsoleWindow();
        input = new ConsoleInput();

        // With a server already running, the shared controller is marked as the server before the
        // role checks below read that flag.
        if (NetworkServer.active)
        {
            OnlineMultiplayerController.Instance.thisComputerIsServer = true;
            Debug.Log("NetworkServer is active and " + networkPort);
        }

        //Regardless of who you are, take this time to see if the game should start as a server on startup. 
        string[] commandLineArguments = System.Environment.GetCommandLineArgs();

        // Server path. The Steam and UNet server are set up only while disableGraphicsForServer is
        // on and no scene change has happened yet, so a later scene load does not set them up
        // again.
        if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer)
        {

            // Exactly seven arguments are expected; indices 3 to 6 hold game port, Steam port,
            // query port and server name. Any other count takes the fallback branch below.
            if (commandLineArguments.Length == 7 && OnlineMultiplayerController.disableGraphicsForServer && !serverHasChangedScenes)
            {
                portNumber = commandLineArguments[3];
                steamPort = commandLineArguments[4];
                queryPort = commandLineArguments[5];

                serverName = commandLineArguments[6];

                InitializeSteamworksServer(portNumber, steamPort, queryPort, serverName);
                Debug.Log("hit arguments part");
            }
            else if (OnlineMultiplayerController.disableGraphicsForServer && !serverHasChangedScenes)
            {
                // Fallback ports and name used when the server was launched without the
                // seven-argument form.
                portNumber = "7777";
                steamPort = "8790";
                queryPort = "27071";

                serverName = "Hard-Coded Server Name 5";

                Debug.Log("hit this part");
                InitializeSteamworksServer(portNumber, steamPort, queryPort, serverName);
            }

            
            thisComputerIsServer = true;

            // Seeds the history with the map currently loaded, so ChangeScene will not pick it
            // first. If the active scene is not in the filtered list, index 0 is recorded.
            if (scenesAlreadyPlayed.Count == 0)
            {
                List<RRScene> listOfScenesToChooseFrom = GetListOfScenesWithoutRainbowRoad();
                int indexOfCurrentMap = 0;

                for (int i = 0; i < listOfScenesToChooseFrom.Count; i++)
                {
                    if (SceneManager.GetActiveScene().name == listOfScenesToChooseFrom[i].GetName())
                    {
                        indexOfCurrentMap = i;
                        break;
                    }
                }

                scenesAlreadyPlayed.Add(indexOfCurrentMap);
            }


            if (!enableServerConsole)
            {
                enableServerConsole = OnlineMultiplayerController.Instance.enableServerConsole;
            }

            if (enableServerConsole)
            {
                // With the console on, the manager object is kept across scene loads so the
                // console window and its handlers persist.
                DontDestroyOnLoad(this.gameObject);

                if (!serverHasChangedScenes)
                {
                    console.Initialize();
                }

                console.SetTitle("Road Redemption Server Console " + portNumber + " " + serverName);

                input.OnInputText += OnInputText;
                // Unity log messages are echoed to the console window through HandleLog.
                Application.logMessageReceived += HandleLog;

                // After a scene change the handler just added is taken off again, and
                // serverHasChangedScenes is cleared by RemoveHandleLog.
                if (serverHasChangedScenes)
                {
                    RemoveHandleLog();
                }

                Debug.Log("Console Started");

                Debug.Log(portNumber);
                Debug.Log("Ports=  " + steamPort + " " + queryPort);
            }
        }

        //If the game is started from outside the steam app. 
        if (!thisComputerIsServer && !NetworkClient.active)
        {
            // A launch from a Steam invite outside the game passes "+connect_lobby" as argument 1
            // and the lobby ID as argument 2.
            if (commandLineArguments.Length > 2 && commandLineArguments[1].Contains("+connect_lobby"))
            {
                comingFromInvite = true;
            }

            if ((comingFromInvite || MainMenuFindServerPopup.recievedSteamInvite) && commandLineArguments.Length > 2)
            {
                MainMenuFindServerPopup.recievedSteamInvite = false;

                Debug.Log("Steam Invite accepted from outside game " + commandLineArguments[2]);

                Debug.Log("In a lobby");
                // UInt64.Parse throws FormatException or OverflowException if argument 2 is not an
                // unsigned 64-bit number.
                UInt64 cmdLobbyInt = UInt64.Parse(commandLineArguments[2]);

                lobbyFromCmd = new CSteamID(cmdLobbyInt);

                // JoinLobby is asynchronous; the result reaches OnLobbyEnter through the call
                // result bound just below. The lobby's address is read later by Update.
                SteamAPICall_t lobbyEnterCall = SteamMatchmaking.JoinLobby(lobbyFromCmd);




                Debug.Log("Testing Lobby Data Retrieval2 ipAddress: " + SteamMatchmaking.GetLobbyData(lobbyFromCmd, "port"));



                OnLobbyEnterCallResult.Set(lobbyEnterCall);

                Debug.Log("Testing Lobby Data Retrieval3 ipAddress: " + SteamMatchmaking.GetLobbyData(lobbyFromCmd, "ipAddress"));

            }
            else if (OnlineMultiplayerController.onlineModeOn)
            {

                // Normal online client: connect straight to the address and port stored on the
                // controller.
                networkPort = OnlineMultiplayerController.Instance.port;
                Debug.Log("Connecting to port " + networkPort);

                networkAddress = OnlineMultiplayerController.Instance.ipAddress;

                var config = SetUpNetworkConfig();

                StartClient(null, config);
            }
            else if (debugComingFromTestScene)
            {

                // Test-scene path: connect to the inspector-supplied debug address and port
                // instead.
                networkPort = debug_portForTesting;
                Debug.Log("Connecting to port " + networkPort);

                networkAddress = debug_ipForTesting;

                var config = SetUpNetworkConfig();
                StartClient(null, config);

            }

        }
    }

    void Update()
    {

        // While online mode is off, Update only watches for invite lobby data and returns before
        // any of the online logic below runs.
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            // Polls each frame until the lobby reports a non-empty "ipAddress"; the "port" value
            // must then parse as an int or int.Parse throws.
            if (!haveSuccessfullyEnteredLobby && comingFromInvite && SteamMatchmaking.GetLobbyData(lobbyFromCmd, "ipAddress") != string.Empty)
            {
                Debug.Log("Testing Lobby Data Retrieval ipAddress: " + SteamMatchmaking.GetLobbyData(lobbyFromCmd, "ipAddress"));

                networkAddress = SteamMatchmaking.GetLobbyData(lobbyFromCmd, "ipAddress");
                networkPort = int.Parse(SteamMatchmaking.GetLobbyData(lobbyFromCmd, "port"));
                var config = SetUpNetworkConfig();
                StartClient(null, config);
                haveSuccessfullyEnteredLobby = true;
            }

            return;
        }



        // Client setup retries: until a local actor exists, the client re-sends Ready, and after
        // that AddPlayer, at most once every 2 seconds. Both calls reset timeOfSetupCheck, which
        // sets the interval.
        if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.clientHasNotBeenSetUpYetInThisScene && !OnlineMultiplayerController.Instance.thisComputerIsServer)
        {

            if (!ClientScene.ready)
            {
                if (Time.time - OnlineMultiplayerController.Instance.timeOfSetupCheck > 2f)
                {
                    CallSetClientReady_client();
                    Debug.Log("client is not ready!!");
                }
            }
            else if (OnlineMultiplayerController.Instance.localActorOnThisComputer == null)
            {
                if (Time.time - OnlineMultiplayerController.Instance.timeOfSetupCheck > 2f)
                {
                    CallAddPlayer_client();
                    Debug.Log("client is ready but no player!!");
                }
            }
            else
            {
                // Once the local actor exists, setup for this scene is finished and the retries
                // stop.
                OnlineMultiplayerController.Instance.clientHasNotBeenSetUpYetInThisScene = false;
            }


        }

        // Forced back to normal speed on every online frame.
        Time.timeScale = 1f;

        // True once at least 5 seconds have passed since the last report. For example, with
        // lastSteamworksUpdate at 10, the first frame after time 15 passes the check (15.1 - 5 =
        // 10.1 > 10).
        if ((Time.time - howOftenWeUpdateSteamworksPlayerCount) > lastSteamworksUpdate && haveWarmedUpAllScenes && usingSteamServer)
        {
            int playerCount = GetCurrentNumberOfPlayers();
            Debug.Log("telling steam number of players is " + playerCount);
            // The player count is published as the server's game description, replacing the "-1"
            // set during initialisation.
            SteamGameServer.SetGameDescription(playerCount.ToString());

            lastSteamworksUpdate = Time.time;
        }

        if (NetworkServer.active && enableServerConsole)
        {
            // Console input is read only while a server is running, so typed commands act on live
            // server state.
            input.Update();
        }

        // Logs connection status and counters once every million frames.
        if (Time.frameCount % 1000000 == 0)
        {
            Debug.Log(Network.TestConnection());
            Debug.Log("Frames " + Time.frameCount + " Players " + count.ToString() + " Server Name " + serverName + " GamePort " + portNumber);
            Debug.Log("You can enter any command.");
        }


    }

    public void ConnectToServerFromMainMenu(string ip, int port)
    {
        // The spawn pool is set up for a playthrough before the client starts.
        BradaNo.Tools.Manager<RRSpawnPool>.Instance.RRInitializeForPlaythrough();

        // Clears the invite flag so a later Start does not treat this connection as an invite.
        MainMenuFindServerPopup.recievedSteamInvite = false;


        networkAddress = ip;
        Debug.Log("Connecting to ip " + ip);

        networkPort = port;
        Debug.Log("Connecting to port " + port);

        ipToUse = ip;
        Debug.Log(ipToUse);
        portToUse = port;
        Debug.Log(portToUse);

        var config = SetUpNetworkConfig();
        StartClient(null, config);
    }

    void OnDestroy()
    {
        // The try block is empty, so the catch never runs.
        try
        {

        }
        catch (ArgumentNullException e)
        {
            Debug.Log(e.ToString() + " However, this is probably okay because this user just disconnected from the game.");
        }
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        // The base method is not called here; readiness and AddPlayer are instead requested
        // through CallSetClientReady_client, CallAddPlayer_client and GiveHostPlayer, which all
        // use this stored connection.
        clientConnection = conn;
    }

    public override void OnClientDisconnect(NetworkConnection conn)
    {

        // Only pure clients react; a host's own client disconnecting leaves server state to the
        // server callbacks.
        if (!NetworkServer.active)
        {
            if (OnlineMultiplayerController.onlineModeOn)
            {
                OnlineMultiplayerController.Instance.ShutdownMultiplayer_client();
            }
            else
            {
                // Offline-mode disconnect: tear down the scene and playthrough, switch to GUI
                // mode, and load the main menu. Online mode is reset only after that load
                // completes, in the callback.
                RROverseer.Instance.AttemptRRTeardownForSceneMultiplayer();
                RRSpawnPool.Instance.RRTeardownForPlaythrough();

                if (!RROverseer.IsGUIModeActive){
                    RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
                }

                OnlineMultiplayerController.comingFromOnlineGame = true;
                RROverseer.Instance.persistentOnlineData.playerChoseInputSource = false;

                RROverseer.Instance.GoToSceneSync(RRScene.MainMenu, LoadingScreen.HintType.Random, false, () =>
                {
                    OnlineMultiplayerController.ResetOnlineMode();
                });
            }
        }

        base.OnClientDisconnect(conn);
    }

    public override void OnClientNotReady(NetworkConnection conn)
    {
        base.OnClientNotReady(conn);

        if (!NetworkServer.active)
        {
            // On a pure client going not-ready, AI bike controllers and the local-actor references
            // are cleared, so the actor check in Update reads null again.
            OnlineAiBikeController.ClearAllInstancesOfOnlineAiBikeController();

            OnlineMultiplayerController.Instance.localActorOnThisComputer = null;
            OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript = null;
            OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp = false;
        }
    }

    public void CallAddPlayer_client()
    {
        // Stamping the time before sending gives the 2-second spacing between retries in Update.
        OnlineMultiplayerController.Instance.timeOfSetupCheck = Time.time;
        // Player controller ID 0 is the only local player requested per connection.
        ClientScene.AddPlayer(clientConnection, 0);
    }

    public void CallSetClientReady_client()
    {
        OnlineMultiplayerController.Instance.timeOfSetupCheck = Time.time;
        ClientScene.Ready(clientConnection);
    }

    public override void OnStartClient(NetworkClient client)
    {
        base.OnStartClient(client);
    }

    public void SetClientConnectionToNotReady(NetworkConnection conn)
    {
        NetworkServer.SetClientNotReady(conn);
    }


    public void RemoveHandleLog()
    {
        try
        {
            Application.logMessageReceived -= HandleLog;
            serverHasChangedScenes = false;
        }
        catch (IOException e)
        {
            Debug.Log("Gotcha! HandleLog was caught!" + e.ToString());
        }

    }

    List<RRScene> GetListOfScenesWithoutRainbowRoad()
    {
        // Builds a new list of the gameplay scenes without RRScene.FullSpectrumHighway, keeping
        // their order. The indices stored in scenesAlreadyPlayed refer to this list, so its order
        // must stay stable between calls.
        var scenesToChooseFromUnfiltered = RRSceneExtensions.GameplayScenes;
        List<RRScene> scenesToChooseFromFiltered = new List<RRScene>();
        for (int i = 0; i < scenesToChooseFromUnfiltered.Count; i++)
        {
            RRScene currentMap = scenesToChooseFromUnfiltered[i];

            if (currentMap == RRScene.FullSpectrumHighway)
            {
                continue;
            }

            scenesToChooseFromFiltered.Add(scenesToChooseFromUnfiltered[i]);
        }

        return scenesToChooseFromFiltered;
    }

    public void ChangeScene()
    {
        List<RRScene> listOfScenesToChooseFrom = GetListOfScenesWithoutRainbowRoad();

        int selectNewMapIndex = -1;

        // Once every map has been played, the older half of the history is dropped. For example,
        // with 8 maps all played, the first 4 entries are removed, and only those 4 maps can be
        // rolled next.
        if (scenesAlreadyPlayed.Count == listOfScenesToChooseFrom.Count)
        {
            haveWarmedUpAllScenes = true;
            Debug.Log("have warmed up all the scenes!");
            scenesAlreadyPlayed.RemoveRange(0, scenesAlreadyPlayed.Count / 2);
        }

        bool repeatRolling = true;

        // Rolls random indices until it finds one not in the history. This needs at least one
        // index of the filtered list to be missing from scenesAlreadyPlayed, or the loop never
        // ends.
        while (repeatRolling)
        {
            selectNewMapIndex = UnityEngine.Random.Range(0, listOfScenesToChooseFrom.Count);

            if (!scenesAlreadyPlayed.Contains(selectNewMapIndex))
            {
                repeatRolling = false;
            }
        }

        string sceneToChangeTo = listOfScenesToChooseFrom[selectNewMapIndex].GetName();
        scenesAlreadyPlayed.Add(selectNewMapIndex);

        // The traffic manager's network object is destroyed on the server before the scene
        // changes.
        if (OnlineRRTrafficManager.Instance!=null){
            NetworkServer.Destroy(OnlineRRTrafficManager.Instance.gameObject);
        }

        // Tells clients to prepare, then waits 2 seconds in the coroutine before the server
        // switches scenes.
        OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcGetClientsReadyToChangeScene();

        StartCoroutine(ChangeSceneAfterEnoughTimeHasPassed(sceneToChangeTo));

        serverHasChangedScenes = true;
    }

    IEnumerator ChangeSceneAfterEnoughTimeHasPassed(string sceneToChangeTo)
    {

        yield return new WaitForSeconds(2f);
        Debug.Log("changing scene to: " + sceneToChangeTo);
        // The shared network-functions object is unspawned before ServerChangeScene loads the next
        // map.
        NetworkServer.UnSpawn(OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.gameObject);

        ServerChangeScene(sceneToChangeTo);
    }

    public override void OnServerSceneChanged(string sceneName)
    {

        base.OnServerSceneChanged(sceneName);
        // Spawns the network objects placed in the newly loaded scene.
        NetworkServer.SpawnObjects();
    }


    public override void OnStartHost()
    {
        base.OnStartHost();
        StartCoroutine(GiveHostPlayer());
    }

    /// <summary>
    /// The goal of this path is to "AddPlayer" for the host (which is client 0) when the host starts a game. 
    /// IMPORTANT: request a player BEFORE the scene finsihes loading, so that the server can still spawn in the player
    /// as scene changes are delayed by a parameter called "Offline Scene Load Delay" which is at the bottom of the Network Manager script.
    /// </summary>
    IEnumerator GiveHostPlayer()
    {

        yield return new WaitForSeconds(.04f);
        // Uses the connection stored by OnClientConnect.
        ClientScene.AddPlayer(clientConnection, 0);
        RROverseer.Instance.StartSetupGUIAfterOnlineSceneChangeCoroutine();
    }

    public override void OnStartServer()
    {
        base.OnStartServer();
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
        // Only the first player controller of the connection is used to find the leaving player's
        // network ID.
        if (conn.playerControllers.Count > 0)
        {
            NetworkInstanceId disconnectingPlayerId = conn.playerControllers[0].unetView.netId;

            if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(disconnectingPlayerId))
            {
                var disconnectingPlayerActorClass = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[disconnectingPlayerId];

                // A null actor entry makes the method return here, before the empty-room check and
                // the base call below.
                if (disconnectingPlayerActorClass == null)
                {
                    return;
                }

                // Removes the leaving player from every server-side registry: ID map, race
                // participants, player list and bike transforms.
                OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Remove(disconnectingPlayerId);

                OnlineMultiplayerController.Instance.ParticipantsInTheRace.Remove(disconnectingPlayerActorClass);

                OnlineMultiplayerController.Instance.players.Remove(disconnectingPlayerActorClass.AssociatedPlayer);

                if (OnlineMultiplayerController.Instance.multiplayerBikeTransforms.Contains(disconnectingPlayerActorClass.UnchangingElements.transform))
                {
                    OnlineMultiplayerController.Instance.multiplayerBikeTransforms.Remove(disconnectingPlayerActorClass.UnchangingElements.transform);
                }

                // Destroys the first matching trigger-box set and removes it from the list; the
                // loop stops there, so at most one set is removed.
                for (int i = 0; i < OnlineMultiplayerController.Instance.listOfPlayerTriggerBoxes.Count; i++)
                {
                    OnlineMultiplayerController.PlayerTriggerBoxes tempTriggerBoxes = OnlineMultiplayerController.Instance.listOfPlayerTriggerBoxes[i];
                    if (tempTriggerBoxes.playerActorScript == disconnectingPlayerActorClass)
                    {

                        if (tempTriggerBoxes.leftTriggerBox != null)
                            Destroy(tempTriggerBoxes.leftTriggerBox);

                        if (tempTriggerBoxes.rightTriggerBox != null)
                            Destroy(tempTriggerBoxes.rightTriggerBox);

                        if (tempTriggerBoxes.enemyTriggerBox != null)
                            Destroy(tempTriggerBoxes.enemyTriggerBox);

                        OnlineMultiplayerController.Instance.listOfPlayerTriggerBoxes.RemoveAt(i);
                        break;
                    }
                }

                // Destroys the game object of every position indicator tied to the leaving actor.
                for (int i = 0; i < OnlineMultiplayerController.Instance.listOfOnlinePositionIndicators.Count; i++)
                {

                    OnlinePositionIndicator tempPositionIndicator = OnlineMultiplayerController.Instance.listOfOnlinePositionIndicators[i];

                    if (tempPositionIndicator.thisIndicatorsActor == disconnectingPlayerActorClass)
                    {
                        Destroy(tempPositionIndicator.gameObject);
                    }
                }



                // Clients are told by RPC to drop this net ID from their own lists.
                OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcRemoveClientFromListsOnDisconnect(disconnectingPlayerId);

                Debug.Log(disconnectingPlayerActorClass.myMultiplayerActorControllerScript.syncSteamUsername + ", net id: " + disconnectingPlayerId + " has left the game.");
            }
        }

        int numberOfPlayersRemaining = GetCurrentNumberOfPlayers();

        // When no connections remain, the round is reset.
        if (numberOfPlayersRemaining == 0)
        {
            OnlineMultiplayerController.Instance.ResetRoundBecauseEveryoneLeft();
        }
        base.OnServerDisconnect(conn);
    }

    public override void OnClientSceneChanged(NetworkConnection conn)
    {
    }

    public int GetCurrentNumberOfPlayers()
    {
        // Counts the non-null entries in NetworkServer.connections and also stores the result in
        // the count field for status logs.
        count = 0;
        foreach (NetworkConnection conn in NetworkServer.connections)
        {
            if (conn == null)
            {
                continue;
            }
            count++;
        }

        return count;
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        // The base call adds the player first; the count below therefore includes the newcomer.
        base.OnServerAddPlayer(conn, playerControllerId);

        int numberOfPlayers = GetCurrentNumberOfPlayers();

        Debug.Log(conn.connectionId.ToString() + " network connection just joined. " + numberOfPlayers + " players in game.");

        // More than 10 connections, newcomer included, disconnects the new connection. This
        // matches the 10 set in SetUpNetworkConfig and the Steam max player count.
        if (numberOfPlayers > 10)
        {
            Debug.Log("too many people in serveralready. there are " + numberOfPlayers + " in, including the new person");
            conn.Disconnect();
            return;
        }


        if (usingSteamServer)
        {
            Debug.Log("SteamGameServerID " + SteamGameServer.GetSteamID());
        }
    }

    public override void OnStopClient()
    {
        base.OnStopClient();
    }




    void OnEnable()
    {
        // Steam callbacks are registered on enable so lobby invites and join results are routed to
        // OnLobbyInvite and OnLobbyEnter.
        m_LobbyEnterCallResult = CallResult<LobbyEnter_t>.Create(OnLobbyEnter);
        m_LobbyInvite = Callback<LobbyInvite_t>.Create(OnLobbyInvite);

        OnLobbyEnterCallResult = CallResult<LobbyEnter_t>.Create(OnLobbyEnter);
    }

    void OnLobbyInvite(LobbyInvite_t pCallback)
    {
        Debug.Log("OnLobbyInvite");
        Debug.Log("[" + 503 + " - LobbyInvite] - " + pCallback.m_ulSteamIDUser + " -- " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulGameID + "ipAddress= " + SteamMatchmaking.GetLobbyData((CSteamID)pCallback.m_ulSteamIDLobby, "ipAddress") + " port " + SteamMatchmaking.GetLobbyData((CSteamID)pCallback.m_ulSteamIDLobby, "port"));

        // An invite is accepted at once: the lobby is joined and the result is bound to
        // OnLobbyEnter.
        SteamAPICall_t lobbyEnterCall = SteamMatchmaking.JoinLobby((CSteamID)pCallback.m_ulSteamIDLobby);

        OnLobbyEnterCallResult.Set(lobbyEnterCall);

        print("SteamMatchmaking.JoinLobby(" + (CSteamID)pCallback.m_ulSteamIDLobby + ") : " + lobbyEnterCall);


        m_LobbyEnterCallResult = CallResult<LobbyEnter_t>.Create(OnLobbyEnter);
    }



    void OnLobbyEnter(LobbyEnter_t pCallback, bool bIOFailure)
    {
        Debug.Log("OnLobbyEnter");

        Debug.Log("[" + 504 + " - LobbyEnter] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_rgfChatPermissions + " -- " + pCallback.m_bLocked + " -- " + (EChatRoomEnterResponse)pCallback.m_EChatRoomEnterResponse);

        m_LobbyEnterResponse = (EChatRoomEnterResponse)pCallback.m_EChatRoomEnterResponse;
        // Any response other than success leaves the current lobby data and the static
        // ipToUse/portToUse unchanged.
        if (m_LobbyEnterResponse != EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
            return;

        m_CurrentLobby.m_SteamID = (CSteamID)pCallback.m_ulSteamIDLobby;
        m_CurrentLobby.m_MemberCount = SteamMatchmaking.GetNumLobbyMembers(m_CurrentLobby.m_SteamID);
        m_CurrentLobby.m_MemberLimit = SteamMatchmaking.GetLobbyMemberLimit(m_CurrentLobby.m_SteamID);

        m_CurrentLobby.m_LobbyName = SteamMatchmaking.GetLobbyData(m_CurrentLobby.m_SteamID, "name");

        // The server address and port come from the "ipAddress" and "port" lobby data keys.
        m_CurrentLobby.m_serverIPAddress = SteamMatchmaking.GetLobbyData(m_CurrentLobby.m_SteamID, "ipAddress");
        m_CurrentLobby.m_serverPort = SteamMatchmaking.GetLobbyData(m_CurrentLobby.m_SteamID, "port");

        Debug.Log("This is the server ip based on Lobby:" + m_CurrentLobby.m_serverIPAddress);
        Debug.Log("This is the server port based on Lobby:" + m_CurrentLobby.m_serverPort);

        Debug.Log("NetworkManager Address:" + networkAddress.ToString());
        Debug.Log("NetworkManager Port: " + networkPort);
        ipToUse = SteamMatchmaking.GetLobbyData(m_CurrentLobby.m_SteamID, "ipAddress");
        // int.Parse throws if the lobby's "port" value is missing or not numeric.
        portToUse = int.Parse(SteamMatchmaking.GetLobbyData(m_CurrentLobby.m_SteamID, "port"));
    }




    public void StartupHost()
    {
        // A host runs both server and client in one process, so both the controller's flag and
        // this component's flag are set.
        OnlineMultiplayerController.Instance.serverComputerIsHost = true;
        serverComputerIsHost = true;

        networkPort = OnlineMultiplayerController.Instance.port;
        // SetUpNetworkConfig sets maxConnections as a side effect, so it must run before StartHost
        // reads maxConnections.
        var config = SetUpNetworkConfig();
        StartHost(config, maxConnections);
        // Records the current scene as the network scene, so the server starts in the scene
        // already loaded.
        NetworkManager.networkSceneName = SceneManager.GetActiveScene().name;
    }

    public void StartupServer()
    {
        OnlineMultiplayerController.Instance.serverComputerIsHost = false;

        networkPort = OnlineMultiplayerController.Instance.port;
        var config = SetUpNetworkConfig();
        StartServer(config, maxConnections);
        NetworkManager.networkSceneName = SceneManager.GetActiveScene().name;
    }

    ConnectionConfig SetUpNetworkConfig()
    {
        // Also caps maxConnections at 10 for every start path that calls this.
        maxConnections = 10;

        ConnectionConfig config = new ConnectionConfig();
        // Channels get indices in the order they are added: 0 Reliable, 1 Unreliable, 2
        // AllCostDelivery, 3 UnreliableFragmented.
        config.AddChannel(QosType.Reliable);
        config.AddChannel(QosType.Unreliable);
        config.AddChannel(QosType.AllCostDelivery);
        config.AddChannel(QosType.UnreliableFragmented);
        config.NetworkDropThreshold = 90;
        // DisconnectTimeout and PingTimeout are in milliseconds: 10 seconds and 2.5 seconds.
        config.DisconnectTimeout = 10000;
        config.PingTimeout = 2500;
        return config;
    }

    public void BackToLobby()
    {
        SceneManager.LoadScene("Multiplayer Lobby");
    }


    public void StartupServerFromSteamworks(ushort gamePortUShort)
    {
        OnlineMultiplayerController.Instance.serverComputerIsHost = false;

        // The game port is read from the portNumber field rather than the gamePortUShort argument.
        int gamePort = System.Int32.Parse(portNumber);
        Debug.Log("GamePort in StartupServer() = " + portNumber);
        networkPort = gamePort;
        var config = SetUpNetworkConfig();
        StartServer(config, maxConnections);
        // An AudioListener is added to the controller's object once the dedicated server starts.
        OnlineMultiplayerController.Instance.gameObject.AddComponent<AudioListener>();
        // Console.WriteLine writes to the server's console window, not to the Unity log.
        Console.WriteLine("Finished Initializing UNetServer");
        NetworkManager.networkSceneName = SceneManager.GetActiveScene().name;
    }

    void InitializeSteamworksServer(string gamePort, string steamPort, string queryPort, string serverName)
    {

        uint ip = 0; //0 = listen at all addresses
        // int.Parse throws on non-numeric ports, and Convert.ToUInt16 throws OverflowException for
        // values outside 0 to 65535.
        int intSteamPort = int.Parse(steamPort);
        int intGamePort = int.Parse(gamePort);
        int intQueryPort = int.Parse(queryPort);

        ushort uintSteamPort = System.Convert.ToUInt16(intSteamPort);
        ushort uintGamePort = System.Convert.ToUInt16(intGamePort);
        ushort uintQueryPort = System.Convert.ToUInt16(intQueryPort);
        uint appId = 0; //Steam AppId placeholder

        string verString = "0.0.0." + OnlineMultiplayerController.currentVersionNumber.ToString(); //Change this to the version of your game in the form "1.0.0.0"
        EServerMode serverMode = EServerMode.eServerModeNoAuthentication; //NoAuthentication means people can login anonymously. Only use this if you do not intend to use steam stuff

        string modDir = "roadredemption"; //Total conversions are given a mod folder so that they don't overlap with other mod folders. For eg: csgo is counter strike, hl2 is halflife2

        Debug.Log("Attempting to create server with ports:");

        Debug.Log("Steam = " + uintSteamPort);
        Debug.Log("Game = " + uintGamePort);
        Debug.Log("Query = " + uintQueryPort);
        // Nothing else runs if InitSafe fails, and no UNet server is started.
        bool initSuccess = GameServer.InitSafe(ip, uintSteamPort, uintGamePort, uintQueryPort, serverMode, verString);
        if (initSuccess)
        {
            Debug.Log("successfully made server!!!!");

            Debug.Log("Successfully created a server with ports " + uintSteamPort + uintGamePort + uintQueryPort);
            SteamGameServer.InitGameServer(ip, uintGamePort, uintQueryPort, 0 /*unFlags*/, new AppId_t(appId), verString);
            SteamGameServer.SetModDir(modDir);
            SteamGameServer.SetServerName(serverName); //This name will be displayed on the server browser
            SteamGameServer.SetDedicatedServer(true);
            SteamGameServer.EnableHeartbeats(true);
            SteamGameServer.SetGameDescription("-1");
            SteamGameServer.SetMaxPlayerCount(10); //How many people can join
            SteamGameServer.SetPasswordProtected(false); //Passworded servers need a password :P
            SteamGameServer.SetMapName("beta_world1"); //Tells clients the name of the map
            SteamGameServer.SetProduct(modDir);
            SteamGameServer.LogOnAnonymous();
            SteamGameServer.SetHeartbeatInterval(-1); //set server heartbeat interval rate
            SteamGameServer.ForceHeartbeat(); //Tell server to update master servers with a heartbeat

            // Set before the UNet server starts, so Update's player-count reporting and
            // OnServerAddPlayer's Steam ID log are enabled.
            usingSteamServer = true;
            StartupServerFromSteamworks(uintGamePort);
        }
    }

    private float lastSteamworksUpdate;
    private float howOftenWeUpdateSteamworksPlayerCount = 5f;


    void OnInputText(string obj)
    {

        // Commands are matched with Contains, so one typed line can trigger several of the blocks
        // below.
        string[] validCommands = new string[] { "turn on friendly fire", "turn off friendly fire", "traffic:(new distance between cars in meters)", "number of cars:(new max number of cars)", "how often each car updates:(seconds between update)", "traffic off", "restart race", "change scene", "status", "help", "flagworld", "debug finish line", "player list","kick player:(playerNetId)","toggle kick for cheating" };

        Debug.Log("Executing " + obj);

        Debug.Log("Done");
        Debug.Log("--------------------------");

        Debug.Log("All available commands:");

        foreach (string command in validCommands)
        {
            Debug.Log(command);
        }

        Debug.Log("--------------------------");

        string strInput = obj;

        // The two friendly-fire commands set the server flag and also send it by RPC to clients.
        if (strInput.Contains("turn on friendly fire"))
        {
            Debug.Log("turning on friendly fire");

            OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcTurnOnFriendlyFire();
            OnlineMultiplayerController.Instance.friendlyFireOn = true;
        }
        else if (strInput.Contains("turn off friendly fire"))
        {
            Debug.Log("turning off friendly fire");

            OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcTurnOffFriendlyFire();
            OnlineMultiplayerController.Instance.friendlyFireOn = false;
        }

        if (strInput.Contains("traffic:"))
        {
            // Drops the 8 characters of "traffic:", so the number must follow the prefix at the
            // start of the line. For example, "traffic:30" parses to 30.
            strInput = strInput.Remove(0, 8);

            int parsedValue;
            bool parseSuccess = int.TryParse(strInput, out parsedValue);

            if (parseSuccess)
            {
                OnlineRRTrafficManager.Instance.SetTrafficToNewDensity(parsedValue);
                Debug.Log("setting traffic to new density, " + parsedValue + "m between cars.");
            }

        }

        if (strInput.Contains("number of cars:"))
        {
            // Drops the 15 characters of "number of cars:"; a non-numeric remainder fails TryParse
            // and changes nothing.
            strInput = strInput.Remove(0, 15);

            int parsedValue;
            bool parseSuccess = int.TryParse(strInput, out parsedValue);

            if (parseSuccess)
            {
                OnlineRRTrafficManager.Instance.maxNumberOfCarsAllowedOnTrack = parsedValue;
                Debug.Log("setting max number of cars to " + parsedValue);
            }
        }

        if (strInput.Contains("how often each car updates:"))
        {
            // Drops the 27 characters of the prefix; only whole seconds parse, because the value
            // goes through int.TryParse.
            strInput = strInput.Remove(0, 27);

            int parsedValue;
            bool parseSuccess = int.TryParse(strInput, out parsedValue);

            if (parseSuccess)
            {
                OnlineRRTrafficManager.Instance.howOftenEachCarSendsUpdateInSeconds = parsedValue;
                Debug.Log("setting time between car updates to " + parsedValue);
            }

        }
        else if (strInput.Contains("traffic off"))
        {
            Debug.Log("setting traffic to none");
            OnlineRRTrafficManager.Instance.SetTrafficToNewDensity(0);
        }

        if (strInput.Contains("restart race"))
        {
            Debug.Log("restarting race");
            OnlineMultiplayerController.Instance.RestartRaceCoroutine();
        }

        // Changing scene requires an active server.
        if (strInput.Contains("change scene") && NetworkServer.active)
        {
            ChangeScene();
        }

        if (strInput.Contains("status"))
        {
            Debug.Log(Network.TestConnection());
            Debug.Log("Frames " + Time.frameCount + " Players " + count.ToString() + " ServerName " + serverName + " GamePort " + portNumber);
        }

        if (strInput.Contains("help"))
        {
            Debug.Log("All available commands:");

            foreach (string command in validCommands)
            {
                Debug.Log(command);
            }

        }

        if (strInput.Contains("flagworld"))
        {
            foreach (KeyValuePair<NetworkInstanceId, RRActor> entry in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs)
            {
                MultiplayerActorController tempActor = entry.Value.myMultiplayerActorControllerScript;

                if (tempActor != null)
                {
                    tempActor.CallRpcSendPlayersToFlagWorld();
                }
            }

        }

        if (strInput.Contains("debug finish line"))
        {
            // Finish-line position 4 is set on the server and sent to clients by RPC.
            OnlineMultiplayerController.Instance.SetFinishLinePosition_server(4);
            OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcChangeFinishLinePosition(4);
        }

        if (strInput.Contains("player list"))
        {
            foreach (KeyValuePair<NetworkInstanceId, RRActor> entry in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs)
            {
                MultiplayerActorController tempActor = entry.Value.myMultiplayerActorControllerScript;
                Debug.Log(tempActor.syncSteamUsername + ": " + entry.Key);

            }
        }

        if (strInput.Contains("kick player:"))
        {
            // Drops the 12 characters of "kick player:". The rest is compared with each key's
            // ToString(), and every matching actor gets a kick RPC.
            strInput = strInput.Remove(0, 12);

            foreach (KeyValuePair<NetworkInstanceId, RRActor> entry in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs)
            {
                MultiplayerActorController tempActor = entry.Value.myMultiplayerActorControllerScript;
                if (entry.Key.ToString() == strInput){
                    Debug.Log("kicking player because the server was told to from the command line");
                    tempActor.CallRpcKickPlayer((short)KickDueToCheatingTypes.Invalid);
                }
            }
        }

        if (strInput.Contains("toggle kick for cheating")){
            // Writes the inverse of the current syncKickPlayersForCheatingIsOn through its
            // Network-prefixed property.
            OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.NetworksyncKickPlayersForCheatingIsOn = !OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncKickPlayersForCheatingIsOn;
            Debug.Log("kick for cheating now set to " + OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncKickPlayersForCheatingIsOn);
        }
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        // Warnings print yellow and errors red; asserts and all other log types print white.
        switch (type)
        {
            case LogType.Warning:
                Console.ForegroundColor = ConsoleColor.Yellow; break;
            case LogType.Error:
                Console.ForegroundColor = ConsoleColor.Red; break;
            case LogType.Assert:
                Console.ForegroundColor = ConsoleColor.White; break;
            default:
                Console.ForegroundColor = ConsoleColor.White; break;
        }

        // If the user is mid-way through typing, the input line is cleared, the message is
        // printed, and the typed text is redrawn below it.
        if (Console.CursorLeft != 0)
            input.ClearLine();
        Console.WriteLine(message);
        input.RedrawInputLine();
    }
}
