// Stand-in for Unity's UnityEngine.Camera and CameraClearFlags: keeps the camera's settings and does the
// projection maths (a plain perspective, or orthographic, projection from the transform); it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        private const float OrthographicSize = 5f;

        // Enabled cameras, in the order they were enabled.
        internal static readonly List<Camera> enabledCameras = new List<Camera>();

        [NonSerialized] private readonly Dictionary<CameraEvent, List<CommandBuffer>> commandBuffers = new Dictionary<CameraEvent, List<CommandBuffer>>();

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public bool orthographic { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }

        /* The first enabled camera tagged "MainCamera". */
        public static Camera main
        {
            get
            {
                foreach (Camera camera in enabledCameras)
                {
                    if (camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        internal override void BecameEnabled() { enabledCameras.Add(this); }
        internal override void BecameDisabled() { enabledCameras.Remove(this); }

        /* The camera's part of the target: the screen, or its target texture. */
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        private float Aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        /* Half the view's height at distance 1 (perspective) or the half height itself (orthographic). */
        private float HalfHeight(float distance)
        {
            return orthographic ? OrthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfHeight = HalfHeight(local.z);
            if (halfHeight == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            float halfWidth = halfHeight * Aspect;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        private Vector3 ViewportToWorld(Vector3 viewport)
        {
            float halfHeight = HalfHeight(viewport.z);
            float halfWidth = halfHeight * Aspect;
            Vector3 local = new Vector3((viewport.x * 2f - 1f) * halfWidth, (viewport.y * 2f - 1f) * halfHeight, viewport.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorld(ScreenToViewportPoint(position));
        }

        /* A ray from the near plane through the screen point, away from the camera. */
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            viewport.z = nearClipPlane;
            Vector3 origin = ViewportToWorld(viewport);
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        // The projection is always computed from the transform, so there is no cached matrix to reset.
        public void ResetWorldToCameraMatrix() { }

        /* Rendering draws nothing; the command buffers attached are kept. */
        public void Render() { }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            List<CommandBuffer> list;
            if (!commandBuffers.TryGetValue(evt, out list))
            {
                list = new List<CommandBuffer>();
                commandBuffers[evt] = list;
            }
            list.Add(buffer);
        }

        public void RemoveAllCommandBuffers() { commandBuffers.Clear(); }
    }
}
