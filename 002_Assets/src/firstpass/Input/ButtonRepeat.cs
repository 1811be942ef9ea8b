/*
 * Wraps a button and, while it is held, adds synthetic Pressed and Released pulses, timed on the
 * unscaled clock. The first pulse comes when the hold begins, the next after the start delay, and
 * then one per repeat interval.
 */
using UnityEngine;

namespace BradaNo.Tools.Input {
    public class ButtonRepeat : IButton {
        public const float DefaultRepeatStartDelay = 0.25f;
        public const float DefaultRepeatRate = 40f;
        public bool Pressed { get; private set; }
        public bool Released { get; private set; }
        public bool IsDown { get; private set; }

        public readonly IButton button;
        private readonly float repeatStartDelay;
        private readonly float repeatDelay;

        private float timeOfLastPress;

        public ButtonRepeat(IButton button, float repeatStartDelay = DefaultRepeatStartDelay, float repeatRate = DefaultRepeatRate) {
            if(button == null) {
                button = new Unity.Button();
                Debug.LogWarning("Provided axis is null. No input will be received.");
            }
            this.button = button;
            // The default rate of 40 gives a repeat interval of 0.025 s.
            this.repeatDelay = 1f / repeatRate;
            // For a positive rate this is always repeatStartDelay - repeatDelay, because the next
            // pulse is checked at timeOfLastPress + repeatDelay. The defaults give 0.225, so the
            // first repeat comes 0.25 s after the hold starts.
            this.repeatStartDelay = Mathf.Min(repeatStartDelay, repeatStartDelay - repeatDelay);
        }

        public bool UpdateButton() {
            button.UpdateButton();

            Pressed = button.Pressed;
            Released = button.Released;
            IsDown = button.IsDown;

            if (button.IsDown) {
                if (Time.unscaledTime >= timeOfLastPress + repeatDelay) {
                    Pressed = true;
                    Released = true;
                    // A negative timestamp marks the first pulse of a hold; storing a future time
                    // here postpones the next pulse by the start delay.
                    if (timeOfLastPress < 0) {
                        timeOfLastPress = Time.unscaledTime + repeatStartDelay;
                    } else {
                        timeOfLastPress = Time.unscaledTime;
                    }
                }
            } else {
                timeOfLastPress = -repeatDelay;
            }

            return Pressed;
        }

        public void Reset() {
            button.Reset();
            Pressed = false;
            Released = false;
            IsDown = false;
            timeOfLastPress = -repeatDelay;
        }

        public InputBinding ToBinding() {
            return button.ToBinding();
        }
    }
}
