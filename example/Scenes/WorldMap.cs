// The `_1_WorldMap` scene (hub, modal dimmer, UI camera, main menu, credits, map with its picture and stage nodes), the options
// window prefab and the language scene: the objects the game's code looks up in them, blank placeholders.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class WorldMapScene
{
    public const string Language = "LanguageSelect";

    // the scene's event hub, made after every other part (Order 2: after Meta's, Order 1): the unload
    // destroys it last, so that the screens' OnDestroy still find it
    [Part("_1_WorldMap", Order = 2)]
    static Component Hub() => Host.Hub();

    [Part("_1_WorldMap")]
    static Component[] WorldMap()
    {
        var camera = Host.Make<Camera>("Main Camera");
        // the canvases' camera, its view fitted to the screen's aspect
        var ui_camera = Host.Make<Camera>("UICamera");
        ui_camera.gameObject.AddComponent<DisplayRatios>().ugui_cam = ui_camera;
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
        Host.Child("Logo", buttons);
        Host.Child("Extra", buttons);
        menu.developerMenu.AddComponent<Button>().onClick.AddListener(menu.EnterDeveloperMenu);
        menu.CreditsScreen = Credits();

        // the map: Canvas/_1_WorldMap, its scroll view holding the content and the stage nodes
        var map = Host.Make<WMap>(eTELROZOLevelNames._1_WorldMap.ToString(), canvas);
        map.Focus = eBackButtonFocus.Map;
        map.overlay_canvas = overlay;
        map.map_content.SetParent(map.scroll_rect.transform, false);
        map.grid.transform.SetParent(map.map_content, false);
        // the map's picture, decoded from its bytes under the stage nodes
        var picture = Host.UI<TinyImage>("MapPicture", map.map_content);
        picture.texture_path = "world_map";
        picture.transform.SetAsFirstSibling();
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
        area.star_rating_sprite = Enumerable.Range(0, 4).Select(s => Host.Child("Stars" + s, area.transform)).ToArray();
        foreach (var g in area.star_rating_sprite.Append(area.tavern_object).Append(area.level_text_alt.gameObject)) g.SetActive(false);
        area.gameObject.AddComponent<Button>().onClick.AddListener(area.OnPlayClicked);
        area.gameObject.AddComponent<MatchLevelNames>().map_area = area;
        if (DB.LEVEL_DATA[level].TavernDialogue > 0) Host.Make<WMapTavern>("Tavern", area.tavern_object.transform);
    }

    // The credits prefab MainMenu.CreditsScreen refers to: a root whose panel closes it on a click or back.
    static GameObject Credits()
    {
        var root = EngineHost.CreatePrefab("Credits");
        var panel = Host.Child("CreditsPanel", root.transform);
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
        // its closing slide plays for 20 frames once "Open" goes off
        ClipEvents.On(w.animator, "-Open", -20, "SlidingWindowClosed", w.gameObject);
        var panel = Host.Child("Panel", w.animator.transform).transform;
        Label("Title", panel, "options_title");
        foreach (var s in new[] { w.music_vol, w.sound_effects_vol }) s.transform.SetParent(panel, false);
        PersistentCall.On(w.music_vol.gameObject, w, nameof(w.OnBGVolumeChanged));
        PersistentCall.On(w.sound_effects_vol.gameObject, w, nameof(w.OnSFXVolumeChanged));
        var language = PersistentCall.On(Host.Child("ButtonLanguage", panel), w, nameof(w.LoadLanguageSelectScene));
        var achievements = PersistentCall.On(Host.Child("ButtonAchievements", panel), w, nameof(w.ShowAchievements));
        var login = PersistentCall.On(Host.Child("ButtonLoginOut", panel), w, nameof(w.LogInOrOut));
        login.gameObject.AddComponent<Image>();
        w.login_text = Label("Text", login.transform, "options_button_login_achieve");
        w.login_text.id2 = "options_button_logout_achieve";
        Host.Child("ToggleControl", panel).AddComponent<Toggle>();
        w.version.transform.SetParent(panel, false);
        var restart = Button("ButtonRestart", panel);
        restart.gameObject.AddComponent<Image>();
        Label("Text", restart.transform, "options_button_restart");
        var movie = PersistentCall.On(Host.Child("ButtonIntroMovie", panel), w, nameof(w.ShowIntroMovieAllowSkip));
        Label("TextIntroMovie", movie.transform, "options_button_watchmovie");
        PersistentCall.On(Host.Child("ButtonClose", panel), w, nameof(w.CloseOptionsPanel));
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
            var text = Host.Child("Label", select.transform).AddComponent<TextMeshProUGUI>();
            text.gameObject.AddComponent<LanguageButton>().language = l;
        }
        return new Component[] { camera, screen, Host.Hub() };
    }

    static Button Button(string name, Transform parent) => Host.Child(name, parent).AddComponent<Button>();

    static Localise Label(string name, Transform parent, string id)
    {
        var g = Host.Child(name, parent);
        g.AddComponent<TextMeshProUGUI>();
        var l = g.AddComponent<Localise>();
        l.id = id;
        return l;
    }
}
