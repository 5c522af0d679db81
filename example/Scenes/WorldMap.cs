// The `_1_WorldMap` scene (hub, modal dimmer, main menu, credits, map with its stage nodes), the options
// window prefab and the language scene: the objects the game's code looks up in them, blank placeholders.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class WorldMapScene
{
    public const string Language = "LanguageSelect";

    // the scene's event hub, made after every other part: the unload destroys it last, so that the
    // screens' OnDestroy still find it
    [Part("_1_WorldMap", Order = 1)]
    static Component Hub() => Host.Make<TELROZOEvents>("TELROZOEvents");

    [Part("_1_WorldMap")]
    static Component[] WorldMap()
    {
        var camera = Host.Make<Camera>("Main Camera");
        var modal = Host.Make<GKSModalBackground>("ModalBackground");
        modal.gameObject.AddComponent<Image>();
        var audio = Host.Make<TELROZOAudioManager>("AudioManager");
        foreach (eTELROZOAudioChannels ch in Enum.GetValues(typeof(eTELROZOAudioChannels))) Host.Wire(audio.gameObject.AddComponent<TELROZOAudio>().Set("channel", ch));
        var overlay = Host.Make<RectTransform>("OverlayCanvas");
        var canvas = Host.Make<RectTransform>("Canvas");

        // the main menu: Canvas/_0_MenuScene, its buttons on menuObject (child 4 is hidden at start); it starts
        // (and registers for the back key) before the map, so that back on the map does not also reach it
        var menu = Host.Make<MainMenu>(eTELROZOLevelNames._0_MenuScene.ToString(), canvas);
        menu.Focus = eBackButtonFocus.MainMenu;
        menu.gameCamera = camera;
        menu.alt_levl_to_load = eTELROZOLevelNames._1_WorldMap;
        var buttons = menu.menuObject.transform;
        Label("ButtonStart", buttons, "home_start").gameObject.AddComponent<Button>().onClick.AddListener(menu.LoadLevel);
        Label("ButtonOptions", buttons, "options_title").gameObject.AddComponent<Button>().onClick.AddListener(menu.LoadOptionsPanel);
        Button("ButtonCredits", buttons).onClick.AddListener(menu.ShowCredits);
        Child("Logo", buttons);
        Child("Extra", buttons);
        menu.developerMenu.AddComponent<Button>().onClick.AddListener(menu.EnterDeveloperMenu);
        menu.CreditsScreen = Credits();

        // the map: Canvas/_1_WorldMap, its scroll view holding the content and the stage nodes
        var map = Host.Make<WMap>(eTELROZOLevelNames._1_WorldMap.ToString(), canvas);
        map.Focus = eBackButtonFocus.Map;
        map.overlay_canvas = overlay;
        map.map_content.SetParent(map.scroll_rect.transform, false);
        map.grid.transform.SetParent(map.map_content, false);
        map.button_back.gameObject.AddComponent<Button>().onClick.AddListener(map.ShowMainMenu);
        map.button_weapons.gameObject.AddComponent<Button>().onClick.AddListener(map.ShowArmourEquipSscreen);
        for (int level = 0; level < DB.LEVEL_DATA.Length; level++) Node(map, level);

        return new Component[] { camera, modal, audio, overlay, canvas };
    }

    // One stage node: a button that opens the stage, its labels, lock, stars, flag and tavern graphic.
    static void Node(WMap map, int level)
    {
        var area = Host.Make<WMapArea>("Node", map.grid.transform);
        area.level = level;
        area.star_rating_sprite = Enumerable.Range(0, 4).Select(s => Child("Stars" + s, area.transform)).ToArray();
        foreach (var g in area.star_rating_sprite.Append(area.tavern_object).Append(area.level_text_alt.gameObject)) g.SetActive(false);
        area.gameObject.AddComponent<Button>().onClick.AddListener(area.OnPlayClicked);
        area.gameObject.AddComponent<MatchLevelNames>().map_area = area;
        if (DB.LEVEL_DATA[level].TavernDialogue > 0) Host.Make<WMapTavern>("Tavern", area.tavern_object.transform);
    }

    // The credits prefab MainMenu.CreditsScreen refers to: a root whose panel closes it on a click or back.
    static GameObject Credits()
    {
        var root = EngineHost.CreatePrefab("Credits");
        var panel = EngineHost.CreatePrefab("CreditsPanel", root);
        panel.AddComponent<GSKCreditsScreen>();
        panel.AddComponent<CreditsScreen>().parent_root = root;
        return root;
    }

    // The options window: root/animator/Panel with its controls (MainMenu hides Panel's child 8 and the
    // ones it finds by name); the layouts for 3, 4 and 5 buttons; the buttons' and sliders' calls.
    [Prefab("Prefabs/Options")]
    static void Options(TELROZOSettingsWindow w)
    {
        w.Focus = eBackButtonFocus.Background;
        w.language_select_scene = eTELROZOLevelNames.LanguageSelect;
        w.animator.transform.SetAsFirstSibling();
        w.animator.gameObject.AddComponent<WindowClip>();
        var panel = Child("Panel", w.animator.transform).transform;
        Label("Title", panel, "options_title");
        foreach (var s in new[] { w.music_vol, w.sound_effects_vol }) s.transform.SetParent(panel, false);
        Call(w.music_vol, w, nameof(w.OnBGVolumeChanged));
        Call(w.sound_effects_vol, w, nameof(w.OnSFXVolumeChanged));
        var language = Call(Button("ButtonLanguage", panel), w, nameof(w.LoadLanguageSelectScene));
        var achievements = Call(Button("ButtonAchievements", panel), w, nameof(w.ShowAchievements));
        var login = Call(Button("ButtonLoginOut", panel), w, nameof(w.LogInOrOut));
        login.gameObject.AddComponent<Image>();
        w.login_text = Label("Text", login.transform, "options_button_login_achieve");
        w.login_text.id2 = "options_button_logout_achieve";
        Child("ToggleControl", panel).AddComponent<Toggle>();
        w.version.transform.SetParent(panel, false);
        var restart = Button("ButtonRestart", panel);
        restart.gameObject.AddComponent<Image>();
        Label("Text", restart.transform, "options_button_restart");
        var movie = Call(Button("ButtonIntroMovie", panel), w, nameof(w.ShowIntroMovieAllowSkip));
        Label("TextIntroMovie", movie.transform, "options_button_watchmovie");
        Call(Button("ButtonClose", panel), w, nameof(w.CloseOptionsPanel));
        TELROZOSettingsWindow.ButtonLayoutArray Layout(params Button[] buttons) => new TELROZOSettingsWindow.ButtonLayoutArray
        {
            Buttons = buttons.Select((b, i) => new TELROZOSettingsWindow.ButtonLayout { button_obj = (RectTransform)b.transform, y = -120 * i }).ToArray(),
            exclusions = new[] { login, achievements }.Except(buttons).Select(b => b.gameObject).ToArray(),
        };
        w.button_positions = new[] { Layout(language, movie, restart), Layout(language, movie, login, restart), Layout(language, movie, login, restart, achievements) };
    }

    [Part(Language)]
    static Component[] LanguageSelect()
    {
        var camera = Host.Make<Camera>("Main Camera");
        var screen = Host.Make<TELROZOLanguageScreen>("LanguageScreen");
        screen.Focus = eBackButtonFocus.MainMenu;
        screen.title.gameObject.AddComponent<Localise>().id = "options_button_language";
        Button("ButtonBack", screen.transform).onClick.AddListener(screen.ReturnToMainMenu);
        foreach (DTranslation.eLanguage l in Enum.GetValues(typeof(DTranslation.eLanguage)))
        {
            var select = Host.Make<TELROZOLanguageSelect>("Language_" + l, screen.transform);
            var text = Child("Label", select.transform).AddComponent<TextMeshProUGUI>();
            text.gameObject.AddComponent<LanguageButton>().language = l;
        }
        return new Component[] { camera, screen, Host.Make<TELROZOEvents>("TELROZOEvents") };
    }

    static GameObject Child(string name, Transform parent)
    {
        var root = parent.root.gameObject;
        var g = !root.activeInHierarchy && root.activeSelf ? EngineHost.CreatePrefab(name, parent.gameObject) : new GameObject(name);
        g.transform.SetParent(parent, false);
        return g;
    }

    static Button Button(string name, Transform parent) => Child(name, parent).AddComponent<Button>();

    static Localise Label(string name, Transform parent, string id)
    {
        var g = Child(name, parent);
        g.AddComponent<TextMeshProUGUI>();
        var l = g.AddComponent<Localise>();
        l.id = id;
        return l;
    }

    static T Call<T>(T control, Component target, string method) where T : Component
    {
        var c = control.gameObject.AddComponent<PersistentCall>();
        c.target = target;
        c.method = method;
        return control;
    }
}

/// <summary>A call a button or slider of a prefab makes, set in the inspector (the engine keeps such calls
/// in the asset, so that they survive Instantiate): calls target's method when clicked or changed.</summary>
public class PersistentCall : MonoBehaviour
{
    public Component target;
    public string method;

    void Awake()
    {
        if (GetComponent<Button>() is Button b && b) b.onClick.AddListener(Call);
        else if (GetComponent<Slider>() is Slider s && s) s.onValueChanged.AddListener(_ => Call());
    }

    void Call() => target.GetType().GetMethod(method).Invoke(target, null);
}

/// <summary>The options window's open/close clip: once "Open" goes off, the closing slide plays for
/// 20 frames and ends with its event SlidingWindowClosed.</summary>
public class WindowClip : MonoBehaviour
{
    bool open;
    int closing;

    void Update()
    {
        bool now = GetComponent<Animator>().GetBool("Open");
        if (open && !now) closing = 20;
        open = now;
        if (closing > 0 && --closing == 0) SendMessageUpwards("SlidingWindowClosed");
    }
}
