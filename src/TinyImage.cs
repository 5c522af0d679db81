/*
 * When the component is enabled, loads image bytes stored as a TextAsset under
 * Resources/GafTextures into a sprite and assigns it to target_image. The sprite is cached in a
 * static dictionary keyed by path, so later enables with the same path reuse it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
public class TinyImage : MonoBehaviour {
  public string texture_path;
  public Image target_image;
  private Texture2D texture;
  private static Dictionary<string, Sprite> map_graphics;
  private void OnEnable() {
    if (null == map_graphics) {
      map_graphics = new Dictionary<string, Sprite>();
    }
    // Adds the folder prefix unless it is already present; a null path becomes the prefix alone.
    if (null == texture_path || !texture_path.StartsWith("GafTextures/")) {
      texture_path = "GafTextures/" + texture_path;
    }
    if (map_graphics.ContainsKey(texture_path) && null != map_graphics[texture_path]) {
      target_image.sprite = map_graphics[texture_path];
    }
    else {
      TextAsset text_asset = Resources.Load(texture_path, typeof(TextAsset)) as TextAsset;
      try {
        // LoadImage resizes the texture to the image's own size, so 2048 is only a starting size.
        // A missing asset throws at .bytes and lands in the catch, leaving the sprite unchanged.
        texture = new Texture2D(2048, 2048, TextureFormat.ARGB32, false);
        texture.LoadImage(text_asset.bytes);
        texture.Apply();

        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        map_graphics[texture_path] = sprite;
        target_image.sprite = sprite;
      }
      catch {
        Debug.LogError("Unable to load " + texture_path + " . Check texture name spelling");
      }
      try {
        Resources.UnloadAsset(text_asset);
        Resources.UnloadUnusedAssets();
      }
      catch {
        Debug.LogWarning("Could not uload .bytes file immediately");
      }
    }
  }
}
