/*
 * Drives the armory screen for the hero's weapons. Start sets colours, wires the pagination
 * callbacks, picks the equipped weapon, and hides the screen until ShowArmory activates it.
 * Opening the screen takes back-button focus, pulls a knight from the character pool, and half a
 * second later may show a tutorial dialogue. SelectCategory, reached through SetMode, builds the
 * weapon list for the current mode, creates the page tabs and selects page 0; ShowPage then fills
 * the fixed item slots. The static equipped_weapon is shared with the item views, and LoadMap
 * saves it to the inventory when the player leaves for the map.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HEquipment : MonoBehaviour, IBackButton
{
    /// <summary>
    /// Set in Start. ShowArmory goes through it, so the screen must have run Start before it is
    /// opened.
    /// </summary>
    public static HEquipment Instance;
    /// <summary>
    /// Static, so the choice outlives the screen. It stays null until EquipLastUsedWeapon or
    /// ShowUpdatedStats fills it, and LoadMap writes its ID back as the selected weapon.
    /// </summary>
    public static DBTypes.WEAPONS equipped_weapon;

    public TextMeshProUGUI stat_hp;
    public TextMeshProUGUI stat_att;
    public TextMeshProUGUI stat_def;
    public UIEquipUpgradeSelect equip_button;
    public UIEquipUpgradeSelect upgrade_button;
    public GameObject itemParent;
    public RectTransform button_back_equip;
    /// <summary>
    /// Fixed slots reused on every page. Their count is the page size used by ShowPage and
    /// SelectCategory.
    /// </summary>
    public HEquipmentItem[] items;
    public GameObject statsObject;
    public GameObject ceilingButtonLeft;
    public GameObject ceilingButtonRight;
    public GameObject coinObject;
    public GameObject topBackground;

    public Sprite[] weapon_icons;
    
    /// <summary>
    /// Weapons listed for the current mode, in reverse database order. It is created in Start and
    /// rebuilt by SelectCategory.
    /// </summary>
    private List<DBTypes.WEAPONS> weapons;

    public MBS.mbsPagination pagination;
    public eGKSLevelNames level_to_load = eGKSLevelNames._1_WorldMap;
    public eGKSLevelNames level_to_load_alt = eGKSLevelNames._1_WorldMap;

    public Vector3 hero_position = new Vector3(0f, 100f, -200f);
    private GKSCharacterBase hero;

    private GameObject[] gaf_weapons;
    [System.NonSerialized]
    public Color unchanged_color;
    [System.NonSerialized]
    public Color upgraded_color = Color.green;
    [System.NonSerialized]
    public Color downgraded_color = Color.red;
    /// <summary>
    /// Filled from hex strings in Start. ShowUpdatedStats uses them to outline a stat that falls,
    /// rises or stays the same.
    /// </summary>
    [System.NonSerialized] public Color outline_up;
    [System.NonSerialized] public Color outline_down;
    [System.NonSerialized] public Color outline_same;
    public GameObject nav_armory;

    private List<DBTypes.WEAPONS> available_to_buy;
	/// <summary>
	/// Focus in place before the armory opened. LoadMap restores it.
	/// </summary>
	private eBackButtonFocus PreviousFocus;
	public eBackButtonFocus Focus;

    public eEquipmentMode state { get; set; }

    // Use this for initialization
    void Start()
    {
        
        // Every display colour is assigned here at runtime and replaces the field initialisers.
        outline_up = UIUtilities.HexToColor("2D5423");
        outline_down = UIUtilities.HexToColor("FF0000");
        outline_same = UIUtilities.HexToColor("4A4941");
        unchanged_color = UIUtilities.HexToColor("ffffff");
        
        upgraded_color = Color.green;
        downgraded_color = Color.white;

        Instance = this;

        // Runs before ShowUpdatedStats, so the first stats shown already include the last saved
        // weapon.
        EquipLastUsedWeapon();

        // The callbacks are assigned, not added, so each one replaces any handler set earlier.
        pagination.onClickedPage = ShowPage;
		pagination.onClickedBack = LoadMap;
		pagination.onClickedContinue = LoadNextScreen;

        weapons = new List<DBTypes.WEAPONS>();

        state = eEquipmentMode.Equip;
        ShowUpdatedStats();
        // The screen starts hidden, and _showArmory reactivates it. Start does not run again on
        // reactivation.
        gameObject.SetActive(false);

        // On iPhone X class screens, the header, stats, coins and item slots are shrunk to 80% and
        // shifted, and the back button is moved sideways.
        if (UIUtilities.CheckIphoneX())
        {
            topBackground.transform.localScale = topBackground.transform.localScale * 0.8f;
            topBackground.transform.position += Vector3.down * 20f;
            statsObject.transform.localScale = statsObject.transform.localScale * 0.8f;
            statsObject.transform.position += Vector3.up * 100f;
            coinObject.transform.localScale = coinObject.transform.localScale * 0.8f;

            itemParent.transform.position += Vector3.up * 40f;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localScale = items[i].transform.localScale * 0.8f;
            }


            // Only x is replaced, with -190; y and z keep their anchored values.
            Vector3 pos = button_back_equip.anchoredPosition;           
            button_back_equip.anchoredPosition = new Vector3(-190f, pos.y, pos.z);
        }
    }

    /// <summary>
    /// Static, so it works without the screen instance. If nothing is equipped yet, it takes the
    /// saved selected weapon. The first weapon is unlocked on every call.
    /// </summary>
    public static void EquipLastUsedWeapon()
    {
        if (equipped_weapon == null)
        {
            string equipped_id = Inventory.SelectedWeapon;

            // A saved ID other than the first weapon whose inventory count is 0 falls back to the
            // first weapon. The first weapon is kept even at count 0.
            if (equipped_id != DB.WEAPONS[0].ID && Inventory.Weapons.Int(equipped_id) == 0)
            {
                equipped_id = DB.WEAPONS[0].ID;
            }

            equipped_weapon = DB.WEAPONS[equipped_id];
        }

        // This only logs a warning; execution continues.
        if (Inventory.inventory == null)
        {
            Debug.LogWarning("inventory does not exist");
        }

        GKSExtentionWEAPONS.Unlock(DB.WEAPONS[0]);
    }

    public static void ShowArmory()
    {
        Instance._showArmory();
    }

    /// <summary>
    /// Saves the current focus for LoadMap to restore, then takes focus before the screen becomes
    /// active.
    /// </summary>
    private void _showArmory()
    {
        PreviousFocus = BackButtonScanner.current_focus;
        BackButtonScanner.current_focus = Focus;
        RegisterBackButton();

        gameObject.SetActive(true);


        //display a weapon for sale
        available_to_buy = new List<DBTypes.WEAPONS>();
        // The for-sale list is built only once the ShamusFirstLvlUp flag is false. A weapon
        // qualifies if it is buyable, within the player's level and has a count of 0.
        if (!Inventory.ShamusFirstLvlUp)
        {
            foreach (DBTypes.WEAPONS w in DB.WEAPONS)
            {
                if (w.Buyable)
                {
                    if (w.LevelNeeded <= Inventory.Level)
                    {
                        if (Inventory.Weapons.Int(w.ID) == 0)
                        {
                            available_to_buy.Add(w);
                        }
                    }
                }
            }
        }
        // Moving to the last sibling index draws this screen above its siblings.
        int currentSibling = transform.parent.childCount - 1;
        transform.SetSiblingIndex(currentSibling);//bring masks to front

        // A pooled knight is parented to this screen at scale 1 and placed at hero_position.
        // HideHero returns it to the pool.
        hero = GKSCharacterPool.Requisition(ePooledCharacters.Knight, this.transform, 1f);
        hero.transform.position = hero_position;
        if (UIUtilities.CheckIphoneX())
        {
            hero.transform.localScale = hero.transform.localScale * 0.8f;
            hero.transform.position += Vector3.up * 45f;
        }

        equip_button.OnSelected(true, true, false);



        ShowUpdatedStats();

        // The dialogue check runs 0.5 s later through Invoke by method name, so the string must
        // match the method's name.
        Invoke("ContinueLoading", .5f);

        // Pushes the current coin total to gold listeners.
        GKSEvents.OnGoldUpdated(Inventory.Coins);
        GKSGoogleAnalithics.LogScreen("Weapons Page");
    }

    /// <summary>
    /// Shows at most one tutorial dialogue per opening. The first-weapon dialogue shows when its
    /// flag is set and exactly three weapon entries are defined. Otherwise the upgrade dialogue
    /// shows when coins exceed the second weapon's first upgrade cost, the flag is set, and more
    /// than two entries exist. Each flag is cleared as its dialogue spawns.
    /// </summary>
    private void ContinueLoading()
    {
        //display shamus dialogue first item purchase
        if (Inventory.ShamusFirstWeapon && Inventory.Weapons.defined.Count == 3)
        {
            Inventory.ShamusFirstWeapon = false;
            GKSShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].FirstWeapon, 0f, true);
        }
        else if (Inventory.Coins > DB.WEAPONS[1].upgradeCostAmount[0] && Inventory.ShamusFirstWUpgrade)
        {
            // If this count check fails, the upgrade flag stays set, so the dialogue can still
            // show on a later opening.
            if (Inventory.Weapons.defined.Count > 2)
            {
                Inventory.ShamusFirstWUpgrade = false;
                GKSShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].UpgradeTraining, 0f, true);
            }
        }
    }

    public void HideHero()
    {
        GKSCharacterPool.Instance.ReturnCharacter(hero.transform);
    }

    /// <summary>
    /// Shows base hero stats plus the equipped weapon's bonuses. Each stat is coloured by comparing
    /// the total with the base. For example, base attack 10 with a +5 bonus shows 15 in the
    /// upgraded colour, and a -3 bonus shows 7 in the downgraded colour.
    /// </summary>
    public void ShowUpdatedStats()
    {
        int def = GKSCharacterHero.HeroDef;
        int att = GKSCharacterHero.HeroAtt;
        int hp = GKSCharacterHero.HeroHP;

        int def2 = def;
        int att2 = att;
        int hp2 = hp;

        // A null weapon becomes the first weapon before the bonus lookup.
        if (equipped_weapon == null)
        {
            equipped_weapon = DB.WEAPONS[0];
        }
        
            if (equipped_weapon != null)
            {
                def2 += GKSExtentionWEAPONS.DefenseBonus(equipped_weapon, false);
                att2 += GKSExtentionWEAPONS.AttackBonus(equipped_weapon, false);
                hp2 += GKSExtentionWEAPONS.HealthBonus(equipped_weapon, false);
            }
        

        // Every prefix is a single space, so each stat text is a space followed by the number.
        string prefixArmor = " ";
        string prefixAtt = " ";
        string prefixHP = " ";

        if (def2 < def)
        {
            stat_def.outlineColor = outline_down;
            stat_def.color = downgraded_color;
        }
        else if (def2 > def)
        {
            stat_def.outlineColor = outline_up;
            stat_def.color = upgraded_color;
        }
        else
        {
            stat_def.color = unchanged_color;
            stat_def.outlineColor = outline_same;
        }

        if (att2 < att)
        {
            stat_att.outlineColor = outline_down;
            stat_att.color = downgraded_color;
            // The total is shown as it is, as defense and health are; the colour marks it lower.
            prefixAtt = " ";
        }
        else if (att2 > att)
        {
            stat_att.outlineColor = outline_up;
            stat_att.color = upgraded_color;
        }
        else
        {
            stat_att.color = unchanged_color;
            stat_att.outlineColor = outline_same;
        }

        if (hp2 < hp)
        {
            stat_hp.outlineColor = outline_down;
            stat_hp.color = downgraded_color;
        }
        else if (hp2 > hp)
        {
            stat_hp.outlineColor = outline_up;
            stat_hp.color = upgraded_color;
        }
        else
        {
            stat_hp.color = unchanged_color;
            stat_hp.outlineColor = outline_same;
        }

        stat_def.text = prefixArmor + def2.ToString();
        stat_att.text = prefixAtt + att2.ToString();
        stat_hp.text = prefixHP + hp2.ToString();
    }

    /// <summary>
    /// Leaves the armory. It awards achievements, drops the back handler, clears the map auto-open
    /// and new-weapon flags, stores the equipped weapon's ID as selected, saves, leaves the store
    /// and restores the earlier focus. The ID is set before SaveInventory, so the save includes it.
    /// </summary>
    private void LoadMap()
    {
        GKSAchievements.AwardAchievements();
        UnregisterBackButton();
        WMap.auto_open_equipment = false;
        Inventory.NewlyUnlockedWeapon = false;
        Inventory.SelectedWeapon = equipped_weapon.ID;
        Inventory.SaveInventory();
        UIFastFadeToScene.Instance.LeaveStore(false);
        BackButtonScanner.current_focus = PreviousFocus;
        // Logs the chosen weapon's ID as an analytics game event.
        GKSGoogleAnalithics.CreateGameEvent(eGALabels.Weapon_Name, 1, equipped_weapon.ID);
    }

    /// <summary>
    /// Continue selects level_to_load_alt, not level_to_load.
    /// </summary>
    private void LoadNextScreen()
    {
        GKSEvents.OnSelectScene(level_to_load_alt);
    }

    /// <summary>
    /// Page p covers list indexes p*n to p*n+n-1, where n is the slot count. For example, with 4
    /// slots page 1 covers indexes 4 to 7, and slots past the list end are hidden.
    /// </summary>
    private void ShowPage(int page)
	{
		int start_index = page * items.Length;

        for (int i = 0; i < items.Length; i++)
        {
            int working_index = start_index + i;

            switch (state)
            {
                // Every listed weapon is shown. The buy object appears for weapons the slot
                // reports as not owned. Selling is offered only for weapons with a count above 0
                // that are neither fists nor the equipped weapon.
                case eEquipmentMode.Equip:
                    if (working_index >= weapons.Count)
                    {
                        items[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        items[i].gameObject.SetActive(true);

                        items[i].item = weapons[working_index];
                        items[i].buy_obj.SetActive(!items[i].HasWeapon);

                        items[i].ShowSellButton(items[i].item != DB.WEAPONS.FISTS && Inventory.Weapons.Int(items[i].item.ID) > 0 && items[i].item.ID != equipped_weapon.ID);
                    }
                break;

                // Slots whose item reports no weapon are hidden, so a page can show gaps. Buy and
                // sell are both off in this mode.
                case eEquipmentMode.Upgrade:
                    if (working_index >= weapons.Count)
                    {
                        items[i].gameObject.SetActive(false);
                    }
                    else if (working_index < weapons.Count)
                    {
                        items[i].item = weapons[working_index];
                        items[i].gameObject.SetActive(items[i].HasWeapon);
                        items[i].buy_obj.SetActive(false);
                        items[i].ShowSellButton(false);
                    }
                break;
            }

            // Only visible slots get their info and are told which weapon is equipped.
            if (items[i].gameObject.activeSelf)
            {
                items[i].ShowItemInfo(state);
                items[i].__equipPowerup(equipped_weapon);
            }
        }
    }
    /// <summary>
    /// Changing mode rebuilds the list, tabs and page 0 through SelectCategory.
    /// </summary>
    public void SetMode(eEquipmentMode target_mode)
    {
        state = target_mode;
        SelectCategory();
    }

    /// <summary>
    /// Stops the hero's weapon clip. The first weapon hides the hero's weapon; any other weapon is
    /// shown through SelectWeapon. equipped_weapon is left unchanged.
    /// </summary>
    public void __equipPowerup(DBTypes.WEAPONS w)
    {
        hero.weaponClip.stop();
        hero.HideWeapon(w == DB.WEAPONS[0]);

        if (w != DB.WEAPONS[0])
        {
            SelectWeapon(w);
        }
    }

    public void SelectWeapon(DBTypes.WEAPONS w)
    {
        hero.weaponClip.stop();
        hero.HideWeapon(w == DB.WEAPONS[0]);
        // Jumps to and holds the clip frame numbered by the weapon's WeaponClipId.
        hero.weaponClip.gotoAndStop((uint)w.WeaponClipId);
    }

    /// <summary>
    /// Resets the equipped weapon to the first weapon and hides it on the hero.
    /// </summary>
    public void __unequipPowerup(DBTypes.WEAPONS item)
    {
        hero.weaponClip.stop();
        equipped_weapon = DB.WEAPONS[0];
        hero.HideWeapon(true);
    }

    /// <summary>
    /// Lists every owned weapon. In Equip mode it also lists buyable, unowned weapons within the
    /// player's level. Insert(0) reverses database order. The page count is rounded up: 9 weapons
    /// over 4 slots gives (9-1)/4 = 2 pages, plus 1 for the leftover, so 3 pages.
    /// </summary>
    public void SelectCategory()
    {
        weapons.Clear();

        int count = 0;

        foreach (DBTypes.WEAPONS w in DB.WEAPONS)
        {
            if (Inventory.Weapons.Int(w.ID) > 0 || (state == eEquipmentMode.Equip && w.Buyable && w.LevelNeeded <= Inventory.Level && Inventory.Weapons.Int(w.ID) == 0))
            {
                weapons.Insert(0, w);
            }
        }
        count = weapons.Count;

        // With no weapons, no tabs are created.
        if (count > 0)
        {
            int leftOverSlots = count % items.Length;
            int pages = ((count - leftOverSlots) / items.Length);

            if (leftOverSlots > 0)
            {
                pages++;
            }
            pagination.__createTabs(pages);
        }
        else
        {
            pagination.__createTabs(0);
        }

        // Page 0 is selected every time the tabs are rebuilt.
        pagination.OnPageSelected(0);
    }

    /// <summary>
    /// Each call adds one subscription, and LoadMap removes one through UnregisterBackButton.
    /// </summary>
    public void RegisterBackButton()
    {
        GKSEvents.Instance.onBackEvent += BackButtonResponse;
    }

    public void UnregisterBackButton()
    {
        // Skips unsubscribing when GKSEvents.Instance is null.
        if (null != GKSEvents.Instance)
        {
            GKSEvents.Instance.onBackEvent -= BackButtonResponse;
        }
    }

    /// <summary>
    /// Reacts only while the armory holds focus. It does nothing while any Shamus dialogue object
    /// exists, so back cannot close the armory under an open dialogue.
    /// </summary>
    public void BackButtonResponse()
    {
        if (BackButtonScanner.current_focus == Focus)
        {
            GKSShamusDialogue shamus = FindObjectOfType<GKSShamusDialogue>();

            if (null != shamus)
            {
                return;
            }

            LoadMap();
        }
    }
}
