/*
 * Sorts a RuntimePlatform value into Windows, OSX, Linux and desktop families and derives feature
 * checks from them. The resolution-changing and windowed-mode checks also require that the code is
 * not running in the editor, while the keyboard and Steam checks need only a desktop platform.
 */
using UnityEngine;

namespace BradaNo.Tools
{
    public static class PlatformExtensions
    {
        public static bool IsWindows(this RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsWebPlayer:
                case RuntimePlatform.WindowsEditor:
                    return true;
            }
            return false;
        }

        public static bool IsWindows32(this RuntimePlatform platform)
        {
            // Counts as 32-bit whenever the operating-system string lacks the characters "64".
            return platform.IsWindows() && !SystemInfo.operatingSystem.Contains("64");
        }

        public static bool IsOSX(this RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXWebPlayer:
                case RuntimePlatform.OSXDashboardPlayer:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only the Linux player value matches here.
        /// </summary>
        public static bool IsLinux(this RuntimePlatform platform)
        {
            return platform == RuntimePlatform.LinuxPlayer;   // https://docs.unity3d.com/Manual/PlatformDependentCompilation.html
        }

        /// <summary>
        /// Editor, web player and dashboard values count as desktop through the Windows and OSX
        /// checks.
        /// </summary>
        public static bool IsDesktop(this RuntimePlatform platform)
        {
            return platform.IsWindows() || platform.IsOSX() || platform.IsLinux();
        }

        public static bool SupportsResolutionChanging(this RuntimePlatform platform)
        {
            return !Application.isEditor && platform.IsDesktop();
        }

        public static bool SupportsWindowedMode(this RuntimePlatform platform)
        {
            return !Application.isEditor && platform.IsDesktop();
        }

        public static bool SupportsKeyboard(this RuntimePlatform platform)
        {
            return platform.IsDesktop();
        }

        public static bool SupportsSteam(this RuntimePlatform platform)
        {
            return platform.IsDesktop();
        }
    }
}
