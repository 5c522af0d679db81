/*
 * Runs the level-complete screen. It unlocks the next level, counts the level score up on screen
 * and awards stars. It turns leftover moves into bonus points and gold, rains coin sprites into
 * the gold counter, and can double the gold after a rewarded video. Start builds a state machine
 * whose entry actions chain from sliding in through score counting, moves bonus and rewards banner
 * to idle, each action setting the next state when its work ends, while SkipTheEntireThing writes
 * the final values at once. The static gold_bonus, cur_points, star_count and the two video ad
 * flags are shared between the counting, shower and ad callback paths, and closing either raises
 * the level-up event or fades to black and loads the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GAF;
using GAF.Core;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GKSLevelVictory : MonoBehaviour, ISuperSonicAdHander, IBackButton
{
    #region FIELDS

    /// <summary>
    /// States run in declared order from SlidingIn to Idle, each entry action moving on to the
    /// next; Close is added without an action and only marks the screen as closing.
    /// </summary>
    protected enum eProgressState
    {
        SlidingIn,
        Countscore,
        ShowMovesLeft,
        AwardMovesLeftBonus,
        ShowRewardsBanner,
        Idle,
        Close
    };

    [SerializeField] public GameObject replaykit_button;
    [SerializeField] public Animator loot_animator;
    [SerializeField] public Animator game_over_screen_animator;
    [SerializeField] public GameObject screen_progress;
    [SerializeField] public GameObject loot_heart_obj;
    [SerializeField] public GameObject loot_gold_obj;
    [SerializeField] public GameObject continue_button;
    [SerializeField] public GameObject rewards_banner_object;
    [SerializeField] public GameObject video_rewards_object;
    [SerializeField] public GameObject moves_left_obj;

    /// <summary>
    /// Indexed by star_count, so entries 0 to 2 are granted in order as the score passes each
    /// StarRequirements entry.
    /// </summary>
    [SerializeField] public GKSStarAward[] stars;
    [SerializeField] public TextMeshProUGUI score_text;
    [SerializeField] public TextMeshProUGUI best_score_text;
    [SerializeField] public Text loot_gold_text;
    [SerializeField] public Button star_screen_skip_button;

    [SerializeField] public Sprite coin_shower_icon;
    [SerializeField] public string coins_counter_id;
    public Image FadeToBlack;

    /// <summary>
    /// Static, so the value outlives this instance; the moves bonus is added to it and CoinShower
    /// credits it to Inventory.Coins.
    /// </summary>
    public static int gold_bonus;

    /// <summary>
    /// Counts down from shower_count as coins land; the coin that brings it to zero writes the
    /// exact final total instead of the running tally.
    /// </summary>
    private int coins_left = 0;
    private int cur_points;
    private int cur_loot;
    private int star_count = 0;

    private int best_score = 0;

    /// <summary>
    /// Points added per frame while counting; DetermineCounterSpeed overwrites it from the level
    /// score in Start.
    /// </summary>
    public int count_incrementer = 9;

    [NonSerialized] public bool counters_completed = false;
    public float post_complete_recording_delay = 1f;

    public float delay_before_countdown = 0.75f;
    public float audio_fade_speed = 0.6f;

    /// <summary>
    /// Start sets both flags true so the first shower runs without waiting; WatchVideo clears them
    /// and the ad callbacks set them again.
    /// </summary>
    private bool video_ad_success = false;
    private bool video_ad_closed = false;


    /// <summary>
    /// Starts true; WaitBeforeStoppingRecording waits on it together with counters_completed.
    /// </summary>
    [NonSerialized] public bool stars_completed = true;

    private MBS.mbsStateMachine<eProgressState> state;
    private GKSShamusDialogue shamus;
    /// <summary>
    /// Kept true while _animateDoubler loops, so SkipTheEntireThing doesn't start a second wobble.
    /// </summary>
    private bool do_coin_jiggle = false;

    private GKSScreenshots screenshots_panel;		
    #endregion


    private int current_tally = 0;
    /// <summary>
    /// gold_bonus divided by shower_count with integer division, e.g. 1000 / 50 = 20 per landed
    /// coin; with gold_bonus below 50 it is 0 and the tally stays 0 until the last coin.
    /// </summary>
    private int bonus_per_coin = 0;
    private const int shower_count = 50;
    public float golden_shower_drop_speed = 0.2f;
    public eBackButtonFocus Focus;

    /// <summary>
    /// Spawns the instance.
    /// </summary>
    /// <returns>The instance.</returns>
    public static GKSLevelVictory SpawnInstance()
    {
        // Loads the LevelVictory prefab from Resources and clones it; the clone's Start then
        // drives the whole screen.
        return Instantiate(Resources.Load<GKSLevelVictory>("Screens/LevelVictory"));
    }

    private void HideShamus()
    {
        if (shamus != null)
        {
            StartCoroutine(GKSCharacterPool.ReturnAfterScale(shamus.transform));
        }
    }

    private void ShowShamus()
    {
        shamus = GKSCharacterPool.Requisition(ePooledCharacters.Shamus, this.transform).GetComponent<GKSShamusDialogue>();
    }

    /// <summary>
    /// Hides the share button first; the share path fades audio, and
    /// HandleActionShareDialogFinished makes the opposite fade call when the dialog closes.
    /// </summary>
    public void ShareReplayKitVideo()
    {
        replaykit_button.gameObject.SetActive(false);
        if (ISN_ReplayKit.Instance.IsAvailable)
        {
            if (ISN_ReplayKit.Instance.IsRecodingAvailableToShare)
            {
                ISN_ReplayKit.Instance.ShowVideoShareDialog();
                GKSAudioLoader.FadeAudio(3f, true);
            }
            else
            {
                IOSNativePopUpManager.showMessage(DB.COPY.error_novideo.copy, string.Empty);
                replaykit_button.gameObject.SetActive(false);
            }
        }
    }

    void HandleActionShareDialogFinished(ReplayKitVideoShareResult res)
    {
        GKSAudioLoader.FadeAudio(3f, false);
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Successsss "+gameObject.name);
        if(!AdUtils.getIsRemoveAd()){
            AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
        }
        
        // Subscribes to the back event; OnDestroy and CloseWindow unsubscribe it.
        RegisterBackButton();

        // Resets the static star queue and busy flag so awards from an earlier screen don't carry
        // over.
        GKSStarAward.cueue = new List<GKSStarAward>();
        GKSStarAward.busy = false;

        // With both true, CoinShower does not wait for an ad before its first, undoubled shower.
        video_ad_success = video_ad_closed = true;

        replaykit_button.gameObject.SetActive(false);

        ISN_ReplayKit.ActionShareDialogFinished +=  HandleActionShareDialogFinished;

        // The next level is unlocked and the saved score read before any counting, so best_score
        // starts from the stored value.
        Inventory.UnlockLevel(GKSLevel.CurrentLevelInfo.ID + 1);
        best_score = Inventory.LevelScore(GKSLevel.CurrentLevelInfo.ID);
        best_score_text.text = string.Format(DB.COPY.level_complete_bestscore.copy, best_score.FormattedCurrency());

        // Without the turns system there is no moves bonus, so remaining moves are zeroed.
        if (!GAME.SOLDEZATATEBASE.Instance || !GAME.SOLDEZATATEBASE.Instance.use_level_turns_system)
        {
            GKSLevel.remainingMoves = 0;
        }

        FadeToBlack.gameObject.SetActive(false);

        star_count = cur_points = 0;

        // Every state must be added before the first SetState below, which runs the entry action
        // immediately.
        state = new MBS.mbsStateMachine<eProgressState>();
        state.AddState(eProgressState.SlidingIn, onSetStateSlidingIn);
        state.AddState(eProgressState.Countscore, onSetStateCountScore);
        state.AddState(eProgressState.ShowMovesLeft, onSetStateShowMovesRemaining);
        state.AddState(eProgressState.AwardMovesLeftBonus, onSetStateAwardMovesLeftBonus);
        state.AddState(eProgressState.ShowRewardsBanner, onSetStateShowRewardsBanner);
        state.AddState(eProgressState.Idle, onSetStateIdle);
        state.AddState(eProgressState.Close);

        HideShamus();

        game_over_screen_animator.SetBool("Open", true);
        if(GKSModalBackground.ModalAvailble)
        {
            if(GKSModalBackground.popups_active == 0)
            {
                GKSModalBackground.EnableModal();
            }
        }

        SetState(eProgressState.SlidingIn);
        // Must run before BeginCounter fires, since AddPoint reads count_incrementer every frame.
        DetermineCounterSpeed(GKSLevel.currentScore);

        if (shamus != null)
        {
            Destroy(shamus.gameObject);
        }

        // Counting begins half a second after the slide-in state is entered.
        Invoke("BeginCounter", 0.5f);
        GKSGoogleAnalithics.LogScreen("Level_Complete_" + GKSLevel.CurrentLevelInfo.ID.ToString("000"));
    }

    /// <summary>
    /// Clears back-button focus and stops both the default audio channel and channel 1, which the
    /// coin rain uses, so no counter or rain sound outlives the screen.
    /// </summary>
    private void OnDestroy()
    {
        UnregisterBackButton();
        BackButtonScanner.current_focus = eBackButtonFocus.NONE;
        GKSAudioLoader.Instance.StopPlaying();
        GKSAudioLoader.Instance.StopPlaying(1);
    }

    #region STATE MACHINE
    private void BeginCounter()
    {
        SetState(eProgressState.Countscore);
    }

    /// <summary>
    /// Sets the state and runs its entry action at once, so an action that calls SetState runs the
    /// next action inside the current call.
    /// </summary>
    private void SetState(eProgressState new_state)
    {
        state.SetState(new_state);
        state.PerformAction();
    }

    public void StarSlammedDown()
    {
    }

    /// <summary>
    /// Polls each frame until both counting and star animations report done, then waits
    /// post_complete_recording_delay before stopping the replay recording.
    /// </summary>
    private IEnumerator WaitBeforeStoppingRecording()
    {
        while (counters_completed == false || stars_completed == false)
        {
            yield return new WaitForEndOfFrame();
        }

		yield return new WaitForSeconds(post_complete_recording_delay);
		FinishedDisplayingScreen ();
    }

    /// <summary>
    /// Reached after the moves bonus; saves inventory and shows the continue button.
    /// </summary>
    void onSetStateIdle()
    {
        Inventory.SaveInventory();
        continue_button.SetActive(true);
        StartCoroutine(WaitBeforeStoppingRecording());
    }

    public void FinishedDisplayingScreen()
    {
        Debug.Log("FinishedDisplayingScreen");
        // Does nothing unless recording was turned on at level start.
        if (!GKSSLevelStart.replayKitOn)
            return;
        ISN_ReplayKit.Instance.StopRecording();
        if (ISN_ReplayKit.Instance.IsAvailable && GKSSLevelStart.replayKitOn)
        {
            replaykit_button.SetActive(true);
        }
    }

    void onSetStateSlidingIn()
    {
        screen_progress.SetActive(true);
        // Shifts the animated panel up by 1000 units.
        game_over_screen_animator.transform.Translate(0, 1000, 0);
    }

    public virtual void onSetStateShowMovesRemaining()
    {
        // The moves counter is shown only with the turns system; the bonus state is entered either
        // way and handles the no-turns case itself.
        if(GAME.SOLDEZATATEBASE.Instance && GAME.SOLDEZATATEBASE.Instance.use_level_turns_system)
        {
            moves_left_obj.SetActive(true);
        }
        SetState(eProgressState.AwardMovesLeftBonus);
    }

    public virtual void onSetStateCountScore()
    {
        // With no audio manager the score never counts and the chain stops in this state.
        if (null == GKSAudioManager.Instance)
        {
            return;
        }
		StartCoroutine (__startScoreCountdown ());    
    }

	/// <summary>
	/// Waits delay_before_countdown, then counts from cur_points, which Start set to 0, up to the
	/// level score.
	/// </summary>
	IEnumerator __startScoreCountdown()
	{
		yield return new WaitForSeconds(delay_before_countdown);
		StartCoroutine(AddPoint(GKSLevel.currentScore));
	}

	void onSetStateAwardMovesLeftBonus()
    {
		StartCoroutine (CountDownMovesLeft ());
    }

	/// <summary>
	/// No banner is shown here; the state passes straight on to Idle.
	/// </summary>
	void onSetStateShowRewardsBanner()
	{
		SetState (eProgressState.Idle);
	}

    #endregion

    /// <summary>
    /// Shows the video tutorial dialogue on the level named in the first Shamus data entry, then
    /// clears the flag so it shows only once.
    /// </summary>
    void TestForShamus()
    {
        if (Inventory.ShamusFirstVideoTut && GKSLevel.CurrentLevelInfo.ID == DB.SHAMUSDATA[0].VideoTutorialTurn)
        {
            GKSShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].AboutVideo);
            Inventory.ShamusFirstVideoTut = false;
        }
    }

    /// <summary>
    /// Shows the gold counter and, when ads are on and the network is reachable, the video doubler
    /// offer; the shower then credits and animates gold_bonus.
    /// </summary>
    void doShowRewards()
    {
        loot_gold_obj.SetActive(true);

        video_rewards_object.SetActive(AdUtils.getIsRemoveAd () != true && Application.internetReachability > NetworkReachability.NotReachable);

        TestForShamus();
        StartCoroutine(_animateDoubler());

        loot_heart_obj.SetActive(false);
        loot_gold_text.text = "x 0";
        StartCoroutine(CoinShower());
    }

    /// <summary>
    /// Wobbles the doubler offer: rotation follows the sine and x offset the cosine of an angle
    /// stepped by 0.2 radians per frame, about 31 frames per cycle, with amplitude 1; the rotation
    /// is reset when the loop ends.
    /// </summary>
    IEnumerator _animateDoubler()
    {
        float accumulator = 0;
        Vector3 original_position = video_rewards_object.transform.localPosition;
        Vector3 euler = video_rewards_object.transform.localEulerAngles;
        do_coin_jiggle = true;
        while (do_coin_jiggle)
        {
            euler.z = UnityEngine.Mathf.Sin(accumulator) * 1f;
            yield return new WaitForEndOfFrame();
            video_rewards_object.transform.localEulerAngles = euler;
            video_rewards_object.transform.localPosition  = original_position + new Vector3(Mathf.Cos(accumulator)*1f, 0);
            accumulator += 0.2f;
        }
        video_rewards_object.transform.localEulerAngles = Vector3.zero;

    }

    void DetermineCounterSpeed(int source)
    {
        // see script: googlesheet_charts_gerneral / Value_Counter_Speed
        //  value /  count_speed = # count iterations to complete counter  : # seconds to complete
        //      1 /            1 =                      1                  :  12.5 milli
        //    120 /           30 =                      4                  :   0.05        
        //   1000 /           60 =                     16                  :   0.2
        //  10000 /          120 =                     83                  :   1 second
        // 9999999 /         180 =                  55555                  :  11.11 seconds

        int[] score_limits = new int[] { 0, 120, 1000, 10000, 9999999 };
        int[] counters = new int[] { 1, 30, 60, 120, 180 };

        // Searches down from the top limit for the highest one not above source; e.g. for 500 the
        // limits 9999999, 10000 and 1000 are above it and 120 is not, so i is 1 and the increment
        // is 500 / 30 = 16, while below 120 the search reaches 0 and gives 1.
        int i = score_limits.Length;
        do
        {
            i = i - 1;
        }
        while (i > 0 && score_limits[i] > source);

        count_incrementer = (i == 0) ? 1 : (source / counters[i]);
    }

    /// <summary>
    /// Stops all coroutines and pending invokes, so a running AddPoint, moves countdown or shower
    /// halts where it is before the final values are written.
    /// </summary>
    public void SkipTheEntireThing()
    {
        GKSAudioLoader.Instance.StopPlaying();
        star_screen_skip_button.gameObject.SetActive(false);

        StopAllCoroutines();
        CancelInvoke();

        if (GAME.SOLDEZATATEBASE.Instance && !GAME.SOLDEZATATEBASE.Instance.use_level_turns_system)
        {
            GKSLevel.remainingMoves = 0;
        }

        // Applies the whole moves bonus at once, at the same 1000 per move that CountDownMovesLeft
        // uses, so skipping gives the same total and gold as letting the counter run.
        int moves_left_bonus = GKSLevel.remainingMoves * 1000;
        // Starts from the level score rather than cur_points, so any partial count is discarded.
        cur_points = GKSLevel.currentScore;
        cur_points = cur_points + moves_left_bonus;
        gold_bonus += moves_left_bonus;
        score_text.text = cur_points.FormattedCurrency();

        // Checks each remaining requirement against the full total; stars already granted while
        // counting are skipped because the loop starts at star_count.
        for (int i = star_count; i < 3; ++i)
        {
            if (cur_points >= GKSLevel.CurrentLevelInfo.StarRequirements[i])
            {
                stars[star_count].Receive();
                star_count++;
            }
        }

        if (star_count > Inventory.LevelStars(GKSLevel.CurrentLevelInfo.ID))
        {
            Inventory.SetLevelStars(GKSLevel.CurrentLevelInfo.ID, star_count);
        }

        // best_score takes this run's total for the label.
        best_score = cur_points;
        best_score_text.text = string.Format(DB.COPY.level_complete_bestscore.copy, best_score.FormattedCurrency());

        GKSLevel.remainingMoves = 0;
        loot_gold_obj.SetActive(true);
        if (GAME.SOLDEZATATEBASE.Instance && GAME.SOLDEZATATEBASE.Instance.use_level_turns_system)
        {
            moves_left_obj.SetActive(true);
        }
        rewards_banner_object.SetActive(true);
        rewards_banner_object.GetComponent<Animator>().enabled = false;
        rewards_banner_object.transform.localScale = Vector3.one;
        video_rewards_object.SetActive( AdUtils.getIsRemoveAd () != true && Application.internetReachability != NetworkReachability.NotReachable );

        TestForShamus();
        if (!do_coin_jiggle)
        {
            StartCoroutine(_animateDoubler());
        }
        if (Inventory.ShamusFirstVideoTut && GKSLevel.CurrentLevelInfo.ID == DB.SHAMUSDATA[0].VideoTutorialTurn)
        {
            GKSShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].AboutVideo);
            Inventory.ShamusFirstVideoTut = false;
        }

        // Lets WaitBeforeStoppingRecording proceed once stars_completed also holds.
        counters_completed = true;

        // doShowRewards starts the coin shower, which credits gold_bonus to Inventory.Coins.
        doShowRewards();

        SetState(eProgressState.Idle);
    }

    /// <summary>
    /// Waits a second, then adds 1000 points per remaining move every 0.025 seconds with the coin
    /// counter sound playing.
    /// </summary>
    IEnumerator CountDownMovesLeft()
    {
        if (GAME.SOLDEZATATEBASE.Instance && !GAME.SOLDEZATATEBASE.Instance.use_level_turns_system)
        {
            GKSLevel.remainingMoves = 0;
        }
        else
        {
            int down_to = 0;
            yield return new WaitForSeconds(1f);
            GKSAudioLoader.Instance.Play(coins_counter_id);
            // The post-decrement runs the body once per remaining move and leaves the count at -1,
            // hence the reset below; e.g. 3 moves add 3000 points and 3000 gold.
            while (0 < GKSLevel.remainingMoves--)
            {
                yield return new WaitForSeconds(0.025f);
                down_to = down_to + 1000;
                AddPointToScore(1000);
            }
            GKSLevel.remainingMoves = 0;
            gold_bonus += down_to;
            // The shower credited gold_bonus before the moves bonus, so the bonus is credited here.
            Inventory.Coins += down_to;
            // The moves bonus can add stars after AddPoint saved them, so they are saved again here.
            if (star_count > Inventory.LevelStars(GKSLevel.CurrentLevelInfo.ID)) Inventory.SetLevelStars(GKSLevel.CurrentLevelInfo.ID, star_count);
            GKSAudioLoader.Instance.StopPlaying();
        }
		SetState(eProgressState.ShowRewardsBanner);
    }

    /// <summary>
    /// With level-up points to spend, the level-up event takes over; otherwise the screen fades out
    /// and loads the next scene.
    /// </summary>
    private void ShowLevelUp()
    {
        Debug.Log("GKSLevelVictory ShowLevelUp");
        if (PopupLevelup.points_available > 0)
        {
            if (null != shamus)
            {
                Destroy(shamus.gameObject);
            }

            GKSEvents.OnShowLevelUp();
        }
        else
        {
            StartCoroutine(FadeAudioThenLoadLevel());
        }            
    }

    /// <summary>
    /// Adds amt to the displayed score, raises the best score label when passed, and grants at most
    /// one star per call.
    /// </summary>
    private void AddPointToScore(int amt)
    {
        cur_points = cur_points + amt;

        if (cur_points > best_score)
        {
            best_score = cur_points;
            best_score_text.text = string.Format(DB.COPY.level_complete_bestscore.copy, best_score.FormattedCurrency());
        }
        score_text.text = cur_points.FormattedCurrency();

        // Only the next unearned star is tested, so a step that passes two requirements grants one
        // star in that call.
        if (star_count < 3 && cur_points >= GKSLevel.CurrentLevelInfo.StarRequirements[star_count])
        {
            stars[star_count].Receive();
            star_count++;
        }
    }

    /// <summary>
    /// Counts cur_points up to val by count_incrementer once per frame; e.g. val 500 with increment
    /// 16 takes 31 steps to 496, then the overshoot check sets 500 exactly, after which rewards
    /// show, a higher star count is saved and the moves state follows.
    /// </summary>
    IEnumerator AddPoint(int val)
    {
        GKSAudioLoader.Instance.Play(coins_counter_id);
        while (val > cur_points)
        {
            yield return 0;
            if (cur_points + count_incrementer > val)
            {
                cur_points = val;
                AddPointToScore(0);
            }
            else
            {
                AddPointToScore(count_incrementer);
            }
        }
        counters_completed = true;

        star_screen_skip_button.gameObject.SetActive(false);

        doShowRewards();

        if (star_count > Inventory.LevelStars(GKSLevel.CurrentLevelInfo.ID))
        {
            Inventory.SetLevelStars(GKSLevel.CurrentLevelInfo.ID, star_count);
        }

        GKSAudioLoader.Instance.StopPlaying();

        SetState(eProgressState.ShowMovesLeft);
    }

    /// <summary>
    /// Called once per landed coin; gold_bonus_version picks whether the final total shown is
    /// doubled.
    /// </summary>
    private void UpdateGoldLootTally(bool  gold_bonus_version = true)
    {
        coins_left = coins_left - 1;

        if (0 == coins_left)
        {
            // The final coin of a shower started after a video shows gold_bonus doubled; the first
            // shower shows the plain amount.
            if (gold_bonus_version)
            {
                loot_gold_text.text = string.Format("x {0}", gold_bonus * 2);
            }
            else
            {
                loot_gold_text.text = string.Format("x {0}", gold_bonus);
            }
            GKSAudioLoader.Instance.StopPlaying(1);
        }
        else
        {
            current_tally = current_tally + bonus_per_coin;
            loot_gold_text.text = string.Format("x {0}", current_tally);
        }
    }

    public float golden_shower_rain_rate_min = 0.0f;
    public float golden_shower_rain_rate_max = 0.1f;
    
    public string coin_rain_audio = "COIN";
    /// <summary>
    /// Waits a quarter second, then until the ad has closed, and rains 50 coins in bursts of 3 to 6
    /// at random gaps of up to 0.1 seconds only if the ad succeeded; both flags are cleared
    /// afterwards, so a further shower needs the ad callbacks to set them again.
    /// </summary>
    IEnumerator CoinShower(bool coin_doubler = false)
    {
        BackButtonScanner.current_focus = Focus;

        // Coins are credited when the shower starts, before any coin lands and whether or not the
        // shower plays; a moves bonus added later is credited by CountDownMovesLeft. A second call
        // after a rewarded video credits gold_bonus again; that second credit is the doubling.
        Inventory.Coins += gold_bonus;
        bonus_per_coin = gold_bonus / shower_count;
        // A doubled shower starts its tally at gold_bonus, so with 1000 it climbs 1020, 1040 and
        // so on, and the last coin shows 2000.
        current_tally = coin_doubler ? gold_bonus : 0;

        coins_left = shower_count;

        yield return new WaitForSeconds(0.25f);

        while(!video_ad_closed){
            yield return new WaitForEndOfFrame();
        }
        if(video_ad_success)
		{
	        GKSAudioLoader.Instance.Play(coin_rain_audio, 1);
	        int coins_launched = 0;
            while (coins_launched < shower_count)
            {
                int count = UnityEngine.Random.Range(3, 7);
                for (int i = 0; i < count; ++i)
	            {
	                GameObject go = new GameObject(string.Concat("GoldenShowerMist", coins_launched));
	                go.transform.SetParent(loot_gold_obj.transform);
	                // Coins spawn at a random x between -80 and 525 and y 820 in the gold object's
	                // local space, then shift up by 1 to 15 units.
	                go.transform.localPosition = new Vector3(UnityEngine.Random.Range(-80f, 525f), 820);
	                go.AddComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
	                Image img = go.AddComponent<Image>(); // declare variable to get image's color after reset
	                img.rectTransform.sizeDelta = new Vector2(60, 60);
	                img.sprite = coin_shower_icon;
	                go.transform.Translate(0, UnityEngine.Random.Range(1f, 15f), 0);
	                // coin_doubler becomes the gold_bonus_version flag applied when this coin
	                // lands.
	                StartCoroutine(AnimateCoinToTarget(go.transform, loot_gold_obj.transform.position, this.golden_shower_drop_speed, coin_doubler));
	                // Ends the burst as soon as the 50th coin is launched.
	                if (++coins_launched >= shower_count)
	                {
	                    break;
	                }
	            }
	            yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 0.1f));
	        }
		}
		video_ad_closed = video_ad_success = false;
    }

    /// <summary>
    /// SmoothDamp moves the coin each frame until it is within 10 units of the target; the landing
    /// then updates the tally and destroys the coin.
    /// </summary>
    IEnumerator AnimateCoinToTarget(Transform source, Vector3 destination, float time, bool gold_bonus = true)
    {
        Vector3 velocity = Vector3.zero;
        while (Vector3.Distance(source.position, destination) > 10f)
        {
            source.position = UnityEngine.Vector3.SmoothDamp(source.position, destination, ref velocity, time);
            yield return 0;
        }

        UpdateGoldLootTally(gold_bonus);

        Destroy(source.gameObject);
    }

    /// <summary>
    /// Takes back-button focus away during the ad, and the ad handlers restore it; the offer is
    /// hidden and Inventory.Doubler counted whether or not ads are removed.
    /// </summary>
    public void WatchVideo()
    {
        if (AdUtils.getIsRemoveAd() != true)
        {
            OnAdResponseSetup();
            video_ad_success = video_ad_closed = false;
            BackButtonScanner.current_focus = eBackButtonFocus.NONE;
            GKSSuperSonic.ShowRewardsVideox2(AdUtils.AdType.X2Coin.ToString());
        }
        else
        {
            GKSShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].VideoDidntPlay);
        }
        Inventory.Doubler++;

        video_rewards_object.SetActive(false);
    }

    /// <summary>
    /// onAdClosed is removed by OnAdClosed itself, the other two by OnAdCleanup.
    /// </summary>
    public void OnAdResponseSetup()
    {
        GKSEvents.Instance.onAdDisplayed += OnAdDisplayed;
        GKSEvents.Instance.onAdDidntPlay += OnAdDidntPlay;
        GKSEvents.Instance.onAdClosed += OnAdClosed;
    }

    /// <summary>
    /// The doubled shower starts now but waits inside CoinShower until OnAdClosed sets
    /// video_ad_closed.
    /// </summary>
    public void OnAdDisplayed()
    {
        OnAdCleanup();
        video_ad_success = true;

        Debug.LogWarning("video ad was successful");

        StartCoroutine(CoinShower(true));
    }

    public void OnAdClosed()
    {
        Debug.LogWarning("video ad closed");

        video_ad_closed = true;

        GKSEvents.Instance.onAdClosed -= OnAdClosed;

        BackButtonScanner.current_focus = Focus;
    }

    /// <summary>
    /// No shower is started on this path, so no doubled gold is credited.
    /// </summary>
    public void OnAdDidntPlay()
    {
        BackButtonScanner.current_focus = Focus;
        OnAdCleanup();
        video_ad_success = false;

        Debug.LogError("Add is set to available but didn't play. Most likely the user turned off his internet");
    }

    public void OnAdCleanup()
    {
        GKSEvents.Instance.onAdDisplayed -= OnAdDisplayed;
        GKSEvents.Instance.onAdDidntPlay -= OnAdDidntPlay;
    }


    /// <summary>
    /// isGameOver is set before SlidingWindowClosed; CloseWindow reads it to choose between fading
    /// out and only closing the panel.
    /// </summary>
    public void OnCloseGameOverScreenClick()
    {
        Debug.Log("GKSLevelVictory OnCloseGameOverScreenClick");
        BackButtonScanner.current_focus = eBackButtonFocus.NONE;
        GKSAudioLoader.Instance.StopPlaying(1);
        SetState(eProgressState.Close);
        GKSLevel.isGameOver = true;
        SlidingWindowClosed();
        if (GKSSLevelStart.replayKitOn == true)
        {
            GKSSLevelStart.replayKitOn = false;
            ISN_ReplayKit.Instance.StopRecording();
        }
    }

    public void SlidingWindowClosed()
    {
        Debug.Log("SlidingWindowClosed");
        if(AdUtils.getIsRemoveAd () != true){
            AdUtils.finishSession();
        }
        
       ShowLevelUp ();
            
    }

    /// <summary>
    /// While the game is not over only the panel closes and the modal background is released;
    /// otherwise the screen fades and loads the next scene.
    /// </summary>
    private void CloseWindow()
    {
        Debug.Log("CloseWindow");
        UnregisterBackButton ();

        if (false == GKSLevel.isGameOver)
        {
            game_over_screen_animator.SetBool("Open", false);
            GKSModalBackground.DisableModal();
        }
        else
        {
            StartCoroutine(FadeAudioThenLoadLevel());
        }
    }

	/// <summary>
	/// Lowers ambient volume by audio_fade_speed per second and sets the overlay alpha to 1 minus
	/// the volume; e.g. from volume 0.6 at speed 0.6 the fade takes one second and the overlay
	/// starts near 0.4 opacity.
	/// </summary>
	IEnumerator FadeAudioThenLoadLevel()
	{
		float vol = GKSAudioManager.GetVolume (eGKSAudioChannels.Ambient);
		Color temp = new Color (0f, 0f, 0f, 0f);

        FadeToBlack.gameObject.SetActive(true);
		FadeToBlack.color = temp;

        while (vol > 0f)
        {
            yield return 1;
            vol = vol - Time.deltaTime*audio_fade_speed;
            if( vol < 0f)
            {
                vol = 0f;
            }
            GKSAudioManager.SetVolume (eGKSAudioChannels.Ambient, vol);
            temp.a = 1f- vol;
            FadeToBlack.color = temp;
        }
        temp.a = 1f;
        FadeToBlack.color = temp;

        GKSModalBackground.DisableModal();
        GKSModalBackground.popups_active = 0;
        BackButtonScanner.current_focus = eBackButtonFocus.NONE;

		// The level at index Length - 2 of the level data leads to the post-last scene; every
		// other level goes to the load scene.
		if (GKSLevel.CurrentLevelInfo.ID == DB.LEVEL_DATA.Length - 2) 
        {
			GKSLevelLoader.show_text = false;
			SceneManager.LoadScene (eGKSLevelNames._6_PostLast.ToString ());
		}
		else 
        {
			SceneManager.LoadScene (eGKSLevelNames._2_LoadScene.ToString());
		}
	}

    public void RegisterBackButton()
    {
        Debug.Log("RegisterBackButton");

        GKSEvents.Instance.onBackEvent += BackButtonResponse;
    }

    public void UnregisterBackButton()
    {
        if (null != GKSEvents.Instance)
        {
            GKSEvents.Instance.onBackEvent -= BackButtonResponse;
        }
    }

    /// <summary>
    /// Acts only while this screen holds focus: skips the counting if the skip button is still
    /// shown, otherwise closes the screen.
    /// </summary>
    public void BackButtonResponse()
    {
        Debug.Log("BackButtonResponse");
        if (Focus == BackButtonScanner.current_focus)
        {
            if (star_screen_skip_button.gameObject.activeSelf)
            {
                SkipTheEntireThing();
            }
            else
            {
                OnCloseGameOverScreenClick();
            }
        }
    }

	/// <summary>
	/// Sets both flags before starting the shower, so the doubled shower runs without waiting for a
	/// close event; other ad types are ignored.
	/// </summary>
	public void rewardadsuccess(string ok)
	{
		if(AdUtils.type == AdUtils.AdType.X2Coin){
			video_ad_closed = true;
			video_ad_success = true;

			Debug.LogWarning("video ad was successful");

			StartCoroutine(CoinShower(true));
		}
	}

	/// <summary>
	/// Follows the same steps as OnAdDidntPlay, so no doubled shower starts.
	/// </summary>
	public void Rewardaderror(string err)
	{
		BackButtonScanner.current_focus = Focus;
		OnAdCleanup();
		video_ad_success = false;

		Debug.LogError("Add is set to available but didn't play. Most likely the user turned off his internet");
	}

}
