namespace DBTypes
{
    /// <summary>
    /// Global game settings, a single row. Times are in seconds, distances in canvas units.
    /// </summary>
    public class GAMEDATA
    {
        public int MinTiles;                    // shortest chain that attacks, gets hinted and counts as a move
        public float Gravity;                   // tile fall acceleration factor (speed cap is 2.5 x Gravity)
        public float InitialSpeed;              // tile fall speed in units per second when a drop starts
        public int InitialCoins;
        public float[] InitialAudioBGFX;        // {music, effects} volumes of a new save
        public float CriticalChance;            // 0..1 chance per attack
        public int OverkillBonus;               // score per point of overkill damage
        public int BonusBoxTimer;               // seconds between mystery gifts
        public string DebugURL;
        public float iTunesTimeout;             // seconds to wait for the store
        public int ReplayDialogueTimeout;       // seconds after which a replayed level shows its dialogue again
        public float GetAClue;                  // idle seconds before a hint shows
        public float[] EnemyScale;              // {min, max} random enemy scale
        public float EnemyOffScreenInitial;
        public float EnemyOffScreenAlt;
        public float EnemyOffScreen;
        public float EnemyOffScreenLeft;
        public float HeroOffScreen;
        public int HPDivideM1;                  // a HEALTH tile heals TotalHealth / HPDivideM1
        public string[] AnimationOrder;         // tile IDs whose idle animation plays in turn
        public int SpecialsStartAt;             // first level ID where long chains leave special tiles
        public int MaxLives;
        public float powerupLevelCostModifier;  // powerup cost grows by this fraction per hero level

        public GAMEDATA() {}

        public GAMEDATA(int MinTiles, float Gravity, float InitialSpeed, int InitialCoins, float[] InitialAudioBGFX, float CriticalChance, int OverkillBonus, int BonusBoxTimer, string DebugURL, float iTunesTimeout, int ReplayDialogueTimeout, float GetAClue, float[] EnemyScale, float EnemyOffScreenInitial, float EnemyOffScreenAlt, float EnemyOffScreen, float EnemyOffScreenLeft, float HeroOffScreen, int HPDivideM1, string[] AnimationOrder, int SpecialsStartAt, int MaxLives, float powerupLevelCostModifier)
        {
            this.MinTiles = MinTiles;
            this.Gravity = Gravity;
            this.InitialSpeed = InitialSpeed;
            this.InitialCoins = InitialCoins;
            this.InitialAudioBGFX = InitialAudioBGFX;
            this.CriticalChance = CriticalChance;
            this.OverkillBonus = OverkillBonus;
            this.BonusBoxTimer = BonusBoxTimer;
            this.DebugURL = DebugURL;
            this.iTunesTimeout = iTunesTimeout;
            this.ReplayDialogueTimeout = ReplayDialogueTimeout;
            this.GetAClue = GetAClue;
            this.EnemyScale = EnemyScale;
            this.EnemyOffScreenInitial = EnemyOffScreenInitial;
            this.EnemyOffScreenAlt = EnemyOffScreenAlt;
            this.EnemyOffScreen = EnemyOffScreen;
            this.EnemyOffScreenLeft = EnemyOffScreenLeft;
            this.HeroOffScreen = HeroOffScreen;
            this.HPDivideM1 = HPDivideM1;
            this.AnimationOrder = AnimationOrder;
            this.SpecialsStartAt = SpecialsStartAt;
            this.MaxLives = MaxLives;
            this.powerupLevelCostModifier = powerupLevelCostModifier;
        }
    }

    public class SheetGAMEDATA : System.Collections.IEnumerable
    {
        private GAMEDATA[] _rows = new GAMEDATA[] {
            new GAMEDATA(3, 1000f, 500f, 500, new float[]{0.7f, 1f}, 0.1f, 2, 14400, "http://localhost/gks/debug.php", 30f, 600, 5f, new float[]{0.95f, 1.05f}, 900f, 1100f, 900f, -1200f, 900f, 10, new string[]{"FIRE", "ICE", "LIGHTNING", "POISON", "HEALTH", "SHIELD"}, 2, 5, 0.05f)
        };
        public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        public int Length { get { return _rows.Length; } }
        public GAMEDATA this[int idx] { get { return _rows[idx]; } }
        public GAMEDATA[] ToArray() { return _rows; }
    }
}
