/*
 * Drives one enemy in turn-based combat: it counts down hero moves, walks to the hero and attacks,
 * then walks back and resets its countdown. Its stats come from the current level's data, looked
 * up by level_index. Start loads sounds, hooks clip and game events, and ends by calling
 * Initialize, which sets health, the countdown and the off-screen start position. Hits land
 * through GAF clip frame triggers: a normal attack damages the hero directly, and a special one
 * spawns a projectile. Incoming damage arrives as a broadcast event and leads either to base hit
 * handling or to the kill, score and XP path.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DBTypes;
using GAF.Core;
using GAFInternal.Core;
using GAME;

public class TELROZOCharacterEnemy : TELROZOCharacterBase {
    [NonSerialized]
	public bool initialized = false;

	/// <summary>
	/// Shared by all enemies: set false when any enemy starts walking to attack, and set true
	/// whenever any enemy enters Idle.
	/// </summary>
	public static bool standing_idle = true;

	/// <summary>
	/// Passed by ref to the level's attack-rate lookup on every CurrentAttackRate read, so that
	/// call may change it; HandleAttackRevertComplete advances it by one after each finished
	/// attack.
	/// </summary>
	private int attackPosition = 0;

	private int currentHealthDisplayed;

	/// <summary>
	/// Index into this level entry's special-rate list; it wraps back to 0 once it reaches
	/// SpecialRateCount.
	/// </summary>
	private int current_special_rate;

	/// <summary>
	/// Attacks counted since the last special. It is incremented before each CanPerformSpecial test
	/// and reset to 0 when a special is chosen.
	/// </summary>
	private int turns_to_special_test;

	/// <summary>
	/// Set to 1 on entering Special or SpecialAlt and decremented by every damage trigger, so only
	/// the first trigger of a special spawns a projectile.
	/// </summary>
	private int projectiles_to_spawn;

	[NonSerialized]
	public int currentEnemyDamageToDealToHero;

	[NonSerialized]
	public int reflection_damage;

	[NonSerialized]
	public eEnemyDistance enemy_distance;

	[NonSerialized]
	public int level_index;

	[NonSerialized]
	public int movesRemainingBeforeAttack;

	[NonSerialized]
	public bool first_wave;

    [NonSerialized]
    public bool IsChest;

	[NonSerialized]
	public bool IsNPC;
    public static bool reflection_active;

    protected AudioClip[] attack_audio;

    protected AudioClip special_attack_audio;

	/// <summary>
	/// Taken from the enemy type's DontFlip on each normal attack; it decides whether the sprite
	/// flips when walking back and again on arrival.
	/// </summary>
	private bool can_flip = true;

	/// <summary>
	/// Loads the prefab from Resources under "Enemies/" and returns a fresh clone; the loaded asset
	/// itself stays untouched.
	/// </summary>
	public static TELROZOCharacterEnemy SpawnInstance(string prefab) {
		return UnityEngine.Object.Instantiate((TELROZOCharacterEnemy)Resources.Load<TELROZOCharacterEnemy>("Enemies/" + prefab));
	}

	public eAnimationState CurrentState {
		get {
			return this.state.CurrentState;
		}
	}

	public bool IsAttacking {
		get {
			return this.m_isAttacking;
		}
	}

	public int CurrentAttackRate {
		get {
			// Each read calls the level lookup with attackPosition by ref, so reading this
			// property can itself move attackPosition.
			return TELROZOLevel.CurrentLevelInfo.EnemyAttackRates (this.level_index, ref this.attackPosition);
		}
	}

	public int CurrentAttackDamage {
		get {
			return TELROZOLevel.CurrentLevelInfo.EnemyAttackDamage (this.level_index, this.CurrentAttackRate);
		}
	}

	public int Defense {
		get {
			return TELROZOLevel.CurrentLevelInfo.Defense (this.level_index);
		}
	}

	public int Health {
		get {
			return TELROZOLevel.CurrentLevelInfo.Health (this.level_index);
		}
	}

	public int TriggerV {
		get {
			return TELROZOLevel.CurrentLevelInfo.TriggerV (this.level_index);
		}
	}

	public string Special {
		get {
			return TELROZOLevel.CurrentLevelInfo.Special (this.level_index);
		}
	}

	public string TriggerN {
		get {
			return TELROZOLevel.CurrentLevelInfo.TriggerN (this.level_index);
		}
	}

	public string ActionN {
		get {
			return TELROZOLevel.CurrentLevelInfo.ActionN (this.level_index);
		}
	}

	public string ActionV {
		get {
			return TELROZOLevel.CurrentLevelInfo.ActionV (this.level_index);
		}
	}

	public override void Start ()
	{
		base.Start ();
		// Powerup icons are laid out as a single column anchored at the bottom centre.
		GridLayoutGroup component = this.powerups_parent.GetComponent<GridLayoutGroup> ();
		component.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		component.constraintCount = 1;
		component.childAlignment = TextAnchor.LowerCenter;
		this.powerups_parent.SetOffset (this, false, 28f);
		base.name = this.enemyType.Name;
		// Die and hit clip arrays are built only when names are listed; the later null and length
		// checks in the damage and death paths allow for the other case.
		if (this.enemyType.DieSounds.Length > 0) {
			int num = this.enemyType.DieSounds.Length;
			this.enemy_die_audio = new AudioClip[num];
			for (int i = 0; i < num; i++) {
				AudioClip value = Resources.Load<AudioClip> ("Enemies/_Sounds/" + this.enemyType.DieSounds [i]);
				this.enemy_die_audio [i] = value;
			}
		}
		if (this.enemyType.TakeDamageSounds.Length > 0) {
			int num2 = this.enemyType.TakeDamageSounds.Length;
			this.enemy_hit_audio = new AudioClip[num2];
			for (int j = 0; j < num2; j++) {
				AudioClip value2 = Resources.Load<AudioClip> ("Enemies/_Sounds/" + this.enemyType.TakeDamageSounds [j]);
				this.enemy_hit_audio [j] = value2;
			}
		}
		// Always allocated, even with zero length, which OnHeroHitDealDamage checks before picking
		// a clip.
		this.attack_audio = new AudioClip[this.enemyType.AttackAudio.Length];
		for (int k = 0; k < this.enemyType.AttackAudio.Length; k++) {
			this.attack_audio [k] = Resources.Load<AudioClip> ("Enemies/_Sounds/" + this.enemyType.AttackAudio [k]);
		}
		this.special_attack_audio = Resources.Load<AudioClip> ("Enemies/_Sounds/" + this.enemyType.SpecialAttackAudio);
		// Clip-end callbacks drive the walk back after attacks and the recovery after a Hit.
		this.onClipEnded += new Action<string> (this.ProcessAnimationEnded);
		this.currentEnemyDamageToDealToHero = 0;
		this.characterClip.settings.targetFPS = 60u;
		this.characterClip.on_stop_play += new Action<GAFInternal.Core.IGAFMovieClip> (this.animation_stop);
		this.ConfigureBodyParts ();
		// Registers the frame callbacks that actually deliver each attack's hit.
		this.SetupDamageTriggers ();
		this.ChangeState (eAnimationState.Idle);
		this.m_initialised = true;
		// A random factor between the two GAMEDATA EnemyScale values multiplies the type's
		// CharacterScale. For example, range 0.9–1.1 with CharacterScale 2 scales the prefab by
		// 1.8–2.2. It compounds onto the current localScale.
		float num3 = UnityEngine.Random.Range (DB.GAMEDATA [0].EnemyScale [0], DB.GAMEDATA [0].EnemyScale [1]);
		base.transform.localScale *= (this.enemyType.CharacterScale * num3);
		this.FlipX ();
		// These two subscriptions, plus onRemainingMovesChange added in Initialize, are all
		// removed in OnDestroy.
		TELROZOEvents.Instance.onRunToWaveCommense += new Action (this.RunOn);
		TELROZOEvents.Instance.onEnemyTakeDamage += new Action<int,TELROZOCharacterEnemy> (this.OnTakeDamage);
		// Runs last so health and position are set after setup; if Initialize was already called,
		// this call does nothing.
		this.Initialize ();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		// Event handlers are removed only if TELROZOEvents.Instance still exists.
		if (null == TELROZOEvents.Instance) {
			return;
		}
		TELROZOEvents.Instance.onRemainingMovesChange -= new Action (this.onMovesChange);
		TELROZOEvents.Instance.onRunToWaveCommense -= new Action (this.RunOn);
		TELROZOEvents.Instance.onEnemyTakeDamage -= new Action<int,TELROZOCharacterEnemy> (this.OnTakeDamage);
	}

	private void RunOn ()
	{
		// Only active enemies in the current wave hide their stats UI when the run to the next
		// wave starts.
		if (!base.gameObject.activeSelf || !TELROZOLevel.currentWaveEnemies.Contains (this)) {
			return;
		}
		EnemyStatsView.Instance.HideUI (this);
	}

	private void SetupDamageTriggers ()
	{
		if (this.enemyType != null) {
			// Frame numbers are stored as floats and truncated to int. Frame 0 is skipped, and a
			// failing addTrigger is logged so the remaining frames still get registered.
			float[] array = this.enemyType.attackFrames;
			for (int i = 0; i < array.Length; i++) {
				int frame = (int)array [i];
				if (frame != 0)
				try {
				    this.characterClip.addTrigger (new System.Action<GAFInternal.Core.GAFBaseClip> (this.DealDamageToHero), (uint)frame);
				} 
				catch {
					Debug.LogWarning ("Unable to add a trigger on frame " + frame + " of " + base.name);
				}
			}
		}
	}

    private void DealDamageToHero (GAFInternal.Core.GAFBaseClip clip)
	{
		try {
			bool flag = false;
			// The same callback is registered on every attack frame, so the current clip frame is
			// checked against the list; any other frame throws and is only logged below.
			for (int i = 0; i < this.enemyType.attackFrames.Length; i++) {
				if (this.enemyType.attackFrames [i] == (float)clip.currentFrameNumber) {
					flag = true;
				}
			}
			if (!flag) {
				throw new TELROZOCharacterBase.InvalidTriggerFrameException ("Invalid frame for trigger!");
			}
			if (null == base.gameObject) {
				Debug.LogWarning ("This object has no gameObject!!!!!!");
			}
			if (!base.gameObject.activeSelf) {
				return;
			}
			// On special moves a trigger spawns a projectile instead of damaging the hero
			// directly.
			if (this.performing_special_move) {
				this.HandleSpecialAttack ("DealDamageToHero");
			} else {
				this.OnHeroHitDealDamage ();
			}
		} 
        catch (TELROZOCharacterBase.InvalidTriggerFrameException ex) {
			Debug.LogWarning (ex.Message);
		}
	}

	private void OnHeroHitDealDamage ()
	{
		// Only normal attacks send damage here; the attack sound plays in both cases.
		if (!this.performing_special_move) {
			TELROZOEvents.OnHeroTakeDamage (this.currentEnemyDamageToDealToHero);
		}
        if (this.attack_audio.Length == 0) {
            Debug.LogWarning(this.enemyType.ID + " has no attack audio defined");
            return;
        }
        // Picks a random clip when there are several, otherwise the first one.
        int num = attack_audio.Length > 1 ? UnityEngine.Random.Range(0, this.attack_audio.Length) : 0;
        if (this.attack_audio != null && this.attack_audio.Length > num)
        {
            bool isGuarding = TELROZOCharacterHero.IsGuarding;
            // Volume is halved while the hero guards; for example, SFXVolume 0.8 plays at 0.4.
            TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.Hits, this.attack_audio[num], Inventory.SFXVolume * (isGuarding ? 0.5f : 1f), -1, true);
        }
        else
        {
            Debug.Log(this.enemyType.ID + " attack audio " + num + " not found");
        }
		if (this.enemyType == DB.ENEMIES.MUMMY) {
			TELROZOAchievements.AttackByEnemy (this.enemyType);
		}
	}

	public void Initialize ()
	{
		// Guarded by the flag, so health, countdown, special counters and the event subscription
		// are set up only once per instance.
		if (this.initialized) {
			return;
		}
		this.initialized = true;
		this.currentHealth = this.Health;
		this.movesRemainingBeforeAttack = this.CurrentAttackRate;
		this.turns_to_special_test = 0;
		this.current_special_rate = 0;
		base.transform.position = this.startPosition;
		// The enemy is placed at startPosition and then shifted on X by a GAMEDATA off-screen
		// offset.
		if (this.first_wave) {
			base.transform.SetX (this.startPosition.x + ((!this.enemyType.UseAltSpawnPoint) ? DB.GAMEDATA [0].EnemyOffScreenInitial : DB.GAMEDATA [0].EnemyOffScreenAlt));
		} else {
			base.transform.SetX (this.startPosition.x + DB.GAMEDATA [0].EnemyOffScreen);
		}
		TELROZOEvents.Instance.onRemainingMovesChange += new Action (this.onMovesChange);
	}

	public void HandleAttack (eAnimationState a_enemyState)
	{
		// Attack maps to Range[0], Special to Range[1] and SpecialAlt to Range[2]; any other state
		// falls back to index 0.
		int index = 0;
		switch (a_enemyState) {
		case eAnimationState.Attack:
			index = 0;
			break;
		case eAnimationState.Special:
			index = 1;
			break;
		case eAnimationState.SpecialAlt:
			index = 2;
			break;
		}
		this.m_isAttacking = true;
		// The target stands Range units left of the hero: a hero at x=3 with Range 1.5 gives
		// x=1.5. A Range of 0 means the enemy attacks where it stands.
		float num = this.enemyType.Range [index];
		Vector3 position = TELROZOCharacterHero.Instance.transform.position;
		Vector3 b = new Vector3 (position.x - num, position.y, position.z);
		if (this.enemyType.Range [index] == 0f) {
			b = base.transform.position;
		}
		this.ZDepth = TELROZOCharacterBase.z_attack_depth;
		TELROZOCharacterEnemy.standing_idle = false;
		this.ChangeState (eAnimationState.Walk);
		// The enemy walks at speed 5; on arrival the tween calls ChangeState with the requested
		// attack state.
		base.StartCoroutine (TELROZOTween.MoveToLocation (base.transform, b, a_enemyState, 5f, false, new Action<eAnimationState> (this.ChangeState)));
	}

	private void ChangeState (eAnimationState a_enemyState)
	{
		// A repeated state is ignored, except Hit and Idle, which replay their animation.
		if (this.state.CompareState (a_enemyState) && a_enemyState != eAnimationState.Hit && a_enemyState != eAnimationState.Idle) {
			return;
		}
		// Once in Special or SpecialAlt only the walk back can be set here, so a special attack cannot
		// be cut short by a hit or death animation.
		if ((this.state.CompareState (eAnimationState.Special) || this.state.CompareState (eAnimationState.SpecialAlt)) && a_enemyState != eAnimationState.Walk) {
			return;
		}
		// A BADKNIGHT picks DieAlt half the time.
		if (this.enemyType == DB.ENEMIES.BADKNIGHT && a_enemyState == eAnimationState.Die && UnityEngine.Random.value > 0.5f) {
			a_enemyState = eAnimationState.DieAlt;
		}
		this.state.SetState (a_enemyState);
		switch (a_enemyState) {
		case eAnimationState.Hit:
			this.PlayAnimation (this.state.CurrentState.ToString (), GAFWrapMode.Once);
			break;
		case eAnimationState.Die:
		case eAnimationState.DieAlt:
			this.PlayAnimation (a_enemyState.ToString (), GAFWrapMode.Once);
			this.HitTints (0.15f);
			// Dead bodies are reparented under the scene object named "GAFDead", moved last among
			// its children and pushed 500 deeper in Z.
			base.transform.SetParent (GameObject.Find ("GAFDead").transform);
			base.transform.SetAsLastSibling ();
			this.ZDepth = TELROZOCharacterBase.z_depth + 500f;
			break;
		case eAnimationState.Walk:
			base.transform.SetAsLastSibling ();
			this.PlayAnimation (a_enemyState.ToString (), GAFWrapMode.Loop);
			break;
		case eAnimationState.Idle:
			TELROZOCharacterEnemy.standing_idle = true;
			float[] colors = TELROZOExtentionCharacters.EffectTintColor (this);
			// Frozen enemies play Idle once so they hold on a frame; the tint reflects active
			// effects.
			GAFWrapMode wrap = TELROZOExtentionCharacters.ShouldBeFrozen (this) ? GAFWrapMode.Once : GAFWrapMode.Loop;
			this.PlayAnimation (a_enemyState.ToString (), wrap);
			this.TintToColor (colors, 0f);
			base.transform.SetAsFirstSibling ();
			break;
		case eAnimationState.Attack:
            string animationName = a_enemyState.ToString();
            // With HasAltAttack there is a 30% chance the Special animation plays while the state
            // stays Attack. Its clip end still leads to the walk back, and hits still count as
            // normal damage.
            if (this.enemyType.HasAltAttack && UnityEngine.Random.Range(0f, 1f) < 0.3f)
            {
                animationName = eAnimationState.Special.ToString();
            }
            // Only the Attack case updates can_flip; a special keeps the value left by the
            // previous normal attack.
            this.can_flip = !this.enemyType.DontFlip;
            this.PlayAnimation(animationName, GAFWrapMode.Loop);
			base.CaptureEnemyAttackScreenShot ();
			break;
		case eAnimationState.Special:
		case eAnimationState.SpecialAlt:
			this.projectiles_to_spawn = 1;
			this.PlayAnimation (a_enemyState.ToString (), GAFWrapMode.Loop);
			if (null != this.special_attack_audio) {
                TELROZOAudioManager.PlayAudio (eTELROZOAudioChannels.Hits, this.special_attack_audio, Inventory.SFXVolume, -1, true);
			}
			break;
		}
	}

	private void ProcessAnimationEnded (string clip)
	{
		// An Attack, AttackAlt, Special or SpecialAlt clip end starts the walk back. A Hit end
		// returns to Idle and replays looping Idle unless the enemy is dead. Other clip names are
		// ignored.
		string text = clip;
		if (text != null) {
			if (!(text == "Attack") && !(text == "AttackAlt")) {
				if (!(text == "Special") && !(text == "SpecialAlt")) {
					if (text == "Hit") {
						this.ChangeState (eAnimationState.Idle);
						if (!this.isDead) {
							this.PlayAnimation (eAnimationState.Idle.ToString (), GAFWrapMode.Loop);
						}
					}
				} else {
					this.HandleAttackRevert ();
				}
			} else {
				this.HandleAttackRevert ();
			}
		}
	}

	private void onMovesChange ()
	{
		// The countdown ticks only for active, living, unfrozen enemies in the current wave, and
		// the UI is updated on each tick.
		if (!base.gameObject.activeSelf || this.isDead || TELROZOExtentionCharacters.ShouldBeFrozen (this) || !TELROZOLevel.currentWaveEnemies.Contains (this)) {
			return;
		}
		this.movesRemainingBeforeAttack--;
		EnemyStatsView.Instance.SetMoves (this, this.movesRemainingBeforeAttack);
	}

	public void performAttack ()
	{
		if (!base.gameObject.activeSelf) {
			return;
		}
		if (TELROZOExtentionCharacters.ShouldBeFrozen (this)) {
			return;
		}
		this.performing_special_move = false;
		if (this.enemyType.SpecialAttacks != ENEMIES.eSpecialAttacks.NONE) {
			TELROZOLevelData currentLevelInfo = TELROZOLevel.CurrentLevelInfo;
			int levelIndex = this.level_index;
			int specialRateIndex = this.current_special_rate;
			int num;
			// The attack count is incremented first and then tested together with the level and
			// rate index. On success the rate index advances with wrap: with SpecialRateCount 3 it
			// goes 0→1→2→0.
			this.turns_to_special_test = (num = this.turns_to_special_test + 1);
			if (currentLevelInfo.CanPerformSpecial (levelIndex, specialRateIndex, num)) {
				if ((this.current_special_rate = this.current_special_rate + 1) >= TELROZOLevel.CurrentLevelInfo.SpecialRateCount (this.level_index)) {
					this.current_special_rate = 0;
				}
				this.turns_to_special_test = 0;
				this.performing_special_move = true;
			}
		}
		// Unity's overloaded equality makes this false once the object has been destroyed.
		if (this != null) {
			EnemyStatsView.Instance.HideUI (this);
			if (this.performing_special_move) {
				this.HandleAttack (eAnimationState.Special);
			} else {
				this.HandleAttack (eAnimationState.Attack);
			}
		}
	}

	private int ShowOverkill (int starting_value)
	{
		// This checks the currently targeted enemy, not this one, and callers run it before health
		// is reduced. NPCs, chests and a missing damage list give 0.
		if (TELROZOLevel.currentlyTargetedEnemy.currentHealth <= 0) {
			return 0;
		}
		if (TELROZOCharacterHero.Instance.ActualDamageToDeal == null) {
			return 0;
		}
		if (this.IsNPC || this.IsChest) {
			return 0;
		}
		int num = starting_value;
		int num2 = 0;
		// Sums starting_value with every ActualDamageToDeal entry except the first. For example,
		// 20 with [30, 25, 10] gives 55, which is at least 50, so it is shown and added to
		// total_overkill. The sum is returned even below 50.
		foreach (int num3 in TELROZOCharacterHero.Instance.ActualDamageToDeal) {
			num += ((num2++ != 0) ? num3 : 0);
		}
		if (num >= 50) {
			GAME.SOLDEZATATEBASE.Instance.damage_text.ShowOverkill (num);
			TELROZOLevel.total_overkill += num;
		}
		return num;
	}

	public void OnTakeDamage (int attack, TELROZOCharacterEnemy enemy)
	{
		// The event is broadcast to all enemies; only the named, living target in the current wave
		// reacts.
		if (this != enemy || this.isDead) {
			return;
		}
		if (!TELROZOLevel.currentWaveEnemies.Contains (this)) {
			return;
		}
		if (attack < 0) {
			attack = 0;
		}
		// Excess damage beyond remaining health: health 40 and attack 70 give 30. Health is then
		// clamped at 0.
		int num = (attack <= this.currentHealth) ? 0 : (attack - this.currentHealth);
		int overkill = (num <= 0) ? 0 : this.ShowOverkill (num);
		this.currentHealth = Mathf.Max (0, this.currentHealth - attack);
		EnemyStatsView.Instance.UpdateHealthBar (this);
		if (this.currentHealth <= 0) {
			// Score comes first, then the kill event, then the death handling.
			this.AddEnemyKilledScore (overkill);
			TELROZOEvents.OnEnemyKilled (this);
			this.onKilled ();
		} else {
			if (null != this.enemy_hit_audio) {
				if (this.enemy_hit_audio.Length > 0 && this.currentHealth > 0) {
					TELROZOAudioManager.PlayAudio (eTELROZOAudioChannels.EnemyVoice, this.enemy_hit_audio [UnityEngine.Random.Range (0, this.enemy_hit_audio.Length)], Inventory.SFXVolume);
				}
			}
			// Base hit handling runs only when the enemy survives.
			base.OnTakeDamage (attack);
		}
	}

	private void OnTakeReflectionDamage ()
	{
		if (this.isDead) {
			return;
		}
		if (this.reflection_damage <= 0) {
			return;
		}
		// Same path as OnTakeDamage, but the hit voice plays before the health check, so a killing
		// reflection plays both the hit and the die sounds.
		if (null != this.enemy_hit_audio) {
			if (this.enemy_hit_audio.Length > 0 && this.currentHealth > 0) {
                TELROZOAudioManager.PlayAudio (eTELROZOAudioChannels.EnemyVoice, this.enemy_hit_audio [UnityEngine.Random.Range (0, this.enemy_hit_audio.Length)], Inventory.SFXVolume);
			}
		}
		int num = (this.reflection_damage <= this.currentHealth) ? 0 : (this.reflection_damage - this.currentHealth);
		int overkill = (num <= 0) ? 0 : this.ShowOverkill (num);
		this.currentHealth = Mathf.Max (0, this.currentHealth - this.reflection_damage);
		EnemyStatsView.Instance.UpdateHealthBar (this);
		if (this.currentHealth <= 0) {
			this.AddEnemyKilledScore (overkill);
			TELROZOEvents.OnEnemyKilled (this);
			this.onKilled ();
		} else {
			base.OnTakeDamage (this.reflection_damage);
		}
	}

	private void AddEnemyKilledScore (int overkill)
	{
		if (this.IsNPC || this.IsChest) {
			return;
		}
		// Adds the level health plus overkill times OverkillBonus. For example, health 100,
		// overkill 55 and bonus 2 give 210. NPCs and chests score nothing.
		TELROZOLevel.currentScore += TELROZOLevel.CurrentLevelInfo.Health (this.level_index) + overkill * DB.GAMEDATA [0].OverkillBonus;
	}

	private void onKilled ()
	{
		if (!this.IsNPC && !this.IsChest) {
			// NPCs and chests are left out of Inventory.Kills; AddToKillCount below leaves out
			// chests only.
			Inventory.Kills++;
		}
		if (this.enemyType == DB.ENEMIES.DRAGON) {
			TELROZOAchievements.DragonSlayer ();
		} else {
			TELROZOAchievements.AwardAchievements ();
		}
		// The tint is restored before the Die state applies its hit tint.
		base.RestoreTint (true);
		this.ChangeState (eAnimationState.Die);
		TELROZOExtentionCharacters.DisablePreExistingEffect (this);
		if (null != this.enemy_die_audio) {
			if (this.enemy_die_audio.Length > 0) {
				int num = UnityEngine.Random.Range (0, this.enemy_die_audio.Length);
				AudioClip audioClip = this.enemy_die_audio [num];
				if (null != audioClip) {
                    TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.EnemyVoice, audioClip, Inventory.SFXVolume);
				}
			}
		}
		EnemyStatsView.Instance.HideUI (this);
		if (!this.IsChest) {
			TELROZOLevel.AddToKillCount ();
		}
		// XP scales with the hero's remaining health fraction: hero at 50/100 and enemy health 80
		// give 0.5 × 800 = 400, truncated to int.
		TELROZOLevel.level_xp += (int)(((float)TELROZOCharacterHero.currentHeroHealth / (float)TELROZOCharacterHero.TotalHealth) * ((float)TELROZOLevel.CurrentLevelInfo.Health (this.level_index) * 10f));
	}

	private void HandleSpecialAttack (string from)
	{
		// Post-decrement: the first call sees 1, spawns a projectile and leaves 0, so later
		// triggers of the same special return early.
		if (this.projectiles_to_spawn-- <= 0) {
			return;
		}
		TELROZOEnemyProjectile telroZoEnemyProjectile = TELROZOEnemyProjectile.SpawnInstance ();
		telroZoEnemyProjectile.attack_type = this.enemyType.SpecialAttacks;
		telroZoEnemyProjectile.transform.SetParent (base.transform);
		telroZoEnemyProjectile.transform.localPosition = Vector3.zero;
		// The projectile starts at the enemy's origin; start_offset is set only when
		// ProjectileOffset has at least two entries.
		if (1 < this.enemyType.ProjectileOffset.Length) {
			telroZoEnemyProjectile.start_offset = new Vector2 (this.enemyType.ProjectileOffset [0], this.enemyType.ProjectileOffset [1]);
		}
	}

	private void HandleAttackRevert ()
	{
		if (!base.gameObject.activeSelf) {
			return;
		}
		if (this.can_flip) {
			this.FlipX ();
		}
		this.ChangeState (eAnimationState.Walk);
		// The enemy walks back to startPosition at speed 5, and the tween calls
		// HandleAttackRevertComplete on arrival.
		base.StartCoroutine (TELROZOTween.MoveToLocation (base.transform, this.startPosition, 5f, false, new Action (this.HandleAttackRevertComplete), true));
	}

	private void HandleAttackRevertComplete ()
	{
		if (!base.gameObject.activeSelf) {
			return;
		}
		if (this.can_flip) {
			this.FlipX ();
		}
		this.ChangeState (eAnimationState.Idle);
		this.ZDepth = TELROZOCharacterBase.z_depth;
		GAME.SOLDEZATATEBASE.Instance.SetState (GameState.ENEMYDIED);
		// The attack position advances before the rate is read again, so the next countdown uses
		// the next rate entry.
		this.attackPosition++;
		this.movesRemainingBeforeAttack = this.CurrentAttackRate;
		EnemyStatsView.Instance.SetMoves (this, this.movesRemainingBeforeAttack);
		// Pending reflection damage is applied once the enemy is back in place, then cleared so it
		// applies only once.
		if (this.reflection_damage > 0) {
			this.OnTakeReflectionDamage ();
			this.reflection_damage = 0;
		}
	}

	public int FrozenDuration {
		get {
			// Returns the remaining turns of an ICE effect only when that effect is the FREEZE
			// powerup, and 0 otherwise.
			TELROZOSpecialEffects telroZoSpecialEffects = TELROZOExtentionCharacters.FetchEffect (this, DBTypes.POWERUPS.eElement.ICE);
			if (null != telroZoSpecialEffects && DB.POWERUPS.FREEZE == telroZoSpecialEffects.powerup) {
				return telroZoSpecialEffects.active_for;
			}
			return 0;
		}
	}

	public void SkipTurnWhenFrozen ()
	{
		EnemyStatsView.Instance.SetMoves (this, this.movesRemainingBeforeAttack);
		// Once the freeze has run out, its effect object is destroyed. ThawEnemy then runs 0.05
		// seconds later through Invoke by method name, so renaming that method would stop the
		// thaw.
		if (0 >= this.FrozenDuration) {
			TELROZOSpecialEffects telroZoSpecialEffects = TELROZOExtentionCharacters.FetchEffect (this, DBTypes.POWERUPS.eElement.ICE);
			if (null != telroZoSpecialEffects && DB.POWERUPS.FREEZE == telroZoSpecialEffects.powerup) {
				UnityEngine.Object.Destroy (telroZoSpecialEffects.gameObject);
			}
			base.Invoke ("ThawEnemy", 0.05f);
		}
	}

	private void ThawEnemy ()
	{
		Debug.LogWarning ("$$$ Thawing enemy");
		// Restores normal colours and restarts looping Idle after a freeze.
		base.RestoreTint (true);
		this.PlayAnimation ("Idle", GAFWrapMode.Loop);
	}
}
