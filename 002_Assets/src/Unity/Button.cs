using System;
using UnityEngine;
using UnityInput = UnityEngine.Input;

namespace BradaNo.Tools.Input.Unity {

    /**
     * A wrapper to UnityEngine.Input for buttons. The button state updates once per frame.
     * Pressed/Released pattern matches GetKeyDown/GetKeyUp.
     */
    public class Button : IButton {
        private readonly KeyCode keyCode;

        /*
         * Create a new Button giving the optional KeyCode.
         */
        public Button(KeyCode? keyCode = null, int? joystickNumber = null) {
            // With no key, the button stays at KeyCode.None, and UpdateButton leaves every state
            // false.
            this.keyCode = keyCode.HasValue ? keyCode.Value : KeyCode.None;
            
            // Only keys in any-joystick form are narrowed to a specific joystick; other keys are
            // kept as given.
            if (joystickNumber != null && InputUtility.IsAnyJoystickKey(this.keyCode)) {
                this.keyCode = InputUtility.ToSpecificJoystickKey(this.keyCode, joystickNumber.Value);
            }
        }

        public bool Pressed { get; private set; }
        public bool Released { get; private set; }
        public bool IsDown { get; private set; }

        /**
         * Update all of the values based on unity input.
         */
        public bool UpdateButton() {
            if (keyCode == KeyCode.None) {
                return false;
            }

            Pressed = UnityInput.GetKeyDown(keyCode);
            Released = UnityInput.GetKeyUp(keyCode);
            IsDown = UnityInput.GetKey(keyCode);
            // Only a fresh press counts as input, so holding the button does not set AnyButton or
            // AnyInput.
            return Pressed;
        }

        /* 
         * Resets all of the states to false. This is necessary after displaying a window wheere the
         * button that opened that window is still held down.
         */
        public void Reset() {
            Pressed = false;
            Released = false;
            IsDown = false;
        }

        public InputBinding ToBinding() {
            // The key is widened back to any-joystick form, so saved bindings are not tied to a
            // joystick number.
            KeyCode keyToBind = InputUtility.ToAnyJoystickKey(keyCode);
            return new InputBinding(null, keyToBind);
        }
    }

    /**
     * A wrapper that makes the scrollwheel into a button, where up is pressed, and nothing else is.
     */
    public class ScrollwheelButton : IButton {
        private readonly bool invert;
        private readonly string axisName;

        public ScrollwheelButton(bool invert = false) {
            this.invert = invert;
            axisName = InputUtility.GetAxisName(Axis.Type.MouseScrollwheel);
        }


        public bool Pressed { get; private set; }
        public bool Released { get; private set; }
        public bool IsDown { get; private set; }


        public bool UpdateButton() {
            float axisValue = UnityInput.GetAxis(axisName);
            if (invert) {
                axisValue = -axisValue;
            }
            // A scroll tick is pressed and released in the same frame. IsDown is never set, so it
            // always reads false.
            Pressed = axisValue > 0;
            Released = Pressed;
            return Pressed;
        }

        public void Reset() {
            Pressed = false;
            Released = false;
        }

        public InputBinding ToBinding() {
            bool invert = this.invert;
            // The enum is stored by its ToString name, as with any other input.
            return new InputBinding(null, Axis.Type.MouseScrollwheel, null, invert);
        }
    }
}
