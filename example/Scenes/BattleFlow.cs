// The battle's flow on top of the base scene (Battle.cs): the pause button and the bottom scrolls'
// taps as the scene asset wires them, the level controller's back-button focus, and the prefabs the
// flow loads: the spells' and nukes' effects, the pause window.
using System.Collections.Generic;
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;

static class BattleFlow
{
    [Part("_3_GameScene", Order = 1)]
    static IEnumerable<Component> Flow()
    {
        Object.FindObjectOfType<GAME.SOLDEZATATE>().Focus = eBackButtonFocus.GamePlay;
        // a scroll's tap casts its spell, its store button opens the magic shop for that slot
        var manager = Object.FindObjectOfType<GPPowerupManager>();
        for (int i = 0; i < manager.bottom_scrolls.Length; i++)
        {
            var scroll = manager.bottom_scrolls[i];
            PersistentCall.On(scroll.open_tile, scroll, "UsePowerup");
            PersistentCall.On(scroll.store_button.gameObject, manager, "OpenShop", i);
        }
        var pause = Host.Make<PauseButton>("PauseButton", GameObject.Find("OverlayCanvas").transform);
        PersistentCall.On(pause.button.gameObject, pause, "OnPause");
        return new Component[] { pause, Host.Make<UIPowerupIcons>("PowerupIcons", manager.transform) };
    }

    /// <summary>One child per effect (a GAF object whose clip is its child "name_clip"), found by the
    /// names in the spells' EffectName; the nuke's is fx_nuke.</summary>
    [Prefab("Effects/Effects")]
    static void Effects(TELROZOSpecialEffects effects)
    {
        foreach (var name in new[] { "fx_fireball_2", "fx_blizzard_2", "fx_lightning_storm_2", "fx_poisonrain_2", "fx_lightningshield", "fx_freeze", "fx_beserker", "fx_nuke" })
        {
            var fx = Host.Child(name, effects.transform);
            fx.AddComponent<GAF.Objects.GAFObject>();
            Host.Child(name + "_clip", fx.transform).AddComponent<GAFMovieClip>();
        }
    }

    [Prefab("Prefabs/Pause")]
    static void Pause(TELROZOPauseWindow window)
    {
        window.Focus = eBackButtonFocus.Background;
        window.pause_quit_fader.color = new Color(0, 0, 0, 0);
        // the window slides in as it appears and out when FadeIn turns false, in frames (its clips play while time is stopped)
        ClipEvents.On(window.animator, "+FadeIn", -20, "SlidingWindowOpened", window.gameObject);
        ClipEvents.On(window.animator, "-FadeIn", -20, "SlidingWindowClosed", window.gameObject);
        PersistentCall.On(Host.Child("Close", window.transform), window, "CloseOptionsPanel");
        PersistentCall.On(Host.Child("QuitToMap", window.transform), window, "OnQuitToMap");
    }
}
