/*
 * Pairs a value with an on/off flag, so a setting can keep its value while it is switched off. The
 * generic abstract base holds both public fields. Concrete [Serializable] subclasses fix the type
 * and choose its default, and the non-generic base gives every variant one shared type.
 */
using System;
using UnityEngine;

namespace BradaNo.Tools {
    public abstract class ToggledValue<T> : ToggledValue {
        public bool enabled;
        public T value;

        /// <summary>
        /// This chains with default(T), so a reference T starts null through this path.
        /// ToggledString avoids that by passing "" itself.
        /// </summary>
        public ToggledValue(bool enabled = false) : this(default(T), enabled) {
        }

        public ToggledValue(T value, bool enabled = false) {
            this.value = value;
            this.enabled = enabled;
        }
    }

    public abstract class ToggledValue {
    }

    [Serializable]
    public class ToggledInt : ToggledValue<int> {
        public ToggledInt(int value = 0, bool enabled = false) : base(value, enabled) {
        }
    }

    [Serializable]
    public class ToggledBool : ToggledValue<bool> {
        public ToggledBool(bool value = false, bool enabled = false) : base(value, enabled) {
        }
    }

    [Serializable]
    public class ToggledString : ToggledValue<string> {
        public ToggledString(string value = "", bool enabled = false) : base(value, enabled) {
        }
    }

    [Serializable]
    public class ToggledVector2 : ToggledValue<Vector2> {
        /// <summary>
        /// A default parameter must be a compile-time constant, which rules out Vector2.zero. new
        /// Vector2() gives the same zero vector.
        /// </summary>
        public ToggledVector2(Vector2 value = new Vector2(), bool enabled = false) : base(value, enabled) {
        }
    }

    [Serializable]
    public class ToggledColor : ToggledValue<Color> {
        /// <summary>
        /// Without a value, the color starts white rather than default(Color), which is transparent
        /// black.
        /// </summary>
        public ToggledColor(bool enabled = false) : base(Color.white, enabled) {
        }

        public ToggledColor(Color value, bool enabled = false) : base(value, enabled) {
        }
    }
}
