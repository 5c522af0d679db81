/*
 * Shows a reusable popup that grants one gift (coins, a spell, a weapon or a stat point) and, when
 * a timer is shown, counts down to the next gift. SpawnInstance keeps one instance, resets its
 * forced-gift state, applies any ForceItem data and calls OnCreated on reuse; OnCreated builds the
 * gift-test table, reads the timer and runs CalculateBonus. CalculateBonus either takes the forced
 * item or runs up to 50 random passes through the test methods, then AwardItems grants the result
 * and fills the UI. Closing goes through OnCloseClicked and OnDestroyThis, which hide the object
 * and hand back-button focus to its previous owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GAF.Core;
using MBS;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupMysteryGiftReceive : MonoBehaviour, IBackButton
{
    /// <summary>
    /// The one live popup; SpawnInstance reuses it while it exists, and OnDestroy clears it so the
    /// next call instantiates the prefab again.
    /// </summary>
    private static PopupMysteryGiftReceive _instance;

    public string popup_sound = "POPUPOPEN";

    public float audio_fade_speed = 1.2f;

    /// <summary>
    /// Scene loaded by FadeAudioThenLoadLevel when load_new_level is set, using the enum value's
    /// name as the scene name.
    /// </summary>
    public eTELROZOLevelNames level_to_Load_next = eTELROZOLevelNames._1_WorldMap;

    public Action onClose;

    public TextMeshProUGUI wow_text;
    public TextMeshProUGUI item_text;
    public TextMeshProUGUI stat_message_text;
    public TextMeshProUGUI att_textpro;
    public TextMeshProUGUI def_textpro;
    public TextMeshProUGUI hp_textpro;
    public TextMeshProUGUI header;
    public TextMeshProUGUI next_gift_text;

    public TextMeshProUGUI stat_text;

    public GameObject attIcon;
    public GameObject hpIcon;
    public GameObject defIcon;

    public Image item_image;

    public GameObject wow_object;
    public GameObject item_object;
    public GameObject stat_object;
    public GameObject health_object;
    public GameObject attack_object;
    public GameObject defense_object;

    public Transform stats_background;
    public Transform stats_left_obj;
    public Transform stats_right_obj;

    public Transform header_obj;
    public Transform parchment_obj;

    public bool show_timer = true;

    /// <summary>
    /// Index 0 is the fallback and index 1 the coin picture; from index 2 on, FindGraphic matches
    /// sprite names against powerup IDs.
    /// </summary>
    public Sprite[] all_item_sprites;
    /// <summary>
    /// Indexed by a weapon's WeaponClipId minus one, so clip id 1 uses element 0.
    /// </summary>
    public Sprite[] weapon_sprites;

    public Color upgraded_color;
    public Color current_colour;
    public Color outline_colour;
    public Color downgraded_color;

    public Vector3 hero_position;

    public bool load_new_level;

    private AudioClip original_audio_clip;

    /// <summary>
    /// Seconds left until Inventory.MysteryTimer, clamped at 0.
    /// </summary>
    private int timer;

    /// <summary>
    /// Holds the chosen gift's value, whose meaning depends on bonus_mode: a coin amount for Coins,
    /// a DB.POWERUPS index for Spell, a DB.WEAPONS index for Weapon, or 0/1/2 for
    /// HP/attack/defence.
    /// </summary>
    private int bonus_item = -1;

    /// <summary>
    /// A value of 0 or more skips the random draw in CalculateBonus and is used as bonus_item
    /// directly; -1 means draw one.
    /// </summary>
    public int force_item = -1;

    /// <summary>
    /// Points added to the chosen stat's inventory level by ShowNewStat; ForceItem can raise it
    /// from its default of 1.
    /// </summary>
    private int stat_upgrades = 1;

    private eMysterygifts bonus_mode;

    /// <summary>
    /// Maps each gift type to a test that takes the pass counter and returns 100 when it picked a
    /// gift, or the counter unchanged when it failed.
    /// </summary>
    private Dictionary<eMysterygifts, Func<int, int>> mysteries;

    /// <summary>
    /// True only when the timer is shown, notifications are on and the permission prompt has been
    /// counted fewer than 2 times.
    /// </summary>
    private bool show_notification_prompt;

    public eMysterygifts force_gift_type = eMysterygifts.Random;

    /// <summary>
    /// Number of text entries whose id contains "item_unlocked_luck_", which bounds the random
    /// suffix used for luck messages.
    /// </summary>
    public int luckMessageCounter;

    private TELROZOCharacterBase hero;
    /// <summary>
    /// Guards OnCloseClicked so a second click or back press during a delayed close is ignored.
    /// </summary>
    private bool close_clicked;

    /// <summary>
    /// Focus owner to restore on close; MainMenu is stored as Background instead.
    /// </summary>
    private eBackButtonFocus PreviousFocus;
    public eBackButtonFocus Focus;

    /// <summary>
    /// With hide_on_create and an existing instance, the popup is returned untouched; a new
    /// instance made with hide_on_create stays inactive and gets no forced data.
    /// </summary>
    public static PopupMysteryGiftReceive SpawnInstance(cmlData data = null, bool timer = true, bool hide_on_create = false)
    {
        if (hide_on_create && null != (UnityEngine.Object)_instance)
        {
            return _instance;
        }
        if (null == (UnityEngine.Object)_instance)
        {
            // A newly made instance does not run OnCreated here, unlike the reuse branch below.
            _instance = GameObject.Instantiate(Resources.Load<PopupMysteryGiftReceive>("Prefabs/MysteryGiftReceive"));
            _instance.show_timer = timer;
            _instance.force_item = -1;
            if (hide_on_create)
                _instance.gameObject.SetActive(false);
            else if (data != null)
                _instance.ForceItem(data);
        }
        else
        {
            _instance.show_timer = timer;
            _instance.gameObject.SetActive(true);
            // What an earlier forced gift set is cleared, so this gift is drawn afresh.
            _instance.force_item = -1;
            _instance.force_gift_type = eMysterygifts.Random;
            _instance.stat_upgrades = 1;

            if (data != null)
                _instance.ForceItem(data);
            else
                Debug.LogWarning("No data found when instantiating the popup");

            _instance.OnCreated();
        }
        // The three checks narrow the prompt flag in turn: it starts as show_timer, then needs
        // Notifications on, then a prompt count below 2.
        _instance.show_notification_prompt = _instance.show_timer;

        if (_instance.show_notification_prompt)
            _instance.show_notification_prompt = Inventory.Notifications;

        if (_instance.show_notification_prompt)
            _instance.show_notification_prompt = Inventory.NotificationPrompt < 2;

        _instance.PreviousFocus = BackButtonScanner.current_focus == eBackButtonFocus.MainMenu ? eBackButtonFocus.Background : BackButtonScanner.current_focus;
        // Focus is taken a moment later; SetFocus does nothing if the popup was hidden in the
        // meantime.
        _instance.Invoke("SetFocus", 0.05F);
        return _instance;
    }

    /// <summary>
    /// Makes this popup the back-button owner and subscribes to back events; OnDestroyThis undoes
    /// both.
    /// </summary>
    private void SetFocus()
    {
        if (gameObject.activeSelf)
        {
            BackButtonScanner.current_focus = Focus;
            RegisterBackButton();
        }
    }

    /// <summary>
    /// With qty 0 only the gift type is forced and the item is still drawn at random; with a
    /// non-zero qty the reward names a coin amount, a stat index or a specific item.
    /// </summary>
    public void ForceItem(cmlData data)
    {
        int qty = data.Int("qty");
        if (qty == 0)
        {
            switch (data.String("reward").ToLower().Trim())
            {
                case "stat":
                    force_gift_type = eMysterygifts.PositiveStat;
                    break;
                case "spell":
                    force_gift_type = eMysterygifts.Spell;
                    break;
                case "weapon":
                    force_gift_type = eMysterygifts.Weapon;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // The keyword cases compare a lowered, trimmed string, but the ID lookups in the
            // default case below compare the raw reward string.
            switch (data.String("reward").ToLower().Trim())
            {
                case "stat":
                    force_gift_type = eMysterygifts.PositiveStat;
                    // A plain "stat" reward leaves force_item at -1, so CalculateBonus still picks
                    // which of the three stats goes up.
                    stat_upgrades = data.Int("qty");
                    break;
                case "coins":
                    force_gift_type = eMysterygifts.Coins;
                    force_item = data.Int("qty");
                    break;
                case "hp":
                    force_gift_type = eMysterygifts.PositiveStat;
                    force_item = 0;
                    stat_upgrades = data.Int("qty");
                    break;
                case "att":
                    force_gift_type = eMysterygifts.PositiveStat;
                    force_item = 1;
                    stat_upgrades = data.Int("qty");
                    break;
                case "def":
                    force_gift_type = eMysterygifts.PositiveStat;
                    force_item = 2;
                    stat_upgrades = data.Int("qty");
                    break;
                default:
                    // Because index counts in step with i, force_item ends up as the item's
                    // position in DB.WEAPONS or DB.POWERUPS.
                    int index = 0;
                    for (int i = 0; i < DB.WEAPONS.Length; i++)
                    {
                        if (DB.WEAPONS[i].ID == data.String("reward"))
                        {
                            force_gift_type = eMysterygifts.Weapon;
                            force_item = index;
                            return;
                        }
                        index++;
                    }

                    index = 0;
                    for (int i = 0; i < DB.POWERUPS.Length; i++)
                    {
                        if (DB.POWERUPS[i].ID == data.String("reward"))
                        {
                            force_gift_type = eMysterygifts.Spell;
                            force_item = index;
                            return;
                        }
                        index++;
                    }

                    // A reward matching no keyword, weapon ID or powerup ID falls back to the
                    // level-based coin amount.
                    force_gift_type = eMysterygifts.Coins;
                    force_item = GetCoins();
                    break;
            }
        }
    }

    /// <summary>
    /// Dispatches on bonus_mode; a mode with no case here, such as Random, grants nothing and
    /// leaves the display unchanged.
    /// </summary>
    private void AwardItems()
    {
        switch (bonus_mode)
        {
            case eMysterygifts.Coins:
                AwardCoins();
                break;
            case eMysterygifts.Weapon:
                AwardAWeapon();
                break;
            case eMysterygifts.Spell:
                AwardASpell();
                break;
            case eMysterygifts.PositiveStat:
                AwardAStat();
                break;
        }
    }

    private void ScheduleNotification()
    {
        GKSNTP.checkForTimeOnResume = true;

        Debug.Log("PopupMysteryGiftReceive ScheduleNotification() Inventory.NotificationPrompt: " + Inventory.NotificationPrompt + " Inventory.Notifications: " + Inventory.Notifications);

        // Exit-time scheduling is requested only after the prompt has been counted at least once
        // and notifications are on.
        if(Inventory.NotificationPrompt >= 1 && Inventory.Notifications)
            GKSNTP.Instance.scheduleNotificationOnExit = true;
    }

    /// <summary>
    /// The prompt is counted and saved before the dialog appears, so a closed app still counts it
    /// toward the limit of 2 checked in SpawnInstance.
    /// </summary>
    private void RequestNotificationPermission()
    {
        if (!show_notification_prompt) return;

        Inventory.NotificationPrompt++;
        Inventory.SaveInventory();

        string message = DB.COPY.notify_first_request.copy;
        string header = DB.COPY.options_pushnotifications.copy;

        string yes = DB.COPY.notify_yes.copy;

        string no = DB.COPY.notify_no.copy;

        Debug.LogWarning("Showing header: " + header + " message " + message + "\nyes:" + yes + " no:" + no);
        // Resume time checks are switched off while the dialog is up; the YES handler turns them
        // back on.
        GKSNTP.checkForTimeOnResume = false;
        AndroidDialog dialog = AndroidDialog.Create(header, message, yes, no);
        dialog.ActionComplete += onDialogCloseAndroid;
    }

    /// <summary>
    /// On iPhone X layouts the stat panels and header are moved and scaled; OnDestroyThis later
    /// puts fixed positions back.
    /// </summary>
    private void Start()
    {
        if (UIUtilities.CheckIphoneX())
        {
            var tScene = SceneManager.GetActiveScene().buildIndex;

            // Build index 1 gets an extra shrink of the whole popup.
            if (tScene == 1) this.transform.localScale = new Vector3(0.85f, 0.85f, 1f);

            this.stats_background.localScale = new Vector3(1.4f, 1.4f, 1f);
            var tStatLeftRect = this.stats_left_obj.GetComponent<RectTransform>();
            tStatLeftRect.anchorMin         = new Vector2(0.625F,   tStatLeftRect.anchorMin.y);
            this.stats_left_obj.localPosition = new Vector3(this.stats_left_obj.localPosition.x, 240, this.stats_left_obj.localPosition.z);
            var tStatRightRect = this.stats_right_obj.GetComponent<RectTransform>();
            tStatRightRect.anchorMin          = new Vector2(0.365F,    tStatRightRect.anchorMin.y);
            this.stats_right_obj.localPosition = new Vector3(this.stats_right_obj.localPosition.x, 240, this.stats_right_obj.localPosition.z);

            var tHeaderRect = this.header_obj.GetComponent<RectTransform>();
            tHeaderRect.localPosition += Vector3.up * 250;
        }
    }

    private void onDialogCloseAndroid(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                Inventory.Notifications = true;
                // Scheduling runs half a second later through ScheduleNotification, which also
                // needs NotificationPrompt of at least 1.
                Invoke("ScheduleNotification", 0.5f);
                GKSNTP.checkForTimeOnResume = true;
                break;
            case AndroidDialogResult.NO:
                GKSNTP.Instance.CancelAllNotifications();
                Inventory.Notifications = false;
                break;
        }

        Inventory.SaveInventory();
    }

    private void onDialogClose(IOSDialogResult result)
    {
        switch (result)
        {
            case IOSDialogResult.YES:
                Inventory.Notifications = true;
                Inventory.SaveInventory();
                break;
            case IOSDialogResult.NO:
            // DECLINED is handled the same as NO: pending notifications are cancelled and
            // notifications are turned off.
            case IOSDialogResult.DECLINED:
                GKSNTP.Instance.CancelAllNotifications();
                Inventory.Notifications = false;
                Inventory.SaveInventory();
                break;
        }
    }
    /// <summary>
    /// Runs each time the popup is shown and rebuilds all per-show state; the steps near the end
    /// must stay in order because CalculateBonus needs the mysteries table and ShowNewStat(-1)
    /// resets label colours before a stat award recolours one.
    /// </summary>
    public void OnCreated()
    {
        //Let's count how many welcome back codes of luck we have.
        luckMessageCounter = 0;
        for (int i = 0; i < DB.COPY.Length; i++)
        {
            if (DB.COPY[i].did.IndexOf("item_unlocked_luck_") != -1)
                luckMessageCounter++;
        }
        
        this.downgraded_color = UIUtilities.HexToColor("ff0000");
        this.upgraded_color = UIUtilities.HexToColor("63B526");
        this.current_colour = UIUtilities.HexToColor("714C24");
        this.outline_colour = Color.white;
        this.att_textpro.outlineColor = this.outline_colour;
        this.def_textpro.outlineColor = this.outline_colour;
        this.hp_textpro.outlineColor = this.outline_colour;
        // The scale is reset because AwardCoins shrinks it by 0.6, which would compound over
        // reuses.
        this.item_image.transform.localScale = Vector3.one;

        mysteries = new Dictionary<eMysterygifts, Func<int, int>>();
        // Random maps to null, which is safe only because CalculateBonus replaces a Random mode
        // with a drawn type before looking it up.
        mysteries.Add(eMysterygifts.Random, null);
        mysteries.Add(eMysterygifts.Spell, doSelectSpellTest);
        mysteries.Add(eMysterygifts.Coins, doAwardCoinsTest);
        mysteries.Add(eMysterygifts.Weapon, doAwardWeaponTest);
        mysteries.Add(eMysterygifts.PositiveStat, doAwardStatTest);

        // Moving to the last sibling draws the popup above its siblings.
        this.transform.SetAsLastSibling();
        this.LoadHero();


        this.next_gift_text.gameObject.SetActive(show_timer);
        this.next_gift_text.text = string.Empty;
        // The countdown shows only when a time source is ready; otherwise the timer line stays
        // empty and the header reads as an item unlock.
        if (show_timer && (bool)GKSNTP.Instance && GKSNTP.Instance.isTimeAvailable)
        {
            this.timer = (int)(Inventory.MysteryTimer - GKSNTP.Instance.CurrentTime);

            if (this.timer <= 0) this.timer = 0;

            if (show_timer)
                Debug.LogWarning("Timer set to: " + this.timer);

            // An owed gift makes the countdown show zero.
            if (TELROZOMysterboxSelect.gift_owed)
                this.timer = 0;

            this.header.text = DB.COPY.map_mysterygift.copy.ToUpper();
            this.header.characterSpacing = DTranslation.characterSpacing;
            this.header.lineSpacing = DTranslation.lineSpacing;
            this.header.enableWordWrapping = true;
            this.SetTimerText();
            // UpdateTimer refreshes the text every second and cancels itself once the timer
            // reaches zero.
            this.InvokeRepeating("UpdateTimer", 1F, 1F);
        }
        else
        {
            this.header.text = DB.COPY.item_unlocked_title.copy.ToUpper();
            this.header.lineSpacing = DTranslation.lineSpacing;
            this.header.characterSpacing = DTranslation.characterSpacing;
        }

        // Remembers the clip on channel 0; FadeAudioThenLoadLevel fades the volume back up only if
        // one was found.
        TELROZOAudio[] components = TELROZOAudioManager.Instance.GetComponents<TELROZOAudio>();
        foreach (TELROZOAudio telrozoAudio in components)
        {
            if ((int)telrozoAudio.channel == 0)
                this.original_audio_clip = telrozoAudio.clip;
        }
        // Fills the three stat labels with current values without changing any stat.
        ShowNewStat(-1);
        CalculateBonus();
        TELROZOAudioLoader.Instance.Play(this.popup_sound, 2);
    }

    /// <summary>
    /// The hero comes from the character pool and is reparented under the "PreGamePopups" object,
    /// so it no longer moves with the popup and must be returned in OnDestroyThis.
    /// </summary>
    private void LoadHero()
    {
        this.hero = TELROZOCharacterPool.Requisition(ePooledCharacters.Knight, this.transform, 1f);
        this.hero.transform.position = this.hero_position;
        if (UIUtilities.CheckIphoneX())
        {
            this.hero.transform.position = this.hero_position + Vector3.down * 30;
        }
        this.hero.gameObject.SetSortingLayer("PreGamePopups");
        this.hero.transform.SetParent(GameObject.Find("PreGamePopups").transform);
    }

    /// <summary>
    /// Tears down the shown state without destroying the object, so SpawnInstance can reactivate
    /// it.
    /// </summary>
    private void OnDestroyThis()
    {
        // Clearing the flag lets the next showing be closed again.
        this.close_clicked = false;
        Time.timeScale = 1f;
        if (null != (UnityEngine.Object)this.hero)
            TELROZOCharacterPool.Instance.ReturnCharacter(this.hero.transform, false);
        this.UnregisterBackButton();
        if (onClose != null)
            onClose();
        onClose = null;
        // Stops the repeating timer update and any pending SetFocus or scheduling call.
        this.CancelInvoke();
        this.StopAllCoroutines();
        // Fixed panel positions replace any iPhone X layout applied in Start.
        stats_left_obj.localPosition = new Vector3(-583.6F, 283, 0);
        stats_right_obj.localPosition = new Vector3(700, 283, 0);
        header_obj.localPosition = new Vector3(7, 765, 0);
        parchment_obj.localPosition = new Vector3(0, -999, 0);
        // Saving here keeps the stats, coins or items granted during this showing.
        Inventory.SaveInventory();
        TELROZOEvents.OnMysteryGiftClosed();
        this.gameObject.SetActive(false);

        BackButtonScanner.current_focus = PreviousFocus;

        // Runs after focus is restored and only for the timed version of the popup.
        if (show_timer && Inventory.NotificationPrompt >= 1)
            ScheduleNotification();
    }

    /// <summary>
    /// Clearing the static lets SpawnInstance build a fresh instance after this one is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        _instance = null;
    }
    private void SetTimerText()
    {
        next_gift_text.text = string.Format(DB.COPY.map_nextmysterygift.copy, TELROZOExtensionFunctions.ConvertToTimer(this.timer));
        next_gift_text.characterSpacing = DTranslation.characterSpacing;
    }
    /// <summary>
    /// Recomputes the remaining time from the stored gift time on each tick instead of counting
    /// down locally.
    /// </summary>
    private void UpdateTimer()
    {
        if ((bool)GKSNTP.Instance && GKSNTP.Instance.isTimeAvailable)
        {
            this.timer = (int)(Inventory.MysteryTimer - GKSNTP.Instance.CurrentTime);
            if (this.timer <= 0)
            {
                this.timer = 0;
                this.CancelInvoke("UpdateTimer");
            }
            this.SetTimerText();
        }
    }

    /// <summary>
    /// "COIN" maps straight to element 1; other names are matched against sprites from element 2
    /// on, and no match gives element 0.
    /// </summary>
    private Sprite FindGraphic(string name)
    {
        if (name == "COIN") return all_item_sprites[1];

        for (int i = 2; i < all_item_sprites.Length; i++)
        {
            if (all_item_sprites[i].name == name) return all_item_sprites[i];
        }

        return all_item_sprites[0];
    }

    /// <summary>
    /// Coins and stat points are always candidates; spells and weapons join only if the inventory
    /// checks below pass.
    /// </summary>
    private void CalculateBonus()
    {
        int mod = 0;
        bool allowed_power = false;

        var list_of_possible_mystery = new List<int>();
        list_of_possible_mystery.Add((int)eMysterygifts.Coins);
        list_of_possible_mystery.Add((int)eMysterygifts.PositiveStat);

        if (Inventory.Powerups.Int(DB.POWERUPS.FIREBALLSTORM.ID) > 0)
        {
            list_of_possible_mystery.Add((int)eMysterygifts.Spell);
        }

        if (Inventory.Weapons.Int(DB.WEAPONS.RUSTYSWORD.ID) >= 0)
        {
            list_of_possible_mystery.Add((int)eMysterygifts.Weapon);
        }

        // A forced item skips the draw, so the forced type is awarded as it stands.
        this.bonus_item = this.force_item;
        this.bonus_mode = this.force_gift_type;

        // Each pass tries one type; a test returns 100 on success, which ends the loop, or returns
        // mod, which ++mod advances to the next pass. For example, if all 50 passes fail, the last
        // returns 49, allowed_power is set and the loop stops at 50.
        if (this.bonus_item < 0)
        {
            do
            {
                if (force_gift_type == eMysterygifts.Random)
                {
                    bonus_mode = (eMysterygifts) list_of_possible_mystery[UnityEngine.Random.Range(0, list_of_possible_mystery.Count)];
                }

                // With a forced type other than Random the same test repeats on each pass; coin
                // and stat tests always succeed on the first pass.
                mod = mysteries[bonus_mode](mod);
                if(mod == 49)
                    allowed_power = true;
                
            } while (++mod < 50);
        }

        // Fifty failed passes end in a coin award instead.
        if (allowed_power)
            AwardDefault();
        else
            AwardItems();
    }

    /// <summary>
    /// The amount is (2 + Level / 50) rounded to a whole number, times 1000, plus 500; for example,
    /// level 30 gives 2.6, rounded to 3, so 3500 coins. Mathf.Round sends halves to the even
    /// number, so level 25 gives 2.5, rounded to 2, for 2500.
    /// </summary>
    public static int GetCoins()
    {
        int coins = ((int) Mathf.Round((2F + (float) Inventory.Level / 50F) * 1000F / 1000F)) * 1000 + 500;
        Debug.Log("Mystery Gift awarding " + coins);
        return coins;
    }

    /// <summary>
    /// Replaces whatever gift was chosen with coins and writes the amount into force_item as well
    /// as bonus_item.
    /// </summary>
    private void AwardDefault()
    {
        this.bonus_mode = eMysterygifts.Coins;
        this.force_item = GetCoins();
        this.bonus_item = this.force_item;
        AwardItems();
    }

    /// <summary>
    /// A spell already at level 1 or higher is swapped for coins instead.
    /// </summary>
    private void AwardASpell()
    {
        if (Inventory.FetchPowerupLevelFromInventory(DB.POWERUPS[bonus_item].ID) > 0)
        {
            AwardDefault();
            return;
        }

        this.item_object.SetActive(true);
        this.stat_object.SetActive(false);
        this.item_image.sprite = this.FindGraphic(DB.POWERUPS[bonus_item].ID);
        this.item_text.characterSpacing = DTranslation.characterSpacing;
        this.item_text.lineSpacing = DTranslation.lineSpacing;
        this.item_text.text = string.Format(DB.COPY.item_unlocked_receiveitem.copy, DB.POWERUPS[bonus_item].Name);

        Inventory.Add("Powerups", 1f, DB.POWERUPS[bonus_item].ID);
    }

    /// <summary>
    /// A weapon the inventory already counts is swapped for coins instead.
    /// </summary>
    private void AwardAWeapon()
    {
        DBTypes.WEAPONS itemdB = DB.WEAPONS[bonus_item];
        if (Inventory.Weapons.Int(itemdB.ID) > 0)
        {
            AwardDefault();
            return;
        }

        this.item_text.characterSpacing = DTranslation.characterSpacing;
        this.item_text.lineSpacing = DTranslation.lineSpacing;
        this.item_text.text = string.Format(DB.COPY.item_unlocked_receiveweapon.copy, itemdB.Name);
        this.item_image.gameObject.SetActive(true);
        // The fixed size suits the weapon pictures; other gift types do not reset it.
        this.item_image.sprite = this.weapon_sprites[itemdB.WeaponClipId - 1];
        this.item_image.rectTransform.sizeDelta = new Vector2(180f, 261f);
        this.item_object.SetActive(true);
        this.stat_object.SetActive(false);
        TELROZOExtentionWEAPONS.Unlock(itemdB);
    }

    /// <summary>
    /// Grants bonus_item as the coin amount and shows a random luck message above the coin line.
    /// </summary>
    private void AwardCoins()
    {
        //Pick a random message from the "You feel luckier. You receive 1,000 Coins" messages...

        string welcome_back_message = DB.COPY["item_unlocked_luck_" + UnityEngine.Random.Range(1, this.luckMessageCounter)].copy;
        
        int coins = bonus_item;
        Inventory.GetVirtualCurrency(coins);
        this.item_text.characterSpacing = DTranslation.characterSpacing;
        this.item_text.text = welcome_back_message + "\n" + string.Format(DB.COPY.item_unlocked_receivecoins.copy, bonus_item);
        this.item_text.lineSpacing = DTranslation.lineSpacing;
        this.stat_object.SetActive(false);
        this.item_object.SetActive(true);
        this.item_image.sprite = this.FindGraphic("COIN");
        // Shrinks the coin picture relative to the scale of 1 set in OnCreated.
        this.item_image.transform.localScale *= 0.6f;
    }

    /// <summary>
    /// Shows only the row for the chosen stat, then ShowNewStat raises that stat and updates the
    /// numbers.
    /// </summary>
    private void AwardAStat()
    {
        //Pick a random message from the "You feel luckier. You receive 1,000 Coins" messages...
        string welcome_back_message = DB.COPY["item_unlocked_luck_" + UnityEngine.Random.Range(1, this.luckMessageCounter)].copy;

        this.health_object.SetActive(false);
        this.attack_object.SetActive(false);
        this.defense_object.SetActive(false);

        // 0 is HP, 1 is attack and 2 is defence, matching ForceItem and doAwardStatTest.
        switch (bonus_item)
        {
            case 0:
                this.health_object.SetActive(true);
                break;
            case 1:
                this.attack_object.SetActive(true);
                break;
            case 2:
                this.defense_object.SetActive(true);
                break;
        }
        this.stat_object.SetActive(true);
        this.item_object.SetActive(false);
        this.stat_message_text.characterSpacing = DTranslation.characterSpacing;
        this.stat_message_text.text = welcome_back_message + "\n" + DB.COPY.item_unlocked_receiveupgrade.copy;
        this.ShowNewStat(bonus_item);
    }

    /// <summary>
    /// Without a "Powerups" inventory node the pass fails.
    /// </summary>
    private int doSelectSpellTest(int counter)
    {
        int temp_bonus = -1;
        cmlData node = Inventory.inventory.GetFirstNodeOfType("Powerups");
        if (node != null)
        {
            List<DBTypes.POWERUPS> powerups_available_to_me = new List<DBTypes.POWERUPS>();
            for (int i = 0; i < DB.POWERUPS.Length; i++)
            {
                if (DB.POWERUPS[i].LevelRequired <= Inventory.Level)
                    powerups_available_to_me.Add(DB.POWERUPS[i]);
            }

            temp_bonus = -1;
            Debug.LogWarning("Available " + powerups_available_to_me.Count);

            if (powerups_available_to_me.Count > 0)
            {
                // Up to 10 random draws look for a powerup not yet held; if all 10 land on held
                // ones, the pass fails even when an unheld one exists.
                for (int x = 0; x < 10; x++)
                {
                    temp_bonus = UnityEngine.Random.Range(0, powerups_available_to_me.Count);
                    if (node.Int(powerups_available_to_me[temp_bonus].ID) > 0)
                    {
                        temp_bonus = -1;
                        continue;
                    }
                    else
                    {
                        Debug.LogWarning(temp_bonus);
                        // Converts the index within the filtered list into the powerup's index in
                        // DB.POWERUPS, which AwardASpell expects.
                        for (int i = 0; i < DB.POWERUPS.Length; i++)
                        {
                            if (DB.POWERUPS[i].ID == powerups_available_to_me[temp_bonus].ID)
                            {
                                temp_bonus = i;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }

        if (temp_bonus < 0)
            return counter;

        this.bonus_item = temp_bonus;
        // 100 is above the loop limit of 50 in CalculateBonus, so returning it ends the draw.
        return 100;
    }

    /// <summary>
    /// When the inventory's defined weapon entries minus one reach the number of DB weapons, the
    /// pass fails without drawing.
    /// </summary>
    private int doAwardWeaponTest(int counter)
    {
        if (Inventory.Weapons.defined.Count - 1 >= DB.WEAPONS.Length)
        {
            return counter;
        }

        int temp_bonus = 0;
        List<DBTypes.WEAPONS> weapons_available_to_me = new List<DBTypes.WEAPONS>();
        // Starts at 1, so the weapon at DB index 0 is never a candidate.
        for (int i = 1; i < DB.WEAPONS.Length; i++)
        {
            if (DB.WEAPONS[i].LevelNeeded <= Inventory.Level)
                weapons_available_to_me.Add(DB.WEAPONS[i]);
        }

        temp_bonus = -1;

        // No weapon past the first is open at the player's level, so this pass fails.
        if (weapons_available_to_me.Count == 0)
        {
            return counter;
        }

        for (int x = 0; x < 10; x++)
        {
            temp_bonus = UnityEngine.Random.Range(0, weapons_available_to_me.Count);
            // A non-empty inventory entry for the weapon counts as already held, and that draw is
            // retried.
            if (Inventory.Weapons.String(weapons_available_to_me[temp_bonus].ID) != string.Empty)
            {
                temp_bonus = -1;
                continue;
            }
            break;
        }

        if (temp_bonus < 0)
        {
            return counter;
        }

        // Maps the chosen weapon back to its DB.WEAPONS index for AwardAWeapon; the loop does not
        // break, so the last matching ID wins.
        for (int i = 0; i < DB.WEAPONS.Length; i++)
        {
            if (DB.WEAPONS[i].ID == weapons_available_to_me[temp_bonus].ID)
            {
                this.bonus_item = i;
            }
        }
        return 100;
    }

    /// <summary>
    /// Always succeeds with the level-based coin amount.
    /// </summary>
    private int doAwardCoinsTest(int counter)
    {
        this.bonus_item = GetCoins();
        return 100;
    }

    /// <summary>
    /// Always succeeds; Random.Range with int bounds excludes 3, so the stat index is 0, 1 or 2.
    /// </summary>
    private int doAwardStatTest(int counter)
    {
        this.bonus_item = UnityEngine.Random.Range(0, 3);
        return 100;
    }

    /// <summary>
    /// Lowers the Ambient volume by audio_fade_speed per second; for example, at 1.2 a volume of 1
    /// reaches 0 in about 0.83 seconds. It then loads the next scene, or raises the volume back to
    /// Inventory.BGVolume at the same rate.
    /// </summary>
    private IEnumerator FadeAudioThenLoadLevel()
    {
        float volume = TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient);
        while (volume > 0F)
        {
            // Yielding any non-null value other than a wait instruction resumes the coroutine on
            // the next frame.
            yield return (object)1;
            volume -= Time.deltaTime * this.audio_fade_speed;
            if (volume < 0F) volume = 0F;
            TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Ambient, volume);
        }
        if (this.load_new_level)
        {
            SceneManager.LoadScene(this.level_to_Load_next.ToString());
        }
        else
        {
            if (null != (UnityEngine.Object)this.original_audio_clip)
            {
                float target_vlume = Inventory.BGVolume;
                while (volume < target_vlume)
                {
                    yield return (object)1;
                    volume += Time.deltaTime * this.audio_fade_speed;
                    if (volume > target_vlume) volume = target_vlume;
                    TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Ambient, volume);
                }
            }
        }
    }

    /// <summary>
    /// A stat below 0 only refreshes the three labels; 0, 1 or 2 adds stat_upgrades to that
    /// inventory level, colours the label and shows the gain.
    /// </summary>
    protected void ShowNewStat(int stat)
    {
        this.hp_textpro.color = this.def_textpro.color = this.att_textpro.color = this.current_colour;
        // The amount added comes from stat_upgrades, whatever the local name suggests.
        int hero = this.stat_upgrades;
        int ammount, after;
        int ammount2 = 0;
        switch (stat)
        {
            case 0:
                ammount = TELROZOCharacterHero.HeroHP;
                Inventory.LevelHP += hero;

                after = TELROZOCharacterHero.HeroHP;
                ammount2 = after - ammount;
                this.hp_textpro.color = (Color)this.upgraded_color;

                //Stats are sometimes not adding up due to rouding of decimals, so we keep adding a single point until we get what we intended to.
                while (ammount2 < 1)
                {
                    ammount = TELROZOCharacterHero.HeroHP;
                    Inventory.LevelHP += 1;

                    after = TELROZOCharacterHero.HeroHP;
                    ammount2 = after - ammount;
                }
                break;
            case 1:
                ammount = TELROZOCharacterHero.HeroAtt;
                Inventory.LevelAtt += hero;

                after = TELROZOCharacterHero.HeroAtt;
                ammount2 = after - ammount;
                this.att_textpro.color = (Color)this.upgraded_color;

                while (ammount2 < 1)
                {
                    ammount = TELROZOCharacterHero.HeroAtt;
                    Inventory.LevelAtt += 1;
                    after = TELROZOCharacterHero.HeroAtt;
                    ammount2 = after - ammount;
                }
                break;
            case 2:
                ammount = TELROZOCharacterHero.HeroDef;
                Inventory.LevelDef += hero;
                after = TELROZOCharacterHero.HeroDef;
                ammount2 = after - ammount;
                this.def_textpro.color = (Color)this.upgraded_color;

                while (ammount2 < 1)
                {
                    ammount = TELROZOCharacterHero.HeroDef;
                    Inventory.LevelDef += 1;
                    after = TELROZOCharacterHero.HeroDef;
                    ammount2 = after - ammount;
                }
                break;
        }
        // The "+N" text is set only when a stat was raised; for -1 the label keeps its previous
        // content.
        if (stat >= 0)
        {
            this.stat_text.color = (Color)this.upgraded_color;
            this.stat_text.outlineColor = Color.white;
            this.stat_text.text = string.Format("+{0}", ammount2);
        }
        this.hp_textpro.text = TELROZOCharacterHero.HeroHP.ToString();
        this.att_textpro.text = TELROZOCharacterHero.HeroAtt.ToString();
        this.def_textpro.text = TELROZOCharacterHero.HeroDef.ToString();
    }

    /// <summary>
    /// Setting focus to NONE first means BackButtonResponse ignores further presses until focus is
    /// given back.
    /// </summary>
    public void OnCloseClicked()
    {
        if (this.close_clicked)
            return;
        this.close_clicked = true;

        BackButtonScanner.current_focus = eBackButtonFocus.NONE;
        // With the tavern open the teardown waits a quarter second.
        if (TELROZOTavern.tavern_open)
            Invoke("OnDestroyThis", 0.25f);
        else
            this.OnDestroyThis();

    }

    void OnWindowLoaded()
    {

    }

    #region IBackButton implementation
    /// <summary>
    /// Each call adds one more subscription, so it is balanced by the unsubscribe in OnDestroyThis.
    /// </summary>
    public void RegisterBackButton()
    {
        TELROZOEvents.Instance.onBackEvent += BackButtonResponse;
    }

    /// <summary>
    /// Skips the unsubscribe when the events object has already been destroyed.
    /// </summary>
    public void UnregisterBackButton()
    {
        if ((UnityEngine.Object)null != (UnityEngine.Object)TELROZOEvents.Instance)
            TELROZOEvents.Instance.onBackEvent -= BackButtonResponse;
    }

    /// <summary>
    /// Acts only while this popup holds back-button focus, so presses aimed at other popups or
    /// dialogs are ignored.
    /// </summary>
    public void BackButtonResponse()
    {
        if (BackButtonScanner.current_focus == Focus)
        {
            OnCloseClicked();
        }
    }
    #endregion
}
