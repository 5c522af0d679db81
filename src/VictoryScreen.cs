/*
 * Grants a level's rewards once and animates the XP bar filling. Start keeps one instance, adds
 * the overkill bonus, works out earned XP (a quarter on replays), saves score, XP and unlocks, and
 * logs analytics. StartTrumpets launches CountDown, which drains xp_earned into xp_progress each
 * frame, raising Inventory.Level whenever progress passes max_points. OnContinueClicked first
 * skips the count through SkipToTheEnd, then plays the exit animation. VictoryScreenCanClose ends
 * the screen. The back button routes to OnContinueClicked only while focus matches Focus.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class VictoryScreen : MonoBehaviour, IBackButton {
	public Animator victory_animator;
	public Animator trumpets_animator;
	public TextMeshProUGUI points_text;
	public TextMeshProUGUI current_value_text;
	public GameObject skip_button;
	public GameObject continue_button;
	public AudioClip victory_music;
	public string xp_counter_id = "XPCOUNTER";
	public Image xp_bar;

	float xp_earned;
	float xp_progress;
	IEnumerator count_down;
	float CounterDecrement { get; set; }

	/// <summary>
	/// XP span of the current level: the Level threshold minus the Level-1 threshold. For example,
	/// thresholds of 1000 and 1500 give 500.
	/// </summary>
	int max_points {
		get {
			return (int)(DB.HERO_LEVELS [Inventory.Level].XP - DB.HERO_LEVELS [Inventory.Level - 1].XP);
		}
	}

	public eBackButtonFocus Focus;

	// Use this for initialization
	void Start () {
		BackButtonScanner.current_focus = eBackButtonFocus.NONE;
		RegisterBackButton ();

		TELROZOShamusDialogue dialogue = FindObjectOfType<TELROZOShamusDialogue> ();
		if (null != dialogue) {
			dialogue.EndConversation ();
		}

		// We don't want multiple instances of this.
		VictoryScreen[] temp = FindObjectsOfType<VictoryScreen> ();
		// Keeps the first instance found and destroys the rest, so the rewards below are not
		// granted twice: a destroyed one stops here.
		if (temp.Length > 1) {
			for (int i = 1; i < temp.Length; i++) {
				Destroy (temp [i].gameObject);
			}
			// A duplicate that is not the kept one drops the back handler it registered above.
			if (temp [0] != this) {
				UnregisterBackButton ();
				return;
			}
		}

		skip_button.SetActive (true);
		if (null != TELROZOModalBackground.Instance) {
			TELROZOModalBackground.EnableModal ();
		}
		TELROZOAudioManager.PlayAudio (eTELROZOAudioChannels.Ambient, victory_music, Inventory.BGVolume, -1f, true);
		// Must run before level_xp is read below, so the bonus is included in xp_earned.
		AddOverkillBonus ();
		// Progress inside the current level, taken before Inventory.XP grows. For example, max
		// 500, next threshold 1500 and XP 1200 give 500 - 300 = 200.
		xp_progress = Inventory.StagesUnlocked > 0 ? max_points - (DB.HERO_LEVELS [Inventory.Level].XP - Inventory.XP) : 0;
		xp_earned = TELROZOLevel.level_xp;
		TELROZOLevelVictory.gold_bonus = TELROZOLevel.CurrentLevelInfo.GoldBonus;
		// A level that already has recorded XP is a replay, so it earns a quarter. This is checked
		// before SetLevelXP below, so a first win gets the full amount.
		if (Inventory.LevelXP (TELROZOLevel.CurrentLevelInfo.ID) > 0) {
			xp_earned /= 4;
		}
		Inventory.XP += (int)xp_earned;

		CalculateXPIncrement (xp_earned);
		// Save the score here
		if (TELROZOLevel.currentScore > Inventory.LevelScore (TELROZOLevel.CurrentLevelInfo.ID)) {
			Inventory.SetLevelScore (TELROZOLevel.CurrentLevelInfo.ID, TELROZOLevel.currentScore);
		}

		int temp_xp = Inventory.LevelXP (TELROZOLevel.CurrentLevelInfo.ID);
		if (temp_xp == 0 || temp_xp < TELROZOLevel.level_xp) { // Since TELROZOLevel.level_xp is an int, there's no need to test for float.NaN
			Inventory.SetLevelXP (TELROZOLevel.CurrentLevelInfo.ID, TELROZOLevel.level_xp);
		}
		// Winning the highest unlocked stage, or one past it, opens the next stage.
		if (TELROZOLevel.CurrentLevelInfo.ID >= Inventory.StagesUnlocked) {
			Inventory.StagesUnlocked++;
		}
		Inventory.SaveInventory ();

		points_text.text = ((int)xp_earned).FormattedCurrency();

		UpdateCurrentPoints ();

		//Google Analytics: Logging Level events (finished)
		DoGoogleStuff ();

		// Let's scale up the screen if it's an Iphone X:
		if (UIUtilities.CheckIphoneX ()) {
			transform.localScale = transform.localScale * 1.15f;
		}

	}

	private void DoGoogleStuff() {
		float timeInLevel = Time.time - TELROZOLevel.level_starting_time;
		Debug.LogWarning ("Level won: "+Inventory.LevelWonCount (TELROZOLevel.CurrentLevelInfo.ID)+" times!!!!!!!!!!!!!!!!!!");
		//Log level won (first 3 maps)
		if (TELROZOLevel.CurrentLevelInfo.ID == 26 || TELROZOLevel.CurrentLevelInfo.ID == 32 || TELROZOLevel.CurrentLevelInfo.ID == 40) {
			// For the three listed IDs the win count decides first-time or multiple. Other IDs use
			// the won flag, which is set only afterwards, so it reflects earlier wins.
			TELROZOGoogleAnalithics.CreateGameEvent (Inventory.LevelWonCount (TELROZOLevel.CurrentLevelInfo.ID) > 1 ? eGALabels.LEVELWON_MULTIPLE : eGALabels.LEVELWON_FIRSTTIME, (int) timeInLevel);
		} else {
			TELROZOGoogleAnalithics.CreateGameEvent (Inventory.LevelWon (TELROZOLevel.CurrentLevelInfo.ID) ? eGALabels.LEVELWON_MULTIPLE : eGALabels.LEVELWON_FIRSTTIME, (int) timeInLevel);
		}

		Inventory.SetLevelWon (TELROZOLevel.CurrentLevelInfo.ID);
	}

	void AddOverkillBonus()
	{
		// The multiplier is 1 plus the smaller of level_xp and overkill divided by the larger, so
		// it lies between 1 and 2. For example, 400 XP and 300 overkill give 1.75, which makes
		// 700.
		if (TELROZOLevel.total_overkill > 250f) {
			float base_value = TELROZOLevel.level_xp > TELROZOLevel.total_overkill ? TELROZOLevel.level_xp :  TELROZOLevel.total_overkill;
			float extra_value = TELROZOLevel.level_xp > TELROZOLevel.total_overkill ? TELROZOLevel.total_overkill : TELROZOLevel.level_xp;
			float overkill_multiplier = 1f + (extra_value / base_value);

			Debug.LogWarning ("Old XP: " + TELROZOLevel.level_xp);
			TELROZOLevel.level_xp = (int)( (float)TELROZOLevel.level_xp * overkill_multiplier);
			Debug.LogWarning ("New XP: " + TELROZOLevel.level_xp);
		}
	}

	public void StartTrumpets()
	{
		trumpets_animator.enabled = true;
		// The enumerator is kept so SkipToTheEnd can stop it.
		StartCoroutine (count_down = CountDown ());
	}

	IEnumerator CountDown()
	{
		yield return new WaitForSeconds (0.2f);
		// Back presses act only after this delay, because Start cleared the focus.
		BackButtonScanner.current_focus = Focus;

		if (xp_earned > 0) {
			TELROZOAudioLoader.Instance.Play (xp_counter_id, 0);
		}
		while (xp_earned > 0) {

			// Let's make sure our counter increases by the correct amount:
			if (xp_earned < CounterDecrement) {
				if (xp_earned <= 50f) {
					CounterDecrement = 1f;
				} else if (xp_earned > 1000f){
					CounterDecrement = 200f;
				}
				else if (xp_earned > 10000f){
					CounterDecrement = 500f;
				}
				else{
					CounterDecrement = 50f;
				}
			}
			float temp_val = CounterDecrement;
			xp_earned -= temp_val;
			xp_progress += temp_val;

			// Crossing max_points carries the surplus into the next level. Raising Inventory.Level
			// also changes max_points.
			if (xp_progress > max_points) {
				xp_progress -= max_points;
				Inventory.Level++;
				PopupLevelup.points_available ++;

			}

			UpdateCurrentPoints ();
			yield return new WaitForEndOfFrame ();
		}
		TELROZOAudioLoader.Instance.StopPlaying (0);
		skip_button.SetActive (false);
		BackButtonScanner.current_focus = Focus;

	}

	/// <summary>
	/// Spreads the count over 1, 2 or 3 seconds at 60 steps per second. For example, 6000 XP takes
	/// 2 seconds, giving 6000 / 2 / 60 = 50 per step.
	/// </summary>
	void CalculateXPIncrement(float extra_xp)
	{
		float seconds_to_count = 1f;

		if (extra_xp > 5000f) {
			seconds_to_count++;
		}
		if (extra_xp > 15000f) {
			seconds_to_count++;
		}

		CounterDecrement = (extra_xp / seconds_to_count)/ 60f;
	}

	IEnumerator SkipToTheEnd()
	{
		TELROZOAudioLoader.Instance.StopPlaying (0);
		if (null != count_down) {
			StopCoroutine (count_down);
		}

		// Yielding a plain value waits one frame.
		yield return 5;
		while (xp_earned > 0) {
			
			// Each step fills at most the room left in the level, so one pass gives at most one
			// level-up. Several level-ups simply take several passes.
			float step = Mathf.Min (xp_earned, (max_points - xp_progress));
			xp_earned -= step;
			xp_progress += step;

			if (xp_progress >= max_points) {
				xp_progress -= max_points;
				Inventory.Level++;
				PopupLevelup.points_available ++;
			}

		}
		UpdateCurrentPoints ();
		BackButtonScanner.current_focus = Focus;

	}

	void UpdateCurrentPoints()
	{
		current_value_text.text = string.Format ("{0} / {1}", ((int)xp_progress).FormattedCurrency(),max_points.FormattedCurrency());
		xp_bar.fillAmount = xp_progress / max_points;
	}

	/// <summary>
	/// The first press skips the count if XP remains. A later press exits and clears the focus, so
	/// back presses during the exit do nothing.
	/// </summary>
	public void OnContinueClicked()
	{
		skip_button.SetActive (false);
		if (xp_earned > 0) {
			StartCoroutine (SkipToTheEnd ());
		} else {
			victory_animator.Play ("VictoryScreenExit");
			BackButtonScanner.current_focus = eBackButtonFocus.NONE;
		}
	}

	public void VictoryScreenCanClose()
	{
		// Unhooking before Destroy leaves the back event with no handler on a destroyed object.
		TELROZOEvents.OnShowResults ();
		UnregisterBackButton ();
		Destroy (this.gameObject);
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
			OnContinueClicked ();
		}
	}
	#endregion
}
