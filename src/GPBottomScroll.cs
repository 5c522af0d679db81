/*
 * Runs one bottom-bar powerup slot. It shows the assigned powerup's icon, name and stock, spends
 * one charge when the player uses it, and refills itself after the store closes. GPPowerupManager
 * puts four slots into a static array, and each slot scans that array so it does not take a
 * powerup another slot already shows. Every stock change goes through SetStock, which keeps the
 * field, the animator's Stock parameter and the counter text in step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GPBottomScroll : MonoBehaviour
{
    public GameObject open_tile;
    [NonSerialized]
    public int stock;
    [NonSerialized]
    public int counter;

    [NonSerialized]
    public DBTypes.POWERUPS powerup;

    public UIPowerupIcons icons;

    public GAME.SOLDEZATATE parent_object;

    public Image empty_icon;
    public Image icon;
    public Sprite plus_icon;
    public Sprite minus_icon;
    public Button store_button;

    public TextMeshProUGUI powerup_name;
    public TextMeshProUGUI counter_text_;
    public Animator tile_animator;

    public int _id;
    public string casting_sound = "POWERUPUSE";

    void Start()
    {

        TELROZOEvents.Instance.onStoreClosed += OnStoreClosed;
        powerup_name.characterSpacing = DTranslation.characterSpacing;

        // Only slots with _id below defined.Count - 1 get the plus sprite and an active store
        // button. For example, with three defined powerups slots 0 and 1 do and slot 2 does not;
        // with one or none, no slot does.
        empty_icon.sprite = (_id < Inventory.Powerups.defined.Count - 1 && Inventory.Powerups.defined.Count > 1) ? plus_icon : minus_icon;
        store_button.interactable = (_id < Inventory.Powerups.defined.Count - 1 && Inventory.Powerups.defined.Count > 1);
    }
    void OnDestroy()
    {
        TELROZOEvents.Instance.onStoreClosed -= OnStoreClosed;
    }

    /// <summary>
    /// Called with no argument to empty the slot. The icon object is hidden whenever the fetched
    /// sprite is null, and the name and counters are reset only when a powerup is given.
    /// </summary>
    public void SetSpell(DBTypes.POWERUPS spell = null)
    {
        powerup = spell;
        icon.sprite = icons.FetchSprite(powerup);
        icon.gameObject.SetActive(null != icon.sprite);
        if (spell != null)
        {
            powerup_name.text = powerup.Name.ToString();
            powerup_name.lineSpacing = -30;
            powerup_name.characterSpacing = DTranslation.characterSpacing;
            stock = 0;
            counter = 0;
        }
    }

    void OnStoreClosed()
    {
        if (HPowerup.opened_by_slot != null)
        {

            // The slot that opened the store refreshes at once and clears the shared
            // opened_by_slot. Every other slot waits (_id + 1) * 0.05 s, for example 0.15 s for
            // slot 2, so slots refill in index order and each later scan sees what earlier slots
            // picked.
            if (_id == HPowerup.opened_by_slot)
            {
                UpdatePowerupsPostStoreClosed();
                HPowerup.opened_by_slot = null;
            }
            else
            {
                Invoke("UpdatePowerupsPostStoreClosed", (_id + 1) * .05f);
            }
        }
        else
        {
            Invoke("UpdatePowerupsPostStoreClosed", (_id + 1) * .05f);
        }


    }



    /// <summary>
    /// Keeps the current powerup if the inventory still holds some of it. Otherwise it empties the
    /// slot and takes the first inventory powerup, checking slots 0 to 3, that no scroll shows yet,
    /// and it stops at the first empty inventory slot.
    /// </summary>
    void UpdatePowerupsPostStoreClosed()
    {
        bool powerup_found_in_stock = false;
        if (powerup != null)
        {
            // This local shadows the stock field; SetStock writes the field.
            int stock = Inventory.GetPowerupStock(powerup.ID);
            UnityEngine.Debug.LogWarning("Looking for " + powerup.ID + " stock and found " + stock);
            if (stock > 0)
            {
                powerup_found_in_stock = true;
                SetStock(stock);
                UnityEngine.Debug.LogWarning("Testing " + _id + " for " + powerup.Name + " and found " + stock);
            }
            if (!powerup_found_in_stock)
            {
                SetSpell();
                SetStock(0);
                UnityEngine.Debug.LogWarning("Testing " + _id + " and found " + powerup_found_in_stock);
            }


        }

        if (powerup_found_in_stock)
            return;

        string power = string.Empty;

        for (int i = 0; i < 4; i++)
        {
            power = Inventory.GetPowerup(i);

            if (power == string.Empty)
                return;

            bool powerup_not_in_use = true;

            foreach (GPBottomScroll gps in GPPowerupManager.scrolls)
            {
                if (gps.powerup != null && gps.powerup.ID == power)
                {
                    powerup_not_in_use = false;
                    break;
                }
            }
            if (powerup_not_in_use)
            {
                SetSpell(DB.POWERUPS[power]);
                SetStock(Inventory.GetPowerupStock(power));
                return;
            }

        }
    }

    public void UpdateStock(int qty)
    {
        SetStock(stock + qty);
    }

    public void SetStock(int amount)
    {
        stock = amount;
        tile_animator.SetInteger("Stock", stock);
        counter_text_.text = stock.ToString();
    }

    public void UsePowerup()
    {
        // Does nothing unless a charge is left and the hero, board and game state are all idle.
        if (stock < 1 || !TELROZOCharacterHero.IsIdle || TELROZOSpecialEffects.powerup_in_play || TELROZOLevel.all_wave_enemies_killed || BOARD.GKSBOARDSTATE.CurrentChainLength > 0 || TELROZOSpecialEffects.powerup_in_play)
            return;
        if (GAME.SOLDEZATATEBASE.Instance.CurrentState != GAME.GameState.IDLE)
            return;

        // Read before powerup can be cleared below, for the analytics event.
        string GA_powerup_id = powerup.id.ToString();
        
        UpdateStock(-1);

        if (stock > 0)
            Inventory.Stock.Seti(powerup.ID, stock);
        else
        {
            Inventory.Stock.Remove(powerup.ID);
            Inventory.ClearPowerupSlot(powerup.ID);
        }

        // Runs before powerup is nulled, so the spawn can still read this slot's powerup.
        parent_object.SpawnPowerup(this);
        TELROZOAudioLoader.Instance.Play(casting_sound, 0);

        if (stock <= 0)
            powerup = null;

        Inventory.SaveInventory();
        TELROZOGoogleAnalithics.CreateGameEvent(eGALabels.Used_Powerup, 1, GA_powerup_id);
    }

}
