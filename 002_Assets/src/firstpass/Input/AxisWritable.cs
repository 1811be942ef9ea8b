/*
 * Holds an axis value that outside code writes directly; RawValue is an alias of Value, and there
 * is no dead zone or inversion.
 */
using UnityEngine;

namespace BradaNo.Tools.Input {
    /// <summary>
    /// Provides a simple mean of setting a value for the axis externally.
    /// </summary>
    public partial class AxisWritable : IAxis {
        public float Value { get; set; }
        public float LastValue { get; set; }
        public float LastNonZeroValue { get; set; }
        public float Sensitivity { get; private set; }
        public float DeadZone { get; private set; }
        public float RawValue { get { return this.Value; } set { this.Value = value; } }
        public bool Invert { get { return false; } set { Debug.LogError("You shouldn't be trying to invert a " + typeof(AxisWritable)); } }

        public AxisWritable(float sensitivity = 1) {
            Sensitivity = 1;
        }

        /// <summary>
        /// Copies the current Value into LastValue, and into LastNonZeroValue when it is non-zero,
        /// so after this call LastValue equals Value until the next write.
        /// </summary>
        public bool UpdateAxis() {
            if (Value != 0) {
                LastNonZeroValue = Value;
            }
            LastValue = Value;
            return Value != 0;
        }

        public void Reset() {
            Value = 0;
            LastValue = 0;
            LastNonZeroValue = 0;
        }
    
        /// <summary>
        /// Returns a default-constructed binding rather than describing any input.
        /// </summary>
        public InputBinding ToBinding() {
            return new InputBinding();
        }
    }
}
