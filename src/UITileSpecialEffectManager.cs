using System.Collections.Generic;
using UnityEngine;
using DBTypes;

/// <summary>
/// Gives element tiles a glow while the matching multiply powerup is active, reusing glows that
/// tiles gave back.
/// </summary>
public class UITileSpecialEffectManager : MonoBehaviour
{
    private static List<UITileSpecialEffect> pool = new List<UITileSpecialEffect>();

    public static void OnMultiplyPowerupEnabledTest(GKSTile tile, POWERUPS.eElement element)
    {
        // Tile IDs of the element tiles are the element names (FIRE, ICE, LIGHTNING, POISON).
        if (null != tile.special_effect || tile.tile_type.ID != element.ToString())
            return;

        // Pooled glows left behind by an earlier scene are gone.
        pool.RemoveAll(e => e == null);
        UITileSpecialEffect effect;
        if (pool.Count > 0)
        {
            effect = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            effect = Instantiate(Resources.Load<UITileSpecialEffect>("Prefabs/TileSpecialEffect"));
        }
        effect.Attach(tile, element);
    }

    public static void Repool(UITileSpecialEffect effect)
    {
        effect.Detach();
        pool.Add(effect);
    }
}
