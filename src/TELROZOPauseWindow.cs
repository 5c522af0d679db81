/*
 * Pause popup that freezes the game by setting Time.timeScale to 0, takes back-button focus and
 * loads the saved music and effect volumes into its sliders. The back button closes it only after
 * SlidingWindowOpened has set canclose. CloseOptionsPanel starts the close animation, and
 * SlidingWindowClosed restores time and destroys the window; OnDestroy then saves the slider
 * volumes and hands focus back to gameplay. OnQuitToMap instead resumes time, stops any ReplayKit
 * recording, fades the screen to black and loads the loading scene, reporting how long the level
 * ran before the pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using System.Collections.Generic;


public class TELROZOPauseWindow : MonoBehaviour, IBackButton {

    public eBackButtonFocus Focus;

    public Image pause_modal_image;
    public Animator animator;

    public Slider music_vol;
    public Slider sound_effects_vol;

    public string close_clip = "QUIT";
    public string quit_to_map_sound = "QUITFROMPAUSE";

    public Image pause_modal;
    public Image pause_quit_fader;

    public eTELROZOLevelNames language_select_scene;

    float fade_time = 1.2f;
    float time_of_pause;

    /// <summary>
    /// Set only by SlidingWindowOpened and cleared when closing starts, so the back button cannot
    /// close the window before it has opened, or close it twice.
    /// </summary>
    bool canclose = false;

    Color modal_color;

    public static TELROZOPauseWindow SpawnInstance(bool pause = false)
    {
        TELROZOPauseWindow window = Instantiate<TELROZOPauseWindow>(Resources.Load<TELROZOPauseWindow>("Prefabs/Pause"));
        return window;
    }

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 0.0f;
        modal_color = pause_modal_image.color;
        BackButtonScanner.current_focus = Focus;
        // Used in OnQuitToMap to report the seconds played before the pause.
        time_of_pause = Time.time;

        if (null != pause_quit_fader)
        {
            pause_quit_fader.gameObject.SetActive(false);
        }

        RegisterBackButton();

        music_vol.value = Inventory.BGVolume;
        sound_effects_vol.value = Inventory.SFXVolume;

        GameObject _c = GameObject.Find("PauseCanvas");
        if (null != _c)
        {
            this.transform.SetParent(_c.transform);
        }
    }

    void OnDestroy()
    {
        // Slider values are written back whether the window is closed or destroyed by the scene
        // load after quitting.
        Inventory.BGVolume = music_vol.value;
        Inventory.SFXVolume = sound_effects_vol.value;
        Inventory.SaveInventory();
        UnregisterBackButton();

        BackButtonScanner.current_focus = eBackButtonFocus.GamePlay;
    }

    void SlidingWindowOpened()
    {
        canclose = true;
    }

    public void CloseOptionsPanel()
    {
        // Clearing canclose and setting focus to NONE makes further back presses do nothing while
        // the close animation plays.
        canclose = false;
        BackButtonScanner.current_focus = eBackButtonFocus.NONE;
        TELROZOAudioLoader.Instance.Play(close_clip);
        animator.SetBool("FadeIn", false);
    }

    public void SlidingWindowClosed()
    {
        // Normal time returns only here, so gameplay stays frozen until the panel has finished
        // closing.
        Time.timeScale = 1.0f;
        TELROZOLevel.isPaused = false;


        BackButtonScanner.current_focus = eBackButtonFocus.GamePlay;
        animator.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    IEnumerator FadeAudio()
    {
        // Lowers the ambient channel by 1.2 per second until it reaches 0; from 0.6, for example,
        // this takes 0.5 s.
        float _cur_volume = TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient);
        while (_cur_volume > 0.0f)
        {
            _cur_volume -= Time.deltaTime * fade_time;
            if (_cur_volume < 0)
            {
                _cur_volume = 0;
            }
            TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Ambient, _cur_volume);
            yield return 1;
        }
    }


    public void OnQuitToMap()
    {
        // Time must run again before QuitToMap starts, because its fade advances by
        // Time.deltaTime, which stays 0 while timeScale is 0.
        Time.timeScale = 1.0f;
        TELROZOLevel.isPaused = false;

        if (GKSSLevelStart.replayKitOn)
        {
            GKSSLevelStart.replayKitOn = false;
            ISN_ReplayKit.Instance.StopRecording();
        }

        BackButtonScanner.current_focus = eBackButtonFocus.NONE;
        TELROZOAudioLoader.Instance.Play(quit_to_map_sound);

        StartCoroutine(QuitToMap());

        // The value is the whole number of seconds between level start and the pause; for example,
        // 95.7 − 10.2 gives 85.
        TELROZOGoogleAnalithics.CreateGameEvent(// Category
                                                eGALabels.Quit, (int)(time_of_pause - TELROZOLevel.level_starting_time),
                                                // Label
                                                string.Empty);
    }

    IEnumerator QuitToMap()
    {
        pause_quit_fader.gameObject.SetActive(true);
        Color c = pause_quit_fader.color;

        // fade_time is a rate, not a duration: alpha rises by 1.2 per second, so a fully
        // transparent fader becomes opaque after about 0.83 s.
        while (c.a < 1.0f)
        {
            c.a += Time.deltaTime * fade_time;
            if (c.a > 1.0f)
            {
                c.a = 1.0f;
            }
            pause_quit_fader.color = c;
            yield return 1;
        }

        SceneManager.LoadScene(eTELROZOLevelNames._2_LoadScene.ToString());
    }


    IEnumerator WaitForFadeEffectToBeDone(bool force = false)
    {
        // Waits for the ambient channel to reach 0 only when no stages are unlocked or force is
        // set; otherwise it ends at once.
        if ((Inventory.StagesUnlocked == 0) || force)
        {
            while (TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient) > 0)
            {
                yield return 1;
            }
        }
    }

    IEnumerator RestoreSettingsSceneView()
    {
        // The target is the ambient volume at call time; the channel then climbs from 0 back to it
        // at 1.2 per second.
        float _target_volume = TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient);
        float _cur_volume = 0.0f;
        while (_cur_volume < _target_volume)
        {
            _cur_volume += Time.deltaTime * fade_time;
            if (_cur_volume > _target_volume)
            {
                _cur_volume = _target_volume;
            }
            TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Ambient, _cur_volume);
            yield return 1;
        }
    }

    #region IBackButton implementation

    public void RegisterBackButton()
    {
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
        Debug.LogWarning(BackButtonScanner.current_focus + " and " + canclose);
        // The focus check ignores presses while another focus is active, and canclose stays false
        // until the window has reported itself open.
        if ((BackButtonScanner.current_focus == Focus) && (canclose))
        {
            CloseOptionsPanel();            
        }
    }
    #endregion
}
