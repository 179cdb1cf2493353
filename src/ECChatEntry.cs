/*
 * Init configures the HTML text engine: it installs a logger and an NGUI render device, and sets
 * the link hover color, press factor and click handler name. It also routes the engine's resource
 * loading to AssetUtility.ResourceManager.LoadResource.
 */
using HTMLEngine;
using HTMLEngine.NGUI;
using UnityEngine;

public static class ECChatEntry
{
    public static void Init()
    {
        HtEngine.RegisterLogger(new ECUnityLogger());
        HtEngine.RegisterDevice(new NGUIDevice());

        HtEngine.LinkHoverColor = HtColor.Parse("#FF4444");
        HtEngine.LinkPressedFactor = 0.5f;
        HtEngine.LinkFunctionName = "onLinkClicked";

        HtEngine.m_loadRes = AssetUtility.ResourceManager.LoadResource;
    }

    public class ECUnityLogger : HtLogger
    {
        /// <summary>
        /// Forwards engine messages to the Unity console with a level tag; a level outside these
        /// four cases is dropped.
        /// </summary>
        public override void Log(HtLogLevel level, string message)
        {
            switch (level)
            {
                case HtLogLevel.Debug:
                    Debug.Log("[DEBUG]" + message);
                    break;
                case HtLogLevel.Info:
                    Debug.Log("[INFO]" + message);
                    break;
                case HtLogLevel.Warning:
                    Debug.LogWarning("[WARN]" + message);
                    break;
                case HtLogLevel.Error:
                    Debug.LogError("[ERROR]" + message);
                    break;
            }
        }
    }
}
