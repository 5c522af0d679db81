/*
 * Builds the dialogue table in the constructor through two Line helpers, which set the bubble
 * anchor by speaker and copy the English text into every language column. Lines chain by id
 * through Next. Level 0's intro, 10, leads to 11, whose ScheduleShamus key carries turn=400, the
 * start of the tutorial chain 400 to 402. On 400, the HandSlide path lists cells 0_4 to 4_4: the
 * five FIRE tiles in row 4 of level 0's fixed board, with the first number as the column.
 */
namespace DBTypes
{
    /// <summary>
    /// The dialogue lines, read by UDEA. Who is KNIGHT, SHAMUS, BARK or an ENEMIES ID. Next holds
    /// the following line's id, -1 to end; with several ids the line is a choice whose text holds
    /// one option per '\n', option i leading to Next[i]. Keys lists the actions run on the speaking
    /// object, separated by ',': "Name" or "Name:key=value;key=value" (the cmlData fields, in
    /// order); "Bubble" opens the speech bubble. Require "move" lets the board play while the line
    /// shows. Ids: 10-99 battle talk, 400 the chain-length tutorial, 600-699 the tavern, 10000xx
    /// Shamus' guidance (SHAMUSDATA, POWERUPS).
    /// </summary>
    public partial class SheetDIALOGUE
    {
        /// <summary>
        /// Each construction builds a new array of row objects. DB creates one SheetDIALOGUE, so
        /// the whole game shares that single set.
        /// </summary>
        public SheetDIALOGUE()
        {
            // Ids, not positions, identify lines: id 10 sits at index 0, and ids rise with gaps.
            // Every Next value other than -1 must be an id present here. In the tavern, picking
            // the second option of 601, "Heard of any trouble?", follows Next[1] = 620, then 621,
            // whose first option leads to 622 and its Battle key. 614 and 615 both continue to
            // 630, and WatchVideo on 614 carries error=613, the line saying the bard didn't show,
            // which itself leads to 630.
            _rows = new DIALOGUE[] {
                Line(10, "SPIDER", "Ssss... fresh meat wanders into my woods!", 11, "Bubble"),
                Line(11, "KNIGHT", "I am the Good Knight. Out of my way, spider!", -1, "Bubble,ScheduleShamus:count=1;turn=400"),
                Line(20, "KNIGHT", "One down! Chain three or more matching tiles to attack.", -1, "Bubble"),
                Line(30, "KNIGHT", "Gems! I'll drop them to the bottom row to pick them up.", -1, "Bubble"),
                Line(40, "TROLL", "Who let you into my cellar?", 41, "Bubble"),
                Line(41, "KNIGHT", "The barkeep sends his regards.", -1, "Bubble"),
                Line(50, "KNIGHT", "The field is on fire! Clear the burning tiles.", -1, "Bubble"),
                Line(60, "KNIGHT", "Gather lightning before the skeletons get in my way.", -1, "Bubble"),
                Line(70, "DRAGON", "So the Good Knight comes at last.", 71, "Bubble"),
                Line(71, "KNIGHT", "Your reign ends today, dragon!", -1, "Bubble"),
                Line(72, "DRAGON", "You dare wound me? Burn!", -1, "Bubble"),
                Line(80, "KNIGHT", "Peace at last... or is it?", -1, "Bubble"),
                Line(400, "SHAMUS", "Longer chains hit harder! Drag across all five fire tiles.", 401, "Bubble,HandSlide:path=0_4|1_4|2_4|3_4|4_4;speed=0.8", "move"),
                Line(401, "SHAMUS", "Well done! Your goals are shown up here.", 402, "Bubble,HideHand:EnableClick=true,PointArrow:target=hero;refine=goals"),
                Line(402, "SHAMUS", "Defeat the spiders to win. Good luck!", -1, "Bubble,HideArrow"),
                Line(600, "BARK", "Welcome, stranger! What can I get you?", 601, "Bubble"),
                Line(601, "KNIGHT", "An orc juice, please.\nHeard of any trouble?\nJust passing through.", new int[] { 610, 620, 630 }, "", ""),
                Line(610, "BARK", "One orc juice, coming up. Bottoms up!", 611, "Bubble,DrinkOrcJuice,FadeOutIn:speed=0.3;pause=0.5"),
                Line(611, "BARK", "A bard plays tonight. Watch his show and I'll pay you for your time.", 612, "Bubble"),
                Line(612, "KNIGHT", "Sure, let's watch.\nNo thanks.", new int[] { 614, 615 }, "", ""),
                Line(613, "BARK", "The bard didn't show up. Maybe next time.", 630, "Bubble"),
                Line(614, "BARK", "Enjoy the show!", 630, "Bubble,WatchVideo:reward=coins;qty=500;error=613"),
                Line(615, "BARK", "Fair enough. Here, a little something for the road.", 630, "Bubble,Award:reward=coins;qty=250"),
                Line(620, "BARK", "Trouble? A troll has taken over my cellar. Care to throw him out?", 621, "Bubble"),
                Line(621, "KNIGHT", "I'll do it!\nNot today.", new int[] { 622, 630 }, "", ""),
                Line(622, "BARK", "Good luck, hero!", -1, "Bubble,Battle"),
                Line(630, "BARK", "Suit yourself. The bar is closing anyway.", -1, "Bubble,BarsClosed"),
                Line(1000001, "SHAMUS", "Short on gold? Pick a pouch and the coins are yours at once.", -1, "Bubble"),
                Line(1000002, "SHAMUS", "Hold on, I'm talking to the store...", -1, "Bubble"),
                Line(1000003, "SHAMUS", "The store didn't answer. Try again later.", -1, "Bubble"),
                Line(1000010, "SHAMUS", "A new weapon! Tap Equip to wield it in battle.", 1000011, "Bubble"),
                Line(1000011, "SHAMUS", "Better weapons add attack, defense and health.", -1, "Bubble"),
                Line(1000015, "SHAMUS", "You have enough gold to upgrade a weapon. Try the upgrade tab!", -1, "Bubble"),
                Line(1000020, "SHAMUS", "You found a Rusty Blade! Keep your weapon or switch to it.", -1, "Bubble"),
                Line(1000025, "SHAMUS", "Drag a spell into an empty slot to take it into battle.", -1, "Bubble"),
                Line(1000030, "SHAMUS", "Fireball: rains fire on every enemy.", -1, "Bubble"),
                Line(1000031, "SHAMUS", "Shield: blocks enemy attacks for a few turns.", -1, "Bubble"),
                Line(1000032, "SHAMUS", "Ice Boost: ice tiles deal more damage for a few turns.", -1, "Bubble"),
                Line(1000033, "SHAMUS", "Poison Boost: poison tiles deal more damage for a few turns.", -1, "Bubble"),
                Line(1000034, "SHAMUS", "Blizzard: freezing storm that hits every enemy.", -1, "Bubble"),
                Line(1000035, "SHAMUS", "Lightning Boost: lightning tiles deal more damage for a few turns.", -1, "Bubble"),
                Line(1000036, "SHAMUS", "Freeze: enemies skip their turns while frozen.", -1, "Bubble"),
                Line(1000037, "SHAMUS", "Fire Boost: fire tiles deal more damage for a few turns.", -1, "Bubble"),
                Line(1000038, "SHAMUS", "Lightning Strike: bolts that hit every enemy.", -1, "Bubble"),
                Line(1000039, "SHAMUS", "Acid Rain: burning rain that hits every enemy.", -1, "Bubble"),
                Line(1000040, "SHAMUS", "Beserker: doubles your next attack.", -1, "Bubble"),
                Line(1000050, "SHAMUS", "Level up! Choose attack, defense or health.", -1, "Bubble"),
                Line(1000060, "SHAMUS", "All enemies are down! Onward!", -1, "Bubble"),
                Line(1000070, "SHAMUS", "Watch a short video here to double your coins!", -1, "Bubble,PointArrow:target=video;refine=tut"),
                Line(1000080, "SHAMUS", "The video didn't play. Check your connection and try again.", -1, "Bubble"),
                Line(1000700, "SHAMUS", "Your Ice Boost is ready. Tap it to empower ice tiles!", -1, "Bubble"),
                Line(1000705, "SHAMUS", "Your Blizzard is ready. Tap it to freeze every enemy!", -1, "Bubble"),
                Line(1000710, "SHAMUS", "Your Freeze is ready. Tap it to stop the enemy in its tracks!", -1, "Bubble"),
                Line(1000720, "SHAMUS", "Your Poison Boost is ready. Tap it to empower poison tiles!", -1, "Bubble"),
                Line(1000730, "SHAMUS", "Your Acid Rain is ready. Tap it to melt every enemy!", -1, "Bubble"),
                Line(1000735, "SHAMUS", "Your Beserker is ready. Tap it to double your next attack!", -1, "Bubble"),
                Line(1000740, "SHAMUS", "Your Fire Boost is ready. Tap it to empower fire tiles!", -1, "Bubble"),
                Line(1000745, "SHAMUS", "Your Fireball is ready. Tap it to rain fire on every enemy!", -1, "Bubble"),
                Line(1000760, "SHAMUS", "Your Lightning Boost is ready. Tap it to empower lightning tiles!", -1, "Bubble"),
                Line(1000765, "SHAMUS", "Your Lightning Strike is ready. Tap it to hit every enemy!", -1, "Bubble"),
                Line(1000770, "SHAMUS", "Your Shield is ready. Tap it to block enemy attacks!", -1, "Bubble")
            };
        }

        /// <summary>
        /// Wraps the single next id in a one-element array, so -1 becomes {-1}. It defaults require
        /// to "", so only lines that pass "move" let the board play.
        /// </summary>
        static DIALOGUE Line(int id, string who, string en, int next, string keys, string require = "")
        {
            // Delegates to the array overload, whose require parameter has no default, so the
            // value chosen here always passes through.
            return Line(id, who, en, new int[] { next }, keys, require);
        }

        /// <summary>
        /// Untranslated lines show the English text in every language.
        /// </summary>
        static DIALOGUE Line(int id, string who, string en, int[] next, string keys, string require)
        {
            // KNIGHT and SHAMUS, compared exactly, get the bottom-left anchor; every other
            // speaker, BARK or an enemy ID, gets bottom-right. A speaker spelled "Knight" would
            // fall to bottom-right.
            DIALOGUE.eArrowAnchor anchor = (who == "KNIGHT" || who == "SHAMUS") ? DIALOGUE.eArrowAnchor.bottom_left : DIALOGUE.eArrowAnchor.bottom_right;
            // The DIALOGUE constructor takes require before keys, the reverse of Line's
            // parameters, so the two must not be swapped here. Each line gets two fresh
            // two-element float arrays of its own and 0f. The English text appears once as the
            // third argument and again in the ten trailing language columns.
            return new DIALOGUE(id, who, en, next, require, keys, new float[2], new float[2], anchor, 0f, en, en, en, en, en, en, en, en, en, en);
        }
    }
}
