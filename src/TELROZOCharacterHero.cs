using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;
using GAFInternal.Core;


public class TELROZOCharacterHero : MonoBehaviour {
  public TELROZOCharacterBase char_base;
  private static TELROZOCharacterHero _instance;
  private AudioClip player_shield_audio;
  private AudioClip[] sword_slash_audio;
  public static TELROZOCharacterEnemy enemyToHit;
  public static bool critical_this_turn = false;
  [NonSerialized]
  public List<int> ActualDamageToDeal;
  private bool playing_critical;
  private eAnimationState selected_attack_anim;

  public static bool m_canRunToNextWave = true;
  public static int damageToDealEnemy = 0;
  
  #region properties
  // Singleton access to the hero, making it easier to talk to it 
  public static TELROZOCharacterHero Instance {
    get {
      if(null == _instance) {
        _instance = FindObjectOfType<TELROZOCharacterHero>();
      }

      return _instance;
    }// get
  }// propery Instance
#endregion


#region spawning
  // utility to load the prefab and spawn it on the canvas also configuring it to position it correctly - done here so any class can trigger it!
  public static TELROZOCharacterHero SpawnHeroOnBG(Canvas toparea) {
    m_canRunToNextWave = true;
    // The prefab path comes from heroData.Prefab under the Heroes resources folder.
    TELROZOCharacterHero tmp = Instantiate(Resources.Load<TELROZOCharacterHero>("Heroes/" + TELROZOCharacterHero.heroData.Prefab));
    tmp.char_base.load_powerups_prefab = true;
    tmp.transform.SetParent(toparea.transform, true);
    tmp.char_base.startPosition = new Vector3(
      -200f,
      320f, 
      TELROZOCharacterBase.z_depth
      );
    tmp.name = heroData.Name;
    tmp.char_base.tint_color = new float[4];

    return tmp;
  } // SpawnHeroOnCanvas


  #endregion

  // Offers a neat property to get the hero's health AND make it clear how to modify health specifically for the hero, in a consistent way.
  public static int currentHeroHealth {
    // Reads as 0 when no hero exists, but the setter has no such guard and needs a live Instance.
    get { return (null == Instance ? 0 : Instance.char_base.currentHealth); }
    // Values above TotalHealth are capped and values at or below zero are stored as zero, so
    // current health always stays in 0..TotalHealth.
    set { 
      if(value > TotalHealth) {
        value = TotalHealth;
      }

      Instance.char_base.currentHealth = value; 
      if(value <= 0) {
        Instance.char_base.currentHealth = 0;
      }
    }
  }

  // quick shortcut to know if the hero is in a default state, needed when hero is attacked
  public static bool IsIdle {
    get { return Instance.char_base.state.CompareState(eAnimationState.Idle) || IsGuarding; }
  }

  // Similar to IsIdle this is cleaner than typing check.CompareState(x) x times. this is the protected clip for taking damage 
  public static bool IsGuarding {
    get { return Instance.char_base.state.CompareState(eAnimationState.Shield); }
  }

  // hero attack including the equipped weapon's bonus
  public static int AttackStrength {
    get {
      int att = HeroAtt;
      int weap = null != HEquipment.equipped_weapon ? HEquipment.equipped_weapon.AttackBonus() : 0;
      return att + weap;
    } // get
  } // AttackStrength

  // hero defense including the equipped weapon's bonus
  public static int Defense {
    get {
      int def = HeroDef;
      int weap = null != HEquipment.equipped_weapon ? HEquipment.equipped_weapon.DefenseBonus() : 0;
      return def + weap;
    } // get
  } // Defense

  // hero health including the equipped weapon's bonus
  public static int TotalHealth {
    get {
      int health = HeroHP;
      int weap = null != HEquipment.equipped_weapon ? HEquipment.equipped_weapon.HealthBonus() : 0;
      return health + weap;
    } // get
  } // TotalHealth

  
  // base health for the current health level
  public static int HeroHP {
    get {
      int current_lvl = Inventory.LevelHP;
      return DB.HERO_LEVELS[current_lvl].Health;
    }
  }
  
  // base attack for the current attack level
  public static int HeroAtt {
    get {
      int current_lvl = Inventory.LevelAtt;
      return DB.HERO_LEVELS[current_lvl].Attack;
    }
  }

  // base defense for the current defense level
  public static int HeroDef {
    get {
      int current_lvl = Inventory.LevelDef;
      return DB.HERO_LEVELS[current_lvl].Shield;
    }
  }

  public int current_tile_type_index {
    get {
      return GAME.SOLDEZATATEBASE.Instance.AttackIndex;
    }
  }

 public static DBTypes.HEROES heroData = DB.HEROES.KNIGHT;

#region init / destroy

  private void SetupDamageTriggers() {
    foreach(int attack in heroData.AttackFrames) {
      char_base.characterClip.addTrigger(DealDamageToEnemy, (uint)attack);
    }
  }

  void DealDamageToEnemy(GAFBaseClip clip) {

    bool correct_frame = false;
    foreach(int attack in heroData.AttackFrames) {
      if(attack == (long)clip.currentFrameNumber) {
        correct_frame = true;
      } 
    }

    if(! correct_frame) {
      Debug.LogError("Invalid frame for trigger!");
      return;
    }

    // ActualDamageToDeal is only created by OnHeroMeleeAttack, so a trigger before any melee
    // attack would otherwise throw on the list access below.
    if(null == ActualDamageToDeal){
      Debug.LogError("This function should be called AFTER OnHeroMeleeAttack!!! Why is it not??? Aborting");
      return;
    }
    
    // if we have one damage to deal, we can trigger it the moment we are on the correct frame
    if(ActualDamageToDeal.Count == 1) {
      TELROZOEvents.OnDealDamageToEnemy();
    } else {
      // otherwise we check if the frame corresponds with one of the attack frames
      foreach(int attack in heroData.AttackFrames) {
        if(attack == (long)clip.currentFrameNumber){
          TELROZOEvents.OnDealDamageToEnemy();
        }
      } // foreach AttackFrame
    } // if ActualDamageToDeal

  } // GetFrameForActualAttack
  

  // to trigger events in the Character State machine that needs to happen when the clip finishes
  public void ProcessAnimationEnded(string clip) {
    switch(clip
        ) { // state
      // Attacks follow the same logic
      case("Hammerfist"): // basic attack
      case("ThreeStrike"): // petty
      case("Strike"): // petty
      case("Overhead"): // decent
      case("Underhand"): // decent
      case("JumpStrike"): // bad
      case("Punch"):
        // must revert once the attack is done, so step one is to return. on return, additional instructions follow
        HandleAttackRevert();

        if(playing_critical) {
          playing_critical = false;
          GAME.SOLDEZATATEBASE.Instance.damage_text.CloseCritical();
        }
        
        break;
      case("Summon"): 
        ChangeState(eAnimationState.Idle);
        // Animation ended - meaning we summoned a powerup on the player, but we need to wait till the special effect is done to handle the game's advancement
        if(TELROZOSpecialEffects.powerup_in_play) {
          StartCoroutine(WaitTillItsDone());
        } else {
          GAME.SOLDEZATATEBASE.Instance.SetState(GAME.GameState.CHECK_MOVES);
        }
        break;
      case("Hit"): 
        ChangeState(eAnimationState.Idle);
        break;
      case("Beam"): 
        break;
      case("Die"): 
        break;
    } // switch
  } // ProcessAnimationEnded

  // this one waits until no powerup special effects are playing still, then advances the game
  IEnumerator WaitTillItsDone() {
    while(TELROZOSpecialEffects.powerup_in_play) {
      yield return new WaitForEndOfFrame();
    }

    GAME.SOLDEZATATEBASE.Instance.SetState(GAME.GameState.CHECK_MOVES);
  }

  IEnumerator Start() {
    // The short delay lets other objects set up before the hero initialises.
    yield return new WaitForSeconds(0.5f);
    
    if(null == char_base) {
      char_base = GetComponent<TELROZOCharacterBase>();
    }
      // With no weapon equipped, the first weapon entry is used, and its graphic is hidden.
      if(null == HEquipment.equipped_weapon) {
        HEquipment.equipped_weapon = DB.WEAPONS[0];
      }

      if(DB.WEAPONS[0] == HEquipment.equipped_weapon) {
        char_base.HideWeapon(true);
      }

    // set the z layer scale of all clips
    GAFMovieClip[] all_clips = GetComponentsInChildren<GAFMovieClip>(true);
    if(null != all_clips && all_clips.Length > 0) {
      for(int i = 0; i < all_clips.Length; i++) {
        all_clips[i].settings.zLayerScale = 0.2f;
      }
    }

    // initialize health immediately
    currentHeroHealth = TotalHealth;
    PlayerStatsView.Instance.updateHealthDisplay();

    // load audio effects
    if(heroData.DieSounds.Length > 0) {
      // loop through all sounds and insert them in the array for easier retrieval based on random values
      int length_hit = heroData.DieSounds.Length;
      char_base.enemy_die_audio = new AudioClip[length_hit];
      for(int i = 0; i < length_hit; i++) {
        AudioClip tmp_sound = Resources.Load<AudioClip>("Heroes/_sound/" + heroData.DieSounds[i]);
        char_base.enemy_die_audio[i] = tmp_sound;
      }
    }
    if(heroData.TakeDamageSounds.Length > 0) {
      // loop through all sounds and insert them in the array for easier retrieval based on random values
      int length_hit = heroData.TakeDamageSounds.Length;
      char_base.enemy_hit_audio = new AudioClip[length_hit];
      for(int i = 0; i < length_hit; i++) {
        AudioClip tmp_sound = Resources.Load<AudioClip>("Heroes/_sound/" + heroData.TakeDamageSounds[i]);
        char_base.enemy_hit_audio[i] = tmp_sound;
      }
    }
    if(heroData.AttackSound.Length > 0) {
      // loop through all sounds and insert them in the array for easier retrieval based on random values
      int length_hit = heroData.AttackSound.Length;
      sword_slash_audio = new AudioClip[length_hit];
      for(int i = 0; i < length_hit; i++) {
        AudioClip tmp_sound = Resources.Load<AudioClip>("Heroes/_sound/" + heroData.AttackSound[i]);
        sword_slash_audio[i] = tmp_sound;
      }
    }

    player_shield_audio = (string.Empty == heroData.ShieldSound ? null : Resources.Load<AudioClip>("Heroes/_sound/" + heroData.ShieldSound));


      GridLayoutGroup grid = char_base.powerups_parent.GetComponent<GridLayoutGroup>();
      grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
      grid.constraintCount = 1;
      char_base.powerups_parent.SetOffset(char_base, true, 0f);

    transform.position = char_base.startPosition;
    
    // initial off screen spawn position 
    transform.SetX(transform.position.x - DB.GAMEDATA[0].HeroOffScreen);

    // Damage triggers need the clip set up by InitCharacter, so this order must hold.
    char_base.InitCharacter((uint)HEquipment.equipped_weapon.WeaponClipId);
    SetupDamageTriggers();
    TELROZOEvents.Instance.onRemainingMovesChange += onMovesChange;
    TELROZOEvents.Instance.onStopMoving += OnStopMoving;
    TELROZOEvents.Instance.onFlee += RunOffLeft;
    TELROZOEvents.Instance.onRevive += Revive;
    TELROZOEvents.Instance.onHeroDied += OnHeroDied;
    TELROZOEvents.Instance.onSetEffect += char_base.PlayEffect;
    TELROZOEvents.Instance.onHeroRunOn += OnRunOn;
    TELROZOEvents.Instance.onHeroDefend += OnHeroDefend;
    TELROZOEvents.Instance.onHeroTakeDamage += OnHeroTakeDamage;
    TELROZOEvents.Instance.onHeroReachesHome += OnHeroReachesHome;
    TELROZOEvents.Instance.onHeroMeleeAttack += OnHeroMeleeAttack;
    TELROZOEvents.Instance.onDealDamageToEnemy += OnDealDamageToEnemy;
    TELROZOEvents.Instance.onRunToWaveCommense += OnRunToWaveCommense;
    TELROZOEvents.Instance.onHeroSetWeaponEffect += SelectEffect;
    TELROZOEvents.Instance.onHeroMeleeAttackStarts += OnHeroMeleeAttackStarts;
    TELROZOEvents.Instance.onHeroReachesDestination += OnHeroReachesDestination;
    char_base.onClipEnded += ProcessAnimationEnded;

    char_base.characterClip.settings.targetFPS = 60;
    char_base.characterClip.on_stop_play += char_base.animation_stop;

    ChangeState(eAnimationState.Idle);

    // Marks setup complete; everything above runs after the half-second delay.
    char_base.m_initialised = true;
  } // Start

  private void OnDestroy() {
    Resources.UnloadUnusedAssets();
    // IMPORTANT: remove event subscriptions on destroy to avoid memory leaks
    if(null == TELROZOEvents.Instance) {
      return;
    }
    if(null != char_base) {
      TELROZOEvents.Instance.onSetEffect -= char_base.PlayEffect;
    }
    
    TELROZOEvents.Instance.onRemainingMovesChange -= onMovesChange;
    TELROZOEvents.Instance.onStopMoving -= OnStopMoving;
    TELROZOEvents.Instance.onFlee -= RunOffLeft;
    TELROZOEvents.Instance.onRevive -= Revive;
    TELROZOEvents.Instance.onHeroDied -= OnHeroDied;
    TELROZOEvents.Instance.onHeroRunOn -= OnRunOn;
    TELROZOEvents.Instance.onHeroDefend -= OnHeroDefend;
    TELROZOEvents.Instance.onHeroTakeDamage -= OnHeroTakeDamage;
    TELROZOEvents.Instance.onHeroReachesHome -= OnHeroReachesHome;
    TELROZOEvents.Instance.onHeroMeleeAttack -= OnHeroMeleeAttack;
    TELROZOEvents.Instance.onDealDamageToEnemy -= OnDealDamageToEnemy;
    TELROZOEvents.Instance.onRunToWaveCommense -= OnRunToWaveCommense;
    TELROZOEvents.Instance.onHeroSetWeaponEffect -= SelectEffect;
    TELROZOEvents.Instance.onHeroMeleeAttackStarts -= OnHeroMeleeAttackStarts;
    TELROZOEvents.Instance.onHeroReachesDestination -= OnHeroReachesDestination;
  } // OnDestroy
#endregion

#region event response(s)
  private void onMovesChange() {
    PlayerStatsView.Instance.SetMoves(TELROZOLevel.RemainingMoves);
  }

  void OnStopMoving() {
    ChangeState(eAnimationState.Idle);
  }

  void OnRunOn()  {
    ChangeState(eAnimationState.Walk);
    StartCoroutine(TELROZOTween.MoveToLocation(transform, char_base.startPosition, 6f, false, GAME.SOLDEZATATEBASE.Instance.OnRunOnComplete));
  }

  public void RunOffLeft() {
    char_base.FlipX();
    ChangeState(eAnimationState.Walk);
    StartCoroutine(TELROZOTween.MoveToLocation(transform, new Vector3(char_base.startPosition.x - DB.GAMEDATA[0].HeroOffScreen, char_base.startPosition.y, char_base.startPosition.z), 5f, false, TELROZOEvents.OnFleeComplete, true)); // last parameter: the end position is compared on the x location only
  }

  #region states

  public void ChangeState(eAnimationState new_state) {
    // 1) ensure the state machine is initialized
    if(null == char_base.state) {
      char_base.SetupStateMachine();
    }

    // 2) if the change asked is already done, nothing is done
    if(char_base.state.CompareState(new_state)) {
      return;
    }

    // 3) a hit never overrides the shield state
    if(new_state == eAnimationState.Hit &&
       ! char_base.state.CompareState(eAnimationState.Shield)) {
      char_base.state.SetState(new_state);
    }


    if(new_state != eAnimationState.Hit) {
      //  a) change state
      char_base.state.SetState(new_state);
      //  b) Apply animation: play animation based on character state - no loop for one-off actions
      char_base.PlayAnimation(char_base.state.CurrentState.ToString(),
        (new_state == eAnimationState.Die ||
        new_state == eAnimationState.Beam ||
        new_state == eAnimationState.Shield ||
        new_state == eAnimationState.Summon ? GAFWrapMode.Once : GAFWrapMode.Loop)
      );
      // hold dead tint
      if(new_state == eAnimationState.Die) {
        char_base.HitTints(hitDuration: 0.15f);
      }
    } // if not hit override
  } // change state

#endregion

  // Function subscribed to event - plays the slash sound and deals the next portion of damage to the enemy
  public void OnDealDamageToEnemy() {
    if(null != sword_slash_audio &&
      sword_slash_audio.Length > 0) {
        int rand = UnityEngine.Random.Range(0, sword_slash_audio.Length);
        AudioClip tmp_sound = sword_slash_audio[rand];
        if(null != tmp_sound) {
          TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.Hits, tmp_sound, Inventory.SFXVolume);
        } 
    }
    // Each slash takes the first queued portion and removes it, so every trigger deals the next
    // share in order; an empty list plays the sound but deals nothing.
    if(ActualDamageToDeal.Count > 0) {
      TELROZOEvents.OnEnemyTakeDamage(ActualDamageToDeal[0], enemyToHit);
      // done in the same breath
      ActualDamageToDeal.RemoveAt(0);
    }
  }



  // Function subscribed to event - the hero takes damage and plays the hit animation
  public void OnHeroTakeDamage(int amount) {
    OnHeroTakeDamage(amount, true);
  } // OnHeroDefend
  
  int CalculateHeroDefense() {
    float total = 0;
    // every shield tile adds the defense; each group of 3 raises the multiplier by 0.2
      int shields = GAME.SOLDEZATATEBASE.Instance.currentAttackCount[5]; // shield tiles
      int iter = 0; // 0,1,2
      float mult = 1f;

      // Each shield tile adds Defense times the current multiplier, and every third tile raises
      // the multiplier by 0.2. Example: with Defense 10, 4 shields give 10+10+10+12 = 42.
      while(shields-- > 0) {
        total += Defense * mult;
        if(++iter == 3) {
          mult += 0.2f;
          iter = 0;
        } // if
      } // while
    return (int)total;
  }

  // see above, but with additional option
  public void OnHeroTakeDamage(int amount, bool play_hit) {
    // determine if the hero is shielded "momentarily"
    if(char_base.state.CompareState(eAnimationState.Shield)) {
      // Shield reduction only applies while the Shield state is active, and the result is clamped
      // at zero so a strong defense never heals.
      amount -= CalculateHeroDefense();
      
      // enforce non negative numbers
      if(amount < 0) {
        amount = 0;
      }
    } // if shielded

    // The light shield cancels all damage and the hit animation, after the defense reduction, so
    // the shield sound below can still play.
    if(TELROZOExtentionCharacters.IsInflictedWith(char_base, DB.POWERUPS.LIGHTSHIELD)) {
      Debug.LogWarning(string.Format("POWERUP LIGHTSHIELD: Damage dealt is 0 instead of {0} ", amount));
      play_hit = false;
      amount = 0;
    }

    if(char_base.state.CompareState(eAnimationState.Shield)) {
      TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.PlayerVoice, player_shield_audio, Inventory.SFXVolume);
    }

    // Zero damage skips the health update and hit sound but still runs the death check below.
    if(0 != amount) {
      // reduce hp
      currentHeroHealth = Mathf.Max(0, currentHeroHealth - amount);
      PlayerStatsView.Instance.updateHealthDisplay();

      // when shielded skip audio playback - otherwise play the hit sound
      if(!char_base.state.CompareState(eAnimationState.Shield)) {
        if(null != char_base.enemy_hit_audio &&
          char_base.enemy_hit_audio.Length > 0 && 
          char_base.currentHealth > 0) {
            TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.PlayerVoice, char_base.enemy_hit_audio[UnityEngine.Random.Range(0, char_base.enemy_hit_audio.Length)], Inventory.SFXVolume);
        }
      }
    } // no 0 checked

    // Death is checked on every call, even with zero damage; it blocks the next wave and reads
    // enemyToHit, once a melee attack has set it, for the achievement.
    if(0 >= currentHeroHealth) {
      // the blows after the one that killed (an attack of several frames) count no other death
      if(char_base.state.CompareState(eAnimationState.Die)) {
        return;
      }
      m_canRunToNextWave = false;
      
      Inventory.Deaths++;

      if(null != TELROZOCharacterHero.enemyToHit) {
        TELROZOAchievements.DeathByEnemy(TELROZOCharacterHero.enemyToHit.enemyType);
      }

      ChangeState(eAnimationState.Die);

      // play a random death sound
      if(null != char_base.enemy_die_audio && char_base.enemy_die_audio.Length > 0) {
        int rand = UnityEngine.Random.Range(0, char_base.enemy_die_audio.Length);
        AudioClip tmp_sound = char_base.enemy_die_audio[rand];
        TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.PlayerVoice, tmp_sound, Inventory.SFXVolume);
      }
    } else {
      // On survival the Hit animation is requested, but ChangeState ignores Hit while shielded.
      if(play_hit) {
        ChangeState(eAnimationState.Hit);
      }

      if(0 != amount) {
        char_base.OnTakeDamage(amount, play_hit);
      }
    }
  } // OnHeroTakeDamage

  // this is to heal or to modify health without updating any character stats
  public int ModifyHealth(int amount) {
    currentHeroHealth += amount;
    PlayerStatsView.Instance.updateHealthDisplay();
    return char_base.currentHealth;
  } // ModifyHealth

  // Function subscribed to event - revives the hero when the user chooses to from the game over screen
  public void Revive(float value) {
    TELROZOLevel.isGameOver = false;
    // Revive restores a fraction of TotalHealth, for example 0.5 with 200 total health adds 100.
    PlayerStatsView.Instance.incrementHealth(TotalHealth * value);
    ChangeState(eAnimationState.Idle);

    // return to a normal game state
    char_base.game_state.SetState(GAME.GameState.CHECK_MOVES);
  } // Revive
  
  
  // when the run to the next wave starts, we run towards the next enemy
  private void OnRunToWaveCommense() {
    ChangeState(eAnimationState.Walk);
    TELROZOLevel.EnemySearchResult = eTargetSearchResult.Found;
    TELROZOLevel.SelectNextTarget();
  } // OnRunOnTowarEnemy

  #region state handling  

  private void HandleAttackRevert() {
    // clear the attack effect
    char_base.PlayEffect("none", 0);
    
    // Facing is flipped to walk back home; OnHeroReachesHome flips it again when localScale.x is
    // below 1.
    if(Instance.transform.localScale.x > 0) {
      char_base.FlipX();
    }

    // walk back to start stage
    ChangeState(eAnimationState.Walk);
    
    char_base.game_state.SetState(GAME.GameState.ENEMY_NEXT_ANIMATION); // attack complete
  } // HandleAttackRevert

  // becomes the Return Action
  private void OnHeroReachesHome() {
    if(Instance.transform.localScale.x < 1) {
      char_base.FlipX();
    }
    
    ChangeState(eAnimationState.Idle);

    m_canRunToNextWave = true;
    
    // unset the special effect if there was any bonus...
    if(char_base.effectClip.gameObject.activeSelf) {
      char_base.PlayEffect("none", 0);
    }
    
    // set Zdepth back
    char_base.ZDepth = TELROZOCharacterBase.z_depth;

    char_base.game_state.SetState(GAME.GameState.LOAD_DICE_ROLL);
  } // OnHeroReachesHome


  /// <summary>
  /// Worked out from tile points; the powerup boost and enemy defense apply only to element tiles
  /// 0..3, and the result is clamped at zero before the weapon multiplier. Example: 30 points,
  /// enemy defense 8, weapon bonus 1.5 gives 33.
  /// </summary>
  public static void DetermineTotalEnemyDamage(int tile_type) {
damageToDealEnemy = 0;

// don't bother if we're out of enemies 
if(null == TELROZOLevel.currentlyTargetedEnemy) {
  return;
}

damageToDealEnemy = TELROZOLevel.PointsFromTiles[tile_type];

// power up bonus and enemy defense only apply to the element tiles
if(null != TELROZOLevel.currentlyTargetedEnemy && tile_type < 4) {
  Instance.ManagePowerupBoostValues(tile_type.TileEnum());
}
if(null != TELROZOLevel.currentlyTargetedEnemy && tile_type < 4) {
  damageToDealEnemy -= TELROZOLevel.currentlyTargetedEnemy.Defense;
}

if(damageToDealEnemy < 0){
  damageToDealEnemy = 0;
}

    // weapon bonus
    if(null != HEquipment.equipped_weapon && HEquipment.equipped_weapon.enemyID != "NONE" && HEquipment.equipped_weapon.enemyID == TELROZOLevel.currentlyTargetedEnemy.enemyType.ID) {
      Debug.LogWarning(string.Format("SPECIAL WEAPON BONUS!!!! {0} against {1}({2}) deals {3} in stead of {4}", HEquipment.equipped_weapon.Name, TELROZOLevel.currentlyTargetedEnemy.enemyType.ID, HEquipment.equipped_weapon.enemyID, damageToDealEnemy * HEquipment.equipped_weapon.bonus, damageToDealEnemy));
      // apply weapon bonus
      damageToDealEnemy = (int)(damageToDealEnemy * HEquipment.equipped_weapon.bonus);
    }
  } // event handle

  void SelectEffect(int tile_type, int tile_count) {
    // first set the type...
    string effect = "NONE";
    int stars = 0;
    switch(tile_type) {
      case(0):
        effect = "FIRE";
        break;
      case(1):
        effect = "ICE";
        break;
      case(2):
        effect = "LIGHTNING";
        break;
      case(3):
        effect = "POISON";
        break;
    }

    // sets stars
    if(tile_type < 4) {
      if(tile_count > 3) stars++;
      if(tile_count > 6) stars++;
      if(tile_count > 9) stars++;
      if(tile_count > 12) stars++;
    }

    // send it
    TELROZOEvents.OnSetEffect(effect, stars);
  } // select effect

  private void OnHeroReachesDestination() {
    // the attack plays immediately after reaching the destination when marching towards the enemy
    TELROZOEvents.OnHeroMeleeAttack();
  }
  
  private void OnHeroMeleeAttack() {
    ActualDamageToDeal = new List<int>();
    int ActualAttacks = 1;
		// If the selected animation is not listed in AttackNames, the attack counts as a single
		// hit.
		for(int i = 0; i < heroData.AttackNames.Length; i++) {
      if(heroData.AttackNames[i] == selected_attack_anim.ToString()) {
        ActualAttacks = heroData.AttackCounts[i];
      }
    }
    
    // One entry per hit is queued here; DealDamageToEnemy and OnDealDamageToEnemy consume this
    // list, so it must be filled before the attack animation starts.
    if(ActualAttacks == 1) {
      ActualDamageToDeal.Add(damageToDealEnemy);
    } else {
      // Damage is split evenly across the attack frames and the last hit carries the remainder, so
      // the pieces always sum to damageToDealEnemy. Example: 23 damage over 3 hits gives 7, 7, 9.
      int ModuloRest = damageToDealEnemy % ActualAttacks;
      int value = ((int)((damageToDealEnemy - ModuloRest) / ActualAttacks));
      for(int i = 0;i < ActualAttacks;i++) {
        ActualDamageToDeal.Add(i == ActualAttacks - 1 ? value + ModuloRest : value);
      }
    }

    playing_critical = false;
    // The critical banner only shows outside the tutorial and when damage exceeds the target's
    // remaining health by at least 50; playing_critical lets the attack-end handler close it.
    if(critical_this_turn && !TELROZOShamusDialogue.tutorial_active) {
      int overkill = damageToDealEnemy - enemyToHit.currentHealth;
      if(overkill >= 50) {
        GAME.SOLDEZATATEBASE.Instance.damage_text.ShowCritical(damageToDealEnemy);
        playing_critical = true;
      }
    }

    ChangeState(selected_attack_anim);
  } // OnHeroMeleeAttack

  // Select the animation used when attacking based on the amount of tiles used
  private void SelectAttackAnimtion() {
    int TurnsPressed = GAME.SOLDEZATATEBASE.Instance.currentAttackCount[current_tile_type_index];
    int Rnd = UnityEngine.Random.Range(0, 2);

    // More than 10 tiles picks a heavy attack, fewer than 7 a light one that depends on the
    // weapon, and 7 to 10 a medium one.
    if(TurnsPressed > 10) {
      selected_attack_anim = Rnd == 0 ? eAnimationState.JumpStrike : eAnimationState.ThreeStrike;
    } else if(TurnsPressed < 7) {
      if(DB.WEAPONS[0] == HEquipment.equipped_weapon) {
        selected_attack_anim = Rnd == 0 ? eAnimationState.Hammerfist : eAnimationState.Punch;
      } else if(DB.WEAPONS.LIGHTSABRE == HEquipment.equipped_weapon) {
        selected_attack_anim = eAnimationState.Hammerfist;
      } else {
        selected_attack_anim = Rnd == 0 ? eAnimationState.Hammerfist : eAnimationState.Strike;
      }
    } else {
      selected_attack_anim = Rnd == 0 ? eAnimationState.Overhead : eAnimationState.Underhand;
    }
  }
  private void ApplyPowerup(DBTypes.POWERUPS.eElement element) {
    TELROZOSpecialEffects SpecialEffect = TELROZOExtentionCharacters.FetchEffect(char_base, element);
    if(null != SpecialEffect) {
      float current_dmg = SpecialEffect.powerup.DamageValue();
      // A multiplier below 1 is read as a bonus fraction and raised by 1, so powerups never reduce
      // damage. Example: 0.5 becomes 1.5.
      if(current_dmg < 1) {
        current_dmg += 1;
      }
      damageToDealEnemy = (int)(damageToDealEnemy * current_dmg);
    } // if not null
  } // ApplyPowerup
  
  public void ManagePowerupBoostValues(DBTypes.ENEMIES.eElement tile_tipe) {
    switch(tile_tipe) {
      case DBTypes.ENEMIES.eElement.FIRE:
        if(TELROZOExtentionCharacters.IsInflictedWith(char_base, DB.POWERUPS.FIREDAMMULTIPLY)) {
          ApplyPowerup(DBTypes.POWERUPS.eElement.FIRE);
        }
        break;
      case DBTypes.ENEMIES.eElement.ICE:
        if(TELROZOExtentionCharacters.IsInflictedWith(char_base, DB.POWERUPS.ICEDAMMULTIPLY)) {
          ApplyPowerup(DBTypes.POWERUPS.eElement.ICE);
        }
        break;
      case DBTypes.ENEMIES.eElement.LIGHTNING:
        if(TELROZOExtentionCharacters.IsInflictedWith(char_base, DB.POWERUPS.LIGHTDAMMULTIPLY)) {
          ApplyPowerup(DBTypes.POWERUPS.eElement.LIGHTNING);
        }
        break;
      case DBTypes.ENEMIES.eElement.POISON:
        if(TELROZOExtentionCharacters.IsInflictedWith(char_base, DB.POWERUPS.POISONMULTIPLY)) {
          ApplyPowerup(DBTypes.POWERUPS.eElement.POISON);
        }
        break;
    }

    // Berserker doubles after any element multiplier, so both stack.
    if(TELROZOExtentionCharacters.IsInflictedWith(char_base, DB.POWERUPS.BERSERKER)) {
      Debug.LogWarning("POWERUP BERSERKER: Dealing " + (damageToDealEnemy * 2) + " instead of " + damageToDealEnemy);
      damageToDealEnemy *= 2;
    }
  }
  
  // where we start to actually do the fight
  private void OnHeroMeleeAttackStarts() {
    if(null != TELROZOLevel.currentlyTargetedEnemy && !TELROZOLevel.currentlyTargetedEnemy.isDead) {
      // Same calculation as DetermineTotalEnemyDamage, but defense is subtracted for every tile
      // type and the weapon bonus is limited to element tiles.
      damageToDealEnemy = (null == TELROZOLevel.currentlyTargetedEnemy ? 0 : TELROZOLevel.PointsFromTiles[current_tile_type_index]);

      ManagePowerupBoostValues(current_tile_type_index.TileEnum());

      // enemyToHit is fixed here for the whole attack, so later retargeting does not redirect the
      // queued damage.
      enemyToHit = TELROZOLevel.currentlyTargetedEnemy;
      damageToDealEnemy -= enemyToHit.Defense;
      if(damageToDealEnemy < 0) {
        damageToDealEnemy = 0;
      }

      // apply weapon bonus
      if(null != HEquipment.equipped_weapon && 
          HEquipment.equipped_weapon.enemyID != "NONE" && 
          HEquipment.equipped_weapon.enemyID == TELROZOLevel.currentlyTargetedEnemy.enemyType.ID &&
          current_tile_type_index < 4) {
        damageToDealEnemy = (int)(damageToDealEnemy * HEquipment.equipped_weapon.bonus);
      }

      m_canRunToNextWave = false;

      SelectAttackAnimtion();

      // Stand-off distance from the target depends on the chosen clip; it must be picked first, so
      // SelectAttackAnimtion runs before this.
      float move_offset = 160;
      switch(selected_attack_anim) {
        case(eAnimationState.Underhand):
        case(eAnimationState.Punch):
          move_offset = 130;
          break;
        case(eAnimationState.JumpStrike):
        case(eAnimationState.Hammerfist):
          move_offset = 140;
          break;
      }
      
      Vector3 position = TELROZOLevel.currentlyTargetedEnemy.transform.position - new Vector3(move_offset, 0, 0);
      position.z = TELROZOCharacterBase.z_attack_depth;

      // always stand in front
      char_base.ZDepth = TELROZOCharacterBase.z_attack_depth;
     
      ChangeState(eAnimationState.Walk);

      StartCoroutine(TELROZOTween.MoveToLocation(transform, position, 6, false, () => {
        TELROZOEvents.OnHeroReachesDestination();
      }, true));
    } // if enemy available
  } // OnHeroMeleeAttackStarts

  private void OnHeroDefend(int tile_count) {
    ChangeState(eAnimationState.Shield);
  } // OnHeroDefend

  private void OnHeroDied() {
    Debug.LogWarning("calling hero died");
    
    // Decrementing this counter appears to let the enemy-attack check for the turn run again after
    // revive.
    GAME.SOLDEZATATEBASE.Instance.last_turn_checked_enemy_attack--;
    TELROZOLevelGameOver scr = TELROZOLevelGameOver.SpawnInstance(eGameOverScreen.Revive);    
    scr.transform.SetParent(GameObject.Find("OverlayCanvas").transform, false);
  } // OnHeroDied
  #endregion
  #endregion
} // TELROZOCharacterClass
