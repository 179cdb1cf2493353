/// <summary>
/// The game's own Android soft keyboard (its settings are the enums of the AndroidKeyboard
/// namespace). EntryPoint installs it when the Android keyboard is enabled. Nothing in the C# code
/// opens it yet, so installing only records that it is in use.
/// </summary>
public static class AndroidKeyboardManager
{
    private static bool s_installed;

    /// <summary>
    /// Puts the keyboard in use; a second call does nothing.
    /// </summary>
    public static void Install()
    {
        if (s_installed)
            return;
        s_installed = true;
        UnityEngine.Debug.Log("AndroidKeyboardManager: installed");
    }
}
