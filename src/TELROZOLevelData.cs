using System;
using System.Collections.Generic;
using System.Linq;
using DBTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

/// <summary>
/// Wraps one level's DB row and turns its flat sheet columns into lookups for waves, attack rates,
/// objectives, collectible drops and continue costs.
/// </summary>
public class TELROZOLevelData: TELROZOTriggers
{
    /// <summary> UI GameObject bearing TELROZOLevelObjectives component telling users how many lives to lose to complete the level objective </summary>
    public List<TELROZOLevelObjectives> objectives;

    /// <summary>
    /// DB enemy int and attack rate from DB
    /// 5 is default
    /// </summary>
    private Dictionary<int, int[]> ear;

    /// <summary>
    /// DB enenmy int and attack damange array indexed by {ear value, damage}
    /// 5 is default
    /// </summary>
    private Dictionary<int, int[]> ead;

    /// <summary>
    /// DB enemy int and special rates
    /// -1 means no special exists
    /// </summary>
    private Dictionary<int, int[]> esr;
    
    private int continues_used;
    /// <summary> Number of enemy waves in this level </summary>
    private int enemy_wave_count;

    /// <summary> NPCS dialogue text calculated from waves and triggers </summary>
    public int[] NPCText;

    /// <summary> Collections Levels only:  counter determines when to drop the collection objects </summary>
    private int collectible_counter;

    /// <summary> Collections Levels only: rate, as a counter, till the next drop of collectables.  rates are defined in the DB.  if it reaches the end ov the collectible_drop_rate array we reset to zeroth position to loop again </summary>
    private int collectible_drop_rate;

    /// <summary> Collections Levels only: offsets the number of collectible objects it drops.  This array indexex as a counter. reach the end we loop back to the beginning</summary>
    private int collectible_drop_counter;
    
    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="id"></param>
    public TELROZOLevelData(int id):base(id)
    {
        /// get the enemy attack rates dictionary from the DB
        ear = ArrayToDictionary(data.EnemyAttackRate);
        // All three lookups are keyed by the position of each '|' block in the source string, not
        // by an id stored in it.
        ead = ArrayToDictionary(data.EnemyAttackDamage);
        esr = ArrayToDictionary(data.EnemySpecialRate);

        // The shared kill counter is reset every time level data is built.
        TELROZOLevel.TotalKills = 0;

        // This must run before NPCText, because the array is sized from the wave count.
        _EnemyWaveCount();

        NPCText = new int[EnemyWaveCount];

        // Each counted wave gets the last WAVESTART/DIALOGUE trigger whose wave matches, or -1 if
        // there is none. ActionValue must parse as an int, or int.Parse throws.
        for (int i = 0; i < NPCText.Length; i++)
        {
            /// defeault not text
            int j = 0;

            NPCText[i] = -1;

            for (j = 0; j < data.Trigger.Length; j++)
            {
                int wave_index = TriggerV(j);
                if (data.Trigger[j] == "WAVESTART" && data.Action[j] == "DIALOGUE" && wave_index == i)
                {
                    NPCText[i] = int.Parse(data.ActionValue[j]);
                }
            }
        }

        TELROZODialogueBubble.StartAtTurn = DialogueIntro;
    }

    /// <summary>
    /// Gets the swapping method used to determine when objectives are met
    /// </summary>
    /// <value></value>
    public eScoringMethod ScoringMethod
    {
        get;
        private set;
    }

    /// <summary>
    /// Determines the cost of continues. The longer the play, the greater
    /// the cost
    /// </summary>
    /// <returns>How much a continue will cost</returns>
    public int ContinueCost(bool increment=false)
    {
        // The cost is read before the increment, so a call returns the current price, and the
        // index stops at the last entry. Example: with costs {10,20,40}, incrementing calls return
        // 10, 20, 40, 40.
        int cost = continues_used;

        if (increment == true)
        {
            continues_used++;

            if (continues_used >= data.ContinuePlayCost.Length)
            {
                continues_used = data.ContinuePlayCost.Length-1;
            }
        }

        return data.ContinuePlayCost[cost];
    }

    /// <summary> Returns the number of enemy waves based how well defined the EnemyWaves column is on the DB.  It ignores blank definitions.</summary>
    public int EnemyWaveCount
    {
        get
        {
            return enemy_wave_count;
        }
    }

    /// <summary> Counts the non-empty / non NONE enemy wave definitions in the DB sheet. </summary>
    private void _EnemyWaveCount()
    {
        int result = 0;

        // EnemyWaves is read in pairs, two enemy slots per wave, so its length must be even. A
        // wave counts unless both slots are empty or "NONE".
        for (int i = 0; i < data.EnemyWaves.Length; i += 2)
        {
            string enemy_one = data.EnemyWaves[i];
            string enemy_two = data.EnemyWaves[i + 1];

            if ((enemy_one == string.Empty || enemy_one == "NONE") && (enemy_two == string.Empty || enemy_two == "NONE"))
            {
                continue;
            }

            result++;
        }

        enemy_wave_count = result;
    }

    /// <summary> This converts the DB flat array data into an iterat=bale dictionary for access within the code </summary>
    public Dictionary<int, List<string[]>> Tiles
    {
        // The dictionary is rebuilt on every get. Data is column-major with two strings per cell
        // (tile, special state), so data.Tiles needs cols*rows*2 entries. Example: with 8 rows,
        // column 1 row 0 starts at index (1*8+0)*2 = 16.
        get
        {
            int counter = 0;
            int x = 0;
            Dictionary<int, List<string[]>> result = new Dictionary<int, List<string[]>>();
            for (x = 0; x < TELROZOJewelsPanel.cols; x++)
            {
                result[x] = new List<string[]>();
                for (int y = 0; y < TELROZOJewelsPanel.rows; y++)
                {
                    string[] pair = new string[2];
                    pair[0] = data.Tiles[counter++];// get the tile int for col x & row y
                    pair[1] = data.Tiles[counter++];// get the special state
                    result[x].Add(pair);
                }
            }


            return result;
        }
    }
    /// <summary> This data is still stored in the DB as flat arrays because it was pulled off Google.  There is no way with the current importer to specify a jagged array. </summary>
    /// <param name="level_index"> Regula rin crement per wave, returned by controller </param>
    /// <param name="offset"> Hidden per enemy offset returned by controller </param>
    /// <returns> Attack rate currentr, from either similar position or starting position </returns>
    public int EnemyAttackRates(int level_index, ref int offset)
    {
        // An offset past the end wraps to 0 and is written back through ref, so the caller's
        // counter restarts too. level_index must be a key in ear.
        if (offset >= ear[level_index].Length)
        {
            offset = 0;
        }
        int result = ear[level_index][offset];

        return result;
    }

    /// <summary> This data is still stored in the DB as flat arrays because it was pulled off Google.  There is no way with the current importer to specify a jagged array., </summary>
    /// <param name="level_index"> Enemy type number </param>
    /// <param name="attack_rate"> Coresponding attack </param>
    /// <returns> the expected attack damage of the enemy attack_rate</returns>
    public int EnemyAttackDamage(int level_index, int attack_rate)
    {
        // This returns the damage at the position of attack_rate in the enemy's rates, otherwise the
        // first entry.
        for (int i = 0; i < ead[level_index].Length && i < ear[level_index].Length; i++)
        {
            if (ear[level_index][i] == attack_rate)
            {
                return ead[level_index][i];
            }
        }

        return ead[level_index][0];
    }

    public bool CanPerformSpecial(int enemy_index, int rate_index, int test_value)
    {
        // True only when the enemy has rates, the index is in range, and the entry equals
        // test_value. An entry of 0 never qualifies.
        if (esr.ContainsKey(enemy_index) && esr[enemy_index].Length > rate_index && esr[enemy_index][rate_index] == test_value && esr[enemy_index][rate_index] != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary> This gets the rate of the Level type's special abitity.  There is no performace difference between 35 turns or 2 turns as they are determined by index - they type is essetnially on/off</summary>
    /// <param name="level_index"> This is the primary key of the level </param>
    /// <returns> Special rate as an index </returns>
    public int SpecialRateCount(int level_index)
    {
        // An enemy with no rates reports 0.
        if (esr.ContainsKey(level_index))
        {
            return esr[level_index].Length;
        }

        return 0;
    }

    /// <summary> Sheet layout cannot be changed mid level </summary>
    public LEVEL_DATA.eSheetLayout SheetLayouts
    {
        get
        {
            return data.SheetLayout;
        }
    }

    /// <summary> MOnster type defense </summary>
    /// <param name="level_index"> MOnster type </param>
    /// <returns> Monster defense </returns>
    public int Defense(int level_index)
    {
        return data.EnemyDefense[level_index];
    }

    /// <summary> Not currently in use, but the general idea was support max health chanes per level - not states </summary>
    /// <param name="level_index"> Level type </param>
    /// <returns> Health of that level type </returns>
    public int Health(int level_index)
    {
        return data.EnemyHealth[level_index];
    }

    /// <summary> Not currently in use, but intended to support enemy specials across all levels </summary>
    /// <param name="level_index"> Enemy type </param>
    /// <returns> The name of the special </returns>
    public string Special(int level_index)
    {
        return data.EnemySpecialType[level_index];
    }

    /// <summary> Returns the text that deprictes the objective to the user </summary>
    /// <param name="index"> DB Index </param>
    /// <returns> The matching objective text </returns>
    public string GoalText(int index)
    {
        // An index past the text column falls back to a format placeholder.
        return index < data.ObjectiveText.Length ? data.ObjectiveText[index] : "Objective {0}";
    }

    /// <summary> The cash bonus for levels </summary>
    public int GoldBonus
    {
        get
        {
            // Index 0 is used while the level has no XP, 1 once it has any, so coins needs at
            // least two entries.
            int stars = Inventory.LevelXP(ID) > 0 ? 1 : 0;
            return data.coins[stars];
        }
    }

    /// <summary> Level, objectives, required to win the level </summary>
    public int LevelObjectivesCount
    {
        get
        {
            return (null == objectives) ? 0 : objectives.Count;
        }
    }

    public int DialogueIntro
    {
        get { return data.DialogueIntro; }
    }

    public int CollectionXP
    {
        get 
        {
            // CollectableXP holds {XP, moves}. Fewer than two entries logs an error and gives 0.
            if (data.CollectableXP.Length < 2)
            {
               Debug.LogError("Collection level values not defined in sheets");
                return 0;
            }

            return data.CollectableXP[0]; 
        }
    }

    public int CollectionMoves
    {
        get
        {
            if (data.CollectableXP.Length < 2)
            {
               Debug.LogError("Collection level values not defined in sheets");
                return 0;
            }

            return data.CollectableXP[1]; 
        }
    }

    public int TavernDialogue
    {
        get { return data.TavernDialogue; }
    }

    public int TavernNameIndex
    {
        get { return data.TavernName; }
    }

    public int CollectibleCount
    {
        get
        {
            return data.CollectableObjects.Length;
        }
    }

    public string Background
    {
        get { return data.Background; }
    }

    public string BackgroundMusic
    {
        get { return data.BackgroundMusic; }
    }

    public string Tileset
    {
        get { return data.Tileset; }
    }

    public string[] EnemyWaves
    {
        get { return data.EnemyWaves; }
    }

    public string[] Collectibles
    {
        get { return data.CollectableObjects; }
    }

    public int[] StarRequirements
    {
        get { return data.StarRequirements; }
    }

    public int[] ObjectiveValues
    {
        get { return data.ObjectiveValue; }
    }

    private int collectibles_to_drop;
    public int CollectiblesToDrop
    {
        get { return collectibles_to_drop; }
        private set{ collectibles_to_drop = value;}
    }

    /// <summary> Determines if the current number of turns indicates a collectible should be dropped </summary>
    /// <returns> If collectibles are dropped or not </returns>
    public bool ScanForCollectibleDrop()
    {
        // This is cleared on every call, so CollectiblesToDrop is non-zero only on the turn a drop
        // happens.
        CollectiblesToDrop = 0;
        // An empty rate, count or object column turns drops off entirely.
        if (data.ColDropCount.Length < 1 || data.ColDropRate.Length < 1 || data.CollectableObjects.Length < 1)
        {
            return false;
        }

        // The counter goes up once per call, and the rate and count indexes cycle on their own.
        // Example: with rates {3,5} and counts {1,2}, 1 drops on call 3, 2 on call 8, then 1 on
        // call 11.
        if (++collectible_counter >= data.ColDropRate[collectible_drop_rate])
        {
            collectible_counter = 0;

            CollectiblesToDrop = data.ColDropCount[collectible_drop_counter];

            if (collectible_drop_rate < data.ColDropRate.Length - 1)
            {
                collectible_drop_rate++;
            }
            else
            {
                collectible_drop_rate = 0;
            }

            if (collectible_drop_counter < data.ColDropCount.Length - 1)
            {
                collectible_drop_counter++;
            }
            else
            {
                collectible_drop_counter = 0;
            }

            return true;
        }
        return false;
    }

    /// <summary> This is used to convert the DB integer pair from a string to a dictionary for iteration. </summary>
    /// <param name="data"> EAR or EAD string boject from TELROZOLevelData </param>
    /// <returns>  </returns>
    private Dictionary<int, int[]> ArrayToDictionary(string data)
    {
        Dictionary<int, int[]> result = new Dictionary<int, int[]>();

        // Blocks are split on '|' and values on ','. An empty block becomes {5}. Example: "3,4||7"
        // gives {0:[3,4], 1:[5], 2:[7]}.
        string[] blocks = data.Split('|');

        for (int i = 0; i < blocks.Length; i++)
        {
            string[] blocks_values = blocks[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            int[] ints = new int[blocks_values.Length == 0 ? 1 : blocks_values.Length];

            if (blocks_values.Length == 0)
            {
                ints[0] = 5;
            }
            else
            {
                for (int j = 0; j < blocks_values.Length; j++)
                {
                    ints[j] = 5;
                    int.TryParse(blocks_values[j], out ints[j]);
                }
            }
            result[i] = ints;
        }
        return result;

    }

    public override void Dispose()
    {
        // Objective GameObjects are destroyed before base disposal. Entries are removed from the
        // front until the list is empty, and null entries are only removed.
        if (null != objectives)
        {
            while (objectives.Count > 0)
            {

                if (null != objectives[0])
                {
                    GameObject.Destroy(objectives[0].gameObject);
                }

                objectives.RemoveAt(0);
            }
        }

        base.Dispose();

        // This also runs Dispose(bool), which drops the lookups and the objective list.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer.
    public override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing == true)
        {
            // Call the private method to free resources.
            __ReleaseResources();
        }

        // Call the private method to free resources.
        __ReleaseResources();
    }

    // Use C# destructor syntax for finalization code.
    // This destructor will run only if the Dispose method
    // does not get called.
    ~TELROZOLevelData()
    {
        Dispose(disposing: false);
    }

    private void __ReleaseResources()
    {
        objectives = null;
        ear = esr = ead = null;
    }

    /// <summary>
    /// generates the objective UI items and updates the objective progress
    /// </summary>
    public void GenerateObjectives()
    {
        // 1. instantuate the objective game objects
        // 2. parent to the objectives of the game canvas
        if (null == objectives)
        {
            objectives = new List<TELROZOLevelObjectives>();
        }
        else
        {
            foreach (TELROZOLevelObjectives old in objectives)
            {
                if (null != old)
                {
                    GameObject.Destroy(old.gameObject);
                }
            }
            objectives.Clear();
        }

        // Goal items are parented under "Objectives" only in the game scene. Elsewhere they stay
        // unparented.
        bool in_level = SceneManager.GetActiveScene().name == eTELROZOLevelNames._3_GameScene.ToString();
        GameObject objectivesContainer = null;

        if(in_level)
        {
            objectivesContainer = GameObject.Find("Objectives");
        }

        for (int i = 0; i < data.Objectives.Length; i++)
        {
            // Empty objective cells are skipped, but ObjectiveValue is still read at the same i,
            // so both columns stay aligned by position.
            if(data.Objectives[i] == string.Empty)
            {
                continue;
            }

            // An objective reads as TYPE_param. Example: "COLLECT_GEM" gives Init("COLLECT",
            // value, "GEM"). With no underscore the param is empty, and any parts after the second
            // are ignored.
            string[] encodedObjectiveData = data.Objectives[i].Split(new char[]{'_'});
            string[] values = encodedObjectiveData.Length > 1 ? new string[]{data.ObjectiveValue[i].ToString(), encodedObjectiveData[1]} : new string[]{data.ObjectiveValue[i].ToString(), string.Empty};
            TELROZOLevelObjectives goalItem = GameObject.Instantiate<TELROZOLevelObjectives>(Resources.Load<TELROZOLevelObjectives>("GoalPrefab"));
            goalItem.name = "Objective_" + data.Objectives[i];

            goalItem.Init(encodedObjectiveData[0], values[0], values[1]);

            if(in_level)
            {
                goalItem.transform.SetParent(objectivesContainer.transform);
            }
            this.objectives.Add(goalItem);
        }

        // This must run after the list is filled, because scoring is derived from it.
        SetScoringMethod();
    }

    /// <summary>
    /// Sets the scoring method used to count up completions
    /// </summary>
    private void SetScoringMethod()
    {
        // The default is EnemyKilled. The first COLLECT objective whose tile is COLLECTABLE
        // switches it, so s_param must be a key in DB.TILES.
        ScoringMethod = eScoringMethod.EnemyKilled;

        for(int i = 0; i < objectives.Count; i++)
        {
            if(objectives[i].objective == LevelObjectiveTypes.COLLECT)
            {
                if(DB.TILES[objectives[i].s_param].TileType == TILES.eTileType.COLLECTABLE)
                {
                    ScoringMethod = eScoringMethod.Collectable;
                    break;
                }
            }
        }
    }

    public void ResetObjectiveAchievements()
    {
        foreach(TELROZOLevelObjectives goal in objectives)
        {
            goal.ResetAchievement();
        }
    }
}
