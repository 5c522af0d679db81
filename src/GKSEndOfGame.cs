/*
 * Shows the game-complete screen. Start records completion, fills the text from copy, plays the
 * intro movie full screen, logs the screen and begins fading the overlay. Update lowers the
 * overlay alpha by fade_speed per second until it reaches zero, then disables the overlay.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GKSEndOfGame : MonoBehaviour
{
    public TextMeshProUGUI the_text;
    public Image the_overlay;
    private bool fade_in;
    public float fade_speed = .75f;
    private Color c;
    
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("GKSEndOfGame "+gameObject.name);
        GKSAchievements.CompleteTheGame();
        the_text.text = DB.COPY["end_of_game_screen"].copy;
        
        Handheld.PlayFullScreenMovie("Intro_Small.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        
        c = the_overlay.color;
        fade_in = true;
        
        GKSGoogleAnalithics.LogScreen("Game Complete");
    }

    private void Update()
    {
        if (fade_in)
        {
            // At 0.75 per second, a fully opaque overlay clears in about 1.3 seconds; the clamp
            // makes the equality test below reachable.
            c.a -= Time.deltaTime * fade_speed;
            if (c.a < 0)
            {
                c.a = 0;
            }

            if (c.a == 0)
            {
                the_overlay.enabled = false;
                fade_in = false;
            }

            the_overlay.color = c;
        }
    }

    public void LoadMainMenu()
    {
        Debug.Log("GKSEndOfGame LoadMainMenu");
        // Set before the scene change, so the flag is already true when the load scene starts.
        GKSLevel.load_main_menu = true;
        SceneManager.LoadScene(eGKSLevelNames._2_LoadScene.ToString());
    }
}
