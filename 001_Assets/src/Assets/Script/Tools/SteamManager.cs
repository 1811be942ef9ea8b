/*
 * Connects the game to Steam through Steamworks.NET and keeps a local stats store (RRStats) and
 * the achievement list in step with the user's Steam stats. Awake starts the Steam API and sets
 * the static IsInitialized flag that the other methods check. OnEnable then registers the callback
 * handlers, and Update pumps SteamAPI.RunCallbacks so that they fire. Update asks for the current
 * stats until Steam accepts; OnUserStatsReceived copies Steam's achievements and stats into the
 * game and marks stats valid, after which Update pushes RRStats back to Steam about once a minute.
 * It also joins Steam lobbies from friend invites, reading an address and port from lobby data and
 * steering the current screen toward leaving, and answers DLC ownership queries.
 */
using Steamworks;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Acts as the singleton manager for Steam and as the achievement handler that achievement code
/// calls; only the object for which Instance == this performs Steam setup.
/// </summary>
public class SteamManager : Manager<SteamManager>, IAchievementUXHandler
{
    /// This enum is only used for local searches on DLCids
    public enum DLCs
    {
        Kickstarter,
        NameACharacter,
        Max
    }
    /// <summary>
    /// Maps each DLCs value to the app ID passed to SteamApps.BIsDlcInstalled; it stays null unless
    /// SteamAPI.Init succeeded in Awake, and DoesUserOwnDLC reads null as owning nothing.
    /// </summary>
    public Dictionary<DLCs, uint> DLCids;

    // our game's Steam Game ID
    private CGameID gameID;

    //These statements will be used when a stat or achievement changes within Steam to determine where to update in the event that some user was messing with it in the outside world
    private bool areStatsRequested;
    /// <summary>
    /// areStatsRequested turns true once RequestCurrentStats is accepted, which stops Update from
    /// asking again; areStatsValid turns true after a successful stats receipt and gates the
    /// periodic save, so RRStats is seeded from Steam before local values are written back.
    /// OnEnable resets both.
    /// </summary>
    private bool areStatsValid;
    public bool shouldWeStoreStats;

    //automatically sends back stats to steam every 60 seconds while you're playing to make the stat screen in real-time updated.
    public static float timer = 0;

    //These are all the callbacks from the steam API we want to respond to - called by Steamworks.NET Callback<___>
    private Steamworks.SteamAPIWarningMessageHook_t steamAPIWarningMessageHook;
    /// <summary>
    /// Lobby ID from the latest invite, kept so OnLobbyEnter can read that lobby's ipAddress and
    /// port data after the asynchronous join finishes.
    /// </summary>
    private CSteamID lobbyThatYouHaveJustJoined;
    /// <summary>
    /// Bound to the JoinLobby call handle in OnGameLobbyJoinRequested, so OnLobbyEnter runs for
    /// that call's result.
    /// </summary>
    private CallResult<LobbyEnter_t> OnLobbyEnterCallResult;
    /// <summary>
    /// Callback objects are held in fields so they stay referenced after OnEnable creates them;
    /// their handlers run inside SteamAPI.RunCallbacks in Update.
    /// </summary>
    private Callback<GameLobbyJoinRequested_t> m_GameLobbyJoinRequested;
    private Callback<UserStatsReceived_t> m_UserStatsReceived;
    private Callback<UserStatsStored_t> m_UserStatsStored;
    private Callback<UserAchievementStored_t> m_UserAchievementStored;
    private EChatRoomEnterResponse m_LobbyEnterResponse;

    //Public strings that get utilized when joining a game.
    public string ipToUse;
    /// <summary>
    /// Filled from lobby data in OnLobbyEnter only when a join succeeds; ipToUse holds the raw
    /// ipAddress text and portToUse the parsed port.
    /// </summary>
    public int portToUse;

    private static Action us;


    // for debugging Steam warning
    private static void SteamAPIDebugTextHook(int severity, System.Text.StringBuilder pchDebugText)
    {
        PDLogger.LogWarning(pchDebugText);
    }

    //Get on StartUp and whenever a server recieves stats - Get From Steam
    private void GetStatFromSteam(RRStats.Stats id, string statName)
    {
        int ourValue;
        // Writes into RRStats only when Steam returns the stat; if GetStat fails, for an unknown
        // name or stats not yet received, the local value is left as it was.
        if (SteamUserStats.GetStat(statName, out ourValue))
            RRStats.Instance.Set(id, ourValue);
    }

    /// <summary>
    /// ONLY INGEST AND PROCESS CALLBACK on UserStatsReceived_t
    /// </summary>

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        //this function gets called when your attempt to GET data from Steam Stats and Achievements database
        if (!IsInitialized)
            return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            // Only a successful result loads data; any other result is just logged, so this
            // callback neither copies anything nor enables saving.
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                if (Manager<RROverseer>.Instance != null)
                {
                    // UserID is filled only when RROverseer exists, and the crash report upload is
                    // started from here, after Steam has answered with the user's stats.
                    UserID = SteamUser.GetSteamID();
                    if (Manager<RROverseer>.Instance.CrashReportUploader != null)
                    {
                        Manager<RROverseer>.Instance.CrashReportUploader.UploadCrashReport();
                    }
                }

                // Enables the once-a-minute save in Update from the next frame on; this is set
                // before the achievement manager check below.
                m_bStatsValidSet();

                // load achievements
                Array vals = Enum.GetValues(typeof(RRAchievement.AchievementIDs));
                // Without the achievement manager the method stops here, so neither the
                // achievements nor the stats below are copied.
                if (Manager<RRAchievementManager>.Instance == null)
                    return;

                // Each AchievementIDs member name is used as the Steam API name, so it must match
                // the registered achievement exactly; a mismatch makes GetAchievement return false
                // and only logs a warning.
                foreach (RRAchievement.AchievementIDs id in vals)
                {
                    string achievementID = id.ToString();
                    bool achievementUnlocked = false;
                    bool ret = SteamUserStats.GetAchievement(achievementID, out achievementUnlocked);
                    RRAchievement achievement = Manager<RRAchievementManager>.Instance.GetAchievementById(id);
                    if (ret && achievement != null)
                    {
                        // Copies Steam's display name, description and unlocked flag into the
                        // game's achievement object.
                        achievement.SetStatusFromGameService(
                            SteamUserStats.GetAchievementDisplayAttribute(achievementID, "name"), // name
                            SteamUserStats.GetAchievementDisplayAttribute(achievementID, "desc"), // description
                            achievementUnlocked // achieved?
                        );
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " +
                            achievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }

                //Gets stats so that the stats pauseSubmenu screen gets seeded when a user is new and b) gets updated when recurring users earn more stats
                //Total Level Stats
                GetStatFromSteam(RRStats.Stats.TotalGamesPlayed, "NumGames");
                // These calls map RRStats entries to Steam stat API names; SaveStatsToSteam writes
                // the same names back, so a stat that is renamed or added has to change in both
                // places.
                GetStatFromSteam(RRStats.Stats.TotalKillCount, "NumKills");
                GetStatFromSteam(RRStats.Stats.TotalNumWins, "NumWins");
                GetStatFromSteam(RRStats.Stats.TotalNumLosses, "NumLosses");
                GetStatFromSteam(RRStats.Stats.CashAmount, "NumMoneyAmount");
                GetStatFromSteam(RRStats.Stats.DeathCount, "NumDeaths");

                //Kill Type
                GetStatFromSteam(RRStats.Stats.SledgeKillCount, "NumSledgeKills");
                GetStatFromSteam(RRStats.Stats.KatanaKillCount, "NumKatanaKills");
                GetStatFromSteam(RRStats.Stats.C4KillCount, "NumC4KillCount");
                GetStatFromSteam(RRStats.Stats.DeflectEnemyCount, "NumEnemiesDeflected");
                GetStatFromSteam(RRStats.Stats.ShootingKillCount, "NumShootingKills");
                GetStatFromSteam(RRStats.Stats.BatKillCount, "NumBatKills");

                //Quick Race Gold
                GetStatFromSteam(RRStats.Stats.RainbowRoadCount, "NumRainbowRoad");
                GetStatFromSteam(RRStats.Stats.RidgeRampage, "NumRidgeRampage");
                GetStatFromSteam(RRStats.Stats.ThunderSnow, "NumThunderSnow");
                GetStatFromSteam(RRStats.Stats.RoofTops, "NumRooftops");
                GetStatFromSteam(RRStats.Stats.DevilBridge, "NumDevilBridge");
                GetStatFromSteam(RRStats.Stats.RagingPlateaus, "NumRagingPlateau");
                GetStatFromSteam(RRStats.Stats.DevilsCave, "NumDevilsCave");
                GetStatFromSteam(RRStats.Stats.AmericasRuins, "NumAmericasRuins");

                GetStatFromSteam(RRStats.Stats.RagingPlateausQuickRaceGold, "NumRagingPlateausQuickRace");
                GetStatFromSteam(RRStats.Stats.DesertDashQuickRaceGold, "NumDesertDashQuickRace");
                GetStatFromSteam(RRStats.Stats.BoomTrucksQuickRaceGold, "NumBoomTrucksQuickRace");
                GetStatFromSteam(RRStats.Stats.WinterSupportQuickRaceGold, "NumWinterSupportQuickRace");
                GetStatFromSteam(RRStats.Stats.RooftopsRunQuickRaceGold, "NumRooftopsRunQuickRace");
                GetStatFromSteam(RRStats.Stats.RidgeRampageQuickRaceGold, "NumRidgeRampageQuickRace");
                GetStatFromSteam(RRStats.Stats.DevilsBridgeDerbyQuickRaceGold, "NumDevilsBridgeDerbyQuickRace");
                GetStatFromSteam(RRStats.Stats.IceCopsQuickRaceGold, "NumIceCopsQuickRace");
                GetStatFromSteam(RRStats.Stats.DangerZoneQuickRaceGold, "NumDangerZoneQuickRace");
                GetStatFromSteam(RRStats.Stats.AmericasRuinsQuickRaceGold, "NumAmericasRuinsQuickRace");
                GetStatFromSteam(RRStats.Stats.PhantomWheelsQuickRaceGold, "NumPhantomWheelsQuickRace");
                GetStatFromSteam(RRStats.Stats.ImminentDeathQuickRaceGold, "NumImminentDeathQuickRace");
                GetStatFromSteam(RRStats.Stats.ApocalypseNowQuickRaceGold, "NumApocalypseNowQuickRace");
                GetStatFromSteam(RRStats.Stats.DesertAllianceQuickRaceGold, "NumDesertAllianceQuickRace");

                GetStatFromSteam(RRStats.Stats.TotalCampaignPlusNumWins, "NumCampaignPlusWins");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithVanilla0, "NumBeatCampaignVanilla0");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithVanilla1, "NumBeatCampaignVanilla1");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithVanilla2, "NumBeatCampaignVanilla2");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithVanilla3, "NumBeatCampaignVanilla3");

                GetStatFromSteam(RRStats.Stats.BeatCampaignWithNoGuns, "NumBeatCampaignNoGuns");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithOnlyGuns, "NumBeatCampaignOnlyGuns");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithInfiniteJumpAndNitro, "NumBeatCampaignInfiniteJumpAndNitro");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithNoSkillTree, "NumBeatCampaignNoSkillTree");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithStunMan, "NumBeatCampaignStunMan");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithNoHealthGain, "NumBeatCampaignNoHealthGain");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithNoHealth, "NumBeatCampaignNoHealth");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithShovelKnight, "NumBeatCampaignShovelKnight");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithHalloween, "NumBeatCampaignHalloween");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithSanta, "NumBeatCampaignSanta");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithOneHealthGrowing, "NumBeatCampaignOneHealthGrowing");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithOneArm, "NumBeatCampaignOneArm");
                GetStatFromSteam(RRStats.Stats.BeatCampaignWithNoDrops, "NumBeatCampaignNoDrops");
            }
            else
            {
                PDLogger.Log("RequestStats - failed failed 1, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// The only place that sets areStatsValid to true; OnEnable is where it goes back to false.
    /// </summary>
    private void m_bStatsValidSet()
    {
        areStatsValid = true; //used to determine if we will STORE the data
    }


    /// <summary>
    /// ONLY INGEST AND PROCESS CALLBACK UserStatsStored_t
    /// </summary>
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            // Success means Steam accepted the upload that SaveStatsToSteam started with
            // StoreStats.
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                PDLogger.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                PDLogger.Log("StoreStats - some failed to validate");

                // Steam reverts the rejected stats on its side, so a synthetic OK callback for
                // this game is fed through OnUserStatsReceived to reload Steam's values into
                // RRStats and the achievements; without it the next save would send the same
                // rejected local values again.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)gameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                PDLogger.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// Ingest the steam UserAchievementStored_t
    /// </summary>

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            // A max progress of 0 marks a real unlock; a nonzero value is a progress notification
            // and is not logged.
            if (0 == pCallback.m_nMaxProgress)
            {
                PDLogger.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
        }
    }

    protected override bool Awake()
    {
        // A false result from base.Awake ends setup here and leaves IsInitialized untouched.
        if (!base.Awake())
        {
            return false;
        }

        // Steam is set up only by the singleton instance on a platform reporting Steam support;
        // any other case returns true without initializing, so IsInitialized stays false and
        // OnEnable, Update and the save skip their Steam work.
        if (Instance == this && Application.platform.SupportsSteam())
        {
            try
            {

                // TestIfPlatformSupported throws InvalidOperationException on an unsupported
                // platform; that is logged and Awake returns false.
                InteropHelp.TestIfPlatformSupported();
            }
            catch (InvalidOperationException)
            {
                PDLogger.Log(this, "Steam-Steam is not supported on platform: " + Application.platform);
                return false;
            }

            // Once you get a Steam AppID assigned by Valve, you need to replace AppId.Invalid with it and
            // remove steam_appid.txt from the game depot. eg: "(AppId_t)480" or "new AppId_t(480)"

            try
            {
                // When RestartAppIfNecessary returns true, Steam relaunches the game, so this
                // process quits and returns false.
                if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
                {
                    Application.Quit();
                    return false;
                }
            }
            catch (System.DllNotFoundException e)
            { // We catch this exception here, as it will be the first occurence of it.
                // A missing native steam_api library first shows up here as DllNotFoundException;
                // it is logged and the game quits.
                PDLogger.LogError(this, "[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e);

                Application.Quit();
                return false;
            }

            // IsInitialized is static, so every later check in this class reads this single
            // result.
            IsInitialized = SteamAPI.Init();
            Debug.Log("Steam API Initialized--" + IsInitialized);

            if (!IsInitialized)
            {
                // A failed Init is logged as plain info in the editor or a debug build and as an
                // error in a release build; in both cases Awake returns false before DLCids is
                // created.
                if (Application.isEditor || Debug.isDebugBuild)
                {
                    Debug.Log("[Steamworks.NET] is not intialized.", gameObject);
                }
                else
                {
                    Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", gameObject);
                }
                return false;
            }

            // Built only after a successful Init, which is what lets DoesUserOwnDLC use a null
            // dictionary to mean Steam is unavailable.
            DLCids = new Dictionary<DLCs, uint>();
            DLCids.Add(DLCs.Kickstarter, 721830);
            DLCids.Add(DLCs.NameACharacter, 625500);
        }
        return true;
    }


    private void OnEnable()
    {
        // Runs again on every enable, but does nothing unless Awake initialized Steam on this same
        // instance.
        if (!IsInitialized || Instance != this)// if initialization was unsuccessful this will not properly run
        {
            return;
        }

        // The warning hook is installed once; the delegate is kept in a field so the reference
        // handed to native code stays alive.
        if (steamAPIWarningMessageHook == null)
        {
            steamAPIWarningMessageHook = SteamAPIDebugTextHook;
            SteamClient.SetWarningMessageHook(steamAPIWarningMessageHook);
        }

        // gameID is the running app's ID; the stats callbacks compare against it to drop callbacks
        // meant for other games.
        gameID = new CGameID(SteamUtils.GetAppID());
        PDLogger.Log("GAME ID" + gameID);
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);//required to get stats and req for achievements
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);//required to store stats and achievements
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);//not required for earning achievements
        // Resetting both flags makes Update request stats again and holds off saving until Steam
        // answers.
        areStatsRequested = false;
        areStatsValid = false;

        OnLobbyEnterCallResult = CallResult<LobbyEnter_t>.Create(OnLobbyEnter);
        m_GameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
    }

    private void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t pCallback)
    {
        Debug.Log("[" + GameLobbyJoinRequested_t.k_iCallback + " - GameLobbyJoinRequested] - " + pCallback.m_steamIDLobby + " -- " + pCallback.m_steamIDFriend);
        // Stored before joining because OnLobbyEnter reads the lobby's data by this ID rather than
        // from its own callback.
        lobbyThatYouHaveJustJoined = pCallback.m_steamIDLobby;

        // JoinLobby is asynchronous; it returns a call handle, and binding that handle to
        // OnLobbyEnterCallResult makes OnLobbyEnter run when the join completes.
        SteamAPICall_t Handle = SteamMatchmaking.JoinLobby(pCallback.m_steamIDLobby);
        Debug.Log("Testing Lobby Data Retrieval2 ipAddress: " + SteamMatchmaking.GetLobbyData(lobbyThatYouHaveJustJoined, "port"));
        OnLobbyEnterCallResult.Set(Handle);
    }


    private void OnLobbyEnter(LobbyEnter_t pCallback, bool bIOFailure)
    {
        Debug.Log("OnLobbyEnter");
        Debug.Log("[" + LobbyEnter_t.k_iCallback + " - LobbyEnter] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_rgfChatPermissions + " -- " + pCallback.m_bLocked + " -- " + (EChatRoomEnterResponse)pCallback.m_EChatRoomEnterResponse);
        m_LobbyEnterResponse = (EChatRoomEnterResponse)pCallback.m_EChatRoomEnterResponse;

        // Any response other than success ends the handler here, leaving ipToUse and portToUse
        // unchanged.
        if (m_LobbyEnterResponse != EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
            return;
        Debug.Log("SteamManager Testing Lobby Data Retrieval ip: " + SteamMatchmaking.GetLobbyData(lobbyThatYouHaveJustJoined, "ipAddress"));
        Debug.Log("SteamManager Testing Lobby Data Retrieval port: " + SteamMatchmaking.GetLobbyData(lobbyThatYouHaveJustJoined, "port"));
        ipToUse = SteamMatchmaking.GetLobbyData(lobbyThatYouHaveJustJoined, "ipAddress");
        // int.Parse throws FormatException if the lobby's port value is not an integer, which ends
        // the handler before the invite flag below is set.
        portToUse = int.Parse(SteamMatchmaking.GetLobbyData(lobbyThatYouHaveJustJoined, "port"));

        MainMenuFindServerPopup.recievedSteamInvite = true;

        // Only the first matching branch runs, in this order: an active online session is
        // disconnected, then open menus are closed or the current mode is quit, depending on which
        // screen is showing. For example, with online mode on and the store open, only
        // DisconnectFromServer runs.
        if (OnlineMultiplayerController.onlineModeOn)
        {
            OnlineMultiplayerController.playerWasDisconnectedIntentionally = true;
            Debug.Log("accepting steam invite");
            OnlineMultiplayerController.Instance.DisconnectFromServer();
        }
        else if (GUIManager.PlaythroughResultsMenu.isShowing || GUIManager.UpgradesMenu.isShowing)
        {
            // While the results or upgrades menu is showing, the player only gets a notice; the
            // dialog's action is empty, so nothing else happens here.
            GUIManager.ConfirmationDialog.Show(4, "You will be brought to the online game after spending your XP.", null, null, () => { });
        }
        else if (GUIManager.QuickRaceLevelSelectMenu.isShowing)
        {
            Manager<RROverseer>.Instance.AbortPlaythrough();
        }
        else if (GUIManager.MissionDetailsMenu.isShowing)
        {
            GUIManager.MissionDetailsMenu.HideGUIPopup();
        }
        else if (GUIManager.StoreMenu.isShowing)
        {
            GUIManager.StoreMenu.HideGUIPopup();
        }
        else if (GUIManager.LoadingScreen.isShowing)
        {
            // A loading screen in progress is pushed on as if continue had been clicked.
            GUIManager.LoadingScreen.CallContinueClicked();
        }
        else if (RRScene.MainMenu.IsCurrent())
        {
            MainMenu.ActOnSteamInvite();
        }
        else if (RRScene.Garage.IsCurrent())
        {
            GUIManager.BikeSelectionMenu.Quit();
        }
        else if (!RRScene.Empty.IsCurrent())
        {
            // Any other non-empty scene quits the current game mode if one exists; the Empty scene
            // gets no action.
            if (RRGameMode.Current != null)
                RRGameMode.Current.PlayerQuit();
        }
    }


    private void Update()
    {
        if (!IsInitialized)
            return;
        // RunCallbacks dispatches every registered callback and call result on this thread;
        // without it none of the handlers in this class would fire.
        SteamAPI.RunCallbacks();

        // Keeps calling RequestCurrentStats until Steam accepts the request; a false result leaves
        // areStatsRequested false, so the next frame tries again.
        if (!areStatsRequested)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!IsInitialized)
            {
                areStatsRequested = true;
                return;
            }
            else
            {
                // If yes, request our stats is valid
                bool bSuccess = SteamUserStats.RequestCurrentStats();
                areStatsRequested = bSuccess;

                // This function should only return false if we weren't logged in, and we already checked that.
                // But handle it being false again anyway, just ask again later.
            }
        }


        // No saving until stats have been received, so the values uploaded have already been
        // seeded from Steam.
        if (!areStatsValid)
        {
            return;
        }
        //Constant Save happens here:

        timer += Time.deltaTime;
        // The static timer adds each frame's time and resets to 0 rather than subtracting 60; at
        // 60 fps the save runs on the first frame past 60 s, about 60.017 s, and the leftover is
        // dropped, so intervals run slightly over a minute.
        if (timer > 60)
        {
            timer = 0;
            SaveStatsToSteam();
        }
    }

    void OnApplicationQuit()
    {
        if (IsInitialized)
        {
            // Shutdown is called only after a successful Init.
            SteamAPI.Shutdown();
        }
    }


    /// <summary>
    /// Static and set only in Awake; it stays false when Steam was never set up.
    /// </summary>
    public static bool IsInitialized { get; private set; }

    /// <summary>
    /// Set in OnUserStatsReceived when RROverseer exists; until then it holds the default CSteamID.
    /// </summary>
    public static CSteamID UserID { get; private set; }

    /// <summary>
    /// Reports whether the DLC's app is installed through BIsDlcInstalled. It returns false when
    /// Steam was not initialized (DLCids null) or when the value has no entry, such as DLCs.Max,
    /// which is also logged as an error.
    /// </summary>
    public static bool DoesUserOwnDLC(DLCs dlc)
    {
        if (Instance.DLCids == null)
            return false;

        if (Instance.DLCids.ContainsKey(dlc))
        {
            uint appID;
            Instance.DLCids.TryGetValue(dlc, out appID);
            return SteamApps.BIsDlcInstalled(new AppId_t(appID));
        }
        else
        {
            PDLogger.LogError("DLC of type " + dlc.ToString() + " does not exist in the DLC/AppID dictionary!");
            return false;
        }
    }



    #region Achievements

    /*
     * returns true if the achievement was set on Steam, false otherwise
     */
    public bool AchievementCompleted(RRAchievement achievement)
    {
        // SetAchievement only changes Steam's local copy, which reaches Steam's servers with the
        // next StoreStats in SaveStatsToSteam; when Steam is not initialized, false is returned
        // without calling Steam.
        if (IsInitialized && SteamUserStats.SetAchievement(achievement.AchievementID.ToString()))
            return true;
        else
            return false;
    }

    public void AchievementProgressing(RRAchievement achievement, float progress)
    {
    }

    #endregion Achievements

    //write save here
    public void SaveStatsToSteam()
    {
        // Without Steam the save is skipped with a warning, which is the normal case when Steam
        // was not initialized.
        if (!IsInitialized)
        {
            PDLogger.LogWarning("Steam stuff not initialized.  Something's gone wrong somewhere, or you're running from the editor.");
            return;
        }

        Debug.Log("<--**SAVE STATS TO STEAM**-->");
        //Total Level Stats
        SteamUserStats.SetStat("NumGames", RRStats.Instance.TotalGamesPlayed);
        // Each SetStat changes only Steam's local copy of the stat; nothing is sent until
        // StoreStats below, and the names must match the ones read in OnUserStatsReceived.
        SteamUserStats.SetStat("NumKills", RRStats.Instance.TotalKillCount);
        SteamUserStats.SetStat("NumWins", RRStats.Instance.TotalNumWins);
        SteamUserStats.SetStat("NumLosses", RRStats.Instance.TotalNumLosses);
        SteamUserStats.SetStat("NumMoneyAmount", RRStats.Instance.CashAmount);
        SteamUserStats.SetStat("NumDeaths", RRStats.Instance.DeathCount);

        //Kill Type
        SteamUserStats.SetStat("NumSledgeKills", RRStats.Instance.SledgeKillCount);
        SteamUserStats.SetStat("NumKatanaKills", RRStats.Instance.KatanaKillCount);
        SteamUserStats.SetStat("NumC4KillCount", RRStats.Instance.C4KillCount);
        SteamUserStats.SetStat("NumEnemiesDeflected", RRStats.Instance.DeflectEnemyCount);
        SteamUserStats.SetStat("NumShootingKills", RRStats.Instance.ShootingKillCount);
        SteamUserStats.SetStat("NumBatKills", RRStats.Instance.BatKillCount);


        //Quick Race Gold
        SteamUserStats.SetStat("NumRainbowRoad", RRStats.Instance.RainbowRoadCount);
        SteamUserStats.SetStat("NumRidgeRampage", RRStats.Instance.RidgeRampageCount);
        SteamUserStats.SetStat("NumThunderSnow", RRStats.Instance.ThunderSnowCount);
        SteamUserStats.SetStat("NumRooftops", RRStats.Instance.ImminentDeathCount);
        SteamUserStats.SetStat("NumDevilBridge", RRStats.Instance.DevilBridgeCount);
        SteamUserStats.SetStat("NumRagingPlateau", RRStats.Instance.RagingPlateauCount);
        SteamUserStats.SetStat("NumDevilsCave", RRStats.Instance.DevilsCaveCount);
        SteamUserStats.SetStat("NumAmericasRuins", RRStats.Instance.AmericasRuinsCount);

        SteamUserStats.SetStat("NumRagingPlateausQuickRace", RRStats.Instance.RagingPlateauQRGoldCount);
        SteamUserStats.SetStat("NumDesertDashQuickRace", RRStats.Instance.DesertDashQRGoldCount);
        SteamUserStats.SetStat("NumBoomTrucksQuickRace", RRStats.Instance.BoomTrucksQRGoldCount);
        SteamUserStats.SetStat("NumWinterSupportQuickRace", RRStats.Instance.WinterSupportQRGoldCount);
        SteamUserStats.SetStat("NumRooftopsRunQuickRace", RRStats.Instance.RooftopsRunQRGoldCount);
        SteamUserStats.SetStat("NumRidgeRampageQuickRace", RRStats.Instance.RidgeRampageQRGoldCount);
        SteamUserStats.SetStat("NumDevilsBridgeDerbyQuickRace", RRStats.Instance.DevilsBridgeDerbyQRGoldCount);
        SteamUserStats.SetStat("NumIceCopsQuickRace", RRStats.Instance.IceCopsQRGoldCount);
        SteamUserStats.SetStat("NumDangerZoneQuickRace", RRStats.Instance.DangerZoneQRGoldCount);
        SteamUserStats.SetStat("NumAmericasRuinsQuickRace", RRStats.Instance.AmericasRuinsQRGoldCount);
        SteamUserStats.SetStat("NumPhantomWheelsQuickRace", RRStats.Instance.PhantomWheelsQRGoldCount);
        SteamUserStats.SetStat("NumImminentDeathQuickRace", RRStats.Instance.ImminentDeathQRGoldCount);
        SteamUserStats.SetStat("NumApocalypseNowQuickRace", RRStats.Instance.ApocalypseNowQRGoldCount);
        SteamUserStats.SetStat("NumDesertAllianceQuickRace", RRStats.Instance.DesertAllianceQRGoldCount);


        SteamUserStats.SetStat("NumCampaignPlusWins", RRStats.Instance.TotalCampaignPlusNumWins);
        SteamUserStats.SetStat("NumBeatCampaignVanilla0", RRStats.Instance.BeatCampaignWithVanilla0Count);
        SteamUserStats.SetStat("NumBeatCampaignVanilla1", RRStats.Instance.BeatCampaignWithVanilla1Count);
        SteamUserStats.SetStat("NumBeatCampaignVanilla2", RRStats.Instance.BeatCampaignWithVanilla2Count);
        SteamUserStats.SetStat("NumBeatCampaignVanilla3", RRStats.Instance.BeatCampaignWithVanilla3Count);


        SteamUserStats.SetStat("NumBeatCampaignNoGuns", RRStats.Instance.BeatCampaignWithNoGunsCount);
        SteamUserStats.SetStat("NumBeatCampaignOnlyGuns", RRStats.Instance.BeatCampaignWithOnlyGunsCount);
        SteamUserStats.SetStat("NumBeatCampaignInfiniteJumpAndNitro", RRStats.Instance.BeatCampaignWithInfiniteJumpAndNitroCount);
        SteamUserStats.SetStat("NumBeatCampaignNoSkillTree", RRStats.Instance.BeatCampaignWithNoSkillTreeCount);
        SteamUserStats.SetStat("NumBeatCampaignStunMan", RRStats.Instance.BeatCampaignWithStunManCount);
        SteamUserStats.SetStat("NumBeatCampaignNoHealthGain", RRStats.Instance.BeatCampaignWithNoHealthGainCount);
        SteamUserStats.SetStat("NumBeatCampaignNoHealth", RRStats.Instance.BeatCampaignWithNoHealthCount);
        SteamUserStats.SetStat("NumBeatCampaignOneHealthGrowing", RRStats.Instance.BeatCampaignWithOneHealthGrowing);
        SteamUserStats.SetStat("NumBeatCampaignShovelKnight", RRStats.Instance.BeatCampaignWithShovelKnight);
        SteamUserStats.SetStat("NumBeatCampaignSanta", RRStats.Instance.BeatCampaignWithSanta);
        SteamUserStats.SetStat("NumBeatCampaignHalloween", RRStats.Instance.BeatCampaignWithHalloween);
        SteamUserStats.SetStat("NumBeatCampaignOneArm", RRStats.Instance.BeatCampaignWithOneArm);
        SteamUserStats.SetStat("NumBeatCampaignNoDrops", RRStats.Instance.BeatCampaignWithNoDrops);

        // Store stats in the Steam database
        bool success = SteamUserStats.StoreStats();
        // A true StoreStats result only means the upload was queued; the outcome arrives later in
        // OnUserStatsStored, which reloads from Steam if any stat was rejected.
        Debug.Log("result of store stats was--->" + success);
    }

}
