// The start: plays the engine host's part and runs the game from its splash screen.
//   dotnet run --project example [frames] [save folder]
// frames: how many frames to run (default 1200, 20 s of game time); the save folder (default
// $GAME_SAVE_DIR, else ./save) keeps PlayerPrefs' file, so a second start sees what the first saved.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 1200;
        string save = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save";
        Host.Install(save);
        SceneManager.sceneLoaded += (s, m) => Console.WriteLine("[scene] " + s.name);
        Host.Start();
        EngineHost.Run(frames);
        Console.WriteLine("[host] " + frames + " frames run; active scene " + Host.ActiveScene);
        return 0;
    }
}
