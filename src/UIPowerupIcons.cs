using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up a powerup's icon, loaded by the powerup's ID from icon_folder and kept for later calls.
/// No powerup gives no sprite.
/// </summary>
public class UIPowerupIcons : MonoBehaviour
{
    public string icon_folder = "PowerupIcons/";

    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public Sprite FetchSprite(DBTypes.POWERUPS powerup)
    {
        if (null == powerup)
            return null;
        Sprite sprite;
        if (!sprites.TryGetValue(powerup.ID, out sprite))
        {
            sprite = Resources.Load<Sprite>(icon_folder + powerup.ID);
            sprites[powerup.ID] = sprite;
        }
        return sprite;
    }
}
