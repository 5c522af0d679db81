using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using GAME;
using MBS;
using BOARD;

public class GKSTile : MonoBehaviour {

    //calc
    [System.NonSerialized]
    public bool isLocked = true;
    public bool isInfected
    {
        get
        {
            return InfectionType != DBTypes.ENEMIES.eSpecialAttacks.NONE;
        }
    }
    public bool isSpecial
    {
        get
        {
            return tile_type == null ? false : (tile_type.TileType == DBTypes.TILES.eTileType.SPECIAL ? true : false);
        }
    }
    public bool isObstacle
    {
        get
        {
            return tile_type == null ? false : (tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE ? true : false);
        }
    }
    public bool isSelectable
    {
        get
        {
            bool selectable = true;

            // A tile can be picked only when it is fully opaque, not infected or solid, and not an
            // empty, timed or collectable type.
            if (Alpha < 1f || infectionLevel > 0 || isSolid || isInfected || (tile_type.TileType == DBTypes.TILES.eTileType.EMPTY || tile_type.TileType == DBTypes.TILES.eTileType.TIMED || tile_type.TileType == DBTypes.TILES.eTileType.COLLECTABLE))
            {
                selectable = false;
            }

            return selectable;
        }
    }
    public bool isSolid
    {
        get
        {
            return InfectionType == DBTypes.ENEMIES.eSpecialAttacks.ICE || tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE;
        }
    }
    public bool canMove
    {
        get
        {
            return infectionLevel <= 0 && !isSolid && !isInfected && tile_type != DB.TILES.EMPTY;
        }
    }
    public bool isSettled
    {
        get
        {
            return rectTransform.anchoredPosition == GKSJewelsPanel.getPositionOfGridLocation(grid_index_col, grid_index_row);
        }
    }
    public GKSTile tileBefore
    {
        get {
            return GKSJewelsPanel.GetTileAt(grid_index_col - 1, grid_index_row);
        }
    }
    public GKSTile tileAfter
    {
        get {
            return GKSJewelsPanel.GetTileAt(grid_index_col + 1, grid_index_row);
        }
    }
    public GKSTile tileAbove
    {
        get {
            return GKSJewelsPanel.GetTileAt(grid_index_col, grid_index_row - 1);
        }
    }
    public GKSTile tileBelow
    {
        get {
            return GKSJewelsPanel.GetTileAt(grid_index_col, grid_index_row + 1);
        }
    }
    public GKSTile tileAboveLeft
    {
        get {
            return GKSJewelsPanel.GetTileAt(grid_index_col - 1, grid_index_row - 1);
        }
    }
    public GKSTile tileAboveRight
    {
        get {
            return GKSJewelsPanel.GetTileAt(grid_index_col + 1, grid_index_row - 1);
        }
    }
    public GKSTile tileBelowLeft
    {
        get{
            return GKSJewelsPanel.GetTileAt(grid_index_col - 1, grid_index_row + 1);
        }
    }
    public GKSTile tileBelowRight
    {
        get {
            return GKSJewelsPanel.GetTileAt(grid_index_col + 1, grid_index_row + 1);
        }
    }
    public bool isDestroyable
    {
        get
        {
            // Slime-infected tiles can still be destroyed. Other infections block it while their
            // level is above zero. Only normal and special tiles qualify.
            return (!isInfected || infectionLevel == 0 || InfectionType == DBTypes.ENEMIES.eSpecialAttacks.SLIME) && (tile_type.TileType == DBTypes.TILES.eTileType.SPECIAL || tile_type.TileType == DBTypes.TILES.eTileType.NORMAL);
        }
    }
    public GameObject GridGO
    {
        get
        {
            if (null == _go)
            {
                _go = gameObject;
            }
            return _go;
        }
    }
    public DBTypes.ENEMIES.eSpecialAttacks InfectionType
    {
        get
        {
            return infection_type;
        }
        private set
        {
            infection_type = value;
        }
    }
    public eTileActiveState CurrentTileState
    {
        get
        {
            return tile_state.CurrentState;
        }
    }
    [System.NonSerialized]
    public int infectionLevel;//-is the effect level for infection like slime/ice
    [System.NonSerialized]
    public int nuke_countdown;//-for tiles that are counters like nukes
    [System.NonSerialized]
    public int grid_index_row;//-row and col that is in the 2d grid spawned in the scene
    [System.NonSerialized]
    public int grid_index_col;
    [System.NonSerialized]
    public int clue_counter;//-original tiles have a 0 value, every time the tile is used as part of a clue, the value is updated, reset after every new matchs
    private int _last_updated_turn = -1;

    //state
    [System.NonSerialized]
    public bool _infected;//-not being used right now
    [System.NonSerialized]
    public bool isSelected;//-if it's the first data on the list
    [System.NonSerialized]
    public bool isFalling;

    public float fade_speed = 1.5f;
    public float fade_opacity = 0.5f;
    private float current_alpha = 1f;

    public float Alpha
    {
        get {
            return current_alpha;
        }
    }

    //components
    public Image tile_bg;
    public Image tile_icon;
    public Image tile_ice;
    public Image tile_ice_overlay;
    public RuntimeAnimatorController special_bkg_anim;
    public Animator slimer_animator;
    public Animator slimer_splat_animator;
    public Animator gkstile_anim;
    public Animator icon_group_animator;
    public Animator icon_animator;
    public Animator icon_highlight_animator;
    public Animator nuke_animator;
    public GameObject slime_monster;
    public GameObject slime_monster_splat;
    public GameObject explosion_prefab;
    public GameObject dust_animation_prefab;
    public GameObject breaking_ice_animation;
    public GameObject breaking_rock_animation;
    public GameObject speed_lines;
    public GameObject speed_lines_parent;
    public Text nuke_timer_text;
    public Sprite normal_block_tile;
    public Sprite granite_block_tile;
    public Sprite specialBkg;
    public Sprite[] soft_rock_sprites;
    public Sprite[] ice_sprites;
    public AudioClip dropped_down;//-audio clip for when a tile drops and collides
    public AudioClip break_ice_audio;//-audio clip played when ice overlay - current level changes(hit audio)
    public AudioClip explosion_bomb_audio;//-sound for explosive in +/- shape
    public AudioClip explosion_small_audio;//-sound for explosive in square shape
    public RectTransform rectTransform; //-transform for the reference of this gameobject
    private GameObject _go; //-refer to this target
    public string softrock_crack_sound = "SOFTROCKCRACKING";
    public string softrock_break_sound = "SOFTROCKBREAKING";
    public string ice_crack_sound = "ICECRACKER";
    public string ice_break_sound = "ICEBREAKING";
    public string blob_spawning = "THEBLOBLIVES";
    public string fire_burning = "FIRETILEINFECTION";

    //delayed
    [System.NonSerialized]
    public float fallDelay;
    [System.NonSerialized]
    public float destroyDelay;

    //state-activevar
    public DBTypes.TILES tile_type;
    private DBTypes.ENEMIES.eSpecialAttacks infection_type;//-each tile can have infectionLevel, basically a stage or level of infection from 0 to 3
    public UITileSpecialEffect special_effect;//-to store a reference of the special effect spawned overlapping this tile(explosive)

    //other
    [System.NonSerialized]
    public UIFireTile fire_tile;
    private Image speed_lines_renderer;
    mbsStateMachine<eTileActiveState> tile_state;

    void Start()
    {
        tile_state = new mbsStateMachine<eTileActiveState>();
        tile_state.AddState(eTileActiveState.Active, null);
        tile_state.AddState(eTileActiveState.Inactive, null);
        tile_state.AddState(eTileActiveState.OverrideInactive, null);
        tile_state.SetState(eTileActiveState.Active);

        GKSEvents.Instance.onUpdateTileTimer += AdjustNukeValue;
        GKSEvents.Instance.onEnableTiles += OnEnableTiles;
        GKSEvents.Instance.onOverrideTileFades += OnOverrideTileFades;
        GKSEvents.Instance.onClearOverrideTiles += OnClearOverrideTiles;
        GKSEvents.Instance.onRevertFromOverride += OnRevertFromOverride;
        GKSEvents.Instance.onTileSelectionVerify += ValidateSelectedAnimator;
        speed_lines.SetActive(false);
        
        if(null == rectTransform)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        OnEnableTiles(false);
    }

    void OnDestroy()
    {
        if (null != GKSEvents.Instance)
        {
            GKSEvents.Instance.onUpdateTileTimer -= AdjustNukeValue;
            GKSEvents.Instance.onEnableTiles -= OnEnableTiles;
            GKSEvents.Instance.onOverrideTileFades -= OnOverrideTileFades;
            GKSEvents.Instance.onClearOverrideTiles -= OnClearOverrideTiles;
            GKSEvents.Instance.onRevertFromOverride -= OnRevertFromOverride;
            GKSEvents.Instance.onTileSelectionVerify -= ValidateSelectedAnimator;
        }
    }

    public void OnEnableTiles(bool activate)
    {
        SetTileState(activate ? eTileActiveState.Active : eTileActiveState.Inactive);
        clue_counter = 0;
    }

    /// <summary>
    /// The tiles string is searched for this tile's "col_row" name part. Matching uses substring
    /// IndexOf, so names are not exact matches.
    /// </summary>
    private void OnOverrideTileFades(string tiles)
    {
        if(tiles != string.Empty && tiles.IndexOf(this.name.Replace("Tile_", string.Empty)) >= 0)
        {
            SetTileState(eTileActiveState.OverrideInactive);
        }
    }

    private void OnClearOverrideTiles(string state)
    {
        SetTileState((state == "1") ? eTileActiveState.Active : eTileActiveState.Inactive);
    }

    /// <summary>
    /// Only Active to Inactive and Inactive to Active or OverrideInactive are allowed. Any other
    /// request, including anything from OverrideInactive, is ignored, so overridden tiles stay put
    /// until OnRevertFromOverride sets the state directly.
    /// </summary>
    public void SetTileState(eTileActiveState new_state)
    {
        //enforce tile state changes, state manager is just cheap insurance
        switch (tile_state.CurrentState)
        {
            case eTileActiveState.Active:
                if (new_state == eTileActiveState.Inactive)
                {
                    StopAllCoroutines();
                    StartCoroutine(FadeTile(-1f, "SetTileState:"+new_state));
                    tile_state.SetState(new_state);
                }
                break;
            case eTileActiveState.Inactive:
                if (new_state == eTileActiveState.Active || new_state == eTileActiveState.OverrideInactive)
                {
                    StopAllCoroutines();
                    StartCoroutine(FadeTile(1f, "SetTileState:" + new_state));
                    tile_state.SetState(new_state);
                }
                break;
        }
    }

    /// <summary>
    /// This skips the transition rules. During RUN_TO_WAVE, a request for Active is turned into
    /// Inactive.
    /// </summary>
    public void OnRevertFromOverride(eTileActiveState mode)
    {
        if(mode == eTileActiveState.Active && SOLDEZATATEBASE.Instance.CurrentState == GameState.RUN_TO_WAVE)
        {
            mode = eTileActiveState.Inactive;
        }

        tile_state.SetState(mode);
        StopAllCoroutines();
        StartCoroutine(FadeTile((mode == eTileActiveState.Active) ? 1f : -1f, "OnRevertFromOverride:"+mode));
    }

    /// <summary>
    /// Steps the alpha of every child image toward 1 (direction positive) or down to fade_opacity
    /// (direction negative), once per frame. It starts from the first image's alpha. The loop ends
    /// on an exact match, which the clamps make sure of. Callers stop the fade still running first,
    /// or two fades in opposite directions would hold the alpha between them for good.
    /// </summary>
    public IEnumerator FadeTile(float direction, string source)
    {
        Image[] images = GetComponentsInChildren<Image>(true);
        Color c = Color.black;
        current_alpha = images[0].color.a;
        bool complete = false;
        while (!complete)
        {
            current_alpha += Time.deltaTime * fade_speed * direction;

            if(current_alpha > 1f)
            {
                current_alpha = 1f;
            }

            if (direction < 0f && current_alpha < fade_opacity)
            {
                current_alpha = fade_opacity;
            }

            for(int i = 0, cnt = images.Length; i < cnt; i++)
            {
                c = images[i].color;
                c.a = current_alpha;
                images[i].color = c;
            }

            if(current_alpha == 1f || current_alpha == fade_opacity)
            {
                complete = true;
            }
            yield return 1;
        }
    }

    /// <summary>
    /// A bomb that reaches the bottom row counts for the enemy. One whose countdown runs out first
    /// counts for the hero and makes the tiles above refill from the top.
    /// </summary>
    public void TimedObjectHitBottom()
    {
        if(tile_type.TileType == DBTypes.TILES.eTileType.TIMED)
        {
            if(nuke_countdown == 1 || grid_index_row == GKSJewelsPanel.rows - 1)
            {
                PlayDust();
                infectionLevel = 0;
                RemoveFromBoard();

                if (grid_index_row == GKSJewelsPanel.rows - 1)
                {
                    SOLDEZATATEBASE.Instance.exploding_nukes_enemy++;
                }
                else
                {
                    SOLDEZATATEBASE.Instance.exploding_nukes_hero++;
                    GKSBOARDSTATE.force_redo_move_tiles_up = true;//-so bomb tiles fall from the top
                }
            }
        }
    }

    /// <summary>
    /// Counts a timed tile down once per turn. A tile that reaches 1, or already sits on the bottom
    /// row, explodes through TimedObjectHitBottom instead.
    /// </summary>
    void AdjustNukeValue()
    {
        if(tile_type != null && tile_type.TileType == DBTypes.TILES.eTileType.TIMED && _last_updated_turn != GKSLevel.RemainingMoves)
        {
            _last_updated_turn = GKSLevel.RemainingMoves;
            if(nuke_countdown > 1 && grid_index_row < GKSJewelsPanel.rows - 1)
            {
                SetNukeValue(nuke_countdown - 1);
                // Pulsing starts when 2 or fewer turns remain.
                nuke_animator.SetBool("pulse", nuke_countdown < 3);
                nuke_animator.SetInteger("turns", nuke_countdown);
            }
            else
            {
                TimedObjectHitBottom();
            }
        }
    }

    public void SetNukeValue(int value)
    {
        nuke_countdown = value;
        nuke_timer_text.text = value.ToString();
    }

    public void SelectTile(DBTypes.TILES tile_type)
    {
        if(tile_type == null)
        {
            Debug.LogError("Setting tile type to null!");
            return;
        }

        switch (tile_type.ID)
        {
            case "EMPTY":
                tile_icon.enabled = false;
                tile_bg.enabled = false;
                break;
            case "SOLID":
            case "SOFTROCK":
                tile_icon.enabled = false;
                break;
            default:
                tile_icon.enabled = true;
                tile_bg.enabled = true;
                icon_animator.Play(tile_type.ID);

                RectTransform grid_anim_size = gkstile_anim.GetComponent<RectTransform>();
                switch (tile_type.ID)
                {
                    case "AREA_BLAST":
                        grid_anim_size.sizeDelta = new Vector2(-19f, -12f);
                        break;
                    case "ROW_BLAST":
                    case "COL_BLAST":
                        grid_anim_size.sizeDelta = new Vector2(-5f, -5f);
                        break;
                    default:
                        grid_anim_size.sizeDelta = new Vector2(-8f, -8f);
                        break;
                }
                break;
        }

        SetTileBG();
    }

    public void ClearInfection()
    {
        current_alpha = 1f;
        infectionLevel = 0;
        infection_type = DBTypes.ENEMIES.eSpecialAttacks.NONE;
    }

    public void DestroyMonsterOverlay()
    {
        switch (InfectionType)
        {
            case DBTypes.ENEMIES.eSpecialAttacks.SLIME:
                ClearInfection();
                destroyMonster();
                Refresh();
                break;
            case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
                ClearInfection();
                fire_tile.DestroyTile();
                GKSAudioManager.StopAudio(eGKSAudioChannels.LoopingFX);
                GKSAudioManager.PlayAudio(eGKSAudioChannels.GeneralEffects, explosion_small_audio, Inventory.SFXVolume, -1f, true);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the visuals from tile_type and infection. Unselect is called first so any leftover
    /// highlight state is reset.
    /// </summary>
    private void SetTileBG()
    {
        //revert back any removed highlights
        Unselect();

        //show the ice background next to the icon for both and ice and/or infected types
        tile_ice.gameObject.SetActive(infectionLevel > 0 && InfectionType == DBTypes.ENEMIES.eSpecialAttacks.ICE);
        tile_bg.enabled = isSpecial || isObstacle;
        if (isSpecial)
        {
            Animator bg_anim = tile_bg.GetComponent<Animator>();
            if (null == bg_anim)
            {
                // The background animator is added only once, the first time a special tile shows
                // here. Later calls reuse it.
                bg_anim = tile_bg.gameObject.AddComponent<Animator>();
                bg_anim.runtimeAnimatorController = special_bkg_anim;
                tile_bg.sprite = specialBkg;
            }
        }
        else
        {
            nuke_timer_text.gameObject.SetActive(tile_type == DB.TILES.NUKE);//-nuke
            if (tile_type == DB.TILES.NUKE)
            {
                nuke_timer_text.text = nuke_countdown.ToString();
            }

            if (tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE)
            {
                //solid and soft rock are both being handled by the same method now
                if (tile_type == DB.TILES.SOLID)
                {
                    tile_bg.sprite = granite_block_tile;
                }
                else if (tile_type == DB.TILES.SOFTROCK)
                {
                    // Soft rock needs infectionLevel between 1 and 3 here, because the sprite
                    // array is indexed by level minus one.
                    tile_bg.sprite = soft_rock_sprites[infectionLevel - 1];
                }

                tile_icon.enabled = false;
                tile_bg.enabled = true;
            }
        }

        if (isInfected)
        {
            switch (InfectionType)
            {
                case DBTypes.ENEMIES.eSpecialAttacks.SLIME:
                    if (false == slime_monster.activeSelf)
                    {
                        spawnSlime();
                    }
                    break;
                case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
                    if (null == fire_tile)
                    {
                        spawnFire();
                    }
                    break;
                case DBTypes.ENEMIES.eSpecialAttacks.ICE:
                    tile_ice_overlay.sprite = ice_sprites[infectionLevel - 1];
                    break;
            }
        }
    }

    public void PlayTileAnimation(string tile_id)
    {
        if(tile_type.ID == tile_id && false == isSelected)
        {
            icon_animator.Play(tile_id, 0, 0f);
        }
    }

    //ONLY SELECTED TILES HAVE '_HL' after the name of the animation state
    //ex: BLUE -> BLUE_HL
    //Different states must have a transition to select/deselect the tile
    public void Select()
    {
        icon_animator.Play(tile_type.ID + "_HL");
        isSelected = true;
        ValidateSelectedAnimator();
    }

    public void ValidateSelectedAnimator()
    {
        if(gkstile_anim.GetBool("Selected") != isSelected)
        {
            gkstile_anim.SetBool("Selected", isSelected);
        }
    }

    public void Unselect()
    {
        clue_counter = 0;
        isSelected = false;

        // Tile types with no animator index skip the state reset.
        if (GKSExtensionFunctions.TileIndex(tile_type) >= 0)
        {
            icon_animator.Play(tile_type.ID);
        }

        speed_lines.transform.SetParent(speed_lines_parent.transform, true);
        speed_lines.SetActive(false);
        ValidateSelectedAnimator();
    }

    public void ShowSpeedLines(GKSTile connectTo = null, float alpha = 1f)
    {
        if (null == connectTo)
        {
            speed_lines.SetActive(false);
            speed_lines.transform.parent = speed_lines_parent.transform;
            return;
        }

        RawImage lines_ref = speed_lines.GetComponent<RawImage>();
        Color lines_color = lines_ref.color;
        lines_color.a = alpha;
        lines_ref.color = lines_color;

        speed_lines.SetActive(true);
        // The speed lines are moved under the panel so they can reach the neighbour. The angle
        // steps in 45 degree turns, clockwise from east.
        speed_lines.transform.SetParent(GKSJewelsPanel.Instance.speed_lines_parent, true);

        if (tileAfter == connectTo)
        {
            speed_lines.transform.localEulerAngles = Vector3.zero;
        }

        if (tileBelowRight == connectTo)
        {
            speed_lines.transform.localEulerAngles = new Vector3(0, 0, -45);
        }

        if (tileBelow == connectTo)
        {
            speed_lines.transform.localEulerAngles = new Vector3(0, 0, -90);
        }

        if (tileBelowLeft == connectTo)
        {
            speed_lines.transform.localEulerAngles = new Vector3(0, 0, -135);
        }

        if (tileBefore == connectTo)
        {
            speed_lines.transform.localEulerAngles = new Vector3(0, 0, -180);
        }

        if (tileAboveLeft == connectTo)
        {
            speed_lines.transform.localEulerAngles = new Vector3(0, 0, -225);
        }

        if (tileAbove == connectTo)
        {
            speed_lines.transform.localEulerAngles = new Vector3(0, 0, -270);
        }

        if (tileAboveRight == connectTo)
        {
            speed_lines.transform.localEulerAngles = new Vector3(0, 0, -315);
        }
    }

    public void SetTileGridPosition(int gridPosX, int gridPosY)
    {
        grid_index_col = gridPosX;
        grid_index_row = gridPosY;
        name = string.Format("Tile_{0}_{1}", gridPosX, gridPosY);
    }

    public override string ToString()
    {
        return name + ": " + tile_type.ID + " (" + grid_index_col + "," + grid_index_row + ")";
    }

    public void Refresh()
    {
        SelectTile(tile_type);
    }

    public void reset()
    {
        isSelected = false;
        ValidateSelectedAnimator();
        tile_type = DB.TILES.EMPTY;
        ClearInfection();
        speed_lines.SetActive(false);
        Refresh();
    }

    public void PlayDust()
    {
        GameObject o = Instantiate(dust_animation_prefab) as GameObject;
        o.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
        o.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
        o.transform.position = transform.position;
        o.transform.SetParent(GKSJewelsPanel.Instance.transform, true);
        GKSAudioManager.PlayAudio(eGKSAudioChannels.SecondaryEffects, dropped_down, Inventory.SFXVolume, -1f, true);
    }

    public void PlayExplosion()
    {
        GameObject o = Instantiate(explosion_prefab) as GameObject;
        o.transform.SetParent(transform.parent, true);
        o.GetComponent<RectTransform>().sizeDelta = new Vector2(153, 185);
        o.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition + new Vector2(38, -46);//-place animation with decent looking offset
        o.transform.SetParent(GKSJewelsPanel.Instance.transform, true);

        if(tile_type == DB.TILES.AREA_BLAST)
        {
            GKSAudioManager.PlayAudio(eGKSAudioChannels.LouderExplosions, explosion_bomb_audio, Inventory.SFXVolume, -1f, true);
        }
        else
        {
            GKSAudioManager.PlayAudio(eGKSAudioChannels.Explosions, explosion_small_audio, Inventory.SFXVolume, -1f, true);
        }
    }

    /// <summary>
    /// The stage defaults to 3. STONE also turns the tile into soft rock. Refresh runs only when
    /// the infection is not NONE.
    /// </summary>
    public void BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks infection, int stage = 3)
    {
        infectionLevel = stage;
        infection_type = infection;

        switch (infection)
        {
            case DBTypes.ENEMIES.eSpecialAttacks.SLIME:
                spawnSlime();
                break;

            case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
                spawnFire();
                break;

            case DBTypes.ENEMIES.eSpecialAttacks.ICE:
                infectionLevel = stage;
                break;
            case DBTypes.ENEMIES.eSpecialAttacks.STONE:
                tile_type = DB.TILES.SOFTROCK;
                break;
            //-not supported
            default:
                infection_type = infection;
                break;
        }

        if (InfectionType != DBTypes.ENEMIES.eSpecialAttacks.NONE)
        {
            Refresh();
        }
    }

    public void spawnSlime(string animation_name = "SlimeMonsterGrow")
    {
        tile_bg.sprite = normal_block_tile; //-fire and slime use normal block tile
        slime_monster.SetActive(true);
        slime_monster_splat.SetActive(true);
        slimer_animator.Play(animation_name);
        GKSAudioLoader.Instance.Play(blob_spawning, 0);
    }

    public void spawnFire()
    {
        fire_tile = Instantiate(Resources.Load<UIFireTile>("Prefabs/FireTileOverlay")) as UIFireTile;
        fire_tile.parent_tile = this;
        fire_tile.transform.SetParent(transform);
        // The pivot is top-left, so the overlay centre sits at half the width and minus half the
        // height. A 100x120 tile gives (50,-60).
        fire_tile.transform.localPosition = new Vector3(rectTransform.sizeDelta.x / 2f, rectTransform.sizeDelta.y / -2f);//-the pivot is top left, so we need an x/y aligned from top/left, requires negation on y
        fire_tile.ActivateTile(true);
        fire_tile.SetFlameLevel(infectionLevel);
        fire_tile.last_updated = -1;
        var add_audio_ref = GKSAudioLoader.Instance.GetSelectedTrack(fire_burning);
        GKSAudioManager.PlayAudio(eGKSAudioChannels.LoopingFX, add_audio_ref, Inventory.SFXVolume, -1f, true);
    }

    public void destroyMonster()
    {
        slimer_splat_animator.Play("SlimerExplode", 0, 0f);
        slime_monster.SetActive(false);
        // SendMessage is used because SetTileBG is private, and it redraws the background once the
        // slime is gone.
        SendMessage("SetTileBG");
        Invoke("HideSlimer", 0.5f);
    }

    void HideSlimer()
    {
        slime_monster_splat.SetActive(false);
    }

    public void breakInfectedTile()
    {
        switch (InfectionType)
        {
            case DBTypes.ENEMIES.eSpecialAttacks.ICE:
            case DBTypes.ENEMIES.eSpecialAttacks.STONE:
                if (infectionLevel > 0)
                {
                    decreaseInfectionLevel();
                }
                // The last level's hit spawns its shards and clears the infection itself.
                if (isInfected)
                {
                    SpawnShards(InfectionType);
                }
                break;
        }
    }

    void SpawnShards(DBTypes.ENEMIES.eSpecialAttacks shard_element)
    {
        var shards = InfectionType == DBTypes.ENEMIES.eSpecialAttacks.ICE ? breaking_ice_animation : breaking_rock_animation;
        GameObject o = Instantiate(shards) as GameObject;
        o.GetComponent<RectTransform>().pivot = new Vector2(0.0f, 0.0f);
        o.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;

        o.transform.position = transform.position;
        o.transform.localScale *= 1.25f;
        o.transform.SetParent(GameObject.Find("GridSection").transform, true);//-move this behind other tiles

        switch (shard_element)
        {
            case DBTypes.ENEMIES.eSpecialAttacks.ICE:
                GKSAudioLoader.Instance.Play((infectionLevel > 0) ? ice_crack_sound : ice_break_sound, 0);
                break;
            case DBTypes.ENEMIES.eSpecialAttacks.STONE:
                GKSAudioLoader.Instance.Play((infectionLevel > 0) ? softrock_crack_sound : softrock_break_sound, 0);
                break;
        }
    }

    public void RemoveFromBoard()
    {
        tile_type = DB.TILES.EMPTY;
        SelectTile(DB.TILES.EMPTY);//-no silent assumptions about empty animations... do this manually on the tile
        // The emptied tile is kept in emptyTiles and its grid slot is set to null. Neighbour
        // lookups then see a hole, which the gravity and diagonal fall checks depend on.
        GKSJewelsPanel.emptyTiles.Add(this);//-store tiles being removed in a list
        GKSJewelsPanel.grid[grid_index_col, grid_index_row] = null;//-remove from 2d grid

        //reset the special tile as well for recycling
        if(null != special_effect)
        {
            UITileSpecialEffectManager.Repool(special_effect);
        }
    }

    /// <summary>
    /// Only one decrement is applied per turn, keyed on RemainingMoves, so several hits in one move
    /// take away only one level. This shares _last_updated_turn with the nuke countdown.
    /// </summary>
    public void decreaseInfectionLevel()
    {
        if(_last_updated_turn == GKSLevel.RemainingMoves)
        {
            return;
        }

        _last_updated_turn = GKSLevel.RemainingMoves;
        infectionLevel--;

        if (infectionLevel <= 0)
        {
            infectionLevel = 0;
            //fire has particle effect, get rid of it
            switch (InfectionType)
            {
                case DBTypes.ENEMIES.eSpecialAttacks.STONE:
                    // The board slot is cleared before shards spawn. SpawnShards picks ice or rock
                    // sprites from InfectionType, which is still set at this point, so
                    // ClearInfection has to come after it.
                    RemoveFromBoard();
                    SpawnShards(DBTypes.ENEMIES.eSpecialAttacks.STONE);
                    ClearInfection();
                    break;
                case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
                    // The overlay is moved to the parent before the tile is emptied, so its final
                    // flame and shard animation can finish on its own.
                    fire_tile.transform.SetParent(transform.parent);//-break the shards free of this overlay
                    fire_tile.SetFlameLevel(infectionLevel);
                    RemoveFromBoard();
                    ClearInfection();
                    break;
                default:
                    if(InfectionType == DBTypes.ENEMIES.eSpecialAttacks.ICE)
                    {
                        SpawnShards(DBTypes.ENEMIES.eSpecialAttacks.ICE);
                        ClearInfection();
                        Refresh();
                    }
                    break;
            }
        }
        else
        {
            switch (InfectionType)
            {
                case DBTypes.ENEMIES.eSpecialAttacks.STONE:
                    tile_bg.sprite = soft_rock_sprites[infectionLevel - 1];
                    break;
                case DBTypes.ENEMIES.eSpecialAttacks.ICE:
                    // Sprite arrays are indexed by level minus one, so levels 1 to 3 map to
                    // entries 0 to 2.
                    tile_ice.gameObject.SetActive(infectionLevel > 0);
                    tile_ice_overlay.sprite = ice_sprites[infectionLevel - 1];
                    PlayIceBlockHitAudio();
                    break;
                case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
                    fire_tile.SetFlameLevel(infectionLevel);
                    break;
            }
        }
    }
    
    public bool ApplyGravity()
    {
        bool ready = true;

        //obstacles are immovable, but if they were spawned on top of another tile, this allows for proper removal
        if (tile_type.TileType != DBTypes.TILES.eTileType.OBSTACTLE && tile_type != DB.TILES.EMPTY)
        {
            if (fallDelay > 0)
            {
                fallDelay -= Time.deltaTime;
            }
            else
            {
                Vector2 end_position = GKSJewelsPanel.getPositionOfGridLocation(grid_index_col, grid_index_row);
                // Speed is per column, so tiles in one stack fall together. The step is scaled by
                // frame time: 0.02s at 500 gives a 10-unit move.
                float decrement = Time.deltaTime * GKSBOARDSTATE.Instance.speedForEachStack[grid_index_col];

                // Every axis must report done before the tile is ready. Each move runs every
                // frame, so a tile can slide sideways and drop in the same frame.
                ready = DropDownTo(end_position, decrement);
                if (!MoveLeftTo(end_position, decrement))
                {
                    ready = false;
                }
                if (!MoveRightTo(end_position, decrement))
                {
                    ready = false;
                }
            }
        }
        // isLocked marks a settled tile. DropDownTo and checkForDiagonalFall read it, so setting
        // it here keeps bounce and dust to the first landing only.
        isLocked = ready;
        return ready;
    }

    public bool DropDownTo(Vector2 destination, float decrement)
    {
        bool ready = true;

        if (rectTransform.anchoredPosition.y - decrement > destination.y)
        {
            // Rows with a pending colDelay hold their tiles in place, but the tile still reports
            // not ready. A negative row skips the delay lookup, which would otherwise index out of
            // range, and moves on as in MoveLeftTo and MoveRightTo.
            if(grid_index_row < 0 || GKSBOARDSTATE.Instance.colDelay[grid_index_row] <= 0)
            {
                float next_posy = rectTransform.anchoredPosition.y - decrement;
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, next_posy);
            }
            ready = false;
        }

        //set the exact position once at the bottom and create a bouncing effect only in the first collision
        else if (rectTransform.anchoredPosition.y < destination.y)
        {
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, destination.y);
        }
        else if (rectTransform.anchoredPosition.y - decrement < destination.y)
        {
            if (rectTransform.anchoredPosition.y > destination.y && !isLocked)
            {
                if (!checkForDiagonalFall(grid_index_col, grid_index_row))
                {
                    rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, destination.y);
                    isLocked = true;

                    //trigger screen shake when hitting bottom
                    GKSBOARDSTATE.Instance.shake = 1f;

                    //don't play dust at the bottom of the grid
                    if (grid_index_row < GKSJewelsPanel.rows - 1)
                    {
                        PlayDust();
                    }
                }
                else
                {
                    // The grid changed under the falling tiles, so the board has to run the
                    // move-up pass again before it settles.
                    GKSBOARDSTATE.force_redo_move_tiles_up = true;
                    ready = false;
                }
            }
        }

        return ready;
    }

    public bool MoveLeftTo(Vector2 destination, float decrement)
    {
        bool ready = true;

        float tentative_posx = rectTransform.anchoredPosition.x - decrement;
        float current_posx = rectTransform.anchoredPosition.x;
        float current_posy = rectTransform.anchoredPosition.y;

        //-in case the decement is too big, it can be off to the sides, counter this with a recalculation
        if (tentative_posx < destination.x && current_posx > destination.x)
        {
            rectTransform.anchoredPosition = new Vector2(destination.x, current_posy);
            GKSBOARDSTATE.Instance.shake = 1f;
            return true;
        }

        if (tentative_posx > destination.x)
        {
            if (grid_index_row >= 0)
            {
                if (GKSBOARDSTATE.Instance.colDelay[grid_index_row] <= 0)
                {
                    rectTransform.anchoredPosition = new Vector2(tentative_posx, current_posy);
                }
            }
            else
            {
                rectTransform.anchoredPosition = new Vector2(tentative_posx, current_posy);
            }
            ready = false;
        }

        return ready;
    }

    public bool MoveRightTo(Vector2 destination, float decrement)
    {
        bool ready = true;

        if (rectTransform.anchoredPosition.x + decrement < destination.x)
        {
            float tentative_posx = rectTransform.anchoredPosition.x + decrement;
            if (grid_index_row >= 0)
            {
                if (GKSBOARDSTATE.Instance.colDelay[grid_index_row] <= 0)
                {
                    rectTransform.anchoredPosition = new Vector2(tentative_posx, rectTransform.anchoredPosition.y);
                }
            }
            else
            {
                rectTransform.anchoredPosition = new Vector2(tentative_posx, rectTransform.anchoredPosition.y);
            }
            ready = false;
        }
        else if (rectTransform.anchoredPosition.x + decrement > destination.x)
        {
            if (rectTransform.anchoredPosition.x < destination.x)
            {
                rectTransform.anchoredPosition = new Vector2(destination.x, rectTransform.anchoredPosition.y);
                GKSBOARDSTATE.Instance.shake = 1f;
            }
        }

        return ready;
    }

    /// <summary>
    /// Pushes the column segment above (col,row) up one slot at a time by swapping, stopping at an
    /// empty slot or an obstacle. Used after a diagonal fall so the tiles above this slot move up
    /// behind it.
    /// </summary>
    private void RawMoveUp(int col, int row)
    {
        //shift the tiles above up by one slot until an empty slot or obstacle is reached
        while (--row >= 0)
        {
            GKSTile above = GKSJewelsPanel.grid[col, row];
            if (null == above || above.tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE)
            {
                return;
            }
            GKSJewelsPanel.swapTilePositions(col, row + 1, col, row);
        }
    }

    /// <summary>
    /// A tile slides diagonally only when the slot below-left or below-right is empty and the side
    /// neighbour on that side is solid, so nothing could fall into that hole from straight above.
    /// Left is tried before right. The bottom row and locked tiles never slide unless override_lock
    /// is set.
    /// </summary>
    public bool checkForDiagonalFall(int col, int row, bool override_lock = false)
    {
        if (row >= GKSJewelsPanel.rows - 1 || (isLocked && !override_lock))
        {
            return false;
        }

        //swap with bottom tiles if spaces are empty
        if (null == tileBelowLeft && col > 0 && null != tileBefore && tileBefore.isSolid)
        {
            // Moves this tile into the empty lower-left slot, then shifts the column above up to
            // refill the slot it left.
            GKSJewelsPanel.swapTilePositions(col, row, col - 1, row + 1);
            RawMoveUp(col, row);
            return true;
        }

        if (null == tileBelowRight&& col < GKSJewelsPanel.cols - 1 && null != tileAfter && tileAfter.isSolid)
        {
            GKSJewelsPanel.swapTilePositions(col, row, col + 1, row + 1);
            RawMoveUp(col, row);
            return true;
        }

        return false;
    }

    public List<GKSTile> SurroundingTiles()
    {
        List<GKSTile> states = new List<GKSTile>();
        if (null != tileAboveLeft && !tileAboveLeft.isSolid)
            states.Add(tileAboveLeft);
        
        if (null != tileAbove && !tileAbove.isSolid)
            states.Add(tileAbove);
        
        if (null != tileAboveRight && !tileAboveRight.isSolid)
            states.Add(tileAboveRight);
        
        if (null != tileBefore && !tileBefore.isSolid)
            states.Add(tileBefore);
        
        if (null != tileAfter && !tileAfter.isSolid)
            states.Add(tileAfter);
        
        if (null != tileBelowLeft && !tileBelowLeft.isSolid)
            states.Add(tileBelowLeft);
        
        if (null != tileBelow && !tileBelow.isSolid)
            states.Add(tileBelow);
        
        if (null != tileBelowRight && !tileBelowRight.isSolid)
            states.Add(tileBelowRight);
        
        return states;
    }

    /// <summary>
    /// Returns the neighbour that is in the list and has the smallest clue_counter from 1 to 8.
    /// Counters of zero or 9 and above are skipped, and null is returned if none match.
    /// </summary>
    public GKSTile LowestSurroundingClue(List<GKSTile> list)
    {
        int lowest = 9;
        GKSTile tile = null;
        GKSTile[] three_by_three = { tileAboveLeft, tileAbove, tileAboveRight, tileBefore, tileAfter, tileBelowLeft, tileBelow, tileBelowRight };
        for(int i = 0, cnt = three_by_three.Length; i < cnt; i++)
        {
            if(null != three_by_three[i] && list.Contains(three_by_three[i]) &&
                three_by_three[i].clue_counter > 0 && three_by_three[i].clue_counter < lowest)
            {
                tile = three_by_three[i];
                lowest = tile.clue_counter;
            }
        }
        return tile;
    }

    public void PlayIceBlockHitAudio()
    {
        GKSAudioManager.PlayAudio(eGKSAudioChannels.SecondaryEffects, break_ice_audio, Inventory.SFXVolume, -1f, true);
    }
    public void OnPulseAnimDone(RectTransform health_bar)
    {
    }

    void OnMouseDown()
    {
        GKSBOARDSTATE.Instance.touching = true;
        GKSBOARDSTATE.Instance.OnPointerDown(this);
    }

    void OnMouseEnter()
    {
        GKSBOARDSTATE.Instance.OnPointerEnter(this);
    }
}
