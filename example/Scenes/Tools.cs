// The developer tools' scenes: the save editor "InGameDBFetching" (DebugDBAccess, with the save upload StoreDebugInfo),
// the board layout editor "TileEditor" and the render-layer debug "SortingLayers", and the tile editor's prefab; and
// the splash's ad service object (TELROZOSuperSonic, kept across scenes).
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;

static class Tools
{
    // The game's debug server is not here: its loopback stand-in, started with the first save editor scene.
    static DebugServer server;

    /// <summary>
    /// Runs with the first scene, so the ad service object is made once at startup rather than with
    /// each later scene.
    /// </summary>
    [Part(Host.FirstScene)]
    static Component Ads() => Host.Make<TELROZOSuperSonic>("SuperSonic");

    [Part("InGameDBFetching")]
    static Component[] DBFetching()
    {
        // Reuses a running server across visits to this scene and starts a new one only when there
        // is none yet or it has stopped; the security string is passed to it as is.
        if (server == null || !server.IsRunning) server = new DebugServer(StoreDebugInfo.security_string);
        // Points the first game-data row's DebugURL at this server, so the save editor's fetch
        // buttons reach it instead of any other address.
        DB.GAMEDATA[0].DebugURL = server.Url;
        var dba = Host.Make<DebugDBAccess>("DebugDBAccess");
        // Stages are indexed from 0, so with 30 LEVEL_DATA rows the slider runs 0..29; the
        // hero-level slider instead counts from 1 up to HERO_LEVELS.Length.
        dba.stages_slider.maxValue = DB.LEVEL_DATA.Length - 1;
        dba.level_slider.minValue = 1;
        dba.level_slider.maxValue = DB.HERO_LEVELS.Length;
        // The attack, defence and HP sliders share a cap of 25.
        foreach (var s in new[] { dba.att_slider, dba.def_slider, dba.hp_slider }) s.maxValue = 25;
        dba.fetch_button.onClick.AddListener(dba.FetchFromOnline);
        dba.backup_fetch_button.onClick.AddListener(dba.BackupCurrentAndFetch);
        var store = Host.Make<StoreDebugInfo>("StoreDebugInfo");
        // Local helper: adds a Button to the named child of the DebugDBAccess object so each line
        // below can hook up its listener.
        Button Tap(string name) => Host.Child(name, dba.transform).AddComponent<Button>();
        Tap("god_mode_button").onClick.AddListener(dba.GodMode);
        Tap("coins_button").onClick.AddListener(dba.GetManyCoins);
        Tap("stages_button").onClick.AddListener(dba.UnlockStages);
        // Needs the StoreDebugInfo made above, so its creation must stay before this line.
        Tap("send_save_button").onClick.AddListener(store.SendInventory);
        return new Component[] { dba, store };
    }

    [Part("TileEditor")]
    static Component TileEditor()
    {
        var editor = Host.UI<GKSTileEditorManager>("TileEditorPanel");
        editor.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 700);
        // Loads the tile prefab that EditorTile below fills in; the editor spawns its board tiles
        // from it.
        editor.tile_prefab = Resources.Load<GKSTileEditor>("Prefabs/GKSTileEditorPrefab");
        editor.levelSlider.maxValue = DB.LEVEL_DATA.Length - 1;
        return editor;
    }

    [Prefab("Prefabs/GKSTileEditorPrefab")]
    static void EditorTile(GKSTileEditor tile)
    {
        tile.rectTransform = tile.gameObject.AddComponent<RectTransform>();
        tile.gameObject.AddComponent<BoxCollider2D>();
        tile.gkstile_anim.gameObject.AddComponent<RectTransform>();
        tile.soft_rock_sprites = Host.Sprites("soft_rock_", 1, 4);
        tile.ice_sprites = Host.Sprites("ice_", 1, 3);
    }

    [Part("SortingLayers")]
    static Component[] SortingLayers()
    {
        var test = Host.Make<TestSortingLayersOnGaf>("SortingTest");
        test.enemy_scale = new[] { 1f, 1.2f, 0.8f };
        test.enemy_character.AddComponent<SpriteRenderer>();
        foreach (var fx in new[] { "fx_fireball", "fx_blizzard" })
        {
            var clip = Host.Make<GAFMovieClip>(fx, test.effects.transform);
            clip.gameObject.AddComponent<MeshRenderer>();
            // The effect clips start inactive, so nothing is drawn until the test turns one on.
            clip.gameObject.SetActive(false);
        }
        var layers = Host.Make<ShowSortingLayers>("Character");
        // The true flag includes inactive clips; each gets a "<name>_clip" child with a
        // MeshRenderer, the same clip-child layout the battle effects use.
        foreach (var clip in layers.GetComponentsInChildren<GAFMovieClip>(true))
            Host.Child(clip.name + "_clip", clip.transform).AddComponent<MeshRenderer>();
        return new Component[] { test, layers, Host.Make<SpriteContents>("SpriteContents") };
    }
}
