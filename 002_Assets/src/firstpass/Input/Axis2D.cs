/*
 * Combines two single axes into a stick-style 2D input with an optional radial dead zone. The
 * constructor settles the dead zone once. It uses either an explicit argument or the larger of the
 * two axes' own dead zones, and turns it off when either axis has a sensitivity other than 1. Each
 * Update2dAxis call updates both axes, rewrites their Values through ApplyDeadZone when the dead
 * zone is on, and then computes Magnitude from the final Values.
 */
using UnityEngine;
using BradaNo.Tools.Logging;

namespace BradaNo.Tools.Input {
    public class Axis2D {
        public const float DefaultDeadZone = 0.15f;
        public IAxis Horizontal { get; private set; }
        public IAxis Vertical { get; private set; }
        public float Magnitude { get; private set; }

        private readonly bool useDeadZone;
        private readonly float deadZone;

        public Axis2D(IAxis axisHorizontal, IAxis axisVertical, float? deadZone = null) {
            if(axisHorizontal == null) {
                axisHorizontal = new Unity.Axis();
                Debug.LogWarning("AxisHorizontal is null. No input will be received.");
            }

            Horizontal = axisHorizontal;

            if (axisVertical == null) {
                axisVertical = new Unity.Axis();
                Debug.LogWarning("AxisVertical is null. No input will be received.");
            }
            Vertical = axisVertical;

            // An out-of-range explicit value returns from the constructor before the fields are
            // assigned, so deadZone stays 0 and useDeadZone stays false.
            if (deadZone.HasValue) {
                // we're explicitly passing one, so check it's valid.
                if (deadZone < 0) {
                    PDLogger.LogWarning("Ignoring deadzone < 0");
                    return;
                }
                if (deadZone >= 1) {
                    PDLogger.LogWarning("Ignoring deadzone >= 1");
                    return;
                }
            } else {
                // use the maximum deadzone of both axes
                deadZone = Mathf.Max(axisHorizontal.DeadZone, axisVertical.DeadZone);
            }

            this.deadZone = deadZone.HasValue ? deadZone.Value : 0f;
            this.useDeadZone = this.deadZone != 0;

            if (useDeadZone) {
                if (axisHorizontal.Sensitivity != 1 || axisVertical.Sensitivity != 1) {
                    PDLogger.LogWarning("You should not use axes with sensitivity != 1 in " + typeof(Axis2D) + ". This will screw up the deadzone calculation. Disabling deadzone.");
                    this.deadZone = 0f;
                    this.useDeadZone = false;
                }
            }
        }

        public bool Update2dAxis() {
            bool result = false;
            // Using |= rather than || means the vertical axis is still updated when the horizontal
            // one already returned true.
            result |= Horizontal.UpdateAxis();
            result |= Vertical.UpdateAxis();

            if (useDeadZone) {
                ApplyDeadZone();
            }

            // Overwrites the Magnitude set inside ApplyDeadZone, but yields the same number
            // because both Values were scaled by one common factor.
            Magnitude = Mathf.Sqrt( Horizontal.Value * Horizontal.Value + Vertical.Value * Vertical.Value );
            return result;
        }

        public void Reset() {
            Magnitude = 0f;
            Horizontal.Reset();
            Vertical.Reset();
        }

        public InputBinding ToBinding() {
            InputBinding horizontalBinding = Horizontal.ToBinding();
            InputBinding verticalBinding = Vertical.ToBinding();

            InputBinding result = horizontalBinding;
            result.negativeInput = verticalBinding.input;
            result.negativeInvert = verticalBinding.invert;
            return result;
        }


        /// <summary>
        /// Maps the raw vector's length from [deadZone, 1] onto [0, 1] and keeps its direction.
        /// Example with deadZone 0.2 and raw (0.6, 0): length 0.6 maps to (0.6 - 0.2) / 0.8 = 0.5,
        /// the factor becomes 0.5 / 0.6, and Horizontal.Value ends at 0.5.
        /// </summary>
        private void ApplyDeadZone() {
            float normalisedInputMagnitude = Mathf.Sqrt(Horizontal.RawValue * Horizontal.RawValue + Vertical.RawValue * Vertical.RawValue);

            if (normalisedInputMagnitude > deadZone) {
                Magnitude = (normalisedInputMagnitude - deadZone) / (1 - deadZone);
                if (Magnitude > 1) {
                    Magnitude = 1;
                }
            } else {
                Magnitude = 0;
            }

            // Turns the target length into a per-component factor. Magnitude is above 0 only when
            // the raw length exceeds the non-negative dead zone, so this division never divides by
            // zero.
            if (Magnitude > 0f) {
                Magnitude /= normalisedInputMagnitude;
            }

            Horizontal.Value = Magnitude * Horizontal.RawValue;
            Vertical.Value = Magnitude * Vertical.RawValue;
        }
    }
}
