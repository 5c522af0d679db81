/*
 * Checks the boot sequence, the loading screen's dialogue rule and the translation tables through
 * the test engine host. The splash test compares the frames needed to reach the map on a fresh
 * save with those on a second start. The loading test walks through level and timing cases in
 * order. The translation tests switch Inventory.Language, apply it with SetLanguage, and read the
 * text the shop, level start and Localise labels end up showing.
 */
using System;
using System.Linq;
using DBTypes;
using TMPro;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashFadesOutOnAFreshSaveThenGoesStraightToTheMapOnTheNext()
    {
        Host.Start();
        var boot = UnityEngine.Object.FindObjectOfType<GKSBootstrap>();
        Assert.True(RunUntil(() => boot.company_logo.color.a >= 1));
        Assert.True(RunUntil(() => boot.loadingText.activeSelf));
        Assert.False(Inventory.FirstIntroMessage);
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        Assert.Equal(Color.black, boot.panel.color);
        // The frame count on the fresh run is the baseline; after the restart, reaching the map
        // must take fewer than a third of those frames.
        int fresh = Time.frameCount;

        Restart();
        Assert.False(Inventory.FirstIntroMessage);
        Host.Start();
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        Assert.True(Time.frameCount < fresh / 3);
    }

    [Fact]
    public void LoadingScreenGivesTheDialogueOnlyForANewLevelOrAfterTheTimeout()
    {
        Inventory.LoadInventory();
        // Each case gives the level, how many seconds ago it was last played, and whether the
        // dialogue shows. Only cases with zero seconds reset last_level_played to -1, so the
        // 10-second and 1e6-second cases depend on the value left by the earlier passes.
        foreach (var (level, ago, shows) in new[] { (1, 0.0, true), (1, 10.0, false), (1, 1e6, true), (2, 0.0, true) })
        {
            TELROZOLevel.selected_map = level;
            TELROZOLevel.ParseLevel();
            TELROZOLevel.LastTimePlayed = DateTime.Now.AddSeconds(-ago);
            if (ago == 0) TELROZOLevel.last_level_played = -1;
            TELROZOLevelLoader.level_to_load = eTELROZOLevelNames._6_PostLast;
            EngineHost.LoadScene("_2_LoadScene");
            EngineHost.Step();
            Assert.Equal(shows, TELROZOLevel.show_dialogue);
            // The loading scene swaps the requested target back to the world map in the static
            // field while still loading _6_PostLast.
            Assert.Equal(eTELROZOLevelNames._1_WorldMap, TELROZOLevelLoader.level_to_load);
            Assert.True(RunUntil(() => SceneIs("_6_PostLast") || EngineHost.ScenesLoaded.Contains("_6_PostLast")));
        }
    }
}

public class TranslationTests : GameTest
{
    [Fact]
    public void CopyFollowsTheLanguageAndAnUnknownIdIsNull()
    {
        Inventory.Language = (int)DTranslation.eLanguage.es;
        DTranslation.SetLanguage();
        Assert.Equal("Iniciar", DB.COPY["home_start"].copy);
        // The language field is set directly to ar without calling SetLanguage; copy must then
        // fall back to the English text.
        DTranslation.language = DTranslation.eLanguage.ar;
        Assert.Equal(DB.COPY["home_start"].en, DB.COPY["home_start"].copy);
        Assert.Null(DB.COPY["no_such_copy"]);
    }

    // the level start's gem goal and the magic shop's spell name, in the language the save holds
    [Theory]
    [InlineData(DTranslation.eLanguage.fr, "Collecter 3 Pierres Précieuses", "Pluie acide")]
    [InlineData(DTranslation.eLanguage.pt_PT, "Recolher 3 Jóias", "Chuva Ácida")]
    public void LevelStartGoalAndMagicShopSpellReadInTheSavedLanguage(DTranslation.eLanguage language, string goal, string spell)
    {
        Inventory.LoadInventory();
        // ACIDRAIN is added to the save, so the magic shop lists it and its name can be read.
        Inventory.Add("Powerups", 1, "ACIDRAIN");
        Inventory.Language = (int)language;
        DTranslation.SetLanguage();
        OpenWorldMap(3, false);
        Click(GameObject.Find("Level_1"));
        var start = Find<GKSSLevelStart>();
        // The goal text is read only once the parchment has finished sliding in and reached the
        // Stay state.
        Assert.True(RunUntil(() => start.parchment_animator.CurrentState == UIPanelSlide.eSlideState.Stay));
        Assert.Equal(goal, start.goals_parent.GetComponentInChildren<GoalPreview>().goal_text.text);
        Click(start, "ToBattle");
        SSPowerupSelect item = null;
        // The shop items are searched on each frame until one shows ACIDRAIN; the null-conditional
        // check skips items that have no powerup.
        Assert.True(RunUntil(() => (item = UnityEngine.Object.FindObjectsOfType<SSPowerupSelect>().FirstOrDefault(s => s.powerup?.ID == "ACIDRAIN")) != null));
        Assert.Equal(spell, item.powerup_name.text);
    }

    // labels that Localise fills: pause's resume, the continue prompt, the language menu, the revive offer, a spell's text
    [Fact]
    public void LocalisedLabelsSayWhatTheirButtonsDoInEachLanguage()
    {
        var cases = new[] {
            ("ja", "game_paused_resume", "再開"), ("it", "game_paused_resume", "Riprendi"), ("pt_PT", "game_paused_resume", "Continuar"),
            ("zh_CN", "game_paused_resume", "继续"), ("zh_TW", "game_paused_resume", "繼續"), ("fr", "game_click_to_continue", "TOUCHER POUR CONTINUER"),
            ("fr", "options_button_chinesesimplified", "Chinois Simplifié"), ("fr", "options_button_chinesetraditional", "Chinois Traditionnel"),
            ("it", "options_button_chinesesimplified", "Cinese semplificato"), ("it", "options_button_chinesetraditional", "Cinese Tradizionale"),
            ("fr", "revive_25", "Retrouver 50% de Santé"), ("fr", "revive_50", "Retrouver toute sa Santé"),
            ("zh_CN", "HALFDAMAGE", "敌人攻击减半 {0} 回合"), ("zh_TW", "HALFDAMAGE", "敵人攻擊減半 {0} 回合") };
        // All the labels are compared as one array, so a failure shows every language's text at
        // once. Each label is built on a new object, so one case's text cannot carry into the
        // next.
        Assert.Equal(cases.Select(c => c.Item3), cases.Select(c =>
        {
            Inventory.Language = (int)Enum.Parse<DTranslation.eLanguage>(c.Item1);
            DTranslation.SetLanguage();
            var label = new GameObject(c.Item2).AddComponent<TextMeshProUGUI>().gameObject.AddComponent<Localise>();
            label.id = c.Item2;
            label.SetText();
            return label.GetComponent<TextMeshProUGUI>().text;
        }).ToArray());
    }
}
