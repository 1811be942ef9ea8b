using UnityEngine;

namespace BradaNo.Tools.Input {
    /// <summary>
    /// An axis driven by a positive and a negative button, with optional time-based ramping toward
    /// +1 or -1.
    /// </summary>
    public class AxisFromButton : IAxis {
        public float RawValue { get; private set; }
        public float Value { get; set; }
        public float LastValue { get; private set; }
        public float LastNonZeroValue { get; private set; }
        /// <summary>
        /// Invert always reads false and the setter only logs, so the negation in UpdateAxis never
        /// runs.
        /// </summary>
        public bool Invert { get { return false; } set { Debug.LogWarning("Invert.Set is unsupported on AxisFromButton. Jordan should remove this from the interface altogether."); } }
        public float Sensitivity { get; private set; }
        public float DeadZone { get; private set; }

        public const float DefaultSmoothingTime = 0.35f;

        private readonly IButton buttonPositive;
        private readonly IButton buttonNegative;
        private readonly float smoothingTime;
        private readonly bool noSmoothingOnRelease;
        private readonly float smoothingExponent;
        private readonly bool snap;

        private float lastSmoothingUpdateMoment;
        private float durationOfPress;

        /// <summary>
        /// Create a new axis based off two buttons.
        /// </summary>
        /// <param name="sensitivity">Sensitivity with which output value is scaled.</param>
        /// <param name="smoothingTime">Smoothing time (if greater than zero) makes the axis not immediately reach its extremes (+-1) but gradually increase. This introduces artificial lag but is a way to handle inputs you cannot control (e.g. mobile tilt sensor).</param>
        /// <param name="smoothingExponent">Smoothing exponent defines the shape of the line that describes axis' value over smoothing time. E.g. exponent = 2 means the graph can be described as f(x) = x^2; n = 3 is f(x) = x^3. Defaults to 1.</param>
        /// <param name="snap">
        /// <para>Defines what happens when axis changes direction (from descending to ascending value or vice versa), with smoothing on (!= 0).</para>
        /// <para>True [default] means the value will immediately drop to 0 and begin ascending. False means the value will come down to zero smoothly. If, over optional lifetime of a button, device detects a direction change, it will continue smoothing nevertheless.</para>
        /// </param>
        /// <param name="ifSmoothingNoSmoothingOnRelease">If smoothing is on (!= 0), this defines what happens when you release a button associated with this axis.
        /// <para>If off [default] value will decrease according to smoothing rules.</para>
        /// <para>If on, value will drop to 0 immediately.</para>
        /// </param>
        public AxisFromButton(IButton buttonPositive, IButton buttonNegative, float? sensitivity = null, float? smoothingTime = null, float? smoothingExponent = null, bool? snap = null, bool? ifSmoothingNoSmoothingOnRelease = null) {
            if (buttonPositive == null) {
                buttonPositive = new Unity.Button();
                Debug.LogWarning("ButtonPositive is null. No input will be received.");
            }
            this.buttonPositive = buttonPositive;

            if (buttonNegative == null) {
                buttonNegative = new Unity.Button();
                Debug.LogWarning("ButtonNegative is null. No input will be received.");
            }
            this.buttonNegative = buttonNegative;

            this.Sensitivity = sensitivity.HasValue ? sensitivity.Value : 1;

            // A negative smoothing time becomes 0, which turns smoothing off.
            if (smoothingTime.HasValue && smoothingTime.Value < 0) {
                Debug.LogError("You cannot specifiy a negative smoothing value (" + smoothingTime + "). Defaulting to 0.");
                smoothingTime = 0;
            }
            // Leaving the smoothing time null gives the 0.35 s default, so smoothing is on unless
            // 0 is passed explicitly.
            this.smoothingTime = smoothingTime.HasValue ? smoothingTime.Value : DefaultSmoothingTime;

            // A non-positive exponent falls back to 1, which gives a linear ramp.
            if (smoothingExponent.HasValue && smoothingExponent.Value <= 0) {
                Debug.LogError("You cannot specify a smoothing exponent <= 0 (" + smoothingExponent + "). Defaulting to 2.");
                smoothingExponent = 1;
            }
            this.smoothingExponent = smoothingExponent.HasValue ? smoothingExponent.Value : 1;

            this.snap = snap.HasValue ? snap.Value : true;

            this.noSmoothingOnRelease = ifSmoothingNoSmoothingOnRelease.HasValue ? ifSmoothingNoSmoothingOnRelease.Value : false;
        }

        public bool UpdateAxis() {
            buttonPositive.UpdateButton();
            buttonNegative.UpdateButton();

            // LastValue is taken before recomputing, so it holds the previous update's output.
            LastValue = Value;
            if (Value != 0) {
                LastNonZeroValue = Value;
            }
            
            // calc rawValue
            float resultNoSmoothing = (buttonPositive.IsDown ? 1 : 0) - (buttonNegative.IsDown ? 1 : 0);
            if (smoothingTime != 0) {
                float currentTime = Time.realtimeSinceStartup;           // realtimeSinceStartup is unaffected by Time.scale
                // lastSmoothingUpdateMoment starts at 0, so the first delta spans all time since
                // startup; the clamp below caps its effect at smoothingTime.
                float timeDelta = currentTime - lastSmoothingUpdateMoment;
                lastSmoothingUpdateMoment = currentTime;

                // When release should not be smoothed and neither button is down, the block is
                // skipped and the raw 0 passes straight through.
                if (!(noSmoothingOnRelease && resultNoSmoothing == 0)) {
                    //  while doing smoothing during ascending, when user presses the second button,
                    // we reset duration. E.g. user presses and holds the right button, the value
                    // slowly goes up, but then he presses the left button too. This causes value
                    // drop to 0 and then descent.
                    if (buttonPositive.Pressed && (Value == 0 || (snap && Value < 0)) ||
                        buttonNegative.Pressed && (Value == 0 || (snap && Value > 0))) {
                        durationOfPress = 0;
                    }

                    // sign of the result determines what we'll do with duration; moreover, precalc the resulting value output
                    if (resultNoSmoothing == 0) {
                        resultNoSmoothing = System.Math.Sign(Value);
                        durationOfPress -= timeDelta;
                    } else {
                        durationOfPress += timeDelta;
                    }

                    // clamping
                    durationOfPress = Mathf.Clamp(durationOfPress, 0, smoothingTime);

                    // Example: smoothingTime 0.35 s, held 0.175 s, exponent 2 gives 0.5^2 = 0.25;
                    // the sign is restored because Pow receives the absolute value.
                    resultNoSmoothing *= durationOfPress / smoothingTime;
                    resultNoSmoothing = Mathf.Sign(resultNoSmoothing) * Mathf.Pow(Mathf.Abs(resultNoSmoothing), smoothingExponent);
                }
            }

            RawValue = resultNoSmoothing;

            if (Invert) {
                RawValue = -RawValue;
            }

            Value = Sensitivity * RawValue;

            return Value != 0;
        }

        public void Reset() {
            RawValue = 0;
            Value = 0;
            LastValue = 0;
            LastNonZeroValue = 0;
            buttonPositive.Reset();
            buttonNegative.Reset();
        }


        /// <summary>
        /// The positive button is required. A null negative button is accepted only when the
        /// binding has no negative input, and the constructor then substitutes an empty button.
        /// </summary>
        public static IAxis FromBinding(InputBinding binding, System.Func<InputBinding, IButton> createButtonWithBinding) {
            InputBinding bindingpos = binding;
            IButton buttonPos = createButtonWithBinding(bindingpos);
            if (buttonPos == null) {
                return null;
            }
            
            // Only the action and negative input carry over into the negative binding; every flag
            // is false.
            InputBinding bindingNeg = new InputBinding(binding.action, binding.negativeInput, null, false, false, false);
            IButton buttonNeg = createButtonWithBinding(bindingNeg);
            if (buttonNeg == null && !string.IsNullOrEmpty(bindingNeg.input)) {
                return null;
            }

            return new AxisFromButton(buttonPos, buttonNeg);
        }

        public InputBinding ToBinding() {
            InputBinding positive = buttonPositive.ToBinding();
            InputBinding negative = buttonNegative.ToBinding();

            InputBinding result = positive;
            result.negativeInput = negative.input;
            result.negativeInvert = negative.invert;
            return result;
        }
    }
}
