/*
 * Shows short hint popups on the players' HUDs during missions and stops each hint for good once
 * it has been shown enough times, by setting a flag on the current profile save. When a mission
 * starts, one polling coroutine is launched for each hint whose flag is still false. Each
 * coroutine waits until gameplay is active, the mission has run a few seconds and no other hint is
 * on screen, then calls one of the AddATutorialMessageToTheGUI overloads. Most of these overloads
 * start TutorialIsShowingCountdown, which owns the shared aTutorialIsCurrentlyShowing flag and
 * momentOfMostRecentTutorial timestamp that pace every hint. Text hints get button names filled in
 * by GetAssignedKey, which turns a binding name into a readable, partly localized label. Other
 * game code can also trigger some hints directly through the public Display methods.
 */
using System.Collections;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;
using I2.Loc;

using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System;

/// <summary>
/// All pacing state lives on this one instance. The per-hint counters are plain fields, so they
/// carry over from one mission to the next while the object exists but are never saved. Only the
/// "sufficiently viewed" booleans persist in the profile save, so a new session starts counting
/// again from zero for any hint not yet finished.
/// </summary>
public class TutorialsScript : Manager<TutorialsScript>
{
    /// <summary>
    /// Compared by exact string equality with LocalizationManager.CurrentLanguage to pick a
    /// per-language sprite. Any other language falls back to the localized text version of the same
    /// hint.
    /// </summary>
    const string Language_English = "English";
    const string Language_Spanish = "Spanish";
    const string Language_French = "French (France)";
    const string Language_Portuguese = "Portuguese (Brazil)";

    /// <summary>
    /// Checked by SufficientTimePassedSinceMostRecentTutorial against Time.time: if a hint was
    /// stamped at 100 s, the next gated hint may appear only once Time.time is past 109 s.
    /// </summary>
    private const float MinWaitTimeAfterMostRecentTutorial = 9; //4+5 seconds of buffer
    /// <summary>
    /// Length of time TutorialIsShowingCountdown keeps aTutorialIsCurrentlyShowing true after it
    /// stamps a hint.
    /// </summary>
    private const float TutorialDisplayTime = 4;
    /// <summary>
    /// View thresholds, each compared with &gt;= after its counter is incremented. Reaching one
    /// sets the matching profile flag, and TutorialCoroutineLauncher and the Display methods then
    /// skip that hint for good. For example, the handbrake hint is set as viewed on its 6th
    /// showing.
    /// </summary>
    private const int RequiredNumberOfTimesHandbrakeTutorialViewedToSetViewedBool = 6;
    private const int RequiredNumberOfTimesNitroTutorialViewedToSetViewedBool = 7;
    private const int RequiredNumberOfTimesDeflectTutorialViewedToSetViewedBool = 6;
    private const int RequiredNumberOfTimesShootGunGamepadTutorialViewedToSetViewedBool = 3;
    /// <summary>
    /// Both weapon-select thresholds test the same counter,
    /// numberOfTimesWeaponSelectTutorialViewed. Which limit applies depends on player one's input
    /// source at the moment the hint is shown.
    /// </summary>
    private const int RequiredNumberOfTimesWeaponSelectTutorialViewedToSetViewedBool_Gamepad = 6;
    private const int RequiredNumberOfTimesWeaponSelectTutorialViewedToSetViewedBool_MouseAndKeyboard = 15;
    private const int RequiredNumberOfTimesGrabTutorialViewedToSetViewedBool = 3;
    private const int RequiredNumberOfTimesSwordOnHelmetTutorialViewedToSetViewedBool = 7;
    private const int RequiredNumberOfTimesBluntOnPowershieldTutorialViewedToSetViewedBool = 7;
    private const int RequiredNumberOfTimesJumpJetsTutorialViewedToSetViewedBool = 3;
    /// <summary>
    /// Added to the mission's StartTime in SufficientTimeHasPassedSinceMissionStarted, so no polled
    /// hint appears during roughly the first 4 seconds of a mission.
    /// </summary>
    private const float TimeAfterMissionStartsToAllowTutorialDisplay = 4;

    /* TUTORIALS THAT CAN WORK FOR EITHER CONTROLLER OR MOUSE/KEYBOARD */
    [Header("GENERIC TUTORIALS")]

    [SerializeField]
    [Tooltip("The tutorial that informs the player that swords are weak on helmets")]
    LocalizedString tutorialSwordOnHelmet;
    [SerializeField]
    [Tooltip("The tutorial that informs the player that swords are strong on powershielded enemies")]
    LocalizedString tutorialSwordOnPowershield;

    [SerializeField]
    [Tooltip("The tutorial that informs the player what button on the gamepad to press to deflect")]
    LocalizedString tutorialDeflect;
    /// <summary>
    /// Each LocalizedString is read through .Value only at display time, so it reflects the current
    /// language. Hints given a non-empty action string go through string.Format, so any {n}
    /// placeholders in the translation are filled with key names.
    /// </summary>
    [SerializeField]
    LocalizedString tutorialNitro;
    [SerializeField]
    LocalizedString tutorialHandBrake;
    [SerializeField]
    LocalizedString tutorialWeaponSelect;
    /// <summary>
    /// Text fallback for the gamepad branch of the weapon-select hint. It is formatted with the
    /// localized D-pad label when player one uses a gamepad in a language that has no sprite.
    /// </summary>
    [SerializeField]
    LocalizedString tutorialWeaponSelectController;
    [SerializeField]
    LocalizedString tutorialJumpJets;
    [SerializeField]
    LocalizedString tutorialGunShoot;
    [SerializeField]
    LocalizedString tutorialGrab;
    
    

    /* GAMEPAD TUTORIAL SPRITES PER LANGUAGE */
    [Header("SPECIAL TUTORIALS - gamepad")]

    [Tooltip("A special image-based tutorial for the deflect move.  Will only appear if the user's current lanuage is English")]
    [SerializeField]
    Sprite tutorialDeflectGamepadSprite_English;

    [Tooltip("A special image-based tutorial for the deflect move.  Will only appear if the user's current lanuage is Spanish.")]
    [SerializeField]
    Sprite tutorialDeflectGamepadSprite_Spanish;

    [Tooltip("A special image-based tutorial for the deflect move.  Will only appear if the user's current lanuage is French.")]
    [SerializeField]
    Sprite tutorialDeflectGamepadSprite_French;

    [Tooltip("A special image-based tutorial for the deflect move.  Will only appear if the user's current lanuage is Portuguese.")]
    [SerializeField]
    Sprite tutorialDeflectGamepadSprite_Portuguese;

    /// <summary>
    /// Gamepad weapon-select images, one per supported language, chosen in
    /// WeaponSelectTutorialCoroutine.
    /// </summary>
    [SerializeField]
    Sprite tutorialWeaponSelectGamepadSprite_English;
    [SerializeField]
    Sprite tutorialWeaponSelectGamepadSprite_Spanish;
    [SerializeField]
    Sprite tutorialWeaponSelectGamepadSprite_French;
    [SerializeField]
    Sprite tutorialWeaponSelectGamepadSprite_Portuguese;
    /// <summary>
    /// Shown instead of the deflect image on about half of the deflect-button triggers in
    /// DeflectTutorialOnGamepadButtonPressCoroutine.
    /// </summary>
    [SerializeField]
    Sprite tutorialAttackLeftRightGamepadSprite_English;
    [SerializeField]
    Sprite tutorialAttackLeftRightGamepadSprite_Spanish;
    [SerializeField]
    Sprite tutorialAttackLeftRightGamepadSprite_French;
    [SerializeField]
    Sprite tutorialAttackLeftRightGamepadSprite_Portuguese;

    /* MOUSE AND KEYBOARD TUTORIAL SPRITES PER LANGUAGE */
    [Header("SPECIAL TUTORIALS - mouse and keyboard")]

    [SerializeField]
    Sprite tutorialWeaponSelectMandKSprite_English;
    [SerializeField]
    Sprite tutorialWeaponSelectMandKSprite_Spanish;
    [SerializeField]
    Sprite tutorialWeaponSelectMandKSprite_French;
    [SerializeField]
    Sprite tutorialWeaponSelectMandKSprite_Portuguese;

    /// <summary>
    /// Used only by DisplayDeflectTutorialBecauseAttacked, and only when the keyboard Deflect
    /// binding parses to LeftShift. Any other key gets the text hint instead.
    /// </summary>
    [SerializeField]
    Sprite tutorialDeflectMandKSprite_English;
    [SerializeField]
    Sprite tutorialDeflectMandKSprite_Spanish;
    [SerializeField]
    Sprite tutorialDeflectMandKSprite_French;
    [SerializeField]
    Sprite tutorialDeflectMandKSprite_Portuguese;

    /// <summary>
    /// True for TutorialDisplayTime seconds after a countdown starts. Most coroutines and Display
    /// methods check it so hints do not overlap. MissionEndingHandler forces it back to false.
    /// </summary>
    bool aTutorialIsCurrentlyShowing;

    /// <summary>
    /// Time.time at the last countdown start. It starts at 0, so the first gated hint is allowed
    /// once Time.time passes 9 s.
    /// </summary>
    float momentOfMostRecentTutorial;

    /// <summary>
    /// Per-session counts for each hint. Nitro and gamepad weapon-select also read the handbrake
    /// and nitro counts as prerequisites, requiring each to be above zero.
    /// </summary>
    int numberOfTimesHandbrakeTutorialViewed;
    int numberOfTimesNitroTutorialViewed;
    int numberOfTimesDeflectTutorialViewed;
    int numberOfTimesShootGunGamepadTutorialViewed;
    int numberOfTimesWeaponSelectTutorialViewed;
    int numberOfTimesGrabTutorialViewed;
    int numberOfTimesSwordOnHelmetTutorialViewed;
    int numberOfTimesBluntOnPowershieldTutorialViewed;
    int numberOfTimesJumpJetsTutorialViewed;

    /* PROPERTIES */
    bool TutorialDeflectSufficientlyViewed
    {
        // These properties read and write fields directly on SavedDataManager.CurrentProfileSave,
        // so a hint's state follows whichever profile is current. The grappling-hook flag has no
        // counter, and its coroutine sets it without ever showing anything.
        get { return SavedDataManager.CurrentProfileSave.tutorialDeflectViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialDeflectViewed = value; }
    }
    bool TutorialNitroSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialNitroViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialNitroViewed = value; }
    }
    bool TutorialWeaponSelectSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialWeaponSelectViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialWeaponSelectViewed = value; }
    }
    bool TutorialHandbrakeSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialHandbrakeViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialHandbrakeViewed = value; }
    }
    bool TutorialGrabSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialGrabViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialGrabViewed = value; }
    }
    bool TutorialSwordOnHelmetSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialSwordOnHelmetViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialSwordOnHelmetViewed = value; }
    }
    bool TutorialBluntOnPowershieldSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialBluntOnPowershieldViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialBluntOnPowershieldViewed = value; }
    }
    bool TutorialShootGunSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialShootGunViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialShootGunViewed = value; }
    }
    bool TutorialGrapplingHookSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialGrapplingHookViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialGrapplingHookViewed = value; }
    }
    bool TutorialJumpJetsSufficientlyViewed
    {
        get { return SavedDataManager.CurrentProfileSave.tutorialJumpJetsViewed; }
        set { SavedDataManager.CurrentProfileSave.tutorialJumpJetsViewed = value; }
    }

    /// <summary>
    /// Event subscriptions happen only when base.Awake reports success, and OnDestroy removes the
    /// same three handlers so the static events do not keep calling a destroyed instance.
    /// </summary>
    protected override bool Awake()
    {
        if (!base.Awake()) return false;
        //register for events
        RRMission.MissionStartingAction += MissionStartingHandler;
        RRMission.MissionEndingAction += MissionEndingHandler;
        RRGameMode.GameModeEndingAction += GameModeEndingHandler;
        return true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        //unregister for events
        RRMission.MissionStartingAction -= MissionStartingHandler;
        RRMission.MissionEndingAction -= MissionEndingHandler;
        RRGameMode.GameModeEndingAction -= GameModeEndingHandler;
    }

    void MissionStartingHandler()
    {
        TutorialCoroutineLauncher();
    }

    /// <summary>
    /// StopAllCoroutines also stops any running TutorialIsShowingCountdown before it can clear the
    /// flag. That is why the flag is reset by hand here; otherwise every gated hint in the next
    /// mission would stay blocked.
    /// </summary>
    void MissionEndingHandler(bool didWin)
    {
        StopAllCoroutines();
        aTutorialIsCurrentlyShowing = false;
    }

    /// <summary>
    /// Ending the game mode runs the same cleanup as losing a mission; the didWin value is not
    /// used.
    /// </summary>
    void GameModeEndingHandler()
    {
        MissionEndingHandler(false);
    }

    /// <summary>
    /// Starts one polling loop for each hint whose profile flag is still false. The loops live
    /// until their hint is finished or until a mission or game-mode end stops all coroutines, so
    /// each mission start begins fresh loops.
    /// </summary>
    void TutorialCoroutineLauncher()
    {
        if (!TutorialDeflectSufficientlyViewed) // has the deflected been maxed already
        {
            StartCoroutine(DeflectTutorialOnGamepadButtonPressCoroutine());
        }
        if (!TutorialHandbrakeSufficientlyViewed) // has handbrake been maxed already
        {
            StartCoroutine(HandBrakeTutorialCoroutine());
        }
        if (!TutorialNitroSufficientlyViewed)
        {
            StartCoroutine(NitroTutorialCoroutine());
        }
        if (!TutorialWeaponSelectSufficientlyViewed)
        {
            StartCoroutine(WeaponSelectTutorialCoroutine());
        }
        if (!TutorialGrapplingHookSufficientlyViewed)
        {
            StartCoroutine(GrapplingHookTutorialCoroutine());
        }
        if (!TutorialGrabSufficientlyViewed)
        {
            StartCoroutine(GrabTutorialCoroutine());
        }
        if (!TutorialShootGunSufficientlyViewed)
        {
            StartCoroutine(ShootingGunTutorialCoroutine());
        }
    }

    /// <summary>
    /// Polls every 3 s. When gameplay is active and both time gates pass, it shows the text hint
    /// for the "Brake" action, then waits 45 s plus the 3 s poll, about 48 s between showings. It
    /// does not check aTutorialIsCurrentlyShowing, but the 9 s gap since the last stamped hint
    /// already covers the 4 s display.
    /// </summary>
    IEnumerator HandBrakeTutorialCoroutine()
    {
        while (!TutorialHandbrakeSufficientlyViewed)
        {
            if (RROverseer.IsGameplayModeActive)
            {
                if (SufficientTimePassedSinceMostRecentTutorial() && SufficientTimeHasPassedSinceMissionStarted())
                {
                    AddATutorialMessageToTheGUI(tutorialHandBrake.Value, "Brake");
                    numberOfTimesHandbrakeTutorialViewed++;
                    if (numberOfTimesHandbrakeTutorialViewed >= RequiredNumberOfTimesHandbrakeTutorialViewedToSetViewedBool)
                    {
                        TutorialHandbrakeSufficientlyViewed = true;
                        yield break;
                    }
                    else
                        yield return new WaitForSeconds(45);
                }
            }
            yield return new WaitForSeconds(3);
        }
    }

    /// <summary>
    /// Shown only after the handbrake hint has appeared at least once this session, or is already
    /// flagged. Wait times stack with the trailing 2.5 s: about 47.5 s after a showing, 52.5 s
    /// while waiting on the handbrake, 12.5 s while gameplay or the gap check fails, and 2.5 s
    /// before the mission delay has passed.
    /// </summary>
    IEnumerator NitroTutorialCoroutine()
    {
        while (!TutorialNitroSufficientlyViewed)
        {
            if (SufficientTimeHasPassedSinceMissionStarted())
            {
                if (RROverseer.IsGameplayModeActive && SufficientTimePassedSinceMostRecentTutorial())
                {
                    if (numberOfTimesHandbrakeTutorialViewed > 0 || TutorialHandbrakeSufficientlyViewed)
                    {

                        AddATutorialMessageToTheGUI(tutorialNitro.Value, "Nitro");
                        numberOfTimesNitroTutorialViewed++;
                        if (numberOfTimesNitroTutorialViewed >= RequiredNumberOfTimesNitroTutorialViewedToSetViewedBool)
                        {
                            TutorialNitroSufficientlyViewed = true;
                            yield break;
                        }
                        else
                            yield return new WaitForSeconds(45);
                    }
                    else
                    {
                        yield return new WaitForSeconds(50);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(10);
                }
            }
            yield return new WaitForSeconds(2.5f);
        }
    }

    /// <summary>
    /// Runs every frame and reacts only to player one on a non-keyboard input source pressing
    /// Deflect in that frame. Each trigger counts toward the same counter as
    /// DisplayDeflectTutorialBecauseAttacked, so the two paths together reach the threshold of 6.
    /// After a showing it waits 10 s before polling again.
    /// </summary>
    IEnumerator DeflectTutorialOnGamepadButtonPressCoroutine()
    {
        while (!TutorialDeflectSufficientlyViewed)
        {
            if (SufficientTimeHasPassedSinceMissionStarted() &&
                RROverseer.IsGameplayModeActive && !aTutorialIsCurrentlyShowing) //at end of another tutorial already?
            {
                // Only the first player in the list is inspected; other players receive the popup
                // only because the AddATutorialMessageToTheGUI overloads loop over everyone.
                RRPlayer currentPlayerOne = RRGameMode.Current.Players[0];
                if (currentPlayerOne.inputSource != InputSource.MouseAndKeyboard)
                {
                    if (currentPlayerOne.actor.ActorController.Deflect.Pressed)
                    {
                        numberOfTimesDeflectTutorialViewed++;
                        // Random.Range with int arguments excludes the upper bound, so this yields
                        // 0 or 1 with equal chance: deflect image or attack left/right image.
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            if (LocalizationManager.CurrentLanguage == Language_English)
                            {
                                AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_English);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Spanish)
                            {
                                AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_Spanish);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_French)
                            {
                                AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_French);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Portuguese)
                            {
                                AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_Portuguese);
                            }
                            else
                            {
                                // Languages without a sprite get the deflect text in both random
                                // branches, formatted with player one's key for "Deflect".
                                AddATutorialMessageToTheGUI(tutorialDeflect.Value, "Deflect");
                            }
                        }
                        else
                        {
                            if (LocalizationManager.CurrentLanguage == Language_English)
                            {
                                AddATutorialMessageToTheGUI(tutorialAttackLeftRightGamepadSprite_English);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Spanish)
                            {
                                AddATutorialMessageToTheGUI(tutorialAttackLeftRightGamepadSprite_Spanish);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_French)
                            {
                                AddATutorialMessageToTheGUI(tutorialAttackLeftRightGamepadSprite_French);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Portuguese)
                            {
                                AddATutorialMessageToTheGUI(tutorialAttackLeftRightGamepadSprite_Portuguese);
                            }
                            else
                            {
                                AddATutorialMessageToTheGUI(tutorialDeflect.Value, "Deflect");
                            }
                        }
                        if (numberOfTimesDeflectTutorialViewed >= RequiredNumberOfTimesDeflectTutorialViewedToSetViewedBool)
                        {
                            TutorialDeflectSufficientlyViewed = true;
                            yield break;
                        }
                        else
                        {
                            yield return new WaitForSeconds(10);
                        }
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Targets gamepad users of player one who are holding a ProjectileWeaponBase. Waits including
    /// the trailing 4 s: 44 s after a showing, 6 s while no gun is selected, 15 s while another
    /// hint is showing, and 304 s while player one is on mouse and keyboard or gameplay is
    /// inactive.
    /// </summary>
    IEnumerator ShootingGunTutorialCoroutine()
    {
        while (!TutorialShootGunSufficientlyViewed)
        {
            if (SufficientTimeHasPassedSinceMissionStarted())
            {
                if (RROverseer.IsGameplayModeActive && RRGameMode.Current.Players[0].inputSource != InputSource.MouseAndKeyboard)
                {
                    if (!aTutorialIsCurrentlyShowing)
                    {
                        if (RRGameMode.Current.Players[0].actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected is ProjectileWeaponBase)
                        {
                            // The "Fire" action makes the text overload skip mouse-and-keyboard
                            // players, so only gamepad players see this popup.
                            AddATutorialMessageToTheGUI(tutorialGunShoot.Value, "Fire");
                            numberOfTimesShootGunGamepadTutorialViewed++;
                            if (numberOfTimesShootGunGamepadTutorialViewed >= RequiredNumberOfTimesShootGunGamepadTutorialViewedToSetViewedBool)
                            {
                                TutorialShootGunSufficientlyViewed = true;
                                yield break;
                            }
                            else
                                yield return new WaitForSeconds(40);
                        }
                        else
                        {
                            yield return new WaitForSeconds(2);
                        }
                    }
                    else
                    {
                        yield return new WaitForSeconds(11);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(300); //i.e. no need to keep checking, as this tutorial is to specifically help gamepad users.
                }
            }
            yield return new WaitForSeconds(4);
        }
    }

    /// <summary>
    /// This loop never shows a popup. Once gameplay is active and the gates pass, it checks
    /// inventory slot 3 and sets the profile flag as soon as that slot is filled. Otherwise it
    /// checks again about 164 s later, or 49 s later when a gate failed.
    /// </summary>
    IEnumerator GrapplingHookTutorialCoroutine()
    {
        while (!TutorialGrapplingHookSufficientlyViewed)
        {
            if (SufficientTimeHasPassedSinceMissionStarted())
            {
                if (RROverseer.IsGameplayModeActive && !aTutorialIsCurrentlyShowing && SufficientTimePassedSinceMostRecentTutorial())
                {
                    // Index 3 assumes the inventory array has at least four entries.
                    WeaponBase[] currentPlayerOneWeaponInventory = RRGameMode.Current.Players[0].actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;
                    if (currentPlayerOneWeaponInventory[3] != null) // assuming grappling hook
                    {
                        TutorialGrapplingHookSufficientlyViewed = true;
                        yield break;
                    }
                    else
                    {
                        yield return new WaitForSeconds(160);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(45);
                }
            }
            yield return new WaitForSeconds(4);
        }
    }

    /// <summary>
    /// The weapon-select hint has two paths that share one counter. Mouse-and-keyboard players see
    /// it every frame they press previous or next weapon, with no wait afterwards; only the 4 s
    /// countdown of aTutorialIsCurrentlyShowing spaces repeats apart. Gamepad players are polled
    /// every 15 s and need the 9 s gap, at least one handbrake and one nitro showing, and weapons
    /// in slots 0 and 1.
    /// </summary>
    IEnumerator WeaponSelectTutorialCoroutine()
    {
        while (!TutorialWeaponSelectSufficientlyViewed)
        {
            if (SufficientTimeHasPassedSinceMissionStarted())
            {
                if (RROverseer.IsGameplayModeActive && !aTutorialIsCurrentlyShowing)
                {
                    if (RRGameMode.Current.Players[0].inputSource == InputSource.MouseAndKeyboard)
                    {
                        RRActorController playerActorController = RRGameMode.Current.Players[0].actor.ActorController;
                        if (playerActorController.SelectWeaponPrevious.Pressed || playerActorController.SelectWeaponNext.Pressed)
                        {
                            if (LocalizationManager.CurrentLanguage == Language_English)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectMandKSprite_English);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Spanish)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectMandKSprite_Spanish);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_French)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectMandKSprite_French);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Portuguese)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectMandKSprite_Portuguese);
                            }
                            else
                            {
                                // Text fallback for languages without a sprite. The
                                // "SelectWeapons" action makes the text overload fill four key
                                // names for mouse-and-keyboard players.
                                AddATutorialMessageToTheGUI(tutorialWeaponSelect.Value, "SelectWeapons");
                            }
                            numberOfTimesWeaponSelectTutorialViewed++;
                            if (numberOfTimesWeaponSelectTutorialViewed >= RequiredNumberOfTimesWeaponSelectTutorialViewedToSetViewedBool_MouseAndKeyboard)
                            {
                                TutorialWeaponSelectSufficientlyViewed = true;
                                yield break;
                            }
                        }
                    }
                    else
                    {
                        WeaponBase[] currentPlayerOneWeaponInventory = RRGameMode.Current.Players[0].actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;
                        if (SufficientTimePassedSinceMostRecentTutorial() && numberOfTimesHandbrakeTutorialViewed > 0 && numberOfTimesNitroTutorialViewed > 0 &&
                            currentPlayerOneWeaponInventory[0] != null && currentPlayerOneWeaponInventory[1] != null)
                        {
                            if (LocalizationManager.CurrentLanguage == Language_English)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectGamepadSprite_English);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Spanish)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectGamepadSprite_Spanish);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_French)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectGamepadSprite_French);
                            }
                            else if (LocalizationManager.CurrentLanguage == Language_Portuguese)
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectGamepadSprite_Portuguese);
                            }
                            else
                            {
                                AddATutorialMessageToTheGUI(tutorialWeaponSelectController.Value, "SelectWeapons");
                            }
                            numberOfTimesWeaponSelectTutorialViewed++;
                            // With mixed input the shared counter decides: after 5 gamepad
                            // showings, the 6th gamepad showing sets the flag, while a keyboard
                            // showing would still need the count to reach 15.
                            if (numberOfTimesWeaponSelectTutorialViewed >= RequiredNumberOfTimesWeaponSelectTutorialViewedToSetViewedBool_Gamepad)
                            {
                                TutorialWeaponSelectSufficientlyViewed = true;
                                yield break;
                            }
                        }
                        yield return new WaitForSeconds(15);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(10);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shown only while the current mission is a KillEnemiesWithEnvironmentBeforeTimeMission, three
    /// times in all. Waits with the trailing 4 s: 49 s after a showing, 54 s in other mission
    /// types, and 9 s while gates fail.
    /// </summary>
    IEnumerator GrabTutorialCoroutine()
    {
        while (!TutorialGrabSufficientlyViewed)
        {
            if (SufficientTimeHasPassedSinceMissionStarted())
            {
                if (RROverseer.IsGameplayModeActive && !aTutorialIsCurrentlyShowing && SufficientTimePassedSinceMostRecentTutorial())
                {
                    if (RRGameMode.Current.CurrentMission is KillEnemiesWithEnvironmentBeforeTimeMission)
                    {
                        AddATutorialMessageToTheGUI(tutorialGrab.Value, "Grab");
                        numberOfTimesGrabTutorialViewed++;
                        if (numberOfTimesGrabTutorialViewed >= RequiredNumberOfTimesGrabTutorialViewedToSetViewedBool)
                        {
                            TutorialGrabSufficientlyViewed = true;
                            yield break;
                        }
                        else
                            yield return new WaitForSeconds(45);
                    }
                    else
                    {
                        //grab jobbie not on this mission. not much point in viewing this tutorial
                        yield return new WaitForSeconds(50);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(5);
                }
            }
            yield return new WaitForSeconds(4);
        }
    }

    /// <summary>
    /// Called from outside this class. The counter rises before the popup is added, and the empty
    /// action string sends the text unformatted to every player. Reaching 7 showings sets the
    /// profile flag, after which calls do nothing.
    /// </summary>
    public void DisplaySwordOnHelmetTutorial()
    {
        if (!TutorialSwordOnHelmetSufficientlyViewed && SufficientTimeHasPassedSinceMissionStarted() &&
                SufficientTimeHasPassedSinceMissionStarted() && !aTutorialIsCurrentlyShowing && SufficientTimePassedSinceMostRecentTutorial())
        {
            numberOfTimesSwordOnHelmetTutorialViewed++;
            AddATutorialMessageToTheGUI(tutorialSwordOnHelmet.Value, string.Empty);
            if (numberOfTimesSwordOnHelmetTutorialViewed >= RequiredNumberOfTimesSwordOnHelmetTutorialViewedToSetViewedBool)
            {
                TutorialSwordOnHelmetSufficientlyViewed = true;
            }
        }
    }

    /// <summary>
    /// Same gating as DisplaySwordOnHelmetTutorial, but it shows the tutorialSwordOnPowershield
    /// text and counts toward its own threshold of 7.
    /// </summary>
    public void DisplayBluntOnPowershieldTutorial()
    {
        if (!TutorialBluntOnPowershieldSufficientlyViewed && SufficientTimeHasPassedSinceMissionStarted() &&
            SufficientTimeHasPassedSinceMissionStarted() && !aTutorialIsCurrentlyShowing && SufficientTimePassedSinceMostRecentTutorial())
        {
            numberOfTimesBluntOnPowershieldTutorialViewed++;
            AddATutorialMessageToTheGUI(tutorialSwordOnPowershield.Value, string.Empty);
            if (numberOfTimesBluntOnPowershieldTutorialViewed >= RequiredNumberOfTimesBluntOnPowershieldTutorialViewedToSetViewedBool)
            {
                TutorialBluntOnPowershieldSufficientlyViewed = true;
            }
        }
    }

    /// <summary>
    /// Unlike the other Display methods, this skips the mission-start delay and the 9 s gap. It
    /// needs only that no hint is showing and that gameplay is active, then fills the text with the
    /// "JumpJets" key.
    /// </summary>
    public void DisplayJumpJetsTutorial()
    {
        if (!TutorialJumpJetsSufficientlyViewed && !aTutorialIsCurrentlyShowing && RROverseer.IsGameplayModeActive)
        {
            AddATutorialMessageToTheGUI(tutorialJumpJets.Value, "JumpJets");
            numberOfTimesJumpJetsTutorialViewed++;
            if (numberOfTimesJumpJetsTutorialViewed >= RequiredNumberOfTimesJumpJetsTutorialViewedToSetViewedBool)
            {
                TutorialJumpJetsSufficientlyViewed = true;
            }
        }
    }

    /// <summary>
    /// Sprite popups here go only to the attacked player through the per-player overload, which
    /// starts no countdown, so they leave aTutorialIsCurrentlyShowing and
    /// momentOfMostRecentTutorial untouched. The text fallbacks go to every player and do start the
    /// countdown. Every call counts toward the deflect counter shared with the gamepad-press
    /// coroutine.
    /// </summary>
    public void DisplayDeflectTutorialBecauseAttacked(RRPlayer playerWhoWasAttacked)
    {
        if (!TutorialDeflectSufficientlyViewed && !aTutorialIsCurrentlyShowing && RROverseer.IsGameplayModeActive)
        {
            if (playerWhoWasAttacked.inputSource == InputSource.MouseAndKeyboard)
            {
                // Enumerable.First throws InvalidOperationException when no keyboard binding has
                // the action "Deflect", so the profile's keyboard bindings must contain one.
                InputBinding deflectBinding = SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard.First(inputBinding => inputBinding.action == "Deflect");
                // Starts at the default KeyCode value, KeyCode.None, so the sprite branch is taken
                // only when the parsed binding really equals LeftShift.
                KeyCode currentDeflectKey = new KeyCode();
                EnumParseUtils<Enum>.TryParse(deflectBinding.input, out currentDeflectKey);
                if (currentDeflectKey == KeyCode.LeftShift)
                {
                    if (LocalizationManager.CurrentLanguage == Language_English)
                    {
                        AddATutorialMessageToTheGUI(tutorialDeflectMandKSprite_English, playerWhoWasAttacked);
                    }
                    else if (LocalizationManager.CurrentLanguage == Language_Spanish)
                    {
                        AddATutorialMessageToTheGUI(tutorialDeflectMandKSprite_Spanish, playerWhoWasAttacked);
                    }
                    else if (LocalizationManager.CurrentLanguage == Language_French)
                    {
                        AddATutorialMessageToTheGUI(tutorialDeflectMandKSprite_French, playerWhoWasAttacked);
                    }
                    else if (LocalizationManager.CurrentLanguage == Language_Portuguese)
                    {
                        AddATutorialMessageToTheGUI(tutorialDeflectMandKSprite_Portuguese, playerWhoWasAttacked);
                    }
                    else
                    {
                        AddATutorialMessageToTheGUI(tutorialDeflect.Value, "Deflect");
                    }
                }
                else
                    AddATutorialMessageToTheGUI(tutorialDeflect.Value, "Deflect");
            }
            else
            {
                if (LocalizationManager.CurrentLanguage == Language_English)
                {
                    AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_English, playerWhoWasAttacked);
                }
                else if (LocalizationManager.CurrentLanguage == Language_Spanish)
                {
                    AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_Spanish, playerWhoWasAttacked);
                }
                else if (LocalizationManager.CurrentLanguage == Language_French)
                {
                    AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_French, playerWhoWasAttacked);
                }
                else if (LocalizationManager.CurrentLanguage == Language_Portuguese)
                {
                    AddATutorialMessageToTheGUI(tutorialDeflectGamepadSprite_Portuguese, playerWhoWasAttacked);
                }
                else
                {
                    AddATutorialMessageToTheGUI(tutorialDeflect.Value, "Deflect");
                }
            }
            numberOfTimesDeflectTutorialViewed++;
            if (numberOfTimesDeflectTutorialViewed >= RequiredNumberOfTimesDeflectTutorialViewedToSetViewedBool)
            {
                TutorialDeflectSufficientlyViewed = true;
            }
        }
    }

    /// <summary>
    /// Picks a sprite per player by input source and logs a warning for each player whose matching
    /// sprite is null, then starts the showing countdown once.
    /// </summary>
    void AddATutorialMessageToTheGUI(Sprite tutorialSpriteForGamepad, Sprite tutorialSpriteForMouseAndKeyboard)
    {
        ReadOnlyCollection<RRPlayer> currentPlayers = RRGameMode.Current.Players;
        for (int eachPlayer = 0; eachPlayer < currentPlayers.Count; eachPlayer++)
        {
            RRPlayer currentPlayer = currentPlayers[eachPlayer];
            if (currentPlayer.inputSource == InputSource.MouseAndKeyboard)
            {
                if (tutorialSpriteForMouseAndKeyboard != null)
                {
                    currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(tutorialSpriteForMouseAndKeyboard);
                } else
                {
                    PDLogger.LogWarning(this, "A mouse and keyboard tutorial sprite is missing from our tutorials script on the overseer");
                }
            }
            else
            {
                if (tutorialSpriteForGamepad != null)
                {
                    currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(tutorialSpriteForGamepad);
                } else
                {
                    PDLogger.LogWarning(this, "A gamepad tutorial sprite is missing from our tutorials script on the overseer");
                }
            }
        }
        StartCoroutine(TutorialIsShowingCountdown());
    }

    /// <summary>
    /// For each player, builds the text from the action. "SelectWeapons" fills four key names on
    /// keyboard or one D-pad label on gamepad. "Fire" reaches only non-keyboard players. Any other
    /// non-empty action fills {0} with that action's key. An empty or null action shows the text as
    /// is.
    /// </summary>
    void AddATutorialMessageToTheGUI(string tutorialMessage, string action)
    {
        ReadOnlyCollection<RRPlayer> currentPlayers = RRGameMode.Current.Players;
        for (int eachPlayer = 0; eachPlayer < currentPlayers.Count; eachPlayer++)
        {
            RRPlayer currentPlayer = currentPlayers[eachPlayer];
            if (!string.IsNullOrEmpty(action))
            {
                if (action == "SelectWeapons")
                {
                    if (currentPlayer.inputSource == InputSource.MouseAndKeyboard)
                    {
                        // The four placeholders are filled in the order left, up, right, down from
                        // the keyboard bindings. A missing binding yields an empty string from
                        // GetAssignedKey.
                        currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(string.Format(tutorialMessage, GetAssignedKey(eachPlayer, "SelectWeaponLeft"), GetAssignedKey(eachPlayer, "SelectWeaponUp"), GetAssignedKey(eachPlayer, "SelectWeaponRight"), GetAssignedKey(eachPlayer, "SelectWeaponDown")));
                    }
                    else
                    {
                        currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(string.Format(tutorialMessage, ScriptLocalization.HUD.DPadLocalization));
                    }
                }
                else if (action == "Fire")
                {
                    if (currentPlayer.inputSource != InputSource.MouseAndKeyboard)
                    {
                        currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(string.Format(tutorialMessage, GetAssignedKey(eachPlayer, action)));
                    }
                }
                else
                {
                    currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(string.Format(tutorialMessage, GetAssignedKey(eachPlayer, action)));
                }
            }
            else
            {
                currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(tutorialMessage);
            }
        }
        // Started once per call, not once per player. TutorialIsShowingCountdown ignores the call
        // if a countdown is already running.
        StartCoroutine(TutorialIsShowingCountdown());
    }

    /// <summary>
    /// Gives every player the same sprite. A null sprite logs one warning per player and still
    /// starts the countdown.
    /// </summary>
    void AddATutorialMessageToTheGUI(Sprite tutorialSprite)
    {
        ReadOnlyCollection<RRPlayer> currentPlayers = RRGameMode.Current.Players;
        for (int eachPlayer = 0; eachPlayer < currentPlayers.Count; eachPlayer++)
        {
            RRPlayer currentPlayer = currentPlayers[eachPlayer];
            if (tutorialSprite != null)
            {
                currentPlayer.rrHUD.DisplayNewTutorialBlinkingPopup(tutorialSprite);
            }
            else
            {
                PDLogger.LogWarning(this, "A tutorial gui element is missing from our tutorials script on the overseer");
            }
        }
        StartCoroutine(TutorialIsShowingCountdown());
    }

    /// <summary>
    /// Shows the sprite to one player only, and unlike the other overloads starts no countdown.
    /// </summary>
    void AddATutorialMessageToTheGUI(Sprite tutorialSprite, RRPlayer playerToDisplayTutorialFor)
    {
        if (tutorialSprite != null)
        {
            playerToDisplayTutorialFor.rrHUD.DisplayNewTutorialBlinkingPopup(tutorialSprite);
        }
        else
        {
            PDLogger.LogWarning(this, "A tutorial gui element is missing from our tutorials script on the overseer");
        }
    }

    /// <summary>
    /// Only a countdown that finds the flag clear stamps the time and owns the flag. For example, a
    /// hint at t=10 holds the flag until 14; a second hint at 12 finds it set and exits, so the
    /// flag still clears at 14 and the timestamp stays at 10.
    /// </summary>
    IEnumerator TutorialIsShowingCountdown()
    {
        if (!aTutorialIsCurrentlyShowing)
        {
            momentOfMostRecentTutorial = Time.time;
            aTutorialIsCurrentlyShowing = true;
            yield return new WaitForSeconds(TutorialDisplayTime);
            aTutorialIsCurrentlyShowing = false;
        }
        yield return null;
    }

    bool SufficientTimePassedSinceMostRecentTutorial()
    {
        // Strictly greater, so exactly 9 s after the stamp still counts as too soon.
        return Time.time > momentOfMostRecentTutorial + MinWaitTimeAfterMostRecentTutorial;
    }

    /// <summary>
    /// Returns false with no current game mode or mission, and while RRMission.IsMissionActuated is
    /// false. Otherwise it compares Time.realtimeSinceStartup with StartTime + 4; for example, a
    /// StartTime of 120 allows hints once that clock passes 124. That clock keeps running while
    /// Time.timeScale is 0.
    /// </summary>
    bool SufficientTimeHasPassedSinceMissionStarted()
    {
        if (RRGameMode.Current == null)
        {
            return false;
        }
        if (RRGameMode.Current.CurrentMission == null)
        {
            return false;
        }
        float missionTime = RRGameMode.Current.CurrentMission.StartTime + TimeAfterMissionStartsToAllowTutorialDisplay;
        return RRMission.IsMissionActuated && Time.realtimeSinceStartup > missionTime;
    }

    /// <summary>
    /// Keyboard players read their saved profile keybindings, while all other players use the
    /// default joystick bindings, not any rebinding. The loop does not break, so if several entries
    /// share the action the last one wins. No match leaves input empty, and a warning is logged.
    /// </summary>
    string GetAssignedKey(int playerNum, string action)
    {
        RRPlayer targetPlayer = RRGameMode.Current.Players[playerNum];
        InputBinding assignedKey = new InputBinding();
        InputBinding[] arrayKeybindings = (targetPlayer.inputSource == InputSource.MouseAndKeyboard) ? SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard : DallaLia.GameplayInputActions.DefaultJoystickBindings();
        for (int eachBinding = 0; eachBinding < arrayKeybindings.Length; eachBinding++)
        {
            if (action == arrayKeybindings[eachBinding].action)
            {
                assignedKey = arrayKeybindings[eachBinding];
            }
        }
        
        if (string.IsNullOrEmpty(assignedKey.input))
        {
            PDLogger.LogWarningFormat("Could not find key binding for provided action {0}. Returning empty string.", action);
            return string.Empty;
        }
        // Strips "Alpha" so number keys read as digits; for example "Alpha3" becomes "3". Spacing
        // is added next, so "LeftShift" becomes "Left Shift".
        string replaceString = assignedKey.input.Replace("Alpha", string.Empty);
        replaceString = AddSpacesToCamelCase(replaceString);
        return RenameControlIfNeeded(replaceString);
    }

    string AddSpacesToCamelCase(string targetString)
    {
        // \B matches only inside a word, so the first letter gets no leading space and digits are
        // never split off; for example "JoystickButton16" becomes "Joystick Button16".
        return Regex.Replace(targetString, @"(\B[A-Z])", @" $1");
    }

    /// <summary>
    /// Only the OSX and Linux players remap joystick names to localized button labels. Matching
    /// lowercases and removes spaces, so "Joystick Button16" is compared as "joystickbutton16".
    /// Other platforms and unmatched names return the spaced string unchanged.
    /// </summary>
    string RenameControlIfNeeded(string targetString)
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            switch (targetString.ToLower().Replace(" ", string.Empty)) /* 360 Mac button naming */
            {
                case "joystickbutton16":
                    return ScriptLocalization.Input_Button_Displays.A;
                case "joystickbutton17":
                    return ScriptLocalization.Input_Button_Displays.B;
                case "joystickbutton18":
                    return ScriptLocalization.Input_Button_Displays.X;
                case "joystickbutton19":
                    return ScriptLocalization.Input_Button_Displays.Y;
                case "joystickbutton13":
                    return ScriptLocalization.Input_Button_Displays.LeftBumper;
                case "joystickbutton14":
                    return ScriptLocalization.Input_Button_Displays.RightBumper;
                case "axis6":
                    return ScriptLocalization.Input_Button_Displays.RightTrigger;
                case "axis5":
                    return ScriptLocalization.Input_Button_Displays.LeftTrigger;
                case "joystickbutton11":
                    return ScriptLocalization.Input_Button_Displays.LeftStickClick;
                case "joystickbutton12":
                    return ScriptLocalization.Input_Button_Displays.RightStickClick;
                case "joystickbutton10":
                    return ScriptLocalization.Input_Button_Displays.Back;
                case "joystickbutton9":
                    return ScriptLocalization.Input_Button_Displays.Start;
                case "joystickbutton7":
                    return ScriptLocalization.Input_Button_Displays.DPadLeft;
                case "joystickbutton8":
                    return ScriptLocalization.Input_Button_Displays.DPadRight;
                case "joystickbutton5":
                    return ScriptLocalization.Input_Button_Displays.DPadUp;
                case "joystickbutton6":
                    return ScriptLocalization.Input_Button_Displays.DPadDown;
            }
        }
        else if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            // A saved setting chooses between two Linux tables. The same joystick button name can
            // map to different labels in each table.
            if (SavedDataManager.Settings.useSecondaryLinuxGamepadMapping)
            {
                switch (targetString.ToLower().Replace(" ", string.Empty)) /* 360 secondary Linux button naming */
                {
                    case "joystickbutton0":
                        return ScriptLocalization.Input_Button_Displays.A;
                    case "joystickbutton1":
                        return ScriptLocalization.Input_Button_Displays.B;
                    case "joystickbutton2":
                        return ScriptLocalization.Input_Button_Displays.X;
                    case "joystickbutton3":
                        return ScriptLocalization.Input_Button_Displays.Y;
                    case "joystickbutton4":
                        return ScriptLocalization.Input_Button_Displays.LeftBumper;
                    case "joystickbutton5":
                        return ScriptLocalization.Input_Button_Displays.RightBumper;
                    case "joystickbutton6":
                        return ScriptLocalization.Input_Button_Displays.RightTrigger;
                    case "joystickbutton7":
                        return ScriptLocalization.Input_Button_Displays.LeftTrigger;
                    case "joystickbutton11":
                        return ScriptLocalization.Input_Button_Displays.LeftStickClick;
                    case "joystickbutton12":
                        return ScriptLocalization.Input_Button_Displays.RightStickClick;
                    case "joystickbutton8":
                        return ScriptLocalization.Input_Button_Displays.Back;
                    case "joystickbutton9":
                        return ScriptLocalization.Input_Button_Displays.Start;
                    case "joystickbutton13":
                        return ScriptLocalization.Input_Button_Displays.DPadLeft;
                    case "joystickbutton14":
                        return ScriptLocalization.Input_Button_Displays.DPadRight;
                    case "joystickbutton15":
                        return ScriptLocalization.Input_Button_Displays.DPadUp;
                    case "joystickbutton16":
                        return ScriptLocalization.Input_Button_Displays.DPadDown;
                }
            }
            else
            {
                switch (targetString.ToLower().Replace(" ", string.Empty)) /* 360 Linux button naming */
                {
                    case "joystickbutton0":
                        return ScriptLocalization.Input_Button_Displays.A;
                    case "joystickbutton1":
                        return ScriptLocalization.Input_Button_Displays.B;
                    case "joystickbutton2":
                        return ScriptLocalization.Input_Button_Displays.X;
                    case "joystickbutton3":
                        return ScriptLocalization.Input_Button_Displays.Y;
                    case "joystickbutton4":
                        return ScriptLocalization.Input_Button_Displays.LeftBumper;
                    case "joystickbutton5":
                        return ScriptLocalization.Input_Button_Displays.RightBumper;
                    case "joystickbutton6":
                        return ScriptLocalization.Input_Button_Displays.Back;
                    case "joystickbutton7":
                        return ScriptLocalization.Input_Button_Displays.Start;
                    case "joystickbutton9":
                        return ScriptLocalization.Input_Button_Displays.LeftStickClick;
                    case "joystickbutton10":
                        return ScriptLocalization.Input_Button_Displays.RightStickClick;
                    case "axis6":
                        return ScriptLocalization.Input_Button_Displays.RightTrigger;
                    case "axis3":
                        return ScriptLocalization.Input_Button_Displays.LeftTrigger;
                }
            }
        }
        // Reached for keyboard keys, unmatched joystick names, and all platforms other than OSX
        // and Linux; the camel-case-spaced name is shown to the player as is.
        return targetString;
    }
}
