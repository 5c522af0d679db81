/// <summary> The game's version; Current.ToString() gives the text shown in the settings. </summary>
public static class TrackedBundleVersion
{
    public static readonly System.Version Current = new System.Version(1, 0, 0);
}
