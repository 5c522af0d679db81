/*
 * Holds the sound-effect table as a fixed array of AUDIO rows. A row can be read by position, by
 * enumeration, or by ID through a linear search that returns null for an unknown ID.
 */
namespace DBTypes
{
    /// <summary>
    /// Sound effects by ID. path is under Resources/Audio; TELROZOAudioLoader matches its clips on
    /// the file name after the last '/'. A looping row with RepeatRate > 0 replays every RepeatRate
    /// seconds until stopped.
    /// </summary>
    public class SheetAUDIO : System.Collections.IEnumerable
    {
        /// <summary>
        /// Thirty-one rows: effects sit under FX/ and GOTOMAP's path sits under Music/. Clips are
        /// matched on the file name alone, so Music/go_to_map is found as go_to_map, and two paths
        /// sharing a file name would match the same clip. XPCOUNTER and COINCOUNTER loop with a
        /// repeat of 0.1 seconds. FIRETILEINFECTION loops with a repeat of 0, so the replay rule
        /// does not apply to it.
        /// </summary>
        private AUDIO[] _rows = new AUDIO[] {
            new AUDIO("CLICK", "FX/click", 1f, false, 0f),
            new AUDIO("CLICKINVALID", "FX/click_invalid", 1f, false, 0f),
            new AUDIO("QUIT", "FX/quit", 1f, false, 0f),
            new AUDIO("PAUSE", "FX/pause", 1f, false, 0f),
            new AUDIO("QUITFROMPAUSE", "FX/quit_from_pause", 1f, false, 0f),
            new AUDIO("POPUPOPEN", "FX/popup_open", 1f, false, 0f),
            new AUDIO("GOTOMAP", "Music/go_to_map", 1f, false, 0f),
            new AUDIO("UNLOCKEDLEVEL", "FX/unlocked_level", 1f, false, 0f),
            new AUDIO("LOCKEDTAVERN", "FX/locked_tavern", 1f, false, 0f),
            new AUDIO("ENTERTAVERN", "FX/enter_tavern", 1f, false, 0f),
            new AUDIO("MYSTERYLOCKED", "FX/mystery_locked", 1f, false, 0f),
            new AUDIO("MYSTERYAVAILABLE", "FX/mystery_available", 1f, false, 0f),
            new AUDIO("SHAMUSSTART", "FX/shamus_start", 0.8f, false, 0f),
            new AUDIO("SHAMUSDONE", "FX/shamus_done", 0.8f, false, 0f),
            new AUDIO("EQUIP", "FX/equip", 1f, false, 0f),
            new AUDIO("UNEQUIP", "FX/unequip", 1f, false, 0f),
            new AUDIO("UPGRADE", "FX/upgrade", 1f, false, 0f),
            new AUDIO("POWERUPUSE", "FX/powerup_use", 1f, false, 0f),
            new AUDIO("THEBLOBLIVES", "FX/blob_spawning", 1f, false, 0f),
            new AUDIO("FIRETILEINFECTION", "FX/fire_burning", 0.6f, true, 0f),
            new AUDIO("ICECRACKER", "FX/ice_crack", 1f, false, 0f),
            new AUDIO("ICEBREAKING", "FX/ice_break", 1f, false, 0f),
            new AUDIO("SOFTROCKCRACKING", "FX/softrock_crack", 1f, false, 0f),
            new AUDIO("SOFTROCKBREAKING", "FX/softrock_break", 1f, false, 0f),
            new AUDIO("REVIVE", "FX/revive", 1f, false, 0f),
            new AUDIO("XPCOUNTER", "FX/xp_counter", 0.7f, true, 0.1f),
            new AUDIO("COINCOUNTER", "FX/coin_counter", 0.7f, true, 0.1f),
            new AUDIO("COIN", "FX/coin", 1f, false, 0f),
            new AUDIO("STARSTOMPER", "FX/star_stomper", 1f, false, 0f),
            new AUDIO("LEVELUP", "FX/level_up", 1f, false, 0f),
            new AUDIO("LEVELUPSTAT", "FX/level_up_stat", 1f, false, 0f)
        };
        public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        public int Length { get { return _rows.Length; } }
        public AUDIO this[int idx] { get { return _rows[idx]; } }
        /// <summary>
        /// Matches ID, case-sensitive; null when absent.
        /// </summary>
        public AUDIO this[string id]
        {
            get
            {
                // Scans the rows in order and returns the first whose ID equals id by ordinal
                // comparison. With duplicate IDs the later row can never be found, and "click"
                // does not match "CLICK".
                for (int i = 0; i < _rows.Length; i++)
                    if (_rows[i].ID == id) return _rows[i];
                // An unknown or null id yields null rather than an exception, so callers must
                // check the result before using it.
                return null;
            }
        }
        /// <summary>
        /// Returns the backing array itself, not a copy.
        /// </summary>
        public AUDIO[] ToArray() { return _rows; }
    }
}
