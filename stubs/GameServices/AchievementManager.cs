// Stands in for the game's Google Play achievements wrapper (AchievementManager): signing in always succeeds; the
// sign-in state is told to the game (TELROZOEvents.OnGooglePlayReady); submitted achievement ids are kept.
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

    // Start-up: signs in at once.
    public static void Initialize() { DoLogin(); }

    public static void DoLogin() { if (!isReady) GooglePlayConnection.Instance.Connect(); }

    public static void ShowAchievementsAndroid() { Debug.Log("Achievements: " + string.Join(", ", Submitted)); }

    public static void SubmitAchievementAndroid(string googleId) { if (isReady && !Submitted.Contains(googleId)) Submitted.Add(googleId); }
}
