/*
 * Drives one player's slot in the multiplayer lobby through joining, bike choice, rider choice and
 * ready, and starts the game once the slots agree. Each region keeps its own State and per-state
 * data, but each also holds the full array of regions. The handlers read one another's state,
 * claimed input and join flags to hand out devices, route back presses and decide readiness. An
 * outside caller actuates a region with its index and then calls UpdateState whenever input should
 * be processed. GoToState runs the old state's exit handler and then the new state's enter
 * handler, and a static flag lets a back press used by one region be ignored by the others until
 * LateUpdate clears it.
 */
using System;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Input;
using BradaNo.Tools.Logging;
using BradaNo.Shared;
using UnityEngine;


//Hub for managing user input until the start of a multiplayer game.
//All displayed assets should be assigned in the inspector.
public class GUIPlayerJoinRegion : MonoBehaviour
{
    /// <summary>
    /// None means inactive: every dispatcher does nothing for it, it is the field's default, and
    /// deactuation returns the region to it.
    /// </summary>
    public enum State
    {
        None,
        PlayerJoin,
        BikeSelect,
        RiderSelect,
        Ready
    }

    /// <summary>
    /// Per-region references and runtime data handed to every static state handler, which reach the
    /// owning component only through region; input is the device this region claimed and is reset
    /// to its default on entering PlayerJoin.
    /// </summary>
    [Serializable]
    public class SharedState
    {
        public GUIPlayerJoinRegion region;
        public RRBikeSelectionWheel selectionWheel;
        public GUIPagination guiPagination;
        public GUIAnimator unlockHintAnimator;
        public UILabel unlockHintLabel;
        /// <summary>
        /// Position of this region in allRegions; the PlayerJoin layout walks allRegions from 0
        /// through this index, so the array must hold at least playerIndex + 1 entries.
        /// </summary>
        [NonSerialized] public int playerIndex;
        [NonSerialized] public GUIInputManager.InputData input;
        /// <summary>
        /// Set by BackClicked, possibly while another region is running, and cleared at the end of
        /// each UpdateState, so one click acts on one update.
        /// </summary>
        [NonSerialized] public bool backNavButtonClicked;
        [NonSerialized] public GUIPlayerJoinRegion[] allRegions;
        public UILabel instructionLabel;

        public UITexture selectionCameraDisplay;
        public GUISlider slider;

    }

    /// <summary>
    /// Runtime join bookkeeping for one region plus the two prompts it switches between.
    /// </summary>
    [Serializable]
    public class PlayerJoinState
    {
        public GUIAnimator connectPromptAnimator;
        public GUIAnimator joinPromptAnimator;
        public LocalizedString leaveText;
        public LocalizedString instructionText;
        /// <summary>
        /// Read by every region: joined regions are subtracted from the free device count and
        /// skipped when ranking the regions still waiting.
        /// </summary>
        [NonSerialized] public bool hasJoined;
        /// <summary>
        /// True while the join prompt is showing, so a later redraw with the device still present
        /// does not replay its show animation.
        /// </summary>
        [NonSerialized] public bool wasInJoinState;
        [NonSerialized] public bool isDevicePresent;
        /// <summary>
        /// Starts true so the first RefreshDisplay draws the prompts; set again whenever joining or
        /// device presence changes.
        /// </summary>
        [NonSerialized] public bool isChanged = true;
        [NonSerialized] public uint lastPacketNumber = UInt32.MaxValue;
    }

    [Serializable]
    public class BikeSelectState
    {
        public GUIBikeInfoPanel bikeInfoPanel;
        public LocalizedString bikeSelectBackText;
        public LocalizedString bikeSelectContinueText;
        public LocalizedString instructionText;
    }

    [Serializable]
    public class RiderSelectState
    {
        public GUIRiderInfoPanel riderInfoPanel;
        public LocalizedString riderSelectBackText;
        public LocalizedString riderSelectContinueText;
        public LocalizedString instructionText;
    }

    [Serializable]
    public class ReadyState
    {
        public GUIAnimator readyAnimator;
    }

    /* Private Data */

    static bool negativePressConsumed;

    bool isInitialized;
    /// <summary>
    /// Changed only through GoToState.
    /// </summary>
    State state;

    [SerializeField] PlayerJoinState playerJoinState = new PlayerJoinState();
    [SerializeField] BikeSelectState bikeSelectState = new BikeSelectState();
    [SerializeField] RiderSelectState riderSelectState = new RiderSelectState();
    [SerializeField] ReadyState readyState = new ReadyState();
    [SerializeField] SharedState sharedState = new SharedState();


    /* Internal / Private */
    void GoToState(State newState)
    {
        // Re-entering the current state is ignored, so enter handlers never run twice in a row for
        // one state.
        if (newState == this.state)
            return;

        // Exit runs before enter, and state is assigned only after both, so enter handlers still
        // see the previous value; if the order were reversed, the slider that OnEnterRiderSelect
        // shows would be hidden again by OnExitBikeSelect.
        ExitState(state, newState);
        EnterState(newState, state);
        state = newState;
    }

    /// <summary>
    /// Passes the target state so exit handlers can leave up visuals that the next state reuses.
    /// </summary>
    void ExitState(State oldState, State newState)
    {
        switch (oldState)
        {
            case State.None: break;

            case State.PlayerJoin:
                OnExitPlayerJoin(playerJoinState, sharedState, newState);
                break;

            case State.BikeSelect:
                OnExitBikeSelect(bikeSelectState, sharedState, newState);
                break;

            case State.RiderSelect:
                OnExitRiderSelect(riderSelectState, sharedState, newState);
                break;

            case State.Ready:
                OnExitReady(readyState, sharedState, newState);
                break;

            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", oldState.GetType(), oldState);
                break;
        }
    }

    /// <summary>
    /// Passes the previous state so enter handlers can skip animations already on screen.
    /// </summary>
    void EnterState(State newState, State oldState)
    {
        switch (newState)
        {
            case State.None: break;

            case State.PlayerJoin:
                OnEnterPlayerJoin(playerJoinState, sharedState, oldState);
                break;

            case State.BikeSelect:
                OnEnterBikeSelect(bikeSelectState, sharedState, oldState);
                break;

            case State.RiderSelect:
                OnEnterRiderSelect(riderSelectState, sharedState, oldState);
                break;

            case State.Ready:
                OnEnterReady(readyState, sharedState, oldState);
                break;

            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", state.GetType(), state);
                break;
        }
    }

    /* MonoBehaviour */

    public void UpdateState()
    {
        // The handler may call GoToState on this region or on other regions during the switch.
        switch (state)
        {
            case State.None: break;

            case State.PlayerJoin:
                OnUpdatePlayerJoin(playerJoinState, this.sharedState);
                break;

            case State.BikeSelect:
                OnUpdateBikeSelect(bikeSelectState, this.sharedState);
                break;
                
            case State.RiderSelect:
                OnUpdateRiderSelect(riderSelectState, this.sharedState);
                break;

            case State.Ready:
                OnUpdateReady(readyState, this.sharedState);
                break;

            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", state.GetType(), state);
                break;
        }


        // Cleared after the handler runs, so a back click is seen by at most one update.
        sharedState.backNavButtonClicked = false;
    }

    void LateUpdate()
    {
        // LateUpdate runs after the frame's Update calls and only while the component is enabled;
        // resetting here limits the BikeSelect back press to blocking the PlayerJoin main-menu
        // exit for the rest of that frame only.
        negativePressConsumed = false;
    }

    /* RRActuatable implementation */
    public bool IsPlayerJoinRRActuated { get; private set; }

    public void RRActuatePlayerJoin(int playerIndex, GUIPlayerJoinRegion[] allPlayerRegions)
    {
        // Repeat calls are ignored until RRDeactuatePlayerJoin.
        if (IsPlayerJoinRRActuated)
            return;

        // On first actuation every state's exit handler runs with None as the target, which hides
        // the prompts, panels, slider and camera display and resets the label alpha however the
        // scene was saved.
        if (!isInitialized)
        {
            isInitialized = true;
            var allStates = (State[])Enum.GetValues(typeof(State));

            foreach(var stateIterator in allStates)
            {
                ExitState(stateIterator, State.None);
            }
        }

        // The array reference is kept; handlers index it by playerIndex and scan it to find inputs
        // that are already claimed.
        sharedState.playerIndex = playerIndex;
        sharedState.allRegions = allPlayerRegions;

        sharedState.selectionWheel.RRActuate(playerIndex);


        // state is None here, so this runs OnEnterPlayerJoin, which clears the claimed input and
        // makes a first join check.
        GoToState(State.PlayerJoin);
        SetInteractive(true);
        IsPlayerJoinRRActuated = true;
    }

    public void RRDeactuatePlayerJoin()
    {
        if (!IsPlayerJoinRRActuated)
            return;

        // Runs the current state's exit handler, removing that state's visuals.
        GoToState(State.None);
        SetInteractive(false);

        sharedState.selectionWheel.RRDeactuate();

        IsPlayerJoinRRActuated = false;
    }

    /// <summary>
    /// Routes a back click to one region: first the region whose claimed input is the current
    /// input; failing that, when the current input is the keyboard, the first region still in
    /// PlayerJoin, e.g. region 2 when regions 0 and 1 have moved on; otherwise the click is
    /// dropped.
    /// </summary>
    public void BackClicked()
    {
        for (int i = 0; i < sharedState.allRegions.Length; i++)
        {
            GUIPlayerJoinRegion region = sharedState.allRegions[i];
            if (GUIInputManager.CurrentInput == region.sharedState.input)
            {
                region.sharedState.backNavButtonClicked = true;
                return;
            }
        }

        for (int i = 0; i < sharedState.allRegions.Length; i++)
        {
            GUIPlayerJoinRegion region = sharedState.allRegions[i];
            if (GUIInputManager.CurrentInput == GUIInputManager.KeyboardInput && region.state == State.PlayerJoin)
            {
                region.sharedState.backNavButtonClicked = true;
                return;
            }
        }
    }

    /// <summary>
    /// Toggling enabled also starts or stops this component's LateUpdate; the slider follows the
    /// same flag.
    /// </summary>
    public void SetInteractive(bool isInteractive)
    {
        enabled = isInteractive;
        GUISlider guiSlider = sharedState.slider;
        guiSlider.SetInteractive(isInteractive);
    }

    /// <summary>
    /// Once actuated, the region is disabled in every case, but only a region in Ready adds a
    /// player, built from its claimed input source and the bike and rider selected on its wheel.
    /// </summary>
    public void CreatePlayer()
    {
        if (!IsPlayerJoinRRActuated)
            return;

        enabled = false;
        if (state != State.Ready)
        {
            return;
        }

        RRPlayer newPlayer = new RRPlayer();
        newPlayer.SetInputSource(this.sharedState.input.source);

        RRBikeSelectionWheel bikeWheel = this.sharedState.selectionWheel;
        newPlayer.bikePrefab = bikeWheel.AvailableBikes[bikeWheel.SelectedBikeIndex].BikePrefab;

        GarageRider garageRider = bikeWheel.AvailableRiders[bikeWheel.SelectedRiderIndex];
        newPlayer.riderPrefab = garageRider.RiderPrefab;
        newPlayer.helmetPrefab = garageRider.HelmetPrefab;

        RRGameMode.Current.AddPlayer(newPlayer);
    }

    /* PlayerJoin State */
    static void OnEnterPlayerJoin(PlayerJoinState s, SharedState shared, State oldState)
    {
        // Clearing hasJoined and the claimed input frees the device for any region on the next
        // join check; isChanged forces the prompts to redraw.
        s.hasJoined = false;
        s.wasInJoinState = false;
        s.isChanged = true;
        shared.input = default(GUIInputManager.InputData);
        shared.instructionLabel.text = s.instructionText.Value;
        // Updating at once lets the prompts appear, or a held button bind, in the same call that
        // entered the state.
        OnUpdatePlayerJoin(s, shared);
        
    }

    //Turn the indicator on when a non-disconnected device is found (including the local machine), and it has not been claimed by another player region
    static void OnUpdatePlayerJoin(PlayerJoinState s, SharedState shared)
    {
        // Free devices are the connected inputs minus the joined regions; this region's rank among
        // the unjoined ones decides between the join and connect prompts.
        ReadOnlyCollection<GUIInputManager.InputData> inputs = GUIInputManager.AllInput;

        int availableInputs = 0;

        for (int i = 0; i < inputs.Count; i++)
        {
            if (inputs[i].provider.IsConnected)
            {
                availableInputs++;
            }
        }
        for (int i = 0; i < shared.allRegions.Length; i++)
        {
            if (shared.allRegions[i].playerJoinState.hasJoined)
            {
                availableInputs--;
            }
        }

        // Counts the unjoined regions from index 0 through this one, less one; it stays -1 only
        // when this region itself has joined. Example: four regions, region 0 joined and three
        // inputs connected gives 2 free; region 2 ranks 1 and 1 < 2, so it shows the join prompt,
        // while region 3 ranks 2 and shows the connect prompt.
        int displayIndexForThisRegion = -1;
        for (int i = 0; i <= shared.playerIndex; i++)
        {
            if (!shared.allRegions[i].playerJoinState.hasJoined)
            {
                displayIndexForThisRegion++;
            }
        }

        bool newIsDevicePresent = displayIndexForThisRegion != -1 && displayIndexForThisRegion < availableInputs;
        if (s.isDevicePresent != newIsDevicePresent)
        {
            s.isDevicePresent = newIsDevicePresent;
            s.isChanged = true;
        }

        //Bind the input device to this region
        if (!s.hasJoined)
        {
            // The first input in AllInput order with any button down, unbound ones included,
            // claims this region unless Negative is held or another region already holds that
            // input, so a back press never joins.
            for (int i = 0; i < inputs.Count; i++)
            {
                var input = inputs[i];
                if (input.provider.CheckForAnyButtonIncludingUnbound())
                {
                    if (!input.actions.Negative.IsDown)
                    {
                        bool isInputInUse = false;
                        for (int j = 0; j < shared.allRegions.Length; j++)
                        {
                            GUIPlayerJoinRegion region = shared.allRegions[j];
                            // Each region's stored input is compared with the InputData equality
                            // operator, this region's own included.
                            isInputInUse |= region.sharedState.input == input;
                        }
                        if (!isInputInUse)
                        {
                            s.hasJoined = true;
                            s.isChanged = true;
                            shared.input = input;
                            break;
                        }
                    }
                }
            }
        }

        //If this region has not joined, a negative press from an unclaimed device takes us back to the main menu
        bool shouldGoToMainMenu = false;
        if (!s.hasJoined)
        {
            for (int i = 0; i < inputs.Count; i++)
            {
                // Only an input no region has claimed can leave the lobby, and only when no
                // BikeSelect region consumed a Negative release earlier in this frame.
                if (inputs[i].actions.Negative.Released && !negativePressConsumed)
                {
                    bool isInputInUse = false;
                    for (int j = 0; j < shared.allRegions.Length; j++)
                    {
                        GUIPlayerJoinRegion region = shared.allRegions[j];
                        isInputInUse |= region.sharedState.input == inputs[i];
                    }
                    if (!isInputInUse)
                    {
                        shouldGoToMainMenu = true;
                    }
                }
            }
            if (shared.backNavButtonClicked && !negativePressConsumed)
            {
                shouldGoToMainMenu = true;
            }
        }
        // Joining switches to BikeSelect within this same update, so RefreshDisplay is skipped and
        // OnExitPlayerJoin hides the prompts.
        if (s.hasJoined)
        {
            shared.region.GoToState(State.BikeSelect);
            GUIManager.PlayGUISound(GUIManager.OnClickClip);
        }
        else if (shouldGoToMainMenu)
        {
            // Every region is disabled, not just this one, before the menu quits.
            for (int i = 0; i < shared.allRegions.Length; i++)
            {
                shared.allRegions[i].enabled = false;
            }

            GUIManager.BikeSelectionMenu.Quit();
        }
        else
        {
            RefreshDisplay(s, shared);
        }
    }

    static void OnExitPlayerJoin(PlayerJoinState s, SharedState shared, State newState)
    {
        // Both prompts hide without animation, whatever the target state.
        s.connectPromptAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
        s.joinPromptAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
    }

    static void RefreshDisplay(PlayerJoinState s, SharedState shared)
    {
        // Redraws only after a change in join or device state, so repeated updates do not restart
        // animations.
        if (!s.isChanged)
            return;

        s.isChanged = false;

        if (s.hasJoined)
        {
            s.wasInJoinState = false;
        }
        else if (!s.isDevicePresent)
        {
            s.wasInJoinState = false;

            // When the join prompt is still up, it hides and the connect prompt shows 0.2 seconds
            // later; if it is already hidden, the connect prompt shows at once.
            if (s.joinPromptAnimator.CurrentState == GUIAnimator.State.Hide)
            {
                s.connectPromptAnimator.GoToState(GUIAnimator.State.Show, immediate: true);
            }
            else
            {
                s.connectPromptAnimator.GoToState(GUIAnimator.State.Show, immediate: true, delay: 0.2f);
                s.joinPromptAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
            }
        }
        else
        {
            if (!s.wasInJoinState)
            {
                // Mirror of the case above: the connect prompt hides and the join prompt follows
                // after 0.2 seconds unless the connect prompt was already hidden.
                if (s.connectPromptAnimator.CurrentState == GUIAnimator.State.Hide)
                {
                    s.joinPromptAnimator.GoToState(GUIAnimator.State.Show, immediate: true);
                }
                else
                {
                    s.connectPromptAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
                    s.joinPromptAnimator.GoToState(GUIAnimator.State.Show, immediate: true, delay: 0.2f);
                }
            }
            s.wasInJoinState = true;
        }
    }

    /* BikeSelect State */
    static void OnEnterBikeSelect(BikeSelectState s, SharedState shared, State oldState)
    {
        shared.selectionCameraDisplay.enabled = true;
        shared.instructionLabel.text = s.instructionText.Value;

        // The same wheel serves bikes and riders; switching it to bikes comes before its selection
        // methods are wired to the slider.
        RRBikeSelectionWheel bikeWheel = shared.selectionWheel;
        bikeWheel.SwitchToBikeSelection();

        bool fromRiderSelect = oldState == State.RiderSelect;
        // A return from RiderSelect passes a different animator flag than a fresh entry.
        s.bikeInfoPanel.GUIAnimator.GoToState(GUIAnimator.State.Show, !fromRiderSelect, false);

        int bikeIndex = shared.selectionWheel.SelectedBikeIndex;

        ReadOnlyCollection<GarageBike> garageBikes = shared.selectionWheel.AvailableBikes;
        shared.slider.gameObject.SetActive(true);
        // The slider is rebuilt with the bike count and current index; its three callbacks jump to
        // an index, step back or step forward on the wheel and then redraw the bike display. The
        // flag is true only for a DualShock4 input.
        shared.slider.InitializeGarage(garageBikes.Count, bikeIndex, shared.playerIndex, shared.input.source == InputSource.DualShock4, (index) =>
        {
            shared.selectionWheel.SelectBikeOrRider(index);
            RefreshBikeDisplay(s, shared);
        }, (playerIndex) =>
        {
            shared.selectionWheel.SelectPreviousBikeOrRider();
            RefreshBikeDisplay(s, shared);
        }, (playerIndex) =>
        {
            shared.selectionWheel.SelectNextBikeOrRider();
            RefreshBikeDisplay(s, shared);
        });

        RefreshBikeDisplay(s, shared);
    }

    static void OnUpdateBikeSelect(BikeSelectState s, SharedState shared)
    {
        DallaLia.GUIInputActions actions = shared.input.actions;
        GUISlider guiSlider = shared.slider;
        // Each press and release is mirrored onto the slider's on-screen buttons, tagged with this
        // player's index.
        if (actions.Left.Pressed)
        {
            guiSlider.LeftButton.Press(true, shared.playerIndex);
        }
        if (actions.Left.Released)
        {
            guiSlider.LeftButton.Press(false, shared.playerIndex);
        }

        if (actions.Right.Pressed)
        {
            guiSlider.RightButton.Press(true, shared.playerIndex);
        }
        if (actions.Right.Released)
        {
            guiSlider.RightButton.Press(false, shared.playerIndex);
        }


        // A lost device sends the region back to PlayerJoin, which frees its input.
        if (!shared.input.provider.IsConnected)
        {
            shared.region.GoToState(State.PlayerJoin);
        }
        else if (actions.Negative.Released || shared.backNavButtonClicked)
        {
            // Marks the Negative release as used this frame, so a PlayerJoin region updated later
            // does not read it as a main-menu request.
            negativePressConsumed = true;
            shared.region.GoToState(State.PlayerJoin);
            // Regions already Ready fall back to RiderSelect; otherwise their readiness check,
            // which counts PlayerJoin regions as finished, could start the game right after this
            // region left.
            for (int i = 0; i < shared.allRegions.Length; i++)
            {
                if (shared.allRegions[i].state == State.Ready)
                {
                    shared.allRegions[i].GoToState(State.RiderSelect);
                }
            }
        }
        else if (actions.Affirmative.Pressed)
        {
            int bikeIndex = shared.selectionWheel.SelectedBikeIndex;
            GarageBike bike = shared.selectionWheel.AvailableBikes[bikeIndex];
            LockCondition lockCondition = bike.LockCondition;
            // Affirmative advances only for a bike with no lock condition or an unlocked one; a
            // locked bike stays selected with its hint showing.
            if (lockCondition == null || !lockCondition.IsLocked)
            {
                shared.region.GoToState(State.RiderSelect);
                GUIManager.PlayGUISound(GUIManager.OnClickClip);
            }
        }
    }

    static void OnExitBikeSelect(BikeSelectState s, SharedState shared, State newState)
    {
        // Runs for every target, including RiderSelect, whose enter handler turns the slider and
        // camera display back on right after.
        s.bikeInfoPanel.GUIAnimator.GoToState(GUIAnimator.State.Hide, true, true);
        shared.slider.gameObject.SetActive(false);
        shared.unlockHintAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
        shared.selectionCameraDisplay.enabled = false;
    }

    /// <summary>
    /// Shows the selected bike, syncs the slider to its index and shows the unlock hint only while
    /// the lock condition reports locked; the hint text is set whenever a condition exists.
    /// </summary>
    static void RefreshBikeDisplay(BikeSelectState s, SharedState shared)
    {
        int bikeIndex = shared.selectionWheel.SelectedBikeIndex;
        GarageBike garageBike = shared.selectionWheel.AvailableBikes[bikeIndex];

        s.bikeInfoPanel.SetDisplayedBike(garageBike.BikePrefab);
        shared.slider.Value = bikeIndex;
        LockCondition lockCondition = garageBike.LockCondition;
        if (lockCondition == null)
        {
            shared.unlockHintAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
        }
        else
        {
            if (lockCondition.IsLocked)
            {
                shared.unlockHintAnimator.GoToState(GUIAnimator.State.Show, immediate: true);
            }
            else
            {
                shared.unlockHintAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
            }
            shared.unlockHintLabel.text = lockCondition.UnlockHint;
        }
    }

    /* RiderSelect State */
    static void OnEnterRiderSelect(RiderSelectState s, SharedState shared, State oldState)
    {
        shared.selectionCameraDisplay.enabled = true;
        shared.instructionLabel.text = s.instructionText.Value;

        RRBikeSelectionWheel riderWheel = shared.selectionWheel;
        riderWheel.SwitchToRiderSelection();

        // Coming from Ready, the panel was left visible by OnExitRiderSelect and OnExitReady, so
        // its show animation is skipped.
        if (oldState != State.Ready)
        {
            s.riderInfoPanel.GUIAnimator.GoToState(GUIAnimator.State.Show, true, false);
        }

        int riderIndex = shared.selectionWheel.SelectedRiderIndex;

        ReadOnlyCollection<GarageRider> garageRiders = shared.selectionWheel.AvailableRiders;
        shared.slider.gameObject.SetActive(true);
        shared.slider.InitializeGarage(garageRiders.Count, riderIndex, shared.playerIndex, shared.input.source == InputSource.DualShock4, (index) =>
        {
            shared.selectionWheel.SelectBikeOrRider(index);
            RefreshRiderDisplay(s, shared);
        }, (playerIndex) =>
        {
            shared.selectionWheel.SelectPreviousBikeOrRider();
            RefreshRiderDisplay(s, shared);
        }, (playerIndex) =>
        {
            shared.selectionWheel.SelectNextBikeOrRider();
            RefreshRiderDisplay(s, shared);
        });

        RefreshRiderDisplay(s, shared);
    }

    static void OnUpdateRiderSelect(RiderSelectState s, SharedState shared)
    {
        DallaLia.GUIInputActions actions = shared.input.actions;
        GUISlider guiSlider = shared.slider;

        if (actions.Left.Pressed)
        {
            guiSlider.LeftButton.Press(true, shared.playerIndex);
        }
        if (actions.Left.Released)
        {
            guiSlider.LeftButton.Press(false, shared.playerIndex);
        }

        if (actions.Right.Pressed)
        {
            guiSlider.RightButton.Press(true, shared.playerIndex);
        }
        if (actions.Right.Released)
        {
            guiSlider.RightButton.Press(false, shared.playerIndex);
        }


        if (!shared.input.provider.IsConnected)
        {
            shared.region.GoToState(State.PlayerJoin);
        }
        else if (actions.Negative.Released || shared.backNavButtonClicked)
        {
            // Backing out here goes to BikeSelect without marking the press consumed, unlike
            // backing out of BikeSelect.
            shared.region.GoToState(State.BikeSelect);
        }
        else if (actions.Affirmative.Pressed)
        {
            int riderIndex = shared.selectionWheel.SelectedRiderIndex;
            GarageRider rider = shared.selectionWheel.AvailableRiders[riderIndex];
            LockCondition lockCondition = rider.LockCondition;
            // Same lock rule as for bikes, leading to Ready.
            if (lockCondition == null || !lockCondition.IsLocked)
            {
                shared.region.GoToState(State.Ready);
                GUIManager.PlayGUISound(GUIManager.OnClickClip);
            }
        }
    }

    static void OnExitRiderSelect(RiderSelectState s, SharedState shared, State newState)
    {
        // Going to Ready leaves the panel, slider, hint and camera display on screen; OnExitReady
        // removes the panel, slider and camera display later unless it returns here.
        if (newState != State.Ready)
        {
            s.riderInfoPanel.GUIAnimator.GoToState(GUIAnimator.State.Hide, true, true);
            shared.slider.gameObject.SetActive(false);
            shared.unlockHintAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
            shared.selectionCameraDisplay.enabled = false;
        }
    }

    static void RefreshRiderDisplay(RiderSelectState s, SharedState shared)
    {
        int riderIndex = shared.selectionWheel.SelectedRiderIndex;
        GarageRider garageRider = shared.selectionWheel.AvailableRiders[riderIndex];

        s.riderInfoPanel.SetDisplayedRider(garageRider.RiderPrefab);
        if (shared.slider.Value != riderIndex)
        {
            shared.slider.Value = riderIndex;
        }

        LockCondition lockCondition = garageRider.LockCondition;
        if (garageRider.LockCondition == null)
        {
            shared.unlockHintAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
        }
        else
        {
            // In a trailer build the hint stays hidden even for a locked rider, though its text is
            // still set.
            if (!Manager<RROverseer>.Instance.isTrailerBuild && lockCondition.IsLocked)
            {
                shared.unlockHintAnimator.GoToState(GUIAnimator.State.Show, immediate: true);
            }
            else
            {
                shared.unlockHintAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
            }
            shared.unlockHintLabel.text = lockCondition.UnlockHint;
        }
    }

    /* Ready State */
    static void OnEnterReady(ReadyState s, SharedState shared, State oldState)
    {
        // The slider stays visible but stops responding, and the instruction text dims to 0.2
        // alpha; OnExitReady restores both.
        s.readyAnimator.GoToState(GUIAnimator.State.Show, immediate: true);
        shared.slider.SetInteractive(false);
        shared.instructionLabel.alpha = 0.2f;
    }

    static void OnUpdateReady(ReadyState s, SharedState shared)
    {
        if (!shared.input.provider.IsConnected)
        {
            shared.region.GoToState(State.PlayerJoin);
        }
        else if(shared.input.actions.Negative.Released || shared.backNavButtonClicked)
        {
            shared.region.GoToState(State.RiderSelect);
        }
        else
        {
            // The game starts only when each region is Ready, still waiting in PlayerJoin, or this
            // one. Example: with three regions in Ready, PlayerJoin and BikeSelect the check
            // fails; once the third reaches Ready, whichever Ready region updates next starts it.
            bool isReady = true;
            foreach (var region in shared.allRegions)
            {
                isReady &= region.state == State.Ready || region.state == State.PlayerJoin || region == shared.region;
            }
            if (isReady)
            {
                // Every region and the menu stop being interactive first, then StartGame runs
                // after 0.5 seconds.
                foreach (var region in shared.allRegions)
                {
                    region.SetInteractive(false);
                }
                GUIManager.BikeSelectionMenu.SetInteractive(false);
                MonoBehaviourProxy.ExecuteAfterDelay(0.5f, GUIManager.BikeSelectionMenu.StartGame);
            }
        }
    }

    static void OnExitReady(ReadyState s, SharedState shared, State newState)
    {
        // Returning to RiderSelect hides only the ready marker, so the rider panel and slider stay
        // up; any other target also removes them.
        if (newState != State.RiderSelect)
        {
            s.readyAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);

            //The rider select state panel should not disappear concurrently with the Ready state. Remove the panel before new assets display
            RiderSelectState riderSelectState = shared.region.riderSelectState;
            riderSelectState.riderInfoPanel.GUIAnimator.GoToState(GUIAnimator.State.Hide, true, true);
            shared.slider.gameObject.SetActive(false);
            shared.selectionCameraDisplay.enabled = false;
        }
        else
        {
            s.readyAnimator.GoToState(GUIAnimator.State.Hide, immediate: true);
        }
		// Both branches restore the full label alpha and the slider interaction that OnEnterReady
		// turned down.
		shared.instructionLabel.alpha = 1;
        shared.slider.SetInteractive(true);
    }

}
