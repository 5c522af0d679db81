/// <summary>
/// Which screen answers the back button: each screen compares current_focus with its own Focus.
/// </summary>
public enum eBackButtonFocus
{
    NONE,
    Undefined,
    Background,
    MainMenu,
    Map,
    LevelStart,
    GamePlay,
    MysteryGiftPopup,
    Credits
}

/// <summary> Marks a screen that answers the back button. </summary>
public interface IBackButton
{
}

public static class BackButtonScanner
{
    public static eBackButtonFocus current_focus = eBackButtonFocus.NONE;
}
