/*
 * Reads a Unity trigger axis whose raw reading runs from -1 when released to 1 when fully pulled,
 * and rescales it to 0 to 1, optionally with a dead zone, before multiplying by Sensitivity. Until
 * the first non-zero reading it reports no input, because a raw 0 would otherwise map to half
 * pressed.
 */
using System;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input.Unity;
using UnityInput = UnityEngine.Input;
using UnityEngine;

namespace BradaNo.Tools.Input.OSX {
    public class Trigger : IAxis {
        private readonly string inputAxisName;
        private readonly bool useDeadZone;
        private readonly float deadZone;

        private bool hasBeenTouched;

        public Trigger(Axis.Type input, int? joystickNumber = null, float? deadZone = null, float? sensitivity = null, bool? invert = null) {
            inputAxisName = InputUtility.GetAxisName(input, joystickNumber);
            Sensitivity = sensitivity.HasValue ? sensitivity.Value : 1f;
            Invert = invert.HasValue ? invert.Value : false;
            // A dead zone below 0 or at least 1 is logged and the constructor returns early. That
            // leaves useDeadZone false and the deadZone field at 0, so the trigger uses the plain
            // rescale.
            if (deadZone != null) {
                if (deadZone.HasValue && deadZone.Value < 0) {
                    PDLogger.LogWarning("Ignoring deadzone < 0");
                    return;
                }
                if (deadZone.HasValue && deadZone.Value >= 1) {
                    PDLogger.LogWarning("Ignoring deadzone >= 1");
                    return;
                }
            } else {
                /* Default */
                deadZone = 0.25f;
            }
            useDeadZone = deadZone.HasValue && deadZone.Value > 0f;
            this.deadZone = deadZone.Value;
        }

        public float RawValue { get; private set; }
        public float Value { get; set; }
        public float LastValue { get; private set; }
        public float LastNonZeroValue { get; private set; }
        public bool Invert { get; set; }
        public float Sensitivity { get; private set; }
        public float DeadZone { get; private set; }

        /**
         * Update the Axis.
         * On OSX Triggers start at 0, then go to -1 after the first push, and goes to 1 when the value is max.
         */
        public bool UpdateAxis() {
            if (Value != 0f) {
                LastNonZeroValue = Value;
            }
            LastValue = Value;

            RawValue = UnityInput.GetAxis(inputAxisName);
            // Readings are ignored until the trigger first moves away from 0. After that they are
            // trusted until Reset clears the flag.
            if (!hasBeenTouched) {
                if (RawValue == 0f) {
                    /* Trigger has never been pushed, so the value is not meaningful yet */
                    return false;
                } else {
                    hasBeenTouched = true;
                }
            }
            if (Invert) {
                RawValue = -RawValue;
            }
            if (useDeadZone) {
                ApplyDeadZone();
            } else {
                // Without a dead zone the raw range is rescaled linearly: -1 becomes 0, 0 becomes
                // 0.5, and 1 becomes 1.
                RawValue = 0.5f * (RawValue + 1);
            }
            Value = Sensitivity * RawValue;

            return Value != 0;
        }

        public void Reset() {
            RawValue = 0;
            Value = 0;
            LastValue = 0;
            LastNonZeroValue = 0;
            hasBeenTouched = false;
        }

        public InputBinding ToBinding() {
            string axisName = InputUtility.ToAnyJoystickAxis(inputAxisName);
            bool invert = Invert;
            return new InputBinding(null, axisName, null, invert);
        }

        /// <summary>
        /// Rescales to 0 to 1, zeroes anything at or below the dead zone, and stretches the rest to
        /// fill 0 to 1. With deadZone 0.25, a raw 0 gives 0.5, then 0.25 after subtraction, then
        /// 0.25 / 0.75 = 0.333. A raw -1 gives 0.
        /// </summary>
        private void ApplyDeadZone() {  
            RawValue = 0.5f * (RawValue + 1);
            if (RawValue > deadZone) {
                RawValue -= deadZone;
			} else {
                RawValue = 0;
                return;
            }
            RawValue = Mathf.Clamp01(RawValue / (1f - deadZone));
        }
    }
}
