using UnityEngine;

/// <summary>
/// Glow laid over a tile while a damage-multiplying powerup of the tile's element is active.
/// </summary>
public class UITileSpecialEffect : MonoBehaviour
{
    [System.NonSerialized] public GKSTile tile;

    public void Attach(GKSTile target, DBTypes.POWERUPS.eElement element)
    {
        tile = target;
        target.special_effect = this;
        name = "SpecialEffect_" + element;
        transform.SetParent(target.transform);
        // The tile's pivot is top left, so the centre is half the size right and down.
        transform.localPosition = new Vector3(target.rectTransform.sizeDelta.x / 2f, target.rectTransform.sizeDelta.y / -2f);
        gameObject.SetActive(true);
    }

    public void Detach()
    {
        if (null != tile && tile.special_effect == this)
        {
            tile.special_effect = null;
        }
        tile = null;
        gameObject.SetActive(false);
    }
}
