/// <summary> The Rusty Sword cards the guide banners (UIEquipRustyBlade, UIUpgradeRustyBlade) act on. </summary>
public static class RustySwordCards
{
    /// <summary> Runs action on each active equipment card that holds the Rusty Sword. </summary>
    public static void ForEachActive(System.Action<HEquipmentItem> action)
    {
        foreach (HEquipmentItem card in HEquipment.Instance.items)
        {
            if (card.gameObject.activeSelf && card.item == DB.WEAPONS.RUSTYSWORD)
            {
                action(card);
            }
        }
    }
}
