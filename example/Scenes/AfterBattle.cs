// After a battle: the game-over (revive) screen, the victory XP and results screens, the level-up
// popup, the guide (Shamus) and the end of the game `_6_PostLast`.
using UnityEngine;
using UnityEngine.UI;

static class AfterBattle
{
    [Prefab("Screens/GameOver")]
    static void GameOver(TELROZOLevelGameOver screen)
    {
        screen.Focus = eBackButtonFocus.Background;
        screen.slider = Host.Child("Window", screen.transform).AddComponent<UIPanelSlide>();
        PersistentCall.On(Host.Child("GiveUp", screen.transform), screen, "OnGiveUp");
        // ReviveCoins is looked up under cash_parent_obj, not under the screen's root as GiveUp
        // is.
        PersistentCall.On(Host.Child("ReviveCoins", screen.cash_parent_obj.transform), screen, "OnCloseGameOverScreenClick");
        PersistentCall.On(screen.video_rewards_button.gameObject, screen, "OnCloseGameOverScreenClickVideo");
    }

    [Prefab("Screens/VictoryScreen")]
    static void Victory(VictoryScreen screen)
    {
        screen.Focus = eBackButtonFocus.Background;
        // the animator's clips call back the screen: the opening starts the count, the exit closes it
        screen.victory_animator = screen.gameObject.AddComponent<Animator>();
        ClipEvents.On(screen.victory_animator, "", 1f, "StartTrumpets");
        ClipEvents.On(screen.victory_animator, "VictoryScreenExit", 0.5f, "VictoryScreenCanClose");
        // Skip and continue both call OnContinueClicked, so skipping and finishing leave the
        // screen by the same handler.
        PersistentCall.On(screen.skip_button, screen, "OnContinueClicked");
        PersistentCall.On(screen.continue_button, screen, "OnContinueClicked");
    }

    [Prefab("Screens/LevelVictory")]
    static void Results(GKSLevelVictory screen)
    {
        screen.Focus = eBackButtonFocus.Background;
        // Same string as the COINCOUNTER sound ID in SheetAUDIO, whose string lookup is
        // case-sensitive and gives null for anything else.
        screen.coins_counter_id = "COINCOUNTER";
        // The array length and the loop bound are both 3 and have to change together. The index
        // also names the children "Star0" to "Star2".
        screen.stars = new TELROZOStarAward[3];
        for (int i = 0; i < 3; i++)
        {
            var star = Host.Make<TELROZOStarAward>("Star" + i, screen.transform);
            star.gameObject.AddComponent<AudioSource>();
            star.victory_screen = screen;
            star.animator = star.gameObject.AddComponent<Animator>();
            // A disabled Animator does not advance, so the star stays still until something
            // enables it.
            star.animator.enabled = false;
            ClipEvents.On(star.animator, "", 0.4f, "OnStarSettled");
            screen.stars[i] = star;
        }
        screen.video_rewards_object.name = "VideoDoubler";
        PersistentCall.On(screen.video_rewards_object, screen, "WatchVideo");
        PersistentCall.On(screen.star_screen_skip_button.gameObject, screen, "SkipTheEntireThing");
        PersistentCall.On(screen.continue_button, screen, "OnCloseGameOverScreenClick");
        screen.rewards_banner_object.AddComponent<Animator>();
        // These are deactivated last, after their listeners and the banner's Animator are
        // attached, so they are already wired when shown.
        foreach (var hidden in new[] { screen.continue_button, screen.video_rewards_object, screen.screen_progress, screen.loot_gold_obj, screen.moves_left_obj, screen.rewards_banner_object })
            hidden.SetActive(false);
    }

    [Prefab("Prefabs/LevelUpScreen")]
    static void LevelUp(PopupLevelup popup)
    {
        Host.Child("HeroView", popup.transform);
        popup.levelup_animator = popup.gameObject.AddComponent<Animator>();
        ClipEvents.On(popup.levelup_animator, "", 0.5f, "OnWindowLoaded");
        popup.stat_buttons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // Each button passes its own index, 0 to 2, to SelectStat. The children are found as
            // "Stat0" to "Stat2", and all three start non-interactable.
            popup.stat_buttons[i] = PersistentCall.On(Host.Child("Stat" + i, popup.transform), popup, "SelectStat", i);
            popup.stat_buttons[i].interactable = false;
        }
    }

    [Prefab("Prefabs/ShamusGlobal")]
    static void Guide(GKSShamusDialogue guide)
    {
        guide.arrow.gameObject.AddComponent<Image>();
        PersistentCall.On(guide.full_screen_advance_obj, guide, "OnAdvanceClicked");
    }

    [Part("_6_PostLast")]
    static Component[] PostLast()
    {
        var events = Host.Hub();
        var end = Host.Make<GKSEndOfGame>("EndOfGame");
        // Passing false keeps the object's local position, rotation and scale rather than its
        // world placement.
        PersistentCall.On(new GameObject("MainMenu"), end, "LoadMainMenu").transform.SetParent(end.transform, false);
        return new Component[] { events, end };
    }
}
