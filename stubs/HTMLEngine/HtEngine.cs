// Stand-in for the HTMLEngine rich-text library: the engine settings that the game's code configures.
using System;

namespace HTMLEngine
{
    /// <summary>
    /// Global settings of the HTML engine: logger, drawing device, link look and resource loader.
    /// </summary>
    public static class HtEngine
    {
        public static HtLogger Logger;
        public static HtDevice Device;

        public static HtColor LinkHoverColor;
        public static float LinkPressedFactor;
        public static string LinkFunctionName;

        /// <summary>
        /// Loads a resource by path and priority for the engine (images, fonts).
        /// </summary>
        public static Func<string, int, UnityEngine.Object> m_loadRes;

        public static void RegisterLogger(HtLogger logger)
        {
            Logger = logger;
        }

        public static void RegisterDevice(HtDevice device)
        {
            Device = device;
        }
    }
}
