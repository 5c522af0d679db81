/*
 * Plays whole battles through the engine host the way a player would. EnterBattle loads a level
 * and uses Play, which runs frames and taps through talk, until the board is idle and takes input.
 * DragAChain then finds a path of matching tiles and drags across it with simulated mouse events.
 * Tests check turns, damage, enemy blows, waves, spells, triggers and pause against the static
 * level, hero and inventory state. Several tests call the damage, objective and trigger methods
 * directly instead, and the tests that change a row of DB.LEVEL_DATA restore it in finally so
 * later tests see the sheet unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOARD;
using DBTypes;
using GAME;
using UnityEngine;
using Xunit;

/// <summary>The battle's flow (issue 13): turns, hero and enemies, waves, triggers, spells, pause.</summary>
public class BattleFlowTests : GameTest
{
    /// <summary>
    /// Null when there is no SOLDEZATATEBASE instance, so Ready is false outside a battle.
    /// </summary>
    static GameState? State => SOLDEZATATEBASE.Instance?.CurrentState;
    /// <summary>
    /// Both must hold: the level is idle and the board accepts input. Either alone may still be a
    /// turn in progress.
    /// </summary>
    static bool Ready => State == GameState.IDLE && GKSBOARDSTATE.CurrentState == BoardState.ACCEPT_INPUT;

    /// <summary>The battle as the map starts it (the map keeps the guide's pool): the level is chosen,
    /// the loading scene leads in; then the hero runs on, the wave runs in and the opening talk is tapped through.</summary>
    static void EnterBattle(int level, bool from_map = true)
    {
        // With from_map the world map is loaded and run for 150 frames first; passing false enters
        // the level directly.
        if (from_map) { EngineHost.LoadScene("_1_WorldMap"); EngineHost.Run(150); }
        LoadLevel(level);
        // Fails the test if the board is not ready within 1,500 frames.
        Assert.True(Play(() => Ready, 1500));
    }

    /// <summary>Runs the game, tapping through talk as the player does, until cond (false if it never holds).</summary>
    static bool Play(Func<bool> cond, int frames)
    {
        // The condition is checked before each step, so one already true costs no frame.
        for (int i = 0; i < frames; i++)
        {
            if (cond()) return true;
            // Taps at frames 10, 30, 50 and so on while UDEA is active: through the guide's
            // advance object when a guide is up, otherwise as a one-step mouse press.
            if (i % 20 == 10 && SOLDEZATATEBASE.Instance != null && UDEA.State == eUDEAState.Active)
            {
                var guide = Find<GKSShamusDialogue>();
                if (guide != null) Click(guide.full_screen_advance_obj);
                else { Input.SetMouseButton(0, true); EngineHost.Step(); Input.SetMouseButton(0, false); }
            }
            EngineHost.Step();
        }
        // Checked once more after the last step, so a condition met on that frame still counts.
        return cond();
    }

    /// <summary>The player's drag over a path of three touching tiles (diagonals count) of an element, or as many as the
    /// guide's lesson asks for: press, move over, release.</summary>
    static int DragAChain()
    {
        var grid = TELROZOJewelsPanel.grid;
        // During the guide's lesson the chain must have the lesson's length; otherwise 3 tiles.
        int length = GKSShamusDialogue.tutorial_active ? GKSShamusDialogue.required_chain_length : 3;
        // Depth-first search from the path's last tile. It tries the 3×3 block around it, skipping
        // tiles outside the grid, tiles already on the path, tiles of another type than the first,
        // and infected tiles, and returns the first path of the wanted length or null.
        List<GKSTile> Walk(List<GKSTile> path)
        {
            if (path.Count == length) return path;
            var last = path[path.Count - 1];
            for (int c = last.grid_index_col - 1; c <= last.grid_index_col + 1; c++)
                for (int r = last.grid_index_row - 1; r <= last.grid_index_row + 1; r++)
                {
                    var t = c >= 0 && r >= 0 && c < grid.GetLength(0) && r < grid.GetLength(1) ? grid[c, r] : null;
                    if (t == null || path.Contains(t) || t.tile_type != path[0].tile_type || t.isInfected) continue;
                    var found = Walk(new List<GKSTile>(path) { t });
                    if (found != null) return found;
                }
            return null;
        }
        // Only tiles whose index is 0 to 3 start a chain, so hearts (4) and shields (5) are never
        // dragged. First throws when no start gives a path, which fails the test.
        var chain = grid.Cast<GKSTile>().Where(t => t != null && t.tile_type.TileIndex() is >= 0 and < 4 && !t.isInfected)
            .Select(t => Walk(new List<GKSTile> { t })).First(p => p != null);
        // Waits up to 120 frames for every tile of the chain to be fully faded in before dragging.
        Play(() => chain.All(t => t.Alpha >= 1f), 120); // the enabled tiles fade in
        Input.touchCount = 1;
        // The press gets one step of its own before OnMouseDown, so the game sees the button held
        // when the drag starts.
        Input.SetMouseButton(0, true); EngineHost.Step();
        EngineHost.SendMouse(chain[0].gameObject, "OnMouseDown");
        foreach (var t in chain.Skip(1)) EngineHost.SendMouse(t.gameObject, "OnMouseEnter");
        EngineHost.Step();
        Input.touchCount = 0;
        Input.SetMouseButton(0, false); EngineHost.Step();
        // Returns the chain's tile index so callers can read the points it scored.
        return chain[0].tile_type.TileIndex();
    }

    [Fact]
    public void ChainsSendTheHeroToStrikeTheSpidersStrikeBackAndTheLastWaveClearedIsVictory()
    {
        Inventory.LoadInventory();
        Inventory.LevelAtt = 2;
        Inventory.LevelHP = 20;
        EnterBattle(0);
        var hero = TELROZOCharacterHero.Instance;
        Assert.False(hero.char_base.weaponClip.gameObject.activeSelf); // bare hands: the weapon is hidden
        var first = TELROZOLevel.currentlyTargetedEnemy;
        // The move count and the first spider's countdown are both expected to drop by one after
        // the chain.
        int moves = TELROZOLevel.RemainingMoves, countdown = first.movesRemainingBeforeAttack;
        DragAChain();
        Assert.True(Play(() => State == GameState.RETURN_TO_HOME, 600));
        Assert.Equal(moves - 1, TELROZOLevel.RemainingMoves);
        Assert.Equal(countdown - 1, first.movesRemainingBeforeAttack);
        // Hurt but not dead: its health is between 1 and one below its maximum.
        Assert.InRange(first.currentHealth, 1, first.Health - 1);
        // The enemy bar shows current over maximum health, compared to three decimals.
        Assert.Equal((float)first.currentHealth / first.Health, EnemyStatsView.Instance.health_fills[0].fillAmount, 3);
        Assert.True(Play(() => Ready, 600));
        Assert.InRange(hero.transform.position.x - hero.char_base.startPosition.x, -5f, 5f); // back home

        var hits = new List<(int hp, int damage)>();
        var spiders = new HashSet<TELROZOCharacterEnemy> { first };
        // Up to 30 turns, until the last wave is cleared.
        while (Find<VictoryScreen>() == null && hits.Count < 30)
        {
            int hp = TELROZOCharacterHero.currentHeroHealth;
            // A living enemy whose countdown reads 1 is expected to strike this turn;
            // FirstOrDefault gives null when none does.
            var attacker = TELROZOLevel.currentWaveEnemies.FirstOrDefault(e => !e.isDead && e.movesRemainingBeforeAttack == 1);
            int damage = attacker == null ? 0 : attacker.CurrentAttackDamage;
            DragAChain();
            Assert.True(Play(() => Ready || Find<VictoryScreen>() != null, 1500));
            hits.Add((hp - TELROZOCharacterHero.currentHeroHealth, attacker != null && !attacker.isDead ? damage : 0)); // struck first, it does not strike
            spiders.UnionWith(TELROZOLevel.currentWaveEnemies);
        }
        Assert.NotNull(Find<VictoryScreen>());
        Assert.Contains(hits, h => h.damage > 0);
        // Every turn's loss of health equals the blow expected for that turn, 0 when none.
        Assert.All(hits, h => Assert.Equal(h.damage, h.hp));
        Assert.Equal((float)TELROZOCharacterHero.currentHeroHealth / TELROZOCharacterHero.TotalHealth, PlayerStatsView.Instance.health_fill.fillAmount, 3);
        // Two spiders are seen over the level's waves, and both are killed.
        Assert.Equal(2, spiders.Count);
        Assert.Equal(2, TELROZOLevel.KillCount);
        Assert.True(TELROZOLevel.isGameOver);
        // The game-over state is expected within 10 frames of the victory.
        Assert.True(Play(() => State == GameState.GAME_OVER, 10));

        // the results count the score (no moves left to count: the game has no move limit), show Continue and save the stars won
        int score = TELROZOLevel.currentScore;
        var victory = Find<VictoryScreen>();
        Click(victory.continue_button);
        EngineHost.Run(10);
        Click(victory.continue_button);
        Assert.True(Play(() => Find<GKSLevelVictory>() is GKSLevelVictory r && r.continue_button.activeSelf, 1200));
        Assert.Equal(score.FormattedCurrency(), Find<GKSLevelVictory>().score_text.text);
        // Stars saved equal the number of star requirements at or below the score.
        Assert.Equal(DB.LEVEL_DATA[0].StarRequirements.Count(s => s <= score), Inventory.LevelStars(0));
        Assert.InRange(Inventory.LevelStars(0), 1, 3); // a won stage's score reaches its first star
    }

    [Fact]
    public void ASpellInStockIsShownOnceThenCastFromItsScrollAndBerserkerDoublesTheBlow()
    {
        Inventory.LoadInventory();
        // BERSERKER in slot 0 with 2, LIGHTSHIELD in slot 1 with 1, FREEZE in slot 2 with 3; the
        // last two are unlocked first.
        Inventory.SetPowerup(0, "BERSERKER");
        Inventory.SetPowerupStock("BERSERKER", 2);
        foreach (var (slot, spell, stock) in new[] { (1, "LIGHTSHIELD", 1), (2, "FREEZE", 3) })
        {
            DB.POWERUPS[spell].Unlock();
            Inventory.SetPowerup(slot, spell);
            Inventory.SetPowerupStock(spell, stock);
        }
        EnterBattle(0);
        Assert.True(Inventory.HasNode("BERSERKER")); // the guide showed the new spell, and it is recorded
        var scroll = GPPowerupManager.scrolls[0];
        var hero = TELROZOCharacterHero.Instance.char_base;
        Assert.Equal(2, scroll.stock);
        Click(scroll.open_tile);
        // One cast takes one from both the scroll's stock and the saved stock.
        Assert.Equal(1, scroll.stock);
        Assert.Equal(1, Inventory.GetPowerupStock("BERSERKER"));
        Assert.True(hero.IsInflictedWith(DB.POWERUPS.BERSERKER));
        Assert.True(Play(() => Ready && hero.state.CompareState(eAnimationState.Idle), 300));
        // One effect view is shown on the hero for the spell cast.
        Assert.Single(hero.powerups_parent.GetComponentsInChildren<TELROZOPowerupView>());

        int type = DragAChain();
        Assert.True(Play(() => State == GameState.RUN_TO_TARGET, 300));
        // Berserker doubles the chain's points before the target's defence is taken off.
        Assert.Equal(TELROZOLevel.PointsFromTiles[type] * 2 - TELROZOLevel.currentlyTargetedEnemy.Defense, TELROZOCharacterHero.damageToDealEnemy);
        Assert.True(Play(() => Ready, 1500));

        // the last one in stock: a second cast replaces the first effect, and the slot is emptied
        Click(scroll.open_tile);
        // One step lets the second cast take effect before the hero's effects are counted.
        EngineHost.Step();
        // The second cast leaves one effect on the hero, not two.
        Assert.Single(hero.CurrentEffects());
        Assert.Null(scroll.powerup);
        Assert.Equal("LIGHTSHIELD", Inventory.GetPowerup(0)); // the saved slots close up
        Assert.False(Inventory.Stock.defined.ContainsKey("BERSERKER"));

        // scroll 1's spell used up next leaves its own slot: the third spell moves up with its stock
        Assert.True(Play(() => Ready && hero.state.CompareState(eAnimationState.Idle) && !TELROZOSpecialEffects.powerup_in_play, 300));
        Click(GPPowerupManager.scrolls[1].open_tile);
        Assert.Null(GPPowerupManager.scrolls[1].powerup);
        // The slots close up again: FREEZE moves from slot 2 to slot 0, slot 1 is left empty, and
        // FREEZE's stock of 3 is kept.
        Assert.Equal(("FREEZE", "", 3), (Inventory.GetPowerup(0), Inventory.GetPowerup(1), Inventory.GetPowerupStock("FREEZE")));
    }

    [Fact]
    public void AStormCastInIdleIsSpentHitsTheSpiderOnItsFramesItsKillBringsTheNextWaveInAndTheLastKillWins()
    {
        Inventory.LoadInventory();
        DB.POWERUPS.FIREBALLSTORM.Unlock(); // owned, with one in stock
        Inventory.SetPowerupStock("FIREBALLSTORM", 2);
        Inventory.SetPowerup(0, "FIREBALLSTORM");
        EnterBattle(0);
        var spider = TELROZOLevel.currentWaveEnemies[0];
        Click(GPPowerupManager.scrolls[0].open_tile);
        // One cast: the stock goes from 2 to 1.
        Assert.Equal(1, Inventory.GetPowerupStock("FIREBALLSTORM"));
        // its damage is split over the clip's two attack frames and three loops; the spider of 60 falls on the third hit
        var hits = new List<int>();
        // Up to 300 frames, recording each drop in the spider's health as one hit.
        for (int i = 0; i < 300 && !spider.isDead; i++) { int h = spider.currentHealth; EngineHost.Step(); if (spider.currentHealth != h) hits.Add(h - spider.currentHealth); }
        // Two attack frames over three loops make six parts; the cast truncates the result.
        int hit = (int)(DB.POWERUPS.FIREBALLSTORM.DamageValue() / 6);
        // The third hit takes only what is left. For example, a damage value of 150 would give
        // parts of 25 and hits of 25, 25, 10.
        Assert.Equal(new[] { hit, hit, 60 - 2 * hit }, hits);
        // the wave cleared while idle, the next one runs in and the board takes input again
        Assert.True(Play(() => Ready && TELROZOLevel.currentWave == 1 && TELROZOLevel.LivingEnemies > 0, 1500));
        // the last in stock kills the last wave's spider too, which wins the level
        Click(GPPowerupManager.scrolls[0].open_tile);
        Assert.True(Play(() => Find<VictoryScreen>() != null, 1500));
    }

    [Fact]
    public void PauseStopsTimeKeepsTheVolumesResumesOnBackAndQuitsThroughTheLoaderToTheMapSubmittingAReplaysAchievement()
    {
        Host.Start();
        EngineHost.Step(); // the splash signs in to the achievements platform
        Inventory.LoadInventory();
        Inventory.SetLevelPlayed(1); // played before: this battle is a replay
        EnterBattle(1, false);
        var button = Find<PauseButton>().button.gameObject;
        // The first click pauses; the second one below, made while paused, must not open a second
        // window.
        Click(button);
        var window = Find<TELROZOPauseWindow>();
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(TELROZOLevel.isPaused);
        Click(button);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<TELROZOPauseWindow>());
        // The music slider set in the pause window is expected to be saved as the background
        // volume.
        window.music_vol.value = 0.25f;
        EngineHost.Run(30);
        // The back event closes the window and resumes: the time scale returns to 1.
        TELROZOEvents.OnBackEvent();
        EngineHost.Run(30);
        Assert.True(window == null);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(TELROZOLevel.isPaused);
        Assert.Equal(0.25f, Inventory.BGVolume);

        Click(button);
        EngineHost.Step();
        // The quit button is found by its name under the window.
        Click(Find<TELROZOPauseWindow>().transform.Find("QuitToMap").gameObject);
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap"), 600));
        Assert.Contains("_2_LoadScene", EngineHost.ScenesLoaded);
        // the battle's teardown awards the replay's achievement, reports and submits it, and raises no error
        Assert.True(Inventory.HasAchievement(ACHIEVEMENTS.eID.Flash_Back));
        Assert.Equal(new[] { "gks_achievement_flash_back" }, AchievementManager.Submitted);
        Assert.Equal(new object[] { ACHIEVEMENTS.eID.Flash_Back }, TELROZOGoogleAnalithics.Calls.Where(c => c.method == "CreateAchievementEvent").Select(c => c.args[0]));
        // No log line starting with Error appears during the teardown.
        Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("Error"));
    }

    [Fact]
    public void AChainsDamageFollowsElementDefenceWeaponAndBoosts()
    {
        Inventory.LoadInventory();
        Inventory.LevelAtt = 5; // attack 9
        HEquipment.equipped_weapon = DB.WEAPONS["CLUB"];
        EnterBattle(1, false);
        var clip = TELROZOCharacterHero.Instance.char_base.weaponClip; // a weapon in hand shows on its frame
        Assert.True(clip.gameObject.activeSelf);
        // The clip's frame number is unsigned, so the weapon's clip id is cast to match it.
        Assert.Equal((uint)DB.WEAPONS["CLUB"].WeaponClipId, clip.currentFrameNumber);
        int att = TELROZOCharacterHero.AttackStrength;
        var F = ENEMIES.eElement.FIRE; var I = ENEMIES.eElement.ICE; var N = ENEMIES.eElement.NONE;
        // tiles count 1, 1, 1, then 1.2 each from the fourth; the element the enemy is weak to doubles; hearts and shields deal none
        foreach (var (tiles, element, enemy, index, points) in new[] { (3, F, N, 0, 3 * att), (4, F, N, 0, att * 21 / 5), (3, I, F, 1, 6 * att), (3, F, I, 0, 3 * att), (5, N, F, 4, 0) })
        {
            TELROZOLevel.CalculateDamageFromTiles(tiles, element, enemy, index, true);
            Assert.Equal(points, TELROZOLevel.PointsFromTiles[index]);
        }

        var blob = TELROZOLevel.currentlyTargetedEnemy; // defence 1
        var hero = TELROZOCharacterHero.Instance;
        // Instantiates the effects prefab and places the spell's effect on the hero, as a cast
        // would.
        void Cast(POWERUPS p) => UnityEngine.Object.Instantiate(Resources.Load<TELROZOSpecialEffects>("Effects/Effects")).PositionEffect(p, hero.char_base);
        // points - defence for the elements (floored at 0), points for hearts and shields, times the weapon's bonus on its enemy
        foreach (var (weapon, index, points, damage) in new[] { ("FISTS", 0, 30, 29), ("FISTS", 0, 0, 0), ("FISTS", 5, 30, 30), ("CLUB", 0, 30, 29) })
        {
            HEquipment.equipped_weapon = DB.WEAPONS[weapon];
            TELROZOLevel.PointsFromTiles[index] = points;
            TELROZOCharacterHero.DetermineTotalEnemyDamage(index);
            Assert.Equal(damage, TELROZOCharacterHero.damageToDealEnemy);
        }
        // A weapon with a 1.5 bonus on BLOB: the 30 points left at index 0 by the last row give
        // (30 - 1) × 1.5 = 43.5, truncated to 43.
        HEquipment.equipped_weapon = new WEAPONS { bonus = 1.5f, enemyID = "BLOB" };
        TELROZOCharacterHero.DetermineTotalEnemyDamage(0);
        Assert.Equal(43, TELROZOCharacterHero.damageToDealEnemy);
        // Puts back weapon 0, so the boost checks below are not changed by the custom weapon.
        HEquipment.equipped_weapon = DB.WEAPONS[0];

        // a boost of its element multiplies (4) an element's points, BERSERKER doubles after it
        DB.POWERUPS.FIREDAMMULTIPLY.Unlock();
        Cast(DB.POWERUPS.FIREDAMMULTIPLY);
        // The fire boost multiplies fire's 10 by 4, to 40, and leaves ice at 10.
        foreach (var (tile, boosted) in new[] { (DBTypes.ENEMIES.eElement.FIRE, 40), (DBTypes.ENEMIES.eElement.ICE, 10) })
        {
            TELROZOCharacterHero.damageToDealEnemy = 10;
            hero.ManagePowerupBoostValues(tile);
            Assert.Equal(boosted, TELROZOCharacterHero.damageToDealEnemy);
        }
        Cast(DB.POWERUPS.BERSERKER);
        TELROZOCharacterHero.damageToDealEnemy = 10;
        hero.ManagePowerupBoostValues(DBTypes.ENEMIES.eElement.FIRE);
        // Berserker after the fire boost: 10 × 4 × 2 = 80.
        Assert.Equal(80, TELROZOCharacterHero.damageToDealEnemy);
    }

    [Fact]
    public void TheHeroTakesBlowsThroughHisShieldAndLightShieldAndFallsAtZero()
    {
        Inventory.LoadInventory();
        Inventory.LevelDef = 20; // shield 35
        Inventory.LevelHP = 20;  // health 49
        EnterBattle(1, false);
        var hero = TELROZOCharacterHero.Instance;
        // The targeted enemy is set as the one striking the hero.
        TELROZOCharacterHero.enemyToHit = TELROZOLevel.currentlyTargetedEnemy;
        int total = TELROZOCharacterHero.TotalHealth, def = TELROZOCharacterHero.Defense;
        // shielding with s shield tiles takes off the defence once per tile, 1.2 times from the fourth
        foreach (var (shields, blow, lost) in new[] { (0, 10, 10), (1, def + 5, 5), (4, (int)(def * 4.2f) + 3, 3), (3, 10, 0) })
        {
            TELROZOCharacterHero.currentHeroHealth = total;
            // Index 5 of the attack counts holds the shield tiles of the current turn.
            SOLDEZATATEBASE.Instance.currentAttackCount[5] = shields;
            hero.ChangeState(shields > 0 ? eAnimationState.Shield : eAnimationState.Idle);
            hero.OnHeroTakeDamage(blow);
            Assert.Equal(total - lost, TELROZOCharacterHero.currentHeroHealth);
            // The bar is checked only when health was lost.
            if (lost > 0) Assert.Equal((float)(total - lost) / total, PlayerStatsView.Instance.health_fill.fillAmount, 3);
        }
        hero.ChangeState(eAnimationState.Idle);
        UnityEngine.Object.Instantiate(Resources.Load<TELROZOSpecialEffects>("Effects/Effects")).PositionEffect(DB.POWERUPS.LIGHTSHIELD, hero.char_base);
        // With LIGHTSHIELD on, even a blow of 1,000 takes nothing.
        hero.OnHeroTakeDamage(1000);
        Assert.Equal(total, TELROZOCharacterHero.currentHeroHealth);
        hero.char_base.DisablePreExistingEffect(); // LIGHTSHIELD stays
        hero.char_base.CurrentEffects().Single().DecrementActiveForTimer();
        EngineHost.Step();
        // One decrement and a step leave LIGHTSHIELD active with 2 left.
        Assert.Equal(2, hero.char_base.CurrentEffects().Single().active_for);
        hero.char_base.DisableEffect(DB.POWERUPS.LIGHTSHIELD);
        EngineHost.Step();
        Assert.False(hero.char_base.IsInflictedWith(DB.POWERUPS.LIGHTSHIELD));

        int deaths = Inventory.Deaths;
        // One over the total health kills: health stops at 0, the hero plays Die, and one death is
        // counted.
        hero.OnHeroTakeDamage(total + 1);
        Assert.Equal(0, TELROZOCharacterHero.currentHeroHealth);
        Assert.True(hero.char_base.state.CompareState(eAnimationState.Die));
        Assert.Equal(deaths + 1, Inventory.Deaths);
    }

    [Fact]
    public void TheYetisSpecialThrowsIceOnTheBoardThenItWalksBackAndChainsAreTakenAgain()
    {
        Inventory.LoadInventory();
        Inventory.LevelHP = 100; // outlasts the nuke and the blows of two waves
        Inventory.LevelAtt = 2;  // the yeti lives to its fourth attack, its special
        EnterBattle(5);
        GKSEnemyProjectile shot = null;
        // Up to 30 turns, until an enemy shot is in the air; the assignment inside the lambda
        // keeps the shot found.
        for (int i = 0; i < 30 && shot == null; i++)
        {
            DragAChain();
            Assert.True(Play(() => (shot = Find<GKSEnemyProjectile>()) != null || Ready, 1500));
        }
        var yeti = TELROZOLevel.currentWaveEnemies.Single(e => e.enemyType == DB.ENEMIES.YETI);
        Assert.True(yeti.performing_special_move);
        // The shot compares equal to null once it is destroyed on landing, but the variable still
        // holds the object, so its target tile can be read below.
        Assert.True(Play(() => shot == null, 300)); // it lands
        Assert.Equal(ENEMIES.eSpecialAttacks.ICE, shot.target_tile.InfectionType);
        // TELROZOCharacterEnemy.standing_idle is expected once the yeti has walked back.
        Assert.True(Play(() => Ready && TELROZOCharacterEnemy.standing_idle, 600));
        Assert.True(yeti.state.CompareState(eAnimationState.Idle));
        Assert.InRange(yeti.transform.position.x - yeti.startPosition.x, -5f, 5f); // back home
        int moves = TELROZOLevel.RemainingMoves;
        DragAChain();
        Assert.True(Play(() => Ready, 1500));
        Assert.Equal(moves - 1, TELROZOLevel.RemainingMoves);
    }

    [Fact]
    public void AFireImpStrikesOnceAndTheDragonsBlowsOnTheFallenHeroCountOneDeath()
    {
        Inventory.LoadInventory();
        Inventory.LevelHP = 28;  // health 90: an imp's blow, then the dragon's second blow of three kills
        Inventory.LevelAtt = 10; // the imps fall in a few turns and the dragon comes on
        EnterBattle(6);
        int deaths = Inventory.Deaths, health = TELROZOCharacterHero.currentHeroHealth;
        var blows = new List<int>();
        var imp_blows = new List<int>();
        // Records any drop in health since the last sample and updates the sample. It always
        // returns false, so it can be ORed into a Play condition to sample every frame without
        // ending the wait.
        bool Blows()
        {
            // The left operand is read before the assignment, so this adds the old health minus
            // the new one.
            if (TELROZOCharacterHero.currentHeroHealth != health) blows.Add(health - (health = TELROZOCharacterHero.currentHeroHealth));
            return false;
        }
        // the turns the hero lives through: before the dragon comes on, one imp attacks (the others are struck down first)
        for (int turn = 0; turn < 20; turn++)
        {
            blows.Clear();
            DragAChain();
            Assert.True(Play(() => Blows() || Ready || Find<TELROZOLevelGameOver>() != null, 1500));
            // At health 0 the loop stops, and that turn's blows stay in blows for the checks on
            // the dragon below.
            if (health == 0) break;
            imp_blows.AddRange(blows);
        }
        Assert.Equal(new[] { 15 }, imp_blows); // one blow
        // && binds tighter than ||, so this waits for the game-over popup with the enemies
        // standing idle.
        Assert.True(Play(() => Blows() || Find<TELROZOLevelGameOver>() != null && TELROZOCharacterEnemy.standing_idle, 900));
        // Traced from 90: an imp's 15 leaves 75, the dragon's 40 leaves 35, the next blow can take
        // only the last 35, and the third changes nothing.
        Assert.Equal(new[] { 40, 35 }, blows); // the dragon's third blow falls on the fallen hero
        Assert.Equal(deaths + 1, Inventory.Deaths);
    }

    [Fact]
    public void AKillScoresHealthAndOverkillAndClearingAWaveTargetsTheNextThenNone()
    {
        Inventory.LoadInventory();
        Inventory.LevelAtt = 20; // attack 43: a chain of 3 kills the first wave's spider of 60
        EnterBattle(0, false);
        int bonus = DB.GAMEDATA[0].OverkillBonus;
        var spider = TELROZOLevel.currentlyTargetedEnemy;
        DragAChain();
        Assert.True(Play(() => State == GameState.RETURN_TO_HOME, 600));
        Assert.True(spider.isDead);
        // Overkill is the blow beyond the spider's 60 health.
        int overkill = TELROZOCharacterHero.damageToDealEnemy - 60;
        Assert.InRange(overkill, 50, 1000);
        // The kill scores the spider's 60 health plus the overkill times the game data's bonus.
        Assert.Equal(60 + overkill * bonus, TELROZOLevel.currentScore);
        Assert.Equal(overkill, TELROZOLevel.total_overkill);
        // The wave is cleared: the search points to the next wave, and no enemy is targeted until
        // it comes in.
        Assert.Equal(eTargetSearchResult.NextWave, TELROZOLevel.EnemySearchResult);
        Assert.Null(TELROZOLevel.currentlyTargetedEnemy);

        Assert.True(Play(() => Ready, 1500)); // the next wave runs in
        var second = TELROZOLevel.currentlyTargetedEnemy;
        Assert.Equal(1, TELROZOLevel.currentWave);
        Assert.Equal(80, second.currentHealth);
        // a blow of 40 leaves half; the blows queued after an overkill add to it, counted only from 50
        second.OnTakeDamage(40, second);
        Assert.Equal(0.5f, EnemyStatsView.Instance.health_fills[0].fillAmount, 3);
        // The blows queued after this one: 60, 15, 10.
        TELROZOCharacterHero.Instance.ActualDamageToDeal = new List<int> { 60, 15, 10 };
        second.OnTakeDamage(60, second);
        // The 60 + 15 + 10 = 85 queued damage on the 40 left over-kills by 45. That scores 80 for
        // the health plus 45 times the bonus, but 45 is below 50, so total_overkill is unchanged.
        Assert.Equal(60 + overkill * bonus + 80 + 45 * bonus, TELROZOLevel.currentScore);
        Assert.Equal(overkill, TELROZOLevel.total_overkill);
        Assert.Equal(2, TELROZOLevel.KillCount);
        // After the last wave's kill no target is left.
        Assert.Equal(eTargetSearchResult.None, TELROZOLevel.EnemySearchResult);
    }

    [Fact]
    public void ObjectivesAreMetByTheirKind()
    {
        Inventory.LoadInventory();
        TELROZOLevel.selected_map = 1; // COLLECT_GEM 3
        TELROZOLevel.ParseLevel();
        // ParseLevel reads the level data before initLevelSettings sets up the objectives.
        TELROZOLevel.initLevelSettings();
        Assert.Equal(eScoringMethod.Collectable, TELROZOLevel.CurrentLevelInfo.ScoringMethod);
        for (int i = 0; i < 3; i++)
        {
            Assert.False(TELROZOLevel.LevelObjectivesDone);
            TELROZOLevel.CollectTile(DB.TILES.GEM);
            // MEAT is not part of the objective, so only the three gems count.
            TELROZOLevel.CollectTile(DB.TILES.MEAT);
        }
        Assert.True(TELROZOLevel.LevelObjectivesDone);

        // Clears the first level's objectives before the second level's are set up.
        TELROZOLevel.ClearLevelData();
        TELROZOLevel.selected_map = 4; // MINTILES_LIGHTNING 15 and MAXKILLS 2
        TELROZOLevel.initLevelSettings();
        Assert.Equal(eScoringMethod.EnemyKilled, TELROZOLevel.CurrentLevelInfo.ScoringMethod);
        var goals = TELROZOLevel.CurrentLevelInfo.objectives;
        for (int i = 0; i < 15; i++) TELROZOLevel.CollectTile(DB.TILES.LIGHTNING);
        Assert.True(goals[0].Completed);
        foreach (var kills in new[] { 1, 2, 3 })
        {
            TELROZOLevel.AddToKillCount();
            // Kills up to 2 keep the MAXKILLS goal met; the third kill breaks it, and the level's
            // objectives with it.
            Assert.Equal(kills <= 2, goals[1].Completed);
            Assert.Equal(kills <= 2, TELROZOLevel.LevelObjectivesDone);
        }
    }

    [Fact]
    public void TriggersFireOneAtATimeInOrderAndTheirActionsTakeTheBattleOver()
    {
        var data = DB.LEVEL_DATA[1];
        // The row's four trigger arrays are saved here and restored in finally.
        var saved = (data.Trigger, data.TriggerValue, data.Action, data.ActionValue);
        try
        {
            data.Trigger = new[] { "KILLCOUNT", "KILLCOUNT", "ALLKILLS" };
            data.TriggerValue = new[] { 1, 1, 3 };
            data.Action = new[] { "DIALOGUE", "SWITCH_TILESET", "GETCOINS" };
            data.ActionValue = new[] { "20", "NO_HEARTS", "100" };
            EnterBattle(1);
            var level = TELROZOLevel.CurrentLevelInfo;
            // No kill yet, so no trigger fires and the talk's start stays -1.
            level.OnCheckTriggers();
            Assert.Equal(-1, TELROZODialogueBubble.StartAtTurn);
            TELROZOLevel.KillCount = 1;
            // The first KILLCOUNT 1 trigger fires: DIALOGUE 20.
            level.OnCheckTriggers();
            Assert.Equal(20, TELROZODialogueBubble.StartAtTurn);
            Assert.Equal("DEFAULT", TELROZOLevel.currentTileset.ID); // one action a call
            Assert.True(Play(() => Find<TELROZODialogueBubble>() != null, 10));
            Assert.Equal(GameState.SHOW_DIALOGUE, State);
            Assert.True(Play(() => Ready, 900));
            // With the kill count unchanged, the next call fires the second KILLCOUNT 1 trigger:
            // SWITCH_TILESET.
            level.OnCheckTriggers();
            Assert.Equal("NO_HEARTS", TELROZOLevel.currentTileset.ID);
            TELROZOLevel.TotalKills = 3;
            // ALLKILLS 3 is met, so GETCOINS opens the gift popup, which carries a close callback.
            level.OnCheckTriggers();
            EngineHost.Step();
            Assert.Equal(GameState.SHOW_GIFT, State);
            Assert.NotNull(Find<PopupMysteryGiftReceive>().onClose);
        }
        finally { (data.Trigger, data.TriggerValue, data.Action, data.ActionValue) = saved; }
    }

    [Fact]
    public void ANukeHitsEnemiesByStagesAndTheHeroForSevenTenthsOfHisHealth()
    {
        Inventory.LoadInventory();
        // The rows sit on both sides of each step: 39 and 40, 79 and 80, 149 and 150.
        foreach (var (stages, damage) in new[] { (0, 1500), (39, 1500), (40, 10000), (79, 10000), (80, 20000), (149, 20000), (150, 0) })
        {
            Inventory.StagesUnlocked = stages;
            Assert.Equal(damage, NukeBehavior.CalculateNukeDamage(false));
        }
        Inventory.LevelHP = 20;
        Assert.Equal(53, TELROZOCharacterHero.TotalHealth);
        // Seven tenths of 53 is 37.1, truncated to 37.
        Assert.Equal(37, NukeBehavior.CalculateNukeDamage(true));
    }

    [Fact]
    public void ASecondFreezeFallsOnTheSkeletonNotYetFrozen()
    {
        Inventory.LoadInventory();
        DB.POWERUPS.FREEZE.Unlock();
        Inventory.SetPowerup(0, "FREEZE");
        Inventory.SetPowerupStock("FREEZE", 2);
        EnterBattle(4, false); // two skeletons in the wave
        var skeletons = TELROZOLevel.currentWaveEnemies.ToArray();
        Click(GPPowerupManager.scrolls[0].open_tile);
        Assert.True(Play(() => Ready && TELROZOCharacterHero.Instance.char_base.state.CompareState(eAnimationState.Idle) && !TELROZOSpecialEffects.powerup_in_play, 300));
        // The second cast, once the first has played out.
        Click(GPPowerupManager.scrolls[0].open_tile);
        EngineHost.Step();
        Assert.All(skeletons, s => Assert.True(s.IsInflictedWith(DB.POWERUPS.FREEZE)));
    }

    [Fact]
    public void AKillIsReportedOnce()
    {
        Inventory.LoadInventory();
        Inventory.LevelAtt = 20; // a chain of 3 kills the first spider
        EnterBattle(0, false);
        var spider = TELROZOLevel.currentlyTargetedEnemy;
        DragAChain();
        Assert.True(Play(() => spider.isDead, 600));
        Assert.Single(spider.GetComponentsInChildren<GKSDeathChunks>()); // one kill event, one burst of chunks
    }

    [Fact]
    public void TheHerosBlowOnAnEnemyOfGreaterDefenceIsNothingNotBelowZero()
    {
        var data = DB.LEVEL_DATA[1];
        var defense = data.EnemyDefense;
        try
        {
            data.EnemyDefense = new[] { 1000, 0 }; // the blob shrugs off any chain
            Inventory.LoadInventory();
            EnterBattle(1, false);
            var blob = TELROZOLevel.currentlyTargetedEnemy;
            DragAChain();
            // ?.Count gives null for a missing list, and null > 0 is false, so this waits for the
            // damage list.
            Assert.True(Play(() => TELROZOCharacterHero.Instance.ActualDamageToDeal?.Count > 0, 600));
            // The total blow is 0, not negative.
            Assert.Equal(0, TELROZOCharacterHero.damageToDealEnemy);
            Assert.All(TELROZOCharacterHero.Instance.ActualDamageToDeal, d => Assert.True(d >= 0));
            Assert.True(Play(() => Ready, 1500));
            // The blob ends the turn unhurt.
            Assert.Equal(blob.Health, blob.currentHealth);
        }
        finally { data.EnemyDefense = defense; }
    }

    [Fact]
    public void TheBlobStrikingFirstFellsTheHeroWhoHasNotStruckYet()
    {
        Inventory.LoadInventory();
        EnterBattle(1, false);
        int deaths = Inventory.Deaths;
        // Health 1, so any blow from the blob kills.
        TELROZOCharacterHero.currentHeroHealth = 1;
        var blob = TELROZOLevel.currentlyTargetedEnemy;
        // The blow's damage is set before performAttack, since the attack deals this value.
        blob.currentEnemyDamageToDealToHero = blob.CurrentAttackDamage;
        blob.performAttack();
        Assert.True(Play(() => TELROZOCharacterHero.currentHeroHealth == 0, 600));
        Assert.True(TELROZOCharacterHero.Instance.char_base.state.CompareState(eAnimationState.Die));
        Assert.Equal(deaths + 1, Inventory.Deaths);
    }

    [Fact]
    public void AnEnemysDamageFollowsItsAttackRateInTheSheet()
    {
        var data = DB.LEVEL_DATA[1];
        var saved = (data.EnemyAttackRate, data.EnemyAttackDamage);
        try
        {
            (data.EnemyAttackRate, data.EnemyAttackDamage) = ("1,2|5", "10,12|0"); // one move, blow of 10; then two moves, 12
            Inventory.LoadInventory();
            Inventory.LevelHP = 20;
            EnterBattle(1, false);
            var blows = new List<int>();
            for (int turn = 0; turn < 3; turn++)
            {
                int hp = TELROZOCharacterHero.currentHeroHealth;
                DragAChain();
                Assert.True(Play(() => Ready, 1500));
                blows.Add(hp - TELROZOCharacterHero.currentHeroHealth);
            }
            // Blows of 10, 0, 12: the first turn's blow after one move, then a wait of two moves
            // before the blow of 12.
            Assert.Equal(new[] { 10, 0, 12 }, blows);
        }
        finally { (data.EnemyAttackRate, data.EnemyAttackDamage) = saved; }
    }
}
