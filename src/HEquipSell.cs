/*
 * Shows a modal window offering to sell one weapon. SpawnInstance loads the prefab, fills the
 * name, icon and sell value, and slides it in; Start then takes back-button focus and registers
 * for back events. Selling or pressing back slides the window out, and the slide-out finish
 * handler restores the earlier focus, unregisters and destroys the object. The static _instance
 * holds the most recently spawned window.
 */
using UnityEngine;
using DBTypes;
using TMPro;



public class HEquipSell : MonoBehaviour, IBackButton
{
    private static HEquipSell _instance;

    DBTypes.WEAPONS weapon;
	public Transform parent_obj;

    public TextMeshProUGUI Weapon_name_text;
	public TextMeshProUGUI cost_text;
	public UnityEngine.UI.Image weapon_icon;

    public UIPanelSlide slider;

	int page_to_show;

    public eBackButtonFocus Focus;
    private eBackButtonFocus PreviousFocus;
	
	/* This can be called to spawn a new sell window into the game scene */
	
	public static HEquipSell SpawnInstance(DBTypes.WEAPONS w, Sprite icon)
	{
		_instance = Instantiate(Resources.Load<HEquipSell>("Prefabs/HEquipSellPrefab"));
		_instance.weapon = w;
		// The current equipment page is remembered so the list can return to it after the sale
		// refreshes the category.
		_instance.page_to_show = HEquipment.Instance.pagination.CurrentPage;
		_instance.weapon_icon.sprite = icon;
        _instance.Weapon_name_text.text = w.Name;
		_instance.cost_text.text = w.SellValue().ToString();
		_instance.slider.SlideIn();
		return _instance;
	}
	
	public void CloseWindow()
	{
		slider.SlideOut();
		// The modal background is disabled at once, while the window itself is only destroyed
		// after the slide-out finishes.
		TELROZOModalBackground.DisableModal();
    }
	
	public void SellWeapon()
	{
        weapon.Sell();
		TELROZOAchievements.SellAWeapon();

		// If no copies of the equipped weapon remain after the sale, fists are equipped and the
		// stored selected weapon is selected again.
		if(Inventory.Weapons.Int(HEquipment.equipped_weapon.ID) == 0)
		{
			HEquipment.Instance.__equipPowerup(DB.WEAPONS.FISTS);
			HEquipment.Instance.SelectWeapon(DB.WEAPONS[Inventory.SelectedWeapon]);	
		}

        HEquipment.Instance.SelectCategory();
		HEquipment.Instance.pagination.OnPageSelected(page_to_show);
		CloseWindow();
	}

    private void DestroyWindow()
    {
        UnregisterBackButton();
        BackButtonScanner.current_focus = PreviousFocus;
        // Removes the handler that called this method, so the destroyed window is not invoked
        // again.
        slider.onFinshSlideOut -= DestroyWindow;
        Destroy(this.gameObject);
    }

	// Use this for initialization
	void Start () {
		// The previous focus is saved so DestroyWindow can hand it back when the window goes away.
		PreviousFocus = BackButtonScanner.current_focus;
		BackButtonScanner.current_focus = Focus;
		RegisterBackButton();
		slider.onFinshSlideOut += DestroyWindow;
    }

    #region Back Button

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
        // Only reacts when this window's focus is current, so back presses aimed at other focused
        // windows are ignored.
        if (BackButtonScanner.current_focus == Focus)
        {
            UnregisterBackButton();
            CloseWindow();
        }
    }

    #endregion
}
