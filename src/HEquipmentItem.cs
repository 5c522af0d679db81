/*
 * Drives one weapon row in the equipment screen, in either an equip view or an upgrade view.
 * ShowItemInfo fills stats from the weapon's current bonuses, or from its level-0 values when it
 * is not owned. HighlightStats colours and signs each figure. Buy, upgrade, equip and sell
 * handlers pay through Inventory, save, and coordinate with sibling rows by BroadcastMessage:
 * __equipPowerup selects one row, and ShowUpdatedStats refreshes the hero's totals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class HEquipmentItem : MonoBehaviour
{
    #region Object References

    public TextMeshProUGUI name_text;
    public TextMeshProUGUI health_text;
    public TextMeshProUGUI health_text_alt;
    public TextMeshProUGUI health_text_new;

    public TextMeshProUGUI att_text;
    public TextMeshProUGUI att_text_alt;
    public TextMeshProUGUI att_text_new;

    public TextMeshProUGUI defense_text;
    public TextMeshProUGUI defense_text_alt;
    public TextMeshProUGUI defense_text_new;

    public TextMeshProUGUI upgrade_cost;
    public TextMeshProUGUI buy_cost;

    Color textSame;
    Color outlineSame;

    public Button upgrade_button;
    public Button equip_button;
    public Button unequip_button;
    public GameObject buy_obj;
    public GameObject equip_values_obj;
    public GameObject upgrade_values_obj;
    public GameObject max_upgrade_done_obj;
    public GameObject sell_button_obj;
    public Image item_icon;

    public string buy_clip = "EQUIP";
    public string select_clip = "EQUIP";
    public string unselect_clip = "UNEQUIP";
    public string upgrade_clip = "UPGRADE";
    public string invalid_upgrade_clip = "CLICKINVALID";

    #endregion
    #region Fields

    public DBTypes.WEAPONS item;
    #endregion

    private List<HEquipmentItem> page_tabs;

    /// <summary>
    /// Owned when the inventory's number stored for this ID is above zero.
    /// </summary>
    public bool HasWeapon { get { return Inventory.Weapons.Int(item.ID) > 0; } }
    #region Public Methods
    public void ShowItemInfo(eEquipmentMode mode)
    {
        Debug.Log("HEquipmentItem ShowItemInfo");
        // Set on every call because HighlightStats falls back to these colours for unchanged
        // stats.
        textSame = UIUtilities.HexToColor("ffffff");
        outlineSame = UIUtilities.HexToColor("4a4941");

        name_text.text = item.Name;

        int att = (HasWeapon) ? TELROZOExtentionWEAPONS.AttackBonus(item) : item.Attack[0];
        int def = (HasWeapon) ? TELROZOExtentionWEAPONS.DefenseBonus(item) : item.Defense[0];
        int hp = (HasWeapon) ? TELROZOExtentionWEAPONS.HealthBonus(item) : item.Health[0];

        if (!HasWeapon)
            buy_cost.text = TELROZOExtensionFunctions.FormattedCurrency(item.cost);

        equip_values_obj.SetActive(mode == eEquipmentMode.Equip);
        upgrade_values_obj.SetActive(mode == eEquipmentMode.Upgrade);

        if (mode == eEquipmentMode.Equip)
        {
            max_upgrade_done_obj.SetActive(false);
            upgrade_button.gameObject.SetActive(false);
            equip_button.gameObject.SetActive(true);
            unequip_button.gameObject.SetActive(false);

            health_text.text = hp.ToString();
            att_text.text = att.ToString();
            defense_text.text = def.ToString();

            // This overwrites the three texts just set with signed values, e.g. att 5 shows "+5",
            // -2 shows "-2" and 0 shows " 0".
            HighlightStats(att, def, hp, att_text, defense_text, health_text);
        }
        else
        {
            equip_button.gameObject.SetActive(false);
            unequip_button.gameObject.SetActive(false);

            health_text_alt.text = " " + hp.ToString();
            att_text_alt.text = " " + att.ToString();
            defense_text_alt.text = " " + def.ToString();

            att_text_alt.outlineColor = health_text_alt.outlineColor = defense_text_alt.outlineColor = outlineSame;
            att_text_alt.color = health_text_alt.color = defense_text_alt.color = textSame;

            // At max level the next-level column shows "--" and the max marker replaces the
            // upgrade button.
            if (TELROZOExtentionWEAPONS.Level(item) >= item.MaxLevel)
            {
                att_text_new.outlineColor = health_text_new.outlineColor = defense_text_new.outlineColor = outlineSame;
                att_text_new.color = health_text_new.color = defense_text_new.color = textSame;

                health_text_new.text = " --";
                att_text_new.text = " --";
                defense_text_new.text = " --";

                upgrade_button.gameObject.SetActive(false);
                max_upgrade_done_obj.gameObject.SetActive(true);
            }
            else
            {
                upgrade_button.gameObject.SetActive(true);
                max_upgrade_done_obj.gameObject.SetActive(false);
                int hp_new = TELROZOExtentionWEAPONS.HealthBonus(item, true);
                int att_new = TELROZOExtentionWEAPONS.AttackBonus(item, true);
                int def_new = TELROZOExtentionWEAPONS.DefenseBonus(item, true);

                health_text_new.text = hp_new.ToString();
                att_text_new.text = att_new.ToString();
                defense_text_new.text = def_new.ToString();
                // Colours by the gain, and HighlightStats writes that gain over the absolute
                // values above, e.g. attack 10 going to 13 shows "+3".
                HighlightStats(att_new - att, def_new - def, hp_new - hp, att_text_new, defense_text_new, health_text_new);

                ShowUpgradeCost();
            }
        }

        item_icon.sprite = HEquipment.Instance.weapon_icons[item.WeaponClipId];
    }

    /// <summary>
    /// Each stat takes the down colours when below zero, the up colours plus a "+" when above zero,
    /// and the neutral colours otherwise. Callers pass either absolute values or differences.
    /// </summary>
    void HighlightStats(int att_total, int def_total, int hp_total, TextMeshProUGUI att_text, TextMeshProUGUI def_text, TextMeshProUGUI hp_text)
    {

        string def_plus = " ";
        string att_plus = " ";
        string hp_plus = " ";

        if (def_total < 0)
        {
            def_text.outlineColor = HEquipment.Instance.outline_down;
            def_text.color = HEquipment.Instance.downgraded_color;
        }
        else if (def_total > 0)
        {
            def_text.outlineColor = HEquipment.Instance.outline_up;
            def_text.color = HEquipment.Instance.upgraded_color;
            def_plus = "+";
        }
        else
        {
            def_text.outlineColor = outlineSame;
            def_text.color = textSame;
        }

        if (att_total < 0)
        {
            att_text.outlineColor = HEquipment.Instance.outline_down;
            att_text.color = HEquipment.Instance.downgraded_color;
        }
        else if (att_total > 0)
        {
            att_text.outlineColor = HEquipment.Instance.outline_up;
            att_text.color = HEquipment.Instance.upgraded_color;
            att_plus = "+";
        }
        else
        {
            att_text.outlineColor = outlineSame;
            att_text.color = textSame;
        }

        if (hp_total < 0)
        {
            hp_text.outlineColor = HEquipment.Instance.outline_down;
            hp_text.color = HEquipment.Instance.downgraded_color;
        }
        else if (hp_total > 0)
        {
            hp_text.outlineColor = HEquipment.Instance.outline_up;
            hp_text.color = HEquipment.Instance.upgraded_color;
            hp_plus = "+";

        }
        else
        {
            hp_text.outlineColor = outlineSame;
            hp_text.color = textSame;
        }

        def_text.text = def_plus + def_total;
        att_text.text = att_plus + att_total;
        hp_text.text = hp_plus + hp_total;
    }

    public void OnSellClicked()
    {
        HEquipSell item_dialog = HEquipSell.SpawnInstance(item, item_icon.sprite);
        TELROZOModalBackground.EnableModal();

        item_dialog.transform.SetParent(GameObject.Find("OverlayCanvas").transform);
        item_dialog.transform.SetAsLastSibling();
    }

    public void OnUpgradeClicked()
    {
        Debug.Log("HEquipmentItem OnUpgradeClicked");

        // Ignores clicks for weapons with no inventory entry.
        if (Inventory.Weapons.String(item.ID) == string.Empty)
            return;

        int health = TELROZOExtentionWEAPONS.HealthBonus(item, true);
        int def = TELROZOExtentionWEAPONS.DefenseBonus(item, true);
        int att = TELROZOExtentionWEAPONS.AttackBonus(item, true);
        // Rejects an upgrade whose next-level bonuses would leave hero HP or attack at or below
        // zero, or defence below zero.
        if (health + TELROZOCharacterHero.HeroHP <= 0 || def + TELROZOCharacterHero.HeroDef < 0 || att + TELROZOCharacterHero.HeroAtt <= 0)
        {
            TELROZOAudioLoader.Instance.Play(invalid_upgrade_clip, 0);

            return;
        }

        // The cost is read at index Level - 1, so level 1 pays upgradeCostAmount[0].
        if (Inventory.PayOrDoIAP(item.upgradeCostAmount[TELROZOExtentionWEAPONS.Level(item) - 1]))
        {

            TELROZOAudioLoader.Instance.Play(upgrade_clip, 0);
            TELROZOExtentionWEAPONS.Upgrade(item);
            // Refreshes after Upgrade so the row shows the new level, then asks every object under
            // the root to redraw the hero's stats.
            ShowItemInfo(eEquipmentMode.Upgrade);
            transform.root.BroadcastMessage("ShowUpdatedStats");
            Inventory.SaveInventory();
        }
        else
        {
            TELROZOGoogleAnalithics.CreateIAPEvent(eGALabels.From_Weapon_Upgrade_NAME, TELROZOExtentionWEAPONS.Level(item), item.ID);
        }
    }

    public void OnBuyClicked()
    {
        if (Inventory.PayOrDoIAP(item.cost))
        {
            TELROZOAchievements.BuyAWeapon();
			TELROZOAudioLoader.Instance.Play(buy_clip, 1);
            TELROZOExtentionWEAPONS.Unlock(item);
            Inventory.NewlyUnlockedWeapon = false;
            equip_values_obj.SetActive(true);
            buy_obj.SetActive(false);

            // Saved before OnEquip, so the purchase persists even if equipping is refused.
            Inventory.SaveInventory();

            OnEquip();
            ShowSellButton(false);
        }
        else
            TELROZOGoogleAnalithics.CreateIAPEvent(eGALabels.From_Weapon_NAME, 0, item.ID);
    }

    void ShowUpgradeCost()
    {
        // Uses the stored number minus one as the index, e.g. 2 reads upgradeCostAmount[1].
        upgrade_cost.text = TELROZOExtensionFunctions.FormattedCurrency(item.upgradeCostAmount[Inventory.Weapons.Int(item.ID) - 1]);
    }

    public void ShowSellButton(bool show)
    {
        // Shown only for owned, sellable weapons while the equipment screen is in Equip mode.
        sell_button_obj.SetActive(show && Inventory.Weapons.Int(item.ID) > 0 && item.sell > 0 && HEquipment.Instance.state == eEquipmentMode.Equip);
    }

    public void OnEquip()
    {
        Debug.Log("HEquipmentItem onEuip");
        // Falls back to unequipping when the current bonuses would push the hero below the same
        // limits OnUpgradeClicked checks.
        if (TELROZOExtentionWEAPONS.HealthBonus(item) + TELROZOCharacterHero.HeroHP <= 0 || TELROZOExtentionWEAPONS.DefenseBonus(item) + TELROZOCharacterHero.HeroDef < 0 || TELROZOExtentionWEAPONS.AttackBonus(item) + TELROZOCharacterHero.HeroAtt <= 0)
        {
            OnUnequip();
            return;
        }

        if (Inventory.Weapons.Int(item.ID) > 0)
        {
            // Every row under the grandparent, this one included, receives __equipPowerup and
            // updates its own selection.
            transform.parent.parent.BroadcastMessage("__equipPowerup", item);
            TELROZOAudioLoader.Instance.Play(select_clip, 0);
        }
   }

	public void OnUnequip()
	{
		transform.parent.parent.BroadcastMessage("__unequipPowerup", item);

		HEquipment.equipped_weapon = null;
		SetSelected(false);
		ShowSellButton(true);
		TELROZOAudioLoader.Instance.Play(unselect_clip, 0);
	}

    /// <summary>
    /// Selection compares by reference, while the sell button compares by ID; the equipped row
    /// hides its sell button and the others show theirs.
    /// </summary>
    public void __equipPowerup(DBTypes.WEAPONS e)
    {
        SetSelected(e == item);
        ShowSellButton(item.ID != e.ID);
    }

    public void SetSelected(bool selected)
    {
        // Does nothing in the upgrade view, where one of these is always active. That also skips
        // setting equipped_weapon and the stats broadcast.
        if (upgrade_button.gameObject.activeSelf || max_upgrade_done_obj.activeSelf)
            return;
        unequip_button.gameObject.SetActive(selected);
        equip_button.gameObject.SetActive(!selected);

        if (selected)
            HEquipment.equipped_weapon = item;

        transform.root.BroadcastMessage("ShowUpdatedStats");

    }
    #endregion
}
