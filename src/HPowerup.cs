/*
 * Runs the powerup shop as a singleton kept across scene loads. Awake keeps one copy, builds four
 * equip slots and, on the world map, starts hidden with a continue button. ShowStock activates the
 * shop, lists the player's powerups on pages of four and fills the slots from the EQ0..EQ3 entries
 * of the inventory Data node. Equip pays for a powerup and places it through the static
 * SelectableSlot, and RemoveItemFromTheTop shifts later slots down. Back and continue write the
 * slots to Data and drop unequipped stock; one frame later a coroutine restores focus and raises
 * the store-closed event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HPowerup : MonoBehaviour, IBackButton
{
    /// <summary>
    /// Cleared when the shop fades out.
    /// </summary>
    public static bool shop_open;

    /// <summary>
    /// The four equip slots, indexes 0 to 3, filled from the front. They are created once in Awake.
    /// </summary>
    private UIPowerupElement[] elements;
    public UIPowerupElement elements_prefab;
    public GameObject bottomObject;
    public GameObject topBackground;
    public GameObject coinObject;
    public GameObject element_parent;
    public GameObject powerup_item_parent;
    public GameObject block_all;
    public GameObject continue_button_obj;
    
    public MBS.mbsPagination pagination;
    public UIPowerupIcons powerup_icons;
    /// <summary>
    /// Four list views for the current page. They are built on the first enable from a Resources
    /// prefab.
    /// </summary>
    [System.NonSerialized] public SSPowerupSelect[] powerup_item_view;
    public GameObject back_button;
    public GameObject scene_root;
    public PaginationPage pagination_prefab;
    public eGKSLevelNames level_to_load = eGKSLevelNames._1_WorldMap;
    
    private List<DBTypes.POWERUPS> powerups;
    public string equip_sound = "EQUIP";
    public string unequip_sound = "UNEQUIP";
    public string[] elements_audio_clips = { "ELEMENTSELECT", "ELEMENTSELECT", "ELEMENTSELECT", "ELEMENTSELECT" };
    private GKSShamusDialogue shamus;

    /// <summary>
    /// Stock count of each equipped powerup at the time the slots were loaded. It is rebuilt by
    /// each LoadPowerupsFromInventory call.
    /// </summary>
    private Dictionary<DBTypes.POWERUPS, int> started_with;

	private eBackButtonFocus PreviousFocus;
	public eBackButtonFocus Focus;
    public static System.Nullable<int> opened_by_slot;
    /// <summary>
    /// Index of the last filled slot, or -1 when none are filled. Equip places a new powerup at
    /// SelectableSlot + 1, and Init resets the value from the loaded slots. Being static, it is
    /// shared across instances and scenes.
    /// </summary>
    private static int SelectableSlot = 0;
    #region Singleton

    public static HPowerup _instance { get; private set; }

    /// <summary>
    /// Loads the shop prefab from Resources, strips the clone suffix from its name and keeps it
    /// across scene loads. If the prefab is active, Awake runs during Instantiate.
    /// </summary>
    public static HPowerup SpawnInstance()
    {
        _instance = Instantiate<HPowerup>(Resources.Load<HPowerup>("Screens/Config_1_MagicSelect"));

        _instance.name = _instance.name.Replace("(Clone)", string.Empty);
        DontDestroyOnLoad(_instance.gameObject);
        return _instance;
    }

    private void Awake()
    {
        // A second copy destroys itself. The return matters because Destroy takes effect later,
        // and without it the rest of Awake would still run.
        if (null != _instance && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        elements = new UIPowerupElement[4];
        int index = 0;
        // index always equals i. Each element gets its slot number and this shop as owner.
        for (int i = 0; i < 4; i++)
        {
            UIPowerupElement element = UIPowerupElement.SpawnInstance(index, this, element_parent.transform);
            elements[index] = element;
            index++;
        }

        pagination.show_back_button = true;

        // On the world map the shop starts hidden, shows a continue button, and has no slot
        // filled.
        if (SceneManager.GetActiveScene().name == eGKSLevelNames._1_WorldMap.ToString())
        {
            SelectableSlot = -1;
            pagination.show_continue_button = true;
            gameObject.SetActive(false);
        }
        else
        {
            pagination.show_continue_button = false;
        }

        if (UIUtilities.CheckIphoneX())
        {
            // The layout shrinking is skipped in the game scene.
            if (SceneManager.GetActiveScene().name != "_3_GameScene")
            {
                topBackground.transform.localScale = topBackground.transform.localScale * 0.8f;
                topBackground.transform.position += Vector3.down * 20f;
                coinObject.transform.localScale = coinObject.transform.localScale * 0.75f;
                coinObject.transform.position += Vector3.right * 0f + Vector3.down * 20f;
                element_parent.transform.position += Vector3.up * 40f;
                element_parent.transform.transform.localScale = element_parent.transform.localScale * 0.8f;
                bottomObject.transform.localScale = bottomObject.transform.localScale * 0.8f;
            }
        }

    }

    private void Start()
    {
        block_all.SetActive(false);
    }

    #endregion Singleton

    /// <summary>
    /// Builds the four page views on the first enable only. Every enable then adds the pagination
    /// and back-button handlers, which OnDisable removes, so enables and disables must come in
    /// pairs.
    /// </summary>
    private void OnEnable()
    {

        if (powerup_item_view == null)
        {
            powerup_item_view = new SSPowerupSelect[4];
            for (int i = 0; i < 4; i++)
            {
                SSPowerupSelect item_view = Instantiate<SSPowerupSelect>(Resources.Load<SSPowerupSelect>("Prefabs/PowerupSelectPrefab"));
                item_view.element_group = this;
                powerup_item_view[i] = item_view;
                item_view.transform.SetParent(powerup_item_parent.transform);
            }

            if (UIUtilities.CheckIphoneX())
            {
                //extra settings for mobile
                if (SceneManager.GetActiveScene().name != "_3_GameScene")
                {
                    powerup_item_parent.transform.position += Vector3.up * 40f;

                    // elements.Length is 4 here, matching the four views built above.
                    for (int i = 0; i < elements.Length; i++)
                    {
                        powerup_item_view[i].transform.localScale = powerup_item_view[i].transform.localScale * 0.8f;
                    }

                }
            }
        }
        pagination.onClickedBack += OnBackButtonPressed;
        pagination.onClickedContinue += OnContinuePressed;
        pagination.onClickedPage += ShowPage;
    

        RegisterBackButton();
        // Focus is taken 0.05 s later through Invoke by name, and only if the shop is still active
        // then.
        Invoke("SetFocus", 0.05f);
    }


    private void SetFocus()
    {
        if (gameObject.activeSelf)
        {
            PreviousFocus = BackButtonScanner.current_focus;
            BackButtonScanner.current_focus = Focus;
        }
    }

    private void OnDisable()
    {
        pagination.onClickedBack -= OnBackButtonPressed;
        pagination.onClickedContinue -= OnContinuePressed;
		pagination.onClickedPage -= ShowPage;
        UnregisterBackButton();
    }

    /// <summary>
    /// Only the live instance clears the singleton. A duplicate destroyed in Awake leaves it alone.
    /// </summary>
    private void OnDestroy()
    {
        if (null != _instance && _instance == this)
        {
            _instance = null;
			UnregisterBackButton();
        }
    }

    #region elements
    /// <summary>
    /// Lists powerups from the inventory keys other than "id", in reverse key order because of
    /// Insert(0); the list stays empty unless more than one entry is defined. The page count rounds
    /// up: 6 powerups gives 6/4 = 1, plus 1, so 2 pages. Equipped powerups then fill slots from 0
    /// and the remaining slots are cleared.
    /// </summary>
    public void Init()
    {
        
        powerups = new List<DBTypes.POWERUPS>();
        if (Inventory.Powerups.defined.Count > 1)
        {
            foreach (string key in Inventory.Powerups.Keys)
            {
                if (key != "id")
                {
                    powerups.Insert(0, DB.POWERUPS[key]);
                }
            }
        }


        int working_page_count = powerups.Count / 4;
        working_page_count += powerups.Count % 4 == 0 ? 0 : 1;
        pagination.__createTabs(working_page_count);
        pagination.OnPageSelected(0);

        DBTypes.POWERUPS[] equiped = LoadPowerupsFromInventory();
        if (equiped != null)
        {
            for (int i = 0; i < equiped.Length; i++)
            {
                elements[i].SetSelected(true, powerup_icons.FetchSprite(equiped[i]), equiped[i]);
            }
        }
        // With two equipped powerups, found is 2, SelectableSlot becomes 1, and slots 2 and 3 are
        // cleared. With none, SelectableSlot becomes -1 and all four slots are cleared.
        int found = equiped == null ? 0 : equiped.Length;
        SelectableSlot = found - 1;


        for (int i = found; i < 4; i++)
        {
            elements[i].SetSelected(false, null, null);
        }
    }

    /// <summary>
    /// Shows the block_all object that Start hides, together with the continue button.
    /// </summary>
    public void ForceContinue()
    {
        block_all.SetActive(true);
        continue_button_obj.SetActive(true);
    }

    

    public void PrintEquippedElements(string prefix)
    {
        for (int i = 0; i < 4; i++)
        {
            if (elements != null)
            {
                Debug.LogWarning(prefix + ": " + i + " element " + (elements[i].powerup == null ? "none" : elements[i].powerup.ID));
            }
        }
    }

    /// <summary>
    /// Writes the slots to the inventory, or clears all four slot entries when no slots exist, then
    /// saves and fades. In the game scene the fade also deactivates the shop and LeaveStore gets
    /// false. Elsewhere the shop stays active and LeaveStore gets true.
    /// </summary>
    public void OnBackButtonPressed()
    {
        if (elements != null)
        {
            SaveStockToInventory();
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                Inventory.ClearPowerupSlot(i);
            }
        }

        Inventory.SaveInventory();

        Fade(PlayingGame); 
        if (null != UIFastFadeToScene.Instance)
        {
            UIFastFadeToScene.Instance.LeaveStore(!PlayingGame);
        }
    }

    /// <summary>
    /// True only in the game scene, checked by comparing scene names.
    /// </summary>
    private bool PlayingGame
    {
        get
        {
            return SceneManager.GetActiveScene().name == eGKSLevelNames._3_GameScene.ToString();
        }
    }

    /// <summary>
    /// Reads the slot IDs EQ0..EQ3 from the Data node and skips slots with no ID. A slot whose
    /// powerup has zero stock is removed from Data. Each kept powerup's stock goes into
    /// started_with, and the powerups are returned compacted in slot order, or null if none remain.
    /// For example, EQ0=a, EQ1 unset, EQ2=b gives [a, b]. It needs _instance, because it writes
    /// started_with there.
    /// </summary>
    public static DBTypes.POWERUPS[] LoadPowerupsFromInventory()
    {
        MBS.cmlData data = ((MBS.CML)Inventory.inventory).GetFirstNodeOfType("Data");
        List<DBTypes.POWERUPS> powerup_list = new List<DBTypes.POWERUPS>();

        _instance.started_with = new Dictionary<DBTypes.POWERUPS, int>();

        for (int i = 0; i < 4; i++)
        {
            string powerup_id = data.String("EQ" + i);
            if (powerup_id != string.Empty)
            {
                if (Inventory.Stock.Int(powerup_id) == 0)
                {
                    data.Remove("EQ" + i);
                    continue;
                }

                _instance.started_with[DB.POWERUPS[powerup_id]] = Inventory.Stock.Int(powerup_id);

                powerup_list.Add(DB.POWERUPS[powerup_id]);
            }
        }

        if (powerup_list.Count == 0)
            return null;

        DBTypes.POWERUPS[] powerups = new DBTypes.POWERUPS[powerup_list.Count];
        powerup_list.CopyTo(powerups);
        return powerups;
    }

    /// <summary>
    /// Writes each filled slot's ID to its EQ entry and removes the entry for empty slots. It then
    /// removes from Stock every key that is not equipped, so unequipped stock is discarded.
    /// </summary>
    private void SaveStockToInventory()
    {
        string[] keys = Inventory.Stock.Keys;
        List<string> synced = new List<string>();

        MBS.cmlData data = ((MBS.CML)Inventory.inventory).GetFirstNodeOfType("Data");

        for (int i = 0; i < 4; i++)
        {
            if (elements[i].powerup != null)
            {
                synced.Add(elements[i].powerup.ID);
                data.Set("EQ" + i, elements[i].powerup.ID);
            }
            else
            {
                data.Remove("EQ" + i);
            }
        }

        if (null != keys)
        {
            foreach (string powerup in keys)
            {
                if (!synced.Contains(powerup))
                {
                    Inventory.Stock.Remove(powerup);
                }
            }
        }
    }

    /// <summary>
    /// Marks the game scene as the level to load, saves the slots and leaves the store. Focus is
    /// set to NONE here, but the fade coroutine restores the saved focus one frame later.
    /// </summary>
    public void OnContinuePressed()
    {

        WMap.auto_open_map = -1;
        Fade(false);
        BackButtonScanner.current_focus = eBackButtonFocus.NONE;
        GKSLevelLoader.level_to_load = eGKSLevelNames._3_GameScene;
        SaveStockToInventory();
        UIFastFadeToScene.Instance.LeaveStore(false);
    }
    #endregion elements

    #region stock

    public static void ShowStock()
    {
        _instance._showStock();
    }

    /// <summary>
    /// Activates the shop, refreshes gold, clears the new-powerup flag and rebuilds through Init.
    /// Outside the game it may run one guidance step. This happens when more entries are defined
    /// than steps done plus one, and fewer than four steps are done. The step hides the back
    /// button, sets Focus to NONE so back events are ignored, and explains key current_count+1. For
    /// example, with 0 steps done and three entries defined, key 1 is explained and the step count
    /// becomes 1.
    /// </summary>
    private void _showStock()
    {
        gameObject.SetActive(true);
        int sir = PlayingGame ? -2 : -1;
        scene_root.transform.SetSiblingIndex(sir);//dirty dirty dirty hack 
        GKSEvents.OnGoldUpdated(Inventory.Coins);
	
		if(Inventory.NewlyUnlockedPowerup)
		{
			Inventory.NewlyUnlockedPowerup = false;
		}
		
        Init();

        if (!PlayingGame)
        {
            int current_count = Inventory.ShamusPowerupGuidance;
            if (Inventory.Powerups.defined.Count > (current_count + 1) && current_count < 4)
            {
				Focus = eBackButtonFocus.NONE;
                back_button.SetActive(false);
                // Each step reads the next key; the first key is the "id" entry skipped in Init.
                DBTypes.POWERUPS p_up = DB.POWERUPS[Inventory.Powerups.Keys[current_count + 1]];
                shamus = FindObjectOfType<GKSShamusDialogue>();

                // Reuses an existing dialogue if there is one; otherwise it spawns a new one.
                if (null == shamus)
                {
                    shamus = GKSShamusDialogue.SpawnInstance(p_up.TutorialText, 0f, true);
                }
                else
                {
                    shamus.Speak(p_up.TutorialText);
                }

                Inventory.ShamusPowerupGuidance = current_count + 1;
            }
        }
    }

    /// <summary>
    /// A powerup already in a slot is topped up there. Otherwise it takes slot SelectableSlot+1 if
    /// fewer than four slots are filled; with all four taken, nothing happens. For example, with
    /// SelectableSlot at 1, a new powerup goes to slot 2. On a failed payment, an IAP analytics
    /// event is logged.
    /// </summary>
    public void Equip(DBTypes.POWERUPS p, Sprite sprite)
    {
        int target_slot = -1;

        for (int i = 0; i < 4; i++)
        {
            if (elements[i].powerup == p)
            {
                target_slot = i;
                break;
            }
        }

        bool new_slot = target_slot < 0;
        if (new_slot && SelectableSlot < 3)
        {
            target_slot = ++SelectableSlot;
        }
        if (target_slot < 0) return;

            if (!Inventory.PayOrDoIAP(GKSExtentionPOWERUPS.Cost(p)))
            {
                // When payment fails a slot reserved by this buy is given up.
                if (new_slot) SelectableSlot--;
                GKSGoogleAnalithics.CreateIAPEvent(eGALabels.From_Powerup_NAME, 1, p.ID);
                return;
            }

        // Only a selectable slot is set to show the powerup. An already filled slot just gains one
        // unit and refreshes its coin display.
        if (elements[target_slot].selectable)
        {
            elements[target_slot].SetSelected(true, sprite, p);
        }
        elements[target_slot].BuyOneItem();
        elements[target_slot].RefreshCoins();

        GKSAudioLoader.Instance.Play(equip_sound);
    }

    /// <summary>
    /// Closes the gap at index by copying each later slot one step down until a selectable slot
    /// ends the shift, then clears the last slot moved. For example, with a, b and c filled and
    /// slot 3 empty, removing index 0 gives b, c, empty, empty. SelectableSlot drops by one on
    /// every call.
    /// </summary>
    public void RemoveItemFromTheTop(int index)
    {
        if (index < 3)
        {
            for (int i = index + 1; i < 4; i++)
            {
                if (i == 3)
                {
                    //last element in the collection 
                    if (!elements[i].selectable)
                    {
                        elements[i - 1].SetSelected(true, elements[i].icon.sprite, elements[i].powerup);
                    }
                    else
                    {
                        if (elements[i].powerup == null)
                        {
                            elements[i - 1].SetSelected(false, null, null);
                        }

                    }
                    elements[i].SetSelected(false, null, null);
                    break;
                }
                else if (elements[i].selectable)
                {
                    elements[i - 1].SetSelected(false, null, null);
                    break;
                }

                elements[i - 1].SetSelected(true, elements[i].icon.sprite, elements[i].powerup);
                elements[i].powerup = null;
                elements[i].icon.sprite = null;
                elements[i].description.text = string.Empty;
                elements[i].counter.text = "0";
                elements[i].selectable = true;
            }
        }
        else
        {
            if (!elements[index].selectable)
            {
                elements[index].SetSelected(false, null, null);
            }
        }

        SelectableSlot--;

        PrintEquippedElements("OnRemoveFromTop");
    }

    /// <summary>
    /// The close steps run in a coroutine that waits one frame first. Focus is therefore restored,
    /// and the store-closed event raised, after the caller's own steps.
    /// </summary>
    public void Fade(bool and_disable = false)
    {
        StartCoroutine(_fade(and_disable));
    }

    IEnumerator _fade(bool and_disable)
    {
        yield return 1;

        BackButtonScanner.current_focus = PreviousFocus;
        shop_open = false;

        if (and_disable)
        {
            gameObject.SetActive(false);
        }

        GKSEvents.OnStoreClosed();
    }

    /// <summary>
    /// Shows powerups page*4 to page*4+3 in the four views and hides views past the list end. For
    /// example, 6 powerups on page 1 fill views 0 and 1 and hide views 2 and 3. If the views were
    /// never built, they are collected from the scene.
    /// </summary>
    private void ShowPage(int page)
    {
        int start_index = page * 4;

        if(powerup_item_view == null)
        {
            powerup_item_view = new SSPowerupSelect[4];
            powerup_item_view = FindObjectsOfType<SSPowerupSelect>();
        }

        for (int i = 0; i < 4; i++)
        {
            if (i + start_index >= powerups.Count)
            {
                powerup_item_view[i].gameObject.SetActive(false);
            }
            else
            {
                powerup_item_view[i].gameObject.SetActive(true);
                powerup_item_view[i].ShowPowerupInfo(powerups[start_index + i]);
            }
        }
    }

    /// <summary>
    /// Each call adds one subscription, and OnDisable or OnDestroy removes one.
    /// </summary>
    public void RegisterBackButton()
    {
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
    /// Ignored while Focus is NONE (as during guidance), while another screen holds focus, or while
    /// a Shamus dialogue exists. Otherwise both scene cases run OnBackButtonPressed.
    /// </summary>
    public void BackButtonResponse()
    {
        if (BackButtonScanner.current_focus == Focus && Focus != eBackButtonFocus.NONE)
        {
            GKSShamusDialogue shamus = FindObjectOfType<GKSShamusDialogue>();

            if (null != shamus)
            {
                return;
            }

            if (PlayingGame)
            {
                OnBackButtonPressed();
            }
            else
            {
                OnBackButtonPressed();
            }
        }
    }

    #endregion stock
}
