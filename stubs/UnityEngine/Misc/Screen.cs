// Stand-in for Unity's UnityEngine.Screen, Resolution and Display: a window on one monitor, kept as values.
// Stand-in API: the host may set Screen.resolutions, Screen.currentResolution and Display.displays
// (the monitor's modes and the monitors); the window changes through SetResolution and fullScreen.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        private static bool isFullScreen = true;

        public static Resolution[] resolutions { get; set; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        /* The monitor's mode: the desktop's when windowed, the game's when full screen. */
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static bool fullScreen
        {
            get { return isFullScreen; }
            set { SetResolution(width, height, value); }
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
            isFullScreen = fullscreen;
            if (fullscreen)
            {
                int refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : currentResolution.refreshRate;
                currentResolution = new Resolution { width = width, height = height, refreshRate = refreshRate };
            }
        }
    }

    public class Display
    {
        public static Display[] displays = { new Display(1920, 1080) };

        public static Display main { get { return displays[0]; } }

        public Display(int systemWidth, int systemHeight)
        {
            this.systemWidth = systemWidth;
            this.systemHeight = systemHeight;
        }

        public int systemWidth { get; private set; }
        public int systemHeight { get; private set; }

        /* The game renders to the main display at the window's size. */
        public int renderingWidth { get { return this == main ? Screen.width : systemWidth; } }
        public int renderingHeight { get { return this == main ? Screen.height : systemHeight; } }
    }
}
