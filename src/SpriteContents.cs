/*
 * Logs the sprite's rect, texture and offsets at start. GetTexture builds a texture from a
 * raw-bytes resource, where LoadImage replaces the 0x0 size with the image's own dimensions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteContents : MonoBehaviour {

	public Sprite graphic;
	public RawImage[] images;

	Texture2D source;
			// Use this for initialization
	void Start () {
		
		Debug.LogWarning("Rect: " + graphic.rect + " " + graphic.texture + " " + graphic.textureRectOffset + " " + graphic.textureRect + " ");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void GetTexture()
	{
		Texture2D tex;
		TextAsset t_res =  Resources.Load("GafTextures/backgroundTest", typeof(TextAsset)) as TextAsset;
		tex = new Texture2D(0,0, TextureFormat.ARGB32, false);
		tex.LoadImage(t_res.bytes);
		tex.Apply();

	}
}
