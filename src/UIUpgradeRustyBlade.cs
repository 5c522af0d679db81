using UnityEngine;

/// <summary>
/// Guide banner of the upgrade tutorial: its button upgrades the Rusty Sword and lets the guide go
/// on.
/// </summary>
public class UIUpgradeRustyBlade : MonoBehaviour
{
    public static UIUpgradeRustyBlade Instance = null;

    public static UIUpgradeRustyBlade SpawnInstance()
    {
        if (null == Instance)
        {
            Instance = Instantiate(Resources.Load<UIUpgradeRustyBlade>("Prefabs/UIUpgradeRustyBlade"));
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

    public void OnUpgradeClicked()
    {
        RustySwordCards.ForEachActive(card => card.OnUpgradeClicked());
        GKSShamusDialogue.Instance.Speak(-3);
        Destroy(gameObject);
    }
}
