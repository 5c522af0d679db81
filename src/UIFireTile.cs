using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flames over a burning tile. The flame graphic follows the fire's level; at level 0 the flames
/// burn out and the overlay removes itself. last_updated is the move of the last change, so a fire
/// burns down at most once per move.
/// </summary>
public class UIFireTile : MonoBehaviour
{
    public Image flame;
    public Sprite[] flame_sprites; // level 1 first
    public float burn_out_time = 0.5f;

    [System.NonSerialized] public GKSTile parent_tile;
    [System.NonSerialized] public int last_updated = -1;

    public void ActivateTile(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetFlameLevel(int level)
    {
        last_updated = GKSLevel.RemainingMoves;
        if (level <= 0)
        {
            flame.enabled = false;
            Destroy(gameObject, burn_out_time);
            return;
        }
        flame.sprite = flame_sprites[Mathf.Min(level, flame_sprites.Length) - 1];
    }

    public void DestroyTile()
    {
        Destroy(gameObject);
    }
}
