// The host's blank placeholders of the game's scenes: for each scene the objects and components that
// the game's code looks up in it, with the references it follows, as the scene asset would hold them.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly Dictionary<string, Func<List<Component>>> builders = new Dictionary<string, Func<List<Component>>>
    {
        [Host.FirstScene] = Splash,
        ["_2_LoadScene"] = LoadScene,
    };

    public static IEnumerable<string> Names => builders.Keys;

    public static bool Build(string name)
    {
        if (!builders.TryGetValue(name, out var build)) return false;
        Host.LinkScene(build());
        return true;
    }

    static List<Component> Splash()
    {
        var boot = Host.Make<GKSBootstrap>("Bootstrap");
        foreach (var logo in new[] { boot.company_logo, boot.gaf_logo, boot.pesto_logo }) logo.color = new Color(1, 1, 1, 0);
        boot.loadingText.SetActive(false);
        return new List<Component> { boot };
    }

    static List<Component> LoadScene()
    {
        var loader = Host.Make<TELROZOLevelLoader>("Loader");
        loader.loadingText.AddComponent<TextMeshProUGUI>();
        return new List<Component> { loader };
    }
}
