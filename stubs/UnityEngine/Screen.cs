// Stand-in for UnityEngine (Unity engine): Screen. A landscape 1280x720 display that keeps what it is given.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public sealed class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 720;
        static int s_RefreshRate = 60;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// The dpi is a fixed 320 here, while Unity reports the device's own value, or 0 when it
        /// cannot tell.
        /// </summary>
        public static float dpi { get { return 320f; } }
        public static bool fullScreen { get; set; } = true;
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static Resolution currentResolution
        {
            get { Resolution r = new Resolution(); r.width = s_Width; r.height = s_Height; r.refreshRate = s_RefreshRate; return r; }
        }

        /// <summary>
        /// This lists only the current resolution, while Unity lists every full-screen resolution
        /// the display supports.
        /// </summary>
        public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            if (width > 0) s_Width = width;
            if (height > 0) s_Height = height;
            if (preferredRefreshRate > 0) s_RefreshRate = preferredRefreshRate;
            fullScreen = fullscreen;
        }
    }
}
