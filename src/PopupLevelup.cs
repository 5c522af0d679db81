/*
 * Runs the level-up screen. Start reads the hero's attack, defence and health levels from
 * Inventory and looks up the current and next stat values in DB.HERO_LEVELS. It then shows the
 * hero with the equipped weapon and waits. OnWindowLoaded turns the stat buttons on after a short
 * delay. SelectStat commits the static points_available to one stat and starts a coroutine that
 * counts that stat up on screen. When the count ends, LoadNextLevel fades out ambient audio and
 * the screen, saves the inventory, closes any open dialogue and loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using GAF.Core;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupLevelup : MonoBehaviour
{
	/// <summary>
	/// Start runs on the returned instance after this call, not inside it.
	/// </summary>
	public static PopupLevelup SpawnInstance()
	{
		return Object.Instantiate<PopupLevelup>(Resources.Load<PopupLevelup>("Prefabs/LevelUpScreen"));
	}

	private void ShowHero()
	{
		this.hero = TELROZOCharacterPool.Requisition(ePooledCharacters.Knight, GameObject.Find("HeroView").transform, 1f);
		// A clip id of 0 means no weapon is equipped; the weapon clip is hidden in that case.
		uint num = (uint)((HEquipment.equipped_weapon != null) ? HEquipment.equipped_weapon.WeaponClipId : 0);
		this.hero.transform.position = this.hero_position;
		this.hero.ShowInExternalScenes();
		this.hero.weaponClip.gotoAndStop(num);
		this.hero.weaponClip.gameObject.SetActive(num != 0U);
	}

	public void LoadNextLevel()
	{
		base.StartCoroutine(this.FadeAudioThenLoadLevel());
	}

	private IEnumerator FadeAudioThenLoadLevel()
	{
		// Hands the hero back to the pool before the scene changes.
		TELROZOCharacterPool.Instance.ReturnCharacter(this.hero.transform, false);
		float ambience_volume = TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient);
		this.fadeout.gameObject.SetActive(true);
		Color c = this.fadeout.color;
		c.a = 0f;
		// Each frame, the volume drops by deltaTime times audio_fade_speed, and the overlay alpha
		// is 1 minus the volume. Example: volume 1 and speed 1.2 reach black in about 0.83 s. If
		// the volume is already 0, the loop is skipped and no colour is assigned to the overlay.
		while (ambience_volume > 0f)
		{
			yield return null;
			ambience_volume -= Time.deltaTime * this.audio_fade_speed;
			if (ambience_volume < 0f)
			{
				ambience_volume = 0f;
			}
			c.a = 1f - ambience_volume;
			this.fadeout.color = c;
			TELROZOAudioManager.SetVolume(eTELROZOAudioChannels.Ambient, ambience_volume);
		}
		Inventory.SaveInventory();
		// Keeps ending any dialogue still found, once per frame, for up to 3.5 s. The loop stops
		// as soon as no dialogue object exists or the time runs out.
		float shamus_time = Time.time + 3.5f;
		TELROZOShamusDialogue shamus_dialogue;
		do
		{
			shamus_dialogue = FindObjectOfType<TELROZOShamusDialogue>();
			if (null != shamus_dialogue)
			{
				if (!shamus_dialogue.HasEnded)
				{
					shamus_dialogue.EndConversation();
				}
				yield return new WaitForEndOfFrame();
			}
		}
		while (!(shamus_dialogue == null) && Time.time < shamus_time);
		// The level whose ID is the second-to-last LEVEL_DATA index goes to the post-last scene
		// with show_text off. Every other level loads level_to_Load_next.
		if (TELROZOLevel.CurrentLevelInfo.ID == DB.LEVEL_DATA.Length - 2)
		{
			TELROZOLevelLoader.show_text = false;
			SceneManager.LoadScene(eTELROZOLevelNames._6_PostLast.ToString());
		}
		else
		{
			SceneManager.LoadScene(this.level_to_Load_next.ToString());
		}
		yield break;
	}

	private IEnumerator _ApplyStatUpgrade()
	{
		TELROZOShamusDialogue shamus = FindObjectOfType<TELROZOShamusDialogue>();
		if (null != shamus)
		{
			shamus.EndConversation();
		}
		// The count-up spreads max_duration over the gained points. A gain of 15 or more takes 1 s
		// at normal animator speed. A gain of 5 to 14 takes 0.5 s, and a gain under 5 takes 0.25
		// s; both set the animators to speed 3.
		float speed = 0f;
		float max_duration = 1f;
		if (this.gained_stats[this.selected_stat] < 15)
		{
			max_duration = 0.5f;
			Animator animator = this.stat_att_animator;
			float num = 3f;
			this.stat_def_animator.speed = num;
			this.stat_hp_animator.speed = num;
			animator.speed = num;
		}
		if (this.gained_stats[this.selected_stat] < 5)
		{
			max_duration = 0.25f;
			Animator animator2 = this.stat_att_animator;
			float num = 3f;
			this.stat_def_animator.speed = num;
			this.stat_hp_animator.speed = num;
			animator2.speed = num;
		}
		// Per-tick delay. Example: a gain of 10 gives 0.5 / 10 = 0.05 s per tick. Start clamps
		// every gain to at least 1, so this never divides by zero.
		speed = max_duration / (float)this.gained_stats[this.selected_stat];
		switch (this.selected_stat)
		{
		case 0:
			this.stat_att_animator.enabled = true;
			this.att_textpro.color = this.upgraded_color;
			this.stat_att_animator.Play("PulseStat", 0, 0f);
			break;
		case 1:
			this.stat_def_animator.enabled = true;
			this.def_textpro.color = this.upgraded_color;
			this.stat_def_animator.Play("PulseStat", 0, 0f);
			break;
		case 2:
			this.stat_hp_animator.enabled = true;
			this.hp_textpro.color = this.upgraded_color;
			this.stat_hp_animator.Play("PulseStat", 0, 0f);
			break;
		}
		// Each tick raises the shown value by one and lowers the remaining gain, so the parchment
		// text counts down. UpdateParchmentButtons resets the text colours to current_colour on
		// each tick. If the final value is not above the starting value, no tick runs.
		while (this.final_stats[this.selected_stat] > this.starting_stats[this.selected_stat])
		{
			this.starting_stats[this.selected_stat]++;
			this.gained_stats[this.selected_stat]--;
			this.ShowNewStat(this.selected_stat, this.starting_stats[this.selected_stat]);
			this.UpdateParchmentButtons();
			TELROZOAudioLoader.Instance.Play(this.new_stat_sound, 0);
			yield return new WaitForSeconds(speed);
		}
		// Lets the next OnPulseCompleted restore the colour and stop the pulse. The 1.2 s wait
		// gives that time to happen before the load.
		this.monitor_pulse = true;
		yield return new WaitForSeconds(1.2f);
		this.LoadNextLevel();
		yield break;
	}

	public void OnPulseCompleted()
	{
		// Calls made before the count-up finishes are ignored, and only the first call afterward
		// has any effect.
		if (this.monitor_pulse)
		{
			this.monitor_pulse = false;
			switch (this.selected_stat)
			{
			case 0:
				this.att_textpro.color = this.upgraded_color;
				this.stat_att_animator.enabled = false;
				break;
			case 1:
				this.def_textpro.color = this.upgraded_color;
				this.stat_def_animator.enabled = false;
				break;
			case 2:
				this.hp_textpro.color = this.upgraded_color;
				this.stat_hp_animator.enabled = false;
				break;
			}
		}
	}

	public void OnWindowLoaded()
	{
		if (SceneManager.GetActiveScene().name == eTELROZOLevelNames._3_GameScene.ToString())
		{
			this.ShowShamus();
		}
		// Invoke finds the method by its name string, so renaming EnableStatButtons breaks this
		// call.
		base.Invoke("EnableStatButtons", 0.2f);
	}

	private void EnableStatButtons()
	{
		foreach (Button button in this.stat_buttons)
		{
			button.interactable = true;
		}
	}

	public void SelectStat(int stat_index)
	{
		// One stat is chosen per screen; the buttons stay off through the count-up and the load.
		foreach (Button button in this.stat_buttons)
		{
			button.interactable = false;
		}
		this.selected_stat = stat_index;
		switch (this.selected_stat)
		{
		case 0:
			// Start already computed final_stats with this same points_available value. Zeroing it
			// afterward therefore does not change the values shown.
			Inventory.LevelAtt += PopupLevelup.points_available;
			break;
		case 1:
			Inventory.LevelDef += PopupLevelup.points_available;
			break;
		case 2:
			Inventory.LevelHP += PopupLevelup.points_available;
			break;
		}
		PopupLevelup.points_available = 0;
		base.StartCoroutine(this._ApplyStatUpgrade());
	}

	private void ShowNewStat(int stat, int value)
	{
		switch (stat)
		{
		case 0:
			this.att_textpro.text = value.ToString();
			return;
		case 1:
			this.def_textpro.text = value.ToString();
			return;
		case 2:
			this.hp_textpro.text = value.ToString();
			return;
		default:
			return;
		}
	}

	private void Start()
	{
		Debug.Log("PopupLevelup");
		BackButtonScanner.current_focus = eBackButtonFocus.NONE;
		// upgraded_color marks the chosen stat while it pulses; current_colour is the normal text
		// colour that UpdateParchmentButtons restores.
		this.upgraded_color = UIUtilities.HexToColor("63B526");
		this.current_colour = UIUtilities.HexToColor("714C24");
		this.outline_colour = Color.white;
		this.att_textpro.outlineColor = this.outline_colour;
		this.def_textpro.outlineColor = this.outline_colour;
		this.hp_textpro.outlineColor = this.outline_colour;
		// Guarantees at least one point, so final_stats come from a later table row than
		// starting_stats.
		if (PopupLevelup.points_available == 0)
		{
			PopupLevelup.points_available++;
		}
		this.ShowHero();
		this.level_text.text = string.Format(DB.COPY.level_up_level.copy, Inventory.Level);
		// Flags a new weapon when any buyable weapon becomes available exactly at the new level.
		foreach (DBTypes.WEAPONS weapons in DB.WEAPONS)
		{
			if (weapons.LevelNeeded == Inventory.Level && weapons.Buyable)
			{
				Debug.LogWarning("Setting NEWLYUNLOCKEDWEAPON because of " + weapons.ID);
				Inventory.NewlyUnlockedWeapon = true;
			}
		}
		// Inventory levels index DB.HERO_LEVELS directly. Each level plus points_available must
		// stay inside that table.
		this.starting_stats = new int[]
		{
			DB.HERO_LEVELS[Inventory.LevelAtt].Attack,
			DB.HERO_LEVELS[Inventory.LevelDef].Shield,
			DB.HERO_LEVELS[Inventory.LevelHP].Health
		};
		this.final_stats = new int[]
		{
			DB.HERO_LEVELS[Inventory.LevelAtt + PopupLevelup.points_available].Attack,
			DB.HERO_LEVELS[Inventory.LevelDef + PopupLevelup.points_available].Shield,
			DB.HERO_LEVELS[Inventory.LevelHP + PopupLevelup.points_available].Health
		};
		// The gain is clamped to 1. Example: attack 12 at both levels still shows +1 and gives one
		// unit to divide max_duration by.
		int num = this.final_stats[0] - this.starting_stats[0];
		if (num < 1)
		{
			num = 1;
		}
		int num2 = this.final_stats[1] - this.starting_stats[1];
		if (num2 < 1)
		{
			num2 = 1;
		}
		int num3 = this.final_stats[2] - this.starting_stats[2];
		if (num3 < 1)
		{
			num3 = 1;
		}
		this.gained_stats = new int[]
		{
			num,
			num2,
			num3
		};
		this.UpdateParchmentButtons();
		for (int i = 0; i < this.starting_stats.Length; i++)
		{
			this.ShowNewStat(i, this.starting_stats[i]);
		}
		TELROZOAudioLoader.Instance.Play(this.level_up_panel_sound, 0);
		// Enlarges the stats panel and moves both stat columns to 240 on this layout.
		if (UIUtilities.CheckIphoneX())
		{
			this.stats_background.localScale = new Vector3(1.25f, 1.25f, 1f);
			this.stats_left_rect_transform.anchorMin = new Vector2(0.625f, this.stats_left_rect_transform.anchorMin.y);
			this.stats_left_rect_transform.localPosition = new Vector3(this.stats_left_rect_transform.localPosition.x, 240f, this.stats_left_rect_transform.localPosition.z);
			this.stats_right_rect_transform.anchorMin = new Vector2(0.365f, this.stats_right_rect_transform.anchorMin.y);
			this.stats_right_rect_transform.localPosition = new Vector3(this.stats_right_rect_transform.localPosition.x, 240f, this.stats_right_rect_transform.localPosition.z);
		}
	}

	private void ShowShamus()
	{
		// The first-level-up dialogue is shown only once, because the flag is cleared right after
		// spawning it.
		if (Inventory.ShamusFirstLvlUp)
		{
			TELROZOShamusDialogue gkshamusDialogue = TELROZOShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].FirstLevelUp, 0f, true);
			gkshamusDialogue.full_screen_advance_obj.SetActive(false);
			Inventory.ShamusFirstLvlUp = false;
		}
	}

	private void UpdateParchmentButtons()
	{
		// Nothing is updated until the hero's data exists.
		if (TELROZOCharacterHero.heroData != null)
		{
			this.hp_textpro.color = this.current_colour;
			this.att_textpro.color = this.current_colour;
			this.def_textpro.color = this.current_colour;
			this.upgrade_att_text.text = string.Format(DB.COPY.level_up_attack.copy, this.gained_stats[0]);
			this.upgrade_def_text.text = string.Format(DB.COPY.level_up_defense.copy, this.gained_stats[1]);
			this.upgrade_hp_text.text = string.Format(DB.COPY.level_up_health.copy, this.gained_stats[2]);
		}
	}

	/// <summary>
	/// Static, so the value carries between screens. It is consumed and reset to 0 by SelectStat.
	/// </summary>
	public static int points_available;

	private const int two_seconds = 120;

	public Animator levelup_animator;

	public Animator stat_hp_animator;

	public Animator stat_att_animator;

	public Animator stat_def_animator;

	public Button[] stat_buttons;

	public TextMeshProUGUI level_text;

	public Image fadeout;

	public TextMeshProUGUI upgrade_att_text;

	public TextMeshProUGUI upgrade_def_text;

	public TextMeshProUGUI upgrade_hp_text;

	public TextMeshProUGUI att_textpro;

	public TextMeshProUGUI def_textpro;

	public TextMeshProUGUI hp_textpro;

	private Color upgraded_color;

	private Color current_colour;

	private Color outline_colour;

	public RectTransform stats_background;

	public RectTransform stats_left_rect_transform;

	public RectTransform stats_right_rect_transform;

	public GameObject leftIcons1;

	public GameObject leftIcons2;

	public GameObject rightIcon;

	public string level_up_panel_sound = "LEVELUP";

	public string new_stat_sound = "LEVELUPSTAT";

	public eTELROZOLevelNames level_to_Load_next = eTELROZOLevelNames._1_WorldMap;

	public Vector3 hero_position;

	private TELROZOCharacterBase hero;

	private int selected_stat;

	private int[] starting_stats;

	private int[] final_stats;

	private int[] gained_stats;

	/// <summary>
	/// Ambient volume removed per second during the fade-out.
	/// </summary>
	public float audio_fade_speed = 1.2f;

	private bool monitor_pulse;
}
