/*
 * Defines the map's stage table as one constructor call per row. Each Tiles column is built by the
 * Board helper from a compact text layout into the flat {tile, code} pairs that LEVEL_DATA
 * expects. The static empty arrays none and zero fill columns a stage leaves unused. The sheet is
 * read by level ID through the integer indexer or by enumeration.
 */
namespace DBTypes
{
    /// <summary>
    /// The map's stages, level ID = row index. 0: first battle (fixed board, tutorial), 1: collect
    /// gems, 2: tavern, 3: clear fire, 4: gather lightning with a kill limit, 5: obstacles (and a row of fire for a seven-chain), 6: the
    /// dragon (the second-to-last row, whose victory ends the game), 7: the stage after the end.
    /// </summary>
    public class SheetLEVEL_DATA : System.Collections.IEnumerable
    {
        /// <summary>
        /// Shared by every row that has no entries for a string column, such as level 2's
        /// CollectableObjects, Trigger, Action and ActionValue. An empty array has no elements to
        /// change, so sharing it links no rows.
        /// </summary>
        static readonly string[] none = new string[0];
        /// <summary>
        /// The int counterpart, used for columns such as ColDropRate, ColDropCount and TriggerValue
        /// on stages that leave them empty.
        /// </summary>
        static readonly int[] zero = new int[0];

        /// <summary>
        /// Static fields are set before any instance initializer runs, so none and zero are ready
        /// here, and Board, being static, needs no instance. Parallel columns line up by slot.
        /// Level 5 has waves {ZOMBIE, NONE} and {DWARF, YETI}, and its fourth EnemySpecialRate
        /// block, 4, with EnemySpecialType ICE gives the YETI an ice special every four turns.
        /// ContinuePlayCost {10, 20, 40} charges 40 for the third revive and every later one.
        /// </summary>
        private LEVEL_DATA[] _rows = new LEVEL_DATA[] {
            new LEVEL_DATA(Board("FIRE ICE LIGHTNING POISON FIRE ICE LIGHTNING / ICE FIRE FIRE LIGHTNING POISON HEALTH SHIELD / POISON LIGHTNING ICE SHIELD ICE POISON FIRE / LIGHTNING POISON ICE ICE LIGHTNING LIGHTNING POISON / FIRE FIRE FIRE FIRE FIRE POISON ICE / SHIELD ICE POISON LIGHTNING ICE FIRE HEALTH / POISON LIGHTNING HEALTH POISON LIGHTNING ICE FIRE"), LEVEL_DATA.eSheetLayout.Never, "DEFAULT", "Forest", "Audio/Music/battle_forest", new string[]{"SPIDER", "NONE", "SPIDER", "NONE"}, new int[]{60, 0, 80, 0}, new int[]{0, 0, 0, 0}, "3|5|3|5", "8|0|10|0", "0|0|0|0", new string[]{"NONE", "NONE", "NONE", "NONE"}, new string[]{"MINKILLS"}, new int[]{2}, new string[]{"Defeat {0} monsters"}, new int[]{140, 158, 175}, new int[]{300, 100}, new int[]{10, 20, 40}, none, new int[]{100, 20}, zero, zero, 10, 0, 0, new string[]{"KILLCOUNT"}, new int[]{1}, new string[]{"DIALOGUE"}, new string[]{"20"}),
            new LEVEL_DATA(Board("* GEM * * * GEM * / * / * / * / * / * / *"), LEVEL_DATA.eSheetLayout.FirstTimeOnly, "DEFAULT", "Forest", "Audio/Music/battle_forest", new string[]{"BLOB", "NONE"}, new int[]{150, 0}, new int[]{1, 0}, "4|5", "10|0", "0|0", new string[]{"NONE", "NONE"}, new string[]{"COLLECT_GEM"}, new int[]{3}, new string[]{"Collect {0} gems"}, new int[]{150, 300, 450}, new int[]{400, 100}, new int[]{10, 20, 40}, new string[]{"GEM"}, new int[]{50, 20}, new int[]{2, 3}, new int[]{1, 1}, 30, 0, 0, new string[]{"ALLKILLS"}, new int[]{1}, new string[]{"GETCOINS"}, new string[]{"100"}),
            new LEVEL_DATA(Board("* / * / * / * / * / * / *"), LEVEL_DATA.eSheetLayout.Always, "DEFAULT", "Tavern", "Audio/Music/tavern", new string[]{"TROLL", "NONE"}, new int[]{200, 0}, new int[]{2, 0}, "3|5", "12|0", "0|0", new string[]{"NONE", "NONE"}, new string[]{"MINKILLS"}, new int[]{1}, new string[]{"Defeat {0} monsters"}, new int[]{200, 225, 250}, new int[]{400, 100}, new int[]{10, 20, 40}, none, new int[]{100, 20}, zero, zero, 40, 600, 0, none, zero, none, none),
            new LEVEL_DATA(Board("* / * / * *:F2 * * * *:F2 * / * / * * *:F3 * *:F3 * * / * / *:F1 * * * * * *:F1"), LEVEL_DATA.eSheetLayout.Never, "DEFAULT", "Plains", "Audio/Music/battle_plains", new string[]{"ANGRYBIRD", "NONE", "ANGRYBIRD", "NONE"}, new int[]{120, 0, 140, 0}, new int[]{2, 0, 2, 0}, "3|5|3|5", "12|0|14|0", "0|0|0|0", new string[]{"NONE", "NONE", "NONE", "NONE"}, new string[]{"CLEAR_FIRE"}, new int[]{6}, new string[]{"Put out {0} fires"}, new int[]{50, 120, 200}, new int[]{500, 150}, new int[]{20, 40, 80}, none, new int[]{100, 25}, zero, zero, 50, 0, 0, none, zero, none, none),
            new LEVEL_DATA(Board("* / * / * / * / * / * / *"), LEVEL_DATA.eSheetLayout.Always, "DEFAULT", "Plains", "Audio/Music/battle_plains", new string[]{"SKELETON", "SKELETON"}, new int[]{150, 150}, new int[]{3, 3}, "4|5", "14|14", "0|0", new string[]{"NONE", "NONE"}, new string[]{"MINTILES_LIGHTNING", "MAXKILLS"}, new int[]{15, 2}, new string[]{"Collect {0} lightning tiles", "Defeat no more than {0} monsters"}, new int[]{300, 338, 375}, new int[]{500, 150}, new int[]{20, 40, 80}, none, new int[]{100, 25}, zero, zero, 60, 0, 0, new string[]{"KILLCOUNT"}, new int[]{1}, new string[]{"STATHP"}, new string[]{"1"}),
            new LEVEL_DATA(Board("FIRE / * SOLID * * * SOLID * / * * *:I2 * *:I2 * * / SOFTROCK * * NUKE:N7 * * SOFTROCK / * *:P1 * * * *:P1 * / * / *"), LEVEL_DATA.eSheetLayout.Never, "DEFAULT", "Mountains", "Audio/Music/battle_mountains", new string[]{"ZOMBIE", "NONE", "DWARF", "YETI"}, new int[]{180, 0, 200, 220}, new int[]{3, 0, 4, 4}, "4|5|3|4", "15|0|16|18", "0|0|0|4", new string[]{"NONE", "NONE", "NONE", "ICE"}, new string[]{"MINKILLS"}, new int[]{3}, new string[]{"Defeat {0} monsters"}, new int[]{600, 675, 750}, new int[]{600, 200}, new int[]{20, 40, 80}, none, new int[]{100, 25}, zero, zero, -1, 0, 0, new string[]{"KILLCOUNT", "KILLCOUNT"}, new int[]{2, 3}, new string[]{"SWITCH_TILESET", "GETCOINS"}, new string[]{"NO_HEARTS", "250"}),
            new LEVEL_DATA(Board("* / * / * / * / * / * / *"), LEVEL_DATA.eSheetLayout.Always, "DEFAULT", "Castle", "Audio/Music/battle_boss", new string[]{"FIREIMP", "FIREIMP", "DRAGON", "NONE"}, new int[]{120, 120, 600, 0}, new int[]{2, 2, 8, 0}, "3|4|2|5", "15|15|40|0", "5|6|0|0", new string[]{"FIRE", "FIRE", "NONE", "NONE"}, new string[]{"MINKILLS"}, new int[]{3}, new string[]{"Defeat {0} monsters"}, new int[]{840, 945, 1050}, new int[]{1000, 300}, new int[]{20, 40, 80}, none, new int[]{100, 25}, zero, zero, 70, 0, 0, new string[]{"WAVESTART"}, new int[]{1}, new string[]{"DIALOGUE"}, new string[]{"72"}),
            new LEVEL_DATA(Board("* / * / * / * / * / * / *"), LEVEL_DATA.eSheetLayout.Always, "DEFAULT", "Forest", "Audio/Music/battle_forest", new string[]{"ZOMBIE", "NONE"}, new int[]{200, 0}, new int[]{3, 0}, "4|5", "15|0", "0|0", new string[]{"NONE", "NONE"}, new string[]{"MINKILLS"}, new int[]{1}, new string[]{"Defeat {0} monsters"}, new int[]{200, 225, 250}, new int[]{500, 150}, new int[]{20, 40, 80}, none, new int[]{100, 25}, zero, zero, 80, 0, 0, none, zero, none, none)
        };

        /// <summary>
        /// Builds a Tiles column from rows separated by '/', cells by spaces. A cell is a TILES ID
        /// (or "*" for RANDOM), optionally ":code" (F/I/S/P + level for an infection, N + countdown
        /// for a NUKE; "0" when absent). A row of one cell repeats it across the board's width.
        /// </summary>
        static string[] Board(string layout)
        {
            // Splits only on '/', so the spaces around each row stay in place and are dropped by
            // the cell split below; "A / B" gives rows "A " and " B".
            string[] rows = layout.Split('/');
            // The board is always seven cells wide, with two entries per cell, so seven rows give
            // 7 x 7 x 2 = 98 entries.
            string[] result = new string[rows.Length * 7 * 2];
            int n = 0;
            foreach (string row in rows)
            {
                // RemoveEmptyEntries drops repeated and edge spaces. A row must have one cell or
                // at least seven. With two to six cells, or an empty row, the lookup below throws
                // IndexOutOfRangeException while the sheet is built. Cells past the seventh are
                // ignored.
                string[] cells = row.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int c = 0; c < 7; c++)
                {
                    // A one-cell row repeats cell 0 across all seven columns, so level 5's first
                    // row "FIRE" becomes seven FIRE cells. Only the first part after ':' is kept
                    // as the code.
                    string[] cell = cells[cells.Length == 1 ? 0 : c].Split(':');
                    // Example: "*:F2" becomes "RANDOM" then "F2", and "NUKE:N7" becomes "NUKE"
                    // then "N7".
                    result[n++] = cell[0] == "*" ? "RANDOM" : cell[0];
                    // A cell with no code, such as "GEM", gets "0". Every cell therefore adds
                    // exactly two entries, and n ends at result.Length.
                    result[n++] = cell.Length > 1 ? cell[1] : "0";
                }
            }
            return result;
        }

        public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        public int Length { get { return _rows.Length; } }
        /// <summary>
        /// The index is the level ID, 0 to 7 here; any other index throws IndexOutOfRangeException.
        /// </summary>
        public LEVEL_DATA this[int idx] { get { return _rows[idx]; } }
        /// <summary>
        /// Returns the backing array itself, not a copy.
        /// </summary>
        public LEVEL_DATA[] ToArray() { return _rows; }
    }
}
