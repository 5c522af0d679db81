using UnityEngine;
using GAF.Core;
using DBTypes;
using System.Collections.Generic;

public partial class TELROZOSpecialEffects : MonoBehaviour
{
	/// <summary> The current shell - if this is a powerup; there is only ever one shell at a time</summary>
	public GAF.Objects.GAFObject[] effects;
	
	/// <summary> Frame of shell animation to pause on, since there is no way to directly link animations to AI actions</summary>
	private const uint freeze_frame = 28;
	
	/// <summary> Turns of active powerup elapsed </summary>
	public int active_for;
	
	/// <summary> Counter when powerup has a loop controler </summary>
	public int looped;

	/// <summary> set externally</summary>
	[System.NonSerialized]
	public int damage_to_deal;
	
	/// <summary> Who was damaged (euipped by powerup) </summary>
	[System.NonSerialized]
	public TELROZOCharacterBase parent_character;
	
	/// <summary> currentr attack animatin </summary>
	[System.NonSerialized]
	public GAFMovieClip active_clip;
	
	/// <summary> Data object of the powerup that created, attached, or is the parent of this one </summary>
	[System.NonSerialized]
	public POWERUPS powerup;

	/// <summary> GameState object </summary>
	private GAME.SOLDEZATATE game;
	
	/// <summary> Audio clips used as attack sounds </summary>
	private List<AudioClip> audio_clip;
	
	/// <summary> Enemy AI reads if this effect is a nuke or not to determine when to kick in supports </summary>
	private bool nuke;
	
	/// <summary> If this nuke is targetted at the hero or enemies.  Enemy AI checks this to determine if this powerup is hitting it or not </summary>
	private bool target_hero;	
	
	/// <summary> Allow the display to use the parent, where in prefabs it can only have one parent, to have multiple! </summary>
	public TELROZOPowerupView powerup_view;

	#region accessor
	
	/// <summary> See <see cref="nuke"/></summary>
	public bool IsNuke
	{
		get { return nuke; }
	}
	
	/// <summary> See <see cref="target_hero"/> </summary>
	public bool TargetHero
	{
		get { return target_hero; }
	}
	#endregion

	private void UpdatePowerupView()
	{
		if (null != powerup_view)
		{
			powerup_view.SetCounterText(active_for);
		}
	}
	
	/// <summary> Describes when to load up and play spcial effect audio clips such as more damaging, interrupts, and JESUS-LOAD </summary>
	private	void LoadAucioClips()
	{
		// Only clips that load are kept, so a missing path shifts the later indices down.
		if (powerup != null && powerup.EffectSound.Length > 0)
		{
			audio_clip = new List<AudioClip>();
			for (int i = 0; i < powerup.EffectSound.Length; i++)
			{
				AudioClip temp = Resources.Load<AudioClip>(powerup.EffectSound[i]);

				if (null != temp)
				{
					audio_clip.Add(temp);
				}
			}
		}
	}
	
	/// <summary> Plays the audio for attack clips </summary>
	/// <param name="level"> Index of Audio clip </param>
	public void PlaySound(int level)
	{
		if (audio_clip == null)
		{ 
			// Loading here covers a call made before Start.
			LoadAucioClips();
		}

		if (audio_clip == null || audio_clip.Count == 0)
		{
			return;
		}

		// A level past the last clip plays the last clip.
		if (level >= audio_clip.Count)
		{
			level = audio_clip.Count - 1;
		}

		TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.PowerupSounds, audio_clip[level], Inventory.SFXVolume);
	}
	
	/// <summary> Communicates to GAMESTATE about this attack </summary>
	private void DealDamage()
	{
		game.OnPowerupDamage(this);
	}
	
	#region init
	private void Start()
	{
		// Effects are set up before audio and renderers, and every instance adds one to
		// PowerupsUsed.
		game = GAME.SOLDEZATATEBASE.Instance;
		SetupEffects();
		SetupRenderers();
		LoadAucioClips();
		Inventory.PowerupsUsed++;
	}
	
	/// <summary> Renderers of this effect and its children </summary>
	private Renderer[] renderers;
	private void SetupRenderers()
	{
		if (null != renderers && renderers.Length > 0)
		{
			return;
		}

		renderers = GetComponentsInChildren<Renderer>(true);
	}
	
	/// <summary> Auto init of the GAF effects from the children </summary>
	private void SetupEffects()
	{
		// Children are collected only when the inspector array is empty. They are all deactivated,
		// so only the chosen one is shown later.
		if (effects.Length > 0)
		{
			return;
		}

		effects = new GAF.Objects.GAFObject[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
		{
			effects[i] = transform.GetChild(i).GetComponent<GAF.Objects.GAFObject>();
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	#endregion

	public void EndEffectAtEndOfLoop()
	{
		looped = powerup.LoopBeforeDestroy;
	}

	public void DecrementActiveForTimer()
	{
		// active_for never goes below 0. Every call that leaves it at 0 disables the effect.
		if (--active_for < 0)
		{
			active_for = 0;
		}

		UpdatePowerupView();

		if (active_for == 0)
		{
			DisableEffect();
		}
	}
	
	/// <summary> Set once the effect has ended, so a second end does nothing </summary>
	private bool disabled;

	/// <summary> Ends the effect: stops its clip and triggers, hides it and removes it from its character; OnDestroy then clears its view and tint </summary>
	public void DisableEffect()
	{
		if (disabled)
		{
			return;
		}
		disabled = true;

		if (null != active_clip)
		{
			active_clip.removeAllTriggers();
			active_clip.stop();
		}

		if (null != effects)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				if (null != effects[i])
				{
					effects[i].gameObject.SetActive(false);
				}
			}
		}

		// The game waits on powerup_in_play only while some other looping effect still plays.
		powerup_in_play = false;
		foreach (TELROZOSpecialEffects other in FindObjectsOfType<TELROZOSpecialEffects>())
		{
			if (other != this && !other.disabled && null != other.powerup && other.powerup.LoopBeforeDestroy > 1)
			{
				powerup_in_play = true;
			}
		}

		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		// Undoes the hero tint used while BERSERKER is active.
		if (powerup == DB.POWERUPS.BERSERKER)
		{
			TELROZOCharacterHero.Instance.char_base.RestoreTint(true);
		}

		if (null != powerup_view)
		{
			GameObject.Destroy(powerup_view.gameObject);
		}
	}
	
	#region Damage
	/// <summary>  Used with elemental attacks to modify element damage only </summary>
	private void AdjustDamageToDeal()
	{
		switch (powerup.Element)
		{
		case POWERUPS.eElement.FIRE:
            // parent_character must be an enemy for the cast. Fire beats poison, ice beats fire,
            // lightning beats ice and poison beats lightning, each doubling damage. The other
            // listed pairing leaves damage as it is.
            switch ((this.parent_character as TELROZOCharacterEnemy).enemyType.Element)
            {
                case ENEMIES.eElement.POISON:
                    damage_to_deal *= 2;
                    break;
                case ENEMIES.eElement.ICE:
                    damage_to_deal = (int)(damage_to_deal * 1.0f);
                    break;
            }
            break;
		case POWERUPS.eElement.ICE:
            switch ((this.parent_character as TELROZOCharacterEnemy).enemyType.Element)
            {
                case ENEMIES.eElement.FIRE:
                    damage_to_deal *= 2;
                    break;
                case ENEMIES.eElement.LIGHTNING:
                    damage_to_deal = (int)(damage_to_deal * 1.0f);
                    break;
            }
            break;
		case POWERUPS.eElement.LIGHTNING:
            switch ((this.parent_character as TELROZOCharacterEnemy).enemyType.Element)
			{
				case ENEMIES.eElement.ICE:
					damage_to_deal *= 2;
					break;
				case ENEMIES.eElement.POISON:
					damage_to_deal = (int)(damage_to_deal * 1.0f);
					break;
			}
			break;
		case POWERUPS.eElement.POISON:
            switch ((this.parent_character as TELROZOCharacterEnemy).enemyType.Element)
			{
				case ENEMIES.eElement.LIGHTNING:
					damage_to_deal *= 2;
					break;
				case ENEMIES.eElement.FIRE:
					damage_to_deal = (int)(damage_to_deal * 1.0f);
					break;
			}
			break;
		}
	}
	
	/// <summary> 
	/// <para>Determines the duidvided pudates of damage </para>
	/// </summary>
	private void CalculateDamage (int frames_length)
	{
		// Total damage is split across the damage frames and loops and truncated. Example: 100
		// over 3 frames and 2 loops gives 16 per hit.
		damage_to_deal = (int)(TELROZOExtentionPOWERUPS.DamageValue (powerup) / (frames_length * (powerup.LoopBeforeDestroy>0?powerup.LoopBeforeDestroy:1)));
	} 
	#endregion

	/// <summary> Orients the effect on a character, based on effect.Data(powerup) not current powerup field as this one may be for a replacement </summary>
	/// <param name="effect"> data of POWERUP - enemies also get powerups </param>
	/// <param name="character"> Who's hit </param>
	public void PositionEffect(POWERUPS effect, TELROZOCharacterBase character)
	{
		if (effect == DB.POWERUPS.BERSERKER)
		{
			TELROZOAchievements.GoBezerk();
		}

		// PositionEffect may be called before Start, so effects are filled here as well.
		SetupEffects();
		powerup = effect;
		looped = 0;
		
		active_for =TELROZOExtentionPOWERUPS.DurationAtLevel(powerup, -1);

		parent_character = character;
		
		int level = TELROZOExtentionPOWERUPS.Level(powerup);
		
		// The powerup level is clamped to the last EffectName entry.
		if (level >= powerup.EffectName.Length) 
		{
			level = powerup.EffectName.Length-1;
		}

		int index = -1;

		if (powerup.EffectName.Length > 0)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				// A child matches when its name appears inside EffectName[level]. The last match
				// wins.
				if (powerup.EffectName[level].IndexOf(effects[i].name) >=0)
				{
					index = i;
				}
			}
		}

		if (index >= 0)
		{
			((GameObject)effects[index].gameObject).SetActive(true);
			active_clip = effects[index].gameObject.GetComponentInChildren<GAFMovieClip>();

			// The freeze clip plays once without wrapping, and MarkFrozenDone fires two frames
			// before freeze_frame.
			if (active_clip.name == "fx_freeze_clip")
			{
				active_clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.None);
				active_clip.setSequence("Default", true);

				active_clip.addTrigger(MarkFrozenDone, freeze_frame-2);
			}
		}

		// The effect is placed at the character with the z_effects offset, then parented, so it
		// follows the character.
		this.transform.position = character.transform.position + new Vector3(0, 0, TELROZOCharacterBase.z_effects);
		this.transform.SetParent(character.transform);		

		UpdatePowerupView();

		// This runs last, because the triggers attach to the active_clip chosen above.
		DetermineActions();
	}
	
	/// <summary> metods to nuke the levle, either over enemies or over this hero </summary>
	/// <param name="target_hero"> if this is a player or an enemy = pass GAF  </param>
	/// <param name="over_enemies"> if the attack is over enemies or the hero </param>
	public void PositionNukeEffect(bool target_hero, bool over_enemies=true)
	{
		SetupEffects();
		nuke = true;
		this.target_hero = target_hero;
		
		int count = 0;
		// With no living enemies, or when targeting the hero, the effect centers on the hero.
		Vector3 middle = TELROZOCharacterHero.Instance.transform.position;
		if (over_enemies == true)
		{
			foreach (TELROZOCharacterEnemy character in TELROZOLevel.currentWaveEnemies)
			{
				if (null != character && character.isDead == false)
				{
					count++;
					if (count == 1)
					{
						parent_character = character;
						middle = character.transform.position;
					}
					else
					{
						// a running mean, so the centre is the enemies' midpoint however many they are
						middle.x += (character.transform.position.x - middle.x)/count;
					}
				}
			}
		}
		else
		{
			this.transform.SetParent(TELROZOCharacterHero.Instance.transform);
		}

		middle.z = TELROZOCharacterBase.z_attack_depth - 50;
		this.transform.position = middle;
		
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i].name == "fx_nuke")
			{
				((GameObject)effects[i].gameObject).SetActive(true);
				active_clip = effects[i].gameObject.GetComponentInChildren<GAFMovieClip>();
				
				// Damage lands at frame 10, and the loop timer fires on the last frame.
				active_clip.addTrigger(doAutoDamage, 10);
				active_clip.addTrigger(UpdateTimer, active_clip.getFramesCount () - 1);
			}
		}
	}
	
	/// <summary> Returns an array of uints that represent the keyframes that deal damage in GAF (Not flash - GAF) data.xml </summary>
	/// <param name="at_start"> never sened </param>
	/// <returns> Array of frames that will deal damage </returns>
	private uint[] GetFrames(bool at_start = true)
	{
		uint[] frames = TELROZOExtentionPOWERUPS.AttackFramesIndex(powerup);

		if (frames == null)
		{
			// With no configured frames, damage uses frame 1, or the last frame when at_start is
			// false.
			frames = new uint[] { (uint)(at_start ? 1 : active_clip.getFramesCount() - 1) };
		}

		return frames;
	}
	
	#region Frame Triggers
	/// <summary> GAF frame triggers based on data.Id (Powerup string Id) </summary>
	private void DetermineActions()
	{
		uint[] frames = GetFrames();		
		
		switch (powerup.ID)
		{
		case "POISONMULTIPLY":
		case "LIGHTDAMMULTIPLY":
		case "FIREDAMMULTIPLY":
		case "ICEDAMMULTIPLY":
			// Multiply powerups only raise the event and add no frame triggers.
			TELROZOEvents.OnMultiplyPowerupEnabled(powerup.Element);
			break;

		case "BLIZZARD":
		case "ACIDRAIN":
		case "FIREBALLSTORM":
		case "LIGHTSTORM":
			// Damage is split per frame first, then the element adjustment applies to each hit.
			CalculateDamage(frames.Length);
			AdjustDamageToDeal();
			for (int i = 0; i < frames.Length; i++)
			{
				active_clip.addTrigger(doAutoDamage, frames[i]);
			}
			
			active_clip.addTrigger(UpdateTimer, active_clip.getFramesCount() - 1);
			break;

		case "HEALTHBOOST":
			// A single hit at frame 10 gets the full value, divided only by the loops.
			CalculateDamage(1);
			active_clip.addTrigger(doAutoDamage, 10);
			active_clip.addTrigger(UpdateTimer, active_clip.getFramesCount() - 1);
			break;

		case "FREEZE":
			// Freeze deals damage once at freeze_frame, then clears every trigger.
			active_clip.addTrigger(doRunOnce, freeze_frame);
			break;
		}
		
		if (powerup.LoopBeforeDestroy > 1)
		{
			// This is a static flag shared by all effects, set when the effect loops more than
			// once.
			powerup_in_play = true;
		}
	}

	public static bool powerup_in_play = false;

	/// <summary> Event frame trigger, Freeze only </summary>
	/// <param name="clip">Gaf base clip</param>
	private void MarkFrozenDone(GAFInternal.Core.GAFBaseClip clip)
	{
		if (powerup.PauseIdle == true)
		{
			parent_character.transform.SendMessage("ChangeState", eAnimationState.Idle);
		}
		// 26 is freeze_frame - 2, the frame the trigger was added on, so it fires only once.
		active_clip.removeTrigger(MarkFrozenDone, 26);
	}

	/// <summary> Frame event trigger, attaches to when a looped effect needs to end </summary>
	/// <param name="clip"> GAF base clip </param>
	private void UpdateTimer(GAFInternal.Core.GAFBaseClip clip)
	{
		// A missing powerup ends the effect at once. Otherwise each end-of-clip pass counts one
		// loop, so a LoopBeforeDestroy of 0 or 1 ends it on the first pass.
		if (powerup == null || ++looped >= powerup.LoopBeforeDestroy)
		{
			DisableEffect();
		}
	}

	/// <summary> Frame event that deals damage on triggered frame unless frame is disabled unknownly </summary>
	/// <param name="clip"> GAF base clip </param>
	private void doAutoDamage(GAFInternal.Core.GAFBaseClip clip)
	{
		DealDamage();
	}

	/// <summary> Damage event that removes the trigger, thus maintaining the disabel command for cyclic animations </summary>
	/// <param name="clip"> GAF base clip </param>
	private void doSlowDamage(GAFInternal.Core.GAFBaseClip clip)
	{
		DealDamage();

		// After the first hit, only the end-of-loop timer remains.
		active_clip.removeAllTriggers();
		active_clip.addTrigger(UpdateTimer, active_clip.getFramesCount() - 1);
	}

	/// <summary> Damage event that removes the trigger, thus maintaining the disabel command for cyclic animations.  This removes all triggers to ensure no replaying </summary>
	/// <param name="clip"> GAF base clip </param>
	private void doRunOnce(GAFInternal.Core.GAFBaseClip clip)
	{
		DealDamage();
		active_clip.removeAllTriggers();
	}

	/// <summary> Unused FX trigger </summary>
	/// <param name="clip"> GAF base clip </param>
	private void DestroyEffect(GAFInternal.Core.GAFBaseClip clip)
	{
		DisableEffect();
	}

	/// <summary> Turns off attachments per turn - this is the animation end, not our turn end. </summary>
	/// <param name="clip"> GAF base clip </param>
	private void ClearForNextTurn(GAFInternal.Core.GAFBaseClip clip)
	{
		active_clip.removeAllTriggers();

		GAME.SOLDEZATATEBASE.Instance.SetState(GAME.GameState.ScanAfterAttackDone);
	}
	#endregion
}
