// Stand-in for NGUI (UI asset): Localization, the list of known languages and the chosen one.
public static class Localization
{
    static string[] mLanguages = null;
    static string mLanguage;

    /// <summary>Languages of the loaded localization table (null while none is loaded).</summary>
    public static string[] knownLanguages
    {
        get { return mLanguages; }
        set { mLanguages = value; }
    }

    /// <summary>The chosen language (English until set).</summary>
    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage)) mLanguage = "English";
            return mLanguage;
        }
        set
        {
            mLanguage = value;
        }
    }
}
