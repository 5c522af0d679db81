/*
 * Drives the game's save, debug save editor, achievement, ad, analytics, audio, tile editor,
 * sorting layer and display code through the test engine host, and checks the results against the
 * save file on disk, scene state and recorded logs or calls. Each test derives from GameTest and
 * uses its Host, Restart, RunUntil, Click and scene helpers. Most checks reread the save with
 * SavedFile, so they see what was written rather than what is held in memory. Tests that change
 * shared static tables or the screen size restore them in finally blocks.
 */
using System;
using System.Linq;
using System.Reflection;
using DBTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class ServicesTests : GameTest
{
    /// <summary>
    /// Builds a fresh CML from the inventory file on each call, so an assertion sees the last write
    /// to disk and not the live Inventory.inventory object.
    /// </summary>
    static MBS.CML SavedFile() => new MBS.CML(Inventory.inventory_filename);

    [Fact]
    public void FreshStartWritesTheDefaultSaveAndEverySetterComesBackAfterALoad()
    {
        // A fresh start with one step is enough to write the default save, which the node checks
        // below then read back from disk.
        Host.Start();
        EngineHost.Step();
        var saved = SavedFile();
        foreach (var node in new[] { "Shamus", "Powerups", "Stock", "WOW", "Played", "Won", "Continued", "Stars", "Achievements" })
            Assert.NotNull(saved.GetFirstNodeOfType(node));
        Assert.Equal("1", saved.GetFirstNodeOfType("Weapons").String("FISTS"));
        Assert.Equal(DB.GAMEDATA[0].InitialCoins, saved.GetFirstNodeOfType("Coins").Int("value"));
        Assert.Equal(1, saved.GetFirstNodeOfType("Stats").Int("Level"));
        var settings = saved.GetFirstNodeOfType("Settings");
        Assert.Equal((0.7f, 1f, 1, 1, 1), (settings.Float("BGVol"), settings.Float("SFXVol"), settings.Int("Notify"), settings.Int("AutoEquip"), settings.Int("autoLoginGooglePlay")));

        // every stored setting gets a value unlike its default; saved, then loaded by a new start
        var props = typeof(Inventory).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.CanWrite && p.Name != "Lives").ToArray();
        // Each value is offset by the property's index, so no two properties share a value. For
        // example, an int property at index 2 gets 13 and a float at index 3 gets 3.25f, which is
        // exact in binary and so compares equal after a round trip. A bool is flipped from its
        // current value, so it always differs from the default.
        var set = props.Select((p, i) => p.PropertyType == typeof(bool) ? !(bool)p.GetValue(null) : p.PropertyType == typeof(int) ? 11 + i
            : p.PropertyType == typeof(long) ? 1234567890123L + i : p.PropertyType == typeof(float) ? 0.25f + i : (object)("W" + i)).ToArray();
        for (int i = 0; i < props.Length; i++) props[i].SetValue(null, set[i]);
        // SetLevelPlayed is called twice so that the reloaded play count of 2 proves it counts
        // calls rather than storing a flag.
        Inventory.SetLevelStars(4, 3); Inventory.SetLevelScore(4, 9876); Inventory.SetLevelXP(4, 55); Inventory.SetLevelPlayed(4); Inventory.SetLevelPlayed(4);
        Inventory.SetPowerup(0, "FREEZE"); Inventory.SetPowerupStock("FREEZE", 3); Inventory.UpdatePowerup("FIREBALLSTORM");
        Inventory.SaveInventory();
        // The whole inventory is captured as text after the save, so the reload below must
        // reproduce every node, not only the ones asserted one by one.
        string text = Inventory.inventory.ToString(true);

        Restart();
        Inventory.LoadInventory();
        Assert.Equal(text, Inventory.inventory.ToString(true));
        // Boxed Equals needs the reloaded value to have the same runtime type as the one written,
        // so an int that came back as a long would fail; the property name is the failure message.
        for (int i = 0; i < props.Length; i++) Assert.True(set[i].Equals(props[i].GetValue(null)), props[i].Name);
        Assert.Equal((3, 9876, 55, 2, "FREEZE", 3), (Inventory.LevelStars(4), Inventory.LevelScore(4), Inventory.LevelXP(4), Inventory.LevelPlayCount(4), Inventory.GetPowerup(0), Inventory.GetPowerupStock(0)));
    }

    [Fact]
    public void ClearingAPowerupSlotDropsItsStockAndMovesTheHigherSlotsDown()
    {
        string[] equipped = { "FREEZE", "BLIZZARD", "ACIDRAIN", "BERSERKER" };
        // Slot i holds a stock of i + 1, so FREEZE has 1, BLIZZARD 2, ACIDRAIN 3 and BERSERKER 4.
        for (int i = 0; i < 4; i++) { Inventory.SetPowerup(i, equipped[i]); Inventory.SetPowerupStock(equipped[i], i + 1); }
        Inventory.SetPowerupStock("BLIZZARD", 0);
        Assert.Equal(new[] { "FREEZE", "ACIDRAIN", "BERSERKER", "" }, Enumerable.Range(0, 4).Select(Inventory.GetPowerup));
        // Slot 1 now reports a stock of 3, which is ACIDRAIN's, showing that each stock follows
        // its powerup when the slots shift down.
        Assert.Equal((0, 3), (Inventory.GetPowerupStock("BLIZZARD"), Inventory.GetPowerupStock(1)));
        // Emptying slot 0 by name also compacts the list, leaving two empty slots at the end.
        Inventory.SetPowerup(0, "");
        Assert.Equal(new[] { "ACIDRAIN", "BERSERKER", "", "" }, Enumerable.Range(0, 4).Select(Inventory.GetPowerup));
    }

    [Fact]
    public void SaveEditorsGodModeAndResetChangeTheSave()
    {
        EngineHost.LoadScene("InGameDBFetching");
        EngineHost.Step();
        var editor = Object.FindObjectOfType<DebugDBAccess>();

        Click(editor, "god_mode_button");
        var saved = SavedFile();
        Assert.Equal(500000, saved.GetFirstNodeOfType("Coins").Int("value"));
        var stats = saved.GetFirstNodeOfType("Stats");
        // The XP is read from HERO_LEVELS index 14 for level 15, so the table is indexed by level
        // minus one, as with index 9 for level 10 in the editor-controls test.
        Assert.Equal((15, 25, 25, 25, DB.LEVEL_DATA.Length - 1, (int)DB.HERO_LEVELS[14].XP), (stats.Int("Level"), stats.Int("LvAtt"), stats.Int("LvDef"), stats.Int("LvHP"), stats.Int("Stages"), stats.Int("XP")));
        Assert.All(DB.WEAPONS.ToArray(), w => Assert.True(saved.GetFirstNodeOfType("Weapons").Int(w.ID) > 0));
        Assert.All(DB.POWERUPS.ToArray(), p => Assert.True(saved.GetFirstNodeOfType("Powerups").Int(p.ID) > 0));
        // The editor's sliders are updated to match the god mode save: 15 for level and the last
        // stage index for stages.
        Assert.Equal((15f, DB.LEVEL_DATA.Length - 1f), (editor.level_slider.value, editor.stages_slider.value));
        Assert.StartsWith("Success: ", editor.status_message.text);

        editor.CompleteReset();
        Assert.Equal(DB.GAMEDATA[0].InitialCoins, SavedFile().GetFirstNodeOfType("Coins").Int("value"));
        Assert.Equal((1, 0), (Inventory.Level, Inventory.StagesUnlocked));
        Assert.Equal((1f, 0f), (editor.level_slider.value, editor.stages_slider.value));

        editor.ReturnToGame();
        // ReturnToGame both loads the world map and sets the static load_main_menu flag.
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        Assert.True(TELROZOLevel.load_main_menu);
    }

    [Fact]
    public void AnUploadedSaveComesBackFromTheDebugServerByItsId()
    {
        EngineHost.LoadScene("InGameDBFetching");
        EngineHost.Step();
        // The debug server URL must point at the local loopback address, so the upload and the
        // fetch are answered by the test's own server.
        Assert.StartsWith("http://127.0.0.1:", DB.GAMEDATA[0].DebugURL);
        var editor = Object.FindObjectOfType<DebugDBAccess>();
        editor.username_input.text = " tester ";
        editor.SaveUserName();
        Click(editor, "coins_button");
        // The weapon is changed after the coins click, so the uploaded save differs from the reset
        // one in more than coins.
        Inventory.SelectedWeapon = "MACE";
        Inventory.SaveInventory();
        string uploaded = Inventory.inventory.ToString(true);

        Click(editor, "send_save_button");
        var reply = new MBS.CML(string.Empty);
        // The server's reply appears in the last log line that starts with "Warning: [". The
        // prefix "Warning: " is 9 characters long, so Substring(9) keeps the text from the opening
        // bracket, which is parsed as CML.
        reply.ParseFile(EngineHost.Logs.Last(l => l.StartsWith("Warning: [")).Substring(9));
        Assert.True(reply[0].Bool("success"));

        // The reset goes before the fetch, so equality with the uploaded text below can only come
        // from the server's copy.
        editor.CompleteReset();
        Assert.Equal(DB.GAMEDATA[0].InitialCoins, Inventory.Coins);
        editor.did_input.text = reply[0].String("id");
        // ValidateDID must accept the id before the fetch button becomes interactable; the click
        // is then answered on the next step.
        editor.ValidateDID();
        Assert.True(editor.fetch_button.interactable);
        editor.fetch_button.onClick.Invoke();
        EngineHost.Step();
        Assert.StartsWith("fetchresults -> Operation successful", editor.status_message.text);
        Assert.Equal(uploaded, Inventory.inventory.ToString(true));
        Assert.Equal(uploaded, SavedFile().ToString(true));
        // The fetched save must also re-equip the selected weapon on HEquipment, not just restore
        // the save text.
        Assert.Equal(DB.WEAPONS["MACE"], HEquipment.equipped_weapon);
    }

    [Fact]
    public void SaveEditorControlsWriteTheSaveAndAFailedFetchKeepsIt()
    {
        EngineHost.LoadScene("InGameDBFetching");
        EngineHost.Step();
        var editor = Object.FindObjectOfType<DebugDBAccess>();
        (editor.level_slider.value, editor.att_slider.value) = (10, 7);
        // The first UpdateStats call leaves Level at 1. After 61 frames have run, the same call
        // writes level 10, attack 7 and the matching XP.
        editor.UpdateStats(true);
        Assert.Equal(1, Inventory.Level);
        EngineHost.Run(61);
        editor.UpdateStats(true);
        var stats = SavedFile().GetFirstNodeOfType("Stats");
        Assert.Equal((10, 7, (int)DB.HERO_LEVELS[9].XP), (stats.Int("Level"), stats.Int("LvAtt"), stats.Int("XP")));

        Inventory.SetLevelXP(2, 50);
        Inventory.SetLevelXP(5, 100);
        Inventory.SetLevelStars(5, 3);
        editor.stages_slider.value = 3;
        // The stages button with a value of 3 keeps level 2's XP but clears the XP and stars of
        // level 5, which lies beyond the three unlocked stages.
        Click(editor, "stages_button");
        Assert.Equal((3, 50, 0, 0), (Inventory.StagesUnlocked, Inventory.LevelXP(2), Inventory.LevelXP(5), Inventory.LevelStars(5)));

        foreach (bool on in new[] { true, false })
        {
            // Both toggles are driven together, once on and once off. In both states one key
            // remains beyond the weapon or powerup table, so an off toggle leaves exactly one key.
            editor.weapons_toggle.isOn = editor.powerups_toggle.isOn = on;
            editor.UlockAllWeapons();
            editor.UnlockAllPowerups();
            var saved = SavedFile();
            Assert.Equal(on ? DB.WEAPONS.Length + 1 : 1, saved.GetFirstNodeOfType("Weapons").Keys.Length);
            Assert.Equal(on ? DB.POWERUPS.Length + 1 : 1, saved.GetFirstNodeOfType("Powerups").Keys.Length);
        }

        editor.did_input.text = "abc";
        editor.ValidateDID();
        // A non-numeric id disables the fetch button. The numeric "999999" below passes validation
        // but has no save on the server.
        Assert.False(editor.fetch_button.interactable);
        editor.did_input.text = "999999";
        editor.ValidateDID();
        string kept = SavedFile().ToString(true);
        editor.backup_fetch_button.onClick.Invoke();
        EngineHost.Step();
        Assert.Equal("fetchresults -> Error:No save with id 999999", editor.status_message.text);
        Assert.Equal(kept, SavedFile().ToString(true));
        // After a failed fetch, both the save file and the "StoredInventory" CML must still match
        // the text taken before the fetch.
        Assert.Equal(kept, new MBS.CML("StoredInventory").ToString(true));
    }

    /// <summary>
    /// Counts the recorded analytics calls named CreateAchievementEvent, which each award is
    /// expected to produce once.
    /// </summary>
    static int AchievementEvents() => TELROZOGoogleAnalithics.Calls.Count(c => c.method == "CreateAchievementEvent");

    [Fact]
    public void ReturningToTheMapAwardsFirstBloodOnceAndSubmitsItToThePlatform()
    {
        Host.Start();
        EngineHost.Step();
        Assert.True(AchievementManager.isReady);
        Inventory.Kills = 1;
        TELROZOLevel.load_main_menu = false;
        // The map is loaded twice, so the single submission and single event below show that the
        // award is not repeated on a later return.
        for (int i = 0; i < 2; i++) { EngineHost.LoadScene("_1_WorldMap"); EngineHost.Step(); }
        Assert.True(Inventory.HasAchievement(ACHIEVEMENTS.eID.First_Blood));
        Assert.Equal(new[] { "gks_achievement_first_blood" }, AchievementManager.Submitted);
        Assert.Equal(1, AchievementEvents());
    }

    [Fact]
    public void EachCountedAchievementComesAtItsCountOnlyOnceAndAChainGivesOneTier()
    {
        EngineHost.LoadScene("_1_WorldMap");
        EngineHost.Step();
        // The recorded calls are cleared after the map load, so the count at the end covers only
        // the awards made in this test.
        TELROZOGoogleAnalithics.Calls.Clear();
        Action<int> kills = n => Inventory.Kills = n, deaths = n => Inventory.Deaths = n, doubler = n => Inventory.Doubler = n,
            used = n => Inventory.PowerupsUsed = n, coins = n => Inventory.Coins = n, drinks = n => Inventory.HadADrink = n,
            meat = n => Inventory.EatenMeat = n, stars = n => { for (int i = 0; i < n; i++) Inventory.SetLevelStars(i, 3); };
        // The thresholds for each counter are listed in ascending order. Setting a counter to one
        // below a tier's count therefore stays above the earlier tier, which is already awarded.
        // The stars setter gives three stars to each of the first n levels.
        var rules = new (Action<int> set, int at, ACHIEVEMENTS.eID id)[]
        {
            (kills, 1, ACHIEVEMENTS.eID.First_Blood), (kills, 10, ACHIEVEMENTS.eID.Fists_Of_Fury), (kills, 100, ACHIEVEMENTS.eID.The_Veteran), (kills, 250, ACHIEVEMENTS.eID.The_Conqueror),
            (deaths, 1, ACHIEVEMENTS.eID.Live_Fast_Die_Young), (deaths, 10, ACHIEVEMENTS.eID.Live_Die_Repeat), (deaths, 1000, ACHIEVEMENTS.eID.Never_Give_Up),
            (doubler, 1, ACHIEVEMENTS.eID.Lets_make_some_money), (doubler, 10, ACHIEVEMENTS.eID.I_love_to_make_money), (doubler, 100, ACHIEVEMENTS.eID.Money_Bags),
            (stars, 10, ACHIEVEMENTS.eID.You_got_some_skills), (stars, 20, ACHIEVEMENTS.eID.You_got_the_Mad_Skills), (stars, 50, ACHIEVEMENTS.eID.Legend), (stars, 100, ACHIEVEMENTS.eID.You_are_just_Showing_Off),
            (used, 5, ACHIEVEMENTS.eID.Magicians_Apprentice), (used, 10, ACHIEVEMENTS.eID.Feel_the_Power), (used, 100, ACHIEVEMENTS.eID.Tremble_before_me),
            (coins, 100000, ACHIEVEMENTS.eID.Life_Savings), (coins, 1000000, ACHIEVEMENTS.eID.Who_wants_to_be_a_Millionaire),
            (drinks, 1, ACHIEVEMENTS.eID.Thirst_Quench), (drinks, 10, ACHIEVEMENTS.eID.Thirst_Quench_and_Stagger),
            (meat, 1, ACHIEVEMENTS.eID.Meaty_Treat), (meat, 10, ACHIEVEMENTS.eID.You_dont_make_friend_with_Salad), (meat, 20, ACHIEVEMENTS.eID.Carnivore),
        };
        // For each rule, a count one short must not award. At the count, AwardAchievements is
        // called twice, so a repeated award would show up as an extra event in the total checked
        // after the loop.
        foreach (var (set, at, id) in rules)
        {
            set(at - 1);
            TELROZOAchievements.AwardAchievements();
            Assert.False(Inventory.HasAchievement(id), id + " before its count");
            set(at);
            TELROZOAchievements.AwardAchievements();
            TELROZOAchievements.AwardAchievements();
            Assert.True(Inventory.HasAchievement(id), id + " at its count");
        }
        Assert.Equal(rules.Length, AchievementEvents());

        TELROZOAchievements.ChainReaction(9);
        TELROZOAchievements.ChainReaction(25);
        // Chain 9 awards nothing, and chain 25 gives EPIC alone without the lower tiers.
        Assert.Equal((false, false, true), (Inventory.HasAchievement(ACHIEVEMENTS.eID.You_are_GREAT), Inventory.HasAchievement(ACHIEVEMENTS.eID.You_are_AWESOME), Inventory.HasAchievement(ACHIEVEMENTS.eID.You_are_EPIC)));
        TELROZOAchievements.ChainReaction(15);
        TELROZOAchievements.ChainReaction(19);
        // Across the four chains, exactly two more events are recorded than the number of rules.
        Assert.Equal(rules.Length + 2, AchievementEvents());
    }

    [Fact]
    public void RewardedVideoMutesTheGameAndAnswersItAndAdsFollowTheRemoveAdsEntitlement()
    {
        Host.Start();
        EngineHost.Step();
        Assert.True(TELROZOSuperSonic.videos_available);
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        EngineHost.Step();
        int displayed = 0, closed = 0;
        TELROZOEvents.Instance.onAdDisplayed += () => displayed++;
        TELROZOEvents.Instance.onAdClosed += () => closed++;
        IronSource.Agent.showRewardedVideo();
        // Showing the video mutes the listener and raises the displayed and closed events once
        // each before the call returns. Volume then returns to 1 within 120 frames.
        Assert.Equal((0f, 1, 1), (AudioListener.volume, displayed, closed));
        Assert.True(RunUntil(() => AudioListener.volume == 1f, 120));

        // One unlocked stage is set before Start, so the map with its weapons button can be
        // opened.
        Inventory.StagesUnlocked = 1;
        PointerInput.Click(GameObject.Find("ButtonStart"));
        Assert.True(RunUntil(() => Object.FindObjectOfType<WMap>() != null));
        var weapons = Object.FindObjectOfType<WMap>().button_weapons.gameObject;
        foreach (bool removed in new[] { false, true })
        {
            // Shown is cleared on each pass, so each pass sees only the ads from its own click.
            // Without the entitlement, the weapons click shows the map interstitial and then the
            // X2Coin reward, and ShowRewardsVideox2 returns true. With it, nothing is shown and
            // the call returns false.
            AdUtils.TestOwnsRemoveAds = removed;
            AdUtils.Shown.Clear();
            PointerInput.Click(weapons);
            Assert.Equal(!removed, TELROZOSuperSonic.ShowRewardsVideox2(AdUtils.AdType.X2Coin.ToString()));
            Assert.Equal(removed ? new string[0] : new[] { "interstitial:_1_WorldMap", "reward:X2Coin" }, AdUtils.Shown);
        }
    }

    [Fact]
    public void MenuScreensReachAnalytics()
    {
        EngineHost.LoadScene("_1_WorldMap");
        EngineHost.Step();
        PointerInput.Click(GameObject.Find("ButtonOptions"));
        // Only LogScreen calls are kept, in order: the title screen logged on load, then Settings
        // from the options click.
        Assert.Equal(new object[] { "Title", "Settings" }, TELROZOGoogleAnalithics.Calls.Where(c => c.method == "LogScreen").Select(c => c.args[0]));
    }

    [Fact]
    public void MenuMusicPlaysAtTheSavedVolumeAndStartPlaysItsSheetClipWhileTheMusicFades()
    {
        // The volumes are saved before the map loads, so the audio manager must pick them up from
        // the save rather than from defaults.
        Inventory.BGVolume = 0.4f;
        Inventory.SFXVolume = 0.5f;
        Inventory.SaveInventory();
        EngineHost.LoadScene("_1_WorldMap");
        EngineHost.Step();
        var ambient = TELROZOAudioManager.Instance.GetComponents<TELROZOAudio>().First(a => a.channel == eTELROZOAudioChannels.Ambient);
        Assert.Equal(("background_tune", 0.4f), (ambient.source.clip.name, TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient)));
        PointerInput.Click(GameObject.Find("ButtonStart"));
        // The Start click plays its clip on source 0 at the saved SFX volume, while the ambient
        // channel fades to 0 within 40 frames.
        var fx = TELROZOAudioLoader.Instance.audio[0];
        Assert.Equal(("go_to_map", 0.5f), (fx.clip.name, fx.volume));
        Assert.True(RunUntil(() => TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient) == 0f, 40));
        Assert.True(RunUntil(() => EngineHost.MoviesPlayed.Contains("Intro_Small.mp4")));
    }

    [Fact]
    public void SheetRowsPlayByTheirLoopAndRepeatAndTheListenerFadesOutAndBack()
    {
        EngineHost.LoadScene("_1_WorldMap");
        var loader = TELROZOAudioLoader.Instance;
        EngineHost.Step();
        // Play takes a sheet row id and a source index. The unknown id must leave source 3 without
        // a clip rather than fail.
        loader.Play("FIRETILEINFECTION", 1);
        loader.Play("XPCOUNTER", 2);
        loader.Play("NO_SUCH_CLIP", 3);
        Assert.Equal(("fire_burning", true, 0.6f), (loader.audio[1].clip.name, loader.audio[1].loop, loader.audio[1].volume));
        Assert.Equal(("xp_counter", 0.7f), (loader.audio[2].clip.name, loader.audio[2].volume));
        Assert.Null(loader.audio[3].clip);
        // StopPlaying clears both the clip and the loop flag of the source.
        loader.StopPlaying(2);
        Assert.Equal((null, false), (loader.audio[2].clip, loader.audio[2].loop));

        int faded = 0;
        TELROZOEvents.Instance.onAudioFadedOut += () => faded++;
        // The fade-out event adds 1 and the fade-in event adds 10. A total of 1 therefore means
        // only the fade out has fired, and 11 means each fade has fired exactly once.
        TELROZOEvents.Instance.onAudioFadedIn += () => faded += 10;
        TELROZOAudioLoader.FadeAudio(3f, true);
        Assert.True(RunUntil(() => faded == 1, 25));
        Assert.Equal(0f, AudioListener.volume);
        TELROZOAudioLoader.FadeAudio(3f, false);
        Assert.True(RunUntil(() => faded == 11, 25));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void TileEditorKeysSetKindsAndItsExportLoadsBackAsTheSameBoard()
    {
        // Tile kinds and level 0's layout are shared static data that the editor changes; they are
        // saved here and restored in the finally block.
        var kinds = DB.TILES.ToArray().Select(t => t.TileType).ToArray();
        var layout = DB.LEVEL_DATA[0].Tiles;
        try
        {
            EngineHost.LoadScene("TileEditor");
            EngineHost.Step();
            var editor = Object.FindObjectOfType<GKSTileEditorManager>();
            var grid = GKSTileEditorManager.grid;
            Assert.All(grid.Cast<GKSTileEditor>(), t => Assert.Contains(t.tile_type, editor.normal_tiles));
            // Holds the key, steps one frame so the editor can read it, clicks the tile in row 0
            // of the given column the given number of times, then releases the key.
            void Click(int col, KeyCode key, int times = 1)
            {
                Input.SetKey(key, true);
                EngineHost.Step();
                for (int i = 0; i < times; i++) EngineHost.SendMouse(grid[col, 0].gameObject, "OnMouseDown");
                Input.SetKey(key, false);
            }
            // A plain click moves a tile to the next of the six normal kinds, so the expected
            // first cell is normal_tiles[(first + 1) % 6]. For example, index 5 wraps to 0.
            int first = Array.IndexOf(editor.normal_tiles, grid[0, 0].tile_type);
            Click(0, KeyCode.None);
            Click(1, KeyCode.LeftShift);
            Click(2, KeyCode.LeftShift, 3);
            Click(3, KeyCode.LeftControl);
            Click(4, KeyCode.C);
            Click(5, KeyCode.Z);
            Click(6, KeyCode.Z, 2);
            editor.Export();
            // Each tile exports as a pair of cells, its kind ID and a second value. The Z clicks
            // keep the tile's kind and change only the second cell, to P1 after one click and I3
            // after two.
            string[] row0 = { editor.normal_tiles[(first + 1) % 6].ID, "0", "SOLID", "0", "HEART", "S2", "AREA_BLAST", "0", "NUKE", "0", grid[5, 0].tile_type.ID, "P1", grid[6, 0].tile_type.ID, "I3" };
            string exported = UniPasteBoard.GetClipBoardString();
            var lines = exported.Split('\n');
            Assert.Equal(8, lines.Length);
            Assert.Equal(string.Join("\t", row0), lines[0]);

            // The export is split on tabs and newlines, with empty cells dropped, and becomes
            // level 0's tile list.
            DB.LEVEL_DATA[0].Tiles = exported.Split('\t', '\n').Where(c => c != "").ToArray();
            editor.FillRandomGrid();
            // The slider is moved to 1 and back to 0 because setting a Unity slider to its current
            // value raises no change event; the round trip makes the editor react to level index
            // 0.
            editor.levelSlider.value = 1;
            editor.levelSlider.value = 0;
            Assert.Equal("Level Num 1", editor.levelText.text);
            editor.LoadLevel();
            editor.Export();
            // Loading the exported layout over a random grid and exporting again must give the
            // same text, character for character.
            Assert.Equal(exported, UniPasteBoard.GetClipBoardString());
        }
        finally
        {
            DB.LEVEL_DATA[0].Tiles = layout;
            for (int i = 0; i < kinds.Length; i++) DB.TILES[i].TileType = kinds[i];
        }
    }

    [Fact]
    public void TileEditorControlAndCClicksLeaveTheKindOfTheTileTheyReplace()
    {
        var kinds = DB.TILES.ToArray().Select(t => t.TileType).ToArray();
        try
        {
            EngineHost.LoadScene("TileEditor");
            EngineHost.Step();
            var grid = GKSTileEditorManager.grid;
            // The tile objects are kept from before the clicks, so their kinds can be checked
            // after they are replaced.
            var replaced = new[] { grid[0, 0].tile_type, grid[1, 0].tile_type };
            foreach (var (col, key) in new[] { (0, KeyCode.LeftControl), (1, KeyCode.C) })
            {
                Input.SetKey(key, true);
                EngineHost.Step();
                EngineHost.SendMouse(grid[col, 0].gameObject, "OnMouseDown");
                Input.SetKey(key, false);
            }
            Assert.Equal((DB.TILES.AREA_BLAST, DB.TILES.NUKE), (grid[0, 0].tile_type, grid[1, 0].tile_type));
            // The kinds of the replaced tiles stay NORMAL; this is why the DB kinds are restored
            // in the finally block.
            Assert.All(replaced, t => Assert.Equal(DBTypes.TILES.eTileType.NORMAL, t.TileType));
        }
        finally
        {
            for (int i = 0; i < kinds.Length; i++) DB.TILES[i].TileType = kinds[i];
        }
    }

    [Fact]
    public void SortingLayerDebugRunsItsKeysAndWindowWithoutError()
    {
        EngineHost.LoadScene("SortingLayers");
        EngineHost.Step();
        var test = Object.FindObjectOfType<TestSortingLayersOnGaf>();
        var layers = Object.FindObjectOfType<ShowSortingLayers>();
        // SetClip is called with every GAF clip under the component, including inactive ones,
        // before any key is pressed.
        foreach (var clip in layers.GetComponentsInChildren<GAF.Core.GAFMovieClip>(true)) layers.SetClip(clip);
        var enemy = test.enemy_character.GetComponent<Renderer>();
        var effects = test.effects.transform;
        Assert.Equal(("GAF", true), (enemy.sortingLayerName, effects.GetChild(0).gameObject.activeSelf));
        PressKey(KeyCode.L); EngineHost.Step();
        PressKey(KeyCode.S); EngineHost.Step();
        PressKey(KeyCode.E); EngineHost.Step();
        // After the three keys, the enemy renderer is on GafOverlay, the enemy is scaled to 1.2,
        // and the active effect has switched from child 0 to child 1.
        Assert.Equal(("GafOverlay", 1.2f, false, true), (enemy.sortingLayerName, test.enemy_character.transform.localScale.x, effects.GetChild(0).gameObject.activeSelf, effects.GetChild(1).gameObject.activeSelf));
        PressKey(KeyCode.T); EngineHost.Step();
        Assert.True(RunUntil(() => EngineHost.Logs.Any(l => l.StartsWith("Warning: Triggered event running on frame")), 120));
        PressKey(KeyCode.R); EngineHost.Step();
        // The log is cleared after R, so the next 120 frames must produce no triggered-event
        // warning and no error.
        EngineHost.Logs.Clear();
        EngineHost.Run(120);
        Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("Warning: Triggered"));
        Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("Error"));
    }

    /// <summary>
    /// Builds a 24-byte PNG header. The 16-character string fills bytes 0 to 15, and the loop
    /// writes the width and height big-endian into bytes 16–19 and 20–23. For w = 300 (0x012C),
    /// b[18] = 1 and b[19] = 44, and bytes 16 and 17 are 0.
    /// </summary>
    static byte[] Png(int w, int h)
    {
        var b = new byte[24];
        "\u0089PNG\r\n\u001a\n\0\0\0\rIHDR".Select((c, i) => b[i] = (byte)c).ToArray();
        // On pass i, the width's byte i goes to b[19 - i] and the height's byte i to b[23 - i], so
        // the lowest byte lands last.
        for (int i = 0; i < 4; i++) (b[19 - i], b[23 - i]) = ((byte)(w >> 8 * i), (byte)(h >> 8 * i));
        return b;
    }

    [Fact]
    public void DisplayFitsTheCamerasToTheScreenAndImagesAreDecodedFromTheirBytes()
    {
        var (width, height, provider) = (Screen.width, Screen.height, EngineHost.ResourceProvider);
        // Every GafTextures path is answered with a 300×200 PNG header, and all other paths go to
        // the previous provider.
        EngineHost.ResourceProvider = (path, type) => path.StartsWith("GafTextures/") ? new TextAsset(Png(300, 200)) : provider(path, type);
        try
        {
            // the map's UI camera and its picture, the battle's game camera and background, on each screen
            Sprite picture = null;
            // Each screen gives the map UI camera's field of view, and a flag for whether the
            // battle uses the tall camera size and background scale.
            foreach (var (w, h, fov, tall) in new[] { (1080, 1920, 70f, false), (640, 960, 64f, false), (1125, 2436, 60f, true) })
            {
                (Screen.width, Screen.height) = (w, h);
                OpenWorldMap(0, false);
                var sprite = Find<TinyImage>().target_image.sprite;
                Assert.Equal((fov, 300f, 200f), (GameObject.Find("UICamera").GetComponent<Camera>().fieldOfView, sprite.rect.width, sprite.rect.height));
                // The first pass stores the sprite, and later passes must get the same object, so
                // the decoded picture is reused across screen sizes and map reloads.
                Assert.Same(picture ??= sprite, sprite);
                LoadLevel(0);
                Assert.True(RunUntil(() => SceneIs("_3_GameScene")));
                var level = Find<GAME.SOLDEZATATE>();
                Assert.Equal((tall ? 725f : 5f, tall ? 1.5f : 1f), (level.gameCamera.orthographicSize, level.background_canvas.transform.localScale.x));
            }

            TELROZOParalaxController paralax = null;
            EngineHost.Build(() =>
            {
                Host.Make<TELROZOEvents>("Events");
                new GameObject("GAFFloor");
                paralax = Host.Make<TELROZOParalaxController>("Background");
                // Each layer's bytes field holds a name that the provider answers with the fake
                // header. Its texture must therefore be 300 wide, the width written into that
                // header, and use Repeat wrapping for scrolling.
                paralax.layers = new[] { "sky", "floor" }.Select(n => new ParalaxLayer { bytes = n, speed = 0.25f, img = Host.Make<UnityEngine.UI.RawImage>(n, paralax.transform) }).ToArray();
            });
            Assert.All(paralax.layers, l => Assert.Equal((300, TextureWrapMode.Repeat), (l.img.texture.width, l.img.texture.wrapMode)));
            EngineHost.Step();
            // After one step, the floor layer's image has been moved under the GAFFloor object.
            Assert.Equal("GAFFloor", paralax.layers[1].img.transform.parent.name);
            TELROZOEvents.OnRunToWaveCommense();
            EngineHost.Run(30);
            // The run-to-wave event scrolls the sky layer's UV rect and raises amount_moved.
            // OnStopMoving must bring amount_moved back to 0 within 30 frames.
            Assert.True(paralax.layers[0].img.uvRect.x > 0 && TELROZOParalaxController.amount_moved > 0);
            TELROZOEvents.OnStopMoving();
            Assert.True(RunUntil(() => TELROZOParalaxController.amount_moved == 0, 30));
            Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("Error"));
        }
        finally { (Screen.width, Screen.height) = (width, height); }
    }

    [Fact]
    public void ARepeatingClipEndsWhenItsSourcePlaysAnotherAndANewFadeReplacesOneStillRunning()
    {
        EngineHost.LoadScene("_1_WorldMap");
        var loader = TELROZOAudioLoader.Instance;
        EngineHost.Step();
        // The click clip is shortened to 0.05 seconds, so it ends within the frames run below.
        loader.clips.First(c => c.name == "click").length = 0.05f;
        loader.Play("XPCOUNTER", 2);
        EngineHost.Run(3);
        loader.Play("CLICK", 2);
        EngineHost.Run(10);
        // RunUntil is expected to return false: source 2 never plays again after the click,
        // because the counter's repeats stopped when the click replaced it.
        Assert.False(RunUntil(() => loader.audio[2].isPlaying, 30)); // the counter's repeats ended with it

        int faded = 0;
        TELROZOEvents.Instance.onAudioFadedIn += () => faded++;
        TELROZOAudioLoader.FadeAudio(3f, true);
        EngineHost.Run(5);
        // The fade in starts 5 frames into a fade out that has not finished. It must raise the
        // fade-in event exactly once and leave the volume at 1.
        TELROZOAudioLoader.FadeAudio(3f, false);
        Assert.True(RunUntil(() => faded == 1, 60));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void AMapPictureWhoseCachedSpriteWasDestroyedIsDecodedAgain()
    {
        var provider = EngineHost.ResourceProvider;
        EngineHost.ResourceProvider = (path, type) => path.StartsWith("GafTextures/") ? new TextAsset(Png(300, 200)) : provider(path, type);
        OpenWorldMap(0, false);
        // Destroying the sprite leaves the cache holding a destroyed object, so the second open
        // must notice this and decode the bytes again.
        Object.Destroy(Find<TinyImage>().target_image.sprite);
        OpenWorldMap(0, false);
        var sprite = Find<TinyImage>().target_image.sprite;
        Assert.True(sprite != null && sprite.rect.width == 300f);
        // The reopened map must not fall back to a texture lookup by name, which logs a spelling
        // warning.
        Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("Check texture name spelling"));
    }
}

