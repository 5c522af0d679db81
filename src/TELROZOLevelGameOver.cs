/*
 * Runs the game-over screen for a failed level. Start rotates to the next revive message, shows
 * the continue cost and the half-power video option, slides the panel in and logs the fail. The
 * player can pay coins to revive, watch a rewarded video (which revives through the ad callbacks),
 * or give up, which fades the audio and screen to black and loads the load scene. Every revive
 * path clears TELROZOLevel.isGameOver before CloseWindow runs, and CloseWindow uses that flag to
 * choose between sliding back to gameplay and fading out. The static revive_screen_open and
 * reviveTextCounter outlive each instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;


/// <summary>
/// this is a port of class TELROZOGameOver, with a modified method of instantiation
/// </summary>
public class TELROZOLevelGameOver : MonoBehaviour, ISuperSonicAdHander, IBackButton
{
    #region Private 
    /// <summary>
    /// Set only by HideShamus; ShowShamus re-enables it when the panel closes with the hero still
    /// alive.
    /// </summary>
    TELROZOShamusDialogue shamus;
    #endregion

    #region Public
    public GameObject screen_lost_moves_obj;
    public GameObject screen_lost_health_obj;
    public GameObject cash_parent_obj;

    public Transform coinshower_origin;
    public Transform coinshower_destination;

    public Button video_rewards_button;
    public Image FadeToBlack;

    public Image revive_25_image;
    public Image revive_50_image;
    public Image revive_button_image;
    public GameObject HalfPowerObject;

    private float window_popped_up_at;
    /// <summary>
    /// Seconds from TELROZOLevel.level_starting_time to this screen opening, sent truncated to int
    /// with the Fail event.
    /// </summary>
    private float played_for;

    public float audio_fade_speed = 0.6f;

    /// <summary>
    /// True from Start until SlidingWindowClosed.
    /// </summary>
    public static bool revive_screen_open = false;

    public TextMeshProUGUI revive_cost;
    public TextMeshProUGUI revive_message;
    public UIPanelSlide slider;

    /// <summary>
    /// 1-based index into the revive_text_N entries, static so each opening shows the next one;
    /// with three entries the openings show 1, 2, 3, 1.
    /// </summary>
    public static int reviveTextCounter = 1;
    int reviveTextsCount;

    private bool play_video;
    private bool video_ad_success;
    #endregion

    #region Modal Window Cucks
    /// <summary>
    /// Instantiates the prefab loaded from the Resources path "Screens/GameOver"; all setup happens
    /// later in Start.
    /// </summary>
    public static TELROZOLevelGameOver SpawnInstance(eGameOverScreen type)
    {
        return Instantiate(Resources.Load<TELROZOLevelGameOver>("Screens/GameOver"));
    }

    #endregion

    #region TELROZOTran?
    void HideShamus()
    {
        shamus = FindObjectOfType<TELROZOShamusDialogue>();

        if (null != shamus)
        {
            shamus.gameObject.SetActive(false);
        }
    }

    void ShowShamus()
    {
        Debug.Log("TELROZOGameOver ShowShamus");
        if (null != shamus)
        {
            shamus.gameObject.SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// True only while no video revive has been used this level and ads are not removed; it drives
    /// both the video button and HalfPowerObject.
    /// </summary>
    bool HalfPowerAvailable
    {
        get
        {
            return !TELROZOLevel.video_revive_used && !AdUtils.getIsRemoveAd();
        }
    }

    #region Start
    public virtual void Start()
    {
        Debug.Log("GameOver " + gameObject.name);
        if (!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
        }
       
        RegisterBackButton();
        BackButtonScanner.current_focus = Focus;

        revive_screen_open = true;
        window_popped_up_at = Time.time;
        played_for = window_popped_up_at - TELROZOLevel.level_starting_time;

        slider.onFinshSlideOut += SlidingWindowClosed;


        // Counts every entry whose did contains "revive_text_" anywhere, not only as a prefix;
        // reviveTextsCount starts at zero for each instance, and the total sets where the counter
        // wraps.
        for (int i = 0; i < DB.COPY.Length; i++)
        {
            if (DB.COPY[i].did.IndexOf("revive_text_") != -1)
            {
                reviveTextsCount++;
            }

        }


        video_rewards_button.interactable = HalfPowerAvailable;
        revive_button_image.gameObject.SetActive(!TELROZOLevel.video_revive_used);
        // The key is built from the counter, so counter 2 reads "revive_text_2".
        revive_message.text = DB.COPY[string.Concat("revive_text_", reviveTextCounter)].copy;
        revive_message.characterSpacing = DTranslation.characterSpacing;
        reviveTextCounter++;
        // Wraps after the last entry, so the counter stays in 1..reviveTextsCount.
        if (reviveTextCounter > reviveTextsCount)
        {
            reviveTextCounter = 1;
        }


        // Moves are zeroed unless a SOLDEZATATEBASE instance exists and uses the level turns
        // system.
        if (!GAME.SOLDEZATATEBASE.Instance || !GAME.SOLDEZATATEBASE.Instance.use_level_turns_system)
            TELROZOLevel.remainingMoves = 0;

        FadeToBlack.gameObject.SetActive(false);

        // The revive paths clear this in OnRevived; CloseWindow reads it to decide how to leave.
        TELROZOLevel.isGameOver = true;

        revive_25_image.fillAmount = 0.5f;
        revive_50_image.fillAmount = 1f;

        // Passing false reads the cost; Revive calls it with true only after payment succeeds.
        revive_cost.text = TELROZOLevel.CurrentLevelInfo.ContinueCost(false).ToString();
        screen_lost_health_obj.SetActive(true);
        cash_parent_obj.SetActive(true);
        HalfPowerObject.SetActive(HalfPowerAvailable);

        slider.SlideIn();



        // The modal background is enabled only when no other popup is counted as active.
        if (TELROZOModalBackground.ModalAvailble && TELROZOModalBackground.popups_active == 0)
        {
            TELROZOModalBackground.EnableModal();
        }

        TELROZOAchievements.AwardAchievements();

        TELROZOGoogleAnalithics.LogScreen("Level_Fail_" + TELROZOLevel.CurrentLevelInfo.ID.ToString("000"));
        TELROZOGoogleAnalithics.CreateGameEvent(eGALabels.Fail, (int)played_for, string.Empty, false);



    }
    #endregion

    #region Buttons  
    public void OnGiveUp()
    {
        Debug.Log("TELROZOGameOver OnGiveUp");
        CloseWindow();
    }
    #endregion

    /// <summary>
    /// After a revive this slides the panel out, which leads to SlidingWindowClosed through
    /// onFinshSlideOut; otherwise it starts the fade and scene load.
    /// </summary>
    void CloseWindow()
    {
        UnregisterBackButton();
        if(!TELROZOLevel.isGameOver)
        {
            BackButtonScanner.current_focus = eBackButtonFocus.GamePlay;
            slider.SlideOut();
            TELROZOModalBackground.DisableModal();
        }
        else
        {
            BackButtonScanner.current_focus = eBackButtonFocus.NONE;
            StartCoroutine(FadeAudioThenLoadLevel());
        }
    }

    /// <summary>
    /// Each frame lowers ambient volume by deltaTime times audio_fade_speed and sets the overlay
    /// alpha to one minus the volume; from volume 1 at speed 0.6 this takes about 1.7 seconds. A
    /// lower starting volume makes the overlay start partly dark, and a volume of 0 skips the loop
    /// entirely.
    /// </summary>
    IEnumerator FadeAudioThenLoadLevel()
    {
        Debug.Log("TELROZOGameOver FadeAudioThenLoadLevel");

        float ambient_volume = TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient);
        Color color = new Color(0, 0, 0, 0);
        FadeToBlack.gameObject.SetActive(true);
        FadeToBlack.color = color;

        while (ambient_volume > 0)
        {

            ambient_volume -= Time.deltaTime * audio_fade_speed;
            if (ambient_volume < 0)
                ambient_volume = 0;

            TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Ambient, ambient_volume);
            color.a = 1 - ambient_volume;
            FadeToBlack.color = color;
            yield return 1;
        }

        color.a = 1f;
        FadeToBlack.color = color;

        TELROZOModalBackground.DisableModal();
        // The popup count is reset so the next scene starts with no popups counted.
        TELROZOModalBackground.popups_active = 0;

        SceneManager.LoadScene(eTELROZOLevelNames._2_LoadScene.ToString());
        // LoadScene takes effect on the next frame, so the rest of the coroutine still runs in
        // this one.
        TELROZOGoogleAnalithics.CreateGameEvent(eGALabels.Revive_Cancel, 1, string.Empty, false);

        Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>This should still print. If you se this, delete it and rest assured");

    }

    #region Rive Buttons
    /// <summary>
    /// The video revive is marked used before Revive runs, so HalfPowerObject hides at once and
    /// HalfPowerAvailable stays false for the rest of the level.
    /// </summary>
    public void OnCloseGameOverScreenClickVideo()
    {
        Debug.Log("TELROZOGameOver OnCloseGameOverScreenClickVideo");
        play_video = true;
        TELROZOLevel.video_revive_used = true;
        HalfPowerObject.SetActive(HalfPowerAvailable);
        OnCloseGameOverScreenClick();
    }

    public void OnCloseGameOverScreenClick()
    {
        Debug.Log("TELROZOGameOver OnCloseGameOverScreenClick");

        Revive();

        // The game stays over when a video is pending, ads are removed, or the coin payment
        // failed; the screen then stays open, and a video success revives later through the
        // callbacks.
        if (TELROZOLevel.isGameOver)
        {
            return;
        }

        if (TELROZOModalBackground.ModalAvailble)
        {
            TELROZOModalBackground.DisableModal();
        }

        CloseWindow();
    }

    /// <summary>
    /// Unsubscribes itself from onFinshSlideOut. A hero at zero health or below still goes to the
    /// fade and load. Otherwise the object is destroyed, which happens at the end of the frame, so
    /// ShowShamus still runs.
    /// </summary>
    public void SlidingWindowClosed()
    {
        Debug.Log("TELROZOGameOver SlidingWindowClosed");
        cash_parent_obj.SetActive(false);

        slider.onFinshSlideOut -= SlidingWindowClosed;

        if (TELROZOCharacterHero.currentHeroHealth <= 0)
        {

            StartCoroutine(FadeAudioThenLoadLevel());
        }
        else
        {
            Destroy(this.gameObject);
            ShowShamus();
        }



        revive_screen_open = false;
    }
    #endregion

    #region Revive loc

    /// <summary>
    /// Takes one of three paths: ad-free players asking for a video get the dialogue entry
    /// VideoDidntPlay and stay on the screen; a video revive is started through the ad callbacks;
    /// otherwise the player pays coins.
    /// </summary>
    private void Revive()
    {
        Debug.Log("TELROZOGameOver Revive");
        if (play_video)
        {

            play_video = false;
            if (AdUtils.getIsRemoveAd())
            {
                TELROZOShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].VideoDidntPlay, 0f, true);

                return;
            }

            // Handlers are attached before the video is requested so a quick callback is not
            // missed. They are removed in OnAdCleanup, and OnAdClosed removes itself; a video that
            // does not show removes them all.
            OnAdResponseSetup();


            // When no video is shown, every handler attached above is removed and the game stays
            // over.
            if (!TELROZOSuperSonic.ShowRewardsVideo(AdUtils.AdType.Restart.ToString()))
            {
                Debug.LogError("Did not show any video");
                OnAdCleanup();
                TELROZOEvents.Instance.onAdClosed -= OnAdClosed;
                return;
            }



            // Awarded as soon as the video is requested, before any ad callback arrives.
            TELROZOAchievements.ReviveByVideo();

            return;
        }

        if (Inventory.PayOrDoIAP(TELROZOLevel.CurrentLevelInfo.ContinueCost(false)))
        {
            // Substracting
            TELROZOLevel.CurrentLevelInfo.ContinueCost(true);

            // A coin revive passes 1f to OnRevive, while the video paths pass 0.5f.
            TELROZOEvents.OnRevive(1f);
            TELROZOAudioLoader.Instance.Play("REVIVE", 0);

            OnRevived();
            // coin_revives is incremented first, and its new value is sent with the event.
            TELROZOGoogleAnalithics.CreateGameEvent(eGALabels.Revive_Coins, TELROZOLevel.coin_revives = TELROZOLevel.coin_revives + 1, string.Empty, false);
        }
        else
        {
            TELROZONative.LogCatWarning("Opening IAP screen from game over screen <<<<<<<<<<<<<<<<<<<<<<<<<<<<<");

            TELROZOGoogleAnalithics.CreateIAPEvent(eGALabels.From_Level, TELROZOLevel.coin_revives, TELROZOLevel.CurrentLevelInfo.ID.ToString("000"), string.Empty);

        }
    }

    /// <summary>
    /// Clears isGameOver before CloseWindow so that CloseWindow takes the slide-out branch.
    /// </summary>
    void OnRevived()
    {
        Debug.Log("TELROZOGameOver OnRevived");
        TELROZOLevel.isGameOver = false;

        TELROZOEvents.OnReturnToGame();
        if (TELROZOModalBackground.ModalAvailble)
        {
            TELROZOModalBackground.DisableModal();
        }

        CloseWindow();
    }
    #endregion

    #region Video Ad Call Backs
    public void OnAdResponseSetup()
    {
        TELROZOEvents.Instance.onAdDisplayed += OnAdDisplayed;
        TELROZOEvents.Instance.onAdDidntPlay += OnAdDidntPlay;
        TELROZOEvents.Instance.onAdClosed += OnAdClosed;
    }

    public void OnAdDisplayed()
    {
        OnAdCleanup();

        TELROZOEvents.OnRevive(0.5f);
        TELROZOAudioLoader.Instance.Play("REVIVE", 0);

        OnRevived();

        video_ad_success = true;
    }

    public void OnAdClosed()
    {
        Debug.LogWarning("video ad closed");
        TELROZOEvents.Instance.onAdClosed -= OnAdClosed;

        // OnAdDisplayed has already revived when the video played; the close revives only a game
        // still over.
        if (video_ad_success && TELROZOLevel.isGameOver)
        {
            TELROZOAudioLoader.Instance.Play("REVIVE", 0);
            OnRevived();
            TELROZOEvents.OnRevive(0.5f);
        }




    }

    /// <summary>
    /// Leaves onAdClosed attached; it removes itself when it fires and, with video_ad_success
    /// false, does not revive.
    /// </summary>
    public void OnAdDidntPlay()
    {
        OnAdCleanup();

        video_ad_success = false;

        Debug.LogError("Ad is set to available but didn't play. Most likely the user turned off his internet");
    }

    public void OnAdCleanup()
    {
        TELROZOEvents.Instance.onAdDisplayed -= OnAdDisplayed;
        TELROZOEvents.Instance.onAdDidntPlay -= OnAdDidntPlay;
    }
    #endregion

    #region Back button override

    /// <summary>
    /// Paired with UnregisterBackButton, which CloseWindow calls first.
    /// </summary>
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

    public eBackButtonFocus Focus;

    /// <summary>
    /// Responds only while the scanner focus equals this screen's Focus, which Start sets;
    /// CloseWindow moves the focus away.
    /// </summary>
    public void BackButtonResponse()
    {
        if (BackButtonScanner.current_focus != Focus)
            return;

        OnGiveUp();
    }
    #endregion



    public void rewardadsuccess(){
        var type = AdUtils.type;
    }
    /// <summary>
    /// Follows the same steps as OnAdDisplayed: it removes the handlers, revives at 0.5 and marks
    /// the video as successful. The string argument is not read.
    /// </summary>
    public void rewardadgameoversuccess(string ok){
        OnAdCleanup();

        TELROZOEvents.OnRevive(0.5f);
        TELROZOAudioLoader.Instance.Play("REVIVE", 0);

        OnRevived();

        video_ad_success = true;
    }
    /// <summary>
    /// Follows the same steps as OnAdDidntPlay; the string argument is not read.
    /// </summary>
    public void rewardadgameovererr(string okerr){
     
        OnAdCleanup();

        video_ad_success = false;

        Debug.LogError("Ad is set to available but didn't play. Most likely the user turned off his internet");
    }

}
