using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BradaNo.Tools;
using BradaNo.Tools.Input;
using BradaNo.Tools.Logging;
using BradaNo.Tools.NGUI;
using BradaNo.Tools.Presentation;

/// <summary>
/// The application-lifetime overseer. It owns the game's data, runs the initialization and teardown of the
/// application, the playthrough (the current <see cref="RRGameMode"/>), the scene and gameplay, loads scenes,
/// switches between GUI mode and gameplay mode, and pauses the game.
/// </summary>
public class RROverseer : Manager<RROverseer>
{
    #region Nested Types

    /// <summary>
    /// What the player chose for online play, kept across the scene changes of an online session.
    /// </summary>
    [Serializable]
    public class PersistentOnlineData
    {
        public int chosenBikeIndex = -1;
        public int chosenRiderIndex = -1;
        public bool isBlueTeam;
        public List<WeaponBase> chosenWeapons = new List<WeaponBase>();
        public WeaponBase chosenShotgun;
        public WeaponBase chosenRifle;
        public InputSource playerInputSource = InputSource.MouseAndKeyboard;
        public bool playerChoseInputSource;

        public void Clear()
        {
            chosenBikeIndex = -1;
            chosenRiderIndex = -1;
            isBlueTeam = false;
            chosenWeapons = new List<WeaponBase>();
            chosenShotgun = null;
            chosenRifle = null;
            playerInputSource = InputSource.MouseAndKeyboard;
            playerChoseInputSource = false;
        }
    }

    #endregion

    #region Constants

    private const float LoadingScreenFadeDuration = 0.5f;
    private const float DefaultPauseTransitionDuration = 0.25f;

    #endregion

    #region Fields

    [PDHeader("Data")]
    [SerializeField]
    private GeneralDataContainer generalData;
    [SerializeField]
    private GameModeDataContainer gameModeData;
    [SerializeField]
    private GarageDataContainer garageData;
    [SerializeField]
    private SkillTreeDataContainer skillTreeData;
    [SerializeField]
    private WeaponDropDataContainer weaponDropData;
    [SerializeField]
    private StoryDataContainer storyData;
    [SerializeField]
    private AIDataContainer aiData;
    [SerializeField]
    private TauntDataContainer tauntData;
    [SerializeField]
    private TextStylesContainer textStyleData;

    [PDHeader("Components")]
    [SerializeField]
    private RiderNames riderNames;
    [SerializeField]
    private EnhancementStoreGenerator enhancementStoreGenerator;
    [SerializeField]
    private InstantUseStoreGenerator instantUseItemStoreGenerator;
    [SerializeField]
    private CrashReportUploader crashReportUploader;

    [PDHeader("Session Managers")]
    [SerializeField]
    private QualitySettingsManager qualitySettingsManager;
    [SerializeField]
    private AudioManager audioManager;
    [SerializeField]
    private GUIInputManager guiInputManager;
    [SerializeField]
    private GUIManager guiManager;

    [PDHeader("Pickup Audio")]
    public AudioSource nitroPickupAudio;
    public AudioSource moneyPickupAudio;
    public AudioSource healthPickupAudio;

    [PDHeader("Build")]
    [Tooltip("Trailer builds use the highest quality effects.")]
    public bool isTrailerBuild;

    [NonSerialized]
    public PersistentOnlineData persistentOnlineData = new PersistentOnlineData();

    public static bool hasInitializedLanguage;

    private AnimatedFloat timeScale;
    private bool switchedToGUIModeForPause;
    private bool isRRInitializedForGameplay;
    private int loadedSceneCount;

    #endregion

    #region Events

    public static event Action InitializingScene;
    public static event Action TearingDownScene;
    public static event Action GUIModeStartingAction;
    public static event Action GUIModeEndingAction;
    public static event Action GameplayModeStartingAction;
    public static event Action GameplayModeEndingAction;
    public static event Action RRActuatingGameplayAction;
    public static event Action RRDeactuatingGameplayAction;
    public static event Action TearingDownGameplayAction;

    #endregion

    #region Properties

    public GeneralDataContainer GeneralData { get { return generalData; } }
    public GameModeDataContainer GameModeData { get { return gameModeData; } }
    public GarageDataContainer GarageData { get { return garageData; } }
    public SkillTreeDataContainer SkillTreeData { get { return skillTreeData; } }
    public WeaponDropDataContainer WeaponDropData { get { return weaponDropData; } }
    public StoryDataContainer StoryData { get { return storyData; } }
    public AIDataContainer AIData { get { return aiData; } }
    public TauntDataContainer TauntData { get { return tauntData; } }
    public TextStylesContainer TextStyleData { get { return textStyleData; } }

    public RiderNames RiderNames { get { return riderNames; } }
    public EnhancementStoreGenerator EnhancementStoreGenerator { get { return enhancementStoreGenerator; } }
    public InstantUseStoreGenerator InstantUseItemStoreGenerator { get { return instantUseItemStoreGenerator; } }
    public CrashReportUploader CrashReportUploader { get { return crashReportUploader; } }
    public QualitySettingsManager QualitySettingsManager { get { return qualitySettingsManager; } }
    public UnlockablesTracker UnlockablesTracker { get; private set; }

    public bool IsRRInitializedForApplication { get; private set; }
    public bool IsRRInitializedForPlaythrough { get; private set; }
    public bool IsRRInitializedForScene { get; private set; }
    public bool IsRRActuatedForGameplay { get; private set; }
    public bool HasAMissionBeenLoadedInThisScene { get; private set; }
    public RRPlayer PlayerWhoPaused { get; private set; }

    public static bool IsGameplayModeActive { get; private set; }
    public static bool IsGUIModeActive { get; private set; }
    public static bool IsGamePaused { get; private set; }
    public static bool IsSceneEnding { get; private set; }
    public static bool IsApplicationQuitting { get; private set; }

    #endregion

    #region MonoBehaviour

    protected override bool Awake()
    {
        if (!base.Awake())
        {
            return false;
        }

        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += SceneLoadedHandler;
        timeScale = new AnimatedFloat(Time.timeScale, value => Time.timeScale = value, DefaultPauseTransitionDuration);
        return true;
    }

    private void Start()
    {
        if (Instance == this)
        {
            StartCoroutine(RRInitializeForApplication());
        }
    }

    protected override void OnDestroy()
    {
        if (Instance == this)
        {
            SceneManager.sceneLoaded -= SceneLoadedHandler;
        }
        base.OnDestroy();
    }

    private void OnApplicationQuit()
    {
        IsApplicationQuitting = true;
        RRTeardownForApplication();
    }

    #endregion

    #region Interface

    /// <summary>
    /// The overseer, or the overseer placeholder object of the scene when the game is not running.
    /// </summary>
    public static RROverseer GetInstance()
    {
        if (Instance != null)
        {
            return Instance;
        }
        return FindObjectOfType<RROverseer>();
    }

    public bool RRInitializeForPlaythrough()
    {
        if (IsRRInitializedForPlaythrough)
        {
            return true;
        }

        RRGameMode gameMode = RRGameMode.Current;
        if (gameMode == null)
        {
            PDLogger.LogError(this, "Unable to initialize a playthrough without a current game mode.");
            return false;
        }

        InitializeSessionManagersForPlaythrough();

        bool isGameModeInitialized;
        try
        {
            isGameModeInitialized = gameMode.RRInitializeForPlaythrough_GameMode();
        }
        catch (ActivationException e)
        {
            PDLogger.LogException(e);
            isGameModeInitialized = false;
        }

        if (RRGameMode.Current != gameMode)
        {
            // The game mode fell back to another game mode, which took over the playthrough.
            if (!RRGameMode.IsCurrentPlaythroughInitialized)
            {
                return false;
            }
            InitializeSessionManagersForPlaythrough();
        }
        else if (!isGameModeInitialized)
        {
            PDLogger.LogErrorFormat(this, "Failed to initialize the game mode {0} for the playthrough.", gameMode.GameType);
            return false;
        }

        // Unless the game mode has left the scene already, it joins the current one.
        if (IsRRInitializedForScene)
        {
            InitializeGameModeForScene();
        }
        else if (!IsSceneEnding)
        {
            RRInitializeForScene();
        }
        return true;
    }

    public bool RRTeardownForPlaythrough()
    {
        if (!IsRRInitializedForPlaythrough)
        {
            return true;
        }

        if (RRGameMode.Current != null)
        {
            RRGameMode.Current.RRTeardownForPlaythrough_GameMode();
        }

        if (guiManager != null) guiManager.RRTeardownForPlaythrough();
        if (guiInputManager != null) guiInputManager.RRTeardownForPlaythrough();
        if (audioManager != null) audioManager.RRTeardownForPlaythrough();
        if (qualitySettingsManager != null) qualitySettingsManager.RRTeardownForPlaythrough();

        IsRRInitializedForPlaythrough = false;
        return true;
    }

    /// <summary>
    /// Ends the current playthrough without a result and returns to the main menu.
    /// </summary>
    public void AbortPlaythrough()
    {
        PDLogger.LogWarning(this, "Aborting the playthrough.");

        if (RRGameMode.Current != null)
        {
            RRGameMode.Current.End();
        }
        else
        {
            RRDeactuateForGameplay();
            RRTeardownForGameplay();
            RRTeardownForPlaythrough();
            if (!RRScene.MainMenu.IsCurrent())
            {
                GoToSceneSync(RRScene.MainMenu);
            }
        }

        if (RRScene.MainMenu.IsCurrent())
        {
            SwitchFromGameplayModeToGuiMode();
            SetPauseState(false, null, 0f);
            RRTeardownForScene();
            HideLoadingScreen(delegate
            {
                // Initializing the main menu scene shows the main menu again.
                RRInitializeForScene();
            });
        }
    }

    public bool RRActuateForGameplay()
    {
        if (IsRRActuatedForGameplay)
        {
            return true;
        }

        if (!IsRRInitializedForScene)
        {
            PDLogger.LogWarning(this, "Unable to actuate gameplay: the scene is not initialized.");
            return false;
        }

        try
        {
            RRGameMode gameMode = RRGameMode.Current;
            if (gameMode != null)
            {
                if (!gameMode.RRInitializeGameModeForGameplay())
                {
                    PDLogger.LogErrorFormat(this, "Failed to initialize the game mode {0} for gameplay.", gameMode.GameType);
                    return false;
                }
                if (gameMode.CurrentMission != null)
                {
                    HasAMissionBeenLoadedInThisScene = true;
                }
            }

            isRRInitializedForGameplay = true;
            if (Manager<RRSceneManager>.Instance != null) Manager<RRSceneManager>.Instance.RRInitializeForGameplay();
            if (Manager<RRTrafficManager>.Instance != null) Manager<RRTrafficManager>.Instance.RRInitializeForGameplay();
            if (Manager<SceneSpecificMusicPlayer>.Instance != null) Manager<SceneSpecificMusicPlayer>.Instance.RRInitializeForGameplay();

            if (gameMode != null && !gameMode.RRActuateGameModeForGameplay())
            {
                PDLogger.LogErrorFormat(this, "Failed to actuate the game mode {0} for gameplay.", gameMode.GameType);
                return false;
            }

            if (Manager<RRSceneManager>.Instance != null) Manager<RRSceneManager>.Instance.RRActuateForGameplay();
            if (Manager<RRTrafficManager>.Instance != null) Manager<RRTrafficManager>.Instance.RRActuateForGameplay();
            if (Manager<SceneSpecificMusicPlayer>.Instance != null) Manager<SceneSpecificMusicPlayer>.Instance.RRActuateForGameplay();
        }
        catch (ActivationException e)
        {
            PDLogger.LogException(e);
            return false;
        }

        IsRRActuatedForGameplay = true;
        if (RRActuatingGameplayAction != null)
        {
            RRActuatingGameplayAction();
        }
        return true;
    }

    public bool RRDeactuateForGameplay()
    {
        if (!IsRRActuatedForGameplay)
        {
            return true;
        }

        if (RRDeactuatingGameplayAction != null)
        {
            RRDeactuatingGameplayAction();
        }

        if (Manager<SceneSpecificMusicPlayer>.Instance != null) Manager<SceneSpecificMusicPlayer>.Instance.RRDeactuateForGameplay();
        if (Manager<RRTrafficManager>.Instance != null) Manager<RRTrafficManager>.Instance.RRDeactuateForGameplay();
        if (Manager<RRSceneManager>.Instance != null) Manager<RRSceneManager>.Instance.RRDeactuateForGameplay();

        if (RRGameMode.Current != null)
        {
            RRGameMode.Current.RRDeactuateGameModeForGameplay();
        }

        IsRRActuatedForGameplay = false;
        return true;
    }

    public bool RRTeardownForGameplay()
    {
        if (!isRRInitializedForGameplay)
        {
            return true;
        }

        RRDeactuateForGameplay();

        if (TearingDownGameplayAction != null)
        {
            TearingDownGameplayAction();
        }

        if (Manager<SceneSpecificMusicPlayer>.Instance != null) Manager<SceneSpecificMusicPlayer>.Instance.RRTeardownForGameplay();
        if (Manager<RRTrafficManager>.Instance != null) Manager<RRTrafficManager>.Instance.RRTeardownForGameplay();
        if (Manager<RRSceneManager>.Instance != null) Manager<RRSceneManager>.Instance.RRTeardownForGameplay();

        if (RRGameMode.Current != null)
        {
            RRGameMode.Current.RRTeardownGameModeForGameplay();
        }

        isRRInitializedForGameplay = false;
        // A pause taken during this gameplay does not resume gameplay mode after it.
        switchedToGUIModeForPause = false;
        return true;
    }

    public bool RRTeardownForScene()
    {
        if (!IsRRInitializedForScene)
        {
            return true;
        }

        RRTeardownForGameplay();

        if (TearingDownScene != null)
        {
            TearingDownScene();
        }

        if (RRGameMode.Current != null)
        {
            RRGameMode.Current.RRTeardownForScene_GameMode();
        }

        if (Manager<SceneSpecificMusicPlayer>.Instance != null) Manager<SceneSpecificMusicPlayer>.Instance.RRTeardownForScene();
        if (Manager<RRTrafficManager>.Instance != null) Manager<RRTrafficManager>.Instance.RRTeardownForScene();
        if (Manager<RRSceneManager>.Instance != null) Manager<RRSceneManager>.Instance.RRTeardownForScene();

        if (guiManager != null) guiManager.RRTeardownForScene();
        if (guiInputManager != null) guiInputManager.RRTeardownForScene();
        if (audioManager != null) audioManager.RRTeardownForScene();
        if (qualitySettingsManager != null) qualitySettingsManager.RRTeardownForScene();

        IsRRInitializedForScene = false;
        return true;
    }

    /// <summary>
    /// Tears the scene down before the network manager changes the scene of an online session.
    /// </summary>
    public bool AttemptRRTeardownForSceneMultiplayer()
    {
        IsSceneEnding = true;
        return RRTeardownForScene();
    }

    /// <summary>
    /// Covers the screen with the loading screen and stops gameplay, then lets the caller start the online scene change.
    /// </summary>
    public void PrepareForOnlineSceneChange(Action onPrepared)
    {
        StartCoroutine(PrepareForOnlineSceneChangeCoroutine(onPrepared));
    }

    /// <summary>
    /// Waits for the online scene to be loaded, then initializes it and uncovers the screen.
    /// </summary>
    public void StartSetupGUIAfterOnlineSceneChangeCoroutine()
    {
        StartCoroutine(SetupGUIAfterOnlineSceneChange());
    }

    public void GoToSceneSync(RRScene scene, LoadingScreen.HintType hintType = LoadingScreen.HintType.Random, bool showArena = false, Action onLoadCompleted = null)
    {
        GoToSceneSync(scene.GetName(), hintType, showArena, onLoadCompleted);
    }

    public void GoToSceneSync(string sceneName, LoadingScreen.HintType hintType = LoadingScreen.HintType.Random, bool showArena = false, Action onLoadCompleted = null)
    {
        StartCoroutine(GoToScene(sceneName, hintType, showArena, onLoadCompleted, false));
    }

    public void GoToSceneAsync(RRScene scene, LoadingScreen.HintType hintType = LoadingScreen.HintType.Random, bool showArena = false, Action onLoadCompleted = null)
    {
        StartCoroutine(GoToScene(scene.GetName(), hintType, showArena, onLoadCompleted, true));
    }

    /// <summary>
    /// Pauses or resumes the game: time scales to 0 or back to 1 over the transition (real time), and pausing during
    /// gameplay mode switches to GUI mode until the game is resumed and the transition has passed.
    /// </summary>
    public void SetPauseState(bool isPaused, RRPlayer playerWhoPaused = null, float transitionDuration = DefaultPauseTransitionDuration)
    {
        IsGamePaused = isPaused;
        PlayerWhoPaused = isPaused ? playerWhoPaused : null;

        if (isPaused)
        {
            if (IsGameplayModeActive)
            {
                switchedToGUIModeForPause = true;
                SwitchFromGameplayModeToGuiMode();
            }
        }
        else
        {
            bool resumeGameplay = switchedToGUIModeForPause || (OnlineMultiplayerController.onlineModeOn && !RRSceneExtensions.GetCurrent().IsMenu());
            switchedToGUIModeForPause = resumeGameplay && IsGUIModeActive;
            if (switchedToGUIModeForPause)
            {
                StartCoroutine(SwitchToGameplayModeAfterResume(transitionDuration));
            }
        }

        // An online session keeps running for the other players.
        if (OnlineMultiplayerController.onlineModeOn || timeScale == null)
        {
            return;
        }

        timeScale.Value = Time.timeScale;
        timeScale.Duration = transitionDuration;
        timeScale.Target = isPaused ? 0f : 1f;
    }

    // The key that resumed is released in GUI mode, not taken as a new pause. A pause or the gameplay's teardown since keeps GUI mode.
    private IEnumerator SwitchToGameplayModeAfterResume(float transitionDuration)
    {
        float resumedAt = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < resumedAt + transitionDuration)
        {
            yield return null;
        }
        if (switchedToGUIModeForPause && !IsGamePaused)
        {
            switchedToGUIModeForPause = false;
            SwitchFromGUIModeToGameplayMode();
        }
    }

    public void SwitchFromGameplayModeToGuiMode()
    {
        if (IsGameplayModeActive)
        {
            IsGameplayModeActive = false;
            if (GameplayModeEndingAction != null)
            {
                GameplayModeEndingAction();
            }
        }

        if (!IsGUIModeActive)
        {
            IsGUIModeActive = true;
            if (GUIModeStartingAction != null)
            {
                GUIModeStartingAction();
            }
        }
    }

    public void SwitchFromGUIModeToGameplayMode()
    {
        if (IsGUIModeActive)
        {
            IsGUIModeActive = false;
            if (GUIModeEndingAction != null)
            {
                GUIModeEndingAction();
            }
        }

        if (!IsGameplayModeActive)
        {
            IsGameplayModeActive = true;
            if (GameplayModeStartingAction != null)
            {
                GameplayModeStartingAction();
            }
        }
    }

    #endregion

    #region Application and Scene

    private IEnumerator RRInitializeForApplication()
    {
        yield return StartCoroutine(SavedDataManager.LoadSettings());
        yield return StartCoroutine(SavedDataManager.LoadPlayerData());
        SavedDataManager.InitializeLocalization();

        UnlockablesTracker = new UnlockablesTracker();

        // The game starts in the menus.
        IsGameplayModeActive = false;
        IsGUIModeActive = true;

        if (qualitySettingsManager != null) qualitySettingsManager.RRInitializeForApplication();
        if (audioManager != null) audioManager.RRInitializeForApplication();
        if (guiInputManager != null) guiInputManager.RRInitializeForApplication();
        if (guiManager != null) guiManager.RRInitializeForApplication();
        if (Manager<RRAchievementManager>.Instance != null) Manager<RRAchievementManager>.Instance.RRInitialize();
        if (riderNames != null) StartCoroutine(riderNames.AttemptToPullRiderNamesOffOfServer());

        IsRRInitializedForApplication = true;
        PDLogger.Log(this, "Initialized for the application.");

        RRInitializeForScene();

        if (RRScene.OpeningSplash.IsCurrent() && guiManager != null)
        {
            GUIManager.SplashScreenControl.DisplayOpeningSplash();
        }
        else if (!RRSceneExtensions.GetCurrent().IsMenu())
        {
            // Started in a gameplay scene: play it in the debugging game mode.
            if (RRGameMode.SetCurrentGameMode(RRDebug.DefaultGameType))
            {
                RRInitializeForPlaythrough();
            }
        }
    }

    private void RRTeardownForApplication()
    {
        if (!IsRRInitializedForApplication)
        {
            return;
        }

        RRDeactuateForGameplay();
        RRTeardownForGameplay();
        RRTeardownForScene();
        RRTeardownForPlaythrough();

        if (Manager<RRAchievementManager>.Instance != null) Manager<RRAchievementManager>.Instance.RRTeardown();
        if (guiManager != null) guiManager.RRTeardownForApplication();
        if (guiInputManager != null) guiInputManager.RRTeardownForApplication();
        if (audioManager != null) audioManager.RRTeardownForApplication();
        if (qualitySettingsManager != null) qualitySettingsManager.RRTeardownForApplication();

        IsRRInitializedForApplication = false;
    }

    private bool RRInitializeForScene()
    {
        if (IsRRInitializedForScene)
        {
            return true;
        }

        HasAMissionBeenLoadedInThisScene = false;

        if (qualitySettingsManager != null) qualitySettingsManager.RRInitializeForScene();
        if (audioManager != null) audioManager.RRInitializeForScene();
        if (guiInputManager != null) guiInputManager.RRInitializeForScene();
        if (guiManager != null) guiManager.RRInitializeForScene();

        if (Manager<RRSceneManager>.Instance != null) Manager<RRSceneManager>.Instance.RRInitializeForScene();
        if (Manager<RRTrafficManager>.Instance != null) Manager<RRTrafficManager>.Instance.RRInitializeForScene();
        if (Manager<SceneSpecificMusicPlayer>.Instance != null) Manager<SceneSpecificMusicPlayer>.Instance.RRInitializeForScene();

        IsRRInitializedForScene = true;

        if (RRGameMode.IsCurrentPlaythroughInitialized)
        {
            InitializeGameModeForScene();
        }

        if (InitializingScene != null)
        {
            InitializingScene();
        }
        return true;
    }

    private void InitializeSessionManagersForPlaythrough()
    {
        if (qualitySettingsManager != null) qualitySettingsManager.RRInitializeForPlaythrough();
        if (audioManager != null) audioManager.RRInitializeForPlaythrough();
        if (guiInputManager != null) guiInputManager.RRInitializeForPlaythrough();
        if (guiManager != null) guiManager.RRInitializeForPlaythrough();

        IsRRInitializedForPlaythrough = true;
    }

    private void InitializeGameModeForScene()
    {
        try
        {
            RRGameMode.Current.RRInitializeForScene_GameMode();
        }
        catch (ActivationException e)
        {
            PDLogger.LogException(e);
        }
    }

    private void SceneLoadedHandler(Scene scene, LoadSceneMode mode)
    {
        loadedSceneCount++;
        if (IsSceneEnding)
        {
            // The scene is initialized as it loads, before its objects start.
            IsSceneEnding = false;
            RRInitializeForScene();
        }
    }

    private IEnumerator GoToScene(string sceneName, LoadingScreen.HintType hintType, bool showArena, Action onLoadCompleted, bool loadAsync)
    {
        PDLogger.LogFormat("Going to scene '{0}'.", sceneName);

        bool useLoadingScreen = hintType != LoadingScreen.HintType.NoLoadingScreen && guiManager != null;
        if (useLoadingScreen)
        {
            yield return StartCoroutine(ShowLoadingScreen(hintType));

            // Keep the last image of the old scene behind the loading screen while the scenes change.
            if (GUIManager.GUICamera.CurrentState == GUICamera.State.Blurred)
            {
                GUIManager.GUICamera.FreezeBlurredImage();
            }
        }

        IsSceneEnding = true;
        RRDeactuateForGameplay();
        RRTeardownForGameplay();
        RRTeardownForScene();

        int sceneCountBeforeLoad = loadedSceneCount;
        if (loadAsync)
        {
            AsyncOperation loadOperation = SceneManager.LoadSceneAsync(sceneName);
            while (!loadOperation.isDone)
            {
                yield return null;
            }
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
        while (loadedSceneCount == sceneCountBeforeLoad)
        {
            yield return null;
        }

        IsSceneEnding = false;
        RRInitializeForScene();

        if (!useLoadingScreen)
        {
            if (onLoadCompleted != null)
            {
                onLoadCompleted();
            }
            yield break;
        }

        if (GUIManager.GUICamera.CurrentState == GUICamera.State.Frozen)
        {
            if (showArena)
            {
                // The new arena shows, blurred, behind the menus that follow.
                GUIManager.GUICamera.UnfreezeBlurredImage();
            }
            else
            {
                GUIManager.GUICamera.StopBlurringGameView(0f);
            }
        }

        HideLoadingScreen(onLoadCompleted);
    }

    private IEnumerator ShowLoadingScreen(LoadingScreen.HintType hintType)
    {
        LoadingScreen loadingScreen = GUIManager.LoadingScreen;
        if (GUIMenu.CurrentMenu == loadingScreen)
        {
            yield break;
        }

        bool isShown = false;
        loadingScreen.Show(hintType, LoadingScreenFadeDuration, delegate { isShown = true; });
        while (!isShown)
        {
            yield return null;
        }
    }

    private void HideLoadingScreen(Action onHidden)
    {
        if (guiManager != null && GUIMenu.CurrentMenu == GUIManager.LoadingScreen)
        {
            GUIManager.LoadingScreen.Hide(LoadingScreenFadeDuration, onHidden);
        }
        else if (onHidden != null)
        {
            onHidden();
        }
    }

    private IEnumerator PrepareForOnlineSceneChangeCoroutine(Action onPrepared)
    {
        if (guiManager != null)
        {
            yield return StartCoroutine(ShowLoadingScreen(LoadingScreen.HintType.Multiplayer));
        }

        IsSceneEnding = true;
        RRDeactuateForGameplay();
        RRTeardownForGameplay();

        if (onPrepared != null)
        {
            onPrepared();
        }
    }

    private IEnumerator SetupGUIAfterOnlineSceneChange()
    {
        // The network manager loads the online level.
        while (RRSceneExtensions.GetCurrent().IsMenu())
        {
            yield return null;
        }
        yield return null;

        IsSceneEnding = false;
        RRInitializeForScene();

        HideLoadingScreen(null);
        if (guiManager != null)
        {
            GUIManager.FadeIn();
        }
    }

    #endregion
}
