/*
 * Runs the editor board. It builds a grid of GKSTileEditor cells and changes a clicked cell
 * according to the key held down. It also moves layouts in as GKSLevelData and out as
 * tab-separated clipboard text. Update records the held key each frame, and a cell's click calls
 * UpdateTile, which cycles that cell through one of four palettes or through slime and ice stages.
 * The static grid, indexed [column, row], is shared by every method, so GenerateGrid must allocate
 * it before tiles are generated or read.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class GKSTileEditorManager : MonoBehaviour
{

    /// <summary>
    /// Exactly one state holds at a time; Update picks it by priority.
    /// </summary>
    public enum KeyState
    { NONE, SHIFT, CONTROL, C, Z };

    public KeyState keyState;

    static private GKSTileEditorManager _instance;

    public GKSTileEditor tile_prefab;
    public Slider levelSlider;
    public Text levelText;

    /// <summary>
    /// Array order is the cycling order in UpdateTile. A tile from another category enters each
    /// palette at its first entry, except this normal palette, which it enters at its second.
    /// </summary>
    public DBTypes.TILES[] normal_tiles = { DB.TILES["FIRE"], DB.TILES["ICE"], DB.TILES["POISON"],  DB.TILES["LIGHTNING"],  DB.TILES["SHIELD"], DB.TILES["HEALTH"] };
    public DBTypes.TILES[] solid_tiles = { DB.TILES.SOLID, DB.TILES.SOFTROCK };
    public DBTypes.TILES[] special_tiles = { DB.TILES.AREA_BLAST, DB.TILES.ROW_BLAST, DB.TILES.COL_BLAST };
    public DBTypes.TILES[] collectable_tiles = { DB.TILES.NUKE, DB.TILES.GEM, DB.TILES.MEAT, DB.TILES.VEGGIES, DB.TILES.DRINK, DB.TILES.KEY };

    [NonSerialized]
    public static GKSTileEditor[,] grid;
 
    /// <summary>
    /// Board size for every loop and bounds check; Start also divides this object's size by these
    /// values to get tile_size.
    /// </summary>
    public static int rows = 7;
    public static int cols = 7;

    /// <summary>
    /// Zero until Start runs, so tiles generated before then get zero size.
    /// </summary>
    private static Vector2 tile_size = Vector2.zero;

    /// <summary>
    /// Finds the scene's manager on first use and caches it.
    /// </summary>
    public static GKSTileEditorManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = GameObject.FindObjectOfType<GKSTileEditorManager>();
            }
            return _instance;
        }
    }

    static public float tile_width { get { return tile_size.x; } }
    static public float tile_height { get { return tile_size.y; } }

    void Update()
    {
        // The checks run in this order, so Shift wins over Control, Control over C, and C over Z
        // when several keys are held. GetKey stays true for as long as a key is down.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            keyState = KeyState.SHIFT;
        }
        else if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl))
        {
            keyState = KeyState.CONTROL;
        }
        else if (Input.GetKey(KeyCode.C))
        {
            keyState = KeyState.C;
        }
        else if (Input.GetKey(KeyCode.Z))
        {
            keyState = KeyState.Z;
        }
        else
        {
            keyState = KeyState.NONE;
        }
    }

    /// <summary>
    /// Called from a tile's OnMouseDown with (row, col). It first finds where the clicked type sits
    /// in the palette of its current category, then the held key chooses which palette to step
    /// through.
    /// </summary>
    public void UpdateTile(int row, int col)
    {
        GKSTileEditor tile = GetTileAt(col, row);
        DBTypes.TILES tile_type = tile.tile_type;

        // Stays 0 if the type is in none of the scanned palettes or if its category (EMPTY, TIMED)
        // has no palette.
        int index = 0;
        switch (tile.tile_type.TileType)
        {
            case DBTypes.TILES.eTileType.NORMAL:
                for (int i = 0; i < normal_tiles.Length; i++)
                {
                    if (normal_tiles[i] == tile_type)
                    {
                        index = i;
                    }
                }
                break;
            case DBTypes.TILES.eTileType.OBSTACTLE:
                for (int i = 0; i < solid_tiles.Length; i++)
                {
                    if (solid_tiles[i] == tile_type)
                    {
                        index = i;
                    }
                }                
                break;
            case DBTypes.TILES.eTileType.SPECIAL:
                for (int i = 0; i < special_tiles.Length; i++)
                {
                    if (special_tiles[i] == tile_type)
                    {
                        index = i;
                    }
                }
                break;
            case DBTypes.TILES.eTileType.COLLECTABLE:
                for (int i = 0; i < collectable_tiles.Length; i++)
                {
                    if (collectable_tiles[i] == tile_type)
                    {
                        index = i;
                    }
                }
                break;
        }

        if (keyState == KeyState.NONE)
        {
            // A tile from any other category lands on normal_tiles[1], because the increment
            // follows. Normal tiles step forward: HEALTH at 5 becomes 6, wraps to 0 and turns into
            // FIRE.
            if (tile.tile_type.TileType != DBTypes.TILES.eTileType.NORMAL)
            {
                index = 0;
            }

            index++;
            if (index >= normal_tiles.Length)
            {
                index = 0;
            }

            tile.tile_type = normal_tiles[index];
            // This writes to the DBTypes.TILES object itself, which every tile holding the same
            // entry shares.
            tile.tile_type.TileType = DBTypes.TILES.eTileType.NORMAL;
            tile.SelectTile(normal_tiles[index]);
        }
        else if (keyState == KeyState.SHIFT)
        {
            // Shift cycles any tile to SOLID, then SOLID to SOFTROCK at level 1, then through soft
            // rock levels 2, 3 and 4, and from level 4 back to SOLID at level 0.
            int level = 0;
            if (tile.tile_type.TileType != DBTypes.TILES.eTileType.OBSTACTLE)
            {
                index = 0;
            }
            else if (index == 0)
            {
                // Its first go small rocks, so we're going to add 1 to start with
                index++;
                level = 1;

            }
            else if (index == 1)
            {
                level = tile.infectionLevel;
                level++;

                if (level > 4) {
                    index = 0;
                    level = 0;
                }
            }
            tile.infectionLevel = level;
            tile.tile_type = solid_tiles[index];
            tile.tile_type.TileType = DBTypes.TILES.eTileType.OBSTACTLE;
            tile.SelectTile(solid_tiles[index]);
        }
        else if (keyState == KeyState.CONTROL)
        {
            // Control turns a non-special tile into AREA_BLAST; after that AREA_BLAST, ROW_BLAST
            // and COL_BLAST follow in turn and wrap.
            if (tile.tile_type.TileType != DBTypes.TILES.eTileType.SPECIAL)
            {
                // its not a special tile, initial the index to zero
                index = 0;
                tile.tile_type = special_tiles[index];
            }
            else
            {
                index++;

                if (index >= special_tiles.Length)
                {
                    index = 0;
                }
            }

            tile.tile_type = special_tiles[index];
            tile.tile_type.TileType = DBTypes.TILES.eTileType.SPECIAL;
            tile.SelectTile(special_tiles[index]);
        }
        else if (keyState == KeyState.C) {
            // C turns a non-collectable tile into NUKE; after that NUKE, GEM, MEAT, VEGGIES, DRINK
            // and KEY follow in turn and wrap back to NUKE.
            if (tile.tile_type.TileType != DBTypes.TILES.eTileType.COLLECTABLE)
            {
                // its not a collectable tile, initial the index to zero
                index = 0;
                tile.tile_type = collectable_tiles[index];
            }
            else
            {
                index++;

                if (index >= collectable_tiles.Length)
                {
                    index = 0;
                }
            }

            tile.tile_type = collectable_tiles[index];
            tile.tile_type.TileType = DBTypes.TILES.eTileType.COLLECTABLE;
            tile.SelectTile(collectable_tiles[index]);
        }
        else if (keyState == KeyState.Z)
        {
            // Z works only on normal tiles, cycling none, slime, ice 3, ice 2, ice 1, then none
            // again.
            if (tile.tile_type.TileType != DBTypes.TILES.eTileType.NORMAL)
                return;

            if (tile.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.NONE)
            {
                tile.BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks.SLIME, 3);
            }
            else if (tile.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.SLIME)
            {
                // The slime objects and state are cleared first so that they do not remain once
                // the tile turns to ice.
                tile.DestroyMonsterOverlay();
                tile.BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks.ICE, 3);
            }
            else if (tile.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.ICE)
            {
                if (tile.infectionLevel == 3)
                {
                    tile.BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks.ICE, 2);
                }
                else if (tile.infectionLevel == 2) {
                    tile.BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks.ICE, 1);
                }
                else if (tile.infectionLevel == 1)
                {
                    tile.BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks.NONE, 3);
                }
            }
        }
    }

    void Start()
    {
        RectTransform rt = GetComponent<RectTransform>();
        // Splits this object's size evenly; for example, a 700 by 560 area with 7 columns and 7
        // rows gives tiles of 100 by 80.
        tile_size = new Vector2(rt.sizeDelta.x / cols, rt.sizeDelta.y / rows);
        FillRandomGrid();

        // Only the label follows the slider; a level loads only through LoadLevel.
        levelSlider.onValueChanged.AddListener(ChangeValue);
    }

    private void ChangeValue(float value)
    {
        // The slider is zero-based, so value 0 shows "Level Num 1", while LoadFromLayout passes
        // the raw value to GKSLevelData.
        levelText.text = "Level Num " + ((int)value + 1);
    }

    public string GetAttributeValue(GKSTileEditor tile)
    {
        string ret_val = "0";
        if (tile.tile_type == DB.TILES.SOFTROCK)
        {
            ret_val = "S" + tile.infectionLevel.ToString();
        }
        else if (tile.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.SLIME)
        {
            ret_val = "P1";
        }
        else if (tile.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.ICE)
        {
            ret_val = "I" + tile.infectionLevel.ToString(); ;
        }
        return ret_val;
    }

    public void Export()
    {
        string exportString = string.Empty;
        // For each x, the inner loop walks grid[y, x] with y in the column position, so each
        // output line is board row x read left to right.
        for (int x = 0; x < cols; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                GKSTileEditor tile = GKSTileEditorManager.grid[y, x];
                if (tile.tile_type == DB.TILES.FIRE)
                {
                    exportString += "FIRE\t" + GetAttributeValue(tile) + "\t";
                }
                if (tile.tile_type == DB.TILES.ICE)
                {
                    exportString += "ICE\t" + GetAttributeValue(tile) + "\t";
                }
                if (tile.tile_type == DB.TILES.POISON)
                {
                    exportString += "POISON\t" + GetAttributeValue(tile) + "\t";
                }
                if (tile.tile_type == DB.TILES.LIGHTNING)
                {
                    exportString += "LIGHTNING\t" + GetAttributeValue(tile) + "\t";
                }
                if (tile.tile_type == DB.TILES.HEALTH)
                {
                    exportString += "HEALTH\t" + GetAttributeValue(tile) + "\t";
                }
                if (tile.tile_type == DB.TILES.SHIELD)
                {
                    exportString += "SHIELD\t" + GetAttributeValue(tile) + "\t";
                }
                if (tile.tile_type == DB.TILES.SOLID)
                {
                    exportString += "SOLID\t0\t";
                }
                if (tile.tile_type == DB.TILES.SOFTROCK)
                {
                    // Soft rock is written under the HEART ID with its S attribute; a level 3 rock
                    // becomes HEART, a tab, S3 and a tab.
                    exportString += "HEART\t" + GetAttributeValue(tile) + "\t";
                }

                if (tile.tile_type == DB.TILES.NUKE)
                {
                    exportString += "NUKE\t0\t";
                }
                if (tile.tile_type == DB.TILES.AREA_BLAST)
                {
                    exportString += "AREA_BLAST\t0\t";
                }
                if (tile.tile_type == DB.TILES.ROW_BLAST)
                {
                    exportString += "ROW_BLAST\t0\t";
                }
                if (tile.tile_type == DB.TILES.COL_BLAST)
                {
                    exportString += "COL_BLAST\t0\t";
                }
                if (tile.tile_type == DB.TILES.GEM)
                {
                    exportString += "GEM\t0\t";
                }
                if (tile.tile_type == DB.TILES.MEAT)
                {
                    exportString += "MEAT\t0\t";
                }
                if (tile.tile_type == DB.TILES.VEGGIES)
                {
                    exportString += "VEGGIES\t0\t";
                }
                if (tile.tile_type == DB.TILES.DRINK)
                {
                    exportString += "DRINK\t0\t";
                }
                if (tile.tile_type == DB.TILES.KEY)
                {
                    exportString += "KEY\t0\t";
                }
            }
            // Drops the line's trailing tab before ending it with a newline.
            exportString = exportString.Substring(0, exportString.Length - 1);
            exportString += "\n";
        }

        UniPasteBoard.SetClipBoardString(exportString);

    }

    public void LoadLevel()
    {
        // Starts the coroutine by its name, so LoadFromLayout must keep that name.
        StartCoroutine("LoadFromLayout");
    }

    /// <summary>
    /// Replaces the whole board with random normal tiles. Random.Range with int arguments excludes
    /// its upper bound, so the index always falls inside the palette.
    /// </summary>
    public void FillRandomGrid()
    {
        GenerateGrid();

        for (int x = 0; x < cols; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                GenerateGridTile(x, y, normal_tiles[UnityEngine.Random.Range(0, normal_tiles.Length)]);
            }
        }
    }

    /// <summary>
    /// Rerolls only selectable cells and fills null ones, keeping infected, obstacle, empty, timed
    /// and collectable tiles; the grid must already be allocated.
    /// </summary>
    public void FillRandomGridNonSolids()
    {
        for (int x = 0; x < cols  ; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                if (GetTileAt(x, y) != null)
                {
                    if (GetTileAt(x, y).isSelectable)
                    {
                        GameObject.Destroy(grid[x, y].gameObject);
                        GenerateGridTile(x, y, normal_tiles[UnityEngine.Random.Range(0, normal_tiles.Length)]);
                    }
                }
                else
                {
                    GenerateGridTile(x, y, normal_tiles[UnityEngine.Random.Range(0, normal_tiles.Length)]);
                }
            }
        }
    }

    private void GenerateGrid()
    {
        // Destroys the old tile objects first, so callers get an empty [cols, rows] array.
        DestroyGrid();
        grid = new GKSTileEditor[cols, rows];
    }

    public void DestroyGrid()
    {
        if (grid == null)
            return;

        for (int x = 0; x < cols; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                if (null != grid[x, y])
                {
                    GameObject.Destroy(grid[x, y].gameObject);
                }
            }
        }

        grid = null;
    }

    /// <summary>
    /// Creates, places and registers one tile. Because y is negated, row 0 sits at the top and rows
    /// go downward; with 100 by 80 tiles, x 2 and y 3 land at (200, -240).
    /// </summary>
    public GKSTileEditor GenerateGridTile(int x, int y, DBTypes.TILES tile_type = null, int frozenLevel = 0, DBTypes.ENEMIES.eSpecialAttacks infection = DBTypes.ENEMIES.eSpecialAttacks.NONE)
    {
        GKSTileEditor inst_tile = (GKSTileEditor)Instantiate(tile_prefab);

        inst_tile.SetTileGridPosition(x, y);

        RectTransform rt = inst_tile.GetComponent<RectTransform>();
        rt.SetParent(this.transform);

        rt.sizeDelta = tile_size;
        rt.anchoredPosition = new Vector3(x * tile_size.x, -y * tile_size.y, 0);

        BoxCollider2D col = inst_tile.GetComponent<BoxCollider2D>();
        // The collider covers 80% of the tile and is centred half a tile right and down from the
        // pivot, e.g. 80 by 64 at offset (50, -40) for a 100 by 80 tile.
        col.size = rt.sizeDelta * 0.8f;
        col.offset = new Vector2(rt.sizeDelta.x / 2f, -rt.sizeDelta.y / 2f);

        // Without a type, the tile keeps the type from the prefab.
        if (tile_type != null)
        {
            inst_tile.infectionLevel = frozenLevel;
            inst_tile.tile_type = tile_type;
            inst_tile.SelectTile(tile_type);
        }

        // Always called, even for NONE, so infectionLevel ends up equal to frozenLevel and the
        // tile is redrawn through Refresh.
        inst_tile.BecomeInfected(infection, frozenLevel);

       
        // Set in grid
        grid[x, y] = inst_tile;

        return inst_tile;
    }

    /// <summary>
    /// Rebuilds the board for the level selected on the slider. GKSLevelData.Tiles maps each row
    /// number to a list of string arrays, one per column, holding an ID and then an attribute.
    /// </summary>
    IEnumerator LoadFromLayout()
    {
        GenerateGrid(); // generate a new grid

        // For whatever reason... prefabs are sometimes null.
        // We need to load it super-fast.
        int counter = 0;
        // Retries the Resources load every 0.1 seconds and stops after about a dozen tries, going
        // on with whatever it has.
        while (null == tile_prefab)
        {
            tile_prefab = (GKSTileEditor)Resources.Load<GKSTileEditor>("Prefabs/GKSTileEditorPrefab");

            yield return new WaitForSeconds(0.1f);
            if (counter++ > 10)
                break;

            Debug.LogWarning("Counter = " + counter);
        }

        Dictionary<int, List<string[]>> grid_tiles = new GKSLevelData((int)levelSlider.value).Tiles;
        
        for (int row = 0; row < rows; row++)
        {            
            List<string[]> tiles = grid_tiles[row];

            for (int t_num = 0; t_num < tiles.Count; t_num++)
            {
                
                string[] tile = tiles[t_num];
            
                // get tile type with ID
                string tile_id = tile[0];
                string attribute = tile[1];

                // DB.TILES[0] marks "not found" for the lookup below.
                DBTypes.TILES tile_type = DB.TILES[0];
                try
                {
                    // Redraws until the random tile is a normal one.
                    if (tile_id == "RANDOM")
                    {
                        // Gern a normal tile
                        do
                        {
                            tile_type = GKSLevel.getRandomTile();
                        } while (tile_type.TileType != DBTypes.TILES.eTileType.NORMAL);

                    }
                    else
                    {
                        // Find the tile-id
                        foreach (DBTypes.TILES t in DB.TILES)
                        {
                            if (t.ID == tile_id)
                            {
                                tile_type = t;
                                break;
                            }
                        }

                        if (tile_type == DB.TILES[0])
                        {
                            // The catch below logs this and substitutes FIRE.
                            throw new InvalidTileException(tile_id + " not found in TILES!!! Forcing to FIRE tile");
                        }
                    }
                    // ok, we know what the tile IS.
                    // Try and parse for more attributes
                                  
                }
                catch (InvalidTileException ex)
                {
                    Debug.LogWarning(ex);
                    tile_type = DB.TILES["FIRE"];
                }
                finally
                {
                    // We do some extra parsing for certain tiles here:
                    int frozenLevel = 0;
                    // The finally block builds the tile whether or not the ID was found. Soft rock
                    // ignores its stored attribute and always loads at stone level 4.
                    if( tile_type == DB.TILES.SOFTROCK ) {
                        attribute = "S4";
                    }

                    // Digits after the first letter become the level; for example, "I2" gives 2.
                    // int.TryParse leaves 0 when the rest is not a number, and a one-character
                    // attribute such as "0" also keeps 0.
                    if (attribute.Length > 1)
                    {
                        string num = attribute.Substring(1);
                        int.TryParse(num, out frozenLevel);
                    }

                    DBTypes.ENEMIES.eSpecialAttacks infection = DBTypes.ENEMIES.eSpecialAttacks.NONE;
                    // Parse for additional values. ie NExxxx

                    switch (attribute[0])
                    {
                        case 'P':
                            infection = DBTypes.ENEMIES.eSpecialAttacks.SLIME;
                            break;
                        case 'F':
                            infection = DBTypes.ENEMIES.eSpecialAttacks.FIRE;
                            break;
                        case 'I':
                            infection = DBTypes.ENEMIES.eSpecialAttacks.ICE;
                            break;
                        case 'S':
                            infection = DBTypes.ENEMIES.eSpecialAttacks.STONE;
                            break;
                        case 'N':
                            frozenLevel = 0; //reset this
                            break;
                        case 'G': //GRANITE
                            break;
                        case 'H': //HEARTS
                            break;
                    }

                    // We have tile_type and infection
                    GKSTileEditor inst_tile = GenerateGridTile(t_num, row, tile_type, frozenLevel, infection);

                    // Nuke tiles take their countdown from an N attribute, so "N3" gives 3. A
                    // missing or zero countdown becomes 5 before SetNukeValue shows it.
                    switch (tile_type.ID)
                    {
                        case "NUKE":
                            if (attribute[0] == 'N')
                            {
                                string num = attribute.Substring(1);
                                int.TryParse(num, out grid[t_num, row].nuke_countdown);
                            }

                            if (grid[t_num, row].nuke_countdown == 0)
                                grid[t_num, row].nuke_countdown = 5;

                            grid[t_num, row].SetNukeValue(grid[t_num, row].nuke_countdown);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    ///     Gets the tile at row and col
    /// </summary>
    /// <param name="row"></param>
    /// <param name="col"></param>
    /// <returns></returns>
    public static GKSTileEditor GetTileAt(int col, int row)
    {
        // Arguments come column first; any position outside the board returns null rather than
        // throwing.
        if (row < 0 || col < 0)
            return null;

        if (row < rows && col < cols)
        {
            return grid[col, row];
        }
        return null;
    }

    /// <summary>
    /// Changes only the stored type and redraws nothing, so SelectTile or Refresh is needed to show
    /// it; out-of-range positions return null.
    /// </summary>
    public static GKSTileEditor SetTileAt(int col, int row, DBTypes.TILES tileType)
    {
        if (row >= 0 && row < rows && col >= 0 && col < cols) { 
            GKSTileEditor tile = GetTileAt(col, row);            
             tile.tile_type      = tileType;

            return tile;
        }

        return null;

    }


}
