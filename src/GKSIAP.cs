/*
 * Runs the coin shop panel: on Start it fills each coin entry's text from DB.IAP, takes
 * back-button focus, spawns the shamus character and slides the panel in. A purchase click runs
 * WaitForStoreResponse, which disables the buttons, spins the spinner, calls TELROZONative.BuyItem
 * and then waits until the purchase-success or purchase-failed event sets store_response_received
 * or the timeout passes. On success the reward is saved to Inventory at once, while a coin shower
 * counts the displayed gold up in steps before the panel closes itself. Closing restores the saved
 * focus and removes the back-button handler before destroying the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GKSIAP : MonoBehaviour, IBackButton {

    #region iAP Controller
    public static bool startup_function_still_loaded;

    public string IAPOPEN  ="IAPSCREENOPEN";
    [SerializeField]
    public GKSIAPDATA[] coins;
    public UIPanelSlide slider;
    public TMPro.TextMeshProUGUI header;
    public GameObject spinner;
    public Transform shower_target;
    public Button close_button;
    public GameObject coinObject;
    /// <summary>
    /// Used as the per-coin random scatter passed to UICoinShower.
    /// </summary>
    public Vector3 coin_randomize = new Vector3(55f, 25f);
    public float spinner_speed = 5f;

	private Button[] _buttons;
    private TELROZOShamusDialogue shamus;
    private bool store_response_received = false;
    private float min_display_time;
    private int coin_value;
    private int total_coin_value;
    private int coins_countup;
    private int coin_count = 10;

    private eBackButtonFocus PreviousFocus;
    public eBackButtonFocus Focus;
    

    /// <summary>
    /// Falls back to the fixed screen point (-312, 524) when no shower_target is assigned.
    /// </summary>
    private Vector3 ShowerTarget 
    {
        get 
        { 
            return (shower_target == null ? new Vector3(-312, 524) : shower_target.position);
        }
    }

	void Start () {
        // From here purchases are the shop's: a consumed product raises OnItemPurchaseSuccess instead of the startup award.
        startup_function_still_loaded = false;
        TELROZOEvents.Instance.onItemPurchaseFailed += OnItemPurchaseFailed;
        TELROZOEvents.Instance.onItemPurchaseSuccess += OnItemPurchaseSuccess;
        _buttons = GetComponentsInChildren<Button>(true);
        // Entry i is filled from DB.IAP[i], so coins must be ordered like DB.IAP and must not be
        // longer than it.
        for (int i = 0; i < coins.Length; i++) { coins[i].label_text.text = DB.IAP[i].copy; coins[i].reward_text.text = DB.IAP[i].reward.FormattedCurrency(); coins[i].price.text = "$" + DB.IAP[i].price; }
        // The focus held before opening is kept so DestroyThis can restore it.
        PreviousFocus = BackButtonScanner.current_focus;
        BackButtonScanner.current_focus = Focus;
        RegisterBackButton();
        LoadShamus();
        slider.SlideIn();
	}

    void OnDestroy()
    {
        TELROZOEvents.Instance.onItemPurchaseFailed -= OnItemPurchaseFailed;
        TELROZOEvents.Instance.onItemPurchaseSuccess -= OnItemPurchaseSuccess;
    }


	public void OnCloseClicked() {
        // Buttons are disabled first, so no purchase can start while the panel slides out.
        DisableButtons();

        slider.SlideOut();
        if (TELROZOModalBackground.Instance)
        {
            TELROZOModalBackground.DisableModal();
        }
        if(TELROZOModalBackground.popups_active > 0)
        {
            TELROZOModalBackground.Instance.transform.SetAsFirstSibling();
        }
        StartCoroutine(DestroyThis());
	}

    /// <summary>
    /// The shamus is asked to stop speaking and scaled back into the character pool before it is
    /// destroyed. The 0.4 s wait comes before focus is restored and the object is destroyed.
    /// </summary>
    private IEnumerator DestroyThis()
    {
        if (shamus != null)
        {
            shamus.Speak(-1);
            yield return StartCoroutine(TELROZOCharacterPool.ReturnAfterScale(shamus.shamus.transform));
        }

        if (shamus != null)
        {
            GameObject.Destroy(shamus.gameObject);
        }

        yield return new WaitForSeconds(0.4f);

        BackButtonScanner.current_focus = PreviousFocus;
        UnregisterBackButton();
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Credits a purchase straight to Inventory and saves it, with no panel or animation. An
    /// unknown identifier returns early after GetIAPIndex has shown its error popup.
    /// </summary>
    public static void AwardCoinsOnStartup(string identifier)
    {
        
        startup_function_still_loaded = true;
        int index = GetIAPIndex(identifier);
        if (index < 0)
        {
            return;
        }

        Inventory.Coins += DB.IAP[index].reward;
        Inventory.SaveInventory();
        PlayerPrefs.Save();

        TELROZONative.LogCatWarning(string.Concat(new System.Object[] {
            "Product ",
            identifier,
            " successfully consumed on startup"
        }));
        TELROZOGoogleAnalithics.CreateIAPEvent(eGALabels.IAP_ID, DB.IAP[index].reward, "Success", identifier);
    }

    private void OnItemPurchaseSuccess(string identifier)
    {

        int index = GetIAPIndex(identifier);
        if (index < 0)
        {
            return;
        }

        total_coin_value = DB.IAP[index].reward;
        // Integer division drops the remainder: a reward of 1005 over 10 coins gives 100 per step,
        // so the steps reach only start+1000. FinishShower then publishes the real
        // Inventory.Coins.
        coin_value = total_coin_value / coin_count;
        // Starting value for the fake count-up, taken before the reward is added.
        coins_countup = Inventory.Coins;

        Inventory.Coins += total_coin_value;
        Inventory.SaveInventory();
        PlayerPrefs.Save();
        TELROZOEvents.OnGoldUpdated(Inventory.Coins);

        store_response_received = true;
        DisableButtons();
        // Purchase button i is taken as _buttons[i + 1], skipping the first Button found in
        // hierarchy order. Buttons stay disabled, because the panel closes after the shower.
        UICoinShower.SpawnInstance(_buttons[index + 1].transform.position - new Vector3(400, 0), ShowerTarget, coin_randomize, GetSomeCoins, FinishShower, coin_count);
    }

    private void OnItemPurchaseFailed(string identifier, int error)
    {
        EnableButtons();
        store_response_received = true;
        shamus.Speak(DB.SHAMUSDATA[0].AppStoreError);
        Invoke("EnableButtons", 0.5f);

        TELROZOGoogleAnalithics.CreateIAPEvent(eGALabels.IAP_ID, error, "Error", identifier);
    }

    private IEnumerator WaitForStoreResponse(int index)
    {
        shamus.Speak(DB.SHAMUSDATA[0].ContactingAppStore);
        spinner.SetActive(true);
        store_response_received = false;
        // The deadline is set before the 1 s and 1.5 s waits, so those waits count against the
        // iTunesTimeout budget.
        float timeout = Time.time + DB.GAMEDATA[0].iTunesTimeout;
        DisableButtons();
        yield return new WaitForSeconds(1f);

		TELROZOSheetAudio sa = close_button.GetComponent<TELROZOSheetAudio> ();
		// The close button's sheet audio is muted for the whole store wait and turned back on
		// afterwards.
		sa.can_play = false;
        float continue_time = Time.time + 1.5f;
        do
        {
            yield return new WaitForFixedUpdate();
            // Turns the spinner by spinner_speed degrees per second of physics time.
            spinner.transform.Rotate(0f, 0f, Time.fixedDeltaTime * spinner_speed);
        }
        while (Time.time < continue_time);
		TELROZONative.BuyItem(index);

        do
        {
            yield return new WaitForFixedUpdate();
            spinner.transform.Rotate(0f, 0f, Time.fixedDeltaTime * spinner_speed);
        }
        while (!store_response_received && (Time.time < timeout));

		sa.can_play = true;
	
        spinner.SetActive(false);
        store_response_received = false;
        // Only a timeout re-enables the buttons here; the success and failure handlers manage them
        // otherwise.
        if (Time.time >= timeout)
        {
            EnableButtons();
        }
    }

    private void GetSomeCoins()
    {
        // Each call moves the displayed gold one step of coin_value toward the new total.
        coins_countup += coin_value;
        TELROZOEvents.OnFakeGoldUpdate(coins_countup);
    }

    private void FinishShower()
    {
        TELROZOEvents.OnFakeGoldUpdate(Inventory.Coins);
        Invoke("OnCloseClicked", 1.5f);
    }

    private void LoadShamus()
    {
        shamus = TELROZOShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].BuyGold, 0f, true);
        shamus.HideTopBlocker(false);
        if(UIUtilities.CheckIphoneX())
        {
            shamus.transform.position += Vector3.left * 35;
            shamus.transform.localScale *= 0.8f;
        }
    }

    /// <summary>
    /// Returns the first row whose ID or googleid matches, so either store's product name resolves
    /// to the same reward. On no match it shows a popup, logs the error and returns -1.
    /// </summary>
    private static int GetIAPIndex(string identifier)
    {
        int index = -1;
        for (int i = 0; i < DB.IAP.Length; ++i)
        {
            if ((DB.IAP[i].ID == identifier) || (DB.IAP[i].googleid == identifier))
            {
                index = i;
                break;
            }
        }

        if (index < 0)
        {
            IOSNativePopUpManager.showMessage("Purchase error", "Product '" + identifier + "' not found! Please contact the developer and quote the product");
            TELROZONative.LogCatError("Invalid product ID: " + identifier);
        }

        return index;
    }
    #endregion

    #region UI Controller
    public void OnPurchaseClicked(int index)
    {
        DBTypes.IAP itemData = DB.IAP[index];

        StartCoroutine(WaitForStoreResponse(index));

        TELROZOGoogleAnalithics.CreateIAPEvent(eGALabels.IAP_ID, itemData.reward, "Clicked", itemData.ID);

    }
    #endregion
    #region Back Button
    public void RegisterBackButton()
    {
        TELROZOEvents.Instance.onBackEvent += BackButtonResponse;
    }

    private void EnableButtons()
    {
        __EnableButtons(true);
    }

    private void DisableButtons()
    {
        __EnableButtons(false);
    }

    private void __EnableButtons(bool interactable)
    {
        close_button.interactable = interactable;

        foreach (GKSIAPDATA d in coins)
        {
            // Each entry's disabled_button overlay is shown exactly when the buttons are not
            // interactable.
            d.disabled_button.SetActive(!interactable);
        }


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
        // The back button closes the panel only while this panel holds focus and Time.time is past
        // min_display_time.
        if (BackButtonScanner.current_focus == Focus && min_display_time < Time.time)
        {
            OnCloseClicked();
        }
    }
	#endregion

}
