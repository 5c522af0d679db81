// Stands in for the game's screenshot keeper (TELROZOScreenshots): CaptureScreenshot asks the game to grab the
// frame into a slot (TELROZOEvents.OnScreenshotTaken), and the grabbed textures are kept in screenshots.
using UnityEngine;

public class TELROZOScreenshots : MonoBehaviour
{
    public static Texture2D[] screenshots = new Texture2D[3];

    // replace: take it even if the slot already holds a shot; otherwise only an empty slot is filled.
    public static void CaptureScreenshot(int index, bool replace)
    {
        if (index < 0 || index >= screenshots.Length || (!replace && screenshots[index] != null)) return;
        GameHook.Static("TELROZOEvents", "OnScreenshotTaken", index);
    }
}
