/*
 * Declares the row type for Shamus' guide entry points and a sheet that holds its single row,
 * reached by index 0 or by enumeration.
 */
namespace DBTypes
{
    /// <summary>
    /// Where Shamus' guide dialogues start: each field is a DIALOGUE id, except VideoTutorialTurn,
    /// the level ID whose results screen explains the coin-doubling video. A single row.
    /// </summary>
    public class SHAMUSDATA
    {
        public int BuyGold;
        public int ContactingAppStore;
        public int AppStoreError;
        public int FirstWeapon;
        public int UpgradeTraining;
        public int EquipTrainIntro;
        public int EqMagicTraining;
        public int FirstLevelUp;
        public int AllEnemiesDead;
        public int AboutVideo;
        public int VideoDidntPlay;
        /// <summary>
        /// Holds a level ID, not a dialogue id: the value 1 picks the second stage in
        /// SheetLEVEL_DATA, the gem-collecting one.
        /// </summary>
        public int VideoTutorialTurn;

        public SHAMUSDATA() {}

        public SHAMUSDATA(int BuyGold, int ContactingAppStore, int AppStoreError, int FirstWeapon, int UpgradeTraining, int EquipTrainIntro, int EqMagicTraining, int FirstLevelUp, int AllEnemiesDead, int AboutVideo, int VideoDidntPlay, int VideoTutorialTurn)
        {
            this.BuyGold = BuyGold;
            this.ContactingAppStore = ContactingAppStore;
            this.AppStoreError = AppStoreError;
            this.FirstWeapon = FirstWeapon;
            this.UpgradeTraining = UpgradeTraining;
            this.EquipTrainIntro = EquipTrainIntro;
            this.EqMagicTraining = EqMagicTraining;
            this.FirstLevelUp = FirstLevelUp;
            this.AllEnemiesDead = AllEnemiesDead;
            this.AboutVideo = AboutVideo;
            this.VideoDidntPlay = VideoDidntPlay;
            this.VideoTutorialTurn = VideoTutorialTurn;
        }
    }

    public class SheetSHAMUSDATA : System.Collections.IEnumerable
    {
        /// <summary>
        /// Each dialogue id here matches a line in SheetDIALOGUE. For example, BuyGold 1000001 is
        /// the "Short on gold?" line, and FirstWeapon 1000010 starts a two-line run that ends at
        /// 1000011. Changing an id here means adding or renumbering that line too.
        /// </summary>
        private SHAMUSDATA[] _rows = new SHAMUSDATA[] {
            new SHAMUSDATA(1000001, 1000002, 1000003, 1000010, 1000015, 1000020, 1000025, 1000050, 1000060, 1000070, 1000080, 1)
        };
        public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        public int Length { get { return _rows.Length; } }
        /// <summary>
        /// Only index 0 exists; any other index throws IndexOutOfRangeException.
        /// </summary>
        public SHAMUSDATA this[int idx] { get { return _rows[idx]; } }
        public SHAMUSDATA[] ToArray() { return _rows; }
    }
}
