/*
 * Shows a timed mystery gift chest that unlocks once the network clock from GKSNTP passes the
 * saved Inventory.MysteryTimer. Update recomputes the seconds left each frame and shows a
 * countdown while updating_timer is set. SetTimer runs at Start and whenever GKSNTP validates its
 * timer, and decides whether to count down or mark the gift ready. A click on a ready chest saves
 * the next unlock time, picks coins or a stat from a probability row chosen by the number of gifts
 * already claimed, and opens the reward popup. Without a validated clock, clicks only show an
 * offline message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

using System.Collections.Generic;
using System;

using MBS;

public class TELROZOMysterboxSelect : MonoBehaviour, IPointerClickHandler
{
    public UIMysteryBoxReveal mb;
    public GameObject locked_graphic_object;
    public GameObject root_object;

    public GameObject sunburst_object;
    public Animator mystery_box;
    public TextMeshProUGUI chest_text;
    public Transform sunburst;
    public float normal_speed;
    public float fast_speed;

    /// <summary>
    /// Seconds until the gift unlocks; zero or less means claimable. It keeps its last value while
    /// the clock is unavailable, which is why OnPointerClick also checks isTimeAvailable.
    /// </summary>
    int timer;

    public string locked_sound = "MYSTERYLOCKED";
    public string unlocked_sound = "MYSTERYAVAILABLE";

    /// <summary>
    /// Sunburst spin rate in degrees per second around z: fast_speed while a gift is ready,
    /// normal_speed after a claim.
    /// </summary>
    float current_speed;
    int[] current_probability_list;

    public static bool inactive_from_notification = false;
    public static bool gift_owed = false;

    /// <summary>
    /// Positions in a probability row: index 0 weights coins and index 1 weights a stat. Count is
    /// how many entries are read, so each row needs at least two.
    /// </summary>
    public enum eTELROZOProbabilityOrder : int
    {
        COINS = 0,
        STAT,
        Count
    }

    /// <summary>
    /// True while the chest shows its ready state; it keeps Update from resetting the label to
    /// dashes when the clock drops out after the gift became ready.
    /// </summary>
    bool giftReady;
    /// <summary>
    /// When true, Update rewrites the countdown and watches for zero. It is cleared once the gift
    /// is enabled and set again after a claim or ForceTimerTo.
    /// </summary>
    bool updating_timer = false;

    // Use this for initialization
    void Start()
    {
        // These subscriptions let SetTimer run again once the clock validates; the SetTimer call
        // below does nothing if the time is not yet available.
        GKSNTP.onTimerValidated += TestLockedStatus;
        GKSNTP.onPauseResumed += OnPauseResume;
        mystery_box.speed = 0.7f;
        // The Animator starts disabled, and EnableMysteryGift and DisableMysteryGift set its
        // Selected flag only while it is enabled.
        this.mystery_box.enabled = false;
        this.sunburst_object.SetActive(false);

        SetTimer();
        if (UIUtilities.CheckIphoneX())
        {
            this.mb.transform.localScale *= 1.0f;
        }

        giftReady = false;
    }

    void OnDestroy()
    {
        // The unsubscribe is skipped when TELROZOEvents is already gone, even though the handlers
        // are on GKSNTP.
        if (null == TELROZOEvents.Instance)
            return;

        GKSNTP.onTimerValidated -= TestLockedStatus;
        GKSNTP.onPauseResumed -= OnPauseResume;
    }

    void OnPauseResume()
    {
        // Dashes stay until Update next writes a countdown, which it does only while the clock is
        // available and updating_timer is set.
        chest_text.text = "--:--:--";
    }

    void TestLockedStatus()
    {
        Debug.Log("TEST LOCKED STATUS CALLED ");
        SetTimer();
    }

    // Update is called once per frame
    void Update()
    {
        if (((bool)GKSNTP.Instance) && (GKSNTP.Instance.isTimeAvailable))
        {
            // Example: MysteryTimer 5000 and CurrentTime 4880.4 give timer = (int)119.6 = 119,
            // which ConvertToTimer formats for the label.
            timer = (int)(Inventory.MysteryTimer - GKSNTP.Instance.CurrentTime);
            if (updating_timer)
            {
                // Zero already counts as unlocked here, while SetTimer needs a negative value. A
                // timer of exactly 0 at SetTimer therefore turns ready on the next frame through
                // this branch.
                if (timer <= 0)
                {
                    EnableMysteryGift();

                    updating_timer = false;
                    chest_text.text = DB.COPY.map_mysterygift.copy;
                }
                else
                {
                    chest_text.text = TELROZOExtensionFunctions.ConvertToTimer(timer);
                }
            }
        }
        else if (!giftReady)
        {
            // Reached only when no gift is showing as ready; a ready chest keeps its label while
            // the clock is unavailable.
            chest_text.text = "--:--:--";
        }

        if (sunburst_object.activeSelf)
        {
            sunburst.Rotate(0, 0, Time.deltaTime * current_speed);
        }
    }

    void SetTimer()
    {
        giftReady = false;
        if (((bool)GKSNTP.Instance) && (GKSNTP.Instance.isTimeAvailable))
        {
            timer = (int)(Inventory.MysteryTimer - GKSNTP.Instance.CurrentTime);
            Debug.Log("SetTimer() ********** timer " + timer + " Inventory.MysteryTimer: " + Inventory.MysteryTimer +
                " GKSNTP.Instance.CurrentTime: " + GKSNTP.Instance.CurrentTime);
            if (timer < 0)
            {
                EnableMysteryGift();
                updating_timer = false;
            }
            else
            {
                updating_timer = true;
            }
        }
    }

    public void ForceTimerTo(int value)
    {
        // The label updates at once, but the new unlock time is saved only when the network clock
        // is available; otherwise Inventory.MysteryTimer is left unchanged.
        chest_text.text = TELROZOExtensionFunctions.ConvertToTimer(value);

        if (((bool)GKSNTP.Instance) && (GKSNTP.Instance.isTimeAvailable))
        {
            // Example: CurrentTime 1000 and value 60 store 1060, so Update counts 60 seconds down.
            Inventory.MysteryTimer = GKSNTP.Instance.CurrentTime + value;
            Debug.Log("********* SAVING Inventory.MysteryTimer " + Inventory.MysteryTimer);
            Inventory.SaveInventory();
            updating_timer = true;
        }
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData data)
    {
        Debug.Log("timer " + timer + "  GKSNTP.Instance.isTimeAvailable: " + ((bool)GKSNTP.Instance && GKSNTP.Instance.isTimeAvailable) + " updating_timer " + updating_timer
            + " gift_owed: " + gift_owed);


        // A claim needs both an elapsed timer and a valid clock, so a timer value left over from
        // before the clock dropped cannot claim.
        if ((timer <= 0) && ((bool)GKSNTP.Instance) && (GKSNTP.Instance.isTimeAvailable))
        {
            TELROZOAudioLoader.Instance.Play(unlocked_sound);

            // Example: CurrentTime 1000.7 truncates to 1000; with BonusBoxTimer 3600 the next
            // unlock is at 4600.
            Inventory.MysteryTimer = (int)GKSNTP.Instance.CurrentTime + DB.GAMEDATA[0].BonusBoxTimer;
            Inventory.SaveInventory();
            Debug.Log("********* SAVING Inventory.MysteryTimer " + Inventory.MysteryTimer + " : " + DB.GAMEDATA[0].BonusBoxTimer);

            updating_timer = true;
            DisableMysteryGift();

            // GiftCount still holds the pre-claim count here, so the row depends on how many gifts
            // came before this one; it is incremented only after the popup is spawned.
            FetchProbabilityList();
            eTELROZOProbabilityOrder _type = SelectGiftByprobability();
            cmlData param = new cmlData();
            // The very first gift is always reported as coins, with a coin amount whatever the roll.
            if (Inventory.GiftCount == 0)
            {
                param.Set("reward", "coins");
            }
            else
            {
                param.Set("reward", (_type == eTELROZOProbabilityOrder.STAT ? "stat" : "coins"));
            }
            // Stat rewards always have quantity 1; coin amounts come from
            // PopupMysteryGiftReceive.GetCoins().
            param.Seti("qty", (param.String("reward") == "stat" ? 1 : PopupMysteryGiftReceive.GetCoins()));
            PopupMysteryGiftReceive box = PopupMysteryGiftReceive.SpawnInstance(param);
            box.transform.SetParent(GameObject.Find("PreGamePopups").transform);

            if (UIUtilities.CheckIphoneX())
            {
                box.transform.localScale *= 0.9f;
            }

            Inventory.GiftCount++;

            sunburst_object.SetActive(false);
        }
        else if ((timer > 0) && ((bool)GKSNTP.Instance) && (GKSNTP.Instance.isTimeAvailable ))
        {
            // The clock is valid but time remains, so only the locked sound plays.
            TELROZOAudioLoader.Instance.Play(locked_sound);
        }
        else
        {
            // Reached when the clock is unavailable. The message shown depends on whether the
            // device reports any network reachability.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Debug.Log("ALERT : " + DB.COPY.mystery_gift_offline_internet.copy);
                TELROZONative.ShowMessage(DB.COPY.map_mysterygift.copy, DB.COPY.mystery_gift_offline_internet.copy, DB.COPY.button_ok.copy);
            }
            else
            {
                Debug.Log("ALERT : " + DB.COPY.mystery_gift_offline_claim.copy);
                TELROZONative.ShowMessage(DB.COPY.map_mysterygift.copy, DB.COPY.mystery_gift_offline_claim.copy, DB.COPY.button_ok.copy);
            }
            TELROZOAudioLoader.Instance.Play(locked_sound);
        }

    }

    void DisableMysteryGift()
    {
        if (this.mystery_box.enabled)
        {
            mystery_box.SetBool("Selected", false);
        }
        this.sunburst_object.SetActive(false);
        current_speed = normal_speed;

        giftReady = false;
    }

    /// <summary>
    /// Marks the gift as claimable: it shows the gift label, turns on the sunburst at fast speed
    /// and sets giftReady so that Update keeps the label.
    /// </summary>
    void EnableMysteryGift()
    {
        chest_text.text = DB.COPY.map_mysterygift.copy;
        Debug.Log("chest_text.text " + chest_text.text);

        if (this.mystery_box.enabled) 
        {
            mystery_box.SetBool("Selected", true);
        }
        this.sunburst_object.SetActive(true);
        current_speed = fast_speed;

        giftReady = true;
    }

    /// <summary>
    /// Takes the first DB.GIFTAWARDS entry whose GiftCount is at least the claimed count, so
    /// entries act as ascending thresholds; with no match the previous row stays in place. Example:
    /// thresholds 0, 5 and 20 with 3 claimed gifts select the entry with 5.
    /// </summary>
    void FetchProbabilityList()
    {
        int gifts = Inventory.GiftCount;

        for (int i = 0; i < DB.GIFTAWARDS.Length; i++)
        {
            if (DB.GIFTAWARDS[i].GiftCount >= gifts)
            {
                current_probability_list = DB.GIFTAWARDS[i].Probabilities;
                break;
            }
        }
    }

    /// <summary>
    /// Turns the row into cumulative limits over its nonzero weights and rolls once. Example: row
    /// {70, 30} gives limits 70 and 100; a roll of 45 returns COINS and a roll of 85 returns STAT.
    /// A single nonzero weight returns its type without rolling.
    /// </summary>
    eTELROZOProbabilityOrder SelectGiftByprobability()
    {
        List<int> _probabilities = new List<int>();
        List<int> _match_index = new List<int>();
        int _probability_total = 0;

        //get all the nonzero probabilities
        for (int i = 0; i < (int)eTELROZOProbabilityOrder.Count; i++)
        {
            if (current_probability_list[i] != 0)
            {
                _probability_total += current_probability_list[i];
                _probabilities.Add(_probability_total); // Add probability limit to the List
                _match_index.Add(i);
            }
        }

        if (_match_index.Count == 1)
        {
            return (eTELROZOProbabilityOrder)_match_index[0];
        }

        // Integer Random.Range excludes its upper bound, so the roll is 0 to 99.
        int number = UnityEngine.Random.Range(0, 100); // Pick number between 0 and 100

        // Compare the number to probabilities
        for (int i = 0; i < _probabilities.Count; i++)
        {
            if (_probabilities[i] >= number)
            {
                return (eTELROZOProbabilityOrder)_match_index[i];
            }
        }

        // Reached when every limit is below the roll, for example row {40, 20} with a roll of 75;
        // the last nonzero entry is then chosen.
        return (eTELROZOProbabilityOrder)_match_index[_match_index.Count-1];
    }
    #endregion
}
