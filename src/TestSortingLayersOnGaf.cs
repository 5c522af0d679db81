/*
 * Keyboard test bench for GAF sorting layers and triggers: S cycles the enemy scale, L swaps the
 * layers of the enemy and effect groups, E shows the next effect child, and T or R add or remove a
 * frame trigger on the active effect's clip. Renderers are gathered once in Start, including
 * inactive ones, so effects activated later already carry the current layer. Start calls
 * SwopLayers, which flips first_layer from false to true and puts the enemy on GAF and the effects
 * on GafOverlay, and then ShowNextEffect to show the first effect.
 */
using UnityEngine;

public class TestSortingLayersOnGaf : MonoBehaviour
{
	public GameObject enemy_character;
	public GameObject effects;

	private Renderer[] enemy_renderers;
	private Renderer[] effects_renderers;

	public float[] enemy_scale;

	int current_scale = 0;

	private string sortingLayer1 = "GAF";
	private string sortingLayer2 = "GafOverlay";
	bool first_layer = false;
	
	
	/// <summary>
	/// Starts at -1 so the first ShowNextEffect has nothing to hide and moves to child 0.
	/// </summary>
	int current_effect = -1;

	GAF.Core.GAFMovieClip active_clip;
	void OnGUI()
	{
		GUILayout.Label("press S to cycle scale and L to toggle layers\n" +
		                "E to swap effects\n" +
		                "T to add a trigger\n" + "" +
		                "R to remove the trigger");
	}

	void Start()
	{
		enemy_renderers = enemy_character.GetComponentsInChildren<Renderer>(true);
		effects_renderers = effects.GetComponentsInChildren<Renderer>(true);

		SwopLayers();
		ShowNextEffect();
	}

	void ShowNextEffect()
	{
		if(current_effect >= 0)
			effects.transform.GetChild(current_effect).gameObject.SetActive(false);
		
		// Wraps to the first child after the last: with three effects the order is 0, 1, 2, 0.
		if( ++current_effect >= effects.transform.childCount)
			current_effect = 0;

		
		
		effects.transform.GetChild(current_effect).gameObject.SetActive(true);


		// The trigger keys act on the GAF clip under whichever effect is shown.
		active_clip = effects.transform.GetChild(current_effect).GetComponentInChildren<GAF.Core.GAFMovieClip>();

		UpdateLayers();
	}

	void SwopLayers()
	{
		first_layer = !first_layer;
		UpdateLayers();
	}

	/// <summary>
	/// The enemy and effect groups always sit on opposite layers.
	/// </summary>
	void UpdateLayers()
	{
		foreach(Renderer r in enemy_renderers)
			r.sortingLayerName = ( first_layer ? sortingLayer1: sortingLayer2 );
		foreach(Renderer r in effects_renderers)
			r.sortingLayerName = ( first_layer ? sortingLayer2: sortingLayer1 );

	}

	void ScaleMummy()
	{
		// Starts from index 0, so the first press moves to index 1; with three scales the presses
		// give 1, 2, 0.
		if( ++current_scale >= enemy_scale.Length )
			current_scale = 0;
		
		// Guards an empty array, where the index resets to 0 and the scale is left unchanged.
		if(current_scale < enemy_scale.Length)
			enemy_character.transform.localScale = Vector3.one * enemy_scale[current_scale];
	}


	void GafTriggerededEvent(GAFInternal.Core.GAFBaseClip clip)
	{
		Debug.LogWarning("Triggered event running on frame " + clip.currentFrameNumber);
	}

	void AddTrigger()
	{
		// Fires on the frame numbered one less than the clip's frame count.
		active_clip.addTrigger(GafTriggerededEvent, (uint)active_clip.getFramesCount()-1);
	}

	void RemoveTrigger()
	{
		// Uses the same callback and frame as AddTrigger, so R undoes T.
		active_clip.removeTrigger(GafTriggerededEvent, (uint)active_clip.getFramesCount()-1);
	}

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.S))
			ScaleMummy();

		if( Input.GetKeyDown(KeyCode.L))
			SwopLayers();

		if( Input.GetKeyDown(KeyCode.E))
			ShowNextEffect();


		if( Input.GetKeyDown(KeyCode.T))
			AddTrigger();
		
		if( Input.GetKeyDown(KeyCode.R))
			RemoveTrigger();

	}
}
