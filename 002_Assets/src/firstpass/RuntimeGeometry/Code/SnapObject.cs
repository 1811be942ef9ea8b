/*
 * Computes and caches a world-space point where an object snaps: either its transform origin or
 * the bottom of its first child mesh. That point is shifted along the object's down direction by
 * snapOffset. SnapPoint stays null until UpdateSnapPoint is called, and until then the selection
 * gizmo draws nothing.
 */
using UnityEngine;

namespace BradaNo.Tools.Building {
    public class SnapObject : MonoBehaviour {
        /// <summary>
        /// The object's snap point in world space. Invalid if null.
        /// </summary>
        public System.Nullable<Vector3> SnapPoint { get; private set; }

        /// <summary>
        /// (Re-)calculates the cached snap point based on this object's snap type.
        /// </summary>
        public System.Nullable<Vector3> UpdateSnapPoint() {
            // Example: a center snap at position (2, 3, 4) with up (0, 1, 0) and snapOffset 0.5
            // gives (2, 2.5, 4); a positive offset moves the point against the object's up.
            Vector3 newSnapPoint = Vector3.zero;

            if (snapType == SnapType.SnapToBottom) {
                // Falls back to the transform origin when there is no child MeshFilter or the
                // first one has no mesh.
                if (!CalculateBottomSnap(out newSnapPoint)) {
                    Debug.LogWarning("Can't snap bottom of object \"" + name + "\" to Terrain because it has no Mesh. Falling back to center snap.");
                    CalculateCenterSnap(out newSnapPoint);
                }
            } else if (snapType == SnapType.SnapToCenter) {
                CalculateCenterSnap(out newSnapPoint);
            }

            // apply offset
            newSnapPoint += -snapOffset * this.transform.up;

            SnapPoint = newSnapPoint;
            return SnapPoint;
        }

        private bool CalculateCenterSnap(out Vector3 snapPoint) {
            snapPoint = this.transform.position;
            return true;
        }

        private bool CalculateBottomSnap(out Vector3 snapPoint) {
            snapPoint = Vector3.zero;

            // Passing true includes inactive children; only the first filter found is measured.
            MeshFilter[] childMeshFilters = GetComponentsInChildren<MeshFilter>(true);

            // no mesh filters or no mesh...
            if (childMeshFilters.Length == 0 ||
                    childMeshFilters[0].sharedMesh == null) {
                return false;
            }

            // Finds the lowest vertex height in the mesh's own local space.
            Vector3[] verts = childMeshFilters[0].sharedMesh.vertices;
            float bottomY = verts[0].y;

            foreach (Vector3 v in verts) {
                if (v.y < bottomY) {
                    bottomY = v.y;
                }
            }

            // Takes the mesh-local point (0, bottomY, 0) to world space, then into this object's
            // local space, and keeps only its height. It then rebuilds (0, height, 0) there, so
            // the result lies on this object's local up axis at the height of the mesh bottom.
            snapPoint = this.transform.TransformPoint(new Vector3(0, this.transform.InverseTransformPoint(childMeshFilters[0].transform.TransformPoint(new Vector3(0, bottomY, 0))).y, 0));
            return true;
        }


        /// <summary>
        /// Visualize snap points in editor.
        /// </summary>
        private void OnDrawGizmosSelected() {
            if (!showSnapPoint) {
                return;
            }

            if (SnapPoint.HasValue) {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(SnapPoint.Value, 0.1f);
                Gizmos.color = Color.cyan;
                Gizmos.DrawLine(ray.origin, ray.origin + ray.direction * 3);
            }
        }

        public enum SnapType {
            SnapToCenter = 0,
            SnapToBottom = 1,
        }

        [SerializeField]
        private SnapType snapType;

        public float snapOffset = 0.0f;
        public bool snapAngle = false;
        public Ray ray;

        [SerializeField]
        private bool showSnapPoint = true;
        //public field
        public bool snapWhenOffsetChanges = true;

    }
}
