/*
 * Routes keyboard, joystick and mouse input into GUI selection for stacked popups. At
 * initialization one input provider is built per source, and each frame Update polls them all; the
 * last one that reports activity becomes CurrentInput. Popups push SelectionLayers onto a static
 * stack, and only the top layer is driven. A layer has one SelectionState per player slot plus a
 * final system slot. Direction actions move a state's selection through a geometric search,
 * MouseState turns the cursor into hover, press and drag events, and Affirmative becomes a press
 * on the selection.
 */
using Sony.PS4.SavedGame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;
using UnityEngine;

public class GUIInputManager : RRSessionManagerBase<GUIInputManager>
{
    /// <summary>
    /// Pairs a provider with the action set it writes into and the source it stands for. Each value
    /// is built once during initialization, so comparing two of them tells which of the five input
    /// slots they come from.
    /// </summary>
    public struct InputData : IEquatable<InputData>
    {
        public readonly InputProvider provider;
        public readonly DallaLia.GUIInputActions actions;
        public readonly InputSource source;

        public InputData(InputProvider provider, DallaLia.GUIInputActions actions, InputSource source)
        {
            this.provider = provider;
            this.actions = actions;
            this.source = source;
        }

        public bool Equals(InputData other)
        {
            // Delegates to the == operator, so equality here means the same provider and action
            // objects plus the same source.
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(InputData x, InputData y)
        {
            // Provider and actions are compared by reference. Every source gets its own
            // GUIInputActions instance, so two values match only when they come from the same slot
            // built at initialization, even if their contents look alike.
            return (ReferenceEquals(x.provider, y.provider)
                && ReferenceEquals(x.actions, y.actions)
                && x.source == y.source);
        }

        public static bool operator !=(InputData x, InputData y)
        {
            return !(x == y);
        }
    }
        
    /// <summary>
    /// Holds the keyboard first, then joysticks 1 to 4. This order decides which source wins when
    /// several report activity in one frame in Update, and it is the order in which initialization
    /// scans for a connected device.
    /// </summary>
    public static ReadOnlyCollection<InputData> AllInput { get; private set; }
    public static InputData CurrentInput { get; private set; }

    public static InputData KeyboardInput { get; private set; }
    public static InputData Joystick1Input { get; private set; }
    public static InputData Joystick2Input { get; private set; }
    public static InputData Joystick3Input { get; private set; }
    public static InputData Joystick4Input { get; private set; }

    /// <summary>
    /// None and Bike have no GUI provider. For those, and for any unlisted value, an error is
    /// logged and default(InputData) is returned, whose provider and actions are null.
    /// </summary>
    public static InputData InputFromSource(InputSource inputSource)
    {
        switch (inputSource)
        {
            case InputSource.None:
            case InputSource.Bike:
                PDLogger.LogErrorFormat(Instance, "No input provider for {0}: {1} available", inputSource.GetType(), inputSource);
                return default(InputData);

            case InputSource.MouseAndKeyboard:
                return KeyboardInput;

            case InputSource.Joystick1:
                return Joystick1Input;
            case InputSource.Joystick2:
                return Joystick2Input;
            case InputSource.Joystick3:
                return Joystick3Input;
            case InputSource.Joystick4:
                return Joystick4Input;
            default:
                PDLogger.LogErrorFormat(Instance, "Unimplemented {0}: {1}", inputSource.GetType(), inputSource);
                return default(InputData);
        }
    }

    /// <summary>
    /// Pushes new keyboard bindings into the live provider. It is subscribed in
    /// AttemptToRRInitializeForTheApplication and removed in AttemptRRTeardownForApplication, and
    /// those two calls must stay paired.
    /// </summary>
    void KeyboardMapChangedHandler(InputBinding[] bindings)
    {
        KeyboardInput.provider.Remap(bindings);
    }

    protected override bool Awake()
    {
        if (!base.Awake())
            return false;

        // Keeps the component disabled until application initialization has run. Update depends on
        // AllInput and the providers, which only exist after that; initialization then sets
        // enabled to true.
        enabled &= this.IsRRInitializedForApplication;

        return true;
    }

    void Update()
    {
        // With no pushed layer there is nothing to select. Providers are not polled either, so
        // CurrentInput stays as it was.
        if (selectionStack.Count == 0)
            return;

        var layer = selectionStack.Peek();

        // Poll every provider and follow whichever one was used last.
        if (GUIManager.CurrentGUIMode != GUIManager.GUIMode.Disabled)
        {
            // Each provider is updated every frame. Because the loop does not stop at the first
            // match, a later entry in AllInput overrides an earlier one in the same frame. For
            // example, the keyboard and joystick 2 both active leaves CurrentInput on joystick 2.
            for (int i = 0; i < AllInput.Count; ++i)
            {
                if (AllInput[i].provider.UpdateInputProvider())
                {
                    CurrentInput = AllInput[i];

                    // The last slot is the system slot, and it follows whichever source was used
                    // most recently. Human slots keep the input they were given when the layer was
                    // pushed.
                    var systemState = layer.playerStates.Last();
                    if (systemState != null)
                        systemState.input = CurrentInput;
                }
            }
        }

        // Only one selection state per input source gets to handle input.
        var activeStates = layer.playerStates.Where(p => p != null).ToList();
        // Groups the non-null states by source and keeps the first in slot order. For example,
        // player 0 on the keyboard and a system slot following the keyboard means only player 0
        // acts, so one key press is not handled twice.
        var statesPerSource = activeStates
            .GroupBy(p => p.input.source)
            .Select(p => p.First())
            .ToArray();

        foreach (var state in statesPerSource)
        {
            if (state == null)
                continue;

            // Runs before input is read so that a selection that vanished or became unselectable
            // is replaced first. A state with allowInput false is cleared here and then skipped.
            RefreshSelectionState(state);

            if (!state.allowInput)
                continue;

            var actions = state.input.actions;

            if (actions.Up.Pressed)
                state.MoveSelection(KeyCode.UpArrow);
            if (actions.Down.Pressed)
                state.MoveSelection(KeyCode.DownArrow);
            if (actions.Right.Pressed)
                state.MoveSelection(KeyCode.RightArrow);
            if (actions.Left.Pressed)
                state.MoveSelection(KeyCode.LeftArrow);
            // LeftTab maps to PageDown and RightTab to PageUp. Those keys reach
            // GUIInteractable.Key first, and if it declines them MoveSelection returns without
            // moving.
            if (actions.LeftTab.Pressed)
                state.MoveSelection(KeyCode.PageDown);
            if (actions.RightTab.Pressed)
                state.MoveSelection(KeyCode.PageUp);

            // Mouse handling only runs for states that own a MouseState, and only while the cursor
            // is visible.
            if (state.mouseState != null && Cursor.visible)
            {
                UpdateMousePosition(state);
                HandleMouseInput(state);

                // The mouse input may have closed this layer.
                bool layerChanged = selectionStack.Count == 0 || selectionStack.Peek().GetHashCode() != layer.GetHashCode();
                if (layerChanged)
                    return;
            }

            if (state.selected != null)
            {
                var affirmative = state.input.actions.Affirmative;
                // Affirmative pressed and released are passed straight through, so one frame can
                // deliver both a press and a release to the selected item.
                state.Press(state.selected, affirmative.Pressed, affirmative.Released, true);

                // The press may have closed this layer.
                bool layerChanged = selectionStack.Count == 0 || selectionStack.Peek().GetHashCode() != layer.GetHashCode();
                if (layerChanged)
                    return;
            }
        }

        // Show the cursor whenever the system input is the keyboard.
        bool systemUsesKeyboard = false;
        var systemSelection = layer.playerStates.Last();
        // The cursor is synced to the system slot, except while the bike selection popup is on
        // top.
        if (systemSelection != null && layer.popup != GUIManager.BikeSelectionMenu)
        {
            // Uses the reference-based ==, so this is true only when the system slot holds the
            // exact KeyboardInput value.
            systemUsesKeyboard |= systemSelection.input == KeyboardInput;

            if (CursorUtility.Visible != systemUsesKeyboard)
            {
                bool playersHaveMouse = false;
                // Scans every slot except the system one. A human player with mouse access keeps
                // the cursor visible even when the system slot is on a joystick; the cursor is
                // hidden only when no human slot has a MouseState.
                for (int i = 0; i < layer.playerStates.Length - 1; ++i)
                {
                    playersHaveMouse |= layer.playerStates[i] != null && layer.playerStates[i].mouseState != null;
                }

                if (!playersHaveMouse || systemUsesKeyboard)
                    CursorUtility.SetVisibility(systemUsesKeyboard, forceRemoveSystemCursor: false);
            }
        }
    }
    
    protected override bool AttemptToRRInitializeForTheApplication()
    {
        if (!base.AttemptToRRInitializeForTheApplication())
            return false;

        // Initialize all the providers and their interfaces.

        var bindings = SavedDataManager.CurrentProfileSettings.GUIKeybindings_Keyboard;
        var actions = new DallaLia.GUIInputActions();
        KeyboardInput = new InputData(InputUtility.GetKeyboardProvider(bindings, actions), actions, InputSource.MouseAndKeyboard);

        bindings = DallaLia.GUIInputActions.DefaultJoystickBindings();
        actions = new DallaLia.GUIInputActions();
        // joystickNumber is zero-based, so Joystick1Input reads device 0 and Joystick4Input reads
        // device 3.
        Joystick1Input = new InputData(InputUtility.GetJoystickProvider(bindings, actions, joystickNumber: 0), actions, InputSource.Joystick1);

        actions = new DallaLia.GUIInputActions();
        Joystick2Input = new InputData(InputUtility.GetJoystickProvider(bindings, actions, joystickNumber: 1), actions, InputSource.Joystick2);

        actions = new DallaLia.GUIInputActions();
        Joystick3Input = new InputData(InputUtility.GetJoystickProvider(bindings, actions, joystickNumber: 2), actions, InputSource.Joystick3);

        actions = new DallaLia.GUIInputActions();
        Joystick4Input = new InputData(InputUtility.GetJoystickProvider(bindings, actions, joystickNumber: 3), actions, InputSource.Joystick4);
                
        AllInput = Array.AsReadOnly(new InputData[] { KeyboardInput, Joystick1Input, Joystick2Input, Joystick3Input, Joystick4Input });

        // Grab the first connected input source.
        CurrentInput = KeyboardInput;
        // Starts at index 1, so only joysticks are checked for a connection. The first connected
        // one in order 1 to 4 wins; if none is connected, the keyboard stays current.
        for (int i = 1; i < AllInput.Count; ++i)
        {
            if (AllInput[i].provider.IsConnected)
            {
                CurrentInput = AllInput[i];
                break;
            }
        }

        // Listen for changes to the input profile.
        SavedDataManager.PlayerSettings.GUIKeybindings_KeyboardChanged += KeyboardMapChangedHandler;

        // Enables Update only now that every provider and AllInput exist.
        enabled = true;
        return true;
    }

    protected override bool AttemptRRTeardownForApplication()
    {
        // Disabling first stops Update from polling providers while teardown runs.
        enabled = false;

        // Stop listening to the PlayerSettings.
        SavedDataManager.PlayerSettings.GUIKeybindings_KeyboardChanged -= KeyboardMapChangedHandler;

        return true;
    }

    /// <summary>
    /// One entry on the selection stack. playerStates has five slots, indices 0 to 3 for players
    /// and 4 for the system slot, and unused slots stay null.
    /// </summary>
    public class SelectionLayer
    {
        public GUIPopup popup;
        public SelectionState[] playerStates;
    }

    /// <summary>
    /// Per-slot selection. selected is the live selection. lastSelected remembers the previous one,
    /// so RefreshSelectionState can restore it after a layer above is popped or the selection
    /// becomes invalid.
    /// </summary>
    public class SelectionState
    {
        public int playerIndex;
        public GUIInteractable[] interactables;
        public GUIInteractable selected;
        public GUIInteractable lastSelected;
        public MouseState mouseState;
        public InputData input;
        public bool allowInput = true;

        /// <summary>
        /// Ignores null, the current selection, and anything that refuses this player. The old item
        /// is always deselected and recorded in lastSelected, but selected only changes if the new
        /// item's Select reports success.
        /// </summary>
        public void SetSelection(GUIInteractable newSelection)
        {
            if (newSelection == null)
                return;
            if (newSelection == selected)
                return;
            if (!newSelection.AllowSelection(playerIndex))
                return;

            if (selected != null)
            {
                lastSelected = selected;
                selected.Select(false, playerIndex);
            }

            if (newSelection.Select(true, playerIndex))
            {
                selected = newSelection;

                // Stamps the change time so mouse hover in HandleMouseInput waits 0.35 s before
                // taking selection away from keyboard or joystick navigation.
                if (mouseState != null)
                    mouseState.lastSelectionChangeTime = Time.unscaledTime;
            }
        }

        public void MoveSelection(KeyCode key)
        {
            if (selected == null)
                return;
            // The selected item may consume the key itself, for example to change a value; then no
            // navigation happens.
            if (selected.Key(key, playerIndex))
                return;

            // Exponents for the score computed below. Gap distance is raised to 3.5 and alignment
            // only to 0.5, so nearness dominates direction.
            const float distanceToTheNthPower = 3.5f;
            const float directionToTheNthPower = 0.5f;

            Vector3 direction;

            switch (key)
            {
                case KeyCode.UpArrow:
                    direction = Vector3.up;
                    break;
                case KeyCode.DownArrow:
                    direction = Vector3.down;
                    break;
                case KeyCode.LeftArrow:
                    direction = Vector3.left;
                    break;
                case KeyCode.RightArrow:
                    direction = Vector3.right;
                    break;

                case KeyCode.PageUp:
                case KeyCode.PageDown:
                    return;

                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", key.GetType(), key);
                    return;
            }

            // Check whether the direction we're looking for is to the left or right of 90 degrees.
            // We offset it by 45 degrees, because that makes quadrant ordering easier.
            float angle = Vector3.Angle(direction, Vector3.left) + 45f;
            // Builds the perpendicular used to break ties. Traced through the quadrant test, Up
            // gets Left as its side, Down gets Right, Left gets Up, and Right gets Down.
            Vector3 directionToTheRight = new Vector3(-direction.y, direction.x, 0);

            // Angle values for the four keys: Left 45, Up and Down 135, Right 225. Left and Right
            // therefore flip the perpendicular, while Up and Down keep it.
            if (angle < 90 || (angle >= 180 && angle < 270))
            {
                // We're looking for something to the right.
                directionToTheRight = -directionToTheRight;
            }

            // Tilts the search direction 1 degree toward the chosen side. An item exactly sideways
            // then scores a dot of about 0.0175, just above the 0.01 threshold: on the chosen side
            // it counts as ahead, and on the other side it is rejected. So items that sit exactly
            // beside the selection are no longer ambiguous ties.
            direction = Vector3.RotateTowards(direction, directionToTheRight, Mathf.Deg2Rad * 1f, maxMagnitudeDelta: 0f);

            // Converts both directions from the selected item's local axes to world space, so
            // navigation follows the item's rotation.
            direction = selected.transform.TransformDirection(direction);
            directionToTheRight = selected.transform.TransformDirection(directionToTheRight);

            float closestCriteria = float.MaxValue;
            GUIInteractable closest = null;
            // Tolerance for the alignment dot product. Values within 0.01 of zero count as
            // sideways.
            float f = 0.01f;

            // Stays true until the first item clearly in the search direction is found. After
            // that, sideways items are no longer considered.
            bool findNextInLine = true;

            for (int i = 0; i < interactables.Length; ++i)
            {
                var focusable = interactables[i];

                if (focusable == selected)
                    continue;

                // Is this item something that we can select right now?
                if (!focusable.AllowSelection(playerIndex))
                    continue;

                // Grab direction and distance to the item.
                var pointOnMySelfToStartMeasuringFrom = selected.selectionCollider.ClosestPointOnBounds(focusable.WorldCenter);
                // Measures the gap between the two collider bounds rather than between centres, so
                // a large neighbour that nearly touches still counts as close.
                var pointOnThemToStopMeasuringAt = focusable.selectionCollider.ClosestPointOnBounds(pointOnMySelfToStartMeasuringFrom);
                var vectorFromMeToThem = (pointOnThemToStopMeasuringAt - pointOnMySelfToStartMeasuringFrom);

                var distanceEvaluation = Vector3.Dot((focusable.WorldCenter - selected.WorldCenter).normalized, direction);
                if (distanceEvaluation < -f)
                {
                    // The item is not in the general direction we're looking for.
                    continue;
                }

                distanceEvaluation = Mathf.Abs(distanceEvaluation);

                // The distance to the item should favor things that are closer to us, and things that
                // follow the direction we're searching down.
                float criteria = Mathf.Pow(vectorFromMeToThem.magnitude + 1, distanceToTheNthPower) / Mathf.Pow(distanceEvaluation, directionToTheNthPower);

                if (distanceEvaluation < f)
                {
                    // The item is orthogonal to the direction we're searching, so we should favor
                    // the individual item which is nearer.
                    if (!findNextInLine || criteria >= closestCriteria)
                        continue;

                    // For sideways candidates, only those on the perpendicular side, within
                    // tolerance, are kept.
                    float distanceEvaluation2 = Vector3.Dot(directionToTheRight, vectorFromMeToThem.normalized);

                    if (distanceEvaluation2 < -f)
                    {
                        // The item is on the wrong side of the box.
                        continue;
                    }
                }
                else if (findNextInLine)
                {
                    // The first item clearly in the search direction is taken whatever its score.
                    // Its score then becomes the bar that later candidates must meet or beat.
                    findNextInLine = false;
                }
                else if (criteria > closestCriteria)
                {
                    continue;
                }

                // Ties go to the later item for ahead candidates, because they are rejected only
                // when strictly worse.
                closest = focusable;
                closestCriteria = criteria;
            }

            if (closest != null)
                SetSelection(closest);
        }

        /// <summary>
        /// A press selects the item before pressing it. allowClick reaches the interactable as
        /// doClickOnRelease, and mouse drag-outs pass false so leaving an item does not click it.
        /// </summary>
        public void Press(GUIInteractable interactable, bool pressed, bool released, bool allowClick = true)
        {
            if (pressed)
            {
                SetSelection(interactable);
                interactable.Press(isPressed: true, playerIndex: playerIndex, doClickOnRelease: allowClick);
            }
            if (released)
                interactable.Press(isPressed: false, playerIndex: playerIndex, doClickOnRelease: allowClick);
        }
    }

    /// <summary>
    /// Per-slot mouse bookkeeping, carried across frames. Hover fields are refreshed by
    /// UpdateMousePosition, press fields by HandleMouseInput, and lastSelectionChangeTime throttles
    /// hover selection.
    /// </summary>
    public class MouseState
    {
        public Vector2 position;
        public Vector2 deltaPosition;

        public GUIInteractable pressedInteractable;
        public Collider pressedCollider;
        public Vector2 pressPosition;

        public GUIInteractable hoveredInteractable;
        public Collider hoveredCollider;

        public GUIInteractable lastHoveredInteractable;
        public Collider lastHoveredCollider;

        public bool isDragging;
        public float lastSelectionChangeTime;
    }

    /// <summary>
    /// Shared across all instances. Only the top layer receives input; the layers below keep their
    /// states so popping one can restore them.
    /// </summary>
    static Stack<SelectionLayer> selectionStack = new Stack<SelectionLayer>(4);

    public static SelectionLayer CurrentSelectionLayer
    {
        get
        {
            return selectionStack.Count > 0 ? selectionStack.Peek() : null;
        }
    }

    public static SelectionState SystemSelection
    {
        get
        {
            // The system slot of the top layer, or null when the stack is empty. The slot itself
            // can also be null if the layer was pushed without system input.
            return selectionStack.Count > 0 ? selectionStack.Peek().playerStates.Last() : null;
        }
    }

    /// <summary>
    /// Shared raycast buffer. RaycastNonAlloc fills at most its 8 entries, so hits beyond that are
    /// not seen.
    /// </summary>
    static RaycastHit[] mouseHitCache = new RaycastHit[8];

    /// <summary>
    /// The last entry of allowInputForPlayerIndex is the system slot flag, and the earlier entries
    /// are player indices. An empty array makes Last() throw.
    /// </summary>
    public static void PushSelectionLayer(GUIPopup popup, bool[] allowInputForPlayerIndex)
    {
        if (selectionStack.Count > 0)
        {
            var highest = selectionStack.Peek();
            // The layer underneath goes non-interactive, and each selection moves into
            // lastSelected. Clearing selected without calling Select(false) means
            // RefreshSelectionState will bring the same item back when this layer is popped.
            highest.popup.SetInteractive(isInteractive: false);

            // Disable all the focused items on this level.
            for (int i = 0; i < highest.playerStates.Length; ++i)
            {
                var state = highest.playerStates[i];

                if (state != null && state.selected != null)
                {
                    state.lastSelected = state.selected;
                    state.selected = null;
                }
            }
        }

        var layer = new SelectionLayer();
        layer.popup = popup;

        // 4 human players, and 1 AI
        layer.playerStates = new SelectionState[5];

        // Offline mode.
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            // Excludes the final flag. Each allowed index needs a matching player in the current
            // game mode; otherwise an error is logged and the slot stays null.
            for (int i = 0; i < allowInputForPlayerIndex.Length - 1; ++i)
            {
                if (!allowInputForPlayerIndex[i])
                    continue;

                if (RRGameMode.Current != null)
                {
                    var players = RRGameMode.Current.Players;

                    if (i < players.Count)
                    {
                        layer.playerStates[i] = new SelectionState()
                        {
                            playerIndex = i,
                            interactables = popup.Interactables,
                            input = InputFromSource(players[i].inputSource),
                            mouseState = ((players[i].inputSource == InputSource.MouseAndKeyboard) || GUIManager.PauseMenu.GameIsInPauseMenu ? new MouseState() : null),
                        };

                        // We want anything like a pause menu GUI to respond to mouse no matter what.                 
                        continue;
                    }
                }
                PDLogger.LogErrorFormat(popup, "Menu wants input for a player that is not present in the game.\nplayerIndex: {0}, Menu: {1}", i, popup.name);
            }
        }
        // Online mode.
        else if(OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            InputSource mySource = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.inputSource;
            layer.playerStates[0] = new SelectionState()
            {
                playerIndex = 0,
                interactables = popup.Interactables,
                input = InputFromSource(mySource),
                mouseState = ((mySource == InputSource.MouseAndKeyboard) || GUIManager.PauseMenu.GameIsInPauseMenu ? new MouseState() : null),
            };
        }
        
        // If we want to allow AI input, give some keyboard/controller access to the AI pseudo player.
        if (allowInputForPlayerIndex.Last())
        {
            // The system slot copies CurrentInput at push time and always gets a MouseState.
            // Update later keeps its input in step with the latest active source.
            var aiIndex = layer.playerStates.Length - 1;
            layer.playerStates[aiIndex] = new SelectionState()
            {
                playerIndex = aiIndex,
                interactables = popup.Interactables,
                input = CurrentInput,
                mouseState = new MouseState()
            };
        }

        popup.SetInteractive(isInteractive: true);
        selectionStack.Push(layer);

        // Determine if we actually have mouse state.
        bool hasMouseInput = false;
        for (int i = 0; i < layer.playerStates.Length; ++i)
        {
            var p = layer.playerStates[i];
            hasMouseInput |= (p != null && p.mouseState != null);
        }
        // The cursor is shown if any slot on the new layer can use the mouse.
        CursorUtility.SetVisibility(hasMouseInput, forceRemoveSystemCursor: false);

        // Allows for default selections to be respected.
        RefreshSelection();
    }

    /// <summary>
    /// Does nothing on an empty stack. Otherwise the layer below becomes interactive again, cursor
    /// visibility is recomputed from its slots, and its stashed selections are restored.
    /// </summary>
    public static void PopSelectionLayer()
    {
        if (selectionStack.Count > 0)
        {
            // Remove our current highest.
            var highest = selectionStack.Pop();
            highest.popup.SetInteractive(isInteractive: false);
        }

        if (selectionStack.Count > 0)
        {
            var newHighest = selectionStack.Peek();

            newHighest.popup.SetInteractive(isInteractive: true);

            bool hasMouseInput = false;
            for (int i = 0; i < newHighest.playerStates.Length; ++i)
            {
                var p = newHighest.playerStates[i];
                hasMouseInput |= (p != null && p.mouseState != null);
            }
            CursorUtility.SetVisibility(hasMouseInput, forceRemoveSystemCursor: false);

            // Allows for default selections to be respected.
            RefreshSelection();
        }
    }

    public static void RefreshSelection()
    {
        if (selectionStack.Count == 0)
            return;

        var layer = selectionStack.Peek();

        for (int i = 0; i < layer.playerStates.Length; ++i)
        {
            if (layer.playerStates[i] != null)
                RefreshSelectionState(layer.playerStates[i]);
        }
    }

    /// <summary>
    /// Picks a selection in this order: keep a valid current one, otherwise the stashed
    /// lastSelected, otherwise the first allowed item marked startsSelected, otherwise the first
    /// allowed item. For example, with items A (disallowed), B, and C (startsSelected), C is
    /// chosen.
    /// </summary>
    static void RefreshSelectionState(SelectionState selectionState)
    {
        // If we don't have input, we don't get to select anything.
        if (!selectionState.allowInput)
        {
            // Ensure nothing is selected.
            if (selectionState.selected != null)
            {
                selectionState.lastSelected = selectionState.selected;
                selectionState.selected.Select(false, playerIndex: selectionState.playerIndex);
                selectionState.selected = null;
            }
            return;
        }

        bool needsNewSelection = false;
        bool nothingSelected = false;

        if (selectionState.selected == null)
        {
            nothingSelected = true;
        }
        else
        {
            // A selection is replaced if it is no longer in this state's interactables or now
            // refuses this player.
            needsNewSelection |= !selectionState.interactables.Contains(selectionState.selected);
            needsNewSelection |= !selectionState.selected.AllowSelection(selectionState.playerIndex);
        }

        if (needsNewSelection || nothingSelected)
        {
            // Try to use the old selection.
            var pastSelection = selectionState.lastSelected;
            // lastSelected is checked only with AllowSelection, not for membership in
            // interactables.
            if (pastSelection != null && pastSelection.AllowSelection(selectionState.playerIndex))
            {
                selectionState.SetSelection(pastSelection);
                return;
            }

            // Otherwise find us a new selection.
            GUIInteractable first = null;
            for (int i = 0; i < selectionState.interactables.Length; ++i)
            {
                GUIInteractable interactable = selectionState.interactables[i];

                if (!interactable.AllowSelection(selectionState.playerIndex))
                    continue;

                if (interactable.startsSelected)
                {
                    first = interactable;
                    break;
                }

                if (first == null)
                    first = interactable;
            }

            if (first != null)
                selectionState.SetSelection(first);
        }
    }

    static void UpdateMousePosition(SelectionState s)
    {
        var m = s.mouseState;

        // Update position data.
        var lastPosition = m.position;
        m.position = Input.mousePosition;
        // The delta is measured against last frame's stored position. HandleMouseInput uses a
        // nonzero delta to tell real hovering from a still cursor.
        m.deltaPosition = m.position - lastPosition;

        // Update out hover states and reset them.
        m.lastHoveredInteractable = m.hoveredInteractable;
        // Shifts hover into the last-hovered fields before clearing it, so HandleMouseInput can
        // detect entering and leaving within a drag. If a check below returns early, nothing is
        // hovered this frame.
        m.lastHoveredCollider = m.hoveredCollider;
        m.hoveredInteractable = null;
        m.hoveredCollider = null;

        var cam = GUIManager.GUICamera.Camera;

        // Ensure that the mouse is touching the window.
        var v = cam.ScreenToViewportPoint(m.position);
        if (float.IsNaN(v.x) || float.IsNaN(v.y))
            return;

        // Clip the raycast to make sure it hits within the cameras settings.
        if (v.x < 0.0f || v.x > 1f || v.y < 0.0f || v.y > 1.0f)
            return;

        // Send out the raycast and find our new hovered object.
        Ray ray = cam.ScreenPointToRay(m.position);
        // Only colliders on the GUI layer are hit, and the ray length spans the camera's clip
        // range.
        int mask = 1 << Manager<RROverseer>.Instance.GeneralData.GUILayer;
        float distance = cam.farClipPlane - cam.nearClipPlane;
        int hits = Physics.RaycastNonAlloc(ray, mouseHitCache, distance, mask);
        // Starting at int.MinValue lets the first acceptable hit win. Later hits replace it only
        // with a strictly greater depth, so ties keep the earlier hit.
        int maxDepth = int.MinValue;
        for (int i = 0; i < hits; ++i)
        {
            var collider = mouseHitCache[i].collider;

            // Make sure this collider's widget (or it's UIRects) are fully visible
            var w = collider.GetComponent<UIWidget>();
            if (w != null)
            {
                if (!w.isVisible)
                    continue;

                // A widget's custom hit test can reject points inside its collider.
                if (w.hitCheck != null && !w.hitCheck(mouseHitCache[i].point))
                    continue;
            }
            else
            {
                var rect = NGUITools.FindInParents<UIRect>(collider.gameObject);
                // Without a widget, a nearly transparent parent rect (alpha below 0.001) blocks
                // the hit.
                if (rect != null && rect.finalAlpha < 0.001f)
                    continue;
            }

            // Searching for the interactable should halt the search for us.
            // This is because individual GUIInteractables should be capable of selecting multiple disjoint colliders.
            var interactable = collider.GetComponentInParent<GUIInteractable>();

            if (interactable == null || !interactable.AllowInteraction)
                continue;

            // Find the depth of this collider, prioritizing colliders closer to us.
            int colliderDepth = NGUITools.CalculateRaycastDepth(collider.gameObject);
            if (colliderDepth > maxDepth &&
                UICamera.IsVisible(mouseHitCache[i].point, collider.gameObject))
            {
                maxDepth = colliderDepth;
                m.hoveredInteractable = interactable;
                m.hoveredCollider = collider;
            }
        }
    }

    static void HandleMouseInput(SelectionState s)
    {
        var m = s.mouseState;

        bool mouseDown = Input.GetMouseButton(0);
        bool mousePressed = Input.GetMouseButtonDown(0);
        bool mouseReleased = Input.GetMouseButtonUp(0);

        // We're dragging the mouse around.
        if (mouseDown)
        {
            // Handle the mouse drag event.
            if (m.pressedInteractable != null)
            {
                // Measured in screen pixels from where the press began.
                Vector3 dragDelta = m.position - m.pressPosition;

                bool currentlyHovering = m.hoveredInteractable == m.pressedInteractable;
                bool wasHovering = m.lastHoveredInteractable == m.pressedInteractable;

                if (currentlyHovering)
                {
                    // If this is our first drag in 2 frames, accept the press.
                    if (!wasHovering)
                    {
                        // Moving back onto the pressed item re-presses it, after it was released
                        // without a click on the way out.
                        s.Press(m.pressedInteractable, true, false);
                        m.pressedInteractable.DragEnter(s.playerIndex);
                    }

                    // We have not dragged far enough to begin a full drag.
                    if (!m.isDragging && dragDelta.sqrMagnitude > 16f)
                    {
                        m.isDragging = true;

                        // Tell the interactible that a drag is starting.
                        m.pressedInteractable.DragEnter(s.playerIndex);
                    }

                    if (m.isDragging)
                    {
                        // Handle the drag start, over and drag events.
                        m.pressedInteractable.DragOver(dragDelta, s.playerIndex);
                        m.pressedInteractable.Drag(dragDelta, s.playerIndex);
                    }
                }
                else
                {
                    bool tookAClickRelease = false;

                    // We would have had a press event the frame before this point.
                    // We don't care about this case, because it means that we're dragging the mouse at speed.
                    if (wasHovering)
                    {
                        // Leaving the item releases it with allowClick false, so dragging off an
                        // item cancels its click.
                        s.Press(m.pressedInteractable, false, true, false);

                        // We had not yet begun a full drag, but that's okay.
                        // We only take a click release if we were dragging at slow enough to not trigger a drag.
                        if (!m.isDragging)
                        {
                            // A press that leaves before reaching the 4 pixel threshold still gets
                            // a complete DragEnter, DragOver, Drag and DragExit sequence in one
                            // frame, and isDragging is set so it is not repeated.
                            tookAClickRelease = true;
                            m.isDragging = true;
                            m.pressedInteractable.DragEnter(s.playerIndex);
                            m.pressedInteractable.DragOver(dragDelta, s.playerIndex);
                            m.pressedInteractable.Drag(dragDelta, s.playerIndex);
                            m.pressedInteractable.DragExit(s.playerIndex);
                        }
                    }

                    // If we are dragging and missed the end of the box, deliver a final drag event.
                    if (m.isDragging && !tookAClickRelease)
                    {
                        m.pressedInteractable.Drag(dragDelta, s.playerIndex);
                    }
                }
            }
        }
        // We're hovering over an interactable. Start handling selecting and hovering events.
        else if (m.hoveredInteractable != null && m.deltaPosition != Vector2.zero && m.hoveredInteractable.AllowSelection(s.playerIndex))
        {
            // Hover waits until 0.35 s after the last selection change, so keyboard or joystick
            // navigation is not undone at once by a resting mouse.
            if (Time.unscaledTime - m.lastSelectionChangeTime > 0.350f)
            {
                s.SetSelection(m.hoveredInteractable);

                m.lastSelectionChangeTime = 0f;
            }
        }

        // Starting a mouse press: initiate all the state changes.
        if (mousePressed)
        {
            // Processed after the held-button block. On the press frame the previous press was
            // already cleared on release, so drag handling starts on the next frame.
            m.pressedInteractable = m.hoveredInteractable;
            m.pressedCollider = m.hoveredCollider;
            m.pressPosition = m.position;
            m.isDragging = false;

            if (m.pressedInteractable != null)
            {
                s.SetSelection(m.pressedInteractable);
                s.Press(m.pressedInteractable, true, false);
            }
        }

        // Ending a press: initiate all the state changes.
        if (mouseReleased)
        {
            if (m.pressedInteractable != null)
            {
                bool isHoveringWhenReleased = m.hoveredInteractable == m.pressedInteractable;

                // Releasing outside the pressed item sends no release here; the drag-out path
                // already did that.
                if (isHoveringWhenReleased)
                {
                    s.Press(m.pressedInteractable, false, true);
                }
            }

            // All press state is reset even when nothing was pressed, and whatever is under the
            // cursor is then selected.
            m.pressedInteractable = null;
            m.pressedCollider = null;
            m.pressPosition = Vector2.zero;
            m.isDragging = false;

            if (m.hoveredInteractable != null)
            {
                s.SetSelection(m.hoveredInteractable);
            }
        }
    }
}
