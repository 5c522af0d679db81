namespace DBTypes
{
    /// <summary>
    /// One map stage; its position in the sheet is its level ID. Per-enemy columns (EnemyHealth,
    /// EnemyDefense, EnemySpecialType and the '|' blocks of EnemyAttackRate, EnemyAttackDamage and
    /// EnemySpecialRate) hold one entry per EnemyWaves slot, two slots per wave. Trigger,
    /// TriggerValue, Action and ActionValue run in parallel, as do Objectives, ObjectiveValue and
    /// ObjectiveText. A stage with TavernDialogue > 0 is a tavern whose dialogue starts at that id.
    /// </summary>
    public class LEVEL_DATA
    {
        /// <summary>
        /// Whether the authored Tiles are reshuffled before play: never, on replays only, or always.
        /// </summary>
        public enum eSheetLayout { Always, FirstTimeOnly, Never }

        public string[] Tiles;                  // rows x cols pairs {tile ID or RANDOM, cell code}, row 0 first
        public eSheetLayout SheetLayout;
        public string Tileset;                  // TILESETS ID used for refills
        public string Background;               // prefab under Resources/Backgrounds
        public string BackgroundMusic;          // clip path under Resources
        public string[] EnemyWaves;             // ENEMIES IDs, two per wave, "NONE" for an empty slot
        public int[] EnemyHealth;
        public int[] EnemyDefense;
        public string EnemyAttackRate;          // moves between attacks, "a,b|c|..." one block per slot
        public string EnemyAttackDamage;
        public string EnemySpecialRate;         // turns between special attacks, 0 for none
        public string[] EnemySpecialType;
        public string[] Objectives;             // "TYPE" or "TYPE_param", TYPE a LevelObjectiveTypes name
        public int[] ObjectiveValue;
        public string[] ObjectiveText;
        public int[] StarRequirements;          // scores for 1, 2 and 3 stars
        public int[] coins;                     // gold bonus {first win, replay}
        public int[] ContinuePlayCost;          // coins for the 1st, 2nd, ... revive (the last repeats)
        public string[] CollectableObjects;     // collectable TILES IDs dropped during play
        public int[] CollectableXP;             // {XP per collected item, moves}
        public int[] ColDropRate;               // drop after this many moves, cycling
        public int[] ColDropCount;              // collectables per drop, cycling
        public int DialogueIntro;               // DIALOGUE id spoken at the start, -1 for none
        public int TavernDialogue;              // DIALOGUE id of the tavern talk, 0 for a plain stage
        public int TavernName;                  // 0-based index of the COPY "tavern_N" title
        public string[] Trigger;                // KILLCOUNT, ALLKILLS or WAVESTART
        public int[] TriggerValue;              // kills needed, or the wave index for WAVESTART
        public string[] Action;                 // SWITCH_TILESET, DIALOGUE, WEAPON, SPELL, GETCOINS, STAT, STATHP, STATATT, STATDEF
        public string[] ActionValue;

        public LEVEL_DATA() {}

        public LEVEL_DATA(string[] Tiles, eSheetLayout SheetLayout, string Tileset, string Background, string BackgroundMusic, string[] EnemyWaves, int[] EnemyHealth, int[] EnemyDefense, string EnemyAttackRate, string EnemyAttackDamage, string EnemySpecialRate, string[] EnemySpecialType, string[] Objectives, int[] ObjectiveValue, string[] ObjectiveText, int[] StarRequirements, int[] coins, int[] ContinuePlayCost, string[] CollectableObjects, int[] CollectableXP, int[] ColDropRate, int[] ColDropCount, int DialogueIntro, int TavernDialogue, int TavernName, string[] Trigger, int[] TriggerValue, string[] Action, string[] ActionValue)
        {
            this.Tiles = Tiles;
            this.SheetLayout = SheetLayout;
            this.Tileset = Tileset;
            this.Background = Background;
            this.BackgroundMusic = BackgroundMusic;
            this.EnemyWaves = EnemyWaves;
            this.EnemyHealth = EnemyHealth;
            this.EnemyDefense = EnemyDefense;
            this.EnemyAttackRate = EnemyAttackRate;
            this.EnemyAttackDamage = EnemyAttackDamage;
            this.EnemySpecialRate = EnemySpecialRate;
            this.EnemySpecialType = EnemySpecialType;
            this.Objectives = Objectives;
            this.ObjectiveValue = ObjectiveValue;
            this.ObjectiveText = ObjectiveText;
            this.StarRequirements = StarRequirements;
            this.coins = coins;
            this.ContinuePlayCost = ContinuePlayCost;
            this.CollectableObjects = CollectableObjects;
            this.CollectableXP = CollectableXP;
            this.ColDropRate = ColDropRate;
            this.ColDropCount = ColDropCount;
            this.DialogueIntro = DialogueIntro;
            this.TavernDialogue = TavernDialogue;
            this.TavernName = TavernName;
            this.Trigger = Trigger;
            this.TriggerValue = TriggerValue;
            this.Action = Action;
            this.ActionValue = ActionValue;
        }
    }
}
