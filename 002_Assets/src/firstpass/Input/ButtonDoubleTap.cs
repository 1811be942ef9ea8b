/*
 * Wraps another button and reports a press only on the second of two taps close together in time.
 * A four-state machine advances once per UpdateButton call, driven by the wrapped button's Pressed
 * and Released flags. The second press sets Pressed and IsDown, and the following release sets
 * Released. Timing uses the real-time clock, so time scaling does not stretch the window.
 */
using UnityEngine;
using BradaNo.Tools.Logging;

namespace BradaNo.Tools.Input {
    public class ButtonDoubleTap : IButton {
        public const float DefaultDoubleTapSpeed = 0.5f;
        public bool Pressed { get; private set; }
        public bool Released { get; private set; }
        public bool IsDown { get; private set; }

        private readonly float doubleTapSpeed;
        private readonly IButton button;
        private State state;
        private float timeOfFirstTap;
        private float lastRealtime;
        /// <summary>
        /// Set when the state holds a value the switch does not handle; from then on UpdateButton
        /// and Reset do nothing.
        /// </summary>
        private bool isBroken;

        private enum State {
            Unpressed,
            FirstPress,
            FirstRelease,
            SecondPress,
        }

        public ButtonDoubleTap(IButton button, float doubleTapSpeed = DefaultDoubleTapSpeed) {
            if (button == null) {
                button = new Unity.Button();
                Debug.LogWarning("Provided button is null. No input will be received.");
            }
            this.button = button;
            this.doubleTapSpeed = doubleTapSpeed;
        }

        public bool UpdateButton() {
            if (isBroken) {
                return false;
            }
            button.UpdateButton();

            // Measured from the first tap to the time of the previous UpdateButton call, not to
            // now, so the window check lags one update behind.
            bool isWithinTimeLimit = lastRealtime - timeOfFirstTap <= doubleTapSpeed;

            switch (state) {
                case State.Unpressed:
                    // Released from a finished double tap is cleared one update after it was set.
                    Released = false;
                    if (button.Pressed) {
                        state = State.FirstPress;
                        timeOfFirstTap = Time.realtimeSinceStartup;
                    }
                    break;

                case State.FirstPress:
                    if (button.Released) {
                        state = State.FirstRelease;
                    } else if (!isWithinTimeLimit) {
                        state = State.Unpressed;
                    }
                    break;

                case State.FirstRelease:
                    if (button.Pressed) {
                        if (isWithinTimeLimit) {
                            state = State.SecondPress;
                            Pressed = true;
                            IsDown = true;
                        } else {
                            // A second press that comes too late starts a new attempt, with itself
                            // as the first tap.
                            state = State.FirstPress;
                            timeOfFirstTap = Time.realtimeSinceStartup;
                        }
                    } else if (!isWithinTimeLimit) {
                        state = State.Unpressed;
                    }
                    break;

                // Pressed lasts exactly one update: it is cleared on the update after the second
                // press, while IsDown stays true until release.
                case State.SecondPress:
                    Pressed = false;
                    if (button.Released) {
                        state = State.Unpressed;
                        Released = true;
                        IsDown = false;
                    }
                    break;

                default:
                    // Reset runs before isBroken is set, because Reset returns early once the
                    // button is broken.
                    Reset();
                    isBroken = true;
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", state.GetType(), state);
                    break;
            }

            lastRealtime = Time.realtimeSinceStartup;
            return Pressed;
        }        

        public void Reset() {
            if (isBroken) {
                return;
            }
            Pressed = false;
            Released = false;
            IsDown = false;
            timeOfFirstTap = 0;
            state = State.Unpressed;
            button.Reset();
        }

        public InputBinding ToBinding() {
            InputBinding result = button.ToBinding();
            result.doubleTap = true;
            return result;
        }
    }
}
