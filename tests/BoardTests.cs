/*
 * Drives the battle scene through its public and private board code and checks the resulting grid,
 * hero, enemies, moves and events. Each test enters a level through EnterBattle, which loads it
 * and then lets Settle step the engine until the board takes input again, so every drag or tap
 * starts from a still board. Cells are read as At(col, row) on a 7 by 7 grid whose row 0 is the
 * top. Some tests edit a level's Tiles array before entering and restore it in a finally block so
 * later tests see the authored layout; private steps are reached by name through Call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOARD;
using DBTypes;
using GAME;
using UnityEngine;
using Xunit;

/// <summary>The battle board of `_3_GameScene`: set-up, chains, specials, infections, nukes, collectibles, hints.</summary>
public class BoardTests : GameTest
{
    /// <summary>
    /// Read on each use rather than cached, so it always follows the instance of the scene now
    /// loaded.
    /// </summary>
    static GKSBOARDSTATE Board => GKSBOARDSTATE.Instance;
    static GKSTile At(int col, int row) => TELROZOJewelsPanel.grid[col, row];
    /// <summary>
    /// Seven type IDs of one row, left to right, with null for an empty cell; tests that flatten
    /// rows 0 to 6 with SelectMany put cell (c, r) at index r * 7 + c.
    /// </summary>
    static string[] Types(int row) => Enumerable.Range(0, 7).Select(c => At(c, row)?.tile_type.ID).ToArray();

    /// <summary>The board takes a drag: the game is idle and its tiles have faded in.</summary>
    static bool Ready() => SceneIs("_3_GameScene") && null != GKSBOARDSTATE.Instance && GKSBOARDSTATE.CurrentState == BoardState.ACCEPT_INPUT
                           && TELROZOJewelsPanel.grid.Cast<GKSTile>().All(t => t == null || t.Alpha >= 1f);

    /// <summary>Enters the battle as the map does (level selected and parsed, then the loading scene), tapping through any dialogue.</summary>
    static void EnterBattle(int level)
    {
        LoadLevel(level);
        Settle();
    }

    /// <summary>
    /// Runs up to 100 rounds of 20 steps each; a round that finds a dialogue bubble first presses
    /// and releases the mouse across one step to tap it on.
    /// </summary>
    static void Settle()
    {
        for (int i = 0; i < 100 && !Ready(); i++)
        {
            if (null != UnityEngine.Object.FindObjectOfType<TELROZODialogueBubble>()) { Input.SetMouseButton(0, true); EngineHost.Step(); Release(); }
            EngineHost.Run(20);
        }
        // If the board is still not ready, the message carries the game, board and hero states
        // plus every tile still fading, with its alpha and tile state.
        Assert.True(Ready(), SOLDEZATATEBASE.Instance?.CurrentState + " " + GKSBOARDSTATE.CurrentState + " hero " + TELROZOCharacterHero.Instance?.char_base.state.CurrentState
            + string.Join(",", TELROZOJewelsPanel.grid.Cast<GKSTile>().Where(t => t != null && t.Alpha < 1f).Select(t => t + " " + t.Alpha + " " + t.CurrentTileState)));
    }

    [Fact]
    public void SetUpLaysOutTheLevelsCellsAndBringsOnHeroAndFirstWave()
    {
        EnterBattle(5);
        // Row 0 of level 5 is all FIRE, which the seven-chain and nuke tests rely on.
        Assert.All(Types(0), id => Assert.Equal("FIRE", id));
        foreach (var (c, r) in new[] { (1, 1), (5, 1) }) Assert.Equal(DB.TILES.SOLID, At(c, r).tile_type);
        foreach (var (c, r) in new[] { (0, 3), (6, 3) })
            Assert.Equal((DB.TILES.SOFTROCK, ENEMIES.eSpecialAttacks.STONE, 4), (At(c, r).tile_type, At(c, r).InfectionType, At(c, r).infectionLevel));
        foreach (var (c, r) in new[] { (2, 2), (4, 2) }) Assert.Equal((ENEMIES.eSpecialAttacks.ICE, 2), (At(c, r).InfectionType, At(c, r).infectionLevel));
        foreach (var (c, r) in new[] { (1, 4), (5, 4) }) Assert.Equal((ENEMIES.eSpecialAttacks.SLIME, 1), (At(c, r).InfectionType, At(c, r).infectionLevel));
        Assert.Equal((DB.TILES.NUKE, 7, "7"), (At(3, 3).tile_type, At(3, 3).nuke_countdown, At(3, 3).nuke_timer_text.text));
        // 49 cells less the 9 set aside above: two solids, two stone rocks, two iced, two slimed
        // and the nuke.
        Assert.Equal(49 - 9, TELROZOJewelsPanel.grid.Cast<GKSTile>().Count(t => t.tile_type.TileType == TILES.eTileType.NORMAL && !t.isInfected));

        Assert.Equal(TELROZOCharacterHero.Instance.char_base.startPosition, TELROZOCharacterHero.Instance.transform.position);
        var zombie = Assert.Single(TELROZOLevel.currentWaveEnemies);
        Assert.Equal(("Zombie", zombie.startPosition, eAnimationState.Idle), (zombie.name, zombie.transform.position, zombie.CurrentState));
        Assert.Same(zombie, TELROZOLevel.currentlyTargetedEnemy);
        // Entering also records the level as played and logs its start screen, with the level
        // number padded to three digits.
        Assert.True(Inventory.LevelPlayed(5));
        Assert.Contains(TELROZOGoogleAnalithics.Calls, c => c.method == "LogScreen" && (string)c.args[0] == "Level_Start_005");
        Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void LayoutCodesFallBackAndAReplayOfAFirstTimeOnlyLayoutIsReshuffled()
    {
        var data = DB.LEVEL_DATA[3];
        // data.Tiles holds two strings per cell, a tile ID then a code, at (r * 7 + c) * 2 and the
        // next index; a clone is edited so the authored array goes back in the finally block even
        // if entering fails.
        var authored = data.Tiles;
        data.Tiles = (string[])authored.Clone();
        void Cell(int c, int r, string id, string code) { data.Tiles[(r * 7 + c) * 2] = id; data.Tiles[(r * 7 + c) * 2 + 1] = code; }
        Cell(0, 0, "NO_SUCH_TILE", "0");
        Cell(1, 0, "NUKE", "0");
        Cell(2, 0, "SOFTROCK", "0");
        Cell(3, 0, "ICE", "X9");
        try { EnterBattle(3); }
        finally { data.Tiles = authored; }
        // Expected: an unknown ID falls back to FIRE with no infection, NUKE coded "0" gets a
        // countdown of 5, SOFTROCK coded "0" becomes a stone infection of 4, and ICE coded "X9"
        // stays an ICE tile with level 9 but no infection.
        Assert.Equal((DB.TILES.FIRE, ENEMIES.eSpecialAttacks.NONE), (At(0, 0).tile_type, At(0, 0).InfectionType));
        Assert.Equal((DB.TILES.NUKE, 5), (At(1, 0).tile_type, At(1, 0).nuke_countdown));
        Assert.Equal((ENEMIES.eSpecialAttacks.STONE, 4), (At(2, 0).InfectionType, At(2, 0).infectionLevel));
        Assert.Equal((DB.TILES.ICE, ENEMIES.eSpecialAttacks.NONE, 9), (At(3, 0).tile_type, At(3, 0).InfectionType, At(3, 0).infectionLevel));
        // An unedited authored cell of level 3, a fire infection of 3.
        Assert.Equal((ENEMIES.eSpecialAttacks.FIRE, 3), (At(2, 4).InfectionType, At(2, 4).infectionLevel));

        // level 1 keeps its authored layout on the first play and is reshuffled on a replay
        var boards = new List<string[]>();
        for (int play = 0; play < 2; play++)
        {
            // Reseeding before each play means the two layouts can only differ because the second
            // entry is a replay.
            UnityEngine.Random.InitState(7);
            EnterBattle(1);
            boards.Add(Enumerable.Range(0, 7).SelectMany(Types).ToArray());
        }
        // Indices 1 and 5 are row 0, columns 1 and 5; the equal sorted lists show the replay only
        // moves the same tiles around.
        Assert.Equal(("GEM", "GEM"), (boards[1][1], boards[1][5]));
        Assert.NotEqual(boards[0], boards[1]);
        Assert.Equal(boards[0].OrderBy(id => id), boards[1].OrderBy(id => id));
    }

    [Fact]
    public void DraggingAChainClearsItUsesAMoveRefillsFromTheTopAndSendsTheHero()
    {
        EnterBattle(0);
        int moves = TELROZOLevel.RemainingMoves;
        // The tiles above the chain's cells in columns 1 and 2; once the chain clears they should
        // fall one row into (1, 1) and (2, 1).
        var above = (At(1, 0), At(2, 0));
        Drag((0, 0), (1, 1), (2, 1));
        // Before settling, the move is already charged and the hero runs to its target with attack
        // index 0 and a count of 3, one per chained tile.
        Assert.True(RunUntil(() => SOLDEZATATEBASE.Instance.CurrentState == GameState.RUN_TO_TARGET, 600));
        Assert.Equal(0, SOLDEZATATEBASE.Instance.AttackIndex);
        Assert.Equal(3, SOLDEZATATEBASE.Instance.currentAttackCount[0]);
        Assert.Equal(moves - 1, TELROZOLevel.RemainingMoves);
        Settle();
        // Settling must not charge the move a second time.
        Assert.Equal(moves - 1, TELROZOLevel.RemainingMoves);
        Assert.Equal(above, (At(1, 1), At(2, 1)));
        Assert.Equal(new[] { "ICE", "LIGHTNING" }, new[] { At(1, 1), At(2, 1) }.Select(t => t.tile_type.ID));
        // Row 0, including the cleared (0, 0), is refilled from the top with normal tiles.
        Assert.All(Enumerable.Range(0, 3).Select(c => At(c, 0)), t => Assert.Equal(TILES.eTileType.NORMAL, t.tile_type.TileType));
        Assert.All(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => Assert.True(t.isSettled));
    }

    [Fact]
    public void ShortForeignGappedTrimmedOrUntouchedChainsAreDroppedWithoutAMove()
    {
        EnterBattle(0);
        int moves = TELROZOLevel.RemainingMoves;
        // Snapshot of all 49 IDs, to show below that no dropped chain changed the board.
        var before = Enumerable.Range(0, 7).SelectMany(Types).ToArray();
        Press(0, 0);
        Enter(1, 0);                  // ICE after FIRE
        Enter(2, 1);                  // FIRE, but two columns away
        Assert.Equal(1, GKSBOARDSTATE.CurrentChainLength);
        Enter(1, 1);                  // two FIRE tiles: too short
        Assert.Equal(2, GKSBOARDSTATE.CurrentChainLength);
        Release();
        Press(0, 4);
        foreach (var c in new[] { 1, 2, 3 }) Enter(c, 4);
        Assert.Equal(4, GKSBOARDSTATE.CurrentChainLength);
        Enter(1, 4);                  // back onto the second tile trims the two after it
        Assert.Equal(2, GKSBOARDSTATE.CurrentChainLength);
        Release();
        Press(0, 4);                  // the finger leaves the screen mid-drag
        Enter(1, 4); Enter(2, 4);
        // Setting touchCount to 0 while the button is still held drops the chain before the button
        // is released.
        Input.touchCount = 0;
        EngineHost.Run(3);
        Assert.Equal(0, GKSBOARDSTATE.CurrentChainLength);
        Input.SetMouseButton(0, false);
        EngineHost.Run(120);
        // None of the three drags cost a move, altered a tile or left one selected.
        Assert.Equal(moves, TELROZOLevel.RemainingMoves);
        Assert.Equal(before, Enumerable.Range(0, 7).SelectMany(Types));
        Assert.All(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => Assert.False(t.isSelected));
        Assert.True(Ready());
    }

    [Fact]
    public void ASevenChainLeavesARowAndColumnBlastThatStopsAtTheRock()
    {
        EnterBattle(5);
        var cleared = new List<string>();
        TELROZOEvents.Instance.onTileCleared += t => cleared.Add(t.ID);
        int moves = TELROZOLevel.RemainingMoves;
        // Row 0 of level 5 is seven FIRE tiles, so the whole row is a chain of seven.
        Drag(Enumerable.Range(0, 7).Select(c => (c, 0)).ToArray());
        Settle();
        // The chain's last tile becomes the blast and the other six are cleared.
        Assert.Equal(DB.TILES.ROW_COL_BLAST, At(6, 0).tile_type);
        Assert.Equal(6, cleared.Count);
        // Column 6 from row 3 down: (6, 3) is a stone rock, and the tiles beneath it must be the
        // same objects with the same types after the blast.
        var below = Enumerable.Range(3, 4).Select(r => At(6, r)).ToArray();
        var kept = below.Select(t => t.tile_type).ToArray();
        cleared.Clear();
        Press(6, 0);
        Release();
        Settle();
        // The chain and the tap on the blast each cost one move.
        Assert.Equal(moves - 2, TELROZOLevel.RemainingMoves);
        Assert.Equal(6 + 2, cleared.Count);                            // the rest of row 0, and column 6 down to the rock
        Assert.Equal(below, Enumerable.Range(3, 4).Select(r => At(6, r)));
        Assert.Equal(kept, below.Select(t => t.tile_type));
        // Once it goes off no special tile is left.
        Assert.DoesNotContain(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => t.isSpecial);
    }

    [Fact]
    public void SpecialsComeFromChainLengthOnlyFromTheirLevelAndABlastSetsOffTheSpecialsItCatches()
    {
        // Six tiles earn no special, seven earn a row-and-column blast for both FIRE and SHIELD,
        // and fifty ICE tiles earn a column blast.
        foreach (var (count, tile, special) in new[] { (6, "FIRE", null), (7, "FIRE", "ROW_COL_BLAST"), (7, "SHIELD", "ROW_COL_BLAST"), (50, "ICE", "COL_BLAST") })
            Assert.Equal(special, GKSBOARDSTATE.getSpecialTileForTileCount(count, DB.TILES[tile])?.ID);

        EnterBattle(1);                                                 // level 1 is below GAMEDATA.SpecialsStartAt
        // Five across then two diagonal steps, each cell set to FIRE first so the chain is valid
        // whatever level 1 holds there.
        var seven = new[] { (0, 4), (1, 4), (2, 4), (3, 4), (4, 4), (5, 5), (6, 6) };
        foreach (var (c, r) in seven) TELROZOJewelsPanel.SetTileAt(c, r, DB.TILES.FIRE).Refresh();
        Drag(seven);
        Settle();
        Assert.DoesNotContain(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => t.isSpecial);

        var cleared = new List<string>();
        TELROZOEvents.Instance.onTileCleared += t => cleared.Add(t.ID);
        // A bomb at (3, 2) with a row blast at (4, 3) among its neighbours, so the bomb's clearing
        // must set the row blast off.
        TELROZOJewelsPanel.SetTileAt(3, 2, DB.TILES.AREA_BLAST).Refresh();
        TELROZOJewelsPanel.SetTileAt(4, 3, DB.TILES.ROW_BLAST).Refresh();
        var untouched = new[] { 0, 1, 5, 6 }.Select(c => At(c, 1)).ToArray();
        Press(3, 2);
        Release();
        Settle();
        // Row 3 has seven cells, three of them already among the bomb's neighbours, which leaves
        // the 4.
        Assert.Equal(7 + 4, cleared.Count);                             // 8 neighbours (one the row blast), then the rest of row 3
        // Columns 0, 1, 5 and 6 each lost one cell, so row 1's tiles there fell exactly one row.
        Assert.Equal(untouched, new[] { 0, 1, 5, 6 }.Select(c => At(c, 2)));   // beside the bomb: only row 3 went below them
        Assert.DoesNotContain(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => t.isSpecial);
    }

    [Fact]
    public void ABombWithNoNeighbourToClearStillGoesOffAndTheBoardTakesInputAgain()
    {
        EnterBattle(5);                                                 // (1,1) is solid
        // The bomb's three neighbours in the corner are two gems and the solid (1, 1), none of
        // which it clears.
        TELROZOJewelsPanel.SetTileAt(0, 0, DB.TILES.AREA_BLAST).Refresh();
        foreach (var (c, r) in new[] { (1, 0), (0, 1) }) TELROZOJewelsPanel.SetTileAt(c, r, DB.TILES.GEM).Refresh();
        int moves = TELROZOLevel.RemainingMoves;
        Press(0, 0);
        Release();
        Settle();
        // The tap still costs a move and removes the bomb, and both gems stay put.
        Assert.Equal(moves - 1, TELROZOLevel.RemainingMoves);
        Assert.DoesNotContain(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => t.isSpecial);
        Assert.Equal((DB.TILES.GEM, DB.TILES.GEM), (At(1, 0).tile_type, At(0, 1).tile_type));
    }

    [Fact]
    public void APreGameReshuffleOfABoardThatCanHoldNoChainGivesUpAndTheBattleGoesOn()
    {
        var data = DB.LEVEL_DATA[2];                                    // reshuffled on every play
        var authored = data.Tiles;
        // Two FIRE cells and 47 SOLID cells, all coded "0", so no reshuffle can make a chain
        // longer than two.
        data.Tiles = Enumerable.Range(0, 49).SelectMany(i => new[] { i < 2 ? "FIRE" : "SOLID", "0" }).ToArray();
        try
        {
            // Entering runs on a worker task with a 30 second wait, so a reshuffle that never
            // gives up fails the test instead of hanging it; the level start log shows the battle
            // went on.
            var entered = System.Threading.Tasks.Task.Run(() =>
            {
                LoadLevel(2);
                return RunUntil(() => TELROZOGoogleAnalithics.Calls.Any(c => c.method == "LogScreen" && (string)c.args[0] == "Level_Start_002"), 600);
            });
            Assert.True(entered.Wait(TimeSpan.FromSeconds(30)) && entered.Result);
        }
        finally { data.Tiles = authored; }
        // The two playable cells still hold normal tiles and all 47 solids remain.
        Assert.Equal(new[] { TILES.eTileType.NORMAL, TILES.eTileType.NORMAL }, new[] { At(0, 0), At(1, 0) }.Select(t => t.tile_type.TileType));
        Assert.Equal(47, TELROZOJewelsPanel.grid.Cast<GKSTile>().Count(t => t.tile_type == DB.TILES.SOLID));
    }

    [Fact]
    public void AMoveWearsDownTheIceItTouchesSpreadsSlimeAndCountsTheNukeDown()
    {
        EnterBattle(5);
        // Making (3, 1) and (3, 2) FIRE gives a three-tile chain down column 3 from the FIRE in
        // row 0.
        TELROZOJewelsPanel.SetTileAt(3, 1, DB.TILES.FIRE).Refresh();
        TELROZOJewelsPanel.SetTileAt(3, 2, DB.TILES.FIRE).Refresh();
        int slimes = TELROZOJewelsPanel.grid.Cast<GKSTile>().Count(t => t.InfectionType == ENEMIES.eSpecialAttacks.SLIME);
        Drag((3, 0), (3, 1), (3, 2));
        Settle();
        // The iced cells (2, 2) and (4, 2) touch (3, 2) and each drop from level 2 to 1.
        foreach (var c in new[] { 2, 4 }) Assert.Equal((ENEMIES.eSpecialAttacks.ICE, 1), (At(c, 2).InfectionType, At(c, 2).infectionLevel));
        // No slime was cleared, so exactly one new slimed cell appears.
        Assert.Equal(slimes + 1, TELROZOJewelsPanel.grid.Cast<GKSTile>().Count(t => t.InfectionType == ENEMIES.eSpecialAttacks.SLIME));
        // The nuke's countdown and its label both drop from 7 to 6 for the move.
        Assert.Equal((DB.TILES.NUKE, 6, "6"), (At(3, 3).tile_type, At(3, 3).nuke_countdown, At(3, 3).nuke_timer_text.text));
        // The stone at (0, 3) touches no cleared tile and keeps level 4.
        Assert.Equal(4, At(0, 3).infectionLevel);
    }

    [Fact]
    public void ClearingTreatsNeighboursFiresBurnDownOncePerMoveAndSlimeSpreadsOnlyWhenNoneWasCleared()
    {
        EnterBattle(3);
        // Every fire infection with its level before the burn.
        var fires = TELROZOJewelsPanel.grid.Cast<GKSTile>().Where(t => t.InfectionType == ENEMIES.eSpecialAttacks.FIRE).ToDictionary(t => t, t => t.infectionLevel);
        // Lowering RemainingMoves makes the next StokeTheFires call see a move it has not burned
        // for yet.
        TELROZOLevel.RemainingMoves--;                                  // a new move
        Assert.True((bool)Call(Board, "StokeTheFires"));                // the level-1 fires burn out
        foreach (var (t, level) in fires.Where(f => f.Value > 1)) Assert.Equal(level - 1, t.infectionLevel);
        // A fire at level 1 burns its tile away, leaving the cell null since nothing settles the
        // board here.
        Assert.All(fires.Where(f => f.Value == 1), f => Assert.Null(At(f.Key.grid_index_col, f.Key.grid_index_row)));
        // A second call in the same move returns false and leaves the levels as the first call set
        // them.
        Assert.False((bool)Call(Board, "StokeTheFires"));               // not twice in one move
        foreach (var (t, level) in fires.Where(f => f.Value > 1)) Assert.Equal(level - 1, t.infectionLevel);

        // Around (3, 1): ice and stone at 2 drop to 1, while slime at 1 and fire at 2 are cleared
        // outright; (6, 0) is not a neighbour and keeps its slime.
        var middle = At(3, 1);
        At(2, 1).BecomeInfected(ENEMIES.eSpecialAttacks.ICE, 2);
        At(3, 0).BecomeInfected(ENEMIES.eSpecialAttacks.SLIME, 1);
        At(3, 2).BecomeInfected(ENEMIES.eSpecialAttacks.STONE, 2);
        At(4, 1).BecomeInfected(ENEMIES.eSpecialAttacks.FIRE, 2);
        At(6, 0).BecomeInfected(ENEMIES.eSpecialAttacks.SLIME, 1);
        Call(Board, "TreatInfections", middle);
        Assert.Equal((ENEMIES.eSpecialAttacks.ICE, 1), (At(2, 1).InfectionType, At(2, 1).infectionLevel));
        Assert.Equal((ENEMIES.eSpecialAttacks.STONE, 1), (At(3, 2).InfectionType, At(3, 2).infectionLevel));
        Assert.Equal((ENEMIES.eSpecialAttacks.NONE, ENEMIES.eSpecialAttacks.NONE), (At(3, 0).InfectionType, At(4, 1).InfectionType));

        // Null-checked because burned-out fires left empty cells.
        int Slimes() => TELROZOJewelsPanel.grid.Cast<GKSTile>().Count(t => t != null && t.InfectionType == ENEMIES.eSpecialAttacks.SLIME);
        int slimes = Slimes();
        // The slime cleared at (3, 0) holds back the first spread; the second call adds exactly
        // one slime, and a cell next to (6, 0) ends up slimed.
        Board.SpreadDisease();                                          // a slime was cleared this move
        Assert.Equal(slimes, Slimes());
        Board.SpreadDisease();
        Assert.Equal(slimes + 1, Slimes());
        Assert.Contains(new[] { At(5, 0), At(5, 1), At(6, 1) }, t => t.InfectionType == ENEMIES.eSpecialAttacks.SLIME);
    }

    [Fact]
    public void ANukeWhoseCountdownReachesOneFallsOnTheHero()
    {
        EnterBattle(5);
        var nuke = At(3, 3);
        // Countdown 2, so the first move brings it to 1 and the second sets it off.
        nuke.SetNukeValue(2);
        Drag((0, 0), (1, 0), (2, 0));
        Settle();
        Assert.Equal((DB.TILES.NUKE, 1), (At(3, 3).tile_type, At(3, 3).nuke_countdown));
        int health = TELROZOCharacterHero.currentHeroHealth;
        Drag((4, 0), (5, 0), (6, 0));
        // On the second move the nuke leaves the grid as a NukeBehavior aimed at the hero.
        Assert.True(RunUntil(() => null != UnityEngine.Object.FindObjectOfType<NukeBehavior>(), 600));
        Assert.True(UnityEngine.Object.FindObjectOfType<NukeBehavior>().target_hero);
        Assert.DoesNotContain(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => t != null && t.tile_type == DB.TILES.NUKE);
        Settle();
        // The hero loses the damage NukeBehavior computes for a hero hit, and the count of nukes
        // exploding on the hero returns to 0.
        Assert.Equal(health - NukeBehavior.CalculateNukeDamage(true), TELROZOCharacterHero.currentHeroHealth);
        Assert.Equal(0, SOLDEZATATEBASE.Instance.exploding_nukes_hero);
    }

    [Fact]
    public void AGemReachingTheBottomLeavesTheBoardAndTheHeroWalksToCollectIt()
    {
        EnterBattle(1);
        // Row 6 is the bottom row, so any chain that lets the board settle takes the gem off.
        TELROZOJewelsPanel.SetTileAt(3, 6, DB.TILES.GEM).Refresh();
        Drag(FindChain());
        Assert.True(RunUntil(() => SOLDEZATATEBASE.Instance.CurrentState == GameState.COLLECT_COLLECTIBLES, 1200));
        Assert.Equal(eAnimationState.Walk, TELROZOCharacterHero.Instance.char_base.state.CurrentState);
        Settle();
        // The collected count and the first objective both reach 1, no gem stays in row 6 and no
        // collectible object is left.
        Assert.Equal(1, TELROZOLevel.collected_items);
        Assert.Equal(1, TELROZOLevel.CurrentLevelInfo.objectives[0].achieved);
        Assert.DoesNotContain(TELROZOJewelsPanel.grid.Cast<GKSTile>(), t => t.tile_type == DB.TILES.GEM && t.grid_index_row == 6);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<GKSCollectible>());
    }

    /// <summary>Three touching tiles of one type, as a player looks for them.</summary>
    static (int, int)[] FindChain()
    {
        // Takes the first selectable tile that has a same-type neighbour in range.
        foreach (var t in TELROZOJewelsPanel.grid)
        {
            if (!Board.__validateTileAsSelectable(t)) continue;
            var next = Board.__sameTileInRange(t);
            if (next == null) continue;
            // The third tile may touch either of the first two but must also lie within one column
            // and one row of the second, so the three form a path; it must differ from both and be
            // selectable.
            var third = t.SurroundingTiles().Concat(next.SurroundingTiles()).FirstOrDefault(x => x != t && x != next && x.tile_type == t.tile_type && Board.__validateTileAsSelectable(x)
                                                                                                 && Math.Abs(x.grid_index_col - next.grid_index_col) <= 1 && Math.Abs(x.grid_index_row - next.grid_index_row) <= 1);
            if (third != null) return new[] { t, next, third }.Select(x => (x.grid_index_col, x.grid_index_row)).ToArray();
        }
        // Null when no cell starts such a three-tile path.
        return null;
    }

    [Fact]
    public void AnIdleBoardHintsAChainAndABoardWithoutChainsIsReshuffledUntilItHasOne()
    {
        EnterBattle(0);
        Assert.Empty(Board.clue);
        // Waits GetAClue times 60 steps plus 30; the hint then lists at least MinTiles tiles of
        // one type, each after the first showing its speed lines.
        EngineHost.Run((int)(DB.GAMEDATA[0].GetAClue * 60) + 30);
        Assert.True(Board.clue.Count >= DB.GAMEDATA[0].MinTiles);
        Assert.True(Board.clue.All(t => t.tile_type == Board.clue[0].tile_type));
        Assert.All(Board.clue.Skip(1), t => Assert.True(t.speed_lines.activeSelf));

        var normal = new[] { "FIRE", "ICE", "LIGHTNING", "POISON", "HEALTH", "SHIELD" };
        // Type index (c + 2r) mod 6 differs between any two touching cells: offsets are 1 across,
        // 2 down and 1 or 3 diagonally, none a multiple of 6, so the board holds no pair at all.
        foreach (var t in TELROZOJewelsPanel.grid) TELROZOJewelsPanel.SetTileAt(t.grid_index_col, t.grid_index_row, DB.TILES[normal[(t.grid_index_col + 2 * t.grid_index_row) % 6]]).Refresh();
        // IsolateAvailableTiles runs before each scan; the scan returns false for a board with no
        // chain and true once one exists.
        bool Scan() { Call(Board, "IsolateAvailableTiles"); return (bool)Call(Board, "ScanForNoMoreMoves"); }
        // The chain count is read back from the first slot of the argument array after the call.
        int Count(GKSTile t) { var args = new object[] { 0, new List<GKSTile>(), t }; Call(Board, "CountChain", args); return (int)args[0]; }
        Assert.False(Scan());
        Assert.Equal(0, Count(At(3, 3)));
        int shuffles = 0;
        TELROZOEvents.Instance.onReshuffleBoard += () => shuffles++;
        // A new infection makes the board look for chains; reshuffles must stop within 50 and keep
        // all six normal types on the board.
        TELROZOEvents.OnNewInfection();
        Assert.InRange(shuffles, 1, 5 * 10);
        Assert.True(Scan());
        Assert.Equal(normal.Length, TELROZOJewelsPanel.grid.Cast<GKSTile>().Select(t => t.tile_type.ID).Distinct().Count(normal.Contains));

        // Ice on every cell leaves only the freed FIRE cells as candidates.
        foreach (var t in TELROZOJewelsPanel.grid) t.BecomeInfected(ENEMIES.eSpecialAttacks.ICE, 1);
        void Free(int c, int r) => TELROZOJewelsPanel.SetTileAt(c, r, DB.TILES.FIRE).ClearInfection();
        Free(0, 0); Free(6, 6);
        Assert.False(Scan());                                           // fewer candidates than MinTiles
        Free(1, 1); Free(3, 4);
        // (0, 0) and (1, 1) touch diagonally and count 2; (3, 4) and (6, 6) are strays.
        Assert.Equal(2, Count(At(0, 0)));
        Assert.False(Scan());                                           // a pair and strays
        // (2, 2) extends that diagonal to three.
        Free(2, 2);
        Assert.True(Scan());
    }

    [Fact]
    public void LevelDataReadsItsRowsWavesLayoutRatesAndCollectibleDrops()
    {
        var level = new TELROZOLevelData(5);
        // Levels 5 and 0 both have two enemy waves.
        Assert.Equal(2, level.EnemyWaveCount);
        Assert.Equal(2, new TELROZOLevelData(0).EnemyWaveCount);
        var tiles = level.Tiles;
        // Each entry is an ID and code pair; (3, 3) and (2, 2) match the countdown-7 nuke and the
        // level-2 ice seen in level 5's battle.
        Assert.Equal(new[] { "NUKE", "N7" }, tiles[3][3]);
        Assert.Equal(new[] { "SOLID", "0" }, tiles[1][1]);
        Assert.Equal(new[] { "RANDOM", "I2" }, tiles[2][2]);
        // Entries split on "|": the empty middle one reads as {5} and the unparsable "x" as 0,
        // listed by key.
        var rates = (Dictionary<int, int[]>)Call(level, "ArrayToDictionary", "3,4||7,x");
        Assert.Equal(new[] { new[] { 3, 4 }, new[] { 5 }, new[] { 7, 0 } }, rates.OrderBy(kv => kv.Key).Select(kv => kv.Value));

        // level 1 drops 1 collectible every 2 then 3 moves
        var gems = new TELROZOLevelData(1);
        // Over ten calls, true comes on calls 2, 5, 7 and 10, gaps of 2 and 3 in turn.
        var drops = Enumerable.Range(1, 10).Where(_ => gems.ScanForCollectibleDrop()).ToArray();
        Assert.Equal(new[] { 2, 5, 7, 10 }, drops);
        // Level 0 gives no drop on its first call.
        Assert.False(new TELROZOLevelData(0).ScanForCollectibleDrop());
    }
}
