/*
 * A world map node. Awake labels it with its 1-based number, applies locked or unlocked visuals
 * through UnlockArea, and caches its RectTransform and the WMap. WMap calls UnlockArea again when
 * scenes are shown. A click sends OpenLocation up the hierarchy while the node is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WMapArea : MonoBehaviour {

	public TextMeshProUGUI level_text;
	public TextMeshProUGUI level_text_alt;
	public TextMeshProUGUI level_text_alt_2;
	public GameObject locked_icon;
	public GameObject tavern_object;
	public int level;
	private float original_flag_x_scale_in_scene = 1.68f;
	private float original_flag_y_scale_in_scene = 1.562766f;

	private WMap map;
	private RectTransform rect_transform;
	public GameObject[] star_rating_sprite;
	public Animator flag_animator;
	public bool force_tavern_graphic = false;

	void Awake()
	{
		// The level is 0-based, so level 0 shows "1".
		level_text.text= level_text_alt.text = level_text_alt_2.text = (1+level).ToString();
		UnlockArea ();
		rect_transform = GetComponent<RectTransform> ();
		map = FindObjectOfType<WMap>();
	}

	void OnDestroy()
	{
	}

	void RelativePosition(float y)
	{
		// Out-of-range and tavern levels are skipped. For nodes between -250 and map_height
		// relative to y, the flag's y scale shrinks by up to 0.4. At 0 it gives 1.162766, and at
		// map_height it keeps the original.
		if (DB.LEVEL_DATA.Length <= level || DB.LEVEL_DATA [level].TavernDialogue > 0) {
			return;
		}
		float my_rel_y = WMap.map_difference + rect_transform.anchoredPosition.y * map.map_content.localScale.y - y;

		float my_rel_map_height = (WMap.map_height - my_rel_y) / WMap.map_height;

		if (my_rel_y > -250f && my_rel_y < WMap.map_height) {
			//for changing only the y scale of the flag we use:
			float new_y_scale = original_flag_y_scale_in_scene - 0.4f * my_rel_map_height;
			Vector3 temp_scale = new Vector3(original_flag_x_scale_in_scene, new_y_scale,1f);
			rect_transform.transform.localScale = temp_scale;
		}
	}

	public void UnlockArea()
	{
		bool state = false;
		int current_star_level = 0;
		if (level >= DB.LEVEL_DATA.Length) {
			locked_icon.SetActive (!state);
			// Out-of-range nodes stay locked and keep their level; the lookups below run only for
			// open nodes, so they stay in bounds.
		} else {
			// Tavern levels are always open. Other levels open up to StagesUnlocked.
			state = (level <= Inventory.StagesUnlocked || DB.LEVEL_DATA [level].TavernDialogue > 0);
			current_star_level = Inventory.LevelStars (level);
			locked_icon.SetActive (!state);
			level_text.gameObject.SetActive (state);
		}
		if (state) {
			if (DB.LEVEL_DATA [level].TavernDialogue > 0 || force_tavern_graphic) {
				tavern_object.SetActive (true);
				star_rating_sprite [0].SetActive (false);
			} else {
				level_text_alt.gameObject.SetActive (true);
				if (current_star_level > 0) {
					// The star count indexes star_rating_sprite directly. Slot 0 is the no-star
					// sprite.
					star_rating_sprite [current_star_level].SetActive (true);
					star_rating_sprite [0].SetActive (false);
				} else {
					star_rating_sprite [0].SetActive (true);
					// Only the newest unlocked stage animates its flag.
					flag_animator.enabled = (level == Inventory.StagesUnlocked);
				}
				tavern_object.SetActive (false);
			}
		} else {
			// A forced tavern graphic shows even while locked.
			if (force_tavern_graphic) {
				tavern_object.SetActive (true);
			}
			star_rating_sprite [0].SetActive (false);
		}
			
	}

	public void OnPlayClicked()
	{
		if (!locked_icon.activeSelf) {
			// Reaches an ancestor's OpenLocation, such as WMap's.
			SendMessageUpwards ("OpenLocation", level);
		}
	}
}
