/// <summary>
/// Sleep-timeout values for SleepTimeoutManager (the Screen.sleepTimeout constants).
/// </summary>
public enum SLEEPATTR
{
    KEEPAWAKE = -1,
    CANSLEEPNOW = -2,
}
