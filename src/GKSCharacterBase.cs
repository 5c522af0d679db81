using UnityEngine;
using System.Collections;
using System;
using GAF.Core;
using GAFInternal.Core;
using MBS;
using DBTypes;
using GAF;

public partial class GKSCharacterBase : MonoBehaviour
{
	[NonSerialized]public GAFMovieClip characterClip;
	[NonSerialized]public GAFMovieClip weaponClip;
	[NonSerialized]public GAFMovieClip shieldClip;
	[NonSerialized]public GAFMovieClip helmetClip;
	[NonSerialized]public GAFMovieClip bodyClip;
	[NonSerialized]public GAFMovieClip shoulderLClip;
    [NonSerialized]public GAFMovieClip shoulderRClip;
	[NonSerialized]public GAFMovieClip mouthClip;
	[NonSerialized]public GAFMovieClip headClip;

    [NonSerialized] public GAFMovieClip effectClip;
	
	[NonSerialized]public GKSActivePowerups powerups_parent;
	[NonSerialized]public Vector3 powerups_parent_pos ;

	[NonSerialized]public Vector3 startPosition;
	
	[NonSerialized]public GAME.SOLDEZATATE game_state = null;
	
	[NonSerialized]public mbsStateMachine<eAnimationState> state;
	
	[NonSerialized]public bool call_GC;
	[NonSerialized]public bool is_poisoned;
	[NonSerialized]public bool load_powerups_prefab;
    [NonSerialized]public float[] tint_color;
	
	[NonSerialized]public int currentHealth;
	
	public Action<string> onClipEnded = null;

	[NonSerialized]public bool m_isCollectable = false;

	[NonSerialized]public bool performing_special_move = false;

	[NonSerialized]public bool m_initialised = false;


    [NonSerialized]public bool m_isAttacking = false;

	static public float z_attack_depth = -450;
	static public float z_depth = -350;
	static public float z_effects = -100f;
	
	public bool IsCollectable
	{
		get
		{
			return m_isCollectable;
		}
		set
		{
			m_isCollectable = value;
		}
	}

	public bool isDead
    {
        get
        {
			return currentHealth <= 0;
        }
    }

	public Vector3 Position
	{
		get
		{
			return transform.position;
		}
	}

	public float ZDepth
	{
		set
		{
			Vector3 _current_pos = transform.position;

			_current_pos.z = value;

			transform.position = _current_pos;		
		}
	}

	public Transform AttackLayer
	{
		get
		{
			// This is looked up by name on every access, and it is null when the scene has no such
			// object.
			GameObject attack_layer = GameObject.Find("GAFLayerAttack"); return (null != attack_layer) ? attack_layer.transform : null;
		}
	}

	public Transform IdleLayer
	{
		get
		{
			GameObject idle_layer = GameObject.Find("GAFLayer"); return (null != idle_layer) ? idle_layer.transform : null;
		}
	}

	public class InvalidTriggerFrameException: System.Exception
    {
        public InvalidTriggerFrameException(){}
		public InvalidTriggerFrameException(string s): base(s){}
		public InvalidTriggerFrameException(string s, Exception ex): base(s, ex){}
    }

	public bool IsEnemy
	{
		get
		{
			GKSCharacterEnemy character_enemy = this as GKSCharacterEnemy; return (null != character_enemy);
		}
	}
	
	[NonSerialized]
	public AudioClip[] enemy_hit_audio;

	[NonSerialized]
	public AudioClip[] enemy_die_audio;

	DBTypes.ENEMIES _enemy_type;

	public DBTypes.ENEMIES enemyType
	{
		get
		{
			// The lookup result is cached, so the scan over DB.ENEMIES runs only until a match is
			// found; a miss returns null and rescans on every later read.
			if (null == _enemy_type)
			{
				//Removed all (Clone) instances from name
				name = name.Replace("(Clone)", string.Empty);

				// These two names are never treated as enemies and always yield null without
				// searching.
				if (name == "KnightAS3" || name == "Rusty") return null;
				
				foreach (ENEMIES enemy in DB.ENEMIES)
                {
					// This is a substring match in either direction of Prefab or Name, so the
					// first DB entry containing this name wins; a short name can match the wrong
					// enemy depending on DB order.
					if (enemy.Prefab.IndexOf(name) >= 0 ||
						enemy.Name.IndexOf(name) >= 0)
					{
						_enemy_type = enemy;
						break;
					}
                }	

				if (null == _enemy_type)
					Debug.LogWarning(name);
			}
            return _enemy_type;
        }
	}

	protected uint weapon = 0;
	protected uint shield = 0;
	protected uint helmet = 0;
	protected uint body = 0;
	protected uint shoulder_l = 0;
    protected uint shoulder_r = 0;
    protected uint head = 0;
	
	protected int effect_strength = 0;
	
	protected System.Collections.Generic.List<Renderer> all_transforms = null;
	protected System.Collections.Generic.List<Renderer> weapons_only = null;
	protected System.Collections.Generic.List<Renderer> effects_only = null;

	protected TinyPNG tiny_png = null;
	bool being_tinted = false;

	public virtual void Start()
	{
		// tint_color needs at least four entries because TintToColor reads indices 0 to 3.
		if(tint_color == null || tint_color.Length < 4)
		{
			tint_color = new float[4];
		}


		this.SetupStateMachine();
        tiny_png = GetComponent<TinyPNG>();

		// The powerups object is created at the scene root, not under this character, so OnDestroy
		// destroys it explicitly.
		if (load_powerups_prefab) powerups_parent = (GKSActivePowerups)Instantiate(Resources.Load<GKSActivePowerups>("Prefabs/ActivePowerupsPrefab"));
		
		GetAllRenderers ();

        game_state = GAME.SOLDEZATATEBASE.Instance;
		FindBodyParts();
		
		// This is set after FindBodyParts and overwrites any scale or flip set before Start with a
		// positive 1.1 on x and y.
		transform.localScale = new Vector3(1.1f, 1.1f, 1);
	}
	
	private void GetAllRenderers()
	{
		all_transforms=new System.Collections.Generic.List<Renderer>();
		
		// Inactive children are included so parts shown later are tinted too; UI Image renderers
		// are left out of tinting.
		Renderer[] temp = transform.GetComponentsInChildren<Renderer>(true);
		if(temp!=null)
		{
			foreach(Renderer t in temp)
			{
				if(t.GetComponent<UnityEngine.UI.Image>())continue;
				all_transforms.Add(t);
			}
		}
	}
	
	void SetZScale()
    {
		GAFMovieClip [] clips = transform.GetComponentsInChildren<GAFMovieClip>(true);
		// This only changes the first clip found, and only while it still has the value 1.
		if(null != clips && clips.Length > 0 && clips[0].settings.zLayerScale == 1.0f)
		{
			clips[0].settings.zLayerScale = 0.2f;
		}
	}
	public void SetupStateMachine()
	{
		if (null != state) return;
		
		state = new mbsStateMachine<eAnimationState> ();
		// Every enum value from Init up to but excluding Max is registered, so Max must stay the
		// last entry.
		for(eAnimationState i = eAnimationState.Init ; i < eAnimationState.Max ; i++ )		
		{
			state.AddState (i, null);
		}
		state.SetState(eAnimationState.Init);		
	}
	
	public virtual void OnDestroy()
	{
		if (null != powerups_parent) Destroy (powerups_parent.gameObject);
		
		game_state = null;
		onClipEnded = null;
		
		characterClip = null;
		weaponClip = null;
		shieldClip = null;
		helmetClip = null;
		
		bodyClip = null;
		shoulderLClip = null;
		shoulderRClip = null;
		
		mouthClip = null;
		headClip = null;
        effectClip = null;
	}
	
	/// <summary>
	/// Called if a animation has been ended
	/// </summary>
	public virtual void animation_stop(IGAFMovieClip t)
	{
		if(null == onClipEnded)return;
											
		// The sequence name is taken from the clip that stopped, which is not necessarily
		// characterClip.
		uint seq = t.getCurrentSequenceIndex();
		onClipEnded.Invoke( t.sequenceIndexToName(seq) );
	}
	
	/// <summary>
	/// Called if a clip has been updated
	/// </summary>
	public virtual void UpdateMaterials(IGAFMovieClip t)
    {
        SendMessage("HandleTextureUpdate", SendMessageOptions.DontRequireReceiver);
    }
	
	///<summary>
	/// New function because Animation() was obsolete
	///</summary>
	public void PlayAnimation(string animation_name, GAFInternal.Core.GAFWrapMode wrapmode = GAFInternal.Core.GAFWrapMode.Loop )
	{
		characterClip.setAnimationWrapMode(wrapmode);		
		// The wrap mode is set before the sequence so that it applies to the new sequence.
		characterClip.setSequence(animation_name, true);
	}
	
	///<summary>
	/// New function to set layer for all renderers in the collection
	/// Combat and Dialog use "Combat" as sorting layer
	/// Everywhere else uses "Default" as layer
	///</summary>
	protected void SetSortingLayer(System.Collections.Generic.List<Renderer> list,string layername,bool print_msg=true)
	{
		if(null==list)return;
		
		for(int i=0;i<list.Count;i++)
		{
			list[i].sortingLayerName=layername;
		}
	}
	
	
	public void ShowInExternalScenes()
	{
		GKSExtensionFunctions.SetSortingLayer(gameObject,"PreGameGafCharacters",false);	
	}

	public void ConfigureBodyParts()
	{
		if(weaponClip != null)
			weaponClip.gotoAndStop(weapon);

		if(shieldClip != null)
			shieldClip.gotoAndStop(shield);

		if(helmetClip != null)
			helmetClip.gotoAndStop(helmet);

		if(bodyClip != null)
			bodyClip.gotoAndStop(body);

		if(shoulderLClip != null)
			shoulderLClip.gotoAndStop(shoulder_l);

        if (shoulderRClip != null)
            shoulderRClip.gotoAndStop(shoulder_r);

		if (headClip != null)
			headClip.gotoAndStop(head);

		ShowSortingLayers ssl = GetComponent<ShowSortingLayers>();
		if (null != ssl)
		{
            if (null != characterClip) ssl.SetClip(characterClip);
			if (null != bodyClip) ssl.SetClip(bodyClip);
			if (null != weaponClip) ssl.SetClip(weaponClip);
			if (null != shieldClip) ssl.SetClip(shieldClip);

			//some enemies don't have head
			if (null != helmetClip) ssl.SetClip(helmetClip);

			if (null != effectClip) ssl.SetClip(effectClip);
		}

		//Removed all (Clone) instances from name
		name = name.Replace("(Clone)", string.Empty);
		
		// This is delayed slightly; PickRandomBodyParts is called by name through Invoke, so
		// renaming that method breaks it silently.
		Invoke("PickRandomBodyParts",0.01f);
    }

	IEnumerator StopSpeaking(float time)
	{
		mouthClip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
		mouthClip.setSequence("Default", true);

		yield return new WaitForSeconds(time);

		mouthClip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
		mouthClip.setSequence("Default", true);
    }

	#region Character Functions, Animation, Scale, Tint	
	
	public void InitCharacter(uint weapon=0,uint shield=0,uint helmet=0,uint body=0,uint shoulder_l=0,uint shoulder_r=0,uint head=0)
	{
		this.weapon = weapon;
		this.shield = shield;
		this.helmet = helmet;
		this.body = body;
		this.shoulder_l = shoulder_l;
        this.shoulder_r = shoulder_r;
		this.head = head;

        //effectClip may not have been loaded yet
		if (effectClip != null) effectClip.gameObject.SetActive(false);
		ConfigureBodyParts();
		// A permanent restore also resets tint_color to all zeros.
		RestoreTint (true);
	}

	public virtual void OnTakeDamage(int amount)
	{
		OnTakeDamage (amount,true);
	}

	public void OnTakeDamage(int amount,bool play_hit)
	{
		// Frozen enemies skip both the hit animation and the tint, but the damage text still
		// appears.
		bool frozen = (this is GKSCharacterEnemy) ?
			(this as GKSCharacterEnemy).ShouldBeFrozen() : false;

		//play hit anim
		if(play_hit && !frozen)
		{
			PlayAnimation("Hit",GAFInternal.Core.GAFWrapMode.Once);
		}

		//turn red
		if(!frozen)HitTints(play_hit?0.2f:1f);

		GKSCharacterEnemy enemy_as_char = this as GKSCharacterEnemy;
		if (null != enemy_as_char)
		{
			// Chests and NPCs flash but show no damage number.
			if (enemy_as_char.IsChest || enemy_as_char.IsNPC) return;	
		}
		
		//spawn - /hit - text
		RiseToTarget prefab = (RiseToTarget)Instantiate(Resources.Load<RiseToTarget>("Prefabs/FloatingText"));
		UnityEngine.UI.Text lb = prefab.gameObject.GetComponent<UnityEngine.UI.Text>(); 
		lb.text = string.Format("-{0}", amount);
		prefab.transform.position = transform.position+new Vector3(-35,120);			
		// This needs a GameObject named "Interface" in the scene. The world position set above is
		// kept, so it is offset 35 left and 120 up from the character.
		prefab.transform.SetParent(GameObject.Find("Interface").transform);	
	}
	
	public void FlipX()
    {
		// While a special move runs, flip requests are dropped, not queued.
		if (performing_special_move == true)
			return;


		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	public IEnumerator Scale(float value,float speed=1.5f,bool up=true)
	{
		float direction=up?1:-1;
		Vector3 scale=transform.localScale;
		float new_value = scale.x;
		// Scaling up stops at value. Scaling down always runs to zero, because value is not used
		// as the lower bound.
		while( (up && transform.localScale.x < value) || (!up && transform.localScale.x > 0.0f) )
		{
			// This waits one frame before each step, so the first change happens on the next
			// frame.
			yield return 1;

			float amt=speed*Time.deltaTime*direction;
			new_value+=amt;

			if(new_value<0.0f)new_value=0.0f;
			else if(up && new_value>value)new_value=value;

			scale.x = new_value;
			// y takes the absolute value of x, so a flipped (negative) x keeps a positive height.
			scale.y = Math.Abs(new_value);
			transform.localScale=scale;
		}
		// This snaps to the exact target at the end. The loop starts from the current x, so
		// starting a shrink from a flipped (negative) x ends immediately.
		transform.localScale=new Vector3(value,Math.Abs(value),1.0f);
	}
	
	//Calls the tint function passing in values to tint to RED
	public void HitTints(float hitDuration = .15f)
    {		
		if(!this.gameObject.activeSelf)
		{
			return;
		}
        StartCoroutine(_HitTints(hitDuration));
    }

	//Cycles the hit tint colours until the duration has passed
    private IEnumerator _HitTints(float hitDuration = 0.15f)
    {
		being_tinted = true;

		Vector4[] tint = new Vector4[9]
		{
			new Vector4 (1, 1, 0, 0),	// YELLOW
			new Vector4 (1, 1, 1, 0),	// WHITE
			new Vector4 (1, 0, 0, 0),	// RED

			new Vector4 (1, 1, 0, 0),	// YELLOW
			new Vector4 (1, 1, 1, 0),	// WHITE
			new Vector4 (1, 0, 0, 0),	// RED

			new Vector4 (1, 1, 0, 0),	// YELLOW
			new Vector4 (1, 1, 1, 0),	// WHITE
			new Vector4 (1, 0, 0, 0)	// RED
		};
				
		float waitTime = 0.02f;
		float duration = 0;
		float started = Time.time;
		int tintPosition = 0;
		float tintAmount = 0.8f;

		//Repeat effect until duration
		while (duration < hitDuration && being_tinted)
        {
			try
			{
				//All Sprites
				foreach (Renderer r in all_transforms)
				{
					if (r.gameObject.activeSelf)
					{
						// Renderer.material creates a per-renderer material instance, while
						// TintToColor writes sharedMaterial, so the flash and the restore can end
						// up on different material objects.
						r.material.SetFloat ("_FlashAmount", tintAmount);
						r.material.SetVector ("_FlashColor", tint [tintPosition]);
					}

				}
			}catch
			{
				Debug.LogWarning("Can't continue tinting as the objects are destroyed");
				being_tinted = false;
				RestoreTint(false);
				break;
			}

			yield return new WaitForSeconds(waitTime);
			
			//move to next frame
			tintPosition++;
			if (tintPosition >= tint.Length) tintPosition = 0;
			// Duration is the time passed since the flash began, whatever the frame rate.
			duration = Time.time - started; 
		}

		//Restore Color 
		yield return new WaitForEndOfFrame();
		
		// This compares array references, and a freshly created array is never the same reference,
		// so this branch never runs and the stored tint_color is always reapplied.
		if(tint_color == new float[4] )
			RestoreTint(false);
		else
			TintToColor(tint_color,0);
	}

	public void TintToColor(float[] values, float intensity=0)
	{
		if(all_transforms != null && all_transforms.Count > 0)
		{
			for (int i = 0; i < all_transforms.Count; i++)
			{

				try
				{
					if (all_transforms [i].gameObject.activeSelf 
						&& all_transforms [i].sharedMaterial)
					{
						// This writes to sharedMaterial, so every renderer using the same material
						// asset is tinted, not just this character.
						all_transforms [i].sharedMaterial.SetFloat ("_FlashAmount", intensity);
						all_transforms [i].sharedMaterial.SetVector ("_FlashColor", new Vector4 (values [0], values [1], values [2], values [3]));
					}
				}catch
				{
					Debug.LogWarning(">>>> something went wrong during tinting!!!");
				}
			}
		}
	}
	
	/// <summary>
	/// Sets tint to original values - can be permanent or not
	/// </summary>
	/// <param name="permanent">If set to <c>true</c> permanent.</param>
	public void RestoreTint(bool permanent=false)
	{
		// An all-zero colour with zero flash amount is the untinted state.
		float[] values = new float[] { 0, 0, 0, 0 };

		TintToColor(values);
		
		if(permanent)
		{
			tint_color=values;
		}
	}
	
	
	/// <summary>
	/// Function that determines the delay before capturing the screenshot followe by taking the shot
	/// This guarantees that enemy attack screenshots are captured perfect
	/// </summary>
	protected void CaptureHeroAttackScreenShot()
	{
		StartCoroutine(CaptureScreenShot(1));
	}
	
	/// <summary>
	/// Function that determines the delay before capturing the screenshot followe by taking the shot
	/// This guarantees that enemy attack screenshots are captured perfect
	/// </summary>
	protected void CaptureEnemyAttackScreenShot()
	{
		StartCoroutine(CaptureScreenShot(2));
	}
	
	private IEnumerator CaptureScreenShot(int index)
	{
		// The delay is a random value from 0 to 1 second before the capture.
		float delay = UnityEngine.Random.Range(0.0f, 1.0f);
		yield return new WaitForSeconds(delay);

		GKSScreenshots.CaptureScreenshot(index, false);
	}
	#endregion	

	#region Body Parts, Weapon, Effect, Mouth
	/// <summary>
	/// Finds the rig's clips: characterClip is the clip on this object (else the first clip that
	/// is no part), each part is the child clip so named, without case and an optional "_clip":
	/// weapon, shield, helmet, body, shoulder_l, shoulder_r, mouth, head, effect.
	/// </summary>
	public void FindBodyParts()
	{
		characterClip = GetComponent<GAFMovieClip>();
		GAFMovieClip first_other = null;

		foreach (GAFMovieClip clip in GetComponentsInChildren<GAFMovieClip>(true))
		{
			if (clip == characterClip) continue;

			switch (clip.name.ToLower().Replace("_clip", string.Empty))
			{
			case "weapon": weaponClip = clip; break;
			case "shield": shieldClip = clip; break;
			case "helmet": helmetClip = clip; break;
			case "body": bodyClip = clip; break;
			case "shoulder_l": shoulderLClip = clip; break;
			case "shoulder_r": shoulderRClip = clip; break;
			case "mouth": mouthClip = clip; break;
			case "head": headClip = clip; break;
			case "effect": effectClip = clip; break;
			default: if (null == first_other) first_other = clip; break;
			}
		}

		if (null == characterClip) characterClip = first_other;
		SetZScale();
	}

	/// <summary>
	/// Hides the weapon (no weapon in hand) or shows it again on the equipped weapon's frame.
	/// </summary>
	public void HideWeapon(bool hide)
	{
		if (null == weaponClip) return;

		weaponClip.gameObject.SetActive(!hide);
		if (!hide) weaponClip.gotoAndStop(weapon);
	}

	/// <summary>
	/// Plays the weapon's element effect (FIRE, ICE, LIGHTNING, POISON: the clip's sequence of that
	/// name) for a chain worth level stars; "none", "NONE", no name or a level under 1 hide it.
	/// </summary>
	public void PlayEffect(string effect, int level)
	{
		if (null == effectClip) return;

		bool show = level > 0 && !string.IsNullOrEmpty(effect) && effect.ToLower() != "none";
		effectClip.gameObject.SetActive(show);

		if (show)
		{
			effectClip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
			effectClip.setSequence(effect, true);
		}
		else
		{
			effectClip.stop();
		}
	}

	/// <summary>
	/// Moves the mouth for the given seconds.
	/// </summary>
	public void SpeakFor(float seconds)
	{
		if (null == mouthClip || !gameObject.activeInHierarchy) return;

		StartCoroutine(StopSpeaking(seconds));
	}
	#endregion
}
