// Stands in for the IronSource ads SDK: after init a rewarded video is available; showing one plays and closes at
// once, raising opened, started, ended, rewarded (with its placement) and closed, in that order.
using System;

public static class IronSource
{
    public static readonly IronSourceAgent Agent = new IronSourceAgent();
}

public class IronSourceAgent
{
    public string AppKey { get; private set; }

    public void init(string appKey)
    {
        AppKey = appKey;
        IronSourceEvents.RaiseAvailability(true);
    }

    /// <summary>
    /// Here a video is available as soon as init has run with a non-null key, whereas in IronSource
    /// it depends on an ad having been loaded.
    /// </summary>
    public bool isRewardedVideoAvailable() { return AppKey != null; }

    // AdUtils plays the default placement with it.
    public void showRewardedVideo(string placementName = "DefaultRewardedVideo")
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.RaiseShowFailed(new IronSourceError("No ads to show"));
            return;
        }
        // The reward name and amount are fixed here, whereas IronSource takes them from the
        // placement's dashboard settings.
        IronSourceEvents.RaisePlayed(new IronSourcePlacement(placementName, "Reward", 1));
    }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent, onRewardedVideoAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;

    internal static void RaiseAvailability(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }

    internal static void RaiseShowFailed(IronSourceError error) { onRewardedVideoAdShowFailedEvent?.Invoke(error); }

    internal static void RaisePlayed(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public class IronSourceError
{
    private readonly string description;

    public IronSourceError(string description) { this.description = description; }

    public string getDescription() { return description; }
}

public class IronSourcePlacement
{
    private readonly string placementName, rewardName;
    private readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getPlacementName() { return placementName; }
    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
}
