// Stand-in for Unity's UnityEngine.Application, RuntimePlatform and SystemInfo: the platform is read from
// the operating system; it, the version and names may be set by the host. Quit asks the host to stop.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13,
        PS4 = 25,
        XboxOne = 27
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string version = "1.0";
        public static string companyName = "DefaultCompany";
        public static string productName = "Road Redemption";

        /* The folder of the game's data, beside the program. */
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "RoadRedemption_Data");

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /* Raised by Quit; the host ends its frame loop. */
        public static event Action quitting;

        public static bool isQuitRequested { get; private set; }

        static Application()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                platform = RuntimePlatform.WindowsPlayer;
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                platform = RuntimePlatform.OSXPlayer;
            }
        }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        public static void Quit()
        {
            isQuitRequested = true;
            quitting?.Invoke();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    /* The machine's own values where .NET knows them; there is no GPU, so the graphics values are the host's to set. */
    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : string.Empty); }
        }

        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8"); } }

        public static string graphicsDeviceName = "None";
        public static string graphicsDeviceVendor = "None";
        public static string graphicsDeviceVersion = "None";
        public static int graphicsDeviceID;
        public static int graphicsMemorySize;
        public static int graphicsShaderLevel;
        public static int maxTextureSize;
        public static int supportedRenderTargetCount;
        public static bool supports3DTextures;
        public static bool supportsComputeShaders;
        public static bool supportsImageEffects;
        public static bool supportsInstancing;
        public static bool supportsRawShadowDepthSampling;
        public static bool supportsRenderTextures;
        public static bool supportsRenderToCubemap;
        public static bool supportsSparseTextures;

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return supportsRenderTextures; }
    }
}
