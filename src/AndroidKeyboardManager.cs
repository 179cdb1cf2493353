/// <summary>
/// The game's own Android soft keyboard (its settings are the enums of the AndroidKeyboard
/// namespace). EntryPoint installs it when the Android keyboard is enabled.
/// </summary>
public static class AndroidKeyboardManager
{
    public static void Install()
    {
        throw new System.NotImplementedException("pending: [D]");
    }
}
