/*
 * Reads input for one actor each frame through an InputProvider that fills a GameplayInputActions
 * set, and exposes the resulting axes and buttons as properties. RRInitializeController binds the
 * controller to an actor, subscribes to overseer gameplay events and builds the provider.
 * RRActuateController and RRDeactuateController turn the component on and off, and
 * RRTeardownController undoes initialization. Input is gated by a flag and a suspension counter
 * that the event handlers raise and lower. Online, Update also disconnects an idle client, and in
 * both modes it opens the pause menu.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;
using System;
using System.Linq;

public class RRActorController : MonoBehaviour
{
    /// <summary>
    /// Seconds without detected input before an online client is disconnected; Update subtracts
    /// Time.deltaTime from the timer each frame while the idle check applies.
    /// </summary>
    private const int howLongClientMustRemainIdleToBeDisconnected = 120;

    public bool IsControllerRRInitialized { get; private set; }

    private bool allowInput = true;
    private InputSource inputSource = InputSource.AI; // AI actors are never given a source: their controller is written by the bike AI
    private InputProvider inputProvider;
    private DallaLia.GameplayInputActions inputActions;
    private float timerToDisconnectIdleClient = 0;

    /// <summary>
    /// Count of outstanding suspensions; AllowInput is false while it is nonzero. Example:
    /// initializing outside gameplay mode and while not actuated gives 2, and the
    /// GameplayModeStarting and RRActuatingGameplay events then bring it back to 0.
    /// </summary>
    private int suspendInputCounter;

    private void Awake()
    {
        // At Awake the controller is normally not yet initialized, so the component starts
        // disabled and Update does not run until RRActuateController enables it.
        enabled = enabled && IsControllerRRInitialized;

        if (OnlineMultiplayerController.onlineModeOn)
        {
            // Online, the source comes from persistent data; SetInputSource uses it later when
            // RRInitializeController runs.
            inputSource = RROverseer.Instance.persistentOnlineData.playerInputSource;
            timerToDisconnectIdleClient = howLongClientMustRemainIdleToBeDisconnected;
        }
    }

    private void Update()
    {
        if (AllowInput)
        {
            if (inputProvider != null)
            {
                // Returns whether any input was seen this frame; that result refills the idle
                // timer below.
                bool inputIsDetected = inputProvider.UpdateInputProvider();

                bool validToEnforceDisconnectionOnIdling = true;
                //Disconnect client if they do not send an input for a while
                if (OnlineMultiplayerController.onlineModeOn && 

                    AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && !AssociatedActor.IsOnlineAI && validToEnforceDisconnectionOnIdling &&
                    OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.NOT_IN_MULTIPLAYER_MODE && 
                    OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.Count > 1 && !OnlineMultiplayerController.Instance.thisComputerIsServer)
                {
                    // The idle check applies only on a non-server machine, for a non-AI actor
                    // controlled by this computer, in a multiplayer mode with more than one
                    // registered player. Any detected input refills the timer to 120; once it has
                    // run down to zero or below, both disconnect flags are set and
                    // DisconnectFromServer is called.
                    if (inputIsDetected)
                    {
                        timerToDisconnectIdleClient = howLongClientMustRemainIdleToBeDisconnected;
                    }
                    else if (timerToDisconnectIdleClient <= 0)
                    {
                        OnlineMultiplayerController.playerWasDisconnectedIntentionally = true;
                        OnlineMultiplayerController.justIdledOutOfOnlineGame = true;
                       
                        Debug.Log("IDLING OUT!!!");
                        OnlineMultiplayerController.Instance.DisconnectFromServer();
                    }

                    timerToDisconnectIdleClient -= Time.deltaTime;
                }
            }

            // Pause detection: for every source except AllJoysticks, the profile's keyboard
            // binding with action "Pause" is parsed into a KeyCode and its key release is checked.
            // First throws if no binding has that action. The KeyCode.A default is never tested,
            // because parsed stays false unless parsing succeeds. The Pause button from the
            // provider also counts.
            KeyCode code = KeyCode.A;
            bool parsed = false;
            if (inputSource != InputSource.AllJoysticks)
            {
                var binding = SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard.First(b => b.action == "Pause");
                parsed = EnumParseUtils<Enum>.TryParse(binding.input, out code);
            }
            var hackKeyPause = (parsed && Input.GetKeyUp(code)) || (Pause != null && Pause.Pressed);

            // Offline, only a player actor can pause, and only while a mission is actuated.
            if (!OnlineMultiplayerController.onlineModeOn)
            {
                if (AssociatedActor != null && AssociatedActor.IsPlayer
                    && hackKeyPause
                    && RRMission.IsMissionActuated)
                {
                    RROverseer.Instance.SetPauseState(true, AssociatedActor.AssociatedPlayer);
                    GUIManager.PauseMenu.Show();
                }
            }
            else
            {
                if (AssociatedActor != null && AssociatedActor.IsPlayer
                    && hackKeyPause
                    && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp
                    && AssociatedActor.myMultiplayerActorControllerScript.isLocalPlayer
                    )
                {

                    // Online, the game switches to GUI mode first if needed, then pauses; this
                    // applies only to the local player once it has been set up.
                    if (!RROverseer.IsGUIModeActive)
                    {
                        RROverseer.Instance.SwitchFromGameplayModeToGuiMode();
                    }

                    RROverseer.Instance.SetPauseState(true, AssociatedActor.AssociatedPlayer);
                    GUIManager.PauseMenu.Show();
                }
            }
        }

        // Online, while input is disallowed, the suspension counter is forced to zero and held
        // input is cleared every frame. After that, AllowInput depends only on the allowInput
        // flag.
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (!AllowInput)
            {
                suspendInputCounter = 0;
                ClearCurrentInput();
            }
        }
    }

    public void RRInitializeController(RRActor actor)
    {
        // A second call is a no-op, so the handlers and the counter adjustments are applied only
        // once.
        if (IsControllerRRInitialized)
        {
            return;
        }

        if (!RROverseer.IsGameplayModeActive)
        {
            suspendInputCounter++;
        }
        if (!RROverseer.Instance.IsRRActuatedForGameplay)
        {
            suspendInputCounter++;
        }

        // These subscriptions are removed in RRTeardownController; the handlers undo the counter
        // increments made above when gameplay starts or actuates.
        RROverseer.GameplayModeStartingAction += GameplayModeStartingHandler;
        RROverseer.GameplayModeEndingAction += GameplayModeEndingHandler;
        RROverseer.RRDeactuatingGameplayAction += DeactuatingGameplayHandler;
        RROverseer.RRActuatingGameplayAction += ActuatingGameplayHandler;

        AssociatedActor = actor;

        // Builds the provider from the current inputSource, which is AI unless Awake replaced it
        // with the online source.
        SetInputSource(inputSource);

        SavedDataManager.PlayerSettings.GameplayKeybindings_KeyboardChanged += KeyboardMapChangedHandler;

        IsControllerRRInitialized = true;
    }

    public void RRTeardownController()
    {
        if (!IsControllerRRInitialized)
        {
            return;
        }

        // An active controller is deactivated before teardown so that the component is disabled
        // and its provider reset.
        if (IsControllerRRActuated)
        {
            Debug.LogWarningFormat(this, "Init-{0} Attempting to teardown '{1}' but it is activated. Attempting implicit deactivation.", GetType(), name);
            RRDeactuateController();
        }

        RROverseer.GameplayModeStartingAction -= GameplayModeStartingHandler;
        RROverseer.GameplayModeEndingAction -= GameplayModeEndingHandler;
        RROverseer.RRDeactuatingGameplayAction -= DeactuatingGameplayHandler;
        RROverseer.RRActuatingGameplayAction -= ActuatingGameplayHandler;

        if (inputProvider != null)
        {
            inputProvider.Teardown();
        }

        // Dropping the provider and zeroing the counter let a later RRInitializeController start
        // from a clean state.
        inputProvider = null;

        AssociatedActor = null;
        suspendInputCounter = 0;
        
        SavedDataManager.PlayerSettings.GameplayKeybindings_KeyboardChanged -= KeyboardMapChangedHandler;

        IsControllerRRInitialized = false;
    }

    public bool IsControllerRRActuated { get; private set; }

    public void RRActuateController()
    {
        if (IsControllerRRActuated)
        {
            return;
        }

        // Initialization supplies the actor and provider, so actuation without it only logs an
        // error and changes nothing.
        if (!IsControllerRRInitialized)
        {
            Debug.LogErrorFormat(this, "Init-{0} Attempting to actuate '{1}' but it is not initialized. Cannot implicitly initialize, references are required", GetType(), name);
            return;
        }

        // Enabling the component lets Update start reading input.
        this.enabled = true;

        IsControllerRRActuated = true;
    }

    public void RRDeactuateController()
    {
        if (!IsControllerRRActuated)
        {
            return;
        }

        this.enabled = false;

        IsControllerRRActuated = false;

        // Reset clears any held input; the provider exists here because initialization creates one
        // for every source.
        inputProvider.Reset();
    }

    /// <summary>
    /// Each property reads the current inputActions instance. SetInputSource replaces that
    /// instance, so references taken before the call still point to the old set.
    /// </summary>
    public Axis2D Camera { get { return inputActions.Camera; } }
    public IAxis Steering { get { return inputActions.Steering; } }
    public IAxis Gas { get { return inputActions.Gas; } }
    public IAxis Reverse { get { return inputActions.Reverse; } }
    public IAxis Brake { get { return inputActions.Brake; } }
    public IButton Nitro { get { return inputActions.Nitro; } }
    public IButton Fire { get { return inputActions.Fire; } }
    public IButton AttackLeft { get { return inputActions.AttackLeft; } }
    public IButton AttackRight { get { return inputActions.AttackRight; } }
    public IButton Kick { get { return inputActions.Kick; } }
    public IButton Deflect { get { return inputActions.Deflect; } }
    public IButton Grab { get { return inputActions.Grab; } }
    public IButton RecenterCamera { get { return inputActions.RecenterCamera; } }
    public IButton Lookback { get { return inputActions.Lookback; } }
    public IButton JumpJets { get { return inputActions.JumpJets; } }
    public IButton Pause { get { return inputActions.Pause; } }
    public IButton SelectWeaponLeft { get { return inputActions.SelectWeaponLeft; } }
    public IButton SelectWeaponUp { get { return inputActions.SelectWeaponUp; } }
    public IButton SelectWeaponRight { get { return inputActions.SelectWeaponRight; } }
    public IButton SelectWeaponDown { get { return inputActions.SelectWeaponDown; } }
    public IButton SelectWeaponNext { get { return inputActions.SelectWeaponNext; } }
    public IButton SelectWeaponPrevious { get { return inputActions.SelectWeaponPrevious; } }
    public IButton SelectWeaponInGroup { get { return inputActions.SelectWeaponInGroup; } }
    public IButton KickPlayerVoteYes { get { return inputActions.KickPlayerVoteYes; } }
    public IButton KickPlayerVoteNo { get { return inputActions.KickPlayerVoteNo; } }
    public IButton OpenScoreMenu { get { return inputActions.OpenScoreMenu; } }

    /// <summary>
    /// Null before initialization and after teardown.
    /// </summary>
    public Type ProviderType
    {
        get { return (inputProvider != null) ? inputProvider.GetType() : null; }
    }

    public bool AllowInput
    {
        get { return (allowInput && (suspendInputCounter == 0)); }
        // Setting false also stops rumble and clears held input. Setting true has no visible
        // effect while the suspension counter is nonzero.
        set
        {
            allowInput = value;
            if (!value)
            {
                DisableRumble();
                ClearCurrentInput();
            }
        }
    }

    public RRActor AssociatedActor { get; private set; }

    /// <summary>
    /// Set when the source is AI; other sources leave it unchanged.
    /// </summary>
    public DallaLia.GameplayWritableProvider AIInputWriter { get; private set; }

    public InputProvider InputProvider
    {
        get { return inputProvider; }
    }

    /// <summary>
    /// Tears down any existing provider, then creates a fresh actions set and provider. AI gets a
    /// writable provider with no bindings, keyboard uses the profile's keyboard bindings, and
    /// joysticks use the default joystick bindings. An unknown source logs an error and gets a
    /// provider built with null bindings.
    /// </summary>
    public void SetInputSource(InputSource source)
    {
        inputSource = source;
        if (inputProvider != null)
        {
            inputProvider.Teardown();
        }

        inputActions = new DallaLia.GameplayInputActions();
        switch (source)
        {
            case InputSource.AI:
                inputProvider = new DallaLia.GameplayWritableProvider(inputActions);
                AIInputWriter = inputProvider as DallaLia.GameplayWritableProvider;
                return; // The AI does not require verification of valid input bindings

            case InputSource.MouseAndKeyboard:
                var bindings = SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard;
                inputProvider = InputUtility.GetProvider(inputSource, bindings, inputActions);
                return;

            case InputSource.AllJoysticks:
            case InputSource.Joystick1:
            case InputSource.Joystick2:
            case InputSource.Joystick3:
            case InputSource.Joystick4:
                inputProvider = InputUtility.GetProvider(inputSource, DallaLia.GameplayInputActions.DefaultJoystickBindings(), inputActions);
                return;

            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", source.GetType(), source);
                inputProvider = InputUtility.GetProvider(inputSource, null, inputActions);
                break;
        }
    }

    public void SetRumble(float duration, float strength)
    {
        // Online, rumble is skipped when there is no actor or when the actor is controlled over
        // the network.
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (AssociatedActor == null)
            {
                return;
            }
            else
            {
                if (AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
                {
                    return;
                }
            }
        }
        // Rumble needs a provider, allowed input and the profile's rumble setting; note that
        // EnableRumble takes strength before duration.
        if (inputProvider != null && AllowInput && SavedDataManager.CurrentProfileSettings.controllerRumble)
        {
            inputProvider.EnableRumble(strength, duration);
        }
        // The warning is logged only offline, since online play can legitimately leave input
        // disallowed.
        if (!OnlineMultiplayerController.onlineModeOn && !AllowInput)
        {
            PDLogger.LogWarning("Attempting to set rumble while input is disabled. Your code should not be running right now.");
        }
    }
    public void DisableRumble()
    {
        if (inputProvider != null)
        {
            inputProvider.DisableRumble();
        }
    }

    private void GameplayModeStartingHandler()
    {
        // Pairs with the increment in GameplayModeEndingHandler or RRInitializeController.
        --suspendInputCounter;
    }
    private void GameplayModeEndingHandler()
    {
        // Suspends input and drops rumble and held values so that nothing stays pressed while
        // gameplay mode is off.
        ++suspendInputCounter;
        DisableRumble();
        ClearCurrentInput();
    }
    private void DeactuatingGameplayHandler()
    {
        // Same as the gameplay-ending case, for the overseer deactuating gameplay.
        ++suspendInputCounter;
        DisableRumble();
        ClearCurrentInput();
    }
    private void ActuatingGameplayHandler()
    {
        --suspendInputCounter;
    }
    private void KeyboardMapChangedHandler(InputBinding[] bindings)
    {
        // Only the keyboard provider is remapped; joystick and AI providers ignore profile
        // keybinding changes.
        if (inputSource == InputSource.MouseAndKeyboard)
        {
            inputProvider.Remap(bindings);
        }
    }

    private void ClearCurrentInput()
    {
        // Does nothing when there is no provider, for example after teardown.
        if (inputProvider != null)
        {
            inputProvider.Reset();
        }
    }

    private void OnValidate()
    {

    }
}
