/*
 * Drives the game after a battle through the engine host. Most tests enter a level's battle the
 * way the map does, then end it by setting the level's static counters and raising the game's
 * events, step frames, and check the screens and the saved inventory. The helpers chain in order:
 * IntoBattle brings the game scene in, Win sets the counters and raises the victory, ToResults
 * clicks through the victory screen to the counted-out results, and Die empties the hero's health
 * and raises the death. All the state being checked lives in statics such as TELROZOLevel,
 * Inventory and GKSLevelVictory, so each test sets what it checks before it raises an event.
 */
using System.Linq;
using DBTypes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>After a battle: game over and revive, victory XP, results, level-up, the guide, the end of the game.</summary>
public class AfterBattleTests : GameTest
{
    /// <summary>A battle of the level, entered as the map leads there: the stage opened, the store left for the loading scene.</summary>
    static void IntoBattle(int level)
    {
        // Reads the saved inventory back into the static Inventory before the map opens, so the
        // battle starts from saved progress rather than from values an earlier test left behind.
        Inventory.LoadInventory();
        TELROZOLevel.load_main_menu = false;
        EngineHost.LoadScene("_1_WorldMap");
        // Scene loads are only processed as frames run, so five frames let the map scene come in
        // and start before its WMap is looked up.
        EngineHost.Run(5);
        Find<WMap>().OpenLocation(level);
        UIFastFadeToScene.Instance.LeaveStore(false);
        Assert.True(RunUntil(() => SceneIs("_3_GameScene")));
        // Sixty frames let the game scene's objects start before the caller raises anything on the
        // battle.
        EngineHost.Run(60);
    }

    /// <summary>The level won with the counters as the battle leaves them (the turn's end raises the victory).</summary>
    static VictoryScreen Win(int xp, int score, int moves, int overkill = 0)
    {
        (TELROZOLevel.level_xp, TELROZOLevel.currentScore, TELROZOLevel.remainingMoves, TELROZOLevel.total_overkill) = (xp, score, moves, overkill);
        // A won battle leaves isGameOver set, as the battle-flow test asserts. It is cleared here
        // so each call raises a fresh victory; the overkill test calls Win five times on one
        // level.
        TELROZOLevel.isGameOver = false;
        TELROZOEvents.OnVictory();
        // One step lets the victory screen be built before Find looks for it; Find gives null if
        // it never appears.
        EngineHost.Step();
        return Find<VictoryScreen>();
    }

    /// <summary>The victory screen skipped and closed, as its button does twice; the results screen counted out.</summary>
    static GKSLevelVictory ToResults(VictoryScreen victory)
    {
        Click(victory, "continue_button");
        // Ten frames between the two clicks let the screen act on the first click before the
        // second one arrives.
        EngineHost.Run(10);
        Click(victory, "continue_button");
        // The results screen is made up to 120 frames later; the next line then waits for its
        // count to finish.
        Assert.True(RunUntil(() => Find<GKSLevelVictory>() != null, 120));
        var results = Find<GKSLevelVictory>();
        Assert.True(RunUntil(() => results.continue_button.activeSelf));
        return results;
    }

    /// <summary>
    /// First throws when no dialogue row has the id, so a wrong id fails the calling test instead
    /// of comparing against a null line.
    /// </summary>
    static string Line(int id) => DB.DIALOGUE.ToArray().First(d => d.id == id).Text;

    static TELROZOLevelGameOver Die()
    {
        // Health is zeroed before the event so that the game-over flow sees a dead hero; 30 frames
        // then let its popup appear.
        TELROZOCharacterHero.currentHeroHealth = 0;
        TELROZOEvents.OnHeroDied();
        EngineHost.Run(30);
        return Find<TELROZOLevelGameOver>();
    }

    [Fact]
    public void GameOverRevivesForTheCostInTurnOpensTheShopWhenShortRevivesByVideoAndGivesUpToTheMap()
    {
        IntoBattle(0);
        Inventory.Coins = 100;
        var over = Die();
        // The first paid revive costs 10, the first value in the ContinueCost test below.
        Assert.Equal("10", over.revive_cost.text);
        Click(over, "ReviveCoins");
        Assert.True(RunUntil(() => Find<TELROZOLevelGameOver>() == null, 120));
        // 100 coins less the cost of 10 leaves 90, and the revive restores full health.
        Assert.Equal((90, TELROZOCharacterHero.TotalHealth), (Inventory.Coins, TELROZOCharacterHero.currentHeroHealth));

        over = Die();
        // After one paid revive, the next game over asks 20.
        Assert.Equal("20", over.revive_cost.text);
        // Five coins are below the 20 asked, so the click is expected to open the GKSIAP shop
        // instead of reviving.
        Inventory.Coins = 5;
        Click(over, "ReviveCoins");
        EngineHost.Run(30);
        Click(Find<GKSIAP>(), "Pack0");
        EngineHost.Run(30);
        // Taking Pack0 is expected to leave the coins at 5, and the hero stays at 0 health because
        // no revive was paid.
        Assert.Equal(5, Inventory.Coins);
        Assert.Equal(0, TELROZOCharacterHero.currentHeroHealth);

        Click(over, "video_rewards_button");
        Assert.True(RunUntil(() => Find<TELROZOLevelGameOver>() == null, 120));
        Assert.Contains("reward:Restart", AdUtils.Shown);
        // A video revive gives half the total health, using integer division, so an odd total
        // loses its half point.
        Assert.Equal(TELROZOCharacterHero.TotalHealth / 2, TELROZOCharacterHero.currentHeroHealth);

        over = Die();
        // After one video revive, the video button is expected to be disabled at the next game
        // over.
        Assert.False(over.video_rewards_button.interactable);
        Click(over, "GiveUp");
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        // Skip(3) leaves out the three loads that brought the battle in, so only the way back
        // after giving up is compared: the loading scene, then the map.
        Assert.Equal(new[] { "_2_LoadScene", "_1_WorldMap" }, EngineHost.ScenesLoaded.Skip(3));
    }

    [Fact]
    public void ContinueCostRisesWithEachPaidReviveAndStaysAtTheLast()
    {
        var level = new TELROZOLevelData(0);
        // The array's elements are evaluated left to right, so the calls run in order. The
        // no-argument call and the false call both read 10, and the four true calls read 10, 20,
        // 40, 40: the cost rises and then stops at 40.
        Assert.Equal(new[] { 10, 10, 10, 20, 40, 40 }, new[] { level.ContinueCost(), level.ContinueCost(false), level.ContinueCost(true), level.ContinueCost(true), level.ContinueCost(true), level.ContinueCost(true) });
    }

    [Fact]
    public void VictoryCreditsTheXpLevelsUpUnlocksTheStageThenShowsTheResults()
    {
        IntoBattle(0);
        // 2,500 XP is enough to reach level 2, which the level-up and the XP bar are checked
        // against below.
        var victory = Win(2500, 700, 0);
        // A first win credits the full 2,500 XP, records it and the score of 700 as the level's
        // best, and unlocks one stage.
        Assert.Equal((2500, 2500, 700, 1), (Inventory.XP, Inventory.LevelXP(0), Inventory.LevelScore(0), Inventory.StagesUnlocked));
        Assert.True(Inventory.LevelWon(0));
        // Up to 600 frames for the XP count-up; the skip button hides when it is done.
        Assert.True(RunUntil(() => !victory.skip_button.activeSelf, 600));
        Assert.Equal((2, 1), (Inventory.Level, PopupLevelup.points_available));
        Assert.Equal("500 / 2,108", victory.current_value_text.text);
        Click(victory, "continue_button");
        Assert.True(RunUntil(() => Find<GKSLevelVictory>() != null, 120));
    }

    [Fact]
    public void OverkillRaisesTheXpAndAReplayEarnsAQuarterKeepingTheBestXp()
    {
        IntoBattle(0);
        // Each row is xp, overkill, saved best, XP earned, best kept. In the first row, 400 plus
        // an overkill of 300 earns 700. The rows with overkill 250 and 1000 earn 400 and 560, so
        // overkill is not simply added in full. On a replay with a best of 2000, xp 1000 earns a
        // quarter (250) and the best stays 2000, while xp 4000 earns 1000 and becomes the new
        // best.
        foreach (var (xp, overkill, best, earned, kept) in new[] { (400, 300, 0, 700, 700), (400, 250, 0, 400, 400), (400, 1000, 0, 560, 560), (1000, 0, 2000, 250, 2000), (4000, 0, 2000, 1000, 4000) })
        {
            // A saved best of 0 makes the win count as a first win; a non-zero best makes it a
            // replay.
            Inventory.SetLevelXP(0, best);
            int before = Inventory.XP;
            // Destroying each victory screen keeps the next Win's Find from returning the old one;
            // the step lets the destroy complete before the next row.
            Object.Destroy(Win(xp, 0, 0, overkill).gameObject);
            EngineHost.Step();
            Assert.Equal((earned, kept), (Inventory.XP - before, Inventory.LevelXP(0)));
        }
    }

    [Fact]
    public void ResultsCountTheScoreNotTheMovesIntoStarsPayTheGoldAndTheVideoPaysItAgain()
    {
        IntoBattle(0);
        // Three moves are left over, but without the turns system they must not add to the score.
        var results = ToResults(Win(100, 160, 3));
        // The score of 160 earns 2 stars, and the results leave no moves behind.
        Assert.Equal(("160", 2, 0), (results.score_text.text, Inventory.LevelStars(0), TELROZOLevel.remainingMoves));
        Assert.Equal((300, 800), (GKSLevelVictory.gold_bonus, Inventory.Coins));
        Click(results, "VideoDoubler");
        EngineHost.Run(60);
        Assert.Contains("reward:X2Coin", AdUtils.Shown);
        // The video pays the 300 gold bonus a second time: 800 + 300 = 1,100.
        Assert.Equal(1100, Inventory.Coins);
        Click(results, "continue_button");
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        // [^2] is the second-to-last load; the last one is the map.
        Assert.Equal("_2_LoadScene", EngineHost.ScenesLoaded[^2]);
    }

    [Fact]
    public void StarsAreEarnedAtTheirScoresSavedOnlyIfMoreAndSkippingGivesTheSameTotals()
    {
        IntoBattle(0);
        // Each row is score, moves left, stars already saved, shown score, stars after. 139 earns
        // none, 160 two and 175 three. Moves left never change the shown score. With 3 stars
        // saved, a score of 140 still ends at 3, so stars are saved only when more. Scores of
        // 1,000 or more are shown with a thousands comma.
        foreach (var (score, moves, saved, text, stars) in new[] { (160, 3, 0, "160", 2), (139, 0, 0, "139", 0), (175, 5, 0, "175", 3), (1500, 0, 3, "1,500", 3), (140, 0, 3, "140", 3) })
            foreach (bool skip in new[] { false, true })
            {
                // Saved stars are reset before each pass, so the skipped and the unskipped runs
                // start from the same value.
                Inventory.SetLevelStars(0, saved);
                (TELROZOLevel.currentScore, TELROZOLevel.remainingMoves) = (score, moves);
                // Raises the results directly, without a battle ending, using the counters set
                // just above.
                TELROZOEvents.OnShowResults();
                EngineHost.Step();
                var results = Find<GKSLevelVictory>();
                // On the skip pass the count is cut short; the assertions below expect the same
                // totals either way.
                if (skip) Click(results, "star_screen_skip_button");
                Assert.True(RunUntil(() => results.continue_button.activeSelf));
                Assert.Equal((text, stars, 0), (results.score_text.text, Inventory.LevelStars(0), TELROZOLevel.remainingMoves));
                Object.Destroy(results.gameObject);
                // The step lets the destroyed results screen go before the next pass looks one up
                // again.
                EngineHost.Step();
            }
    }

    [Fact]
    public void WithTheTurnsSystemOnTheMovesBonusCountsIntoTheSavedStarsAndTheCreditedGoldSkippedOrNot()
    {
        IntoBattle(0);
        GAME.SOLDEZATATEBASE.Instance.use_level_turns_system = true;
        foreach (bool skip in new[] { false, true })
        {
            (Inventory.Coins, GKSLevelVictory.gold_bonus) = (0, 300);
            Inventory.SetLevelStars(0, 0);
            (TELROZOLevel.currentScore, TELROZOLevel.remainingMoves) = (100, 3);
            TELROZOEvents.OnShowResults();
            EngineHost.Step();
            var results = Find<GKSLevelVictory>();
            if (skip) Click(results, "star_screen_skip_button");
            Assert.True(RunUntil(() => results.continue_button.activeSelf));
            // A score of 100 with 3 moves left shows 3,100, and the 300 gold becomes 3,300, so
            // each move left is expected to add 1,000 to both, skipped or not.
            Assert.Equal(("3,100", 3, 3300, 3300), (results.score_text.text, Inventory.LevelStars(0), GKSLevelVictory.gold_bonus, Inventory.Coins));
            Object.Destroy(results.gameObject);
            EngineHost.Step();
        }
    }

    [Fact]
    public void TwoVictoryScreensAtOnceCreditTheXpOnceAndOneStays()
    {
        IntoBattle(0);
        (TELROZOLevel.level_xp, TELROZOLevel.currentScore, TELROZOLevel.remainingMoves, TELROZOLevel.total_overkill) = (400, 100, 0, 0);
        // Both victories are raised in the same frame, with no step between them.
        for (int i = 0; i < 2; i++)
        {
            // Cleared again so the second raise is not turned away by the flag the first one set.
            TELROZOLevel.isGameOver = false;
            TELROZOEvents.OnVictory();
        }
        EngineHost.Run(2);
        // 400 rather than 800: the XP is credited once.
        Assert.Equal((400, 400), (Inventory.XP, Inventory.LevelXP(0)));
        Assert.Single(Object.FindObjectsOfType<VictoryScreen>());
    }

    [Fact]
    public void LevelUpIgnoresASecondStatTappedDuringTheCountUp()
    {
        IntoBattle(0);
        // 2,500 XP causes a level-up, as the victory test shows, so continuing from the results
        // opens the PopupLevelup.
        Click(ToResults(Win(2500, 100, 0)), "continue_button");
        Assert.True(RunUntil(() => Find<PopupLevelup>() != null, 120));
        var popup = Find<PopupLevelup>();
        // The stat buttons accept taps only once they turn interactable.
        Assert.True(RunUntil(() => popup.stat_buttons[0].interactable, 120));
        string def = popup.def_textpro.text;
        // PointerInput.Click returns whether the tap landed; the first one must.
        Assert.True(UnityEngine.EventSystems.PointerInput.Click(popup.stat_buttons[0].gameObject));
        EngineHost.Step();
        // The second tap, one frame later, is not asserted to land; only its lack of effect is
        // checked below.
        UnityEngine.EventSystems.PointerInput.Click(popup.stat_buttons[1].gameObject);
        EngineHost.Run(60);
        // Only the first stat gains the point, and the defence text is unchanged.
        Assert.Equal((1, 0, def), (Inventory.LevelAtt, Inventory.LevelDef, popup.def_textpro.text));
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
    }

    [Fact]
    public void LevelUpSavesThePointOnTheChosenStatThenLoadsTheMap()
    {
        IntoBattle(0);
        var results = ToResults(Win(2500, 100, 0));
        Click(results, "continue_button");
        Assert.True(RunUntil(() => Find<PopupLevelup>() != null, 120));
        var popup = Find<PopupLevelup>();
        Assert.True(RunUntil(() => popup.stat_buttons[0].interactable, 120));
        Click(popup, "Stat0");
        // The point is spent at once: attack 1, others 0, no points left.
        Assert.Equal((1, 0, 0, 0), (Inventory.LevelAtt, Inventory.LevelDef, Inventory.LevelHP, PopupLevelup.points_available));
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        // Reloading from storage shows that the point was saved, not just held in the statics.
        Inventory.LoadInventory();
        Assert.Equal(1, Inventory.LevelAtt);
    }

    [Fact]
    public void WinningTheSecondToLastLevelEndsTheGameWithTheAchievementAndTheMovieThenTheMenu()
    {
        // Length - 2 picks the second-to-last level, whose win ends the game.
        IntoBattle(DB.LEVEL_DATA.Length - 2);
        Click(ToResults(Win(100, 100, 0)), "continue_button");
        Assert.True(RunUntil(() => SceneIs("_6_PostLast")));
        var end = Find<GKSEndOfGame>();
        // Up to 200 frames for the end screen's overlay to turn off.
        Assert.True(RunUntil(() => !end.the_overlay.enabled, 200));
        Assert.True(Inventory.HasAchievement(ACHIEVEMENTS.eID.To_the_Victor));
        Assert.Equal("Intro_Small.mp4", EngineHost.LastMovie);
        Assert.Equal(DB.COPY["end_of_game_screen"].copy, end.the_text.text);
        Click(end, "MainMenu");
        EngineHost.Step();
        Assert.False(Find<TELROZOLevelLoader>().loadingText.activeSelf); // no hint on the way back from the end, for that load only
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap") && Find<MainMenu>() != null));
        Assert.Equal("_2_LoadScene", EngineHost.ScenesLoaded[^2]);
        // The next load, into a level, is expected to show the loading hint again.
        LoadLevel(0);
        EngineHost.Step();
        Assert.True(Find<TELROZOLevelLoader>().loadingText.activeSelf);
    }

    [Fact]
    public void GuideSpeaksAtItsTurnItsHandSetsTheChainLengthTheBoardTakesAndItsArrowPointsAtTheGoals()
    {
        IntoBattle(0);
        var level = GAME.SOLDEZATATEBASE.Instance;
        // Up to 30 rounds of 30 frames until the level is idle. The mouse is pressed for one step
        // only while UDEA is active, which taps the opening talk through.
        for (int i = 0; i < 30 && !level.IsIdle; i++)
        {
            EngineHost.Run(30);
            Input.SetMouseButton(0, UDEA.State == eUDEAState.Active);
            EngineHost.Step();
            Input.SetMouseButton(0, false);
        }
        Drag((0, 0), (1, 1), (2, 1)); // the opening talk scheduled the guide's lesson for after the first move
        Assert.True(RunUntil(() => Find<GKSShamusDialogue>() != null && level.IsIdle));
        var guide = Find<GKSShamusDialogue>();
        Assert.True(RunUntil(() => guide.bubble.bubble_text.text == Line(400), 300));
        // The lesson asks for a 5-tile chain and shows the hand.
        Assert.Equal((5, true), (GKSShamusDialogue.required_chain_length, guide.hand.gameObject.activeSelf));

        int moves = TELROZOLevel.remainingMoves;
        Drag((0, 4), (1, 4), (2, 4));
        EngineHost.Run(30);
        Assert.Equal((moves, 400), (TELROZOLevel.remainingMoves, guide.CurrentLine.id));
        // The 5-tile chain the lesson asked for, which ends it.
        Drag((0, 4), (1, 4), (2, 4), (3, 4), (4, 4));
        // Once the lesson's chain is made, the required length goes back to the game data's
        // MinTiles.
        Assert.Equal(DB.GAMEDATA[0].MinTiles, GKSShamusDialogue.required_chain_length);

        Assert.True(RunUntil(() => guide.bubble.bubble_text.text == Line(401) && guide.arrow.gameObject.activeSelf));
        // That chain takes one move, and the hand is hidden.
        Assert.Equal((moves - 1, false), (TELROZOLevel.remainingMoves, guide.hand.gameObject.activeSelf));
        // The arrow sits 255 to the right of the Objectives object and arrow_y_offset below it; z
        // stays at the Objectives' own z, since the added vector's z is 0.
        Assert.Equal(GameObject.Find("Objectives").transform.position + new Vector3(255, -guide.arrow_y_offset), guide.arrow.position);
        Click(guide, "full_screen_advance_obj");
        Assert.True(RunUntil(() => guide.bubble.bubble_text.text == Line(402), 300));
        Click(guide, "full_screen_advance_obj");
        // Unity's overloaded == treats a destroyed object as null, so this waits for the guide to
        // be destroyed.
        Assert.True(RunUntil(() => guide == null, 300));
        Assert.False(GKSShamusDialogue.tutorial_active);
    }
}
