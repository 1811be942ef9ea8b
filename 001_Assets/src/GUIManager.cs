/*
 * Holds the GUI camera, GUI audio, nav bar, fade panel and every menu as scene references, exposes
 * them through static accessors on the singleton instance, and switches every popup and overlay
 * between GUI modes. The mode is recomputed from the current scene and the overseer's gameplay and
 * GUI flags whenever the overseer raises its GUI-mode start or end actions, and again on
 * playthrough and scene initialization; it is applied only when it changes. While in main-menu
 * mode the game camera follows the GUI camera's pose. On entering the main menu scene it runs the
 * splash screens once behind a fade, or otherwise shows the main menu after a short frame delay.
 */
using UnityEngine;
using System;
using System.Collections;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
public class GUIManager : RRSessionManagerBase<GUIManager> {
  /// <summary>
  /// DetermineCurrentGUIMode never returns None, so ApplyGUIMode only reaches the None case when it
  /// is passed that value directly.
  /// </summary>
  public enum GUIMode {
    None,
    MainMenu,
    Gameplay,
    Disabled,
  }
  #region REFERENCES
  [PDHeader("References")]
  [SerializeField]
  private GUICamera guiCamera;
  public AudioListener guiAudioListener;
  [SerializeField]
  private AudioSource guiAudioSource;

  [SerializeField]
  private GUINavBar navBar;
  [SerializeField]
  private GUITooltip tooltipTemplate;
  [SerializeField]
  private UIPanel obfuscator;
  [SerializeField]
  private UILabel subtitleLabel;

  #endregion
  #region MENUS
  [PDHeader("Menus")]
  [SerializeField]
  private MainMenu mainMenu;
  [SerializeField]
  private MainOptionsMenu mainOptionsMenu;
  [SerializeField]
  private VideoOptionsMenu videoOptionsMenu;
  [SerializeField]
  private SoundOptionsMenu soundOptionsMenu;
  [SerializeField]
  private InputOptionsMenu inputOptionsMenu;
  [SerializeField]
  private RebindingMenu rebindingMenu;
  [SerializeField]
  private BikeSelectionMenu bikeSelectionMenu;
  [SerializeField]
  private QuickRaceLevelSelectMenu quickRaceLevelSelectMenu;
  [SerializeField]
  private MultiplayerJoinMenu multiplayerJoinMenu;
  [SerializeField]
  private StoryMenu storyMenu;
  [SerializeField]
  private MissionDetailsMenu missionDetailsMenu;
  [SerializeField]
  private StoreMenu storeMenu;
  [SerializeField]
  private MissionCountdownOverlay missionCountdownOverlay;
  [SerializeField]
  private PauseMenu pauseMenu;
  [SerializeField]
  private KickPlayersMenu kickPlayersMenu;
  [SerializeField]
  private UnlockReportMenu unlockReportMenu;
  [SerializeField]
  private QuickRaceResultsMenu quickRaceResultsMenu;
  [SerializeField]
  private PlaythroughResultsMenu playthroughResultsMenu;
  [SerializeField]
  private UpgradesMenu upgradesMenu;
  [SerializeField]
  private ToBeContinuedMenu toBeContinuedMenu;
  [SerializeField]
  private ConfirmationDialog confirmationDialog;
  [SerializeField]
  private LoadingScreen loadingScreen;
  [SerializeField]
  private CreditsMenu creditsMenu;
  [SerializeField]
  private OpeningCutscene openingCutsceneMenu;
  [SerializeField]
  private OnlineWeaponSelectMenu onlineWeaponSelectMenu;
  [SerializeField]
  private GUIMultiplayerStats multiplayerStatsMenu;
  [SerializeField]
  private MultiplayerMatchResultsMenu multiplayerMatchResultsMenu;


  /// <summary>
  /// Every entry is initialized once at application start and has SetGUIMode called on each mode
  /// change, so a popup missing from this array gets neither call.
  /// </summary>
  [SerializeField]
  private GUIPopup[] allPopups;

  /// <summary>
  /// Every overlay in this array is disabled on each mode change, whatever the new mode is.
  /// </summary>
  [SerializeField]
  private GUIOverlay[] allOverlays;
  #endregion
  #region ASSETS
  [PDHeader("Assets")]
  [SerializeField]
  private AudioClip onSelectClip;
  [SerializeField]
  private AudioClip onClickClip;
  [SerializeField]
  private SplashScreenControl splashScreenControl;
  #endregion
  /// <summary>
  /// Local pose of the GUI camera captured at application init; it is restored each time the main
  /// menu scene initializes, undoing the zeroed pose that Gameplay mode sets.
  /// </summary>
  private Vector3 mainMenuInitialCameraPosition;
  private Quaternion mainMenuInitialCameraRotation;
  /// <summary>
  /// False until the first main menu scene entry that runs the splashes; after that, later entries
  /// skip straight to the delayed main menu.
  /// </summary>
  private bool splashScreensSeen;
  #region PROPERTIES
  public static GUIMode CurrentGUIMode { get; private set; }
  public static bool IsMainMenuTransitionPending { get; private set; }

  /// <summary>
  /// These static accessors dereference Instance, so they can only be used while the singleton
  /// exists.
  /// </summary>
  public static GUICamera GUICamera { get { return Instance.guiCamera; } }
  public static GUINavBar NavBar { get { return Instance.navBar; } }
  public static GameObjectPool<GUITooltip> TooltipPool { get; private set; }
  public static UIPanel Obfuscator { get { return Instance.obfuscator; } }
  /// <summary>
  /// Drives the fade panel's alpha through the callback given at init: 1 hides the view, 0 reveals
  /// it.
  /// </summary>
  private AnimatedFloat obfuscatorAlpha;
  public static UILabel SubtitleLabel { get { return Instance.subtitleLabel; } }
  public static MainMenu MainMenu { get { return Instance.mainMenu; } }
  public static MainOptionsMenu MainOptionsMenu { get { return Instance.mainOptionsMenu; } }
  public static VideoOptionsMenu VideoOptionsMenu { get { return Instance.videoOptionsMenu; } }
  public static SoundOptionsMenu SoundOptionsMenu { get { return Instance.soundOptionsMenu; } }
  public static InputOptionsMenu InputOptionsMenu { get { return Instance.inputOptionsMenu; } }
  public static RebindingMenu RebindingMenu { get { return Instance.rebindingMenu; } }
  public static BikeSelectionMenu BikeSelectionMenu { get { return Instance.bikeSelectionMenu; } }
  public static QuickRaceLevelSelectMenu QuickRaceLevelSelectMenu { get { return Instance.quickRaceLevelSelectMenu; } }
  public static MultiplayerJoinMenu MultiplayerJoinMenu { get { return Instance.multiplayerJoinMenu; } }
  public static StoryMenu StoryMenu { get { return Instance.storyMenu; } }
  public static MissionDetailsMenu MissionDetailsMenu { get { return Instance.missionDetailsMenu; } }
  public static StoreMenu StoreMenu { get { return Instance.storeMenu; } }
  public static MissionCountdownOverlay MissionCountdownOverlay { get { return Instance.missionCountdownOverlay; } }
  public static PauseMenu PauseMenu { get { return Instance.pauseMenu; } }
  public static KickPlayersMenu KickPlayersMenu { get { return Instance.kickPlayersMenu; } }
  public static UnlockReportMenu UnlockReportMenu { get { return Instance.unlockReportMenu; } }
  public static QuickRaceResultsMenu QuickRaceResultsMenu { get { return Instance.quickRaceResultsMenu; } }
  public static PlaythroughResultsMenu PlaythroughResultsMenu { get { return Instance.playthroughResultsMenu; } }
  public static UpgradesMenu UpgradesMenu { get { return Instance.upgradesMenu; } }
  public static ToBeContinuedMenu ToBeContinuedMenu { get { return Instance.toBeContinuedMenu; } }
  public static ConfirmationDialog ConfirmationDialog { get { return Instance.confirmationDialog; } }
  public static LoadingScreen LoadingScreen { get { return Instance.loadingScreen; } }
  public static CreditsMenu CreditsMenu { get { return Instance.creditsMenu; } }
  public static OpeningCutscene OpeningCutscene { get { return Instance.openingCutsceneMenu; } }

  public static AudioClip OnSelectClip { get { return Instance.onSelectClip; } }
  public static AudioClip OnClickClip { get { return Instance.onClickClip; } }
  public static SplashScreenControl SplashScreenControl{ get { return Instance.splashScreenControl; } }

  public static OnlineWeaponSelectMenu OnlineWeaponSelectMenu {get {return Instance.onlineWeaponSelectMenu; } }
  public static GUIMultiplayerStats MultiplayerStatsMenu{ get {return Instance.multiplayerStatsMenu; } }
  public static MultiplayerMatchResultsMenu MultiplayerMatchResultsMenu{ get {return Instance.multiplayerMatchResultsMenu; } }
  #endregion

  #region MONOBEHAVIOUR_METHODS
  /// <summary>
  /// Turns the GUI listener on and snaps the game camera to the GUI camera, so the first rendered
  /// frame already uses the menu view.
  /// </summary>
  private void Start() {
    guiAudioListener.enabled = true;
    if(Manager<RRCameraManager>.Instance != null && RRCameraManager.CurrentCamera != null) {
      RRCameraManager.CurrentCamera.transform.position = guiCamera.transform.position;
      RRCameraManager.CurrentCamera.transform.rotation = guiCamera.transform.rotation;
    }
    // The splash object is only activated in the opening splash scene; scene init later reads
    // activeInHierarchy to decide whether splashes should run.
    if(RRScene.OpeningSplash.IsCurrent()) {
      SplashScreenControl.gameObject.SetActive(true);
    }
  }
  /// <summary>
  /// LateUpdate runs after every Update, so the game camera picks up any GUI camera movement made
  /// earlier in the same frame.
  /// </summary>
  private void LateUpdate() {
    if(CurrentGUIMode == GUIMode.MainMenu) {
      // With no camera manager the component disables itself, which also stops Gameplay mode from
      // zeroing the GUI camera pose because ApplyGUIMode checks Instance.enabled.
      if(Manager<RRCameraManager>.Instance == null) {
        enabled = false;
        PDLogger.LogErrorFormat(this, "Cannot find {0}. Either this scene isn't setup properly, or something broke while entering the Garage.", typeof(RRCameraManager));
        RRUtility.ErrorPause();
        return;
      }


      if(RRCameraManager.CurrentCamera != null) {
        RRCameraManager.CurrentCamera.transform.position = guiCamera.transform.position;
        RRCameraManager.CurrentCamera.transform.rotation = guiCamera.transform.rotation;
      }
    }
  }
  #endregion
  #region SESSION_MANAGEMENT
  /// <summary>
  /// Runs once per application: subscribes mode updates to the overseer, records the GUI camera
  /// start pose, creates the tooltip pool, initializes popups and splash control, and finally
  /// applies the initial mode.
  /// </summary>
  protected override bool AttemptToRRInitializeForTheApplication() {
    if(!base.AttemptToRRInitializeForTheApplication())
      return false;
    // Both the starting and the ending action route to UpdateGUIMode, which re-reads the overseer
    // flags itself, so the handler does not care which event fired.
    RROverseer.GUIModeStartingAction += UpdateGUIMode;
    RROverseer.GUIModeEndingAction += UpdateGUIMode;
    mainMenuInitialCameraPosition = GUICamera.transform.localPosition;
    mainMenuInitialCameraRotation = GUICamera.transform.localRotation;
    TooltipPool = new GameObjectPool<GUITooltip>(tooltipTemplate, 4, 4);
    CurrentGUIMode = DetermineCurrentGUIMode();
    // Popups are initialized here, before ApplyGUIMode below calls SetGUIMode on each of them.
    for(int i = 0; i < allPopups.Length; i++)
      allPopups[i].InitializeGUIPopup();
    splashScreenControl.Initialize();
    splashScreensSeen = false;
    obfuscatorAlpha = new AnimatedFloat(0f, delegate(float newAlpha) { obfuscator.alpha = newAlpha; }, .5f);
    // When the splash is not running, the panel starts fully transparent rather than waiting for a
    // fade.
    if(!SplashScreenControl.gameObject.activeInHierarchy)
      obfuscator.alpha = 0f;
    GUICamera.RRInitialize();
    ApplyGUIMode(CurrentGUIMode);
    return true;
  }

  /// <summary>
  /// Removes exactly the two handlers added at application init, so a later re-initialization does
  /// not subscribe them twice.
  /// </summary>
  protected override bool AttemptRRTeardownForApplication() {
    GUICamera.RRTeardown();
    RROverseer.GUIModeStartingAction -= UpdateGUIMode;
    RROverseer.GUIModeEndingAction -= UpdateGUIMode;
    return true;
  }

  /// <summary>
  /// The mode is recomputed here because a new playthrough may change the overseer's gameplay or
  /// GUI flags.
  /// </summary>
  protected override bool AttemptToRRInitializeForPlaythrough() {
    if(!base.AttemptToRRInitializeForPlaythrough())
      return false;
    UpdateGUIMode();
    return true;
  }

  protected override bool AttemptToRRInitializeForTheScene() {
    if(!base.AttemptToRRInitializeForTheScene())
      return false;
    // Main menu entry resets the GUI camera to its recorded pose and copies it to the game camera
    // before deciding between splashes and the delayed menu.
    if(RRScene.MainMenu.IsCurrent()) {
      GUICamera.transform.localPosition = mainMenuInitialCameraPosition;
      GUICamera.transform.localRotation = mainMenuInitialCameraRotation;
      if(RRCameraManager.CurrentCamera != null) {
        RRCameraManager.CurrentCamera.transform.position = guiCamera.transform.position;
        RRCameraManager.CurrentCamera.transform.rotation = guiCamera.transform.rotation;
      }
      // Stops any coroutine on this component, including a pending ShowMainMenuWithDelay or an
      // unfinished fade, whose completion callback then never runs.
      StopAllCoroutines();
      // Example: first entry from the opening splash scene with the splash active takes the else
      // branch, fades the panel to opaque and then starts the splashes; any later entry
      // deactivates the splash and shows the menu after the delay.
      if(splashScreensSeen || !SplashScreenControl.gameObject.activeInHierarchy) {
        SplashScreenControl.gameObject.SetActive(false);
        StartCoroutine(ShowMainMenuWithDelay());
      } else {
        splashScreensSeen = true;
        FadeOut(.5f, delegate {
          SplashScreenControl.BeginSplashDisplayMainMenu();
        });
      }
    }
    // Called for every scene, after the main menu handling above, so the new scene's mode is
    // applied.
    UpdateGUIMode();

    return true;
  }

  protected override bool AttemptRRTeardownForScene() {


    return true;
  }
  #endregion
  #region STATIC_METHODS
  /// <summary>
  /// The pitch is written onto the shared GUI source and stays there for later calls. The volume is
  /// scaled by both saved settings: volume 1 with sfx 0.5 and master 0.8 plays at 0.4.
  /// </summary>
  public static void PlayGUISound(AudioClip clip, float volume = 1, float pitch = 1) {
    Instance.guiAudioSource.pitch = pitch;
    Instance.guiAudioSource.PlayOneShot(clip, volume * SavedDataManager.Settings.sfxVolume * SavedDataManager.Settings.masterVolume);
  }

  /// <summary>
  /// Fading out drives the panel alpha to 1; the callback runs once the coroutine has waited the
  /// duration in real time.
  /// </summary>
  public static void FadeOut(float fadeDuration = .5f, Action onFadeOutComplete = null) {
    Instance.StartCoroutine(Instance.FadeCoroutine(false, fadeDuration, onFadeOutComplete));
  }

  public static void FadeIn(float fadeDuration = .5f, Action onFadeInComplete = null) {
    Instance.StartCoroutine(Instance.FadeCoroutine(true, fadeDuration, onFadeInComplete));
  }

  /// <summary>
  /// AnimatedFloat does the actual alpha animation; this coroutine only retargets it and then
  /// waits. With fadeDuration 0.5 and 0.2 s frames the timer goes 0.2, 0.4, 0.6, so it yields three
  /// times before the callback runs.
  /// </summary>
  private IEnumerator FadeCoroutine(bool fadeIn, float fadeDuration = .5f, Action onFadeComplete = null) {
    if(fadeIn)
      obfuscatorAlpha.Target = 0;
    else
      obfuscatorAlpha.Target = 1;
    obfuscatorAlpha.Duration = fadeDuration;
    float timer = 0;
    while(timer <= fadeDuration) {
      // RealTime.deltaTime is used, so the wait does not depend on the game's time scale.
      timer += RealTime.deltaTime;
      yield return null;
    }
    if(onFadeComplete != null)
      onFadeComplete();
  }

  /// <summary>
  /// The checks are ordered: the main menu scene wins first, and an active gameplay mode yields
  /// Disabled even if the GUI mode flag is also set. Gameplay is returned only when the GUI flag is
  /// set without the gameplay flag.
  /// </summary>
  private static GUIMode DetermineCurrentGUIMode() {
    if(RRScene.MainMenu.IsCurrent()) {
      return GUIMode.MainMenu;
    } else if(RROverseer.IsGameplayModeActive) {
      return GUIMode.Disabled;
    } else if(RROverseer.IsGUIModeActive) {
      return GUIMode.Gameplay;
    } else {
      return GUIMode.Disabled;
    }
  }

  /// <summary>
  /// Every mode change pushes the mode to all popups and disables all overlays before the
  /// mode-specific audio and camera handling below.
  /// </summary>
  private static void ApplyGUIMode(GUIMode guiMode) {
    for(int i = 0; i < Instance.allPopups.Length; i++) {
      Instance.allPopups[i].SetGUIMode(guiMode);
    }
    for(int i = 0; i < Instance.allOverlays.Length; i++) {
      Instance.allOverlays[i].Disable();
    }
    switch(guiMode) {
    case GUIMode.None:
      break;
    case GUIMode.MainMenu:
      Instance.guiAudioListener.enabled = true;
      break;
    // Gameplay here means GUI shown over gameplay: the GUI listener takes over audio.
    case GUIMode.Gameplay:
      Instance.guiAudioListener.enabled = true;


      // Online, the listener on the multiplayer controller and the local player's listener are
      // turned off, and the player's ActorController is disabled, so the GUI listener is the one
      // in use and the player stops acting while the GUI is up.
      if (OnlineMultiplayerController.onlineModeOn)
      {
        AudioListener tempListenerForServerGO = OnlineMultiplayerController.Instance.GetComponent<AudioListener>();

        if(tempListenerForServerGO.enabled == true)
        {
          Debug.Log("Permanently disabling audio listener on our online multiplayer controller");
          tempListenerForServerGO.enabled = false;
        }
        

        if (OnlineMultiplayerController.Instance.localActorOnThisComputer != null) {
          if (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer != null) {
            OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.audioListener.enabled = false;
            Debug.Log ("Disabling audio listener on player actor because pause menu displaying");

            OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.actor.ActorController.enabled = false;
            Debug.Log ("Disabling ActorController on player actor because pause menu displaying");
          }
        }
      }


      // The GUI camera is zeroed only while this component is enabled; LateUpdate disables it when
      // the camera manager is missing.
      if(Instance.enabled) {
        GUICamera.transform.localPosition = Vector3.zero;
        GUICamera.transform.localRotation = Quaternion.identity;
      }
      break;
    // Leaving the GUI hands audio back: online with a local player, that player's listener and
    // ActorController are re-enabled.
    case GUIMode.Disabled:
      Instance.guiAudioListener.enabled = false;

      if (OnlineMultiplayerController.onlineModeOn)
      {
        if (OnlineMultiplayerController.Instance.localActorOnThisComputer != null) {
          if (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer != null) {
            OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.audioListener.enabled = true;
            
            Debug.Log ("Enabling audio listener on player actor because pause menu is no longer displaying");
            OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.actor.ActorController.enabled = true;
            Debug.Log ("Enabling ActorController on player actor because pause menu displaying");
          }
        }
        else
        {
          Instance.guiAudioListener.enabled = true;
        }
      }
      break;
    default:
      PDLogger.LogErrorFormat(Instance, "Unimplemented {0}: {1}", guiMode.GetType(), guiMode);
      break;
    }
  }

  /// <summary>
  /// Mode changes are applied only on an actual transition, so repeated overseer events with
  /// unchanged flags do not re-disable overlays or toggle listeners.
  /// </summary>
  private static void UpdateGUIMode() {
    var newGUIMode = DetermineCurrentGUIMode();
    if(newGUIMode != CurrentGUIMode) {
      CurrentGUIMode = newGUIMode;
      ApplyGUIMode(CurrentGUIMode);
    }
  }
  #endregion

  #region COROUTINES
  /// <summary>
  /// Shows the main menu after a wait. IsMainMenuTransitionPending stays true for the whole wait,
  /// so other code can tell a menu is about to appear.
  /// </summary>
  private IEnumerator ShowMainMenuWithDelay() {
    IsMainMenuTransitionPending = true;
    // Waits until the end of the current frame, then three more frames, then for as long as the
    // loading screen is the current menu.
    yield return new WaitForEndOfFrame();
    for(int i = 0; i < 3; i++)
      yield return null;
    while(GUIMenu.CurrentMenu == LoadingScreen)
      yield return null;
    // We need to actually show the menu after all that has been worked out
    MainMenu.Show(false);
    IsMainMenuTransitionPending = false;
  }
  #endregion
}
