// The battle scene `_3_GameScene` (its base: the level controller, the board, the bars, the canvases
// the game's code finds by name) and the prefabs its board and characters load.
using System.Collections.Generic;
using System.Linq;
using GAF.Core;
using GAFInternal.Core;
using UnityEngine;
using UnityEngine.UI;

static class Battle
{
    // the scene's event hub, made after every other part (Order 2: after BattleFlow's, Order 1): the
    // unload destroys it last, so that the level, the board and the scrolls still find it in their OnDestroy
    [Part("_3_GameScene", Order = 2)]
    static Component Hub() => Host.Hub("Events");

    [Part("_3_GameScene")]
    static IEnumerable<Component> Scene()
    {
        var overlay = Host.UI<Canvas>("OverlayCanvas");
        Host.UI<Transform>("Interface", overlay.transform);
        Host.UI<Transform>("PreGamePopups", overlay.transform);
        Host.UI<Transform>("Objectives", overlay.transform);
        var background = Host.UI<Canvas>("BackgroundCanvas");
        var gaf = Host.UI<Canvas>("GAFCanvas");
        foreach (var layer in new[] { "GAFFloor", "GAFLayer", "GAFLayerAttack", "GAFDead" }) Host.UI<Transform>(layer, gaf.transform);

        // the bottom bar's four powerup slots; the manager starts before the level controller reads them
        var manager = Host.Make<GPPowerupManager>("BottomBar");
        manager.bottom_scrolls = Enumerable.Range(0, 4).Select(i => Host.Make<GPBottomScroll>("Scroll" + i, manager.transform).Set("_id", i)).ToArray();
        var stats = Host.Make<PlayerStatsView>("PlayerStats");
        var enemy_stats = Host.Make<EnemyStatsView>("EnemyStats");
        enemy_stats.bars = new[] { "Enemy1Bar", "Enemy2Bar" }.Select(n => Host.UI<Transform>(n, enemy_stats.transform).gameObject).ToArray();
        enemy_stats.health_fills = enemy_stats.bars.Select(b => Host.UI<Image>("Fill", b.transform)).ToArray();
        enemy_stats.move_counters = enemy_stats.bars.Select(b => Host.UI<TMPro.TextMeshProUGUI>("Moves", b.transform)).ToArray();
        var damage = Host.Make<GKSDamageTextDisplay>("DamageText", overlay.transform);

        var level = Host.Make<GAME.SOLDEZATATE>("GameLogic");
        level.use_level_turns_system = false; // the game has no move limit
        level.background_canvas = background;
        level.gaf_canvas = gaf;
        level.nuke_prefab = Host.MakePrefab<GAME.NukeBehavior>("NukePrefab");
        level.nuke_prefab.nuke_screen_fader.fade_in_on_start = false;
        level.nuke_prefab.gameObject.AddComponent<NukeFall>();
        level.speed_line_gradients = Host.Sprites("speed_lines_", 1, 6);
        level.anime_speed_lines.SetActive(false);

        var grid = Host.UI<Transform>("GridSection");
        var board = Host.UI<BOARD.GKSBOARDSTATE>("Board", grid.transform);
        board.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 700);
        board.tile_audio = Enumerable.Range(1, 7).Select(i => Resources.Load<AudioClip>("Audio/tile_" + i)).ToArray();
        board.floating_item_prefab = FloatingItem();
        board.floating_text_prefab = Resources.Load<GameObject>("Prefabs/FloatingText");
        return new Component[] { overlay, background, gaf, manager, stats, enemy_stats, damage, level, grid };
    }

    /// <summary>The nuke prefab's fall animation, whose events drop it, blow it up and flash the screen white.</summary>
    class NukeFall : MonoBehaviour
    {
        System.Collections.IEnumerator Start()
        {
            var nuke = GetComponent<GAME.NukeBehavior>();
            nuke.PlayFallingAudioClip();
            yield return new WaitForSeconds(1f);
            nuke.PlayExplodingAudioClip();
            nuke.DoWhiteFlash();
        }
    }

    static GameObject FloatingItem()
    {
        var item = Host.MakePrefab<RiseToTarget>("FloatingItem");
        item.gameObject.AddComponent<Image>();
        return item.gameObject;
    }

    [Prefab("Prefabs/FloatingText")]
    static void FloatingText(RiseToTarget text) => text.gameObject.AddComponent<Text>();

    [Prefab("Prefabs/TELROZOTilePrefab")]
    static void Tile(GKSTile tile)
    {
        tile.rectTransform = tile.gameObject.AddComponent<RectTransform>();
        tile.gameObject.AddComponent<BoxCollider2D>();
        tile.gkstile_anim.gameObject.AddComponent<RectTransform>();
        foreach (var fx in new[] { tile.explosion_prefab, tile.dust_animation_prefab, tile.breaking_ice_animation, tile.breaking_rock_animation })
            fx.AddComponent<RectTransform>();
        tile.speed_lines.AddComponent<RawImage>();
        tile.soft_rock_sprites = Host.Sprites("softrock_", 1, 4);
        tile.ice_sprites = Host.Sprites("ice_", 1, 3);
        foreach (var part in new[] { tile.slime_monster, tile.slime_monster_splat }) part.SetActive(false);
    }

    [Prefab("Prefabs/FireTileOverlay")]
    static void FireTile(UIFireTile fire) => fire.flame_sprites = Host.Sprites("flame_", 1, 3);

    [Prefab("Prefabs/ActivePowerupsPrefab")]
    static void ActivePowerups(GKSActivePowerups powerups) => powerups.gameObject.AddComponent<GridLayoutGroup>();

    /// <summary>A GAF rig: the character's clip on the root with named sequences, and the part clips as children.</summary>
    static void Rig(GKSCharacterBase character, IEnumerable<GAFSequence> sequences, params string[] parts)
    {
        var clip = character.gameObject.AddComponent<GAFMovieClip>();
        clip.sequences.AddRange(sequences);
        foreach (var part in parts) Host.Child(part, character.transform).AddComponent<GAFMovieClip>();
    }

    [Prefab("Heroes/Knight")]
    static void Hero(TELROZOCharacterHero hero)
    {
        hero.char_base = hero.gameObject.AddComponent<GKSCharacterBase>();
        Host.Wire(hero.char_base);
        // the attacks' blows fall on the hero's AttackFrames (12, 24, 36), the other poses after them
        var attacks = DB.HEROES.KNIGHT.AttackNames.Select(a => new GAFSequence(a, 1, 40));
        Rig(hero.char_base, attacks, "weapon", "shield", "helmet", "body", "mouth", "effect");
    }

    [Prefab("Enemies/enemy-spider/enemy-spider"), Prefab("Enemies/enemy-blob/enemy-blob"), Prefab("Enemies/enemy-troll/enemy-troll"),
     Prefab("Enemies/enemy-angry-bird/enemy-angry-bird"), Prefab("Enemies/enemy-skeleton/enemy_skeleton"), Prefab("Enemies/enemy-zombie0/enemy-zombie0"),
     Prefab("Enemies/enemy-dwarf/enemy_dwarf"), Prefab("Enemies/enemy-yeti/enemy-yeti"), Prefab("Enemies/enemy-imp/enemy-imp"),
     Prefab("Enemies/enemy-dragon/enemy-dragon")]
    static void Enemy(TELROZOCharacterEnemy enemy)
    {
        // the attack sequences hold the type's attackFrames: Attack its own blows (the first frame and those
        // close after it, as the dragon's three), Special and SpecialAlt the frames further on (else the Attack's)
        var type = DB.ENEMIES.ToArray().First(e => e.Prefab.EndsWith("/" + enemy.name));
        var frames = type.attackFrames.Select(f => (uint)f).DefaultIfEmpty(20u).ToArray();
        int own = 1 + frames.Skip(1).TakeWhile((f, i) => f - frames[i] < 100).Count();
        uint attack_end = frames[own - 1] + 10, last = frames[^1] + 10, special_start = own < frames.Length ? attack_end + 1 : 1;
        var attacks = new[] { new GAFSequence("Attack", 1, attack_end), new GAFSequence("Special", special_start, last), new GAFSequence("SpecialAlt", special_start, last) };
        Rig(enemy, attacks, "effect");
    }

    /// <summary>An enemy's special shot: a UI object, and so is its graphic.</summary>
    [Prefab("EnemyProjectile")]
    static void EnemyProjectile(GKSEnemyProjectile projectile)
    {
        projectile.gameObject.AddComponent<RectTransform>();
        projectile.graphic.gameObject.AddComponent<RectTransform>();
    }

    [Prefab("Backgrounds/Forest"), Prefab("Backgrounds/Tavern"), Prefab("Backgrounds/Plains"), Prefab("Backgrounds/Mountains"), Prefab("Backgrounds/Castle")]
    static void Background(TELROZOParalaxController paralax)
    {
        var floor = new ParalaxLayer { bytes = paralax.name + "_floor", speed = 0.5f };
        floor.img = Host.Child("Floor", paralax.transform).AddComponent<RawImage>();
        paralax.layers = new[] { floor };
    }

    // the fit to tall screens on the game camera: the camera, the battle background, the weakness and objective panels
    [Part("_3_GameScene", Order = 1)]
    static Component Display()
    {
        var level = Object.FindObjectOfType<GAME.SOLDEZATATE>();
        var scaler = level.gameCamera.gameObject.AddComponent<GameAssetScaler>();
        (scaler.mainCamera, scaler.background) = (level.gameCamera, level.background_canvas.gameObject);
        (scaler.weaknesses, scaler.objectives) = (level.weaknesses.gameObject, level.objectives_obj.gameObject);
        return scaler;
    }
}
