/*
 * Runs the board's turn cycle with two linked state machines. State holds the current BoardState
 * and runs that state's handler once each time SetState switches to it at end of frame. StateTest,
 * built over State, has per-frame handlers that Update runs. Pointer callbacks build a chain of
 * adjacent same-type tiles in selected_items; committing it, or tapping a special tile, queues
 * tiles with staggered delays in wait_for_destroy for DO_DESTRUCTION to clear. Cleared tiles go
 * back to the emptyTiles pool, and the board loops through MOVE_EMPTY_TILES_UP,
 * CALCULATE_NEW_TILES and DROP_TILES until nothing falls, then burns down fire, spreads slime and
 * returns to IDLE. grid is indexed [column, row] with row 0 at the top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BOARD
{
	public class GKSBOARDSTATE : TELROZOJewelsPanel
	{
		/// <summary>
		/// Holds the current BoardState; the handlers registered in Start run once per change, from
		/// _ChangeState.
		/// </summary>
		private MBS.mbsStateMachine<BoardState> State;

		/// <summary>
		/// Built over State in Start; Update calls its PerformAction every frame, and only IDLE,
		/// ACCEPT_INPUT, DO_DESTRUCTION and DROP_TILES get non-null handlers, the other states
		/// being registered with null.
		/// </summary>
		private MBS.mbsStateMachineLeech<BoardState> StateTest;

		public AudioClip[] tile_audio;

		/// <summary>
		/// Set while mouse button 0 is held, from Update; OnPointerEnter uses it to start a chain
		/// when a press slides onto a tile.
		/// </summary>
		[NonSerialized]
		public bool touching;

		/// <summary>
		/// True when the turn started on a special tile, so OnSetStateCALCULATE_DESTRUCTION runs
		/// that tile's special action instead of NormalDestroy; OnPointerUp clears it for normal
		/// chains.
		/// </summary>
		private bool isSpecialTurn;

		/// <summary>
		/// Refreshed by OnRemainingMovesChanged and cleared by OnSetStateCALCULATE_NEW_TILES once
		/// enough collectibles have been placed in one column.
		/// </summary>
		private bool can_drop_collectible;

		/// <summary>
		/// Tile type of the chain's first tile; OnPointerEnter only extends the chain with tiles
		/// whose tile_type compares equal to it.
		/// </summary>
		private DBTypes.TILES remember_tile_type;

		/// <summary>
		/// Maps a special tile's tile_type.ID to the coroutine that queues its blast; indexing with
		/// an ID not added in Start throws KeyNotFoundException.
		/// </summary>
		private Dictionary<string, Func<MPosition, IEnumerator>> special_actions;

		/// <summary>
		/// Grid cell of the tile that started the turn; DoStateDO_DESTRUCTION does not fire a
		/// special action at this cell again, because OnSetStateCALCULATE_DESTRUCTION already fired
		/// it there.
		/// </summary>
		private MPosition chain_origin;

		private MPosition specialItem;

		/// <summary>
		/// Set in OnPointerDown and read by OnSetStateCALCULATE_DESTRUCTION to locate the turn's
		/// origin.
		/// </summary>
		private TELROZOTile first_in_line;

		/// <summary>
		/// The chain in selection order, the last entry being the newest tile; blast coroutines
		/// also append the tiles they queue, so chain length and attack counts include them.
		/// </summary>
		private List<TELROZOTile> selected_items;

		/// <summary>
		/// Longest chain committed since Start; beating it triggers a screenshot in OnPointerUp.
		/// </summary>
		private int longest_chain;

		/// <summary>
		/// Counts refills since the last TILES_SETTLED; at 15 or more, DoStateDROP_TILES sends the
		/// board to SLIDE_TILES instead of PRE_TILES_SETTLING.
		/// </summary>
		private int tile_drop_mode_counter;

		/// <summary>
		/// Cleared by MOVE_EMPTY_TILES_UP, by refills and by any tile still moving.
		/// DoStateDROP_TILES uses it to tell a fall that just finished, where it picks the next
		/// step and sets this true, from a board that was already still, which goes to IDLE.
		/// </summary>
		private bool doneApplyingGravity = true;

		/// <summary>
		/// Guards the once-per-turn block in DoStateDO_DESTRUCTION; reset only in
		/// OnSetStateTILES_SETTLED.
		/// </summary>
		private bool contact_top_section = true;

		[NonSerialized]
		public DBTypes.ENEMIES.eElement tile_type_this_turn;

		[NonSerialized]
		public DBTypes.ENEMIES.eElement enemy_type_this_turn;

		[NonSerialized]
		public float last_activity;

		[NonSerialized]
		public float shake;

		/// <summary>
		/// Static and public so other code can ask for one more gravity pass; DoStateDROP_TILES and
		/// TestNukesBeforeSettling read and clear it.
		/// </summary>
		public static bool force_redo_move_tiles_up;

		/// <summary>
		/// Tiles waiting for their destroyDelay to run out; DoStateDO_DESTRUCTION counts the delays
		/// down and keeps the board in that state until this list is empty.
		/// </summary>
		private List<TELROZOTile> wait_for_destroy = new List<TELROZOTile>();

		/// <summary>
		/// Chains longer than this, not equal to it, turn on the speed-lines object in
		/// OnPointerEnter.
		/// </summary>
		public int tilecount_for_speedlines = 5;

		private static GKSBOARDSTATE _instance = null;

		/// <summary>
		/// Counts slime overlays removed by TreatInfections since the last SpreadDisease; any
		/// non-zero value stops slime spreading at the next settle.
		/// </summary>
		private int slimers_destroyed;

		/// <summary>
		/// Looks up the scene's instance on first access and caches it; if none exists it stays
		/// null, and static members that dereference it throw NullReferenceException.
		/// </summary>
		public static GKSBOARDSTATE Instance
		{
			get
			{
				if (null == _instance)
				{
					_instance = UnityEngine.Object.FindObjectOfType<GKSBOARDSTATE>();
				}
				return _instance;
			}
		}

		public static BoardState CurrentState
		{
			get
			{
				return Instance.State.CurrentState;
			}
		}

		public DBTypes.TILES ChainTileType
		{
			get
			{
				return remember_tile_type;
			}
		}

		/// <summary>
		/// Reads Instance first so that _instance is filled before the second access.
		/// </summary>
		public static int CurrentChainLength
		{
			get
			{
				if (Instance.selected_items == null)
				{
					return 0;
				}
				return _instance.selected_items.Count;
			}
		}

		/// <summary>
		/// Proxy for the attack counts on GAME.SOLDEZATATEBASE.Instance: element writes change that
		/// shared array, and OnPointerDown's assignment replaces it with a fresh six-slot array
		/// each turn.
		/// </summary>
		private int[] currentAttackCount
		{
			get
			{
				return GAME.SOLDEZATATEBASE.Instance.currentAttackCount;
			}
			set
			{
				GAME.SOLDEZATATEBASE.Instance.currentAttackCount = value;
			}
		}

		/// <summary>
		/// The BUILD_BOARD request is deferred to end of frame by SetState, so special_actions is
		/// filled before any state handler can run.
		/// </summary>
		public override void Start()
		{
			base.Start();
			touching = false;
			longest_chain = 0;
			// DoStateDROP_TILES walks colDelay.Length and indexes speedForEachStack with the same
			// index, so both arrays need the same length.
			colDelay = new float[7];
			speedForEachStack = new float[7];
			State = new MBS.mbsStateMachine<BoardState>();
			State.AddState(BoardState.BUILD_BOARD, OnSetStateBUILD_BOARD);
			State.AddState(BoardState.IDLE, null);
			State.AddState(BoardState.ACCEPT_INPUT, OnSetStateACCEPT_INPUT);
			State.AddState(BoardState.CALCULATE_DESTRUCTION, OnSetStateCALCULATE_DESTRUCTION);
			State.AddState(BoardState.DO_DESTRUCTION, null);
			State.AddState(BoardState.MOVE_EMPTY_TILES_UP, OnSetStateMOVE_EMPTY_TILES_UP);
			State.AddState(BoardState.CALCULATE_NEW_TILES, OnSetStateCALCULATE_NEW_TILES);
			State.AddState(BoardState.DROP_TILES, null);
			State.AddState(BoardState.SLIDE_TILES, OnSetStateSLIDE_TILES);
			State.AddState(BoardState.TEST_DROP_TILES, OnSetStateTEST_DROP_TILES);
			State.AddState(BoardState.PRE_TILES_SETTLING, OnSetStatePRE_TILES_SETTLING);
			State.AddState(BoardState.TILES_SETTLED, OnSetStateTILES_SETTLED);
			StateTest = new MBS.mbsStateMachineLeech<BoardState>(State);
			// Gives every state a null per-frame handler first; the four states below then get
			// real ones.
			for (BoardState value = BoardState.BUILD_BOARD; value <= BoardState.TILES_SETTLED; value++)
			{
				StateTest.AddState(value, null);
			}
			StateTest.AddState(BoardState.IDLE, DoStateIDLE);
			StateTest.AddState(BoardState.ACCEPT_INPUT, DoStateACCEPT_INPUT);
			StateTest.AddState(BoardState.DO_DESTRUCTION, DoStateDO_DESTRUCTION);
			StateTest.AddState(BoardState.DROP_TILES, DoStateDROP_TILES);
			SetState(BoardState.BUILD_BOARD, true);
			special_actions = new Dictionary<string, Func<MPosition, IEnumerator>>();
			special_actions.Add("AREA_BLAST", Bomb);
			special_actions.Add("ROW_BLAST", RowDestroy);
			special_actions.Add("COL_BLAST", ColumnDestroy);
			special_actions.Add("ROW_COL_BLAST", RowAndColumnDestroy);
			TELROZOEvents.Instance.onRemainingMovesChange += OnRemainingMovesChanged;
			TELROZOEvents.Instance.onReturnToGame += OnReturnToGame;
		}

		/// <summary>
		/// Unsubscribes the two handlers Start added, so the event source keeps no reference to a
		/// destroyed board.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			TELROZOEvents.Instance.onRemainingMovesChange -= OnRemainingMovesChanged;
			TELROZOEvents.Instance.onReturnToGame -= OnReturnToGame;
		}

		/// <summary>
		/// Tracks mouse button 0 in touching, commits the chain on release through OnPointerUp,
		/// then runs the per-frame handler of the current state.
		/// </summary>
		private void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				touching = true;
			}
			if (Input.GetMouseButtonUp(0))
			{
				touching = false;
				OnPointerUp();
			}
			// With no touches and a held chain, each pass unselects and removes the entry at index
			// 0 while i advances, so entries are taken from the front of the list.
			if (Input.touchCount == 0 && selected_items != null && selected_items.Count > 0)
			{
				for (int i = 0; i < selected_items.Count; i++)
				{
					selected_items[0].Unselect();
					selected_items.RemoveAt(0);
				}
			}
			StateTest.PerformAction();
		}

		/// <summary>
		/// When no TELROZOShamusDialogue exists in the scene, the remaining moves are set to
		/// int.MaxValue.
		/// </summary>
		private void OnReturnToGame()
		{
			TELROZOShamusDialogue telroZoShamusDialogue = UnityEngine.Object.FindObjectOfType<TELROZOShamusDialogue>();
			if (null == telroZoShamusDialogue)
			{
				TELROZOLevel.remainingMoves = int.MaxValue;
			}
		}

		/// <summary>
		/// Requests a change unless the machine is already in new_state; force re-enters the same
		/// state. The check sees the current state, not changes still pending, so two calls in one
		/// frame both apply, in order. source is passed on, but _ChangeState never reads it.
		/// </summary>
		private void SetState(BoardState new_state, bool force = false, string source = "")
		{
			if (!State.CompareState(new_state) || force)
			{
				StartCoroutine(_ChangeState(new_state, source));
			}
		}

		/// <summary>
		/// Waiting for end of frame means the new state's handler never runs inside the call stack
		/// that requested it; after the switch, PerformAction runs that handler once.
		/// </summary>
		private IEnumerator _ChangeState(BoardState new_state, string source = "")
		{
			yield return new WaitForEndOfFrame();
			State.SetState(new_state);
			State.PerformAction();
		}

		/// <summary>
		/// Creates the chain list before the board is built; later code calls Count and Clear on it
		/// without null checks.
		/// </summary>
		private void OnSetStateBUILD_BOARD()
		{
			selected_items = new List<TELROZOTile>();
			InitializeBoard();
			SetState(BoardState.IDLE);
		}

		/// <summary>
		/// Rescans whether collectibles may drop each time the move count changes.
		/// </summary>
		private void OnRemainingMovesChanged()
		{
			can_drop_collectible = TELROZOLevel.CurrentLevelInfo.ScanForCollectibleDrop();
		}

		private void OnSetStateACCEPT_INPUT()
		{
			is_dragging = false;
			TELROZOEvents.OnEnableTiles(true);
		}

		/// <summary>
		/// Fires the special action at the first tile on special turns, or queues the whole chain
		/// through NormalDestroy; both paths request DO_DESTRUCTION.
		/// </summary>
		private void OnSetStateCALCULATE_DESTRUCTION()
		{
			is_dragging = false;
			chain_origin = new MPosition(first_in_line.grid_index_col, first_in_line.grid_index_row);
			if (isSpecialTurn)
			{
				StartCoroutine(special_actions[first_in_line.tile_type.ID](chain_origin));
			}
			else
			{
				NormalDestroy();
			}
		}

		/// <summary>
		/// Lets tiles fall by swapping them into empty cells. Scanning from the bottom row up, an
		/// empty cell takes the tile directly above it, or, if that one is an obstacle, the tile
		/// above-left and then the one above-right. Passes repeat while anything moved or row 0
		/// still has a gap, up to cols passes, and the result picks refill or DROP_TILES.
		/// </summary>
		private void OnSetStateMOVE_EMPTY_TILES_UP()
		{
			bool flag = false;
			doneApplyingGravity = false;
			bool flag2 = true;
			int num = 0;
			// The scan runs bottom to top, so each pass moves a tile down at most one row; a gap
			// three rows deep needs three passes.
			while (flag2 && num++ < cols)
			{
				flag2 = false;
				for (int num2 = rows - 1; num2 > 0; num2--)
				{
					for (int i = 0; i < cols; i++)
					{
						TELROZOTile tileAt = GetTileAt(i, num2);
						TELROZOTile tileAt2 = GetTileAt(i, num2 - 1);
						// Only empty cells with a tile above them are filled.
						if (null != tileAt || null == tileAt2)
						{
							continue;
						}
						if (tileAt2.tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE)
						{
							// At column 0 tileAt2 stays the obstacle, which sends the search on to
							// the above-right tile.
							if (i > 0)
							{
								tileAt2 = GetTileAt(i - 1, num2 - 1);
							}
							if (null == tileAt2 || tileAt2.tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE)
							{
								if (i < cols - 1)
								{
									tileAt2 = GetTileAt(i + 1, num2 - 1);
								}
							}
						}
						if (null != tileAt2 && tileAt2.tile_type.TileType != DBTypes.TILES.eTileType.OBSTACTLE)
						{
							flag = true;
							flag2 = true;
							SwapTiles(i, num2, tileAt2.grid_index_col, tileAt2.grid_index_row);
						}
					}
				}
				// A gap left in row 0 also counts as change, because only CALCULATE_NEW_TILES
				// fills row 0.
				for (int j = 0; j < cols; j++)
				{
					if (null == grid[j, 0])
					{
						flag = true;
						flag2 = true;
					}
				}
			}
			SetState(flag ? BoardState.CALCULATE_NEW_TILES : BoardState.DROP_TILES);
		}

		/// <summary>
		/// Fills the run of empty cells at the top of each column with tiles from emptyTiles and
		/// places them above the board, so DROP_TILES moves them in; emptyTiles must hold at least
		/// as many tiles as there are gaps.
		/// </summary>
		private void OnSetStateCALCULATE_NEW_TILES()
		{
			// Pooled tiles are about to be reused, so leftover overlays are removed first.
			for (int i = 0; i < emptyTiles.Count; i++)
			{
				emptyTiles[i].DestroyMonsterOverlay();
			}
			for (int j = 0; j < cols; j++)
			{
				int num = 0;
				TELROZOTile telroZoTile = grid[j, 0];
				// A column capped by an obstacle in row 0 gets no new tiles; otherwise num counts
				// the empty cells from the top down to the first tile.
				if (null == telroZoTile || telroZoTile.tile_type.TileType != DBTypes.TILES.eTileType.OBSTACTLE)
				{
					for (int k = 0; k < rows; k++)
					{
						if (null != grid[j, k])
						{
							break;
						}
						num++;
					}
				}
				if (num > 0)
				{
					doneApplyingGravity = false;
				}
				int num2 = 0;
				for (int l = 0; l < num; l++)
				{
					TELROZOTile telroZoTile2 = emptyTiles[0];
					grid[j, l] = telroZoTile2;
					emptyTiles.Remove(telroZoTile2);
					telroZoTile2.SetTileGridPosition(j, l);
					// With num = 3, the tiles for rows 0, 1 and 2 start at rows -3, -2 and -1,
					// keeping their order above the board.
					telroZoTile2.rectTransform.anchoredPosition = getPositionOfGridLocation(j, -(num - l));
					telroZoTile2.isLocked = false;
					// num2 counts collectibles placed in this column; reaching CollectiblesToDrop
					// clears can_drop_collectible, so later columns get normal tiles until
					// OnRemainingMovesChanged rescans.
					if (can_drop_collectible && num2 < TELROZOLevel.CurrentLevelInfo.CollectiblesToDrop)
					{
						string s = TELROZOLevel.CurrentLevelInfo.Collectibles[UnityEngine.Random.Range(0, TELROZOLevel.CurrentLevelInfo.CollectibleCount)];
						telroZoTile2.tile_type = DB.TILES[s];
						if (++num2 >= TELROZOLevel.CurrentLevelInfo.CollectiblesToDrop)
						{
							can_drop_collectible = false;
						}
					}
					else
					{
						// Rerolls until the random tile is of NORMAL type, so a refill never
						// creates another kind of tile directly.
						do
						{
							telroZoTile2.tile_type = TELROZOLevel.getRandomTile();
						}
						while (telroZoTile2.tile_type.TileType != DBTypes.TILES.eTileType.NORMAL);
					}
					telroZoTile2.Refresh();
					OverlayPowerupDisplay(telroZoTile2);
				}
			}
			tile_drop_mode_counter++;
			SetState(BoardState.DROP_TILES);
		}

		/// <summary>
		/// Runs checkForDiagonalFall on every free-moving tile from the bottom row up; any true
		/// result sends the board back to MOVE_EMPTY_TILES_UP so tiles fall again.
		/// </summary>
		private void OnSetStateSLIDE_TILES()
		{
			bool flag = true;
			for (int num = rows - 1; num >= 0; num--)
			{
				for (int i = 0; i < cols; i++)
				{
					TELROZOTile telroZoTile = grid[i, num];
					if (!(null == telroZoTile) && !telroZoTile.isSolid && telroZoTile.tile_type.TileType != DBTypes.TILES.eTileType.OBSTACTLE && telroZoTile.tile_type.TileType != DBTypes.TILES.eTileType.EMPTY && grid[i, num].checkForDiagonalFall(i, num, true))
					{
						flag = false;
					}
				}
			}
			if (!flag)
			{
				SetState(BoardState.MOVE_EMPTY_TILES_UP);
				return;
			}
			// With nothing sliding, a non-empty pool also leads back to MOVE_EMPTY_TILES_UP; only
			// an empty pool moves on to TEST_DROP_TILES.
			SetState(emptyTiles.Count == 0 ? BoardState.TEST_DROP_TILES : BoardState.MOVE_EMPTY_TILES_UP);
		}

		/// <summary>
		/// Only SLIDE_TILES sets this state, and DoStateDROP_TILES chooses SLIDE_TILES only when
		/// tile_drop_mode_counter is at least 15. The counter only rises until TILES_SETTLED, so
		/// the else branch is the one taken. Below 15, the first null cell would send the board to
		/// MOVE_EMPTY_TILES_UP, and otherwise no new state would be set.
		/// </summary>
		private void OnSetStateTEST_DROP_TILES()
		{
			if (tile_drop_mode_counter < 15)
			{
				for (int i = 0; i < cols; i++)
				{
					for (int j = 0; j < rows; j++)
					{
						TELROZOTile telroZoTile = grid[i, j];
						if (telroZoTile == null)
						{
							SetState(BoardState.MOVE_EMPTY_TILES_UP);
							return;
						}
					}
				}
			}
			else
			{
				SetState(BoardState.PRE_TILES_SETTLING);
			}
		}

		/// <summary>
		/// Settling runs as a coroutine so the tile-timer event gets a frame before fires and slime
		/// are handled.
		/// </summary>
		private void OnSetStatePRE_TILES_SETTLING()
		{
			StartCoroutine(TestNukesBeforeSettling());
		}

		/// <summary>
		/// Ends the turn: resets each column's fall speed to InitialSpeed, the refill counter and
		/// the once-per-turn guard, then returns to IDLE.
		/// </summary>
		private void OnSetStateTILES_SETTLED()
		{
			TELROZOEvents.OnTilesHaveSettled();
			for (int i = 0; i < speedForEachStack.Length; i++)
			{
				speedForEachStack[i] = DB.GAMEDATA[0].InitialSpeed;
			}
			tile_drop_mode_counter = 0;
			contact_top_section = true;
			SetState(BoardState.IDLE);
		}

		/// <summary>
		/// Yielding the integer 10 waits one frame, not ten. A pending force_redo_move_tiles_up, or
		/// a fire that burned out, sends the board back into the gravity loop; only when neither
		/// happens are the turn's lists cleared, slime spread and the settle finished.
		/// </summary>
		private IEnumerator TestNukesBeforeSettling()
		{
			TELROZOEvents.OnUpdateTileTimer();
			yield return 10;
			if (force_redo_move_tiles_up)
			{
				force_redo_move_tiles_up = false;
				SetState(BoardState.MOVE_EMPTY_TILES_UP);
			}
			else if (StokeTheFires())
			{
				SetState(BoardState.MOVE_EMPTY_TILES_UP);
			}
			else
			{
				selected_items.Clear();
				wait_for_destroy.Clear();
				SpreadDisease();
				SetState(BoardState.TILES_SETTLED);
			}
		}

		/// <summary>
		/// Checked every frame; input opens only when the game, hero and UDEA are all idle, the
		/// game is underway and not over, and moves remain.
		/// </summary>
		private void DoStateIDLE()
		{
			if (GAME.SOLDEZATATEBASE.Instance.IsIdle && GAME.SOLDEZATATEBASE.Instance.GameIsUnderway && TELROZOCharacterHero.IsIdle && TELROZOLevel.RemainingMoves > 0 && UDEA.State == eUDEAState.Idle && !TELROZOLevel.isGameOver)
			{
				SetState(BoardState.ACCEPT_INPUT);
			}
		}

		/// <summary>
		/// Checked every frame; goes back to IDLE as soon as UDEA becomes active or the game leaves
		/// its IDLE state.
		/// </summary>
		private void DoStateACCEPT_INPUT()
		{
			if (UDEA.State == eUDEAState.Active || GAME.SOLDEZATATEBASE.Instance.CurrentState != GAME.GameState.IDLE)
			{
				SetState(BoardState.IDLE);
			}
		}

		/// <summary>
		/// Each frame, every queued tile's destroyDelay is lowered by the frame time, and the tile
		/// is destroyed once it reaches zero.
		/// </summary>
		private void DoStateDO_DESTRUCTION()
		{
			if (wait_for_destroy.Count > 0)
			{
				for (int i = 0; i < wait_for_destroy.Count; i++)
				{
					// A tile queued with 0.3 s lasts about 18 frames at 60 fps.
					wait_for_destroy[i].destroyDelay -= Time.deltaTime;
					if (wait_for_destroy[i].destroyDelay > 0f)
					{
						continue;
					}
					TELROZOTile telroZoTile = wait_for_destroy[i];
					// A queued special tile fires its own action here, which chains blasts.
					// StartCoroutine runs that action up to its first yield at once, so the action
					// still sees this tile in the queue.
					if (telroZoTile.tile_type.TileType == DBTypes.TILES.eTileType.SPECIAL)
					{
						MPosition mPosition = new MPosition(telroZoTile.grid_index_col, telroZoTile.grid_index_row);
						if (mPosition != chain_origin)
						{
							StartCoroutine(special_actions[telroZoTile.tile_type.ID](mPosition));
						}
					}
					else
					{
						SpawnFlyingItem(telroZoTile);
						TELROZOEvents.OnTileCleared(telroZoTile.tile_type);
					}
					telroZoTile.reset();
					telroZoTile.PlayExplosion();
					// Parks the tile off the board. emptyTiles.Count is read before
					// ReturnTileToPool adds the tile, so each parked tile gets its own slot, e.g.
					// row 3 when three tiles are already pooled.
					telroZoTile.rectTransform.anchoredPosition = getPositionOfGridLocation(cols + 1, emptyTiles.Count);
					shake = 1f;
					// Neighbours' infections are weakened before the grid cell is cleared.
					TreatInfections(telroZoTile);
					if (null != telroZoTile.special_effect)
					{
						UITileSpecialEffectManager.Repool(telroZoTile.special_effect);
					}
					selected_items.Remove(telroZoTile);
					// Removing the current entry shifts the next one into index i, so that tile is
					// handled on a later frame.
					wait_for_destroy.Remove(telroZoTile);
					ReturnTileToPool(telroZoTile);
					// The null cell is the gap that MOVE_EMPTY_TILES_UP fills.
					grid[telroZoTile.grid_index_col, telroZoTile.grid_index_row] = null;
				}
				return;
			}
			// contact_top_section is reset only in TILES_SETTLED, so one move is spent and tiles
			// are disabled once per turn, however many times the queue empties.
			if (contact_top_section)
			{
				contact_top_section = false;
				TELROZOEvents.OnTileDestructionStarts();
				TELROZOLevel.RemainingMoves--;
				TELROZOEvents.OnRevertFromOverride(eTileActiveState.Inactive);
				TELROZOEvents.OnEnableTiles(false);
			}
			SetState(BoardState.MOVE_EMPTY_TILES_UP);
		}

		/// <summary>
		/// Each frame, ApplyGravity is called on every tile, bottom row first; any false return
		/// means a tile is still moving.
		/// </summary>
		private void DoStateDROP_TILES()
		{
			int[] array = new int[rows];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = cols - 1;
			}
			bool flag = true;
			for (int num = rows - 1; num >= 0; num--)
			{
				for (int j = 0; j < cols; j++)
				{
					TELROZOTile tileAt = GetTileAt(j, num);
					if (null != tileAt && !tileAt.ApplyGravity())
					{
						flag = false;
						doneApplyingGravity = false;
					}
				}
			}
			// While tiles move, each column first waits out its colDelay and then gains 9.8 ×
			// deltaTime × Gravity speed per frame, until it reaches or passes 2.5 × Gravity.
			// Gravity 2 gives a cap of 5 and about 0.33 per frame at 60 fps.
			if (!doneApplyingGravity)
			{
				for (int k = 0; k < colDelay.Length; k++)
				{
					if (colDelay[k] <= 0f)
					{
						if (speedForEachStack[k] < DB.GAMEDATA[0].Gravity * 2.5f)
						{
							speedForEachStack[k] += 9.8f * Time.deltaTime * DB.GAMEDATA[0].Gravity;
						}
					}
					else
					{
						colDelay[k] -= Time.deltaTime;
					}
				}
			}
			// Stay in this state until every tile has stopped.
			if (!flag)
			{
				return;
			}
			// First frame with all tiles still after a fall. Removing bottom-row collectibles or
			// timed tiles needs another gravity pass, and the || skips checkForTimedObjects in a
			// frame where a collectible was found.
			if (!doneApplyingGravity)
			{
				doneApplyingGravity = true;
				if (force_redo_move_tiles_up)
				{
					force_redo_move_tiles_up = false;
					SetState(BoardState.MOVE_EMPTY_TILES_UP);
				}
				else if (checkForCollectable() || checkForTimedObjects())
				{
					SetState(BoardState.MOVE_EMPTY_TILES_UP);
				}
				else if (tile_drop_mode_counter < 15)
				{
					SetState(BoardState.PRE_TILES_SETTLING);
				}
				else
				{
					SetState(BoardState.SLIDE_TILES);
				}
			}
			else
			{
				// Tiles were already still when this state began, so there is no cascade to
				// continue.
				SetState(BoardState.IDLE);
			}
		}

		/// <summary>
		/// Picks the clip by chain length, capped at the last clip: with five clips, a chain of 2
		/// plays clip 2 and a chain of 7 plays clip 4. tile_audio must not be empty.
		/// </summary>
		private void PlayTileSelectAudio()
		{
			int num = ((selected_items.Count >= tile_audio.Length) ? (tile_audio.Length - 1) : selected_items.Count);
			TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.Explosions, tile_audio[num], Inventory.SFXVolume, -1f, true);
		}

		/// <summary>
		/// Extends or trims the chain as the pointer moves over tiles, then updates the damage
		/// preview, the speed lines and the sound.
		/// </summary>
		public void OnPointerEnter(TELROZOTile currentTile)
		{
			// A press that began off the tiles starts the chain at the first tile it enters.
			if (!is_dragging && touching)
			{
				TELROZOEvents.OnTileSelectionVerify();
				OnPointerDown(currentTile);
				return;
			}
			if (currentTile.tile_type != remember_tile_type)
			{
				return;
			}
			// Inactive tiles never join, and an Active tile needs a drag in progress during
			// ACCEPT_INPUT; other tile states fall through to the checks below.
			switch (currentTile.CurrentTileState)
			{
			case eTileActiveState.Inactive:
				return;
			case eTileActiveState.Active:
				if (!State.CompareState(BoardState.ACCEPT_INPUT) || !is_dragging)
				{
					return;
				}
				break;
			}
			// Only plain, uninfected, fully opaque tiles join, and only in ACCEPT_INPUT or IDLE
			// with a chain already started.
			if (currentTile.tile_type.TileType != DBTypes.TILES.eTileType.NORMAL || currentTile.infectionLevel > 0 || currentTile.isInfected || currentTile.Alpha < 1f || ((!State.CompareState(BoardState.ACCEPT_INPUT) && !State.CompareState(BoardState.IDLE)) || selected_items.Count == 0))
			{
				return;
			}
			int num = selected_items.IndexOf(currentTile);
			if (num == -1 && currentTile.tile_type == remember_tile_type && currentTile != selected_items[selected_items.Count - 1])
			{
				// The new tile must touch the last one, diagonals included: from (2,3), (3,4)
				// joins but (4,3) does not.
				if (selected_items.Count > 0 && Mathf.Abs(selected_items[selected_items.Count - 1].grid_index_col - currentTile.grid_index_col) <= 1 && Mathf.Abs(selected_items[selected_items.Count - 1].grid_index_row - currentTile.grid_index_row) <= 1)
				{
					if (selected_items.Count > 0)
					{
						currentTile.ShowSpeedLines(selected_items[selected_items.Count - 1], 1f);
					}
					currentTile.Select();
					selected_items.Add(currentTile);
				}
			}
			else if (num != -1)
			{
				// i-- then i++ leaves i at num + 1, so the entries after the re-entered tile are
				// removed one by one: with A, B, C, D, entering B again removes C and then D.
				for (int i = num + 1; i < selected_items.Count; i--, i++)
				{
					GetTileAt(selected_items[i].grid_index_col, selected_items[i].grid_index_row).Unselect();
					selected_items.Remove(selected_items[i]);
				}
			}
			// Below MinTiles the attack preview is cleared; otherwise the count is stored under
			// the chain's tile index, and a count of 2 or less stores 0.
			if (selected_items.Count < DB.GAMEDATA[0].MinTiles)
			{
				TELROZOEvents.OnSetEffect(string.Empty, 0);
				for (int j = 0; j < currentAttackCount.Length; j++)
				{
					currentAttackCount[j] = 0;
				}
				TELROZOEvents.OnSetDamageToEnemyText(-1);
			}
			else
			{
				currentAttackCount[remember_tile_type.TileIndex()] = ((selected_items.Count > 2) ? selected_items.Count : 0);
				TELROZOLevel.CalculateDamageFromTiles(currentAttackCount[remember_tile_type.TileIndex()], tile_type_this_turn, enemy_type_this_turn, remember_tile_type.TileIndex(), true);
				TELROZOCharacterHero.DetermineTotalEnemyDamage(remember_tile_type.TileIndex());
				TELROZOEvents.OnHeroSetWeaponEffect(remember_tile_type.TileIndex(), selected_items.Count);
				// Tile indices above 3 show no damage number.
				if (remember_tile_type.TileIndex() > 3)
				{
					TELROZOEvents.OnSetDamageToEnemyText(-1);
				}
				else
				{
					TELROZOEvents.OnSetDamageToEnemyText(TELROZOCharacterHero.damageToDealEnemy);
				}
			}
			// Indices 4 and 5 also need their own show_speed_lines flag set on the game object.
			switch (remember_tile_type.TileIndex())
			{
			case 4:
				GAME.SOLDEZATATEBASE.Instance.anime_speed_lines.SetActive(selected_items.Count > tilecount_for_speedlines && GAME.SOLDEZATATEBASE.Instance.show_speed_lines_for_hearts);
				break;
			case 5:
				GAME.SOLDEZATATEBASE.Instance.anime_speed_lines.SetActive(selected_items.Count > tilecount_for_speedlines && GAME.SOLDEZATATEBASE.Instance.show_speed_lines_for_shields);
				break;
			default:
				GAME.SOLDEZATATEBASE.Instance.anime_speed_lines.SetActive(selected_items.Count > tilecount_for_speedlines);
				break;
			}
			if (GAME.SOLDEZATATEBASE.Instance.anime_speed_lines.activeSelf)
			{
				GAME.SOLDEZATATEBASE.Instance.anim_speed_line_gradient_image.sprite = GAME.SOLDEZATATEBASE.Instance.speed_line_gradients[remember_tile_type.TileIndex()];
			}
			if (selected_items.Count > 0 && currentTile.tile_type == remember_tile_type)
			{
				PlayTileSelectAudio();
			}
		}

		/// <summary>
		/// Starts a new turn on the pressed tile when nothing else is going on. Refusals from the
		/// first check raise OnTileSelectionVerify; the tile-state checks below return silently.
		/// </summary>
		public void OnPointerDown(TELROZOTile currentTile)
		{
			if (currentTile.Alpha < 1f)
			{
				currentTile.isSelected = false;
			}
			if (!TELROZOCharacterEnemy.standing_idle || is_dragging || !touching || currentTile.Alpha < 1f || selected_items.Count > 0 || !TELROZOEnemyProjectile.NoProjectilesFlying || TELROZOLevel.isPaused || TELROZOModalBackground.popups_active > 0 || HPowerup.shop_open)
			{
				TELROZOEvents.OnTileSelectionVerify();
				return;
			}
			switch (currentTile.CurrentTileState)
			{
			case eTileActiveState.OverrideInactive:
			case eTileActiveState.Active:
				if ((!State.CompareState(BoardState.ACCEPT_INPUT) && !State.CompareState(BoardState.IDLE)) || (!TELROZOCharacterEnemy.standing_idle || !TELROZOCharacterHero.IsIdle))
				{
					return;
				}
				break;
			case eTileActiveState.Inactive:
				return;
			}
			// Each turn starts from zeroed six-slot arrays for the shared attack counts and the
			// level's points.
			currentAttackCount = new int[6];
			TELROZOLevel.PointsFromTiles = new int[6];
			if (currentTile.isSelectable)
			{
				HideClue();
				first_in_line = currentTile;
				// A special tile is fired at once and never dragged; a normal tile starts a chain
				// that OnPointerEnter extends.
				isSpecialTurn = currentTile.isSpecial;
				is_dragging = !isSpecialTurn;
				wait_for_destroy.Clear();
				selected_items.Clear();
				if (isSpecialTurn)
				{
					DoSpecialTileSelect(currentTile);
				}
				else
				{
					DoNormalTileSelect(currentTile);
				}
			}
		}

		/// <summary>
		/// Records the chain's tile type, the targeted enemy's element and the element of a FIRE,
		/// ICE, LIGHTNING or POISON tile, NONE for any other ID; OnPointerEnter passes these to the
		/// damage calculation.
		/// </summary>
		private void DoNormalTileSelect(TELROZOTile currentTile)
		{
			if (selected_items.IndexOf(currentTile) != -1)
			{
				return;
			}
			remember_tile_type = currentTile.tile_type;
			selected_items.Add(currentTile);
			currentTile.Select();
			enemy_type_this_turn = ((null == TELROZOLevel.currentlyTargetedEnemy) ? DBTypes.ENEMIES.eElement.NONE : TELROZOLevel.currentlyTargetedEnemy.enemyType.Element);
			tile_type_this_turn = DBTypes.ENEMIES.eElement.NONE;
			switch (currentTile.tile_type.ID)
			{
			case "FIRE":
				tile_type_this_turn = DBTypes.ENEMIES.eElement.FIRE;
				break;
			case "ICE":
				tile_type_this_turn = DBTypes.ENEMIES.eElement.ICE;
				break;
			case "LIGHTNING":
				tile_type_this_turn = DBTypes.ENEMIES.eElement.LIGHTNING;
				break;
			case "POISON":
				tile_type_this_turn = DBTypes.ENEMIES.eElement.POISON;
				break;
			}
			PlayTileSelectAudio();
		}

		private void DoSpecialTileSelect(TELROZOTile currentTile)
		{
			chain_origin = new MPosition(currentTile.grid_index_col, currentTile.grid_index_row);
			SetState(BoardState.CALCULATE_DESTRUCTION, false, "DoSpecialtileSelect");
		}

		/// <summary>
		/// Abandons a chain that is too short: unselects each tile and resets its scale to 1.
		/// </summary>
		private void RevertToSelectionState()
		{
			foreach (TELROZOTile selected_item in selected_items)
			{
				selected_item.Unselect();
				Transform transform = GetTileAt(selected_item.grid_index_col, selected_item.grid_index_row).transform;
				transform.localScale = new Vector3(1f, 1f, 1f);
			}
			selected_items.Clear();
		}

		/// <summary>
		/// Ignored unless the game is idle and the board is in ACCEPT_INPUT or IDLE. Commits a
		/// chain of at least 3 tiles, or of the tutorial's required length, and abandons any
		/// shorter one.
		/// </summary>
		public void OnPointerUp()
		{
			if (!GAME.SOLDEZATATEBASE.Instance.IsIdle || ((!State.CompareState(BoardState.ACCEPT_INPUT) && !State.CompareState(BoardState.IDLE)) ? true : false))
			{
				TELROZOEvents.OnTileSelectionVerify();
				return;
			}
			TELROZOEvents.OnSetDamageToEnemyText(-1);
			is_dragging = false;
			if ((TELROZOShamusDialogue.tutorial_active && selected_items.Count >= TELROZOShamusDialogue.required_chain_length) || (!TELROZOShamusDialogue.tutorial_active && selected_items.Count > 2))
			{
				TELROZOCharacterHero.Instance.ChangeState(eAnimationState.Idle);
				if (selected_items.Count > longest_chain)
				{
					longest_chain = selected_items.Count;
					TELROZOScreenshots.CaptureScreenshot(0, true);
				}
				// A long enough chain turns its last tile into a power tile, which is taken out of
				// the chain and so survives the destruction; before level SpecialsStartAt this
				// only happens in the tutorial.
				DBTypes.TILES tILES = getSpecialTileForTileCount(selected_items.Count, remember_tile_type);
				if (!TELROZOShamusDialogue.tutorial_active && TELROZOLevel.CurrentLevelInfo.ID < DB.GAMEDATA[0].SpecialsStartAt)
				{
					tILES = null;
				}
				if (tILES != null)
				{
					DBTypes.TILES newType = tILES;
					int grid_index_col = selected_items[selected_items.Count - 1].grid_index_col;
					int grid_index_row = selected_items[selected_items.Count - 1].grid_index_row;
					SetTileAt(grid_index_col, grid_index_row, newType);
					TELROZOTile telroZoTile = selected_items[selected_items.Count - 1];
					telroZoTile.Unselect();
					telroZoTile.Refresh();
					if (null != telroZoTile.special_effect)
					{
						UITileSpecialEffectManager.Repool(telroZoTile.special_effect);
					}
					selected_items.Remove(telroZoTile);
					wait_for_destroy.Remove(telroZoTile);
				}
				isSpecialTurn = false;
				SetState(BoardState.CALCULATE_DESTRUCTION, false, "OnPointerUp");
				TELROZOEvents.OnChainReactionStart();
				if (TELROZOShamusDialogue.tutorial_active)
				{
					TELROZOShamusDialogue.ResetChainLength();
				}
			}
			else
			{
				RevertToSelectionState();
				TELROZOEvents.OnSetEffect("none", 0);
			}
		}

		/// <summary>
		/// Each matching POWERTILES entry overwrites the result, so the last match in DB order
		/// wins: with entries needing 5 and then 7 tiles, a chain of 8 gets the tile for the 7-tile
		/// entry and a chain of 4 gets null.
		/// </summary>
		public static DBTypes.TILES getSpecialTileForTileCount(int tileCount, DBTypes.TILES tileType)
		{
			DBTypes.TILES result = null;
			foreach (DBTypes.POWERTILES pOWERTILE in DB.POWERTILES)
			{
				if (pOWERTILE.TilesRequired <= tileCount && (pOWERTILE.TileType == "ANY" || pOWERTILE.TileType == tileType.ID))
				{
					foreach (DBTypes.TILES tILE in DB.TILES)
					{
						if (tILE.ID == pOWERTILE.ID)
						{
							result = tILE;
						}
					}
				}
			}
			return result;
		}

		private void StartTileDestruction()
		{
			SetState(BoardState.DO_DESTRUCTION);
		}

		/// <summary>
		/// Queues a tile with destroyDelay = 0.1 × increment + offset and returns increment + 1, or
		/// returns increment unchanged if the tile is null, already queued or still counting down;
		/// increment 3 with offset 0.25 gives 0.55 s. add_to_tile_count also appends it to
		/// selected_items and counts it toward its tile index's attack.
		/// </summary>
		private int AddTilesToDestructionQueue(TELROZOTile tile, int increment = 0, float offset = 0f, bool add_to_tile_count = true)
		{
			if (wait_for_destroy.Contains(tile))
			{
				return increment;
			}
			if (null != tile && tile.destroyDelay <= 0f)
			{
				tile.destroyDelay = 0.1f * (float)increment + offset;
				increment++;
				wait_for_destroy.Add(tile);
				if (add_to_tile_count)
				{
					selected_items.Add(tile);
					int num = tile.tile_type.TileIndex();
					if (num >= 0 && num < currentAttackCount.Length)
					{
						currentAttackCount[num]++;
					}
				}
			}
			return increment;
		}

		/// <summary>
		/// Queues the bomb tile and each destroyable neighbour from SurroundingTiles, all with zero
		/// delay because increment stays 0. When fired from DoStateDO_DESTRUCTION the bomb tile is
		/// still queued, so added_already is true and the state already running finishes the work.
		/// </summary>
		private IEnumerator Bomb(MPosition gridPos)
		{
			float destroy_delay = 0f;
			TELROZOTile currentTile = GetTileAt(gridPos.col, gridPos.row);
			currentTile.PlayExplosion();
			int increment = 0;
			bool added_already = wait_for_destroy.Contains(currentTile);
			if (!added_already)
			{
				AddTilesToDestructionQueue(currentTile, increment);
			}
			List<TELROZOTile> surrounding = currentTile.SurroundingTiles();
			if (surrounding == null || surrounding.Count == 0)
			{
				if (added_already)
				{
					yield break;
				}
				yield return new WaitForEndOfFrame();
				StartTileDestruction();
				yield break;
			}
			int num = 0;
			foreach (TELROZOTile item in surrounding)
			{
				if (null != item && !wait_for_destroy.Contains(item) && item.isDestroyable)
				{
					AddTilesToDestructionQueue(item, increment, destroy_delay);
					num++;
				}
			}
			yield return new WaitForEndOfFrame();
			// Destruction starts here if this bomb queued itself or added a neighbour.
			if (num > 0 || !added_already)
			{
				StartTileDestruction();
			}
		}

		/// <summary>
		/// ColumnDestroy and RowDestroy differ only in the direction passed to ChainReaction.
		/// </summary>
		private IEnumerator ColumnDestroy(MPosition gridPos)
		{
			float first_delay = 0f;
			TELROZOTile currentTile = GetTileAt(gridPos.col, gridPos.row);
			ChainReaction(currentTile, false, out first_delay);
			yield return new WaitForEndOfFrame();
			StartTileDestruction();
		}

		private IEnumerator RowDestroy(MPosition gridPos)
		{
			float first_delay = 0f;
			TELROZOTile currentTile = GetTileAt(gridPos.col, gridPos.row);
			ChainReaction(currentTile, true, out first_delay);
			yield return new WaitForEndOfFrame();
			StartTileDestruction();
		}

		/// <summary>
		/// The column pass is offset by the row pass's first_delay so it follows the row blast; the
		/// centre tile is skipped the second time because it is already queued.
		/// </summary>
		private IEnumerator RowAndColumnDestroy(MPosition gridPos)
		{
			float first_delay = 0f;
			TELROZOTile currentTile = GetTileAt(gridPos.col, gridPos.row);
			ChainReaction(currentTile, true, out first_delay);
			ChainReaction(currentTile, false, out first_delay, first_delay);
			yield return new WaitForEndOfFrame();
			StartTileDestruction();
		}

		/// <summary>
		/// Walks outward from the tile one step at a time in both directions along its row
		/// (horizontal) or column, queuing each destroyable tile with delay 0.1 × distance + num3.
		/// An obstacle ends that direction, while queued or indestructible tiles are passed over.
		/// With num3 = 0 from column 3, columns 2 and 4 go at 0.1 s and columns 1 and 5 at 0.2 s.
		/// </summary>
		private void ChainReaction(TELROZOTile currentTile, bool horizontal, out float first_delay, float destroyDelay = 0f)
		{
			int grid_index_col = currentTile.grid_index_col;
			int grid_index_row = currentTile.grid_index_row;
			int num = 0;
			int num2 = 0;
			float num3 = 0f;
			// num3 places this blast after what is already queued: the last queued tile's delay,
			// or destroyDelay when the caller passes a non-zero one.
			if (wait_for_destroy.Count > 0)
			{
				num3 = ((destroyDelay == 0f) ? wait_for_destroy[wait_for_destroy.Count - 1].destroyDelay : destroyDelay);
			}
			first_delay = 0f;
			bool flag = false;
			bool flag2 = false;
			// The centre tile itself is queued with zero delay and no offset.
			AddTilesToDestructionQueue(currentTile, num2);
			while (num2 < cols)
			{
				num2++;
				for (int i = -1; i <= 1; i += 2)
				{
					num = (horizontal ? (grid_index_col + num2 * i) : (grid_index_row + num2 * i));
					if ((i == -1 && flag) || (i == 1 && flag2))
					{
						continue;
					}
					currentTile = ((!horizontal) ? GetTileAt(grid_index_col, num) : GetTileAt(num, grid_index_row));
					if (null != currentTile)
					{
						if (currentTile.tile_type.TileType == DBTypes.TILES.eTileType.OBSTACTLE)
						{
							if (i == -1)
							{
								flag = true;
							}
							else
							{
								flag2 = true;
							}
						}
						else if (!wait_for_destroy.Contains(currentTile))
						{
							if (currentTile.isDestroyable)
							{
								AddTilesToDestructionQueue(currentTile, num2, num3);
							}
							// first_delay reports the delay of the most recently queued tile after
							// the first step.
							if (num2 == 1 && wait_for_destroy.Count > 0)
							{
								first_delay = wait_for_destroy[wait_for_destroy.Count - 1].destroyDelay;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Queues the chain in selection order 0.1 s apart, so a chain of four goes at 0, 0.1, 0.2
		/// and 0.3 s; the tiles are not added to selected_items again because they are already
		/// there.
		/// </summary>
		public void NormalDestroy()
		{
			int num = 0;
			if (wait_for_destroy != null)
			{
				wait_for_destroy.Clear();
			}
			for (int i = 0; i < selected_items.Count; i++)
			{
				TELROZOTile tile = selected_items[i];
				AddTilesToDestructionQueue(tile, num, 0f, false);
				num++;
			}
			StartTileDestruction();
		}

		/// <summary>
		/// Sends a flying item toward (-200, 420), shifted by -40 to 39 on each axis, then records
		/// the tile as collected.
		/// </summary>
		private void SpawnFlyingItem(TELROZOTile currentTile)
		{
			Vector2 vector = new Vector2(-200f, 420f);
			vector += new Vector2(UnityEngine.Random.Range(-40, 40), UnityEngine.Random.Range(-40, 40));
			showFlyingItem(currentTile, vector);
			TELROZOLevel.CollectTile(currentTile);
		}

		/// <summary>
		/// Weakens infections on the four orthogonal neighbours of a destroyed tile: ICE and STONE
		/// lose a level and break, FIRE and SLIME overlays are removed, and each slime removal is
		/// counted for SpreadDisease.
		/// </summary>
		private void TreatInfections(TELROZOTile tile)
		{
			foreach (TELROZOTile item in new List<TELROZOTile>
			{
				tile.tileBefore,
				tile.tileAfter,
				tile.tileAbove,
				tile.tileBelow
			})
			{
				if (!(item == null) && item.isInfected)
				{
					switch (item.InfectionType)
					{
					case DBTypes.ENEMIES.eSpecialAttacks.ICE:
					case DBTypes.ENEMIES.eSpecialAttacks.STONE:
						item.decreaseInfectionLevel();
						item.breakInfectedTile();
						item.Refresh();
						break;
					case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
						item.DestroyMonsterOverlay();
						break;
					case DBTypes.ENEMIES.eSpecialAttacks.SLIME:
						slimers_destroyed++;
						item.DestroyMonsterOverlay();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Lowers the infection level of each fire tile whose fire_tile was not updated at the
		/// current move count, and returns true if any of them lost its infection entirely.
		/// </summary>
		private bool StokeTheFires()
		{
			bool result = false;
			TELROZOTile[,] array = grid;
			int length = array.GetLength(0);
			int length2 = array.GetLength(1);
			for (int i = 0; i < length; i++)
			{
				for (int j = 0; j < length2; j++)
				{
					TELROZOTile telroZoTile = array[i, j];
					if (!(null != telroZoTile) || telroZoTile.InfectionType != DBTypes.ENEMIES.eSpecialAttacks.FIRE)
					{
						continue;
					}
					UIFireTile fire_tile = telroZoTile.fire_tile;
					if (fire_tile.last_updated != TELROZOLevel.RemainingMoves)
					{
						telroZoTile.decreaseInfectionLevel();
						if (telroZoTile.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.NONE)
						{
							result = true;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// If no slime was removed this turn, the first slime tile found, scanning column by
		/// column, infects its first eligible neighbour, sides before diagonals, and the method
		/// stops, so there is at most one new infection per call. Otherwise no slime spreads and
		/// the count is reset; the early return skips that reset only when the count is already 0.
		/// </summary>
		public void SpreadDisease()
		{
			TELROZOTile[,] array = grid;
			int length = array.GetLength(0);
			int length2 = array.GetLength(1);
			for (int i = 0; i < length; i++)
			{
				for (int j = 0; j < length2; j++)
				{
					TELROZOTile telroZoTile = array[i, j];
					if (!(null != telroZoTile) || telroZoTile.InfectionType != DBTypes.ENEMIES.eSpecialAttacks.SLIME || slimers_destroyed != 0)
					{
						continue;
					}
					foreach (TELROZOTile item in new List<TELROZOTile>
					{
						telroZoTile.tileBefore,
						telroZoTile.tileAfter,
						telroZoTile.tileAbove,
						telroZoTile.tileBelow,
						telroZoTile.tileBelowLeft,
						telroZoTile.tileAboveRight,
						telroZoTile.tileAboveLeft,
						telroZoTile.tileBelowRight
					})
					{
						if (!(null == item) && item.tile_type.TileType == DBTypes.TILES.eTileType.NORMAL && !(null != item.special_effect) && !item.isInfected && item.infectionLevel <= 0)
						{
							item.BecomeInfected(DBTypes.ENEMIES.eSpecialAttacks.SLIME, 1);
							item.Refresh();
							TELROZOEvents.OnNewInfection();
							return;
						}
					}
				}
			}
			slimers_destroyed = 0;
		}

		/// <summary>
		/// Bottom-row TIMED tiles are told they hit the bottom and are moved off the board, but
		/// their grid cells are left as they are.
		/// </summary>
		private bool checkForTimedObjects()
		{
			bool result = false;
			for (int i = 0; i < cols; i++)
			{
				TELROZOTile tileAt = GetTileAt(i, rows - 1);
				if (!(null == tileAt) && tileAt.tile_type.TileType == DBTypes.TILES.eTileType.TIMED)
				{
					tileAt.TimedObjectHitBottom();
					tileAt.rectTransform.anchoredPosition = getPositionOfGridLocation(cols, emptyTiles.Count);
					result = true;
					if (null != tileAt.special_effect)
					{
						UITileSpecialEffectManager.Repool(tileAt.special_effect);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Removes bottom-row COLLECTABLE tiles from the grid and pools them; a true result makes
		/// DoStateDROP_TILES run another gravity pass to fill the freed cells.
		/// </summary>
		private bool checkForCollectable()
		{
			bool result = false;
			for (int i = 0; i < cols; i++)
			{
				TELROZOTile tileAt = GetTileAt(i, rows - 1);
				if (!(null == tileAt) && tileAt.tile_type.TileType == DBTypes.TILES.eTileType.COLLECTABLE)
				{
					MakeItemZeros(tileAt);
					tileAt.rectTransform.anchoredPosition = getPositionOfGridLocation(cols, emptyTiles.Count);
					grid[i, rows - 1] = null;
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Clears a tile outside the normal destruction queue: collectables raise
		/// OnSpawnCollectable, other tiles fly off when collect_tile is set, and the tile leaves
		/// both lists and goes to the pool.
		/// </summary>
		private void MakeItemZeros(TELROZOTile currentTile, bool collect_tile = true)
		{
			if (collect_tile)
			{
				TELROZOEvents.OnTileCleared(currentTile.tile_type);
			}
			if (currentTile.tile_type.TileType == DBTypes.TILES.eTileType.COLLECTABLE)
			{
				TELROZOEvents.OnSpawnCollectable(currentTile);
			}
			else if (collect_tile)
			{
				SpawnFlyingItem(currentTile);
			}
			currentTile.tile_type = DB.TILES.EMPTY;
			shake = 1f;
			if (selected_items.Contains(currentTile))
			{
				selected_items.Remove(currentTile);
			}
			if (wait_for_destroy.Contains(currentTile))
			{
				wait_for_destroy.Remove(currentTile);
			}
			ReturnTileToPool(currentTile);
			if (null != currentTile.special_effect)
			{
				UITileSpecialEffectManager.Repool(currentTile.special_effect);
			}
		}

		/// <summary>
		/// Resets the tile and adds it to emptyTiles only once. CALCULATE_NEW_TILES takes
		/// emptyTiles[0] for each gap, so a duplicate entry would put one tile in two cells.
		/// </summary>
		private void ReturnTileToPool(TELROZOTile currentTile)
		{
			currentTile.DestroyMonsterOverlay();
			currentTile.ClearInfection();
			currentTile.tile_type = DB.TILES.EMPTY;
			currentTile.isFalling = false;
			currentTile.isLocked = false;
			currentTile.isSelected = false;
			if (!emptyTiles.Contains(currentTile))
			{
				emptyTiles.Add(currentTile);
			}
		}
	}
}
