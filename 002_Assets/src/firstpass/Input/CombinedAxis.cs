/*
 * Merges several axes into one whose values come from whichever child has the largest absolute
 * value. The constructor replaces a null or empty list with a single Unity.Axis. It also flattens
 * nested CombinedAxis children one level, which is enough because each nested one was already
 * flattened when it was built. The flattened array refers to the same child objects. UpdateAxis
 * updates every child and picks each of the four values separately.
 */
using UnityEngine;

namespace BradaNo.Tools.Input {
    public partial class CombinedAxis : IAxis {
        public float RawValue { get; private set; }
        public float Value { get; set; }
        public float LastValue { get; private set; }
        public float LastNonZeroValue { get; private set; }
        public bool Invert { get; set; }
        public float Sensitivity { get; private set; }
        public float DeadZone { get; private set; }

        private readonly IAxis[] axes;

        public CombinedAxis(params IAxis[] axes) {
            if (axes == null) {
                axes = new Unity.Axis[] { new Unity.Axis() };
                Debug.LogWarning("Axes array is null. No input will be received.");
            } else if (axes.Length == 0) {
                axes = new Unity.Axis[] { new Unity.Axis() };
                Debug.LogWarning("Axes array is empty. No input will be received.");
            } else if (axes.Length == 1) {
                Debug.LogWarning("Axes only contains a single axis. This is pointless.");
            }

            // Example: (a, Combined(b, c), d) counts 4 against 3 entries, so a new array [a, b, c,
            // d] is built; with no nested combinations the input array is kept as is.
            int flattenedLength = 0;
            for (int i = 0; i < axes.Length; i++) {
                CombinedAxis combined = axes[i] as CombinedAxis;
                if (combined != null) {
                    flattenedLength += combined.axes.Length;
                } else {
                    flattenedLength++;
                }
            }

            if (flattenedLength != axes.Length) {
                int index = 0;
                IAxis[] flattenedAxes = new IAxis[flattenedLength];
                for (int i = 0; i < axes.Length; i++) {
                    CombinedAxis combined = axes[i] as CombinedAxis;
                    if (combined != null) {
                        for (int j = 0; j < combined.axes.Length; j++) {
                            flattenedAxes[index++] = combined.axes[j];
                        }
                    } else {
                        flattenedAxes[index++] = axes[i];
                    }
                }
                axes = flattenedAxes;
            }

            this.axes = axes;
        }

        /// <summary>
        /// All four values are reset to 0 before the loop, so each one reflects only the children's
        /// state on this call.
        /// </summary>
        public bool UpdateAxis() {
            RawValue = 0f;
            Value = 0f;
            LastValue = 0f;
            LastNonZeroValue = 0f;
            for (int i = 0; i < axes.Length; i++) {
                axes[i].UpdateAxis();

                RawValue = MaxMagnitude(RawValue, axes[i].RawValue);
                Value = MaxMagnitude(Value, axes[i].Value);
                LastValue = MaxMagnitude(LastValue, axes[i].LastValue);
                LastNonZeroValue = MaxMagnitude(LastNonZeroValue, axes[i].LastNonZeroValue);
            }

            return Value != 0;
        }

        public void Reset() {
            RawValue = 0f;
            Value = 0f;
            LastValue = 0f;
            LastNonZeroValue = 0f;
            for (int i = 0; i < axes.Length; i++) {
                axes[i].Reset();
            }
        }

        /// <summary>
        /// Ties keep the earlier value because the comparison is strict: for 0.7 then -0.7 the
        /// result is 0.7, and for 0.3 then -0.7 it is -0.7.
        /// </summary>
        private float MaxMagnitude(float a, float b) {
            return Mathf.Abs(b) > Mathf.Abs(a) ? b : a;
        }
    
        /// <summary>
        /// Only the first child's binding is reported.
        /// </summary>
        public InputBinding ToBinding() {
            return axes[0].ToBinding();
        }
    }
}
