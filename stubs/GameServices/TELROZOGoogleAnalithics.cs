// Stands in for the game's Google Analytics wrapper (TELROZOGoogleAnalithics): nothing is sent; each call is kept,
// in order, in Calls (method name and arguments) for the host or a test to read.
using System;
using System.Collections.Generic;

// The event labels the game reports.
public enum eGALabels
{
    AttemptRestart, AttemptStart, COMPLETED_LEVEL_first_time, COMPLETED_REPLAY_LEVEL, Fail, From_Level,
    From_Powerup_NAME, From_Weapon_NAME, From_Weapon_Upgrade_NAME, IAP_ID, LEVELWON_FIRSTTIME, LEVELWON_MULTIPLE,
    LanguageID, Quit, Revive_Cancel, Revive_Coins, Used_Powerup, WON_LEVEL_first_time, WON_REPLAY_LEVEL, Weapon_Name
}

public static class TELROZOGoogleAnalithics
{
    public static readonly List<(string method, object[] args)> Calls = new List<(string, object[])>();

    public static void LogScreen(string screen) { Calls.Add((nameof(LogScreen), new object[] { screen })); }

    public static void CreateGameEvent(eGALabels label, int value, string text = "", bool interactive = true)
    {
        Calls.Add((nameof(CreateGameEvent), new object[] { label, value, text, interactive }));
    }

    public static void CreateIAPEvent(eGALabels label, int value, string text, string item = "")
    {
        Calls.Add((nameof(CreateIAPEvent), new object[] { label, value, text, item }));
    }

    public static void CreateSettingsEvent(eGALabels label, int value, string text)
    {
        Calls.Add((nameof(CreateSettingsEvent), new object[] { label, value, text }));
    }

    // The achievement id is the game's DBTypes.ACHIEVEMENTS.eID, which stand-ins cannot name: any enum value.
    public static void CreateAchievementEvent(Enum achievement, int value)
    {
        Calls.Add((nameof(CreateAchievementEvent), new object[] { achievement, value }));
    }

    public static void LogTransaction(string transactionId, string affiliation, double revenue, double tax, double shipping)
    {
        Calls.Add((nameof(LogTransaction), new object[] { transactionId, affiliation, revenue, tax, shipping }));
    }
}
