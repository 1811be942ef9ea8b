using System;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityInput = UnityEngine.Input;

namespace BradaNo.Tools.Input.Unity {
    /**
     * A wrapper to UnityEngine.Axis that provides easy ways of Inverting and giving a DeadZone.
     * Sensitivity and Invert are derived from the settings and a unity axis.
     */
    public class Axis : IAxis {

        /* see https://docs.unity3d.com/Manual/ConventionalGameInput.html for explanation (paragraph 13/14) */
        /* 0.25 is the default dead zone for axes */
        public const float DefaultStickDeadZone = 0.25f;
        /* .5 is the deadzone for 2d axes to buttons */
        public const float StickToButtonDeadZone = 0.5f;
        /* 0.1 is the default dead zone for triggers (if they're not using an axis) */
        public const float DefaultTriggerDeadZone = 0.1f;
        /* Mouse senistivity, if it's a mouse axis */
        public const float DefaultMouseSensitivity = 0.02f;

        /*
         * The different axis that are available on Unity.
         */
        public enum Type {
            AxisX = 1,
            AxisY = 2,
            Axis3 = 3,
            Axis4 = 4,
            Axis5 = 5,
            Axis6 = 6,
            Axis7 = 7,
            Axis8 = 8,
            Axis9 = 9,
            Axis10 = 10,
            Axis11 = 11,
            Axis12 = 12,
            Axis13 = 13,
            Axis14 = 14,
            Axis15 = 15,
            Axis16 = 16,
            Axis17 = 17,
            Axis18 = 18,
            Axis19 = 19,
            Axis20 = 20,
            MouseHorizontal = 21,
            MouseVertical = 22,
            MouseScrollwheel = 23
        }

        private bool isBroken = false;
        private readonly bool isPositiveOnly;
        private readonly string inputAxisName;
        private readonly bool useDeadZone;

        /**
         * Create a new Axis.
         * The input axis name determines what this axis is bound to. Use the name by convention.
         * If Invert is true, the Value will be inverted.
         * Sensitivity and DeadZone should be values between 0 and 1.
         * DeadZone will throw a warning if less than or equal to 0, or greater than or equal to 1.
         */
        public Axis(Type input, int? joystickNumber = null, float? deadZone = null, float? sensitivity = null, bool? isPositiveOnly = null, bool? invert = null)
        : this(deadZone, sensitivity, invert, isPositiveOnly) {
            // Unlike the string constructor, a null dead zone here becomes DefaultStickDeadZone
            // (0.25), and mouse or scrollwheel axes always get 0.
            inputAxisName = InputUtility.GetAxisName(input, joystickNumber);
            bool isMouse = input == Type.MouseHorizontal || input == Type.MouseVertical;
            bool isScrollwheel = input == Type.MouseScrollwheel;

            // The mouse default of 0.02 applies only when no sensitivity is given.
            if (!sensitivity.HasValue && isMouse) {
                /* Mouse players around with way smaller values. */
                Sensitivity = DefaultMouseSensitivity;
            }
            if (isScrollwheel) {
                PDLogger.LogWarning("Creating axis with Scrollwheel. This is probably a bug.");
            }
            if (isMouse || isScrollwheel) {
                if (deadZone.HasValue && deadZone.Value != 0) {
                    PDLogger.LogWarning("Attempting to create an axis from the mouse with a non-zero deadzone. The mouse should never have a deadzone. Forcing it to zero.");
                }
                deadZone = 0f;
            }
            DeadZone = deadZone.HasValue ? deadZone.Value : DefaultStickDeadZone;
            // useDeadZone is recomputed because DeadZone was replaced after the private
            // constructor ran.
            useDeadZone = DeadZone != 0f;
        }

        /**
         * Use this if we don't know what the axis or button are
         */
        public Axis(string input = null, float? deadZone = null, float? sensitivity = null, bool? isPositiveOnly = null, bool? invert = null)
        : this(deadZone, sensitivity, invert, isPositiveOnly) {
            // An empty name marks the axis broken. UpdateAxis then never reads Unity and always
            // returns false.
            if (string.IsNullOrEmpty(input)) {
                isBroken = true;
            } else {
                inputAxisName = input;
            }
        }

        /**
         * Create a new axis that isn't bound to a name yet.
         */
        private Axis(float? deadZone, float? sensitivity, bool? invert, bool? isPositiveOnly) {
            if (deadZone != null) {
                // An out-of-range dead zone is replaced with 0, which disables it rather than
                // clamping it.
                if (deadZone.HasValue && deadZone.Value <= 0) {
                    PDLogger.LogWarning("Ignoring deadzone <= 0");
                    deadZone = 0;
                } else if (deadZone.HasValue && deadZone.Value >= 1) {
                    PDLogger.LogWarning("Ignoring deadzone >= 1");
                    deadZone = 0;
                }
            }
            DeadZone = deadZone.HasValue ? deadZone.Value : 0f;
            useDeadZone = DeadZone != 0f;
            Sensitivity = sensitivity.HasValue ? sensitivity.Value : 1f;
            Invert = invert.HasValue ? invert.Value : false;
            this.isPositiveOnly = isPositiveOnly.HasValue ? isPositiveOnly.Value : false;
        }

        /**
         * Get the underlying value.
         */
        public float RawValue { get; private set; }

        /**
         * Get the value as determined by the axis using sensitivity, invert and deadzone.
         */
        public float Value { get; set; }

        public float LastValue { get; private set; }
        public float LastNonZeroValue { get; private set; }

        /**
         * Invert the Unity Axis. Do this for reverse movement, or for reversing joystick.
         */
        public bool Invert { get; set; }

        /**
         * Sensitivity applies a blanket scalarizer for the Unity axis and is between 0 and 1.
         */
        public float Sensitivity { get; private set; }

        /**
         * Values whose magnitude is inside the DeadZone read as zero. Between 0 and 1.
         */
        public float DeadZone { get; private set; }

        /* 
         * Update the axis by calling unity Input with it's input name
         */
        public bool UpdateAxis() {
            if(isBroken) {
                return false;
            }

            // The previous frame's Value is recorded before it is overwritten.
            if (Value != 0f) {
                LastNonZeroValue = Value;
            }
            LastValue = Value;

            RawValue = UnityInput.GetAxis(inputAxisName);
            // Invert is applied before the positive-only clamp. With both set, a raw -0.6 becomes
            // 0.6 and is kept, while a raw 0.6 becomes 0.
            if (Invert) {
                RawValue = -RawValue;
            }
            if (isPositiveOnly) {
                RawValue = Mathf.Max(0f, RawValue);
            }
            if (useDeadZone) {
                ApplyDeadZone();
            }
            Value = Sensitivity * RawValue;

            return Value != 0;
        }

        /**
         * Reset all of the values. This does not change the axis name.
         */
        public void Reset() {
            // Invert, sensitivity, dead zone and the axis name are kept; only the read values are
            // cleared.
            RawValue = 0;
            Value = 0;
            LastValue = 0;
            LastNonZeroValue = 0;
        }

        /**
         * Convert this axis to a binding for serializing on disk
         */
        public InputBinding ToBinding() {
            // The action is left null, and only the input name and invert are recorded.
            // Sensitivity and dead zone are not saved.
            string axisName = InputUtility.ToAnyJoystickAxis(inputAxisName);
            bool invert = Invert;
            return new InputBinding(null, axisName, null, invert);
        }

        /*
         * Apply the deadzone so that the range goes from -1 to 1 using all of the input.
         * Values inside of the deadzone equal 0.
         */
        private void ApplyDeadZone() {
            // Example with DeadZone 0.25: 0.4 becomes 0.15 / 0.75 = 0.2, -1 becomes -0.75 / 0.75 =
            // -1, and 0.2 becomes 0.
            if (RawValue < -DeadZone) {
                RawValue += DeadZone;
            } else if (RawValue > DeadZone) {
                RawValue -= DeadZone;
            } else {
                RawValue = 0;
                return;
            }
            RawValue = Mathf.Clamp(RawValue / (1f - DeadZone), -1f, 1f);
        }
    }
}
