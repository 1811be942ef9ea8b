// Stand-in for Unity's UnityEngine.Graphics and the UnityEngine.Rendering types the game uses (CommandBuffer,
// CameraEvent, BuiltinRenderTextureType, ShadowCastingMode, ReflectionProbeUsage, DefaultReflectionMode).
// Command buffers keep the blits recorded; no drawing or GPU copy happens.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation, int materialIndex) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent
    {
        BeforeForwardOpaque = 2,
        AfterEverything = 20
    }

    public enum BuiltinRenderTextureType
    {
        CameraTarget = 2
    }

    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }

    public enum ReflectionProbeUsage
    {
        Off = 0
    }

    public enum DefaultReflectionMode
    {
        Skybox = 0,
        Custom = 1
    }

    public sealed class CommandBuffer
    {
        // Each blit recorded: a source (texture or built-in target), a destination and the material used.
        private readonly List<object[]> blits = new List<object[]>();

        public string name { get; set; } = string.Empty;

        public void Blit(BuiltinRenderTextureType source, Texture dest) { blits.Add(new object[] { source, dest, null }); }

        public void Blit(Texture source, BuiltinRenderTextureType dest, Material mat) { blits.Add(new object[] { source, dest, mat }); }
    }
}
