/*
 * Turns an axis into a button with hysteresis on its non-negative side. The button goes down as
 * the value rises, and goes up when the value falls more than resetThreshold below its peak or
 * reaches zero. Negative values leave IsDown and the tracked extremes untouched, though Pressed
 * and Released are still cleared on each call.
 */
using System;
using UnityEngine;

namespace BradaNo.Tools.Input {
    public class ButtonFromAxis : IButton {
        public const float DefaultResetThreshold = 0.1f;
        public bool Pressed { get; private set; }
        public bool Released { get; private set; }
        public bool IsDown { get; private set; }

        private readonly IAxis axis;
        private readonly float resetThreshold;
        private float highestValueDuringPress;
        private float lowestValueSincePress;
        
        public ButtonFromAxis(IAxis axis, float resetThreshold = DefaultResetThreshold) {
            if (axis == null) {
                axis = new Unity.Axis();
                Debug.LogWarning("Provided axis is null. No input will be received.");
            }
            this.axis = axis;
            this.resetThreshold = resetThreshold;
        }

        public bool UpdateButton() {
            axis.UpdateAxis();
            Pressed = false;
            Released = false;
            float axisValue = axis.Value;
            if (axisValue >= 0) {
                if (!IsDown) {
                    lowestValueSincePress = Mathf.Min(axisValue, lowestValueSincePress);
                    // Example with threshold 0.1: from rest the peak is 0, so any positive value
                    // presses. After a release at 0.65 from a peak of 0.8, the low is 0.65, and
                    // the button presses again when the value climbs back to about 0.75.
                    if (axisValue >= lowestValueSincePress + resetThreshold || axisValue > highestValueDuringPress) {
                        Pressed = true;
                        IsDown = true;
                        highestValueDuringPress = axisValue;
                    }
                } else {
                    highestValueDuringPress = Mathf.Max(axisValue, highestValueDuringPress);
                    if (axisValue == 0 || axisValue < highestValueDuringPress - resetThreshold) {
                        Released = true;
                        IsDown = false;
                        lowestValueSincePress = axisValue;
                    }
                }

                // Returning to zero clears the peak, so the next press is judged from scratch.
                if (axisValue == 0) {
                    highestValueDuringPress = 0f;
                }
            }

            return Pressed;
        }

        public void Reset() {
            Pressed = false;
            Released = false;
            IsDown = false;
            axis.Reset();
        }

        /// <summary>
        /// Returns null when the factory cannot build an axis for the binding.
        /// </summary>
        public static IButton FromBinding(InputBinding binding, Func<InputBinding, IAxis> createAxisWithBinding) {
            IAxis axis = createAxisWithBinding(binding);
            if (axis == null) {
                return null;
            }
            return new ButtonFromAxis(axis, DefaultResetThreshold);
        }

        public InputBinding ToBinding() {
            InputBinding result = axis.ToBinding();
            return result;
        }
    }
}
