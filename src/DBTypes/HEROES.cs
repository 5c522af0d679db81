/*
 * Declares the hero row type and a sheet holding its one row, the Knight. Callers reach that row
 * by position, through the KNIGHT shortcut or by enumerating. Row values are passed positionally
 * to the full constructor.
 */
namespace DBTypes
{
    /// <summary>
    /// A playable hero. Prefab is under Resources/Heroes/ and the sounds under
    /// Resources/Heroes/_sound/. AttackNames lists attack animations, AttackCounts how many hits
    /// each deals (same order), AttackFrames the clip frames on which a hit lands.
    /// </summary>
    public class HEROES
    {
        public string ID;
        public string Name;
        public string Prefab;
        public string[] AttackNames;
        /// <summary>
        /// Paired by index with AttackNames: in the Knight row the seventh name, ThreeStrike, pairs
        /// with the seventh count, 3, and every other attack deals 1.
        /// </summary>
        public int[] AttackCounts;
        public int[] AttackFrames;
        public string[] AttackSound;
        public string[] DieSounds;
        public string ShieldSound;
        public string[] TakeDamageSounds;

        /// <summary>
        /// Leaves every field null, so the arrays must be assigned before anything reads them.
        /// </summary>
        public HEROES() {}

        public HEROES(string ID, string Name, string Prefab, string[] AttackNames, int[] AttackCounts, int[] AttackFrames, string[] AttackSound, string[] DieSounds, string ShieldSound, string[] TakeDamageSounds)
        {
            this.ID = ID;
            this.Name = Name;
            this.Prefab = Prefab;
            this.AttackNames = AttackNames;
            this.AttackCounts = AttackCounts;
            this.AttackFrames = AttackFrames;
            this.AttackSound = AttackSound;
            this.DieSounds = DieSounds;
            this.ShieldSound = ShieldSound;
            this.TakeDamageSounds = TakeDamageSounds;
        }
    }

    public class SheetHEROES : System.Collections.IEnumerable
    {
        private HEROES[] _rows = new HEROES[] {
            new HEROES("KNIGHT", "Knight", "Knight", new string[]{"Hammerfist", "Punch", "Strike", "Overhead", "Underhand", "JumpStrike", "ThreeStrike"}, new int[]{1, 1, 1, 1, 1, 1, 3}, new int[]{12, 24, 36}, new string[]{"knight_attack_1", "knight_attack_2"}, new string[]{"knight_die"}, "knight_shield", new string[]{"knight_hit_1", "knight_hit_2"})
        };
        public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        public int Length { get { return _rows.Length; } }
        /// <summary>
        /// Reads straight from the array, so an index outside 0..Length-1 throws
        /// IndexOutOfRangeException; only 0 is valid here.
        /// </summary>
        public HEROES this[int idx] { get { return _rows[idx]; } }
        public HEROES[] ToArray() { return _rows; }
        /// <summary>
        /// Bound to position 0, not to the ID "KNIGHT", so inserting a row ahead of the Knight
        /// changes what this returns.
        /// </summary>
        public HEROES KNIGHT { get { return _rows[0]; } }
    }
}
