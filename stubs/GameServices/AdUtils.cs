// Stands in for the game's native ad service (AdUtils, reached over the Android bridge). Interstitials "show" at
// once; a rewarded video plays to the end and answers the screen that registered last (the name passed to
// loadInterstitialAdBetweenScreens) by message, as the native side did: rewardadgameoversuccess for the game-over
// revive, rewardadsuccess for the double-coins video; the default placement plays through the IronSource agent,
// whose events TELROZOSuperSonic answers.
// The remove-ads entitlement is never owned.
using System.Collections.Generic;
using UnityEngine;

public static class AdUtils
{
    public enum AdType { Restart, X2Coin, DefaultRewardedVideo }

    public static AdType type;

    // Test-only switch: the remove-ads purchase is owned.
    public static bool TestOwnsRemoveAds = false;

    // What the ad service was asked to do, in order ("interstitial:<screen>", "pause", "reward:<type>", ...).
    public static readonly List<string> Shown = new List<string>();

    private static string receiver;

    public static bool getIsRemoveAd() { return TestOwnsRemoveAds; }

    public static void loadInterstitialAdBetweenScreens(string screen)
    {
        receiver = screen;
        Shown.Add("interstitial:" + screen);
    }

    public static void pauseGame() { Shown.Add("pause"); }

    public static void finishSession() { Shown.Add("finishSession"); }

    public static void quitGame()
    {
        Shown.Add("quit");
        Application.Quit();
    }

    public static void loadRewardVideoAdgameover() { PlayRewardVideo("rewardadgameoversuccess"); }

    public static void loadRewardVideoAdx2() { PlayRewardVideo("rewardadsuccess"); }

    private static void PlayRewardVideo(string callback)
    {
        Shown.Add("reward:" + type);
        // the default placement (the tavern's and Shamus' videos) is the video plug-in's
        if (type == AdType.DefaultRewardedVideo) IronSource.Agent.showRewardedVideo();
        else GameHook.Send(receiver, callback, "ok");
    }
}
