/*
 * Builds and runs a match board of tiles. InitializeBoard sizes the cells from the panel's
 * RectTransform, recreates the shared static grid (indexed [col, row]) and starts LoadFromLayout,
 * which fills each cell from the current level's layout, may reshuffle, logs analytics and starts
 * InitStackSpeed. After each settle or infection event, OnCheckForNoMoreChains gathers the
 * selectable tiles into all_positions and shuffles their types until a chain of at least MinTiles
 * exists, rerolling them if shuffling fails. A separate Invoke-driven timer looks for such a chain
 * and draws it as a hint while input is idle. IsolateAvailableTiles must fill all_positions before
 * the scan, shuffle and match helpers read it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DBTypes;
using GAME;

public class TELROZOJewelsPanel : MonoBehaviour
{
	/// <summary>
	/// If this is left unassigned, LoadFromLayout loads it from Resources before any tile is built.
	/// </summary>
	public TELROZOTile tile_prefab;
	[NonSerialized]
	public UISpeedLines[,] arrows;
	[NonSerialized]
	static public TELROZOTile[,] grid;
	static public List<TELROZOTile> emptyTiles;
	public Transform speed_lines_parent;
	public GameObject floating_text_prefab;
	public GameObject floating_item_prefab;

	private static TELROZOJewelsPanel _instance;
	/// <summary>
	/// Created lazily: the first read searches the scene, and later reads return the cached panel.
	/// </summary>
	public static TELROZOJewelsPanel Instance
	{
		get
		{
			if (null == _instance)
				_instance = GameObject.FindObjectOfType<TELROZOJewelsPanel>();
			return _instance;
		}
	}

	/// <summary>
	/// Coroutine that fills every cell from TELROZOLevel.CurrentLevelInfo.Tiles. Each cell is a
	/// pair: a tile ID or "RANDOM", and a data string whose first letter picks an infection and
	/// whose remaining digits give a countdown.
	/// </summary>
	IEnumerator LoadFromLayout ()
	{
		int counter = 0;
		// Retries the Resources load with 0.1 s waits and gives up after about a dozen attempts;
		// building then continues even if the prefab is still null.
		while (null == tile_prefab)
		{
			tile_prefab = Resources.Load<TELROZOTile>("Prefabs/TELROZOTilePrefab");
			yield return new WaitForSeconds(0.1f);
			if (counter++ > 10)
				break;
			Debug.LogWarning("Counter = " + counter);
		}

		Dictionary<int, List<string[]>> layout = TELROZOLevel.CurrentLevelInfo.Tiles;

		// Rows come from the static rows count, but each row's cell count comes from the layout
		// itself, so layout rows must exist for every index below rows.
		for (int row = 0; row < rows; ++row)
		{
			List<string[]> board_row = layout[row];
			for (int col = 0; col < board_row.Count; ++col)
			{
				string	insert_tile = board_row[col][0];
				string	insert_data = board_row[col][1];
				TILES	tile = DB.TILES[0];

				try
				{
					// Random cells are drawn again until the result is a NORMAL tile, so special
					// tiles only appear when the layout names them.
					if (insert_tile == "RANDOM")
						do { tile = TELROZOLevel.getRandomTile(); } while (tile.TileType != TILES.eTileType.NORMAL);
					else
					{
						foreach (TILES _tile in DB.TILES)
							if (_tile.ID == insert_tile)
							{
								tile = _tile;
								break;
							}
						// The default is still DB.TILES[0] when no ID matched, and that is treated
						// as a missing tile.
						if (tile == DB.TILES[0])
							throw new InvalidTileException(insert_tile + " not found in TILES!!! Forcing to FIRE tile");
					}
				}
				catch (InvalidTileException e)
				{
					if (e.ToString() == String.Empty)
						Debug.LogWarning(e);
					// Any unknown tile ID ends up as the FIRE tile.
					tile = DB.TILES["FIRE"];
				}
				finally
				{
					int		countdown = 0;
					// Soft rock ignores its authored data: "S4" gives countdown 4 and the STONE
					// infection.
					if (tile == DB.TILES.SOFTROCK)
						insert_data = "S4";
					// Example: "F3" gives Substring "3", so countdown 3, and the switch below
					// selects FIRE. A one-letter string leaves countdown at 0. Each cell needs at
					// least one data character, because insert_data[0] is read.
					if (insert_data.Length > 1)
					{
						string	data = insert_data.Substring(1);
						int.TryParse(data, out countdown);
					}
					ENEMIES.eSpecialAttacks	spAttack = ENEMIES.eSpecialAttacks.NONE;
					switch (insert_data[0])
					{
					case 'N':
						// 'N' carries no infection, so its digits are not used as an infection
						// level; for a NUKE tile they are read again below as the nuke countdown.
						countdown = 0;
						break;
					case 'F':
						spAttack = ENEMIES.eSpecialAttacks.FIRE;
						break;
					case 'I':
						spAttack = ENEMIES.eSpecialAttacks.ICE;
						break;
					case 'S':
						spAttack = ENEMIES.eSpecialAttacks.STONE;
						break;
					case 'P':
						spAttack = ENEMIES.eSpecialAttacks.SLIME;
						break;
					}
					GenerateGridTile(col, row, tile, countdown, spAttack);
					switch (tile.ID)
					{
					// Example: "N7" on a NUKE tile sets nuke_countdown to 7. "N", or any other
					// letter, leaves it at 0, which then defaults to 5 before the value is shown.
					case "NUKE":
						if (insert_data[0] == 'N')
						{
							string data = insert_data.Substring(1);
							int.TryParse(data, out grid[col, row].nuke_countdown);
						}
						if (grid[col, row].nuke_countdown == 0)
							grid[col, row].nuke_countdown = 5;
						grid[col, row].SetNukeValue(grid[col, row].nuke_countdown);
						break;
					}
				}
			}
		}
		// FirstTimeOnly reshuffles only when the level was already played. This runs before
		// SetLevelPlayed below, so a first play keeps the authored layout.
		bool	reshuffle = false;
		switch (TELROZOLevel.CurrentLevelInfo.SheetLayouts)
		{
		case LEVEL_DATA.eSheetLayout.FirstTimeOnly :
			reshuffle = Inventory.LevelPlayed(TELROZOLevel.CurrentLevelInfo.ID);
			break;
		case LEVEL_DATA.eSheetLayout.Never :
			reshuffle = false;
			break;
		case LEVEL_DATA.eSheetLayout.Always :
			reshuffle = true;
			break;
		}
		if (reshuffle)
			ForcePreGameReshuffle();
		StartCoroutine(InitStackSpeed());

		// Levels 26 and 40 decide between Start and Restart by play count above 1, while other
		// levels use the played flag. Both branches mark the level played only after logging.
		if (TELROZOLevel.CurrentLevelInfo.ID == 26 || TELROZOLevel.CurrentLevelInfo.ID == 40)
		{
			string	label;
			if (Inventory.LevelPlayCount(TELROZOLevel.CurrentLevelInfo.ID) > 1 )
				label = string.Format("Level_Restart_{0}", TELROZOLevel.CurrentLevelInfo.ID.ToString("000"));
			else
				label = string.Format("Level_Start_{0}", TELROZOLevel.CurrentLevelInfo.ID.ToString("000"));
			TELROZOGoogleAnalithics.LogScreen(label);
			Inventory.SetLevelPlayed(TELROZOLevel.CurrentLevelInfo.ID);
		}
		else
		{
			string	label;
			if (Inventory.LevelPlayed(TELROZOLevel.CurrentLevelInfo.ID))
				label = string.Format("Level_Restart_{0}", TELROZOLevel.CurrentLevelInfo.ID.ToString("000"));
			else
				label = string.Format("Level_Start_{0}", TELROZOLevel.CurrentLevelInfo.ID.ToString("000"));
			TELROZOGoogleAnalithics.LogScreen(label);
			Inventory.SetLevelPlayed(TELROZOLevel.CurrentLevelInfo.ID);
		}

		// Levels 26 and 40 send no attempt event. Elsewhere a play count of 1 sends AttemptStart
		// and any other count sends AttemptRestart.
		if (TELROZOLevel.CurrentLevelInfo.ID != 40 && TELROZOLevel.CurrentLevelInfo.ID != 26)
		{
			eGALabels	eventID =
				Inventory.LevelPlayCount(TELROZOLevel.CurrentLevelInfo.ID) == 1 ? eGALabels.AttemptStart : eGALabels.AttemptRestart;
			TELROZOGoogleAnalithics.CreateGameEvent(eventID, Inventory.LevelPlayCount(TELROZOLevel.CurrentLevelInfo.ID), string.Empty, false);
		}
	} // LoadFromLayout()

	static public float tile_width { get { return tile_size.x; } }
	static public float tile_height { get { return tile_size.y; } }
	static public int rows = 7, cols = 7;
	/// <summary>
	/// Stays zero until InitializeBoard divides the board size by cols and rows, so the position
	/// helpers return the origin before then.
	/// </summary>
	static Vector2	tile_size = Vector2.zero;
	public List<TELROZOTile> clue;
	public float[] speedForEachStack { get; set; }
	public float[] colDelay { get; set; }
	public float hints_arrow_alpha = 0.2f;
	protected bool is_dragging = false;
	/// <summary>
	/// Grid positions of the tiles that may be shuffled or matched. IsolateAvailableTiles rebuilds
	/// it, the reshuffle methods dispose it and set it to null, and FetchAClueChain leaves it
	/// filled.
	/// </summary>
	List<MPosition> all_positions;
	/// <summary>
	/// Number of shuffles tried per round before all candidate tiles are rerolled.
	/// </summary>
	private int max_shuffles = 5;
	/// <summary>
	/// Shared by OnCheckForNoMoreChains and ForcePreGameReshuffle. Each resets it before its inner
	/// loop and reads it afterwards to learn whether a move was found before the cap.
	/// </summary>
	private int ShuffleCount;
	/// <summary>
	/// Counts onRemainingMovesChange events since the last victory scoring; OnVictoryScore uses it
	/// and then resets it.
	/// </summary>
	private int moves_taken = 0;

	/// <summary>
	/// Subscribes the board handlers. OnDestroy removes exactly the same five.
	/// </summary>
	virtual public void Start ()
	{
		TELROZOEvents.Instance.onNewInfection += OnCheckForNoMoreChains;
		TELROZOEvents.Instance.onTilesHaveSettled += OnCheckForNoMoreChains;
		TELROZOEvents.Instance.onRemainingMovesChange += UpdateMoves;
		TELROZOEvents.Instance.onEnableTiles += ScheduleAClue;
		TELROZOEvents.Instance.onVictory += OnVictoryScore;
	} // Start()

	virtual public void OnDestroy ()
	{
		// The events object may already be gone when the scene is torn down, in which case there
		// is nothing to unsubscribe.
		if (null == TELROZOEvents.Instance)
			return;
		TELROZOEvents.Instance.onNewInfection -= OnCheckForNoMoreChains;
		TELROZOEvents.Instance.onTilesHaveSettled -= OnCheckForNoMoreChains;
		TELROZOEvents.Instance.onRemainingMovesChange -= UpdateMoves;
		TELROZOEvents.Instance.onEnableTiles -= ScheduleAClue;
		TELROZOEvents.Instance.onVictory -= OnVictoryScore;
	} // OnDestroy()

	/// <summary>
	/// Example: a 700 by 700 panel with 7 columns and 7 rows gives 100 by 100 cells. The grid is
	/// rebuilt before the layout coroutine fills it.
	/// </summary>
	public void InitializeBoard ()
	{
		emptyTiles = new List<TELROZOTile>();
		RectTransform	board_rt = GetComponent<RectTransform>();
		tile_size = new Vector2(board_rt.sizeDelta.x / cols, board_rt.sizeDelta.y / rows);

		GenerateGrid();
		StartCoroutine(LoadFromLayout());
	} // InitializeBoard()

	/// <summary>
	/// Spawns one speed-line object for every cell, stored under the same [col, row] indexing as
	/// grid.
	/// </summary>
	private void GenerateArrows ()
	{
		arrows = new UISpeedLines[cols, rows];
		for (int col = 0; col < cols; ++col)
		{
			for (int row = 0; row < rows; ++row)
			{
				UISpeedLines	ui = UISpeedLines.SpawnInstance(transform, col, row);
				arrows[col, row] = ui;
			}
		}
	} // GenerateArrows()

	private void GenerateGrid()
	{
		DestroyGrid();
		grid = new TELROZOTile[cols, rows];
	} // GenerateGrid()

	/// <summary>
	/// Destroys the GameObject of every existing tile before the array is dropped, so a rebuilt
	/// board leaves no tiles behind.
	/// </summary>
	private void DestroyGrid()
	{
		if (grid == null)
			return;

		for (int col = 0; col < cols; ++col)
		{
			for (int row = 0; row < rows; ++row)
			{
				if (null != grid[col, row])
					Destroy(grid[col, row].gameObject);
			}
		}
		grid = null;
	} // DestroyGrid()

	/// <summary>
	/// Places the new tile at (x * width, -y * height), so rows grow downward. The collider is 95%
	/// of the cell and offset by half a cell right and down to sit over the tile's body. The new
	/// tile replaces whatever reference grid held at that cell.
	/// </summary>
	public TELROZOTile GenerateGridTile(int x, int y, TILES tile_type = null, int frozenLevel = 0, ENEMIES.eSpecialAttacks infection = ENEMIES.eSpecialAttacks.NONE)
	{
		TELROZOTile obj = Instantiate(tile_prefab);
		obj.SetTileGridPosition(x, y);
		RectTransform rt = obj.GetComponent<RectTransform>(); //anchoredPosition
		rt.SetParent(transform);
		rt.sizeDelta = tile_size;
		rt.anchoredPosition = new Vector3(x * tile_size.x, -y * tile_size.y, 0);
		BoxCollider2D col = obj.GetComponent<BoxCollider2D>();
		col.size = rt.sizeDelta * 0.95f;
		col.offset = new Vector2(rt.sizeDelta.x / 2, -rt.sizeDelta.y / 2);

		// With no tile type, only the position, the infection and the grid slot are set.
		if (tile_type != null) {
			obj.infectionLevel = frozenLevel;
			obj.tile_type = tile_type;
			obj.SelectTile(tile_type);
		}

		obj.BecomeInfected(infection, frozenLevel);
		grid[x, y] = obj;
		return obj;
	} // GenerateGridTile()

	/// <summary>
	/// Waits for the game logic singleton; yielding a plain value resumes on the next frame. It
	/// then locks every tile and gives each column the initial speed from GAMEDATA and no delay.
	/// </summary>
	public IEnumerator InitStackSpeed()
	{
		while (null == SOLDEZATATEBASE.Instance)
		{
			yield return 10;
			Debug.Log("GameLogic does not exist in the scene");
		}
		foreach (TELROZOTile tile in grid)
			tile.isLocked = true;
		speedForEachStack = new float[cols];
		colDelay = new float[cols];
		for (int i = 0; i < cols; ++i)
		{
			speedForEachStack[i] = DB.GAMEDATA[0].InitialSpeed;
			colDelay[i] = 0;
		}
	} // InitStackSpeed()

	/// <summary>
	/// Example: with 100-pixel cells, column 2 and row 3 map to (200, -300).
	/// </summary>
	static public Vector2 getPositionOfGridLocation(int col, int row)
	{
		return new Vector2((tile_width) * col, -(tile_height) * row);
	} // getPositionOfGridLocation()

	/// <summary>
	/// Out-of-range coordinates on any side return null instead of throwing, which lets neighbour
	/// lookups step past the edges.
	/// </summary>
	static public TELROZOTile GetTileAt(int col, int row)
	{
		if (row < 0 || col < 0)
			return null;
		if (row < rows && col < cols)
			return grid[col, row];
		return null;
	} // GetTileAt()

	/// <summary>
	/// Changes only the type reference and does not refresh the visuals; returns null outside the
	/// board.
	/// </summary>
	static public TELROZOTile SetTileAt(int col, int row, TILES tileType)
	{
		if (row >= 0 && row < rows && col >= 0 && col < cols)
		{
			TELROZOTile	tile = GetTileAt(col, row);
			tile.tile_type = tileType;
			return tile;
		}
		return null;
	} // SetTileAt()

	/// <summary>
	/// Exchanges two grid slots and updates each tile's stored grid index without moving anything
	/// on screen. The tile that started at the first cell is unlocked. Out-of-range input is
	/// printed and returns false with the grid untouched.
	/// </summary>
	static public bool SwapTiles(int col1, int row1, int col2, int row2)
	{
		if (col1 < 0 || col2 < 0 || col1 >= cols || col2 >= cols || row1 < 0 || row1 >= rows || row2 < 0 || row2 >= rows)
		{
			print(string.Format("Aborting: swopping {0},{1} with {2},{3}", col1, row1, col2, row2));
			return false;
		}
		TELROZOTile	tile1 = GetTileAt(col1, row1);
		TELROZOTile	tile2 = GetTileAt(col2, row2);
		grid[col1, row1] = tile2;
		if (row2 >= 0)
			grid[col2, row2] = tile1;
		if (null != grid[col1, row1])
			grid[col1, row1].SetTileGridPosition(col1, row1);
		if (null != grid[col2, row2])
			grid[col2, row2].SetTileGridPosition(col2, row2);
		if (null != tile1)
			tile1.isLocked = false;
		return true;
	} // SwapTiles()

	/// <summary>
	/// Swaps the slots, then sets screen positions: the tile now at the second cell is placed at
	/// the first cell's position and vice versa, with a warning for an empty slot.
	/// </summary>
	static public void swapTilePositions(int i, int j, int iValueToSwap, int jValueToSwap)
	{
		SwapTiles(i, j, iValueToSwap, jValueToSwap);
		TELROZOTile	tile1 = GetTileAt(iValueToSwap, jValueToSwap);
		TELROZOTile	tile2 = GetTileAt(i, j);
		if (null != tile1)
			tile1.rectTransform.anchoredPosition = getPositionOfGridLocation(i, j);
		else
			Debug.LogWarning("TILE_" + iValueToSwap + "_" + jValueToSwap + " is null");
		if (null != tile2)
			tile2.rectTransform.anchoredPosition = getPositionOfGridLocation(iValueToSwap, jValueToSwap);
		else
			Debug.LogWarning("TILE_" + i + "_" + j + " is null");
	} // swapTilePositions()

	public void showDamageText (TELROZOCharacterEnemy enemy, float HPLost)
	{
		// Parented to the root keeping its world transform, then placed 40% of the screen height
		// up with a random -10 to 30 pixel jitter. It rises 50 pixels over one second and shows
		// "enemy name - HP lost".
		GameObject damage_text_obj = Instantiate(floating_text_prefab);
		damage_text_obj.transform.SetParent(transform.root, true);
		RectTransform damage_text_rt = damage_text_obj.GetComponent<RectTransform>();
		damage_text_rt.anchoredPosition = new Vector2(0, Screen.height * 0.4f + UnityEngine.Random.Range(-10f, 30f));
		Text text_component = damage_text_obj.GetComponent<Text>();
		text_component.text = enemy.name + " - " + HPLost;
		RiseToTarget	damageAnim = damage_text_obj.GetComponent<RiseToTarget>();
		damageAnim.target_pos = damage_text_rt.anchoredPosition + new Vector2(0,50);
		damageAnim.time_to_target = 1f;
	} // showDamageText()

	public void showFlyingItem (TELROZOTile currentTile, Vector2 destination)
	{
		GameObject	item_obj = Instantiate(floating_item_prefab);
		RectTransform	item_rt = item_obj.GetComponent<RectTransform>();
		RiseToTarget	item_animat = item_obj.GetComponent<RiseToTarget>();
		Image	item_sprite = item_obj.GetComponent<Image>();
		// Starts at the tile's world position shifted half a cell right and down and 500 units
		// toward the camera. It is then reparented to the object named "OverlayCanvas", keeping
		// that world position.
		item_rt.anchoredPosition3D = currentTile.transform.position + new Vector3(tile_width/2, -tile_height/2, -500);
		GameObject overlaycanvas = GameObject.Find("OverlayCanvas");
		item_obj.transform.SetParent(overlaycanvas.transform, true);
		item_obj.GetComponent<RiseToTarget>().starting_scale = 2.5f;
		item_sprite.sprite = currentTile.tile_icon.sprite;
		item_animat.target_pos = destination;
	} // showFlyingItem()

	/// <summary>
	/// For each of the four damage multiply powerups the hero has, marks this tile with that
	/// powerup's element effect.
	/// </summary>
	public void OverlayPowerupDisplay (TELROZOTile tile)
	{
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.FIREDAMMULTIPLY))
			UITileSpecialEffectManager.OnMultiplyPowerupEnabledTest(tile, POWERUPS.eElement.FIRE);
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.ICEDAMMULTIPLY))
			UITileSpecialEffectManager.OnMultiplyPowerupEnabledTest(tile, POWERUPS.eElement.ICE);
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.LIGHTDAMMULTIPLY))
			UITileSpecialEffectManager.OnMultiplyPowerupEnabledTest(tile, POWERUPS.eElement.LIGHTNING);
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.POISONMULTIPLY))
			UITileSpecialEffectManager.OnMultiplyPowerupEnabledTest(tile, POWERUPS.eElement.POISON);
	} // OverlayPowerupDisplay()

	/// <summary>
	/// For each multiply powerup the hero currently has, raises the disabled event for its element.
	/// It is called when the board first has to be shuffled.
	/// </summary>
	public void ScanForPowerupRemoval ()
	{
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.FIREDAMMULTIPLY))
			TELROZOEvents.OnMultiplyPowerupDisabled(POWERUPS.eElement.FIRE);
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.ICEDAMMULTIPLY))
			TELROZOEvents.OnMultiplyPowerupDisabled(POWERUPS.eElement.ICE);
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.LIGHTDAMMULTIPLY))
			TELROZOEvents.OnMultiplyPowerupDisabled(POWERUPS.eElement.LIGHTNING);
		if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(DB.POWERUPS.POISONMULTIPLY))
			TELROZOEvents.OnMultiplyPowerupDisabled(POWERUPS.eElement.POISON);
	} // ScanForPowerupRemoval()

	private void UpdateMoves () { moves_taken++; }

	/// <summary>
	/// Only Collectable levels with objectives done and at least one counted move get a bonus.
	/// Example: CollectionXP 10, 6 items, target 20 and 15 moves give a multiplier of 1 + 5/20 =
	/// 1.25 and a bonus of 10 * 6 * 1.25 = 75. Using more moves than the target clamps the
	/// multiplier to 1.
	/// </summary>
	private void OnVictoryScore ()
	{
		if (TELROZOLevel.CurrentLevelInfo.ScoringMethod != eScoringMethod.Collectable)
			return;
		if (!TELROZOLevel.LevelObjectivesDone || moves_taken <= 0)
			return;
		int			items = TELROZOLevel.CurrentLevelInfo.CollectionXP;
		int			target = TELROZOLevel.CurrentLevelInfo.CollectionMoves;
		float		multiplier = 1f + Mathf.Max( 0f, (float)(target - moves_taken) / (float)target);
		float		bonus_score = items * TELROZOLevel.collected_items * multiplier;
		Debug.Log("bonus_score is " + bonus_score + " from " + multiplier);
		TELROZOLevel.currentScore += (int)bonus_score;
		TELROZOLevel.level_xp += (int)bonus_score;

		moves_taken = 0;
	} // OnVictoryScore()

	/// <summary>
	/// Scans the board for chains that are possible -- this is going to be used to determine if the user has moves left
	/// </summary>
	private void OnCheckForNoMoreChains ()
	{
		// Each outer round collects candidates and tries up to max_shuffles shuffles; if all of
		// them fail, every candidate is rerolled by ForceMatch and the round repeats. On the tenth
		// round the level's objectives are cleared and the game state is set to LEVEL_COMPLETE.
		int		recursion_Safety = 0;
		bool	bNukeWasTriggered = false;
		bool	changed;
		while (true)
		{
			if (recursion_Safety++ == 10)
			{
				TELROZOLevel.CurrentLevelInfo.objectives.Clear();
				SOLDEZATATEBASE.Instance.SetState(GAME.GameState.LEVEL_COMPLETE);
				return;
			}
			IsolateAvailableTiles();
			changed = false;
			ShuffleCount = 0;
			while (ShuffleCount < max_shuffles)
			{
				bool	has_moves = ScanForNoMoreMoves();
				if (has_moves)
					break;
				changed = true;
				// Powerup removal fires only on the first failed scan in this call, however many
				// shuffles or rounds follow.
				if ( changed && !bNukeWasTriggered )
				{
					bNukeWasTriggered = true;
					ScanForPowerupRemoval();
				}
				ShuffleBoard();
				++ShuffleCount;
			}
			foreach (MPosition tile in all_positions)
				grid[tile.col, tile.row].Refresh();
			// A count below the cap means the inner loop broke on a found move.
			if (ShuffleCount < max_shuffles)
				break;
			ForceMatch();
		}
		// Explosions and powerup overlays play only if the last round needed at least one shuffle,
		// so an unchanged board stays quiet.
		if (changed)
			foreach (MPosition tile in all_positions)
			{
				grid[tile.col, tile.row].PlayExplosion();
				OverlayPowerupDisplay(grid[tile.col, tile.row]);
			}
		// Disposed from the end so RemoveAt never shifts the items still to be visited.
		for (int i = all_positions.Count - 1; i >= 0; i--)
		{
			all_positions[i].Dispose();
			all_positions.RemoveAt(i);
		}
		all_positions = null;
	} // OnCheckForNoMoreChains()

	private void	ForcePreGameReshuffle ()
	{
		IsolateAvailableTiles();
		// Capped at 10 rounds as OnCheckForNoMoreChains: a board that can never hold a chain (too
		// few candidates) is left to that check once the tiles settle.
		int		recursion_Safety = 0;
		while (recursion_Safety++ < 10)
		{
			ShuffleCount = 0;
			while (ShuffleCount < max_shuffles)
			{
				bool	has_moves = ScanForNoMoreMoves();
				// A move found before any shuffle does not end the loop, so at least one shuffle
				// always happens here. The shuffles pass pregame = true, so no reshuffle event
				// fires.
				if (has_moves && ShuffleCount > 0 /* Force one reshuffle */)
					break;
				ShuffleBoard(true);
				++ShuffleCount;
			}
			foreach (MPosition tile in all_positions)
				grid[tile.col, tile.row].Refresh();
			if (ShuffleCount < max_shuffles)
				break;
			ForceMatch();
		}
		for (int i = all_positions.Count - 1; i >= 0; i--)
		{
			all_positions[i].Dispose();
			all_positions.RemoveAt(i);
		}
		all_positions = null;
	} // ForcePreGameReshuffle()

	/// <summary>
	/// Rerolls every candidate tile to a random NORMAL type and replays its explosion. It does not
	/// check for a chain; the caller's next round does.
	/// </summary>
	private void ForceMatch ()
	{
		foreach (MPosition tile_pos in all_positions)
		{
			TELROZOTile tile = grid[tile_pos.col, tile_pos.row];
			do
			{
				tile.tile_type = TELROZOLevel.getRandomTile();
			} while (tile.tile_type.TileType != TILES.eTileType.NORMAL);
			tile.Refresh();
			tile.PlayExplosion();
		}
	} // ForceMatch()

	/// <summary>
	/// Keeps only non-null, uninfected tiles whose type is NORMAL. Specials, infected tiles and
	/// empty cells are never shuffled, rerolled or used as hint starts.
	/// </summary>
	private void IsolateAvailableTiles ()
	{
		if (all_positions != null)
		{
			for (int i = all_positions.Count - 1; i >= 0; i--)
			{
				all_positions[i].Dispose();
				all_positions.RemoveAt(i);
			}
		}
		all_positions = new List<MPosition>();
		foreach (TELROZOTile tile in grid)
		{
			if (null == tile || tile.isInfected || tile.tile_type.TileType != TILES.eTileType.NORMAL)
				continue;
			all_positions.Add(new MPosition(tile.grid_index_col, tile.grid_index_row));
		}
	} // IsolateAvailableTiles()

	/// <summary>
	/// Randomly pairs distinct candidates and swaps their tile types, not the tile objects. Both
	/// are removed from the working copy, the higher index first so the lower index stays valid.
	/// Example: 5 candidates give two swaps, and one keeps its type.
	/// </summary>
	private void ShuffleBoard(bool pregame = false)
	{
		List<MPosition> all_positions_copy = new List<MPosition>();
		foreach (MPosition mp in all_positions)
			all_positions_copy.Add(mp);
		while (all_positions_copy.Count > 1)
		{
			int ax = UnityEngine.Random.Range(0, all_positions_copy.Count);
			int bx = UnityEngine.Random.Range(0, all_positions_copy.Count);
			while (bx == ax)
				bx = UnityEngine.Random.Range(0, all_positions_copy.Count);
			TILES tile = grid[all_positions_copy[ax].col, all_positions_copy[ax].row].tile_type;
			grid[all_positions_copy[ax].col, all_positions_copy[ax].row].tile_type = grid[all_positions_copy[bx].col, all_positions_copy[bx].row].tile_type;
			grid[all_positions_copy[bx].col, all_positions_copy[bx].row].tile_type = tile;
			int min = ax < bx ? ax : bx;
			int max = ax > bx ? ax : bx;
			all_positions_copy.RemoveAt(max);
			all_positions_copy.RemoveAt(min);
		}
		if (!pregame)
			TELROZOEvents.OnReshuffleBoard();
	} // ShuffleBoard()

	/// <summary>
	/// Scans the board for chains that are possible -- this is going to be used to determine if the user has moves left
	/// </summary>
	private bool ScanForNoMoreMoves()
	{
		// Returns true when a move exists. Fewer candidates than MinTiles means no chain can form.
		// A special tile counts as a move by itself.
		if (all_positions.Count < DB.GAMEDATA[0].MinTiles)
			return false;
		foreach (MPosition tile_pos in all_positions)
		{
			TELROZOTile	current_tile = grid[tile_pos.col, tile_pos.row];
			if (null == current_tile)
				continue;
			if (current_tile.isSpecial)
				return true;
			int count = 0;
			List<TELROZOTile>	list = new List<TELROZOTile>();
			CountChain(ref count, ref list, current_tile);
			if (count >= DB.GAMEDATA[0].MinTiles)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Counts the chain
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="list">List of tiles already counted</param>
	/// <param name="tile">Tile.</param>
	private void CountChain(ref int count, ref List<TELROZOTile> list, TELROZOTile tile)
	{
		// Flood-fills through same-type selectable neighbours, adding each newly found one to
		// count and to list. Recursion stops as soon as count reaches MinTiles, so the result is
		// only a lower bound on the chain size.
		List<TELROZOTile>	surround_tiles = tile.SurroundingTiles();
		List<TELROZOTile>	targets = new List<TELROZOTile>();
		if (surround_tiles.Count == 0)
			return;
		foreach (TELROZOTile _tile in surround_tiles)
			if (__validateTileAsSelectable(_tile) && _tile.tile_type == tile.tile_type && !list.Contains(_tile))
				targets.Add(_tile);
		count += targets.Count;
		if (count >= DB.GAMEDATA[0].MinTiles)
			return;
		foreach (TELROZOTile _tile in targets)
			if (!list.Contains(_tile))
			{
				list.Add(_tile);
				CountChain(ref count, ref list, _tile);
			}
	} // CountChain() private

	/// <summary>
	/// Checks the eight neighbours row by row, from above-left to below-right, and returns the
	/// first selectable one whose type ID matches. Null input returns null.
	/// </summary>
	public TELROZOTile __sameTileInRange (TELROZOTile tile)
	{
		if (null == tile)
			return tile;

		if (__validateTileAsSelectable(tile.tileAboveLeft) && tile.tileAboveLeft.tile_type.ID == tile.tile_type.ID)
			return tile.tileAboveLeft;
		if (__validateTileAsSelectable(tile.tileAbove) && tile.tileAbove.tile_type.ID == tile.tile_type.ID)
			return tile.tileAbove;
		if (__validateTileAsSelectable(tile.tileAboveRight) && tile.tileAboveRight.tile_type.ID == tile.tile_type.ID)
			return tile.tileAboveRight;

		if (__validateTileAsSelectable(tile.tileBefore) && tile.tileBefore.tile_type.ID == tile.tile_type.ID)
			return tile.tileBefore;
		if (__validateTileAsSelectable(tile.tileAfter) && tile.tileAfter.tile_type.ID == tile.tile_type.ID)
			return tile.tileAfter;

		if (__validateTileAsSelectable(tile.tileBelowLeft) && tile.tileBelowLeft.tile_type.ID == tile.tile_type.ID)
			return tile.tileBelowLeft;
		if (__validateTileAsSelectable(tile.tileBelow) && tile.tileBelow.tile_type.ID == tile.tile_type.ID)
			return tile.tileBelow;
		if (__validateTileAsSelectable(tile.tileBelowRight) && tile.tileBelowRight.tile_type.ID == tile.tile_type.ID)
			return tile.tileBelowRight;

		return null;
	} // __sameTileInRange()

	/// <summary>
	/// Same filter as IsolateAvailableTiles: present, uninfected and of NORMAL type.
	/// </summary>
	public bool __validateTileAsSelectable (TELROZOTile tile)
	{
		if (null == tile || tile.isInfected || tile.tile_type.TileType != TILES.eTileType.NORMAL)
			return false;
		return true;
	} // __validateTileAsSelectable()

	/// <summary>
	/// True while hints must wait: an enemy is not idle, the player is dragging, a projectile is
	/// flying, the game is paused, a tutorial or popup is showing, or the board is not accepting
	/// input.
	/// </summary>
	private bool	InvalidClueCriteria { get {
			bool	invalid = true;
			if (!TELROZOCharacterEnemy.standing_idle || is_dragging || !TELROZOEnemyProjectile.NoProjectilesFlying || TELROZOLevel.isPaused || TELROZOShamusDialogue.tutorial_active || TELROZOModalBackground.popups_active > 0 ||  BOARD.GKSBOARDSTATE.CurrentState != BOARD.BoardState.ACCEPT_INPUT)
				invalid = false;
			return !invalid;
		} }

	/// <summary>
	/// Passing false cancels both pending hint steps without scheduling anything new.
	/// </summary>
	protected void ScheduleAClue (bool enabled)
	{
		if (enabled)
			ScheduleAClue();
		else
		{
			CancelInvoke("ShowClue");
			CancelInvoke("LookForAClue");
		}
	} // ScheduleAClue()

	/// <summary>
	/// When blocked, it cancels pending steps and retries itself after GetAClue seconds. Otherwise
	/// it restarts the single pending search timer, so repeated calls do not stack searches.
	/// </summary>
	protected void ScheduleAClue ()
	{
		if (InvalidClueCriteria)
		{
			ScheduleAClue(false);
			Invoke("ScheduleAClue", DB.GAMEDATA[0].GetAClue);
			return;
		}
		if (IsInvoking("LookForAClue"))
			CancelInvoke("LookForAClue");
		Invoke("LookForAClue", DB.GAMEDATA[0].GetAClue);
	} // ScheduleAClue()

	/// <summary>
	/// Checks the conditions again at fire time, because they may have changed during the delay. If
	/// no chain is found, the timer loop simply starts over.
	/// </summary>
	protected void LookForAClue ()
	{
		if (InvalidClueCriteria)
		{
			Debug.LogWarning("Looking for a clue discovered an abnormality");
			ScheduleAClue(false);
			Invoke("ScheduleAClue", DB.GAMEDATA[0].GetAClue);
			return;
		}
		FetchAClueChain();
		if (null == clue)
		{
			ScheduleAClue();
			return;
		}
		if (IsInvoking("ShowClue"))
			CancelInvoke("ShowClue");
		ShowClue();
	} // LookForAClue()

	protected void ShowClue ()
	{
		if (InvalidClueCriteria)
		{
			Debug.LogWarning("ShowClue discovered an abnormality");
			clue = null;
			ScheduleAClue(false);
			Invoke("ScheduleAClue", DB.GAMEDATA[0].GetAClue);
			return;
		}
		int	counter = 0;
		// Each tile after the first draws speed lines back to the one before it, so the hint
		// traces the order that ReorderClue produced.
		foreach (TELROZOTile tile in clue)
		{
			if (counter > 0)
				tile.ShowSpeedLines(clue[counter - 1], hints_arrow_alpha);
			++counter;
		}
		if (clue.Count < DB.GAMEDATA[0].MinTiles)	// Similar to first check in ScanForNoMoreMoves()
			HideClue();
	} // ShowClue()

	/// <summary>
	/// Clears the selection on the hint tiles and starts the next hint countdown.
	/// </summary>
	public void HideClue ()
	{
		if (null != clue)
			foreach (TELROZOTile tile in clue)
				tile.Unselect();
		clue = null;
		ScheduleAClue();
	} // HideClue()

	/// <summary>
	/// Tries each candidate as a start and collects its whole same-type group into clue, skipping
	/// specials. The first group reaching MinTiles is scored, ordered and returned; if none does,
	/// it returns null, and clue is left holding the last attempt.
	/// </summary>
	public List<TELROZOTile> FetchAClueChain ()
	{
		clue = null;
		IsolateAvailableTiles();
		if (all_positions.Count < DB.GAMEDATA[0].MinTiles)
			return null;

		foreach (MPosition tile_pos in all_positions)
		{
			clue = new List<TELROZOTile>();
			TELROZOTile current_tile = grid[tile_pos.col, tile_pos.row];
			if (null == current_tile || current_tile.isSpecial)
				continue;
			int count = 0;
			_FetchAChain(ref count, current_tile);
			if (count >= DB.GAMEDATA[0].MinTiles)
			{
				AssignPointsValue();
				ReorderClue();
				return clue;
			} // if (count >= match)
		} // foreach (MPosition...)
		return null;
	} // FetchAClueChain()

	/// <summary>
	/// Each clue tile adds one to itself and one to every clue tile among its eight neighbours.
	/// Tiles at the end of a chain get the lowest totals, which ReorderClue uses as the start.
	/// </summary>
	private void AssignPointsValue ()
	{
		foreach (TELROZOTile tile in clue)
		{
			++tile.clue_counter;
			if (tile.tileAbove != null && clue.Contains(tile.tileAbove))
				++tile.tileAbove.clue_counter;
			if (tile.tileAboveLeft != null && clue.Contains(tile.tileAboveLeft))
				++tile.tileAboveLeft.clue_counter;
			if (tile.tileAboveRight != null && clue.Contains(tile.tileAboveRight))
				++tile.tileAboveRight.clue_counter;
			if (tile.tileBefore != null && clue.Contains(tile.tileBefore))
				++tile.tileBefore.clue_counter;
			if (tile.tileAfter != null && clue.Contains(tile.tileAfter))
				++tile.tileAfter.clue_counter;
			if (tile.tileBelowLeft != null && clue.Contains(tile.tileBelowLeft))
				++tile.tileBelowLeft.clue_counter;
			if (tile.tileBelow != null && clue.Contains(tile.tileBelow))
				++tile.tileBelow.clue_counter;
			if (tile.tileBelowRight != null && clue.Contains(tile.tileBelowRight))
				++tile.tileBelowRight.clue_counter;
		} // foreach (TELROZOTile tile)
	} // AssignPointsValue()

	/// <summary>
	/// Begins at the lowest-counter tile and repeatedly steps to the neighbour that
	/// LowestSurroundingClue chooses from the tiles not yet used. It stops after the original count
	/// of steps or when no neighbour is returned, and any tiles left over are dropped from the
	/// hint.
	/// </summary>
	private void ReorderClue ()
	{
		int		minClue = int.MaxValue;
		TELROZOTile		lowest = null;
		for (int i = 0; i < clue.Count; ++i)
		{
			if (clue[i].clue_counter < minClue)
			{
				lowest = clue[i];
				minClue = lowest.clue_counter;
			}
		}
		List<TELROZOTile>	newClue = new List<TELROZOTile>();
		TELROZOTile			next = lowest;
		int				safety = 0;
		int				count = clue.Count;
		while (clue.Count > 0 && safety++ < count && next != null)
		{
			newClue.Add(next);
			clue.Remove(next);
			next = next.LowestSurroundingClue(clue);
		}
		clue = newClue;
	} // ReorderClue()

	/// <summary>
	/// Counts the chain
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="tile">Tile.</param>
	private void _FetchAChain(ref int count, TELROZOTile tile)
	{
		// Unlike CountChain, this has no early stop: it collects the full connected group into the
		// shared clue list, and the start tile is added only if a neighbour finds it.
		List<TELROZOTile> surround_tiles = tile.SurroundingTiles();
		List<TELROZOTile> targets = new List<TELROZOTile>();

		if (surround_tiles.Count == 0)
			return;

		foreach (TELROZOTile _tile in surround_tiles)
			if (__validateTileAsSelectable(_tile) && _tile.tile_type == tile.tile_type && !clue.Contains(_tile))
				targets.Add(_tile);
		count += targets.Count;
		foreach (TELROZOTile _tile in targets)
			if (!clue.Contains(_tile))
			{
				clue.Add(_tile);
				_CountClueChain(ref count, _tile);
			}
	} // _FetchAChain()

	/// <summary>
	/// Same walk as _FetchAChain, applied to each tile found; clue doubles as the visited set, so
	/// no tile is added twice.
	/// </summary>
	private void _CountClueChain(ref int count, TELROZOTile tile)
	{
		List<TELROZOTile>	surround_tiles = tile.SurroundingTiles();
		List<TELROZOTile>	targets = new List<TELROZOTile>();
		if (surround_tiles.Count == 0)
			return;
		foreach (TELROZOTile _tile in surround_tiles)
			if (__validateTileAsSelectable(_tile) && _tile.tile_type == tile.tile_type && !clue.Contains(_tile))
				targets.Add(_tile);
		count += targets.Count;
		foreach (TELROZOTile _tile in targets)
			if (!clue.Contains(_tile))
			{
				clue.Add(_tile);
				_CountClueChain(ref count, _tile);
			}
	} // _CountClueChain()
} // class TELROZOJewelsPanel
