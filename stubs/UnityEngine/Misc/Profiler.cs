// Stand-in for Unity's UnityEngine.Profiler memory figures, read from the .NET runtime: the managed
// heap stands for Mono's heap, the process's working set for the engine's reserved memory.
using System;

namespace UnityEngine
{
    public static class Profiler
    {
        public static long usedHeapSize { get { return GC.GetTotalMemory(false); } }

        public static long GetMonoHeapSize() { return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
        public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
        public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemory() { return Environment.WorkingSet; }
        public static long GetTotalUnusedReservedMemory() { return Math.Max(0L, GetTotalReservedMemory() - GetTotalAllocatedMemory()); }

        /* Stand-in objects hold no native memory (textures, meshes...): only managed memory counts above. */
        public static long GetRuntimeMemorySize(Object o) { return 0L; }
    }
}
