using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

/// <summary>
/// World map screen: scales the map to the screen, unlocks stage nodes and routes taverns, stages
/// and equipment screens through scene events.
/// </summary>
public class WMap : MonoBehaviour, IBackButton {

	public Transform overlay_canvas;
	public RectTransform map_content;
	public RectTransform button_back;
	public RectTransform button_weapons;
	public AudioClip bg_track;
	public TELROZOTavern tavern_prefab;
	public GKSSLevelStart level_start;
	public ScrollRect scroll_rect;
	public GridLayoutGroup grid;
	// Let's add an icon so users know when they have a new weapon to check out
	public GameObject new_weapon_icon;
	// Let's manage the alt icons as well so we can make them go away when needed
	public GameObject new_weapon_icon_alt;

	public string out_of_hearts_audio = string.Empty;
	public string unlocked_level_audio = "UNLOCKEDLEVEL";

	/// <summary>
	/// Static so map nodes can read the scroll offset without a reference to the map.
	/// </summary>
	public static float scroll_pos_y = 0f;
	public static float map_difference = 0f;
	public static int auto_open_map = -1;
	public static bool auto_open_equipment = false;

	public static readonly float map_height = 1190f;

	public System.Action<float> OnPositionChanged;

	public eBackButtonFocus Focus;
	// Use this for initialization
	public virtual void Start () {
		PopupMysteryGiftReceive.SpawnInstance(null , true , true).transform.SetParent(GameObject.Find("OverlayCanvas").transform );
		TELROZOLevel.ClearLevelData ();
		RegisterBackButton ();
		if (!TELROZOLevel.load_main_menu) {
			transform.SetAsLastSibling ();
			TELROZOAudioLoader.Instance.StopPlaying (0);
			TELROZOAudioLoader.Instance.StopPlaying (1);
			BackButtonScanner.current_focus = eBackButtonFocus.Map;
		}

		TELROZOEvents.Instance.onSelectScene += ShowScene;

		ShowUnlockedIcons ();
		// Apparently I need to scale the map for it to fit well on the screen
		float scale_height = (map_height * Camera.main.aspect) / 900f;
		map_content.transform.localScale = new Vector3(map_content.transform.localScale.x * scale_height, 
			map_content.transform.localScale.y * scale_height * 1.19f, map_content.transform.localScale.z * scale_height);

		scroll_rect.verticalNormalizedPosition = Inventory.MapPos;
		// Half the content height, used by WMapArea to place flags against the scroll offset.
		map_difference = this.map_content.sizeDelta.y / 2f;


		// Test if the HP powerup is connected:
		if (null == HPowerup._instance) {
			Transform temp = HPowerup.SpawnInstance ().transform;
			temp.SetParent (transform.parent);
			temp.SetAsFirstSibling ();
			temp.gameObject.SetActive (true);

		}

		OnScrollPositionChanged (new Vector2 (0, Inventory.MapPos));
		// Hidden when returning to the main menu; ShowScene turns it back on.
		this.gameObject.SetActive (false == TELROZOLevel.load_main_menu);

		// Test if Shamus appear after eq G's
		if (false == TestForShamusAppearance ()) {
			// Delayed by 0.05 seconds so the equipment scene opens after the map's own start-up.
			Invoke ("TestForAutoEquipmentScreen", 0.05f);
		}
		if (!TELROZOLevel.load_main_menu) {
			TELROZOEvents.OnCheckMysteryBox (eTELROZOLevelNames._1_WorldMap);
			TELROZOAchievements.AwardAchievements ();
		}

		// Let's shift the back and weapon buttons on the world map scene
		if (UIUtilities.CheckIphoneX ()) {
			Vector3 back_button_pos = button_back.anchoredPosition;
			button_back.anchoredPosition = new Vector3 (264f, back_button_pos.y, back_button_pos.z);

			Vector3 weapon_button_pos = button_weapons.anchoredPosition;
			button_weapons.anchoredPosition = new Vector3(-257f, weapon_button_pos.y, weapon_button_pos.z);

			level_start.transform.localScale = level_start.transform.localScale * .8f;
		}
	}

	void TestForAutoEquipmentScreen()
	{
		if (Inventory.AutoEquipScreen) {
			if (Inventory.NewlyUnlockedWeapon && auto_open_equipment) {
				TELROZOEvents.OnSelectScene (eTELROZOLevelNames.Config_0_WeaponEquip);
			}
		}
	}

	bool TestForShamusAppearance()
	{
		if (0 > auto_open_map && !TELROZOLevel.load_main_menu) {
			// The Shamus weapon tutorial runs only with exactly three defined weapons while
			// ShamusFirstWeapon is set, and only when no map is set to auto-open.
			if(3 == Inventory.Weapons.defined.Count && Inventory.ShamusFirstWeapon ){
				UIEquipRustyBlade.SpawnInstance (); // This will enable the banner that asks if the player wants to keep or switch weapons
				Transform g = TELROZOShamusDialogue.SpawnInstance (DB.SHAMUSDATA [0].EquipTrainIntro, 110f, true).transform;
				Vector3 temp_scale = g.localScale;
				temp_scale.x *= -1f; // Reflect Shamus
				g.localScale = temp_scale;
				auto_open_equipment = false;
				return true;
			}
		}

		return false;
	}

	void OnDestroy()
	{
		// Stores the scroll position so the map reopens at the same place.
		Inventory.MapPos = scroll_rect.verticalNormalizedPosition;
		Inventory.SaveInventory ();
		UnregisterBackButton ();
		if (null != TELROZOEvents.Instance) {
			TELROZOEvents.Instance.onSelectScene -= ShowScene;
		}
	}
	void ShowUnlockedIcons()
	{
		// Test if we have a new weapon that needs to be used. If one exists, put an icon that points to it at the top of the map
		new_weapon_icon.SetActive(Inventory.NewlyUnlockedWeapon);
		new_weapon_icon_alt.SetActive (Inventory.NewlyUnlockedWeapon);
	}


	public void PlayMapTune()
	{
		TELROZOAudioManager.PlayAudio (eTELROZOAudioChannels.Ambient, bg_track, Inventory.BGVolume, -1f, false);
	}

	public void ShowMagicEquipSscreen()
	{
		Debug.Log ("WMAP ShowMagicEquipSscreen");
		TELROZOEvents.OnSelectScene (eTELROZOLevelNames.Config_1_MagicSelect);
	}
	public void ShowArmourEquipSscreen()
	{

		if (!AdUtils.getIsRemoveAd ()) {
			AdUtils.loadInterstitialAdBetweenScreens (gameObject.name);
		}
		Debug.Log ("ShowArmourEquipSscreen");
		if (TELROZOShamusDialogue.tutorial_active) {
			GameObject temp = GameObject.Find (eTELROZOLevelNames._1_WorldMap.ToString ());
			GameObject nav_armoury = GameObject.Find ("NavArmoury");
			nav_armoury.transform.SetParent (temp.transform);
			// During the tutorial, the armoury button is moved under the world map object and the
			// guide's hand is hidden before the scene changes after a 0.25 second delay.
			TELROZOShamusDialogue.Instance.HideHand (new MBS.cmlData(0));
			TELROZOShamusDialogue.Instance.Speak (-1);
			Invoke ("_ShowArmourEquipSscreen", 0.25f);
		} else {
			_ShowArmourEquipSscreen ();
		}
	}

	void _ShowArmourEquipSscreen()
	{
		TELROZOEvents.OnSelectScene (eTELROZOLevelNames.Config_0_WeaponEquip);
	}

	public void ShowMapNode (int node /* starts at 0 */)
	{
		WMapArea[] levels = GetComponentsInChildren<WMapArea>(true);
		for (int i = 0; i < levels.Length; i++) {
			if (levels [i].level == node) {
				levels [i].UnlockArea ();
			}
		}
	}

	public void ShowScene(eTELROZOLevelNames levelname)
	{
		Debug.Log ("WMAP "+levelname);
		// This object's name must match the scene enum name for the refresh to run.
		if (name == levelname.ToString ()) {
			if (HEquipment.Instance.gameObject.activeSelf || HPowerup._instance.gameObject.activeSelf) {
				return; // We don't want to do this when the equip and powerups or is in front, so we just exit
			}
			int stages_unlocked = Inventory.StagesUnlocked;
			WMapArea[] levels = GetComponentsInChildren<WMapArea>(true);
			for (int i = 0; i < levels.Length; i++) {
				// Uses <=, so the stage at index StagesUnlocked is also open.
				if (levels [i].level <= stages_unlocked) {
					levels [i].UnlockArea ();
				}
			}
			transform.SetAsLastSibling ();
			if (BackButtonScanner.current_focus != eBackButtonFocus.LevelStart) {
				BackButtonScanner.current_focus = eBackButtonFocus.Map;
			}
			if ((level_start.parchment_animator.CurrentState != UIPanelSlide.eSlideState.Stay)) {
				if (false == TestForShamusAppearance ()) {
					TestForAutoEquipmentScreen ();
				}
			}
			ShowUnlockedIcons (); // This just shows if a user needs to check out their newly unlocked weapon
		}
		// These scenes leave the map's active state as it is.
		if (levelname == eTELROZOLevelNames._2_RustyBlade || levelname == eTELROZOLevelNames._3_GameScene || levelname == eTELROZOLevelNames._4_Tavern)
			return;
		gameObject.SetActive (levelname == eTELROZOLevelNames._1_WorldMap);
	}

	public void OnScrollPositionChanged(Vector2 value)
	{
		scroll_pos_y = this.map_content.sizeDelta.y * value.y ;

		if (null != OnPositionChanged) {
			OnPositionChanged (scroll_pos_y);
		}
	}

	public void ShowMainMenu()
	{
		Debug.Log ("WMAP ShowMainMenu");
		if (TELROZOModalBackground.popups_active == 0) {
			TELROZOEvents.OnSelectScene (eTELROZOLevelNames._0_MenuScene);
			TELROZOLevel.load_main_menu = true;
			TELROZOGoogleAnalithics.LogScreen ("Title");
		}
	}

	public void ShowTavern(int level)
	{

		Debug.Log ("WMAP ShowTavern");
		TELROZOEvents.OnSelectScene (eTELROZOLevelNames._4_Tavern);

		// Clears level objectives left over from a previous stage before the tavern's level is
		// parsed.
		TELROZOLevelObjectives[] temp_array = FindObjectsOfType<TELROZOLevelObjectives> ();
		if (temp_array != null) {
			for (int i = 0; i < temp_array.Length; i++) {
				Destroy (temp_array [i].gameObject);
			}
		}
		TELROZOLevel.selected_map = level;
		TELROZOLevel.ParseLevel ();
		TELROZOCharacterPool.RequisitionTavern ();
		TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.Ambient, Resources.Load<AudioClip>(TELROZOLevel.CurrentLevelInfo.BackgroundMusic), Inventory.BGVolume , -1f, true);
		TELROZOLevelLoader.level_to_load = eTELROZOLevelNames._3_GameScene;
	}

	public virtual void OpenLocation (int level)
	{
		
		TELROZOLevel.ClearLevelData ();
		// Out-of-range stage indices fall back to stage 0.
		if (level >= DB.LEVEL_DATA.Length) {
			level = 0;
		}
		TELROZOLevel.selected_map = level;
		TELROZOLevel.ParseLevel ();
		TELROZOEvents.OnSelectScene (eTELROZOLevelNames.PopupLevelStart);

		TELROZOLevelLoader.level_to_load = eTELROZOLevelNames._3_GameScene;
		TELROZOAudioLoader.Instance.Play (unlocked_level_audio, 0);
	}

	#region Back button support

	/// <summary>
	/// Register this instance in the TELROZOEvents.
	/// </summary>
	public void RegisterBackButton () {
		TELROZOEvents.Instance.onBackEvent += this.BackButtonResponse;
	}

	/// <summary>
	/// Unregister this instance from TELROZOEvents.
	/// </summary>
	public void UnregisterBackButton () {
		if (null != TELROZOEvents.Instance) {
			TELROZOEvents.Instance.onBackEvent -= this.BackButtonResponse;
		}
	}

	/// <summary>
	/// Back button response.
	/// </summary>
	public void BackButtonResponse () {
		if (BackButtonScanner.current_focus == this.Focus) {
			TELROZOShamusDialogue d = FindObjectOfType<TELROZOShamusDialogue> ();
			// The back button is ignored while a dialogue is open.
			if (null != d) { // let's make sure the back button does not work when we're watching some dialogue
				return;
			}
			TELROZOEvents.OnSelectScene (eTELROZOLevelNames._0_MenuScene);
		} 
	}
	#endregion
}
