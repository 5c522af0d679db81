/*
 * Debug window listing the sorting layer of each registered GAF clip. SetClip stores the first
 * Renderer found under a clip, including inactive ones, in a shared dictionary that OnGUI draws
 * each frame as a draggable window while show_sortingLayers is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowSortingLayers : MonoBehaviour
{
	public GAF.Core.GAFMovieClip characterClip;

	public GAF.Core.GAFMovieClip weaponClip;

	public GAF.Core.GAFMovieClip shieldClip;

	public GAF.Core.GAFMovieClip helmetClip;

	public GAF.Core.GAFMovieClip bodyClip;

	public GAF.Core.GAFMovieClip shoulderLClip;

	public GAF.Core.GAFMovieClip shoulderRClip;

	public GAF.Core.GAFMovieClip headClip;

	public GAF.Core.GAFMovieClip effectClip;

	private Dictionary<GAF.Core.GAFMovieClip, Renderer> renderers;
	
	public bool show_sortingLayers = true;
	private Rect windowRect = new Rect(80, 30, 300, 180);

	public void SetClip(GAF.Core.GAFMovieClip clip)
	{
		if( null == renderers ) {
			renderers = new Dictionary<GAF.Core.GAFMovieClip, Renderer>();
		}

		// Takes the first renderer in the hierarchy; registering the same clip twice makes
		// Dictionary.Add throw.
		Renderer r = clip.gameObject.GetComponentsInChildren<Renderer>(true)[0];
		if( null != r ){
			renderers.Add(clip, r);
		}
	}

	void OnGUI()
	{
		if( !show_sortingLayers )
			return;

		windowRect = GUI.Window( 1, windowRect, draw, string.Empty);
	}

	void draw( int window_id )
	{
		float y = 30f;

		if( null != renderers )
		{
			foreach(KeyValuePair<GAF.Core.GAFMovieClip,Renderer> p in renderers){
				// Only renderers whose name contains "_clip" are listed, each on its own 25-pixel
				// row starting at y 30.
				if( p.Value.name.IndexOf("_clip") >= 0 ){
					ShowLayer(p.Key, p.Value, ref y);
			 	}
		}	}

		// Makes the whole window draggable; the returned rect is stored back in OnGUI so the
		// window keeps its new position.
		GUI.DragWindow();
	}

	static Dictionary<string, int> layer_counts;

	void ShowLayer(GAF.Core.GAFMovieClip clip, Renderer r, ref float y)
	{
		GUI.Label(new Rect(20f, y, 300f, 20f),  clip.name + "\t" +r.sortingLayerName);
		y += 25f;
	}
}
