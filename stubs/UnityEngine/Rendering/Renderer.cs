// Stand-in for Unity's UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, LineRenderer,
// TrailRenderer), BoneWeight, LODGroup/LOD and TextMesh: they keep their materials and settings; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        // The materials this renderer copied for itself (Unity's per-renderer instances) or was given through .material(s).
        [NonSerialized] private readonly HashSet<Material> ownMaterials = new HashSet<Material>();

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { SetFirst(value, false); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value != null ? (Material[])value.Clone() : new Material[0];
                ownMaterials.Clear();
            }
        }

        /* The renderer's own copy of its first material, made on first use (a renderer with blank art gets a plain one). */
        public Material material
        {
            get
            {
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                shared[0] = OwnCopy(shared[0]);
                return shared[0];
            }
            set { SetFirst(value, true); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    if (shared[i] != null)
                    {
                        shared[i] = OwnCopy(shared[i]);
                    }
                }
                return (Material[])shared.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in shared)
                {
                    if (m != null)
                    {
                        ownMaterials.Add(m);
                    }
                }
            }
        }

        private void SetFirst(Material value, bool own)
        {
            if (shared.Length == 0)
            {
                shared = new Material[1];
            }
            ownMaterials.Remove(shared[0]);
            shared[0] = value;
            if (own && value != null)
            {
                ownMaterials.Add(value);
            }
        }

        private Material OwnCopy(Material m)
        {
            if (m != null && ownMaterials.Contains(m))
            {
                return m;
            }
            Material copy = m != null ? new Material(m) : new Material((Shader)null);
            copy.name = (m != null ? m.name : name) + " (Instance)";
            ownMaterials.Add(copy);
            return copy;
        }

        /* Seen by some enabled camera: inside its view and on a layer it renders. */
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                foreach (Camera camera in Camera.enabledCameras)
                {
                    Vector3 v = camera.WorldToViewportPoint(transform.position);
                    if ((camera.cullingMask & (1 << gameObject.layer)) != 0 && v.z >= camera.nearClipPlane && v.z <= camera.farClipPlane
                        && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
        // Static batching is done by Unity's build; nothing is batched here.
        public bool isPartOfStaticBatch { get { return false; } }
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];
        private float startWidth = 1f;
        private float endWidth = 1f;

        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!", this);
                return;
            }
            positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        // The stand-in records no trail points, so a cleared trail and a new one are the same.
        public void Clear() { }
    }

    public struct BoneWeight
    {
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
        public float weight0 { get; set; }
        public float weight1 { get; set; }
        public float weight2 { get; set; }
        public float weight3 { get; set; }
    }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
    }

    public sealed class LODGroup : Component
    {
        private LOD[] lods = new LOD[0];

        public bool enabled { get; set; } = true;
        public int lodCount { get { return lods.Length; } }

        public LOD[] GetLODs() { return (LOD[])lods.Clone(); }
        public void SetLODs(LOD[] scriptingLODs) { lods = (LOD[])scriptingLODs.Clone(); }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }
}
