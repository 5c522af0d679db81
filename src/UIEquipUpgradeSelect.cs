using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the armoury's two tabs (equip, upgrade). Selecting a tab deselects its partner and puts
/// the armoury in the tab's mode.
/// </summary>
public class UIEquipUpgradeSelect : MonoBehaviour
{
    public eEquipmentMode mode;
    public UIEquipUpgradeSelect partner;
    public Image tab_image;
    public Sprite selected_sprite;
    public Sprite unselected_sprite;
    public string select_sound = "ELEMENTSELECT";

    [System.NonSerialized] public bool selected;

    /// <summary>
    /// apply_mode also updates the partner tab and the armoury's mode; play_sound plays the click.
    /// </summary>
    public void OnSelected(bool is_selected, bool apply_mode, bool play_sound)
    {
        selected = is_selected;
        tab_image.sprite = is_selected ? selected_sprite : unselected_sprite;
        if (apply_mode)
        {
            partner.OnSelected(!is_selected, false, false);
            HEquipment.Instance.SetMode(is_selected ? mode : partner.mode);
        }
        if (play_sound)
        {
            TELROZOAudioLoader.Instance.Play(select_sound, 0);
        }
    }

    // The tab's button.
    public void OnClicked()
    {
        if (!selected)
        {
            OnSelected(true, true, true);
        }
    }
}
