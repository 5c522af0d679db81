/*
 * Represents one cell of the level editor board. It stores the cell's tile type and its infection
 * kind and level, and drives the images and animators that show them. A click on the cell is
 * forwarded to GKSTileEditorManager.UpdateTile, which then changes tile_type or calls
 * BecomeInfected. SelectTile sets the icon for a type, and SetTileBG then picks the background,
 * nuke timer and ice sprites from the type and infectionLevel. BecomeInfected and
 * DestroyMonsterOverlay change the infection state, spawn or remove the slime and fire overlays,
 * and redraw through Refresh.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GKSTileEditor : MonoBehaviour {

    // Editor state
    [NonSerialized]
    public bool isLocked = true;
    /// <summary>
    /// Serves as the stage of the current state: soft rock levels 1 to 4 from the manager's Shift
    /// cycle and ice levels 3 down to 1 from its Z cycle. Both sprite lookups index their arrays
    /// with infectionLevel - 1, so it must be at least 1 while such a tile is drawn.
    /// </summary>
    [NonSerialized]
    public int infectionLevel = 0;
    /// <summary>
    /// Turns shown on a NUKE tile's timer text; LoadFromLayout sets it to 5 when the layout gives
    /// none.
    /// </summary>
    [NonSerialized]
    public int nuke_countdown = 0;
    //Grid state

    [NonSerialized]
    public int grid_index_row;
    [NonSerialized]
    public int grid_index_col;

    [NonSerialized]
    public bool _infected;
    [NonSerialized]
    public bool isSelected;
    [NonSerialized]
    public bool isFalling = false;
    public Image tile_bg;
    public Image tile_icon;
    public Image tile_ice;
    public Image tile_ice_overlay;

    public Animator slimer_animator;
    public Animator slimer_splat_animator;
    public Animator gkstile_anim;
    public Animator icon_group_animator;
    public Animator icon_animator;
    public Animator icon_highlight_animator;
    public Animator nuke_animator;
    public RectTransform rectTransform;

    [NonSerialized]
    public float   fallDelay = 0f;
    [NonSerialized]
    public float   destroyDelay = 0f;

    public GameObject slime_monster;
    public GameObject slime_monster_splat;
    public GameObject explosion_prefab;
    public GameObject dust_animation_prefab;
    public GameObject breaking_ice_animation;
    public GameObject breaking_rock_animation;
    public GameObject Sparkle;
    public GameObject speed_lines;
    public GameObject speed_lines_parent;

    public UnityEngine.UI.Text nuke_timer_text;

    public Sprite normal_block_tile;
    public Sprite granite_block_tile;
    public Sprite specialBkg;
    public Sprite[] soft_rock_sprites;
    public Sprite[] ice_sprites;

    /// <summary>
    /// Reference into the DB.TILES table; the equality checks in this class and in the manager
    /// compare these references.
    /// </summary>
    public DBTypes.TILES tile_type;
    private GameObject _go;
    /// <summary>
    /// NONE when uninfected; only BecomeInfected and DestroyMonsterOverlay write it.
    /// </summary>
    private DBTypes.ENEMIES.eSpecialAttacks infection_type;

    /// <summary>
    /// Overlay created by spawnFire; it stays null until a fire infection has been applied.
    /// </summary>
    [NonSerialized]
    public UIFireTile fire_tile;

    // Properties
    public bool isInfected
    {
        get { return (infection_type != DBTypes.ENEMIES.eSpecialAttacks.NONE); }
    }

    public bool isSpecial
    {

        get { return tile_type == null ? false : tile_type.TileType == DBTypes.TILES.eTileType.SPECIAL; }
    }

    public bool isObstacle
    {
        get { return tile_type == null ? false : tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE; }
    }

    public bool isSelectable
    {
        get {
            // Any infection level, a solid or infected state, or an EMPTY, TIMED or COLLECTABLE
            // type blocks selection. Unlike isSpecial, this reads tile_type.TileType directly, so
            // tile_type must be assigned first.
            bool b = (infectionLevel > 0 || isSolid || isInfected || tile_type.TileType == DBTypes.TILES.eTileType.EMPTY || tile_type.TileType == DBTypes.TILES.eTileType.TIMED || tile_type.TileType == DBTypes.TILES.eTileType.COLLECTABLE );
            return !b;
        }
    }

    public bool isSolid
    {
        get
        {

            // Ice is the only infection that makes a tile solid; otherwise only obstacle types are
            // solid.
            return infection_type == DBTypes.ENEMIES.eSpecialAttacks.ICE || tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE;

        }
    }

    public bool canMove
    {
        // EMPTY is matched by reference to the DB.TILES.EMPTY entry rather than by its TileType.
        get { return !(infectionLevel > 0 || isSolid || isInfected || tile_type == DB.TILES.EMPTY);  }
    }

    public GameObject GridGO
    {
        get {
            if (null == _go)
            {
                _go = this.gameObject;
            }
            return _go;
            }
    }

    public DBTypes.ENEMIES.eSpecialAttacks InfectionType
    {
        get { return infection_type; }
    }


    private void OnMouseDown()
    {
        // UpdateTile takes (row, col) while the manager's GetTileAt takes (col, row); this call
        // passes row first.
        GKSTileEditorManager.Instance.UpdateTile(this.grid_index_row, this.grid_index_col); 
    }

    public override string ToString()
    {
        // A tile at column 2, row 5 holding FIRE reads "Tile_2_5: FIRE (2,5)".
        return this.name + ": " + tile_type.ID + " ("+this.grid_index_col+","+this.grid_index_row+")";
    }

    public void SetNukeValue(int value)
    {
        nuke_countdown = value;
        nuke_timer_text.text = value.ToString();
    }

    public void SetTileGridPosition(int gridPosX, int gridPosY)
    {
        grid_index_col = gridPosX;
        grid_index_row = gridPosY;
        this.name = string.Format("Tile_{0}_{1}", gridPosX, gridPosY);
    }

    #region Tile Editor Functions
    /// <summary>
    /// Redraws from the current tile_type and infection fields; BecomeInfected and the slime branch
    /// of DestroyMonsterOverlay depend on it after changing state.
    /// </summary>
    public void Refresh()
    {
        SelectTile(tile_type);
        SetTileBG();
    }

    /// <summary>
    /// Shows the passed type without storing it, so callers assign tile_type themselves.
    /// </summary>
    public void SelectTile(DBTypes.TILES tile_type)
    {
        if (tile_type == null) return;
        // EMPTY hides the whole tile, and the two rock types keep only the background. Every other
        // ID shows the icon and plays the icon animator state whose name equals the ID.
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
                RectTransform rt = gkstile_anim.GetComponent<RectTransform>();

                // Size is relative to the icon's anchors, so these negative values inset it; area
                // blasts get the deepest inset.
                switch (tile_type.ID)
                {
                    case "AREA_BLAST":
                        rt.sizeDelta = new Vector2(-19, -12);
                        break;
                    case "COL_BLAST":
                    case "ROW_BLAST":
                        rt.sizeDelta = new Vector2(-5, -5);
                        break;
                    default:
                        rt.sizeDelta = new Vector2(-8, -8);
                        break;
                }
                break;
        }
        SetTileBG();

    }

    private void SetTileBG()
    {

        // The ice layer shows only for an ICE infection with a level above zero.
        tile_ice.gameObject.SetActive((infectionLevel > 0 && infection_type == DBTypes.ENEMIES.eSpecialAttacks.ICE));

        tile_bg.enabled = (isSpecial || isObstacle);

        if (isSpecial == true)
        {
            tile_bg.sprite = specialBkg;
        }
        else
        {
            // The nuke timer is visible only on NUKE tiles.
            nuke_timer_text.gameObject.SetActive(tile_type == DB.TILES.NUKE);
            if (tile_type == DB.TILES.NUKE)
            {
                nuke_timer_text.text = nuke_countdown.ToString();
            }

            if (tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE)
            {
                if (tile_type == DB.TILES.SOLID)
                    tile_bg.sprite = granite_block_tile;

                // The crack sprite follows the level; for example, infectionLevel 4 uses
                // soft_rock_sprites[3].
                if (tile_type == DB.TILES.SOFTROCK)
                    tile_bg.sprite = soft_rock_sprites[infectionLevel - 1];

                tile_icon.enabled = false;
                tile_bg.enabled = true;
            }
        }

        // Only ICE has an overlay sprite here; slime uses the slime objects and fire uses
        // fire_tile.
        if (isInfected) {
            switch (InfectionType)
            {
               
                case DBTypes.ENEMIES.eSpecialAttacks.ICE:
                    tile_ice_overlay.sprite = ice_sprites[infectionLevel - 1];
                    break;
            }
        }


    }

    /// <summary>
    /// Only slime and fire have an overlay: they clear the level and the infection type, and ice
    /// and stone are left as they are. Fire needs fire_tile to have been spawned.
    /// </summary>
    public void DestroyMonsterOverlay()
    {
        switch (InfectionType)
        {
            case DBTypes.ENEMIES.eSpecialAttacks.SLIME:
                infectionLevel = 0;
                infection_type = DBTypes.ENEMIES.eSpecialAttacks.NONE;
                // The state is cleared before destroyMonster so that the SetTileBG it triggers
                // already sees no infection.
                destroyMonster();
                Refresh();
                break;
            case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
                infectionLevel = 0;
                infection_type = DBTypes.ENEMIES.eSpecialAttacks.NONE;
                fire_tile.DestroyTile();
                break;
        }
    }

    /// <summary>
    /// Plays the splat animation from its start (layer 0, time 0), then hides the slime and splat
    /// objects.
    /// </summary>
    public void destroyMonster()
    {
        // Start animation on monster
        slimer_splat_animator.Play("SlimerExplode", 0, 0);

        // Disable Monster Overlay
        slime_monster.SetActive(false);
        // SendMessage reaches private methods on the object's components, which is how the private
        // SetTileBG is called here.
        this.SendMessage("SetTileBG");

        // Disable Slime Splat Overlay
        slime_monster_splat.SetActive(false);
    }

    /// <summary>
    /// Level and type are stored before the switch because spawnFire reads infectionLevel and
    /// Refresh reads both. STONE turns the tile itself into SOFTROCK, so a stage of 4 gives the
    /// strongest rock sprite. NONE falls to default, leaving the tile uninfected but with its level
    /// set to stage.
    /// </summary>
    public void BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks infection, int stage = 3)
    {
        infectionLevel = stage;
        infection_type = infection;
        switch (infection)
        {

            case DBTypes.ENEMIES.eSpecialAttacks.SLIME:
                spawnSlime("SlimeMonsterGrow");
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
            default:
                infection_type = infection;
                break;
        }

        this.Refresh();
    }

    public void spawnSlime(string animation_name= "SlimeMonsterGrow") {
        // Resets the background to the plain block before the slime appears.
        tile_bg.sprite = normal_block_tile;

        slime_monster.SetActive(true);
        slime_monster_splat.SetActive(true);    


        // Animate slime
        slimer_animator.Play(animation_name);
    }

    public void spawnFire()
    {
        // A fire spawned again replaces the overlay it had.
        if (null != fire_tile) fire_tile.DestroyTile();
        // Loads the overlay prefab from Resources on every call and parents it under this tile.
        fire_tile = (UIFireTile)Instantiate(Resources.Load<UIFireTile>("Prefabs/FireTileOverlay"));

        fire_tile.transform.SetParent(this.transform);
        // Places the overlay half a tile right and down from this tile's pivot, the same offset
        // the manager gives the tile's collider.
        fire_tile.transform.localPosition = new Vector3(this.rectTransform.sizeDelta.x / 2f, this.rectTransform.sizeDelta.y / -2f);

        fire_tile.ActivateTile(true);
        // Takes the flame level from the infectionLevel that BecomeInfected has just stored.
        fire_tile.SetFlameLevel(infectionLevel);
        fire_tile.last_updated = -1;
    }
    #endregion
}
