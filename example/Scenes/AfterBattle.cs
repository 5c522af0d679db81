// After a battle: the game-over (revive) screen, the victory XP and results screens, the level-up
// popup, the guide (Shamus) and the end of the game `_6_PostLast`; with the two parts of a prefab
// asset the engine plays that the game's code relies on here: a button's persistent click listener
// and an animation clip's events.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A button's persistent listener as the prefab asset holds it: a click sends method (with
/// arg when it is not negative) to target; the listener is set up on the live copy.</summary>
public class ClickCall : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    public int arg = -1;

    void Awake() => GetComponent<Button>().onClick.AddListener(() => { if (arg < 0) target.SendMessage(method); else target.SendMessage(method, arg); });

    public static Button On(GameObject go, MonoBehaviour target, string method, int arg = -1)
    {
        var button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        var call = go.AddComponent<ClickCall>();
        call.target = target; call.method = method; call.arg = arg;
        return button;
    }
}

/// <summary>The events of an Animator's clips: when the animator enters state (the default state,
/// "", when it is enabled), message is sent to its object seconds later, as the engine does at a
/// clip's event.</summary>
public class ClipEvents : MonoBehaviour
{
    public Animator animator;
    public string[] states = new string[0];
    public float[] seconds = new float[0];
    public string[] messages = new string[0];
    readonly List<(float due, string message)> due = new List<(float, string)>();
    int seen;
    bool was_enabled;

    public static void On(Animator animator, string state, float seconds, string message)
    {
        var ev = animator.GetComponent<ClipEvents>() ?? animator.gameObject.AddComponent<ClipEvents>();
        ev.animator = animator;
        ev.states = ev.states.Append(state);
        ev.seconds = ev.seconds.Append(seconds);
        ev.messages = ev.messages.Append(message);
    }

    void Update()
    {
        if (animator.enabled && !was_enabled) Enter("");
        was_enabled = animator.enabled;
        while (seen < animator.played.Count) Enter(animator.played[seen++]);
        for (int i = 0; i < due.Count; i++)
            if (due[i].due <= Time.time) { var m = due[i].message; due.RemoveAt(i--); SendMessage(m); }
    }

    void Enter(string state)
    {
        for (int i = 0; i < states.Length; i++)
            if (states[i] == state) due.Add((Time.time + seconds[i], messages[i]));
    }
}

static class ArrayAppend
{
    public static T[] Append<T>(this T[] a, T v) { var n = new T[a.Length + 1]; a.CopyTo(n, 0); n[a.Length] = v; return n; }
}

static class AfterBattle
{
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var g = EngineHost.CreatePrefab(name, parent);
        g.SetActive(active);
        return g;
    }

    [Prefab("Screens/GameOver")]
    static void GameOver(TELROZOLevelGameOver screen)
    {
        screen.Focus = eBackButtonFocus.Background;
        screen.slider = Child(screen.gameObject, "Window").AddComponent<UIPanelSlide>();
        ClickCall.On(Child(screen.gameObject, "GiveUp"), screen, "OnGiveUp");
        ClickCall.On(Child(screen.cash_parent_obj, "ReviveCoins"), screen, "OnCloseGameOverScreenClick");
        ClickCall.On(screen.video_rewards_button.gameObject, screen, "OnCloseGameOverScreenClickVideo");
    }

    [Prefab("Screens/VictoryScreen")]
    static void Victory(VictoryScreen screen)
    {
        screen.Focus = eBackButtonFocus.Background;
        // the animator's clips call back the screen: the opening starts the count, the exit closes it
        screen.victory_animator = screen.gameObject.AddComponent<Animator>();
        ClipEvents.On(screen.victory_animator, "", 1f, "StartTrumpets");
        ClipEvents.On(screen.victory_animator, "VictoryScreenExit", 0.5f, "VictoryScreenCanClose");
        ClickCall.On(screen.skip_button, screen, "OnContinueClicked");
        ClickCall.On(screen.continue_button, screen, "OnContinueClicked");
    }

    [Prefab("Screens/LevelVictory")]
    static void Results(GKSLevelVictory screen)
    {
        screen.Focus = eBackButtonFocus.Background;
        screen.coins_counter_id = "COINCOUNTER";
        screen.stars = new TELROZOStarAward[3];
        for (int i = 0; i < 3; i++)
        {
            var star = Child(screen.gameObject, "Star" + i).AddComponent<TELROZOStarAward>();
            Host.Wire(star);
            star.gameObject.AddComponent<AudioSource>();
            star.victory_screen = screen;
            star.animator = star.gameObject.AddComponent<Animator>();
            star.animator.enabled = false;
            ClipEvents.On(star.animator, "", 0.4f, "OnStarSettled");
            screen.stars[i] = star;
        }
        screen.video_rewards_object.name = "VideoDoubler";
        ClickCall.On(screen.video_rewards_object, screen, "WatchVideo");
        ClickCall.On(screen.star_screen_skip_button.gameObject, screen, "SkipTheEntireThing");
        ClickCall.On(screen.continue_button, screen, "OnCloseGameOverScreenClick");
        screen.rewards_banner_object.AddComponent<Animator>();
        foreach (var hidden in new[] { screen.continue_button, screen.video_rewards_object, screen.screen_progress, screen.loot_gold_obj, screen.moves_left_obj, screen.rewards_banner_object })
            hidden.SetActive(false);
    }

    [Prefab("Prefabs/LevelUpScreen")]
    static void LevelUp(PopupLevelup popup)
    {
        Child(popup.gameObject, "HeroView");
        popup.levelup_animator = popup.gameObject.AddComponent<Animator>();
        ClipEvents.On(popup.levelup_animator, "", 0.5f, "OnWindowLoaded");
        popup.stat_buttons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            popup.stat_buttons[i] = ClickCall.On(Child(popup.gameObject, "Stat" + i), popup, "SelectStat", i);
            popup.stat_buttons[i].interactable = false;
        }
    }

    [Prefab("Prefabs/ShamusGlobal")]
    static void Guide(GKSShamusDialogue guide)
    {
        guide.arrow.gameObject.AddComponent<Image>();
        ClickCall.On(guide.full_screen_advance_obj, guide, "OnAdvanceClicked");
    }

    [Part("_6_PostLast")]
    static Component[] PostLast()
    {
        var events = Host.Make<TELROZOEvents>("TELROZOEvents");
        var end = Host.Make<GKSEndOfGame>("EndOfGame");
        ClickCall.On(new GameObject("MainMenu"), end, "LoadMainMenu").transform.SetParent(end.transform, false);
        return new Component[] { events, end };
    }
}
