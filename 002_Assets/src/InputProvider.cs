/*
 * An abstract provider that turns InputBinding records into live button, axis and 2D-axis objects,
 * installs them on its InputActions through each description's Set delegate, and polls them every
 * frame. Remap fills the three lists and must run before UpdateInputProvider or Reset do anything.
 * It reads InputActions.Descriptions, so InputActions has to be assigned first. Subclasses supply
 * the platform part: CreateButtonWithBinding and CreateAxisWithBinding turn one binding into a
 * device object, and GetDisplayInfoInternal describes bindings that are not standard joystick
 * keys. The bindings array stored by Remap is what GetDisplayInfo(string) later searches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools.Logging;

namespace BradaNo.Tools.Input {

    /**
     * Intended to be a persistent object. Calling Remap will clear and replace each list of objects.
     */
    public abstract class InputProvider {
        /* The original bindings. This might be a sparse array. */
        protected InputBinding[] bindings;
        /* Abstract method to create button */
        protected abstract IButton CreateButtonWithBinding(InputBinding binding, InputActionDescription description);
        /* Abstract method to create axis */
        protected abstract IAxis CreateAxisWithBinding(InputBinding binding, InputActionDescription description);
        /* Storage for buttons */
        protected List<IButton> buttons = new List<IButton>();
        /* Storage for axes */
        protected List<IAxis> axes = new List<IAxis>();
        /* Storage for 2d axes */
        protected List<Axis2D> axes2D = new List<Axis2D>(); 

        /// <summary>
        /// Has a protected setter. A subclass must assign it before calling Remap, which both reads
        /// its Descriptions and writes each action through it.
        /// </summary>
        public InputActions InputActions { get; protected set; }

        /// <summary>
        /// AnyInput and AnyButton are recomputed by UpdateInputProvider. IsConnected is not
        /// assigned in this class, so it stays false unless a subclass sets it.
        /// </summary>
        public virtual bool AnyInput { get; protected set; }
        public virtual bool AnyButton { get; protected set; }
        public virtual bool IsConnected { get; protected set; }

        /**
         * Update all of the input. This should be a complete wipe of of the input and not a differential update.
         * If you are checking for changes in inputs, then store them in here.
         * @return: if there was any valid input.
         */
        public virtual bool UpdateInputProvider() {
            // Both flags are cleared first so that they reflect only this call's polling and
            // nothing carries over from the previous frame.
            AnyInput = false;
            AnyButton = false;
            for (int i = 0; i < buttons.Count; i++) {
                IButton button = buttons[i];
                // The right side of a compound |= is always evaluated, so every button is updated
                // even after an earlier one returned true. The button's result goes into
                // AnyButton, and the new AnyButton then goes into AnyInput.
                AnyInput |= AnyButton |= button.UpdateButton();
            }
            for (int i = 0; i < axes.Count; i++) {
                IAxis axis = axes[i];
                // Axes and 2D axes raise only AnyInput, never AnyButton.
                AnyInput |= axis.UpdateAxis();
            }
            for (int i = 0; i < axes2D.Count; i++) {
                Axis2D axis2D = axes2D[i];
                AnyInput |= axis2D.Update2dAxis();
            }

            return AnyInput;
        }

        /**
         * Checks to see if any button has been pressed, even if it's not bound.
         * This shouldn't update the inputs, but just check for a keypress.
         */
        public virtual bool CheckForAnyButtonIncludingUnbound() {
            // The base version never reports a press. A provider that can scan raw devices must
            // override this.
            return false;
        }

        /**
         * Resets all of the buttons and axes.
         * Call this after showing a window to clear on keyholds etc.
         */
        public virtual void Reset() {
            AnyInput = false;

            // Only objects held in the three lists are reset. The disabled placeholders that Remap
            // installs for unbound actions are not in the lists and are never touched here.
            for (int i = 0; i < buttons.Count; i++) {
                IButton button = buttons[i];
                button.Reset();
            }
            for (int i = 0; i < axes.Count; i++) {
                IAxis axis = axes[i];
                axis.Reset();
            }
            for (int i = 0; i < axes2D.Count; i++) {
                Axis2D axis2D = axes2D[i];
                axis2D.Reset();
            }
        }

        /**
         * Enable rumble if possible. Does nothing if the Provider doesn't support rumble.
         */
        public virtual void EnableRumble(float strength, float duration) {

        }

        /**
         * Disable rumble.
         */
        public virtual void DisableRumble() {

        }

        /* 
         * Clean up all native resources.
         */
        public virtual void Teardown() {

        }

        /**
         * Change out the bindings and update the stored values 
         */
        public virtual void Remap(InputBinding[] bindings) {
            // Only the array reference is stored, not a copy. GetDisplayInfo(string) searches
            // whatever array the last Remap received.
            this.bindings = bindings;

            // Remap rebuilds everything from scratch, so objects created by a previous Remap are
            // dropped here.
            buttons.Clear();
            axes.Clear();
            axes2D.Clear();

            ReadOnlyCollection<InputActionDescription> descriptions = InputActions.Descriptions;
            /* Set everything to be disabled */
            for (int i = 0; i < descriptions.Count; i++) {
                InputActionDescription description = descriptions[i];
                // Nulling every action first lets the rest of Remap treat a non-null Get result as
                // "already bound earlier in this same Remap". Both the duplicate checks and the
                // final placeholder pass depend on this.
                description.Set(InputActions, null);
            }

            /* Then bind everything we can find */
            Dictionary<int, IAxis[]> bound2DAxes = new Dictionary<int, IAxis[]>();
            for (int i = 0; i < bindings.Length; i++) {
                InputBinding config = bindings[i];
                // Entries with a null or empty action are skipped. This includes default entries
                // in a sparse array.
                if (!config.IsValid) {
                    continue;
                }
                int foundIndex = -1;
                // This is a linear search with ordinal, case-sensitive string equality, and the
                // first description whose saveKey equals the action wins. For example, the action
                // "Jump" matches only the saveKey "Jump".
                for (int j = 0; j < descriptions.Count; j++) {
                    var t = descriptions[j];
                    if (t.saveKey == config.action) {
                        foundIndex = j;
                        break;
                    }
                }
                // An unknown action is logged and skipped, and the remaining bindings are still
                // processed.
                if (foundIndex == -1) {
                    /* Action not found on our Action's */
                    PDLogger.LogWarningFormat("Failed to bind action '{0}'. Action not found on {1}", config.action, GetType());
                    continue;
                }

                InputActionDescription description = descriptions[foundIndex];
                if (description.inputType == typeof(IButton)) {
                    IButton button = CreateButtonWithBinding(config, description);
                    if (button == null) {
                        /* Issue creating the button */
                        PDLogger.LogErrorFormat("Failed to create button from binding\n{0}", config);
                        continue;
                    }
                    // The double-tap wrapper is applied before combining, so it affects only this
                    // binding's input and not earlier bindings for the same action.
                    if (config.doubleTap) {
                        button = new ButtonDoubleTap(button);
                    }
                    IButton b = (IButton)description.Get(InputActions);
                    // A second binding for the same action wraps both objects in one
                    // CombinedButton. The older object leaves the list, so only the combined
                    // object is stored and polled. Three bindings for "Jump" give
                    // CombinedButton(third, CombinedButton(second, first)).
                    if (b != null) {
                        /* Dupe exists */
                        button = new CombinedButton(button, b);
                        buttons.Remove(b);
                    }
                    description.Set(InputActions, button);

                    buttons.Add(button);
                } else if (description.inputType == typeof(IAxis)) {
                    IAxis axis = CreateAxisWithBinding(config, description);
                    if (axis == null) {
                        /* Issue creating the axis. */
                        PDLogger.LogErrorFormat("Failed to create axis from binding\n{0}", config);
                        continue;
                    }
                    IAxis b = (IAxis)description.Get(InputActions);
                    // Duplicate axes are merged the same way as buttons, with the newest axis
                    // first.
                    if (b != null) {
                        /* Dupe exists */
                        axis = new CombinedAxis(axis, b);
                        axes.Remove(b);
                    }
                    description.Set(InputActions, axis);

                    axes.Add(axis);
                } else if (description.inputType == typeof(Axis2D)) {
                    // The positive half uses the binding's input and invert fields as they are.
                    // The negative half gets a fresh binding built from negativeInput with
                    // negativeInvert as its invert flag and no double tap.
                    InputBinding positive = config; // already has invert set
                    IAxis positiveAxis = CreateAxisWithBinding(positive, description);
                    if (positiveAxis == null) {
                        PDLogger.LogErrorFormat("Failed to create axis from binding\n{0}", config);
                        continue;
                    }
                    bool invertNegative = config.negativeInvert;
                    InputBinding negative = new InputBinding(config.action, config.negativeInput, null, invertNegative);
                    IAxis negativeAxis = CreateAxisWithBinding(negative, description);
                    if (negativeAxis == null) {
                        PDLogger.LogErrorFormat("Failed to create axis from binding\n{0}", config);
                        // If the negative half fails, the positive axis just created is discarded
                        // along with it.
                        continue;
                    }
                    IAxis[] previousAxes;
                    // An Axis2D cannot be nested inside a CombinedAxis. Instead, earlier halves
                    // are kept by description index and combined pairwise: positive with previous
                    // positive, negative with previous negative. The old Axis2D, fetched through
                    // Get, is then taken out of the list.
                    if (bound2DAxes.TryGetValue(foundIndex, out previousAxes)) {
                        /* Dupe exists */
                        positiveAxis = new CombinedAxis(positiveAxis, previousAxes[0]);
                        negativeAxis = new CombinedAxis(negativeAxis, previousAxes[1]);
                        axes2D.Remove((Axis2D)description.Get(InputActions));
                    }
                    // The latest pair is stored so that a third binding for this action combines
                    // on top of the second.
                    bound2DAxes[foundIndex] = new IAxis[] { positiveAxis, negativeAxis };
                    Axis2D axis2D = new Axis2D(positiveAxis, negativeAxis);
                    description.Set(InputActions, axis2D);

                    axes2D.Add(axis2D);
                } else {
                    // This branch is not reached for descriptions made by the
                    // InputActionDescription constructor, since that constructor rejects any other
                    // property type.
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", description.inputType, description.inputType.GetType());
                    continue;
                }
            }

            /* Go through all unchanged actions and set them to their disabled version */
            for (int i = 0; i < descriptions.Count; i++) {
                // Any action still null here had no usable binding. It gets a disabled object so
                // that each action holds something, provided the subclass returns an object for an
                // empty binding. These placeholders are not added to the lists.
                if (descriptions[i].Get(InputActions) == null) {
                    // A default InputBinding has a null action, so IsValid is false and the
                    // subclass is expected to build an inert object from it.
                    InputBinding eternalNoBind = new InputBinding(); /* invalid binding will create a disabled object */
                    if (descriptions[i].inputType == typeof(IButton)) {
                        descriptions[i].Set(InputActions, CreateButtonWithBinding(eternalNoBind, descriptions[i]));
                    } else if (descriptions[i].inputType == typeof(IAxis)) {
                        descriptions[i].Set(InputActions, CreateAxisWithBinding(eternalNoBind, descriptions[i]));
                    } else if (descriptions[i].inputType == typeof(Axis2D)) {
                        descriptions[i].Set(InputActions, new Axis2D(CreateAxisWithBinding(eternalNoBind, descriptions[i]), CreateAxisWithBinding(eternalNoBind, descriptions[i])));
                    } else {
                        PDLogger.LogErrorFormat("Unimplemented {0}: {1}", descriptions[i].inputType.GetType(), descriptions[i].inputType);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the binding for this action in the array stored by the last Remap, then
        /// describes it.
        /// </summary>
        public BindingDisplayInfo GetDisplayInfo(string action) {
            InputBinding binding = InputUtility.FindBinding(action, bindings);
            return GetDisplayInfo(binding);
        }

        public virtual BindingDisplayInfo GetDisplayInfo(InputBinding binding) {
            // An invalid binding yields an info with every field null and isDoubleTap false.
            if (!binding.IsValid) {
                return new BindingDisplayInfo();
            }

            // A is only the initial value needed to pass the variable by ref. The converted key is
            // used only when the call returns true.
            StandardJoystick standardKey = StandardJoystick.A;
            if (InputUtility.ConvertPlatformKeyToStandardKey(ref binding, ref standardKey)) {
                return GetDisplayInfo(standardKey, binding);
            }

            /* Not a standard key */
            return GetDisplayInfoInternal(binding);
        }

        /// <summary>
        /// Maps a standard joystick key to sprite names and overlay text. Face buttons share one
        /// background sprite with a letter as text, d-pad keys use only a sprite, and Start and
        /// Back draw an overlay sprite on the face-button background.
        /// </summary>
        public BindingDisplayInfo GetDisplayInfo(StandardJoystick standardKey, InputBinding binding) {
            BindingDisplayInfo info;
            switch (standardKey) {
                case StandardJoystick.A:
                    info = new BindingDisplayInfo("icon_input_gamepad_facebutton_background", null, "A");
                    break;
                case StandardJoystick.B:
                    info = new BindingDisplayInfo("icon_input_gamepad_facebutton_background", null, "B");
                    break;
                case StandardJoystick.X:
                    info = new BindingDisplayInfo("icon_input_gamepad_facebutton_background", null, "X");
                    break;
                case StandardJoystick.Y:
                    info = new BindingDisplayInfo("icon_input_gamepad_facebutton_background", null, "Y");
                    break;
                case StandardJoystick.RightShoulder:
                    info = new BindingDisplayInfo("icon_input_gamepad_bumper_right", null, "RB");
                    break;
                case StandardJoystick.LeftShoulder:
                    info = new BindingDisplayInfo("icon_input_gamepad_bumper_left", null, "LB");
                    break;
                case StandardJoystick.DPadRight:
                    info = new BindingDisplayInfo("icon_input_gamepad_dpad_right", null, null);
                    break;
                case StandardJoystick.DPadLeft:
                    info = new BindingDisplayInfo("icon_input_gamepad_dpad_left", null, null);
                    break;
                case StandardJoystick.DPadUp:
                    info = new BindingDisplayInfo("icon_input_gamepad_dpad_up", null, null);
                    break;
                case StandardJoystick.DPadDown:
                    info = new BindingDisplayInfo("icon_input_gamepad_dpad_down", null, null);
                    break;
                case StandardJoystick.RightAnalogClick:
                    info = new BindingDisplayInfo("icon_input_gamepad_stick_click", null, "RS");
                    break;
                case StandardJoystick.LeftAnalogClick:
                    info = new BindingDisplayInfo("icon_input_gamepad_stick_click", null, "LS");
                    break;
                case StandardJoystick.Start:
                    info = new BindingDisplayInfo("icon_input_gamepad_facebutton_background", "icon_input_gamepad_menubutton", null);
                    break;
                case StandardJoystick.Back:
                    info = new BindingDisplayInfo("icon_input_gamepad_facebutton_background", "icon_input_gamepad_viewbutton", null);
                    break;
                case StandardJoystick.LeftAnalogX:
                    info = new BindingDisplayInfo("icon_input_gamepad_stick_LeftRight", null, "LS");
                    break;
                case StandardJoystick.LeftAnalogY:
                    info = new BindingDisplayInfo("icon_input_gamepad_stick_UpDown", null, "LS");
                    break;
                case StandardJoystick.RightAnalogX:
                    info = new BindingDisplayInfo("icon_input_gamepad_stick_LeftRight", null, "RS");
                    break;
                case StandardJoystick.RightAnalogY:
                    info = new BindingDisplayInfo("icon_input_gamepad_stick_UpDown", null, "RS");
                    break;
                case StandardJoystick.LeftTrigger:
                    info = new BindingDisplayInfo("icon_input_gamepad_trigger_left", null, "LT");
                    break;
                case StandardJoystick.RightTrigger:
                    info = new BindingDisplayInfo("icon_input_gamepad_trigger_right", null, "RT");
                    break;

                // For an unhandled key, the error message itself is returned as overlayText and
                // isDoubleTap is left false.
                default:
                    string errorMessage = string.Format("Unimplemented {0}: {1}", standardKey.GetType(), standardKey);
                    PDLogger.LogError(errorMessage);
                    return new BindingDisplayInfo(null, null, errorMessage);
            }
            // isDoubleTap is copied once after the switch so that no case has to pass it.
            info.isDoubleTap = binding.doubleTap;
            return info;
        }

        protected virtual BindingDisplayInfo GetDisplayInfoInternal(InputBinding binding) {
            // The base version throws. Any provider whose bindings can fail the standard-key
            // conversion must override this, or GetDisplayInfo throws for those valid bindings.
            throw new NotImplementedException("GetDisplayInfo not implemented on type " + GetType());
        }
    }
}
