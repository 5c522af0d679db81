using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A powerup offered in the magic shop: icon, name and price. Its button buys one into the
/// loadout.
/// </summary>
public class SSPowerupSelect : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI powerup_name;
    public TextMeshProUGUI cost;

    [System.NonSerialized] public HPowerup element_group;
    [System.NonSerialized] public DBTypes.POWERUPS powerup;

    public void ShowPowerupInfo(DBTypes.POWERUPS p)
    {
        powerup = p;
        icon.sprite = element_group.powerup_icons.FetchSprite(p);
        powerup_name.text = p.Name;
        powerup_name.characterSpacing = DTranslation.characterSpacing;
        cost.text = GKSExtentionPOWERUPS.Cost(p).FormattedCurrency();
    }

    public void Equip()
    {
        element_group.Equip(powerup, icon.sprite);
    }
}
