/*
 * A clickable tavern on a map node. It shows the open or closed graphic by comparing the parent
 * WMapArea's level to StagesUnlocked, at Start and again whenever the world map is selected. A
 * click plays the locked sound, or the unlocked sound and then sends OpenLocation or ShowTavern
 * upward.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WMapTavern : MonoBehaviour, IPointerClickHandler {

	WMapArea map_area;
	public GameObject open_graphic;
	public GameObject close_graphic;

	public string locked_sound = "LOCKEDTAVERN";
	public string unlocked_sound = "ENTERTAVERN";

	// Use this for initialization
	void Start () {
		map_area = this.GetComponentInParent<WMapArea> ();
		// Paired with the unsubscribe in OnDestroy.
		TELROZOEvents.Instance.onSelectScene += OnSelectScene;
		// Make the tavern match the unlock state
		open_graphic.SetActive(map_area.level <= Inventory.StagesUnlocked);
		close_graphic.SetActive(map_area.level > Inventory.StagesUnlocked);
	}

	void OnDestroy()
	{
		TELROZOEvents.Instance.onSelectScene -= OnSelectScene;
	}

	void OnSelectScene(eTELROZOLevelNames level)
	{
		if (level == eTELROZOLevelNames._1_WorldMap) {
			open_graphic.SetActive (map_area.level <= Inventory.StagesUnlocked);
			close_graphic.SetActive (map_area.level > Inventory.StagesUnlocked);
		}
	}

	public void OnPointerClick (PointerEventData data)
	{
		// We can't enter if the tavern is still locked
		if (map_area.level > Inventory.StagesUnlocked) {
			TELROZOAudioLoader.Instance.Play (locked_sound, 2);
			return;
		}
		TELROZOAudioLoader.Instance.Play (unlocked_sound, 2);
		// Skip the intro dialogue if needed
		if (map_area.force_tavern_graphic)
		{
			// Forced-tavern nodes skip ShowTavern and open like a normal level start.
			SendMessageUpwards ("OpenLocation", map_area.level);
		}
		else
		{
			SendMessageUpwards("ShowTavern",map_area.level);
		}


	}
}
