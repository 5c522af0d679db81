/*
 * Options popup with the build version, volume sliders, a Google Play sign-in toggle, and buttons
 * for the language scene and the intro movie. Start remembers the back-button focus it replaces,
 * takes focus, loads the saved volumes and subscribes to Google Play readiness, which chooses one
 * of the serialized button layouts and applies it. Closing goes through CloseOptionsPanel's
 * animation to SlidingWindowClosed, which destroys the window; OnDestroy saves the slider volumes
 * and restores the earlier focus. The intro movie path fades the screen out, fades the audio
 * listener down, plays the movie, then fades both back in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System;
using TMPro;


public class TELROZOSettingsWindow : MonoBehaviour, IBackButton{

    public eBackButtonFocus Focus;

    /// <summary>
    /// Focus held before this window opened; OnDestroy restores it so that back-button handling
    /// returns to the previous owner.
    /// </summary>
    eBackButtonFocus PreviousFocus;

    /// <summary>
    /// Indexed by eOptionsLayoutMode, so it needs at least three entries. Only indexes 1 and 2 are
    /// chosen at run time, because Start replaces the initial Layout3.
    /// </summary>
    [SerializeField]
    public ButtonLayoutArray[] button_positions;

    public TMPro.TextMeshProUGUI version;
    
    private enum eOptionsLayoutMode : int
    {
        Layout3 = 0,
        Layout4,
        Layout5
    }

    [System.Serializable]
    public class ButtonLayout
    {
        public RectTransform button_obj;
        public float y;

        public void DoLayout()
        {
            button_obj.gameObject.SetActive(true);
            // Each button is placed at x 0 with its configured y, relative to its anchors.
            button_obj.anchoredPosition = new Vector2(0.0f, this.y);
        }
    }

    [System.Serializable]
    public class ButtonLayoutArray
    {
        public ButtonLayout[] Buttons;
        public GameObject[] exclusions;

        public void DoLayout()
        {
            for (int i = 0; i < Buttons.Length; i++)
            {
                this.Buttons[i].DoLayout();
            }
            // Only the listed exclusions are hidden, so buttons activated by another layout stay
            // active unless this layout lists them here.
            if ((exclusions != null) && (exclusions.Length > 0))
            {
                for (int i = 0; i < exclusions.Length; i++)
                {
                    exclusions[i].SetActive(false);
                }
            }
        }
    }

    public Animator animator;

    public Slider music_vol;
    public Slider sound_effects_vol;

    public string close_clip = "QUIT";

    public mbsScreenFader fader;

    public Localise login_text;

    const float fade_time = 1.2f;

    public eTELROZOLevelNames language_select_scene;

    bool return_to_menu = false;

    eOptionsLayoutMode current_layout = eOptionsLayoutMode.Layout3;

    public static TELROZOSettingsWindow SpawnInstance()
    {
        TELROZOSettingsWindow box = Instantiate<TELROZOSettingsWindow>(Resources.Load<TELROZOSettingsWindow>("Prefabs/Options"));
        return box;
    }

    void Start()
    {
        // Read before RegisterBackButton overwrites the focus; otherwise the earlier value would
        // be lost.
        PreviousFocus = BackButtonScanner.current_focus;

        if (null != version)
        {
            version.text = " v " + TrackedBundleVersion.Current.ToString();
        }

        if (null != fader)
        {
            // The fader hides itself whenever a fade-in finishes, and it also starts hidden.
            fader.onFadedIn += DisableFader;
            DisableFader();
        }

        RegisterBackButton();

        music_vol.value = Inventory.BGVolume;
        sound_effects_vol.value = Inventory.SFXVolume;


        GameObject _c = GameObject.Find("PreGamePopups");
        if (null != _c)
        {
            this.transform.SetParent(_c.transform);
        }

        TELROZOEvents.Instance.onGooglePlayReady += OnGooglePlayReady;
        // Called once directly with the current state, so the layout is set even if the readiness
        // event never fires while the window is open.
        OnGooglePlayReady(AchievementManager.isReady);
    }

    void OnDestroy()
    {
        Inventory.BGVolume = music_vol.value;
        Inventory.SFXVolume = sound_effects_vol.value;
        Inventory.SaveInventory();
        UnregisterBackButton();

        BackButtonScanner.current_focus = PreviousFocus;

        if (null != TELROZOEvents.Instance)
        {
            TELROZOEvents.Instance.onGooglePlayReady -= OnGooglePlayReady;
        }
    }

    void OnGooglePlayReady(bool ready)
    {
        // When signed in, the five-button layout is shown, otherwise the four-button one; the
        // login label switches on the same flag.
        current_layout = ready ? eOptionsLayoutMode.Layout5 : eOptionsLayoutMode.Layout4;
        login_text.SetText(ready);
        LayoutButtons();
    }

    public void AvoidRepeatedPress(GameObject obj)
    {
        Button _b = obj.GetComponent<Button>();
        if (null != _b)
        {
            StartCoroutine(_denyRepeatedPress(_b));
        }
    }

    IEnumerator _denyRepeatedPress(Button b)
    {
        // The button ignores taps for 0.25 s of scaled time and then becomes interactable again.
        b.interactable = false;
        yield return new WaitForSeconds(0.25f);
        b.interactable = true;
    }

    void LayoutButtons()
    {
        button_positions[(int)current_layout].DoLayout();
    }

    public void LogInOrOut()
    {
        // When signed in, this signs out and clears autoLoginGooglePlay. Within this class, the
        // button layout changes only through onGooglePlayReady.
        if (AchievementManager.isReady)
        {
            GooglePlayConnection.Instance.Disconnect();
            Inventory.autoLoginGooglePlay = false;
        }
        else
        {
            AchievementManager.DoLogin();
        }
    }
    
    public void ShowAchievements()
    {
        AchievementManager.ShowAchievementsAndroid();
    }

    #region Settings View

    public void LoadLanguageSelectScene()
    {
        fader.gameObject.SetActive(true);
        fader.FadeOut();
        // Invoke finds the method by its name string, so renaming LoadLanguageSelectSceneDelayed
        // breaks this call; the scene loads 1 s after the fade starts.
        Invoke("LoadLanguageSelectSceneDelayed", 1.0f);
    }

    public void LoadLanguageSelectSceneDelayed()
    {
        SceneManager.LoadScene(language_select_scene.ToString());
    }

    void DisableFader()
    {
        fader.gameObject.SetActive(false);
    }

    public void OnBGVolumeChanged()
    {
        TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Ambient, music_vol.value);
    }

    public void OnSFXVolumeChanged()
    {
        // The one effects slider drives both the Explosions and Hits channels, while music uses
        // Ambient in OnBGVolumeChanged.
        TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Explosions, sound_effects_vol.value);
        TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Hits, sound_effects_vol.value);
    }    

    #endregion

    public void LoadOptionsPanel()
    {
        animator.SetBool("Open", true);
        TELROZOModalBackground.EnableModal();
    }

    public void CloseOptionsPanel()
    {
        TELROZOAudioLoader.Instance.Play(close_clip);
        // This only starts the close; the window is destroyed later, in SlidingWindowClosed.
        animator.SetBool("Open", false);
        TELROZOModalBackground.DisableModal();
    }

    public void SlidingWindowClosed()
    {
		// Time scale is reset whether or not a world-map load follows.
		Time.timeScale = 1.0f;
        if (return_to_menu)
        {
            SceneManager.LoadScene(eTELROZOLevelNames._1_WorldMap.ToString());
            TELROZOModalBackground.DisableModal();
        }
        animator.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    public void ShowIntroMovieAllowSkip()
    {
        ShowIntroMovie();
    }

    public void ShowIntroMovie()
    {
        fader.gameObject.SetActive(true);
        // Assignment replaces any earlier onFadedOut handlers, so only the movie runs after this
        // fade.
        fader.onFadedOut = ShowSettingsVideo;
        fader.FadeOut();
    }

    void ShowSettingsVideo()
    {
        // Once only, so a later fade-out (the language button's) does not play the movie again.
        fader.onFadedOut -= ShowSettingsVideo;
        StartCoroutine(JustShowtheVideo());
    }

    IEnumerator JustShowtheVideo()
    {
        float _listener_volume = AudioListener.volume;
        float _cur_volume = TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient);

        while (_cur_volume  > 0.0f)
        {
            // Falls at 72 per second (1.2 × 60), so a starting volume of 0.8 reaches 0 in about
            // 0.011 s, usually a single frame.
            _cur_volume -= Time.deltaTime * fade_time * 60;
            if (_cur_volume < 0)
            {
                _cur_volume = 0;
            }

            // This changes the global listener volume, not the ambient channel, so the listener is
            // brought back afterward to the volume it had before the movie.
            AudioListener.volume = _cur_volume;
            yield return new WaitForEndOfFrame();
        }

        // Plays Intro_Small.mp4 fitted on a black background; any input cancels it.
        Handheld.PlayFullScreenMovie("Intro_Small.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        yield return new WaitForSeconds(0.05f);

        if (null != fader)
        {
            fader.FadeIn();
        }

        float _target_volume = _listener_volume;
        _cur_volume = 0.0f;

        while (_cur_volume < _target_volume)
        {
            // Climbs at 1.2 per second back to the saved listener volume; going from 0 to 1 takes
            // about 0.83 s.
            _cur_volume += Time.deltaTime * fade_time;
            if (_cur_volume > _target_volume)
            {
                _cur_volume = _target_volume;
            }
            
            AudioListener.volume = _cur_volume;
            yield return 1;
        }
    }
    #region IBackButton implementation

    public void RegisterBackButton()
    {
        BackButtonScanner.current_focus = Focus;
        TELROZOEvents.Instance.onBackEvent += BackButtonResponse;
    }

    public void UnregisterBackButton()
    {
        if (null != TELROZOEvents.Instance)
        {
            TELROZOEvents.Instance.onBackEvent -= BackButtonResponse;
        }
    }

    public void BackButtonResponse()
    {
        if (BackButtonScanner.current_focus == Focus)
        {
            CloseOptionsPanel();
            // Unsubscribing at once stops repeated presses from replaying the close sound and
            // animation; the second removal in OnDestroy then does nothing.
            UnregisterBackButton();
        }
    }
    #endregion
}
