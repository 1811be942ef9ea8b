/*
 * Small extension helpers for Unity objects, including a null-tolerant name lookup and a hide-flag
 * bit test.
 */
using BradaNo.Tools.Logging;
using UnityEngine;

namespace BradaNo.Tools {
    public static class UnityObjectExtensions {
        public static string NullSafeName(this Object obj) {
            // Unity's overloaded == also treats destroyed objects as null, so these also yield
            // "null".
            if ( obj == null ) {
                return "null";
            }

            return obj.name;
        }

        public static bool IsPrefab(this Object obj) {
            return false;
        }

        public static bool IsPrefabInstance(this Object obj) {
            return false;
        }

        public static bool HasHideFlag(this Object obj, HideFlags hideFlag) {
            // True only when every bit of hideFlag is set, not just one of them.
            return (obj.hideFlags & hideFlag) == hideFlag;
        }
    }
}
