using UnityEngine;

/// <summary>
/// Guide banner of the weapon tutorial: its button equips the Rusty Sword and lets the guide go on.
/// While it exists the guide leaves advancing to it.
/// </summary>
public class UIEquipRustyBlade : MonoBehaviour
{
    public static UIEquipRustyBlade Instance = null;

    public static UIEquipRustyBlade SpawnInstance()
    {
        if (null == Instance)
        {
            Instance = Instantiate(Resources.Load<UIEquipRustyBlade>("Prefabs/UIEquipRustyBlade"));
        }
        return Instance;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void OnEquipClicked()
    {
        RustySwordCards.ForEachActive(card => card.OnEquip());
        GKSShamusDialogue.Instance.rusty = null;
        GKSShamusDialogue.Instance.Speak(-3);
        Destroy(gameObject);
    }
}
