// Stands in for the game's Google Play achievements wrapper (AchievementManager): signing in always succeeds, and at
// start-up it signs in only while the game's auto-login setting (Inventory.autoLoginGooglePlay) is on; the sign-in
// state is told to the game (TELROZOEvents.OnGooglePlayReady); submitted achievement ids are kept.
using System.Collections.Generic;
using UnityEngine;

public static class AchievementManager
{
    public static readonly List<string> Submitted = new List<string>();

    static AchievementManager()
    {
        GooglePlayConnection.StateChanged += ready => GameHook.Static("TELROZOEvents", "OnGooglePlayReady", ready);
    }

    public static bool isReady { get { return GooglePlayConnection.Instance.IsConnected; } }

    // Start-up: signs in at once while the player has not logged out (the options' log-out turns the setting off).
    public static void Initialize() { if (GameHook.Static("Inventory", "get_autoLoginGooglePlay") is true) DoLogin(); }

    public static void DoLogin() { if (!isReady) GooglePlayConnection.Instance.Connect(); }

    public static void ShowAchievementsAndroid() { Debug.Log("Achievements: " + string.Join(", ", Submitted)); }

    public static void SubmitAchievementAndroid(string googleId) { if (isReady && !Submitted.Contains(googleId)) Submitted.Add(googleId); }
}
