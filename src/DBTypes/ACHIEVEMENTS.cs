/*
 * Holds the achievement table: each ACHIEVEMENTS row pairs an eID with its Google Play Games ID,
 * and SheetACHIEVEMENTS keeps one fixed row per eID in the enum's own order. Because the rows
 * follow the enum one for one, a row's array index equals its id's number, for example
 * _rows[(int)eID.Grinder] is _rows[10], and the sheet's 43 rows cover ids 0 through 42. The sheet
 * is read through enumeration, Length, the indexer or ToArray. Adding an achievement means adding
 * an eID and a row at the same position, because inserting an id shifts the number of every id
 * after it.
 */
namespace DBTypes
{
    /// <summary>
    /// One achievement: ID names it in the save (Achievements node) and GoogleID on Google Play
    /// Games.
    /// </summary>
    public class ACHIEVEMENTS
    {
        // First_Blood comes first: TELROZOAchievements.AwardAchievements checks the ids from it to the last.
        public enum eID { First_Blood, Bezerke, Carnivore, Crisy_Skin, Dragon_Slayer, Feel_the_Power, Fists_Of_Fury, Flash_Back, Freshly_Squeezed_Orc_Juice, Game_Over_Man, Grinder, I_like_new_toys, I_love_to_make_money, Legend, Lets_make_some_money, Life_Savings, Live_Die_Repeat, Live_Fast_Die_Young, Magicians_Apprentice, Meaty_Treat, Money_Bags, Mummies_Kiss, Never_Give_Up, Ogre_before_you_know_it, The_Conqueror, The_Conquistador, The_Game_Developer_Thanks, The_Merchant, The_Veteran, Thirst_Quench, Thirst_Quench_and_Stagger, To_the_Victor, Tremble_before_me, Who_wants_to_be_a_Millionaire, Yes_Comrade, You_are_AWESOME, You_are_EPIC, You_are_GREAT, You_are_just_Showing_Off, You_dont_make_friend_with_Salad, You_got_some_skills, You_got_the_Mad_Skills, Your_Highness }
        /// <summary>
        /// The enum value that names this achievement in the save; with the parameterless
        /// constructor it is left at First_Blood, the enum's default of 0.
        /// </summary>
        public eID ID;
        /// <summary>
        /// The id sent to Google Play Games; it stays null when the row is built with the
        /// parameterless constructor.
        /// </summary>
        public string GoogleID;

        /// <summary>
        /// Empty constructor, leaving both fields at their defaults, so a row can be created first
        /// and filled in later.
        /// </summary>
        public ACHIEVEMENTS() {}

        /// <summary>
        /// Parameters share the fields' names, so the body needs this. to assign the fields instead
        /// of the parameters.
        /// </summary>
        public ACHIEVEMENTS(eID ID, string GoogleID)
        {
            this.ID = ID;
            this.GoogleID = GoogleID;
        }
    }

    /// <summary>
    /// Non-generic IEnumerable: foreach over the sheet yields object, so each item needs a cast to
    /// ACHIEVEMENTS unless the loop variable is typed.
    /// </summary>
    public class SheetACHIEVEMENTS : System.Collections.IEnumerable
    {
        /// <summary>
        /// One row per eID, in enum order.
        /// </summary>
        private ACHIEVEMENTS[] _rows = new ACHIEVEMENTS[] {
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.First_Blood, "gks_achievement_first_blood"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Bezerke, "gks_achievement_bezerke"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Carnivore, "gks_achievement_carnivore"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Crisy_Skin, "gks_achievement_crisy_skin"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Dragon_Slayer, "gks_achievement_dragon_slayer"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Feel_the_Power, "gks_achievement_feel_the_power"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Fists_Of_Fury, "gks_achievement_fists_of_fury"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Flash_Back, "gks_achievement_flash_back"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Freshly_Squeezed_Orc_Juice, "gks_achievement_freshly_squeezed_orc_juice"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Game_Over_Man, "gks_achievement_game_over_man"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Grinder, "gks_achievement_grinder"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.I_like_new_toys, "gks_achievement_i_like_new_toys"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.I_love_to_make_money, "gks_achievement_i_love_to_make_money"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Legend, "gks_achievement_legend"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Lets_make_some_money, "gks_achievement_lets_make_some_money"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Life_Savings, "gks_achievement_life_savings"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Live_Die_Repeat, "gks_achievement_live_die_repeat"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Live_Fast_Die_Young, "gks_achievement_live_fast_die_young"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Magicians_Apprentice, "gks_achievement_magicians_apprentice"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Meaty_Treat, "gks_achievement_meaty_treat"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Money_Bags, "gks_achievement_money_bags"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Mummies_Kiss, "gks_achievement_mummies_kiss"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Never_Give_Up, "gks_achievement_never_give_up"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Ogre_before_you_know_it, "gks_achievement_ogre_before_you_know_it"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.The_Conqueror, "gks_achievement_the_conqueror"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.The_Conquistador, "gks_achievement_the_conquistador"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.The_Game_Developer_Thanks, "gks_achievement_the_game_developer_thanks"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.The_Merchant, "gks_achievement_the_merchant"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.The_Veteran, "gks_achievement_the_veteran"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Thirst_Quench, "gks_achievement_thirst_quench"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Thirst_Quench_and_Stagger, "gks_achievement_thirst_quench_and_stagger"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.To_the_Victor, "gks_achievement_to_the_victor"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Tremble_before_me, "gks_achievement_tremble_before_me"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Who_wants_to_be_a_Millionaire, "gks_achievement_who_wants_to_be_a_millionaire"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Yes_Comrade, "gks_achievement_yes_comrade"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.You_are_AWESOME, "gks_achievement_you_are_awesome"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.You_are_EPIC, "gks_achievement_you_are_epic"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.You_are_GREAT, "gks_achievement_you_are_great"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.You_are_just_Showing_Off, "gks_achievement_you_are_just_showing_off"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.You_dont_make_friend_with_Salad, "gks_achievement_you_dont_make_friend_with_salad"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.You_got_some_skills, "gks_achievement_you_got_some_skills"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.You_got_the_Mad_Skills, "gks_achievement_you_got_the_mad_skills"),
            new ACHIEVEMENTS(ACHIEVEMENTS.eID.Your_Highness, "gks_achievement_your_highness")
        };
        /// <summary>
        /// Enumerates the backing array in row order, which is also eID order.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        /// <summary>
        /// Counts the rows, 43 here, one per eID.
        /// </summary>
        public int Length { get { return _rows.Length; } }
        /// <summary>
        /// Takes a plain array index; passing (int)id reaches that id's row only while the rows
        /// keep enum order, and an index outside 0..42 throws IndexOutOfRangeException.
        /// </summary>
        public ACHIEVEMENTS this[int idx] { get { return _rows[idx]; } }
        /// <summary>
        /// Returns the backing array itself rather than a copy, so writing into the returned array
        /// changes the sheet for every reader.
        /// </summary>
        public ACHIEVEMENTS[] ToArray() { return _rows; }
    }
}
