/*
 * These tests drive the world map and language scenes through a stepped host. Each test opens the
 * map with a number of unlocked stages and, optionally, with the map panel instead of the menu
 * showing. It then clicks buttons by name, steps frames and checks the scenes loaded, movies
 * played, back-button focus and saved inventory. Persistence is checked by calling Restart and
 * reading the saved values back.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The `_1_WorldMap` scene (main menu, options, credits, back key, stage select) and the language scene.</summary>
public class WorldMapTests : GameTest
{
    /// <summary>
    /// Each accessor looks its object up again on every use, so it still finds the current objects
    /// after a scene reload.
    /// </summary>
    static Transform Canvas => GameObject.Find("Canvas").transform;
    static MainMenu Menu => Canvas.Find("_0_MenuScene").GetComponent<MainMenu>();
    static WMap Map => Canvas.Find("_1_WorldMap").GetComponent<WMap>();
    /// <summary>
    /// Node(4) finds the object named "Level_4" and returns its map area.
    /// </summary>
    static WMapArea Node(int level) => GameObject.Find("Level_" + level).GetComponent<WMapArea>();

    [Fact]
    public void StartOnAFreshSavePlaysTheIntroThenLoadsTheFirstBattle()
    {
        // Zero unlocked stages stands for a fresh save, so Start goes to the first battle instead
        // of the map.
        OpenWorldMap(0);
        Click(Menu, "ButtonStart");
        Assert.True(RunUntil(() => SceneIs("_3_GameScene")));
        Assert.Equal(new[] { "Intro_Small.mp4" }, EngineHost.MoviesPlayed);
        Assert.Contains("_2_LoadScene", EngineHost.ScenesLoaded);
        // The battle that gets loaded is map 0.
        Assert.Equal(0, TELROZOLevel.selected_map);
    }

    [Fact]
    public void StartWithStagesUnlockedOpensTheMapPanel()
    {
        OpenWorldMap(3);
        // These are kept in locals so the checks before and after Start look at the same two
        // objects.
        var (menu, map) = (Menu, Map);
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(map.gameObject.activeSelf);
        Click(menu, "ButtonStart");
        Assert.True(RunUntil(() => map.gameObject.activeSelf));
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(eBackButtonFocus.Map, BackButtonScanner.current_focus);
        Assert.Empty(EngineHost.MoviesPlayed);
        // Only the world map itself was loaded, which shows the map opens in place without a scene
        // change.
        Assert.Equal(new[] { "_1_WorldMap" }, EngineHost.ScenesLoaded);
    }

    [Fact]
    public void CreditsCloseOnAClickOrTheBackKeyAndGiveFocusBackToTheMenu()
    {
        OpenWorldMap(0);
        // The loop makes two passes. The first closes the credits by clicking them and the second
        // uses the back event, so the second pass also shows the credits open again after a close.
        foreach (var byClick in new[] { true, false })
        {
            Click(Menu, "ButtonCredits");
            EngineHost.Step();
            var credits = Object.FindObjectOfType<GSKCreditsScreen>();
            // The credits screen is built two levels under the Canvas.
            Assert.Equal(Canvas, credits.transform.parent.parent);
            Assert.Equal(eBackButtonFocus.Credits, BackButtonScanner.current_focus);
            if (byClick) PointerInput.Click(credits.gameObject); else TELROZOEvents.OnBackEvent();
            EngineHost.Step();
            // The lookup finds nothing, which shows closing destroys the credits object.
            Assert.Null(Object.FindObjectOfType<GSKCreditsScreen>());
            Assert.Equal(eBackButtonFocus.MainMenu, BackButtonScanner.current_focus);
        }
        // The back event that closes the credits does not also quit the game.
        Assert.False(EngineHost.QuitRequested);
    }

    [Fact]
    public void DeveloperButtonShowsOnlyInDeveloperModeAndOpensTheDatabaseTool()
    {
        OpenWorldMap(0);
        Assert.False(Menu.developerMenu.activeSelf);
        // The scene is reloaded and DeveloperMode is set before the next Step, so the button's
        // visibility is checked on the freshly loaded menu.
        EngineHost.LoadScene("_1_WorldMap");
        Menu.DeveloperMode = true;
        EngineHost.Step();
        Assert.True(Menu.developerMenu.activeSelf);
        Click(Menu.developerMenu);
        Assert.True(RunUntil(() => SceneIs("InGameDBFetching"), 5));
    }

    static TELROZOSettingsWindow OpenOptions()
    {
        // The windows that already exist are noted first, so the one this click opens can be told
        // apart. Single throws unless exactly one new window appeared, and the dimmer test relies
        // on this when it stacks two windows.
        var open = Object.FindObjectsOfType<TELROZOSettingsWindow>();
        Click(Menu, "ButtonOptions");
        EngineHost.Step();
        return Object.FindObjectsOfType<TELROZOSettingsWindow>().Except(open).Single();
    }

    [Fact]
    public void OptionsSlidersSetTheVolumesAndClosingSavesThem()
    {
        OpenWorldMap(0);
        var options = OpenOptions();
        // The music slider starts at the saved background volume.
        Assert.Equal(Inventory.BGVolume, options.music_vol.value);
        Assert.Equal(eBackButtonFocus.Background, BackButtonScanner.current_focus);
        options.music_vol.value = 0.3f;
        options.sound_effects_vol.value = 0.6f;
        // The music slider drives the Ambient channel. The effects slider drives both Hits and
        // Explosions.
        Assert.Equal(0.3f, TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient));
        Assert.Equal(0.6f, TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Hits));
        Assert.Equal(0.6f, TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Explosions));
        Click(options, "ButtonClose");
        // Unity's bool conversion turns false once the window is destroyed.
        Assert.True(RunUntil(() => !options, 60));
        Assert.Equal(eBackButtonFocus.MainMenu, BackButtonScanner.current_focus);

        Restart();
        // After Restart, reloading the inventory shows the values were written to the save when
        // the window closed.
        Inventory.LoadInventory(true);
        Assert.Equal((0.3f, 0.6f), (Inventory.BGVolume, Inventory.SFXVolume));
    }

    [Fact]
    public void OptionsShowTheAchievementsButtonOnlyWhenSignedInAndReachThePlatform()
    {
        // The test starts signed out, so the first counts are the signed-out ones.
        GooglePlayConnection.Instance.Disconnect();
        OpenWorldMap(0);
        var options = OpenOptions();
        // Only the third button group is counted. Signing in adds one visible button, the
        // achievements one, taking the count from 4 to 5.
        int Shown() => options.button_positions[2].Buttons.Count(b => b.button_obj.gameObject.activeSelf);
        string Login() => options.login_text.GetComponent<TextMeshProUGUI>().text;
        Assert.Equal((4, "Login"), (Shown(), Login()));
        Click(options, "ButtonLoginOut");
        Assert.True(AchievementManager.isReady);
        Assert.Equal((5, "Logout"), (Shown(), Login()));
        Click(options, "ButtonAchievements");
        // Opening achievements here leaves a log line beginning "Achievements:".
        Assert.Contains(EngineHost.Logs, l => l.StartsWith("Achievements:"));
        Click(options, "ButtonLoginOut");
        // Logging out clears both the ready state and the saved auto-login flag.
        Assert.False(AchievementManager.isReady || Inventory.autoLoginGooglePlay);
        Assert.Equal((4, "Login"), (Shown(), Login()));

        // the log-out, saved as the window closes, holds over the next start
        Click(options, "ButtonClose");
        Assert.True(RunUntil(() => !options, 60));
        Restart();
        // A full start runs the normal boot, so the check below shows the cleared auto-login flag
        // was saved.
        Host.Start();
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        EngineHost.Step();
        options = OpenOptions();
        Assert.False(AchievementManager.isReady);
        Assert.Equal((4, "Login"), (Shown(), Login()));
    }

    [Fact]
    public void ChoosingALanguageSavesItAndBackReturnsToTheMenuInThatLanguage()
    {
        OpenWorldMap(0);
        Click(OpenOptions(), "ButtonLanguage");
        Assert.True(RunUntil(() => SceneIs(WorldMapScene.Language), 90));
        EngineHost.Step();
        var screen = Object.FindObjectOfType<TELROZOLanguageScreen>();
        Assert.Equal("Language", screen.title.text);
        PointerInput.Click(GameObject.Find("Language_ru"));
        // Clicking the Russian entry sets language 10, the same value checked against eLanguage.ru
        // after Restart. It also swaps the title's font and text at once.
        Assert.Equal((10, "Russian SDF", "Язык"), (Inventory.Language, screen.title.font.name, screen.title.text));
        TELROZOEvents.OnBackEvent();
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap"), 90));
        EngineHost.Step();
        // The Start label is found by its Localise id, so the check doesn't depend on where it
        // sits in the hierarchy.
        var start = Menu.transform.GetComponentsInChildren<Localise>().First(l => l.id == "home_start").GetComponent<TextMeshProUGUI>();
        Assert.True(Menu.gameObject.activeSelf);
        Assert.Equal(("Старт", "Russian SDF"), (start.text, start.font.name));

        Restart();
        Assert.Equal((int)DTranslation.eLanguage.ru, Inventory.Language);
    }

    [Fact]
    public void BackKeyIsAnsweredOnlyByTheScreenWithFocus()
    {
        // the back key: the menu quits the game (while it shows, its own Update quits on the key too); over it the
        // options window closes alone; the map goes back to the menu
        foreach (var (menu, options) in new[] { (true, false), (true, true), (false, false) })
        {
            // Each pass checks the quit flag, so it is cleared first.
            EngineHost.QuitRequested = false;
            // The tuple gives whether the menu is shown and whether an options window is opened on
            // top of it.
            OpenWorldMap(3, menu);
            var window = options ? OpenOptions() : null;
            PressKey(KeyCode.Escape);
            Assert.Equal(menu, EngineHost.QuitRequested);
            Assert.True(Menu.gameObject.activeSelf);
            Assert.False(Map.gameObject.activeSelf);
            // With options open, Escape only clears the window's "Open" flag and leaves focus on
            // Background.
            if (options) Assert.False(window.animator.GetBool("Open"));
            Assert.Equal(options ? eBackButtonFocus.Background : eBackButtonFocus.MainMenu, BackButtonScanner.current_focus);
        }
    }

    [Fact]
    public void DimmerStaysUpWhileAnyPopupIsOpen()
    {
        OpenWorldMap(0);
        // The dimmer is the modal background image, and its alpha shows whether it is up.
        var dimmer = GameObject.Find("ModalBackground").GetComponent<Image>();
        Assert.True(RunUntil(() => dimmer.color.a == 0, 60));
        var windows = new[] { OpenOptions(), OpenOptions() };
        Assert.True(RunUntil(() => dimmer.color.a == 1, 60));
        // Zip pairs each window with the popup count expected after closing it: 1, then 0.
        foreach (var (w, left) in windows.Zip(new[] { 1, 0 }))
        {
            Click(w, "ButtonClose");
            Assert.True(RunUntil(() => !w, 60));
            Assert.Equal(left, GKSModalBackground.popups_active);
            // While one popup remains, the dimmer must not fade out within the limit, so RunUntil
            // returns false. It fades only when the count reaches 0.
            Assert.Equal(left == 0, RunUntil(() => dimmer.color.a == 0, 60));
        }
    }

    [Fact]
    public void OnlyStagesUpToTheUnlockedOneAreOpenAndALockedOneDoesNothing()
    {
        // Level 2 is the tavern node, and it counts as open whatever the unlock count.
        const int tavern = 2;
        foreach (var stages in new[] { 0, 3, 7 })
        {
            // Level 1 gets stars, so its node shows sprite [2] where the other open stages show
            // sprite [0].
            Inventory.SetLevelStars(1, 2);
            OpenWorldMap(stages, false);
            for (int level = 0; level < DB.LEVEL_DATA.Length; level++)
            {
                var node = Node(level);
                // For example, with 0 stages only levels 0 and 2 are open, and with 3 stages
                // levels 0 to 3 are open.
                bool open = level <= stages || level == tavern;
                Assert.Equal(!open, node.locked_icon.activeSelf);
                Assert.Equal(open && level != tavern && level != 1, node.star_rating_sprite[0].activeSelf);
                Assert.Equal(open && level == tavern, node.tavern_object.activeSelf);
                Assert.Equal(level == 1 && open, node.star_rating_sprite[2].activeSelf);
                // The flag animation marks only the newest unlocked stage, and only when that
                // stage shows sprite [0].
                Assert.Equal(level == stages && level != 1, node.flag_animator.enabled && node.star_rating_sprite[0].activeSelf);
                // The tavern shows its open graphic only once progress has reached it. With 0
                // stages it counts as open but the graphic stays off.
                if (level == tavern) Assert.Equal(open && level <= stages, node.GetComponentInChildren<WMapTavern>().open_graphic.activeSelf);
                if (open) continue;
                // Clicking a locked node must leave the selection at 0 and the focus on the map.
                Click(node.gameObject);
                EngineHost.Step();
                Assert.Equal((0, eBackButtonFocus.Map), (TELROZOLevel.selected_map, BackButtonScanner.current_focus));
            }
            // When progress is short of the tavern, clicking it keeps the map up and selects
            // nothing.
            if (stages < tavern)
            {
                PointerInput.Click(Node(tavern).GetComponentInChildren<WMapTavern>().gameObject);
                Assert.True(Map.gameObject.activeSelf);
                Assert.Equal(0, TELROZOLevel.selected_map);
            }
        }
    }

    [Fact]
    public void AnOpenStageSelectsTheLevelAndShowsTheLevelStartPopup()
    {
        OpenWorldMap(5, false);
        Click(Node(4).gameObject);
        EngineHost.Run(30);
        var popup = Object.FindObjectOfType<GKSSLevelStart>();
        // Node 4 selects map 4, and the level info follows the selection.
        Assert.Equal((4, 4), (TELROZOLevel.selected_map, TELROZOLevel.CurrentLevelInfo.ID));
        Assert.Equal(eTELROZOLevelNames._3_GameScene, TELROZOLevelLoader.level_to_load);
        Assert.Equal(eBackButtonFocus.LevelStart, BackButtonScanner.current_focus);
        Assert.Equal(UIPanelSlide.eSlideState.Stay, popup.parchment_animator.CurrentState);
        // The title is formatted with 5 for level 4, so the displayed number is the level index
        // plus one.
        Assert.Equal(string.Format(DB.COPY.level_start_title.copy, 5), popup.title_text.text);
        Assert.Equal(new[] { "Collect 15", "Defeat max 2" }, popup.goals_parent.GetComponentsInChildren<GoalPreview>().Select(g => g.goal_text.text));
    }

    [Fact]
    public void ATavernNodeOpensTheTavern()
    {
        OpenWorldMap(5, false);
        PointerInput.Click(Node(2).GetComponentInChildren<WMapTavern>().gameObject);
        EngineHost.Run(30);
        // Clicking the tavern selects its map, opens the tavern and queues the game scene.
        Assert.Equal(2, TELROZOLevel.selected_map);
        Assert.True(Object.FindObjectOfType<GKSTavern>().isActiveAndEnabled);
        Assert.Equal(eTELROZOLevelNames._3_GameScene, TELROZOLevelLoader.level_to_load);
    }

    [Fact]
    public void TheMapKeepsItsScrollPosition()
    {
        OpenWorldMap(5, false);
        // A fresh map starts at the bottom of its scroll range.
        Assert.Equal(0f, Map.scroll_rect.verticalNormalizedPosition);
        Map.scroll_rect.verticalNormalizedPosition = 0.25f;
        // Leaving for the load scene is the point at which the scroll position is stored.
        EngineHost.LoadScene("_2_LoadScene");

        Restart();
        OpenWorldMap(5, false);
        Assert.Equal(0.25f, Map.scroll_rect.verticalNormalizedPosition);
        // The stored value is in content units. For example, 0.25 times the content height.
        Assert.Equal(0.25f * Map.map_content.sizeDelta.y, WMap.scroll_pos_y);
    }

    [Fact]
    public void TheIntroMovieFromTheOptionsGivesTheSoundBackAtFullVolume()
    {
        OpenWorldMap(0);
        var options = OpenOptions();
        options.music_vol.value = 0.3f;
        Click(options, "ButtonIntroMovie");
        // The movie is started from options after the music was lowered to 0.3.
        Assert.True(RunUntil(() => EngineHost.MoviesPlayed.Contains("Intro_Small.mp4"), 120));
        EngineHost.Run(120);
        // After the movie the listener is back at 1, while the Ambient channel keeps the 0.3 set
        // in options.
        Assert.Equal((1f, 0.3f), (AudioListener.volume, TELROZOAudioManager.GetVolume(eTELROZOAudioChannels.Ambient)));
    }

    [Fact]
    public void ANodePastTheStageTableStaysLockedWhenTheMapRefreshes()
    {
        OpenWorldMap(3, false);
        var node = Node(5);
        // The node is given a level one past the last entry of the stage table.
        node.level = DB.LEVEL_DATA.Length;
        Call(node, "Awake"); // as the scene makes such a node
        // The scene-select event makes the map refresh its nodes. The node must stay locked and
        // ignore clicks.
        TELROZOEvents.OnSelectScene(eTELROZOLevelNames._1_WorldMap);
        Assert.True(node.locked_icon.activeSelf);
        Click(node.gameObject);
        EngineHost.Step();
        Assert.Equal(eBackButtonFocus.Map, BackButtonScanner.current_focus);
    }
}
