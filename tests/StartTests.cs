using System;
using DBTypes;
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
        DTranslation.language = DTranslation.eLanguage.ar;
        Assert.Equal(DB.COPY["home_start"].en, DB.COPY["home_start"].copy);
        Assert.Null(DB.COPY["no_such_copy"]);
    }
}
