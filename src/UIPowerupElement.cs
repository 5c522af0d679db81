using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One of the four loadout slots of the magic shop. An empty slot is selectable; a filled one
/// shows its powerup's icon, name and stock. Clicking a filled slot takes it off the loadout.
/// </summary>
public class UIPowerupElement : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI description;
    public TextMeshProUGUI counter;

    [System.NonSerialized] public DBTypes.POWERUPS powerup;
    [System.NonSerialized] public bool selectable = true;

    private int index;
    private HPowerup element_group;

    public static UIPowerupElement SpawnInstance(int index, HPowerup group, Transform parent)
    {
        UIPowerupElement element = Instantiate(group.elements_prefab);
        element.index = index;
        element.element_group = group;
        element.name = "PowerupElement" + index;
        element.transform.SetParent(parent);
        element.SetSelected(false, null, null);
        return element;
    }

    public void SetSelected(bool selected, Sprite sprite, DBTypes.POWERUPS p)
    {
        powerup = selected ? p : null;
        selectable = !selected;
        icon.sprite = selected ? sprite : null;
        description.text = null == powerup ? string.Empty : powerup.Name;
        counter.text = null == powerup ? "0" : Inventory.GetPowerupStock(powerup.ID).ToString();
    }

    public void BuyOneItem()
    {
        int stock = Inventory.GetPowerupStock(powerup.ID) + 1;
        Inventory.SetPowerupStock(powerup.ID, stock);
        counter.text = stock.ToString();
    }

    public void RefreshCoins()
    {
        GKSEvents.OnGoldUpdated(Inventory.Coins);
    }

    // The slot's button.
    public void OnClicked()
    {
        if (selectable)
            return;
        GKSAudioLoader.Instance.Play(element_group.unequip_sound);
        element_group.RemoveItemFromTheTop(index);
    }
}
