// The host's blank placeholders of the game's scenes: for each scene the objects and components that
// the game's code looks up in it, with the references it follows, as the scene asset would hold them.
// A scene is made of parts: static methods marked [Part("scene")] (in Scenes/*.cs) that create its
// objects and return its root components; references left empty are then linked across the parts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class PartAttribute : Attribute
{
    public readonly string Scene;
    public int Order;
    public PartAttribute(string scene) { Scene = scene; }
}

public static class Scenes
{
    static readonly List<(PartAttribute part, MethodInfo build)> parts = Host.Marked<PartAttribute>().OrderBy(p => p.mark.Order).ToList();

    public static IEnumerable<string> Names => parts.Select(p => p.part.Scene).Distinct();

    public static bool Build(string name)
    {
        var roots = new List<Component>();
        foreach (var (part, build) in parts)
            if (part.Scene == name)
            {
                var made = build.Invoke(null, null);
                if (made is Component c) roots.Add(c);
                else if (made is IEnumerable<Component> many) roots.AddRange(many);
            }
        if (roots.Count == 0) return false;
        Host.LinkScene(roots);
        return true;
    }

    [Part(Host.FirstScene)]
    static Component Splash()
    {
        var boot = Host.Make<GKSBootstrap>("Bootstrap");
        foreach (var logo in new[] { boot.company_logo, boot.gaf_logo, boot.pesto_logo }) logo.color = new Color(1, 1, 1, 0);
        boot.loadingText.SetActive(false);
        return boot;
    }

    [Part("_2_LoadScene")]
    static Component LoadScene()
    {
        var loader = Host.Make<TELROZOLevelLoader>("Loader");
        loader.loadingText.AddComponent<TMPro.TextMeshProUGUI>();
        return loader;
    }
}
