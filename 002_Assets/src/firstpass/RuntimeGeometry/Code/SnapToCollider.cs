/*
 * Adds a layer mask to SnapObject, defaulting to every layer (~0).
 */
using UnityEngine;

namespace BradaNo.Tools.Building {
    public class SnapToCollider : SnapObject {
        public LayerMask layerMask = ~0;
    }
}
