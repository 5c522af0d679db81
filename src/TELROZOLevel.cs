using System.Collections.Generic;
using UnityEngine;
using DBTypes;

/// <summary>
/// The game's static level state: the selected level and its data, the flags the menus keep
/// across scenes, the move, score and kill counters, the enemy waves and the current target, the
/// tileset the board draws from and the base damage of a chain.
/// </summary>
public static class TELROZOLevel
{
    #region scene flags
    /// <summary> Level chosen on the map or the menu; its row of DB.LEVEL_DATA is parsed into CurrentLevelInfo. </summary>
    public static int selected_map;
    /// <summary> The world map scene opens on the main menu panel while this is set. </summary>
    public static bool load_main_menu = true;
    public static bool auto_open_options;
    /// <summary> Level dialogue shows on a first play, and on a replay after GAMEDATA.ReplayDialogueTimeout. </summary>
    public static bool show_dialogue = true;
    public static int last_level_played = -1;
    public static System.DateTime LastTimePlayed = System.DateTime.MinValue;
    public static float level_starting_time;
    public static bool isPaused;
    public static bool isGameOver;
    #endregion

    #region counters
    /// <summary> Raw move count; writing it directly raises no event. </summary>
    public static int remainingMoves = int.MaxValue;
    public static int currentScore;
    public static int level_xp;
    public static int total_overkill;
    /// <summary> Base damage of the current chain per tile type index (0..3 elements, 4 hearts, 5 shields). </summary>
    public static int[] PointsFromTiles = new int[6];
    public static int coin_revives;
    public static bool video_revive_used;
    public static int collected_items;
    /// <summary> Kills in this play of the level (KILLCOUNT triggers). </summary>
    public static int KillCount;
    /// <summary> Kills since the level data was built, which resets it (ALLKILLS triggers). </summary>
    public static int TotalKills;
    #endregion

    #region waves
    /// <summary> Index among the level's non-empty waves (the same index as CurrentLevelInfo.NPCText). </summary>
    public static int currentWave;
    public static List<TELROZOCharacterEnemy> currentWaveEnemies = new List<TELROZOCharacterEnemy>();
    public static List<TELROZOCharacterEnemy> deadEnemies = new List<TELROZOCharacterEnemy>();
    public static TELROZOCharacterEnemy currentlyTargetedEnemy;
    public static eTargetSearchResult EnemySearchResult = eTargetSearchResult.None;
    public static bool WaveChanged;
    /// <summary> Set once the spawned wave has nobody left to fight; cleared when the next wave spawns. </summary>
    public static bool all_wave_enemies_killed;
    /// <summary> Whether the wave at currentWave is on screen yet. </summary>
    static bool wave_spawned;
    /// <summary> Wave slots stand right of the hero (who starts at x -200), at the hero's height. </summary>
    static readonly float[] slot_x = { 150f, 370f };
    const float slot_y = 320f;
    #endregion

    public static TILESETS currentTileset;

    static TELROZOLevelData current_level_info;

    /// <summary> Data of selected_map, parsed on first use after ClearLevelData. </summary>
    public static TELROZOLevelData CurrentLevelInfo
    {
        get
        {
            if (null == current_level_info)
            {
                ParseLevel();
            }
            return current_level_info;
        }
    }

    /// <summary> Reads the selected level, builds its objectives and picks its tileset. </summary>
    public static void ParseLevel()
    {
        current_level_info = new TELROZOLevelData(selected_map);
        current_level_info.GenerateObjectives();
        currentTileset = LevelTileset;
    }

    public static void ClearLevelData()
    {
        if (null != current_level_info)
        {
            current_level_info.Dispose();
        }
        current_level_info = null;
    }

    static TILESETS LevelTileset
    {
        get
        {
            TILESETS ts = DB.TILESETS[CurrentLevelInfo.Tileset];
            return null != ts ? ts : DB.TILESETS.DEFAULT;
        }
    }

    /// <summary> Fresh counters for a play of the level; objectives are rebuilt in the game scene. </summary>
    public static void initLevelSettings()
    {
        remainingMoves = int.MaxValue;
        currentScore = level_xp = total_overkill = collected_items = KillCount = 0;
        PointsFromTiles = new int[6];
        video_revive_used = isPaused = false;
        if (null == current_level_info)
        {
            // Parsing builds the objectives and picks the tileset.
            ParseLevel();
        }
        else
        {
            current_level_info.GenerateObjectives();
            currentTileset = LevelTileset;
        }
    }

    /// <summary> Each change is a move: enemies count down, the hero's display and the collectible drops follow the event. </summary>
    public static int RemainingMoves
    {
        get { return remainingMoves; }
        set
        {
            remainingMoves = value;
            if (null != TELROZOEvents.Instance)
            {
                TELROZOEvents.OnRemainingMovesChange();
            }
        }
    }

    #region objectives
    /// <summary> True when every objective is met; reading it marks a finished level won (MarkLevelWonIfObjectivesDone). </summary>
    public static bool LevelObjectivesDone
    {
        get { return MarkLevelWonIfObjectivesDone(); }
    }

    /// <summary>
    /// When the objectives exist and none is open, hands the won level to the level controller,
    /// which caches its status from the start of the level. Returns whether it did.
    /// </summary>
    static bool MarkLevelWonIfObjectivesDone()
    {
        if (null == CurrentLevelInfo.objectives || TryGetCurrentLevelObjective(out _))
        {
            return false;
        }
        GAME.SOLDEZATATEBASE.level_status = LevelStatusTypes.SUCCESS;
        return true;
    }

    public static LevelStatusTypes LevelStatus
    {
        get { return LevelObjectivesDone ? LevelStatusTypes.SUCCESS : LevelStatusTypes.IN_PROGRESS; }
    }

    /// <summary> The first objective still open. </summary>
    public static bool TryGetCurrentLevelObjective(out LevelObjectiveTypes objective)
    {
        objective = LevelObjectiveTypes.CLEAR;
        if (null == CurrentLevelInfo.objectives)
        {
            return false;
        }
        foreach (TELROZOLevelObjectives goal in CurrentLevelInfo.objectives)
        {
            if (null != goal && !goal.Completed)
            {
                objective = goal.objective;
                return true;
            }
        }
        return false;
    }

    /// <summary> A cleared or collected tile counts toward the COLLECT and MINTILES objectives naming it. </summary>
    public static void CollectTile(TILES tile)
    {
        if (null == tile || null == CurrentLevelInfo.objectives)
        {
            return;
        }
        foreach (TELROZOLevelObjectives goal in CurrentLevelInfo.objectives)
        {
            if (null != goal && goal.s_param == tile.ID &&
                (goal.objective == LevelObjectiveTypes.COLLECT || goal.objective == LevelObjectiveTypes.MINTILES))
            {
                goal.UpdateCounter(1);
            }
        }
    }

    public static void CollectTile(TELROZOTile tile)
    {
        CollectTile(tile.tile_type);
    }

    /// <summary> Called once per kill (chests excluded); MINKILLS counts up, MAXKILLS counts kills against its limit. </summary>
    public static void AddToKillCount()
    {
        KillCount++;
        TotalKills++;
        if (null == CurrentLevelInfo.objectives)
        {
            return;
        }
        foreach (TELROZOLevelObjectives goal in CurrentLevelInfo.objectives)
        {
            if (null == goal)
            {
                continue;
            }
            if (goal.objective == LevelObjectiveTypes.MINKILLS)
            {
                goal.UpdateCounter(1);
            }
            else if (goal.objective == LevelObjectiveTypes.MAXKILLS)
            {
                // UpdateCounter never adds to MAXKILLS, so the kill is recorded here.
                goal.achieved++;
                goal.UpdateCounter(0);
            }
        }
        MarkLevelWonIfObjectivesDone();
    }
    #endregion

    #region board
    /// <summary> A tile drawn by the weights of the current tileset. </summary>
    public static TILES getRandomTile()
    {
        TILESETS ts = null != currentTileset ? currentTileset : DB.TILESETS.DEFAULT;
        int[] weights = { ts.Health, ts.Shield, ts.Fire, ts.Ice, ts.Lightning, ts.Poison, ts.Gem, ts.Drink, ts.Meat, ts.Key, ts.Veggies };
        TILES[] tiles = { DB.TILES.HEALTH, DB.TILES.SHIELD, DB.TILES.FIRE, DB.TILES.ICE, DB.TILES.LIGHTNING, DB.TILES.POISON,
            DB.TILES.GEM, DB.TILES.DRINK, DB.TILES.MEAT, DB.TILES.KEY, DB.TILES.VEGGIES };
        // Total is stored as the sum of the eleven weights.
        int roll = Random.Range(0, (int)ts.Total);
        for (int i = 0; i < weights.Length; i++)
        {
            roll -= weights[i];
            if (roll < 0)
            {
                return tiles[i];
            }
        }
        return DB.TILES.FIRE;
    }

    /// <summary>
    /// Base damage of a chain, left in PointsFromTiles[tile_index] for DetermineTotalEnemyDamage
    /// (which then adds the powerup boosts, takes the enemy's defence and applies the weapon
    /// bonus). Only element tiles (0..3) hit. Each tile adds the hero's AttackStrength, the
    /// multiplier rising by 0.2 every third tile as shields do for defence; a chain of the element
    /// the enemy is weak to (ElementalOpposite) doubles, and the turn's critical roll doubles the
    /// real attack, not the preview shown while dragging. Example: attack 10, 4 tiles gives 42.
    /// </summary>
    public static void CalculateDamageFromTiles(int tile_count, ENEMIES.eElement tile_element, ENEMIES.eElement enemy_element, int tile_index, bool preview)
    {
        if (null == PointsFromTiles || tile_index < 0 || tile_index >= PointsFromTiles.Length)
        {
            return;
        }
        int points = 0;
        if (tile_index < 4)
        {
            // Multipliers in fifths: tiles 1-3 count 5/5, tiles 4-6 count 6/5, and so on.
            int fifths = 0;
            for (int i = 0; i < tile_count; i++)
            {
                fifths += 5 + i / 3;
            }
            points = TELROZOCharacterHero.AttackStrength * fifths / 5;
            if (enemy_element.ElementalOpposite(tile_element))
            {
                points *= 2;
            }
            if (!preview && TELROZOCharacterHero.critical_this_turn)
            {
                points *= 2;
            }
        }
        PointsFromTiles[tile_index] = points;
    }
    #endregion

    #region enemies
    /// <summary> Resets the waves for a new play; the first wave spawns when the hero runs on. </summary>
    public static void InitEnemies()
    {
        currentWave = 0;
        wave_spawned = false;
        WaveChanged = false;
        all_wave_enemies_killed = false;
        currentWaveEnemies = new List<TELROZOCharacterEnemy>();
        deadEnemies = new List<TELROZOCharacterEnemy>();
        currentlyTargetedEnemy = null;
        SelectNextTarget();
    }

    public static int EnemyWaveCount
    {
        get { return CurrentLevelInfo.EnemyWaveCount; }
    }

    /// <summary> True while no wave comes after the current one. </summary>
    public static bool IsLastWave
    {
        get { return currentWave + (wave_spawned ? 1 : 0) >= EnemyWaveCount; }
    }

    public static int LivingEnemies
    {
        get
        {
            int count = 0;
            foreach (TELROZOCharacterEnemy enemy in currentWaveEnemies)
            {
                if (null != enemy && !enemy.isDead)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public static bool ThereIsAChest
    {
        get { return currentWaveEnemies.Exists(e => null != e && e.IsChest && !e.isDead); }
    }

    /// <summary> An NPC stays in the wave until house cleaning after its dialogue. </summary>
    public static bool ThereIsAnNPC
    {
        get { return currentWaveEnemies.Exists(e => null != e && e.IsNPC); }
    }

    /// <summary> A random fighting enemy: no placeholder, chest or NPC (rows without attack frames). </summary>
    public static ENEMIES RandomEnemy
    {
        get
        {
            List<ENEMIES> list = new List<ENEMIES>();
            foreach (ENEMIES e in DB.ENEMIES)
            {
                if (e.attackFrames.Length > 0 && !e.IsChest())
                {
                    list.Add(e);
                }
            }
            return list[Random.Range(0, list.Count)];
        }
    }

    /// <summary>
    /// Handler of onRunToWaveCommense: puts the current wave's two EnemyWaves slots on screen
    /// (empty and NONE slots stay empty, RANDOM draws RandomEnemy). An enemy's level_index is its
    /// slot in EnemyWaves, which indexes the level's per-enemy columns.
    /// </summary>
    public static void SpawnEnemyWave()
    {
        if (wave_spawned || currentWave >= EnemyWaveCount)
        {
            return;
        }
        DoEnemyHouseCleaning();
        currentWaveEnemies = new List<TELROZOCharacterEnemy>();

        string[] waves = CurrentLevelInfo.EnemyWaves;
        int pair = WavePair(waves, currentWave);
        // Enemies share the hero's canvas.
        GAME.SOLDEZATATE level = GAME.SOLDEZATATEBASE.Instance;
        Transform parent = null != level && null != level.gaf_canvas ? level.gaf_canvas.transform : null;
        for (int slot = 0; slot < 2; slot++)
        {
            int index = pair * 2 + slot;
            string id = waves[index];
            if (id.EmptyOrNone())
            {
                continue;
            }
            ENEMIES type = id == "RANDOM" ? RandomEnemy : DB.ENEMIES[id];
            if (null == type)
            {
                Debug.LogWarning("Unknown enemy " + id + " in level " + CurrentLevelInfo.ID);
                continue;
            }
            TELROZOCharacterEnemy enemy = TELROZOCharacterEnemy.SpawnInstance(type.Prefab);
            // The enemy finds its DB row by its name.
            enemy.name = type.Prefab;
            enemy.level_index = index;
            enemy.first_wave = 0 == currentWave;
            enemy.IsChest = type.IsChest();
            enemy.IsNPC = type.attackFrames.Length == 0;
            // Like the hero, an enemy carries its own powerups bar (its Start lays it out).
            enemy.load_powerups_prefab = true;
            enemy.startPosition = new Vector3(slot_x[slot], slot_y, TELROZOCharacterBase.z_depth);
            if (null != parent)
            {
                enemy.transform.SetParent(parent, true);
            }
            // Health and place are set now, so the wave can be targeted before the enemies start.
            enemy.Initialize();
            currentWaveEnemies.Add(enemy);
        }

        wave_spawned = true;
        WaveChanged = true;
        all_wave_enemies_killed = false;
        SelectNextTarget();
    }

    /// <summary> Position of a non-empty wave among the EnemyWaves pairs. </summary>
    static int WavePair(string[] waves, int wave)
    {
        for (int pair = 0; pair * 2 + 1 < waves.Length; pair++)
        {
            bool empty = waves[pair * 2].EmptyOrNone() && waves[pair * 2 + 1].EmptyOrNone();
            if (!empty && 0 == wave--)
            {
                return pair;
            }
        }
        return 0;
    }

    /// <summary>
    /// Targets the first living enemy (NPCs last), else an NPC still waiting in the wave (Found).
    /// With nobody left, a spawned wave is finished: the next wave becomes current (NextWave),
    /// or there is none (None).
    /// </summary>
    public static void SelectNextTarget()
    {
        TELROZOCharacterEnemy target = null;
        foreach (TELROZOCharacterEnemy enemy in currentWaveEnemies)
        {
            if (null != enemy && !enemy.isDead && (null == target || (target.IsNPC && !enemy.IsNPC)))
            {
                target = enemy;
            }
        }
        if (null == target)
        {
            target = currentWaveEnemies.Find(e => null != e && e.IsNPC);
        }
        currentlyTargetedEnemy = target;
        if (null != target)
        {
            EnemySearchResult = eTargetSearchResult.Found;
            return;
        }

        if (wave_spawned)
        {
            all_wave_enemies_killed = true;
            if (currentWave + 1 < EnemyWaveCount)
            {
                currentWave++;
                wave_spawned = false;
            }
        }
        EnemySearchResult = !wave_spawned && currentWave < EnemyWaveCount ? eTargetSearchResult.NextWave : eTargetSearchResult.None;
    }

    /// <summary> A kill may end the wave, which moves currentWave on. Safe to call twice for one kill. </summary>
    public static void EnemyKilled(TELROZOCharacterEnemy enemy)
    {
        DoEnemyHouseCleaning();
        SelectNextTarget();
    }

    /// <summary> Moves the dead (NPCs without health included) out of the wave and drops destroyed enemies. </summary>
    public static void DoEnemyHouseCleaning()
    {
        for (int i = currentWaveEnemies.Count - 1; i >= 0; i--)
        {
            TELROZOCharacterEnemy enemy = currentWaveEnemies[i];
            if (null != enemy && !enemy.isDead)
            {
                continue;
            }
            currentWaveEnemies.RemoveAt(i);
            if (null != enemy && !deadEnemies.Contains(enemy))
            {
                deadEnemies.Add(enemy);
            }
        }
        deadEnemies.RemoveAll(e => null == e);
    }
    #endregion
}
