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
    Credits,
    CoinShop
}

/// <summary> Marks a screen that answers the back button. </summary>
public interface IBackButton
{
}

/// <summary>
/// Scans for the device's back button (Escape) and raises the back event; only the screen whose
/// Focus is current_focus answers it.
/// </summary>
public class BackButtonScanner : UnityEngine.MonoBehaviour
{
    public static eBackButtonFocus current_focus = eBackButtonFocus.NONE;

    void Update()
    {
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            TELROZOEvents.OnBackEvent();
        }
    }
}
